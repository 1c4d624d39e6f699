using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Media;

namespace Obraro
{
    /// <summary>CtrlMoveInTempLayer, verplaatst een control via een tijdelijke animatielaag naar een positie ten opzichte van een doelcontrol</summary>
    public class CtrlMoveInTempLayer : AniItemBase
    {
        // variabelen voor het object waarnaar wij zullen verplaatst worden
        private FrameworkElement _trgCtrl;


        /// <summary>original layer waar het verplaatste object zich bevindt en waar het later movet te zijn opnieuw ingevoegd.</summary>
        private Canvas _orgLaag;

        /// <summary>Tijdelijke animatielaag waarin het te verplaatsen object tijdens de animatie wordt geplaatst.</summary>
        private Canvas _beweegLaag;

        /// <summary>Nieuwe Center</summary>
        private Point _trgCenter;
        /// <summary>Nieuwe hoek</summary>
        private double _trgOrientatie;
        /// <summary>Nieuwe breedte</summary>
        private double _trgBreedte;
        /// <summary>Nieuwe opacity</summary>
        private double _trgOpacity;

        /// <summary>Oude Center</summary>
        private Point _orgCenter;
        /// <summary>Oude hoek</summary>
        private double _orgOrientatie;
        /// <summary>Oude breedte</summary>
        private double _orgBreedte;
        /// <summary>Oude opacity</summary>
        private double _orgOpacity;

        /// <summary>Verhouding hoogte en breedte</summary>
        private double _hw;
        /// <summary>Het te verplaatsen object</summary>
        private FrameworkElement _ctrl;

        /// <summary>Variable voor het bepalen van de functie voor het te volgen pad</summary>
        private Func<double, double, double> _easing = new Func<double, double, double>(FuncNoEasing);
        /// <summary>De opgegeven stijfheid van een nietlineaire bewegingscurve</summary>
        private double _easingPar = 1;

        #region Constructors
        /// <summary>Constructor, dit object wordt via een statische methode aangemaakt</summary>
        private CtrlMoveInTempLayer(FrameworkElement ctrl, FrameworkElement targetCtrl, Canvas animatieLaag
            , Point targetCenter, double targetOrientatie, double targetBreedte, double targetOpacity)
            : base()
        {

            _ctrl = ctrl;
            _trgCtrl = targetCtrl;
            // Create only builds this when the parent is a Canvas, so this is not null.
            _orgLaag = ctrl.Parent as Canvas;
            _beweegLaag = animatieLaag;

            // Kept fixed while the width animates, so height follows width.
            _hw = Lib.Controls.GetHW(ctrl);
            _trgCenter = targetCenter;
            _trgOrientatie = targetOrientatie;
            _trgBreedte = targetBreedte;
            _trgOpacity = targetOpacity;

            // The screen-orientation terms cancel in the difference below, which therefore equals
            // targetOrientatie minus the control's orientation.
            double tTBL = Lib.Controls.GetScreenOrientation(_trgCtrl) - Lib.Controls.GetScreenOrientation(_beweegLaag) + targetOrientatie;
            double sCBL = Lib.Controls.GetScreenOrientation(_trgCtrl) - Lib.Controls.GetScreenOrientation(_beweegLaag) + Lib.Controls.GetOrientation(ctrl);

            double deltatTBLsCBL = tTBL - sCBL;

            deltatTBLsCBL = Lib.Locaties.CorrectHoek180(deltatTBLsCBL);

            // For example, target 30 and control 10 give a corrected difference of 20 and a stored
            // value of 30.
            _trgOrientatie = Lib.Controls.GetOrientation(_ctrl) + deltatTBLsCBL;

            // Zet de eindactie naar de standaardactie
            EindActie = new Action(ToOrgLayer);
        }
        #endregion

        /// <summary>Vernietig het object, stop alle lopende zaken om het netjes af te ronden</summary>
        public override void Vernietig()
        {
            base.Vernietig();
            _easing = null;
            _ctrl = null;
            _beweegLaag = null;
        }

        /// <summary>
        /// De methode default easing stopt bij een hoge value aan het eind van de beweging
        /// </summary>
        public void SetDefaultEasing()
        {
            // Stiffness 1.4 gives a mild S-curve.
            SetDefaultEasing(1.4d);
        }

        /// <summary>
        /// De methode default easing stopt bij een hoge value aan het eind van de beweging
        /// </summary>
        /// <param name="stijfheid">De mate van stijfheid die wordt gevraagd (te kiezen tussen 1 (geen) en 10 (hoog))</param>
        public void SetDefaultEasing(double stijfheid)
        {
            // Stiffness 1 makes the default easing linear.
            _easingPar = stijfheid;
            _easing = new Func<double, double, double>(FuncDefaultEasing);
        }

        #region Starten van de animatie
        /// <summary>Start de animatie</summary>
        /// <param name="startTijd">De starttijd van de animatie</param>
        /// <param name="duurInSec">De duur van de animatie</param>
        /// <param name="callBack">De methode die na de animatie wordt aangeroepen</param>
        public void Start(double startTijd, double duurInSec, Action callBack)
        {
            // Reparenting comes first, and UpdateLayout lets the start values below be read in the
            // animation layer.
            ToAnimatieLayer();
            _ctrl.UpdateLayout();

            // Ophalen van de nieuwe en huidige status, pak eerst het oude positie
            _orgCenter = Lib.Controls.GetCenter(_ctrl);
            // The control goes back to its original layer only through EindActie. That runs on a
            // natural end or Stop(true), but not on Stop() or a zero duration.
            _orgBreedte = _ctrl.Width;
            _orgOpacity = _ctrl.Opacity;
            _orgOrientatie = Lib.Controls.GetOrientation(_ctrl);

            DoStart(startTijd, duurInSec, callBack);
        }
        #endregion

        #region Helperfuncties voor tussenliggende posities
        /// <summary>Easing-functie, neemt eenvoudigweg de waarde</summary>
        private static double FuncNoEasing(double value, double easingPar)
        {
            return value;
        }

        /// <summary>Easing-functie met schaalfactor standaard</summary>
        private static double FuncDefaultEasing(double value, double easingPar)
        {
            // S-curve with f(0)=0, f(0.5)=0.5 and f(1)=1. For example, stiffness 2 and value 0.25
            // give 0.0625/(0.0625+0.5625) = 0.1.
            return Math.Pow(value, easingPar) / (Math.Pow(value, easingPar) + Math.Pow(1 - value, easingPar));
        }
        #endregion 

        #region Tijdens de animatie
        /// <summary>De tick-methode die wordt aangeroepen vanuit de basisklasse</summary>
        public override bool Tick(double voortgang, double verstrekenTijd, bool laatsteTik)
        {
            // Eased progress drives size, direction, position and opacity alike.
            double vGecorrigeerd = _easing(voortgang, _easingPar);
            double vKwadraat = 1 - vGecorrigeerd;


            // Bepaal de wijziging van de breedte en hoogte
            double newBreedte = _trgBreedte - (vKwadraat * (_trgBreedte - _orgBreedte));
            double newhoogte = _hw * newBreedte;

            // Bepaal de nieuwe breedte/hoogte
            _ctrl.Width = newBreedte;
            _ctrl.Height = newhoogte;

         
            // Recomputed every tick from the current screen orientations, so a target that turns
            // during the animation is followed.
            double newOrientatie = Lib.Controls.GetScreenOrientation(_trgCtrl) - Lib.Controls.GetScreenOrientation(_beweegLaag) + _trgOrientatie;
       
            double newOrientatie1 = newOrientatie - (vKwadraat * (newOrientatie - _orgOrientatie));
       
            Lib.Controls.SetOrientation(_ctrl, newOrientatie1);


            // Without a target parent, the position is not updated on this tick.
            if (_trgCtrl != null)
            {
                if (_trgCtrl.Parent != null)
                {
                    // Compensatiepunt ten opzichte van de gevolgde doelcontrol
                    Point pCompensation = new Point(_trgCenter.X + .5 * _trgCtrl.Width, _trgCenter.Y + .5 * _trgCtrl.Height);

                    // Omrekenen van het punt naar de animatielaag
                    Point pTransformed = _trgCtrl.TransformToVisual(_beweegLaag).Transform(pCompensation);

                    // разность точек
                    Vector eCompensation = Point.Subtract(pTransformed, _orgCenter);

                    // The offset to the target point shrinks with the remaining fraction. For
                    // example, 0.25 remaining of a 200-unit gap leaves the control 50 units short.
                    Vector eCompensation1 = Vector.Multiply((-1) * vKwadraat , eCompensation);
                    
                    Point newCtrlCenter = Vector.Add(eCompensation1, pTransformed);

                    Lib.Controls.SetCenter(_ctrl, newCtrlCenter);
                }
            }

            // At the final tick the remaining fraction is 0, so opacity ends exactly on the
            // target.
            _ctrl.Opacity = _trgOpacity - (vKwadraat * (_trgOpacity - _orgOpacity));

            return base.Tick(voortgang, verstrekenTijd, laatsteTik);
        }
        #endregion

        #region Methoden voor interne verplaatsing


        /// <summary>Plaats de control rechtstreeks in de bewegende layer</summary>
        private void ToAnimatieLayer()
        {
            // Removes the control from its current Canvas and adds it to the animation layer.
            Lib.Controls.ChangeParentCanvas(_ctrl, _beweegLaag);
        }

        /// <summary>Plaats de control terug op de originele layer</summary>
        private void ToOrgLayer()
        {
            Lib.Controls.ChangeParentCanvas(_ctrl, _orgLaag);
        }

        #endregion

        #region ##### C o n s t r u c t >
        /// <summary>Maak een animatie voor een control die via een tijdelijke laag wordt verplaatst </summary>
        public static CtrlMoveInTempLayer Create(FrameworkElement ctrl, FrameworkElement targetControl, Canvas animatieLaag, Point targetCenter, double targetOrientatie, double targetBreedte, double targetOpacity)
        {
            CtrlMoveInTempLayer ani = null;

            // Niet aanmaken als control null is, als het geen framework-elementt is, als er geen target control is, en als de ouder geen canvas is
            if (ctrl != null && targetControl != null && ParentIsValid(ctrl) && animatieLaag != null)
            {
                ani = new CtrlMoveInTempLayer(ctrl, targetControl, animatieLaag, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
            }

            return ani;
        }
        /// <summary>
        /// True only for a non-null control whose parent is a Canvas.
        /// </summary>
        private static bool ParentIsValid(FrameworkElement ctrl)
        {
            // Geeft false als ctrl geen framework is, geen canvas als ouder heeft, of null
            bool isOK = false;

            if (ctrl != null)
            {
                if (ctrl.Parent != null)
                {
                    isOK = ctrl.Parent is Canvas;
                }
            }
            return isOK;
        }
        #endregion
    }
}

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Media;

namespace Obraro
{
    /// <summary>Class waarmee animaties gemakkelijk kunnen worden gestart door middel van een startfunctie</summary>
    /// <example>
    /// // Overeenkomstig met Visualblock.FadeTo. VB bevat inmiddels een eigen class die gebruik maakt van algemene animators
    /// AniStarter.StartFunctieAnimatie(new Action<double>(delegate(double t)
    /// {
    ///     double verschil = targetOpacity - vb.Opacity;
    ///     vb.Opacity = vb.Opacity + t * verschil;
    /// }), startTijd, tijdInSec, callback);
    /// </example>
    public static class AniStarter
    {
        /// <summary>Start de actie met functie als progressburger processor, functie moet waarde tussen 0 en 1 aan kunnen nemen</summary>
        /// <param name="tickFunctie"> De functieaanroep, zonder parameters</param>
        /// <param name="startTijd">Starttijd vooraleer de animatie uitgevoerd wordt</param>
        /// <param name="duurInSec">De duur van de animatie</param>
        /// <param name="callback">De methode die na afloop wordt uitgevoerd</param>
        public static DuurTicker StartFunctieAnimatie(Action<double> tickFunctie, double startTijd, double duurInSec, Action callback)
        {
            // Returns the running animation so the caller can stop it.
            DuurTicker ani = new DuurTicker(tickFunctie);
            ani.Start(startTijd, duurInSec, callback);
            return ani;
        }
        /// <summary>Wacht de opgegeven tijd voordat actie wordt uitgevoerd</summary>
        /// <param name="duurInSec">De wachttijd</param>
        /// <param name="actie">De actie, zonder parameters</param>
        public static WachtTicker StartWachtTijd(double duurInSec, Action actie, Action callBack)
        {
            // For a duration of zero or less, the action and callback run before returning and the
            // result is null.
            WachtTicker ani = null;
            
            // Alleen starten als de duur groter dan nul is
            if (duurInSec > 0)
            {
                ani = new WachtTicker(actie);
                ani.Start(0, duurInSec, callBack);
            }
            else
            {
                if (actie != null)
                {
                    actie();
                }
                if (callBack != null)
                {
                    callBack();
                }
            }
            return ani;
        }

        public static WachtTicker StartWachtTijd(double duurInSec, Action actie)
        {
            return StartWachtTijd(duurInSec, actie, null);
        }

        /// <summary>Wacht de opgegeven tijd voordat actie wordt uitgevoerd, de actie krijgt de terugroepactie mee</summary>
        /// <param name="duurInSec">De wachttijd</param>
        /// <param name="actie">De actie, met de terugroepactie als parameter</param>
        /// <param name="callBack">De terugroepactie</param>
        public static WachtTicker StartWachtTijd(double duurInSec, Action<Action> actie, Action callBack)
        {
            // When the duration is zero or less, the callback reaches nothing except through
            // actie. With a null actie it is never run.
            WachtTicker ani = null;

            // Alleen starten als de duur groter dan nul is
            if (duurInSec > 0)
            {
                ani = new WachtTicker(actie);
                ani.Start(0, duurInSec, callBack);
            }
            else
            {
                if (actie != null)
                {
                    actie(callBack);
                }
            }
            return ani;
        }

        //**********************************
        //* Standaardanimaties             *
        //**********************************


        /// <summary>Standaardfading</summary>
        public static ControlFader StartFading(FrameworkElement ctrl, double targetOpacity, double startTijd, double duurInSec, Action callback)
        {
            // When Create gives null (null ctrl), the callback still runs at once so a chain
            // continues, and null is returned.
            ControlFader ani = ControlFader.Create(ctrl, targetOpacity);
            if (ani != null)
            {
                ani.Start(startTijd, duurInSec, callback);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }

            return ani;
        }


        /// <summary>
        /// Laat de volgende afbeelding fade'n
        /// </summary>
        public static ImageFader FadeToImage(System.Windows.Controls.Image ctrl, ImageSource src, double newOpacity, double startTijd, double tijdInSec, Action callback)
        {
            // When no fader is created, the callback runs at once and null is returned.
            ImageFader ani = ImageFader.Create(ctrl, src, newOpacity);
            if (ani != null)
            {
                ani.Start(startTijd, tijdInSec, callback);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }

            return ani;
        }


        /// <summary>Wissel een MISANOR van positie</summary>
        /// <param name="misanor">De verplaatsen MISANOR</param>
        /// <param name="targetCenter">Doellocatie</param>
        /// <param name="targetOrientatie">Doelrichting</param>
        /// <param name="targetBreedte">Doelbreedte</param>
        /// <param name="targetOpacity">Doeldoorzichtigheid</param>
        /// <param name="startTijd">Animatie start</param>
        /// <param name="tijdInSec">Animatieduur</param>
        /// <param name="callback" >De methode die na afloop wordt uitgevoerd</param>
        public static MisanorEngine MisanorNaar(ScatterViewItemBasis misanor, Point targetCenter, double targetOrientatie, double targetBreedte, double targetOpacity, double startTijd, double tijdInSec, Action callback)
        {
            // Unlike the other helpers, the callback is not run when Create returns null.
            MisanorEngine ani = MisanorEngine.Create(misanor, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
            if (ani != null)
            {
                ani.Start(startTijd, tijdInSec, callback);
            }
            return ani;
        }

        
        /// <summary>Maak een animatieobject voor een MISANOR</summary>
        /// <param name="misanor">De verplaatsen MISANOR</param>
        /// <param name="targetCenter">Doellocatie</param>
        /// <param name="targetOrientatie">Doelrichting</param>
        /// <param name="targetBreedte">Doelbreedte</param>
        /// <param name="targetOpacity">Doeldoorzichtigheid</param>
        public static MisanorEngine CreateMisanorNaar(ScatterViewItemBasis misanor, Point targetCenter, double targetOrientatie, double targetBreedte, double targetOpacity)
        {
            // Created but not started; the caller must call Start.
            return MisanorEngine.Create(misanor, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
        }

        /// <summary>Verplaatsen van het ene item naar het andere in een meer gecontroleerde manier</summary>
        /// <param name="ctrl">De FrameworkElement die wordt verplaatst</param>
        /// <param name="targetCenter">Center van de doelcontrol</param>
        /// <param name="targetOrientatie">Oriëntatie van de doelcontrol</param>
        /// <param name="targetBreedte">Breedte van de doelcontrol</param>
        /// <param name="targetOpacity">Eindwaarde doorzichtigheid</param>
        /// <param name="startTijd">Start van de animatie</param>
        /// <param name="tijdInSec"> Animatieduur</param>
        /// <param name="callback">Terugroepactie na afloop</param>
        public static CtrlVerplaats CtrlNaar(FrameworkElement ctrl, Point targetCenter, double targetOrientatie, double targetBreedte, double targetOpacity, double startTijd, double tijdInSec, Action callback)
        {
            CtrlVerplaats ani = null;
            // A null ctrl returns null without running the callback, unlike the feeder overload.
            if (ctrl != null)
            {
                CtrlVerplaatsFeeder feeder = new CtrlVerplaatsFeeder(ctrl) { TargetCenter = targetCenter, TargetOrientatie = targetOrientatie, TargetBreedte = targetBreedte, TargetOpacity = targetOpacity };
                ani = CtrlNaar(feeder, startTijd, tijdInSec, callback);
            }
            return ani;
        }

        /// <summary>Verplaatsen van het ene item naar het andere in bestaande feeder</summary>
        /// <param name="feeder">CtrlVerplaatsFeeder met alle gegevens</param>
        /// <param name="startTijd">Start van de animatie</param>
        /// <param name="tijdInSec"> Animatieduur</param>
        /// <param name="callback">Terugroepactie na afloop</param>
        public static CtrlVerplaats CtrlNaar(CtrlVerplaatsFeeder feeder, double startTijd, double tijdInSec, Action callback)
        {
            // When creation fails, the callback runs at once so a chain continues.
            CtrlVerplaats ani = CtrlVerplaats.Create(feeder);
            if (ani != null)
            {
                ani.Start(startTijd, tijdInSec, callback);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }
            return ani;
        }

        public static CtrlMoveToControl CtrlNaarCtrl(FrameworkElement ctrl, FrameworkElement targetControl, Point targetCenter, double targetOrientatie, double targetBreedte, double targetOpacity, double startTijd, double tijdInSec, Action callback)
        {
            // When creation fails, the callback runs at once and null is returned.
            CtrlMoveToControl ani = CtrlMoveToControl.Create(ctrl, targetControl, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
            if (ani != null)
            {
                ani.Start(startTijd, tijdInSec, callback);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }

            return ani;
        }

        public static CtrlMoveToMISANOR CtrlNaarMISANOR(FrameworkElement ctrl, ScatterViewItemBasis targetMISANOR, Point targetCenter, double targetOrientatie, double targetBreedte, double targetOpacity, double startTijd, double tijdInSec, Action callback)
        {
            // When creation fails, the callback runs at once and null is returned.
            CtrlMoveToMISANOR ani = CtrlMoveToMISANOR.Create(ctrl, targetMISANOR, targetCenter, targetOrientatie, targetBreedte, targetOpacity); ;
            if (ani != null)
            {
                ani.Start(startTijd, tijdInSec, callback);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }

            return ani;
        }
        /// <summary>Verplaats een control via een tijdelijke animatielaag naar een positie ten opzichte van een doelcontrol.
        /// Na afloop wordt de control teruggezet in de originele laag.</summary>
        /// <param name="ctrl">De te verplaatsen control, de ouder moet een canvas zijn</param>
        /// <param name="targetControl">De doelcontrol die tijdens de animatie wordt gevolgd</param>
        /// <param name="animatieCanvas">De tijdelijke laag waarin de animatie plaatsvindt</param>
        /// <param name="targetCenter">Eindpunt ten opzichte van de doelcontrol</param>
        /// <param name="targetOrientatie">Eindrichting ten opzichte van de doelcontrol</param>
        /// <param name="targetBreedte">Eindbreedte</param>
        /// <param name="targetOpacity">Eindwaarde doorzichtigheid</param>
        /// <param name="startTijd">Start van de animatie</param>
        /// <param name="tijdInSec">Animatieduur</param>
        /// <param name="callback">Terugroepactie na afloop</param>
        public static CtrlMoveInTempLayer CtrMoveInLayer(FrameworkElement ctrl, FrameworkElement targetControl, Canvas animatieCanvas, Point targetCenter, double targetOrientatie, double targetBreedte, double targetOpacity, double startTijd, double tijdInSec, Action callback)
        {
            // Create returns null for a null control, target or layer, or a parent that is not a
            // Canvas. The callback then runs at once.
            CtrlMoveInTempLayer ani = CtrlMoveInTempLayer.Create(ctrl, targetControl, animatieCanvas, targetCenter, targetOrientatie, targetBreedte, targetOpacity);

            if (ani != null)
            {

                ani.Start(startTijd, tijdInSec, callback);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }

            return ani;
        }
    }
}

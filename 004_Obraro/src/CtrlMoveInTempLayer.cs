using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Obraro
	{
	/// <summary>
	/// Moves a control into a temporary canvas for the duration of the animation and back into its
	/// original canvas when it ends, tracking a target control that may itself move.
	/// </summary>
	public class CtrlMoveInTempLayer : AniItemBase, IWisbaar
		{

		/// <summary> Het frameworkelement dat gebruikt kan worden om de parameters uit te vissen
		/// als target. </summary>
		private FrameworkElement _trgCtrl;
		/// <summary> Het canvas waar _ctrl oorspronkelijk in zit</summary>
		private Canvas _orgLaag;
		/// <summary> De laag waarin _ctrl wordt geplaatst om te kunnen bewegen.</summary>
		private Canvas _beweegLaag;

		/// <summary> De target center over aanname scalefactor = 1</summary>
		private Point _trgCenter;
		/// <summary> De target orientatie binnen de wereld.</summary>
		private double _trgOrientatie;
		/// <summary> De target breedte over aanname scalefactor = 1</summary>
		private double _trgBreedte;
		/// <summary> De te bereiken opaciteit</summary>
		private double _trgOpacity;

		/// <summary> De originele center in _beweegLaag</summary>
		private Point _orgCenter;
		/// <summary> De originele orientatie in _beweegLaag.</summary>
		private double _orgOrientatie;

		/// <summary> De originele breedte </summary>
		private double _orgBreedte;
		/// <summary> De originele opaciteit</summary>
		private double _orgOpacity;

		/// <summary> De werkelijke hoogte/breedteverhouding </summary>
		private double _hw;

		/// <summary> Bewaarplaats voor het control dat verzet gaat worden.</summary>
		private FrameworkElement _ctrl;

		/// <summary> De huidige easingfunctie</summary>
		private Func<double, double, double> _easing = FuncNoEasing;
		/// <summary> De easingparameter van de easingfunctie van 1=lineair </summary>
		private double _easingPar = 1;

		#region constructie/destructie
		/// <summary>
		/// Only reachable through Create, which guarantees ctrl sits directly in a Canvas, so
		/// _orgLaag is never null here.
		/// </summary>
		private CtrlMoveInTempLayer(FrameworkElement ctrl
						, FrameworkElement targetCtrl
						, Canvas animatieLaag
						, Point targetCenter
						, double targetOrientatie
						, double targetBreedte
						, double targetOpacity)
			{
			_ctrl = ctrl;
			_trgCtrl = targetCtrl;
			_orgLaag = ctrl.Parent as Canvas;
			_beweegLaag = animatieLaag;
			_hw = Lib.Controls.GetHW(ctrl);
			_trgCenter = targetCenter;
			_trgOrientatie = targetOrientatie;
			_trgBreedte = targetBreedte;
			_trgOpacity = targetOpacity;

			// Both angles get the same screen-orientation offset, so it cancels in the delta; only
			// the wrapped difference between target and current orientation survives.
			double trgOrienWerkelijk = Lib.Controls.GetScreenOrientation(_trgCtrl) - Lib.Controls.GetScreenOrientation(_beweegLaag) + targetOrientatie;
			double orgOrienWerkelijk = Lib.Controls.GetScreenOrientation(_trgCtrl) - Lib.Controls.GetScreenOrientation(_beweegLaag) + Lib.Controls.GetOrientation(ctrl);
			double delta = trgOrienWerkelijk - orgOrienWerkelijk;
			// Wrapping to at most 180 degrees makes the control turn the short way round, e.g.
			// from 350 to 10 turns +20 rather than -340.
			delta = Lib.Locaties.CorrectHoek180(delta);

			// _trgOrientatie now holds the control's own angle plus the short delta, not the
			// caller's value, so Tick adds the screen offset on top of it.
			_trgOrientatie = Lib.Controls.GetOrientation(_ctrl) + delta;

			// Restoring the original parent is left to the end action, so the control is returned
			// even when the animation stops early.
			EindActie = ToOrgLayer;
			}

		public override void Vernietig()
			{
			base.Vernietig();
			_easing		= null;
			_ctrl		= null;
			_beweegLaag	= null;
			}

		#endregion constructie/destructie

		#region Easing

		public void SetDefaultEasing()
			{
			SetDefaultEasing(1.4);
			}

		public void SetDefaultEasing(double stijfheid)
			{
			_easingPar = stijfheid;
			_easing = FuncDefaultEasing;
			}
		#endregion

		/// <summary>
		/// The layer move must come before reading the start values, because centre and orientation
		/// are measured in the parent's frame.
		/// </summary>
		public void Start(double startTijd, double duurInSec, Action callBack)
			{
			// verhuis control naar movelayer
			ToAnimatieLayer();
			// Forces a layout pass so the centre read next reflects the new parent rather than the
			// old one.
			_ctrl.UpdateLayout();
			// zet gewenste start waardes
			_orgCenter = Lib.Controls.GetCenter(_ctrl);
			_orgBreedte = _ctrl.Width;
			_orgOpacity = _ctrl.Opacity;
			_orgOrientatie = Lib.Controls.GetOrientation(_ctrl);

			DoStart(startTijd, duurInSec, callBack);

			}

		private static double FuncNoEasing(double value, double easingPar)
			{
			return value;
			}

		private static double FuncDefaultEasing(double value, double easingPar)
			{
			// S-curve that maps 0 to 0, 0.5 to 0.5 and 1 to 1; a parameter of 1 gives a straight
			// line, larger values flatten both ends. For 0.25 with 1.4 it gives about 0.18.
			return Math.Pow(value, easingPar) / (Math.Pow(value, easingPar) + Math.Pow(1 - value, easingPar));
			}

		/// <summary> Methode die uitgevoerd wordt bij elke tik tijdens de animatie</summary>
		/// <param name="voortgang">Het aandeel in de gehele geplande tijd van de animatie die reeds is verstreken</param>
		/// <returns>uitkomst oproep stopanimatieevent. True = doorgaan met animatie, False = stop animatie</returns>
		public override bool Tick(double voortgang, double verstrekenTijd, bool laatsteTik)
			{
			double voortgangEased = _easing(voortgang, _easingPar);

			double tegenvoortgang = 1 - voortgangEased;

			// Linear blend written from the target side: at tegenvoortgang 1 it gives the original
			// width, at 0 the target width.
			double breedte = _trgBreedte - tegenvoortgang * (_trgBreedte - _orgBreedte);
			// Height follows width through the fixed ratio, so the aspect ratio never changes
			// during the move.
			double hoogte = _hw * breedte;
			_ctrl.Width = breedte;
			_ctrl.Height = hoogte;

			// Recomputed every tick so a target control that turns on screen is still followed.
			double hoek = Lib.Controls.GetScreenOrientation(_trgCtrl) - Lib.Controls.GetScreenOrientation(_beweegLaag) + _trgOrientatie;
			double zhoek = hoek - tegenvoortgang * (hoek - _orgOrientatie);
			Lib.Controls.SetOrientation(_ctrl, zhoek);

			// _trgCenter is in orginele referentieframe
			if (_trgCtrl != null && _trgCtrl.Parent != null)
				{
				// The target point is taken relative to the target control, offset by half its
				// size, and mapped into the move layer every tick so a moving target is tracked.
				Point rCntr = new Point(_trgCenter.X + 0.5 * _trgCtrl.Width, _trgCenter.Y + 0.5 * _trgCtrl.Height);
				Point arCenter = _trgCtrl.TransformToVisual(_beweegLaag).Transform(rCntr);
				Vector dCntr = Point.Subtract(arCenter, _orgCenter);
				// The remaining offset shrinks to zero as progress reaches 1, landing exactly on
				// the mapped target point.
				Vector dCntrVoort = Vector.Multiply(-1 * tegenvoortgang, dCntr);
				Point cntrVoort = Vector.Add(dCntrVoort, arCenter);
				Lib.Controls.SetCenter(_ctrl, cntrVoort);
				}

			_ctrl.Opacity = _trgOpacity - tegenvoortgang * (_trgOpacity - _orgOpacity);
			return base.Tick(voortgang, verstrekenTijd, laatsteTik);
			}

		private void ToAnimatieLayer()
			{
			// als het control in een ander frameworkelement zit, halen we het er uit en plaatsen het in een animatielaag
			Lib.Controls.ChangeParentCanvas(_ctrl, _beweegLaag);
			}

		private void ToOrgLayer()
			{
			// plaats het control terug in de oorspronkelijke laag
			Lib.Controls.ChangeParentCanvas(_ctrl, _orgLaag);
			}

		#region static functions
		public static CtrlMoveInTempLayer Create(FrameworkElement ctrl
										, FrameworkElement targetControl
										, Canvas animatieLaag
										, Point targetCenter
										, double targetOrientatie
										, double targetBreedte
										, double targetOpacity)
			{
			CtrlMoveInTempLayer cmttl = null;

			// Returns null instead of throwing when an argument is missing or the control is not
			// directly inside a Canvas.
			if (ctrl != null && targetControl != null && ParentIsValid(ctrl) && animatieLaag != null)
				{
				cmttl = new CtrlMoveInTempLayer(ctrl, targetControl, animatieLaag, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
				}

			return cmttl;
			}

		private static bool ParentIsValid(FrameworkElement ctrl)
			{
			bool valid = false;

			if (ctrl != null)
				{
				if (ctrl.Parent != null)
					{
					valid = (ctrl.Parent is Canvas);
					}
				}
			return valid;
			}
		#endregion
		}
	}

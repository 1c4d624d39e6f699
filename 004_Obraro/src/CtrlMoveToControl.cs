using System;
using System.Windows;
using Microsoft.Surface.Presentation.Controls;
using System.Windows.Media;
using System.Windows.Controls;

namespace Obraro
	{
	/// <summary> Verplaats control naar positie in target control zodat de referentieframe van 'ctrl' dezelfde als target wordt.</summary>
	public class CtrlMoveToControl : AniItemBase, IWisbaar
		{

		/// <summary> Het frameworkelement dat gebruikt kan worden om de parameters uit te vissen
		/// als target. </summary>
		private FrameworkElement _trgCtrl;
		/// <summary> Het frameworkelement van waaruit gekeken wordt, ook het frameworkelement waarin _ctrl wordt geplaatst om te kunnen bewegen.</summary>
		private FrameworkElement _beweegLaag;

		/// <summary> De target center over aanname scalefactor = 1</summary>
		protected Point _trgCenter;
		/// <summary> De target orientatie</summary>
		protected double _trgOrientatie;
		/// <summary> De target breedte over aanname scalefactor = 1</summary>
		protected double _trgBreedte;
		/// <summary> De te bereiken opaciteit</summary>
		protected double _trgOpacity;

		/// <summary> De originele center</summary>
		private Point _orgCenter;
		/// <summary> De originele orientatie.</summary>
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
		/// The control moves within its current parent, which is also the frame in which target
		/// positions are expressed.
		/// </summary>
		protected CtrlMoveToControl(FrameworkElement ctrl
						, FrameworkElement targetCtrl
						, Point targetCenter
						, double targetOrientatie
						, double targetBreedte
						, double targetOpacity)
			{
			// Init sets this field again; setting it here as well keeps it valid before Init,
			// which subclasses may override, runs.
			_beweegLaag = ctrl.Parent as FrameworkElement;

			Init(ctrl,
				targetCtrl,
				targetCenter,
				targetOrientatie,
				targetBreedte,
				targetOpacity);
			}

		/// <summary>
		/// Parameterless constructor leaves every field unset; Tick would fail until Init has been
		/// called.
		/// </summary>
		public CtrlMoveToControl()
			{
			}

		public override void Vernietig()
			{
			base.Vernietig();
			_easing = null;
			_ctrl = null;
			_beweegLaag = null;
			}

		protected virtual void Init(FrameworkElement ctrl
						, FrameworkElement targetCtrl
						, Point targetCenter
						, double targetOrientatie
						, double targetBreedte
						, double targetOpacity)
			{
			_ctrl = ctrl;
			_trgCtrl = targetCtrl;

			_beweegLaag = ctrl.Parent as FrameworkElement;
			_hw = Lib.Controls.GetHW(ctrl);
			_trgCenter = targetCenter;
			_trgOrientatie = targetOrientatie;
			_trgBreedte = targetBreedte;
			_trgOpacity = targetOpacity;

			// Start values are captured at construction, not at Start, so changes made to the
			// control in between are ignored as a starting point.
			_orgCenter = Lib.Controls.GetCenter(ctrl);
			_orgOrientatie = Lib.Controls.GetOrientation(ctrl);
			_orgBreedte = ctrl.Width;
			_orgOpacity = ctrl.Opacity;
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

		public void Start(double startTijd, double duurInSec, Action callBack)
			{
			DoStart(startTijd, duurInSec, callBack);
			}

		private static double FuncNoEasing(double value, double easingPar)
			{
			return value;
			}

		private static double FuncDefaultEasing(double value, double easingPar)
			{
			// S-curve with f(0)=0, f(0.5)=0.5, f(1)=1; parameter 1 is linear. For 0.25 with 1.4
			// the result is about 0.18.
			return Math.Pow(value, easingPar) / (Math.Pow(value, easingPar) + Math.Pow(1 - value, easingPar));
			}

		/// <summary> Methode die uitgevoerd wordt bij elke tik tijdens de animatie</summary>
		/// <param name="voortgang">Het aandeel in de gehele geplande tijd van de animatie die reeds is verstreken</param>
		/// <returns>uitkomst oproep stopanimatieevent. True = doorgaan met animatie, False = stop animatie</returns>
		public override bool Tick(double voortgang, double verstrekenTijd, bool laatsteTik)
			{
			double voortgangEased = _easing(voortgang, _easingPar);

			double tegenvoortgang = 1 - voortgangEased;

			// At tegenvoortgang 1 this is the original width and at 0 the target width; height
			// keeps the stored ratio.
			double breedte = _trgBreedte - tegenvoortgang * (_trgBreedte - _orgBreedte);
			double hoogte = _hw * breedte;
			_ctrl.Width = breedte;
			_ctrl.Height = hoogte;

			// Screen orientation is re-read every tick so rotation keeps following a target that
			// turns, with no wrap to the shortest angle.
			double hoek = Lib.Controls.GetScreenOrientation(_trgCtrl) - Lib.Controls.GetScreenOrientation(_beweegLaag) + _trgOrientatie;
			double zhoek = hoek - tegenvoortgang * (hoek - _orgOrientatie);
			Lib.Controls.SetOrientation(_ctrl, zhoek);

			// _trgCenter is in orginele referentieframe
			if (_trgCtrl != null && _trgCtrl.Parent != null)
				{
				// The target centre is offset by half the target control's size and mapped into
				// the move layer each tick, so movement of the target is followed.
				Point rCntr = new Point(_trgCenter.X + 0.5 * _trgCtrl.Width, _trgCenter.Y + 0.5 * _trgCtrl.Height);
				Point arCenter = _trgCtrl.TransformToVisual(_beweegLaag).Transform(rCntr);
				Vector dCntr = Point.Subtract(arCenter, _orgCenter);
				// The offset from the target shrinks to zero at the end, so the last tick lands on
				// the target point.
				Vector dCntrVoort = Vector.Multiply(-1 * tegenvoortgang, dCntr);
				Point cntrVoort = Vector.Add(dCntrVoort, arCenter);
				Lib.Controls.SetCenter(_ctrl, cntrVoort);
				}

			_ctrl.Opacity = _trgOpacity - tegenvoortgang * (_trgOpacity - _orgOpacity);
			return base.Tick(voortgang, verstrekenTijd, laatsteTik);
			}

		#region static functions
		public static CtrlMoveToControl Create(FrameworkElement ctrl
										, FrameworkElement targetControl
										, Point targetCenter
										, double targetOrientatie
										, double targetBreedte
										, double targetOpacity)
			{
			CtrlMoveToControl cmtc = null;

			if (ctrl != null && targetControl != null)
				{
				if (ParentIsValid(ctrl))
					{
					cmtc = new CtrlMoveToControl(ctrl, targetControl, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
					}
				}

			return cmtc;
			}

		protected static bool ParentIsValid(FrameworkElement ctrl)
			{
			bool valid = false;

			if (ctrl != null)
				{
				if (ctrl.Parent != null)
					{
					// Unlike the temp-layer variant, a ScatterView parent is accepted here too.
					valid = ((ctrl.Parent is Canvas) || (ctrl.Parent is ScatterView));
					}
				}
			return valid;
			}
		#endregion
		}
	}

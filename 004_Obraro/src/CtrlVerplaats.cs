using System;
using System.Windows;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
	{
	/// <summary>
	/// Moves, turns, scales and fades a control in its current parent towards fixed target values;
	/// all deltas are fixed at creation.
	/// </summary>
	public class CtrlVerplaats : AniItemBase, IWisbaar
		{

		/// <summary> Target Centrum van de animatie</summary>
		private Point _trgCenter;
		/// <summary> De target orientatie.</summary>
		private double _trgOrientatie;
		/// <summary> De target breedte</summary>
		private double _trgBreedte;
		/// <summary> De target hoogte.</summary>
		private double _trgHoogte;
		/// <summary> Verhouding hoogte/breedte bij de start.</summary>
		private double _hoogteBreedte;
		/// <summary> Target Opaciteit</summary>
		private double _trgOpacity;

		/// <summary> Delta center</summary>
		private Vector _deltaCenter;
		/// <summary> Delta orientatie.</summary>
		private double _deltaOrientatie;
		/// <summary> Delta breedte</summary>
		private double _deltaSize;
		/// <summary> Delta opaciteit</summary>
		private double _deltaOpacity;

		/// <summary> Bewaarplaats voor het control dat verzet gaat worden.</summary>
		private FrameworkElement _ctrl;

		/// <summary> De huidige easingfunctie</summary>
		private Func<double, double, double> _easing = FuncNoEasing;
		/// <summary> De easingparameter van de easingfunctie van 1=lineair </summary>
		private double _easingPar = 1;

		#region constructie/destructie
		private CtrlVerplaats(FrameworkElement ctrl
						, Point targetCenter
						, double targetOrientatie
						, double targetBreedte
						, double targetOpacity)
			{
			DoInit(ctrl,
							targetCenter,
							targetOrientatie,
							true,
							targetBreedte,
							targetOpacity);
			}

		private CtrlVerplaats(CtrlVerplaatsFeeder feeder)
			{
			DoInit(feeder.Ctrl
					,feeder.TargetCenter
					, feeder.TargetOrientatie
					, feeder.RoteerOverKleinsteHoek
					, feeder.TargetBreedte
					, feeder.TargetOpacity
					);
			}

		public override void Vernietig()
			{
			base.Vernietig();
			_easing = null;
			_ctrl = null;
			}
		#endregion constructie/destructie

		#region get/set
		/// <summary> Geeft de afstand van de start/huidige center tot de target center.</summary>
		public double Afstand
			{
			get
				{
				double afstand = 0;

				if (_ctrl != null)
					{
					Point s = Lib.Controls.GetCenter(_ctrl);
					afstand = Point.Subtract(s, _trgCenter).Length;
					}

				return afstand;
				}
			}
		#endregion get/set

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

		// Toronden: omwenteling = 360 graden

		public void AddOmwenteling(int aantal)
			{
			// Adds whole extra turns on top of the delta, e.g. 2 adds 720 degrees; it must be
			// called after construction, since construction sets the delta.
			_deltaOrientatie += aantal * 360;
			}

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
			return Math.Pow(value, easingPar) / (Math.Pow(value, easingPar) + Math.Pow(1 - value, easingPar));
			}

		/// <summary> Methode die uitgevoerd wordt bij elke tik tijdens de animatie</summary>
		/// <param name="voortgang">Het aandeel in de gehele geplande tijd van de animatie die reeds is verstreken</param>
		/// <returns>uitkomst oproep stopanimatieevent. True = doorgaan met animatie, False = stop animatie</returns>
		public override bool Tick(double voortgang, double verstrekenTijd, bool laatsteTik)
			{
			if (_ctrl != null)
				{
				double voortgangEased = _easing(voortgang, _easingPar);

				double tegenvoortgang = 1 - voortgangEased;

				// Absolute width, the target width at the end; multiplying by the stored
				// height/width ratio keeps the aspect ratio of the start.
				double breedte = _trgBreedte - tegenvoortgang * _deltaSize;
				// bekijk hoe we de relatieve breedte 'breedte' kunnen weergeven waarin hoogte/breedte werkelijk gelijk is aan hoogte/breedte goal
				_ctrl.Width = breedte;
				_ctrl.Height = breedte * _hoogteBreedte;

				// The angle starts at target minus delta and ends exactly on the target angle, so
				// extra turns are spun out along the way.
				double hoek = _trgOrientatie - tegenvoortgang * (_deltaOrientatie);
				Lib.Controls.SetOrientation(_ctrl, hoek);

				Vector dCntrVoort = Vector.Multiply(-1 * tegenvoortgang, _deltaCenter);
				Point cntrVoort = Vector.Add(dCntrVoort, _trgCenter);
				Lib.Controls.SetCenter(_ctrl, cntrVoort);

				_ctrl.Opacity = _trgOpacity - tegenvoortgang * _deltaOpacity;
				}
			return base.Tick(voortgang, verstrekenTijd, laatsteTik);
			}

		private void DoInit(FrameworkElement ctrl
						, Point targetCenter
						, double targetOrientatie
						, bool roteerOverKleinsteHoek
						, double targetBreedte
						, double targetOpacity)
			{
			_ctrl = ctrl;
			Point cntr = Lib.Controls.GetCenter(_ctrl);
			double oriOri = Lib.Controls.GetOrientation(_ctrl);
			// A zero width yields an infinite or NaN ratio, which then shows up in the target
			// height.
			double hw = (double)ctrl.Height / (double)ctrl.Width;

			_trgCenter = targetCenter;
			_trgOrientatie = targetOrientatie;
			_trgBreedte = targetBreedte;
			_trgHoogte = hw * _trgBreedte;
			_hoogteBreedte = hw;
			_trgOpacity = targetOpacity;

			_deltaCenter = Point.Subtract(_trgCenter, cntr);
			_deltaOrientatie = _trgOrientatie - oriOri;
			if (roteerOverKleinsteHoek)
				{
				// Without this wrap a turn from 350 to 10 would go -340 instead of +20; the feeder
				// can disable it so the long way round can be chosen.
				_deltaOrientatie = Lib.Locaties.CorrectHoek180(_deltaOrientatie);
				}

			_deltaSize = _trgBreedte - _ctrl.Width;
			_deltaOpacity = _trgOpacity - _ctrl.Opacity;
			}
		#region static functions
		public static CtrlVerplaats Create(FrameworkElement ctrl
						, Point targetCenter
						, double targetOrientatie
						, double targetBreedte
						, double targetOpacity)
			{
			CtrlVerplaats cv = null;

			if (ctrl != null)
				{
				cv = new CtrlVerplaats(ctrl, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
				}

			return cv;
			}

		public static CtrlVerplaats Create(CtrlVerplaatsFeeder feeder)
			{
			CtrlVerplaats cv = null;

			if (feeder!= null && feeder.Ctrl != null)
				{
				cv = new CtrlVerplaats(feeder);
				}

			return cv;
			}
		#endregion
		}
	}

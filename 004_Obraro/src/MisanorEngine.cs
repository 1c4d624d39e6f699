using System;
using System.Windows;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
	{
	/// <summary>
	/// Animates a ScatterViewItemBasis directly through its Center, Orientation, Width and Opacity,
	/// always turning the short way round.
	/// </summary>
	public class MisanorEngine : AniItemBase, IWisbaar
		{

		/// <summary> Target Centrum van de animatie</summary>
		private Point _trgCenter;
		/// <summary> De target orientatie.</summary>
		private double _trgOrientatie;
		/// <summary> De target breedte</summary>
		private double _trgBreedte;
		/// <summary> De target hoogte.</summary>
		private double _trgHoogte;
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

		/// <summary> Bewaarplaats voor het scatterviewitem dat verzet gaat worden.</summary>
		private ScatterViewItemBasis _misanor;

		private bool _vertraag = false;

		/// <summary> De huidige easingfunctie</summary>
		private Func<double, double, double> _easing = FuncNoEasing;
		/// <summary> De easingparameter van de easingfunctie van 1=lineair </summary>
		private double _easingPar = 1;

		#region constructie/destructie
		private MisanorEngine(ScatterViewItemBasis misanor
						, Point targetCenter
						, double targetOrientatie
						, double targetBreedte
						, double targetOpacity)
			{
			_misanor = misanor;
			_trgCenter = targetCenter;
			_trgOrientatie = targetOrientatie;
			_trgBreedte = targetBreedte;
			// Height follows from the item's ratio, so the aspect ratio stays fixed.
			_trgHoogte = misanor.HWratio * _trgBreedte;
			_trgOpacity = targetOpacity;

			_deltaCenter = Point.Subtract(_trgCenter, _misanor.Center);
			_deltaOrientatie = _trgOrientatie - _misanor.Orientation;
			// Always limited to the shortest turn; AddOmwenteling can still add whole turns
			// afterwards.
			_deltaOrientatie = Lib.Locaties.CorrectHoek180(_deltaOrientatie);

			_deltaSize = _trgBreedte - _misanor.Width;
			_deltaOpacity = _trgOpacity - _misanor.Opacity;
			}

		public override void Vernietig()
			{
			base.Vernietig();
			_easing = null;
			_misanor = null;
			}
		#endregion constructie/destructie

		#region get/set
		/// <summary> Geeft de afstand van de huidige centerpositie van het scatterviewitem tot de target center.</summary>
		public double Afstand
			{
			get
				{
				return (_misanor == null ? 0 : Point.Subtract(_misanor.Center, _trgCenter).Length);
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

		public void SetVertraging()
			{
			this._vertraag = true;
			}

		#endregion

		// Toronden: omwenteling = 360 graden

		public void AddOmwenteling(int aantal)
			{
			// Each unit adds a full 360-degree turn; a negative count turns the other way.
			_deltaOrientatie += aantal * 360;
			}

		public void Start(double duurInSec, Action callBack)
			{
			DoStart(0, duurInSec, callBack);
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
			// S-curve with ends at 0 and 1 and 0.5 mapped to 0.5; parameter 1 is linear.
			return Math.Pow(value, easingPar) / (Math.Pow(value, easingPar) + Math.Pow(1 - value, easingPar));
			}

		/// <summary> Methode die uitgevoerd wordt bij elke tik tijdens de animatie</summary>
		/// <param name="voortgang">Het aandeel in de gehele geplande tijd van de animatie die reeds is verstreken</param>
		/// <returns>uitkomst oproep stopanimatieevent. True = doorgaan met animatie, False = stop animatie</returns>
		public override bool Tick(double voortgang, double verstrekenTijd, bool laatsteTik)
			{
			if (_misanor != null)
				{
				double voortgangEased = _easing(voortgang, _easingPar);

				if (_vertraag)
					{
					// iets van vertraging, halve sinus
					voortgangEased = Math.Sin((Math.PI/2) * voortgangEased);
					}

				double tegenvoortgang = 1 - voortgangEased;

				// Absolute width, the target width at the end; times the item's ratio it keeps the ratio.
				double breedte = _trgBreedte - tegenvoortgang * _deltaSize;
				// bekijk hoe we de relatieve breedte 'breedte' kunnen weergeven waarin hoogte/breedte werkelijk gelijk is aan hoogte/breedte goal
				_misanor.Width = breedte;
				_misanor.Height = breedte * _misanor.HWratio;

				double hoek = _trgOrientatie - tegenvoortgang * (_deltaOrientatie);
				_misanor.Orientation = hoek;

				Vector dCntrVoort = Vector.Multiply(-1 * tegenvoortgang, _deltaCenter);
				// The remaining offset shrinks to zero, so the item ends exactly on the target
				// centre.
				Point cntrVoort = Vector.Add(dCntrVoort, _trgCenter);
				_misanor.Center = cntrVoort;

				_misanor.Opacity = _trgOpacity - tegenvoortgang * _deltaOpacity;
				}
			return base.Tick(voortgang, verstrekenTijd, laatsteTik);
			}

		#region static functions
		public static MisanorEngine Create(ScatterViewItemBasis misanor
						, Point targetCenter
						, double targetOrientatie
						, double targetBreedte
						, double targetOpacity)
			{
			MisanorEngine cv = null;

			if (misanor != null)
				{
				cv = new MisanorEngine(misanor, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
				}

			return cv;
			}
		#endregion
		}
	}

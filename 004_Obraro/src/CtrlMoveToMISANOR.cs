using System.Windows;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
	{
	/// <summary>
	/// Target centre and width are given at scale 1 and multiplied by the target item's current
	/// scale, also when that scale changes mid-animation.
	/// </summary>
	public class CtrlMoveToMISANOR : CtrlMoveToControl, IWisbaar
		{
		/// <summary> Nulpunt center</summary>
		private Point _nulCenter;
		/// <summary> Nulpunt breedte</summary>
		private double _nulBreedte;
		/// <summary> Referentie naar scatterview</summary>
		private ScatterViewItemBasis _misanor;
		/// <summary> De huidige schaling maw factor in lengtemaat waarmee we rekening houden</summary>
		private double _curSchaling = 1;

		#region constructie/destructie
		private CtrlMoveToMISANOR(FrameworkElement ctrl
						, ScatterViewItemBasis targetMISANOR
						, Point targetCenter
						, double targetOrientatie
						, double targetBreedte
						, double targetOpacity)
			: base(ctrl, targetMISANOR, targetCenter, targetOrientatie, targetBreedte, targetOpacity)
			{
			_misanor = targetMISANOR;
			}

		public override void Vernietig()
			{
			_misanor = null;
			base.Vernietig();
			}

		/// <summary>
		/// Called from the base constructor before _misanor is assigned, so the scale is read from the
		/// target argument, not from _misanor.
		/// </summary>
		protected override void Init(System.Windows.FrameworkElement ctrl
						, System.Windows.FrameworkElement targetCtrl
						, System.Windows.Point targetCenter
						, double targetOrientatie
						, double targetBreedte
						, double targetOpacity)
			{
			// even de oorspronkelijke waardes bewaren
			_nulCenter = targetCenter;
			_nulBreedte = targetBreedte;

			// Nu de feitelijk gebruikte waardes instellen.
			ScatterViewItemBasis svitrg = targetCtrl as ScatterViewItemBasis;

			if (svitrg != null)
				{
				_curSchaling = svitrg.SchaalFactor;
				// Example: a scale of 2 turns centre (10,20) and width 50 into (20,40) and 100.
				targetCenter = new Point(_curSchaling * targetCenter.X, _curSchaling * targetCenter.Y);
				targetBreedte = _curSchaling * targetBreedte;
				}

			base.Init(ctrl, targetCtrl, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
			}
		#endregion constructie/destructie

		/// <summary> Methode die uitgevoerd wordt bij elke tik tijdens de animatie
		/// Past zonodig de target informatie bij
		/// </summary>
		/// <param name="voortgang">Het aandeel in de gehele geplande tijd van de animatie die reeds is verstreken</param>
		/// <param name="verstrekenTijd">Aantal verstreken seconden sinds start</param>
		/// <param name="laatsteTik">Geeft aan of dit de laatste tick is</param>
		/// <returns>uitkomst oproep stopanimatieevent. True = doorgaan met animatie, False = stop animatie</returns>
		public override bool Tick(double voortgang, double verstrekenTijd, bool laatsteTik)
			{
			// Rescaling is done only when the scale actually changed; the base Tick then uses the
			// new targets straight away.
			if (_misanor != null && _misanor.SchaalFactor != _curSchaling)
				{
				this._curSchaling = _misanor.SchaalFactor;

				this._trgCenter = new Point(_curSchaling * _nulCenter.X, _curSchaling * _nulCenter.Y);
				this._trgBreedte = this._curSchaling * _nulBreedte;
				}

			return base.Tick(voortgang, verstrekenTijd, laatsteTik);
			}

		#region static functions
		public static CtrlMoveToMISANOR Create(FrameworkElement ctrl
										, ScatterViewItemBasis targetMISANOR
										, Point targetCenter
										, double targetOrientatie
										, double targetBreedte
										, double targetOpacity)
			{
			CtrlMoveToMISANOR cmtsvi = null;

			if (ctrl != null && targetMISANOR != null)
				{
				if (CtrlMoveToControl.ParentIsValid(ctrl))
					{
					cmtsvi = new CtrlMoveToMISANOR(ctrl, targetMISANOR, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
					}
				}

			return cmtsvi;
			}
		#endregion static functions
		}
	}

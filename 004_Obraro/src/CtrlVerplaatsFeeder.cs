/*
 * Collects the target values for a CtrlVerplaats move; the constructor seeds every target with the
 * control's current state, so a caller sets only what should change and the rest stays put.
 */
using System.Windows;

namespace Obraro
	{
	public class CtrlVerplaatsFeeder
		{
		public FrameworkElement Ctrl
			{
			get;
			private set;
			}

		public Point TargetCenter
			{
			get;
			set;
			}

		public double TargetOrientatie
			{
			get;
			set;
			}

		public double TargetBreedte
			{
			get;
			set;
			}

		public double TargetOpacity
			{
			get;
			set;
			}

		public bool RoteerOverKleinsteHoek
			{
			get;
			set;
			}

		public CtrlVerplaatsFeeder(FrameworkElement ctrl)
			{
			Ctrl = ctrl;
			// A null ctrl throws here, before Create(feeder) can check Ctrl.
			TargetBreedte = ctrl.Width;
			TargetOrientatie = Lib.Controls.GetOrientation(ctrl);
			TargetCenter = Lib.Controls.GetCenter(ctrl);
			TargetOpacity = ctrl.Opacity;
			// When true, the move turns over the smallest angle.
			RoteerOverKleinsteHoek = true;
			}

		}
	}

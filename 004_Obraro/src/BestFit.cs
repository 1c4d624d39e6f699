/*
 * Computes the largest uniform scale that fits content of a given width and height into a target
 * area. It tries the content both as is and turned a quarter turn, and keeps whichever gives the
 * larger factor. The constructor does all the work; the Create overloads only take the sizes from
 * control Width and Height or from bitmap pixel sizes.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace Obraro
{
	public class BestFit
	{
		public bool IsGedraaid { get; private set; }
		public double Factor { get; private set; }
		public double Breedte { get; private set; }
		public double Hoogte { get; private set; }

		public BestFit(double targetAreaBreedte, double targetAreaHoogte, double curBreedte, double curHoogte)
		{
			double factorSpec = System.Math.Min(targetAreaBreedte / curBreedte, targetAreaHoogte / curHoogte);
			// Swapping the target's sides tests the turned content; e.g. 100x200 into a 300x150
			// area gives 0.75 as is and 1.5 turned, so IsGedraaid is true and Breedte and Hoogte
			// become 150 and 300.
			double factorGedraaid = System.Math.Min(targetAreaHoogte / curBreedte, targetAreaBreedte / curHoogte);

			// On a tie the unturned fit is kept.
			this.IsGedraaid = factorGedraaid > factorSpec;

			this.Factor = System.Math.Max(factorSpec, factorGedraaid);

			this.Breedte = this.Factor * curBreedte;
			this.Hoogte = this.Factor * curHoogte;
		}

		public static BestFit Create(double targetAreaBreedte, double targetAreaHoogte, double curBreedte, double curHoogte)
		{
			return new BestFit(targetAreaBreedte, targetAreaHoogte, curBreedte, curHoogte);
		}

		public static BestFit Create(FrameworkElement targetControl, BitmapSource src)
		{
			return Create(targetControl.Width, targetControl.Height, src.PixelWidth, src.PixelHeight);
		}

		public static BestFit Create(FrameworkElement targetContainer, FrameworkElement ctrl)
		{
			return Create(targetContainer.Width, targetContainer.Height, ctrl.Width, ctrl.Height);
		}

		public static BestFit Create(double targetAreaBreedte, double targetAreaHoogte, FrameworkElement ctrl)
		{
			return Create(targetAreaBreedte, targetAreaHoogte, ctrl.Width, ctrl.Height);
		}

	}

}

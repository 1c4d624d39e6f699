/*
 * Shows one sprite image as a scatter-view item and accepts touch only where the pixel under the
 * point is not fully transparent. Construction runs Init: InitSize sets the start size, the min
 * and max bounds and the height/width ratio. InitControls then builds a Viewbox holding a Canvas
 * holding the image and removes the activation visuals, after which a random orientation and a
 * fixed deceleration are set. Touch acceptance goes IsAcceptTouch → NegeerInput →
 * IsTransparantOfErbuiten, which maps the point to bitmap pixels and reads its alpha byte. A
 * Context object can be attached and read back typed through GetContext, and Vernietig releases
 * both the image and the context.
 */
namespace Obraro
{
	using TortaRio;
	using System;

	public class ScatterViewItemBasis : ScatterViewItem, IWisbaar
	{
		public Object Context { get; private set; }
		private double _hw = 1.0;
		public SpriteImage TouchPlaatjeControl;

		/// <summary>
		/// A null path becomes an empty string before the image is created. A negative hoogte means
		/// the height is taken from Lib.Images.GetHoogte, using the image's first source and
		/// breedte.
		/// </summary>
		public ScatterViewItemBasis(double breedte, double hoogte, String plaatjePad)
		{
			plaatjePad = plaatjePad == null ? String.Empty : plaatjePad;
			SpriteImage img = CreateTouchImage(plaatjePad);
			img.SetRandomSourceIndex();
			string pad = img.OrgPad;
			// change hoogte if not set.
			if (hoogte < 0)
			{
				var s = img.GetFirstSource();
				hoogte = Lib.Images.GetHoogte(s, breedte, breedte);
			}
			this.Init(breedte, hoogte, img);
		}
		/// <summary>
		/// InitSize must run before InitControls, because InitControls copies Width and Height into
		/// the canvas and the image. MainCanvas only resolves once InitControls has set Content.
		/// </summary>
		private void Init(double breedte, double hoogte, SpriteImage img)
		{
			InitSize(breedte, hoogte);
			InitControls(img);
			Orientation = Lib.RandomFuncs.RandomOrientatie;
			// needed to prevent weird diagonal foto's
			this.SetRigid();
			UpdateLayout();
		}
		/// <summary>
		/// Setting TouchPlaatjeControl to null makes a repeated call skip the image teardown, and
		/// afterwards TouchPlaatjePad returns an empty string.
		/// </summary>
		public virtual void Vernietig()
		{
			if (TouchPlaatjeControl != null)
			{
				TouchPlaatjeControl.Vernietig();
				TouchPlaatjeControl = null;
			}
			Context = null;
		}

		#region public members
		/// <summary>
		/// Returns an empty string rather than null when no image is attached.
		/// </summary>
		public string TouchPlaatjePad
		{
			get
			{
				string safeRet = String.Empty;
				if (TouchPlaatjeControl != null)
				{
					safeRet = TouchPlaatjeControl.OrgPad;
				}
				return safeRet;
			}
		}

		/// <summary>
		/// Null-tolerant static wrapper around Vernietig.
		/// </summary>
		public static void VernietigMISANOR(ScatterViewItemBasis misanor)
		{
			if (misanor != null)
			{
				misanor.Vernietig();
			}
		}

		public void SetContext(object ctx)
		{
			this.Context = ctx;
		}
		#endregion public members

		#region relevante afmetingen
		public double HWratio { get { return _hw; } }
		/// <summary>
		/// Item width relative to the inner canvas width, e.g. an item 300 wide over a canvas 150
		/// wide gives 2.0. Right after ProcessHW both widths are equal, giving 1.0.
		/// </summary>
		public double SchaalFactor { get { return (this.Width / MainCanvas.Width); } }

		/// <summary>
		/// Copies the item's current size onto the image's parent canvas and the image, then
		/// recomputes the ratio. For example, 400 wide by 300 high gives _hw 0.75. The cast expects
		/// the image's parent to be the Canvas that InitControls created.
		/// </summary>
		public virtual void ProcessHW()
		{
			(TouchPlaatjeControl.Parent as System.Windows.Controls.Canvas).Width = this.Width;
			(TouchPlaatjeControl.Parent as System.Windows.Controls.Canvas).Height = this.Height;
			TouchPlaatjeControl.Width = this.Width;
			TouchPlaatjeControl.Height = this.Height;
			_hw = Height / Width;
		}

		#endregion relevante afmetingen

		#region initialisations
		/// <summary>
		/// The ratio is plain double division, so breedte 0 yields Infinity or NaN. A minimum that
		/// is NaN defaults to 2, then is clamped to the start size, so a 1×1 item gets minimum 1. A
		/// maximum that is NaN or below the start size is raised to it, e.g. MaxWidth 200 with
		/// Width 300 becomes 300.
		/// </summary>
		private void InitSize(double breedte, double hoogte)
		{
			// startgrootte
			Width = breedte;
			Height = hoogte;
			_hw = hoogte / breedte;
			// minimum grootte (knijpen voorkomen).
			if (double.IsNaN(MinWidth))
			{
				MinWidth = 2;
			};
			if (double.IsNaN(MinHeight))
			{
				MinHeight = 2;
			};
			MinWidth = Math.Min(Width, MinWidth);
			MinHeight = Math.Min(Height, MinHeight);

			// maximum grootte
			if ((double.IsNaN(MaxWidth) || MaxWidth < Width))
			{
				MaxWidth = Width;
			}
			if (double.IsNaN(MaxHeight) || MaxHeight < Height)
			{
				MaxHeight = Height;
			}
		}
		/// <summary>
		/// The canvas keeps the start size while the Viewbox scales it to the item's actual size,
		/// so resizing the item scales the image without changing canvas coordinates.
		/// </summary>
		private void InitControls(SpriteImage img)
		{
			var viewBx = new System.Windows.Controls.Viewbox();
			Content = viewBx;
			viewBx.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
			viewBx.VerticalAlignment = System.Windows.VerticalAlignment.Top;
			var c = new System.Windows.Controls.Canvas();
			c.Background = System.Windows.Media.Brushes.Transparent;
			c.Width = Width;
			c.Height = Height;
			c.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
			c.VerticalAlignment = System.Windows.VerticalAlignment.Top;
			viewBx.Child = c;
			TouchPlaatjeControl = img;
			// Test voor Aanraken
			img.IsHitTestVisible = true;
			// Fill makes the image occupy exactly Width × Height, which IsTransparantOfErbuiten
			// relies on because it scales X and Y independently.
			img.Stretch = System.Windows.Media.Stretch.Fill;
			img.Width = Width;
			img.Height = Height;
			// MainCanvas reads the Content set above, so this must follow the Viewbox and canvas
			// setup.
			MainCanvas.Children.Add(img);
			InitTransparantie();
		}
		#endregion initialisations


		public System.Windows.Controls.Canvas MainCanvas
		{
			get
			{
				return (System.Windows.Controls.Canvas)((System.Windows.Controls.Viewbox)this.Content).Child;
			}
		}

		/// <summary>
		/// Input is ignored when the item has opacity 0, has no image, or has neither an image
		/// source nor a background. It is also ignored when the point lies on a transparent pixel
		/// or outside the bitmap.
		/// </summary>
		protected virtual bool NegeerInput(System.Windows.Point p)
		{
			var safeRet = !((this.Opacity != 0) && (TouchPlaatjeControl != null) && ((TouchPlaatjeControl.Source != null) || (this.Background != null))) || IsTransparantOfErbuiten(p, TouchPlaatjeControl);
			return safeRet;
		}

		public static bool IsContactOpPlaatje(ScatterViewItemBasis misanor, System.Windows.Point posOpTouchPlaatje)
		{
			bool safeRet = false;
			if (misanor != null)
			{
				safeRet = misanor.ContactOpPlaatje(posOpTouchPlaatje);
			}
			return safeRet;
		}
		/// <summary>
		/// Only a BitmapSource counts as a hit; any other kind of image source gives false.
		/// </summary>
		protected bool ContactOpPlaatje(System.Windows.Point posOpTouchPlaatje)
		{
			bool safeRet = false;
			var source = TouchPlaatjeControl.Source as System.Windows.Media.Imaging.BitmapSource;
			if (source != null)
			{
				safeRet = !IsTransparantOfErbuiten(posOpTouchPlaatje, TouchPlaatjeControl);
			}
			return safeRet;
		}

		/// <summary>
		/// The position is measured relative to the image passed in, while the pixel test uses
		/// TouchPlaatjeControl's bitmap.
		/// </summary>
		protected virtual bool MuisOpPlaatje(System.Windows.Input.MouseEventArgs e, System.Windows.Controls.Image img)
		{
			bool safeRet = false;

			var source = img.Source as System.Windows.Media.Imaging.BitmapSource;
			if (source != null)
			{
				var p = e.GetPosition(img);
				safeRet = !IsTransparantOfErbuiten(p, TouchPlaatjeControl);
			}
			return safeRet;
		}

		/// <summary>
		/// Returns true for a non-bitmap source, a point outside the bitmap or a pixel with alpha
		/// 0. Returns false for a visible pixel or when any exception occurs.
		/// </summary>
		protected static bool IsTransparantOfErbuiten(System.Windows.Point p, System.Windows.Controls.Image img)
		{
			bool safeRet = false;
			try
			{
				var source = img.Source as System.Windows.Media.Imaging.BitmapSource;
				if (source != null)
				{
					// pas het aanraak-punt conform schaalfactor aan.
					var ptOpBitmap = new System.Windows.Point(p.X * (source.PixelWidth / img.Width), p.Y * (source.PixelHeight / img.Height));
					// The comparisons are strict, so a point exactly on row or column 0 counts as
					// outside.
					if ((0 < ptOpBitmap.X) && (ptOpBitmap.X < source.PixelWidth) && (0 < ptOpBitmap.Y) && (ptOpBitmap.Y < source.PixelHeight))
					{
						// create cropped bitmap
						var cropBitmap = new System.Windows.Media.Imaging.CroppedBitmap(source, new System.Windows.Int32Rect((int)ptOpBitmap.X, (int)ptOpBitmap.Y, 1, 1));
						// get colour bytes (BGRA)
						byte[] pixel = new byte[4];
						// Converting the 1×1 crop to Bgra32 puts alpha at byte index 3 whatever
						// the source format is; the stride is 4 bytes for the single pixel.
						var bgraBitmap = new System.Windows.Media.Imaging.FormatConvertedBitmap(cropBitmap, System.Windows.Media.PixelFormats.Bgra32, null, 0);
						bgraBitmap.CopyPixels(pixel, 4, 0);
						// alpha waarde
						safeRet = (pixel[3] == 0);
					}
					else
					{
						safeRet = true;
					}
				}
				else
				{
					safeRet = true;
				}
			}
			catch
			{
				safeRet = false;
			}
			return safeRet;
		}

		/// <summary>
		/// Places the image at the canvas origin with Uniform stretch and hit testing off;
		/// InitControls later overrides the stretch and hit testing.
		/// </summary>
		private SpriteImage CreateTouchImage(string filePad)
		{
			var img = new SpriteImage();
			img.Stretch = System.Windows.Media.Stretch.Uniform;
			System.Windows.Controls.Canvas.SetLeft(img, 0);
			System.Windows.Controls.Canvas.SetTop(img, 0);
			img.SetSourcePad(filePad, -1);
			img.IsHitTestVisible = false;
			return img;
		}

		/// <summary>
		/// Static overload for an in-memory BitmapImage, used by Create through the private
		/// constructor.
		/// </summary>
		private static SpriteImage CreateTouchImage(System.Windows.Media.Imaging.BitmapImage src)
		{
			var img = new SpriteImage();
			img.Stretch = System.Windows.Media.Stretch.Uniform;
			System.Windows.Controls.Canvas.SetLeft(img, 0);
			System.Windows.Controls.Canvas.SetTop(img, 0);
			img.SetSingleSource(src);
			img.IsHitTestVisible = false;
			return img;
		}

		/// <summary>
		/// Adds another non-hit-testable image, sized to the item, to the given canvas and returns
		/// it.
		/// </summary>
		protected SpriteImage TekenImage(System.Windows.Controls.Canvas c, string filePad)
		{
			SpriteImage fotoImg = new SpriteImage();
			fotoImg.Stretch = System.Windows.Media.Stretch.Uniform;
			fotoImg.Width = Width;
			fotoImg.Height = Height;
			System.Windows.Controls.Canvas.SetLeft(fotoImg, 0);
			System.Windows.Controls.Canvas.SetTop(fotoImg, 0);
			fotoImg.SetSourcePad(filePad, -1);
			fotoImg.IsHitTestVisible = false;
			c.Children.Add(fotoImg);
			return fotoImg;
		}


		/// <summary>
		/// Returns null when the file does not exist or reading it throws.
		/// </summary>
		protected System.Windows.Media.Imaging.BitmapImage GetBitmapImage(string filePad, double breedte)
		{
			System.Windows.Media.Imaging.BitmapImage safeRet = null;
			try
			{
				if (ObraroFile.Exists(filePad))
				{
					safeRet = Lib.Images.LeesBitmapImage(filePad, breedte);
				}
			}
			catch
			{
				safeRet = null;
			}
			return safeRet;
		}


		/// <summary>
		/// Returns null when the object is not a ScatterViewItemBasis or its Context is not a T.
		/// </summary>
		public static T GetContext<T>(object misanorObject)
			where T : class
		{
			T safeRet = null;
			ScatterViewItemBasis misanor = misanorObject as ScatterViewItemBasis;
			if (misanor != null)
			{
				var o = misanor.Context;
				safeRet = o as T;
			}
			return safeRet;
		}

		/// <summary>
		/// The size comes from the Width and Height that Create set on the image.
		/// </summary>
		private ScatterViewItemBasis(SpriteImage img)
		{
			var breedte = img.Width;
			var hoogte = img.Height;
			this.Init(breedte, hoogte, img);
		}
		/// <summary>
		/// Height is hw times width, e.g. hw 0.75 and width 400 give 300. A null src returns null.
		/// </summary>
		public static ScatterViewItemBasis Create(System.Windows.Media.Imaging.BitmapImage src, double width)
		{
			ScatterViewItemBasis safeRet = null;
			if (src != null)
			{
				double hw = Lib.Images.GetHW((System.Windows.Media.Imaging.BitmapSource)src);
				SpriteImage touchImg = CreateTouchImage(src);
				touchImg.Width = width;
				touchImg.Height = hw * width;
				safeRet = new ScatterViewItemBasis(touchImg);
			}
			return safeRet;
		}

		/// <summary>
		/// Touch handling is bound to the image itself, not to the whole item.
		/// </summary>
		public override System.Windows.FrameworkElement TouchContainer
		{
			get
			{
				return TouchPlaatjeControl;
			}
		}

		/// <summary>
		/// Both the base check and the transparency check must pass.
		/// </summary>
		public override bool IsAcceptTouch(System.Windows.Point p)
		{
			bool safeRet = false;
			if (base.IsAcceptTouch(p))
			{
				safeRet = !NegeerInput(p);
			}
			return safeRet;
		}

		// Handling for all objects of misanor-type (no object-based override required.)
		protected override void OnTouchDown(System.Windows.Input.TouchEventArgs e)
		{
			// Captures the touch on whichever item the parent scatter view reports for this
			// device, which may be a different item. Handled is set and the base handler is not
			// called, so the event goes no further.
			var sv = ParentSV;
			if (sv != null)
			{
				var capMisanor = sv.GetItemTouched(e.TouchDevice);
				if (capMisanor != null)
				{
					capMisanor.CaptureTouch(e.TouchDevice);
				}
			}
			e.Handled = true;
		}

		/// <summary>
		/// ApplyTemplate forces the template to exist so its first trigger's enter actions can be
		/// cleared. If that throws, the transparent border and null background are not applied, and
		/// the failure is swallowed.
		/// </summary>
		private void InitTransparantie()
		{
			ContainerStaysActive = false;
			IsContainerActive = false;
			ShowsActivationEffects = false;

			BorderThickness = new System.Windows.Thickness(0);
			try
			{
				this.ApplyTemplate();
				Template.Triggers[0].EnterActions.Clear();

				BorderBrush = System.Windows.Media.Brushes.Transparent;
				this.Background = null;
			}
			catch
			{
			}

		}
		/// <summary>
		/// Lets outside code run the base preview-mouse-down handling.
		/// </summary>
		public void DoBasePreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnPreviewMouseDown(e);
		}
	}
}

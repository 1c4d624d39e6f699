/*
 * Shows one SpriteImage as a movable item on a Surface ScatterView, inside a Viewbox that wraps a
 * Canvas. The item is sized from the given width and height, or from the image's aspect when the
 * height is negative, and it gets a random orientation and a low deceleration. Each touch or mouse
 * press is checked against the alpha of the pixel under the contact. When the item is invisible,
 * has no image, or the pixel is transparent or outside the bitmap, the item turns its own hit
 * testing off, marks the event handled and injects a new preview-down event so that whatever lies
 * beneath can receive it. Any other press raises the item to the top, and on deactivation the item
 * moves back under other active items.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
    public class ScatterViewItemBasis : ScatterViewItem, IWisbaar
    {
        /// <summary>
        /// Serves both as the visible picture and as the surface for alpha hit tests, and its
        /// Parent is expected to be the layout Canvas that ProcessHW resizes.
        /// </summary>
        public SpriteImage TouchPlaatjeControl;
        public object Context { get; private set; }
        /// <summary>
        /// Height divided by width, set in InitSize and recomputed in ProcessHW.
        /// </summary>
        private double _hw = 1.0;
        /// <summary>
        /// Counts nested re-injections of mouse presses. It is reset to 0 as soon as an injected
        /// event returns, so it only caps re-entrant depth, at nine.
        /// </summary>
        private int mouseRecursieCounter = 0;
        private int touchRecursieCounter = 0;

        /// <summary>
        /// A negative hoogte means the height is derived from the first frame and breedte. A null
        /// path is treated as an empty one. When a folder holds several frames, a random frame is
        /// shown first.
        /// </summary>
        public ScatterViewItemBasis(double breedte, double hoogte, string plaatjePad)
        {
            plaatjePad = plaatjePad == null ? string.Empty : plaatjePad;

            SpriteImage touchImage = CreateTouchImage(plaatjePad);
            touchImage.SetRandomSourceIndex();
            string orgPad = touchImage.OrgPad;
            
            if (hoogte < 0)
            {
                BitmapImage bmpImg = touchImage.GetFirstSource();
                hoogte = Lib.Images.GetHoogte(bmpImg, breedte, breedte);
            }

            Init(breedte, hoogte, touchImage);
        }

        /// <summary>
        /// The size must be set before InitControls, because the canvas and the image copy Width
        /// and Height. InitControls also strips the activation visuals through InitTransparantie.
        /// </summary>
        private void Init(double breedte, double hoogte, SpriteImage img)
        {
            InitSize(breedte, hoogte);
            InitControls(img);
            Orientation = Lib.RandomFuncs.RandomOrientatie;
            ScatterViewItemHelper.SetRigid(this);
            InitTopMostCorrection();
            this.UpdateLayout();
        }

        /// <summary>
        /// Clears the image reference, so ProcessHW, ContactOpPlaatje and the input handlers must
        /// not run on this item afterwards.
        /// </summary>
        public virtual  void Vernietig()
        {
            if (TouchPlaatjeControl != null)
            {
                TouchPlaatjeControl.Vernietig();
                TouchPlaatjeControl = null;
            }
            Context = null;
        }

        /// <summary>
        /// Returns an empty string while no image is attached.
        /// </summary>
        public string TouchPlaatjePad
        {
            get
            {
                string pad = string.Empty;
                if (TouchPlaatjeControl != null)
                {
                    pad = TouchPlaatjeControl.OrgPad;
                }
                return pad;
            }
        }

        public static void VernietigMISANOR(ScatterViewItemBasis misanor)
        {
            if (misanor != null)
            {
                misanor.Vernietig();
            }
        }

        public void SetContext(object ctx)
        {
            Context = ctx;
        }

        public double HWratio { get { return _hw; } }

        /// <summary>
        /// Ratio of the item's current width to the inner canvas width. For example, an item
        /// stretched to 300 with a canvas still at 200 gives 1.5. The value stays at 1.0 after
        /// ProcessHW.
        /// </summary>
        public double SchaalFactor
        {
            get
            {
                return this.Width/MainCanvas.Width;
            }
        }

        /// <summary>
        /// Resizes the canvas and the image to the item's current size, so that later alpha tests
        /// scale points against the new dimensions.
        /// </summary>
        public virtual void ProcessHW()
        {
            (TouchPlaatjeControl.Parent as Canvas).Width = this.Width;
            (TouchPlaatjeControl.Parent as Canvas).Height = this.Height;
            TouchPlaatjeControl.Width = this.Width;
            TouchPlaatjeControl.Height = this.Height;

            _hw = this.Height / this.Width;
        }

        /// <summary>
        /// Afterwards MinWidth and MinHeight are no larger than the size, and MaxWidth and
        /// MaxHeight are no smaller, so the starting size is always within the limits. A zero
        /// breedte makes the ratio infinite or NaN.
        /// </summary>
        private void InitSize(double breedte, double hoogte)
        {
            Width = breedte;
            Height = hoogte;
            _hw = hoogte / breedte;

            if (double.IsNaN(MinWidth))
            {
                MinWidth = 2;
            }
            if (double.IsNaN(MinHeight))
            {
                MinHeight = 2;
            }

            MinWidth = Math.Min(Width, MinWidth);
            MinHeight = Math.Min(Height, MinHeight);

            if (double.IsNaN(MaxWidth) || MaxWidth < Width)
            {
                MaxWidth = Width;
            }
            if (double.IsNaN(MaxHeight) || MaxHeight < Height)
            {
                MaxHeight = Height;
            }
        }

        /// <summary>
        /// Builds the tree Viewbox, then Canvas, then image. MainCanvas casts along exactly this
        /// shape. A Transparent background, unlike null, keeps the empty canvas area hit-testable.
        /// </summary>
        private void InitControls(SpriteImage img)
        {
            Viewbox vb = new Viewbox();
            Content = vb;
            vb.HorizontalAlignment = HorizontalAlignment.Left;
            vb.VerticalAlignment = VerticalAlignment.Top;

            Canvas cTouch = new Canvas();
            cTouch.Background = Brushes.Transparent;
            cTouch.Width = Width;
            cTouch.Height = Height;
            cTouch.HorizontalAlignment = HorizontalAlignment.Left;
            cTouch.VerticalAlignment = VerticalAlignment.Top;
            vb.Child = cTouch;

            TouchPlaatjeControl = img;
            // The image was created with hit testing off, and it is switched on only once it is
            // placed in the item.
            img.IsHitTestVisible = true;
            img.Stretch = System.Windows.Media.Stretch.Fill;
            img.Width = Width;
            img.Height = Height;
            MainCanvas.Children.Add(img);
            InitTransparantie();
        }

        /// <summary>
        /// Throws if Content has been replaced by something other than a Viewbox holding a Canvas.
        /// </summary>
        public Canvas MainCanvas { get { return (Canvas)((Viewbox)Content).Child; } }

        /// <summary>
        /// Input is ignored when the item is fully transparent, has no image, or has neither a
        /// source nor a background, or when the point falls on a transparent or outside pixel.
        /// </summary>
        protected virtual bool NegeerInput(Point p)
        {
            return !(Opacity != 0 && TouchPlaatjeControl != null && (TouchPlaatjeControl.Source != null || Background != null)) || IsTransparantOfErbuiten(p, TouchPlaatjeControl);
        }

        /// <summary>
        /// Returns false when no item is given.
        /// </summary>
        public static bool IsContactOpPlaatje(ScatterViewItemBasis misanor, Point posOpTouchPlaatje)
        {
            bool isContactOpPlaatje = false;
            if (misanor != null)
            {
                isContactOpPlaatje = misanor.ContactOpPlaatje(posOpTouchPlaatje);
            }
            return isContactOpPlaatje;
        }

        /// <summary>
        /// The point must be in the image's own coordinates. Without a bitmap source the result is
        /// false.
        /// </summary>
        protected bool ContactOpPlaatje(Point posOpTouchPlaatje)
        {
            bool isContactOpPlaatje = false;
            BitmapSource src = TouchPlaatjeControl.Source as BitmapSource;
            if (src != null)
            {                
                    isContactOpPlaatje = !IsTransparantOfErbuiten(posOpTouchPlaatje, TouchPlaatjeControl);
            }
            return isContactOpPlaatje;
        }

        /// <summary>
        /// The position is measured relative to img, but the alpha test reads TouchPlaatjeControl.
        /// </summary>
        protected virtual bool MuisOpPlaatje(MouseEventArgs e, Image img)
        {
            bool muisOpPlaatje = false;
            BitmapSource src = img.Source as BitmapSource;
            if (src != null)
            {
                Point pos = e.GetPosition(img);
                muisOpPlaatje = !IsTransparantOfErbuiten(pos, TouchPlaatjeControl);
            }
            return muisOpPlaatje;
        }

        /// <summary>
        /// Maps the point from layout units to bitmap pixels. For example, with a 200-wide image
        /// showing a 400-pixel bitmap, X 50 becomes 100. The comparisons are strict, so pixel row 0
        /// and column 0 count as outside. A NaN size also ends up as outside. Any exception, such
        /// as a null source, yields false, which treats the point as on the image.
        /// </summary>
        protected static bool IsTransparantOfErbuiten(Point p, Image img)
        {
            bool IsTransparantOfErbuiten = false;
            try
            {
                BitmapSource src = img.Source as BitmapSource;
                Point pos = new Point(p.X * (src.PixelWidth / img.Width), p.Y * (src.PixelHeight / img.Height));
                if (0 < pos.X && pos.X < src.PixelWidth && 0 < pos.Y && pos.Y < src.PixelHeight)
                {
                    CroppedBitmap cb = new CroppedBitmap(src, new Int32Rect((int)(pos.X), (int)(pos.Y), 1, 1));
                    FormatConvertedBitmap fcb = new FormatConvertedBitmap(cb, PixelFormats.Bgra32, null, 0);
                    byte[] pixels = new byte[4];
                    // Reads 4 bytes for the one pixel, converted to 32 bits per pixel with alpha as
                    // the fourth byte.
                    fcb.CopyPixels(pixels, 4, 0);
                    // Only a fully transparent pixel (alpha 0) lets the press through, and any
                    // other alpha counts as a hit.
                    IsTransparantOfErbuiten = pixels[3] == 0;
                }
                else
                {
                    IsTransparantOfErbuiten = true;
                }
            }
            catch
            {
                IsTransparantOfErbuiten = false;
            }

            return IsTransparantOfErbuiten;
        }


        /// <summary>
        /// Loads the path, or every frame when the path is a folder, with hit testing off until
        /// InitControls enables it.
        /// </summary>
        SpriteImage CreateTouchImage(string filePad)
        {
            SpriteImage tImage = new SpriteImage();
            tImage.Stretch = Stretch.Uniform;
            Canvas.SetLeft(tImage, 0);
            Canvas.SetTop(tImage, 0);
            tImage.SetSourcePad(filePad, -1);
            tImage.IsHitTestVisible = false;
            return tImage;
        }

        /// <summary>
        /// Variant for an already loaded bitmap, used by Create, which gives a single-frame image.
        /// </summary>
        static SpriteImage CreateTouchImage(BitmapImage src)
        {
            SpriteImage tImage = new SpriteImage();
            tImage.Stretch = Stretch.Uniform;
            Canvas.SetLeft(tImage, 0);
            Canvas.SetTop(tImage, 0);
            tImage.SetSingleSource(src);
            tImage.IsHitTestVisible = false;
            return tImage;
        }

        /// <summary>
        /// Adds an extra sprite, sized to the item, onto the given canvas and returns it for
        /// further setup.
        /// </summary>
        protected SpriteImage TekenImage(Canvas c, string filePad)
        {
            SpriteImage spriteImage = new SpriteImage();
            spriteImage.Stretch = Stretch.Uniform;
            spriteImage.Width = Width;
            spriteImage.Height = Height;
            Canvas.SetLeft(spriteImage, 0);
            Canvas.SetTop(spriteImage, 0);
            spriteImage.SetSourcePad(filePad, -1);
            spriteImage.IsHitTestVisible = false;
            c.Children.Add(spriteImage);
            return spriteImage;
        }

        /// <summary>
        /// Returns null when the file does not exist or reading it throws.
        /// </summary>
        protected BitmapImage GetBitmapImage(string filePad, double breedte)
        {
            BitmapImage img = null;
            try
            {
                if (ObraroFile.Exists(filePad))
                {
                    img = Lib.Images.LeesBitmapImage(filePad, breedte);
                }
            }
            catch
            {
                img = null;
            }

            return img;
        }

        /// <summary>
        /// Returns null when the object is not a ScatterViewItemBasis or when its context is not a
        /// T.
        /// </summary>
        public static T GetContext<T>(object misanorObject) where T: class 
        {
            T context = null;
            ScatterViewItemBasis basis = misanorObject as ScatterViewItemBasis;
            if (basis != null)
            {
                object ctx = basis.Context;
                context = ctx as T;
            }
            return context;
        }

        /// <summary>
        /// Takes its size from the image, which Create has already sized.
        /// </summary>
        ScatterViewItemBasis(SpriteImage img)
        {
            double breedte = img.Width;
            double hoogte = img.Height;
            Init(breedte, hoogte, img);
        }

        /// <summary>
        /// The height follows the bitmap's ratio. For example, a ratio of 0.75 at width 400 gives
        /// 300. A null bitmap yields null.
        /// </summary>
        public static ScatterViewItemBasis Create(BitmapImage src, double width)
        {
            ScatterViewItemBasis misanor = null;
            if (src != null)
            {
                double HWratio = Lib.Images.GetHW(src);
                SpriteImage img = CreateTouchImage(src);
                img.Width = width;
                img.Height = HWratio * width;

                misanor = new ScatterViewItemBasis(img);
            }
            return misanor;
        }

        void InitTopMostCorrection()
        {
            ContainerDeactivated += ScatterViewItemBasis_ContainerDeactivated;
        }

        /// <summary>
        /// Puts the deactivated item one below the last other active item found in the parent. When
        /// no other item is active, the ZIndex stays unchanged.
        /// </summary>
        static void ScatterViewItemBasis_ContainerDeactivated(object sender, RoutedEventArgs e)
        {
            ScatterViewItemBasis misanor = sender as ScatterViewItemBasis;
            if (misanor != null)
            {
                ScatterView parent = misanor.Parent as ScatterView;
                if (parent != null)
                {
                    int newZIndex = misanor.ZIndex;
                    foreach (ScatterViewItemBasis item in parent.Items)
                    {
                        if (item != misanor && item.IsContainerActive)
                        {
                            newZIndex = item.ZIndex - 1;
                        }
                    }
                    misanor.ZIndex = newZIndex;
                }
            }
        }

        /// <summary>
        /// Turns off activation, the top-most raise and activation effects, then clears the
        /// template's first trigger actions and hides its shadow. A failure there is swallowed and
        /// leaves the template's default look.
        /// </summary>
        void InitTransparantie()
        {
            ContainerStaysActive = false;
            IsContainerActive = false;
            IsTopmostOnActivation = false;
            ShowsActivationEffects = false;
            BorderThickness = new Thickness(0);
            try
            {
                ApplyTemplate();
                Template.Triggers[0].EnterActions.Clear();
                BorderBrush = System.Windows.Media.Brushes.Transparent;
                Background = null;
                var shadow = Template.FindName("shadow", this) as Microsoft.Surface.Presentation.Generic.SurfaceShadowChrome;
                shadow.Visibility = Visibility.Collapsed;
            }
            catch { }          
        }

        /// <summary>
        /// On a press that should pass through, hit testing is disabled before a fresh
        /// PreviewTouchDown for the same device is fed to InputManager, so the new event reaches
        /// what lies under this item. Hit testing is restored once that returns.
        /// </summary>
        protected override void OnPreviewTouchDown(TouchEventArgs e)
        {
            Point p = e.GetTouchPoint(TouchPlaatjeControl).Position;
            if (NegeerInput(p))
            {
                IsHitTestVisible = false;
                e.Handled = true;
                try
                {
                    Dispatcher.Invoke(DispatcherPriority.Input, new ThreadStart(() =>
                    {
                        try
                        {
                            touchRecursieCounter++;
                            if (touchRecursieCounter < 10)
                            {
                                TouchEventArgs args = new TouchEventArgs(e.TouchDevice, e.Timestamp);
                                args.RoutedEvent = UIElement.PreviewTouchDownEvent;
                                InputManager.Current.ProcessInput(args);
                            }
                            touchRecursieCounter = 0;
                            IsHitTestVisible = true;
                        }
                        catch { }
                    }));
                }
                catch { }
            }
            else
            {
                // Any press on an opaque part brings this item in front before normal manipulation
                // starts.
                SetRelativeZIndex(Microsoft.Surface.Presentation.Controls.RelativeScatterViewZIndex.Topmost);
                base.OnPreviewTouchDown(e);
            }
        }
        /// <summary>
        /// Lets callers run the base handling directly, skipping the alpha test and the raise to
        /// top.
        /// </summary>
        public void DoBasePreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
        }
        /// <summary>
        /// With the mouse disabled, nothing is handled here and the base handler is not called.
        /// Otherwise it mirrors the touch path, using its own recursion counter.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            if (StartupPars.IsMouseEnabled)
            {
                Point p = e.GetPosition(TouchPlaatjeControl);
                if (NegeerInput(p))
                {
                    IsHitTestVisible = false;
                    e.Handled = true;
                    try
                    {
                        Dispatcher.Invoke(DispatcherPriority.Input, new ThreadStart(() =>
                        {
                            try
                            {
                                mouseRecursieCounter++;
                                if (mouseRecursieCounter < 10)
                                {
                                    MouseButtonEventArgs args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton);
                                    args.RoutedEvent = UIElement.PreviewMouseDownEvent;
                                    InputManager.Current.ProcessInput(args);
                                }
                                mouseRecursieCounter = 0;
                                IsHitTestVisible = true;
                            }
                            catch { }
                        }));
                    }
                    catch { }
                }
                else
                {
                    SetRelativeZIndex(Microsoft.Surface.Presentation.Controls.RelativeScatterViewZIndex.Topmost);
                    base.OnPreviewMouseDown(e);
                }
            }
        }
    }
}

/*
 * Static helpers that build and style ScatterViewItems and load images for them. Sizes and margins
 * pass through scaleFactor, which must be set before calcMargin, Button_Loaded or the Keyboard are
 * used, and SetStyle caps items at maxSize. Image loading runs through LoadBitmapImage, which
 * picks a packed file, a .webp sibling or an ordinary file, trying other extensions when the given
 * one is missing. On any failure it reports a numbered bug and falls back to ErrorImage. Button
 * icons come from a Resources folder on disk when that holds the file, otherwise from the
 * application's embedded resources.
 */
using System;
using System.Linq;
using Microsoft.Surface.Presentation.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using WebP;


namespace ZentaTra
{
    public static class ItemToolbox 
    {
        /// <summary>
        /// Grid of per-item labels indexed [item number, field].
        /// </summary>
        public static Label[,] iLabel;
        /// <summary>
        /// Grid of per-item text boxes indexed [item number, field]; TagManager.showTag writes
        /// fields 0 to 3 of one row, so that row must hold four boxes before a tag is shown.
        /// </summary>
        public static SurfaceTextBox[,] iTextBox;
        public static double listScaler = 1.5;
        public static bool scrollableText = false;
        public static bool hasThumbs = false;
        public static bool hasFullSize = false;
        /// <summary>
        /// Upper bound that SetStyle applies to both width and height of an item.
        /// </summary>
        public static double maxSize;
        /// <summary>
        /// Multiplier applied to sizes in calcMargin, Button_Loaded and Keyboard; while it is still
        /// 0 those sizes come out as zero.
        /// </summary>
        public static double scaleFactor;

        /// <summary>
        /// Pack-resource folder that loadButtonImage uses when no matching PNG exists on disk.
        /// </summary>
        public static string resPath = "/Resources/";

        #region helpMethods
        /// <summary>
        /// Scales each side by scaleFactor; with scaleFactor 1.5, calcMargin(2, 4, 2, 4) gives 3,
        /// 6, 3, 6.
        /// </summary>
        public static Thickness calcMargin(double x1, double y1, double x2, double y2)
        {
            Thickness myThickness = new Thickness(scaleFactor * x1, scaleFactor * y1, scaleFactor * x2, scaleFactor * y2);
            return myThickness;
        }

        /// <summary>
        /// Uniform variant: with scaleFactor 1.5, calcMargin(4) gives 6 on all four sides.
        /// </summary>
        public static Thickness calcMargin(double xx)
        {
            Thickness myThickness = new Thickness(scaleFactor * xx);
            return myThickness;
        }

        
        public static void setBorder(ScatterViewItem misanor)
        {
            // Voeg standaard border voor items toe
            string itemBor = MainControl.config.BorderType;
            int bdrThick = MainControl.config.BorderThickness;
            // BorderType is matched ignoring case: "foto", "canon" and "color" set a border of
            // BorderThickness scaled by calcMargin, and any other value only sets a background,
            // leaving the thickness as it was.
            if (itemBor.ToLower() == "foto")
            {
                // rand
                misanor.BorderBrush = Brushes.OldLace;
                misanor.Background = Brushes.OldLace;
                misanor.BorderThickness = ItemToolbox.calcMargin(bdrThick);
            }
            else if (itemBor.ToLower() == "canon")
            {
                // rand 
                SolidColorBrush ib = new SolidColorBrush();
                ib.Color = Color.FromArgb(255, 246, 141, 70);
                misanor.BorderBrush = ib;
                // main
                SolidColorBrush ib2 = new SolidColorBrush();
                ib2.Color = Color.FromArgb(255, 33, 154, 187);
                misanor.Background = ib2;
                misanor.BorderThickness = ItemToolbox.calcMargin(bdrThick);
            }
            else if (itemBor.ToLower() == "color")
            {
                // rand
                SolidColorBrush ib = new SolidColorBrush();
                // ConvertFromString throws if ZentaTraToolbox.borderColor is not a valid colour
                // string.
                ib.Color = (Color)ColorConverter.ConvertFromString(ZentaTraToolbox.borderColor);
                misanor.BorderBrush = ib;
                misanor.Background = ib;
                misanor.BorderThickness = ItemToolbox.calcMargin(bdrThick);
            }
            else // transparent
            {
                // Fallback for every other BorderType: a grey background with alpha 64 of 255.
                SolidColorBrush ib = new SolidColorBrush();
                ib.Color = Color.FromArgb(64, 64, 64, 64);
                misanor.Background = ib;
            }
        }

    

        public static void SetStyle(ScatterViewItem misanor)
        {
            // A dynamic resource reference, so the "ScatterItem" style is looked up through the
            // element's resources and follows the resource if it is replaced.
            misanor.SetResourceReference(ScatterViewItem.StyleProperty, "ScatterItem");
            misanor.MaxWidth = maxSize;
            misanor.MaxHeight = maxSize;
        }

        #endregion

        #region creators

        /// <summary>
        /// Builds an item whose Grid holds two Image elements sharing one bitmap: a stretched one
        /// at Z-index 1 and one named "ToetsImage" at Z-index 5 with the default stretch, drawn on
        /// top. With the default loader a missing or unreadable file shows the error image, or
        /// nothing if even that fails.
        /// </summary>
        public static ScatterViewItem CreateToetsItem(string svNaam, string plaatjePad)
        {
            ScatterViewItem misanor = new ScatterViewItem();
            misanor.Name= svNaam;
            Grid grd = new Grid();
            misanor.Content = grd;

            BitmapImage imgU;
            imgU = LoadBitmapImage(plaatjePad); // lees van bestand
            Image imageU = new Image();
            grd.Children.Add(imageU);
            imageU.Source = imgU; // zet deze plaatje neer ...
            imageU.Stretch = Stretch.Fill;
            Panel.SetZIndex(imageU, 1);
            
            Image img2 = new Image();
            grd.Children.Add(img2);
            img2.Source = imgU; // zet deze plaatje neer ...
            Panel.SetZIndex(img2, 5);
            img2.Name = "ToetsImage";

            return misanor;
        }


        #endregion

        /// <summary>
        /// Loaded-handler form that always applies the visibility rule, hiding every button except
        /// "bDocPlay".
        /// </summary>
        public static void Button_Loaded(object sender, RoutedEventArgs e)
        {
            Button_Loaded(sender, e, true);
        }

        public static void Button_Loaded(object sender, RoutedEventArgs e, bool ChangeVisibility)
        {
            Button myButton = sender as Button;
            
            myButton.Width = 32 * scaleFactor;
            myButton.Width = MainControl.config.TileButtonSize * scaleFactor; // Alleen die voor default instellingen doet scale toepassen, om aan te geven waar rekening mee gehouden wordt.

            // Height follows Width, so buttons are square: TileButtonSize 40 at scaleFactor 1.5
            // gives 60 by 60.
            myButton.Height = myButton.Width;

            // The image lives in the control template, so it can only be found once the template
            // is applied; without a "ButImg" element neither the icon nor the visibility is
            // touched.
            Image ButImg = myButton.Template.FindName("ButImg", myButton) as Image;
            if (ButImg != null)
            {
                loadButtonImage(ButImg, myButton.Name);
                if (ChangeVisibility)
                {
                    if (myButton.Name != "bDocPlay")
                        myButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Button names map to PNG file names, except that a name starting with "PL" shows bPlay
        /// and one starting with "PS" shows bPause; e.g. "PL3" loads bPlay.png. An empty name
        /// changes only the opacity.
        /// </summary>
        public static void loadButtonImage(Image butImg, string bName)
        {
            butImg.Opacity = MainControl.config.ButtonOpacity;

            string picName = bName;
            if (picName.StartsWith("PL"))
                picName = "bPlay";
            if (picName.StartsWith("PS"))
                picName = "bPause";
            
            if (picName != "")
            { 
                Uri iconUri;
                string localPath = System.IO.Directory.GetCurrentDirectory();
                localPath = ZentaTraToolbox.GetCurrentPath();
            
                // wel resources
                if (System.IO.Directory.Exists(localPath + "/Resources"))
                {
                    iconUri = new Uri(localPath + "/Resources/" + picName + ".png", UriKind.Absolute);
                    if (!System.IO.File.Exists(localPath + "/Resources/" + picName + ".png"))
                    {
                        iconUri = new Uri("pack://application:,,," + resPath + picName + ".png", UriKind.Absolute);
                    }
                }
                else
                {
                    iconUri = new Uri("pack://application:,,," + resPath + picName + ".png", UriKind.Absolute);
                }

                ImageSource iconSource = new BitmapImage(iconUri);
                butImg.Source = iconSource;
            }   
        }



        #region LoadImage

        public static BitmapImage LoadBitmapImage(string filePath)
        {
            return LoadBitmapImage(filePath, true);
        }

        /// <summary>
        /// Keeps the file name and tries .jpg, .png, .jpeg, .bmp, .jpx, .pnx, .tif and .tiff in
        /// that order, returning the first that exists; e.g. "img/a.gif" with only "img/a.png"
        /// present gives "img/a.png". If none exists the input comes back unchanged, so callers
        /// must check existence again.
        /// </summary>
        public static string CheckImageFilePath(string inputPath)
        {
            string outPath = System.IO.Path.ChangeExtension(inputPath, ".jpg");
            if (System.IO.File.Exists(outPath)) return outPath;
            outPath = System.IO.Path.ChangeExtension(outPath, ".png");
            if (System.IO.File.Exists(outPath)) return outPath;
            outPath = System.IO.Path.ChangeExtension(outPath, ".jpeg");
            if (System.IO.File.Exists(outPath)) return outPath;
            outPath = System.IO.Path.ChangeExtension(outPath, ".bmp");
            if (System.IO.File.Exists(outPath)) return outPath;
            outPath = System.IO.Path.ChangeExtension(outPath, ".jpx");
            if (System.IO.File.Exists(outPath)) return outPath;
            outPath = System.IO.Path.ChangeExtension(outPath, ".pnx");
            if (System.IO.File.Exists(outPath)) return outPath;
            outPath = System.IO.Path.ChangeExtension(outPath, ".tif");
            if (System.IO.File.Exists(outPath)) return outPath;
            outPath = System.IO.Path.ChangeExtension(outPath, ".tiff");
            if (System.IO.File.Exists(outPath)) return outPath;
            return inputPath;
        }

        /// <summary>
        /// Order of choice: a path without extension is reported and fails; an extension ending in
        /// "x" goes to the packer; a .webp file of the same name in the same folder is decoded in
        /// preference to the requested file; otherwise the file, or a sibling found by
        /// CheckImageFilePath, is loaded with its camera rotation. Every failure returns
        /// ErrorImage, which is null when returnErrorImage is false.
        /// </summary>
        public static BitmapImage LoadBitmapImage(string filePath, bool returnErrorImage)
        {
            if(System.IO.Path.GetExtension(filePath) == string.Empty)  
            {
                // Frame 2 is the caller's caller, i.e. the code above the one-argument overload
                // when that overload is used.
                string callingMethod = new StackFrame(2, true).GetMethod().Name;
                Obraro.BugReporter.ReportBug(208,  filePath + " - called from: " + callingMethod);
                return ErrorImage(returnErrorImage);
            }
            BitmapImage result = new BitmapImage();
            string inputPath = filePath;
            // Catches extensions such as ".jpx" and ".pnx"; the path is handed on without an
            // existence check here.
            if (System.IO.Path.GetExtension(filePath).EndsWith("x"))
            {
                return Obraro.ImagePacker.UnpackFile(filePath);
            }

            string folder = System.IO.Path.GetDirectoryName(filePath);
            // E.g. "pics/a.jpg" with "pics/a.webp" present loads the .webp and ignores a.jpg.
            string w1 = System.IO.Path.Combine(folder, System.IO.Path.GetFileNameWithoutExtension(filePath) + ".webp");
            if(System.IO.File.Exists(w1))
            {
                try
                {
                    byte[] imageInputData = System.IO.File.ReadAllBytes(w1);
                    WebP.clsWebP MyClsWebP = new WebP.clsWebP();
                    System.Drawing.Bitmap bmp = MyClsWebP.Decode(imageInputData);
                    // The decoded System.Drawing bitmap is re-encoded into a BitmapImage through
                    // an in-memory BMP by Convert.
                    result = Convert(bmp);
                }
                catch (Exception e)
                {
                    Obraro.BugReporter.ReportBug(202, w1, e);
                    return ErrorImage(returnErrorImage);
                }
            }
            else
            {
                // check if file exists. when not, check different file extensions.
                if (!System.IO.File.Exists(filePath))
                {
                    filePath = CheckImageFilePath(filePath);
                }
                if (!System.IO.File.Exists(filePath))
                {
                    Obraro.BugReporter.ReportBug(209,  inputPath);
                    return ErrorImage(returnErrorImage);
                }

                try
                {
                    Rotation rot = Rotation.Rotate0;
                    
                    // rotatie van camerafoto's wordt als volgt bepaald:
                    using (System.Drawing.Image img = System.Drawing.Image.FromFile(filePath))
                    {
                        // Only the first byte of property 0x0112 is read: 6 gives Rotate90, 8
                        // gives Rotate270, 3 gives Rotate180, and any other value or a missing
                        // property keeps Rotate0. This image is used for nothing else and is
                        // disposed before the WPF load.
                        if (img.PropertyIdList.Contains(0x0112))
                        {
                        var rotatePropertyItem = img.GetPropertyItem(0x0112);
                        int rotate = rotatePropertyItem.Value[0];
                        if (rotate == 6) rot = Rotation.Rotate90;
                        else if (rotate == 8) rot = Rotation.Rotate270;
                        else if (rotate == 3) rot = Rotation.Rotate180;
                        }
                    }

                    
                    // Opened read-only with FileShare.Read so other readers can open the file
                    // meanwhile.
                    using (System.IO.FileStream fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        result.BeginInit();
                        result.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        // OnLoad decodes the whole image during EndInit, so the bitmap stays
                        // usable after the using block closes the stream and the file is not held
                        // open.
                        result.CacheOption = BitmapCacheOption.OnLoad;
                        result.Rotation = rot;
                        result.StreamSource = fileStream;
                        result.EndInit();
                    }
                }
                catch (Exception e)
                {
                    Obraro.BugReporter.ReportBug(202, inputPath, e);
                    return ErrorImage(returnErrorImage);
                }
            }
            return result;
        }

        /// <summary>
        /// fName must be an absolute URI such as a pack URI; a load failure is reported and gives
        /// null, not the error image.
        /// </summary>
        public static BitmapImage LoadResource(string fName)
        {
            var uri = new Uri(fName, UriKind.Absolute);
            try
            { 
                return new BitmapImage(uri);
            }
            catch(Exception e)
            {
                Obraro.BugReporter.ReportBug(204, uri.ToString(), e);
                return null;
            }
        }

        /// <summary>
        /// Returns null when the caller asked for no error image, or when the embedded error.png
        /// itself cannot be loaded.
        /// </summary>
        private static BitmapImage ErrorImage(bool returnErrorImage)
        {
            BitmapImage result = null;
            if (returnErrorImage)
            {
                var uri = new Uri("pack://application:,,,/Resources/error.png");

                try
                {
                    result = new BitmapImage(uri);
                }
                catch (Exception go)
                {
                    Obraro.BugReporter.ReportBug(204, uri.ToString(), go);
                    result = null;
                }
            }
            return result;
        }


        // Zet een System.Drawing bitmap om naar een BitmapImage
        private static BitmapImage Convert(System.Drawing.Bitmap src)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ((System.Drawing.Bitmap)src).Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // Save leaves the stream at its end, so it is rewound before the BitmapImage reads it;
            // the stream is not disposed because it is the image's source.
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            image.StreamSource = ms;
            image.EndInit();
            return image;
        }
        #endregion

        /// <summary>
        /// The type parameter is named UIElement, so it stands for any type. The copy is a
        /// BinaryFormatter round trip: it throws ArgumentException unless the type is marked
        /// serializable, returns the default for a null source, and otherwise returns a deep copy
        /// of what the formatter serializes.
        /// </summary>
        public static UIElement Clone<UIElement>(this UIElement source)
        {
            // Check if T is serializable.
            if (!typeof(UIElement).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object.
            if (Object.ReferenceEquals(source, null))
            {
                return default(UIElement);
            }

            System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.Stream stream = new System.IO.MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                return (UIElement)formatter.Deserialize(stream);
            }
        }
    }
}

namespace ZentaTra
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Cache;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using Obraro;

    /// <summary>
    /// Threaded class to download image (needed for bigger sizes) and display it
    /// </summary>
    public static class BitmapLoader
    {
        #region Public Methods

        /// <summary>
        /// load an image Original
        /// </summary>
        /// <param name="loadImage">The image to load</param>
        /// <param name="imageUri">The uri of the image to fill it with</param>
        public static void Load(Image loadImage, Uri imageUri)
        {
            // Forwards with no callback.
            Load(loadImage, imageUri, null);
        }
      
        /// <summary>
        /// load an image
        /// </summary>
        /// <param name="loadImage">The image to load</param>
        /// <param name="fPath">The uri of the image to fill it with</param>
        /// <param name="CallBack">Method to do after the image is loaded</param>
        public static void Load(Image loadImage, string fPath, Action CallBack)
        {
            // LocalPath in the final overload needs an absolute Uri, so a relative fPath is taken
            // from the working folder.
            Uri imageUri = new Uri(fPath, UriKind.RelativeOrAbsolute);
            Load(loadImage, imageUri.IsAbsoluteUri ? imageUri : new Uri(Path.GetFullPath(fPath)), CallBack, null, 0);
        }

        /// <summary>
        /// load an image
        /// </summary>
        /// <param name="loadImage">The image to load</param>
        /// <param name="imageUri">The uri of the image to fill it with</param>
        /// <param name="CallBack">Method to do after the image is loaded</param>
        public static void Load(Image loadImage, Uri imageUri, Action CallBack)
        {
            Load(loadImage, imageUri, CallBack, null, 0);
        }

        /// <summary>
        /// load an image
        /// </summary>
        /// <param name="loadImage">The image to load</param>
        /// <param name="imageUri">The uri of the image to fill it with</param>
        /// <param name="CallBack">Method to do after the image is loaded, with param</param>
        /// <param name="param">Param to send to call back function</param>
        public static void Load(Image loadImage, Uri imageUri, Action<int> CallBack, int param)
        {
            Load(loadImage, imageUri, null, CallBack, param);
        }

        /// <summary>
        /// load an image
        /// </summary>
        /// <param name="loadImage">The image to load</param>
        /// <param name="imageUri">The uri of the image to fill it with</param>
        /// <param name="CallBack1">Method to do after the image is loaded</param>
        /// <param name="CallBack2">Method to do after the image is loaded, with param</param>
        /// <param name="param">Param to send to second call back function</param>
        private static void Load(Image loadImage, Uri imageUri, Action CallBack1, Action<int> CallBack2, int param)
        {
            // The local path is used only for the extension test and for error reports; the
            // download uses the full Uri.
            var filePath = imageUri.LocalPath;

            // is packed (zipped) file?
            if (Path.GetExtension(filePath).EndsWith("x"))
            {
                // Unzip file
                loadImage.Source = ImagePacker.UnpackFile(filePath);

                if (CallBack1 != null)
                {
                    CallBack1();
                }

                if (CallBack2 != null)
                {
                    CallBack2(param);
                }
            }
            else
            {
                // download the image in the background
                BackgroundWorker worker = new BackgroundWorker();
                // Runs on a pool thread and touches no UI; it only hands a MemoryStream, or the
                // caught exception, back through e.Result. Any extension ending in "x" instead
                // takes the unpack branch synchronously, and its callbacks run there.
                worker.DoWork += (s, e) =>
                    {
                        var URI = e.Argument as Uri;
                        using (WebClient client = new WebClient())
                        {
                            // A null proxy means no proxy is looked up or used.
                            client.Proxy = null;
                            client.CachePolicy = new RequestCachePolicy(RequestCacheLevel.Default);

                            try
                            {
                                // Create a web client to download the Uri into a byte array
                                byte[] data = null;
                                // WebClient also accepts file: URIs, so local images load through
                                // this path too.
                                data = client.DownloadData(URI);

                                if (data == null)
                                {
                                    e.Result = null;
                                    return;
                                }
                                else
                                {
                                    // set a memory stream over the data to be return through the RunWorkerComplete property
                                    MemoryStream sprite = new MemoryStream(data);
                                    e.Result = sprite;
                                }
                            }
                            catch (WebException ex)
                            {
                                // log error
                                BugReporter.ReportBug(801, filePath, ex);
                                // A WebException is passed back as the result; the completion
                                // handler acts only on a MemoryStream, so the image is left as it
                                // was.
                                e.Result = ex;
                            }
                        }
                    };
                // Runs on the thread that started the worker when it has a synchronization
                // context, which lets loadImage.Source be set here.
                worker.RunWorkerCompleted += (s, e) =>
                    {
                        // When complete, the data returned is in the Result property.
                        var Result = e.Result as MemoryStream;

                        // only act if download result is a memorystream
                        if (Result != null)
                        {
                            try
                            {
                            // rotate image if EXIF data says so
                            Rotation rot = Rotation.Rotate0;
                            // This decode only reads the orientation property; the bitmap shown is
                            // built from the same stream below.
                            using (System.Drawing.Image img = System.Drawing.Image.FromStream(Result))
                            {
                                // show epicer landscape images properly using EXIF 
                                if (img.PropertyIdList.Contains(0x0112))
                                {
                                    System.Drawing.Imaging.PropertyItem propOrient = img.GetPropertyItem(0x0112);

                                    // Only values 6, 8 and 3 map to 90, 270 and 180 degrees; any
                                    // other value keeps Rotate0.
                                    if (propOrient.Value[0] == 6)
                                    {
                                        rot = Rotation.Rotate90;
                                    }
                                    else if (propOrient.Value[0] == 8)
                                    {
                                        rot = Rotation.Rotate270;
                                    }
                                    else if (propOrient.Value[0] == 3)
                                    {
                                        rot = Rotation.Rotate180;
                                    }
                                }
                            }

                            // Convert the bytes to BitmapImage
                            Result.Position = 0;
                            // The stream was read by System.Drawing, so it is rewound before being
                            // decoded again.
                            BitmapImage src = new BitmapImage();
                            src.BeginInit();
                            src.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                            // OnLoad decodes the whole stream during EndInit, which is what allows
                            // the stream to be closed right after.
                            src.CacheOption = BitmapCacheOption.OnLoad;
                            // Rotation must be set between BeginInit and EndInit to take effect.
                            src.Rotation = rot;

                            src.StreamSource = Result;
                            src.EndInit();
                            if (src != null)
                            {
                                loadImage.Source = src;
                            }

                            Result.Close();
                            }
                            catch (Exception)
                            {
                                // The data could not be decoded as an image; the image is left as it was.
                                Result.Close();
                            }
                        }

                        // Each call uses its own worker, which is disposed once its result is
                        // handled.
                        worker.Dispose();

                        // Callback 1
                        if (CallBack1 != null)
                        {
                            // The callbacks run even when the download failed and the image source
                            // was not changed.
                            CallBack1();
                        }

                        // Callback 2
                        if (CallBack2 != null)
                        {
                            CallBack2(param);
                        }
                    };

                // Start DL here
                worker.RunWorkerAsync(imageUri);
            }
        }

        #endregion Public Methods
    }
}

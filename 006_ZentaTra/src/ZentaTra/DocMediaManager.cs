namespace ZentaTra
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Surface.Presentation.Controls;
    using Obraro;

    /// <summary>
    /// Manager for medai (video) in documents
    /// </summary>
    public class DocMediaManager
    {
        /// <summary>
        /// Number of videos in biocument
        /// </summary>
        public static int dmNum;

        /// <summary>
        /// Image files (in document) that video replaces
        /// </summary>
        private static string[] dmImageFile;

        /// <summary>
        /// Media (video) file that goes with image
        /// </summary>
        private static string[] dmMediaFile;

        /// <summary>
        /// array of x coordinates of top leftish corner of media on document
        /// </summary>
        private static int[] x1;

        /// <summary>
        /// array of y coordinates of top leftish corner of media on document
        /// </summary>
        private static int[] y1;

        /// <summary>
        /// array of x coordinates of bottom rightish corner of media on document
        /// </summary>
        private static int[] x2;

        /// <summary>
        /// array of y coordinates of bottom rightish corner of media on document
        /// </summary>
        private static int[] y2;

        /// <summary>
        /// array of mediaelements so video can be played
        /// </summary>
        private static MediaElement[] dmMediaElement;

        /// <summary>
        /// array of playbuttons so video can be played
        /// </summary>
        private static SurfaceButton[] dmPlayButton;

        /// <summary>
        /// array of pausebuttons so video can be played
        /// </summary>
        private static SurfaceButton[] dmPauseButton;

        /// <summary>
        /// array of booleans indicating paused or not
        /// </summary>
        private static bool[] dmPaused;

        /// <summary>
        /// array of booleans indicating playing or not
        /// </summary>
        private static bool[] dmPlaying;

        /// <summary>
        /// Initializes a new instance of the DocMediaManager class.
        /// </summary>
        /// <param name="dataPath">Name of folder of table document</param>
        public DocMediaManager(string dataPath)
        {
            // -1 means no entries were read; every loop below runs while n < dmNum, so they then
            // do nothing. The fields are static, so each new instance replaces the entries of all
            // instances.
            dmNum = -1;
            string fName = System.IO.Path.Combine(dataPath, "doc_media.txt");
            if (File.Exists(fName))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(fName))
                    {
                        var lines = new List<string>();
                        string line;

                        while ((line = sr.ReadLine()) != null)
                        {
                            lines.Add(line);
                        }

                        // Each entry is six lines: image name, media file, then x1, y1, x2, y2.
                        // Integer division drops a partial entry, e.g. 14 lines give 2 entries and
                        // the last 2 lines are ignored.
                        dmNum = lines.Count / 6;
                        dmImageFile = new string[dmNum];
                        dmMediaFile = new string[dmNum];
                        x1 = new int[dmNum];
                        y1 = new int[dmNum];
                        x2 = new int[dmNum];
                        y2 = new int[dmNum];
                        dmMediaElement = new MediaElement[dmNum];
                        dmPlayButton = new SurfaceButton[dmNum];
                        dmPauseButton = new SurfaceButton[dmNum];
                        dmPaused = new bool[dmNum];
                        dmPlaying = new bool[dmNum];

                        for (int n = 0; n < dmNum; n++)
                        {
                            // Image names are kept as written and matched in AddMedia by exact,
                            // case-sensitive string equality.
                            dmImageFile[n] = lines[n * 6];
                            // Media names are taken relative to dataPath; Path.Combine returns an
                            // absolute name unchanged.
                            dmMediaFile[n] = System.IO.Path.Combine(dataPath, lines[(n * 6) + 1]);
                            // The first four characters of each coordinate line are skipped and
                            // the rest must parse as an integer. A shorter line or a non-number
                            // throws, leaving dmNum set and later entries unfilled.
                            x1[n] = int.Parse(lines[(n * 6) + 2].Substring(4));
                            y1[n] = int.Parse(lines[(n * 6) + 3].Substring(4));
                            x2[n] = int.Parse(lines[(n * 6) + 4].Substring(4));
                            y2[n] = int.Parse(lines[(n * 6) + 5].Substring(4));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Read and parse failures are reported here and not rethrown.
                    BugReporter.ReportBug(803, fName, ex);
                }
            }
        }

        /// <summary>
        /// Play button has been clicked on a doc,
        /// start playing media if not playing/paused
        /// </summary>
        /// <param name="sender">Originator of event</param>
        /// <param name="e">Event data</param>
        private void PlayClick(object sender, RoutedEventArgs e)
        {
            // e.Source is the clicked play button; it is hidden at once, even if no entry matches
            // it.
            var tlo = (SurfaceButton)e.Source;
            tlo.Visibility = System.Windows.Visibility.Hidden;

            // find matching object
            int thisOne = -1;
            // No early exit, so the last match wins; each entry owns its own button.
            for (int n = 0; n < dmNum; n++)
            {
                if (dmPlayButton[n] == tlo)
                {
                    thisOne = n;
                }
            }

            if (thisOne > -1)
            {
                // Source is set only on a fresh start. A paused video keeps its Source, so Play
                // resumes from where it stopped.
                if (!dmPaused[thisOne])
                {
                    dmMediaElement[thisOne].Visibility = System.Windows.Visibility.Visible;
                    dmMediaElement[thisOne].Source = new System.Uri(dmMediaFile[thisOne], System.UriKind.Absolute);
                }

                // LoadedBehavior is Manual (set in AddMedia), so playback happens only through
                // these Play and Pause calls.
                dmMediaElement[thisOne].Play();
                dmPauseButton[thisOne].Visibility = System.Windows.Visibility.Visible;
                dmPlaying[thisOne] = true;
            }

            // pause all others
            for (int n = 0; n < dmNum; n++)
            {
                // Only one video plays at a time: every other video marked playing is paused and
                // gets its play button back. dmPlaying stays true after a pause, so already-paused
                // videos pass this check again.
                if (thisOne != n)
                {
                    if (dmPlaying[n])
                    {
                        dmMediaElement[n].Pause();
                        dmPauseButton[n].Visibility = System.Windows.Visibility.Hidden;
                        dmPlayButton[n].Visibility = System.Windows.Visibility.Visible;
                        dmPaused[n] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Pause button has been clicked on a doc,
        /// pause media if playing
        /// </summary>
        /// <param name="sender">Originator of event</param>
        /// <param name="e">Event data</param>
        private void PauseClick(object sender, RoutedEventArgs e)
        {
            // e.Source is the clicked pause button; the matching entry keeps dmPlaying true.
            var tlo = (SurfaceButton)e.Source;
            tlo.Visibility = System.Windows.Visibility.Hidden;

            // find matching media
            int thisOne = -1;
            for (int n = 0; n < dmNum; n++)
            {
                if (dmPauseButton[n] == tlo)
                {
                    thisOne = n;
                }
            }

            if (thisOne > -1)
            {
                dmMediaElement[thisOne].Pause();
                dmPlayButton[thisOne].Visibility = System.Windows.Visibility.Visible;
                dmPaused[thisOne] = true;
            }
        }

        /// <summary>
        /// Add video to document
        /// </summary>
        /// <param name="fName">Image file that video replaces</param>
        /// <param name="dmCanvas">Canvas for the document</param>
        /// <param name="docX">x coordinate of document</param>
        /// <param name="docY">y coordinate of document</param>
        /// <param name="docFac"> scale factor between uncropped doc file and screenshot</param>
        public void AddMedia(string fName, Canvas dmCanvas, double docX, double docY, double docFac)
        {
            // find matching object
            int thisOne = -1;
            for (int n = 0; n < dmNum; n++)
            {
                if (dmImageFile[n] == fName)
                {
                    thisOne = n;
                }
            }

            if (thisOne > -1)
            {
                // A new element and new buttons are made on every call and replace the array
                // slots; earlier ones stay on whatever canvas they were added to.
                dmMediaElement[thisOne] = new MediaElement();
                dmCanvas.Children.Add(dmMediaElement[thisOne]);
                dmMediaElement[thisOne].LoadedBehavior = MediaState.Manual;
                dmMediaElement[thisOne].MediaEnded += new RoutedEventHandler(this.DocMediaManager_MediaEnded);
                // Document coordinates are scaled by docFac, e.g. x1=100, x2=420, docFac=0.5 gives
                // width 160, placed at docX+50.
                dmMediaElement[thisOne].Width = (x2[thisOne] - x1[thisOne]) * docFac;
                dmMediaElement[thisOne].Height = (y2[thisOne] - y1[thisOne]) * docFac;
                Canvas.SetLeft(dmMediaElement[thisOne], docX + (x1[thisOne] * docFac));
                Canvas.SetTop(dmMediaElement[thisOne], docY + (y1[thisOne] * docFac));

                // Cleared so the first Play sets Source rather than resuming.
                dmPlaying[thisOne] = false;
                dmPaused[thisOne] = false;

                dmPlayButton[thisOne] = new SurfaceButton();
                dmCanvas.Children.Add(dmPlayButton[thisOne]);
                dmPlayButton[thisOne].Click += new RoutedEventHandler(this.PlayClick);
                dmPlayButton[thisOne].SetResourceReference(System.Windows.FrameworkElement.StyleProperty, "PlayButton");
                dmPlayButton[thisOne].Name = "bDocPlay";
                dmPlayButton[thisOne].Loaded += new RoutedEventHandler(ItemToolbox.Button_Loaded);

                // The midpoint uses integer division before scaling, then is shifted 16 up and
                // left. For example, x1=100, x2=421, docFac=0.5 gives (521/2)=260, then 130-16=114
                // from docX.
                double ctrX = docX + ((((x1[thisOne] + x2[thisOne]) / 2) * docFac) - 16);
                double ctrY = docY + ((((y1[thisOne] + y2[thisOne]) / 2) * docFac) - 16);

                Canvas.SetLeft(dmPlayButton[thisOne], ctrX);
                Canvas.SetTop(dmPlayButton[thisOne], ctrY);

                dmPauseButton[thisOne] = new SurfaceButton();
                dmCanvas.Children.Add(dmPauseButton[thisOne]);
                dmPauseButton[thisOne].Click += new RoutedEventHandler(this.PauseClick);
                dmPauseButton[thisOne].SetResourceReference(System.Windows.FrameworkElement.StyleProperty, "PauseButton");
                dmPauseButton[thisOne].Name = "bDocPause";
                dmPauseButton[thisOne].Loaded += new RoutedEventHandler(ItemToolbox.Button_Loaded);

                Canvas.SetLeft(dmPauseButton[thisOne], ctrX);
                // The pause button shares the play button's x and sits 16 above the video's scaled
                // bottom edge.
                Canvas.SetTop(dmPauseButton[thisOne], docY + (y2[thisOne] * docFac) - 16);
            }
        }

        /// <summary>
        /// Media has finished, change from Pause to Play buttin
        /// </summary>
        /// <param name="sender">Originator of event</param>
        /// <param name="e">Event data</param>
        private void DocMediaManager_MediaEnded(object sender, RoutedEventArgs e)
        {
            var tlo = (MediaElement)e.Source;
            tlo.Stop();
            // The video is rewound to the start, so the next Play begins from the beginning even
            // when the Source is kept.
            tlo.Position = new TimeSpan(0, 0, 0, 0, 0);

            int thisOne = -1;
            for (int n = 0; n < dmNum; n++)
            {
                if (tlo.Equals(dmMediaElement[n]))
                {
                    thisOne = n;
                }
            }

            // This swaps back to the play button; dmPlaying and dmPaused are left as they were.
            if (thisOne > -1)
            {
                dmPlayButton[thisOne].Visibility = System.Windows.Visibility.Visible;
                dmPauseButton[thisOne].Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}

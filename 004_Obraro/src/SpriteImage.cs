/*
 * An Image that keeps a list of frames and shows one at a time. A folder with several files loads
 * them all, ordered by name, as an animation whose frame interval defaults to 0.1 s but can come
 * from a numeric suffix on the first file name. Otherwise a single file is loaded. Tick advances
 * frames by elapsed seconds. Self-ticking drives Tick through a repeating one-second animation of
 * the SecPart property, whose changes are turned into time deltas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Obraro
{
    public class SpriteImage : Image, IWisbaar
    {
        /// <summary>
        /// Animated from 0 to 1 every second. Its change callback turns each new value into elapsed
        /// time for Tick.
        /// </summary>
        public static readonly DependencyProperty SecPartProperty =
            DependencyProperty.RegisterAttached("SecPart", typeof(double), typeof(SpriteImage),
            new PropertyMetadata(1.0, SecPartChanged));
        
        DoubleAnimation _tijdLijn;
        List<BitmapImage> _sources = new List<BitmapImage>();

        private double _spriteInterval = 0.1;
        private double _spriteTime = 0;
        /// <summary>
        /// Last SecPart value seen, used to compute the next delta.
        /// </summary>
        private double _prevValue;

        #region Properties
        public bool IsMultiSource { get; private set; }
        public int SourceIndex { get; private set; }
        #endregion

        public void SetSourcePad(string pad, double targetSize)
        {
            DoProcessPad(pad, targetSize);
        }

        /// <summary>
        /// Leaves the frame list null, so GetFirstSource, Clone and the source setters must not be
        /// called afterwards.
        /// </summary>
        public void Vernietig()
        {
            if (_tijdLijn != null)
            {
                StopSelfTicking();
                _tijdLijn = null;
            }
            if (_sources != null)
            {
                while (_sources.Count() > 0)
                {
                    _sources.RemoveAt(0);
                }
                _sources = null;
            }
        }

        /// <summary>
        /// Shares the same BitmapImage objects and copies the timing state. It does not copy the
        /// running animation, the size or the Stretch.
        /// </summary>
        public SpriteImage Clone()
        {
            SpriteImage cp = new SpriteImage();
            cp._sources.AddRange(this._sources);
            cp._spriteInterval = this._spriteInterval;
            cp._spriteTime = this._spriteTime;
            cp._prevValue = this._prevValue;
            cp.IsMultiSource = this.IsMultiSource;
            cp.SetSourceIndex(this.SourceIndex);
            cp.SourceIndex = this.SourceIndex;
            return cp;
        }

        public BitmapImage GetFirstSource()
        {
            BitmapImage src = null;
            if (_sources.Count() > 0)
            {
                src = _sources[0];
            }
            return src;
        }

        /// <summary>
        /// Empty while the shown source is not a BitmapImage.
        /// </summary>
        public string OrgPad
        {
            get
            {
                string orgPad = string.Empty;
                BitmapImage bmp = Source as BitmapImage;
                if (bmp != null)
                {
                    orgPad = bmp.GetOrgPad();
                }
                return orgPad;
            }
        }
        public void SetSingleSource(BitmapImage src)
        {
            IsMultiSource = false;
            _sources.Clear();
            _sources.Add(src);
            SetSourceIndex(0);
        }

        /// <summary>
        /// Several frames can advance in one call. With an interval of 0.1 and 0.05 already stored,
        /// a delta of 0.27 gives 0.32, which advances three frames and keeps 0.02. Stepping past
        /// the last frame wraps to frame 0.
        /// </summary>
        public void Tick(double deltaTijdInSec)
        {
            if (IsMultiSource)
            {
                _spriteTime += deltaTijdInSec;
                while (_spriteTime >= _spriteInterval)
                {
                    _spriteTime -= _spriteInterval;
                    SetSourceIndex(SourceIndex + 1);
                }
            }
        }

        #region SelfTicking
        public void StartSelfTicking() 
        {
            StopSelfTicking();
            _tijdLijn = new DoubleAnimation();
            _tijdLijn.From = 0;
            _tijdLijn.To = 1;
            _tijdLijn.Duration = new Duration(TimeSpan.FromSeconds(1));
            _tijdLijn.RepeatBehavior = RepeatBehavior.Forever;
            this.BeginAnimation(SecPartProperty, _tijdLijn);
        }

        public void SetSpriteInterval(double value)
        {
            _spriteInterval = value;
        }

        public void StopSelfTicking()
        {
            this.BeginAnimation(SecPartProperty, null);
        }

        #endregion

        #region private functions
        /// <summary>
        /// An empty folder loads the empty path, and exactly one file is treated as a plain image.
        /// A path that is not a folder is loaded as one file.
        /// </summary>
        public void DoProcessPad(string pad, double targetSize) {
            if (ObraroDirectory.Exists(pad))
            {
                string[] files = ObraroDirectory.GetFiles(pad);

                if (files.Count() == 0) { SetSingleSource("", targetSize); }
                else if (files.Count() == 1) { SetSingleSource(files[0], targetSize); }
                else { SetMultiSource(files, targetSize); }
            }
            else
            {
                SetSingleSource(pad, targetSize);
            }
        }

        /// <summary>
        /// If loading returns null, the list stays empty and SourceIndex becomes -1 with no Source.
        /// </summary>
        void SetSingleSource(string filePad, double targetSize)
        {
            IsMultiSource = false;
            _sources.Clear();

            BitmapImage bmpImg = Lib.Images.LeesBitmapImage(filePad, targetSize);          
            if (bmpImg != null)
            {
                _sources.Add(bmpImg);
            }

            SetSourceIndex(0);
        }

        /// <summary>
        /// Frames are frozen and ordered by full path with the default string comparison, so
        /// frame_10 comes before frame_2. Files that fail to load are skipped.
        /// </summary>
        void SetMultiSource(string[] filePad, double targetSize)
        {
            IsMultiSource = true;
            _sources.Clear();

            int i = -1;
            foreach (string f in filePad.OrderBy(filename => filename))
            {
                i++;
                if (i == 0)
                {
                    SetInterval(f);
                }

                BitmapImage bmpImg = Lib.Images.LeesBitmapImage(f, targetSize);
                if (bmpImg != null)
                {
                    bmpImg.Freeze();
                    _sources.Add(bmpImg);
                }
            }

            SetSourceIndex(0);
        }

        /// <summary>
        /// The last part after an underscore, in milliseconds, sets the interval. For example,
        /// walk_40 gives 0.04 s. A missing, unparsable or non-positive suffix keeps the current
        /// interval.
        /// </summary>
        void SetInterval(string firstFile)
        {
            string fileName = Path.GetFileNameWithoutExtension(firstFile);
            string[] splits = fileName.Split('_');
            if (splits.Count() > 1)
            {
                string postFix = splits[splits.Length - 1];
                double tempValue;
                if (double.TryParse(postFix, out tempValue) && tempValue > 0)
                {
                    _spriteInterval = tempValue / 1000;
                }
            }
        }

        /// <summary>
        /// Only picks a frame when there is more than one.
        /// </summary>
        public void SetRandomSourceIndex()
        {
            if (_sources.Count() > 1)
            {
                int randIdx = Lib.RandomFuncs.RandomIndex(_sources.Count());
                SetSourceIndex(randIdx);
            }
        }

        /// <summary>
        /// An index past the end wraps to frame 0. An empty list gives index -1 and a null Source.
        /// </summary>
        private void SetSourceIndex(int value)
        {
            int maxIdx = _sources.Count() - 1;

            if (maxIdx < 0)
            {
                SourceIndex = -1;
                Source = null;
            }
            else if (value > maxIdx)
            {
                SourceIndex = 0;
                Source = _sources[0];
            }
            else
            {
                SourceIndex = value;
                Source = _sources[value];
            }
        }

        private static void SecPartChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is SpriteImage)
            {
                ((SpriteImage)obj).ProcesSecPartChanged(args);
            }             
        }

        /// <summary>
        /// Handles the wrap of the animation. For example, a previous value of 0.9 and a new value
        /// of 0.05 give -0.85, plus 1, which is 0.15 s.
        /// </summary>
        private void ProcesSecPartChanged(DependencyPropertyChangedEventArgs args)
        {
            double newValue = (double)args.NewValue;
            double deltaTime = newValue - _prevValue;
            if (deltaTime < 0)
            {
                deltaTime += 1;
            }
            _prevValue = newValue;

            this.Tick(deltaTime);
        }
        #endregion
    }
}

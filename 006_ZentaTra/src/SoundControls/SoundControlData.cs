/*
 * Holds the mutable state that one SoundControlPresenter shares across its touch and rendering
 * handlers. This covers the default audio render endpoint, the ring's rotation, the offset that
 * maps tag rotation to volume, the last volume applied, the tick lines, the letter blocks of the
 * rotating label and the timing of the label animation.
 */
using CoreAudioApi;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoundControls
{
    public class SoundControlData
    {
        private MMDevice m_device;
        private RotateTransform _rotate;
        private double _startorientation;
        /// <summary>
        /// Added to the tag's raw orientation so that the sum, in degrees, equals the current
        /// volume times 360.
        /// </summary>
        private double _deltaorientation;
        /// <summary>
        /// Last volume scalar applied, in the range 0 to 1.
        /// </summary>
        private double _lastvalue;
        private List<VolumeLine> _lines;
        private int _numlines;
        private bool _allowBlobs = true;
        private double _animationTime;
        /// <summary>
        /// Null until the first rendered frame, whose time then becomes the zero point of the label
        /// animation.
        /// </summary>
        private TimeSpan? _lastTime;

        private List<TextBlock> _text;

        public SoundControlData()
        {
            _lines = new List<VolumeLine>(); 
            _text = new List<TextBlock>();
            // If the default multimedia render endpoint cannot be obtained, the exception is
            // reported and m_device stays null; the presenter checks SoundMixer for null before
            // each volume read or write.
            try
            {
                MMDeviceEnumerator DevEnum = new MMDeviceEnumerator();
                m_device = DevEnum.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);
            }
            catch(Exception exc)
            {
                Obraro.BugReporter.ReportBug(821, exc);
            }
        }

        public MMDevice SoundMixer
        {
            get { return m_device; }
        }

        public RotateTransform RotateTransform
        {
            get { return _rotate; }
            set { _rotate = value; }
        }

        public double StartOrientation
        {
            get { return _startorientation; }
            set { _startorientation = value; }
        }

        public double DeltaOrientation
        {
            get { return _deltaorientation; }
            set { _deltaorientation = value;  }
        }

        public double LastValue
        {
            get { return _lastvalue; }
            set { _lastvalue = value; }
        }

        public int NumLines
        {
            get { return _numlines; }
            set { _numlines = value; }
        }

        public List<VolumeLine> Lines
        {
            get { return _lines; }
            set { _lines = value; }
        }

        public double AnimationTime
        {
            get { return _animationTime; }
            set { _animationTime = value; }
        }

        public TimeSpan? LastTime
        {
            get { return _lastTime; }
            set { _lastTime = value; }
        }

        public List<TextBlock> Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public bool AllowBlobs
        {
            get { return _allowBlobs; }
            set { _allowBlobs = value; }
        }

    }
}

/*
 * Canvas that carries the 80 by 80 ring canvas scLook, on which the presenter draws ticks and
 * letters; scLook becomes a child once OnInitialized runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SoundControls
{
    public class VolumeControls : Canvas
    {
        /* Fields */
        private Canvas _scLook;
      /* Constructor */
        public VolumeControls()
        {
            _scLook = new Canvas();
            _scLook.Width = 80;
            _scLook.Height = 80;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            this.Children.Add(_scLook);
        }


        public Canvas scLook
        {
            get
            {
                return _scLook;
            }
            set { _scLook = value; }
        }
    }
}

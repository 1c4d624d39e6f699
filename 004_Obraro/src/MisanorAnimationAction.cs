/*
 * Animates a ScatterViewItem's center, size, orientation and opacity from the values it has when
 * the action starts toward optional end values. StartAction records the start values and a delta
 * per property, ProcessValue places the item at start plus value times delta, and OnCompleted
 * snaps to the exact end values. Hit-testing is turned off while the action runs and restored on
 * completion or on Close.
 */
using System;
using System.Windows;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
    public class MisanorAnimationAction : ActionItem
    {
        /// <summary>
        /// A null end value leaves that property untouched: its delta stays 0 and OnCompleted does
        /// not set it.
        /// </summary>
        public Point? EndCenter = null;
        public double? EndWidth = null;
        public double? EndHeight = null;
        public double? EndOrientation = null;
        public double? EndOpacity = null;

        private Vector _centerDelta = new Vector(0, 0);
        private double _widthDelta = 0;
        private double _heightDelta = 0;
        private double _orientationDelta = 0;
        private double _opacityDelta = 0;
        /// <summary>
        /// Height-to-width ratio taken from the first processed frame and kept for the life of the
        /// action.
        /// </summary>
        private double _hwRatio = double.NaN;

        private Point _startCenter;
        private double _startWidth;
        private double _startHeight;
        private double _startOrientation;
        private double _startOpacity;
        private bool _startIsHitTestVisible;
        /// <summary>
        /// True between StartAction and OnCompleted or Close, so hit-testing is restored only once.
        /// </summary>
        private bool _hitTestDisabled;

        private ScatterViewItem _misanor;

        public MisanorAnimationAction(ScatterViewItem misanor)
        {
            _misanor = misanor;
        }

        // start schedulen
        public override void StartAction(double klokSecPart)
        {
            _startIsHitTestVisible = _misanor.IsHitTestVisible;
            _misanor.IsHitTestVisible = false;
            _hitTestDisabled = true;

            _startCenter = _misanor.Center;
            _startWidth = _misanor.Width;
            _startHeight = _misanor.Height;
            _startOrientation = _misanor.Orientation;
            _startOpacity = _misanor.Opacity;


            // Deltas are computed against the live values at start, not at construction. For
            // example, a width of 100 with an EndWidth of 160 gives a delta of 60.
            if (EndCenter.HasValue)
                _centerDelta = (Point)EndCenter - _startCenter;

            if (EndWidth.HasValue)
                _widthDelta = (double)EndWidth - _startWidth;

            if (EndHeight.HasValue)
                _heightDelta = (double)EndHeight - _startHeight;

            if (EndOrientation.HasValue)
                _orientationDelta = (double)EndOrientation - _startOrientation;
            
            if (EndOpacity.HasValue)
                _opacityDelta = (double)EndOpacity - _startOpacity;

            base.StartAction(klokSecPart);
        }

        protected override void OnCompleted()
        {
            if (_misanor != null)
            {
                if (EndCenter.HasValue)
                    _misanor.Center = (Point)EndCenter;

                if (EndWidth.HasValue)
                    _misanor.Width = (double)EndWidth;

                if (EndHeight.HasValue)
                    _misanor.Height = (double)EndHeight;

                if (EndOrientation.HasValue)
                    _misanor.Orientation = (double)EndOrientation;

                if (EndOpacity.HasValue)
                    _misanor.Opacity = (double)EndOpacity;

                _misanor.IsHitTestVisible = _startIsHitTestVisible;
            }
            _hitTestDisabled = false;

            base.OnCompleted();
        }

        /// <summary>
        /// value acts as progress: 0 gives the start values and 1 the end values. With a width of
        /// 100, an EndWidth of 160 and a value of 0.5, the width becomes 130.
        /// </summary>
        protected override void ProcessValue(double value)
        {
            if (_misanor != null)
            {
                double width = (_startWidth + value * _widthDelta);
                double height = (_startHeight + value * _heightDelta);

                _misanor.Width = width;
                _misanor.Height = height;

                if (double.IsNaN(_hwRatio))
                {
                    // de verhouding ivm onderstaande check
                    _hwRatio = height / width;
                }

                // ProcessHW is called only when the frame's width and height no longer keep the
                // first ratio, within a relative 0.00001. For example, a first frame of 100×50
                // gives ratio 0.5; at 130×50 the expected height is 65, so the call is made.
                if (Math.Abs(width * _hwRatio - height) / height > 0.00001)
                {
                    var b = _misanor as ScatterViewItemBasis;
                    if (b != null)
                        b.ProcessHW(); // anticipeer instellen label
                }
                

                _misanor.Orientation = (_startOrientation + value * _orientationDelta);
                _misanor.Center = _startCenter + value * _centerDelta;
                _misanor.Opacity = _startOpacity + value * _opacityDelta;
            }
        }

        public override void Close()
        {
            // Closed while running: touch is given back, since OnCompleted will not run.
            if (_misanor != null && _hitTestDisabled)
            {
                _misanor.IsHitTestVisible = _startIsHitTestVisible;
                _hitTestDisabled = false;
            }

            base.Close();
        }
    }
}

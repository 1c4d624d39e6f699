/*
 * Animates a ScatterViewItem's center, width, height, orientation and opacity from their values at
 * start toward whichever end values are set. StartAction stores the start values and the delta to
 * each end value. ProcessValue sets each property to start plus value times delta, and OnCompleted
 * writes the exact end values. Hit testing is off while the action runs and is restored by
 * OnCompleted or by Close, whichever comes first; _hitTestChanged records whether a restore is
 * still pending.
 */
using System;
using Prim = System.Windows.Media.Animation;
using System.Windows;
using TortaRio;

namespace Obraro
{
    public class MisanorAnimationAction : ActionItem
    {
        private Point _startCenter;
        private double _startWidth;
        private double _startHeight;
        private double _startOrientation;
        private double _startOpacity;
        private bool _startIsHitTestVisible;
        private bool _hitTestChanged;
        private ScatterViewItem _misanor;
        /// <summary>
        /// Deltas default to zero, so a property without an end value stays at its start value.
        /// </summary>
        private Vector _centerDelta = new Vector(0, 0);
        private double _widthDelta = 0;
        private double _heightDelta = 0;
        private double _orientationDelta = 0;
        private double _opacityDelta = 0;


        /// <summary>
        /// A null end value leaves that property unchanged both while running and on completion.
        /// </summary>
        public Point? EndCenter = null;
        public double? EndWidth = null;
        public double? EndHeight = null;
        public double? EndOrientation = null;
        public double? EndOpacity = null;

        /// <summary>
        /// NaN until the first ProcessValue call, which stores the height-to-width ratio of that
        /// first frame.
        /// </summary>
        private double _hwRatio = double.NaN;

        public MisanorAnimationAction(ScatterViewItem misanor)
        {
            _misanor = misanor;
        }
        public override void StartAction(double klokSecPart)
        {
            _startIsHitTestVisible = _misanor.IsHitTestVisible;
            _misanor.IsHitTestVisible = false;
            _hitTestChanged = true;
            // Start values are read when the action starts, not in the constructor, so the
            // animation begins from wherever the item is after any scheduled wait.
            _startCenter = _misanor.Center;
            _startWidth = _misanor.Width;
            _startHeight = _misanor.Height;
            _startOrientation = _misanor.Orientation;
            _startOpacity = _misanor.Opacity;
            if (EndCenter != null)
            {
                // Point.Subtract returns a Vector, which ProcessValue scales by value.
                _centerDelta = Point.Subtract((Point)EndCenter, _startCenter);
            }
            if (EndWidth != null)
            {
                _widthDelta = (double)EndWidth - _startWidth;
            }
            if (EndHeight != null)
            {
                _heightDelta = (double)EndHeight - _startHeight;
            }
            if (EndOrientation != null)
            {
                _orientationDelta = (double)EndOrientation - _startOrientation;
            }
            if (EndOpacity != null)
            {
                _opacityDelta = (double)EndOpacity - _startOpacity;
            }
            base.StartAction(klokSecPart);
        }
        protected override void OnCompleted()
        {
            if (_misanor != null)
            {
                if (EndCenter != null)
                {
                    // The exact end values are written so the final state does not depend on the
                    // last value processed.
                    _misanor.Center = (Point)EndCenter;
                }
                if (EndWidth != null)
                {
                    _misanor.Width = (double)EndWidth;
                }
                if (EndHeight != null)
                {
                    _misanor.Height = (double)EndHeight;
                }
                if (EndOrientation != null)
                {
                    _misanor.Orientation = (double)EndOrientation;
                }
                if (EndOpacity != null)
                {
                    _misanor.Opacity = (double)EndOpacity;
                }
                _misanor.IsHitTestVisible = _startIsHitTestVisible;
                _hitTestChanged = false;
            }
            base.OnCompleted();
        }
        protected override void ProcessValue(double value)
        {
            if (_misanor != null)
            {
                // Example: a start width of 100 with EndWidth 200 gives 150 at value 0.5.
                double width = _startWidth + value * _widthDelta;
                double height = _startHeight + value * _heightDelta;

                _misanor.Width = width;
                _misanor.Height = height;

                if (double.IsNaN(_hwRatio))
                {
                    _hwRatio = height / width;
                }
                // ProcessHW is called when the height differs from width times the first ratio by
                // more than 0.00001 of the height. For example, with a ratio of 0.5, width 150 and
                // height 80, the difference is |75 − 80| / 80 = 0.0625.
                if (Math.Abs(width * _hwRatio - height) / height > 0.00001)
                {
                    ScatterViewItemBasis svib = _misanor as ScatterViewItemBasis;
                    if (svib != null)
                    {
                        svib.ProcessHW();
                    }
                }
                _misanor.Orientation = _startOrientation + value * _orientationDelta;
                _misanor.Center = Point.Add(_startCenter, value * _centerDelta);
                _misanor.Opacity = _startOpacity + value * _opacityDelta;
            }
        }
        /// <summary>
        /// Without this override, an item closed before completion would keep hit testing turned
        /// off.
        /// </summary>
        public override void Close()
        {
            // Closed while running: touch is given back, since OnCompleted will not run.
            if (_misanor != null && _hitTestChanged)
            {
                _misanor.IsHitTestVisible = _startIsHitTestVisible;
                _hitTestChanged = false;
            }
            base.Close();
        }
    }
}

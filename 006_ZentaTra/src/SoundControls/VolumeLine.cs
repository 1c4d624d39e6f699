/*
 * Wraps a WPF Line that serves as one tick of the volume ring and knows its position among count
 * ticks, so it can switch itself between dim (0.3) and lit (0.7) for a given volume.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoundControls
{
    public class VolumeLine
    {
        private Line _line;
        private int _index;
        private int _count;

        public VolumeLine(int index, int count)
        {
            _index = index;
            _count = count;
            _line = new Line();
            _line.StrokeStartLineCap = PenLineCap.Round;
            _line.StrokeEndLineCap = PenLineCap.Round;
        }

        /// <summary>
        /// A tick is lit when ceil(volume × count) exceeds its index: at 0.5 with 30 ticks, indices
        /// 0 to 14 go to 0.7 and 15 to 29 to 0.3. Only the exact values 0.3 and 0.7 are swapped,
        /// and this method never dims tick 0 once it is lit.
        /// </summary>
        public void SetOpacity(double volume)
        {
            if (Math.Ceiling(volume * _count) <= _index)
            { 
                if (_line.Opacity == 0.7 &&_index != 0)
                {
                    _line.Opacity = 0.3;
                }
            }else
            {
                if (_line.Opacity == 0.3)
                {
                    _line.Opacity = 0.7;
                }
            }
        }

        public Brush Stroke
        {
            get { return _line.Stroke; }
            set { _line.Stroke = value; }
        }


        public double StrokeThickness
        {
            get { return _line.StrokeThickness; }
            set { _line.StrokeThickness = value; }
        }

        public double Opacity
        {
            get { return _line.Opacity; }
            set { _line.Opacity = value; }
        }

        public double X1
        {
            get { return _line.X1; }
            set { _line.X1 = value; }
        }

        public double X2
        {
            get { return _line.X2; }
            set { _line.X2 = value; }
        }

        public double Y1
        {
            get { return _line.Y1; }
            set { _line.Y1 = value; }
        }

        public double Y2
        {
            get { return _line.Y2; }
            set { _line.Y2 = value; }
        }

        public UIElement Line
        {
            get { return _line; }
        }
        
    }
}

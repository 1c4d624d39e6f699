/*
 * Shows a simple waiting panel inside the window: a canvas with a title bar, a centered message
 * and a border. The panel is drawn only when the window's Content is a Grid. The panel is kept in
 * _currentCanvas so that Sluit can take it down. Vernietig closes the panel and releases the
 * window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Obraro
{
    public class ScenaWizWait : IWisbaar
    {
        private const double cTitelHoogte = 30;
        private const double cMarge = 10;
        private Window _window = null;
        private Canvas _currentCanvas = null;

        public ScenaWizWait(Window w)
        {
            _window = w;
        }
        public void Vernietig()
        {
            // Sluit runs before the window reference is cleared. After Vernietig, Teken would fail
            // on the null window.
            Sluit();
            _window = null;
        }
        public void Teken(string titel, string msg, double breedte, double hoogte)
        {
            TekenBasis(titel, msg, breedte, hoogte);
        }

        public void Sluit()
        {
            if (_currentCanvas != null)
            {
                // The return value of Lib.Controls.Remove is stored back into the field.
                _currentCanvas = Lib.Controls.Remove<Canvas>(_currentCanvas);
            }
        }

        private void TekenBasis(string titel, string msg, double breedte, double hoogte)
        {
            Grid g = _window.Content as Grid;
            // If the window's Content is not a Grid, nothing is drawn and _currentCanvas stays as
            // it was.
            if (g != null)
            {
                _currentCanvas = TekenBasisCanvas(g, breedte, hoogte);

                TekenTitel(_currentCanvas, titel);
                TekenMessage(_currentCanvas, msg);
                // The border is added last, so among these children it renders on top of the title
                // and the message.
                TekenRand(_currentCanvas);
            }
        }

        private Canvas TekenBasisCanvas(Grid g, double w, double h)
        {
            var result = new Canvas();
            // The canvas takes 90% of the given size. Example: 500 by 300 gives a canvas of 450 by
            // 270.
            result.Width = 0.9 * w;
            result.Height = 0.9 * h;
            result.Background = Brushes.AliceBlue;
            g.Children.Add(result);
            return result;
        }
        private void TekenTitel(Canvas result, string titel)
        {
            var t = new Grid() { Width = result.Width, Height = cTitelHoogte };
            t.Background = Brushes.LightSkyBlue;
            // The title's center is passed as half its own width and half its height, with the
            // height fixed at cTitelHoogte (30).
            Lib.Controls.SetCenter(t, new Point(0.5 * t.Width, 0.5 * t.Height));

            TextBlock text = new TextBlock();
            // Font size is 60% of the title height: 0.6 × 30 = 18.
            text.FontSize = (int)(0.6 * t.Height);
            text.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            text.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            text.Text = titel;
            t.Children.Add(text);
            result.Children.Add(t);
        }
        private void TekenMessage(Canvas cnv, string msg)
        {
            var text = new TextBlock();
            text.Text = msg;
            text.FontSize = 16;
            text.TextAlignment = TextAlignment.Center;
            text.Width = cnv.Width - (2 * cMarge);
            // Example with a 450 by 270 canvas: the message is 430 wide and 270 − 60 = 210 high.
            text.Height = cnv.Height - cTitelHoogte - cTitelHoogte;

            // For that 450 by 270 canvas, the center is (225, 30 + 20 + 105) = (225, 155).
            Lib.Controls.SetCenter(text, new Point(0.5 * cnv.Width, cTitelHoogte + 2 * cMarge + 0.5 * text.Height));
            text.Background = Brushes.Transparent;
            cnv.Children.Add(text);
        }

        private void TekenRand(Canvas cnv)
        {
            var brd = new Border();
            brd.BorderBrush = Brushes.LightBlue;
            brd.Width = cnv.Width;
            brd.Height = cnv.Height;
            brd.BorderThickness = new Thickness(3);
            cnv.Children.Add(brd);
        }
    }
}

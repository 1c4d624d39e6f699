using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Obraro
{
    /// <summary>
    /// PIN screen over the whole window: BlockBack blocks the program behind it, StopBack holds
    /// the question, the entered digits and a keypad. The right code hides the screen and runs
    /// Callback; the close and shutdown buttons show only when CanClose and CanShutDown allow them.
    /// </summary>
    public class StopScreen : UserControl
    {
        public bool CanClose { get; set; }
        public bool CanShutDown { get; set; }
        public string CheckCode { get; set; }
        public Action Callback { get; set; }
        public Action OnClose { get; set; }
        public Grid BlockBack { get; private set; }
        public Grid StopBack { get; private set; }

        private readonly TextBlock _question = new TextBlock { Foreground = Brushes.White, FontSize = 24, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center };
        private readonly TextBlock _entered = new TextBlock { Foreground = Brushes.White, FontSize = 32, HorizontalAlignment = HorizontalAlignment.Center };
        private readonly Button _close = new Button { Content = "X", Margin = new Thickness(4) };
        private readonly Button _shutDown = new Button { Content = "Uit", Margin = new Thickness(4) };
        /// <summary>
        /// Digits typed since the last show or OK; only OK compares them with CheckCode.
        /// </summary>
        private string _code = "";

        public StopScreen()
        {
            // Starts hidden; only ShowStopScreen makes it visible.
            Visibility = Visibility.Collapsed;
            BlockBack = new Grid { Background = Brushes.Black };
            StopBack = new Grid { Width = 400, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            BlockBack.Children.Add(StopBack);
            Content = BlockBack;

            var panel = new StackPanel { Margin = new Thickness(16) };
            StopBack.Children.Add(panel);
            panel.Children.Add(_question);
            panel.Children.Add(_entered);
            var keys = new UniformGrid { Columns = 3 };
            panel.Children.Add(keys);
            foreach (string key in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "<", "0", "OK" })
            {
                var button = new Button { Content = key, FontSize = 24, Height = 64, Margin = new Thickness(4) };
                // key is the foreach variable, which C# gives a fresh copy per iteration, so each
                // button passes its own label.
                button.Click += (s, e) => KeyPressed(key);
                keys.Children.Add(button);
            }
            var bottom = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            panel.Children.Add(bottom);
            bottom.Children.Add(_close);
            bottom.Children.Add(_shutDown);
            _close.Click += (s, e) => { if (OnClose != null) OnClose(); };
            // shutdown /s /t 0 powers Windows off at once, with no countdown and no prompt.
            _shutDown.Click += (s, e) => Process.Start("shutdown", "/s /t 0");
        }

        public string txtQPincode
        {
            get { return _question.Text; }
            set { _question.Text = value; }
        }

        public void ShowStopScreen()
        {
            // Cleared on each show so digits left from an unfinished entry never count toward the
            // next code.
            _code = "";
            _entered.Text = "";
            // Read on every show, so a change to CanClose or CanShutDown takes effect the next
            // time the screen appears.
            _close.Visibility = CanClose ? Visibility.Visible : Visibility.Collapsed;
            _shutDown.Visibility = CanShutDown ? Visibility.Visible : Visibility.Collapsed;
            Visibility = Visibility.Visible;
        }

        private void KeyPressed(string key)
        {
            if (key == "OK")
            {
                // _code is never null, so a null CheckCode matches no entry; a wrong code leaves
                // the screen up.
                if (_code == CheckCode)
                {
                    // Hidden before Callback runs, so a Callback that calls ShowStopScreen again
                    // is not undone afterwards.
                    Visibility = Visibility.Collapsed;
                    if (Callback != null) Callback();
                }
                // Cleared after every OK, whether the code was right or wrong.
                _code = "";
            }
            else if (key == "<")
            {
                // Backspace on an empty entry does nothing.
                if (_code.Length > 0) _code = _code.Substring(0, _code.Length - 1);
            }
            else
            {
                // No length limit; the entry grows until OK or backspace.
                _code += key;
            }
            // Masked: one star per digit, so for example 4 digits show as ****.
            _entered.Text = new string('*', _code.Length);
        }
    }
}

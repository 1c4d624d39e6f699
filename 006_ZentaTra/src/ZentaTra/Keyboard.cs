/*
 * An on-screen keyboard that types into a SurfaceTextBox. The constructor builds five horizontal
 * rows from keyCaptions, one button per character, sized through ItemToolbox.scaleFactor, and
 * wires each button's Click to edit the target box's text or call the OK callback. The target is
 * read at click time, so it can be swapped through tbInput after construction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Surface.Presentation.Controls;

namespace ZentaTra
        {
        public class Keyboard : Viewbox
        {
            private SurfaceTextBox _tbInput;
            private StackPanel[] _linePanel;
            private StackPanel _mainPanel;
            private double _scaleFactor;

            /// <summary>
            /// One string per row, one key per character: "&lt;" becomes backspace, "_" shows as a
            /// dash but types an underscore, and "&gt;" becomes a wider OK key; every other
            /// character shows in upper case and types in lower case.
            /// </summary>
            private string[] keyCaptions = { "@1234567890_", "qwertyuiop{}", "asdfghjkl+-=", "zxcvbnm/?!|<", "#$%&'*^`~.>" };

            public Keyboard(SurfaceTextBox tbInput, Action<object, RoutedEventArgs> OKClick)
            {
                _tbInput = tbInput;
                // Read once here, so later changes to ItemToolbox.scaleFactor do not resize an
                // existing keyboard.
                _scaleFactor = ItemToolbox.scaleFactor;

                Border mainBorder = new Border
                {
                    Background = Brushes.Black,
                    BorderBrush = Brushes.White,
                    BorderThickness = new Thickness(1.2 * _scaleFactor),
                    CornerRadius = new CornerRadius(8 * _scaleFactor)
                };
                this.Child = mainBorder;
                this.Margin = new Thickness(-8);

                _mainPanel = new StackPanel
                {
                    Orientation = Orientation.Vertical,
                    Margin = ItemToolbox.calcMargin(32)
                };
                mainBorder.Child = _mainPanel;

                // determine style keys
                _linePanel = new StackPanel[5];
                // All five rows are added before any keys, so their order in the panel matches
                // keyCaptions.
                for (int l = 0; l < 5; l++)
                {
                    _linePanel[l] = new StackPanel
                    {
                        Orientation = Orientation.Horizontal
                    };
                    _mainPanel.Children.Add(_linePanel[l]);
                }
                for (int l = 0; l < 5; l++)
                {
                    for (int i = 0; i < keyCaptions[l].Length; i++)
                    {
                        Border keyBorder = new Border
                        {
                            Width = 32 * _scaleFactor,
                            Height = 32 * _scaleFactor,
                            Margin = ItemToolbox.calcMargin(4),
                            BorderBrush = Brushes.White,
                            BorderThickness = ItemToolbox.calcMargin(1.2),
                            CornerRadius = new CornerRadius(3 * _scaleFactor)
                        };
                        _linePanel[l].Children.Add(keyBorder);

                        string str = keyCaptions[l].Substring(i, 1);
                        if (str == "<") str = " ←  "; // backspace
                        if (str == "_") str = "–";     // underscore
                        if (str == ">")
                        {
                            str = "OK";
                            // OK is 72 scaled units wide instead of 32.
                            keyBorder.Width = 72 * _scaleFactor;
                        }

                        SurfaceButton btnKey = new SurfaceButton
                        {
                            Width = keyBorder.Width,
                            Height = keyBorder.Height,
                            Content = str.ToUpper(),
                            HorizontalContentAlignment = HorizontalAlignment.Center,
                            VerticalContentAlignment = VerticalAlignment.Center,
                            FontSize = 20 * _scaleFactor,
                            Margin = new Thickness(-8, -8, -11, -10),
                            Focusable = false // the field typed into keeps the focus
                        };
                        if (str == "–") btnKey.Margin = new Thickness(-8, 0, -8, -12);
                        keyBorder.Child = btnKey;

                        // The handler compares the shown caption, not the key character: the
                        // backspace caption starts with a space, so StartsWith(" ") catches it and
                        // removes one character, doing nothing on empty text.
                        btnKey.Click += delegate
                        {
                            // With no target box a key press only plays the flash.
                            if (_tbInput != null)
                            {
                                var s = (string)btnKey.Content;
                                if (s == "←" || s.StartsWith(" "))
                                {
                                    if (_tbInput.Text.Length > 0)
                                        _tbInput.Text = _tbInput.Text.Substring(0, _tbInput.Text.Length - 1);
                                }
                                else if (s == "–")
                                    _tbInput.Text += "_";
                                else if (s == "OK") 
                                { if (OKClick != null) OKClick(null, null); }
                                else _tbInput.Text += (btnKey.Content as string).ToLower();
                            }
                            // Every press, including OK and backspace, flashes the key from 0.2 to
                            // full opacity over half a second.
                            DoubleAnimation da = new DoubleAnimation
                            {
                                From = 0.2,
                                To = 1,
                                Duration = new Duration(TimeSpan.FromMilliseconds(500))
                            };
                            btnKey.BeginAnimation(OpacityProperty, da);
                        };
                    }
                }
            }

            /// <summary>
            /// A new target takes effect on the next key press, since each handler reads _tbInput
            /// then; null makes keys do nothing but flash.
            /// </summary>
            public SurfaceTextBox tbInput
            {
                get { return _tbInput; }
                set { _tbInput = value; }
            }
        }
    }

/*
 * Builds the activation dialog entirely in code: a logo, a caption, an e-mail box, a masked key
 * box with a hold-to-reveal overlay, a Start button, a read-only output box and a Cancel button,
 * all stacked in one centred StackPanel. Start copies the e-mail and key onto ServerCheck and then
 * calls ActivateMenu, which reads ServerCheck.CheckInput. On a matching reply it stores a registry
 * value through CodeReader, registers the activation and fades the panel before closing. The Start
 * button's caption doubles as its state: Start, Retry or Close decides what the next click does.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using IxnoDex;

namespace Obraro
{
    public partial class ActivatorWindow : Window
    {
        /// <summary>
        /// Set to true only on the successful activation path, after CodeReader.SetRegistry
        /// succeeds, so the code that opened the window can read it once the window has closed.
        /// </summary>
        public bool ActivationResult = false;
        /// <summary>
        /// Root of the whole visual tree; it is assigned to Content at the end of the constructor
        /// and is the element faded by Wait.
        /// </summary>
        private StackPanel spScreen = new StackPanel();
        private TextBox _emailInput;
        private PasswordBox _keyInput;
        private TextBox _keyPeek;
        private TextBox _output;

        public ActivatorWindow()
        {
            InitializeComponent();
            BorderBrush = Brushes.Black;
            BorderThickness = new Thickness(2);

            spScreen.HorizontalAlignment = HorizontalAlignment.Center;
            spScreen.VerticalAlignment = VerticalAlignment.Center;

            //logo
            Image img = new Image()
            {
                Source = Utils.LoadResource("pack://application:,,,/Resources/obraro_trans.png"),
                Width = 160,
                Margin = new Thickness(0,4,0,0),
            };
            spScreen.Children.Add(img);

            //caption
            Label lblCaption = CreateLabel("-- Activate the menu --", 1.25);
            lblCaption.HorizontalContentAlignment = HorizontalAlignment.Center;
            // The negative top and bottom margins pull the caption closer to the logo above and
            // the e-mail label below.
            lblCaption.Margin = new Thickness(0, -8, 0, -8);
            spScreen.Children.Add(lblCaption);

            //email-input
            Label lblEmail = CreateLabel("e-mail:");
            spScreen.Children.Add(lblEmail);
            _emailInput = CreateInput("email", "");
            spScreen.Children.Add(_emailInput);

            // key input
            Label lblKey = CreateLabel("activation code:");
            spScreen.Children.Add(lblKey);

            //grid with text and peek-button
            Grid g = new Grid();
            spScreen.Children.Add(g);
            _keyInput = CreatePassword("id", "");
            // This keeps the peek box's text equal to the password after every edit, so it is
            // already current whenever it is revealed.
            _keyInput.PasswordChanged += KeyInput_PasswordChanged;
            g.Children.Add(_keyInput);
            _keyPeek = CreateInput("peek", "");
            _keyPeek.IsReadOnly = true;
            _keyPeek.Visibility = Visibility.Hidden;
            g.Children.Add(_keyPeek);
            
            //peek-button
            Image imgPeek = new Image()
            {
                Source = Utils.LoadResource("pack://application:,,,/Resources/show.png"),
                Width = 24,
                Margin = new Thickness(320, 0, -40, 0)
            };
            // Revealing only while pressed: down shows the plain text; up or leaving the icon
            // hides it again, so dragging off the icon cannot leave the key exposed.
            imgPeek.MouseDown += Peek_MouseDown;
            imgPeek.MouseUp += Peek_MouseUp;
            imgPeek.MouseLeave += Peek_MouseLeave;
            imgPeek.TouchDown += Peek_TouchDown;
            imgPeek.TouchUp += Peek_TouchUp;
            imgPeek.TouchLeave += Peek_TouchLeave;
            g.Children.Add(imgPeek);

            //startknop
            spScreen.Children.Add(CreateButton("Start"));

            //output
            _output = CreateOutput(72);
            spScreen.Children.Add(_output);

            //stopknop
            spScreen.Children.Add(CreateButton("Cancel"));
            
            Content = spScreen;
            this.ContentRendered += MainWindow_ContentRendered;
        }

        private void KeyInput_PasswordChanged(object sender, RoutedEventArgs e)
        {
            _keyPeek.Text = _keyInput.Password;
        }
        private void Peek_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _keyPeek.Visibility = Visibility.Visible;
        }
        private void Peek_TouchDown(object sender, TouchEventArgs e)
        {
            _keyPeek.Visibility = Visibility.Visible;
        }
        private void Peek_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _keyPeek.Visibility = Visibility.Hidden;
        }
        private void Peek_TouchUp(object sender, TouchEventArgs e)
        {
            _keyPeek.Visibility = Visibility.Hidden;
        }
        private void Peek_MouseLeave(object sender, MouseEventArgs e)
        {
            _keyPeek.Visibility = Visibility.Hidden;
        }
        private void Peek_TouchLeave(object sender, TouchEventArgs e)
        {
            _keyPeek.Visibility = Visibility.Hidden;
        }

        private void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            //auto-start
            StartCheck();
        }
        private void StartCheck()
        {
            DoubleAnimation da = new DoubleAnimation(0.9, 1, TimeSpan.FromSeconds(1));
            da.Completed += delegate (object s, EventArgs ee)
            {
                StartCheck();
            };
        }
        private Button CreateButton(string Caption)
        {
            Button btn = new Button()
            {
                Width = 120,
                Height = 40,
                Background = Brushes.Black,
                Foreground = Brushes.White,
                BorderBrush = Brushes.White,
                BorderThickness = new Thickness(0),
                FontWeight = FontWeights.DemiBold,
                Margin = new Thickness(16),
                Content = Caption,
                IsDefault = true
            };
            // The caption selects the handler: "Start" gets Start_Click, and any other caption
            // gets Exit_Click and a smaller size, e.g. 120x40 becomes 90x30.
            if (Caption == "Start")
            {
                btn.Click += Start_Click;
            }
            else
            {
                btn.Click += Exit_Click;
                btn.Width *= 0.75;
                btn.Height *= 0.75;
                btn.FontSize *= 0.9;
            }
            
            // With a zero border at rest, the white border only shows while hovered, at 4 pixels.
            btn.MouseEnter += (sender, e) => { btn.BorderThickness = new Thickness(4); };
            btn.MouseLeave += (sender, e) => { btn.BorderThickness = new Thickness(0); };
            return btn;
        }
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            //stop the menu
            Close();
        }
        private Label CreateLabel(string Caption, double Scale = 1.0)
        {
            // The Scale argument multiplies both sizes, e.g. the caption's 1.25 gives height 45
            // and font size 25.
            Label foo = new Label()
            {
                Height = 36 * Scale,
                FontSize = 20 * Scale,
                Content = Caption,
                FontWeight = FontWeights.DemiBold
            };
            return foo;
        }
        private TextBox CreateInput(string name, string value)
        {
            TextBox foo = new TextBox()
            {
                Name = name,
                Width = 320,
                Height = 36,
                Text = value,
                FontWeight = FontWeights.DemiBold,
                TextAlignment = TextAlignment.Left,
                VerticalContentAlignment = VerticalAlignment.Center,
                Margin = new Thickness(4, -4, 4, 0),
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(2)
            };
            return foo;
        }
        private PasswordBox CreatePassword(string name, string value)
        {
            PasswordBox foo = new PasswordBox()
            {
                Name = name,
                Width = 320,
                Height = 36,
                Password = value,
                FontWeight = FontWeights.DemiBold,
                VerticalContentAlignment = VerticalAlignment.Center,
                Margin = new Thickness(4, -4, 4, 0),
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(2)
            };
            return foo;
        }
        private TextBox CreateOutput(int height = 80)
        {
            return new TextBox()
            {
                Width = 320,
                Height = height,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                FontSize = 12,
                IsReadOnly = true,
                TextWrapping = TextWrapping.Wrap
            };
        }
        private void Start_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b != null)
            {
                // After a failed check the caption is "Retry", and this click only restores
                // "Start"; a further click is needed to run the check again.
                if (b.Content as string == "Retry")
                {
                    //change caption
                    b.Content = "Start";
                }
                else if (b.Content as string == "Close")
                {
                    //close window
                    Close();
                    return;
                }
                else
                {
                    //save some stuff
                    b.IsHitTestVisible = false;
                    _output.Text = "";
                    if (b.Parent is Panel)
                    {
                        // The e-mail and key are stored on ServerCheck before ActivateMenu runs,
                        // because CheckInput takes no arguments.
                        ServerCheck.Email = _emailInput.Text;
                        ServerCheck.Key = _keyInput.Password;
                        //do startup
                        b.Content = " . . . ";
                        ActivateMenu(b);
                    }
                }
            }
        }
        private void ActivateMenu(Button btn)
        {
            // Each branch below sets the button caption that Start_Click dispatches on next:
            // "Close" on success, "Start" when the registry write fails, and "Retry" for a
            // rejected key or e-mail.
            string result = ServerCheck.CheckInput();
            // Any reply containing "IxnoDex" counts as valid; anything else is treated as a bad
            // key or e-mail.
            if (result.Contains("IxnoDex"))
            {
                //prepare and save extradata
                if (CodeReader.SetRegistry("IxnoDex"))
                {
                    _output.Text = "Activation successful" + "\n\nThe menu will start in a few seconds.";
                    btn.Content = "Close";
                    ActivationResult = true;
                    // RegisterActivation is called only after the registry write has succeeded and
                    // ActivationResult has been set.
                    ServerCheck.RegisterActivation();
                    // The window now closes on its own after the fade, while the "Close" caption
                    // also lets the user close it sooner.
                    Wait();
                }
                else
                {
                    _output.Text = "Activation failed";
                    btn.Content = "Start";
                }
            }
            else
            {
                _output.Text = "Error: \nKey and/or e-mail not valid.\n";
                btn.Content = "Retry";
            }
            btn.IsHitTestVisible = true;
        }
        private void Wait()
        {
            // Fades the panel towards opacity 0.7 over 3 and passes WaitOver as the callback that
            // closes the window.
            Utils.FadeTo(spScreen, 0.7, 3, WaitOver);
        }
        private void WaitOver()
        {
            Close();
        }
    }
}

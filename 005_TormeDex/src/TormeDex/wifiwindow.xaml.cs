/*
 * Shows one button per visible Wi-Fi network and connects to the one the user picks. The scan
 * waits until the window has first rendered, and a failed scan returns to the main menu. For a
 * password-protected network a stored profile is tried first and, if that fails, a modal
 * PasswordWindow takes over; open networks connect directly. Each connect attempt here runs on a
 * worker task with a five-second limit while the UI thread waits.
 */
namespace TormeDex
{
    using SimpleWifi;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public partial class WifiWindow : Window
    {
        private Wifi wifi;
        private List<Button> buttonList;
        private string selectedNetworkName;
        private MainWindow mainmenu;

        private readonly ShellConfigReader lReader;

        IEnumerable<AccessPoint> availableNetworks;

        public WifiWindow(MainWindow _mainmenu)
        {
            lReader = MainWindow.shellconfig;
            selectedNetworkName = "";
            buttonList = new List<Button>();
            wifi = new Wifi();
            mainmenu = _mainmenu;

            InitializeComponent();
            SetColor();
            WindowState = WindowState.Maximized;

            lReader.Translate(titleLabel, "titleLabel");

            // Deferring the scan to ContentRendered lets the window appear before the slow access
            // point scan runs.
            this.ContentRendered += WifiWindow_ContentRendered;
        }

        private void WifiWindow_ContentRendered(object sender, EventArgs e)
        {
            availableNetworks = ConnectionHandler.getListOfNetworks(wifi);
            // Null means getListOfNetworks caught an exception and has already shown its message.
            if (availableNetworks == null)
            {
                mainmenu.Show();
                this.Close();
                return;
            }
            DrawButtons();
        }

        private void SelectButton_click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button's content is the network name set in DrawButtons, which is why the
                // lookup below goes by name.
                selectedNetworkName = ((Button)sender).Content.ToString();
                lReader.Translate(statusLabel, "connectingLabel");
                statusLabel.Content += selectedNetworkName;
                buttonBox.Visibility = Visibility.Hidden;

                this.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.ContextIdle); //Update screen before continuing.

                AccessPoint selectedAP = ConnectionHandler.SearchForAccessPoint(selectedNetworkName, wifi);
                Boolean SuccesfulConnection = false;
                if (selectedAP != null)
                {
                    AuthRequest authRequest = new AuthRequest(selectedAP);
                    if (authRequest != null)
                    {
                        if (authRequest.IsPasswordRequired)
                        {
                            //start with quickconnect
                            if (selectedAP.HasProfile)
                            {
                                // Passing false keeps the stored profile, so this only succeeds
                                // with credentials the system already holds.
                                SuccesfulConnection = ConnectToNetwork(selectedAP, authRequest, false);
                            }
                            //then with password
                            if (SuccesfulConnection == false)
                            {
                                // ShowDialog blocks until the popup closes; the popup shows this
                                // window again itself, and SuccesfulConnection stays false on this
                                // path, so the success text below is not set after a password
                                // login.
                                var popup = new PasswordWindow(selectedNetworkName, wifi, this);
                                popup.ShowDialog();
                                statusLabel.Content = "";
                            }
                        }
                        else
                        {
                            // Open networks connect with overwrite true, replacing any stored
                            // profile for them.
                            SuccesfulConnection = ConnectToNetwork(selectedAP, authRequest, true);
                        }
                    }
                    else
                        Obraro.BugReporter.ReportBug(924, selectedAP.Name);

                    //check if its succesfull
                    if (SuccesfulConnection)
                    {
                        lReader.Translate(statusLabel, "connectionSuccesfullLabel");
                        statusLabel.Content += selectedNetworkName;
                    }
                }
                else
                    Obraro.BugReporter.ReportBug(923, selectedNetworkName);

                // The button box is shown again on every path, including the catch below, so the
                // list does not stay hidden after a failure.
                buttonBox.Visibility = Visibility.Visible;
            }
            catch(Exception ex)
            {
                Obraro.BugReporter.ReportBug(922, selectedNetworkName, ex);
                buttonBox.Visibility = Visibility.Visible;
            }
        }

        public void DrawButtons()
        {
            List<string> buttonnames = new List<string>();
            foreach (AccessPoint ap in availableNetworks)
            {
                // Several access points can share a name; only the first, strongest one gets a
                // button, so two "Office" entries at 80% and 40% yield a single button.
                if (!buttonnames.Contains(ap.Name))
                {
                    Button button = new Button();
                    button.Content = ap.Name;
                    button.Click += SelectButton_click;
                    buttonBox.Items.Add(button);
                    buttonnames.Add(ap.Name);
                }
            }
        }

        private void SetColor()
        {
            var bcolor = lReader.BackgroundColor;
            Brush lcolor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(bcolor));

            Style s = (Style)this.FindResource("ButtonTemplate");
            s.Setters.Add(new Setter(Control.ForegroundProperty, lcolor));
            this.Resources.Add(typeof(Button), s);


            grid.Background = lcolor;
        }

        private bool ConnectToNetwork(AccessPoint selectedAP, AuthRequest authRequest, bool overWriteProfile)
        {
            var task = Task.Run(() => selectedAP.Connect(authRequest, overWriteProfile));
            // On a timeout this returns false, but the Connect call is not cancelled and keeps
            // running on its task; task.Result is read only when the wait completed in time.
            if (task.Wait(TimeSpan.FromSeconds(5)) && task.Result)
                return true;
            else
                return false;
        }

        private void BackButton_click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ImgExit_Up(object sender, EventArgs e)
        {
            Close();
        }
    }
}

/*
 * Lets the user type a password for one network picked in WifiWindow and connects to it, with the
 * on-screen keyboard started beside it. At connect time the network is looked up again by name,
 * and the attempt runs on a worker task that the UI thread waits on for at most five seconds. On
 * success or cancel, the WifiWindow passed in is shown again and running osk processes are killed;
 * the exit image closes without showing that window.
 */
namespace TormeDex
{
    using SimpleWifi;
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;

    public partial class PasswordWindow : Window
    {
        private string selectedNetworkName;
        private WifiWindow wifiWindow;
        private Wifi wifi;


        private readonly ShellConfigReader lReader;

        public PasswordWindow(string networkname, Wifi _wifi, WifiWindow window)
        {
            // The shared reader from MainWindow supplies the translated texts and the background
            // color, so it must be set before SetColor and Translate run.
            lReader = MainWindow.shellconfig;
            this.selectedNetworkName = networkname;
            this.wifi = _wifi;
            wifiWindow = window;
            InitializeComponent();
            SetColor();
            WindowState = WindowState.Maximized;

            lReader.Translate(passwordLabel, "passwordLabel");
            lReader.Translate(connectBlock, "connectButton");
            lReader.Translate(cancelBlock, "cancelButton");

            networkNameLabel.Content = this.selectedNetworkName;
            passwordBox.Focus();

            //Start the area with the keyboard to appear above the app area.
            //need to run it, because otherwise keyboard would overlay it..
            string path = System.Environment.SystemDirectory + @"\osk.exe"; //onscreen keyboard
            Process.Start(path);
        }

        private void CancelButton_click(object sender, RoutedEventArgs e)
        {
            this.Hide();
            wifiWindow.Show();
            DisableTouchKeyboard();
        }

        private void ConnectButton_click(object sender, RoutedEventArgs e)
        {
            bool connectionSuccess = false;

            connectButton.Visibility = Visibility.Hidden;
            cancelButton.Visibility = Visibility.Hidden;

            // Running an empty action at ContextIdle lets the dispatcher render the hidden buttons
            // before the lookup and the blocking wait below.
            this.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.ContextIdle);
            AccessPoint selectedAP = ConnectionHandler.SearchForAccessPoint(this.selectedNetworkName, this.wifi);
            if (selectedAP == null)
            {
                connectButton.Visibility = Visibility.Visible;
                cancelButton.Visibility = Visibility.Visible;
                lReader.Translate(LblStatus, "wrongPasswordLabel");
                return;
            }
            AuthRequest authRequest = new AuthRequest(selectedAP);
            authRequest.Password = passwordBox.Password;
            // Passing true overwrites any stored profile with the typed password; task.Result is
            // read only when the five-second wait finished in time, so the UI thread blocks no
            // longer than that.
            var task = Task.Run(() => selectedAP.Connect(authRequest, true));

            if (task.Wait(TimeSpan.FromSeconds(5)) && task.Result)
                connectionSuccess = true;
            else
                connectionSuccess = false;


            if (connectionSuccess)
            {
                LblStatus.Content = "";
                wifiWindow.Show();
                DisableTouchKeyboard();
                lReader.Translate(LblStatus, "correctPasswordLabel");

                this.Close();
            }
            else
            {
                connectButton.Visibility = Visibility.Visible;
                cancelButton.Visibility = Visibility.Visible;
                lReader.Translate(LblStatus, "wrongPasswordLabel");
            }
        }

        private void SetColor()
        {
            var bcolor = lReader.BackgroundColor;
            // One brush parsed from the configured color string serves as the grid background and,
            // through the ButtonTemplate style registered as this window's implicit Button style,
            // as the button text color.
            Brush lcolor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(bcolor));

            Style s = (Style)this.FindResource("ButtonTemplate");
            s.Setters.Add(new Setter(Control.ForegroundProperty, lcolor));
            this.Resources.Add(typeof(Button), s);


            grid.Background = lcolor;
        }


        public void DisableTouchKeyboard()
        {
            // Processes are matched by name, so every osk instance is closed, not only the one
            // started in the constructor.
            Process[] processes = Process.GetProcessesByName("osk");
            foreach (Process process in processes)
            {
                process.Kill();
            }
        }

        private void ImgExit_Up(object sender, EventArgs e)
        {
            DisableTouchKeyboard();
            Close();
        }
    }
}

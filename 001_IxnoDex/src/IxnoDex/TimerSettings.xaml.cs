/*
 * A WPF user control whose OK button collapses the control, which hides it and gives up its layout
 * space.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxnoDex
{
    /// <summary>
    /// Interaction logic for TimerSettings.xaml
    /// </summary>
    public partial class TimerSettings : UserControl
    {

        public TimerSettings()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }

    }
}

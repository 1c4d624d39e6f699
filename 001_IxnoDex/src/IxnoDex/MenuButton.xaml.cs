/*
 * Exposes named XAML parts as plain properties. Size sets grdButton's width and height together,
 * keeping it square; ImageSource loads a bitmap from a URI string; Orientation is rtButton's
 * angle; BackgroundBrush is pBackground's fill.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IxnoDex
{
    /// <summary>
    /// Interaction logic for MenuButton.xaml
    /// </summary>
    public partial class MenuButton: UserControl
    {
        public MenuButton()
        {
            InitializeComponent();
        }

        // ReSharper disable once InconsistentNaming
        public double Size
        {
            get => grdButton.Width;
            set => grdButton.Width = grdButton.Height = value;
        }

        public string ImageSource
        {
            get => imgButton.Source.ToString();
            // The string must be an absolute URI, because the Uri constructor is given no kind.
            set => imgButton.Source = new BitmapImage(new System.Uri(value));
        }

        public double Orientation
        {
            get => rtButton.Angle;
            set => rtButton.Angle = value;
        }

        public SolidColorBrush BackgroundBrush
        {
            get => (SolidColorBrush)pBackground.Fill;
            set => pBackground.Fill = value;
        }
    }
}

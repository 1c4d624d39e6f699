/*
 * Hosts two buttons, btnLeft and btnRight, and keeps them alike: a size set here goes to both and
 * is read back from the left one, and ImageSources hands the same pair of images to each.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Obraro
{
    /// <summary>
    /// Interaction logic for TwoButtonCloseOverlay.xaml
    /// </summary>
    public partial class TwoButtonCloseOverlay : UserControl
    {
        public TwoButtonCloseOverlay()
        {
            InitializeComponent();
        }

        public int Size
        {
            get
            {
                return btnLeft.Size;
            }
            set
            {
                btnLeft.Size = value;
                btnRight.Size = value;
            }
        }


        public void ImageSources(BitmapImage btnSource, BitmapImage sldSource)
        {
            btnLeft.ImageSources(btnSource, sldSource);
            btnRight.ImageSources(btnSource, sldSource);
        }
    }
}

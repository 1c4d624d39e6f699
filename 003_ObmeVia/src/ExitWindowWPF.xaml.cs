using System.Windows;
using System.Windows.Controls;

namespace ObmeVia
{
    /// <summary>
    /// Interaction logic for ExitWindowWPF.xaml
    /// </summary>
    public partial class ExitWindowWPF : Window
    {
      /// <summary>
      /// The XAML holds only an empty Grid; ExitWindowMain fills it in code.
      /// </summary>
      public ExitWindowWPF()
      {
         InitializeComponent();
      }

    }
}

/*
 * Hosts the main user control from XAML and hands over to Kernel.Start when StartMainControl is
 * called.
 */
namespace Obraro
{
   using System.Windows;
   using System.Windows.Controls;

   /// <summary>
   /// Interaction logic for MainControl.xaml
   /// </summary>
   public partial class MainControl : UserControl
   {
      public MainControl()
      {
         InitializeComponent();
      }

      public void StartMainControl()
      {
         Kernel.Start();
      }
   }
}

   /*
    * The main window's constructor loads its XAML first, then passes the window, with the
    * MainControl and LevelManager types, to SplashManager.Init.
    */
   namespace Obraro
{
   using System.Windows;
   using System.Windows.Controls;

   /// <summary>
   /// Interaction logic for MainWindow.xaml
   /// </summary>
   public partial class MainWindowWPF : Window
   {
      #region Constructors and destructors
      public MainWindowWPF()
      {
         this.InitializeComponent();
         SplashManager.Init(this, typeof(MainControl), typeof(LevelManager));
      }
      #endregion
   }
}

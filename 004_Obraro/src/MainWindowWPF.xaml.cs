using System.Windows;

namespace Obraro
{
	/// <summary>
	/// Interaction logic for MainWindowWPF.xaml
	/// </summary>
	public partial class MainWindowWPF : Window
	{
		public MainWindowWPF()
		{
			InitializeComponent();

			// Same setup as the Surface window, so both start paths behave alike.
			SplashManager.Init(this, typeof(MainControl), typeof(LevelManager));
		}
	}
}

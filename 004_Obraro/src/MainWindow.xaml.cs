/*
 * Surface host window: after loading its XAML, it hands itself, MainControl and LevelManager types
 * to SplashManager.
 */
using System.Windows;
using System.Windows.Controls;

using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
	public partial class MainWindow : SurfaceWindow
	{

		public MainWindow()
		{
			InitializeComponent();

			SplashManager.Init(this, typeof(MainControl), typeof(LevelManager));
		}
	}

}

using Microsoft.Surface.Presentation.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Obraro
{
	/// <summary>
	/// Interaction logic for MainControl.xaml
	/// </summary>
	public partial class MainControl : UserControl
	{
		public MainControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Wordt vanuit SplashManager op het juiste moment aangeroepen.
        /// Hierdoor kan er eerst een teller aanwezig zijn.
		/// </summary>
		public void StartMainControl() 
		{
            Kernel.Start();
		}
	}
}

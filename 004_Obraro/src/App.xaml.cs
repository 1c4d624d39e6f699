/*
 * Picks the startup window at launch. OnStartup first hands the command-line arguments to
 * StartupPars. It then points StartupUri at either the Surface window or the plain WPF window,
 * depending on MainWindowIsSurface. Both windows pass the same MainControl and LevelManager types
 * to SplashManager, so only the hosting window differs.
 */
using System;
using System.Windows;

using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
    [AppInfo("KlikSpel", "V4.0.0")]

	[VersieSpelDeel("V3.1.01", "2017 -04-26", "Eerste versie met versie-geschiedenis.", 1)]
	[VersieSpelDeel("V3.2.00", "2017-06-10", "4K Bugfix.", 2)]

	[VersieSpelDeel("V4.0.00", "2018-06-05", "Migratie naar 4.0.", 3)]
	[VersieSpelDeel("V4.0.01", "2018-06-25", "Bellen en popups uitsplitsen naar events.", 4)]
	[VersieSpelDeel("V4.0.02", "2018-06-25", "Migratie naar 4.0, basis herzien.", 5)]

	[VersieSpelDeel("V4.1.00", "2019-08-01", "Migratie naar 4.1.", 6)]
	[VersieSpelDeel("V4.1.01", "2019-01-23", "Bugfix op IsHelftVanPaar.", 7)]
	[VersieSpelDeel("V4.1.02", "2019-09-10", "Gelijktrekken  4.1 / basis 4.1.39.", 8)]

	[VersieSpelDeel("V4.2.00", "2019-10-25", "Migratie naar 4.2.", 9)]
	[VersieSpelDeel("V4.2.01", "2020-02-06", "Gelijktrekken basis 4.2.27", 10)]
    [VersieSpelDeel("V4.2.02", "2020-03-13", "Toevoegen logica voor variant: prikkelarm.", 11)]
    [VersieSpelDeel("V4.3.00", "2020-03-24", "Nieuwe versie (prikkelarm).", 12)]
    [VersieSpelDeel("V4.3.01", "2020-04-01", "Variant: SchermIsVerticaal.", 13)]
    [VersieSpelDeel("V4.3.02", "2020-04-02", "Scan-tool met html-coutput.", 14)]
	[VersieSpelDeel("V4.3.03", "2020-04-05", "Nieuwe basis ivm include-files.", 15)]
	[VersieSpelDeel("V4.3.04", "2020-04-08", "Nieuwe basis ivm extensie tolerantie in voorkeur directory.", 16)]
	[VersieSpelDeel("V4.3.05", "2020-06-10", "Bugfix aanraakknop.", 17)]

	public partial class App : Application
	{
		protected override void OnStartup(StartupEventArgs e) // Of windowsapp...
		{
			// StartupPars is filled from the arguments before MainWindowIsSurface is read on the
			// next step, so the window choice reflects the command line.
			StartupPars.Init(e.Args);

			// StartupUri is set inside OnStartup, so WPF opens the chosen XAML window only after
			// this choice is made.
			if (StartupPars.MainWindowIsSurface)
			{ StartupUri = new Uri("MainWindow.xaml", UriKind.RelativeOrAbsolute); }
			else
			{ StartupUri = new Uri("MainWindowWPF.xaml", UriKind.RelativeOrAbsolute); }
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

using System.Windows.Ink;
using System.Windows.Media.Media3D;


namespace Obraro
{
#if !KWIS // Kwis (002) builds its own copy of ScaleHelper
	public static class ScaleHelper
	{
		#region velden

		public static double RefSchermBreedte = 1024;
		public static double RefSchermHoogte = 768;

		/// <summary>
		/// These are read when the class is first used and reflect the primary screen only.
		/// </summary>
		public static double SchermBreedte = SystemParameters.PrimaryScreenWidth;
		public static double SchermHoogte = SystemParameters.PrimaryScreenHeight;

		public static double VeldBreedte = SystemParameters.PrimaryScreenWidth;
		public static double VeldHoogte = SystemParameters.PrimaryScreenHeight;

		#endregion

		#region RuimteMethodes

		/// <summary>
		/// After this call all four sizes equal the reference size, so every scale factor becomes
		/// 1.
		/// </summary>
		public static void SchermAfmetingenToDefault()
		{
			// alle eigenschappen laten verwijzen naar de default referentiebreedte en -hoogte.
			SchermBreedte = VeldBreedte = RefSchermBreedte;
			SchermHoogte = VeldHoogte = RefSchermHoogte;
		}

		public static double[] CorrectSizeOfArrayElements(double[] values)
		{
			double[] ret;
			if (values == null || values.Length == 0)
			{
				ret = new double[0];
			}
			else
			{
				ret = new double[values.Length];
				for (int i = 0; i < values.Length; i++)
				{
					ret[i] = CorrectSize(values[i]);
				}
			}
			return ret;
		}

		public static double CorrectSize(double value)
		{
			// SizeScaleFactor is the smaller of the two axis factors, so sizes keep their aspect
			// ratio and fit on both axes. On 1920x1080 it is min(1.875, 1.40625) = 1.40625.
			return SizeScaleFactor * value;
		}

		public static double CorrectSizeFromHeight(double value)
		{
			return VerScaleFactor * value;
		}

		/// <summary>
		/// This divides by a field size. It gives Infinity or NaN if VeldBreedte or VeldHoogte is
		/// 0.
		/// </summary>
		public static double InvertCorrectSize(double value)
		{
			return value / SizeScaleFactor;
		}

		// De x-coordinaten worden geschaald
		public static double CorrectX(double value)
		{
			return HorScaleFactor * value;
		}

		public static double InvertCorrectX(double value)
		{
			return value / HorScaleFactor;
		}
		/// <summary>
		/// The margin rand is scaled uniformly and not by the x factor. For example, 1920x1080 with
		/// value 100 and rand 10 gives 187.5 + 14.0625.
		/// </summary>
		public static double CorrectX(double value, double rand)
		{
			return CorrectX(value) + CorrectSize(rand);
		}

		// De y-coordinaten worden geschaald
		public static double CorrectY(double value)
		{
			return VerScaleFactor * value;
		}

		public static double InvertCorrectY(double value)
		{
			return value / VerScaleFactor;
		}

		public static double CorrectY(double value, double rand)
		{
			return CorrectY(value) + CorrectSize(rand);
		}

		public static Point VeldMidden
		{
			get { return new Point(VeldBreedte / 2, VeldHoogte / 2); }
		}

		/// <summary>
		/// True when width is the limiting axis, so SizeScaleFactor equals HorScaleFactor.
		/// </summary>
		public static bool IsSchalingNaarX
		{
			get { return HorScaleFactor < VerScaleFactor; }
		}

		/// <summary>
		/// Laat zien met welke factor moet geschaald worden om lengtes te corrigeren.
		/// </summary>
		public static double HorScaleFactor
		{
			// The reference width is 1024, so a 1280-wide field gives 1.25.
			get { return VeldBreedte / RefSchermBreedte; }
		}

		/// <summary>
		/// Laat zien met welke factor moet geschaald worden om hoogtes te corrigeren.
		/// </summary>
		public static double VerScaleFactor
		{
			get { return VeldHoogte / RefSchermHoogte; }
		}

		/// <summary>
		/// Laat zien met welke factor moet geschaald worden om plaatjes/codes te corrigeren.
		/// </summary>
		public static double SizeScaleFactor
		{
			get { return Math.Min(HorScaleFactor, VerScaleFactor); }
		}

		public static bool IsSchermMidden(Point p)
		{
			// This is an exact double comparison with the screen size, not the field size.
			return (p.X == 0.5 * ScaleHelper.SchermBreedte && p.Y == 0.5 * ScaleHelper.SchermHoogte);

		}

		#endregion
	}

#endif

	public static class SplashManager
	{
		#region constanten

		private const string _splashImageNaam = "SplashImage";

		private const string _splashMediaElementNaam = "SplashMediaElement";

		private static string[] _plaatjeExtensies = new string[] { "png", "jpeg", "jpg" };
		private static string[] _mediaExtensies = new string[] { "wmv", "mp3", "mp4" };

		// dit construct is om de empty delegate op te slaan
		private static Action EmptyDelegate = delegate { };

		private const string mcStartMainControl = "StartMainControl";


		#endregion


		public static Type MainControlType { get; private set; }
		public static Type LevelManagerType { get; private set; }

		public static void Init(
			Window w,
			Type mainControlType,
			Type levelManagerType)
		{
			MainControlType = mainControlType;
			LevelManagerType = levelManagerType;

			// Error handling and window setup must run before the window content is inspected.
			// Only a Grid content gets a splash or error screen; any other content gets neither.
			StartUp.HandleErrorsSilent();
			StartUp.InitWindow(w);

			Grid g = w.Content as Grid;
			if (g != null)
			{
				// check ookEerst of we in helpmode zitten, dan tonen we een blauwscherm met de versie-info.
				if (StartupPars.Settings.IsHelpMode)
				{
					MaakBlauwScherm(g, "INFO");
				}
				else if (!StartupPars.InitSuccesvol)
				{
					MaakBlauwScherm(g, StartupPars.FoutMelding);
				}
				else
				{
					Image splashImage = MaakSplashPlaatje(g);
					MaakSplashMedia(g, splashImage);

					MaakMuisOnzichtbaar(w);

					// The main control is built only after the first render, so the splash is
					// visible while construction takes place.
					w.ContentRendered += new EventHandler(w_ContentRendered);
				}
			}
		}

		#region event-afhandelaars

		private static void w_ContentRendered(object sender, EventArgs e)
		{
			Window w = sender as Window;

			if (w != null)
			{
				// Remove the event handler from the window
				w.ContentRendered -= new EventHandler(w_ContentRendered);

				Grid g = w.Content as Grid;
				if (g != null)
				{
					// Voeg nu de applicatie toe en tooi het aan
					if (MainControlType != null)
					{
						UserControl main = Activator.CreateInstance(MainControlType) as UserControl;
						System.Windows.Media.RenderOptions.SetBitmapScalingMode(main, System.Windows.Media.BitmapScalingMode.HighQuality);
						MainToWindow(w, main);

						// LevelManagerType must be set and create an IDefManager, and the main
						// control's Content is expected to be a Grid; otherwise null is passed on.
						Kernel.Init(Activator.CreateInstance(LevelManagerType) as IDefManager, main.Content as Grid);

						// render 1 frame dat we alvast kunnen beginnen met tekenen.
						main.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);

						Image splash = GetSplashImage(g);
						MediaElement media = GetSplashMediaElement(g);

						// Video takes precedence: when it exists, the fade is started from
						// MediaEnded, and the start waits for the video's IsVisibleChanged, which
						// fires when it is hidden at the end of the fade.
						if (media == null && splash == null)
						{
							StartMainControl(main);
						}
						else if (media != null)
						{
							// Voeg een event toe dat als de media is afgespeeld de main wordt gestart.
							media.IsVisibleChanged += (s, e2) => { StartMainControl(main); };
						}
						else if (splash != null)
						{
							StartFadeOut(splash);
							splash.IsVisibleChanged += (s, e2) => { StartMainControl(main); };
						}
					}
				}
			}
		}

		/// <summary>
		/// This calls every public method named StartMainControl with no arguments, so an overload
		/// that takes parameters throws TargetParameterCountException.
		/// </summary>
		private static void StartMainControl(object main)
		{
			if (main != null && MainControlType != null)
			{
				MethodInfo[] methods = MainControlType.GetMethods();
				foreach (MethodInfo m in methods)
				{
					if (m.Name == mcStartMainControl)
					{
						m.Invoke(main, new object[] { });
					}
				}
			}
		}

		#endregion

		#region plaatje

		/// <summary>
		/// Deze procedure voorziet in een eenvoudig mechanisme waarbij een plaatje getoond wordt zolang de main initialiseert.
		/// </summary>
		/// <param name="parent">Grid van het window dat al getoond wordt (blue screen). De splashimage wordt er tegen geplakt.</param>
		private static Image MaakSplashPlaatje(Grid parent)
		{
			Image splash = null;
			// The first existing extension in list order wins, so png takes precedence over jpeg
			// and jpg.
			foreach (string s in _plaatjeExtensies)
			{
				string fileNaam = Path.ChangeExtension(Path.Combine(StartupPars.DataDir, "Splash"), s);

				if (ObraroFile.Exists(fileNaam))
				{
					// maak een image img
					splash = new Image();
					splash.Stretch = Stretch.UniformToFill;
					splash.HorizontalAlignment = HorizontalAlignment.Center;
					splash.VerticalAlignment = VerticalAlignment.Center;
					
					splash.Source = Lib.Images.LeesBitmapImage(fileNaam, ScaleHelper.SchermBreedte);
					splash.Name = _splashImageNaam;
					// The media element is placed at 101, so a video covers the image; the main
					// control is added without a ZIndex and stays below both.
					Panel.SetZIndex(splash, 100);

					parent.Children.Add(splash);
					break;
				}
			}
			return splash;
		}

		/// <summary>
		/// Plaats een filmpje over de splash heen. Dan begin je al heel wat meer te zien aan leven in het scherm
		/// </summary>
		private static void MaakSplashMedia(Grid g, Image splash)
		{
			foreach (string s in _mediaExtensies)
			{
				string fileNaam = Path.ChangeExtension(Path.Combine(StartupPars.DataDir, "Splash"), s);

				if (ObraroFile.Exists(fileNaam))
				{
					System.Windows.Controls.MediaElement geluidElement = new System.Windows.Controls.MediaElement();
					geluidElement.Name = _splashMediaElementNaam;
					geluidElement.HorizontalAlignment = HorizontalAlignment.Center;
					geluidElement.VerticalAlignment = VerticalAlignment.Center;
					geluidElement.Stretch = Stretch.UniformToFill;
					// With Manual behaviour the element plays only through the Play call, and
					// MediaEnded can fire for the fade.
					geluidElement.LoadedBehavior = System.Windows.Controls.MediaState.Manual;
					geluidElement.MediaEnded += geluidElement_MediaEnded;
					geluidElement.Position = new TimeSpan(0, 0, 0, 0, 0);
					geluidElement.Source = new Uri(fileNaam, UriKind.Absolute);
					geluidElement.Play();
					
					g.Children.Add(geluidElement);
					Panel.SetZIndex(geluidElement, 101);
					break;
				}
			}


		}

		private static void geluidElement_MediaEnded(object sender, RoutedEventArgs e)
		{
			MediaElement geluidElement = sender as MediaElement;
			if (geluidElement != null)
			{
				Grid g = geluidElement.Parent as Grid;
				if (g != null)
				{
					Image splash = GetSplashImage(g);
					if (splash != null)
					{
						StartFadeOut(splash);
					}
					StartFadeOut(geluidElement);
				}
			}
		}

		private static void StartFadeOut(FrameworkElement element)
		{
			DoubleAnimation animation = new DoubleAnimation();
			animation.From = 1;
			animation.To = 0;
			animation.Duration = TimeSpan.FromSeconds(0.5);
			// The handler hides the element before removing it, and that visibility change
			// triggers the start of the main control.
			animation.Completed += (sender, e) =>
			{
				Grid g = element.Parent as Grid;
				if (g != null)
				{
					element.Visibility = Visibility.Hidden;
					g.Children.Remove(element);
				}
			};
			element.BeginAnimation(MediaElement.OpacityProperty, animation);
		}

		private static Image GetSplashImage(Grid g)
		{
			Image splashImage = null;
			// This enumerates as FrameworkElement, so a non-FrameworkElement child throws
			// InvalidCastException. When names are duplicated, the last match is returned.
			foreach (FrameworkElement fe in g.Children)
			{
				if (fe.GetType() == typeof(Image) && fe.Name == _splashImageNaam)
				{
					splashImage = fe as Image;
				}
			}
			return splashImage;
		}

		private static MediaElement GetSplashMediaElement(Grid g)
		{
			MediaElement splashMedia = null;
			foreach (FrameworkElement fe in g.Children)
			{
				if (fe.GetType() == typeof(MediaElement) && fe.Name == _splashMediaElementNaam)
				{
					splashMedia = fe as MediaElement;
				}
			}
			return splashMedia;
		}
		#endregion

		#region muisaanwezigheid
		private static void MaakMuisOnzichtbaar(Window w)
		{
			// The attribute is read from the config root, not from the settings file.
			if (XmlHelper.GetBoolAttributeValue(XmlHelper.ConfigRoot, "MuisOnzichtbaar", false))
			{
				w.Cursor = System.Windows.Input.Cursors.None;
				w.Closing += (sender, e) =>
					{
						w.Cursor = System.Windows.Input.Cursors.None;
					};
			}
		}
		#endregion

		#region splash van de faal messages.
		/// <summary>
		/// In geval dat het window niet kan initialiseren wordt deze methode aangeroepen om
		/// een blauw scherm te geven met wat informatie over waarom het mis ging.
		/// </summary>
		public static void MaakBlauwScherm(Grid g, string Tekst)
		{
			// op het algemene blauwe scherm wordt een extra grid geplakt om daar dan op te
			// tekenen wat misgegaan is.
			Grid blueGrid = new Grid();
			g.Children.Add(blueGrid);
			blueGrid.Background = System.Windows.Media.Brushes.Blue;

			// Any mouse press on the screen shuts the application down, so the error screen closes
			// on touch or click.
			g.PreviewMouseDown += (sender, e) =>
			{
				Application.Current.Shutdown();
			};
			StartUp.AddShutDownToGrid(g);

			StackPanel regels = new StackPanel();
			blueGrid.Children.Add(regels);
			// The margin is 8% of the field height on every side.
			regels.Margin = new System.Windows.Thickness(0.08 * ScaleHelper.VeldHoogte);

			//rij 1
			try
			{
				TextBlock tbAppName = new TextBlock();
				tbAppName.Text = GetAppSpec();
				tbAppName.Foreground = System.Windows.Media.Brushes.White;
				tbAppName.FontSize = 24;
				tbAppName.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
				tbAppName.VerticalAlignment = System.Windows.VerticalAlignment.Center;
				regels.Children.Add(tbAppName);
			}
			catch { }

			//rij 2
			TextBlock tbStartPars = new TextBlock();
			tbStartPars.Text = StartupPars.ConfigFilePad;
			tbStartPars.Foreground = System.Windows.Media.Brushes.White;
			tbStartPars.FontSize = 16;
			tbStartPars.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
			tbStartPars.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			regels.Children.Add(tbStartPars);

			//rij 3
			TextBlock tbDummy = new TextBlock();
			tbDummy.FontSize = 12;
			regels.Children.Add(tbDummy);

			//rij 4
			TextBlock tbTekst = new TextBlock();
			tbTekst.Text = Tekst;
			tbTekst.Foreground = System.Windows.Media.Brushes.White;
			tbTekst.FontWeight = FontWeights.Bold;
			tbTekst.FontSize = 32;
			tbTekst.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
			tbTekst.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			regels.Children.Add(tbTekst);

			//rij 5
			AddRegel(regels, "");
			AddRegel(regels, "");

			List<string> versieRegels = GetVersieRegels();
			// and now sort and plot it
			versieRegels.Sort();
			foreach (string str in versieRegels)
			{
				AddRegel(regels, str);
			}

		}

		/// <summary>
		/// Geeft in 1e instantie info uit de MetaApp info (waaruit default uitgelezen wordt). De fallback is dat je alleen
		/// wordt geinformeerd over de assemblynaam.
		/// </summary>
		private static string GetAppSpec()
		{
			string appSpec = "< Geen appnaam beschikbaar > ";
			
			try
			{
				// The assembly file name is the fallback when MetaAppInfo fails; each step is
				// guarded separately so a failure in one leaves the other's result.
				appSpec = Path.GetFileName(Assembly.GetExecutingAssembly().Location);
			}
			catch { }

			try 
			{ 
				MetaAppInfo mai = MetaAppInfo.Create();
				appSpec = mai.WerkNaam + " " + mai.SpelVersieNummer + " (" + mai.AlgemeenVersieNumber + ")";
			}
			catch { }

			return appSpec;
		}

		private static void AddRegel(StackPanel sp, string tekst)
		{
			TextBlock tbRegel = new TextBlock();
			tbRegel.TextAlignment = TextAlignment.Left;
			tbRegel.Text = tekst;
			tbRegel.Width = 0.75 * ScaleHelper.VeldBreedte;
			tbRegel.Foreground = System.Windows.Media.Brushes.White;
			tbRegel.FontSize = 14;
			tbRegel.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
			tbRegel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			sp.Children.Add(tbRegel);
		}

		/// <summary>
		/// Uitlezen van de versie-informatie.
		/// </summary>
		private static List<string> GetVersieRegels()
		{
			List<string> regels = new List<string>();
			try
			{
				Assembly ass = Assembly.GetExecutingAssembly();
				Type[] AllTypes = ass.GetTypes();
				foreach (Type t in AllTypes)
				{
					object[] objArray = t.GetCustomAttributes(true);
					foreach (object o in objArray)
					{
						// The version attributes of the game part and the base part; their fields
						// are read by reflection.
						if (o is VersieSpelDeelAttribute || o is VersieBasisDeelAttribute)
						{
							string versie = GetParValue(t, o, "Versie");
							string datum = GetParValue(t, o, "Datum");
							string toelichting = GetParValue(t, o, "Omschrijving");

							regels.Add(t.Name + ":  " + versie + "   (" + datum + ")    " + toelichting);
						}
					}
				}
			}
			catch { }
			return regels;
		}

		/// <summary>
		/// Lees een parameter uit een attribute.
		/// </summary>
		private static string GetParValue(MemberInfo m, object attribute, string parName)
		{
			string s = string.Empty;
			FieldInfo fi;
			PropertyInfo pi;
			// A public field takes precedence over a property of the same name. A missing member
			// or a null value gives an empty string.
			if ((fi = attribute.GetType().GetField(parName)) != null)
			{
				object v = fi.GetValue(attribute);
				if (v != null)
					s = v.ToString();
			}
			else if ((pi = attribute.GetType().GetProperty(parName)) != null)
			{
				object v = pi.GetValue(attribute, new object[] { });
				if (v != null)
					s = v.ToString();
			}
			return s;
		}
		#endregion

		#region tussen window en main

		private static void MainToWindow(Window w, UIElement main)
		{
			Grid g = w.Content as Grid;
			if (g != null && MainControlType != null)
			{
				g.Children.Add(main);
			}
		}

		#endregion
	}
}

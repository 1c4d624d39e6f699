namespace TormeDex
{
	using System;
	using System.IO;
	using System.Windows;
	using System.Windows.Media.Animation;
	using System.Xml.Serialization;

	/// <summary>
	/// Klas met losse helper functies.
	/// </summary>
	class Utils
	{
		/// <summary>
		/// Ophalen van de grootte van een bestand.
		/// </summary>
		/// <param name = "filePath">
		/// Het pad naar het bestand.
		/// </param>
		/// <returns>
		/// De bestandsgrootte in bytes.
		/// </returns>
		public static long FileSize(string filePath)
		{
			// A missing file gives 0, the same as an empty file.
			if (File.Exists(filePath))
				return new FileInfo(filePath).Length;
			return 0;
		}

		/// <summary>
		/// Het element op of onzichtbaar maken met behulp van een fade effect.
		/// </summary>
		/// <param name = "obj">
		/// Het Visual element
		/// </param>
		/// <param name = "v1">
		/// De voor waarde.
		/// </param>
		/// <param name = "v2">
		/// De achter waarde.
		/// </param>
		/// <param name = "t">
		/// De periode in seconden.
		/// </param>
		/// <param name = "ChangeVisibility">
		/// Moet ook de visibility verandert worden.
		/// </param>
		/// <param name="CallBack">Dit is roep je na voltooien anim aan. (Optioneel)</param>
		public static void FadeObj(UIElement obj, double v1, double v2, double t, bool ChangeVisibility, Action CallBack = null)
		{
			obj.Opacity = v1;
			// The element is made visible first, so a fade-in from Collapsed can be seen.
			obj.Visibility = Visibility.Visible;
			DoubleAnimation da = new DoubleAnimation();
			// With Stop, opacity falls back to its base value v1 when the animation ends, so
			// Completed sets v2 itself.
			da.FillBehavior = FillBehavior.Stop;
			da.From = v1;
			da.To = v2;
			da.Duration = new Duration(TimeSpan.FromSeconds(t));
			da.Completed += (s, ee) =>
			{
				obj.Opacity = v2;
				if (ChangeVisibility)
				{
					// Only an end opacity of exactly 0 collapses the element.
					if (v2 == 0)
						obj.Visibility = Visibility.Collapsed;
					else
						obj.Visibility = Visibility.Visible;
				}

				CallBack?.Invoke();
			};

			obj.BeginAnimation(UIElement.OpacityProperty, da);
		}

		public static string ReadTag()
		{
			string TAG = "";

			try
			{
				if (File.Exists(TagPath()))
				{
					using (StreamReader sr = new StreamReader(TagPath()))
					{
						// Only the first line is read. For an empty file ReadLine returns null, so
						// null is returned.
						TAG = sr.ReadLine();
						sr.Close();
					}
				}
			}
			catch (Exception ex)
			{
				Obraro.BugReporter.ReportBug(91, ex);
			}

			return TAG;
		}

		static string TagPath()
		{
			string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

			return Path.Combine(appDataPath, "ServiceTag.txt");
		}


		public static bool IsInVisualStudio()
		{
			// True whenever any debugger is attached, not only Visual Studio.
			return System.Diagnostics.Debugger.IsAttached;
		}
	}
}

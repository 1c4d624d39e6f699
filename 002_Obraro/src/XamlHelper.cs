/*
 * Reads XAML text, parses it with XamlReader, and wraps a parsed element in a Viewbox whose hidden
 * TextBlock keeps the source XAML so GetXamlDefFromVB can recover it. Parse failures give false,
 * default or a 100×100 empty Viewbox. In testing mode, XamlToViewbox also writes an error log to a
 * temp file, opens it and shuts the application down. Also strips comment blocks and sets a
 * property on a named child.
 */
namespace Obraro
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Markup;
	using System.Windows.Media;

	public static class XamlHelper
	{
		/// <summary>
		/// Any read failure yields an empty string.
		/// </summary>
		public static string ReadXamlCode(string filePad)
		{
			string safeRet;
			try
			{
				safeRet = ObraroFile.ReadAllTextInUTF8(filePad);
			}
			catch
			{
				safeRet = string.Empty;
			}

			return safeRet;
		}

		/// <summary>
		/// True only when parsing succeeds and the root is a FrameworkElement.
		/// </summary>
		public static bool TestXaml(string code)
		{
			var retValue = true;
			FrameworkElement fe = null;
			try
			{
				fe = XamlReader.Parse(code) as FrameworkElement;
			}
			catch
			{
				retValue = false;
			}
			return retValue && fe != null;
		}

		/// <summary>
		/// Returns null for empty code, a parse failure or a root that is not a T.
		/// </summary>
		public static T CreateControl<T>(string code)
			where T : FrameworkElement
		{
			T safeRet = default(T);
			if (!string.IsNullOrEmpty(code))
			{
				try
				{
					safeRet = XamlReader.Parse(code) as T;
				}
				catch
				{
					safeRet = default(T);
				}
			}
			return safeRet;
		}

		/// <summary>
		/// The TextBlock must stay child 0 because GetXamlDefFromVB reads Children[0], and it is
		/// collapsed so it takes no space. A root that is not a FrameworkElement makes c null, so
		/// c.Width throws and the 100×100 fallback is used. Empty input returns an unsized empty
		/// Viewbox.
		/// </summary>
		public static Viewbox XamlToViewbox(string xaml)
		{
			var safeRet = new Viewbox();
			if (!string.IsNullOrEmpty(xaml))
			{
				try
				{
					var c = XamlReader.Parse(xaml) as FrameworkElement;
					var vbGrid = new Grid()
					{
						Width = c.Width,
						Height = c.Height
					};
					vbGrid.Background = new SolidColorBrush(Colors.Transparent);
					var vbTb = new TextBlock();
					vbTb.Visibility = Visibility.Collapsed;
					vbTb.Text = xaml;
					vbGrid.Children.Add(vbTb);
					vbGrid.Children.Add(c);
					safeRet.Width = c.Width;
					safeRet.Height = c.Height;
					safeRet.Child = vbGrid;
				}
				catch (Exception e)
				{
					safeRet.Width = 100;
					safeRet.Height = 100;
					ReportError(xaml, e);
				}
			}
			return safeRet;
		}

		/// <summary>
		/// Returns an empty string whenever the Grid/TextBlock structure built by XamlToViewbox is
		/// absent.
		/// </summary>
		public static string GetXamlDefFromVB(Viewbox vb)
		{
			var safeRet = string.Empty;
			if (vb.Child != null)
			{
				var g = vb.Child as Grid;
				if (g != null)
				{
					if (g.Children.Count > 0)
					{
						var tb = g.Children[0] as TextBlock;
						if (tb != null)
						{
							if (tb.Text != null)
							{
								safeRet = tb.Text;
							}
						}
					}
				}
			}
			return safeRet;
		}

		/// <summary>
		/// Does nothing outside testing mode.
		/// </summary>
		private static void ReportError(string xaml, Exception ex)
		{
			if (StartupPars.Settings.IsTesting)
			{
				var msg = new StringBuilder();
				msg.AppendLine("=======================================");
				msg.AppendLine("Error tijdens creeren Xaml-control." + StartupPars.Settings.AppMode);
				msg.AppendLine("=======================================");
				msg.AppendLine();
				msg.AppendLine();
				msg.AppendLine("Foutmelding: ");
				msg.AppendLine(ex.Message);
				msg.AppendLine();
				msg.AppendLine();
				msg.AppendLine("Hieronder volgt de xaml-code waarin de fout optrad.");
				msg.AppendLine("Er kunnen 'vreemde' witregels aanwezig zijn als gevolg van de commentaar-truuk.");
				msg.AppendLine("Deze zijn er niet uit gefilterd i.v.m. regelnummers in de foutmelding.");
				msg.AppendLine("Bij de regelnummers in de foutmelding, moet 15 opgeteld worden, om het regelnummer in deze log te vinden.");
				msg.AppendLine();
				msg.AppendLine("=======================================");
				msg.AppendLine(xaml);
				var path = System.IO.Path.GetTempFileName();
				System.IO.File.WriteAllText(path, msg.ToString());
				Lib.OpenDocInNotePad(path);
				Application.Current.Shutdown();
			}
		}
		
		public static string RemoveComments(string xamlCode)
		{
			return RemoveBlokken(xamlCode, "<!--", "-->");
		}

		/// <summary>
		/// After a removal the search resumes at the same index, so adjacent blocks are caught. An
		/// unterminated start is left in place and ends the scan, e.g. "a&lt;!--x--&gt;b&lt;!--y"
		/// becomes "ab&lt;!--y".
		/// </summary>
		private static string RemoveBlokken(string tekst, string start, string eind)
		{
			var retValue = tekst;
			if (!string.IsNullOrEmpty(retValue))
			{
				var zoekVanaf = 0;
				while (zoekVanaf <= retValue.Length - 1)
				{
					zoekVanaf = retValue.IndexOf(start, zoekVanaf, System.StringComparison.CurrentCultureIgnoreCase);
					if (zoekVanaf > -1)
					{
						var blokEnd = retValue.IndexOf(eind, zoekVanaf, System.StringComparison.CurrentCultureIgnoreCase);
						if (blokEnd > -1)
						{
							retValue = retValue.Remove(zoekVanaf, (blokEnd + eind.Length) - zoekVanaf);
						}
						else // niet afgesloten, rest van dit deel weghalen.
						{
							zoekVanaf = retValue.Length; // ensure while true;
						}
					}
					else // niet gevonden, stoppen while-lus
					{
						zoekVanaf = retValue.Length; // ensure while true;
					}
				}
			}
			return retValue;
		}

		/// <summary>
		/// Does nothing when the control is null or no child with that name is found.
		/// </summary>
		public static void SetValue(FrameworkElement xamlControl, string nameSubControl, string nameProperty, string value)
		{
			if (xamlControl != null)
			{
				var subctrl = Lib.Controls.FindChild(xamlControl, nameSubControl);
				if (subctrl != null)
				{
					Lib.Controls.SetProperty(subctrl, nameProperty, value);
				}
			}
		}
	}
}

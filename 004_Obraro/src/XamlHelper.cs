using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
	public static class XamlHelper
	{

		/// <summary>
		/// Gewoon als file inlezen, bij fouten string.Empty.
		/// </summary>
		/// <param name="filePad"></param>
		/// <returns></returns>
		public static string ReadXamlCode(string filePad)
		{
			string result = string.Empty;

			try
			{
				result = ObraroFile.ReadAllTextInUTF8(filePad);
			}
			catch
			{
				result = string.Empty;
			}

			return result;
		}

		/// <summary>
		/// Is de code goed?
		/// </summary>
		/// <param name="code"></param>
		/// <returns></returns>
		public static bool TestXaml(string code)
		{
			bool result = true;
			FrameworkElement fe = null;

			try
			{
				fe = (XamlReader.Parse(code)) as FrameworkElement;
			}
			catch
			{
				result = false;
			}

			// Counts as valid only when parsing succeeds and the root is a FrameworkElement.
			return result && fe != null;
		}


		/// <summary>
		/// Convert xaml string to typed control.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="code"></param>
		/// <returns></returns>
		public static T CreateControl<T>(string code)
		where T : FrameworkElement
		{
			T result = null;

			if (!string.IsNullOrEmpty(code))
			{
				try
				{
					result = (XamlReader.Parse(code)) as T;
				}
				catch
				{
					result = null;
				}
			}

			return result;
		}


		/// <summary>
		/// Maak viewbox met in de child-property de xamlcode als control.
		/// Hou de originele xamlcode in het gewone xamlcode-veld in een soort string-converteerbare textblock bij.
		/// Hierdoor kunnen meermaals wijzigingen aangebracht worden in de UI-versie en het xaml-veld.
		/// Hiervoor bestaat een omgekeerde methode, die de code eruit haalt.
		/// Deze techniek is nodig omdat het niet mogelijk is om metadata onzichtbaar via tags te koppelen aan een xaml-losse control.
		/// </summary>
		public static Viewbox XamlToViewbox(string xaml)
		{
			Viewbox result = new Viewbox();

			if (!string.IsNullOrEmpty(xaml))
			{
				try
				{
					var ctrl = (XamlReader.Parse(xaml)) as FrameworkElement;

					// A root that is not a FrameworkElement makes ctrl null, which throws here and
					// ends up in the catch block.
					Grid panel = new Grid() { Width = ctrl.Width, Height = ctrl.Height };
					panel.Background = new SolidColorBrush(Colors.Transparent);

					// The hidden TextBlock must stay at child index 0, because GetXamlDefFromVB
					// reads the source text from exactly that position.
					TextBlock tb = new TextBlock();
					tb.Visibility = Visibility.Hidden;
					tb.Text = xaml;

					panel.Children.Add(tb);
					panel.Children.Add(ctrl);

					result.Width = ctrl.Width;
					result.Height = ctrl.Height;
					result.Child = panel;
				}
				catch (Exception ex)
				{
					// On a parse error an empty 100x100 Viewbox is returned, so the caller always
					// gets a control.
					result.Width = 100;
					result.Height = 100;
					ReportError(xaml, ex);
				}
			}

			return result;
		}

		/// <summary>
		/// Vanuit WPF-designer-element weer xaml-string aanmaken.
		/// </summary>
		/// <param name="vb"></param>
		/// <returns></returns>
		public static string GetXamlDefFromVB(Viewbox vb)
		{
			string result = string.Empty;

			if (vb.Child != null)
			{
				Grid panel = vb.Child as Grid;

				if (panel != null)
				{
					if (panel.Children.Count > 0)
					{
						TextBlock tb = panel.Children[0] as TextBlock;
						if (tb != null)
						{
							if (tb.Text != null)
							{
								result = tb.Text;
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Kopieer xaml naar tempfile en open deze in notepad.
		/// Afbreken hele programma (in deze positie -> tijdens aanmaken xaml-control
		/// </summary>
		/// <param name="xaml"></param>
		/// <param name="ex"></param>
		private static void ReportError(string xaml, System.Exception ex)
		{
			// Only in testing mode: the error is written to a temp file, opened in Notepad, and
			// the application is shut down. Otherwise the error is silent.
			if (StartupPars.Settings.IsTesting)
			{
				StringBuilder tekst = new StringBuilder();
				tekst.AppendLine("=======================================");
				tekst.AppendLine("Error tijdens creeren Xaml-control." + StartupPars.Settings.AppMode.ToString());
				tekst.AppendLine("=======================================");
				tekst.AppendLine();
				tekst.AppendLine();
				tekst.AppendLine("Foutmelding: ");
				tekst.AppendLine(ex.Message);
				tekst.AppendLine();
				tekst.AppendLine();
				tekst.AppendLine("Hieronder volgt de xaml-code waarin de fout optrad.");
				tekst.AppendLine("Er kunnen 'vreemde' witregels aanwezig zijn als gevolg van de commentaar-truuk.");
				tekst.AppendLine("Deze zijn er niet uit gefilterd i.v.m. regelnummers in de foutmelding.");
				tekst.AppendLine("Bij de regelnummers in de foutmelding, moet 15 opgeteld worden, om het regelnummer in deze log te vinden.");
				tekst.AppendLine();
				tekst.AppendLine("=======================================");
				tekst.AppendLine(xaml);

				string fn = Path.GetTempFileName();
				File.WriteAllText(fn, tekst.ToString());

				Lib.OpenDocInNotePad(fn);
				System.Windows.Application.Current.Shutdown();
			}
		}



		/// <summary>
		/// Haal alle commentaarblokken uit de xaml-code.
		/// De eventueel in de def opgenomen commandos mogen niet in versies zonder ingebakken deelprogrammas voorkomen... 
		/// </summary>
		public static string RemoveComments(string xamlCode)
		{
			return RemoveBlokken(xamlCode, "<!--", "-->");
		}

		/// <summary>
		/// Removes every block from start up to and including the first end that follows it. An
		/// unclosed start and the text after it are kept. Blocks do not nest.
		/// </summary>
		private static string RemoveBlokken(string tekst, string start, string eind)
		{
			string result = tekst;

			if (!string.IsNullOrEmpty(result))
			{
				int pos1 = 0;
				while (pos1 <= result.Length - 1)
				{
					// pos1 is not moved on after a removal, so text that is joined up by the
					// removal is searched again from the same position.
					pos1 = result.IndexOf(start, pos1, StringComparison.CurrentCultureIgnoreCase);
					if (pos1 > -1)
					{
						int pos2 = result.IndexOf(eind, pos1, StringComparison.CurrentCultureIgnoreCase);
						if (pos2 > -1)
						{
							result = result.Remove(pos1, pos2 + eind.Length - pos1);
						}
						else { pos1 = result.Length; }
					}
					else { pos1 = result.Length; }
				}
			}

			return result;
		}

		public static void SetValue(FrameworkElement xamlControl, string nameSubControl, string nameProperty, string value)
		{
			if (xamlControl != null)
			{
				FrameworkElement fe = Lib.Controls.FindChild(xamlControl, nameSubControl);
				if (fe != null)
				{
					Lib.Controls.SetProperty(fe, nameProperty, value);
				}
			}
		}

	}
}

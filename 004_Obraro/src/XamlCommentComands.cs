using Microsoft.Surface;
using Microsoft.Surface.Presentation.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Obraro
{
	/// <summary>
	/// Runs command lines found inside LOAD and UPDATE comment blocks of a layout's XAML. Each
	/// command looks like Name(arg|arg|...), with arguments split on cParDelim.
	/// </summary>
	public static class XamlCommentComands
	{

		public const char cParDelim = '|';

		public const string cCommentLoadStart = "<!--LOAD";
		public const string cCommentLoadEnd = "/LOAD-->";

		public const string cCommentUpdateStart = "<!--UPDATE";
		public const string cCommentUpdateEnd = "/UPDATE-->";

		public const string cmdLoadImages = "LoadImage";
		public const string cmdReplace = "Replace";
		public const string cmdReplaceStartValue = "ReplaceStartValue";
		public const string cmdReplaceExprResult = "ReplaceExprResult";
		public const string cmdReplaceTeller = "ReplaceTeller";
		public const string cmdReplaceDefaultTeller = "ReplaceDefaultTeller";
		public const string cmdReplaceDataPadScore = "ReplaceDataPadScore";
		public const string cmdReplaceDataPadScorePerc = "ReplaceDataPadScorePerc";
		public const string cmdSetPropValue = "SetPropValue";


		/// <summary>
		/// Eerst alle LOAD-blokken afhandelen, dan alle UPDATE-blokken.
		/// De startValues zijn optioneel doorgeef-waarden, die voorkomen bij het aanroepen van het spel.
		/// Wordt gebruikt voor het in de Xaml-code substitueren in de game-intro-texts.
		/// </summary>
		/// <param name="xamlControl"></param>
		/// <param name="XamlCode"></param>
		/// <param name="voorwerpen"></param>
		/// <param name="commandSrc"></param>
		/// <param name="startValues"></param>
		public static void ProcessLoad(FrameworkElement xamlControl, string XamlCode, VoorwerpManager voorwerpen, ICommandProcessing commandSrc, string[] startValues)
		{
			// All LOAD blocks run before any UPDATE block, so images and properties are set before
			// placeholders are filled in.
			var blokken = Lib.Tekst.GetBlokken(XamlCode, cCommentLoadStart, cCommentLoadEnd);

			foreach (var blok in blokken)
			{
				DoCommentBlok(xamlControl, blok, voorwerpen, commandSrc, startValues);
			}

			// ProcessLoad also runs the UPDATE pass, so callers need not call ProcessUpdate after
			// it.
			ProcessUpdate(xamlControl, XamlCode, voorwerpen, commandSrc, startValues);
		}

		/// <summary>
		/// De startValues zijn optioneel doorgeef-waarden, die voorkomen bij het aanroepen van het spel.
		/// Wordt gebruikt voor het in de Xaml-code substitueren in de game-intro-texts.
		/// </summary>
		/// <param name="xamlControl"></param>
		/// <param name="XamlCode"></param>
		/// <param name="voorwerpen"></param>
		/// <param name="commandSrc"></param>
		/// <param name="startValues"></param>
		public static void ProcessUpdate(FrameworkElement xamlControl, string XamlCode, VoorwerpManager voorwerpen, ICommandProcessing commandSrc, string[] startValues)
		{
			var blokken = Lib.Tekst.GetBlokken(XamlCode, cCommentUpdateStart, cCommentUpdateEnd);

			foreach (var blok in blokken)
			{
				DoCommentBlok(xamlControl, blok, voorwerpen, commandSrc, startValues);
			}
		}


		/// <summary>
		/// Alle blokken lezen.
		/// Deze splitsen op regelniveau, en alle lines in een list opbouwen.
		/// </summary>
		/// <param name="xamlCode"></param>
		/// <returns></returns>
		public static List<string> GetAllCommandLines(string xamlCode)
		{
			var loadBlokken = Lib.Tekst.GetBlokken(xamlCode, cCommentLoadStart, cCommentLoadEnd);
			var updateBlokken = Lib.Tekst.GetBlokken(xamlCode, cCommentUpdateStart, cCommentUpdateEnd);

			var blokken = new List<string>();
			blokken.AddRange(loadBlokken);
			blokken.AddRange(updateBlokken);

			// Lines come back untrimmed and unprocessed; only empty lines are dropped. LOAD lines
			// come before UPDATE lines.
			var result2 = new List<string>();
			foreach (var blok in blokken)
			{
				var regels = blok.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None).ToList();
				foreach (var regel in regels)
				{
					if (!string.IsNullOrEmpty(regel)) { result2.Add(regel); }
				}
			}

			return result2;
		}

		/// <summary>
		/// Keywords kunnen 0 of meer argumenten hebben.
		/// Bij het compileren mogen alleen deze hierin genoemde commandos worden gebruikt.
		/// Anders volgt compileError. -1 indien niet gevonden. 
		/// </summary>
		public static string[] KeyWords =
		{
			cmdLoadImages,
			cmdSetPropValue,
			cmdReplace,
			cmdReplaceExprResult,
			cmdReplaceStartValue,
			cmdReplaceTeller,
			cmdReplaceDefaultTeller,
			cmdReplaceDataPadScore,
			cmdReplaceDataPadScorePerc,
		};

		/// <summary>
		/// Indexed in step with KeyWords: entry i is the argument count for KeyWords[i], so both
		/// arrays must be reordered together. For example, cmdSetPropValue sits at index 1 and
		/// takes 3 arguments.
		/// </summary>
		public static int[] KeyWordParCount =
		{
			2,
			3,
			2,
			2,
			2,
			2,
			1,
			4,
			4,
		};

		/// <summary>
		/// Hoeveel parameters zijn van toepassing.
		/// </summary>
		/// <param name="keyWord"></param>
		/// <returns></returns>
		public static int ParCount(string keyWord)
		{
			// Returns -1 for an unknown keyword. The loop does not stop at the first match, so
			// with duplicate keywords the last one wins.
			int result = -1;
			int i = -1;

			while (i < KeyWords.Length - 1)
			{
				i++;
				if (Lib.IsGelijk(keyWord, KeyWords[i]))
				{
					result = KeyWordParCount[i];
				}
			}

			return result;
		}

		private static void DoCommentBlok(FrameworkElement xamlControl, string blok, VoorwerpManager voorwerpen, ICommandProcessing commandSrc, string[] startValues)
		{

			if (!string.IsNullOrEmpty(blok))
			{
				// The block is kept as a list because Substitueeer rewrites the lines after the
				// current one in place, before the loop reaches them.
				var regels = blok.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None).ToList();

				// A while loop over the index rather than foreach, because later lines in regels
				// change while the loop runs.
				int i = -1;
				while (i < regels.Count() - 1)
				{
					i++;
					var regel = regels[i];
					if (!string.IsNullOrEmpty(regel))
					{
						regel = regel.Trim();
						if (regel != string.Empty)
						{
							// ScoreIO.ProcessCommands rewrites the line before it is parsed as a
							// command.
							regel = ScoreIO.ProcessCommands(regel, voorwerpen, commandSrc);
							DoRegel(xamlControl, regel, i, regels, voorwerpen, commandSrc, startValues);
						}
					}

				}
			}
		}


		/// <summary>
		/// Analyseer de regel. Bijvoorbeeld: LoadImage(Item.LevelArtWork|LevelArtWork.png)
		/// </summary>
		private static void DoRegel(FrameworkElement xamlControl, string regel, int index, List<string> regels, VoorwerpManager voorwerpen, ICommandProcessing source, string[] startValues)
		{
			// An unrecognised command line is ignored without any error.
			var regelT = regel.Trim();

			if (regelT.Length > 0)
			{
				// Order matters: CommandIs matches on Name followed by "(", so ReplaceExprResult
				// and the other Replace variants do not trigger the plain Replace branch.
				if (CommandIs(regelT, cmdLoadImages))
				{ var tekst = Lib.Tekst.GetMaxBlok(regelT, "LoadImage(", ")"); if (tekst != null) { DoLoadImage(xamlControl, tekst, source); } }
				else if (CommandIs(regelT, cmdSetPropValue))
				{ var tekst = Lib.Tekst.GetMaxBlok(regelT, "SetPropValue(", ")"); if (tekst != null) { DoSetPropValue(xamlControl, tekst); } }

				else
				if (CommandIs(regelT, cmdReplace))
				{ var tekst = Lib.Tekst.GetMaxBlok(regelT, "Replace(", ")"); if (tekst != null) { DoReplace(xamlControl, tekst, index, regels); } }
				else
				if (CommandIs(regelT, cmdReplaceExprResult))
				{ var tekst = Lib.Tekst.GetMaxBlok(regelT, "ReplaceExprResult(", ")"); if (tekst != null) { DoReplaceExprResult(xamlControl, tekst, index, regels); } }

				else
				if (CommandIs(regelT, cmdReplaceDataPadScore))
				{ var tekst = Lib.Tekst.GetMaxBlok(regelT, "ReplaceDataPadScore(", ")"); if (tekst != null) { DoReplaceDataPadScore(xamlControl, tekst, index, regels, voorwerpen); } }
				else
				if (CommandIs(regelT, cmdReplaceDataPadScorePerc))
				{ var tekst = Lib.Tekst.GetMaxBlok(regelT, "ReplaceDataPadScorePerc(", ")"); if (tekst != null) { DoReplaceDataPadScorePerc(xamlControl, tekst, index, regels, voorwerpen); } }

				else
				if (CommandIs(regelT, cmdReplaceStartValue))
				{ var tekst = Lib.Tekst.GetMaxBlok(regelT, "ReplaceStartValue(", ")"); if (tekst != null) { DoReplaceStartValue(xamlControl, tekst, index, regels, startValues); } }
				else
				if (CommandIs(regelT, cmdReplaceTeller))
				{ var tekst = Lib.Tekst.GetMaxBlok(regelT, "ReplaceTeller(", ")"); if (tekst != null) { DoReplaceTeller(xamlControl, tekst, index, regels, voorwerpen); } }
				else
				if (CommandIs(regelT, cmdReplaceDefaultTeller))
				{ var tekst = Lib.Tekst.GetMaxBlok(regelT, "ReplaceDefaultTeller(", ")"); if (tekst != null) { DoReplaceDefaultTeller(xamlControl, tekst, index, regels, voorwerpen, source); } }
			}
		}


		private static bool CommandIs(string regel, string cmd)
		{
			// Case-insensitive, and the line must begin with the command name directly followed by
			// "(".
			return regel.StartsWith(cmd + "(", StringComparison.OrdinalIgnoreCase);
		}



		/// <summary>ATTENTIE-->>>> Nergens echt implementeren, alleen maar gebruiken in commentblok.
		/// De parameters van de LoadImages-actie.
		/// </summary>
		/// <param name="xamlControl"></param>
		/// <param name="actiePars"></param>
		private static void DoLoadImage(FrameworkElement xamlControl, string actiePars, ICommandProcessing source)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				string[] pars = actiePars.Split(cParDelim);

				if (pars.Length >= 2)
				{
					var a1 = pars[0].Trim();
					var a2 = pars[1].Trim();

					// Forward slashes become backslashes. A path that does not exist as given is
					// treated as relative to source.PlaatjesDir.
					a2 = a2.Replace('/', '\\');

					if (!File.Exists(a2))
					{
						a2 = Path.Combine(source.PlaatjesDir, a2);
					}

					// If no Image with name a1 is found, the command is silently skipped.
					Image img = Lib.Controls.FindChild<Image>(xamlControl, a1);
					if (img != null)
					{

						img.Source = Lib.Images.LeesBitmapImage(a2);
					}
				}
			}
		}



		/// <summary>
		/// SetPropValue(ImgItemText|Name|naam)
		/// SetPropValue(ImgItemText|Text|blabla)
		/// </summary>
		/// <param name="xamlControl"></param>
		/// <param name="actiePars"></param>
		private static void DoSetPropValue(FrameworkElement xamlControl, string actiePars)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				string[] pars = actiePars.Split(cParDelim);

				if (pars.Length >= 3)
				{
					var nameSubControl = pars[0].Trim();
					var nameProperty = pars[1].Trim();
					// The value is not trimmed, so its leading and trailing spaces are kept. A
					// value containing '|' is cut at that character.
					var value = pars[2];

					XamlHelper.SetValue(xamlControl, nameSubControl, nameProperty, value);
				}
			}
		}


		/// <summary>
		/// Deze commentblokken zijn geplaatst t.b.v. variabele teksten in games waarvan de spelers latere resultaten moeten krijgen.
		/// Als je in index.xaml dus commentblokken hebt met: Replace(ImgText1|Score1Value|$P1)
		/// Dan wordt in de controle met de naam "ImgText1", in de property "Score1Value": $P1 vervangen door een door het spel teruggegeven string.
		/// </summary>
		/// <param name="xamlControl"></param>
		/// <param name="actiePars"></param>
		/// <param name="regelIndex"></param>
		/// <param name="regels"></param>
		private static void DoReplace(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				string[] pars = actiePars.Split(cParDelim);

				if (pars.Length >= 2)
				{
					var token = pars[0].Trim();
					var value = pars[1].Trim();

					// Only lines after the command line are affected, so a Replace must come above
					// the lines that contain its placeholder.
					Substitueeer(regels, regelIndex, token, value);
				}
			}
		}


		/// <summary>
		/// Deze variant gebruikt de ID's in op te geven game. 
		/// 1. De in te vullen controllabelvariabele-placeholder-waarde
		/// 2. De game->score->ID
		/// 3. De paar->ID
		/// 4. De player->ID->enum. Dit mag ook een waarde zijn, die via een getal substitueerbaar is.
		/// </summary>
		/// <param name="xamlControl"></param>
		/// <param name="actiePars"></param>
		/// <param name="regelIndex"></param>
		/// <param name="regels"></param>
		/// <param name="voorwerpen"></param>
		private static void DoReplaceDataPadScore(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels, VoorwerpManager voorwerpen)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				string[] pars = actiePars.Split(cParDelim);

				if (pars.Length >= 4)
				{
					var token = pars[0].Trim();
					var scoreID = pars[1].Trim();
					var paarID = pars[2].Trim();
					var playerID = pars[3].Trim();

					var score = ScoreIO.GetScoreWaarde(scoreID, paarID, playerID, int.MinValue);
					// int.MinValue marks a missing score, which gives an empty replacement rather
					// than a number.
					string value = score == int.MinValue ? string.Empty : score.ToString();

					Substitueeer(regels, regelIndex, token, value);
				}
			}
		}

		/// <summary>
		/// Deze variant gebruikt de ID's in op te geven game, en geeft de score als percentage. 
		/// 1. De in te vullen controllabelvariabele-placeholder-waarde
		/// 2. De game->score->ID
		/// 3. De paar->ID
		/// 4. De player->ID->enum. Dit mag ook een waarde zijn, die via een getal substitueerbaar is.
		/// </summary>
		/// <param name="xamlControl"></param>
		/// <param name="actiePars"></param>
		/// <param name="regelIndex"></param>
		/// <param name="regels"></param>
		/// <param name="voorwerpen"></param>
		private static void DoReplaceDataPadScorePerc(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels, VoorwerpManager voorwerpen)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				string[] pars = actiePars.Split(cParDelim);

				if (pars.Length >= 4)
				{
					var token = pars[0].Trim();
					var scoreID = pars[1].Trim();
					var paarID = pars[2].Trim();
					var playerID = pars[3].Trim();

					var score = ScoreIO.GetScoreWaardePerc(scoreID, paarID, playerID);
					string value = score.ToString();

					Substitueeer(regels, regelIndex, token, value);
				}
			}
		}


		/// <summary>
		/// Eerst de in te voegen string berekenen, daarna in placeholders invoegen.
		/// </summary>
		/// <param name="xamlControl"></param>
		/// <param name="actiePars"></param>
		/// <param name="regelIndex"></param>
		/// <param name="regels"></param>
		private static void DoReplaceExprResult(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				string[] pars = actiePars.Split(cParDelim);

				if (pars.Length >= 2)
				{
					var token = pars[0].Trim();
					var expr = pars[1].Trim();

					// DataTable.Compute evaluates the expression, so for example "2*3+1" gives
					// "7". A syntax error throws out of the whole block pass.
					var value = EvalIntExpr(expr);

					Substitueeer(regels, regelIndex, token, value);
				}
			}
		}


		/// <summary>
		/// Eerst de in te voegen string berekenen, daarna in placeholders invoegen.
		/// </summary>
		/// <param name="xamlControl"></param>
		/// <param name="actiePars"></param>
		/// <param name="regelIndex"></param>
		/// <param name="regels"></param>
		/// <param name="startValues"></param>
		private static void DoReplaceStartValue(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels, string[] startValues)
		{
			// Without start values the command does nothing, and the placeholder stays in the
			// text.
			if (!string.IsNullOrEmpty(actiePars) && startValues != null)
			{
				string[] pars = actiePars.Split(cParDelim);

				if (pars.Length >= 2)
				{
					var token = pars[0].Trim();
					var expr = pars[1].Trim();

					var index = XmlHelper.GetIntValue(expr, int.MinValue);
					if (index != int.MinValue)
					{
						// The index is zero-based. An out-of-range index leaves the placeholder
						// unchanged.
						if (index >= 0 && index < startValues.Length)
						{
							var value = startValues[index];

							Substitueeer(regels, regelIndex, token, value);
						}
					}
				}
			}
		}



		/// <summary>
		/// Eerst de in te voegen string berekenen, daarna in placeholders invoegen.
		/// </summary>
		/// <param name="xamlControl"></param>
		/// <param name="actiePars"></param>
		/// <param name="regelIndex"></param>
		/// <param name="regels"></param>
		/// <param name="voorwerpen"></param>
		private static void DoReplaceTeller(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels, VoorwerpManager voorwerpen)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				string[] pars = actiePars.Split(cParDelim);

				if (pars.Length >= 2)
				{
					var token = pars[0].Trim();		// Vervang deze placeholder...
					var tellerVeldID = pars[1].Trim();	// ... met de waarde van deze tellerveldID.

					var veldID = TellerManager.StripVeldIndex(tellerVeldID);

					// With an empty veldID the field is chosen by the game, so "0" is no sensible
					// default there.
					string defaultValue = !string.IsNullOrEmpty(veldID) ? "0" : "";	// Indien geen veldId opgegeven, wordt te gebruiken veld bepaald door spel. Dan heeft waarde "0" geen zin.

					var value = voorwerpen.GetTellerVeldTekst(tellerVeldID, defaultValue);

					Substitueeer(regels, regelIndex, token, value);
				}
			}
		}


		/// <summary>
		/// Eerst de in te voegen string berekenen, daarna in placeholders invoegen.
		/// </summary>
		/// <param name="xamlControl"></param>
		/// <param name="actiePars"></param>
		/// <param name="regelIndex"></param>
		/// <param name="regels"></param>
		/// <param name="voorwerpen"></param>
		/// <param name="source"></param>
		private static void DoReplaceDefaultTeller(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels, VoorwerpManager voorwerpen, ICommandProcessing source)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				string[] pars = actiePars.Split(cParDelim);

				if (pars.Length >= 1)
				{
					var token = pars[0].Trim();		// Vervang deze placeholder...

					var tellerID = source.TellerID;
					// Without a TellerID on the source, the placeholder is left unchanged.
					if (!string.IsNullOrEmpty(tellerID))
					{
						var value = voorwerpen.GetTellerVeldTekst(tellerID, string.Empty);

						Substitueeer(regels, regelIndex, token, value);
					}
				}
			}
		}



		/// <summary>
		/// Deze methode doet een in-place vervanging van de string in alle regels.
		/// </summary>
		/// <param name="regels"></param>
		/// <param name="regelIndex"></param>
		/// <param name="token"></param>
		/// <param name="value"></param>
		private static void Substitueeer(List<string> regels, int regelIndex, string token, string value)
		{
			// Starts after regelIndex: the command line itself and earlier lines are never
			// changed. The Replace is ordinal and case-sensitive, and it replaces every
			// occurrence.
			int i = regelIndex;

			while (i < regels.Count() - 1)
			{
				i++;
				var regel = regels[i];
				regel = regel.Replace(token, value);
				regels[i] = regel;
			}
		}


		private static string EvalIntExpr(string expr)
		{
			DataTable dt = new DataTable();
			var answer = dt.Compute(expr, "");
			return (answer == null) ? string.Empty : answer.ToString();
		}


	}
}

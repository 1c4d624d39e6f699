/*
 * Runs small commands written inside XAML comment blocks marked <!--LOAD … /LOAD--> and <!--UPDATE
 * … /UPDATE-->. Each block is split into lines, and each non-blank trimmed line first passes
 * through ScoreIO.ProcessCommands. DoRegel then matches it on its "Keyword(" prefix and dispatches
 * it, with arguments separated by '|'. LoadImage and SetPropValue act on named child controls of
 * the parsed control. The Replace commands substitute a token in the later lines of the same
 * block, so a replace must come before the lines that use its token. ProcessLoad runs the LOAD
 * blocks and then the UPDATE blocks.
 */
namespace Obraro
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	public static class XamlCommentComands
	{
		/// <summary>
		/// Aligned by index with KeyWords, e.g. SetPropValue at index 1 takes 3 arguments; both
		/// arrays must be kept in the same order.
		/// </summary>
		public static int[] KeyWordParCount = { 2, 3, 2, 2, 2, 2, 1, 4, 4 };
		public static string[] KeyWords = { cmdLoadImages, cmdSetPropValue, cmdReplace, cmdReplaceExprResult, cmdReplaceStartValue, cmdReplaceTeller, cmdReplaceDefaultTeller, cmdReplaceDataPadScore, cmdReplaceDataPadScorePerc };
		public const char cParDelim = '|';

		#region commando-xaml verwerking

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
		/// The UPDATE blocks run after the LOAD blocks, so load-time state is in place first.
		/// </summary>
		public static void ProcessLoad(FrameworkElement xamlControl, string XamlCode, VoorwerpManager voorwerpen, ICommandProcessing commandSrc, string[] startValues)
		{
			var blokken = Lib.Tekst.GetBlokken(XamlCode, cCommentLoadStart, cCommentLoadEnd);
			foreach (var blok in blokken)
			{
				DoCommentBlok(xamlControl, blok, voorwerpen, commandSrc, startValues);
			}

			// Nu UPDATE ook uitvoeren
			ProcessUpdate(xamlControl, XamlCode, voorwerpen, commandSrc, startValues);
		}

		public static void ProcessUpdate(FrameworkElement xamlControl, string XamlCode, VoorwerpManager voorwerpen, ICommandProcessing commandSrc, string[] startValues)
		{
			var blokken = Lib.Tekst.GetBlokken(XamlCode, cCommentUpdateStart, cCommentUpdateEnd);
			foreach (var blok in blokken)
			{
				DoCommentBlok(xamlControl, blok, voorwerpen, commandSrc, startValues);
			}
		}

		/// <summary>
		/// Returns the LOAD lines followed by the UPDATE lines. Only empty lines are dropped; lines
		/// are not trimmed, so whitespace-only lines remain, and ProcessCommands is not applied.
		/// </summary>
		public static List<string> GetAllCommandLines(string xamlCode)
		{
			var safeRet = new List<string>();

			var loadCmds = Lib.Tekst.GetBlokken(xamlCode, cCommentLoadStart, cCommentLoadEnd);
			var updCmds = Lib.Tekst.GetBlokken(xamlCode, cCommentUpdateStart, cCommentUpdateEnd);
			safeRet.AddRange(loadCmds);
			safeRet.AddRange(updCmds);

			var retCmds = new List<string>();
			// Strip out empty lines
			foreach (var cmds in safeRet)
			{
				var lst = cmds.Split(new string[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None).ToList();
				foreach (var l in lst)
				{
					if (!string.IsNullOrEmpty(l))
					{
						retCmds.Add(l);
					}
				}
			}
			return retCmds;
		}
		/// <summary>
		/// Scans every keyword, so the last match wins; an unknown keyword returns -1.
		/// </summary>
		public static int ParCount(string keyWord)
		{
			var retValue = -1;
			var i = -1;
			// gebruik index-gebaseerde lus aangezien ik de index wil gebruiken.
			while (i < KeyWords.Length - 1)
			{
				i++;
				if (Lib.IsGelijk(keyWord, XamlCommentComands.KeyWords[i]))
				{
					retValue = XamlCommentComands.KeyWordParCount[i];
				}
			}

			return retValue;
		}

		/// <summary>
		/// The index loop matters because Substitueeer rewrites later entries of regels, so a
		/// replacement reaches lines this loop has not yet read.
		/// </summary>
		private static void DoCommentBlok(FrameworkElement xamlControl, string blok, VoorwerpManager voorwerpen, ICommandProcessing commandSrc, string[] startValues)
		{
			if (!string.IsNullOrEmpty(blok))
			{
				var regels = blok.Split(new string[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None).ToList();
				// gebruik index-gebaseerde lus aangezien ik de index wil gebruiken.
				var i = -1;
				while (i < regels.Count() - 1)
				{
					i++;
					string regel;
					regel = regels[i];
					if (!string.IsNullOrEmpty(regel))
					{
						regel = regel.Trim();
						if (regel != string.Empty)
						{
							regel = ScoreIO.ProcessCommands(regel, voorwerpen, commandSrc);
							DoRegel(xamlControl, regel, i, regels, voorwerpen, commandSrc, startValues);
						}
					}
				}
			}
		}

		/// <summary>
		/// Because CommandIs appends "(", a line starting "ReplaceTeller(" never matches "Replace",
		/// so the order of the branches does not matter. Matching ignores case. Unknown keywords
		/// are silently skipped, and a null argument block skips the line.
		/// </summary>
		private static void DoRegel(FrameworkElement xamlControl, string regel, int index, List<string> regels, VoorwerpManager voorwerpen, ICommandProcessing source, string[] startValues)
		{
			var r = regel.Trim();
			if (r.Length > 0)
			{
				if (CommandIs(r, cmdLoadImages))
				{
					var pars = Lib.Tekst.GetMaxBlok(r, cmdLoadImages + "(", ")");
					if (pars != null)
					{
						DoLoadImage(xamlControl, pars, source);
					}
				}
				else if (CommandIs(r, cmdSetPropValue))
				{
					var pars = Lib.Tekst.GetMaxBlok(r, cmdSetPropValue + "(", ")");
					if (pars != null)
					{
						DoSetPropValue(xamlControl, pars);
					}
				}
				else if (CommandIs(r, cmdReplace))
				{
					var pars = Lib.Tekst.GetMaxBlok(r, cmdReplace + "(", ")");
					if (pars != null)
					{
						DoReplace(xamlControl, pars, index, regels);
					}
				}
				else if (CommandIs(r, cmdReplaceExprResult))
				{
					var pars = Lib.Tekst.GetMaxBlok(r, cmdReplaceExprResult + "(", ")");
					if (pars != null)
					{
						DoReplaceExprResult(xamlControl, pars, index, regels);
					}
				}
				else if (CommandIs(r, cmdReplaceDataPadScore))
				{
					var pars = Lib.Tekst.GetMaxBlok(r, cmdReplaceDataPadScore + "(", ")");
					if (pars != null)
					{
						DoReplaceDataPadScore(xamlControl, pars, index, regels, voorwerpen);
					}
				}
				else if (CommandIs(r, cmdReplaceDataPadScorePerc))
				{
					var pars = Lib.Tekst.GetMaxBlok(r, cmdReplaceDataPadScorePerc + "(", ")");
					if (pars != null)
					{
						DoReplaceDataPadScorePerc(xamlControl, pars, index, regels, voorwerpen);
					}
				}
				else if (CommandIs(r, cmdReplaceStartValue))
				{
					var pars = Lib.Tekst.GetMaxBlok(r, cmdReplaceStartValue + "(", ")");
					if (pars != null)
					{
						DoReplaceStartValue(xamlControl, pars, index, regels, startValues);
					}
				}
				else if (CommandIs(r, cmdReplaceTeller))
				{
					var pars = Lib.Tekst.GetMaxBlok(r, cmdReplaceTeller + "(", ")");
					if (pars != null)
					{
						DoReplaceTeller(xamlControl, pars, index, regels, voorwerpen);
					}
				}
				else if (CommandIs(r, cmdReplaceDefaultTeller))
				{
					var pars = Lib.Tekst.GetMaxBlok(r, cmdReplaceDefaultTeller + "(", ")");
					if (pars != null)
					{
						DoReplaceDefaultTeller(xamlControl, pars, index, regels, voorwerpen, source);
					}
				}
			}
		}

		private static bool CommandIs(string regel, string cmd)
		{
			var retValue = false;
			retValue = regel.StartsWith(cmd + "(", System.StringComparison.OrdinalIgnoreCase);
			return retValue;
		}

		/// <summary>
		/// Forward slashes become backslashes, and a path that does not exist as given is joined to
		/// source.PlaatjesDir. For example, "LoadImage(logo|img/a.png)" tries "img\a.png" and
		/// otherwise PlaatjesDir\img\a.png. Nothing happens if no Image with that name is found.
		/// </summary>
		private static void DoLoadImage(FrameworkElement xamlControl, string actiePars, ICommandProcessing source)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				var pars = actiePars.Split(cParDelim);
				if (pars.Length >= 2)
				{
					var controlNaam = pars[0].Trim();
					var pad = pars[1].Trim();
					pad = pad.Replace('/', '\\');
					// Als opgegeven bestand niet bestaat, zoeken in plaatjes-map.
					if (!System.IO.File.Exists(pad))
					{
						pad = System.IO.Path.Combine(source.PlaatjesDir, pad);
					}
					var img = Lib.Controls.FindChild<Image>(xamlControl, controlNaam);
					if (img != null)
					{
						img.Source = Lib.Images.LeesBitmapImage(pad);
					}
				}
			}
		}

		/// <summary>
		/// The value is not trimmed, so its spaces are kept; text after a further '|' is dropped.
		/// </summary>
		private static void DoSetPropValue(FrameworkElement xamlControl, string actiePars)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				var pars = actiePars.Split(cParDelim);
				if (pars.Length >= 3)
				{
					var nameControl = pars[0].Trim();
					var nameProperty = pars[1].Trim();
					var value = pars[2];
					XamlHelper.SetValue(xamlControl, nameControl, nameProperty, value);
				}
			}
		}

		/// <summary>
		/// Format van actiepars: waarvoor|vervanging
		/// </summary>
		/// <param name="actiePars"></param>
		/// <param name="regelIndex"></param>
		/// <param name="regels"></param>
		/// <param name="xamlControl"></param>
		private static void DoReplace(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				var pars = actiePars.Split(cParDelim);
				if (pars.Length >= 2)
				{
					var token = pars[0].Trim();
					var value = pars[1].Trim();
					Substitueeer(regels, regelIndex, token, value);
				}
			}
		}

		/// <summary>
		/// The int.MinValue fallback marks a missing score and is substituted as an empty string.
		/// </summary>
		private static void DoReplaceDataPadScore(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels, VoorwerpManager voorwerpen)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				var pars = actiePars.Split(cParDelim);
				if (pars.Length >= 4)
				{
					var token = pars[0].Trim();
					var toestelNaam = pars[1].Trim();
					var test = pars[2].Trim();
					var score = pars[3].Trim();

					var value = ScoreIO.GetScoreWaarde(toestelNaam, test, score, int.MinValue);
					var vs = value == int.MinValue ? string.Empty : value.ToString();
					Substitueeer(regels, regelIndex, token, vs);
				}
			}
		}

		private static void DoReplaceDataPadScorePerc(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels, VoorwerpManager voorwerpen)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				var pars = actiePars.Split(cParDelim);
				if (pars.Length >= 4)
				{
					var token = pars[0].Trim();
					var toestelNaam = pars[1].Trim();
					var test = pars[2].Trim();
					var score = pars[3].Trim();

					var value = ScoreIO.GetScoreWaardePerc(toestelNaam, test, score);
					var vs = value.ToString();
					Substitueeer(regels, regelIndex, token, vs);
				}
			}
		}

		/// <summary>
		/// For example, "ReplaceExprResult(#T#|3*4+1)" puts "13" in the following lines. An
		/// expression DataTable.Compute rejects throws, and nothing here catches it.
		/// </summary>
		private static void DoReplaceExprResult(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				var pars = actiePars.Split(cParDelim);
				if (pars.Length >= 2)
				{
					var token = pars[0].Trim();
					var expr = pars[1].Trim();
					var value = EvalIntExpr(expr);
					Substitueeer(regels, regelIndex, token, value);
				}
			}
		}

		/// <summary>
		/// With startValues {"a","b"}, "ReplaceStartValue(#S#|1)" substitutes "b". A null array, an
		/// unparsable index or an out-of-range index leaves the token in place.
		/// </summary>
		private static void DoReplaceStartValue(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels, string[] startValues)
		{
			if (!string.IsNullOrEmpty(actiePars) && startValues != null)
			{
				var pars = actiePars.Split(cParDelim);
				if (pars.Length >= 2)
				{
					var token = pars[0].Trim();
					var index = XmlHelper.GetIntValue(pars[1].Trim(), int.MinValue);
					if (index != int.MinValue && index >= 0 && index < startValues.Length)
					{
						var value = startValues[index];
						Substitueeer(regels, regelIndex, token, value);
					}
				}
			}
		}

		private static void DoReplaceTeller(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels, VoorwerpManager voorwerpen)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				var pars = actiePars.Split(cParDelim);
				if (pars.Length >= 2)
				{
					var token = pars[0].Trim();
					var tellerID = pars[1].Trim();

					var veldIndex = TellerManager.GetVeldIndex(tellerID);
					// The default is "0" unless GetVeldIndex returns a value above 0, in which
					// case it is empty.
					var defWaarde = veldIndex > 0 ? "" : "0"; // als velnr opgegeven keine default-waarde
					var value = voorwerpen.GetTellerVeldTekst(tellerID, defWaarde);
					Substitueeer(regels, regelIndex, token, value);
				}
			}
		}

		/// <summary>
		/// Uses the only argument as the token and takes the counter ID from source; an empty ID
		/// leaves the token in place.
		/// </summary>
		private static void DoReplaceDefaultTeller(FrameworkElement xamlControl, string actiePars, int regelIndex, List<string> regels, VoorwerpManager voorwerpen, ICommandProcessing source)
		{
			if (!string.IsNullOrEmpty(actiePars))
			{
				var pars = actiePars.Split(cParDelim);
				if (pars.Length >= 1)
				{
					var token = pars[0].Trim();
					var tellerID = source.TellerID;
					if (!string.IsNullOrEmpty(tellerID))
					{
						var value = voorwerpen.GetTellerVeldTekst(tellerID, string.Empty);
						Substitueeer(regels, regelIndex, token, value);
					}
				}
			}
		}

		/// <summary>
		/// Starts after regelIndex, so the command line itself is untouched while every occurrence
		/// in all later lines of the block is replaced. A null value removes the token, and an
		/// empty token makes String.Replace throw.
		/// </summary>
		private static void Substitueeer(List<string> regels, int regelIndex, string token, string value)
		{
			var i = regelIndex;
			while (i < regels.Count() - 1)
			{
				i++;
				var r = regels[i];
				r = r.Replace(token, value);
				regels[i] = r;
			}
		}

		/// <summary>
		/// DataTable.Compute evaluates the expression with no filter; a null result becomes an
		/// empty string.
		/// </summary>
		private static string EvalIntExpr(string expr)
		{
			var dt = new System.Data.DataTable();
			var udt = dt.Compute(expr, "");
			return udt == null ? string.Empty : udt.ToString();
		}
		#endregion
	}
}

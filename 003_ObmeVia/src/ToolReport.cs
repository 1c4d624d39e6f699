/*
 * Collects a tool run's report in memory and writes it as text. The Add methods gather errors,
 * plain log lines, summary lines and named blocks of lines; blocks stay separate until BlokToLog
 * moves them into the log. GetFullText joins a header, switch and command-line info, a boxed
 * summary and the log. The summary depends on state: a cancelled run shows only the cancel line, a
 * run with errors shows the failure line and the error text, and only a successful run shows the
 * summary lines. CheckRoot validates the monitor and package files and records the first problem
 * as an error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ObmeVia
{
	public class ToolReport
	{
		#region Properties, variabelen
		public const string cLogFileName = "log.txt";
		public const string cResultFileName = "result.txt";
		#endregion

		#region Autoproperties
		public string Taak { get; private set; }
		public string Tool { get; private set; }
		public string RootOnwijsDirectory { get; private set; }

		public string ReleaseKey { get; private set; }

		/// <summary>
		/// Set by AddErrorTekst and also settable directly; a true value turns the summary into a
		/// failure report unless the run was cancelled.
		/// </summary>
		public bool HasErrors { get; set; }
		public string ErrorTekst { get; private set; }
		public bool IsCancelled { get; private set; }

		public string LogTekst { get; private set; }
		/// <summary>
		/// When false, GetFullText leaves the boxed summary out of the full report.
		/// </summary>
		public bool IncludeSummary { get; set; }

		public string SwitchInfo { get; private set; }
		public string CommandLineInfo { get; private set; }

		public string FilePath { get; private set; }
		#endregion

		#region Variabelen
		/// <summary>
		/// Holds the lines from AddSumLine; they appear only when the run is neither cancelled nor
		/// failed.
		/// </summary>
		private string _summary = string.Empty;
		/// <summary>
		/// Named blocks keyed by lower-cased key, each a run of NewLine-terminated lines, held
		/// apart from LogTekst until BlokToLog.
		/// </summary>
		private Dictionary<string, string> _logBlokken = new Dictionary<string, string>();
		#endregion

		#region constructors
		public ToolReport(string taak, string rootOnwijsDirectory)
		{
			this.Taak = taak;
			this.RootOnwijsDirectory = rootOnwijsDirectory;
			// The release key is read from the package root once, at construction, and shown in
			// the header.
			this.ReleaseKey = XmlVersionFile.GetReleaseKeyFromObraroRoot(rootOnwijsDirectory);
			this.ErrorTekst = String.Empty;
			this.IncludeSummary = true;
		}
		#endregion

		#region Methoden
		/// <summary>
		/// Only ever sets IsCancelled to true; a null or non-cancelled flag leaves an earlier
		/// cancel in place.
		/// </summary>
		public void SetCancelStatus(FlagBase flag)
		{
			if(flag != null && flag.IsCancelled)
			{
				this.IsCancelled = true;
			}
		}

		/// <summary>
		/// Marks the report as failed, then appends the line after passing it through
		/// Lib.ForceerEinde with NewLine, plus one extra NewLine.
		/// </summary>
		public void AddErrorTekst(string errorRegel)
		{
			this.HasErrors = true;
			var beschrijfniet = Lib.ForceerEinde(errorRegel, Environment.NewLine);
			ErrorTekst +=  beschrijfniet + Environment.NewLine;
		}

		public void AddLogRegel(string logInfo, bool hasWhiteLine)
		{
			this.LogTekst = DoAddText(this.LogTekst, logInfo, hasWhiteLine);
		}

		/// <summary>
		/// Writes the description, then the path indented by two spaces and followed by a white
		/// line.
		/// </summary>
		public void AddPathToLog(string desc, string path)
		{
			AddLogRegel(desc, false);
			AddLogRegel("  " + path, true);
		}

		public void AddSumLine(string line, bool hasWhiteLine)
		{
			_summary = DoAddText(_summary, line, hasWhiteLine);
		}

		public string GetSummaryText()
		{
			return DoComposeSummary();
		}

		/// <summary>
		/// The appended text gets a double NewLine ending when hasWhiteLine is set and a single one
		/// otherwise, through Lib.ForceerEinde. curText is left as it is, and a null curText
		/// concatenates as empty.
		/// </summary>
		private string DoAddText(string curText, string appendText, bool hasWhiteLine)
		{
			var resultText = appendText;
			if(hasWhiteLine)
			{
				resultText = Lib.ForceerEinde(resultText, Environment.NewLine + Environment.NewLine);
			}
			else
			{ 
				resultText = Lib.ForceerEinde(resultText, Environment.NewLine);
			}

			return curText + resultText;
		}

		/// <summary>
		/// Keys are compared lower-cased, so "Errors" and "errors" name the same block.
		/// </summary>
		public bool BlokHasLines(string blokKey)
		{
			var result = false;
			var niceKey = blokKey.ToLower();
			if (_logBlokken.ContainsKey(niceKey))
			{
				result = !string.IsNullOrEmpty(_logBlokken[niceKey]);
			}

			return result;
		}

		/// <summary>
		/// Counts the lines split on NewLine, with empty entries dropped; an unknown key gives 0.
		/// </summary>
		public int BlokLineCount(string blokKey)
		{
			var aantal = 0;
			var niceKey = blokKey.ToLower();
			if (_logBlokken.ContainsKey(niceKey))
			{
				var blokData = _logBlokken[niceKey];
				aantal = blokData.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Count();
			}

			return aantal;
		}

		/// <summary>
		/// A null or empty key drops the line; a new key starts with an empty block.
		/// </summary>
		public void AddBlokLogRegel(string blokKey, string regel)
		{
			if (!string.IsNullOrEmpty(blokKey))
			{
				var tekst = Lib.ForceerEinde(regel, Environment.NewLine);
				var niceKey = blokKey.ToLower();
				if (!_logBlokken.ContainsKey(niceKey))
				{
					_logBlokken.Add(niceKey, string.Empty);
				}
				_logBlokken[niceKey] += tekst;
			}
		}

		/// <summary>
		/// The title and block go to the log only if the block has text. The block is removed
		/// either way, so a second call for the same key writes nothing.
		/// </summary>
		public void BlokToLog(string blokKey, string title)
		{
			if (!string.IsNullOrEmpty(blokKey))
			{
				var niceKey = blokKey.ToLower();
				if (_logBlokken.ContainsKey(niceKey))
				{
					var blokData = _logBlokken[niceKey];
					if (!string.IsNullOrEmpty(blokData))
					{
						AddLogRegel(title, false);
						AddLogRegel(blokData, true);
					}
					_logBlokken.Remove(niceKey);
				}
			}
		}

		public static String DefaultLogPath()
		{
			return Path.Combine(Utils.GetExeDirectory(), cLogFileName);
		}

		public static String DefaultResultPath()
		{
			return Path.Combine(Utils.GetExeDirectory(), cResultFileName);
		}

		/// <summary>
		/// Writes only when the target directory exists; otherwise nothing is written and FilePath
		/// keeps its previous value.
		/// </summary>
		public void SaveAs(string filePath)
		{
			if (!string.IsNullOrEmpty(filePath))
			{
				var dir = Path.GetDirectoryName(filePath);
				if (Directory.Exists(dir))
				{
					this.FilePath = filePath;
					Utils.WriteTekst(filePath, GetFullText(), false);
				}
			}
		}

		public void SaveSumTo(string filePath)
		{
			var summary = DoComposeSummary();
			Utils.WriteTekst(filePath, summary, false);
		}

		/// <summary>
		/// Without a saved path, the report is first saved under a new GUID-named .txt file in the
		/// temp folder and then opened in Notepad; any exception is swallowed.
		/// </summary>
		public void OpenReport()
		{
			try
			{
				var fName = this.FilePath;
				if(string.IsNullOrEmpty(fName))
				{
					var tmp = Path.GetTempPath();
					fName = tmp + Guid.NewGuid().ToString() + ".txt";
					this.SaveAs(fName);
				}
				Process.Start("notepad.exe", fName);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The order is header, blank line, switch info, command-line info, boxed summary, then the
		/// log unless the run was cancelled. ForceerWitregel normalises the trailing newlines after
		/// the summary and after the log.
		/// </summary>
		private string GetFullText()
		{
			var resultText = string.Empty;
			resultText += GetHeader();
			resultText += Environment.NewLine;

			if (!string.IsNullOrEmpty(SwitchInfo))
			{
				resultText += SwitchInfo;
				resultText += Environment.NewLine;
			}

			if(!string.IsNullOrEmpty(CommandLineInfo))
			{ 
				resultText += CommandLineInfo;
				resultText += Environment.NewLine;
			}

			if (this.IncludeSummary)
			{
				resultText += Environment.NewLine;
				resultText += GetEmbeddedSum(DoComposeSummary());
				resultText = ForceerWitregel(resultText, 2);
			}

			if(!this.IsCancelled)
			{
				resultText += this.LogTekst;
				resultText = ForceerWitregel(resultText, 2);
			}

			return resultText;
		}

		/// <summary>
		/// Boxes the summary with an 8-space indent: a 75-asterisk rule, a SUMMARY heading, then
		/// each summary line prefixed with the indent and "*  ". The prefix left after the final
		/// NewLine is stripped before the closing rule.
		/// </summary>
		private string GetEmbeddedSum(string summary)
		{
			var aantal = 8;
			var pad = string.Empty.PadRight(aantal, ' ');
			var result = pad + string.Empty.PadRight(75, '*') + Environment.NewLine;
			result += pad + "*  SUMMARY: " + Environment.NewLine;
			result += pad + "*  " + Environment.NewLine;
			result += pad + "*  " + summary.Replace(Environment.NewLine, Environment.NewLine + pad + "*  ");
			result = Lib.StripEnd(result,pad + "*  ");
			result += pad + string.Empty.PadRight(75, '*') + Environment.NewLine;
			return result;
		}

		/// <summary>
		/// Cancellation wins over errors, and errors win over success, so a cancelled run with
		/// errors reports only the cancel line.
		/// </summary>
		private string DoComposeSummary()
		{
			var result = string.Empty;

			if (this.IsCancelled)
			{
				result += "Task " + Lib.Kootjes(this.Taak) + " is cancelled." + Environment.NewLine;
			}
			else if (this.HasErrors)
			{
				result += "Task " + Lib.Kootjes(this.Taak) + " failed." + Environment.NewLine;
				result += Environment.NewLine + this.ErrorTekst;
			}
			else
			{
				result += "Task " + Lib.Kootjes(this.Taak) + " is completed." + Environment.NewLine;

				if (!string.IsNullOrEmpty(_summary))
				{
					result += Environment.NewLine + _summary;
				}
			}

			return result;
		}

		/// <summary>
		/// Strips trailing NewLines with Lib.StripEnd until the length stops changing; the starting
		/// length is one more than the text's, so the loop runs at least once. It then applies
		/// Lib.ForceerEinde with NewLine plus aantalWitregels more, which is three NewLines for 2.
		/// </summary>
		private string ForceerWitregel(string curTekst, int aantalWitregels)
		{
			var result = curTekst;
			var length = result.Length+1;
			while(length != result.Length)
			{
				length = result.Length;
				result = Lib.StripEnd(result, Environment.NewLine);
			}
			result = Lib.ForceerEinde(result, Environment.NewLine + string.Concat(Enumerable.Repeat(Environment.NewLine, aantalWitregels)));
			return result;
		}

		private string GetHeader()
		{
			var result = "";
			result += "Task:                 " + Taak + Environment.NewLine;
			result += "Monitor versie:       5.5.7.5" + Environment.NewLine;
			result += "RootOnwijsDirectory:  " + RootOnwijsDirectory + Environment.NewLine;
			result += "ReleaseKey:           " + ReleaseKey + Environment.NewLine;
			result += "Date:                 " + Lib.GetDateTimeString() + Environment.NewLine;
			return result;
		}

		/// <summary>
		/// Checks in order: the config path is given; the config file exists and is readable;
		/// version.xml under the root exists, is readable and has a package ID, a country code and
		/// a valid version; MenuConfig exists and is readable; and its package ID, country and
		/// version match version.xml. The first failing check adds one error and returns false, and
		/// the result is true only when all checks pass.
		/// </summary>
		public bool CheckRoot(string monitorConfigPath)
		{
			var result = false;
			var rootPath = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPath);
			var versionFile = System.IO.Path.Combine(rootPath, "version.xml");
			var menuConfigFile = AppPars.IO.GetMenuConfigPath(rootPath);

			XmlVersionFile vFile = null;
			XmlMenuConfig menuConfig = null;


			if (string.IsNullOrEmpty(monitorConfigPath))
			{
				var s = "Geen pad naar de monitor config (monitorconfig.xml) gedefinieerd.";
				this.AddErrorTekst(s);
			}
			else if (!File.Exists(monitorConfigPath))
			{
				var s = "File " + Lib.Kootjes("monitorconfig.xml") + " niet gevonden." + Environment.NewLine + "  " + monitorConfigPath;
				this.AddErrorTekst(s);
			}
			else if (XmlMonitorConfig.Read(monitorConfigPath, true) == null)
			{
				var s = "Kan bestand " + Lib.Kootjes("monitorconfig.xml") + " niet lezen." + Environment.NewLine + "  " + monitorConfigPath;
				this.AddErrorTekst(s);
			}
			else if (!File.Exists(versionFile))
			{
				var s = "File " + Lib.Kootjes("version.xml") + " niet gevonden." + Environment.NewLine + "  " + versionFile;
				this.AddErrorTekst(s);
			}
			else if ((vFile = XmlVersionFile.Read(versionFile)) == null)
			{
				var s = "Kan bestand " + Lib.Kootjes("version.xml") + " niet lezen." + Environment.NewLine + "  " + versionFile;
				this.AddErrorTekst(s);
			}
			else if (string.IsNullOrEmpty(vFile.PackageID))
			{
				var s = "PackageID niet gedefinieerd in: " + Lib.Kootjes("version.xml") + "."  + Environment.NewLine + "  " + versionFile;
				this.AddErrorTekst(s);
			}
			else if (string.IsNullOrEmpty(vFile.PackageCountryCode))
			{
				var s = "Landcode niet gedefinieerd in: " + Lib.Kootjes("version.xml") + "." + Environment.NewLine + "  " + versionFile;
				this.AddErrorTekst(s);
			}
			else if (!VersionHelper.IsVersion(vFile.PackageVersion))
			{
				var s = "Geen versie of versie niet geldig in " + Lib.Kootjes("version.xml") + "." + Environment.NewLine + "  " + versionFile;
				this.AddErrorTekst(s);
			}
			else if (!File.Exists(menuConfigFile))
			{
				var s = "File " + Lib.Kootjes("MenuConfig.xml") + " niet gevonden." + Environment.NewLine + "  " + menuConfigFile;
				this.AddErrorTekst(s);
			}
			else if ((menuConfig = XmlMenuConfig.Read(menuConfigFile)) == null)
			{
				var s = "Kan bestand " + Lib.Kootjes("MenuConfig.xml") + " niet lezen." + Environment.NewLine + "  " + menuConfigFile;
				this.AddErrorTekst(s);
			}
			else if (menuConfig.PackageID != vFile.PackageID)
			{
				var s = "De package ID's komen niet overeen:" + Environment.NewLine + "  " + menuConfigFile + Environment.NewLine + "  " + versionFile;
				this.AddErrorTekst(s);
			}
			else if (menuConfig.PackageCountry != vFile.PackageCountryCode)
			{
				var s = "De landcodes komen niet overeen:" + Environment.NewLine + "  " + menuConfigFile + Environment.NewLine + "  " + versionFile;
				this.AddErrorTekst(s);
			}
			else if (!VersionHelper.VersionsAreEqual(menuConfig.PackageVersion, vFile.PackageVersion))
			{
				var s = "De versies komen niet overeen:" + Environment.NewLine + "  " + menuConfigFile + Environment.NewLine + "  " + versionFile;
				this.AddErrorTekst(s);
			}
			else
			{
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Appends to any earlier switch info, so a second call repeats the heading; an empty
		/// sequence adds nothing.
		/// </summary>
		public void AddSwitchInfo(System.Collections.Generic.IEnumerable<ToolSwitch> switches)
		{
			if (switches.Count() > 0)
			{
				this.SwitchInfo += "Switches: " + Environment.NewLine;
				foreach (var sw in switches)
				{
					this.SwitchInfo += "   " + sw.LetterCode + " = " + sw.CurValueText + Environment.NewLine;
				}
			}
		}

		/// <summary>
		/// Builds an empty T through CreateEmpty only to read its ArgPropNames. Each name is padded
		/// to the longest name plus two; for example, "Source" and "Target" give width 8. Each
		/// value is read from args at position index+3, which skips the three leading worker items.
		/// </summary>
		public void AddCommandlineArgInfo<T>(string[] args) where T : ToolLogicBase
		{
			var tType = typeof(T);
			var gT = ToolLogicBase.CreateEmpty(tType);
			if(gT.ArgPropNames.Length > 0)
			{ 
				this.CommandLineInfo += "Commandline arguments:" + Environment.NewLine;


				var index = -1;
				var maxLength = gT.ArgPropNames.Select(t => t.Length).Max() + 2;
				foreach (var prop in gT.ArgPropNames)
				{
					index++;
					var val = Lib.GetItemFromIndex(args, index+3, string.Empty);
					var regel = " " + prop.PadRight(maxLength) + val;
					this.CommandLineInfo += regel + Environment.NewLine;
				}
			}
		}
		#endregion
	}
}

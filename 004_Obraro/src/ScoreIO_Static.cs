/*
 * Expands "_{KEYWORD:params}_" commands inside text into values: score counters, group totals,
 * percentages, text fields, directories, object counters and ranking lines. ProcessCommands keeps
 * running ReplaceDataCommand, which replaces the first complete command on each pass, until the
 * text stops changing. Score-related commands read through the static ScoreIO lookups in the other
 * part of the class. Object and ranking commands need a VoorwerpManager; without one they yield
 * fixed strings. GetIntStartWaarde and GetTekstStartWaarde use this to turn a configured start
 * value into a number or text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obraro
{
    public partial class ScoreIO
    {
        /// <summary>
        /// Null or empty returns the default. A SCORE, SCORE% or TOTAAL command is run and its
        /// result parsed; any other text is parsed as a plain number, with the default used when
        /// parsing fails.
        /// </summary>
        public static int GetIntStartWaarde(string cmd, int defaultValue)
        {
            int ret = defaultValue;

            if (string.IsNullOrEmpty(cmd))
                return ret;

            if (IsIntStartWaardeCmd(cmd))
            {
                // Called without a manager or source item, so only commands that need neither give
                // real values here.
                string res = ProcessCommands(cmd, null, null);
                ret = XmlHelper.GetIntValue(res, defaultValue);
            }
            else
                ret = XmlHelper.GetIntValue(cmd, defaultValue);

            return ret;
        }
        /// <summary>
        /// Only a TEKST command is run; any other non-empty text is returned as it stands.
        /// </summary>
        public static string GetTekstStartWaarde(string cmd, string defaultValue)
        {
            string ret = defaultValue;

            if (string.IsNullOrEmpty(cmd))
                return ret;

            if (IsTekstStartWaardeCmd(cmd))
                ret = ProcessCommands(cmd, null, null);
            else
                ret = cmd;

            return ret;
        }

        /// <summary>
        /// Each pass changes at most one command, so the loop repeats until the text is stable.
        /// This also expands commands that appear in a value put in by an earlier pass.
        /// </summary>
        public static string ProcessCommands(string value, VoorwerpManager voorwerpen, ICommandProcessing commandSrc)
        {
            string sourcecopy = string.Empty;
            string source = value;

            while (source != sourcecopy)
            {
                sourcecopy = source;
                source = ReplaceDataCommand(source, voorwerpen, commandSrc);
            }

            return source;
        }
        /// <summary>
        /// Finds the first complete command, works out its replacement from the keyword, and
        /// substitutes it. Text without a complete start and end pair is returned unchanged.
        /// </summary>
        static string ReplaceDataCommand(string source, VoorwerpManager voorwerpen, ICommandProcessing sourceItem)
        {
            string ret = source;

            int start = source.IndexOf(cCmdStart);
            int eind = source.IndexOf(cCmdEind);
            if (start < eind && start >= 0 && eind >= 0)
            {
                // Example: in "a_{SCORE:f/g/c}_b" start is 1 and eind is 14, so command is
                // "_{SCORE:f/g/c}_" and subcommand is "SCORE:f/g/c".
                string command = source.Substring(start, eind - start + 2);
                string subcommand = command.Substring(2, command.Length - 4);
                // subcommando's zijn op te delen  in een sleutelwoord en een parameterwaarde, gescheiden door ":"
                if (subcommand.ToUpper().IndexOf(cmdDir + ":") == 0)
                {
                    // deze sleutelwaarde identificeer een directory
                    subcommand = subcommand.Substring(cmdDir.Length + 1); // strip de "Dir:" af
                    // DIR values other than CONFIG, XAML or PLAATJE are left as written, so the
                    // command becomes that text.
                    if (subcommand.ToUpper() == cmdDirConfig)
                        subcommand = StartupPars.DataDir;
                    else if (subcommand.ToUpper() == cmdDirXAML)
                        subcommand = sourceItem.XamlDir;
                    else if (subcommand.ToUpper() == cmdDirPLAATJE)
                        subcommand = sourceItem.PlaatjesDir;
                }
                else if (subcommand.ToUpper().IndexOf(cmdScore + ":") == 0)
                {
                    subcommand = subcommand.Substring(cmdScore.Length + 1); // strip de "Score:" af
                    // The rest of the command is "file/group/code[/default]".
                    subcommand = DoCmdGetScore(subcommand);
                }
                else if (subcommand.ToUpper().IndexOf(cmdtekst + ":") == 0)
                {
                    subcommand = subcommand.Substring(cmdtekst.Length + 1); // strip de "tekst:" af
                    // The rest of the command is "file/group/code[/field[/default text]]".
                    subcommand = DoCmdGetTekst(subcommand);
                }
                else if (subcommand.ToUpper().IndexOf(cmdScorePerc + ":") == 0)
                {
                    subcommand = subcommand.Substring(cmdScorePerc.Length + 1); // strip de "Score%:" af
                    // The rest of the command is "file/group/code"; a group total of 0 gives the
                    // empty string.
                    subcommand = GetScorePerc(subcommand);
                }
                else if (subcommand.ToUpper().IndexOf(cmdTotaal + ":") == 0)
                {
                    subcommand = subcommand.Substring(cmdTotaal.Length + 1); // strip de "Totaal:" af
                    // The rest of the command is "file/group".
                    subcommand = DoCmdGetTotaal(subcommand);
                }
                else if (subcommand.ToUpper().IndexOf(cmdTeller + ":") == 0)
                {
                    // Without an object manager a fixed string replaces the command, so the text
                    // can still be expanded.
                    if (voorwerpen == null)
                        subcommand = "7";
                    else
                    {
                        subcommand = subcommand.Substring(cmdTeller.Length + 1); // strip de "Teller:" af
                        subcommand = GetTeller(subcommand, voorwerpen, sourceItem);
                    }
                }
                else if (subcommand.ToUpper().IndexOf(cmdRankItemsTop + ":") == 0)
                {
                    // Top-list and new-score commands both go to GetRankItems; the boolean picks
                    // the list.
                    if (voorwerpen == null)
                        subcommand = "2";
                    else
                    {
                        subcommand = subcommand.Substring(cmdRankItemsTop.Length + 1); // strip de "RankItemsTop:" af
                        subcommand = GetRankItems(subcommand, voorwerpen, sourceItem, true);
                    }
                }
                else if (subcommand.ToUpper().IndexOf(cmdRankItemNew + ":") == 0)
                {
                    if (voorwerpen == null)
                        subcommand = "2";
                    else
                    {
                        subcommand = subcommand.Substring(cmdRankItemNew.Length + 1); // strip de "RankItemNew:" af
                        subcommand = GetRankItems(subcommand, voorwerpen, sourceItem, false);
                    }
                }
                else if (subcommand.ToUpper().IndexOf(cmdRankItemCount + ":") == 0)
                {
                    // Counts come straight from the manager's ranking scores; no parameters are
                    // read.
                    if (voorwerpen == null)
                        subcommand = "11";
                    else
                        subcommand = voorwerpen.RankingScores.TotalScoreCount.ToString();
                }
                // Replace swaps every occurrence of this exact command text in one pass. A command
                // with an unknown keyword is replaced by its inner text without markers; for
                // example "_{FOO:x}_" becomes "FOO:x", so it is not matched again.
                ret = source.Replace(command, subcommand);
            }
            return ret;
        }
        /// <summary>
        /// Fewer than three parts gives "0"; an optional fourth part is the default, and 0 is used
        /// when it does not parse.
        /// </summary>
        private static string DoCmdGetScore(string parString)
        {
            string sVal = "0";
            if (parString != null)
            {
                string[] pars = parString.Split('/');
                if (pars != null && pars.Length >= 3)
                {
                    string groepnaam = pars[0];
                    string tag = pars[1];
                    string code = pars[2];
                    int defaultValue = (pars.Length >= 4 ? XmlHelper.GetIntValue(pars[3], 0) : 0);
                    sVal = GetScoreWaarde(groepnaam, tag, code, defaultValue).ToString();
                }
            }
            return sVal;
        }
        /// <summary>
        /// Fewer than three parts gives the empty string. Field number 0, which is used when the
        /// fourth part is absent, reads the Waarde attribute instead of a VeldN field.
        /// </summary>
        private static string DoCmdGetTekst(string parString)
        {
            string sVal = string.Empty;
            if (parString != null)
            {
                string[] pars = parString.Split('/');
                if (pars != null && pars.Length >= 3)
                {
                    string groepnaam = pars[0];
                    string tag = pars[1];
                    string code = pars[2];
                    int veldnummer = (pars.Length >= 4 ? XmlHelper.GetIntValue(pars[3], 0) : 0);
                    string defaultValue = (pars.Length >= 5 ? pars[4] : string.Empty);
                    // het veld is afhankelijk van het argument veldnummer.
                    sVal = GetTekstWaarde(groepnaam, tag, code, veldnummer, defaultValue);
                }
            }
            return sVal;
        }
        /// <summary>
        /// Fewer than two parts gives "0"; extra parts are ignored.
        /// </summary>
        private static string DoCmdGetTotaal(string parString)
        {
            string sVal = "0";
            if (parString != null)
            {
                string[] pars = parString.Split('/');
                if (pars != null && pars.Length >= 2)
                {
                    string groepnaam = pars[0];
                    string tag = pars[1];
                    sVal = GetGroepScoreWaarde(groepnaam, tag).ToString();
                }
            }
            return sVal;
        }
        /// <summary>
        /// Needs exactly "objectID/counterID"; any other shape gives the empty string.
        /// </summary>
        private static string GetTeller(string command, VoorwerpManager voorwerpen, ICommandProcessing sourceItem)
        {
            string ret = string.Empty;

            if (command != null)
            {
                string[] pars = command.Split('/');
                // format van het commando = voorwerpID/tellerID. De eerste parameter mag leeg zijn en dan wordt de defaultwaarde genomen
                if (pars != null && pars.Length == 2)
                {
                    // An empty object ID falls back to the TellerID of the item whose text is
                    // being processed.
                    string bronVoorwerpID = pars[0];
                    if (bronVoorwerpID == string.Empty)
                        bronVoorwerpID = sourceItem.TellerID;
                    string tellerID = pars[1];
                    ret = voorwerpen.GetTellerVeldTekst(bronVoorwerpID, tellerID);
                }
            }
            return ret;
        }

        /// <summary>
        /// Needs exactly one part, the script name. Each score in the chosen list becomes one line
        /// from the script's function, and the lines are joined with CRLF.
        /// </summary>
        static string GetRankItems(string command, VoorwerpManager voorwerpen, ICommandProcessing voorwerp, bool isTopItems)
        {
            string ret = string.Empty;

            if (command != null)
            {
                string[] pars = command.Split('/');
                // format van het commando = naam
                if (pars != null && pars.Length == 1)
                {
                    string naam = pars[0];
                    ScriptFunction function = voorwerpen.GetRankScriptFunction(naam, voorwerp.XamlDir);
                    // The top list comes from GetTopList; otherwise the values of NewScores are
                    // used.
                    List<RangScore> toBeProcessed = isTopItems ? voorwerpen.RankingScores.GetTopList() : voorwerpen.RankingScores.NewScores.Values.ToList();
                    // Without a usable script (missing file, no class Calc) no line is made.
                    if (function == null)
                    {
                        toBeProcessed.Clear();
                    }

                    foreach (var item in toBeProcessed)
                    {
                        // The separator is added only between lines, so there is no trailing
                        // newline.
                        if (ret.Length > 0)
                            ret += "\r\n";
                        ret += function.Evaluate(item.Rank, item.Naam, item.Value, isTopItems, item.IsNew, item.NameIsUpdated);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Needs exactly "file/group/code". Example: value 1 out of a total of 4 gives "25"; a
        /// total of 0 gives the empty string.
        /// </summary>
        static string GetScorePerc(string command)
        {
            string ret = string.Empty;

            if (command != null)
            {
                string[] pars = command.Split('/');
                if (pars != null && pars.Length == 3)
                {
                    int waarde = GetScoreWaarde(pars[0], pars[1], pars[2], 0);
                    int totaal = GetGroepScoreWaarde(pars[0], pars[1]);
                    if (totaal != 0)
                        ret = Math.Round(((100d * waarde) / totaal)).ToString();
                }
            }
            return ret;
        }
    }
}

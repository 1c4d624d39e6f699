/*
 * Keeps score counters in one XML file per name under the data directory and reads, changes and
 * saves them, with one cached instance per file name. Each file has a Scores root, one child
 * element per group, and Teller elements in each group that are keyed by a Code attribute and
 * carry a numeric Waarde attribute plus optional VeldN text attributes. The static methods take a
 * slash-separated data path, open the cached instance through Open, and then call the instance
 * read or set methods; writes must be followed by Write to reach disk. The file also parses
 * commands of the form "_{KEYWORD:params}_" found inside text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Microsoft.Surface.Presentation.Controls;
using Obraro;

namespace Obraro
{
    public partial class ScoreIO : IWisbaar
    {
        /// <summary>
        /// These names are the XML layout: root element, counter element, key attribute, value
        /// attribute, and the prefix for numbered text fields, which become "Veld1", "Veld2" and so
        /// on.
        /// </summary>
        public const string ndRoot = "Scores";
        public const string ndTeller = "Teller";
        public const string attCode = "Code";
        public const string attWaarde = "Waarde";
        public const string attVeld = "Veld";
        /// <summary>
        /// Both markers are two characters long, and the command-slicing code in both parts of the
        /// class relies on that length.
        /// </summary>
        public const string cCmdStart = "_{";
        public const string cCmdEind = "}_";
        /// <summary>
        /// Keywords are compared with the uppercased text after the start marker, so a command may
        /// use any letter case; each keyword is followed by ":" in a command.
        /// </summary>
        public const string cmdDir = "DIR";
        public const string cmdDirConfig = "CONFIG";
        public const string cmdDirXAML = "XAML";
        public const string cmdDirPLAATJE = "PLAATJE";
        public const string cmdScore = "SCORE";
        public const string cmdScorePerc = "SCORE%";
        public const string cmdTotaal = "TOTAAL";
        public const string cmdtekst = "TEKST";
        public const string cmdTeller = "TELLER";
        public const string cmdRankItemsTop = "RANKITEMSTOP";
        public const string cmdRankItemNew = "RANKITEMSNEW";
        public const string cmdRankItemCount = "RANKITEMCOUNT";

        public const string cConfigPad = "configpad";


        /// <summary>
        /// KeyWords is the accepted set for ValideerCommandKeyWords; the two shorter lists decide
        /// which commands IsIntStartWaardeCmd and IsTekstStartWaardeCmd recognise.
        /// </summary>
        public static string[] KeyWords = new string[] { cmdDir, cmdScore, cmdScorePerc, cmdTotaal, cmdTeller, cmdtekst, cmdRankItemsTop, cmdRankItemNew, cmdRankItemCount };
        public static string[] IntStartWaardeKeyWords = new string[] { cmdScore, cmdScorePerc, cmdTotaal };
        public static string[] TekstStartWaardeKeyWords = new string[] { cmdtekst };

        /// <summary>
        /// Set once in the constructor; Write saves to this path.
        /// </summary>
        public string FilePad { get; private set; }
        public string FileNameWithoutExt { get; private set; }

        /// <summary>
        /// The in-memory document that every read and write works on. It becomes null after
        /// Vernietig, after which the set methods and Write do nothing.
        /// </summary>
        private XmlDocument _data = new XmlDocument();


        // constructor is private.
        private ScoreIO(string fileNameWithoutExt)
        {
            // The path is data directory plus name plus ".xml"; a missing or unreadable file gives
            // an empty document with just the Scores root.
            string filepad = GetScoreFilePad(fileNameWithoutExt);
            FilePad = filepad;
            FileNameWithoutExt = fileNameWithoutExt;
            _data = GetScoreFileDoc(filepad);
        }

        public void Vernietig()
        {
            _data = null;
        }

        #region score lezen

        /// <summary>
        /// Reads the Waarde attribute of the counter with this code in this group, through the
        /// absolute XPath from GetXPadTeller.
        /// </summary>
        public int GetScoreWaarde(string scoreGroep, string scoreCode, int defaultValue)
        {
            string xPad = GetXPadTeller(scoreGroep, scoreCode);
            XmlNode teller = GetTellerNode(xPad);
            return XmlHelper.GetIntAttributeValue(teller, attWaarde, defaultValue);
        }
        /// <summary>
        /// Field number 0 reads the Waarde attribute itself, so the numeric value can also be read
        /// as text; any other number n reads attribute "Veldn".
        /// </summary>
        public string GetScoreTekst(string scoreGroep, string scoreCode, int veldNummer, string defaultValue)
        {
            string xPad = GetXPadTeller(scoreGroep, scoreCode);
            XmlNode teller = GetTellerNode(xPad);
            string attNaam = attVeld + veldNummer.ToString();
            if (veldNummer == 0)
                attNaam = attWaarde;
            return XmlHelper.GetStringAttribute(teller, attNaam, defaultValue);
        }
        /// <summary>
        /// Sums Waarde over every counter in the group; a counter without a readable Waarde adds 0,
        /// and a group with no counters gives 0.
        /// </summary>
        public int GetGroepScoreWaarde(string scoreGroep)
        {
            int res = 0;
            string xPad = GetXPadGroep(scoreGroep);
            XmlNodeList tellers = GetTellerNodes(xPad);
            if (tellers != null)
            {
                foreach (XmlNode teller in tellers)
                {
                    int waarde = XmlHelper.GetIntAttributeValue(teller, attWaarde, 0);
                    res += waarde;
                }
            }
            return res;
        }

        /// <summary>
        /// Goes through Open, so repeated calls for the same name reuse one cached document instead
        /// of reloading the file.
        /// </summary>
        public static int GetScoreWaarde(string fileNameWithoutExt, string scoreGroep, string scoreCode, int defaultValue)
        {
            ScoreIO score = Open(fileNameWithoutExt);
            return score.GetScoreWaarde(scoreGroep, scoreCode, defaultValue);
        }
        /// <summary>
        /// The data path must split into exactly three parts, "file/group/code"; any other shape,
        /// or null, returns the default unchanged.
        /// </summary>
        public static int GetScoreWaarde(string dataPad, int defaultWaarde)
        {
            int ret = defaultWaarde;
            if (dataPad != null)
            {
                string[] pars = dataPad.Split('/');
                if (pars != null && pars.Length == 3)
                {
                    string codePad = pars[0];
                    string groep = pars[1];
                    string score = pars[2];
                    ret = GetScoreWaarde(codePad, groep, score, defaultWaarde);
                }
            }
            return ret;
        }
        public static string GetTekstWaarde(string fileNameWithoutExt, string scoreGroep, string scoreCode, int veldNummer, string defaultValue)
        {
            ScoreIO score = Open(fileNameWithoutExt);
            return score.GetScoreTekst(scoreGroep, scoreCode, veldNummer, defaultValue);
        }
        /// <summary>
        /// The percentage is this counter's share of the group total, rounded to a whole number.
        /// Example: value 1 in a group totalling 3 gives 33.33, returned as 33. A total of 0
        /// returns 0.
        /// </summary>
        public static int GetScoreWaardePerc(string fileNameWithoutExt, string scoreGroep, string scoreCode)
        {
            ScoreIO score = Open(fileNameWithoutExt);
            int scorewaarde = score.GetScoreWaarde(scoreGroep, scoreCode, 0);
            int totaal = score.GetGroepScoreWaarde(scoreGroep);
            int res = totaal != 0 ? (int)Math.Round(100.0 * scorewaarde / totaal) : 0;
            return res;
        }
        public static int GetGroepScoreWaarde(string fileNameWithoutExt, string scoreGroep)
        {
            ScoreIO score = Open(fileNameWithoutExt);
            return score.GetGroepScoreWaarde(scoreGroep);
        }
        /// <summary>
        /// Accepts text such as "_{score:file/group/code/5}_" and returns the counter value as
        /// text; the markers are optional and the "score:" prefix must match exactly, case
        /// included. When the prefix is absent, there are fewer than three parts, or one of the
        /// first three is empty, the result is the empty string.
        /// </summary>
        public static string GetSubstWaarde(string substString)
        {
            string ret = string.Empty;

            if (substString != null)
            {
                string s = substString;
                if (s.IndexOf(cCmdStart) == 0)
                    s = s.Substring(cCmdStart.Length);
                // A string shorter than the end marker is skipped by the length check.
                if (s.Length >= cCmdEind.Length && s.IndexOf(cCmdEind) == s.Length - cCmdEind.Length)
                    s = s.Substring(0, s.Length - cCmdEind.Length);
                if (s.IndexOf("score:") == 0)
                {
                    s = s.Substring("score:".Length); // strip de score: af
                    string[] pars = s.Split('/');
                    if (pars != null && pars.Length >= 3)
                    {
                        string groepnaam = pars[0];
                        string tag = pars[1];
                        string code = pars[2];
                        // An optional fourth part is the default; if it does not parse, or is
                        // absent, the default is 0.
                        int defaultValue = (pars.Length > 3 ? XmlHelper.GetIntValue(pars[3], 0) : 0);
                        if (groepnaam != null && groepnaam != string.Empty && tag != null && tag != string.Empty && code != null && code != string.Empty)
                            ret = GetScoreWaarde(groepnaam, tag, code, defaultValue).ToString();
                    }
                }
            }
            return ret;
        }


        /// <summary>
        /// True only when the value is wrapped in the command markers and its keyword is SCORE,
        /// SCORE% or TOTAAL, so GetIntStartWaarde knows to run the command rather than parse the
        /// text as a number.
        /// </summary>
        public static bool IsIntStartWaardeCmd(string value)
        {
            bool ret = false;

            if (Lib.IsBetween(value, cCmdStart, cCmdEind))
            {
                string kw = GetKeyWordFromCmd(value);
                ret = Lib.BevatString(IntStartWaardeKeyWords, kw);
            }
            return ret;
        }
        public static bool IsTekstStartWaardeCmd(string value)
        {
            bool ret = false;

            if (Lib.IsBetween(value, cCmdStart, cCmdEind))
            {
                string kw = GetKeyWordFromCmd(value);
                ret = Lib.BevatString(TekstStartWaardeKeyWords, kw);
            }
            return ret;
        }

        /// <summary>
        /// Collects the commands in the text in order: each pass takes the first command, records
        /// it and cuts it out of the working copy. The loop ends when a pass changes nothing, which
        /// happens once no complete start-end pair remains.
        /// </summary>
        public static List<string> GetCommands(string value)
        {
            var ret = new List<string>();

            string last = string.Empty;
            string cur = value;

            while (cur != last)
            {
                last = cur;
                string cmd = GetNextCommand(cur);
                if (!string.IsNullOrEmpty(cmd))
                    ret.Add(cmd);
                if (!string.IsNullOrEmpty(cmd))
                {
                    // IndexOf finds the first occurrence, so a command that appears twice is
                    // removed and recorded once per pass and shows up twice in the result.
                    int idx = cur.IndexOf(cmd);
                    if (idx > -1)
                        cur = cur.Substring(0, idx) + cur.Substring(idx + cmd.Length); // strip de substring af.
                }
            }

            return ret;
        }
        /// <summary>
        /// Returns every command whose keyword matches none of KeyWords; the comparison goes
        /// through IsGelijk, and an empty list means all keywords were recognised.
        /// </summary>
        public static List<string> ValideerCommandKeyWords(string value)
        {
            var ret = new List<string>();

            var cmds = GetCommands(value);

            foreach (string cmd in cmds)
            {
                string kw = Lib.Tekst.GetBlok(cmd, cCmdStart, ":");
                string value_kw = KeyWords.FirstOrDefault(x => x.IsGelijk(kw));
                if (value_kw == null)
                    ret.Add(cmd);
            }
            return ret;
        }
        /// <summary>
        /// Null or empty input gives the empty string; otherwise the keyword is the block that
        /// Lib.Tekst.GetBlok takes with the start marker and ":" as bounds.
        /// </summary>
        public static string GetKeyWordFromCmd(string commando)
        {
            string ret = string.Empty;

            if (!string.IsNullOrEmpty(commando))
                ret = Lib.Tekst.GetBlok(commando, cCmdStart, ":");

            return ret;
        }

        /// <summary>
        /// Uses the first start marker and the first end marker; if the end marker comes first or
        /// either is missing, the result is empty. The length uses the start marker's length, which
        /// equals the end marker's, so the end marker is included.
        /// </summary>
        private static string GetNextCommand(string source)
        {
            string ret = string.Empty;

            int start = source.IndexOf(cCmdStart);
            int eind = source.IndexOf(cCmdEind);
            if (start < eind && start >= 0 && eind >= 0)
                ret = source.Substring(start, eind - start + cCmdStart.Length);

            return ret;
        }
        #endregion

        #region score schrijven

        /// <summary>
        /// verhoog de score van het opgegeven item met de opgegeven waarde.
        /// </summary>
        /// <param name="groepnaam"></param>
        /// <param name="code"></param>
        /// <param name="stap"></param>
        public void Increase(string groepnaam, string code, int stap)
        {
            // Each missing level (root, group, counter) is created on the way down, so
            // incrementing a code that has never been seen starts it from 0.
            if (_data != null)
            {
                XmlElement root = _data.DocumentElement;
                if (root == null)
                {
                    root = _data.CreateElement(ndRoot);
                    _data.AppendChild(root);
                }
                // The group name is used as an XPath step from the root, so it must be a valid
                // element name.
                XmlElement groep = root.SelectSingleNode(groepnaam) as XmlElement;
                if (groep == null)
                {
                    groep = _data.CreateElement(groepnaam);
                    root.AppendChild(groep);
                }
                string xPad = GetXPadTeller(code);
                XmlElement teller = groep.SelectSingleNode(xPad) as XmlElement;
                if (teller == null)
                {
                    teller = _data.CreateElement(ndTeller);
                    teller.SetAttribute(attCode, code);
                    groep.AppendChild(teller);
                }
                // A missing or unreadable Waarde counts as 0. Example: Waarde "5" with stap 2 is
                // stored as "7".
                int score = XmlHelper.GetIntAttributeValue(teller, attWaarde, 0);
                string scorestring = (score + stap).ToString();
                teller.SetAttribute(attWaarde, scorestring);
            }
        }
        /// <summary>
        /// Stel de score van het opgegeven item in.
        /// </summary>
        /// <param name="groepnaam"></param>
        /// <param name="code"></param>
        /// <param name="value"></param>
        public void SetValue(string groepnaam, string code, int value)
        {
            DoSetTekstValue(groepnaam, code, attWaarde, value.ToString());
        }

        /// <summary>
        /// Stel de tekst van het  extra tekstveld van het opgegeven  item in.
        /// </summary>
        /// <param name="groepnaam"></param>
        /// <param name="code"></param>
        /// <param name="veldNummer"></param>
        /// <param name="value"></param>
        public void SetVeldTekst(string groepnaam, string code, int veldNummer, string value)
        {
            DoSetTekstValue(groepnaam, code, attVeld + veldNummer.ToString(), value);
        }
        /// <summary>
        /// Shared by SetValue and SetVeldTekst. It walks and creates the same root, group and
        /// counter path as Increase, then overwrites the named attribute with the given text.
        /// </summary>
        private void DoSetTekstValue(string groepnaam, string code, string waardeAttribuut, string waardeTekst)
        {
            if (_data != null)
            {
                XmlElement root = _data.DocumentElement;
                if (root == null)
                {
                    root = _data.CreateElement(ndRoot);
                    _data.AppendChild(root);
                }
                XmlElement groep = root.SelectSingleNode(groepnaam) as XmlElement;
                if (groep == null)
                {
                    groep = _data.CreateElement(groepnaam);
                    root.AppendChild(groep);
                }
                string xPad = GetXPadTeller(code);
                XmlElement teller = groep.SelectSingleNode(xPad) as XmlElement;
                if (teller == null)
                {
                    teller = _data.CreateElement(ndTeller);
                    teller.SetAttribute(attCode, code);
                    groep.AppendChild(teller);
                }
                teller.SetAttribute(waardeAttribuut, waardeTekst);
            }
        }

        /// <summary>
        /// Saves the whole cached document to FilePad with indentation, replacing the file; until
        /// this runs, changes exist only in memory.
        /// </summary>
        public void Write()
        {
            if (_data != null)
            {
                try
                {
                    var writer = new XmlTextWriter(FilePad, null);
                    writer.Formatting = Formatting.Indented;

                    _data.Save(writer);
                    writer.Flush();
                    writer.Close();
                }
                catch
                {
                    // laten we het even negeren
                }
            }
        }


        /// <summary>
        /// schrijf de waarde gedef. in het datapad op het schrijfpad.
        /// </summary>
        /// <param name="datapad">datapad</param>
        /// <param name="value">waarde</param>
        public static void WriteScore(string datapad, int value)
        {
            if (datapad != null)
            {
                // Only a path of exactly three parts, "file/group/code", is written; anything else
                // is left alone without an error.
                string[] pars = datapad.Split('/');
                if (pars != null && pars.Length == 3)
                {
                    ScoreIO score = Open(pars[0]);
                    score.SetValue(pars[1], pars[2], value);
                    score.Write();
                }
            }
        }
        /// <summary>
        /// Verhoog de waarde met 1. 
        /// </summary>
        /// <param name="datapad"></param>
        public static void IncreaseScore(string datapad)
        {
            if (datapad != null)
            {
                string[] pars = datapad.Split('/');
                if (pars != null && pars.Length == 3)
                {
                    // The read and the write go through the same cached instance, so the value
                    // read is the in-memory one, which includes unsaved changes.
                    int waarde = GetScoreWaarde(datapad, 0);
                    // verhoog met 1
                    waarde++;
                    ScoreIO score = Open(pars[0]);
                    score.SetValue(pars[1], pars[2], waarde);
                    score.Write();
                }
            }
        }


        /// <summary>
        /// Stel de waarde v.h. tekstveld van het opgegeven item in.
        /// </summary>
        /// <param name="datapad">datapad</param>
        /// <param name="veldNummer">1, 2 of 3</param>
        /// <param name="waarde">de waarde van het veld</param>
        public static void WriteVeld(string datapad, int veldNummer, string waarde)
        {
            // Like WriteScore, each call saves the whole file straight away.
            if (datapad != null)
            {
                string[] pars = datapad.Split('/');
                if (pars != null && pars.Length == 3)
                {
                    ScoreIO score = Open(pars[0]);
                    score.SetVeldTekst(pars[1], pars[2], veldNummer, waarde);
                    score.Write();
                }
            }
        }

        #endregion


        #region xpathfuncties
        /// <summary>
        /// Bepaal de XPath naar een teller.
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetXPadTeller(string code)
        {
            // Relative to a group element. Example: code "A1" gives "Teller[@Code='A1']".
            return ndTeller + @"[@" + attCode + @"='" + code + @"']";
        }
        /// <summary>
        /// Bepaal de XPath naar een teller.
        /// </summary>
        /// <param name="scoreGroep"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetXPadTeller(string scoreGroep, string code)
        {
            // Absolute from the document root. Example: group "Spel", code "A1" gives
            // "/Scores/Spel/Teller[@Code='A1']".
            return @"/" + ndRoot + @"/" + scoreGroep + @"/" + GetXPadTeller(code);
        }
        /// <summary>
        /// Returns null when the document has been released by Vernietig; otherwise it searches
        /// from the document element with the given XPath.
        /// </summary>
        private XmlNode GetTellerNode(string xPath)
        {
            XmlNode ret = null;
            if (_data != null)
                ret = XmlHelper.GetNodeFromXPath(_data.DocumentElement, xPath);
            return ret;
        }
        private XmlNodeList GetTellerNodes(string xPath)
        {
            XmlNodeList ret = null;
            if (_data != null)
                ret = XmlHelper.GetNodesFromXPath(_data.DocumentElement, xPath);
            return ret;
        }
        /// <summary>
        /// Bepaal de XPath naar alle tellers.
        /// </summary>
        /// <param name="scoreGroep"></param>
        /// <returns></returns>
        public static string GetXPadGroep(string scoreGroep)
        {
            // Selects all counters of one group; GetGroepScoreWaarde sums their values.
            return @"/" + ndRoot + @"/" + scoreGroep + @"/" + ndTeller;
        }
        #endregion

        #region files en datastructuur
        /// <summary>
        /// Looks up the cache by file name using IsGelijk; on a miss it loads the file once and
        /// keeps the instance in the shared list until CloseAll.
        /// </summary>
        public static ScoreIO Open(string fileNameWithoutExt)
        {
            ScoreIO ret = _curItems.FirstOrDefault(x => fileNameWithoutExt.IsGelijk(x.FileNameWithoutExt));
            if (ret == null)
            {
                ret = new ScoreIO(fileNameWithoutExt);
                _curItems.Add(ret);
            }
            return ret;
        }
        /// <summary>
        /// Hands the shared list of open instances to Wisser.RuimopLijst; later calls to Open then
        /// find no cached instance for any name.
        /// </summary>
        public static void CloseAll()
        {
            Wisser.RuimopLijst(_curItems);
        }

        // functies om een filename met pad te krijgen
        /// <summary>
        /// Bepaal het pad
        /// </summary>
        /// <param name="fileNameWithoutExt"></param>
        /// <returns></returns>
        public static string GetScoreFilePad(string fileNameWithoutExt)
        {
            // Example: "punten" becomes "punten.xml" inside StartupPars.DataDir.
            string filename = fileNameWithoutExt + ".xml";
            string filepad = System.IO.Path.Combine(StartupPars.DataDir, filename);
            return filepad;
        }
        /// <summary>
        /// A load failure replaces the partly loaded document with a fresh one. When no root is
        /// present afterwards, a Scores root is added, so callers always get a document element.
        /// </summary>
        public static XmlDocument GetScoreFileDoc(string filePad)
        {
            XmlDocument doc = new XmlDocument();
            if (string.IsNullOrEmpty(filePad) == false && ObraroFile.Exists(filePad))
            {
                try
                {
                    doc.Load(filePad);
                }
                catch
                {
                    doc = new XmlDocument();
                }
            }
            if (doc.DocumentElement == null)
            {
                XmlElement root = doc.CreateElement(ndRoot);
                doc.AppendChild(root);
            }

            return doc;
        }
        #endregion

        /// <summary>
        /// Shared cache behind Open: one instance per file name for the whole process.
        /// </summary>
        static List<ScoreIO> _curItems = new List<ScoreIO>();
    }
}

/*
 * Merges a tree of text templates with data records into one output text. Create loads the root
 * template and every template reachable through tokens that name scenario templates, works out
 * each template's record tokens, and can load record sets from XML files; AddRecord can add
 * records afterwards. MergeTemplate walks the tree from the root: each record of a template fills
 * that template's record tokens, and each sub-template token is replaced by the sub-template
 * merged once per matching record. Records are tied to their parent record through an Afdeling
 * index path that grows by one position per nesting level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// Instances come only from Create, because the constructor is private; Create fills the three
    /// dictionaries that every merge reads.
    /// </summary>
    public class TemplateMerger
    {
        /// <summary>
        /// Template text keyed by template name, holding every template reached from the root while
        /// reading.
        /// </summary>
        private Dictionary<string, string> _templates;
        /// <summary>
        /// For each template, the ordered token keys that are filled from record fields. Position i
        /// in this list takes field i of a record, so the order matters.
        /// </summary>
        private Dictionary<string, List<string>> _recordTokenKeys;
        /// <summary>
        /// Record sets keyed by template name. Each record's Afdeling path says which parent record
        /// it belongs to.
        /// </summary>
        private Dictionary<string, List<CMergeRecord>> _records;

        public string RootTemplateNaam { get; private set; }
        /// <summary>
        /// Chooses which tokens GetTokenKeysFromTekst keeps. A token that matches a template name
        /// is a template token, and any other token is a record token.
        /// </summary>
        public enum enumScenarioTokenFilter { Alle, AlleenRecordTokens, AlleenTemplateTokens }

        /// <summary>
        /// Element and attribute names that both LeesRecordsFromXml and RecordsToXml use, so a set
        /// written by one can be read back by the other.
        /// </summary>
        public const string ndTemplateData = "TemplateData";
        public const string ndRecord = "Record";
        public const string attVeld = "Veld";
        public const string attAfdeling = "Afdeling";

        private TemplateMerger()
        {
            _templates = new Dictionary<string, string>();
            _recordTokenKeys = new Dictionary<string, List<string>>();
            _records = new Dictionary<string, List<CMergeRecord>>();
        }

        /// <summary>
        /// The name is matched against the stored keys with Lib.IsGelijk rather than a direct
        /// dictionary lookup. A null, empty or unknown name gives an empty string.
        /// </summary>
        public string GetTemplateTekst(string naam)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(naam))
            {
                string key = _templates.Keys.FirstOrDefault((x) => Lib.IsGelijk(x, naam));
                if(!string.IsNullOrEmpty(key))
                {
                    result = _templates[key];
                }
            }
            return result;
        }
        /// <summary>
        /// Starts the recursive merge at the root, at depth 0 with an empty Afdeling path, so only
        /// the root template's first record is used.
        /// </summary>
        public static string MergeTemplate(TemplateMerger merger, ScenarioStartData data)
        {
            return GetTekst(merger.RootTemplateNaam, 0, new int[] { }, merger._templates, merger._recordTokenKeys, merger._records, data);
        }
        /// <summary>
        /// Builds a record with one field per entry of velden and adds it to the set of the
        /// template matched by Lib.IsGelijk. A new set is created under the given name if none
        /// exists. A null velden adds nothing, a null afdeling becomes an empty path, and adding
        /// the same values twice gives two records.
        /// </summary>
        public void AddRecord(string templateNaam, string[] velden, int[] afdeling = null)
        {
            if (velden != null)
            {
                int[] newAfdeling = afdeling == null ? new int[] { } : afdeling;
                CMergeRecord nieuwRecord = new CMergeRecord(velden.Count(), newAfdeling);
                int i = -1;
                foreach (string v in velden)
                {
                    i++;
                    nieuwRecord.Add(i, velden[i]);
                }
                string key = _records.Keys.FirstOrDefault((x) => Lib.IsGelijk(x, templateNaam));
                if(key == null)
                {
                    key = templateNaam;
                    _records.Add(key, new List<CMergeRecord>());
                }
                _records[key].Add(nieuwRecord);
            }
        }
        /// <summary>
        /// Returns null for a null scenario. The order of steps matters: templates are read first,
        /// file names inside them are corrected next, and the record tokens are then taken from the
        /// corrected text.
        /// </summary>
        public static TemplateMerger Create(ScenarioBase scenario, ScenarioStartData data, bool correctBestandenInTemplates, bool leesRecordFiles)
        {
            TemplateMerger result = null;
            if(scenario != null)
            {
                result = new TemplateMerger();
                result.RootTemplateNaam = scenario.RootTemplateName;
                Dictionary<string, string> lib = LeesTemplateTeksten(result.RootTemplateNaam, scenario, data);
                // This is a live view of lib's keys. Because of that, the token classification
                // below sees every template name that was loaded.
                Dictionary<string, string>.KeyCollection templateNamen = lib.Keys;
                result._templates = lib;
                if (correctBestandenInTemplates)
                {
                    CorrectBestandenInTemplates(scenario, result._templates);
                }
                // Record tokens for a template are the keys the scenario registers for it, then
                // any non-template tokens found in the text that are not in that list. For
                // example, registered keys [A] and text tokens A, B and a sub-template name give
                // [A, B].
                foreach (string key in templateNamen)
                {
                    List<string> regLijst = scenario.GetRecordTokenKeys(key);
                    string temp = GetTemplateTekst(key, result._templates);
                    List<string> temp1 = GetTokenKeysFromTekst(temp, templateNamen, enumScenarioTokenFilter.AlleenRecordTokens);
                    IEnumerable<string> temp2 = temp1.Where((x) => !Lib.BevatString(regLijst, x));
                    List<string> newRegLijst = new List<string>();
                    newRegLijst.AddRange(regLijst);
                    newRegLijst.AddRange(temp2);
                    result._recordTokenKeys.Add(key, newRegLijst);
                }
                if (leesRecordFiles)
                {
                    // This replaces the record dictionary as a whole. Records from files are
                    // therefore only for templates that were loaded and have a matching .xml file
                    // in the input directory.
                    result._records = LeesRecordFiles(result._templates, data.InputDir);
                }
            }
            return result;
        }
        /// <summary>
        /// Null or empty text gives an empty list. Otherwise the tokens that TokenHelper finds are
        /// filtered by whether they appear in templateNamen.
        /// </summary>
        public static List<string> GetTokenKeysFromTekst(string templateTekst, IEnumerable<string> templateNamen, enumScenarioTokenFilter tokenSoort)
        {
            List<string> result = new List<string>();
            if (!string.IsNullOrEmpty(templateTekst))
            {
                List<string> temp = TokenHelper.GetTokenKeysFromTemplate(templateTekst);
                if(tokenSoort == enumScenarioTokenFilter.AlleenRecordTokens)
                {
                    result.AddRange(temp.Where((x) => !Lib.BevatString(templateNamen, x)));
                }
                else if(tokenSoort == enumScenarioTokenFilter.AlleenTemplateTokens)
                {
                    result.AddRange(temp.Where((x) => Lib.BevatString(templateNamen, x)));
                }
                else
                {
                    result.AddRange(temp);
                }
            }
            return result;
        }
        private static bool FilePadBestaat(string pad)
        {
            return !string.IsNullOrEmpty(pad) && File.Exists(pad);
        }
        /// <summary>
        /// Returns the first index at which the two paths differ, or -1 if no difference is found.
        /// The loop runs over the longer length and reads both paths through Lib.GetItemFromIndex
        /// with 0 as its third argument. For example, [1,2] and [1,3] give 1.
        /// </summary>
        private static int GetAfdelingVerschil(int[] afdeling1, int[] afdeling2)
        {
            int result = -1;
            int hoogsteIndex = Math.Max(afdeling1.Length, afdeling2.Length);
            int i = -1;
            while (i < hoogsteIndex - 1)
            {
                i++;
                int item1 = Lib.GetItemFromIndex(afdeling1, i, 0);
                int item2 = Lib.GetItemFromIndex(afdeling2, i, 0);
                if (result == -1)
                {
                    if (item1 != item2) result = i;
                }
            }
            return result;
        }
        /// <summary>
        /// Merges one template at one depth and joins the results for all its matching records. At
        /// depth 1 the incoming path is empty, and at depth d it has d-1 positions.
        /// </summary>
        private static string GetTekst(string templateNaam, int diepte, int[] afdeling, Dictionary<string, string> allTemplates, Dictionary<string, List<string>> allRecordTokenKeys, Dictionary<string, List<CMergeRecord>> allRecords, ScenarioStartData data)
        {
            string result = string.Empty;
            string templateTekst = GetTemplateTekst(templateNaam, allTemplates);
            List<string> recordTokens = GetTemplateRecordTokenKeys(templateNaam, allRecordTokenKeys);
            List<string> templateTokens = GetTokenKeysFromTekst(templateTekst, allTemplates.Keys, enumScenarioTokenFilter.AlleenTemplateTokens);
            List<CMergeRecord> records = new List<CMergeRecord>();
            // The root level only uses the first record of its set. If there is no set, that
            // record is null and MergeRecord then replaces each record token with an empty string.
            if (diepte <= 0)
            {
                CMergeRecord rootRecord = GetRootRecord(templateNaam, allRecords);
                records.Add(rootRecord);
            }
            else
            {
                // Nested levels keep only the records whose Afdeling starts with the parent's
                // path. With an empty path, as at depth 1, every record of the template matches.
                List<CMergeRecord> subRecords = GetRecords(templateNaam, afdeling, allRecords);
                records.AddRange(subRecords);
            }
            int[] newAfdeling;
            if (diepte == 0)
            {
                newAfdeling = new int[] { };
            }
            else
            {
                // The child path copies the parent path and adds one slot set to -1. The loop
                // below increments that slot before each record, so the first record gets 0, the
                // next 1, and so on.
                newAfdeling = new int[afdeling.Length + 1];
                afdeling.CopyTo(newAfdeling, 0);
                newAfdeling[afdeling.Length] = -1;
            }
            // The enrichment object is looked up once per call and registered on data whether it
            // is null or not. It is then applied to each record's merged text after the
            // sub-templates are filled in.
            Verrijker verrijker = Verrijker.GetVerrijker(templateNaam, data.InputDir);
            data.RegisterTemplateVerrijking(templateNaam, verrijker);
            foreach (CMergeRecord record in records)
            {
                string newTemplateTekst = MergeRecord(templateTekst, recordTokens, record);
                // Example: at depth 1 the path [-1] becomes [0] for the first record and [1] for
                // the second. Sub-templates merged for the second record then only use records
                // whose Afdeling starts with 1. The same array is reused across iterations, and
                // nested calls copy it before extending it.
                if (diepte > 0 && diepte <= newAfdeling.Length)
                {
                    newAfdeling[diepte - 1]++;
                }
                newTemplateTekst = MergeSubTemplates(newTemplateTekst, templateTokens, diepte + 1, newAfdeling, allTemplates, allRecordTokenKeys, allRecords, data);
                if (verrijker != null)
                {
                    newTemplateTekst = verrijker.Verrijk(newTemplateTekst, "", data);
                }
                result += newTemplateTekst;
            }
            return result;
        }
        /// <summary>
        /// Fills record token i with field i of the record. A null record empties every record
        /// token, and a record with fewer fields than tokens gives empty text for the extra tokens.
        /// The replacement uses Regex with the full token as the pattern and ignores case.
        /// </summary>
        private static string MergeRecord(string templateTekst, List<string> recordTokens, CMergeRecord record)
        {
            string result = templateTekst;
            if (recordTokens != null)
            {
                int i = -1;
                while (i < recordTokens.Count - 1)
                {
                    i++;
                    string token = recordTokens[i];
                    string fullToken = TokenHelper.GetFullToken(token);
                    string newValue = record == null ? string.Empty : record.GetVeld(i);
                    templateTekst = Regex.Replace(templateTekst, fullToken, newValue, RegexOptions.IgnoreCase);
                }
            }
            return templateTekst;
        }
        /// <summary>
        /// Each sub-template token is merged recursively one level deeper, using the current
        /// record's path. It is then replaced in the text by plain, case-sensitive string
        /// replacement.
        /// </summary>
        private static string MergeSubTemplates(string templateTekst, List<string> templateTokens, int diepte, int[] afdeling, Dictionary<string, string> allTemplates, Dictionary<string, List<string>> allRecordTokenKeys, Dictionary<string, List<CMergeRecord>> allRecords, ScenarioStartData data)
        {
            string result = templateTekst;
            if (templateTokens != null)
            {
                int i = -1;
                while (i < templateTokens.Count - 1)
                {
                    i++;
                    string token = templateTokens[i];
                    string fullToken = TokenHelper.GetFullToken(token);
                    string subTemplateTekst = GetTekst(token, diepte, afdeling, allTemplates, allRecordTokenKeys, allRecords, data);
                    templateTekst = templateTekst.Replace(fullToken, subTemplateTekst);
                }
            }
            return templateTekst;
        }
        /// <summary>
        /// Gives 0 when no set exists for the template name.
        /// </summary>
        public int CountRecords(string templateNaam)
        {
            int result = 0;
            List<CMergeRecord> rs = GetRecordSet(templateNaam, _records);
            if(rs != null)
            {
                result = rs.Count();
            }
            return result;
        }
        /// <summary>
        /// A template's set is added only when its record file exists. Each set is stored under the
        /// template's own key.
        /// </summary>
        private static Dictionary<string, List<CMergeRecord>> LeesRecordFiles(Dictionary<string, string> templates, string inputDir)
        {
            Dictionary<string, List<CMergeRecord>> result = new Dictionary<string, List<CMergeRecord>>();
            foreach (string templateNaam in templates.Keys)
            {
                string recordFilePad = GetRecordFilePad(templateNaam, inputDir);
                if (FilePadBestaat(recordFilePad))
                {
                    List<CMergeRecord> records = LeesRecordsFromXml(recordFilePad);
                    result.Add(templateNaam, records);
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the stored list itself, not a copy, or null when the dictionary or the name is
        /// missing or no key matches.
        /// </summary>
        private List<CMergeRecord> GetRecordSet(string templateNaam, Dictionary<string, List<CMergeRecord>> allRecords)
        {
            List<CMergeRecord> result = null;
            if (allRecords != null && !string.IsNullOrEmpty(templateNaam))
            {
                string key = allRecords.Keys.FirstOrDefault((x) => Lib.IsGelijk(x, templateNaam));
                if (key != null)
                {
                    result = allRecords[key];
                }
            }
            return result;
        }
        /// <summary>
        /// The root level uses only the first record of the matched set. A missing set or an empty
        /// list gives null.
        /// </summary>
        private static CMergeRecord GetRootRecord(string rootTemplateName, Dictionary<string, List<CMergeRecord>> allRecords)
        {
            CMergeRecord result = null;
            if (allRecords != null && !string.IsNullOrEmpty(rootTemplateName))
            {
                string key = allRecords.Keys.FirstOrDefault((x) => Lib.IsGelijk(x, rootTemplateName));
                if (key != null)
                {
                    List<CMergeRecord> recs = allRecords[key];
                    result = recs.FirstOrDefault();
                }
            }
            return result;
        }
        /// <summary>
        /// Always returns a new list, empty when the name is empty or no set matches. This method
        /// expects allRecords to be non-null.
        /// </summary>
        private static List<CMergeRecord> GetRecords(string templateNaam, int[] afdeling, Dictionary<string, List<CMergeRecord>> allRecords)
        {
            List<CMergeRecord> result = new List<CMergeRecord>();
            if (!string.IsNullOrEmpty(templateNaam))
            {
                string key = allRecords.Keys.FirstOrDefault((x) => Lib.IsGelijk(templateNaam, x));
                if (!string.IsNullOrEmpty(key))
                {
                    result = allRecords[key].Where((x) => x.IsInafdeling(afdeling)).ToList();
                }
            }
            return result;
        }
        /// <summary>
        /// The record file sits in the input directory under the template name with its extension
        /// changed to .xml. An empty input directory or name gives an empty string.
        /// </summary>
        public static string GetRecordFilePad(string templateNaam, string inputDir)
        {
            string result = string.Empty;
            string bestandsNaam = GetRecordFileName(templateNaam);
            if (!string.IsNullOrEmpty(inputDir) && !string.IsNullOrEmpty(bestandsNaam))
            {
                return Path.Combine(inputDir, bestandsNaam);
            }
            return result;
        }
        public static string GetRecordFileName(string templateName)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(templateName))
            {
                result = Path.ChangeExtension(templateName, ".xml");
            }
            return result;
        }
        /// <summary>
        /// Each Record element under the root becomes one record. Its fields are the attributes
        /// whose names begin with Veld, taken in attribute order rather than by the number after
        /// Veld.
        /// </summary>
        private static List<CMergeRecord> LeesRecordsFromXml(string pad)
        {
            List<CMergeRecord> result = new List<CMergeRecord>();
            XmlElement rootNode = XmlHelper.GetRootNode(pad, true, false);
            if (rootNode != null)
            {
                XmlNodeList nodes = rootNode.SelectNodes(ndRecord);
                foreach (XmlElement nodeRecord in nodes)
                {
                    IEnumerable<XmlAttribute> attributes = nodeRecord.Attributes.Cast<XmlAttribute>();
                    IEnumerable<string> veldAttributeNamen = attributes.Select((x) => x.Name).Where((n) => Lib.BegintMet(n, attVeld));
                    string afdelingString = XmlHelper.GetStringAttribute(nodeRecord, attAfdeling, string.Empty);
                    // The comma-separated Afdeling value becomes the index path, with each part
                    // converted through GetIntValue with -1 as its fallback. A missing attribute
                    // still gives one empty part, so this array always has at least one entry.
                    int[] afdeling = afdelingString.Split(',').Select((x) => XmlHelper.GetIntValue(x, -1)).ToArray();
                    CMergeRecord record = new CMergeRecord(veldAttributeNamen.Count(), afdeling);
                    int j = -1;
                    foreach (string veldNaam in veldAttributeNamen)
                    {
                        j++;
                        string veld = XmlHelper.GetStringAttribute(nodeRecord, veldNaam, string.Empty);
                        record.Add(j, veld);
                    }
                    result.Add(record);
                }
            }
            return result;
        }
        /// <summary>
        /// Writes a template's records in the same shape that LeesRecordsFromXml reads: fields
        /// become Veld0, Veld1 and so on in order, and the path is written comma-joined. Returns
        /// null when the template has no record set.
        /// </summary>
        public XmlDocument RecordsToXml(string templateName)
        {
            XmlDocument result = null;
            List<CMergeRecord> records = GetRecordSet(templateName, _records);
            if(records != null)
            {
                result = new XmlDocument();
                XmlElement nodTemplateData = result.CreateElement(ndTemplateData);
                result.AppendChild(nodTemplateData);
                foreach (CMergeRecord mergeRecord in records)
                {
                    XmlElement nodRecord = result.CreateElement(ndRecord);
                    nodTemplateData.AppendChild(nodRecord);
                    string afdelingString = string.Join(",", mergeRecord.Afdeling.Select((x) => x.ToString()));
                    nodRecord.SetAttribute(attAfdeling, afdelingString);
                    int i = -1;
                    foreach (StringBuilder builder in mergeRecord.Velden)
                    {
                        i++;
                        string attName = attVeld + i.ToString();
                        string attValue = builder.ToString();
                        nodRecord.SetAttribute(attName, attValue);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Exposes the live key collection of the loaded templates.
        /// </summary>
        public IEnumerable<string> TemplateNamen
        {
            get
            {
                return _templates.Keys;
            }
        }
        /// <summary>
        /// True only when the name is among the loaded templates and its .txt file is present in
        /// the given directory.
        /// </summary>
        public bool TemplateBestaatExtern(string templateNaam, string inputDir)
        {
            bool result = false;
            if (Lib.BevatString(TemplateNamen, templateNaam))
            {
                string pad = GetInputDirTemplatePad(templateNaam, inputDir);
                result = File.Exists(pad);
            }
            return result;
        }
        private static string GetTemplateTekst(string templateNaam, Dictionary<string, string> templates)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(templateNaam))
            {
                string key = templates.Keys.FirstOrDefault((x) => Lib.IsGelijk(templateNaam, x));
                if (!string.IsNullOrEmpty(key))
                {
                    result = templates[key];
                }
            }
            return result;
        }
        /// <summary>
        /// Returns a copy of the stored keys, so callers cannot change the stored list. The result
        /// is empty when no key matches.
        /// </summary>
        private static List<string> GetTemplateRecordTokenKeys(string templateNaam, Dictionary<string, List<string>> allRecordTokenKeys)
        {
            List<string> result = new List<string>();
            if (!string.IsNullOrEmpty(templateNaam))
            {
                string key = allRecordTokenKeys.Keys.FirstOrDefault((x) => Lib.IsGelijk(templateNaam, x));
                if (!string.IsNullOrEmpty(key))
                {
                    List<string> lib = allRecordTokenKeys[key];
                    result.AddRange(lib);
                }
            }
            return result;
        }
        /// <summary>
        /// Only overwrites a template that is already stored; an unknown name is ignored, so no new
        /// template is added here.
        /// </summary>
        private static void SetTemplateTekst(string tekst, string templateNaam, Dictionary<string, string> templates)
        {
            if (!string.IsNullOrEmpty(templateNaam))
            {
                string key = templates.Keys.FirstOrDefault((x) => Lib.IsGelijk(templateNaam, x));
                if (!string.IsNullOrEmpty(key))
                {
                    templates[key] = tekst;
                }
            }
        }
        /// <summary>
        /// For every scenario file whose extension changed, each template that lists the file has
        /// the old name replaced by the new one. Both names are first passed through Lib.Kootjes
        /// before Lib.Vervang is called.
        /// </summary>
        private static void CorrectBestandenInTemplates(ScenarioBase scenario, Dictionary<string, string> templates)
        {
            if(scenario != null)
            {
                foreach (ScenarioBestand scenarioBestand in scenario.ScenarioBestanden)
                {
                    if (scenarioBestand.IsExtensieGewijzigd)
                    {
                        foreach (string templateNaam in scenarioBestand.TemplatesMetBestand)
                        {
                            string curTekst = GetTemplateTekst(templateNaam, templates);
                            string oudeBestandsNaam = Lib.Kootjes(scenarioBestand.OrgFileName);
                            string nieuweBestandsNaam = Lib.Kootjes(scenarioBestand.FileName);
                            string nieuweTekst = Lib.Vervang(curTekst, oudeBestandsNaam, nieuweBestandsNaam);
                            SetTemplateTekst(nieuweTekst, templateNaam, templates);
                        }
                    }
                }
            }
        }
        private static Dictionary<string, string> LeesTemplateTeksten(string rootTemplateNaam, ScenarioBase scenario, ScenarioStartData data)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if(scenario != null)
            {
                LeesTemplateBoom(result, rootTemplateNaam, data, scenario);
            }
            return result;
        }
        /// <summary>
        /// Depth-first read of the template tree. A name already in the result set is skipped, so a
        /// template referenced twice, or in a cycle, is read only once. Only tokens that name a
        /// scenario template are followed.
        /// </summary>
        private static void LeesTemplateBoom(Dictionary<string, string> resultset, string curTemplateName, ScenarioStartData data, ScenarioBase scenario)
        {
            if(resultset != null)
            {
                string curTekst = LeesTemplateTekst(curTemplateName, data, scenario);
                if(curTekst != null)
                {
                    if(!Lib.BevatString(resultset.Keys, curTemplateName))
                    {
                        resultset.Add(curTemplateName, curTekst);
                        List<string> tokenKeys = TokenHelper.GetTokenKeysFromTemplate(curTekst);
                        foreach (string tokenKey in tokenKeys)
                        {
                            if (IsTemplateInScenario(tokenKey, scenario))
                            {
                                LeesTemplateBoom(resultset, tokenKey, data, scenario);
                            }
                        }
                    }
                }
            }
        }
        private static bool IsTemplateInScenario(string tokenKey, ScenarioBase scenario)
        {
            return scenario.Templates.FirstOrDefault((x) => Lib.IsGelijk(tokenKey, x.TemplateName)) != null;
        }
        /// <summary>
        /// The text source is chosen in a fixed order: a .txt file in the input directory first,
        /// then the theme file, then the scenario's built-in text. Each branch records its source
        /// on data, and the result is null only when data or scenario is null.
        /// </summary>
        private static string LeesTemplateTekst(string templateNaam, ScenarioStartData data, ScenarioBase scenario)
        {
            string result = null;
            if(data != null && scenario != null)
            {
                string pad = GetInputDirTemplatePad(templateNaam, data.InputDir);
                string thema = data.SettingsThema;
                string relPad = GetThemaFileTemplatePad(templateNaam, data.ScenarioName, thema);
                if (!string.IsNullOrEmpty(pad) && File.Exists(pad))
                {
                    result = File.ReadAllText(pad);
                    data.RegisterTemplateUitInputDir(templateNaam, pad);
                }
                else if (data.ThemaFile != null && data.ThemaFile.FileExists(relPad, true))
                {
                    result = data.ThemaFile.GetTekstFromRelPad(relPad);
                    data.RegisterTemplateUitThema(templateNaam, thema, relPad);
                }
                else if (scenario != null)
                {
                    result = GetHardCodedTemplateTekst(templateNaam, scenario);
                    data.RegisterTemplateHardCoded(templateNaam);
                }
            }
            return result;
        }
        /// <summary>
        /// Gives empty text when the scenario has no template with a matching name.
        /// </summary>
        private static string GetHardCodedTemplateTekst(string templateNaam, ScenarioBase scenario)
        {
            string result = string.Empty;
            if (scenario != null)
            {
                ScenarioTemplate tempScenarioTemplate = scenario.Templates.FirstOrDefault((x) => Lib.IsGelijk(x.TemplateName, templateNaam));
                if (tempScenarioTemplate != null)
                {
                    result = tempScenarioTemplate.TemplateTekst;
                }
            }
            return result;
        }
        public static string GetInputDirTemplatePad(string templateNaam, string inputDir)
        {
            string result = string.Empty;
            string bestandsNaam = GetTemplateFileName(templateNaam);
            if(!string.IsNullOrEmpty(inputDir) && !string.IsNullOrEmpty(bestandsNaam))
            {
                return Path.Combine(inputDir, bestandsNaam);
            }
            return result;
        }
        /// <summary>
        /// The theme path is built only when the scenario name, the theme and the file name are all
        /// non-empty; otherwise it is an empty string, which the theme lookup then receives.
        /// </summary>
        public static string GetThemaFileTemplatePad(string templateNaam, string scenarioName, string thema)
        {
            string result = string.Empty;
            string bestandsNaam = GetTemplateFileName(templateNaam);
            if (!string.IsNullOrEmpty(scenarioName) && !string.IsNullOrEmpty(thema) && !string.IsNullOrEmpty(bestandsNaam))
            {
                result = ThemaFileManager.GetRelThemaPad(scenarioName, thema, bestandsNaam);
            }
            return result;
        }
        /// <summary>
        /// The template name with its extension replaced by .txt. For example, "Kop" becomes
        /// "Kop.txt" and "Kop.html" also becomes "Kop.txt".
        /// </summary>
        public static string GetTemplateFileName(string templateName)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(templateName))
            {
                result = Path.ChangeExtension(templateName, ".txt");
            }
            return result;
        }
        /// <summary>
        /// A record is a set of text fields plus the Afdeling path that links it to its parent
        /// record.
        /// </summary>
        private class CMergeRecord
        {
            public int[] Afdeling { get; private set; }
            public StringBuilder[] Velden { get; private set; }
            public CMergeRecord(int aantalVelden, int[] afdeling)
            {
                // The path is cloned, so later changes to the caller's array, such as the loop
                // counter in GetTekst, do not move the record.
                Afdeling = (int[])afdeling.Clone();
                Velden = Enumerable.Repeat(false, aantalVelden).Select((x) => new StringBuilder()).ToArray();
            }
            /// <summary>
            /// Adding to a field that already has text starts a new line first, so repeated calls
            /// build multi-line values. Returns false and changes nothing when the index is out of
            /// range.
            /// </summary>
            public bool Add(int veldIndex, string regel)
            {
                bool result = veldIndex >= 0 && veldIndex < Velden.Length;
                if (result)
                {
                    if (!string.IsNullOrEmpty(Velden[veldIndex].ToString()))
                    {
                        Velden[veldIndex].AppendLine();
                    }
                    Velden[veldIndex].Append(regel);
                }
                return result;
            }
            /// <summary>
            /// True when each position of the given path equals the record's own value at that
            /// position, so an empty path matches every record. Positions beyond the record's path
            /// are read through Lib.GetItemFromIndex with 0 as its third argument.
            /// </summary>
            public bool IsInafdeling(int[] afdeling)
            {
                bool result = true;
                int i = -1;
                while(i < afdeling.Length - 1)
                {
                    i++;
                    int item1 = afdeling[i];
                    int item2 = Lib.GetItemFromIndex(Afdeling, i, 0);
                    result = result && (item1 == item2);
                }
                return result;
            }
            /// <summary>
            /// An index with no field gives an empty string, because a null builder from
            /// Lib.GetItemFromIndex is turned into empty text.
            /// </summary>
            public string GetVeld(int index)
            {
                StringBuilder sb = Lib.GetItemFromIndex(Velden, index, (StringBuilder)null);
                return sb != null ? sb.ToString() : string.Empty;
            }
        }
    }
}

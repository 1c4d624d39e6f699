/*
 * Base for scenarios that set up a scenario directory. A derived class names itself and registers
 * its parameters, input-directory need and text templates, then does its work in
 * StartInventarisatie and StartScenario using the protected helpers. The constructor runs the
 * registration hooks in a fixed order, filling the Parameters and Templates lists. The helpers
 * create directories, extract embedded files, copy files and the executable, and write settings,
 * schema, documentation, config and a small image. They also fill templates with token values and
 * run a verrijker over XML, reporting through ScenarioStartData and refusing several targets
 * outside data.ScenarioRootPad as judged by Lib.IO.IsGelijkOfSubdir.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace Obraro
{
    public abstract class ScenarioBase
    {
        /// CONSTRUCTOR

        public ScenarioBase()
        {
            // Parameters must exist before RegisterArgs because RegisterArg appends to it, and
            // Templates must exist before RegisterTemplates. Since these hooks run from the base
            // constructor, a derived constructor body has not yet run when they are called, so
            // they must not rely on values it sets.
            Parameters = new List<ScenarioArg>();
            RegisterArgs();
            RegisterInputDir();
            Templates = new List<ScenarioTemp>();
            RegisterTemplates();
        }

        #region ABSTRACT

        public abstract string ScenarioName { get; }

        protected abstract void RegisterArgs();

        protected abstract void RegisterTemplates();

        public abstract void StartInventarisatie(ScenarioStartData data);

        public abstract void StartScenario(ScenarioStartData data);

        #endregion ABSTRACT

        #region EIGENSCHAPPEN

        public bool InputDirNodig { get; protected set; }

        public string InputDirOms { get; protected set; }

        public List<ScenarioArg> Parameters { get; private set; }

        public List<ScenarioTemp> Templates { get; private set; }

        #endregion EIGENSCHAPPEN

        #region PARAMETERS

        /// <summary>
        /// Default of no input directory; a derived class overrides this and calls SetInputDir to
        /// require one and describe it.
        /// </summary>
        protected virtual void RegisterInputDir()
        {
            InputDirNodig = false;
            InputDirOms = string.Empty;
        }

        protected void SetInputDir(bool nodig, string oms)
        {
            InputDirNodig = nodig;
            InputDirOms = oms;
        }

        protected void RegisterArg(string naam, string omschrijving, enumScenarioArgType argType)
        {
            // The index is the list position at registration, so the first argument gets 0 and
            // messages from ScenarioArg.Vul show it as 1.
            var arg = new ScenarioArg(naam, omschrijving, argType, Parameters.Count);
            Parameters.Add(arg);
        }

        /// <summary>
        /// Empty by default; a derived scenario may override it to write its description into the
        /// given element.
        /// </summary>
        public virtual void SchrijfOms(XmlElement div)
        {
        }

        #endregion PARAMETERS

        #region HELPERS

        protected bool HlprCreateDirs(IEnumerable<string> paden, ScenarioStartData data)
        {
            bool outp = true;
            if (paden != null)
            {
                // Null and empty entries are dropped before anything is logged; a null or
                // all-empty list returns true without any message.
                var gevuld = paden.Where(x => !string.IsNullOrEmpty(x));
                if (gevuld.Count() > 0)
                {
                    data.ExecMelding("");
                    data.ExecMelding("Maak directories: ");
                    foreach (var pad in gevuld)
                    {
                        // A path outside the scenario root is refused and marks the result false,
                        // but the loop still goes on with the remaining paths.
                        if (Lib.IO.IsGelijkOfSubdir(data.ScenarioRootPad, pad))
                        {
                            if (!Directory.Exists(pad))
                            {
                                Directory.CreateDirectory(pad);
                                data.ExecMelding("  dir gemaakt: " + pad);
                            }
                            else
                            {
                                data.ExecMelding("  dir bestaat:  " + pad);
                            }
                        }
                        else
                        {
                            data.ExecFout("Creatie van directory niet toegestaan: " + pad);
                            outp = false;
                        }
                    }
                }
            }
            return outp;
        }

        /// <summary>
        /// Extracts embedded resources into targetDir, using each file name both as the resource to
        /// extract and as the target file name.
        /// </summary>
        protected bool HlprExtractEmbeddedFiles(IEnumerable<string> fileNamen, string targetDir, ScenarioStartData data)
        {
            bool outp = true;
            if (fileNamen != null)
            {
                var gevuld = fileNamen.Where(x => !string.IsNullOrEmpty(x));
                if (gevuld.Count() > 0)
                {
                    // The target must already exist and lie inside the scenario root; either
                    // failure returns false before any file is touched.
                    if (!Directory.Exists(targetDir))
                    {
                        data.ExecFout("Directory bestaat niet: " + targetDir);
                        outp = false;
                    }
                    else if (!Lib.IO.IsGelijkOfSubdir(data.ScenarioRootPad, targetDir))
                    {
                        data.ExecFout("Doel directory ligt NIET in scenario directory: " + targetDir);
                        outp = false;
                    }
                    else
                    {
                        data.ExecMelding("");
                        data.ExecMelding("Extract embedded files: ");
                        foreach (var fileNaam in gevuld)
                        {
                            var doelPad = Path.Combine(targetDir, fileNaam);
                            string melding;
                            // The message is chosen before extraction because extraction creates
                            // the file, and it is only logged when Lib.ExtractEmbeddedResource
                            // reports success.
                            if (File.Exists(doelPad))
                                melding = "  file overschreven: " + doelPad;
                            else
                                melding = "  file geschreven:  " + doelPad;

                            if (Lib.ExtractEmbeddedResource(doelPad, fileNaam))
                                data.ExecMelding(melding);
                        }
                    }
                }
            }
            return outp;
        }

        protected bool HlprCopyFiles(IEnumerable<string> paden, string targetDir, ScenarioStartData data)
        {
            // Overload that supplies the default heading for the log.
            return HlprCopyFiles(paden, targetDir, "Kopieren files:", data);
        }

        protected bool HlprCopyFiles(IEnumerable<string> paden, string targetDir, string msg, ScenarioStartData data)
        {
            bool outp = true;
            if (paden != null)
            {
                var gevuld = paden.Where(x => !string.IsNullOrEmpty(x));
                if (gevuld.Count() > 0)
                {
                    // An empty target or one outside the scenario root fails the whole call before
                    // copying; problems with single files further on are only logged and leave the
                    // result true.
                    if (string.IsNullOrEmpty(targetDir))
                    {
                        data.ExecFout("Onbekende fout bij kopieren files.");
                        outp = false;
                    }
                    else if (!Lib.IO.IsGelijkOfSubdir(data.ScenarioRootPad, targetDir))
                    {
                        data.ExecFout("De applicatie probeerde te schrijven naar een pad buiten de scenario-directory.");
                        data.ExecFout("Dit is niet toegestaan.");
                        outp = false;
                    }
                    else
                    {
                        data.ExecMelding("");
                        data.ExecMelding(msg);
                        data.ExecMelding(1, "Doel directory:  " + targetDir);
                        int gekopieerd = 0;
                        int overschreven = 0;
                        foreach (var bron in gevuld)
                        {
                            if (!File.Exists(bron))
                            {
                                data.ExecMelding("  bron file niet gevonden: " + bron);
                            }
                            else
                            {
                                try
                                {
                                    // Each file keeps its own name in targetDir, and an existing
                                    // target is overwritten and counted before the copy. Three
                                    // sources, one missing and one whose target already exists,
                                    // end with "2 files gekopieerd, waarvan 1 overschreven".
                                    var doel = Path.Combine(targetDir, Path.GetFileName(bron));
                                    overschreven += File.Exists(doel) ? 1 : 0;
                                    File.Copy(bron, doel, true);
                                    gekopieerd++;
                                }
                                catch (Exception ex)
                                {
                                    data.ExecMelding("Fout bij kopieren: " + bron);
                                    data.ExecMelding(1, "Omschrijving: " + ex.Message);
                                }
                            }
                        }
                        data.ExecMelding(gekopieerd.ToString() + " files gekopieerd, waarvan " + overschreven.ToString() + " overschreven.");
                    }
                }
            }
            return outp;
        }

        protected bool HlprCopyExe(ScenarioStartData data)
        {
            bool outp = true;
            try
            {
                // Copies the running executable, StartupPars.ExeFilePad, into the scenario root
                // under data.AppInfo.WerkNaam. The message is built first because after a
                // successful copy the target exists either way.
                var exePad = Path.Combine(data.ScenarioRootPad, data.AppInfo.WerkNaam + ".exe");
                var melding = (File.Exists(exePad) ? "Overschreven: " : "Gecreeerd: ") + exePad;
                File.Copy(StartupPars.ExeFilePad, exePad, true);
                data.ExecMelding("");
                data.ExecMelding("Exe gekopieerd:");
                data.ExecMelding(1, melding);
            }
            catch (Exception ex)
            {
                data.ExecFout("Er is een fout opgetreden bij het kopieren van de executable.");
                data.ExecFout(1, ex.Message);
            }
            return outp;
        }

        protected bool HlprCreateSettings(ScenarioStartData data)
        {
            bool outp = true;
            try
            {
                var settingsNaam = Path.GetFileName(StartupPars.SettingsPad);
                var schemaNaam = Path.GetFileName(StartupPars.SettingsSchemaPad);
                var settingsPad = Path.Combine(data.ScenarioRootPad, settingsNaam);
                var schemaPad = Path.Combine(data.ScenarioRootPad, schemaNaam);

                // The schema is written first and the settings then refer to it by file name only,
                // which resolves because both files go into the scenario root.
                SchemaCreator.CreateSchema(enumXmlType.Settings, schemaPad, XmlHelper.DefaultNameSpace, string.Empty);
                data.ExecMelding("");
                data.ExecMelding("Settings schema gecreeerd: ");
                data.ExecMelding(1, schemaPad);

                XmlElement settings = StartupPars.WriteNewSettings(settingsPad);
                // When StartupPars.WriteNewSettings returns null, nothing is saved or reported.
                if (settings != null)
                {
                    settings = XmlHelper.AddSchemaToXml(settings, Path.GetFileName(schemaPad));
                    XmlHelper.SaveDocument(settingsPad, settings);
                    data.ExecMelding("");
                    data.ExecMelding("Settings file gecreeerd: ");
                    data.ExecMelding(1, settingsPad);
                }
            }
            catch (Exception ex)
            {
                data.ExecFout("Er is een fout opgetreden bij het creeren van de settings.");
                data.ExecFout(1, ex.Message);
            }
            return outp;
        }

        protected bool HlprCreateDocumentatie(ScenarioStartData data)
        {
            bool outp = true;
            try
            {
                // DocumentCreator.CreateDocument returns the path it wrote, which is logged; any
                // exception becomes an error message instead.
                var docPad = DocumentCreator.CreateDocument(data.ScenarioRootPad);
                data.ExecMelding("");
                data.ExecMelding("Documentatie gecreeerd: ");
                data.ExecMelding(1, docPad);
            }
            catch (Exception ex)
            {
                data.ExecFout("Er is een fout opgetreden bij het creeren van de documentatie.");
                data.ExecFout(1, ex.Message);
            }
            return outp;
        }

        protected bool HlprSchrijfConfig(string xml, ScenarioStartData data)
        {
            bool outp = true;
            if (string.IsNullOrEmpty(xml))
            {
                data.ExecFout("Onbekende fout. Applicatie probeert lege config te schrijven.");
            }
            else
            {
                // The xml is parsed before writing so unparsable text never reaches the config
                // path; on failure it is parsed again only to obtain the parser's message.
                var config = GetConfigNode(xml);
                if (config == null)
                {
                    data.ExecFout("Fout bij parsen xml. Gegenereerde config is geen geldige xml.");
                    var err = GetErrInXml(xml);
                    if (!string.IsNullOrEmpty(err))
                        data.ExecFout("Omschrijving fout: " + err);
                }
                else
                {
                    var melding = (File.Exists(data.ScenarioConfigPad) ? "Overschreven: " : "Gecreeerd: ") + data.ScenarioConfigPad;
                    // Writes the owner document rather than the element, so the whole parsed
                    // document is saved.
                    Lib.WriteXml(data.ScenarioConfigPad, config.OwnerDocument);
                    data.ExecMelding("");
                    data.ExecMelding("Schrijven config: ");
                    data.ExecMelding(1, melding);
                }
            }
            return outp;
        }

        protected bool HlprSchrijfConfigSchema(ScenarioStartData data)
        {
            bool outp = true;
            try
            {
                // XmlHelper.MaakConfigSchema derives the schema location from the config path and
                // returns the path it wrote.
                var schemaPad = XmlHelper.MaakConfigSchema(data.ScenarioConfigPad);
                data.ExecMelding("");
                data.ExecMelding("Config schema gecreeerd: ");
                data.ExecMelding(1, schemaPad);
            }
            catch (Exception ex)
            {
                data.ExecFout("Er is een fout opgetreden bij het creeren van het schema.");
                data.ExecFout(1, ex.Message);
            }
            return outp;
        }

        /// <summary>
        /// Writes a 16 by 16 PNG filled with one colour; problems here are logged as plain
        /// messages, not as errors.
        /// </summary>
        protected bool HlprSchrijfDummyPlaatje(string pngPad, Color kleur, ScenarioStartData data)
        {
            bool outp = true;
            data.ExecMelding("");
            data.ExecMelding("Maak dummy plaatje:");
            if (string.IsNullOrEmpty(pngPad))
            {
                data.ExecMelding(1, "Onbekende fout bij schrijven plaatje.");
            }
            else if (!Lib.IO.IsGelijkOfSubdir(data.ScenarioRootPad, pngPad))
            {
                data.ExecMelding(1, "De applicatie probeerde een plaatje aan te maken buiten de scenario-directory.");
                data.ExecMelding(1, "Dit is niet toegestaan.");
            }
            else
            {
                try
                {
                    var melding = (File.Exists(pngPad) ? "Overschreven: " : "Gecreeerd: ") + pngPad;
                    // The canvas is rendered to a bitmap and encoded as a single PNG frame;
                    // FileMode.Create replaces any existing file.
                    var canvas = new Canvas() { Width = 16d, Height = 16d };
                    canvas.Background = new SolidColorBrush(kleur);
                    RenderTargetBitmap bitmap = Lib.Images.CreatePlaatje(canvas, 16d, 16d);
                    using (var stream = new FileStream(pngPad, FileMode.Create))
                    {
                        BitmapEncoder encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(bitmap));
                        encoder.Save(stream);
                    }
                    data.ExecMelding(1, melding);
                }
                catch (Exception ex)
                {
                    data.ExecMelding("Fout: " + ex.Message);
                }
            }
            return outp;
        }

        /// <summary>
        /// Returns the message of the exception thrown while loading the xml, or an empty string
        /// when it loads.
        /// </summary>
        private string GetErrInXml(string xml)
        {
            string err = string.Empty;
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(xml);
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }
            return err;
        }

        private XmlElement GetConfigNode(string xml)
        {
            // Null for empty input or unparsable xml; otherwise the document element of a new
            // XmlDocument.
            XmlElement outp = null;
            if (!string.IsNullOrEmpty(xml))
            {
                try
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(xml);
                    outp = doc.DocumentElement;
                }
                catch
                {
                    outp = null;
                }
            }
            return outp;
        }

        #endregion HELPERS

        #region TEMPLATES

        protected ScenarioTemp RegisterTemplateNaam(string naam, string tekst)
        {
            // Forces a .txt extension, so "config" and "config.xml" both become "config.txt".
            var fileName = Path.ChangeExtension(naam, ".txt");
            return RegisterTemplate(fileName, tekst);
        }

        protected ScenarioTemp RegisterTemplate(string fileName, string tekst, string[] tokenKeys, string[] descs)
        {
            var temp = RegisterTemplate(fileName, tekst);
            // Tokens already on the new template count as covering the first keys. Each further
            // key, converted by ScenarioToken.TokenToKey, is added with the description at the
            // same index, or with an empty one when descs is shorter. Two keys and a template
            // holding none add both.
            while (temp.Tokens.Count() < tokenKeys.Count())
            {
                int index = temp.Tokens.Count();
                var key = Lib.GetItemFromIndex<string>(tokenKeys, index, string.Empty);
                key = ScenarioToken.TokenToKey(key);
                var desc = Lib.GetItemFromIndex<string>(descs, index, string.Empty);
                temp.AddToken(key, desc, true);
            }
            return temp;
        }

        protected ScenarioTemp RegisterTemplate(string fileName, string tekst)
        {
            var temp = new ScenarioTemp(fileName, tekst);
            Templates.Add(temp);
            return temp;
        }

        /// <summary>
        /// Returns the template text with each key's token replaced by the value at the same index;
        /// a missing value replaces with an empty string. An empty fileName returns an empty string
        /// silently, and an unregistered one returns an empty string after a message.
        /// </summary>
        protected string HlpFillTemplate(string fileName, string[] tokenKeys, string[] tokenValues, ScenarioStartData data)
        {
            string outp = string.Empty;
            if (!string.IsNullOrEmpty(fileName))
            {
                data.ExecMelding("");
                data.ExecMelding("Verwerk template: " + Lib.Kootjes(fileName));
                var temp = GetTemplate(fileName);
                if (temp != null)
                {
                    // The text comes from GetTemplateTekst, so a file next to the executable
                    // overrides the registered default, while the tokens checked below still come
                    // from the registered template.
                    outp = GetTemplateTekst(fileName, data, 1);
                    int index = -1;
                    while (index < tokenKeys.Length - 1)
                    {
                        index++;
                        var token = ScenarioToken.CorrectToken(tokenKeys[index]);
                        var waarde = Lib.GetItemFromIndex<string>(tokenValues, index, string.Empty);
                        if (!string.IsNullOrEmpty(token))
                        {
                            if (temp.HasToken(token))
                            {
                                // Counts occurrences from the drop in length: a 100-character text
                                // holding a 3-character token twice shrinks to 94, so (100 - 94) /
                                // 3 = 2.
                                int aantal = (outp.Length - outp.Replace(token, "").Length) / token.Length;
                                outp = outp.Replace(token, waarde);
                                data.ExecMelding(1, aantal.ToString() + "X het token " + Lib.Kootjes(token) + " vervangen.");
                            }
                            else
                            {
                                data.ExecMelding(1, "Token " + Lib.Kootjes(token) + " niet gedefinieerd voor template " + Lib.Kootjes(fileName) + ".");
                            }
                        }
                    }

                    // This check uses the keys as passed, not the tokens from
                    // ScenarioToken.CorrectToken, to report what is left in the text.
                    foreach (var key in tokenKeys)
                    {
                        if (outp.Contains(key))
                            data.ExecMelding(1, "Token " + Lib.Kootjes(key) + " is niet vervangen door een waarde.");
                    }
                }
                else
                {
                    data.ExecMelding(1, "Template: " + Lib.Kootjes(fileName) + " niet gevonden / geregistreerd.");
                }
            }
            return outp;
        }

        protected string GetTemplateTekst(string fileName, ScenarioStartData data, int tabs)
        {
            // A file of that name in StartupPars.ExeDir is tried first; only when its text is
            // empty does the registered default apply.
            var pad = Path.Combine(StartupPars.ExeDir, fileName);
            var tekst = Lib.IO.LeesTekst(pad);
            if (!string.IsNullOrEmpty(tekst))
                data.ExecMelding(tabs, "Template tekst gelezen uit file: " + Lib.Kootjes(fileName));

            if (tekst == string.Empty)
            {
                var temp = GetTemplate(fileName);
                if (temp != null)
                {
                    tekst = temp.TemplateTekst;
                    data.ExecMelding(tabs, "Geen externe template. Default template " + Lib.Kootjes(fileName) + " gebruikt.");
                }
                else
                {
                    data.ExecMelding(tabs, "Template " + Lib.Kootjes(fileName) + " niet gevonden.");
                }
            }
            return tekst;
        }

        private ScenarioTemp GetTemplate(string fileName)
        {
            // The first registered template whose name Lib.IsGelijk matches is returned, or null
            // when none does.
            return Templates.FirstOrDefault(x => Lib.IsGelijk(x.FileName, fileName));
        }

        #endregion TEMPLATES

        #region VERRIJKING

        protected Verrijker HlpStartVerrijking(string tokenKey, ScenarioStartData data)
        {
            // The key is normalised with ScenarioToken.TokenToKey before Verrijker.Create builds
            // the verrijker for it.
            tokenKey = ScenarioToken.TokenToKey(tokenKey);
            var verrijker = Verrijker.Create(tokenKey);
            return verrijker;
        }

        protected string HlpVerrijk(string xml, Verrijker verrijker, string curFileName, ScenarioStartData data)
        {
            string outp = xml;
            // Without a verrijker the xml is returned unchanged, so callers need no null check of
            // their own.
            if (verrijker != null)
                outp = verrijker.Verrijk(xml, curFileName, data);
            return outp;
        }

        #endregion VERRIJKING
    }
}

/*
 * Supplies the shared machinery that concrete scenarios build on. Derived classes declare their
 * parameters, input-dir need, files, directories and templates through the protected Register
 * helpers, and the base constructor calls those once. Static entry points then work in phases.
 * Inventory methods decide, for each file or directory, whether it comes from the input dir, the
 * thema file, an embedded resource or a generated placeholder, and the write methods later act on
 * that recorded choice. Template actions build or read a TemplateMerger, store record data and
 * counts in ScenarioStartData, and merge them into the scenario config. All reporting goes through
 * HlprRapporteer and the ExecMelding, ExecFout and InventarisatieMelding calls on the shared
 * ScenarioStartData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Obraro
{
    /// <summary>
    /// Derived classes supply the abstract members; the per-scenario state lives in the four
    /// registration lists. The static helpers receive the scenario instance together with a
    /// ScenarioStartData that carries paths, the thema file and the message log.
    /// </summary>
    public abstract class ScenarioBase
    {
        /// <summary>
        /// Also returned by RootTemplateName, so the root template of a merger carries the
        /// scenario's name.
        /// </summary>
        public abstract string ScenarioName { get; }
        protected abstract void RegisterArgs();
        protected abstract void RegisterBestanden();
        protected abstract void RegisterDirs();
        protected abstract void RegisterTemplates();
        public abstract void StartInventarisatie(ScenarioStartData data);
        /// <summary>
        /// ActOnverkort calls StartScenario as its last step, and only while data.ExecResultaat is
        /// still true after files, directories and config have been handled.
        /// </summary>
        public abstract void StartScenario(ScenarioStartData data);
        /// <summary>
        /// Called from HlprCreateTemplateData only when the merger reports at least one template
        /// name; record counts are registered right after it returns.
        /// </summary>
        protected abstract void CreateTemplateData(TemplateMerger merger, ScenarioStartData data);

        // documentatie
        public abstract void SchrijfOms(System.Xml.XmlElement div);
        public abstract void DocumentInputDirectory(System.Xml.XmlElement div);
        public abstract void DocumentParameters(System.Xml.XmlElement div);

        // eigenschappen
        public bool InputDirNodig { get; protected set; }
        /// <summary>
        /// Both input-dir properties are first set by RegisterInputDir during construction; derived
        /// classes change them through SetInputDir or by overriding RegisterInputDir.
        /// </summary>
        public string InputDirOms { get; protected set; }
        /// <summary>
        /// These lists have private setters and are created in the constructor before any Register
        /// call, because every Register helper appends to them. Derived classes can add entries but
        /// cannot replace the lists.
        /// </summary>
        public List<ScenarioArg> Parameters { get; private set; }
        public List<ScenarioTemplate> Templates { get; private set; }
        public List<ScenarioBestand> ScenarioBestanden { get; private set; }
        public List<ScenarioDir> ScenarioDirs { get; private set; }

        // constructor
        public ScenarioBase()
        {
            // The lists must exist before the Register calls below. Those calls run from the base
            // constructor in the order args, input dir, files, templates, dirs. A derived override
            // therefore executes before the derived class's own constructor body and cannot rely
            // on anything that body assigns.
            Parameters = new List<ScenarioArg>();
            ScenarioBestanden = new List<ScenarioBestand>();
            Templates = new List<ScenarioTemplate>();
            ScenarioDirs = new List<ScenarioDir>();

            // laat het aan de implementating scenario afgeleide klasses om dit aan te passen
            RegisterArgs();
            RegisterInputDir();
            RegisterBestanden();
            RegisterTemplates();
            RegisterDirs();
        }

        // interface templates
        public string RootTemplateName { get { return ScenarioName; } }
        /// <summary>
        /// Lazy projection over Templates, so each enumeration reflects the templates registered at
        /// that moment.
        /// </summary>
        public IEnumerable<string> TemplateNames { get { return Templates.Select(x => x.TemplateName); } }
        /// <summary>
        /// Returns a new list, so callers can change it without affecting the template. The list is
        /// empty when no template name matches through Lib.IsGelijk, and only the first match is
        /// used when names repeat.
        /// </summary>
        public List<string> GetRecordTokenKeys(string templateName)
        {
            var result = new List<string>();
            var template = Templates.FirstOrDefault(x => Lib.IsGelijk(x.TemplateName, templateName));
            if (template != null)
            {
                result.AddRange(template.RecordTokenKeys);
            }
            return result;
        }

        // initialisatie
        protected virtual void RegisterInputDir()
        {
            // Default: no input directory is needed and the description is empty; scenarios that
            // need one override this or call SetInputDir.
            InputDirNodig = false;
            InputDirOms = string.Empty;
        }
        protected void SetInputDir(bool nodig, string oms)
        {
            InputDirNodig = nodig;
            InputDirOms = oms;
        }
        /// <summary>
        /// The argument's position is Parameters.Count at registration time, so the order of
        /// RegisterArg calls fixes which '|'-separated value it reads. For example, the third
        /// registered argument gets index 2 and takes the third value. Arguments are mandatory with
        /// an empty default unless stated otherwise.
        /// </summary>
        protected void RegisterArg(string naam,string omschrijving, enumScenarioArgType argType, bool isVerplicht = true, string standaardWaarde = "")
        {
            var arg = new ScenarioArg( naam, omschrijving, argType, Parameters.Count(), isVerplicht, standaardWaarde);
            Parameters.Add(arg);
        }

        /// <summary>
        /// Registers a generated placeholder file that still has a thema path, so inventory can
        /// first look for a real file in the input dir or thema file before falling back to a
        /// coloured placeholder.
        /// </summary>
        protected void RegisterPlaceHolder(string fileNaam, string themaPad, string omschrijving, string dirNaam, IEnumerable<string> templates, Color placeHolderColor)
        {
            var bestand = new ScenarioBestand(fileNaam, dirNaam, themaPad, omschrijving, templates, placeHolderColor);
            ScenarioBestanden.Add(bestand);
        }

        /// <summary>
        /// Registers a file whose last-resort source is the embedded resource at embeddedPad; the
        /// input dir and thema file are still checked first during inventory.
        /// </summary>
        protected void RegisterEmbeddedResource(string fileNaam, string themaPad, string embeddedPad, string omschrijving, string dirNaam, params string[] templates)
        {
            var bestand = new ScenarioBestand(fileNaam, dirNaam, themaPad, embeddedPad, omschrijving, templates);
            ScenarioBestanden.Add(bestand);
        }

        /// <summary>
        /// Same as the other placeholder overload but with an empty thema path.
        /// </summary>
        protected void RegisterPlaceHolder(string fileNaam, string omschrijving, string dirNaam, IEnumerable<string> templates, Color placeHolderColor)
        {
            var bestand = new ScenarioBestand(fileNaam, dirNaam, "", omschrijving, templates, placeHolderColor);
            ScenarioBestanden.Add(bestand);
        }

        /// <summary>
        /// Shorthand for an embedded resource whose resource path equals the file name, with no
        /// thema path, placed in the "Voorwerpen" directory.
        /// </summary>
        protected void RegisterVoorwerpFile(string fileNaam, string omschrijving, IEnumerable<string> templates)
        {
            RegisterEmbeddedResource(fileNaam, "", fileNaam, omschrijving, "Voorwerpen", templates.ToArray());
        }

        /// <summary>
        /// A null or empty subDirName means nothing is registered, silently. placeHolderColors may
        /// be null for directories that are never filled with placeholders.
        /// </summary>
        protected void RegisterScenarioDir(string subDirName, string inputDirRelPad, string themaFileEindPad, IEnumerable<string> internalNames, IEnumerable<Color> placeHolderColors = null)
        {
            if (!string.IsNullOrEmpty(subDirName))
            {
                var bestand = new ScenarioDir(subDirName, inputDirRelPad, themaFileEindPad, internalNames, placeHolderColors);
                ScenarioDirs.Add(bestand);
            }
        }

        /// <summary>
        /// Does nothing when scenario or data is null. Null entries are skipped. Each file whose
        /// source branch is taken adds one line, and the lines are reported together under the
        /// schrijfacties phase.
        /// </summary>
        public static void CreateOrCopyScenarioBestanden(ScenarioBase scenario, ScenarioStartData data)
        {
            if (scenario != null && data != null)
            {
                // verzamel aanroep-resultaten
                var resultLijst = new List<string>();

                // voer acties uit 
                var lijst = scenario.ScenarioBestanden.Where(x => x != null);
                if (lijst != null && lijst.Count() > 0)
                {
                    foreach (var bestand in lijst)
                    {
                        CreateOrCopyScenarioBestand(bestand, resultLijst, data);
                    }
                }

                // rapporteren
                HlprRapporteer(data, resultLijst, "Kopieren en/of creeren scenario bestanden:", enumScenarioFase.schrijfacties);
            }
        }

        /// <summary>
        /// The target is data.GetScenarioResourcePad(RelFilePad). Its directory must pass
        /// ValideerTargetDir; otherwise no line is added, because the error is already logged. The
        /// first matching source wins: input dir, thema file, placeholder type, then embedded type.
        /// IsInInputDir and IsInThemaFile are read from the bestand, which inventory updates
        /// through SetInInputDir and SetInThemaFile, so inventory has to run earlier for those
        /// branches to be taken.
        /// </summary>
        private static void CreateOrCopyScenarioBestand(ScenarioBestand bestand, List<string> resultLijst, ScenarioStartData data)
        {
            string ziel = data.GetScenarioResourcePad(bestand.RelFilePad);
            string targetDir = Path.GetDirectoryName(ziel);
            if (ValideerTargetDir(targetDir, "creeer of kopieer scenario bestand", data))
            {
                if (bestand.IsInInputDir)
                {
                    // kopieer het bestand vanuit de input dir
                    var actieResultaat = DoCopyFile(bestand, targetDir, data);
                    resultLijst.Add(actieResultaat);
                }
                else if (bestand.IsInThemaFile)
                {
                    // pak het bestand uit het themafile uit
                    var actieResultaat = DoExtractFromThemaFile(bestand, targetDir, data);
                    resultLijst.Add(actieResultaat);
                }
                else if (bestand.BestandType == enumScenarioBestandType.PlaceHolder)
                {
                    // maak het placeholder bestand
                    var actieResultaat = DoCreatePlaceHolder(bestand, targetDir, data);
                    resultLijst.Add(actieResultaat);
                }
                else if (bestand.BestandType == enumScenarioBestandType.EmbeddedResource)
                {
                    // maak een kopie uit een embedded resource
                    var actieResultaat = DoExtractEmbeddedFile(bestand, targetDir, data);
                    resultLijst.Add(actieResultaat);
                }
            }
        }

        /// <summary>
        /// Runs three checks in order: empty path, missing directory, and a path outside
        /// data.ScenarioRootPad according to Lib.IO.IsGelijkOfSubdir. The directory is never
        /// created here; it has to exist from the earlier directory-creation step. Each failure
        /// logs through ExecFout and returns false.
        /// </summary>
        private static bool ValideerTargetDir(string targetDir, string actie, ScenarioStartData data)
        {
            bool isOk = false;
            if (string.IsNullOrEmpty(targetDir))
            {
                data.ExecFout("Onbekende fout bij " + actie + ".");
            }
            else if (!Directory.Exists(targetDir))
            {
                data.ExecFout("Fout bij " + actie + ". Doel directory bestaat niet: " + targetDir);
            }
            else if (!Lib.IO.IsGelijkOfSubdir(data.ScenarioRootPad, targetDir))
            {
                data.ExecFout("Fout bij " + actie + ". Doel directory ligt buiten scenario-directory: " + targetDir);
            }
            else
            {
                isOk = true;
            }
            return isOk;
        }

        /// <summary>
        /// The target name comes from bestand.FileName, while the source is data.InputDir combined
        /// with RelFilePad; the two paths are built independently of each other.
        /// </summary>
        private static string DoCopyFile(ScenarioBestand bestand, string targetDir, ScenarioStartData data)
        {
            string actieResultaat = string.Empty;
            string targetPad = Path.Combine(targetDir, bestand.FileName);
            string bronPad = Path.Combine(data.InputDir, bestand.RelFilePad);
            string bron = @"<InputDir>\" + bestand.RelFilePad;
            // The success line is built before copying, so ActieRegel's "(file overschreven)" note
            // reflects whether the target existed beforehand. On failure it is replaced by an
            // error line.
            actieResultaat = ActieRegel(targetPad, bestand.Source, bron);
            if (File.Exists(bronPad))
            {
                try
                {
                    File.Copy(bronPad, targetPad, true);
                }
                catch (Exception e)
                {
                    var fout = e == null ? "" : e.Message;
                    actieResultaat = ActieFoutRegel(targetPad, bestand.Source, bron, fout);
                }
            }
            else
            {
                // A missing source gives a plain "not found" line instead of the padded action
                // format.
                actieResultaat = "Scenariobestand niet gevonden: " + Lib.Kootjes(bronPad);
            }

            return actieResultaat;
        }

        /// <summary>
        /// Builds the pack path with the two-argument GetRelThemaPad, which uses bestand.ThemaNaam
        /// rather than the currently selected thema. TryUnpack only returns a bool, so a failure
        /// can only be reported as "oorzaak onbekend". Without a thema file, a fixed error line is
        /// returned.
        /// </summary>
        private static string DoExtractFromThemaFile(ScenarioBestand bestand, string targetDir, ScenarioStartData data)
        {
            string actieResultaat = string.Empty;

            var themaFile = data.ThemaFile;
            if (themaFile != null)
            {
                // bepaal target / bron pad
                string targetPad = Path.Combine(targetDir, bestand.FileName);
                string relPadThemaFile = GetRelThemaPad(bestand, data.ScenarioName);
                string bron = @"<Themafile>\" + relPadThemaFile;

                // probeer te uit te pakken
                actieResultaat = ActieRegel(targetPad, bestand.Source, bron);
                if (!themaFile.TryUnpack(relPadThemaFile, targetPad, true))
                {
                    var fout = "oorzaak onbekend";
                    actieResultaat = ActieFoutRegel(targetPad, bestand.Source, bron, fout);
                }
            }
            else
            {
                actieResultaat = "Pakuit:  --- onvoorziene fout ---";
            }
            return actieResultaat;
        }

        /// <summary>
        /// A placeholder has no source, so the empty bron leaves only the dot padding in the report
        /// line. Any exception from drawing or writing the PNG is caught and turned into an error
        /// line.
        /// </summary>
        private static string DoCreatePlaceHolder(ScenarioBestand bestand, string targetDir, ScenarioStartData data)
        {
            string actieResultaat = string.Empty;

            string targetPad = Path.Combine(targetDir, bestand.FileName);
            string overschreven = File.Exists(targetPad) ? " (file overschreven)" : "";
            string melding = "Maak Placeholder: " + targetPad + overschreven;
            string bron = "";
            actieResultaat = ActieRegel(targetPad, bestand.Source, bron);
            try
            {
                DoCreatePlaceHolder(targetPad, bestand.PlaceHolderColor);
            }
            catch (Exception e)
            {
                var fout = e.Message;
                actieResultaat = ActieFoutRegel(targetPad, bestand.Source, bron, fout);
            }
            return actieResultaat;
        }

        /// <summary>
        /// Dispatcher.Invoke runs synchronously and blocks until the PNG is written.
        /// VulDirMetPlaceHolders depends on this when it looks for the next free file name.
        /// Application.Current has to be available, which ties this to a running WPF application.
        /// </summary>
        private static void DoCreatePlaceHolder(string targetPad, Color kleur)
        {
            // werken met de images vereist de UI loop te gebruiken.
            // zie: https://stackoverflow.com/questions/3818069/working-with-bitmapimage-on-a-separate-thread
            Application.Current.Dispatcher.Invoke(
                        new Action<string, Color>(CreatePlaceHolderFile), targetPad, kleur);
        }

        /// <summary>
        /// Renders a 16x16 canvas filled with the given colour through Lib.Images.CreatePlaatje and
        /// saves it as a single-frame PNG. FileMode.Create overwrites an existing file.
        /// </summary>
        private static void CreatePlaceHolderFile(string targetPad, Color kleur)
        {
            var canvas = new System.Windows.Controls.Canvas() { Width = 16, Height = 16 };
            canvas.Background = new SolidColorBrush(kleur);
            var pic = Lib.Images.CreatePlaatje(canvas, 16, 16);
            using (var fileStream = new FileStream(targetPad, FileMode.Create))
            {
                System.Windows.Media.Imaging.BitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(pic));
                encoder.Save(fileStream);
            }
        }

        /// <summary>
        /// Extracts the resource at bestand.EmbeddedPad into targetDir under bestand.FileName.
        /// Lib.IO.ExtractEmbeddedResource only returns success or failure, hence the generic
        /// failure text.
        /// </summary>
        private static string DoExtractEmbeddedFile(ScenarioBestand bestand, string targetDir, ScenarioStartData data)
        {
            // bepaal target / bron pad
            string targetPad = Path.Combine(targetDir, bestand.FileName);
            string bron = bestand.EmbeddedPad;
            string source = @"<Embedded Resource>\" + bron;

            // probeer te uit te pakken
            var actieResultaat = ActieRegel(targetPad, bestand.Source, source);
            if (!Lib.IO.ExtractEmbeddedResource(targetPad, bron))
            {
                var fout = "oorzaak onbekend";
                actieResultaat = ActieFoutRegel(targetPad, bestand.Source, source, fout);
            }

            return actieResultaat;
        }

        /// <summary>
        /// Formats one report line: the action label from GetActieOms padded to width 9, the source
        /// plus a space padded with dots to 60, then " =&gt; " and the target. An empty source adds
        /// no trailing space. The overwrite note depends on File.Exists at call time, which is why
        /// callers call this before writing.
        /// </summary>
        private static string ActieRegel(string targetPad, enumScenarioBestandSource actie, string bron)
        {
            string actieOms = GetActieOms(actie);
            string inputDir = (bron.Length == 0 ? "" : bron + " ");
            inputDir = Lib.Padding(inputDir, ".", 60, true);
            string overschreven = File.Exists(targetPad) ? " (file overschreven)" : "";
            string result = Lib.Padding(actieOms, " ", 9, true) + inputDir + " => " + targetPad + overschreven;
            return result;
        }

        /// <summary>
        /// Error variant with a narrower 35-wide source column, followed by the error text and the
        /// target path in parentheses.
        /// </summary>
        private static string ActieFoutRegel(string targetPad, enumScenarioBestandSource actie, string bron, string foutMelding)
        {
            string actieOms = GetActieOms(actie);
            return Lib.Padding(actieOms, ": ", 9, true) + Lib.Padding(bron + " ", ".", 35, true) + " => Fout:  " + foutMelding + " (" + targetPad + ")";
        }

        /// <summary>
        /// Maps the four known sources to a short action verb; any other value gives
        /// "&lt;geen&gt;".
        /// </summary>
        private static string GetActieOms(enumScenarioBestandSource value)
        {
            string result = "<geen>";
            if (value == enumScenarioBestandSource.InputDir)
            {
                result = "Kopieer";
            }
            if (value == enumScenarioBestandSource.ThemaFile)
            {
                result = "Pak uit";
            }
            if (value == enumScenarioBestandSource.EmbeddedResource)
            {
                result = "Extract";
            }
            if (value == enumScenarioBestandSource.PlaceHolder)
            {
                result = "Creeer";
            }

            return result;
        }

        /// <summary>
        /// Uses the same source order as CreateOrCopyScenarioBestand. Each Is* check records on the
        /// bestand where it was found, and the later write step reads that choice. Only data is
        /// checked for null, so scenario has to be set. Every registered file gets a line,
        /// including files that were not found.
        /// </summary>
        public static void InventariseerScenarioBestanden(ScenarioBase scenario, ScenarioStartData data)
        {
            if (data != null)
            {
                // doorloop alle scenario-bestanden en ga na of ze gevonden worden
                List<string> bestanden = new List<string>();
                foreach (var bestand in scenario.ScenarioBestanden)
                {
                    // The line starts with the original relative path padded with dots to 35; each
                    // found branch adds the "extensie wijziging" note when IsExtensieGewijzigd is
                    // true.
                    var regel = Lib.Padding(bestand.RelOrgFilePad + " ", ".", 35, true) + ".... ";
                    if (IsInInputDir(bestand, data))
                    {
                        regel += "inputdir: " + bestand.RelFilePad + (bestand.IsExtensieGewijzigd ? " - extensie wijziging!" : "");
                    }
                    else if (IsInThemaFile(bestand, data.ScenarioInput.Thema, data))
                    {
                        regel += @"thema " + Lib.Kootjes(data.ScenarioInput.Thema) + ": " + bestand.ThemaEindPad + (bestand.IsExtensieGewijzigd ? " - extensie wijziging!" : "");
                    }
                    else if (bestand.BestandType == enumScenarioBestandType.PlaceHolder)
                    {
                        regel += "wordt gecreeerd. (kleur = " + bestand.PlaceHolderColor.ToString() + ")";
                    }
                    else if (IsEmbeddedResource(bestand, data))
                    {
                        regel += "embedded resource: " + bestand.EmbeddedPad + (bestand.IsExtensieGewijzigd ? " - extensie wijziging!" : "");
                    }
                    else
                    {
                        regel += "NIET GEVONDEN!";
                    }
                    bestanden.Add(regel);
                }

                // rapporteer
                HlprRapporteer(data, bestanden, "Inventarisatie scenario-bestanden: ", enumScenarioFase.inventarisatie);
            }
        }

        /// <summary>
        /// Looks for InputDir\DirName\OrgFileName. For example, "C:\in", "Kaarten" and "a.png" give
        /// "C:\in\Kaarten\a.png". If that file is missing, any non-empty path from
        /// Lib.Images.GetPadAlternatiefFormaat is accepted and recorded. An empty InputDir skips
        /// the lookup and returns false.
        /// </summary>
        private static bool IsInInputDir(ScenarioBestand bestand, ScenarioStartData data)
        {
            bool result = false;
            // indien geen inputdir gespecificeerd dan geen zoekopdracht
            if (!string.IsNullOrEmpty(data.InputDir))
            {
                string padInputDir = Path.Combine(data.InputDir, bestand.DirName, bestand.OrgFileName);
                result = File.Exists(padInputDir);
                if (result)
                {
                    bestand.SetInInputDir(padInputDir);
                }
                else
                {
                    // zoek alternatief formaat
                    string padInputDirAlt = Lib.Images.GetPadAlternatiefFormaat(padInputDir);
                    result = !string.IsNullOrEmpty(padInputDirAlt);
                    if (result)
                    {
                        bestand.SetInInputDir(padInputDirAlt);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the pack-relative path from the scenario name, the given thema name and
        /// ThemaEindPad, and checks it with themaFile.FileExists. When that fails, any non-empty
        /// alternative-format path counts as found. On success themaNaam is passed to
        /// SetInThemaFile together with the path.
        /// </summary>
        private static bool IsInThemaFile(ScenarioBestand bestand, string themaNaam, ScenarioStartData data)
        {
            bool result = false;
            var themaFile = data.ThemaFile;
            if (themaFile != null && !string.IsNullOrEmpty(themaNaam))
            {
                string padThemaFile = GetRelThemaPad(bestand, themaNaam, data.ScenarioName);
                result = themaFile.FileExists(padThemaFile, true);
                if (result)
                {
                    bestand.SetInThemaFile(padThemaFile, themaNaam);
                }
                else
                {
                    // zoek alternatief formaat
                    string padThemaFileAlt = Lib.Images.GetPadAlternatiefFormaat(padThemaFile);
                    result = !string.IsNullOrEmpty(padThemaFileAlt);
                    if (result)
                    {
                        bestand.SetInThemaFile(padThemaFileAlt, themaNaam);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checks EmbeddedPad first, then the same path with an alternative extension.
        /// SetGebruikEmbeddedResource records whichever of the two exists.
        /// </summary>
        private static bool IsEmbeddedResource(ScenarioBestand bestand, ScenarioStartData data)
        {
            // vraag embedded resource
            string padEmbeddedRes = bestand.EmbeddedPad;
            bool result = Lib.IO.EmbeddedResourceExists(padEmbeddedRes);
            if (result)
            {
                bestand.SetGebruikEmbeddedResource(padEmbeddedRes);
            }
            else
            {
                // vraag embedded res van een alternatieve extensie
                string padAlt = Lib.Images.GetPadMetAlternatieveExtensie(padEmbeddedRes);
                if (!string.IsNullOrEmpty(padAlt) && Lib.IO.EmbeddedResourceExists(padAlt))
                {
                    bestand.SetGebruikEmbeddedResource(padAlt);
                }
            }
            return result;
        }
        
        // hulp methoden
        private static string GetRelThemaPad(ScenarioBestand bestand, string scenarioName)
        {
            string result = string.Empty;
            if (bestand != null)
            {
                result = ThemaFileManager.GetRelThemaPad(scenarioName, bestand.ThemaNaam, bestand.ThemaEindPad);
            }
            return result;
        }

        private static string GetRelThemaPad(ScenarioBestand bestand, string themaName, string scenarioName)
        {
            string result = string.Empty;
            if (bestand != null)
            {
                result = ThemaFileManager.GetRelThemaPad(scenarioName, themaName, bestand.ThemaEindPad);
            }
            return result;
        }

        private static string GetRelThemaPad(ScenarioDir map, string themaName, string scenarioName)
        {
            string result = string.Empty;
            if (map != null)
            {
                result = ThemaFileManager.GetRelThemaPad(scenarioName, themaName, map.ThemaFileEindPad);
            }
            return result;
        }

        /// <summary>
        /// Does nothing when scenario or data is null. Null directory entries are skipped, and each
        /// directory produces its own report block through VulScenarioDir.
        /// </summary>
        public static void VulscenarioDirs(ScenarioBase scenario, ScenarioStartData data)
        {
            if (scenario != null && data != null)
            {
                // voer acties uit 
                var lijst = scenario.ScenarioDirs.Where(x => x != null);
                if (lijst != null && lijst.Count() > 0)
                {
                    foreach (var dir in lijst)
                    {
                        VulScenarioDir(dir, scenario, data);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches on map.Source, which InventariseerScenarioDirs sets. When no branch matches,
        /// resultLijst stays null and HlprRapporteer prints nothing. map must not be null.
        /// </summary>
        public static void VulScenarioDir(ScenarioDir map, ScenarioBase scenario, ScenarioStartData data)
        {
            // verzamel aanroep-resultaten
            List<string> resultLijst = null;

            // bepaal doel-subdir
            string dirNaam = string.Empty;

            // voer acties uit 
            if (map.Source == enumScenarioBestandSource.InputDir)
            {
                resultLijst = VulDirUitInputDir(map, data);
            }
            else if (map.Source == enumScenarioBestandSource.ThemaFile)
            {
                resultLijst = VulDirUitThemaFile(map, data);
            }
            else if (map.Source == enumScenarioBestandSource.EmbeddedResource)
            {
                resultLijst = VulDirUitEmbeddedResources(map, data);
            }
            else if (map.Source == enumScenarioBestandSource.PlaceHolder)
            {
                resultLijst = VulDirMetPlaceHolders(map, data);
            }

            // rapporteren
            HlprRapporteer(data, resultLijst, "Vullen scenario directorie: " + Lib.Kootjes(map.Naam), enumScenarioFase.schrijfacties);
        }

        /// <summary>
        /// Copies only the top-level files of InputDir\InputDirEindPad into the resource
        /// subdirectory named map.Naam. A missing source directory yields an empty list and no
        /// report lines. Each line is built before the copy so that the overwrite note is correct.
        /// </summary>
        public static List<string> VulDirUitInputDir(ScenarioDir map, ScenarioStartData data)
        {
            var resultaat = new List<string>();
            // bepaal de doel directory
            var targetDir = data.GetScenarioResourcePad(map.Naam);
            // bepaal de bron directory
            var inputAbsDir = Path.Combine(data.InputDir, map.InputDirEindPad);
            // vul indien de bron-dir bestaat, anders wordt er niets gedaan
            if (Directory.Exists(inputAbsDir))
            {
                var bronFiles = Directory.GetFiles(inputAbsDir);
                foreach (var bronFile in bronFiles)
                {
                    // maak bron / doel values
                    var fileNaam = Path.GetFileName(bronFile);
                    var inputRelDir = Path.Combine(map.InputDirEindPad, fileNaam);
                    var targetFile = Path.Combine(targetDir, fileNaam);
                    var bron = @"<InputDir>\" + inputRelDir;
                    // kopieer het bestand
                    string actieResultaat = ActieRegel(targetFile, enumScenarioBestandSource.InputDir, bron);
                    // Guards against a file that disappears between the directory listing and the
                    // copy.
                    if (File.Exists(bronFile))
                    {
                        try
                        {
                            File.Copy(bronFile, targetFile, true);
                        }
                        catch (Exception e)
                        {
                            var fout = e == null ? "" : e.Message;
                            actieResultaat = ActieFoutRegel(targetFile, enumScenarioBestandSource.InputDir, bron, fout);
                        }
                    }
                    else
                    {
                        actieResultaat = "Bestand niet gevonden: " + Lib.Kootjes(bronFile);
                    }
                    resultaat.Add(actieResultaat);
                }
            }
            return resultaat;
        }

        /// <summary>
        /// The thema comes from data.SettingsThema. A missing thema file or a missing directory in
        /// the pack gives an empty list. Each file is unpacked under its own name into the resource
        /// subdirectory.
        /// </summary>
        public static List<string> VulDirUitThemaFile(ScenarioDir map, ScenarioStartData data)
        {
            var resultaat = new List<string>();
            // bepaal de doel directory
            var targetDir = data.GetScenarioResourcePad(map.Naam);
            // bepaal relatief, verplaatsbaar bron-pad
            var themaFile = data.ThemaFile;
            if (themaFile != null)
            {
                var relThemaDir = GetRelThemaPad(map, data.SettingsThema, data.ScenarioName);
                // vul indien de themaFile-dir bestaat, anders wordt er niets gedaan
                if (themaFile.DirectoryExists(relThemaDir, true))
                {
                    var bronFiles = themaFile.DirectoryGetFiles(relThemaDir, true);
                    foreach (var bronPad in bronFiles)
                    {
                        // maak bron / doel values
                        var fileNaam = Path.GetFileName(bronPad);
                        var themaRelDir = Path.Combine(relThemaDir, fileNaam);
                        var targetFile = Path.Combine(targetDir, fileNaam);
                        var bron = @"<Themafile>\" + themaRelDir;
                        // pak het bestand uit
                        string actieResultaat = ActieRegel(targetFile, enumScenarioBestandSource.ThemaFile, bron);
                        if (!themaFile.TryUnpack(themaRelDir, targetFile, true))
                        {
                            var fout = "oorzaak onbekend";
                            actieResultaat = ActieFoutRegel(targetFile, enumScenarioBestandSource.ThemaFile, bron, fout);
                        }
                        resultaat.Add(actieResultaat);
                    }
                }
            }
            return resultaat;
        }

        /// <summary>
        /// Tries every entry of map.InternalNames. The target name is Path.GetFileName of the
        /// resource name, and failures become error lines without stopping the loop.
        /// </summary>
        public static List<string> VulDirUitEmbeddedResources(ScenarioDir map, ScenarioStartData data)
        {
            var resultaat = new List<string>();
            // bepaal de doel directory
            var targetDir = data.GetScenarioResourcePad(map.Naam);
            // ga per embedded resource na wat het doelpad is en probeer deze te extracten
            foreach (var resName in map.InternalNames)
            {
                var fileNaam = Path.GetFileName(resName);
                var targetFile = Path.Combine(targetDir, fileNaam);
                var bron = @"<Embedded Resource>\" + resName;

                // pak het bestand uit
                string actieResultaat = ActieRegel(targetFile, enumScenarioBestandSource.EmbeddedResource, bron);
                if (!Lib.IO.ExtractEmbeddedResource(targetFile, resName))
                {
                    var fout = "oorzaak onbekend";
                    actieResultaat = ActieFoutRegel(targetFile, enumScenarioBestandSource.EmbeddedResource, bron, fout);
                }
                resultaat.Add(actieResultaat);
            }
            return resultaat;
        }

        /// <summary>
        /// Writes one PNG per colour. Each GetPlaceholderFileName call rescans the directory after
        /// the previous file has been written, so names continue upward. For example, with
        /// file1.png already present, two colours give file2.png and file3.png. If the directory is
        /// missing the name is empty, and that colour is skipped without a line.
        /// </summary>
        public static List<string> VulDirMetPlaceHolders(ScenarioDir map, ScenarioStartData data)
        {
            var resultaat = new List<string>();
            // bepaal de doel directory
            var targetDir = data.GetScenarioResourcePad(map.Naam);
            // ga per placeHolderColor na wat het doelpad is en creeer een placeholder
            foreach (var color in map.PlaceHolderColors)
            {
                // bepaal de gewenste naam van de placeholder appenden indien nieuw
                var fileNaam = GetPlaceholderFileName(targetDir);
                var targetFile = Path.Combine(targetDir, fileNaam);

                if (!string.IsNullOrEmpty(fileNaam))
                {
                    // creeer de placeholder
                    string bron = "";
                    var actieResultaat = ActieRegel(targetFile, enumScenarioBestandSource.PlaceHolder, bron);
                    try
                    {
                        DoCreatePlaceHolder(targetFile, color);
                    }
                    catch (Exception e)
                    {
                        var fout = e.Message;
                        actieResultaat = ActieFoutRegel(targetFile, enumScenarioBestandSource.PlaceHolder, bron, fout);
                    }
                    resultaat.Add(actieResultaat);
                }
            }
            return resultaat;
        }

        /// <summary>
        /// Tries file1.png, file2.png and so on against the directory listing taken once on entry.
        /// The loop keeps going while Lib.BevatString returns true for the candidate. For example,
        /// {file1.png, file2.png} gives file3.png. A missing directory returns an empty string.
        /// </summary>
        private static string GetPlaceholderFileName(string targetDir)
        {
            string bestandNaam = string.Empty;
            if (Directory.Exists(targetDir))
            {
                var namen = Directory.GetFiles(targetDir).Select(x => Path.GetFileName(x));
                int index = 0;
                bool isNieuw = true;
                while (isNieuw)
                {
                    index += 1;
                    bestandNaam = "file" + index.ToString() + ".png";
                    isNieuw = Lib.BevatString(namen, bestandNaam);
                }
            }
            return bestandNaam;
        }

        /// <summary>
        /// Checks sources in the order input dir, thema file, embedded resource, placeholder; for
        /// directories the placeholder check comes last. Each hit sets map.Source for
        /// VulScenarioDir. With no hit, Source is left unchanged and the directory is reported as
        /// not filled by the standard filling. scenario must not be null.
        /// </summary>
        public static void InventariseerScenarioDirs(ScenarioBase scenario, ScenarioStartData data)
        {
            if (data != null)
            {
                // doorloop alle scenario-bestanden en ga na of ze gevonden worden
                List<string> bestanden = new List<string>();
                foreach (var map in scenario.ScenarioDirs)
                {
                    var regel = Lib.Padding(map.Naam + " ", ".", 25, true) + ".. ";
                    if (IsInInputDir(map, data))
                    {
                        regel += "inputdir: " + map.InputDirEindPad;
                    }
                    else if (IsInThemaFile(map, data.ScenarioInput.Thema, data))
                    {
                        regel += @"thema " + Lib.Kootjes(data.ScenarioInput.Thema) + ": " + map.ThemaFileEindPad;
                    }
                    else if (IsEmbeddedResource(map, data))
                    {
                        regel += "embedded resource: " + string.Join(",",map.InternalNames);
                    }
                    else if (IsPlaceHolder(map, data))
                    {
                        regel += "placeholders: " + string.Join(",", map.PlaceHolderColors.Select(x => x.ToString()));
                    }
                    else
                    {
                        regel += "Directory wordt niet gevuld via standaard vulling.";
                    }
                    bestanden.Add(regel);
                }

                // rapporteer
                HlprRapporteer(data, bestanden, "Inventarisatie scenario-directories: ", enumScenarioFase.inventarisatie);
            }
        }

        /// <summary>
        /// Skips the lookup when the directory has no InputDirEindPad, then checks for a directory
        /// at InputDir combined with that path.
        /// </summary>
        private static bool IsInInputDir(ScenarioDir map, ScenarioStartData data)
        {
            bool result = false;
            // indien geen inputdir gespecificeerd dan geen zoekopdracht
            if (!string.IsNullOrEmpty(map.InputDirEindPad))
            {
                string padInputDir = Path.Combine(data.InputDir, map.InputDirEindPad);
                result = Directory.Exists(padInputDir);
                if (result)
                {
                    map.Source = enumScenarioBestandSource.InputDir;
                }
            }
            return result;
        }

        /// <summary>
        /// Checks for a directory, not a file, in the thema pack, using the given thema name and
        /// ThemaFileEindPad.
        /// </summary>
        private static bool IsInThemaFile(ScenarioDir map, string themaNaam, ScenarioStartData data)
        {
            bool result = false;
            var themaFile = data.ThemaFile;
            if (themaFile != null && !string.IsNullOrEmpty(themaNaam))
            {
                string padThemaFile = GetRelThemaPad(map, themaNaam, data.ScenarioName);
                result = themaFile.DirectoryExists(padThemaFile, true);
                if (result)
                {
                    map.Source = enumScenarioBestandSource.ThemaFile;
                }
            }
            return result;
        }

        /// <summary>
        /// True as soon as one name exists as an embedded resource. After that, || short-circuits,
        /// so the remaining names are not queried. A null name list gives false.
        /// </summary>
        private static bool IsEmbeddedResource(ScenarioDir map, ScenarioStartData data)
        {
            // vraag embedded resource
            bool result = false;
            var names = map.InternalNames;
            if(names != null)
            {
                foreach(var name in names)
                {
                    result = result || Lib.IO.EmbeddedResourceExists(name);
                }
            }
            if (result)
            {
                map.Source = enumScenarioBestandSource.EmbeddedResource;
            }
            return result;
        }

        /// <summary>
        /// Any non-empty colour list selects placeholder filling.
        /// </summary>
        private static bool IsPlaceHolder(ScenarioDir map, ScenarioStartData data)
        {
            bool result = (map.PlaceHolderColors != null && map.PlaceHolderColors.Count() > 0);
            if (result)
            {
                map.Source = enumScenarioBestandSource.PlaceHolder;
            }
            return result;
        }

        /// <summary>
        /// Runs the full action in order: copy or create files, fill directories, build the config,
        /// start the scenario. The last two steps run only while data.ExecResultaat is true. data
        /// must not be null.
        /// </summary>
        public static void ActOnverkort(ScenarioBase scenario, ScenarioStartData data)
        {
            CreateOrCopyScenarioBestanden(scenario, data);
            VulscenarioDirs(scenario, data);
            if (data.ExecResultaat)
            {
                ActEnkelConfig(scenario, data);
            }
            if (data.ExecResultaat)
            {
                scenario.StartScenario(data);
            }
        }

        #region ===== Creatie benodigde mappen en schrijven scenario omschrijving
        /// <summary>
        /// Builds the directory list from data.ScenarioInput.Actie. When data.Actie is Onverkort,
        /// it also adds the resource path of every ScenarioDir with a non-empty name.
        /// HlprCreateDirs then creates them and refuses anything outside the scenario root.
        /// </summary>
        public static void CreateOutputDirs(ScenarioBase target, ScenarioStartData data)
        {
            if (target != null && target != null)
            {
                var actie = data.ScenarioInput.Actie;
                List<string> dirs = GetDirLijst(actie, target, data);

                // creeer alle subdirectories indien onverkort
                if (data.Actie == enumScenarioAction.Onverkort)
                {
                    var scenDirs = target.ScenarioDirs.Select(d => d.Naam).Where(x => !string.IsNullOrEmpty(x))
                        .Select(s => data.GetScenarioResourcePad(s));
                    dirs.AddRange(scenDirs);
                }

                // maak de dirs
                target.HlprCreateDirs(dirs, data, "Maak de directories in de output directory:");
            }
        }

        /// <summary>
        /// Returns the directories each action writes to. Onverkort also adds the distinct resource
        /// directory of every registered file's DirName. VerrijkingSchema and unlisted actions
        /// return an empty list.
        /// </summary>
        private static List<string> GetDirLijst(enumScenarioAction actie, ScenarioBase scenario, ScenarioStartData data)
        {
            var result = new List<string>();
            // maak alle paden aan die gebruikt worden voor de actie. Bekijk het lijstje van de acties
            //      bekijk de lijst van enumScenarioAction
            if (actie == enumScenarioAction.CreeerTemplateData)
            {
                result.AddRange(new[] { data.ScenarioRootPad, data.ScenarioLogPad });
            }
            else if (actie == enumScenarioAction.EnkelConfig)
            {
                result.AddRange(new[] { data.ScenarioRootPad, data.ScenarioResourcesPad, data.ScenarioLogPad});
            }
            else if (actie == enumScenarioAction.Onverkort)
            {
                result.AddRange(new[] { data.ScenarioRootPad, data.ScenarioLogPad, data.ScenarioResourcesPad });
                // creeer alle scenario directories volgende het gekozen thema
                IEnumerable<string> dirs = scenario.ScenarioBestanden.Select(x => data.GetScenarioResourcePad(x.DirName)).Distinct();
                result.AddRange(dirs);
            }
            else if (actie == enumScenarioAction.TemplateDataNaarConfig)
            {
                result.AddRange(new[] { data.ScenarioRootPad, data.ScenarioLogPad, data.ScenarioResourcesPad });
            }
            else if (actie == enumScenarioAction.VerrijkingSchema)
            {
                // ... geen dirs
            }

            // done
            return result;
        }

        protected bool HlprCreateDirs(IEnumerable<string> paden, ScenarioStartData data)
        {
            // Same as the three-argument overload with a generic header.
            return HlprCreateDirs(paden, data, "Maak directories: ");
        }

        /// <summary>
        /// Paths first go through data.RegisterDirs, and the collection it returns is what gets
        /// created. Each directory must equal or lie under ScenarioRootPad; one that does not is
        /// logged, sets the result to false, and the loop still continues. Null paden returns true
        /// without any message. The header is printed only when there is at least one directory.
        /// </summary>
        protected bool HlprCreateDirs(IEnumerable<string> paden, ScenarioStartData data, string header)
        {
            bool result = true;
            if (paden != null)
            {
                var dirs = data.RegisterDirs(paden);
                if (dirs.Count() > 0)
                {
                    data.ExecMelding("");
                    data.ExecMelding(header);
                    foreach (var dir in dirs)
                    {
                        if (Lib.IO.IsGelijkOfSubdir(data.ScenarioRootPad, dir))
                        {
                            if (!Directory.Exists(dir))
                            {
                                DirectoryInfo info = Directory.CreateDirectory(dir);
                                data.ExecMelding("  dir gemaakt: " + dir);
                            }
                            else
                            {
                                data.ExecMelding("  dir bestaat:  " + dir);
                            }
                        }
                        else
                        {
                            data.ExecFout("Creatie van directory niet toegestaan: " + dir);
                            result = false;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Copies the running executable (StartupPars.ExeFilePad) into the scenario root as
        /// WerkNaam + ".exe", overwriting any existing copy. The message is chosen before copying.
        /// The returned value stays true; a failure only shows through ExecFout.
        /// </summary>
        protected bool HlprCopyExe(ScenarioStartData data)
        {
            // creeer het template bestand
            bool result = true;
            try
            {
                var exePath = StartupPars.ExeFilePad;
                var filePath = Path.Combine(data.ScenarioRootPad, data.AppInfo.WerkNaam + ".exe");
                var msg = File.Exists(filePath) ? "Overschreven: " : "Gecreeerd: ";
                msg += filePath;
                File.Copy(exePath, filePath, true);
                data.ExecMelding(string.Empty);
                data.ExecMelding("Exe gekopieerd:");
                data.ExecMelding(1, msg);
            }
            catch (Exception e)
            {
                data.ExecFout("Er is een fout opgetreden bij het kopieren van de executable.");
                data.ExecFout(1, e.Message);
            }
            return result;
        }

        /// <summary>
        /// Writes the settings schema first, then a fresh settings file through
        /// StartupPars.WriteNewSettings. The settings file is linked to the schema by bare file
        /// name, since both sit in the scenario root. If WriteNewSettings returns null, nothing is
        /// saved and no settings message is written. Errors are logged, and the result stays true.
        /// </summary>
        protected bool HlprCreateSettings(ScenarioStartData data)
        {
            // creeer het template bestand
            bool result = true;
            try
            {
                var filePath = Path.GetFileName(StartupPars.SettingsPad);
                var schema = Path.GetFileName(StartupPars.SettingsSchemaPad);
                var file = Path.Combine(data.ScenarioRootPad, filePath);
                var schemaPad = Path.Combine(data.ScenarioRootPad, schema);
                SchemaCreator.CreateSchema(enumXmlType.Settings, schemaPad, XmlHelper.DefaultNameSpace, string.Empty);
                data.ExecMelding("");
                data.ExecMelding("Settings schema gecreeerd: ");
                data.ExecMelding(1, schemaPad);
                var xmlRoot = StartupPars.WriteNewSettings(file);
                if (xmlRoot != null)
                {
                    xmlRoot = XmlHelper.AddSchemaToXml(xmlRoot, Path.GetFileName(schemaPad));
                    XmlHelper.SaveDocument(file, xmlRoot);
                    data.ExecMelding("");
                    data.ExecMelding("Settings file gecreeerd: ");
                    data.ExecMelding(1, file);
                }
            }
            catch (Exception e)
            {
                data.ExecFout("Er is een fout opgetreden bij het creeren van de settings.");
                data.ExecFout(1, e.Message);
            }
            return result;
        }


        /// <summary>
        /// Generates the documentation in the scenario root and logs its path. Errors are logged
        /// only, and the result stays true.
        /// </summary>
        protected bool HlprCreateDocumentatie(ScenarioStartData data)
        {
            // creeer het template bestand
            bool result = true;
            try
            {
                var filePath = DocumentCreator.CreateDocument(data.ScenarioRootPad);
                data.ExecMelding("");
                data.ExecMelding("Documentatie gecreeerd: ");
                data.ExecMelding(1, filePath);
            }
            catch (Exception e)
            {
                data.ExecFout("Er is een fout opgetreden bij het creeren van de documentatie.");
                data.ExecFout(1, e.Message);
            }
            return result;
        }


        /// <summary>
        /// Derives a schema from the config at data.ScenarioConfigPad, so it must run after the
        /// config has been written, as in ActTemplateDataNaarConfig.
        /// </summary>
        protected bool HlprSchrijfConfigSchema(ScenarioStartData data)
        {
            // creeer het schema afgestemd op de nieuw gecreeerde config
            bool result = true;
            try
            {
                var schemaPad = XmlHelper.MaakConfigSchema(data.ScenarioConfigPad);
                data.ExecMelding("");
                data.ExecMelding("Config schema gecreeerd: ");
                data.ExecMelding(1, schemaPad);
            }
            catch (Exception e)
            {
                data.ExecFout("Er is een fout opgetreden bij het creeren van het schema.");
                data.ExecFout(1, e.Message);
            }
            return result;
        }

        /// <summary>
        /// Loads an XML root with a three-level fallback: a file in InputDir whose name is in
        /// voorrangFiles, then the same lookup in the thema pack, then defaultXml. The source that
        /// was used is reported in three lines under the given phase. Returns null only when even
        /// defaultXml does not parse.
        /// </summary>
        protected System.Xml.XmlElement HlprGetBronFileXmlRoot(string fileOms, string[] voorrangFiles, string defaultXml, enumScenarioFase fase, ScenarioStartData data)
        {
            System.Xml.XmlElement result = null;
            string rapporteer = "Bron " + fileOms + ": ";

            // probeer de settings eerst in de inputDir te vinden
            var files = Directory.GetFiles(data.InputDir);
            // GetXmlFilePad takes the first file in Directory.GetFiles order whose name appears in
            // voorrangFiles, so the order of voorrangFiles does not rank the matches.
            string bestand = this.GetXmlFilePad(files, voorrangFiles, data);
            if (!string.IsNullOrEmpty(bestand))
            {
                result = GetXmlRootFromFile(bestand);
                if (result != null)
                {
                    rapporteer += @"<input dir>\" + Path.GetFileName(bestand);
                }
            }
            // zo nee, probeer in thema-file te vinden
            if (result == null)
            {
                DataPack themaFile = data.ThemaFile;
                if (themaFile != null)
                {
                    // The thema lookup uses InputDir\ScenarioName\SettingsThema. The chosen file
                    // is mapped back to its pack-relative path, read as text and parsed.
                    var themaDir = Path.Combine(data.InputDir, data.ScenarioName, data.SettingsThema);
                    files = themaFile.DirectoryGetFiles(themaDir);
                    bestand = GetXmlFilePad(files, voorrangFiles, data);
                    string themaRelPad = themaFile.GetRelPad(bestand, true);
                    string xml = themaFile.GetTekstFromRelPad(themaRelPad);
                    result = XmlHelper.StringToXml(xml);
                    if (result != null)
                    {
                        rapporteer += @"<thema file>\thema=" + Lib.Kootjes(data.SettingsThema) + "\\" + Path.GetFileName(themaRelPad);
                    }
                }
            }
            // zo nee, neem defaults uit xml
            if (result == null)
            {
                // Last resort: the built-in default XML. The report says whether it parsed or
                // nothing was found.
                result = XmlHelper.StringToXml(defaultXml);
                if (result != null)
                {
                    rapporteer += "Hardcoded default versie.";
                }
                else
                {
                    rapporteer += "Niet gevonden.";
                }
            }

            // rapporteer het resultaat
            data.Melding(0, string.Empty, fase);
            data.Melding(0, "Lezen: " + fileOms, fase);
            data.Melding(1, rapporteer, fase);
            return result;
        }
        /// <summary>
        /// Returns null when no candidate's file name is listed in voorrangFiles, because
        /// FirstOrDefault on strings yields null.
        /// </summary>
        private string GetXmlFilePad(IEnumerable<string> kandidaten, string[] voorrangFiles, ScenarioStartData data)
        {
            string result = string.Empty;
            result = kandidaten.FirstOrDefault(x => Lib.BevatString(voorrangFiles, Path.GetFileName(x)));
            return result;
        }

        /// <summary>
        /// A missing, unreadable or malformed file yields null through the empty catch, which makes
        /// the caller fall back to the next source. The schema reference is removed from a
        /// successful load.
        /// </summary>
        private System.Xml.XmlElement GetXmlRootFromFile(string pad)
        {
            System.Xml.XmlElement result = null;
            if (!string.IsNullOrEmpty(pad) && File.Exists(pad))
            {
                try
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(pad);
                    result = doc.DocumentElement;
                    // maak het uri schema onzichtbaar, zodat schema validation niet meer wordt afgedwongen
                    result = XmlHelper.RemoveSchemaFromXml(result);
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// A null node or one not named "Sectie" is never standard.
        /// </summary>
        protected bool IsStandaardSectie(System.Xml.XmlNode sectieNode)
        {
            bool result = false;
            if (sectieNode != null && Lib.IsGelijk(sectieNode.LocalName, "Sectie"))
            {
                // The XPath begins with .//, so it selects Herhaling nodes anywhere below this
                // section. The section counts as standard when any of them has IsLeeg false or no
                // IsLeeg attribute, since a missing attribute defaults to false.
                var herhalingNodes = sectieNode.SelectNodes(".//Herhaling").Cast<System.Xml.XmlNode>();
                bool heeftHerhaling = herhalingNodes.Select(x => XmlHelper.GetBoolAttributeValue(x, "IsLeeg", false)).Where(b => !b).Count() > 0;
                result = heeftHerhaling;
            }
            return result;
        }
        /// <summary>
        /// "//Sectie" searches the whole owning document, not only below root. Standard sections
        /// are kept in document order and the requested index is clamped to the last one. For
        /// example, three sections and index 5 give index 2. With no sections the index becomes -1
        /// and is handed to Lib.GetItemFromIndex with null as the fallback.
        /// </summary>
        protected System.Xml.XmlNode GetSectieXmlNode(System.Xml.XmlElement root, int sectieIndex)
        {
            System.Xml.XmlNode result = null;
            if (root != null)
            {
                // vind alle standaard secties
                List<System.Xml.XmlNode> secties = root.SelectNodes("//Sectie").Cast<System.Xml.XmlNode>().Where(x => this.IsStandaardSectie(x)).ToList();
                // gebruik de laatste sectie toegestaan door het schema
                int index = Math.Min(sectieIndex, secties.Count() - 1);
                result = Lib.GetItemFromIndex(secties, index, null);
            }
            return result;
        }
        #endregion

        // kopieer files naar een doel-directory
        protected bool HlprCopyFiles(IEnumerable<string> paden, string targetDir, ScenarioStartData data, bool metDetails = false)
        {
            // Uses a default heading.
            return HlprCopyFiles(paden, targetDir, "Kopieren files:", data, metDetails);
        }

        protected bool HlprCopyFiles(IEnumerable<string> paden, string targetDir, string msg, ScenarioStartData data)
        {
            // Same as the full overload, without per-file detail lines.
            return HlprCopyFiles(paden, targetDir, msg, data, false);
        }

        /// <summary>
        /// Copies each non-empty path into targetDir under its own file name, so any subdirectory
        /// structure is flattened. targetDir must be set and lie within ScenarioRootPad, otherwise
        /// nothing is copied and false is returned. Missing sources and failed copies are logged
        /// but leave the result true. The summary appears when detail lines are off or more than 5
        /// files were copied. For example, 3 detailed copies give no summary, while 7 give both.
        /// </summary>
        protected bool HlprCopyFiles(IEnumerable<string> paden, string targetDir, string kopRegel, ScenarioStartData data, bool metDetails)
        {
            bool result = true;
            if (paden != null)
            {
                var files = paden.Where(x => !string.IsNullOrEmpty(x));
                if (files.Count() > 0)
                {
                    if (string.IsNullOrEmpty(targetDir))
                    {
                        data.ExecFout("Onbekende fout bij kopieren files.");
                        result = false;
                    }
                    else if (!Lib.IO.IsGelijkOfSubdir(data.ScenarioRootPad, targetDir))
                    {
                        data.ExecFout("De applicatie probeerde te schrijven naar een pad buiten de scenario-directory.");
                        data.ExecFout("Dit is niet toegestaan.");
                        result = false;
                    }
                    else
                    {
                        data.ExecMelding(string.Empty);
                        data.ExecMelding(kopRegel);
                        if (!metDetails)
                        {
                            data.ExecMelding(1, "Doel directory:  " + targetDir);
                        }
                        int gekopieerd = 0;
                        int overschreven = 0;
                        foreach (var bronPad in files)
                        {
                            if (!File.Exists(bronPad))
                            {
                                data.ExecMelding("  bron file niet gevonden: " + bronPad);
                            }
                            else
                            {
                                try
                                {
                                    var fileName = Path.GetFileName(bronPad);
                                    var doel = Path.Combine(targetDir, fileName);
                                    // The target is checked before copying so that the overwrite
                                    // counter and the detail text describe the state before the
                                    // copy.
                                    var overschrijf = File.Exists(doel);
                                    overschreven += overschrijf ? 1 : 0;
                                    File.Copy(bronPad, doel, true);
                                    if (metDetails)
                                    {
                                        string actie = overschrijf ? "Overschreven: " : "Geschreven: ";
                                        string txt = actie + doel;
                                        data.ExecMelding(1, txt);
                                    }
                                    gekopieerd++;
                                }
                                catch (Exception e)
                                {
                                    data.ExecMelding("Fout bij kopieren: " + bronPad);
                                    data.ExecMelding(1, "Omschrijving: " + e.Message);
                                }
                            }
                        }
                        if (!metDetails || gekopieerd > 5)
                        {
                            data.ExecMelding((gekopieerd.ToString() + " files gekopieerd, waarvan " + overschreven.ToString() + " overschreven."));
                        }
                    }
                }
            }
            return result;
        }

        // records verzamelen, testen en rapporteren
        protected List<string> HlprSelectPlaatjesDirs(string startTekst, string kopregel, int minAantalPlaatjes, bool verplichtVierkant, ScenarioStartData data, enumScenarioFase fase)
        {
            List<string> result = new List<string>();
            List<string> rapport = new List<string>();

            // vind alle directory-namen gestart met startTekst
            List<string> dirNamen = LeesDirsMetStartTekst(startTekst, data.InputDir);

            // inspecteer de aantal plaatjesbestanden per directory
            foreach (string dirNaam in dirNamen)
            {
                // afmetingen
                string dirPad = Path.Combine(data.InputDir, dirNaam);
                string[] allePaden = Directory.GetFiles(dirPad);
                var plaatjePaden = allePaden.Where(x => Lib.Images.IsPlaatje(x)).OrderBy(p => p);
                string melding = Lib.Padding(dirNaam, ".", 40, true);
                melding += Lib.Padding(allePaden.Count().ToString(), " ", 5, false) + " bestanden";
                melding += ", waarvan " + Lib.Padding(plaatjePaden.Count().ToString(), " ", 4, false) + " plaatjes";
                // telt being true means the directory drops out. For example, with
                // minAantalPlaatjes 4, 6 images of which 3 are square pass without the square
                // rule, but fail with verplichtVierkant because 3 < 4.
                var telt = plaatjePaden.Count() < minAantalPlaatjes;
                // controleer op vierkante files
                if (verplichtVierkant)
                {
                    int vierkant = 0;
                    foreach (var plaatje in plaatjePaden)
                    {
                        if (this.IsVierkantPlaatje(plaatje))
                        {
                            vierkant++;
                        }
                    }
                    melding += ", waarvan " + vierkant.ToString() + " vierkant.";
                    telt = vierkant < minAantalPlaatjes;
                }

                // controleer op te weinig elementen
                if (telt)
                {
                    melding += " VALT AF!";
                }

                // rapporteer directory
                rapport.Add(melding);
                if (!telt)
                {
                    result.Add(dirNaam);
                }
            }

            if (!string.IsNullOrEmpty(kopregel))
            {
                HlprRapporteer(data, rapport, kopregel, fase);
            }

            return result;
        }

        /// <summary>
        /// Returns full paths of image files, optionally only square ones, in Directory.GetFiles
        /// order; the report lists file names only. An empty dirName returns an empty list without
        /// touching the disk.
        /// </summary>
        protected List<string> HlprSelectPlaatjesPaden(string dirName, string kopregel, bool verplichtVierkant, ScenarioStartData data, enumScenarioFase fase)
        {
            List<string> result = new List<string>();
            if (!string.IsNullOrEmpty(dirName))
            {
                string dirPad = Path.Combine(data.InputDir, dirName);

                // afmetingen
                string pad = dirPad;
                string[] paden = Directory.GetFiles(pad);
                List<string> rapport = new List<string>();
                foreach (string bestand in paden)
                {
                    bool isPlaatje = Lib.Images.IsPlaatje(bestand);
                    if (verplichtVierkant) { isPlaatje = isPlaatje && this.IsVierkantPlaatje(bestand); }
                    if (isPlaatje)
                    {
                        rapport.Add(Path.GetFileName(bestand));
                        result.Add(bestand);
                    }
                }

                // rapporteer directory
                if (!string.IsNullOrEmpty(kopregel))
                {
                    HlprRapporteer(data, rapport, kopregel, fase);
                }
            }
            return result;
        }

        /// <summary>
        /// For example, with startTekst "Kaart", "Kaart1" and "Kaarten" match but "Kaart" itself
        /// does not. An empty startTekst returns an empty list without a directory scan.
        /// </summary>
        private List<string> LeesDirsMetStartTekst(string startTekst, string inputDir)
        {
            List<string> result = new List<string>();
            if (!string.IsNullOrEmpty(startTekst))
            {
                // vind alle directory-namen gestart met startTekst
                var dirNamen = Directory.GetDirectories(inputDir).Select(x => Path.GetFileName(x));
                result = dirNamen.Where(x => Lib.BegintMet(x, startTekst) && !Lib.IsGelijk(x, startTekst)).ToList();
            }

            return result;
        }

        /// <summary>
        /// An unreadable image gives width 0, so it never counts as square.
        /// </summary>
        private bool IsVierkantPlaatje(string pad)
        {
            int[] dims = GetDimensie(pad);
            var result = (dims[0] != 0 && dims[0] == dims[1]);
            return result;
        }

        /// <summary>
        /// Returns {width, height}, truncated to int, or {0, 0} when Lib.Images.LeesBitmapImage
        /// returns null.
        /// </summary>
        private int[] GetDimensie(string pad)
        {
            int[] result = new int[2];

            var img = Lib.Images.LeesBitmapImage(pad);
            if (img != null)
            {
                result[0] = (int)img.Width;
                result[1] = (int)img.Height;
            }
            return result;
        }

        /// <summary>
        /// Splits at the first occurrence of the separator and skips exactly one character after
        /// it. For example, "a=b" with "=" gives {"a","b"}, while "=b", "ab=" or a line without "="
        /// give null.
        /// </summary>
        protected string[] GetRegelHelften(string regel, string scheidingsteken)
        {
            string[] result = null;
            if (!string.IsNullOrEmpty(regel))
            {
                int index = regel.IndexOf(scheidingsteken);
                if (index > 0 && index < regel.Length - 1)
                {
                    string deel1 = regel.Substring(0, index);
                    string deel2 = regel.Substring(index + 1);
                    result = new[] { deel1, deel2 };
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the parser's message for malformed XML, or an empty string when the text loads.
        /// </summary>
        private string GetErrInXml(string xml)
        {
            string result = string.Empty;
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(xml);
            }
            catch (Exception e)
            {
                result = e.Message;
            }
            return result;
        }

        // common parametering
        public int AantalVerplichteParameters()
        {
            // Returns the 1-based position of the last mandatory parameter rather than a count of
            // flags. For example, [mandatory, optional, mandatory, optional] gives 3, so every
            // parameter before that position is treated as required.
            int result = 0;
            int tmp = 0;
            foreach (var arg in Parameters)
            {
                tmp += 1;
                if (arg.IsVerplicht) { result = tmp; }
            }
            return result;
        }

        /// <summary>
        /// With parameters, the text combines the explanation lines with the values resolved from
        /// invoer.
        /// </summary>
        public string GetParameterDesc(string invoer)
        {
            string result = string.Empty;
            if (Parameters.Count == 0)
            {
                result = "Geen parameters.";
            }
            else
            {
                result = GetParameterUitlegRegels() + Environment.NewLine + GeParameterWaardenRegels(invoer);
            }
            return result;
        }

        /// <summary>
        /// Joins the defaults of the leading optional parameters with '|' and stops at the first
        /// mandatory one. For example, optional A "x", optional B "y", mandatory C give "x|y"; a
        /// mandatory first parameter gives an empty string.
        /// </summary>
        public string DefaultParameterWaardenString()
        {
            // stel de stringparameter-waarden samen
            string result = string.Empty;
            int index = -1;
            bool isVerplicht = false;
            while (index < Parameters.Count - 1 && !isVerplicht)
            {
                index += 1;
                ScenarioArg arg = Lib.GetItemFromIndex(Parameters, index, null);
                if (arg != null)
                {
                    isVerplicht = arg.IsVerplicht;
                    if (!isVerplicht)
                    {
                        result += (index == 0 ? "" : "|");
                        result += arg.StandaardWaarde;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Normalises invoer to exactly one value per parameter. Missing optional values are filled
        /// with defaults when at least the required count is present. For example, with 3
        /// parameters, 1 required and input "a", the result is "a|d1|d2"; input "a|b|c|d" with 2
        /// parameters becomes "a|b". Input with fewer values than required is returned unchanged.
        /// </summary>
        public string ParameterWaardenString(string invoer)
        {
            string result = ((invoer == null) ? String.Empty : invoer);

            // stel de stringparameter-waarden samen
            int waardenAantal = TelParameterWaarden(invoer);
            var verplichtAantal = AantalVerplichteParameters();
            var paramAantal = Parameters.Count();

            // vul optionele parameters met standaardwaarden aan
            if (waardenAantal < paramAantal && waardenAantal >= verplichtAantal)
            {
                // Starting at waardenAantal - 1 means the first appended value gets a separator,
                // unless it is parameter 0, as happens with empty input and no required
                // parameters.
                int index = waardenAantal - 1;
                while (index < paramAantal - 1)
                {
                    index += 1;
                    result += (index > 0) ? "|" : String.Empty;
                    result += Parameters[index].StandaardWaarde;
                }
            }

            // indien te veel ... knip de waarden af
            if (waardenAantal > paramAantal)
            {
                // A single parameter takes the whole input, including any '|', as its one value.
                if (paramAantal == 0)
                {
                    result = String.Empty;
                }
                else if (paramAantal == 1)
                {
                    result = invoer;
                }
                else
                {
                    result = String.Empty;
                    string[] waardeArr = invoer.Split('|');
                    int index = -1;
                    while (index < paramAantal - 1)
                    {
                        index += 1;
                        result += (result.Length > 0) ? "|" : String.Empty;
                        result += waardeArr[index];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A single parameter always counts as one value, whatever separators it contains;
        /// otherwise the count is the number of '|'-separated parts, so "a||b" counts 3.
        /// </summary>
        public int TelParameterWaarden(string parameterString)
        {
            int waardenAantal = 0;
            if (string.IsNullOrEmpty(parameterString))
            {
                waardenAantal = 0;
            }
            else if (Parameters.Count() == 1)
            {
                waardenAantal = 1;
            }
            else
            {
                waardenAantal = parameterString.Split('|').Count();
            }
            return waardenAantal;
        }

        /// <summary>
        /// Only reached when Parameters is non-empty, because Max throws on an empty sequence.
        /// Names are padded to the longest name. Whether a parameter is required follows
        /// IsVerplicht, which is based on position.
        /// </summary>
        private string GetParameterUitlegRegels()
        {
            // doorloop alle mogelijke parameterwaarden-sets
            string result = "Parameters:" + Environment.NewLine;
            var paddings = this.Parameters.Select(x => x.Naam.Length).Max();
            foreach (var par in this.Parameters)
            {
                result += " " + par.Naam.PadRight(paddings, ' ') + " = " + par.Omschrijving;
                result += " (" + (IsVerplicht(par) ? "verplicht" : "default = " + par.StandaardWaarde) + ")";
                result += Environment.NewLine;
            }
            return result;
        }

        private string GeParameterWaardenRegels(string invoer)
        {
            // doorloop alle mogelijke parameterwaarden-sets
            string result = "Waarden:" + Environment.NewLine;
            foreach (var par in Parameters)
            {
                result += this.GetParameterWaardeRegel(par, invoer);
            }
            return result;
        }

        /// <summary>
        /// The padding is recomputed for each line from the longest parameter name, so the value
        /// lines line up with the explanation lines.
        /// </summary>
        private string GetParameterWaardeRegel(ScenarioArg par, string invoer)
        {
            string result = string.Empty;
            var paddings = this.Parameters.Select(x => x.Naam.Length).Max();
            result += " " + par.Naam.PadRight(paddings, ' ') + " = " + GetParameterWaarde(par, invoer, "???");
            result += Environment.NewLine;
            return result;
        }

        /// <summary>
        /// A single parameter takes the whole invoer. With several parameters, the value at the
        /// parameter's index in the '|' split is used. When invoer is empty or too short, required
        /// parameters show defaultWaarde ("???" from the caller) and optional ones show their
        /// StandaardWaarde.
        /// </summary>
        private string GetParameterWaarde(ScenarioArg par, string invoer, string defaultWaarde)
        {
            string result = defaultWaarde;
            if (this.Parameters.Count() == 0)
            {
                result = string.Empty;
            }
            else if (this.Parameters.Count() == 1)
            {
                string deWaarde = par.IsVerplicht ? defaultWaarde : par.StandaardWaarde;
                result = string.IsNullOrEmpty(invoer) ? deWaarde : invoer;
            }
            else
            {
                if (string.IsNullOrEmpty(invoer))
                {
                    result = par.IsVerplicht ? defaultWaarde : par.StandaardWaarde;
                }
                else
                {
                    var defaultW = this.IsVerplicht(par) ? defaultWaarde : par.StandaardWaarde;
                    int index = this.Parameters.IndexOf(par);
                    string[] waardes = invoer.Split('|');
                    result = Lib.GetItemFromIndex(waardes, index, defaultW);
                }
            }
            return result;
        }

        /// <summary>
        /// Required means positioned before AantalVerplichteParameters(), so an optional parameter
        /// placed before a later mandatory one also counts as required.
        /// </summary>
        private bool IsVerplicht(ScenarioArg par)
        {
            bool result = false;
            if (par != null)
            {
                var index = this.Parameters.IndexOf(par);
                result = index < AantalVerplichteParameters();
            }
            return result;
        }

        // schrijven en rapporteren
        protected static void HlprRapporteer(ScenarioStartData data, IEnumerable<string> regels, string titel, enumScenarioFase fase)
        {
            // Prints nothing for null or empty lines. Initialisatie is silent, inventarisatie goes
            // to the inventory channel and schrijfacties to the execution channel, each as a blank
            // line, the title and indented lines.
            if (regels != null && regels.Count() > 0)
            {
                if (fase == enumScenarioFase.initialisatie)
                {
                    return;
                }
                else if (fase == enumScenarioFase.inventarisatie)
                {
                    data.InventarisatieMelding(string.Empty);
                    data.InventarisatieMelding(titel);
                    foreach (var regel in regels)
                    {
                        data.InventarisatieMelding(1, regel);
                    }
                }
                else if (fase == enumScenarioFase.schrijfacties)
                {
                    data.ExecMelding(string.Empty);
                    data.ExecMelding(titel);
                    foreach (var regel in regels)
                    {
                        data.ExecMelding(1, regel);
                    }
                }
            }
        }

        #region ===== Afhandelen templates
        /// <summary>
        /// Runs only while data.ExecResultaat is true. A scenario without templates does nothing
        /// here. Otherwise it builds the template data, saves it, reports the composition, and
        /// merges and writes the config, in that order.
        /// </summary>
        public static void ActEnkelConfig(ScenarioBase scenario, ScenarioStartData data)
        {
            if (data != null && data.ExecResultaat)
            {
                if (scenario.TemplateNames.Count() == 0)
                {
                    // Geen templates maar wordt door andere scenario-acties gebruikt.
                    // Zie info icon bij de Actie-combobox om een aantal scenario's te vinden waarvoor dit geldt.
                }
                else
                {
                    TemplateMerger merger = scenario.HlprCreateTemplateData(data);
                    if (merger != null)
                    {
                        // Raw record data goes to the log directory for Onverkort and EnkelConfig,
                        // and to the scenario root for any other action.
                        string targetDir = data.ScenarioRootPad;
                        if (data.Actie == enumScenarioAction.Onverkort) { targetDir = data.ScenarioLogPad; }
                        if (data.Actie == enumScenarioAction.EnkelConfig) { targetDir = data.ScenarioLogPad; }
                        scenario.HlprSaveTemplateData(merger, targetDir, data);
                        scenario.RapporteerSamenstellenConfig(merger, data);
                        scenario.HlprSchrijfConfig(merger, data);
                    }
                }
            }
        }

        /// <summary>
        /// Builds template data, then saves records, exports the template texts and copies
        /// enrichment files into the same target. Under Onverkort that target is the log directory,
        /// otherwise the scenario root.
        /// </summary>
        public static void ActCreeerTemplateData(ScenarioBase scenario, ScenarioStartData data)
        {
            if (data != null && data.ExecResultaat)
            {
                TemplateMerger merger = scenario.HlprCreateTemplateData(data);
                if (merger != null)
                {
                    string targetDir = data.ScenarioRootPad;
                    if (data.Actie == enumScenarioAction.Onverkort) { targetDir = data.ScenarioLogPad; }
                    scenario.HlprSaveTemplateData(merger, targetDir, data);
                    scenario.HlprExportTemplateTexts(merger, targetDir, data);
                    scenario.HlprCopyVerrijkingFiles(merger, targetDir, data);
                }
            }
        }

        /// <summary>
        /// Reads existing record data through a merger created from the input directory, then
        /// reports, writes the config and finally derives the config schema from the written file.
        /// </summary>
        public static void ActTemplateDataNaarConfig(ScenarioBase scenario, ScenarioStartData data)
        {
            if (data != null && data.ExecResultaat)
            {
                TemplateMerger merger = scenario.HlprReadTemplateData(data.InputDir, data);
                if (merger != null)
                {
                    scenario.RapporteerSamenstellenConfig(merger, data);
                    scenario.HlprSchrijfConfig(merger, data);
                    scenario.HlprSchrijfConfigSchema(data);
                }
            }
        }

        // hulp methoden
        protected ScenarioTemplate RegisterTemplate(string naam, string tekst, params string[] recordTokenKeys)
        {
            // Returns the new template so that the caller can configure it further; the name is
            // also what TemplateNames yields.
            var template = new ScenarioTemplate(naam, tekst, recordTokenKeys);
            Templates.Add(template);
            return template;
        }

        /// <summary>
        /// Creates a merger, lets the derived CreateTemplateData fill it, and then registers record
        /// counts. Both steps are skipped when the merger has no template names. May return null
        /// when TemplateMerger.Create does.
        /// </summary>
        protected TemplateMerger HlprCreateTemplateData(ScenarioStartData data)
        {
            // creeer een merger
            var merger = TemplateMerger.Create(this, data, true, false);
            if (merger != null)
            {
                var aantal = merger.TemplateNamen.Count();
                if (aantal > 0)
                {
                    // creeer de templatedata in de merger
                    this.CreateTemplateData(merger, data);

                    // registreer record-aantallen voor het te testen record-aantal
                    RegistreerRecordAantallen(merger, data);
                }
            }
            return merger;
        }

        /// <summary>
        /// Like HlprCreateTemplateData but without CreateTemplateData, so the records come from
        /// what TemplateMerger.Create loaded.
        /// </summary>
        protected TemplateMerger HlprReadTemplateData(string sourceDir, ScenarioStartData data)
        {
            // creeer een merger
            var merger = TemplateMerger.Create(this, data, false, true);
            if (merger != null)
            {
                var aantal = merger.TemplateNamen.Count();
                if( aantal > 0)
                {                    
                    // registreer record-aantallen voor het te testen record-aantal
                    RegistreerRecordAantallen(merger, data);
                }
            }
            return merger;
        }

        /// <summary>
        /// Copies, in sorted order, the template files in the input dir that exist for the merger's
        /// template names.
        /// </summary>
        protected void HlprCopyExternalTemplates(TemplateMerger merger, string targetDir, ScenarioStartData data)
        {
            if (merger != null)
            {
                // vul het dict met (deel-)templates
                var files = merger.TemplateNamen.Select(n => TemplateMerger.GetInputDirTemplatePad(n, data.InputDir))
                    .Where(x => File.Exists(x)).OrderBy(p => p);

                if(files.Count() > 0)
                {
                    // kopieer de files
                    string msg = @"Kopieren externe templatefiles:";
                    HlprCopyFiles(files, targetDir, msg, data);
                }
            }
        }

        /// <summary>
        /// Writes each template text to its template path under targetDir, overwriting existing
        /// files. Returns quietly when there are no templates or targetDir does not exist. The
        /// overwrite note is determined before writing.
        /// </summary>
        protected void HlprExportTemplateTexts(TemplateMerger merger, string targetDir, ScenarioStartData data)
        {
            if (merger != null && data != null && !string.IsNullOrEmpty(targetDir))
            {
                // halen we templates uit de thema-file
                var templateNames = merger.TemplateNamen;

                // exit indien templateNaam leeg
                if (templateNames.Count() == 0) { return; }
                if (!Directory.Exists(targetDir)) { return; }

                // exporteer de templates
                var regels = new List<string>();

                // exporteer de templates
                int paddings = templateNames.Select(x => x.Length).Max() + 7;
                foreach (var templateNaam in templateNames)
                {
                    var tekst = merger.GetTemplateTekst(templateNaam);
                    var pad = TemplateMerger.GetInputDirTemplatePad(templateNaam, targetDir);
                    var isNieuw = File.Exists(pad) ? " (overschreven)" : "";
                    File.WriteAllText(pad, tekst);
                    var actie = "Template " + Lib.Padding(Lib.Kootjes(templateNaam), ".", paddings, true) + " => " + pad + isNieuw;
                    regels.Add(actie);
                }

                HlprRapporteer(data, regels, "Exporteren templates: ", enumScenarioFase.schrijfacties);
            }
        }

        /// <summary>
        /// Gathers existing enrichment schemas and files from the input dir, each group sorted on
        /// its own with schemas first, and copies them to targetDir.
        /// </summary>
        protected void HlprCopyVerrijkingFiles(TemplateMerger merger, string targetDir, ScenarioStartData data)
        {
            if (merger != null)
            {
                // vul het dict met (deel-)templates
                var verrijkerschemas = merger.TemplateNamen.Select(n => VerrijkerHelper.GetVerrijkerSchemaPad(n, data.InputDir))
                    .Where(x => File.Exists(x)).OrderBy(p => p);
                var verrijkerfiles = merger.TemplateNamen.Select(n => VerrijkerHelper.GetVerrijkerFilePad(n, data.InputDir))
                    .Where(x => File.Exists(x)).OrderBy(p => p);
                var verrijkers = new List<string>();
                verrijkers.AddRange(verrijkerschemas);
                verrijkers.AddRange(verrijkerfiles);

                if (verrijkers.Count() > 0)
                {
                    // kopieer de schema's
                    string msg = @"Kopieren verrijker files:";
                    HlprCopyFiles(verrijkers, targetDir, msg, data);
                }
            }
        }

        /// <summary>
        /// Writes each template's records as XML to its record file path under targetDir, in name
        /// order. A null document is reported as "geen data". A write failure is logged and the
        /// next template is still attempted.
        /// </summary>
        protected void HlprSaveTemplateData(TemplateMerger merger, string targetDir, ScenarioStartData data)
        {
            if (merger != null)
            {
                var templateFiles = merger.TemplateNamen.OrderBy(x => x);
                if (templateFiles.Count() > 0)
                {
                    data.ExecMelding(string.Empty);
                    data.ExecMelding("Ruwe data voor samenstellen config.xml geschreven:");
                    // bepaal lengte van template-bestandsnaam
                    int bestandsNaamPadding = templateFiles.Select(x => x.Length).Max();

                    // schrijf alle template-file-data
                    foreach (var kvp in templateFiles)
                    {
                        // creeer de data
                        System.Xml.XmlDocument xmlDoc = merger.RecordsToXml(kvp);
                        if (xmlDoc == null)
                        {
                            data.ExecMelding(1, kvp + ": geen data.");
                        }
                        else
                        {
                            string targetFile = TemplateMerger.GetRecordFilePad(kvp, targetDir);
                            // The count comes from data, registered earlier by
                            // RegistreerRecordAantallen, so this has to run after
                            // HlprCreateTemplateData or HlprReadTemplateData.
                            string aantal = data.GetTemplateRecordCount(kvp);
                            string overschreven = File.Exists(targetFile) ? "   (overschreven)" : "";

                            // schrijf de data
                            try
                            {
                                Lib.WriteXml(targetFile, xmlDoc);
                                data.ExecMelding(1, Lib.Padding(kvp, ".", bestandsNaamPadding + 5, true) + aantal + " records =>  " + targetFile + overschreven);
                            }
                            catch (Exception e)
                            {
                                data.ExecFout("Fout bij schrijven template data voor template " + Lib.Kootjes(kvp) + ":  " + e.Message);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges all template data into the config text. A null merge result is logged as an
        /// error. Text that does not parse is logged together with the parser message, and valid
        /// XML is written to ScenarioConfigPad.
        /// </summary>
        protected void HlprSchrijfConfig(TemplateMerger merger, ScenarioStartData data)
        {
            if (merger != null)
            {
                // voeg alle templateData samen via de config-template
                var targetXml = TemplateMerger.MergeTemplate(merger, data);
                if (targetXml == null)
                {
                    data.ExecFout("Onbekende fout. Applicatie probeert niet gevonden config te schrijven.");
                }
                else
                {
                    var configRoot = XmlHelper.StringToXml(targetXml);
                    if (configRoot == null)
                    {
                        data.ExecFout("Fout bij parsen xml. Gegenereerde config is geen geldige xml.");
                        string xmlError = this.GetErrInXml(targetXml);
                        if (!string.IsNullOrEmpty(xmlError))
                        {
                            data.ExecFout("Omschrijving fout: " + xmlError);
                            // The unparseable text is still written to the config path, ignoring
                            // write errors, so it can be inspected; this happens only when
                            // GetErrInXml returned a message.
                            try { File.WriteAllText(data.ScenarioConfigPad, targetXml); } catch { }
                        }
                    }
                    else
                    {
                        var msg = (File.Exists(data.ScenarioConfigPad) ? "Overschreven: " : "Gecreeerd: ") + data.ScenarioConfigPad;
                        Lib.WriteXml(data.ScenarioConfigPad, configRoot.OwnerDocument);
                        data.ExecMelding(string.Empty);
                        data.ExecMelding("Schrijven config: ");
                        data.ExecMelding(1, msg);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the merger's template count, but the table rows come from
        /// data.GeregistreerdeTemplates. Each row shows the template, its source, record count and
        /// enrichment state.
        /// </summary>
        private int RapporteerSamenstellenConfig(TemplateMerger merger, ScenarioStartData data)
        {
            int result = 0;
            if (merger != null)
            {
                result = merger.TemplateNamen.Count();
                data.ExecMelding(string.Empty);
                data.ExecMelding("Samenstellen config.xml:");
                if (result == 0)
                {
                    data.ExecMelding(1, "<geen templates / data>");
                }
                else
                {
                    var templateNames = data.GeregistreerdeTemplates;
                    var padding = templateNames.Select(x => x.Length).Max();
                    // The source column is at least 20 wide, or 6 more than the settings thema
                    // name, plus 5 in padding. For example, a thema of 6 characters gives max(20,
                    // 12) = 20, padded to 25.
                    var templatePaddings = Math.Max(20, 6 + data.SettingsThema.Length);
                    foreach (var templateNaam in data.GeregistreerdeTemplates)
                    {
                        string templateOms = "template: " + Lib.Padding(templateNaam, " ", padding + 5, true);
                        string bronOms = "bron: " + Lib.Padding(data.GetTemplateBron(templateNaam), " ", templatePaddings + 5, true);
                        string recordAantal = "records: " + (data.GetTemplateRecordCount(templateNaam));
                        string recordTekst = "verrijking: " + (data.GetTemplateIsVerrijkt(templateNaam));
                        string txt = templateOms + " |  " + bronOms + " | " + recordAantal + "      | " + recordTekst;
                        data.ExecMelding(1, txt);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Registers a record count per template in name order, so later reports and file writes
        /// can read it from data.
        /// </summary>
        private static void RegistreerRecordAantallen(TemplateMerger merger, ScenarioStartData data)
        {
            int aantal = 0;
            if (merger != null)
            {
                aantal = merger.TemplateNamen.Count();
                if (aantal != 0)
                {
                    foreach (var templateNaam in merger.TemplateNamen.OrderBy(x => x))
                    {
                        var aant = merger.CountRecords(templateNaam);
                        if (Lib.IsGelijk(templateNaam, merger.RootTemplateNaam))
                        {
                            // The root template is capped at one record: 0 stays 0, while 5
                            // becomes 1.
                            aant = Math.Min(1, aant);
                        }
                        data.RegisterRecordAantal(templateNaam, aant);
                    }
                }
            }
        }
        #endregion

        #region ===== Maak verrijking-bestanden
        /// <summary>
        /// Requires scenario, data and a true ExecResultaat. Writes enrichment files for every
        /// non-root template into the input directory; the root template is listed and skipped.
        /// </summary>
        public static void ActVerrijkingSchema(ScenarioBase scenario, ScenarioStartData data)
        {
            // check prerequisites
            if (scenario == null || data == null || !data.ExecResultaat) { return; }

            // vraag de te verwerker templates op
            var merger = TemplateMerger.Create(scenario, data, false, false);
            if (merger != null)
            {
                // deze acties hebben geen output-doel
                data.ExecMelding(string.Empty);
                data.ExecMelding("Schrijven verrijkerfiles: ");

                if (merger.TemplateNamen.Count() > 0)
                {
                    foreach (var templateName in merger.TemplateNamen)
                    {
                        if (Lib.IsGelijk(templateName, merger.RootTemplateNaam))
                        {
                            data.ExecMelding(1, "Template: " + Lib.Kootjes(templateName));
                            data.ExecMelding(3, "Dit is de root-template; overgeslagen.");
                        }
                        else
                        {
                            // maak de verrijkerfiles
                            scenario.HlprMaakVerrijkerFiles(templateName, data);
                        }
                    }
                }
                else
                {
                    data.ExecMelding(1, "Geen templates gevonden.");
                }
            }
        }

        /// <summary>
        /// Both files go into the input directory. The schema is always regenerated, and existence
        /// is checked beforehand only for the messages. The enrichment file is read, or created
        /// when absent, and saved again with a fresh reference to the schema's file name.
        /// </summary>
        protected void HlprMaakVerrijkerFiles(string templateName, ScenarioStartData data)
        {
            // bepaal de targetdir
            var targetDir = data.InputDir;

            // bepaal de file-padden
            var verrijkFile = VerrijkerHelper.GetVerrijkerFilePad(templateName, targetDir);
            var schemaFileName = VerrijkerHelper.GetVerrijkerSchemaPad(templateName, targetDir);
            bool schemaBestond = File.Exists(schemaFileName);
            bool verrijkBestond = File.Exists(verrijkFile);

            // creeer het schema
            data.ExecMelding(1, "Template: " + Lib.Kootjes(templateName));
            SchemaCreator.CreateSchema(enumXmlType.Verrijker, schemaFileName, XmlHelper.DefaultNameSpace, string.Empty);
            data.ExecMelding(3, "Schema " + (schemaBestond ? "overschreven: " : "geschreven naar ") + schemaFileName);
            var xmlRoot = ReadOrCreateVerrijkerRoot(verrijkFile);
            if (xmlRoot != null)
            {
                xmlRoot = XmlHelper.AddSchemaToXml(xmlRoot, Path.GetFileName(schemaFileName));
                XmlHelper.SaveDocument(verrijkFile, xmlRoot);
                data.ExecMelding(3, "Verrijkerfile " + (verrijkBestond ? "bestond. Enkel koppeling naar schema vernieuwd / overschreven." : "gecreeerd: ") + verrijkFile);
            }
            else
            {
                data.ExecMelding(3, "Onbekende fout bij verrijkingfile: " + verrijkFile);
            }
        }

        /// <summary>
        /// Reads the existing root. A fresh "Verrijker" document is created and written only when
        /// the file does not exist; if that write throws, a detached in-memory element is returned
        /// instead. An existing but unreadable file yields null.
        /// </summary>
        private static System.Xml.XmlElement ReadOrCreateVerrijkerRoot(string xmlPad)
        {
            System.Xml.XmlElement result = ReadVerrijkerRoot(xmlPad);
            if (result == null && !ObraroFile.Exists(xmlPad))
            {
                try
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    result = doc.CreateElement("Verrijker");
                    doc.AppendChild(result);
                    Lib.WriteXml(xmlPad, doc);
                }
                catch
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    result = doc.CreateElement("Settings");
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the document element with the schema reference removed, or null when the path is
        /// empty, the file is missing or loading fails.
        /// </summary>
        private static System.Xml.XmlElement ReadVerrijkerRoot(string xmlPad)
        {
            System.Xml.XmlElement result = null;
            if (!string.IsNullOrEmpty(xmlPad) && ObraroFile.Exists(xmlPad))
            {
                try
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(xmlPad);
                    var node = doc.DocumentElement;
                    // maak het uri schema onzichtbaar, zodat schema validation niet meer wordt afgedwongen
                    result = XmlHelper.RemoveSchemaFromXml(node);
                }
                catch
                {
                    result = null;
                }
            }
            return result;
        }

        #endregion
    }

}

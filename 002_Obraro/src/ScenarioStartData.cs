/*
 * Carries one scenario run from its start settings to its results, through three phases that must
 * be called in order. StartInit resolves the scenario, checks the action and the parameter values,
 * and sets up the input directory and the output paths. StartInvent takes stock of the files, the
 * directories and the scenario's own input. StartExec creates the output directories and runs the
 * chosen action. Each phase sets its result flag to true at the start; any of its Fout methods
 * turns the flag false, and the messages collect in the matching lists. The scenario code is
 * handed this object for its log messages and paths, and for recording which templates and
 * directories were used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Obraro
{
    public class ScenarioStartData
    {
        public DefSettingScenarioStart ScenarioInput { get; private set; }
        public ScenarioBase CurScenario { get; private set; }
        public DataPack ThemaFile { get; private set; }
        /// <summary>
        /// These stay null until InitOutputDir runs; after that, each holds whether that directory
        /// existed before anything was created.
        /// </summary>
        public bool? OutputDirBestaat { get; private set; }
        public bool? ToolDirBestaat { get; private set; }
        public bool? ScenarioDirBestaat { get; private set; }

        /// <summary>
        /// Starts false, and only StartInit sets it to true; InventarisatieResultaat and
        /// ExecResultaat likewise keep the bool default false until their phase starts.
        /// </summary>
        public bool InitResultaat { get; private set; }
        public List<string> InitFoutmeldingen { get; private set; }

        public bool InventarisatieResultaat { get; private set; }
        public List<string> InventarisatieMeldingen { get; private set; }
        public List<string> InventarisatieFouten { get; private set; }

        public bool ExecResultaat { get; private set; }
        public List<string> ExecMeldingen { get; private set; }
        public List<string> ExecFouten { get; private set; }

        public MetaAppInfo AppInfo { get; private set; }

        /// <summary>
        /// One usage record per template name, created by the first Register call that names it;
        /// lookups match names with IsGelijk.
        /// </summary>
        private List<TemplateGebruik> _templateTellingen = new List<TemplateGebruik>();
        /// <summary>
        /// The directories already returned by RegisterDirs, so each one is returned only once
        /// across calls.
        /// </summary>
        private List<string> _geregistreerdeDirs = new List<string>();


        public ScenarioStartData()
        {
            InitResultaat = false;
            InitFoutmeldingen = new List<string>();
            InventarisatieMeldingen = new List<string>();
            InventarisatieFouten = new List<string>();
            ExecMeldingen = new List<string>();
            ExecFouten = new List<string>();
            OutputDirBestaat = null;
            ToolDirBestaat = null;
            ScenarioDirBestaat = null;
        }

        public string ScenarioName
        {
            get
            {
                string naam = string.Empty;
                if (CurScenario != null)
                {
                    naam = CurScenario.ScenarioName;
                }
                return (naam);

            }
        }

        public string SettingsThema
        {
            get
            {
                string thema = string.Empty;
                if (ScenarioInput != null)
                {
                    thema = ScenarioInput.Thema;
                }
                return (thema);
            }
        }

        public enumScenarioAction Actie
        {
            get
            {
                // Without start settings, the action falls back to Onverkort.
                enumScenarioAction act = enumScenarioAction.Onverkort;
                if (ScenarioInput != null)
                {
                    act = ScenarioInput.Actie;
                }
                return (act);
            }
        }

        /// <summary>
        /// Returns defaultValue when there is no scenario or the index lies past the last
        /// parameter; with two parameters, index 2 gives the default. Otherwise the value text goes
        /// through XmlHelper.GetIntValue with the same default.
        /// </summary>
        public int GetIntParameter(int parIndex, int defaultValue)
        {
            int result = defaultValue;
            if (CurScenario != null)
            {
                if (parIndex <= (CurScenario.Parameters.Count() - 1))
                {
                    ScenarioArg parVal = CurScenario.Parameters[parIndex];
                    result = XmlHelper.GetIntValue(parVal.Value, defaultValue);
                }
            }

            return (result);
        }
        public double GetDoubleParameter(int parIndex, double defaultValue)
        {
            double result = defaultValue;
            if (CurScenario != null)
            {
                if (parIndex <= (CurScenario.Parameters.Count() - 1))
                {
                    ScenarioArg parVal = CurScenario.Parameters[parIndex];
                    result = XmlHelper.GetDoubleValue(parVal.Value, defaultValue);
                }
            }

            return (result);
        }
        /// <summary>
        /// Unlike the numeric getters, the stored text is returned without conversion, even when it
        /// is null or empty.
        /// </summary>
        public string GetTekstParameter(int parIndex, string defaultValue)
        {
            string result = defaultValue;
            if (CurScenario != null)
            {
                if (parIndex <= (CurScenario.Parameters.Count() - 1))
                {
                    ScenarioArg parVal = CurScenario.Parameters[parIndex];
                    result = parVal.Value;
                }
            }

            return (result);
        }

        /// <summary>
        /// Also drops InitResultaat to false, where it stays until the next StartInit.
        /// </summary>
        public void InitFoutMelding(string msg)
        {
            InitFoutmeldingen.Add(msg);
            InitResultaat = false;
        }
        public void InventarisatieFout(string msg)
        {
            InventarisatieFouten.Add(msg);
            InventarisatieResultaat = false;
        }
        /// <summary>
        /// Prefixes cTab once per level: tabs 2 gives four spaces before msg, and zero or a
        /// negative value gives none.
        /// </summary>
        public void InventarisatieMelding(int tabs, string msg)
        {
            var tab = string.Empty;
            for (int i = 0; i < tabs; i++)
            {
                tab += cTab;
            }
            InventarisatieMeldingen.Add(tab + msg);
        }
        /// <summary>
        /// Routes the message by phase; any fase other than inventarisatie or schrijfacties drops
        /// it.
        /// </summary>
        public void Melding(int tabs, string msg, enumScenarioFase fase)
        {
            if (fase == enumScenarioFase.inventarisatie)
            {
                InventarisatieMelding(tabs, msg);
            }
            else if (fase == enumScenarioFase.schrijfacties)
            {
                ExecMelding(tabs, msg);
            }
        }
        public void InventarisatieMelding(string msg)
        {
            InventarisatieMeldingen.Add(msg);
        }
        public void ExecMelding(string msg)
        {
            ExecMelding(0, msg);
        }
        public void ExecMelding(int tabs, string msg)
        {
            string ind = string.Empty;
            for (int i = 0; i < tabs; i++)
            {
                ind += cTab;
            }

            ExecMeldingen.Add(ind + msg);
        }
        public void ExecFout(string msg)
        {
            ExecFout(0, msg);
        }
        /// <summary>
        /// Indents the same way as ExecMelding, and also marks the execution phase as failed.
        /// </summary>
        public void ExecFout(int tabs, string msg)
        {
            string ind= string.Empty;
            for (int i = 0; i < tabs; i++)
            {
                ind += cTab;
            }
            ExecFouten.Add(ind + msg);
            ExecResultaat = false;
        }
        /// <summary>
        /// cOutputDirName names the tool folder under a default output directory; cTab is one
        /// indent level for the message lists.
        /// </summary>
        public static string cOutputDirName = "scenariostart";
        public const string cTab = "  ";

        /// <summary>
        /// The order matters. InitResultaat is set to true first, so any InitFoutMelding below can
        /// turn it off. The directory steps run only if the manager, scenario, action and parameter
        /// checks all passed, so no output directory is created for a run that has already failed.
        /// </summary>
        public bool StartInit(DefSettingScenarioStart pars, ScenarioManager manager)
        {
            InitResultaat = true;
            ScenarioInput = pars;
            AppInfo = MetaAppInfo.Create();
            InitManager(manager);
            this.CurScenario = InitScenario(pars.ScenarioNaam, manager);
            if (CurScenario != null)
            {
                InitScenarioActie(CurScenario);
                // These two actions take no parameter values, so their input string is not
                // checked.
                if ((Actie != enumScenarioAction.TemplateDataNaarConfig) &&
                     (Actie != enumScenarioAction.VerrijkingSchema))
                {
                    InitScenarioParameters(CurScenario, pars.WaardenString);
                }
                if (InitResultaat)
                {
                    InitInputDir(pars.InputDir);
                    InitOutputDir(pars.OverschrijfOutputDir);
                }
            }
            return (InitResultaat);
        }

        public void InitManager(ScenarioManager manager)
        {
            if (!manager.HasScenarios)
            {
                InitFoutMelding("Er zijn voor deze applicatie geen scenario's geimplementeerd.");
            }
        }

        private ScenarioBase InitScenario(string naam, ScenarioManager manager)
        {
            ScenarioBase scenario = null;
            if (string.IsNullOrEmpty(naam))
            {
                InitFoutMelding("Geen scenario naam opgegeven.");
            }
            else
            {
                scenario = manager.GetScenario(naam);
                if (scenario == null)
                {
                    InitFoutMelding($"Opgegeven scenarionaam {naam.Kootjes()} is niet geimplementeerd voor deze applicatie.");
                }
            }
            return (scenario);
        }
        private void InitScenarioActie(ScenarioBase scenario)
        {
            // These three actions work on templates, so a scenario without template names cannot
            // run them.
            if ((Actie == enumScenarioAction.EnkelConfig) ||
                (Actie == enumScenarioAction.CreeerTemplateData) ||
                (Actie == enumScenarioAction.TemplateDataNaarConfig))
            {
                if (scenario.TemplateNames.Count() == 0)
                {
                    InitFoutMelding($"Kan actie {Actie.ToString().Kootjes()} niet uitvoeren omdat bij dit scenario geen templates gedefinieerd zijn.");
                }
            }
        }
        private void InitScenarioParameters(ScenarioBase scenario, string invoer)
        {
            int totPars = scenario.Parameters.Count();
            // The input goes through the scenario's own ParameterWaardenString before the values
            // are counted.
            string invPars = scenario.ParameterWaardenString(invoer);

            int opgegevenPars = 0;
            string[] waardenArr = new string[0];
            // A single parameter takes the whole string, any '|' included, and counts as given
            // only when the string is non-empty.
            if (totPars == 1)
            {
                opgegevenPars = (string.IsNullOrEmpty(invPars)) ? 0 : 1;
                if (opgegevenPars == 1)
                {
                    waardenArr = new string[] { invPars };
                }
            }
            else if (totPars > 1)
            {
                // Several parameters are split on '|' with empty pieces dropped, so "3||abc|"
                // gives {"3","abc"}, two values. With no parameters at all nothing is counted, so
                // any input passes.
                waardenArr = invPars.Split('|').Where(x => x != string.Empty).ToArray();
                opgegevenPars = waardenArr.Length;
            }

            // The count must match exactly; otherwise no value is filled in.
            if (totPars != opgegevenPars)
            {
                InitFoutMelding($"Ongeldig aantal parameterwaarden. Verwacht: {totPars} , Opgegeven: {opgegevenPars}");
            }
            else
            {
                int ind = -1;
                var parList = CurScenario.Parameters;
                while (ind < waardenArr.Length - 1)
                {
                    ind++;
                    string waarde = waardenArr[ind];
                    if (ind <= (parList.Count() - 1))
                    {
                        ScenarioArg parObj = parList[ind];
                        // A non-empty return from Vul is taken as an error message; each rejected
                        // value adds one, and the loop goes on to the next value.
                        var test = parObj.Vul(waarde);
                        if (!string.IsNullOrEmpty(test))
                        {
                            InitFoutMelding(test);
                        }
                    }
                }
            }
        }
        private void InitInputDir(string inputPath)
        {
            // An empty path is an error only when the scenario needs an input directory; InputDir
            // and ThemaFile then stay unset.
            if (string.IsNullOrEmpty(inputPath))
            {
                if (CurScenario.InputDirNodig)
                {
                    InitFoutMelding($"Geen directory opgegeven.");
                }
            }
            else if (!Directory.Exists(inputPath))
            {
                InitFoutMelding($"Input directory bestaat niet: {inputPath.Kootjes()}");
            }
            else
            {
                // The path is made absolute before it is compared with the scenario output path,
                // so a relative input is judged by where it really points.
                var inputFullPath = Path.GetFullPath(inputPath);
                var sDir = GetScenarioPad(CurScenario.ScenarioName);
                if (Lib.IO.IsGelijkOfSubdir(sDir, inputFullPath))
                {
                    InitFoutMelding("De inputdir mag niet gelijk zijn aan de outputdir, of een subdirectory daarvan zijn.");
                }
                else
                {
                    InputDir = inputFullPath;
                    // The theme data pack is built only from an accepted input directory.
                    ThemaFile = ThemaFileManager.CreateThemaDataPack(InputDir);
                }
            }
        }

        private void InitOutputDir(bool overschrijf)
        {
            String toolPath = GetToolPad();
            String sDir = GetScenarioPad(CurScenario.ScenarioName);

            // The existence flags are taken before any directory is created, so they describe the
            // state found at the start.
            OutputDirBestaat = Directory.Exists(StartupPars.OutPutDir);
            ToolDirBestaat = Directory.Exists(toolPath);
            ScenarioDirBestaat = Directory.Exists(sDir);

            if (!this.ScenarioInput.GeldigeOutputDir)
            {
                InitFoutMelding("De opgegeven output directory is ongeldig of bestaat niet. ");
            }
            else
            {
                // With the default output, the scenario gets its own subfolder (see
                // GetScenarioPad); otherwise the given output directory itself is the scenario
                // folder.
                if (StartupPars.OutputDirIsDefault)
                {
                    DoInitDefaultScenarioPad(sDir, overschrijf);
                }
                else
                {
                    DoInitNewScenarioPad(sDir, overschrijf);
                }
            }
        }

        /// <summary>
        /// In the default layout, an existing scenario folder is reused only with overschrijf, and
        /// its contents are left in place here; a missing folder is created.
        /// </summary>
        private void DoInitDefaultScenarioPad(string scenarioPad, bool overschrijf)
        {
            if (ScenarioDirBestaat.Value)
            {
                if (overschrijf)
                {
                    SetScenarioPad(scenarioPad);
                }
                else
                {
                    InitFoutMelding($"Output directory bestaat: {scenarioPad.Kootjes()}");
                }
            }
            else
            {
                SetScenarioPad(scenarioPad);
                Directory.CreateDirectory(scenarioPad);
            }
        }

        private void DoInitNewScenarioPad(string scenarioPad, bool overschrijf)
        {
            if (!Directory.Exists(scenarioPad))
            {
                InitFoutMelding($"De doel directory bestaat niet.{scenarioPad}");
            }
            else
            {
                // Without overschrijf, the target must contain no files and no subdirectories.
                if ((!overschrijf) && ((Directory.GetFiles(scenarioPad).Length != 0) || (Directory.GetDirectories(scenarioPad).Length != 0)))
                {
                    InitFoutMelding($"Doel directory is niet leeg: {scenarioPad}");
                }
                else
                {
                    SetScenarioPad(scenarioPad);
                }
            }
        }
        /// <summary>
        /// Returns InventarisatieResultaat, so a false result comes only from InventarisatieFout
        /// calls made during this phase; with no scenario the result is true.
        /// </summary>
        public bool StartInvent()
        {
            InventarisatieResultaat = true;
            ScenarioBase scenario = this.CurScenario;
            if (scenario != null)
            {
                // Both of these actions skip the inventory, just as StartInit skips their
                // parameters.
                if (Actie == enumScenarioAction.TemplateDataNaarConfig)
                {
                    InventarisatieMelding(1, "Inventarisatie overgeslagen.");
                }
                else if (Actie == enumScenarioAction.VerrijkingSchema)
                {
                    InventarisatieMelding(1, "Inventarisatie overgeslagen.");
                }
                else
                {
                    ScenarioBase.InventariseerScenarioBestanden(scenario, this);
                    ScenarioBase.InventariseerScenarioDirs(scenario, this);
                    scenario.StartInventarisatie(this);
                }
            }

            return (InventarisatieResultaat);
        }

        /// <summary>
        /// The output directories are created before every action; an action value not listed below
        /// does nothing beyond that. The action is read from ScenarioInput directly, which
        /// StartInit has set whenever CurScenario is set.
        /// </summary>
        public bool StartExec()
        {
            ExecResultaat = true;
            ScenarioBase scenario = this.CurScenario;
            if (scenario != null)
            {
                enumScenarioAction act = ScenarioInput.Actie;

                ScenarioBase.CreateOutputDirs(scenario, this);
                if (act == enumScenarioAction.CreeerTemplateData)
                {
                    ScenarioBase.ActCreeerTemplateData(scenario, this);
                }
                else if (act == enumScenarioAction.TemplateDataNaarConfig)
                {
                    ScenarioBase.ActTemplateDataNaarConfig(scenario, this);
                }
                else if (act == enumScenarioAction.EnkelConfig)
                {
                    ScenarioBase.ActEnkelConfig(scenario, this);
                }
                else if (act == enumScenarioAction.VerrijkingSchema)
                {
                    ScenarioBase.ActVerrijkingSchema(scenario, this);
                }
                else if (act == enumScenarioAction.Onverkort)
                {
                    ScenarioBase.ActOnverkort(scenario, this);
                }
            }
            return (ExecResultaat);
        }

        /// <summary>
        /// These stay null until StartInit accepts an input directory or sets the scenario path.
        /// </summary>
        public string InputDir { get; private set; }
        public string ScenarioLogPad { get; private set; }
        public string ScenarioRootPad { get; private set; }
        public string ScenarioResourcesPad { get; private set; }

        /// <summary>
        /// Example: a default OutPutDir "D:\out" gives "D:\out\scenariostart"; a non-default
        /// OutPutDir is used as it is.
        /// </summary>
        public static string GetToolPad()
        {
            string toolPad = StartupPars.OutPutDir;
            if (StartupPars.OutputDirIsDefault)
            {
                toolPad = Path.Combine(StartupPars.OutPutDir, cOutputDirName);
            }
            return (toolPad);
        }
        /// <summary>
        /// With the default output directory and a scenario named "Demo", this gives
        /// "D:\out\scenariostart\Demo"; otherwise it equals the tool path, which is the output
        /// directory itself.
        /// </summary>
        public static string GetScenarioPad(string scenarioNaam)
        {
            string scenarioPad = GetToolPad();
            if (StartupPars.OutputDirIsDefault)
            {
                scenarioPad = Path.Combine(GetToolPad(), scenarioNaam);
            }
            return (scenarioPad);
        }
        /// <summary>
        /// The only place that sets the root, log and Resources paths, so the three always describe
        /// the same folder.
        /// </summary>
        private void SetScenarioPad(string value)
        {
            ScenarioRootPad = value;
            ScenarioLogPad = ScenarioStarter.LogDirPath(value);
            ScenarioResourcesPad = Path.Combine(ScenarioRootPad, "Resources");
        }
        public string GetScenarioResourcePad(string relPath)
        {
            return (Path.Combine(ScenarioResourcesPad, relPath));
        }

        /// <summary>
        /// Uses the scenario log file only when the log folder already exists; otherwise
        /// Path.GetTempFileName creates an empty temporary file and returns its path.
        /// </summary>
        public string PadLogfile()
        {
            string result;
            if ((!string.IsNullOrEmpty(ScenarioLogPad)) && (Directory.Exists(ScenarioLogPad)))
            {
                result = ScenarioStarter.LogFilePath(ScenarioRootPad);
            }
            else
            {
                result = Path.GetTempFileName();
            }
            return (result);
        }

        /// <summary>
        /// Depends on SetScenarioPad having set ScenarioResourcesPad.
        /// </summary>
        public string ScenarioConfigPad
        {
            get
            {
                string resourcesPad = ScenarioResourcesPad;
                return (Path.Combine(resourcesPad, "Config.xml"));
            }
        }

        /// <summary>
        /// Returns only the non-empty entries that were not registered before, and records them.
        /// The filtering finishes before AddRange runs, so a name repeated within one list, such as
        /// {"a","a"}, comes back twice.
        /// </summary>
        public List<string> RegisterDirs(IEnumerable<string> lijst)
        {
            List<string> result = lijst.Where(s => !string.IsNullOrEmpty(s))
                                        .Where(x => !_geregistreerdeDirs.BevatString(x))
                                        .ToList();
            _geregistreerdeDirs.AddRange(result);
            return (result);
        }

        /// <summary>
        /// The names come back in order of first registration.
        /// </summary>
        public IEnumerable<string> GeregistreerdeTemplates => _templateTellingen.Select(x => x.Naam);

        /// <summary>
        /// Describes where the template text came from; the result is empty for an unknown template
        /// or for one with no recorded source.
        /// </summary>
        public string GetTemplateBron(string templateNaam)
        {
            string bron = string.Empty;
            TemplateGebruik gebr = _templateTellingen.FirstOrDefault(x => x.Naam.IsGelijk(templateNaam));
            if (gebr != null)
            {
                if (gebr.TekstSource == enumScenarioTemplateSource.HardCoded)
                {
                    bron = "hard coded (default)";
                }
                else if (gebr.TekstSource == enumScenarioTemplateSource.ThemaFile)
                {
                    bron = $"Thema {gebr.Thema.Kootjes()}";
                }
                else if (gebr.TekstSource == enumScenarioTemplateSource.InputDir)
                {
                    bron = $"Bestand in inputdir";
                }
            }
            return (bron);
        }
        /// <summary>
        /// Even an unknown template has its empty count passed through Padding with a space and
        /// width 5.
        /// </summary>
        public string GetTemplateRecordCount(string templateNaam)
        {
            string count = "";
            TemplateGebruik gebr = _templateTellingen.FirstOrDefault(x => x.Naam.IsGelijk(templateNaam));
            if (gebr != null)
            {
                count = gebr.AantalRecords.ToString();
            }
            count = count.Padding(" ", 5, false);
            return (count);
        }
        public string GetTemplateIsVerrijkt(string templateNaam)
        {
            string verr = "";
            TemplateGebruik gebr = _templateTellingen.FirstOrDefault(x => x.Naam.IsGelijk(templateNaam));
            if (gebr != null)
            {
                verr = (gebr.IsVerrijkt) ? "ja" : "nee";
            }
            return (verr);
        }
        /// <summary>
        /// Each Register method creates the usage record on first use. The source methods overwrite
        /// the recorded source, so the last call wins.
        /// </summary>
        public void RegisterTemplateHardCoded(string templateName)
        {
            TemplateGebruik gebr = SelectOrCreateTemplateGebruik(templateName);
            gebr.GelezenHardCodedTekst();
        }
        public void RegisterTemplateUitThema(string templateName, string thema, string relPad)
        {
            TemplateGebruik gebr = SelectOrCreateTemplateGebruik(templateName);
            gebr.GelezenThemaFileTekst(thema, relPad);
        }
        public void RegisterTemplateUitInputDir(string templateName, string pad)
        {
            TemplateGebruik gebr = SelectOrCreateTemplateGebruik(templateName);
            gebr.GelezenInputDirTekst(pad);
        }
        public void RegisterRecordAantal(string templateName, int aantal)
        {
            TemplateGebruik gebr = SelectOrCreateTemplateGebruik(templateName);
            gebr.SetRecordTal(aantal);
        }
        /// <summary>
        /// Once a template is marked enriched it stays so; a later null verrijking cannot clear the
        /// flag.
        /// </summary>
        public void RegisterTemplateVerrijking(string templateName, Verrijker verrijking)
        {
            TemplateGebruik gebr = SelectOrCreateTemplateGebruik(templateName);
            gebr.IsVerrijkt = gebr.IsVerrijkt || (verrijking != null);
        }

        private TemplateGebruik SelectTemplateGebruik(string naam)
        {
            return (_templateTellingen.Where(x => x.Naam.IsGelijk(naam)).FirstOrDefault());
        }
        private TemplateGebruik SelectOrCreateTemplateGebruik(string naam)
        {
            var result = SelectTemplateGebruik(naam);
            if (result == null)
            {
                result = new TemplateGebruik(naam);
                _templateTellingen.Add(result);
            }
            return (result);
        }
        /// <summary>
        /// The usage record of one template: where its text came from, how many records it gave and
        /// whether it was enriched.
        /// </summary>
        protected class TemplateGebruik
        {
            public string Naam { get; private set; }
            public enumScenarioTemplateSource TekstSource { get; private set; }
            public string Thema { get; private set; }
            public string Pad { get; private set; }
            public int AantalRecords { get; private set; }
            public bool IsVerrijkt { get; set; }

            public TemplateGebruik(string naam)
            {
                Naam = naam;
                TekstSource = enumScenarioTemplateSource.Geen;
                Thema = string.Empty;
                Pad = string.Empty;
                AantalRecords = 0;
                IsVerrijkt = false;
            }

            public void SetRecordTal(int aantal)
            {
                AantalRecords = aantal;
            }

            public void GelezenHardCodedTekst()
            {
                TekstSource = enumScenarioTemplateSource.HardCoded;
            }
            public void GelezenThemaFileTekst(string thema, string relPad)
            {
                TekstSource = enumScenarioTemplateSource.ThemaFile;
                Thema = thema;
                Pad = relPad;
            }
            public void GelezenInputDirTekst(string pad)
            {
                TekstSource = enumScenarioTemplateSource.InputDir;
                Pad = pad;
            }
        }

        /// <summary>
        /// Geen marks a record whose text source has not been reported yet.
        /// </summary>
        public enum enumScenarioTemplateSource { InputDir, ThemaFile, HardCoded, Geen }
    }
}

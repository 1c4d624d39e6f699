/*
 * Holds the state of one scenario run across three phases: initialisation, inventory and
 * execution. Each phase has its own result flag and message lists. StartInit looks up the scenario
 * by name in the ScenarioManager and fills its parameters from the settings. It then checks the
 * input directory and prepares the scenario output directory under the tool directory. StartInvent
 * and StartExec reset their flag to true and pass this object to the scenario, whose public error
 * methods set the phase flag false. The paths set by SetScenarioPad feed the resource, config and
 * log file lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obraro
{
    public class ScenarioStartData
    {
        /// <summary>
        /// One indentation level; each tab adds two spaces, so tabs = 2 prefixes four spaces.
        /// </summary>
        public const string cTab = "  ";

        public DefSettingScenariaStart ScenarioInput { get; private set; }
        public ScenarioBase CurScenario { get; private set; }
        
        /// <summary>
        /// These three flags stay null until InitOutputDir runs, so the log can tell "not checked"
        /// apart from "missing".
        /// </summary>
        public bool? OutputDirBestaat { get; private set; }
        public bool? ToolDirBestaat { get; private set; }
        public bool? ScenarioDirBestaat { get; private set; }
        
        /// <summary>
        /// False until StartInit sets it true; after that only InitFoutMelding changes it, and only
        /// to false.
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

        /// <summary>
        /// Only the upper bound is checked: with three parameters, index 2 reads the third one and
        /// index 3 returns the default. An unparsable value also falls back to the default through
        /// XmlHelper.GetIntValue.
        /// </summary>
        public int GetIntParameter(int parIndex, int defaultValue)
        {
            int result = defaultValue;
            if(CurScenario != null)
            {
                if (parIndex <= CurScenario.Parameters.Count() - 1)
                {
                    ScenarioArg par = CurScenario.Parameters[parIndex];
                    result = XmlHelper.GetIntValue(par.Value, defaultValue);
                }
            }
            return result;
        }
        /// <summary>
        /// Same lookup as GetIntParameter, but the stored string is returned unconverted.
        /// </summary>
        public string GetTekstParameter(int parIndex, string defaultValue)
        {
            string result = defaultValue;
            if (CurScenario != null)
            {
                if (parIndex <= CurScenario.Parameters.Count() - 1)
                {
                    ScenarioArg par = CurScenario.Parameters[parIndex];
                    result = par.Value;
                }
            }
            return result;
        }
        /// <summary>
        /// Every init error both records the message and marks the whole initialisation as failed.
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
        /// The prefix is built from cTab, so tabs = 2 with "x" stores "    x"; tabs of zero or
        /// below adds no prefix.
        /// </summary>
        public void InventarisatieMelding(int tabs, string msg)
        {
            string melding = string.Empty;
            for(int t = 0; t < tabs;t++)
            {
                melding += cTab;
            }
            InventarisatieMeldingen.Add(melding + msg);
        }
        public void InventarisatieMelding(string msg)
        {
            InventarisatieMeldingen.Add(msg);
        }

        /// <summary>
        /// Shorthand for level 0, so the message is stored without indentation.
        /// </summary>
        public void ExecMelding(string msg)
        {
            ExecMelding(0, msg);
        }
        public void ExecMelding(int tabs, string msg)
        {
            string melding = string.Empty;
            for (int t = 0; t < tabs; t++)
            {
                melding += cTab;
            }
            ExecMeldingen.Add(melding + msg);
        }

        public void ExecFout(string msg)
        {
            ExecFout(0, msg);
        }
        /// <summary>
        /// Unlike ExecMelding, this also clears ExecResultaat, so any single call makes the
        /// execution phase fail.
        /// </summary>
        public void ExecFout(int tabs, string msg)
        {
            string melding = string.Empty;
            for (int t = 0; t < tabs; t++)
            {
                melding += cTab;
            }
            ExecFouten.Add(melding + msg);
            ExecResultaat = false;
        }

        /// <summary>
        /// InitResultaat is set true first, so only errors from this call decide the result.
        /// AppInfo is created before any check so the log header has it even when init fails. A
        /// missing-scenarios error from InitManager does not stop the lookup. The directory steps
        /// run only when the parameters are accepted, and the input and output steps run
        /// independently: the output directory can be created even when the input directory is
        /// rejected.
        /// </summary>
        public bool StartInit(DefSettingScenariaStart pars, ScenarioManager manager)
        {
            InitResultaat = true;

            ScenarioInput = pars;
            
            AppInfo = MetaAppInfo.Create();

            InitManager(manager);

            CurScenario = InitScenario(pars.ScenarioNaam, manager);
            if(CurScenario != null)
            {
                // parOK is InitResultaat, so an earlier InitManager error also skips both
                // directory steps.
                bool parOK = InitScenarioParameters(CurScenario, pars.ParameterWaarden);
                if(parOK)
                {
                    bool inputDirOK = InitInputDir(pars.InputDir);
                    bool OutputDirOK = InitOutputDir(pars.OverschrijfOutputDir);
                }
            }
            return InitResultaat;
        }

        /// <summary>
        /// Having no scenarios only records an error; the caller still continues.
        /// </summary>
        public void InitManager(ScenarioManager manager)
        {
            if(!manager.HasScenarios)
            {
                InitFoutMelding("Er zijn voor deze applicatie geen scenario's geimplementeerd.");
            }
        }

        /// <summary>
        /// Returns null, with an error recorded, for an empty name or a name the manager does not
        /// resolve. A non-null CurScenario therefore means the lookup itself succeeded.
        /// </summary>
        private ScenarioBase InitScenario(string naam, ScenarioManager manager)
        {
            ScenarioBase result = null;
            if (string.IsNullOrEmpty(naam))
            {
                InitFoutMelding("Geen scenario naam opgegeven.");
            }
            else
            {
                result = manager.GetScenario(naam);
                if (result == null)
                {
                    InitFoutMelding("Opgegeven scenarionaam " + Lib.Kootjes(naam) +" is niet geimplementeerd voor deze applicatie.");
                }
            }
            return result;
        }

        /// <summary>
        /// On a count mismatch no value is filled: for example, 2 expected and 3 given records
        /// "Verwacht: 2 , Opgegeven: 3". Otherwise each value goes in order to ScenarioArg.Vul,
        /// whose non-empty return is an error text. Every value is tried, so all errors are
        /// collected. The return is InitResultaat, so earlier errors count too.
        /// </summary>
        private bool InitScenarioParameters(ScenarioBase scenario, string[] parValues)
        {
            int count = scenario.Parameters.Count();
            int parCount = parValues.Length;
            if (count != parCount)
            {
                InitFoutMelding("Ongeldig aantal parameterwaarden. Verwacht: " + count.ToString() + " , Opgegeven: " + parCount.ToString());
            }
            else
            {
                int parIndex = -1;
                List<ScenarioArg> scenarioPars = CurScenario.Parameters;
                
                while(parIndex < parValues.Length -1)
                {
                    parIndex++;
                    string inputPar = parValues[parIndex];
                    if(!(parIndex > scenarioPars.Count - 1))
                    {
                        ScenarioArg scenPar = scenarioPars[parIndex];
                        string parFout = scenPar.Vul(inputPar);
                        if (!string.IsNullOrEmpty(parFout))
                        {
                            InitFoutMelding(parFout);
                        }
                    }
                }
            }
            return InitResultaat;
        }

        /// <summary>
        /// An empty path is an error only when the scenario needs an input directory; otherwise
        /// InputDir stays null. An existing path is made absolute and rejected if it equals or lies
        /// under the scenario output path, so the run does not read from the folder it writes into.
        /// </summary>
        private bool InitInputDir(string inputPath)
        {
            bool result = false;
            if (string.IsNullOrEmpty(inputPath))
            {
                if(CurScenario.InputDirNodig)
                {
                    InitFoutMelding("Geen directory opgegeven.");
                }
            }
            else if(!Directory.Exists(inputPath))
            {
                InitFoutMelding("Input directory bestaat niet: " + Lib.Kootjes(inputPath));
            }
            else
            {
                string fullInputPad = Path.GetFullPath(inputPath);
                string fullOutPad = GetScenarioPad(CurScenario.ScenarioName);
                if (Lib.IO.IsGelijkOfSubdir(fullOutPad, fullInputPad))
                {
                    InitFoutMelding("De inputdir mag niet gelijk zijn aan de outputdir, of een subdirectory daarvan zijn.");
                }
                else
                {
                    InputDir = fullInputPad;
                    result = true;
                }
            }
                
            return result;
        }

        /// <summary>
        /// Records which of the three directories exist, for the log. An existing scenario
        /// directory is accepted only with overschrijf and is left as it is. A missing one is
        /// created, together with any missing parent directories. Without overschrijf,
        /// SetScenarioPad is skipped, so the log and resource paths stay null.
        /// </summary>
        private bool InitOutputDir(bool overschrijf)
        {
            bool result = false;
            string toolPad = GetToolPad();
            string scenarioPad = GetScenarioPad(CurScenario.ScenarioName);

            OutputDirBestaat = Directory.Exists(StartupPars.OutPutDir);
            ToolDirBestaat = Directory.Exists(toolPad);
            ScenarioDirBestaat = Directory.Exists(scenarioPad);
            
            // Safe to read Value here because the flag was assigned just above.
            if (ScenarioDirBestaat.Value)
            {
                if(overschrijf)
                {
                    SetScenarioPad(scenarioPad);
                    return (result = true);
                }
                else
                {
                    InitFoutMelding("Output directory bestaat: " + Lib.Kootjes(scenarioPad));
                }
            }
            else
            {
                SetScenarioPad(scenarioPad);
                Directory.CreateDirectory(scenarioPad);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Without a scenario there is nothing to inventory and the phase reports success.
        /// </summary>
        public bool StartInvent()
        {
            InventarisatieResultaat = true;

            ScenarioBase scenario = CurScenario;
            if (scenario != null)
            {
                scenario.StartInventarisatie(this);
            }

            return InventarisatieResultaat;
        }

        /// <summary>
        /// Same pattern as StartInvent: the flag starts true and only ExecFout calls from the
        /// scenario can clear it.
        /// </summary>
        public bool StartExec()
        {
            ExecResultaat = true;

            ScenarioBase scenario = CurScenario;
            if (scenario != null)
            {
                scenario.StartScenario(this);
            }

            return ExecResultaat;
        }

        public string InputDir { get; private set; }
        public string ScenarioLogPad { get; private set; }
        public string ScenarioRootPad { get; private set; }
        public string ScenarioResourcesPad { get; private set; }

        /// <summary>
        /// With OutPutDir "C:\out" and name "Demo" this gives "C:\out\scenariostart\Demo".
        /// </summary>
        public static string GetScenarioPad(string scenarioNaam)
        {
            return Path.Combine(GetToolPad(), scenarioNaam);
        }
        /// <summary>
        /// The "scenariostart" literal here is separate from cOutputDirName, so changing one does
        /// not change the other.
        /// </summary>
        public static string GetToolPad()
        {
            return Path.Combine(StartupPars.OutPutDir, "scenariostart");
        }


        /// <summary>
        /// Only derives the log and Resources subpaths from the root; neither directory is created
        /// here.
        /// </summary>
        private void SetScenarioPad(string value)
        {
            ScenarioRootPad = value;

            ScenarioLogPad = Path.Combine(ScenarioRootPad, cLogDir);
            ScenarioResourcesPad = Path.Combine(ScenarioRootPad, "Resources");
        }

        public string GetScenarioResourcePad(string relPath)
        {
            return Path.Combine(ScenarioResourcesPad, relPath);
        }

        /// <summary>
        /// Uses the scenario log directory only when it is set and exists, for example after a
        /// successful InitOutputDir. Otherwise Path.GetTempFileName creates a new empty temp file
        /// and its path is used.
        /// </summary>
        public string PadLogfile()
        {
            string result;
            if (!string.IsNullOrEmpty(ScenarioLogPad) && Directory.Exists(ScenarioLogPad))
            {
                result = Path.Combine(ScenarioLogPad, cLogFileName);
            }
            else
            {
                result = Path.GetTempFileName();
            }
            return result;
        }
        
        /// <summary>
        /// Public static and not readonly, so other code can change these names at runtime.
        /// </summary>
        public static string cLogDir = "log";
        public static string cLogFileName = "log.txt";
        public static string cOutputDirName = "scenariostart";
        /// <summary>
        /// When ScenarioResourcesPad is still null, Path.Combine throws ArgumentNullException.
        /// </summary>
        public string ScenarioConfigPad
        {
            get { 
                return Path.Combine(ScenarioResourcesPad, "Config.xml"); 
            }
        }

    }
}

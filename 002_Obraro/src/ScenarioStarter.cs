/*
 * Runs a scenario in three phases on one ScenarioStartData object and then writes a log report of
 * that run. CreateScenario calls StartInit, then StartInvent only if init succeeded, then
 * StartExec only if the inventory succeeded. After that it writes the log whatever the outcome.
 * The log is built as a header, an input section and one section per phase. Each phase section is
 * written only when the phase before it succeeded, so a failed run ends its log at the phase that
 * failed. The log is opened in Notepad unless the caller asks for silence, and its path is
 * returned.
 */
using System.IO;
using System;
using System.Linq;

namespace Obraro
{
    public static class ScenarioStarter
    {
        /// <summary>
        /// Log folder name under a scenario root; LogDirPath and LogFilePath combine it with that
        /// root.
        /// </summary>
        public static string cLogDir = "log";
        public static string cLogFileName = "log.txt";

        /// <summary>
        /// Passing null for pars makes the run use the scenario-start settings from
        /// StartupPars.Settings. The returned string is the path of the log that was written.
        /// </summary>
        public static string CreateScenario(DefSettingScenarioStart pars = null, bool isSilent = false)
        {
            var startData = new ScenarioStartData();
            var sm = new ScenarioManager();
            if (pars == null)
            {
                pars = StartupPars.Settings.ParsScenarioStart;
            }
            bool initOK = startData.StartInit(pars, sm);
            if (initOK)
            {
                bool inventOK = startData.StartInvent();
                if (inventOK)
                {
                    startData.StartExec();
                }
            }
            // Reached on every path, so init or inventory errors still end up in the log.
            return SchrijfEnOpenLog(startData, isSilent);
        }

        public static string LogDirPath(string scenarioRootPad)
        {
            return Path.Combine(scenarioRootPad, cLogDir);
        }

        /// <summary>
        /// Example: root "C:\sc" gives "C:\sc\log\log.txt".
        /// </summary>
        public static string LogFilePath(string scenarioRootPath)
        {
            return Path.Combine(LogDirPath(scenarioRootPath), cLogFileName);
        }

        private static string SchrijfEnOpenLog(ScenarioStartData data, bool isSilent = false)
        {
            string padLogfile = data.PadLogfile();

            // The second argument false makes the writer overwrite an existing log instead of
            // appending to it. The folder of padLogfile must already exist, or the StreamWriter
            // constructor throws.
            using (StreamWriter writer = new StreamWriter(padLogfile, false))
            {
                // The order of these calls is the order of the sections in the log. Each section
                // method decides for itself whether it writes anything.
                SchrijfHeader(data, writer);
                SchrijfInput(data, writer);
                SchrijfInitialisatie(data, writer);
                SchrijfInventarisatie(data, writer);
                SchrijfExecutie(data, writer);
            }
            if (!isSilent)
            {
                Lib.OpenDocInNotePad(padLogfile);
            }
            return padLogfile;
        }

        /// <summary>
        /// One indent level; nested lines use two, giving four spaces.
        /// </summary>
        private static string cTab = "  ";

        private static void SchrijfHeader(ScenarioStartData data, StreamWriter writer)
        {
            var info = data.AppInfo;

            writer.WriteLine("****************************************************************************************");
            // The run time is formatted with the current culture's default date and time format.
            writer.WriteLine("Uitvoerdatum:  " + DateTime.Now.ToString());
            writer.WriteLine("Werknaam:      " + info.WerkNaam);
            writer.WriteLine("Versie:        " + info.FullVersionDesc);
            writer.WriteLine("****************************************************************************************");
            writer.WriteLine("");
        }

        private static void SchrijfInput(ScenarioStartData data, StreamWriter writer)
        {
            var pars = data.ScenarioInput;

            // With no scenario input, the whole input section, including the output-file notes, is
            // left out.
            if (pars != null)
            {
                writer.WriteLine(string.Empty);
                writer.WriteLine("Input in settingsfile: ");
                writer.WriteLine(cTab + "Scenario       = " + KootjesStringOfGeen(pars.ScenarioNaam));
                writer.WriteLine(cTab + "Actie          = " + KootjesStringOfGeen(pars.Actie.ToString()));
                writer.WriteLine(cTab + "Parameters     = " + KootjesStringOfGeen(pars.WaardenString));
                writer.WriteLine(cTab + "Thema          = " + KootjesStringOfGeen(pars.Thema));
                writer.WriteLine(cTab + "Inputdir       = " + KootjesStringOfGeen(pars.InputDir));
                writer.WriteLine(cTab + "Outputdir      = " + pars.GetOutputDescription(StartupPars.Settings));
                string s;
                // With OverschrijfOutputDir false this gives "De scenario folder  mag NIET
                // overschreven worden.".
                s = "De scenario folder  mag ";
                s += pars.OverschrijfOutputDir ? "" : "NIET ";
                s += "overschreven worden.";
                writer.WriteLine(cTab + s);
                writer.WriteLine();

                writer.WriteLine();
                writer.WriteLine("Toelichting output bestanden:");
                // This branch tests data.Actie, not pars.Actie. For VerrijkingSchema no directory
                // paths are listed, because output goes to the input directory.
                if (data.Actie == enumScenarioAction.VerrijkingSchema)
                {
                    writer.WriteLine(cTab + "Bij deze actie wordt de output geschreven naar de input directory.");
                }
                else
                {
                    // The status text comes from FileBestaat and is followed by a marker from
                    // OutputDirStaus, for example "bestaat, default.".
                    writer.WriteLine(cTab + "Output directory: " + FileBestaat(data.OutputDirBestaat) + OutputDirStaus(data));
                    writer.WriteLine(cTab + cTab + StartupPars.OutPutDir);
                    writer.WriteLine(cTab + "Tool directory: " + FileBestaat(data.OutputDirBestaat));
                    writer.WriteLine(cTab + cTab + ScenarioStartData.GetToolPad());
                    writer.WriteLine(cTab + "Scenario directory: " + FileBestaat(data.OutputDirBestaat));
                    writer.WriteLine(cTab + cTab + ScenarioStartData.GetScenarioPad(pars.ScenarioNaam));
                }
            }
        }

        /// <summary>
        /// Maps a three-state check to text: null gives "niet gecontroleerd", true gives "bestaat"
        /// and false gives "niet gevonden".
        /// </summary>
        private static string FileBestaat(bool? checkValue)
        {
            string s = "niet gecontroleerd";
            if (checkValue != null)
            {
                s = (bool)checkValue ? "bestaat" : "niet gevonden";
            }
            return s;
        }

        /// <summary>
        /// Returns ", gecorrigeerd." when the input's output dir is invalid, else ", default." when
        /// StartupPars reports the default, else an empty string. The invalid case wins over the
        /// default case. Null data also gives an empty string. data.ScenarioInput must be non-null,
        /// which SchrijfInput guarantees before calling this.
        /// </summary>
        private static string OutputDirStaus(ScenarioStartData data)
        {
            var s = string.Empty;
            if (data == null)
            {
            }
            else
            {
                if (!data.ScenarioInput.GeldigeOutputDir)
                {
                    s = ", gecorrigeerd.";
                }
                else if (StartupPars.OutputDirIsDefault)
                {
                    s = ", default.";
                }
            }
            return s;

        }

        public static void SchrijfInitialisatie(ScenarioStartData data, StreamWriter writer)
        {
            writer.WriteLine(string.Empty);
            writer.WriteLine(string.Empty);
            writer.WriteLine("==========================================");
            writer.WriteLine("                INITIALISATIE: ");
            writer.WriteLine("==========================================");
            writer.WriteLine("");
            writer.WriteLine("In deze fase wordt het scenario geinventariseerd.");
            writer.WriteLine("In deze fase worden alle scenario-onafhankelijke checks uitgevoerd.");
            writer.WriteLine("");
            // On success this writes the resolved directories, theme details and parameters. On
            // failure it writes each init error and marks the run as aborted.
            if (data.InitResultaat)
            {
                writer.WriteLine(cTab + "Inputdir  = " + StringOfGeen(data.InputDir));
                writer.WriteLine(cTab + "Outputdir = " + data.ScenarioRootPad);

                writer.WriteLine("");
                // The theme block appears only for scenarios that need an input directory.
                if (data.CurScenario.InputDirNodig)
                {
                    writer.WriteLine(cTab + "Thema-file:");
                    if (data.ThemaFile == null)
                    {
                        writer.WriteLine(cTab + "De inputdir bevat geen thema-file.");
                    }
                    else
                    {
                        // The theme names found in the theme file for this scenario are joined
                        // with commas on the next line.
                        var themaData = ThemaFileManager.GetThemaList(data.ThemaFile, data.ScenarioName);

                        writer.WriteLine(cTab + " Thema's in " + data.ThemaFile.DataFileName + ": " + string.Join(",", themaData));
                        writer.WriteLine(cTab + " Thema = " + StringOfGeen(data.SettingsThema));
                    }
                }

                // Parameters are listed for every action except TemplateDataNaarConfig and
                // VerrijkingSchema.
                if (data.Actie != enumScenarioAction.TemplateDataNaarConfig && 
                    data.Actie != enumScenarioAction.VerrijkingSchema)
                {
                    // Incremented before use, so numbering starts at 1: the first parameter prints
                    // as "Parameter 1: ...".
                    int parIndex = 0;
                    foreach (var inPar in (data.CurScenario.Parameters))
                    {
                        ++parIndex;
                        writer.WriteLine(cTab + "Parameter " + parIndex + ": " + inPar.Naam + " = " + inPar.Value);
                    }
                }
            }
            else
            {
                writer.WriteLine("Fout(en) bij voorcontrole/initialisatie: ");
                foreach (var melding in data.InitFoutmeldingen)
                {
                    writer.WriteLine(cTab + melding);
                }
                writer.WriteLine(string.Empty);
                writer.WriteLine("Bewerking afgebroken.");
            }
        }

        public static void SchrijfInventarisatie(ScenarioStartData data, StreamWriter writer)
        {
            // If init failed the inventory never ran, so this whole section is omitted.
            if (data.InitResultaat)
            {
                writer.WriteLine(string.Empty);
                writer.WriteLine(string.Empty);
                writer.WriteLine("==========================================");
                writer.WriteLine("                INVENTARISATIE: ");
                writer.WriteLine("==========================================");
                writer.WriteLine(string.Empty);
                writer.WriteLine("In de inventarisatie fase vinden alle voorbewerkingen plaats.");
                writer.WriteLine("Denk hierbij aan alle scenario-afhankelijke checks.");
                writer.WriteLine("Eventuele parameters en/of de inputdirectory wordt geinventariseerd.");
                writer.WriteLine(string.Empty);
                if (data.InventarisatieResultaat)
                {
                    // Zero messages on a successful inventory prints the "< Geen meldingen >"
                    // placeholder instead of an empty list.
                    var cnt = data.InventarisatieMeldingen.Count();
                    if (cnt > 0)
                    {
                        writer.WriteLine(string.Empty);
                        foreach (var melding in data.InventarisatieMeldingen)
                        {
                            writer.WriteLine(cTab + melding);
                        }
                    }
                    else
                    {
                        writer.WriteLine(cTab + "< Geen meldingen >");
                    }

                }
                else
                {
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("Fout(en) bij inventarisatie: ");
                    foreach (var fout in data.InventarisatieFouten)
                    {
                        writer.WriteLine(cTab + fout);
                    }
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("Bewerking afgebroken.");
                }
            }
        }

        private static void SchrijfExecutie(ScenarioStartData data, StreamWriter writer)
        {
            // This uses the same gate as StartExec in CreateScenario: no execution section unless
            // the inventory succeeded.
            if (data.InventarisatieResultaat)
            {
                writer.WriteLine(string.Empty);
                writer.WriteLine(string.Empty);
                writer.WriteLine("==========================================");
                writer.WriteLine("          (I/O) SCHRIJF ACTIES: ");
                writer.WriteLine("==========================================");
                writer.WriteLine(string.Empty);
                writer.WriteLine("In deze fase worden bestanden en directories geschreven.");
                writer.WriteLine(string.Empty);

                // Execution messages are written before the result, whether or not the execution
                // succeeded.
                if (data.ExecMeldingen.Count() > 0)
                {
                    foreach (string melding in data.ExecMeldingen)
                    {
                        writer.WriteLine(cTab + melding);
                    }
                }
                else
                {
                    writer.WriteLine(cTab + "< Geen meldingen >");
                }

                if (data.ExecResultaat)
                {
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("Bewerking met succes afgerond.");
                }
                else
                {
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("Fout(en) bij schrijven. ");
                    // The error heading is written even when ExecFouten is empty. Only the list
                    // below it is skipped.
                    if (data.ExecFouten.Count() > 0)
                    {
                        writer.WriteLine(string.Empty);
                        foreach (string fout in data.ExecFouten)
                        {
                            writer.WriteLine(cTab + fout);
                        }
                    }
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("Bewerking afgebroken.");
                }
            }
        }

        /// <summary>
        /// Null or empty input becomes "&lt;geen&gt;"; any other value is returned unchanged.
        /// </summary>
        private static string StringOfGeen(string value)
        {
            string s = value;
            if (string.IsNullOrEmpty(s))
                s = "<geen>";
            return s;
        }

        /// <summary>
        /// Like StringOfGeen, except that non-empty values are passed through Lib.Kootjes. The
        /// "&lt;geen&gt;" placeholder is not.
        /// </summary>
        private static string KootjesStringOfGeen(string value)
        {
            string s = value;
            if (string.IsNullOrEmpty(s))
                s = "<geen>";
            else
                s = Lib.Kootjes(value);
            return s;
        }
    }
}

/*
 * Runs one scenario end to end and always writes a report afterwards. CreateScenario builds a
 * fresh ScenarioStartData and ScenarioManager and reads the scenario settings from StartupPars. It
 * runs init, inventory and execution, starting each phase only if the previous one returned true.
 * The log is then written to the path from PadLogfile and handed to Lib.OpenDocInNotePad. The
 * writer methods read back the phase flags and message lists, and each section prints only when
 * the phase before it succeeded, so the report ends at the first failed phase.
 */
using System;
using System.Linq;
using System.IO;

namespace Obraro
{
    public static class ScenarioStarter
    {
        /// <summary>
        /// Same two-space indent as ScenarioStartData.cTab, but kept as a separate field.
        /// </summary>
        private static string cTab = "  ";
        
        public static void CreateScenario()
        {
            ScenarioStartData startData = new ScenarioStartData();
            ScenarioManager manager = new ScenarioManager();

            DefSettingScenariaStart scenarioPars = StartupPars.Settings.ParsScenarioStart;

            bool startOK = startData.StartInit(scenarioPars, manager);
            if (startOK)
            {
                bool inventOk = startData.StartInvent();
                if (inventOk)
                {
                    bool runExecOk = startData.StartExec();
                }
            }
            // Runs whatever the outcome, so errors collected in the data object are always
            // reported.
            SchrijfEnOpenLog(startData);
        }

        /// <summary>
        /// The file is overwritten rather than appended to. The using block closes it before it is
        /// opened for viewing.
        /// </summary>
        private static void SchrijfEnOpenLog( ScenarioStartData data)
        {
            string logFile = data.PadLogfile();
            
            using (StreamWriter writer = new StreamWriter(logFile, false))
            {
                SchrijfHeader(data, writer);
                SchrijfInput(data, writer);
                SchrijfInitialisatie(data, writer);
                SchrijfInventarisatie(data, writer);
                SchrijfExecutie(data, writer);
            }

            Lib.OpenDocInNotePad(logFile);
        }

        /// <summary>
        /// AppInfo is assigned at the start of StartInit, which CreateScenario always calls before
        /// the log is written.
        /// </summary>
        private static void SchrijfHeader(ScenarioStartData data, StreamWriter writer)
        {
            MetaAppInfo appInfo = data.AppInfo;
            writer.WriteLine("****************************************************************************************");
            writer.WriteLine("Uitvoerdatum:  " + DateTime.Now.ToString());
            writer.WriteLine("Werknaam:      " + appInfo.WerkNaam);
            writer.WriteLine("Versie:        " + appInfo.FullVersionDesc);
            writer.WriteLine("****************************************************************************************");
            writer.WriteLine("");
        }

        /// <summary>
        /// Echoes the settings as given, including on failure, and is skipped only when
        /// ScenarioInput was never set. The existence lines come from the nullable flags, so they
        /// read "(niet gecontroleerd)" when InitOutputDir did not run. For example, an init that
        /// fails on the parameter count shows all three as unchecked.
        /// </summary>
        private static void SchrijfInput(ScenarioStartData data, StreamWriter writer)
        {
            DefSettingScenariaStart scenPars = data.ScenarioInput;
            
            if (scenPars != null )
            {
                writer.WriteLine(string.Empty);
                writer.WriteLine("Input in settingsfile: ");
                writer.WriteLine(cTab + "Scenario   = " + Lib.Kootjes(scenPars.ScenarioNaam));
                writer.WriteLine(cTab + "Parameters = " + Lib.Kootjes(scenPars.WaardenString));
                writer.WriteLine(cTab + "Inputdir   = " + Lib.Kootjes(scenPars.InputDir));
                writer.WriteLine(cTab + "Outputdir  = " + scenPars.GetOutputDescription(StartupPars.Settings));
                // Builds the relative folder name, for example "scenariostart\Demo" for scenario
                // "Demo".
                string melding = "De scenario folder " + Lib.Kootjes(ScenarioStartData.cOutputDirName + @"\" +scenPars.ScenarioNaam) + " mag ";
                melding += scenPars.OverschrijfOutputDir ? "" : "NIET ";
                melding += "overschreven worden.";
                writer.WriteLine(cTab + melding);
                writer.WriteLine();
                writer.WriteLine();

                writer.WriteLine("Toelichting output bestanden:");
                
                writer.WriteLine(cTab + "Output directory: " + FileBestaat(data.OutputDirBestaat));
                writer.WriteLine(cTab + cTab + StartupPars.OutPutDir);

                writer.WriteLine(cTab + "Tool directory: " + FileBestaat(data.ToolDirBestaat));
                writer.WriteLine(cTab + cTab + ScenarioStartData.GetToolPad());

                writer.WriteLine(cTab + "Scenario directory: " + FileBestaat(data.ScenarioDirBestaat));
                writer.WriteLine(cTab + cTab + ScenarioStartData.GetScenarioPad(scenPars.ScenarioNaam));
            }
        }

        /// <summary>
        /// Maps null to "(niet gecontroleerd)", true to "(bestaat)" and false to "(niet gevonden)".
        /// </summary>
        private static string FileBestaat(bool? checkValue)
        {
            string fileBestaat = "niet gecontroleerd";
            if(checkValue.HasValue)
            {
                fileBestaat = checkValue.Value ? "bestaat" : "niet gevonden";
            }
            return "(" + fileBestaat + ")";
        }

        /// <summary>
        /// On success this lists the resolved paths and parameter values; on failure it lists every
        /// init error. CurScenario can be dereferenced here because InitResultaat is true only if
        /// InitScenario returned a scenario without recording an error.
        /// </summary>
        public static void SchrijfInitialisatie(ScenarioStartData data, StreamWriter writer)
        {
            writer.WriteLine(string.Empty);
            writer.WriteLine(string.Empty);
            writer.WriteLine("==========================================");
            writer.WriteLine("                INITIALISATIE: ");
            writer.WriteLine("==========================================");
            if (data.InitResultaat)
            {
                writer.WriteLine("");
                writer.WriteLine("Scenario initialisatie: ");
                writer.WriteLine("");
                writer.WriteLine(cTab + "Inputdir  = " + data.InputDir);
                writer.WriteLine(cTab + "Outputdir = " + data.ScenarioRootPad);
                
                int parIndex = 0;
                // Parameters are numbered from 1 in the report, although they are indexed from 0
                // in the code.
                foreach(ScenarioArg arg in data.CurScenario.Parameters)
                {
                    parIndex++;
                    writer.WriteLine(cTab + "Parameter " + parIndex.ToString() + ": " + arg.Naam + " = " + arg.Value); 
                }
            }
            else
            {
                writer.WriteLine("");
                writer.WriteLine("Fout(en) bij voorcontrole/initialisatie: ");
                foreach (string msg in data.InitFoutmeldingen)
                {
                    writer.WriteLine(cTab + msg);
                }
                writer.WriteLine(string.Empty);
                writer.WriteLine("Bewerking afgebroken.");
            }
        }

        /// <summary>
        /// Skipped after a failed init, since StartInvent was never called then. Messages are
        /// printed first, and errors only when the inventory flag is false.
        /// </summary>
        public static void SchrijfInventarisatie(ScenarioStartData data, StreamWriter writer)
        {
            if(data.InitResultaat)
            {
                writer.WriteLine(string.Empty);
                writer.WriteLine(string.Empty);
                writer.WriteLine("==========================================");
                writer.WriteLine("                INVENTARISATIE: ");
                writer.WriteLine("==========================================");
                writer.WriteLine(string.Empty);
                writer.WriteLine("Inventarisatie:");
                if (data.InventarisatieMeldingen.Count() > 0)
                {
                    writer.WriteLine(string.Empty);
                    foreach (string msg in data.InventarisatieMeldingen)
                    {
                        writer.WriteLine(cTab + msg);
                    }
                }
                else
                {
                    writer.WriteLine(cTab + "< Geen meldingen >");
                }

                if(!data.InventarisatieResultaat)
                {
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("Fout(en) bij inventarisatie: ");
                    foreach (string msg in data.InventarisatieFouten)
                    {
                        writer.WriteLine(cTab + msg);
                    }
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("Bewerking afgebroken.");
                }
            }
        }
        /// <summary>
        /// InventarisatieResultaat is still false when inventory never ran, so this section also
        /// disappears after a failed init.
        /// </summary>
        private static void SchrijfExecutie(ScenarioStartData data, StreamWriter writer)
        {
            if (data.InventarisatieResultaat)
            {
                writer.WriteLine(string.Empty);
                writer.WriteLine(string.Empty);
                writer.WriteLine("==========================================");
                writer.WriteLine("          (I/O) SCHRIJF ACTIES: ");
                writer.WriteLine("==========================================");
                writer.WriteLine(string.Empty);
                writer.WriteLine("Schrijven van bestanden en directories:");

                if(data.ExecMeldingen.Count() > 0)
                {
                    foreach (string msg in data.ExecMeldingen)
                    {
                        writer.WriteLine(cTab + msg);
                    }
                }
                else
                {
                    writer.WriteLine(cTab + "< Geen meldingen >");
                }

                // ExecResultaat becomes false only through ExecFout, which always adds a message,
                // so the error list below normally has entries.
                if (data.ExecResultaat)
                {
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("Bewerking met succes afgerond.");
                }
                else
                {
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("Fout(en) bij schrijven. ");
                    if (data.ExecFouten.Count() > 0)
                    {
                        writer.WriteLine(string.Empty);
                        foreach (string msg in data.ExecFouten)
                        {
                            writer.WriteLine(cTab + msg);
                        }
                    }
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("Bewerking afgebroken.");
                }
            }
        }
    }
}

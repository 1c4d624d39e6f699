namespace Obraro
{
    using System.Xml;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Diagnostics;

    /// <summary>
    /// Scans the config against the metadata gathered from the program and writes a report that is
    /// opened afterwards.
    /// </summary>
    public static class ConfigScanner
    {
        /// <summary>
        /// Een tab ten behoeve van het genereren van het log
        /// </summary>
        private const string cTab = "   ";
        private static string cActieIndent = "    ";

        public static ScanData ScanConfig(XmlElement configRoot)
        {
            ScanData result = new ScanData();
            DoScanConfig(configRoot, result);
            return result;
        }

        /// <summary>
        /// The order matters: the schema is removed, includes and templates are merged, and the
        /// result is saved as the working copy before the checks run on it.
        /// </summary>
        private static void DoScanConfig(XmlElement configRoot, ScanData data)
        {
            // Check op nieuwe varianten
            ReportVariant(data);

            // Log
            ReportLogDirectory(data);

            // Opbouw meta-gegevens aan de hand van de exe
            MetaConfigNode metaNodeConfig = InventAppAtributes(data);

            // Rapporteer dat het ook gaat over de config file
            ReportConfig(data);

            // Neem het pad naar het schemafile
            string schemaFile = InventSchemaFile(data);

            // Verwijder het schema uit een kopie van de xml
            configRoot = RemoveSchemaFromXml(configRoot, data);

            // Verwerk de include-nodes
            InsertIncludes(configRoot, data);

            // Only Template children directly under the root are counted; when there are none, no
            // injection runs.
            InjectTemplates(configRoot, data);

            // Schrijf de (deels) geconverteerde config als werk-config uit
            SchrijfWerkConfig(configRoot, data);

            // Kijk vanuit de metanode die in de exe geanalyseerd is naar de gevonden config-node
            DoCheck(configRoot, metaNodeConfig, data);

            CheckNode(configRoot, metaNodeConfig, data);

            // Schrijf de log
            string padDocument = data.CreateDocument();

            Process.Start(padDocument);
        }

        /// <summary>
        /// Doorwandel alle kindknopen in de configNode en voer bijbehoernde checks uit
        /// </summary>
        private static void CheckNode(XmlNode configNode, MetaConfigNode metaNode, ScanData data)
        {
            // Follows the metadata tree, so config nodes with no matching metadata child are never
            // visited.
            foreach (MetaConfigNode child in metaNode.Children)
            {
                XmlNodeList curNodes = configNode.SelectNodes(child.NodeName);
                foreach (XmlNode curNode in curNodes)
                {
                    XmlElement curEl = curNode as XmlElement;
                    if (curEl != null)
                    {
                        // Lees de attributen in / verwerk in de collecties
                        DoCheck(curEl, child, data);
                    }

                    // Descends into every matched node, elements or not, with the matching
                    // metadata child.
                    CheckNode(curNode, child, data);
                }
            }
        }

        private static void DoCheck(XmlElement configNode, MetaConfigNode metaNode, ScanData data)
        {
            // Registreer voorwerp-nodes
            if (metaNode.NodeName == "Voorwerp")
            {
                data.RegisterVoorwerp(configNode);
            }            
        }

        /// <summary>
        /// schrijf de bestemming van de log
        /// </summary>
        private static void ReportLogDirectory(ScanData data)
        {
            string regel = "Log directory: " + data.PadLogDir + "";
            data.Acties.Add(regel);
        }

        /// <summary>
        /// Rapporteer op welke config de analyse wordt uitgevoerd
        /// </summary>
        public static void ReportConfig(ScanData data)
        {
            if (data != null)
            {
                string regel = "Analyse wordt uitgevoerd op (een kopie van) de config:";
                data.Acties.Add(regel);
                regel = cActieIndent + StartupPars.ConfigFilePad;
                data.Acties.Add(regel);
            }
        }


        /// <summary>
        /// Lees het schema-pad uit StartupPars en rapporteer of het bestand wel/niet gevonden is
        /// </summary>

        private static string InventSchemaFile(ScanData data)
        {
            string pad = StartupPars.SchemaFilePad;
            string resultString = File.Exists(pad) ? "Schema-file gevonden: " : "Schema-file ontbreekt:";
            data.Acties.Add(resultString);

            resultString = cActieIndent + pad;
            data.Acties.Add(resultString);
            return pad;
        }

        /// <summary>
        /// Verwijder de schema-attributen uit (een kopie van) de config en rapporteer het resultaat.
        /// </summary>
        private static XmlElement RemoveSchemaFromXml(XmlElement configRoot, ScanData data)
        {
            XmlElement newRoot = configRoot;
            if (configRoot != null)
            {
                bool hasSchema = XmlHelper.HasSchema(configRoot);
                newRoot = XmlHelper.RemoveSchemaFromXml(configRoot);
                string resultString = hasSchema ? "Schema attributen verwijderd uit kopie van de config-file." : ("Geen schema attributen gevonden in de config-file.");
                data.Acties.Add(resultString);
            }

            return newRoot;
        }

        /// <summary>
        /// Vervang alle include-nodes door de includes zelf, via en mechanisme met dependency injection
        /// </summary>
        private static void InsertIncludes(XmlElement configRoot, ScanData data)
        {
            if (configRoot != null)
            {
                List<string> includedFiles = InventIncludes(configRoot);
                // The count covers only Include nodes with a non-empty File attribute.
                bool hasIncludes = includedFiles.Count() != 0;
                if (hasIncludes)
                {
                    XmlHelper.InsertIncludes(configRoot, true);
                }

                data.IncludeFiles.AddRange(includedFiles);

                string resultString = !hasIncludes ? "Geen include nodes gevonden." : "Aantal verwerkte includes: " + includedFiles.Count().ToString();
                data.Acties.Add(resultString);
            }
        }

        /// <summary>
        /// Vervang alle template-nodes door de gebruikte bijbehorende nodes, van te voren in de templates gedefinieerd via een mecanisme met dependency injection
        /// </summary>
        private static void InjectTemplates(XmlElement configRoot, ScanData data)
        {
            if (configRoot != null)
            {
                int aantalTemplates = configRoot.SelectNodes("Template").Count;
                bool hasInclude = aantalTemplates != 0;
                if (hasInclude)
                {
                    Injector.InjectTemplates(configRoot);
                }

                string resultString = !hasInclude ? ("Geen template nodes gevonden.") : ("Aantal verwerkte templates: " + aantalTemplates.ToString());
                data.Acties.Add(resultString);
            }
        }

        /// <summary>
        /// Collecteer alle informatie rondom include-files.
        /// </summary>
        private static List<string> InventIncludes(XmlElement root)
        {
            List<string> includedFiles = new List<string>();
            // Searches all descendants, unlike InjectTemplates which looks only at direct
            // children.
            XmlNodeList includeNodes = root.SelectNodes(".//Include");
            foreach (XmlNode curNode in includeNodes)
            {
                string filePad = XmlHelper.GetStringAttribute(curNode, "File", string.Empty);
                if (filePad != string.Empty)
                {
                    includedFiles.Add(filePad);
                }
            }

            return includedFiles;
        }

        private static void SchrijfWerkConfig(XmlElement configRoot, ScanData data)
        {
            if (configRoot != null)
            {
                string nieuwPad = data.PadWerkConfig;
                bool overschrijf = File.Exists(data.PadWerkConfig);

                // Schrijf de config incl. include-files uit naar een tijdelijk document
                string curDir = XmlHelper.GetCurDir(configRoot);

                XmlHelper.RemoveCurDirInfo(configRoot);
                XmlHelper.SaveDocument(nieuwPad, configRoot);

                XmlHelper.WriteCurDirInfo(configRoot, curDir);

                data.InitNavigator(nieuwPad);

                string resultString = overschrijf ? "Kopie van de config (met include-files geimporteerd) overschreven:" : "Kopie van de config (met include-files geimporteerd) gecreeerd:";
                data.Acties.Add(resultString);
                resultString = cActieIndent + nieuwPad;
                data.Acties.Add(resultString);
            }
        }

        private static MetaConfigNode InventAppAtributes(ScanData data)
        {
            MetaConfigNode metaNodeConfig = Inventor.GetConfigRoot();
            string resultString = "Applicatie attributen geinventariseerd van: ";
            data.Acties.Add(resultString);
            resultString = cActieIndent + StartupPars.ExeFilePad;
            data.Acties.Add(resultString);
            return metaNodeConfig;
        }

        /// <summary>
        /// Activeer de variant waarvoor geanalyseerd wordt en rapporteer deze
        /// </summary>
        public static void ReportVariant(ScanData data)
        {
            if (data != null)
            {
                // activeer variant
                string varianteNaam = "SchermIsVerticaal";
                // The scan always uses this one variant.
                VariantManager.ActiveerVariant(varianteNaam);
                string regel = "Er wordt geanalyseerd voor de variant: " + Lib.Kootjes(varianteNaam);
                data.Acties.Add(regel);
            }
        }

        private static void WriteLog(ScanData data)
        {
            MetaAppInfo appInfo = data.AppInfo;
            string logPad = data.PadLogFile;

            // Create a file to write to.
            using (StreamWriter writer = new StreamWriter(logPad, false))
            {
                WriteLogHeader(data, writer);
                WriteActies(data, writer);

                // Schrijf resultaten uit
                SchrijfResults(data, writer);
            }

            OpenDocument(logPad);
        }

        private static void WriteLogHeader(ScanData data, StreamWriter writer)
        {
            SchrijfAppInfo(data, writer);
        }

        private static void WriteActies(ScanData data, StreamWriter writer)
        {
            writer.WriteLine("Bewerkingen:");
            foreach (string regel in data.Acties)
            {
                writer.WriteLine(cTab + regel);
            }

            writer.WriteLine(string.Empty);
        }

        private static void SchrijfResults(ScanData data, StreamWriter writer)
        {
            List<string> lines = data.GetResultLines();
            foreach (string regel in lines)
            {
                writer.WriteLine(regel);
            }

            writer.WriteLine(string.Empty);
        }


        private static void SchrijfAppInfo(ScanData data, StreamWriter writer)
        {
            MetaAppInfo appInfo = data.AppInfo;
            writer.WriteLine("****************************************************************************************");
            writer.WriteLine("Controledatum: " + System.DateTime.Now.ToString());
            writer.WriteLine("Werknaam:      " + appInfo.WerkNaam);
            writer.WriteLine("Versie:        " + appInfo.FullVersionDesc);
            writer.WriteLine("****************************************************************************************");
            writer.WriteLine(string.Empty);
        }

        /// <summary>
        /// Pads with spaces on the right up to the given length; longer values are returned
        /// unchanged.
        /// </summary>
        private static string AddSpaces(string value, int number)
        {
            string result = value;
            while (result.Length < number)
            {
                result = result + " ";
            }

            return result;
        }

        private static void OpenDocument(string filePad)
        {
            try
            {
                Process.Start("notepad.exe", filePad);
            }
            catch (System.Exception ex)
            {
                string f = ex.Message;
            }
        }
    }
}

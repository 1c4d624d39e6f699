/*
 * Publishes the app into a Publish folder under the output directory: after checking the config it
 * copies the exe, writes a settings file with its schema, copies the resources folder tree and
 * saves a config with a publication record, then writes and opens a log. Start runs these steps in
 * that order and stops before copying when the target would be the source, when the check counts
 * errors, or when the config needs migration. The steps share the cached WerkDir and StartupPars,
 * and a PublishData collects the report lines that WriteLog writes.
 */
namespace Obraro
{
    using System.Xml;
    using System.IO;
    using System;

    public static class Publish
    {
        /// <summary>
        /// Element name of the record AddLogNode creates under the MutatieLog node; the four att
        /// constants below name the attributes written on it.
        /// </summary>
        [Nd(nameof(Conversie.ndMutatieLog), "Registratie van publiceeractie. Wijzigen van attributen bij deze node heeft geen wijzigingen in de spellogica tot gevolg.", enumKardinaliteit.Onbepaald)]
        public const string ndPublicatie = "Publicatie";

        [AttStd(nameof(ndPublicatie), "Projectnaam van de exe.", enumAttType.String)]
        public const string attWerknaam = "Werknaam";

        [AttStd(nameof(ndPublicatie), "Versie spelspecifieke deel.", enumAttType.String)]
        public const string attExeVersie = "ExeVersie";

        [AttStd(nameof(ndPublicatie), "Versie spelgenerieke deel.", enumAttType.String)]
        public const string attBasisVersie = "BasisVersie";

        [AttStd(nameof(ndPublicatie), "Datum creatie startpunt.", enumAttType.String)]
        public const string attDatum = "Datum";

        /// <summary>
        /// Changing this only has effect before WerkDir is first read, because that path is cached.
        /// </summary>
        public static string cWerkDirName = "Publish";
        public static string cIndent = " ";
        private static string _werkDir = string.Empty;

        public static void Start(XmlElement configRoot)
        {
            PublishData data;
            // If the data dir already is the Resources folder inside WerkDir, CleanWerkDir would
            // empty the source itself, so nothing is cleaned, checked or copied and only the
            // message is logged.
            if (WerkDirIsSourceDir())
            {
                // Without a check result HasCheckErrors stays false, so the log holds only the
                // header and this message.
                data = new PublishData(null);
                data.RegisterInfoLine("Kan niet publiceren omdat doel en bron directory hetzelfde zijn.");
            }
            else
            {
                // The work dir is emptied before the check, so a run that stops on errors still
                // removes the output of an earlier publish.
                CleanWerkDir();

                CheckData checkResult = ConfigChecker.CheckConfig(configRoot, true, false);
                data = new PublishData(checkResult);
                // CheckResultIsOk is true only when the check counted no Error-severity entries,
                // and a config that needs migration is not published either.
                if (data.CheckResultIsOk && !checkResult.MigratieNodig)
                {
                    // Kopieer stap voor stap de relevante bestand naar de werkdir

                    // Exe
                    CopyExe(data);

                    // Settings
                    CopySettings(data, checkResult.AppInfo.EvaluatieVersieString);

                    // Resources
                    string dataDir = CopyResources(data);

                    // StartupPars.DataDir is switched to the copy inside WerkDir before the
                    // specialized actions and the config save run.
                    StartupPars.DataDir = dataDir;

                    // Specifieke spel-acties
                    XmlElement curRoot = ReadConfig(checkResult);
                    // PublisherBase.StartSpecializedActions is empty and Publisher does not
                    // override it, so with these classes this call changes nothing.
                    Publisher migrator = new Publisher();
                    migrator.StartSpecializedActions(curRoot, data);

                    // Sla de config op in het werkdir
                    try
                    {
                        // SchrijfConfig signals a failed save by throwing IOException; catching it
                        // here puts the message in the log and lets WriteLog still run.
                        SchrijfConfig(curRoot, checkResult);
                    }
                    catch (IOException e)
                    {
                        data.InfoLines.Add("X   " + e.Message);
                    }
                }
            }

            // The log is written on every path, including the early stops.
            WriteLog(data);
        }

        public static XmlElement ReadConfig(CheckData data)
        {
            // Loads the config at the check's PadWerkConfig, not StartupPars.ConfigFilePad, and
            // strips its schema attributes before the publish steps edit it.
            string curPad = data.PadWerkConfig;
            XmlElement curConfig = XmlHelper.GetRootNode(curPad, false, true);
            curConfig = XmlHelper.RemoveSchemaFromXml(curConfig);
            return curConfig;
        }

        public static void SchrijfConfig(XmlElement root, CheckData data)
        {
            string oudPad = StartupPars.ConfigFilePad;
            string curFileName = Path.GetFileName(oudPad);
            string curParentDir = Path.GetFileName(Path.GetDirectoryName(oudPad));
            // The config keeps its file name and its parent folder name under WerkDir, e.g. a
            // config at Spel/config.xml is saved as WerkDir/Spel/config.xml.
            string nieuwPad = Path.Combine(WerkDir, curParentDir, curFileName);

            // The Publicatie record holds the info of the running app, while SetConversieInfo
            // below uses the app info from the check.
            MetaAppInfo appInfo = MetaAppInfo.Create();
            XmlElement mutationElement = Conversie.SelectOrCreateMutatieLogNode(root);
            AddLogNode(mutationElement, appInfo);
            Conversie.SetConversieInfo(root, data.AppInfo.WerkNaam, data.AppInfo.EvaluatieVersieString, enumConversieSoort.migratie);
            // AddSchemaToXml returns the element that is saved, so root is reassigned before the
            // cur-dir info is removed from it.
            root = XmlHelper.AddSchemaToXml(root, SchemaCreator.cConfigSchemaFileName);
            XmlHelper.RemoveCurDirInfo(root);
            // An empty string means the save worked; any other text is thrown as IOException for
            // Start to catch.
            string errorString = XmlHelper.SaveDocument(nieuwPad, root);
            if (errorString != string.Empty)
            {
                throw new IOException(errorString);
            }
        }

        private static void AddLogNode(XmlNode mutatieLogNode, MetaAppInfo appInfo)
        {
            XmlElement el = XmlHelper.CreateChildNode(mutatieLogNode, ndPublicatie);
            el.SetAttribute(attWerknaam, appInfo.WerkNaam);
            el.SetAttribute(attExeVersie, appInfo.SpelVersieNummer);
            el.SetAttribute(attBasisVersie, appInfo.AlgemeenVersieNumber);
            // Local time as year-month-day hours:minutes:seconds, so the text sorts in time order.
            el.SetAttribute(attDatum, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }


        public static string WerkDir
        {
            get
            {
                // Built on first access from StartupPars.OutPutDir and cached for the process; the
                // directory is created when absent, so callers can use it straight away.
                if (_werkDir == string.Empty)
                {
                    _werkDir = Path.Combine(StartupPars.OutPutDir, cWerkDirName);
                    if (!Directory.Exists(_werkDir))
                    {
                        Directory.CreateDirectory(_werkDir);
                    }
                }

                return _werkDir;
            }
        }

        public static bool WerkDirIsSourceDir()
        {
            // The path a resources folder named Resources would get inside WerkDir.
            string resourceDestDir = Path.Combine(WerkDir, "Resources");
            return (Lib.IsGelijk(resourceDestDir, StartupPars.DataDir));
        }

        /// <summary>
        /// Maak de werkdirectory leeg.
        /// </summary>
        public static void CleanWerkDir()
        {
            // Deletes every file and every subfolder with its content, but keeps WerkDir itself.
            DirectoryInfo curDirInfo = new DirectoryInfo(WerkDir);

            FileInfo[] curFiles = curDirInfo.GetFiles();
            foreach (FileInfo file in curFiles)
            {
                file.Delete();
            }

            DirectoryInfo[] curDirs = curDirInfo.GetDirectories();
            foreach (DirectoryInfo dir in curDirs)
            {
                dir.Delete(true);
            }
        }

        public static string CopyResources(PublishData data)
        {
            string resourceSourceDir = StartupPars.DataDir;
            // The target keeps the source folder's own name, e.g. a data dir ending in Data is
            // copied to WerkDir/Data.
            string resourceDirNaam = Path.GetFileName(resourceSourceDir);
            string resourceDestDir = Path.Combine(WerkDir, resourceDirNaam);

            data.RegisterCopyingResources(resourceSourceDir);
            // All subfolders are created first, at any depth, so every file copy below finds its
            // target folder; each target path is the source path with the source root swapped for
            // the target root.
            foreach (string dir in Directory.GetDirectories(resourceSourceDir, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(dir.Replace(resourceSourceDir, resourceDestDir));
                string short1 = dir.Substring(resourceSourceDir.Length);
                data.InfoLines.Add(" CreateDir: " + short1);
            }

            foreach (string file in Directory.GetFiles(resourceSourceDir, "*.*", SearchOption.AllDirectories))
            {
                // Existing target files are overwritten; copied files are logged with their full
                // source path, while created folders are logged relative to the source root.
                File.Copy(file, file.Replace(resourceSourceDir, resourceDestDir), true);
                data.InfoLines.Add(" CopyFile: " + file);
            }

            return resourceDestDir;
        }

        public static void CopyExe(PublishData data)
        {
            string exeSourcePad = StartupPars.ExeFilePad;
            string exeDirNaam = Path.GetFileName(StartupPars.ExeFilePad);
            string exeDestPad = Path.Combine(WerkDir, exeDirNaam);

            data.InfoLines.Add(string.Empty);
            data.InfoLines.Add("Copy exe: ");
            data.InfoLines.Add(cIndent + "Copy to: " + exeDestPad);

            try
            {
                // Overwrite is off, and any copy failure is only logged so the publish goes on.
                File.Copy(exeSourcePad, exeDestPad, false);
            }
            catch (Exception e)
            {
                data.InfoLines.Add(cIndent + "Error copying exe: " + e.Message);
            }
        }

        public static void CopySettings(PublishData data, string versieString)
        {
            data.InfoLines.Add(string.Empty);
            data.InfoLines.Add("Settings: ");

            string curPad = StartupPars.SettingsPad;
            string configFileNaam = Path.GetFileName(curPad);
            string configDestPad = Path.Combine(WerkDir, configFileNaam);

            // The schema sits next to the settings with the same name and extension .xsd, e.g.
            // settings.xml gets settings.xsd, and the written settings refer to it by that file
            // name.
            string schemaPad = Path.ChangeExtension(configDestPad, ".xsd");
            string schemaFileFileNaam = Path.GetFileName(schemaPad);
            data.InfoLines.Add(cIndent + "Schema gecreerd: " + schemaPad);
            // The schema is created even when no settings file exists, because a settings document
            // is exported below in either case.
            SchemaCreator.CreateSchema(enumXmlType.Settings, schemaPad, XmlHelper.DefaultNameSpace, versieString);

            if (File.Exists(curPad))
            {
                data.InfoLines.Add(cIndent + "Inventarisatie:  " + curPad);
            }
            else
            {
                data.InfoLines.Add(cIndent + "Geen settingsfile gevonden.");
            }

            DefSettings curSettings = StartupPars.ReadOrCreateSettings();
            enumAppMode oldAppMode = curSettings.AppMode;
            // The published settings always carry AppMode geen; the change is only logged when the
            // mode was something else.
            if (oldAppMode != enumAppMode.geen)
            {
                curSettings.AppMode = enumAppMode.geen;

                data.InfoLines.Add(cIndent + "Applicatie mode van " + Lib.Kootjes(oldAppMode.ToString()) + " omgezet naar: " + Lib.Kootjes(curSettings.AppMode.ToString()));
            }

            // These two lines only report the screen sizes; this method does not clear them
            // itself.
            if (curSettings.ScreenWidthText != string.Empty)
            {
                data.InfoLines.Add(cIndent + "Verwijderd:  ScreenWidth = " + curSettings.ScreenWidthText);
            }

            if (curSettings.ScreenHeightText != string.Empty)
            {
                data.InfoLines.Add(cIndent + "Verwijderd:  ScreenHeight = " + curSettings.ScreenHeightText);
            }

            XmlDocument doc = curSettings.Export(true);
            XmlHelper.AddSchemaToXml(doc.DocumentElement, schemaFileFileNaam);

            data.InfoLines.Add(cIndent + "Schrijven:  " + configDestPad);

            // Unlike SchrijfConfig, a failed save here is only logged with an X prefix and the
            // publish continues.
            string errorString = XmlHelper.SaveDocument(configDestPad, doc.DocumentElement);
            if (errorString != string.Empty)
            {
                data.InfoLines.Add("X   " + errorString);
            }
        }

        private static void WriteLog(PublishData publishData)
        {
            // Each run overwrites the log in WerkDir.
            string path = Path.Combine(WerkDir, "publish_log.txt");

            // Create a file to write to.
            using (StreamWriter writer = new StreamWriter(path, false))
            {
                MetaAppInfo appInfo = publishData.AppInfo;
                writer.WriteLine("****************************************************************************************");
                writer.WriteLine("Publish-log");
                writer.WriteLine("Uitvoerdatum: " + DateTime.Now.ToString());
                writer.WriteLine("Werknaam:  " + appInfo.WerkNaam);
                writer.WriteLine("Versie:    " + appInfo.FullVersionDesc);
                writer.WriteLine("****************************************************************************************");

                writer.WriteLine(string.Empty);

                foreach (string regel in publishData.InfoLines)
                {
                    writer.WriteLine(regel);
                }

                // Check errors are appended only when a check ran and counted errors.
                if (publishData.HasCheckErrors)
                {
                    ConfigChecker.WriteErrorsToLog(writer, publishData.CheckResults);
                }
            }

            // Opened after the writer is disposed, so the file is complete on disk.
            OpenDocument(path);
        }

        private static void OpenDocument(string filePad)
        {
            // A failure to start Notepad is caught and discarded, so it does not end the publish.
            try
            {
                System.Diagnostics.Process.Start("notepad.exe", filePad);
            }
            catch (Exception ex)
            {
                string f = ex.Message;
            }
        }
    }
}

/*
 * Packs the files found under a source directory's subdirectories into one data file, writes an
 * XML index of where each file's bytes sit, and writes a text log of the run. Start checks the
 * source and working directories and prepares the working directory. PakIn then opens the data
 * file and ProcessDir walks the tree depth first, appending each file's bytes and recording its
 * segment in a shared FilePackerData. Each offset is the data file's length just before the
 * append, so all files must go through the one stream in order. The index is written after all
 * data, and the log is written last, even when packing was refused.
 */
using System.IO;
using System;
using System.Linq;
using System.Xml;

namespace Obraro
{
    public static class FilePacker
    {
        public const string cFileNaamLogPakIn = "inpak_log.txt";

        /// <summary>
        /// Default run: packs StartupPars.DataDir into a "pakin" directory under the output
        /// directory, copies the loose top-level files, does not overwrite, and opens the log.
        /// </summary>
        public static string Start()
        {
            string lWerkDir = Path.Combine(StartupPars.OutPutDir, "pakin");
            return Start(StartupPars.DataDir, lWerkDir, "resources.dat", "index.xml", true, false, true);
        }

        public static string Start(string resourceDir, string werkDir, string dataFileName, string indexFileName, bool kopieFiles, bool overwrite, bool openLog)
        {
            return Start(resourceDir, werkDir, dataFileName, indexFileName, kopieFiles, string.Empty, overwrite, openLog);
        }

        public static string Start(string resourceDir, string werkDir, string dataFileName, string indexFileName, bool kopieFiles, string readmePath, bool overwrite, bool openLog)
        {
            FilePackerData lData = new FilePackerData(resourceDir, werkDir, dataFileName, indexFileName);

            // A source that already holds a data file of the same name is refused, so a pack is
            // never packed into itself.
            if (lData.IsAlIngepakt())
            {
                lData.RegisterSection(string.Empty);
                lData.RegisterSection("Bron is al ingepakt. Kan niet nogmaals ingepakt worden.");
            }
            else if (Lib.IO.IsGelijkOfSubdir(lData.ResourceDir, lData.WerkDir))
            {
                lData.RegisterSection(string.Empty);
                lData.RegisterSection("Bron en doeldirectory zijn dezelfde.");
            }
            else
            {
                // True means the working directory already existed. With overwrite set, the old
                // data and index files have been removed by then.
                if (CreateCleanWerkDir(lData.WerkDir, overwrite, lData))
                {
                    lData.RegisterInfo("Directory bestaat al.");
                }

                // Without overwrite, packing goes ahead only into an empty existing directory. A
                // directory just created here counts as empty.
                if (overwrite || Lib.IO.IsLegeBestaandeDir(lData.WerkDir))
                {
                    DateTime lVoor = DateTime.Now;
                    string lDataFilePad = lData.DataFilePad;
                    PakIn(lDataFilePad, lData, kopieFiles, readmePath);
                    DateTime lNa = DateTime.Now;
                    // Elapsed wall-clock time is cast to int, so it is reported in whole
                    // milliseconds.
                    int lTijdInMs = (int)(lNa - lVoor).TotalMilliseconds;
                    int lnObjecten = lData.Segmenten.Count();
                    lData.RegisterSection("Tijdmeting:");
                    lData.RegisterInfo(lnObjecten.ToString() + " files ingepakt in " + lTijdInMs.ToString() + " ms.");
                    SchrijfXml(lData);
                }
                else
                {
                    lData.RegisterSection(string.Empty);
                    lData.RegisterSection("Doel directory is niet leeg en mag niet overschreven worden.");
                }
            }

            return WriteLog(lData, openLog);
        }

        private static bool CreateCleanWerkDir(string pad, bool overwrite, FilePackerData data)
        {
            bool lResult = false;
            if (!Directory.Exists(pad))
            {
                Directory.CreateDirectory(pad);
            }
            else if (overwrite)
            {
                // Only the data and index files are deleted. Copied files and the old log stay and
                // are overwritten later.
                string[] lFilesToDelete = new string[] { data.DataFilePad, data.IndexFilePad };
                foreach (string lPad in lFilesToDelete)
                {
                    if (File.Exists(lPad))
                    {
                        File.Delete(lPad);
                    }
                }
                lResult = true;
            }
            else
            {
                lResult = true;
            }

            return lResult;
        }

        private static void SchrijfXml(FilePackerData data)
        {
            XmlDocument lNuDocument = new XmlDocument();
            XmlElement lRootElement = lNuDocument.CreateElement("Index");
            lNuDocument.AppendChild(lRootElement);

            foreach (BufferSegment lSegment in data.Segmenten)
            {
                lSegment.AddToTree(lRootElement);
            }
            XmlHelper.SaveDocument(data.IndexFilePad, lRootElement);
        }

        private static string WriteLog(FilePackerData data, bool openLog)
        {
            // When the working directory does not exist, the log goes to a temporary file, and the
            // returned path points there.
            string lLogPad = Path.Combine(data.WerkDir, cFileNaamLogPakIn);
            if (!Directory.Exists(data.WerkDir))
            {
                lLogPad = Path.GetTempFileName();
            }

            using (StreamWriter outputFile = new StreamWriter(lLogPad, false))
            {
                MetaAppInfo appInfo = data.AppInfo;
                outputFile.WriteLine(@"****************************************************************************************");
                outputFile.WriteLine(@"INPAK-LOG:");
                outputFile.WriteLine(@"Uitvoerdatum: " + DateTime.Now.ToString());
                outputFile.WriteLine(@"Werknaam:  " + appInfo.WerkNaam);
                outputFile.WriteLine(@"Versie:    " + appInfo.FullVersionDesc);
                outputFile.WriteLine(@"****************************************************************************************");
                outputFile.WriteLine(@"");
                foreach (string lLine in data.InfoLines)
                {
                    outputFile.WriteLine(lLine);
                }
            }
            if (openLog)
            {
                Lib.OpenDocInNotePad(lLogPad);
            }

            return lLogPad;
        }

        /// <summary>
        /// Files directly in the source directory are only copied beside the pack, not packed; only
        /// subdirectories go into the data file. The optional readme is packed first, under its
        /// bare file name.
        /// </summary>
        private static void PakIn(string tagetFile, FilePackerData data, bool kopieFiles, string readMeFilePad)
        {
            // OpenOrCreate does not truncate, but the data file has either just been deleted under
            // overwrite or lives in a directory checked to be empty, so writing starts at offset
            // 0.
            using (FileStream outputStream = new FileStream(tagetFile, FileMode.OpenOrCreate, FileAccess.Write))
            {
                string lResourcesFileName = Path.GetFileName(tagetFile);
                if (kopieFiles)
                {
                    data.RegisterSection("Kopieer files:");
                    string[] lFilePads = Directory.GetFiles(data.ResourceDir);
                    foreach (string lPad in lFilePads)
                    {
                        string lFileName = Path.GetFileName(lPad);
                        string lKopiePad = Path.Combine(data.WerkDir, lFileName);
                        // File.Copy with overwrite replaces a file of the same name left in the
                        // working directory.
                        File.Copy(lPad, lKopiePad, true);
                        data.RegisterInfo(lFileName);
                    }
                }

                if (!string.IsNullOrEmpty(readMeFilePad))
                {
                    data.RegisterSection("creer readme-file:");
                    string lRelPad = Path.GetFileName(readMeFilePad);
                    // The current stream length is the next free offset, because each write
                    // appends at the end.
                    BufferSegment segment = BufferSegment.CreateFromFile(readMeFilePad, lResourcesFileName, lRelPad, (int)outputStream.Length);
                    PakIn(segment, data, outputStream);
                }

                string[] lSubDirPads = Directory.GetDirectories(data.ResourceDir);
                foreach (string lSubDirPad in lSubDirPads)
                {
                    ProcessDir(lSubDirPad, data, lResourcesFileName, outputStream);
                }
                outputStream.Close();
            }
        }

        /// <summary>
        /// Recurses depth first. The configuration file and the file of the same name with an .xsd
        /// extension are logged as skipped and are not packed.
        /// </summary>
        private static void ProcessDir(string dirPath, FilePackerData data, string resourcesFileName, FileStream fileStream)
        {
            string lRelPad = GetRelPad(data.ResourceDir, dirPath);
            if (lRelPad != null)
            {
                data.RegisterSection("Directory: " + lRelPad);

                string[] lFilePads = Directory.GetFiles(dirPath);
                foreach (string pad in lFilePads)
                {
                    if (Lib.IsGelijk(pad, StartupPars.ConfigFilePad))
                    {
                        string info = "Overgeslagen: " + GetRelPad(data.ResourceDir, pad);
                        data.RegisterInfo(info);
                    }
                    else if (Lib.IsGelijk(System.IO.Path.ChangeExtension(StartupPars.ConfigFilePad, ".xsd"), pad))
                    {
                        string info = "Overgeslagen: " + GetRelPad(data.ResourceDir, pad);
                        data.RegisterInfo(info);
                    }
                    else
                    {
                        PakIn(pad, data, resourcesFileName, fileStream);
                    }
                }

                string[] lSubDirPads = Directory.GetDirectories(dirPath);
                foreach (string lSubDirPad in lSubDirPads)
                {
                    ProcessDir(lSubDirPad, data, resourcesFileName, fileStream);
                }
            }
        }

        private static void PakIn(string pad, FilePackerData data, string resourcesFileName, FileStream fileStream)
        {
            string lRelPad = GetRelPad(data.ResourceDir, pad);
            // Offsets follow the write order. For example, a first file of 100 bytes gets
            // StartIndex 0 and the next one gets StartIndex 100.
            BufferSegment segment = BufferSegment.CreateFromFile(pad, resourcesFileName, lRelPad, (int)fileStream.Length);
            PakIn(segment, data, fileStream);
        }

        /// <summary>
        /// An error segment writes no bytes, so the offsets of later files are unaffected, but it
        /// is still registered so that the index and the log record it.
        /// </summary>
        private static void PakIn(BufferSegment segment, FilePackerData data, FileStream fileStream)
        {
            if (segment != null)
            {
                if (!segment.HasError)
                {
                    byte[] lBuffer = segment.EmptyBuffer();
                    fileStream.Write(lBuffer, 0, segment.Lengte);
                }
            }
            data.RegisterSegment(segment);
        }

        /// <summary>
        /// Removes the base directory and one leading backslash. For example, base "C:\src" with
        /// "C:\src\img\a.png" gives "img\a.png".
        /// </summary>
        private static string GetRelPad(string basisDir, string pad)
        {
            string lResult = null;

            if (!string.IsNullOrEmpty(pad))
            {
                if (Lib.BegintMet(pad, basisDir))
                {
                    lResult = pad.Substring(basisDir.Length);
                }

                if (lResult.Length > 0)
                {
                    if (lResult[0] == '\\')
                    {
                        lResult = lResult.Substring(1);
                    }
                }
            }

            return lResult;
        }
    }
}

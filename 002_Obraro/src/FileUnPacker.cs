/*
 * Unpacks a packed resource archive into a work directory and records every step in a text log.
 * Start builds a FileUnPackerData that collects the log lines and the segments, prepares the work
 * directory, and then either unpacks or records why it did not. Unpacking can first copy loose
 * files from the resource directory. It then opens the archive through DataPack.Create, registers
 * all segments, and extracts them one by one. Every path ends in WriteLog, which writes the
 * collected lines into the work directory and returns the log path.
 */
using System;
using System.IO;
using System.Linq;

namespace Obraro
{
    /// <summary>
    /// Uitpakker voor resources
    /// </summary>
    public static class FileUnPacker
    {
        /// <summary>
        /// Bestandsnaam voor log-file.
        /// </summary>
        public const string mcUitPakLog = "uitpak_log.txt";


        #region Public fucties

        /// <summary>
        ///  Controles the  unpacker and returns log file.
        /// </summary>
        public static string Start()
        {
            string werkDir = Path.Combine(StartupPars.OutPutDir, enumAppMode.pakuit.ToString());

            // This default run reads resources.dat and index.xml from StartupPars.DataDir and
            // unpacks into OutPutDir\pakuit. It copies loose files, does not overwrite, and opens
            // the log afterwards. The literals equal the PackReader constants.
            return Start(StartupPars.DataDir, werkDir, "resources.dat", "index.xml", true, false, true);
        }

        /// <summary>
        /// Unpack dataDir.
        /// </summary>
        /// <param name="resourceDir">Directory where resources are located.</param>
        /// <param name="dataFileName">Inputfile (packed) with resources.</param>
        /// <param name="indexFileName">Indefile for files in packed with resources.</param>
        /// <param name="kopieFiles">If true copy normal files from input-resources-dir to the target-dir</param>
        /// <param name="overwrite">If true destination will be overwritten.</param>
        /// <param name="openLog">If true openlogfile directly when done.</param>
        /// <param name="werkDir">Directory with unpacked files.</param>
        public static string Start(string resourceDir,string werkDir, string dataFileName, string indexFileName, bool kopieFiles, bool overwrite, bool openLog)
        {
            var packData = new FileUnPackerData(resourceDir, werkDir, dataFileName, indexFileName);

            // The work directory is prepared before the archive check. A missing directory is
            // created, and with overwrite its contents are deleted even when no archive turns out
            // to be present.
            if (CreateCleanWerkDir(packData.WerkDir, overwrite))
            {
                packData.RegisterInfo("Files en/of directories gewist.");
            }
  
            // There are three outcomes: no data file gives only a message, overwrite or an
            // accepted work directory leads to unpacking, and anything else is a refusal. The log
            // is written in every case.
            if (!packData.IsIngepakt())
            {
                // An empty section title followed by the real one puts extra blank lines before
                // the message, because each RegisterSection adds a blank line plus its title.
                packData.RegisterSection(string.Empty);
                packData.RegisterSection("Kan niet uitpakken. Vulling niet (correct) ingepakt.");
            }
            else if (overwrite || Lib.IO.IsLegeBestaandeDir(packData.WerkDir))
            {
                DoPakUit(packData, kopieFiles);
            }
            else
            {
                packData.RegisterSection(string.Empty);
                packData.RegisterSection("Doel directory is niet leeg en mag niet overschreven worden.");
            }

            // The log lands inside WerkDir, so after any run the work directory contains
            // uitpak_log.txt.
            return WriteLog(packData,openLog);
        }


        #endregion Public fucties

        #region Private fucties

        private static void DoPakUit(FileUnPackerData data, bool kopieFiles)
        {
            if (kopieFiles)
            {
                // Loose files are copied before the archive is opened, so they are in place even
                // when the archive cannot be read.
                CopyResourceFiles(data);
            }

            var pack = DataPack.Create(data.ResourceDir, data.DataFileName, data.IndexFileName);
            // A null pack is logged as a read failure, and no segments are registered or
            // extracted.
            if (pack == null)
            {
                data.RegisterSection( "Fout bij uitpakken:");
                data.RegisterInfo("Kon ingepakt bestand niet vinden / lezen.");
            }
            else
            {
                //registreer segment informatie in de log...
                foreach (BufferSegment segment in pack.Segmenten)
                {
                    // All segments are registered up front, including broken ones, which
                    // RegisterSegment writes to the log. Extraction later skips those.
                    data.RegisterSegment(segment);
                }

                //'pak de bestanden uit...'
                DateTime start = DateTime.Now;

                PakUit(pack, data);

                DateTime eind = System.DateTime.Now;
                // This is wall-clock time taken from DateTime.Now, and the cast drops the
                // fraction, so 1234.7 ms is logged as 1234.
                int ms = (int)(eind - start).TotalMilliseconds;

                int aantal = data.Segmenten.Count();

                data.RegisterSection("Tijdmeting:");
                data.RegisterInfo(aantal + " files uitgepakt in " + ms + " ms.");
            }
        }

        private static void CopyResourceFiles(FileUnPackerData packData)
        {
            packData.RegisterSection("Copieer niet ingepakte files:");

            // Directory.GetFiles lists only the top level of ResourceDir, so subdirectories and
            // their files are not copied.
            string[] paden = Directory.GetFiles(packData.ResourceDir);

            foreach (string pad in paden)
            {
                string relPad = Path.GetFileName(pad);
                // These names are compared against the PackReader constants and the packer log
                // name, whatever data and index file names were passed to Start.
                if (Lib.IsGelijk(relPad, PackReader.cResourcesFileName)) continue;
                if (Lib.IsGelijk(relPad, PackReader.cResourcesIndexFileName)) continue;
                if (Lib.IsGelijk(relPad, "inpak_log.txt")) continue;

                string target = Path.Combine(packData.WerkDir, relPad);
                // An existing target is never replaced; it is only reported. After an overwrite
                // run has emptied the work directory, conflicts can only come from files copied in
                // this same loop.
                if (!File.Exists(target)) //nooit overschrijven van bestaande
                {
                    try
                    {
                        File.Copy(pad, target);
                        packData.RegisterInfo("File gecopieerd: " + pad);
                    }
                    catch (Exception ex)
                    {
                        // A failed copy is logged with its message and the loop goes on with the
                        // next file.
                        string s = "Fout (" + ex.Message + ") bij copieren: " + pad;
                        packData.RegisterInfo(s);
                    }

                }
                else
                {
                    packData.RegisterInfo("Kon file niet copieren om dat doelbestand al bestaat. " + pad);
                }
            }
        }

        private static void PakUit(DataPack pack, FileUnPackerData data)
        {
            // The section header shows the full path of the data file being unpacked.
            data.RegisterSection("Start uitpakken: " + data.CurResourceFilePad);

            foreach (BufferSegment segment in pack.Segmenten)
            {
                PakUitSegment(pack, segment, data);
            }

        }

        private static void PakUitSegment(DataPack pack, BufferSegment segment, FileUnPackerData data)
        {
           
            // Null and broken segments are skipped without a log line, since RegisterSegment
            // already reported the broken ones.
            if (segment != null && !segment.HasError)
            {
                // For example, WerkDir "out\pakuit" and RelPad "Geluid\a.wav" give
                // "out\pakuit\Geluid\a.wav".
                string target = GetTargetPad(data.WerkDir, segment.RelPad);

                // No exception handling happens here, so only the boolean result decides between
                // the success and failure lines.
                bool succes = pack.TryUnpack(segment.RelPad, target);
                if (succes)
                {
                    data.RegisterInfo("succes: " + segment.RelPad);
                }
                else
                {
                    data.RegisterInfo("mislukt: " + segment.RelPad);
                }
            }
        }

        private static bool CreateCleanWerkDir(string pad, bool overwrite)
        {
            bool gewist = false;

            if (!Directory.Exists(pad))
            {
                // Directory.CreateDirectory also creates any missing parent directories.
                Directory.CreateDirectory(pad);
            }
            else
            {
                // Without overwrite, an existing directory is left exactly as it is.
                if (overwrite)
                {
                    var di = new DirectoryInfo(pad);

                    //eerst de files...
                    foreach (FileInfo file in di.GetFiles())
                    {
                        // Files go first, then subdirectories with all their contents. A delete
                        // that fails is not caught, so it propagates out of Start.
                        file.Delete();
                        gewist = true;
                    }

                    //dan de directories...
                    foreach (DirectoryInfo dir in di.GetDirectories())
                    {
                        dir.Delete(true);
                        gewist = true;
                    }

                }
            }

            // Returns true only when at least one file or directory was removed. A new or already
            // empty directory gives false.
            return gewist;
        }

        private static string WriteLog(FileUnPackerData data, bool openLog)
        {
            string logPad = Path.Combine(data.WerkDir, FileUnPacker.mcUitPakLog);

            // The append flag is false, so a log from an earlier run is replaced.
            using (var sw = new StreamWriter(logPad, false))
            {
                //header...
                MetaAppInfo ai = data.AppInfo;

                sw.WriteLine("****************************************************************************************");
                sw.WriteLine("UITPAK-LOG:");
                // The date uses the current culture's default format.
                sw.WriteLine("Uitvoerdatum: " + System.DateTime.Now.ToString());
                sw.WriteLine("Werknaam:  " + ai.WerkNaam);
                sw.WriteLine("Versie:    " + ai.FullVersionDesc);
                sw.WriteLine("****************************************************************************************");
                sw.WriteLine("");

                foreach (string regel in data.InfoLines) sw.WriteLine(regel);
            }

            // The log is opened only after the writer is disposed, so the file is complete by
            // then.
            if (openLog) Lib.OpenDocInNotePad(logPad);
            return logPad;

        }

        private static string GetTargetPad(string werkDir, string relPad)
        {
            string result = null;

            // An empty or null RelPad gives a null target path.
            if (!string.IsNullOrEmpty(relPad))
            {
                result = Path.Combine(werkDir, relPad);
            }

            return result;
        }

        #endregion private functies

    }
}

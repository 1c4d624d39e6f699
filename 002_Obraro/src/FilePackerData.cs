/*
 * Collects the state of one packing run: the source and working directories, the output file
 * names, the segments packed so far, and the log lines. FilePacker creates one instance per run
 * and appends to it while walking the source tree. It then reads Segmenten to write the index and
 * InfoLines to write the log.
 */
using System.Collections.Generic;
using System.IO;

namespace Obraro
{
    public class FilePackerData
    {
        public MetaAppInfo AppInfo { get; private set; }
        public string DataFileName { get; private set; }
        public string IndexFileName { get; private set; }
        public string ResourceDir { get; private set; }
        public string WerkDir { get; private set; }
        public List<BufferSegment> Segmenten { get; private set; }
        /// <summary>
        /// Two-space prefix that RegisterInfo puts before each line so that detail lines stand out
        /// under their section titles.
        /// </summary>
        private string _cIndent = "  ";

        public List<string> InfoLines = new List<string>();

        public FilePackerData(string resourceDir, string werkDir, string dataFileName, string indexFileName)
        {
            AppInfo = MetaAppInfo.Create();
            Segmenten = new List<BufferSegment>();
            ResourceDir = resourceDir;
            WerkDir = werkDir;
            DataFileName = dataFileName;
            IndexFileName = indexFileName;
            RegisterSection("Input directory:");
            RegisterInfo(ResourceDir);
            RegisterSection("Output directory:");
            RegisterInfo(WerkDir);
        }

        public string DataFilePad
        {
            get { return Path.Combine(WerkDir, DataFileName); }
        }

        public string IndexFilePad
        {
            get { return Path.Combine(WerkDir, IndexFileName); }
        }        

        /// <summary>
        /// The check is made in the source directory, not the working directory, to detect a source
        /// that is itself an output of packing.
        /// </summary>
        public bool IsAlIngepakt()
        {
            string lExisting = Path.Combine(ResourceDir, DataFileName);
            return File.Exists(lExisting);
        }

        public void RegisterInfo(string regel)
        {
            InfoLines.Add(_cIndent + regel);
        }

        /// <summary>
        /// A blank line goes before each title. An empty title therefore adds two empty lines.
        /// </summary>
        public void RegisterSection(string titel)
        {
            InfoLines.Add(string.Empty);
            InfoLines.Add(titel);
        }

        /// <summary>
        /// A null segment is ignored. Error segments are still kept, so they reach the index as
        /// well as the log.
        /// </summary>
        public void RegisterSegment(BufferSegment segment)
        {
            if (segment != null)
            {
                Segmenten.Add(segment);
                if (segment.HasError)
                {
                    string regel = @"fout: " + segment.ErrorTekst + " (" + segment.RelPad + ")";
                    InfoLines.Add(regel);
                }
                else
                {
                    // Log format is path|offset|length. For example, "img\a.png|100|50" means 50
                    // bytes starting at byte 100.
                    string regel = segment.RelPad + "|" + segment.StartIndex.ToString() + "|" + segment.Lengte.ToString();
                    InfoLines.Add(regel);
                }
            }
        }
    }
}

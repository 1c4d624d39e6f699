using System.Collections.Generic;
using System.IO;

namespace Obraro
{
    /// <summary>
    /// Info relevant for unpacker.
    /// </summary>
    public class FileUnPackerData
    {
        #region Private velden...

        /// <summary>
        /// This prefix indents info lines under their section titles.
        /// </summary>
        private string _cIndent = "  ";

        #endregion Private velden...

        #region Properties.

        /// <summary>
        /// Meta info about the applicatie.
        /// </summary>
        public MetaAppInfo AppInfo { get; private set; }

        /// <summary>
        /// Bestandsnaam die bij 'pakken' gebruikt wordt als output voor de packlogica.
        /// </summary>
        public string DataFileName { get; private set; }

        /// <summary>
        /// De index-bestandsnaam die bij 'pakken' gebruikt wordt als output voor de packlogica.
        /// </summary>
        public string IndexFileName { get; private set; }

        /// <summary>
        /// Directory waaruit resources gepakt worden.
        /// </summary>
        public string ResourceDir { get; private set; }

        /// <summary>
        /// Directory waarnaartoe files worden uitgepakt.
        /// </summary>
        public string WerkDir { get; private set; }

        /// <summary>
        /// Infolines that can be written to log.
        /// </summary>
        public List<string> InfoLines = new List<string>();

        /// <summary>
        /// Verzameling van gevonden segmenten.
        /// </summary>
        public List<BufferSegment> Segmenten { get; private set; }

        #endregion Properties.

        /// <summary>
        /// The constructor already logs the input and output folders, so every log starts with
        /// them.
        /// </summary>
        public FileUnPackerData(string resourceDir, string werkDir, string dataFileName, string indexFileName)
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


        public string CurResourceFilePad
        {
            get { return Path.Combine(ResourceDir, DataFileName); }
        }

        public string IndexFilePad
        {
            get { return Path.Combine(ResourceDir, IndexFileName); }
        }


        /// <summary>
        /// De resource file is aanwezig op de locatie.
        /// </summary>
        public bool IsIngepakt()
        {
            // This is the same path as CurResourceFilePad. Only its existence is checked, not its
            // contents.
            string fp = Path.Combine(ResourceDir, DataFileName);
            return File.Exists(fp);
        }



        /// <summary>
        ///  Registreer in de log een informeel reporting regel.
        /// </summary>
        public void RegisterInfo(string regel)
        {
            InfoLines.Add(_cIndent + regel);
        }

        /// <summary>
        /// Registreer in de log een sectie-kop.
        /// </summary>
        public void RegisterSection(string titel)
        {
            // A blank line precedes each title to separate sections. An empty title, as
            // FileUnPacker passes, therefore gives two blank lines.
            InfoLines.Add(string.Empty);
            InfoLines.Add(titel);
        }

        /// <summary>
        /// Registreert een buffer-segment; 'kapotte' segmenten worden gerapporteerd in de log.
        /// </summary>
        public void RegisterSegment(BufferSegment segment)
        {
            if (segment != null)
            {
                // Errored segments are kept in Segmenten too, so its count includes them. Their
                // error line is added without the indent.
                Segmenten.Add(segment);
                if (segment.HasError)
                {
                    string s = "fout: " + segment.RelPad + "  " + segment.ErrorTekst + " (" + segment.ErrorTekst + ")";
                    InfoLines.Add(s);
                }
            }
        }

        /// <summary>
        /// Hou het bij voor logging.
        /// </summary>
        public void RegisterGeschrevenFile(string pad)
        {
            if (!string.IsNullOrEmpty(pad))
            {
                string dir = Path.GetDirectoryName(pad);
                // A section header is written only when the folder differs from the one in the
                // previous call, so consecutive files in one folder share one header.
                if (_curDir != dir)
                {
                    _curDir = dir;
                    // A path without a folder part gives an empty string, which is shown as ".".
                    RegisterSection("Directory: " + (dir == "" ? "." : dir));

                }
                RegisterInfo(pad);
            }
        }

        /// <summary>
        /// No real folder equals this value, so the first call always writes a header.
        /// </summary>
        static string _curDir = "@#$-dummy-$#@";
    }
}

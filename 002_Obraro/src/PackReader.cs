/*
 * Keeps one static open resource pack and forwards file and directory reads to it. IsActive simply
 * reports whether a pack is held. SetActive and InitBaseDir open or release the pack from a base
 * directory. When no pack is held, every read returns an empty result instead of throwing: an
 * empty buffer, string.Empty, false or an empty array. ObraroFile and ObraroDirectory use IsActive
 * to choose between this class and the disk.
 */
using System.Text;
using System.IO;

namespace Obraro
{
    /// <summary>
    /// Zorgt voor het uitlezen vanuit Resources
    /// </summary>
    public class PackReader
    {
        /// <summary>
        /// Bestandsnaam voor resource-file.
        /// </summary>
        public const string cResourcesFileName = "resources.dat";

        /// <summary>
        /// Bestandsnaam voor resource-file.
        /// </summary>
        public const string cResourcesIndexFileName = "index.xml";

        
        #region Private velden...

        /// <summary>
        /// Shared by all callers; null means inactive.
        /// </summary>
        private static DataPack _curPack;
        /// <summary>
        /// One shared zero-length array is returned whenever there is no pack.
        /// </summary>
        private static byte[] cEmptyBuffer = new byte[0];
        /// <summary>
        /// The static initializer copies StartupPars.DataDir when the type is first used. A later
        /// change to DataDir has no effect here until InitBaseDir or SetActive(value, dir) is
        /// called.
        /// </summary>
        private static string _baseDirPad = StartupPars.DataDir;

        #endregion

        #region Public properties...
        public static bool IsActive
        {
            get
            {
                return _curPack != null;
            }
        }

        /// <summary>
        /// Controle op aanwezigheid van het ingepakt bestand.
        /// </summary>
        /// <returns>true als het pakt-bestand aanwezig is.</returns>
        public static bool IsIngepakt(string resourcesPad)
        {
            // Uses the directory that is passed in rather than _baseDirPad, and opens nothing.
            string s = resourcesPad;
            s = Path.Combine(s, cResourcesFileName);
            return File.Exists(s);
        }

        public static void SetActive(bool value, string resourcesDirPad)
        {
            // The base directory is stored first so that an activation which follows uses it. If a
            // pack is already active, SetActive does nothing and the open pack stays on its old
            // directory.
            _baseDirPad = resourcesDirPad;
            SetActive(value);
        }

        /// <summary>
        /// Er kan een alternative data-dir worden gezet van waaruit 'aktie'.
        /// </summary>
        /// <param name="value"></param>
        public static void InitBaseDir(string value)
        {
            _baseDirPad = value;

            string resourcesPad = Path.Combine(_baseDirPad, cResourcesFileName);
            // Activation follows the presence of resources.dat in the new directory: if the file
            // is there the pack is activated, and if it is missing the pack is deactivated.
            bool b = File.Exists(resourcesPad);

            //kom overeen met de vlag...
            SetActive(b);
        }

        public static void SetActive(bool value)
        {
            // Nothing happens when the requested state equals the current one, so repeated
            // activation does not reopen the pack.
            if (value != IsActive)
            {
                // The current pack is handed to Wisser.RuimOp before any new pack is created, and
                // its return value replaces the field.
                _curPack = Wisser.RuimOp<DataPack>(_curPack);

                if (value)
                {
                    // DataPack.Create can return null, as FileUnPacker's check shows, which leaves
                    // IsActive false. A later SetActive(true) then tries again.
                    _curPack = DataPack.Create(_baseDirPad, cResourcesFileName, cResourcesIndexFileName);
                }
            }
        }

        /// <summary>
        /// Geeft pad naar index-bestand.
        /// </summary>
        public static string IndexFilePad
        {
            get
            {
                return Path.Combine(_baseDirPad, cResourcesIndexFileName);
            }
        }

        /// <summary>
        /// Geeft pad naar data-bestand.
        /// </summary>
        public static string ResourcesFilePad
        {
            get
            {
                return Path.Combine(_baseDirPad, cResourcesFileName);
            }
        }

        #endregion

        #region Public methoden...

        public static byte[] GetBufferFromPad(string pad)
        {
            byte[] result = cEmptyBuffer;
            if (_curPack != null)
            {
                result = _curPack.GetBufferFromPad(pad); ;
            }
            return result;
        }

        /// <summary>
        /// Geeft buffer met data gespecificeerd door region.
        /// </summary>
        public static byte[] LeesBuffer(BufferSegment segment)
        {
            byte[] result = cEmptyBuffer;
            if (_curPack != null)
            {
                result = _curPack.LeesBuffer(segment);
            }
            return result;
        }

        /// <summary>
        /// Geef buffer met data op basis van segment die correspondeert met de gespecificeerde naam.
        /// </summary>
        public static byte[] LeesBuffer(string pad)
        {
            byte[] result = cEmptyBuffer;
            if (_curPack != null)
            {
                result = _curPack.LeesBuffer(pad);
            }
            return result;
        }

        #region File IO 

        public static string FileReadAllText(string path)
        {
            // Without a pack, a missing file and an empty file both give string.Empty.
            string result = string.Empty;
            if (_curPack != null)
            {
                result = _curPack.FileReadAllText(path);
            }
            return result;
        }

        public static string FileReadAllText(string path, Encoding encoding)
        {
            string result = string.Empty;
            if (_curPack != null)
            {
                result = _curPack.FileReadAllText(path, encoding);
            }
            return result;
        }

        public static string FileReadAllTextInUTF8(string path)
        {
            string result = string.Empty;
            if (_curPack != null)
            {
                result = _curPack.FileReadAllTextInUTF8(path);
            }
            return result;
        }

        public static bool FileExists(string path)
        {
            bool result = false;
            if (_curPack != null)
            {
                result = _curPack.FileExists(path);
            }
            return result;
        }

        #endregion File IO 

        #region Directory IO 

        public static bool DirectoryExists(string path)
        {
            bool result = false;
            if (_curPack != null)
            {
                result = _curPack.DirectoryExists(path);
            }
            return result;
        }

        public static string[] DirectoryGetFiles(string path)
        {
            // A new empty array is created on each call when there is no pack.
            string[] result = new string[0];
            if (_curPack != null)
            {
                result = _curPack.DirectoryGetFiles(path);
            }
            return result;
        }

        public static string[] DirectoryGetDirectories(string path)
        {
            string[] result = new string[0];
            if (_curPack != null)
            {
                result = _curPack.DirectoryGetDirectories(path);
            }
            return result;
        }




        #endregion  Directory IO 

        /// <summary>
        /// Uitpakken van specifiek bestand.
        /// </summary>
        public static bool TryUnpack(string pad)
        {
            bool b = false;
            if (_curPack != null)
            {
                // This uses the one-argument DataPack.TryUnpack, which takes only the path inside
                // the pack. The result is false when no pack is open.
                b = _curPack.TryUnpack(pad);
            }
            return b;
        }




        #endregion //Public methoden...
    }
}

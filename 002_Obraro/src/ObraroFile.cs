/*
 * Reads files either from the active resource pack or from disk. It uses the same per-call
 * PackReader.IsActive switch as ObraroDirectory, so callers get one code path for both.
 */
using System.IO;
using System.Text;

namespace Obraro
{
    /// <summary>
    /// Toezicht houder bij het werken met bestanden e.d.
    /// </summary>
    public class ObraroFile
    {
        /// <summary>
        /// Same switch as in ObraroDirectory: with an active pack, only the archive answers,
        /// without falling back to disk.
        /// </summary>
        public static bool Exists(string path)
        {
            bool result;
            if (PackReader.IsActive)
            {
                result = PackReader.FileExists(path);
            }
            else
            {
                result = File.Exists(path);
            }
            return result;
        }

        public static string ReadAllText(string path)
        {
            string result;
            if (PackReader.IsActive)
            {
                result = PackReader.FileReadAllText(path);
            }
            else
            {
                // File.ReadAllText without an encoding detects it from a byte order mark and
                // otherwise reads UTF-8.
                result = File.ReadAllText(path);
            }
            return result;
        }

        public static string ReadAllText(string path, Encoding encoding)
        {
            string result;
            if (PackReader.IsActive)
            {
                // The caller's encoding is passed on unchanged to the pack.
                result = PackReader.FileReadAllText(path, encoding);
            }
            else
            {
                result = File.ReadAllText(path, encoding);
            }
            return result;
        }

        public static string ReadAllTextInUTF8(string path)
        {
            string result;
            if (PackReader.IsActive)
            {
                result = PackReader.FileReadAllTextInUTF8(path);
            }
            else
            {
                // On disk this matches ReadAllText(path, Encoding.UTF8).
                result = File.ReadAllText(path, Encoding.UTF8);
            }
            return result;
        }
    }
}

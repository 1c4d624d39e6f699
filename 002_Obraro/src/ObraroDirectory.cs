/*
 * Answers directory queries either from the active resource pack through PackReader or from the
 * real file system, deciding on each call by PackReader.IsActive. While a pack is active only the
 * pack answers, and the disk is not consulted.
 */
using System.IO;

namespace Obraro
{
    /// <summary>
    /// Station voor directotiry tasks die eventueel nog corrigerend veranderd worden.
    /// </summary>
    public static class ObraroDirectory
    {
        public static bool Exists(string path)
        {
            bool result;
            if (PackReader.IsActive)
            {
                result = PackReader.DirectoryExists(path);
            }
            else
            {
                result = Directory.Exists(path);
            }
            return result;
        }

        public static string[] GetFiles(string path)
        {
            return GetFiles(path, false);
        }

        public static string[] GetFiles(string path, bool corrigeerVoorVariant)
        {
            // Only this overload can pass the path through VariantManager.CorrectPlaatjeDir, and
            // the corrected path is used for both the pack and the disk. Exists and GetDirectories
            // use the path as given.
            string afpad = corrigeerVoorVariant ? VariantManager.CorrectPlaatjeDir(path) : path;
            if (PackReader.IsActive)
            {
                return PackReader.DirectoryGetFiles(afpad);
            }
            return Directory.GetFiles(afpad);
        }

        public static string[] GetDirectories(string path)
        {
            string[] result;
            if (PackReader.IsActive)
            {
                result = PackReader.DirectoryGetDirectories(path);
            }
            else
            {
                result = Directory.GetDirectories(path);
            }
            return result;
        }
    }
}

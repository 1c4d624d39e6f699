using System.Windows.Media.Imaging;

namespace Obraro
{
    /// <summary>
    /// Packed files (.jpx and .pnx images). The packing is the maker's own and is not rebuilt
    /// here: unpacking reports the file and gives no image, so the caller's own fallback runs.
    /// </summary>
    public static class ImagePacker
    {
        public static BitmapImage UnpackFile(string path)
        {
            BugReporter.ReportBug(205, path);
            return null;
        }

        /// <summary>
        /// The packed download of an app's exe or dll: it is not unpacked either, and the error
        /// sends the caller to its fallback, the plain download.
        /// </summary>
        public static void UnpackFile(string path, string targetPath)
        {
            BugReporter.ReportBug(205, path);
            throw new System.IO.IOException("Packed file not unpacked: " + path);
        }
    }
}

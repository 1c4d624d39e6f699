using System.Diagnostics;
using System.Windows.Forms;

namespace FolderSelect
{
    /// <summary>
    /// Folder picker over the Windows Forms folder dialog, owned by this program's main window.
    /// </summary>
    public class FolderSelectDialog
    {
        public string InitialDirectory { get; set; }
        public string Title { get; set; }
        public string FileName { get; private set; }

        /// <summary>
        /// True when a folder was picked; FileName then holds its path.
        /// </summary>
        public bool ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = InitialDirectory, Description = Title })
            {
                var owner = new WindowWrapper(Process.GetCurrentProcess().MainWindowHandle);
                if (dialog.ShowDialog(owner) != DialogResult.OK) return false;
                FileName = dialog.SelectedPath;
                return true;
            }
        }
    }
}

/*
 * Gathers a XAML folder, a picture folder and a TellerID from one of three sources, so that later
 * code can find an item's files. When built from a bare XAML path, both folders are that file's
 * folder and TellerID is empty.
 */
using System.IO;
using System.Windows;

namespace Obraro
{
    public class ItemScoreIO : ICommandProcessing
    {
        #region properties
        public string XamlDir { get; private set; }
        public string PlaatjesDir { get; private set; }
        public string TellerID { get; private set; }
        #endregion

        #region ctor

        public ItemScoreIO(VoorwerpMISANOR voorwerp)
        {
            this.XamlDir = voorwerp.XamlDir;
            this.PlaatjesDir = voorwerp.PlaatjesDir;
            this.TellerID = voorwerp.TellerID;
        }

        public ItemScoreIO(PopUpImageXamlControl xamlControl)
        {
            this.XamlDir = xamlControl.XamlDir;
            this.PlaatjesDir = xamlControl.PlaatjesDir;
            // The TellerID comes from the parent's Definition, so Parent must already be set when
            // this constructor runs.
            this.TellerID = xamlControl.Parent.Definition.TellerID;
        }

        public ItemScoreIO(string padXaml)
        {
            this.XamlDir = Path.GetDirectoryName(padXaml);
            this.PlaatjesDir = this.XamlDir;
            this.TellerID = string.Empty;
        }
        #endregion
    }
}

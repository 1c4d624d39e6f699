/*
 * Captures three values for an item: its xaml folder, its images folder and its counter ID. They
 * come from one of three sources: an item object, a popup image control whose counter ID comes
 * from its parent's definition, or a bare xaml file path. All three values are fixed after
 * construction.
 */
using System.IO;

namespace Obraro
{
    /// <summary>
    /// Houdt de xaml-map, de plaatjes-map en het teller-ID van een item bij.
    /// </summary>
    public class ItemScoreIO : ICommandProcessing
    {
        public string XamlDir { get; private set; }
        public string PlaatjesDir { get; private set; }
        public string TellerID { get; private set; }

        public ItemScoreIO(VoorwerpMISANOR voorwerp)
        {
            XamlDir = voorwerp.XamlDir;
            PlaatjesDir = voorwerp.PlaatjesDir;
            TellerID = voorwerp.TellerID;
        }

        public ItemScoreIO(PopUpImageXamlControl xamlControl)
        {
            XamlDir = xamlControl.XamlDir;
            PlaatjesDir = xamlControl.PlaatjesDir;
            TellerID = xamlControl.Parent.Definition.TellerID;
        }

        /// <summary>
        /// With only a path, images are expected next to the xaml file and there is no counter ID.
        /// </summary>
        public ItemScoreIO(string padXaml)
        {
            XamlDir = Path.GetDirectoryName(padXaml);
            PlaatjesDir = XamlDir;
            TellerID = string.Empty;
        }
    }
}

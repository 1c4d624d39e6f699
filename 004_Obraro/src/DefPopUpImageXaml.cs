/*
 * Reads an XAML control element of the popup-image XML: the XAML file path resolved within
 * DefPopUpImage.PopUpImagesDir, the pipe-separated start values split into an array, and raw texts
 * for center and width. Center and width are resolved on request by XmlHelper.GetInterneMaat
 * against the drawing width and hw, and the width falls back to the full drawing width. IsInMidden
 * records whether either center attribute is missing.
 */
using System.Windows;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// De information zoals opgegeven in de data-xml over de xaml die over het popup-image geplaatst moet worden.
    /// </summary>
    public class DefPopUpImageXaml
    {
        [Nd("ndPopUpImage", "Definitie van een Xaml control op de popup-image.", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImageXaml = "XamlControl";
        [AttStd("ndPopUpImageXaml", "Xaml-file. Deze bevat de definitie van het control dat aan de popupimage toegevoegd wordt.", enumAttType.XamlBestand, Verplicht = true, RootDefinedDirAttributeName = "PopUpImagesDir")]
        public const string attXamlControlFile = "XamlControlFile";
        [AttStd("ndPopUpImageXaml", "Pipe-delimited string van startwaarden waarmee de Xaml gevuld wordt.", enumAttType.String, DefaultValue = "")]
        public const string attXamlStartWaarden = "XamlStartWaarden";
        [AttStd("ndPopUpImageXaml", "x-coordinaat. Let op: Als CenterX of CenterY beiden niet bestaan (of ongeldig zijn) wordt het midden van de popup-image genomen.", enumAttType.InterneMaat, DefaultOms = "midden")]
        public const string attCenterX = "CenterX";
        [AttStd("ndPopUpImageXaml", "y-coordinaat. Als CenterX of CenterY niet bestaan (of ongeldig zijn) wordt het midden van de popup-image genomen.", enumAttType.InterneMaat, DefaultOms = "midden")]
        public const string attCenterY = "CenterY";
        [AttStd("ndPopUpImageXaml", "Breedte van het control. Let op: hoogte wordt geschaald naar de dimensies van het control.", enumAttType.InterneMaat, DefaultOms = "Vullend")]
        public const string attBreedte = "Breedte";
        /// <summary>
        /// Raw attribute texts, empty when absent, resolved only in Center and Breedte.
        /// </summary>
        private string _breedte;
        private string _centerX;
        private string _centerY;

        public string XamlFile { get; private set; }
        public string[] XamlStartWaarden { get; private set; }
        /// <summary>
        /// Center does not read this flag and still resolves each coordinate on its own fallback.
        /// </summary>
        public bool IsInMidden { get; private set; }

        public DefPopUpImageXaml(XmlNode node)
        {
            double tekenBreedte = DefPopUpImage.GetTekenBreedte(node);
            XamlFile = XmlHelper.GetPadInDir(node, attXamlControlFile, DefPopUpImage.PopUpImagesDir);
            // The value is split on the pipe character, so "a|b" gives two values. An absent
            // attribute gives an array holding one empty string, not an empty array.
            XamlStartWaarden = XmlHelper.GetStringAttribute(node, attXamlStartWaarden, "").Split('|');
            _centerX = XmlHelper.GetStringAttribute(node, attCenterX, string.Empty);
            _centerY = XmlHelper.GetStringAttribute(node, attCenterY, string.Empty);
            _breedte = XmlHelper.GetStringAttribute(node, attBreedte, string.Empty);
            // One missing coordinate is enough, so a node that has only CenterX still gets
            // IsInMidden true.
            IsInMidden = !XmlHelper.HasAttribute(node, attCenterX) || !XmlHelper.HasAttribute(node, attCenterY);
        }

        public Point Center(double tekenBreedte, double hw)
        {
            // The fallback is half the drawing width across and half of hw times the drawing width
            // down. With a width of 400 and hw 0.75, the point is (200, 150).
            double dx = XmlHelper.GetInterneMaat(_centerX, tekenBreedte, hw, 0.5 * tekenBreedte);
            double dy = XmlHelper.GetInterneMaat(_centerY, tekenBreedte, hw, 0.5 * hw * tekenBreedte);
            return new Point(dx, dy);
        }

        public double Breedte(double tekenBreedte, double hw)
        {
            // The fallback is the whole drawing width, so a control without Breedte fills the
            // drawing horizontally.
            return XmlHelper.GetInterneMaat(_breedte, tekenBreedte, hw, tekenBreedte);
        }
    }
}

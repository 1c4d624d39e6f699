/*
 * Reads a video element of the popup-image XML: the video path resolved within
 * DefPopUpImage.PopUpImagesDir, a repeat flag that defaults to false, and raw texts for center,
 * width and height. Those texts are resolved on request by XmlHelper.GetInterneMaat against the
 * drawing width and hw. The fallbacks place the video at the drawing's center with a size of 100
 * by 75.
 */
using System.Windows;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// De information zoals opgegeven in de data-xml over de video die over het popup-image geshowd moet worden.
    /// </summary>
    public class DefPopUpImageVideo
    {
        [Nd("ndPopUpImage", "Definitie van een video op de popup-image.", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImageVideo = "Video";
        [AttStd("ndPopUpImageVideo", "Bestand die de video bevat.", enumAttType.Bestand, Verplicht = true, RootDefinedDirAttributeName = "PopUpImagesDir")]
        public const string attVideo = "Video";
        [AttStd("ndPopUpImageVideo", "x-coordinaat.", enumAttType.Double, DefaultOms = "rechters boven")]
        public const string attCenterX = "CenterX";
        [AttStd("ndPopUpImageVideo", "y-coordinaat.", enumAttType.Double, DefaultOms = "rechts boven")]
        public const string attCenterY = "CenterY";
        [AttStd("ndPopUpImageVideo", "Breedte van de video.", enumAttType.Double, DefaultValue = 100.0)]
        public const string attBreedte = "Breedte";
        [AttStd("ndPopUpImageVideo", "Hoogte van de video.", enumAttType.Double, DefaultValue = 75.0)]
        public const string attHoogte = "Hoogte";
        [AttStd("ndPopUpImageVideo", "Zet deze vlag op true als de video na afspelen automatisch opnieuw gestart moet worden.", enumAttType.Bool, DefaultValue = false)]
        public const string attRepeat = "Repeat";
        
        /// <summary>
        /// Equals the node name given as first argument to the AttStd attributes above.
        /// </summary>
        public const string nkPopUpImageVideo = "ndPopUpImageVideo";
        public const double cDefaultHoogte = 75;
        public const double cDefaultBreedte = 100;
        /// <summary>
        /// Raw attribute texts, empty when absent, resolved only by the four methods below.
        /// </summary>
        private string _breedte;
        private string _hoogte;
        private string _centerX;
        private string _centerY;
        public string Video { get; private set; }
        public bool Repeat { get; private set; }


        public DefPopUpImageVideo(XmlNode node)
        {
            double tekenBreedte = DefPopUpImage.GetTekenBreedte(node);
            // Read with the literal "Video", which is the same name as attVideo.
            Video = XmlHelper.GetPadInDir(node, "Video", DefPopUpImage.PopUpImagesDir);
            _breedte = XmlHelper.GetStringAttribute(node, attBreedte, "");
            _hoogte = XmlHelper.GetStringAttribute(node, attHoogte, "");
            _centerX = XmlHelper.GetStringAttribute(node, attCenterX, "");
            _centerY = XmlHelper.GetStringAttribute(node, attCenterY, "");
            // Defaults to false, so a video plays once unless Repeat is set.
            Repeat = XmlHelper.GetBoolAttributeValue(node, attRepeat, false);
        }

        public double CenterX(double tekenBreedte, double hw)
        {
            // The fallback x is half the drawing width, which is 200 for a width of 400.
            return XmlHelper.GetInterneMaat(_centerX, tekenBreedte, hw, 0.5 * tekenBreedte);
        }

        public double CenterY(double tekenBreedte, double hw)
        {
            // The fallback y is half of hw times the drawing width, which is 150 for a width of
            // 400 and hw 0.75.
            return XmlHelper.GetInterneMaat(_centerY, tekenBreedte, hw, 0.5 * hw * tekenBreedte);
        }

        public double Breedte(double tekenBreedte, double hw)
        {
            // Falls back to 100 when the stored text gives no value.
            return XmlHelper.GetInterneMaat(_breedte, tekenBreedte, hw, cDefaultBreedte);
        }

        public double Hoogte(double tekenBreedte, double hw)
        {
            // Falls back to 75 when the stored text gives no value.
            return XmlHelper.GetInterneMaat(_hoogte, tekenBreedte, hw, cDefaultHoogte);
        }
    }
}

/*
 * Builds an in-memory definition of one input pad from its XML element. The constructor reads the
 * pad's own attributes, falling back to the private constants for anything absent. It then walks
 * the element's children to fill the display, label, score-display and key collections. Image
 * paths for the pad, its labels and its keys are all resolved against the shared static
 * InvoerPadDir, so every nested definition depends on that one root-level setting. The public
 * string constants and their Nd/AttStd attributes describe the expected XML shape next to the code
 * that parses it.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
    // InvoerPad.xml definitie
    public class DefInvoerPad
    {
        public static string cFileInvoerPadXml = "InvoerPad.xml";
        public const string DefaultInfoPadSubDir = @"InvoerPad";

        #region Naam van attributen/elementen die relevant zijn voor de ROOT-node.
        /// <summary>
        /// The getter passes the static backing field by reference, so the helper can store the
        /// resolved directory there. The attribute name and the InvoerPad subdirectory default are
        /// passed along for when the root does not set the directory.
        /// </summary>
        [RootDefinedDir(attInvoerPadDir, Verplicht = false)]
        public static string InvoerPadDir
        {
            get { return XmlHelper.GetRootDefinedDir(ref _invoerPadDir, attInvoerPadDir, DefaultInfoPadSubDir); }
        }
        private static string _invoerPadDir = string.Empty;
        [AttStd("", "Directory met plaatjes voor het invoerpad.", enumAttType.Dir, DefaultValue = DefInvoerPad.DefaultInfoPadSubDir, RootDefinedDirAttributeName = attInvoerPadDir)]
        public const string attInvoerPadDir = "InvoerPadDir";
        #endregion
        #region Naam van elementen die relevant zijn voor de ROOT-node.
        /// <summary>
        /// The first Nd argument names the parent by its constant, so InvoerPaden hangs under the
        /// root node and InvoerPad hangs under InvoerPaden.
        /// </summary>
        [Nd("ndRoot", "Verzameling invoerpaden voor hele spel.", enumKardinaliteit.NulOfEen)]
        public const string ndInvoerPaden = "InvoerPaden";

        [Nd("ndInvoerPaden", "Definitie van een invoer-pad.", enumKardinaliteit.Onbepaald)]
        public const string ndInvoerPad = "InvoerPad";
        #endregion

        #region Naam van attributen/elementen die relevant zijn voor de InvoerPad-node.
        /// <summary>
        /// When this attribute is absent, the constructor falls back to DefaultInfoPadSubDir, whose
        /// value "InvoerPad" is the backward-compatible default this description mentions.
        /// </summary>
        [AttStd("ndInvoerPad", "Uniek ID. Let op: ivm backward compatabiliteit is deze default gelijk aan 'InvoerPad'", enumAttType.String, Verplicht = true, IsUniek = true)]
        public const string attInvoerPadID = "InvoerPadID";

        [AttStd("ndInvoerPad", "Plaatje dat wordt gebruikt als achtergrond voor het invoerpad.", enumAttType.Bestand, RootDefinedDirAttributeName = attInvoerPadDir, DefaultValue = "")]
        public const string attAchtergrond = "Achtergrond";

        [AttStd("ndInvoerPad", "Plaatje dat wordt gebruikt om aan te geven welk invoerdisplay actief is.", enumAttType.Bestand, RootDefinedDirAttributeName = attInvoerPadDir, Verplicht = true)]
        public const string attActieveInvoerPlaatje = "ActieveInvoerPlaatje";

        [AttStd("ndInvoerPad", "Breedte van het invoerpad.", enumAttType.Double, DefaultValue = cBreedte)]
        public const string attBreedte = "Breedte";

        [AttStd("ndInvoerPad", "Hoogte van het invoerpad.", enumAttType.Double, DefaultValue = cHoogte)]
        public const string attHoogte = "Hoogte";

        [AttStd("ndInvoerPad", "Index van de actieve invoer-display bij openen/creeren invoerpad.", enumAttType.Int, DefaultValue = cStartInvoerIndex)]
        public const string attStartInvoerIndex = "StartInvoerIndex";

        /// <summary>
        /// The default of -1 means the pad opens on each display's own default shift rather than a
        /// fixed one.
        /// </summary>
        [AttStd("ndInvoerPad", "Index van de shift bij openen/creeren invoerpad. -1 is volg default van de display.", enumAttType.Int, DefaultValue = cStartShift)]
        public const string attStartShift = "StartShift";

        /// <summary>
        /// MaxShift counts from zero and is inclusive, so the default 0 allows a single shift and a
        /// value of 2 allows shifts 0, 1 and 2.
        /// </summary>
        [AttStd("ndInvoerPad", "Hoogste shift nummer. Let op: begint bij null. Waarde inclusief. (0 = 1 shift, 1 = 2 shifts, enz.)", enumAttType.Int, DefaultValue = cMaxShift)]
        public const string attMaxShift = "MaxShift";

        public string InvoerPadID { get; private set; }
        public string Achtergrond { get; private set; }
        public string ActieveInvoerPlaatje { get; private set; }
        public double Breedte { get; private set; }
        public double Hoogte { get; private set; }
        public int StartInvoerIndex { get; private set; }
        public int StartShift { get; private set; }
        public int MaxShift { get; private set; }
        /// <summary>
        /// Filled by the constructor in document order; DisplayScore stays null when the element
        /// has no score-display child.
        /// </summary>
        public List<DefInvoerPadDisplay> InvoerVelden = new List<DefInvoerPadDisplay>();
        public List<DefInvoerPadLabel> Labels = new List<DefInvoerPadLabel>();
        public DefInvoerPadDisplay DisplayScore = null;
        public List<DefToets> Toetsen = new List<DefToets>();
        #endregion


        private const double cBreedte = 800;
        private const double cHoogte = 600;
        private const int cStartInvoerIndex = 0;
        private const int cMaxShift = 0;
        private const int cStartShift = -1;


        public DefInvoerPad(XmlNode node)
        {
            // Each scalar attribute falls back to its constant when missing; for example, a pad
            // without Breedte and Hoogte comes out 800 by 600.
            InvoerPadID = XmlHelper.GetStringAttribute(node, attInvoerPadID, DefaultInfoPadSubDir);
            Achtergrond = XmlHelper.GetPadInDir(node, attAchtergrond, InvoerPadDir);
            ActieveInvoerPlaatje = XmlHelper.GetPadInDir(node, attActieveInvoerPlaatje, InvoerPadDir);
            Breedte = XmlHelper.GetDoubleAttributeValue(node, attBreedte, cBreedte);
            Hoogte = XmlHelper.GetDoubleAttributeValue(node, attHoogte, cHoogte);
            StartInvoerIndex = XmlHelper.GetIntAttributeValue(node, attStartInvoerIndex, cStartInvoerIndex); ;
            StartShift = XmlHelper.GetIntAttributeValue(node, attStartShift, cStartShift); ;
            MaxShift = XmlHelper.GetIntAttributeValue(node, attMaxShift, cMaxShift);

            // The child readers run after the scalar attributes and each appends only to its own
            // member, so none depends on another's result.
            LeesInvoerVelden(node);
            LeesLabels(node);
            LeesDisplayScore(node);
            LeesToetsen(node);
        }

        private void LeesInvoerVelden(XmlNode invoerPadNode)
        {
            //  check for children
            XmlNodeList nodes = DefInvoerPadDisplay.GetDisplayInvoerNodes(invoerPadNode);
            foreach (XmlNode node in nodes)
                InvoerVelden.Add(new DefInvoerPadDisplay(node));
        }

        private void LeesLabels(XmlNode invoerPadNode)
        {
            //  check voor kinderen
            XmlNodeList nodes = DefInvoerPadLabel.GetLabelNodes(invoerPadNode);
            // GetLabelNodes uses SelectNodes with a relative name, so only direct Label children
            // are read, and an element without them leaves Labels empty.
            foreach (XmlNode node in nodes)
                Labels.Add(new DefInvoerPadLabel(node));
        }

        private void LeesDisplayScore(XmlNode invoerPadNode)
        {
            XmlNode displayScoreNode = DefInvoerPadDisplay.GetDisplayScoreNode(invoerPadNode);
            // The score display is optional: when the lookup returns null, DisplayScore keeps its
            // null initial value.
            if (displayScoreNode != null)
                DisplayScore = new DefInvoerPadDisplay(displayScoreNode);
        }

        private void LeesToetsen(XmlNode invoerPadNode)
        {
            //  check for children losse toets
            XmlNodeList nodes = DefToets.GetToetsNodes(invoerPadNode);
            // Direct Toets children get a null parent, so their positions and width are used
            // exactly as written, with no group scaling or shifting. Keys nested inside a Toetsen
            // group are not direct children, so this loop does not pick them up.
            foreach (XmlNode node in nodes)
                Toetsen.Add(new DefToets(node, null));   

            //  check for children Toetsen
            XmlNodeList toetsenNodes = DefToetsen.GetToetsNodes(invoerPadNode);
            // Each Toetsen group builds its own keys with its SchaalFactor and SchuifX/SchuifY
            // already applied. They are appended after the loose keys, so Toetsen lists all loose
            // keys first, then each group's keys in document order.
            foreach (XmlNode toetsenNode in toetsenNodes)
            {
                DefToetsen toetsen = new DefToetsen(toetsenNode);
                Toetsen.AddRange(toetsen.Toetsen);
            }
        }
    }
}

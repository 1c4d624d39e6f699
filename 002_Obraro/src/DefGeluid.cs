/*
 * Defines the XML layout of sound definitions as string constants for node and attribute names.
 * Each constant carries an attribute giving its parent node, a description, a cardinality, a value
 * type, default or allowed values. GetGeluidCodeLijst and GetGeluidNode read sound definitions
 * from a loaded document. CheckGeluidFiles is the check that the ndGeluid node names in its
 * ControleFuncs setting. That setting refers to the method by a name in a string, which the
 * compiler does not check, so the string and the method have to be renamed together.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// Onderdeelmeta en consts rondom geluid. Zie ook DefMeta en DefGebeurtenis.
    /// </summary>
    public class DefGeluid
    {
        /// <summary>
        /// Dummy for nicer tooling.
        /// </summary>
        public const string nkGeluid = "ndGeluid";

        #region Nodes

        /// <summary>
        /// Container van geluiden
        /// </summary>
        [Nd(nameof(XmlHelper.ndRoot), "Verzameling geluiden.", enumKardinaliteit.NulOfEen)]
        public const string ndGeluiden = "Geluiden";

        /// <summary>
        /// Definitie van een geluid.
        /// </summary>
        [Nd(nameof(ndGeluiden), "Definitie van een geluid.", enumKardinaliteit.Onbepaald, ControleFuncs = "CheckGeluidFiles")]
        public const string ndGeluid =  "Geluid" ;

        /// <summary>
        /// Dit kunnen er meerdere zijn per geluid.
        /// </summary>
        [Nd(nameof(ndGeluid), "Definitie van een geluidfile. Dit kunnen er meerdere zijn per geluid. Let op: deze node(s) mogen niet gebruikt worden in combinatie met de node: Gereserveerd", enumKardinaliteit.Onbepaald)]
        public const string ndGeluidFile = "GeluidFile";

        /// <summary>
        /// Aangeeft dat nog geen geluid gekoppeld is.
        /// </summary>
        [Nd(nameof(ndGeluid), "Node die aangeeft dat NOG geen geluidfile gekoppeld is. Let op: mag niet gebruikt in combinatie met node(s): GeluidFile", enumKardinaliteit.NulOfEen)]
        public const string ndGeluidGereserveerd = "Gereserveerd";

        #endregion

        #region attributen

        [AttStd(nameof(ndGeluid), "Unieke code waarmee geluid geidentificeerd wordt.", enumAttType.String, Verplicht=true, IsUniek=true)]
        public const string attGeluidCode = "Code";

        [AttStd(nameof(ndGeluid), "Vlag die aangeeft of in geval van meerdere bestanden de volgorde geschud moet worden.", enumAttType.Bool, DefaultValue=true)]
        public const string attRandomVolgorde = "RandomVolgorde";

        [AttStd(nameof(ndGeluid), "Het maximum aantal kanalen dat voor dit geluid TEGELIJKERTIJD gebruikt wordt.", enumAttType.Int, DefaultValue= 1)]
        public const string attMinAantalActieveKanalen = "MinAantalActieveKanalen";

        /// <summary>
        /// Opties and OptiesUitleg pair up by position: the first explanation belongs to
        /// "Standaard", the second to "Repeat" and the third to "Sweep". Keep both arrays the same
        /// length and order.
        /// </summary>
        [AttStd(nameof(ndGeluid), "Soort die bepaalt hoe met kanalen wordt omgegaan.", enumAttType.String, DefaultValue="Standaard", Opties=new string[] { "Standaard", "Repeat", "Sweep" },
            OptiesUitleg=   new string[] { "Meerdere kanalen, die al dan niet tegelijk afgespeeld kunnen worden.",
                                           "Geluid dat eenmalig gestart wordt en zich daarna blijft herhalen totdat het gestopt wordt.",
                                           "Kanalen worden allemaal 1X afgespeeld. Let op: Flag voor random-volgorde wordt genegeerd." })]
        public const string attGeluidType = "Geluidtype";

        /// <summary>
        /// RootDefinedDirAttributeName points at the GeluidDir attribute as the directory this file
        /// name belongs to.
        /// </summary>
        [AttStd(nameof(ndGeluidFile), "Naam van het bestand met geluidsfragment. Let op lege string = <geen geluid>.", enumAttType.Bestand, RootDefinedDirAttributeName="GeluidDir")]
        public const string attGeluidFileName = "Naam";

        [AttStd(nameof(ndGeluidFile), "Aantal kanalen. Geeft aan hoeveel kanalen voor deze file aangemaakt worden.", enumAttType.Int, DefaultValue = 1)]
        public const string attAantalKanalen = "Aantal";

        [AttStd(nameof(ndGeluidFile), "Volume van het geluid.", enumAttType.Double, DefaultValue= 0.75)]
        public const string attVolume = "Volume";

        #endregion

        #region Publieke functies
        /// <summary>
        /// Bepaal de lijst van geluidcodes voor het geval dat het geluidselement in de xml next onder een rootment zit.
        /// </summary>
        public static List<string> GetGeluidCodeLijst(XmlElement rootNode)
        {
            // A new list is built on every call. It stays empty when rootNode is null or when no
            // sounds are defined.
            List<string> codeLijst = new List<string>();
            if (rootNode != null)
            {
                // The path is relative to rootNode, so only a direct Geluiden child and its direct
                // Geluid children are found. Sounds nested deeper are not listed.
                XmlNodeList geluiden = rootNode.SelectNodes("Geluiden/Geluid");
                foreach (XmlNode geluidNode in geluiden)
                {
                    // A Geluid node without a Code attribute yields string.Empty, which the next
                    // line drops.
                    string code = XmlHelper.GetStringAttribute(geluidNode, DefGeluid.attGeluidCode, string.Empty);
                    // Empty codes are skipped and duplicates are kept once, in document order. For
                    // example, the codes "a", "", "b", "a" give ["a", "b"].
                    if (code != string.Empty  && !codeLijst.Contains(code)) codeLijst.Add(code);

                }
            }

            return codeLijst;
        }

        /// <summary>
        /// Geeft meta of data node voor geluidcode
        /// </summary>
        public static System.Xml.XmlNode GetGeluidNode(XmlElement docElement, string code)
        {
            XmlNode result = null;
            if (docElement != null)
            {
                string xPad =  "Geluiden/Geluid[@Code='" + code + "']";
                // SelectSingleNode returns the first matching node in document order, or null when
                // no Geluid has this code.
                result = docElement.SelectSingleNode(xPad);
            }

            return result;
        }



        #endregion

        #region Controles op runtime metadata
        /// <summary>
        /// Een geluidcode moet of een of meer GeluidFile's bevatten of 1X gereserveerd node...
        /// </summary>
        public static void CheckGeluidFiles(XmlElement geluidNode, MetaConfigNode metaNode, CheckData data)
        {
            // A null node is silently accepted. Every finding goes to data, and nothing is thrown.
            if (geluidNode != null)
            {
                // A bare node name in SelectNodes counts only direct children of this Geluid node.
                int aantalBestandNodes = geluidNode.SelectNodes(ndGeluidFile).Count;
                int aantalReservNodes = geluidNode.SelectNodes(ndGeluidGereserveerd).Count;

                // There are four outcomes. No files and no reservations is an error. Files
                // together with reservations is an error. Files alone pass. Reservations alone
                // pass.
                if (aantalBestandNodes == 0 && aantalReservNodes == 0)
                {
                    string s = "Geluidcode is niet gereserveerd => minstens 1 GeluidFile-node is verplicht.";
                    // The error is attached to the Geluid node itself under the ndGeluid name,
                    // with severity Error.
                    data.CreateError(geluidNode, ndGeluid, s, enumSeverity.Error);
                }
                else if (aantalReservNodes > 0 && aantalBestandNodes > 0)
                {
                    string s = "GeluidFile-node's en reserverings-nodes kunnen niet gecombineerd worden.";
                    data.CreateError(geluidNode, ndGeluid, s, enumSeverity.Error);
                }
                else if (aantalReservNodes > 1)
                {
                   //above case is covered.
                }

            }
        }
        #endregion //Controles op runtime metadata
    }
}

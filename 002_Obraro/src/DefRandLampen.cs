/*
 * Reads a speler's RandLampen node into its list of screen-edge lamps and the image paths used for
 * them, and writes a default RandLampen node with two lamps during migration. It also validates
 * the image attribute. Lamp parsing goes through DefLamp.GetLampLijst with isSchermLamp set, and
 * each image name is resolved under the data directory's system folder by LampNaamToPad.
 */
namespace Obraro {
    using System;
    using System.IO;
    using System.Xml;
    using System.Linq;
    using System.Collections.Generic;

    public class DefRandLampen {
        /// <summary>
        /// Default image list in the order wit|groen|rood, used both when reading and when writing
        /// defaults.
        /// </summary>
        const string mcLampPlaatjes = "lamp_0.png|lamp_1.png|lamp_2.png";

        [Nd("ndSpeler", "Lampen op de rand. (d.w.z. rand-coordinaten). Deze node moet bestaan. Geen kinderen = geen lampen.", enumKardinaliteit.PreciesEen)]
        public const string ndRandLampen = "RandLampen";

        [AttStd(nameof(ndRandLampen), "Pipe delimmited array voor de lampplaatjes: wit|groen|rood", enumAttType.String, DefaultOms = "lamp_0.png|lamp_1.png|lamp_2.png, als er lampen zijn", 
            ControleFuncs = "CheckPlaatjesBestaan")]
        public const string attLampPlaatjes = "LampPlaatjes";

        public List<DefLamp> Items;

        public string[] LampPlaatjes { get; private set; }

        /// <summary>
        /// Images are read only when at least one lamp exists. The split keeps entry order, so
        /// LampPlaatjes[0], [1] and [2] follow the wit|groen|rood order documented on the
        /// attribute.
        /// </summary>
        public DefRandLampen(XmlNode node, double f, int spelerIndex) {
            this.Items = DefLamp.GetLampLijst(node, f, spelerIndex, true);
            if (this.Items.Count() > 0) {
                string plaatjesstr = XmlHelper.GetStringAttribute(node, attLampPlaatjes, mcLampPlaatjes);
                var paden = plaatjesstr.Split('|');
                this.LampPlaatjes = paden.Select(x => DefRandLampen.LampNaamToPad(x)).ToArray();
            } else {//keine lampen, dan ook geen plaatjes
                this.LampPlaatjes = new string[] { };
            }
        }

        /// <summary>
        /// Joins DataDir, DefSpeler.SystemDir and the bare name into one path.
        /// </summary>
        public static String LampNaamToPad(string naam) {
            return Path.Combine(StartupPars.DataDir, DefSpeler.SystemDir, naam);
        }

        /// <summary>
        /// Does nothing if RandLampen already exists, so an existing node without Lamp children
        /// stays without lamps. Only a newly created node receives the image list and lamps 0 and
        /// 1.
        /// </summary>
        public static void WriteDefaults(XmlNode parent, int spelerIndex, MigratorData data) {
            if (parent != null) {
                if (parent.SelectSingleNode(DefRandLampen.ndRandLampen)==null) { 
                    XmlElement node = XmlHelper.CreateChildNode(parent, DefRandLampen.ndRandLampen);
                    data.RegisterNodeComment(parent, "RandLampen-node toegevoegd.");
                    XmlHelper.SetDefaultAttributeValue(node, DefRandLampen.attLampPlaatjes, DefRandLampen.mcLampPlaatjes);
                    DefLamp.WriteDefaults(node, spelerIndex, 0, true, data);
                    DefLamp.WriteDefaults(node, spelerIndex, 1, true, data);
                }
            }
        }

        public static DefRandLampen GetItem(XmlNode spelerNode, int spelerIndex) {
            XmlElement node = XmlHelper.GetChild(spelerNode, DefRandLampen.ndRandLampen);
            // The lamps are always read with scale factor 1.0.
            return new DefRandLampen(node, 1.0, spelerIndex);
        }

        /// <summary>
        /// Problems are reported through data.CreateError or ConfigChecker, and the method always
        /// returns an empty string. An empty or absent attribute is skipped. Entries are trimmed
        /// and blank ones dropped before counting: "lamp_0.png| |lamp_2.png" leaves two entries,
        /// raises the error, and no path is checked. With three or more entries, every entry's full
        /// path is checked.
        /// </summary>
        public static string CheckPlaatjesBestaan(XmlElement node, MetaAtribNode attrib, CheckData data) {
            string result = string.Empty;
            if (node !=null) { 
                string lampenStr = XmlHelper.GetStringAttribute(node, attrib.AttribuutName, string.Empty);
                if (lampenStr!=string.Empty) { 
                    var lampen = lampenStr.Split('|').Select(y=>y.Trim()).Where(x=>x!=string.Empty);
                    if (lampen.Count()<3) {
                        string foutmelding = "Er moeten minstens 3 lampplaatjes opgegeven worden: 1) wit, 2) groen, 3) rood. ";
                        data.CreateError(node, attrib, foutmelding, lampenStr, enumSeverity.Error);
                    } else {
                        foreach (string naam in lampen) {
                            var volPad = DefRandLampen.LampNaamToPad(naam);
                            ConfigChecker.CheckPlaatjePad(volPad, node, node.LocalName, attrib.AttribuutName, data);
                        }
                    }
                }
            }
            return result;
        }
    }
}

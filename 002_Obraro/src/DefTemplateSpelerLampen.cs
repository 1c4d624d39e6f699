/*
 * Reads a player's lamp definitions from the SpelerLampen child node, together with the
 * pipe-separated image paths for the lamp states, and can add that node with defaults when it is
 * missing. The Nd and AttStd attributes on the constants describe the node and its attribute for
 * the configuration metadata.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Obraro
{
    public class DefTemplateSpelerLampen
    {
        const string mcLampPlaatjes = "lamp_0.png|lamp_1.png|lamp_2.png";

        [Nd("ndSpelerTemplate", "Lampen op de speler. Deze node moet bestaan. Geen kinderen = geen lampen.", enumKardinaliteit.NulOfEen)]
        public const string ndSpelerLampen = "SpelerLampen";
        [AttStd("ndSpelerLampen", "Pipe delimmited array voor de lampplaatjes: wit|groen|rood", enumAttType.String, DefaultOms = "lamp_0.png|lamp_1.png|lamp_2.png, als er lampen zijn.", ControleFuncs = "CheckPlaatjesBestaan")]
        public const string attLampPlaatjes = "LampPlaatjes";
        public List<DefLamp> Items;
        public string[] LampPlaatjes { get; private set; }

        /// <summary>
        /// Images are only resolved when at least one lamp exists. Each part is joined to the data
        /// and system directories, so the default yields three paths ending in lamp_0.png,
        /// lamp_1.png and lamp_2.png. Without lamps, LampPlaatjes is an empty array rather than
        /// null.
        /// </summary>
        public DefTemplateSpelerLampen(XmlNode node, double f, int spelerIndex)
        {
            Items = DefLamp.GetLampLijst(node, f, spelerIndex, false);
            if (Items.Count > 0)
            {
                string lampPlaatjes = XmlHelper.GetStringAttribute(node, attLampPlaatjes, mcLampPlaatjes);
                var parts = lampPlaatjes.Split('|');
                LampPlaatjes = parts.Select(x => Path.Combine(StartupPars.DataDir, DefSpeler.SystemDir, x)).ToArray();
            }
            else
                LampPlaatjes = new string[0];
        }

        public static void WriteDefaults(XmlNode parent, MigratorData data)
        {
            if (parent != null)
            {
                // Only a missing node is added, with its image attribute and two default lamps, so
                // an existing SpelerLampen node is left as it is.
                if (parent.SelectSingleNode(ndSpelerLampen) == null)
                {
                    XmlElement child = XmlHelper.CreateChildNode(parent, ndSpelerLampen);
                    data.RegisterNodeComment(parent, "SpelerLampen-node toegevoegd.");
                    XmlHelper.SetDefaultAttributeValue(child, attLampPlaatjes, mcLampPlaatjes);
                    DefLamp.WriteDefaults(child, -1, 0, false, data);
                    DefLamp.WriteDefaults(child, -1, 1, false, data);
                }
            }
        }

        public static DefTemplateSpelerLampen GetItem(XmlNode spelerNode, double f, int spelerIndex)
        {
            XmlElement lampen= XmlHelper.GetChild(spelerNode, ndSpelerLampen);
            return new DefTemplateSpelerLampen(lampen, f, spelerIndex);
        }

        /// <summary>
        /// Named by string in the ControleFuncs of attLampPlaatjes; it hands the file check to
        /// DefRandLampen.
        /// </summary>
        public static string CheckPlaatjesBestaan(XmlElement node, MetaAtribNode attrib, CheckData data)
        {
            return DefRandLampen.CheckPlaatjesBestaan(node, attrib, data);
        }
    }
}

/*
 * Builds one definition per player from a shared `SpelerTemplate` node, with per-player positions
 * taken from separate instance nodes. `GetSpelers` finds the template (falling back to the legacy
 * `Speler` node), counts instance nodes and builds one `DefSpeler` per instance, or four defaults
 * when there are none. Each constructor reads the template attributes, picks its instance node and
 * derives a scale factor from it. That factor is then passed to every sub-element (lamps, elastic,
 * counter displays, images), so the instance must be resolved before those are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro
{
    public class DefSpeler : DefBase
    {
        #region definitie nodes
        [Nd("ndSectie", "Verzameling speler definitnities.", enumKardinaliteit.PreciesEen)]
        public const string ndSpelers = "Spelers";

        [Nd("ndSpelers", "Speler template. Instances worden gedefinieerd via de SpelerPos nodes.", enumKardinaliteit.PreciesEen)]
        public const string ndSpelerTemplate = "SpelerTemplate";
        #endregion definite nodes

        #region definitie attributes
        [AttStd("ndSpelerTemplate", "Breedte van de speler inclusief rand (Dus NIET de content afmetingen).", enumAttType.Double, DefaultValue = 448d)]
        public const string attDefinitieBreedte = "DefinitieBreedte";
        /// <summary>
        /// Fallback width used when `DefinitieBreedte` is missing; it is the width against which
        /// all template measurements are scaled.
        /// </summary>
        public const double mcDefaultDefinitieBreedte = 448;

        public const string attTekenBreedte = "TekenBreedte";

        [AttStd("ndSpelerTemplate", "Pipe-delimmited string met codes van de spelbellen die gestart moeten worden vanaf de speler(control).", enumAttType.SpelBelCode, DefaultValue = "")]
        public const string attSpelBelCodes = "SpelBelCodes";

        [AttStd("ndSpelerTemplate", "Pipe-delimited string met id's van de  popup-images die gestart moeten worden vanaf de speler(control).", enumAttType.PopUpImageID, DefaultValue = "")]
        public const string attPopUpImageIDs = "PopUpImageIDs";

        [AttStd("", "Directory met content onafhankelijke aankleding.", enumAttType.Dir, DefaultValue = "System", RootDefinedDirAttributeName = "SystemDir")]
        public const string attSystemDir = "SystemDir";
        public const string DefaultSystemSubDir = "System";

        /// <summary>
        /// Cache for `SystemDir`, filled by `XmlHelper.GetRootDefinedDir` through the `ref`
        /// parameter.
        /// </summary>
        private static string _systemDir = string.Empty;
        [RootDefinedDir("SystemDir")]
        public static string SystemDir
        {
            get { return XmlHelper.GetRootDefinedDir(ref _systemDir, attSystemDir, DefaultSystemSubDir); }
        }
        #endregion definitie attributes


        // legacy
        public static string mcTemplateNaamObsolete = "Speler";

        public int Index { get; private set; }
        public double DefinitieBreedte { get; private set; }
        public string[] SpelBelCodes { get; private set; }
        /// <summary>
        /// Read with the same parser as the bell codes, since both attributes are pipe-delimited
        /// lists.
        /// </summary>
        public string[] PopUpImageIDs { get; private set; }
        public DefContentVlak Content { get; private set; }

        public DefTemplateSpelerLampen SpelerLampen { get; private set; }
        public DefTemplateElastiek Elastiek { get; private set; }

        /// <summary>
        /// Filled by the constructor, either with one default border image or with one entry per
        /// image node in the template.
        /// </summary>
        public List<DefTemplatePlaatje> Plaatjes = new List<DefTemplatePlaatje>();
        public List<DefTemplateTellerDisplay> TellerDisplays = new List<DefTemplateTellerDisplay>();

        public DefSpelerInstance Instance { get; private set; }

        #region Ctor
        public DefSpeler(XmlNode node, int spelerIndex)
        {            
            // Every player built from the same template differs only by this index, which is also
            // passed to each sub-element.
            Index = spelerIndex;
            DefinitieBreedte = XmlHelper.GetDoubleAttributeValue(node, attDefinitieBreedte, mcDefaultDefinitieBreedte);
            SpelBelCodes = XmlHelper.GetSpelBelCodeAttributeValue(node, attSpelBelCodes);
            PopUpImageIDs = XmlHelper.GetSpelBelCodeAttributeValue(node, attPopUpImageIDs);

            Content = DefContentVlak.GetContent(node);

            XmlNode nodeX = null;
            XmlElement sectieNode = node.GetSectieNode();
            // Instance nodes define where each player sits and how wide it is drawn.
            List<XmlNode> nodes = DefSpelerInstance.SpelerNodesInSectie(sectieNode);

            if (nodes.Count() > 0)
            {
                // Indexes past the last instance node reuse that last node; for example, with 2
                // instance nodes, player 3 gets node 1. With no instance nodes `nodeX` stays null.
                int X = Math.Min(spelerIndex, nodes.Count() - 1);
                nodeX = nodes[X];
            }
            Instance = new DefSpelerInstance(nodeX, spelerIndex);

            // This needs `Instance`, so it cannot move above the instance assignment.
            double schaalFactor = this.SchaalFactor;

            
            this.SpelerLampen = DefTemplateSpelerLampen.GetItem(node, schaalFactor, spelerIndex);
            this.Elastiek = DefTemplateElastiek.GetItem(node, schaalFactor, spelerIndex);


            // A null node means no template was found; the player then gets one default score
            // display and one default border.
            if (node == null) // template
            {
                this.TellerDisplays.Add(DefTemplateTellerDisplay.CreateDefaultScore(schaalFactor, spelerIndex));
                this.Plaatjes.Add(DefTemplatePlaatje.CreateDefaultRand(schaalFactor, spelerIndex));
            }
            else if (node != null)
            {
                // Otherwise one counter display is built per display definition node in the
                // template.
                XmlNodeList nodesTD = DefTemplateTellerDisplay.TellerDisplayDefNodes(node);
                foreach (XmlNode cNode in nodesTD)
                {
                    this.TellerDisplays.Add(new DefTemplateTellerDisplay(cNode, schaalFactor, spelerIndex));
                }

                // And one image definition per image node, all scaled by the same factor.
                XmlNodeList planetList = DefTemplatePlaatje.PlaatjeNodes(node);
                foreach (XmlNode pijpertje in planetList)
                {
                    this.Plaatjes.Add(new DefTemplatePlaatje(pijpertje, schaalFactor, spelerIndex));
                }
            }
        }
        #endregion Ctor

        /// <summary>
        /// Ratio of the active instance width to the template width; for example, an instance 224
        /// wide on a 448 template gives 0.5.
        /// </summary>
        public double SchaalFactor
        {
            get { return this.Instance.Actief.Breedte / DefinitieBreedte; }
        }

        /// <summary>
        /// Reads `TekenBreedte` directly, with 300 as fallback; no scale factor is applied.
        /// </summary>
        public static double GetUnscaledBreedte(XmlNode node)
        {            
            double result = XmlHelper.GetDoubleAttributeValue(node, attTekenBreedte, 300);
            return result;
        }

        /// <summary>
        /// A null section yields an empty list.
        /// </summary>
        public static List<DefSpeler> GetSpelers(XmlNode sectieNode)
        {
            List<DefSpeler> result = new List<DefSpeler>();
            if (sectieNode != null)
            {
                // 1) haal de template node op van de speler-definitie
                XmlNode spelerNode = GetTemplateNode(sectieNode);

                // 2) kijk hoeveel instances er zijn
                int numInstances = DefSpelerInstance.TelInstanceNodes(sectieNode);

                // 3) als er instances zijn dan customized de definitie per instance
                if (numInstances > 0)
                {
                    int idx = -1;
                    // Produces indices 0 to `numInstances - 1`, all built on the same template
                    // node.
                    while (idx < (numInstances - 1))
                    {
                        ++idx;
                        result.Add(new DefSpeler(spelerNode, idx));
                    }
                }
                else // geen instances: de template wordt tot een onaangepaste default
                {
                    CreateDefaultSpelers(result, spelerNode);
                }
            }
            return result;
        }

        /// <summary>
        /// Prefers `Spelers/SpelerTemplate` and falls back to a direct `Speler` child; returns null
        /// when neither exists.
        /// </summary>
        private static XmlNode GetTemplateNode(XmlNode sectieNode)
        {
            XmlNode result = null;
            if (sectieNode != null)
            {

                string xpath = ndSpelers + "/" + ndSpelerTemplate;
                result = sectieNode.SelectSingleNode(xpath);

                if (result == null)
                {
                    result = sectieNode.SelectSingleNode(mcTemplateNaamObsolete);
                }
            }
            return result;
        }

        /// <summary>
        /// Does nothing if the list is null.
        /// </summary>
        private static void CreateDefaultSpelers(List<DefSpeler> lijst, XmlNode spelerNode)
        {
            
            if (lijst != null)
            {
                int i = -1;
                // Starting at -1 and incrementing before use gives indices 0, 1, 2 and 3, so
                // exactly four players are added.
                while (i < 3)
                {
                    i++;


                    DefSpeler spelerDef = new DefSpeler(spelerNode, i);
                    lijst.Add(spelerDef);
                }
            }
            
        }
    }
}

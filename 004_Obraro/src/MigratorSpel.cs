namespace Obraro
{
    using System.Xml;
    using System.IO;

    /// <summary>
    /// Migration for this game: turns the SterrenDir setting of each Herhaling into a SpelBel
    /// definition.
    /// </summary>
    public class MigratorSpel : MigratorSpelBase
    {
        /// <summary>
        /// Conversie-acties specifiek voor het spel of de spellen
        /// </summary>
        /// <param name="root"></param>
        /// <param name="data"></param>
        public override void StartSpecializedActions(XmlElement root, MigratorData data)
        {
            base.StartSpecializedActions(root, data);

            this.MigreerSterrenDirs(root, data);
        }

        /// <summary>
        /// Migreer de belgeluid-sectie van een Herhaling in de config. 
        /// </summary>
        /// <param name="root"></param>
        /// <param name="data"></param>
        private void MigreerSterrenDirs(XmlElement root, MigratorData data)
        {
            if (root != null)
            {
                string pad = "//Herhaling";
                XmlNodeList nl = root.SelectNodes(pad);
                foreach (XmlNode node in nl)
                {
                    // Herhaling nodes whose sound directory does not exist are left unchanged.
                    string belDir = XmlHelper.GetDir(node, "SterrenDir", "Sterren");
                    if (Directory.Exists(belDir))
                    {
                        this.MigreerSterrenDir(node as XmlElement, belDir, data);
                    }
                }
            }
        }

        /// <summary>
        /// Moigreer een herhalingsnode zodanig dat het belgeluid volgens het nieuwe format wordt gedefinieerd. 
        /// </summary>
        /// <param name="herhalingNode">De beginnode van de migratie: Het herhalingsnode</param>
        /// <param name="belDir">De directory waaruit een random geluidbestand wordt gekozen</param>
        /// <param name="data">Referentie voor achtergrondinfo</param>
        private void MigreerSterrenDir(XmlElement herhalingNode, string belDir, MigratorData data)
        {
            if (herhalingNode != null)
            {
                // bepaal de directory
                string sterrenDir = XmlHelper.GetStringAttribute(herhalingNode, "SterrenDir", "Sterren");

                // bepaal het belID
                string belID = this.GetSpelBelID(sterrenDir, true);

                // With no bel ID the node keeps its SterrenDir attribute and nothing is removed.
                if (belID != string.Empty)
                {
                    XmlElement belNode = this.CreateSpelBelNode(herhalingNode, belID, sterrenDir);
                    if (belNode != null)
                    {
                        BelPars pars = this.GetSpelBelPars(belDir, 120);
                        // Defaults for Event and TriggerFilter are only set when the written
                        // parameters did not supply them.
                        pars.WriteValues(belNode);

                        if (!belNode.HasAttribute("Event"))
                        {
                            belNode.SetAttribute("Event", enumSpelBellenEvent.Match.ToString());
                        }

                        if (!belNode.HasAttribute("TriggerFilter"))
                        {
                            belNode.SetAttribute("TriggerFilter", enumSpelBellenTriggerFilter.combinatie.ToString());
                        }
                    }

                    string codeString = XmlHelper.GetStringAttribute(herhalingNode, "MatchSpelBelCodes", string.Empty);
                    // Passing true adds the ID only when it is not in the pipe string yet, so
                    // repeated runs do not duplicate it.
                    codeString = this.AddCodetoPipeString(codeString, belID, true);
                    herhalingNode.SetAttribute("MatchSpelBelCodes", codeString);

                    XmlHelper.RemoveAttribute(herhalingNode, "SterrenDir");

                    // Runs after SterrenDir has been removed, since its settings now live in the
                    // SpelBel node.
                    this.DeleteBelParFile(sterrenDir);
                }
            }
        }

        /// <summary>
        /// Geef een geinitieerde BelPars terug met de bij dit spel passende settings
        /// </summary>
        /// <param name="belDir"></param>
        /// <param name="tegelSize"></param>
        /// <returns></returns>
        public BelPars GetSpelBelPars(string belDir, double tegelSize)
        {
            Bellen bellen = new Bellen(belDir);
            bellen.Pars.SetWolk(tegelSize * 0.6, 0.2);
            bellen.Pars.AantalBellen = 8;
            bellen.Pars.BelBreedte = 0.4 * tegelSize;
            bellen.Pars.Duur = 0.8;
            return bellen.Pars;
        }
    }
}

namespace Obraro
{
    using System.Xml;
    using System.IO;

    /// <summary>
    /// Holds the shared migration steps; game-specific subclasses override StartSpecializedActions.
    /// </summary>
    public class MigratorSpelBase
    {
        /// <summary>
        /// Conversie-acties specifiek voor het spel of de spellen
        /// </summary>
        /// <param name="root"></param>
        /// <param name="data"></param>
        public virtual void StartSpecializedActions(XmlElement root, MigratorData data)
        {
        }

        /// <summary>
        /// Verwijder een attribuut bij de node zelf en bij alle parents.
        /// </summary>
        /// <param name="attributeName">De naam van het attribuut</param>
        /// <param name="data">Bijbehorende data voor rapportage</param>
        protected void RemoveAttribute(XmlNode node, string attributeName, MigratorData data)
        {
            XmlElement el = node as XmlElement;
            if (el != null)
            {
                // Verwijder eerst aan de node zelf, daarin is het overbodig
                if (XmlHelper.RemoveAttribute(node, attributeName))
                {
                    string comment = "Attribute verwijderd: " + attributeName;
                    data.RegisterNodeComment(el, comment);
                }

                // Verwijder ook alle attributes, vlak boven deze node
                string shortName = el.Name + "_" + attributeName;
                XmlElement curEl = el.ParentNode as XmlElement;
                // Walks up to the document element, removing the prefixed attribute at every
                // level.
                while (curEl != null)
                {
                    if (XmlHelper.RemoveAttribute(curEl, shortName))
                    {
                        string comment = "Attribute verwijderd: " + shortName;
                        data.RegisterNodeComment(curEl, comment);
                    }

                    curEl = curEl.ParentNode as XmlElement;
                }
            }
        }

        /// <summary>
        /// Geef het pad naar de belconfig van de belDir op basis van de gegevens in de voorwerpen en bewegingen in de config-file
        /// </summary>
        /// <param name="dirNaam">De echte directory-naam</param>
        /// <returns></returns>
        protected string GetBelPad(string dirNaam)
        {
            return Migrator.GetSpelBelPad(dirNaam);
        }

        protected string GetNieuwSpelBelID(XmlNode sectieNode, string dirNaam, bool dirMoetBestaan)
        {
            return Migrator.GetNieuwSpelBelID(sectieNode, dirNaam, dirMoetBestaan);
        }
        
        protected string GetSpelBelID(string dirNaam, bool dirMoetBestaan)
        {
            return Migrator.GetSpelBelID(dirNaam, dirMoetBestaan);
        }

        protected void WriteSpelBel(XmlNode belNode, string belCode, string dirNaam, string eventNaam, string filter, int laagIndex, BelPars pars)
        {
            XmlElement el = belNode as XmlElement;
            if (el != null)
            {
                el.SetAttribute("ID", belCode);
                el.SetAttribute("BelDir", dirNaam);
                el.SetAttribute("Event", eventNaam);
                el.SetAttribute("TriggerFilter", filter);
                el.SetAttribute("LaagIndex", laagIndex.ToString());
                // Values are written first and the fixed attributes are reordered afterwards, so
                // ID, BelDir, Event, TriggerFilter and LaagIndex always lead in that order.
                pars.WriteValues(el);

                XmlHelper.MoveAttributeFirst(el, "ID");
                XmlHelper.MoveAttributeAfter(el, "BelDir", "ID");
                XmlHelper.MoveAttributeAfter(el, "Event", "BelDir");
                XmlHelper.MoveAttributeAfter(el, "TriggerFilter", "Event"); 
                XmlHelper.MoveAttributeAfter(el, "LaagIndex", "TriggerFilter");
            }
        }

        private void SchrijfBel(XmlNode sectieNode, string dirNaam, string eventNaam, string filter, int laagIndex, BelPars pars)
        {
            Migrator.CreateSpelBelDef(sectieNode, dirNaam, eventNaam, filter, laagIndex.ToString(), pars);
        }

        /// <summary>
        /// Maak een nieuw SpelBel-knoopje direct na de MutatieLog-node, of anders bovenaan in de root.
        ///  <SpelBellen ID="Bel01" BelDir="../../Belgeluiden/Sterren" Event="Match" TriggerFilter="combinatie" />
        ///  
        /// </summary>
        /// <param name="itemNode">Een node in het document waarin de SpelBel geplaatst moet worden</param>
        /// <param name="belID">de bel-code</param>
        /// <param name="dirNaam">de bel-directory</param>
        /// <returns>Nieuw geplaatste SpelBel-node, of null als deze al bestond</returns>
        protected XmlElement CreateSpelBelNode(XmlNode itemNode, string belID, string dirNaam)
        {
            XmlElement result = null;
            if (itemNode != null)
            {
                // Returns null when a SpelBel with this ID already exists, so callers must only
                // fill in a node that is new.
                if (!SpelBelBestaat(itemNode, belID))
                {
                    XmlElement root = itemNode.OwnerDocument.DocumentElement;

                    result = itemNode.OwnerDocument.CreateElement("SpelBellen");
                    result.SetAttribute("ID", belID);
                    result.SetAttribute("BelDir", dirNaam);
                    XmlNode mlNode = root.SelectSingleNode("MutatieLog");
                    if (mlNode != null)
                    {
                        // Placing the definition right after MutatieLog keeps the log node first
                        // in the document.
                        root.InsertAfter(result, mlNode);
                    }
                    else
                    {
                        root.InsertBefore(result, root.FirstChild);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Delete the file on the basis of the padString for a static bel call. Only the belParFile or the used directory can help use to choose the belParFille for deletion. 
        /// </summary>
        /// <param name="padString"></param>
        protected string DeleteBelParFile(string padString)
        {
            string delPad = string.Empty;
            if (!string.IsNullOrEmpty(padString))
            {
                // If the Bel-Pars-pad itself is used, conitnue here
                if (File.Exists(padString) && Lib.IsGelijk(Path.GetExtension(padString), ".xml"))
                {
                    File.Delete(padString);
                    delPad = padString;
                }
                else
                {
                    // Otherwhise just delete the default BelFile. The Pars-File with a name inside a directory is not or no more in use.
                    string defaultPad = Bellen.GetDefaultPadParBestand(padString);
                    if (File.Exists(defaultPad))
                    {
                        File.Delete(defaultPad);
                        delPad = defaultPad;
                    }
                }
            }

            // Empty when nothing was deleted.
            return delPad;
        }

        /// <summary>
        /// Voeg een code toe aan attribuut met few code-componenten
        /// </summary>
        /// <param name="node">De node</param>
        /// <param name="attributeName">De naam van het attribuut</param>
        /// <param name="code">De toe te voegen code</param>
        /// <param name="onlyIfNew">beperk het toevoegen tot gevallen dat de code nog niet bestaat</param>
        /// <returns>true als iets gewijzigd is</returns>
        protected bool SetOrAddCodeToAttribute(XmlNode node, string attributeName, string code, bool onlyIfNew)
        {
            return Migrator.SetOrAddCodeToAttribute(node, attributeName, code, onlyIfNew);
        }

        /// <summary>
        /// Voeg een deelcode toe aan een pipe-string. Zie voor verdere functionaliteit van de methode, Migrator.AddCodetoPipeString(...)
        /// </summary>
        /// <param name="pipeString"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        protected string AddCodetoPipeString(string pipeString, string code, bool onlyIfNew)
        {
            return Migrator.AddCodetoPipeString(pipeString, code, onlyIfNew);
        }
        
        protected bool SpelBelBestaat(XmlNode curNode, string belID)
        {
            bool bestaat = false;

            if (curNode != null)
            {
                // Looks inside the enclosing section when there is one, otherwise among the
                // SpelBellen children of the document element.
                XmlElement sectieEl = XmlHelper.GetSectieNode(curNode);
                if (sectieEl != null)
                {
                    XmlNode sbNode = DefSpelBellen.GetSpelBelNode(sectieEl, belID);
                    bestaat = bestaat || sbNode != null;
                }
                else
                {
                    XmlElement root = curNode.OwnerDocument.DocumentElement;
                    XmlNode sbNode = XmlHelper.GetChildNode(root, "SpelBellen", "ID", belID);
                    bestaat = bestaat || sbNode != null;
                }
            }

            return bestaat;
        }
    }
}

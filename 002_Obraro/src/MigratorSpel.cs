/*
 * Rewrites an in-memory XML document to a newer layout and logs every change to a MigratorData.
 * StartSpecializedActions is the entry point: it renames and removes obsolete attributes, adds
 * DefLagen and DefWiel defaults per section, moves or creates SpelerTemplate nodes, then updates
 * them with defaults and score displays. It also adds player instances, copies template widths
 * onto Actief nodes, turns existing bell directories into bell definitions and drops ShowCase
 * nodes. Separately it merges three-part PNG images in the work directory's resources into single
 * images, and MigratorSpelBase holds shared helpers, most of which pass straight on to Migrator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;

using System.Xml;

using System.IO;

namespace Obraro
{
    /// <summary>
    /// Helpers shared by migration steps; StartSpecializedActions does nothing here and is the hook
    /// a subclass overrides.
    /// </summary>
    public class MigratorSpelBase
    {
        public virtual void StartSpecializedActions(XmlElement root, MigratorData data)
        {
        }
        /// <summary>
        /// Removes the attribute from the element and, from every ancestor element, the prefixed
        /// form "ElementName_attribute"; for an element Vraag and attribute FontSize that is
        /// Vraag_FontSize on each ancestor up to the document element. Each actual removal is
        /// logged and counted in the open section, and non-element nodes are left untouched.
        /// </summary>
        protected void RemoveAttribute(XmlNode node, string attributeName, MigratorData data)
        {
            XmlElement element = node as XmlElement;
            if (element != null)
            {
                if (XmlHelper.RemoveAttribute(node, attributeName))
                {
                    string info = "Attribute verwijderd: " + attributeName;
                    data.RegisterNodeComment(element, info);
                }
                string fullAttName = element.Name + "_" + attributeName;
                XmlElement parent = element.ParentNode as XmlElement;
                while (parent != null)
                {
                    if (XmlHelper.RemoveAttribute(parent, fullAttName))
                    {
                        string info = "Attribute verwijderd: " + fullAttName;
                        data.RegisterNodeComment(parent, info);
                    }
                    parent = parent.ParentNode as XmlElement;
                }
            }
        }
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
        /// <summary>
        /// Writes the bell attributes and the parameter values onto an element, then reorders the
        /// attributes so ID, BelDir, Event, TriggerFilter and LaagIndex lead in that order; each
        /// MoveAttributeAfter relies on the previous call having placed its anchor. Non-element
        /// nodes are ignored.
        /// </summary>
        protected void WriteSpelBel(XmlNode belNode, string belCode, string dirNaam, string eventNaam, string filter, int laagIndex, BelPars pars)
        {
            XmlElement belElement = belNode as XmlElement;
            if (belElement != null)
            {
                belElement.SetAttribute("ID", belCode);
                belElement.SetAttribute("BelDir", dirNaam);
                belElement.SetAttribute("Event", eventNaam);
                belElement.SetAttribute("TriggerFilter", filter);
                belElement.SetAttribute("LaagIndex", laagIndex.ToString());
                pars.WriteValues(belElement);
                XmlHelper.MoveAttributeFirst(belElement, "ID");
                XmlHelper.MoveAttributeAfter(belElement, "BelDir", "ID");
                XmlHelper.MoveAttributeAfter(belElement, "Event", "BelDir");
                XmlHelper.MoveAttributeAfter(belElement, "TriggerFilter", "Event");
                XmlHelper.MoveAttributeAfter(belElement, "LaagIndex", "TriggerFilter");
            }
        }
        private void SchrijfBel(XmlNode sectieNode, string dirNaam, string eventNaam, string filter, int laagIndex, BelPars pars)
        {
            Migrator.CreateSpelBelDef(sectieNode, dirNaam, eventNaam, filter, laagIndex.ToString(), pars);
        }
        /// <summary>
        /// Returns null when itemNode is null or SpelBelBestaat already finds a bell with this ID;
        /// otherwise the new SpelBellen element goes under the document element, right after
        /// MutatieLog when that child exists.
        /// </summary>
        protected XmlElement CreateSpelBelNode(XmlNode itemNode, string belID, string dirNaam)
        {
            XmlElement nieuwNode = null;
            if (itemNode != null)
            {
                if (!SpelBelBestaat(itemNode, belID))
                {
                    XmlElement root = itemNode.OwnerDocument.DocumentElement;
                    nieuwNode = itemNode.OwnerDocument.CreateElement("SpelBellen");
                    nieuwNode.SetAttribute("ID", belID);
                    nieuwNode.SetAttribute("BelDir", dirNaam);
                    XmlNode mutNode = root.SelectSingleNode("MutatieLog");
                    if (mutNode != null)
                    {
                        root.InsertAfter(nieuwNode, mutNode);
                    }
                    else
                    {
                        // With no children FirstChild is null, and InsertBefore with a null
                        // reference appends, so an empty root still receives the node.
                        root.InsertBefore(nieuwNode, root.FirstChild);
                    }
                }
            }
            return nieuwNode;
        }
        /// <summary>
        /// Returns the path of the file it deleted, or an empty string when nothing was deleted. An
        /// existing path with extension .xml is deleted directly; anything else is treated as a
        /// directory name, and its default parameter file from Bellen.GetDefaultPadParBestand is
        /// deleted if that file exists.
        /// </summary>
        protected string DeleteBelParFile(string padString)
        {
            string verwijderdPad = string.Empty;
            if (string.IsNullOrEmpty(padString))
            {
            }
            else
            {
                if (File.Exists(padString) && Lib.IsGelijk(Path.GetExtension(padString), ".xml"))
                {
                    File.Delete(padString);
                    verwijderdPad = padString;
                }
                else
                {
                    string standaardPad = Bellen.GetDefaultPadParBestand(padString);
                    if (File.Exists(standaardPad))
                    {
                        File.Delete(standaardPad);
                        verwijderdPad = standaardPad;
                    }
                }
            }
            return verwijderdPad;
        }
        protected bool SetOrAddCodeToAttribute(XmlNode node, string attributeName, string code, bool onlyIfNew)
        {
            return Migrator.SetOrAddCodeToAttribute(node, attributeName, code, onlyIfNew);
        }
        protected string AddCodetoPipeString(string pipeString, string code, bool onlyIfNew)
        {
            return Migrator.AddCodetoPipeString(pipeString, code, onlyIfNew);
        }
        /// <summary>
        /// Inside a section the ID is looked up through DefSpelBellen in that section; outside any
        /// section it is looked for as a SpelBellen child of the document element with a matching
        /// ID. Returns false for a null node.
        /// </summary>
        protected bool SpelBelBestaat(XmlNode curNode, string belID)
        {
            bool bestaat = false;
            if (curNode != null)
            {
                XmlElement sectieNode = XmlHelper.GetSectieNode(curNode);
                if (sectieNode != null)
                {
                    XmlNode curBelNode = DefSpelBellen.GetSpelBelNode(sectieNode, belID);
                    bestaat = bestaat || (curBelNode != null);
                }
                else
                {
                    XmlElement root = curNode.OwnerDocument.DocumentElement;
                    XmlNode curBelNode = XmlHelper.GetChildNode(root, "SpelBellen", "ID", belID);
                    bestaat = bestaat || (curBelNode != null);
                }
            }
            return bestaat;
        }
    }

    public class MigratorSpel : MigratorSpelBase
    {
        /// <summary>
        /// ShowCase elements are removed by MigreerShowCase; TestWaarde is renamed to GrensWaarde
        /// on LevelEinde.
        /// </summary>
        const string cNdShowCase = "ShowCase";
        const string cAttTestWaarde = "TestWaarde";

        /// <summary>
        /// Base file names of three-part images combined by CombineerPlaatjes.
        /// </summary>
        public const string mcSpelerAchterKant = "SpelerAchterkant";
        public const string mcSpelerRand = "SpelerRand";

        /// <summary>
        /// Returns true only if every Sectie already had a SpelerTemplate under Spelers before this
        /// step, and also when there are no sections; false means at least one template was moved
        /// or added. In each section the obsolete template node is dropped when Spelers already has
        /// a SpelerTemplate, otherwise it is moved under Spelers and renamed; a default
        /// SpelerTemplate is then created if one is still missing.
        /// </summary>
        private bool MigreerOudeSpelerTemplates(XmlElement root, MigratorData data)
        {
            data.RegisterSection("Migreer oude speler-templates (Sectie/Speler).");
            bool bExtraAttributenControleren = true;
            string xPad = "//Sectie";
            XmlNodeList nl = root.SelectNodes(xPad);
            foreach (XmlNode sectieNode in nl)
            {
                // Checked before the section is changed, so a template moved or created below does
                // not count.
                bExtraAttributenControleren = bExtraAttributenControleren && (sectieNode.SelectNodes("Spelers//SpelerTemplate").Count > 0);
                XmlElement spelersNode = CreateSpelersNodeIfNotExists(sectieNode, data);
                XmlNode obsoleteTemplateNode = sectieNode.SelectSingleNode(DefSpeler.mcTemplateNaamObsolete);
                if (obsoleteTemplateNode != null)
                {
                    if (spelersNode.SelectSingleNode("SpelerTemplate") != null)
                    {
                        data.RegisterNodeComment(obsoleteTemplateNode, "Deze \"oude\" template (node) is verwijderd.");
                        sectieNode.RemoveChild(obsoleteTemplateNode);
                    }
                    else
                    {
                        data.RegisterNodeComment(obsoleteTemplateNode, "Verplaatst naar Sectie/Spelers/SpelerTemplate");
                        sectieNode.RemoveChild(obsoleteTemplateNode);
                        spelersNode.AppendChild(obsoleteTemplateNode);
                        // The element is renamed by text replacement over the whole Spelers
                        // InnerXml: "<Old" becomes "<New" for opening tags and "Old>" becomes
                        // "New>" for closing ones. Assigning InnerXml rebuilds all children of
                        // Spelers, so references to earlier child nodes no longer point into the
                        // document.
                        string tekst = spelersNode.InnerXml;
                        string verwijder = "<" + DefSpeler.mcTemplateNaamObsolete;
                        string invul = "<" + DefSpeler.ndSpelerTemplate;
                        tekst = tekst.Replace(verwijder, invul);
                        verwijder = DefSpeler.mcTemplateNaamObsolete + ">";
                        invul = DefSpeler.ndSpelerTemplate + ">";
                        tekst = tekst.Replace(verwijder, invul);
                        spelersNode.InnerXml = tekst;
                    }
                }
                bool bCreated;
                XmlHelper.CreateChildNodeIfNotExists(spelersNode, DefSpeler.ndSpelerTemplate, out bCreated);
                if (bCreated)
                {
                    data.RegisterNodeComment(sectieNode, "Default Spelers/SpelerTemplate-node toegevoegd.");
                }
                // Runs once per section, so one "Wijzigingen" line is written for every Sectie.
                data.CloseSection();
            }
            // The manual checks go into the summary only when templates were moved or added.
            if (!bExtraAttributenControleren)
            {
                data.RegisterSumLine("SpelerTemplate(s) toegevoegd.");
                data.RegisterSumLine(" - Controleer coordinaten lampjes (y = 363, 398, etc.)");
                data.RegisterSumLine(" - Controleer coordinaten randplaatje ( y = 206, 224, etc.)");
                data.RegisterSumLine(" - Controleer lettersizes en posities van de opties (en andere teksten).");
                data.RegisterSumLine("     Bijvoorbeeld op rootniveau: Vraag_FontSize=\"18\" Optie_FontSize=\"18\" Uitleg_FontSize=\"18\" ");
                data.RegisterSumLine("");
            }
            return bExtraAttributenControleren;
        }
        /// <summary>
        /// For every SpelerTemplate in the document this removes LampPaar, then writes the defaults
        /// of DefContentVlak, DefTemplateSpelerLampen, DefTemplateElastiek and DefTemplatePlaatje.
        /// When nieuweTemplates is true it also tries to add a score display and SpelTeller. The
        /// summary explains the counters only if at least one SpelTeller was created.
        /// </summary>
        private void UpdateSpelerTemplates(XmlNode root, MigratorData data, bool nieuweTemplates)
        {
            data.RegisterSection("Update SpelerTemplate nodes. (Sectie/Spelers/SpelerTemplate)");
            string xPad = "//" + DefSpeler.ndSpelerTemplate;
            XmlNodeList nl = root.SelectNodes(xPad);
            bool bDisplaysToegevoegd = false;
            foreach (XmlNode node in nl)
            {
                XmlElement templateElement = node as XmlElement;
                if (templateElement != null)
                {
                    XmlNode verwijderNode = templateElement.SelectSingleNode("LampPaar");
                    if (verwijderNode != null)
                    {
                        data.RegisterNodeComment(verwijderNode, "Deze node is verwijderd. Let op: mogelijk verlies aan layout.");
                        templateElement.RemoveChild(verwijderNode);
                    }
                    DefContentVlak.WriteDefaults(templateElement, data);
                    DefTemplateSpelerLampen.WriteDefaults(templateElement, data);
                    DefTemplateElastiek.WriteDefaults(templateElement, data);
                    DefTemplatePlaatje.WriteDefaults(templateElement, data);
                    // The call stands first in the OR so it runs for every template, even after an
                    // earlier one returned true.
                    bDisplaysToegevoegd = (AddDisplayToTemplate(templateElement, nieuweTemplates, data) || bDisplaysToegevoegd);
                }
            }
            if (bDisplaysToegevoegd)
            {
                data.RegisterSumLine("Voor het tonen van speler-scores zijn display(s) en spelteller(s) gecreeerd.");
                data.RegisterSumLine("Deze spelteller(s) zijn vanaf versie 4.0  het alternatief voor de systeemteller: ScoreSpeler.");
                data.RegisterSumLine("Opmerking: spelteller(s) zijn ook het alternatief voor de obsolete tellers: ");
                data.RegisterSumLine(" - ScoreTeller");
                data.RegisterSumLine(" - VraagTeller");
                data.RegisterSumLine(" - AntwoordTeller");
                data.RegisterSumLine(" - GroepTeller");

            }
        }
        /// <summary>
        /// Converts each of the two known bell directories into bell definitions per section,
        /// provided the directory exists and root does not already use it: KwizzLib.BelDir gets the
        /// event BesteAntwoord and KwizzLib.EindBelDir gets Winnaar.
        /// </summary>
        private void MigreerBellen(XmlElement root, MigratorData data)
        {
            //  Rundende oude bellen
            //  migreren ook als zij niet gebruikt worden, om verwarring te voorkomen bij een later
            //  handmatig gebruik ervan.
            AppStarter starter = new AppStarter();
            starter.Init();
            bool bGevonden = false;
            data.RegisterSection("Migreer bel animaties:");
            if (Directory.Exists(KwizzLib.BelDir))
            {
                if (!Migrator.BelDirInUse(root, KwizzLib.BelDir))
                {
                    data.RegisterInfo("Einde-vraag-bellen gevonden.");
                    MigreerBellen(root, data, KwizzLib.BelDir, enumSpelBellenEvent.BesteAntwoord);
                    bGevonden = true;
                }
            }
            if (Directory.Exists(KwizzLib.EindBelDir))
            {
                if (!Migrator.BelDirInUse(root, KwizzLib.EindBelDir))
                {
                    data.RegisterInfo("Einde-kwis-bellen gevonden.");
                    MigreerBellen(root, data, KwizzLib.EindBelDir, enumSpelBellenEvent.Winnaar);
                }
            }
            if (!bGevonden)
            {
                data.RegisterInfo("0 migraties uitgevoerd.");
            }
        }
        /// <summary>
        /// For each section from GetSectionsWithNonEmptyLevels, this builds parameters matching the
        /// event and creates a bell definition for dirPad. It then adds the bell's code to
        /// SpelBelCodes on every SpelerTemplate below the section, skipping templates that already
        /// hold it. Other event values leave pars null.
        /// </summary>
        private void MigreerBellen(XmlElement root, MigratorData data, string dirPad, enumSpelBellenEvent eventType)
        {
            //  Roept:
            //      Migrator.CreateSpelBelDef
            //      Migrator.SetOrAddCodeToAttribute
            List<XmlNode> secties = Migrator.GetSectionsWithNonEmptyLevels(root);
            foreach (XmlNode sectieNode in secties)
            {
                BelPars pars = null;
                if (eventType == enumSpelBellenEvent.BesteAntwoord)
                {
                    pars = GetBelPars(sectieNode);
                }
                else if (eventType == enumSpelBellenEvent.Winnaar)
                {
                    pars = GetEindBelPars(sectieNode);
                }
                string belCode = Migrator.CreateSpelBelDef(sectieNode, dirPad, true, eventType.ToString(), "speler", 0, pars);
                data.RegisterNodeComment(sectieNode, "Spelbeldefinitie gecreeerd: " + Lib.Kootjes(belCode));
                XmlNodeList templateNodes = sectieNode.SelectNodes(".//SpelerTemplate");
                foreach (XmlNode templateNode in templateNodes)
                {
                    // Logged only when the attribute actually changed, as the return value
                    // reports.
                    if (Migrator.SetOrAddCodeToAttribute(templateNode, "SpelBelCodes", belCode, true))
                    {
                        data.RegisterNodeComment(templateNode, "Belcode " + Lib.Kootjes(belCode) + " toegevoegd aan het attribuut: SpelBelCodes");
                    }
                }
            }
        }
        /// <summary>
        /// Parameters come from the Bellen of KwizzLib.BelDir, adjusted by SetWolk with the radius
        /// from GetBelStraal and the value 2.
        /// </summary>
        private static BelPars GetBelPars(XmlNode sectieNode)
        {
            Bellen stdBellen = new Bellen(KwizzLib.BelDir);
            double belStraal = GetBelStraal(sectieNode);
            stdBellen.Pars.SetWolk(belStraal, 2);
            return stdBellen.Pars;
        }
        /// <summary>
        /// Built like GetBelPars, but for KwizzLib.EindBelDir with SetWolk value 5. It then sets 50
        /// bells, a radius variation of 5% of Straal as it stands after SetWolk, a bell width of
        /// half the radius, and rotation values of 180 and 360. For a radius of 336, BelBreedte
        /// becomes 168.
        /// </summary>
        private static BelPars GetEindBelPars(XmlNode sectieNode)
        {
            Bellen stdBellen = new Bellen(KwizzLib.EindBelDir);
            double belStraal = GetBelStraal(sectieNode);
            stdBellen.Pars.SetWolk(belStraal, 5);
            stdBellen.Pars.AantalBellen = 50;
            stdBellen.Pars.VariatieStraal = 0.05 * stdBellen.Pars.Straal;
            stdBellen.Pars.BelBreedte = 0.5 * belStraal;
            stdBellen.Pars.VariatieRotatieHoek = 180;
            stdBellen.Pars.RotatieHoek = 360;
            return stdBellen.Pars;
        }
        /// <summary>
        /// Averages Breedte over the Actief nodes (300 when absent) and takes DefinitieBreedte from
        /// the first SpelerTemplate (448 when absent). Both XPaths start with "//", so they search
        /// the whole document the section belongs to. Multiplying and dividing by the average
        /// cancel, so the result is 0.75 times the template width: a width of 448 gives 336
        /// whatever the Actief widths are, as long as their average is not zero.
        /// </summary>
        private static double GetBelStraal(XmlNode sectieNode)
        {
            double actiefBreedte = 300;
            string xpad = "//Actief";
            XmlNodeList nl = sectieNode.SelectNodes(xpad);
            int actiefAantal = nl.Count;
            if (actiefAantal > 0)
            {
                double som = 0;
                foreach (XmlNode node in sectieNode.SelectNodes(xpad))
                {
                    som += XmlHelper.GetDoubleAttributeValue(node, "Breedte", 300.0);
                }
                actiefBreedte = som / actiefAantal;
            }
            double templateBreedte = 448;
            xpad = "//SpelerTemplate";
            nl = sectieNode.SelectNodes(xpad);
            if (nl.Count > 0)
            {
                XmlNode templateNode = nl[0];
                templateBreedte = XmlHelper.GetDoubleAttributeValue(templateNode, "DefinitieBreedte", 448.0);
            }
            return 0.75 * (templateBreedte / actiefBreedte) * actiefBreedte;
        }

        /// <summary>
        /// The order matters. Templates are moved or created before UpdateSpelerTemplates works on
        /// them, VerwijderTekenBreedte writes the Actief widths that GetBelStraal later averages,
        /// and MigreerBellen adds codes to the finished templates. The result of
        /// MigreerOudeSpelerTemplates is negated, so displays and SpelTellers are added only when
        /// some section lacked a template.
        /// </summary>
        public override void StartSpecializedActions(XmlElement root, MigratorData data)
        {
            base.StartSpecializedActions(root, data);
            // Overwrites any existing AchtergrondDir on the root.
            root.SetAttribute("AchtergrondDir", Obraro.DefItem.ContentDir);
            // Works only on image files in the work directory, not on the XML.
            CombineerPlaatjes(data);
            data.RegisterSection("Migreer historische font-namen.");
            Migrator.RenameAttributes(root, "Vraag", "FontName", "FontFace", data);
            Migrator.RenameAttributes(root, "Item", "FontName", "FontFace", data);
            Migrator.RenameAttributes(root, "Uitleg", "FontName", "FontFace", data);
            Migrator.RenameAttributes(root, "Optie", "FontName", "FontFace", data);
            Migrator.RenameAttributes(root, "Vraag", "ForeColor", "FontKleur", data);
            Migrator.RenameAttributes(root, "Item", "ForeColor", "FontKleur", data);
            Migrator.RenameAttributes(root, "Uitleg", "ForeColor", "FontKleur", data);
            Migrator.RenameAttributes(root, "Optie", "ForeColor", "FontKleur", data);
            data.CloseSection();
            data.RegisterSection("Verwijder obsolete attributen.");
            Migrator.RemoveAttribute(root, "Herhaling", "Layout", data);
            data.CloseSection();
            CreateLaagDefinities(root, data);
            CreateWielDefinities(root, data);
            bool nieuweTemplates = MigreerOudeSpelerTemplates(root, data);
            UpdateSpelerTemplates(root, data, !nieuweTemplates);
            CreateSpelerInstances(root, data);
            VerwijderTekenBreedte(root, data);

            data.RegisterSection("Migreer leveleinden:");
            // RenameAttributes returns the number of renamed attributes; any nonzero count adds a
            // warning to the summary.
            int makeAantal = Migrator.RenameAttributes(root, "LevelEinde", cAttTestWaarde, "GrensWaarde", data);
            if (makeAantal > 0)
            {
                data.RegisterSumLine("Er is " + makeAantal + " keer een leveleinde gevonden met attribuut " + Lib.Kootjes(cAttTestWaarde) + ".");
                data.RegisterSumLine("Controleer deze leveleinden. Waarschijnlijk is er een conflict tussen gebruik van SpelTellers vs gebruik van TellerID's.");
                data.RegisterSumLine("");
            }
            data.RegisterInfo(makeAantal.ToString() + " migraties uitgevoerd.");
            MigreerBellen(root, data);
            MigreerShowCase(root, data);
        }
        /// <summary>
        /// Looks under StartupPars.DataDir, unlike GetPadForPart and GetPadInSystemDir, which look
        /// under the work directory's Resources folder.
        /// </summary>
        public static bool FileInSystemDir(string fileName)
        {
            string dir = Path.Combine(StartupPars.DataDir, DefSpeler.SystemDir);
            string pad = Path.Combine(dir, fileName);
            return File.Exists(pad);
        }
        /// <summary>
        /// Returns the existing Spelers child or a new one created at position 0, and logs only a
        /// creation.
        /// </summary>
        private static XmlElement CreateSpelersNodeIfNotExists(XmlNode sectieNode, MigratorData data)
        {
            bool bCreated;
            XmlElement spelersNode = XmlHelper.CreateChildNodeIfNotExists(sectieNode, "Spelers", 0, out bCreated);
            if (bCreated)
            {
                data.RegisterNodeComment(sectieNode, "Spelers-node toegevoegd.");
            }
            return spelersNode;
        }
        /// <summary>
        /// Ensures every Sectie has a Spelers node and lets DefSpelerInstance write its defaults
        /// there.
        /// </summary>
        private static void CreateSpelerInstances(XmlNode root, MigratorData data)
        {
            data.RegisterSection("Create Speler instances.");
            string xPad = "//Sectie";
            XmlNodeList nl = root.SelectNodes(xPad);
            foreach (XmlNode sectieNode in nl)
            {
                XmlElement spelersNode = CreateSpelersNodeIfNotExists(sectieNode, data);
                DefSpelerInstance.WriteDefaults(spelersNode, data);
            }
        }
        /// <summary>
        /// For each SpelerTemplate whose width from DefSpeler.GetUnscaledBreedte differs from 300,
        /// this sets Breedte on every Spelers/Speler/Actief element in its section to that width.
        /// It then removes TekenBreedte from all SpelerTemplate nodes and logs both counts. For
        /// example, a template of width 448 sets Breedte to 448 on each Actief of its section.
        /// </summary>
        private void VerwijderTekenBreedte(XmlNode root, MigratorData data)
        {
            data.RegisterSection("Verwijder tekenbreedte.");
            int makeAantalBreedteAanpassingen = 0;
            string xPad = "//" + DefSpeler.ndSpelerTemplate;
            XmlNodeList nl = root.SelectNodes(xPad);
            foreach (XmlNode node in nl)
            {
                XmlElement templateElement = node as XmlElement;
                if (templateElement != null)
                {
                    double templateBreedte = DefSpeler.GetUnscaledBreedte(node);
                    if (templateBreedte != 300.0)
                    {
                        XmlElement sectieNode = XmlHelper.GetSectieNode(templateElement);
                        if (sectieNode != null)
                        {
                            string deActievenPad = "Spelers/Speler/Actief";
                            XmlNodeList deActiefNodes = sectieNode.SelectNodes(deActievenPad);
                            foreach (XmlNode deActiefNode in deActiefNodes)
                            {
                                XmlElement deActiefElem = deActiefNode as XmlElement;
                                if (deActiefElem != null)
                                {
                                    deActiefElem.SetAttribute("Breedte", templateBreedte.ToString());
                                    makeAantalBreedteAanpassingen++;
                                }
                            }
                        }
                    }
                }
            }
            data.RegisterInfo(makeAantalBreedteAanpassingen.ToString() + " keer het attribuut " + Lib.Kootjes("Breedte") + " op een Actief-node aangepast.");
            int makeAantal = Migrator.RemoveAttribute(root, "SpelerTemplate", "TekenBreedte", data);
            data.RegisterInfo(makeAantal.ToString() + " keer het attribuut " + Lib.Kootjes("TekenBreedte") + " verwijderd van een SpelerTemplate-node.");
        }
        /// <summary>
        /// Lets DefLagen write its defaults into every Sectie within one log section.
        /// </summary>
        private static void CreateLaagDefinities(XmlNode root, MigratorData data)
        {
            data.RegisterSection("Laag-plaatjes:");
            string xpad = "//Sectie";
            XmlNodeList nl = root.SelectNodes(xpad);
            foreach (XmlNode sectieNode in nl)
            {
                DefLagen.WriteDefaults(sectieNode, data);
            }
            data.CloseSection();
        }
        /// <summary>
        /// Lets DefWiel write its defaults into every Sectie within one log section.
        /// </summary>
        private static void CreateWielDefinities(XmlNode root, MigratorData data)
        {
            data.RegisterSection("Wiel-configuratie:");
            string xpad = "//Sectie";
            XmlNodeList nl = root.SelectNodes(xpad);
            foreach (XmlNode sectieNode in nl)
            {
                DefWiel.WriteDefaults(sectieNode, data);
            }
            data.CloseSection();
        }

        /// <summary>
        /// Removes every ShowCase element in the document; nothing is logged when there is none.
        /// </summary>
        private void MigreerShowCase(XmlNode root, MigratorData data)
        {
            // The nodes are copied into a list first, so removing them does not disturb the node
            // list being walked; each node is logged before it leaves the tree.
            List<XmlNode> nodeList = root.SelectNodes("//" + cNdShowCase).Cast<XmlNode>().ToList();
            if (nodeList.Count() > 0)
            {
                data.RegisterSection("Migreer ShowCase:");
                data.RegisterInfo("(Eerste versie van spel waarschijnlijk ouder dan 2.0.)");
                while (nodeList.Count() > 0)
                {
                    XmlNode node = nodeList.First();
                    data.RegisterNodeComment(node, "ShowCase node verwijderd.");
                    nodeList.RemoveAt(0);
                    XmlHelper.RemoveNodeFromParent(node);
                }
            }
        }
        /// <summary>
        /// Acts only when nieuweTemplates is true. The base ID is built from the section's index,
        /// so index 2 gives "gst2-score", and the display is created through
        /// DefTemplateTellerDisplay. If that returns a node and the section has no SpelTeller with
        /// this BasisID, a SpelTeller for ScoreBehaald in group Speler is inserted as the section's
        /// first child. Returns true only when a SpelTeller was created.
        /// </summary>
        private static bool AddDisplayToTemplate(XmlElement element, bool nieuweTemplates, MigratorData data)
        {
            bool extrasOpgeslagen = false;
            if (nieuweTemplates)
            {
                XmlElement sectieNode = XmlHelper.GetSectieNode(element);
                int spelerId = XmlHelper.GetNodeIndex(sectieNode, true);
                string basisId = "gst" + spelerId.ToString() + "-score";
                XmlElement displayNode = Obraro.DefTemplateTellerDisplay.CreateDefault(element, data, basisId);
                if (displayNode != null)
                {
                    XmlElement spelTellerNode = DefSpelTeller.GetSpelTellerNode(sectieNode, basisId) as XmlElement;
                    if (spelTellerNode == null)
                    {
                        spelTellerNode = XmlHelper.CreateChildNodeAtPos(sectieNode, DefSpelTeller.ndSpelTeller, 0) as XmlElement;
                        spelTellerNode.SetAttribute("BasisID", basisId);
                        spelTellerNode.SetAttribute("Event", enumSpelTellerEvent.ScoreBehaald.ToString());
                        spelTellerNode.SetAttribute("GroepNaam", "Speler");
                        string info = "Voor het tonen van de spelerscore is de SpelTeller met basisID=" + Lib.Kootjes(basisId) + " gecreeerd.";
                        data.RegisterNodeComment(sectieNode, info);
                        extrasOpgeslagen = true;
                    }
                }
            }
            return extrasOpgeslagen;
        }
        /// <summary>
        /// Builds SpelerAchterkant.png and four SpelerRand_N.png images from their _T, _M and _B
        /// parts, adding a blank summary line after each group that produced an image. SpelerRand_1
        /// and SpelerRand_2 share the middle part _M_1.
        /// </summary>
        private void CombineerPlaatjes(MigratorData data)
        {
            string corpusPad = CreatePlaatje(mcSpelerAchterKant, "_T", "_M", "_B", mcSpelerAchterKant, ".png", data);
            if (!string.IsNullOrEmpty(corpusPad))
            {
                data.RegisterSumLine("");
            }
            string oudSpelerRandPad = CreatePlaatje(mcSpelerRand, "_T_1", "_M_1", "_B_1", "SpelerRand_1", ".png", data);
            string nieuwSpelerRandPad = CreatePlaatje(mcSpelerRand, "_T_2", "_M_1", "_B_2", "SpelerRand_2", ".png", data);
            string jury1RandPad = CreatePlaatje(mcSpelerRand, "_T_3", "_M_3", "_B_3", "SpelerRand_3", ".png", data);
            string jury2RandPad = CreatePlaatje(mcSpelerRand, "_T_4", "_M_4", "_B_4", "SpelerRand_4", ".png", data);
            if (!string.IsNullOrEmpty(oudSpelerRandPad)
                || !string.IsNullOrEmpty(nieuwSpelerRandPad)
                || !string.IsNullOrEmpty(jury1RandPad)
                || !string.IsNullOrEmpty(jury2RandPad))
            {
                data.RegisterSumLine("");
            }
            // SpelerRand.png is copied from SpelerRand_1.png only when it is missing and
            // SpelerRand_1.png was created in this run; a SpelerRand_1.png that already existed
            // yields an empty path from CreatePlaatje and no copy.
            string introSpelerRandPad = GetPadInSystemDir(data, "SpelerRand.png");
            if (!File.Exists(introSpelerRandPad))
            {
                if (!string.IsNullOrEmpty(oudSpelerRandPad))
                {
                    File.Copy(oudSpelerRandPad, introSpelerRandPad);
                    string info = Path.GetFileName(oudSpelerRandPad) + " gekopieerd naar " + Path.GetFileName(introSpelerRandPad);
                    data.RegisterSumLine(info);
                    data.RegisterSumLine("");
                }
            }
        }
        /// <summary>
        /// Returns the path of the newly written target, or an empty string when the target already
        /// exists or any of the three parts is missing. For basis SpelerRand, parts _T_1, _M_1 and
        /// _B_1, target SpelerRand_1 and .png, it reads SpelerRand_T_1.png, SpelerRand_M_1.png and
        /// SpelerRand_B_1.png and writes SpelerRand_1.png in the same directory.
        /// </summary>
        private string CreatePlaatje(string basis, string t, string m, string b, string target, string ext, MigratorData data)
        {
            string nieuwPad = string.Empty;
            string targetPad = GetPadForPart(target, "", ext, data);
            if (!System.IO.File.Exists(targetPad))
            {
                string padT = GetPadForPart(basis, t, ext, data);
                string padM = GetPadForPart(basis, m, ext, data);
                string padB = GetPadForPart(basis, b, ext, data);
                if (File.Exists(padT) && File.Exists(padM) && File.Exists(padB))
                {
                    BitmapImage tImage = Lib.Images.LeesBitmapImage(padT);
                    BitmapImage mImage = Lib.Images.LeesBitmapImage(padM);
                    BitmapImage bImage = Lib.Images.LeesBitmapImage(padB);
                    // All three parts are scaled to the widest one so they line up in a single
                    // column.
                    double breedte = Math.Max(tImage.Width, Math.Max(mImage.Width, bImage.Width));
                    Image tfoto = new Image { Source = tImage };
                    Lib.Images.SchaalImage(tfoto, breedte);
                    Image mfoto = new Image { Source = mImage };
                    Lib.Images.SchaalImage(mfoto, breedte);
                    Image bfoto = new Image { Source = bImage };
                    Lib.Images.SchaalImage(bfoto, breedte);
                    // Neighbouring parts overlap by one pixel at each of the two seams, hence
                    // minus 2. With heights 20, 100 and 20 the canvas is 138 high, the middle part
                    // spans 19 to 119 and the bottom part spans 118 to 138.
                    double hoogte = tfoto.Height + mfoto.Height + bfoto.Height - 2;
                    Canvas canvas = new Canvas { Width = breedte, Height = hoogte };
                    Lib.Controls.SetCenter(tfoto, new System.Windows.Point(0.5 * breedte, 0.5 * tfoto.Height));
                    Lib.Controls.SetCenter(mfoto, new System.Windows.Point(0.5 * breedte, 0.5 * mfoto.Height + tfoto.Height - 1));
                    Lib.Controls.SetCenter(bfoto, new System.Windows.Point(0.5 * breedte, 0.5 * bfoto.Height + mfoto.Height + tfoto.Height - 2));
                    canvas.Children.Add(tfoto);
                    canvas.Children.Add(mfoto);
                    canvas.Children.Add(bfoto);
                    RenderTargetBitmap bounds = Lib.Images.CreatePlaatje(canvas, breedte, hoogte);
                    // FileMode.Create would replace an existing file, though the target was
                    // checked to be absent above.
                    using (FileStream targetFile = new FileStream(targetPad, FileMode.Create))
                    {
                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                        encoder.Interlace = PngInterlaceOption.On;
                        encoder.Frames.Add(BitmapFrame.Create(bounds));
                        encoder.Save(targetFile);
                    }
                    string tFileName = System.IO.Path.GetFileName(padT);
                    string mFileName = System.IO.Path.GetFileName(padM);
                    string bFileName = System.IO.Path.GetFileName(padB);
                    string neFileName = System.IO.Path.GetFileName(targetPad);
                    string info = tFileName + ", " + mFileName + " en " + bFileName + " gecombineerd tot: " + neFileName;
                    data.RegisterSumLine(info);
                    nieuwPad = targetPad;
                }
            }
            return nieuwPad;
        }
        /// <summary>
        /// Builds WerkDir/Resources/DefSpeler.SystemDir/basis+part+extensie; an empty part gives
        /// the plain base name.
        /// </summary>
        private string GetPadForPart(string basis, string part, string extensie, MigratorData data)
        {
            string bestand = basis + part + extensie;
            string padString = Path.Combine(data.WerkDir, "Resources", DefSpeler.SystemDir, bestand);
            return padString;
        }
        private string GetPadInSystemDir(MigratorData data, string fileName)
        {
            string padString = Path.Combine(data.WerkDir, "Resources", DefSpeler.SystemDir, fileName);
            return padString;
        }
    }
}

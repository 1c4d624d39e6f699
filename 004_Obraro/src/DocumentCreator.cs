/*
 * Builds a single HTML help page from the metadata that MetaAppInfo.Create returns, as an
 * XmlDocument, and writes it to disk. CreateDocument picks the output path and serializes the tree
 * that CreateDoc assembles. CreateDoc adds a head with a stylesheet, a title block with version
 * info, quick links and a contents list, then one chapter per enumMetaSectie value. The contents
 * list and the chapters walk the same enum in the same order and use the same _deelStart and
 * anchor-name lookups, so each contents link lands on a chapter written later in the same body.
 * The application-start paragraphs ("3.n") and the parameter tables are reached through the
 * sections' own writer methods.
 */
using System;
using System.IO;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        private const string mcHelpFile = "Help.html";

        /// <summary>Maak documentatie in de standaard directory. Zie <see cref="StartupPars"/></summary>
        /// <returns>pad van het gegenereerde bestand</returns>
        public static string CreateDocument()
        {
            // Uses the output directory held in StartupPars, so that value must be set before this
            // overload is called.
            return CreateDocument(StartupPars.OutPutDir);
        }

        /// <summary>maak document mbv de opgegeven cdirectory</summary>
        /// <param name="dirPad">output directory</param>
        /// <returns>pad van het gegenereerde document</returns>
        public static string CreateDocument(string dirPad)
        {
            XmlDocument vDoc = new XmlDocument();
            // The same MetaAppInfo instance supplies the file name here and all page content
            // below, so both come from one snapshot of the metadata.
            MetaAppInfo ai = MetaAppInfo.Create();
            // The name is the work name plus a fixed suffix, e.g. a WerkNaam of "Trein" gives
            // "Trein_Help.html" inside dirPad.
            string fileName = ai.WerkNaam + "_Help.html";
            string fullName = Path.Combine(dirPad, fileName);
            // Two-space indentation and CRLF line ends; NewLineHandling.Replace also rewrites line
            // breaks inside text content to the NewLineChars value.
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = true,
                IndentChars = "  ",
                NewLineChars = "\r\n",
                NewLineHandling = NewLineHandling.Replace
            };

            // XmlWriter.Create with a path creates the file and replaces one that already exists;
            // the using block disposes the writer, which flushes the output before the path is
            // returned.
            using (XmlWriter writer = XmlWriter.Create(fullName, settings))
            {
                XmlDocument doc = CreateDoc(ai);
                // WriteContentTo writes only the document's child nodes, and CreateDoc adds no XML
                // declaration, so the file starts directly with the html element.
                doc.WriteContentTo(writer);
            }
            // The returned path is the combined path as built above; it is absolute only if dirPad
            // was absolute.
            return fullName;
        }

        /// <summary>
        /// Assembles the whole page tree in memory; nothing is written to disk here, so a failure
        /// in any section writer leaves no partial file behind.
        /// </summary>
        private static XmlDocument CreateDoc(MetaAppInfo appInfo)
        {
            XmlDocument vDoc = new XmlDocument();

            // The html element is the document's only root element; every other node hangs below
            // it.
            XmlElement vHtml = vDoc.CreateElement("html");
            vDoc.AppendChild(vHtml);
            XmlElement header = vDoc.CreateElement("head");
            // The stylesheet goes into the head element before the head is attached; the order of
            // attaching has no effect on the resulting tree.
            HtmlHelper.AddStyleSheet(header);
            vHtml.AppendChild(header);
            XmlElement body = vDoc.CreateElement("body");
            vHtml.AppendChild(body);

            // Title block: the work name as h1, followed by the game and generic version lines.
            XmlElement div = HtmlHelper.AddDiv(body);
            HtmlHelper.AddHeaderTekst(div, "h1", appInfo.WerkNaam);
            WriteSectieAppInfo(div, appInfo);

            // Quick links and contents come before any chapter so they appear at the top of the
            // body.
            MaakQuickLinks(body);
            MaakInhoud(body);

            // Enum.GetValues yields the values in ascending numeric order, so the chapter order
            // follows the enum's numbering rather than its declaration order, and matches the
            // order MaakInhoud uses.
            foreach (enumMetaSectie sectie in Enum.GetValues(typeof(enumMetaSectie)))
            {
                // A section that is a key in _deelStart opens a new part; the part heading is
                // written just before that section's chapter, and MaakInhoud checks the same key
                // so the contents show the part at the same place.
                if (_deelStart.ContainsKey(sectie))
                {
                    var deel = _deelStart[sectie];
                    WriteDeelStart(body, deel);
                }

                // Every enum value gets a chapter heading, even one that has no matching writer in
                // MaakHoofdstuk.
                MaakHoofdstuk(body, sectie, appInfo);
            }
            return vDoc;
        }

        /// <summary>
        /// Writes the contents list: part headings at tab level 1, a link per section at tab level
        /// 2, and for some sections a list of their sub-entries. It returns the div that holds the
        /// list; CreateDoc does not use that return value.
        /// </summary>
        private static XmlElement MaakInhoud(XmlElement parent)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddHeaderTekst(div, "H2", "Inhoud:");
            // Same iteration and same _deelStart test as the chapter loop in CreateDoc, which
            // keeps the contents in step with the chapters.
            foreach (enumMetaSectie sectie in Enum.GetValues(typeof(enumMetaSectie)))
            {
                if (_deelStart.ContainsKey(sectie))
                {
                    AddTab(div, 1);
                    var deel = _deelStart[sectie];
                    // The part line is an H3 of the form "=== title ===", with the title being a
                    // link built from _deelTitles for that part.
                    var h3 = HtmlHelper.AddHeaderTekst(div, "H3", "=== ");
                    AddLinkToDeel(h3, _deelTitles[deel], deel);
                    HtmlHelper.AddTekst(h3, " ===", true);
                }

                // Tab als sub-hoofdstuk
                var subDiv = AddTab(div, 2);
                // The anchor name comes from the same GetAnchorNameFromSectie call that
                // MaakHoofdstuk uses for its anchor point, so the link and its target always
                // agree; the title carries the same number as the chapter heading.
                string anker = GetAnchorNameFromSectie(sectie);
                string titel = GetSectieTitel(sectie);
                HtmlHelper.AddAncherLink(subDiv, anker, titel);
                HtmlHelper.AddLineBreak(subDiv);

                // Paragrafen bij zekere secties.
                if (sectie == enumMetaSectie.LevelEinden)
                {
                    // Sub-entry lists are appended to the outer div, not to subDiv, so they follow
                    // the section link; each is closed with a line break.
                    WriteLevelEindeInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }
                if (sectie == enumMetaSectie.Tools)
                {
                    WriteToolsInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }
                if (sectie == enumMetaSectie.ToolConcepts)
                {
                    WriteToolConceptsInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }
                if (sectie == enumMetaSectie.Voorwerpen)
                {
                    WriteVoorwerpInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }
                if (sectie == enumMetaSectie.PopUpImages)
                {
                    WritePopUpImageInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }
                if (sectie == enumMetaSectie.SpelTellers)
                {
                    WriteSpelTellerInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }
                if (sectie == enumMetaSectie.XamlFiles)
                {
                    WriteXamlInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }
                if (sectie == enumMetaSectie.XamlFilesObsolete)
                {
                    WriteXamlObsoleteInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }
                if (sectie == enumMetaSectie.ApplicatieParameters)
                {
                    WriteApplicatieParametersInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }
                if (sectie == enumMetaSectie.FileSystem)
                {
                    WriteFileSystemInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }
            }
            // A trailing break separates the contents block from the first chapter.
            HtmlHelper.AddLineBreak(div);
            return div;
        }


        /// <summary>
        /// Writes a chapter: anchor point and numbered h2 inside a new div, then the section body
        /// through the matching writer. The body writers receive parent, not div, so the body is
        /// added as siblings after the heading div rather than inside it.
        /// </summary>
        private static XmlElement MaakHoofdstuk(XmlElement parent, enumMetaSectie sectie, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);
            string anker = GetAnchorNameFromSectie(sectie);
            // This anchor point is the target of the contents link built in MaakInhoud for the
            // same section.
            HtmlHelper.AddAncherPoint(div, anker);
            var p = HtmlHelper.AddHeaderTekst(div, "h2", GetSectieTitel(sectie));
            HtmlHelper.AddTekst(p, "  (");
            // The "(<)" link after the title jumps back to the contents anchor.
            HtmlHelper.AddAncherLink(p, GetAnchorNameInhoud(), "<");
            HtmlHelper.AddTekst(p, ")");


            // One branch per section; a value with no branch here produces only the heading, and
            // the order of the tests has no effect because each compares against a single value.
            if (sectie == enumMetaSectie.ActionStrings)
            {
                WriteSectieAttActionString(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.Vullen)
            {
                WriteSectieVullen(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.ConfigStructure)
            {
                WriteSectieConfigStructure(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.Constanten)
            {
                WriteSectieAttConstanten(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.DataPad)
            {
                WriteSectieDataPad(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.DataType)
            {
                WriteSectieAttDataType(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.FileSystem)
            {
                WriteSectieFileSystem(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.GeluidCall)
            {
                WriteSectieAttGeluidCall(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.Geluiden)
            {
                WriteSectieGeluid(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.InterneMaat)
            {
                WriteSectieInterneMaat(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.InvoerPad)
            {
                WriteSectieInvoerPad(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.KnopActies)
            {
                WriteSectieAttKnopActie(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.LaagInfo)
            {
                // The layer section gets the layer list separately from appInfo, unlike most
                // writers that take only appInfo.
                WriteSectieAttLaag(parent, appInfo.Lagen, appInfo);
            }
            else if (sectie == enumMetaSectie.LevelEinden)
            {
                WriteSectieLevelEinde(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.LevelFasen)
            {
                WriteSectieLevelFasen(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.LevelNavigatie)
            {
                WriteSectieLevelNavigatie(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.LevelOvergang)
            {
                WriteSectieLevelOvergang(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.AttribDefaultConstructie)
            {
                WriteSectieAttribDefaultConstructie(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.OverzichtActionStrings)
            {
                WriteOverzActionStringInfo(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.OverzichtConfigTree)
            {
                // The overview sections receive only the part of appInfo they need: the config
                // root or the data-type list.
                WriteSectieOverzNodeStructuur(parent, appInfo.ConfigRoot);
            }
            else if (sectie == enumMetaSectie.OverzichtDataTypes)
            {
                WriteSectieDataType(parent, appInfo.DataTypes);
            }
            else if  (sectie == enumMetaSectie.OverzichtNodeBeschrijvingen)
            {
                WriteSectieOverzNodeInfo(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.PopUpImageCall)
            {
                WriteSectieAttPopUpImageCall(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.PopUpImages)
            {
                WriteSectiePopUpImages(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.Ranglijst)
            {
                WriteSectieRanglijst(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.ApplicatieParameters)
            {
                WriteSectieStartenApplicatie(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.RootDefinedDirs)
            {
                WriteResourceDirs(parent, appInfo.RootDefinedDirs);
            }
            else if (sectie == enumMetaSectie.ScaleHelper)
            {
                WriteSectieAttScaleHelper(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.Scope)
            {
                WriteSectieScope(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.ScoreCommand)
            {
                WriteSectieScoreCommand(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.ScoreFile)
            {
                WriteSectieScoreFile(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.SpelBellen)
            {
                WriteSectieSpelBellen(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.SpelBellenCall)
            {
                WriteSectieAttSpelBellenCall(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.SpelTellerCall)
            {
                WriteSectieAttSpelTellerCall(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.SpelTellers)
            {
                WriteSectieSpelTellers(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.SpelToelichting)
            {
                WriteSectieSpelToelichting(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.SpelTree)
            {
                WriteSectieSpelTree(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.SysteemWaarden)
            {
                WriteSectieSysteemWaarden(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.TekstControl)
            {
                WriteSectieAttTekstControl(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.TekenBreedte)
            {
                WriteTekenBreedte(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.TellerCases)
            {
                WriteSectieTellerCases(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.TellerDataPadCall)
            {
                WriteSectieAttTellerDataPad(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.Tellers)
            {
                WriteSectieTellerInfo(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.TellerVelden)
            {
                WriteSectieTellerVelden(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.ToolConcepts)
            {
                WriteToolConcepts(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.Tools)
            {
                WriteSectieTools(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.TroubleShooting)
            {
                WriteSectieTroubleShooting(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.Varianten)
            {
                WriteSectieVarianten(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.VersiesSpelGeneriek)
            {
                // Both version sections share one writer; the bool separates the game-specific
                // list (true) from the generic list (false).
                WriteSectieVersie(parent, appInfo.VersiesBasisDeel, false);
            }
            else if (sectie == enumMetaSectie.VersiesSpelSpecifiek)
            {
                WriteSectieVersie(parent, appInfo.VersiesSpelDeel, true);
            }
            else if (sectie == enumMetaSectie.Voorbeelden)
            {
                WriteSectieVoorbeelden(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.Voorwerpen)
            {
                WriteVoorwerpSection(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.XamlBestand)
            {
                WriteSectieAttXamlBestand(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.XamlFiles)
            {
                WriteSectieXaml(parent, appInfo);
            }
            else if (sectie == enumMetaSectie.XamlFilesObsolete)
            {
                WriteSectieXamlObsolete(parent, appInfo);
            }
            // The heading div is returned; CreateDoc does not use it.
            return div;
        }

        private static string GetSectieTitel(enumMetaSectie sectie)
        {
            // The chapter number is the enum's integer value plus one, e.g. a value of 4 gives "5.
            // " followed by the title from _sectieTitles; a value missing from _sectieTitles makes
            // the indexer throw.
            return ((int)sectie + 1).ToString() + ". " + _sectieTitles[sectie];
        }

        /// <summary>Algemene info zoals versie en dergelijke </summary>
        private static void WriteSectieAppInfo(XmlNode parent, MetaAppInfo appInfo)
        {
            // Game version and generic-part version, each as number and date on its own line.
            XmlElement div = HtmlHelper.AddDiv(parent);

            HtmlHelper.AddTekst(div, "Spel-versie: " + appInfo.SpelVersieNummer + " (" + appInfo.SpelVersieDate + ")");
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Generieke deel: " + appInfo.AlgemeenVersieNumber + " (" + appInfo.AlgemeenVersieDate + ")");
            HtmlHelper.AddLineBreak(div);

            // The extra break goes on parent, after the div, to space the version block from what
            // follows.
            HtmlHelper.AddLineBreak(parent);
        }

        // ==================== Allg. applicatie paragraaf ==================

        private static string GetParTitle(enumMetaParAppStart par)
        {
            // A value that matches none of the branches keeps the empty string, so its heading and
            // contents link show only the number.
            string retval = string.Empty;
            if (par == enumMetaParAppStart.Inleiding)
            {
                retval = "Spel-modus en tools";
            }
            else if (par == enumMetaParAppStart.AppInitialisatie)
            {
                retval = "Applicatie intialisatie.";
            }
            else if (par == enumMetaParAppStart.CommandLineArgs)
            {
                retval = "Commandline arguments.";
            }
            else if (par == enumMetaParAppStart.SettingsFile)
            {
                retval = "Settingsfile.";
            }
            else if (par == enumMetaParAppStart.LocatieContent)
            {
                retval = "Locatie content.";
            }
            else if (par == enumMetaParAppStart.ToolOutput)
            {
                retval = "Tool output.";
            }
            else if (par == enumMetaParAppStart.AppMode)
            {
                retval = "AppModes";
            }
            return retval;
        }

        /// <summary>
        /// Lists every enumMetaParAppStart value as a tab-level-3 link under the
        /// ApplicatieParameters contents entry, starting with a line break.
        /// </summary>
        private static void WriteApplicatieParametersInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);
            // Iterates all paragraph values, so a new enum value gets a contents link
            // automatically, with a title only if GetParTitle handles it.
            foreach (enumMetaParAppStart par in Enum.GetValues(typeof(enumMetaParAppStart)))
            {
                XmlElement div2 = AddTab(div, 3);
                string anker = GetAnchorParagraaf(par);
                // The chapter number 3 is fixed in the text, not taken from the section; a
                // paragraph value of 2 gives "3.3 " plus its title, the same text
                // StartAppStartParagraaf writes as the heading.
                string text = 3.ToString() + "." + ((int)par + 1).ToString() + " " + GetParTitle(par);
                HtmlHelper.AddAncherLink(div2, anker, text);
                HtmlHelper.AddLineBreak(div2);
            }
        }

        /// <summary>Start een HTML-paragraaf
        /// Format:
        /// anker
        /// titel in H3</summary>
        private static void StartAppStartParagraaf(XmlNode parent, enumMetaParAppStart paragraaf)
        {
            // Uses the same anchor name and the same "3.n title" text as
            // WriteApplicatieParametersInhoud, so the contents link for this paragraph resolves to
            // this heading.
            string anker = GetAnchorParagraaf(paragraaf);
            string par = GetParTitle(paragraaf);

            // Example: CommandLineArgs with an integer value of 2 would read "3.3 Commandline
            // arguments.".
            string text = 3.ToString() + "." + ((int)paragraaf + 1).ToString() + " " + par;
            HtmlHelper.AddAncherPoint(parent, anker);
            HtmlHelper.AddHeaderTekst(parent, "H3", text);
        }

        /// <summary>
        /// Writes a two-column table (parameter, where it is defined) for the tool modes; the
        /// definition cells link to the application-start paragraphs rather than repeating their
        /// text.
        /// </summary>
        private static void SchrijfTabelToolPars(XmlNode div)
        {
            // Each row is a TabRij with a label cell followed by a definition cell; later cells
            // are filled through the element TabCol returns.
            XmlElement table = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(table, "Tool parameter", "Definitie waarde");

            XmlElement rij = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(rij, "AppMode: Welk tool moet gestart?", true);
            XmlElement tab = HtmlHelper.TabCol(rij);
            // The AppMode row links to two sources, the command-line paragraph and the
            // settings-file paragraph, separated by text added to the same cell.
            AddLinkToParagraaf(tab, "commandline arguments", enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddTekst(tab, ",", true);
            AddLinkToParagraaf(tab, "settingsfile", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(tab, ".", true);

            rij = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(rij, "Input: Wat is content locatie?", true);
            tab = HtmlHelper.TabCol(rij, "Zie ");
            AddLinkToParagraaf(tab, "beslisboom locatie config", enumMetaParAppStart.LocatieContent);

            rij = HtmlHelper.TabRij(table);
            tab = HtmlHelper.TabCol(rij, "Output: Waar worden toolresultaten naartoe geschreven?", true);
            tab = HtmlHelper.TabCol(rij);
            AddLinkToParagraaf(tab, "Tooldirectory in output directory", enumMetaParAppStart.ToolOutput);
            HtmlHelper.AddTekst(tab, ".", true);

            rij = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(rij, "Toolspecifieke parameters.", true);
            tab = HtmlHelper.TabCol(rij, "ToolSpecifieke ");
            // The tool-specific parameters row also points at the SettingsFile paragraph, with the
            // link text naming the start-up node.
            AddLinkToParagraaf(tab, "'opstart-node'", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(tab, " in de settingsfile", true);
            HtmlHelper.AddTekst(tab, ".");
        }

        /// <summary>
        /// Writes the same kind of two-column table for game mode: content location, output
        /// location, start difficulty, start level and screen dimensions.
        /// </summary>
        private static void SchrijfTabelSpelPars(XmlNode div)
        {
            XmlElement table = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(table, "Spel parameter", "Definitie waarde");

            XmlElement rij = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(rij, "Input: Wat is content locatie?", true);
            XmlElement tab = HtmlHelper.TabCol(rij, "Zie ");
            AddLinkToParagraaf(tab, "beslisboom locatie config", enumMetaParAppStart.LocatieContent);

            rij = HtmlHelper.TabRij(table);
            tab = HtmlHelper.TabCol(rij, "Output: Waar worden scores, tellingen, etc geschreven?", true);
            // The output row has no link; its definition cell only states the fixed location.
            tab = HtmlHelper.TabCol(rij, "- Niet instelbaar - ", true);
            HtmlHelper.AddLineBreak(tab);
            HtmlHelper.AddTekst(tab, "De locatie voor deze bestanden is de root van de content folder.", true);
            HtmlHelper.AddTekst(tab, ".", true);

            rij = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(rij, "Start moeilijkheidsgraad", true);
            tab = HtmlHelper.TabCol(rij);
            AddLinkToParagraaf(tab, "commandline argument", enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddLineBreak(tab);
            HtmlHelper.AddTekst(tab, "Weinig gebruikt. Erfenis uit verleden.", true);

            rij = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(rij, "Start level", true);
            tab = HtmlHelper.TabCol(rij);
            AddLinkToParagraaf(tab, "settingsfile", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(tab, "", true);
            HtmlHelper.AddLineBreak(tab);
            HtmlHelper.AddTekst(tab, "Toepassing: testen.");

            rij = HtmlHelper.TabRij(table);
            tab = HtmlHelper.TabCol(rij);
            // In this last row the label cell itself is a link, to the ScaleHelper chapter, while
            // the definition cell links to the SettingsFile paragraph.
            AddLinkToSectie(tab, "'door de applicatie gebruikte scherm-afmetingen'", enumMetaSectie.ScaleHelper);
            tab = HtmlHelper.TabCol(rij);
            AddLinkToParagraaf(tab, "settingsfile", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(tab, "", true);
            HtmlHelper.AddLineBreak(tab);
            HtmlHelper.AddTekst(tab, "Toepassing: ", true);
            HtmlHelper.AddTekst(tab, "*) Scherm (monitor) verticaal / op zijkant i.p.v. landscape.", true);
            HtmlHelper.AddTekst(tab, "*) Treinspel: spoor correct bij andere schermverhoudingen? ");
            HtmlHelper.AddLineBreak(tab);
        }
    }
}

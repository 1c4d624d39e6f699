/*
 * Builds the application's help page as an XHTML-style XmlDocument and writes it to a file named
 * after the application's WerkNaam. CreateDocument gathers a MetaAppInfo, derives the target path
 * through TargetPad and serialises the tree that CreateDoc builds. CreateDoc lays out the page in
 * a fixed order: title, version block, quick links, a table of contents from MaakInhoud, then one
 * chapter per enumMetaSectie value from MaakHoofdstuk. The contents and the chapters walk the same
 * enum and take anchor names and numbered titles from the same helpers, so each contents link
 * points at the anchor its chapter writes. The shared _deelStart, _deelTitles and _sectieTitles
 * lookups drive both passes, so part headers and titles agree.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// File-name suffix that TargetPad appends to the application's WerkNaam.
        /// </summary>
        private const string mcHelpFile = "Help.html";

        /// <summary>
        /// Writes the help page into the configured output directory, StartupPars.OutPutDir, and
        /// returns the full path of the file written.
        /// </summary>
        public static string CreateDocument()
        {
            return CreateDocument(StartupPars.OutPutDir);
        }

        /// <summary>
        ///     creeer html document
        /// </summary> 
        public static string CreateDocument(string dirPad)
        {
            // A single MetaAppInfo feeds both the file name and the page content, so the two are
            // built from the same data.
            MetaAppInfo appInfo = MetaAppInfo.Create();

            //* targetpad invullen
            string targetPad = TargetPad(dirPad, appInfo);

            //* update settings
            XmlWriterSettings docSettings = new XmlWriterSettings()
            {
                Indent = true,
                IndentChars = "  ",
                NewLineChars = "\r\n",
                NewLineHandling = NewLineHandling.Replace
            };

            //* opslaan
            using (XmlWriter writer = XmlWriter.Create(targetPad, docSettings))
            {
                // XmlWriter.Create has already opened the target file at this point, so a failure
                // while the tree is built happens after the file has been opened for writing.
                XmlDocument helpDoc = CreateDoc(appInfo);
                // WriteContentTo writes the element tree without an XML declaration. The writer
                // settings produce two-space indentation and CRLF line endings, and
                // NewLineHandling.Replace turns new lines inside text into CRLF as well.
                helpDoc.WriteContentTo(writer);
            }

            // The caller receives the same path that TargetPad computed, which lets it open or
            // report the file that was just written.
            return targetPad;
        }

        /// <summary>
        /// Combines the output directory with "&lt;WerkNaam&gt;_Help.html"; for example, dirPad
        /// "C:\out" with WerkNaam "Spel" gives "C:\out\Spel_Help.html". When appInfo is omitted a
        /// fresh MetaAppInfo is created, so a caller can find the path without building the
        /// document.
        /// </summary>
        public static string TargetPad(string dirPad, MetaAppInfo appInfo = null)
        {
            appInfo = appInfo ?? MetaAppInfo.Create();
            string targetFile = appInfo.WerkNaam + "_" + mcHelpFile;
            string targetPad = Path.Combine(dirPad, targetFile);
            return targetPad;
        }

        /// <summary>
        ///     create htmldocument
        /// </summary>
        /// <param name="appInfo"></param>
        /// <returns></returns>
        private static XmlDocument CreateDoc(MetaAppInfo appInfo)
        {
            // The tree is built entirely in memory and handed back to CreateDocument, which owns
            // the serialisation.
            XmlDocument doc = new XmlDocument();

            //* html-root
            XmlElement root = doc.CreateElement("html");
            // The html element is the one document element, and every later element hangs below
            // it.
            doc.AppendChild(root);

            //* style sheet
            XmlElement head = doc.CreateElement("head");
            // HtmlHelper fills the head before it is attached, so the style sheet applies to the
            // whole body.
            HtmlHelper.AddStyleSheet(head);
            root.AppendChild(head);

            //* body
            XmlElement body = doc.CreateElement("body");
            // Body children are appended in call order, and that order is the order the page reads
            // in: intro, quick links, contents, then the chapters.
            root.AppendChild(body);


            //* titel
            XmlElement intro = HtmlHelper.AddDiv(body);
            // The h1 shows the raw WerkNaam, the same value that names the output file.
            HtmlHelper.AddHeaderTekst(intro, "h1", appInfo.WerkNaam);

            //* versie-info
            WriteSectieAppInfo(intro, appInfo);
            // Quick links come after the intro div and before the contents, as a direct child of
            // body.
            MaakQuickLinks(body);

            //* maak inhoud
            MaakInhoud(body);

            // Enum.GetValues returns the members sorted by value, so chapters appear in numeric
            // enum order. That is the same order MaakInhoud lists them in, and the order
            // GetSectieTitel numbers them by.
            foreach (enumMetaSectie enumHoofdstuk in Enum.GetValues(typeof(enumMetaSectie)))
            {
                // A section found as a key in _deelStart opens a new part, and the part header is
                // written just before that section's chapter.
                if (_deelStart.ContainsKey(enumHoofdstuk))
                {
                    // _deelStart maps the section that opens a part to that part; sections without
                    // an entry simply continue the current part.
                    enumMetaDeel deel = _deelStart[enumHoofdstuk];
                    // Writes the part header into body, between the previous chapter and this one.
                    WriteDeelStart(body, deel);
                }
                // Every enum value gets a chapter header, including values that MaakHoofdstuk has
                // no content writer for.
                MaakHoofdstuk(body, enumHoofdstuk, appInfo);
            }

            return doc;
        }

        /// <summary>
        /// Writes the table of contents into one div and returns it. Each section gets an indented
        /// anchor link whose target name comes from GetAnchorNameFromSectie, the same name
        /// MaakHoofdstuk places as an anchor point. A few sections also get a nested list of
        /// sub-entries.
        /// </summary>
        private static XmlElement MaakInhoud(XmlElement parent)
        {
            //* media-Inhoud
            XmlElement div = HtmlHelper.AddDiv(parent);
            // This heading is the target of the "<" back links placed in every chapter header.
            HtmlHelper.AddHeaderTekst(div, "H2", "Inhoud:");

            //* inhoud
            foreach (enumMetaSectie enumHoofdstuk in Enum.GetValues(typeof(enumMetaSectie)))
            {
                //* zet voor resettabindent om aan te sluiten bij eventeuel gelijke lagere indent (dashes).
                if (_deelStart.ContainsKey(enumHoofdstuk))
                {
                    // The part line is indented one tab, one level less than the section lines
                    // below it.
                    AddTab(div, 1);
                    // The same part key is used here for the title lookup and the link target, so
                    // the contents entry and the part header written in CreateDoc stay paired.
                    var deel = _deelStart[enumHoofdstuk];
                    // The part link sits between "=== " and " ===" inside an H3, so the "=== Title
                    // ===" line sets parts apart from sections.
                    XmlElement h3 = HtmlHelper.AddHeaderTekst(div, "H3", "=== ");
                    // _deelTitles supplies the visible text and AddLinkToDeel the target, which is
                    // the part header written by WriteDeelStart.
                    AddLinkToDeel(h3, _deelTitles[deel], deel);
                    // The closing marker is appended inside the same H3 as the opening marker and
                    // the link.
                    HtmlHelper.AddTekst(h3, " ===", true);
                }

                // Section entries are indented two tabs, one level deeper than part lines.
                XmlElement tIndent = AddTab(div, 2);

                // Anchor name and numbered title come from the same helpers MaakHoofdstuk uses,
                // and that shared source is what makes each link reach its chapter.
                string anchorNaam = GetAnchorNameFromSectie(enumHoofdstuk);
                string text = GetSectieTitel(enumHoofdstuk);
                // The anchor link goes inside the indent element, so its line break also ends the
                // indented line.
                HtmlHelper.AddAncherLink(tIndent, anchorNaam, text);

                // Ends the section's line; the sub-lists below start on their own line.
                HtmlHelper.AddLineBreak(tIndent);

                //* extra break
                if (enumHoofdstuk == enumMetaSectie.LevelEinden)
                {
                    // For the sections tested in this chain, a nested list of entries is written
                    // straight after the section's own line. Each list is followed by an extra
                    // break into div, which sets the group apart from the next section.
                    WriteLevelEindeInhoud(div);
                    // This extra break and the matching ones in the blocks below go into div
                    // itself, so they are not indented.
                    HtmlHelper.AddLineBreak(div);
                }

                //* extra break
                if (enumHoofdstuk == enumMetaSectie.Tools)
                {
                    // Sub-list for the Tools section.
                    WriteToolsInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }

                //* extra break
                if (enumHoofdstuk == enumMetaSectie.ToolConcepts)
                {
                    // Sub-list for the ToolConcepts section.
                    WriteToolConceptsInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }

                //* extra break
                if (enumHoofdstuk == enumMetaSectie.Voorwerpen)
                {
                    // Sub-list for the Voorwerpen section.
                    WriteVoorwerpInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }

                //* extra break
                if (enumHoofdstuk == enumMetaSectie.PopUpImages)
                {
                    // Sub-list for the PopUpImages section.
                    WritePopUpImageInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }

                if (enumHoofdstuk == enumMetaSectie.SpelTellers)
                {
                    // Sub-list for the SpelTellers section.
                    WriteSpelTellerInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }

                if (enumHoofdstuk == enumMetaSectie.XamlFiles)
                {
                    // Sub-list for the XamlFiles section.
                    WriteXamlInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }

                if (enumHoofdstuk == enumMetaSectie.XamlFilesObsolete)
                {
                    // Sub-list for the XamlFilesObsolete section.
                    WriteXamlObsoleteInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }

                if (enumHoofdstuk == enumMetaSectie.ApplicatieParameters)
                {
                    // Lists the paragraphs of the application-parameters chapter, numbered 3.n.
                    WriteApplicatieParametersInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }

                if (enumHoofdstuk == enumMetaSectie.FileSystem)
                {
                    // Sub-list for the FileSystem section.
                    WriteFileSystemInhoud(div);
                    HtmlHelper.AddLineBreak(div);
                }
            }

            // A trailing break separates the contents from the first chapter.
            HtmlHelper.AddLineBreak(div);
            // The returned div is not used by CreateDoc; the div is already attached to parent by
            // AddDiv.
            return div;
        }

        /// <summary>
        /// Writes one chapter. The header div holds an anchor point, a numbered h2 and a "(&lt;)"
        /// link back to the contents. The chapter body is then chosen by an if/else chain over the
        /// section value and written into parent, not div, so the body follows the header div as
        /// siblings. A section value with no matching branch gets the header only.
        /// </summary>
        private static XmlElement MaakHoofdstuk(XmlElement parent, enumMetaSectie sectie, MetaAppInfo appInfo)
        {
            //* <ahref='x'> <h2></h2> </a>
            XmlElement div = HtmlHelper.AddDiv(parent);

            // This anchor name must be the one MaakInhoud links to; both come from
            // GetAnchorNameFromSectie.
            string anchorNaameH2 = GetAnchorNameFromSectie(sectie);
            // The anchor point is placed before the h2 inside the div, so following a contents
            // link lands on the heading.
            HtmlHelper.AddAncherPoint(div, anchorNaameH2);
            // The h2 is kept so that the back link can be appended inside the heading itself.
            XmlElement h2 = HtmlHelper.AddHeaderTekst(div, "h2", GetSectieTitel(sectie));

            //* terug-knop
            HtmlHelper.AddTekst(h2, "  (");
            // GetAnchorNameInhoud names the contents anchor, so "<" jumps back to the table of
            // contents.
            HtmlHelper.AddAncherLink(h2, GetAnchorNameInhoud(), "<");
            // Closes the parentheses around the back link, giving "Title  (<)".
            HtmlHelper.AddTekst(h2, ")");

            // Most writers take the whole appInfo, but a few get only a sub-collection, such as
            // Lagen, ConfigRoot, DataTypes, RootDefinedDirs or the two version lists.
            if (sectie == enumMetaSectie.ActionStrings)
                WriteSectieAttActionString(parent, appInfo);
            
            else if (sectie == enumMetaSectie.Vullen)
                WriteSectieVullen(parent, appInfo);

            else if (sectie == enumMetaSectie.ConfigStructure)
                WriteSectieConfigStructure(parent, appInfo);

            else if (sectie == enumMetaSectie.Constanten)
                WriteSectieAttConstanten(parent, appInfo);

            else if (sectie == enumMetaSectie.DataPad)
                WriteSectieDataPad(parent, appInfo);

            else if (sectie == enumMetaSectie.DataType)
                WriteSectieAttDataType(parent, appInfo);

            else if (sectie == enumMetaSectie.FileSystem)
                WriteSectieFileSystem(parent, appInfo);

            else if (sectie == enumMetaSectie.FontCall)
                WriteSectieAttFontCall(parent, appInfo);

            else if (sectie == enumMetaSectie.GeluidCall)
                WriteSectieAttGeluidCall(parent, appInfo);

            else if (sectie == enumMetaSectie.Geluiden)
                WriteSectieGeluid(parent, appInfo);

            else if (sectie == enumMetaSectie.InterneMaat)
                WriteSectieInterneMaat(parent, appInfo);

            else if (sectie == enumMetaSectie.InvoerPad)
                WriteSectieInvoerPad(parent, appInfo);

            else if (sectie == enumMetaSectie.KnopActies)
                WriteSectieAttKnopActie(parent, appInfo);

            else if (sectie == enumMetaSectie.LaagInfo)
                WriteSectieAttLaag(parent, appInfo.Lagen, appInfo);

            else if (sectie == enumMetaSectie.LevelEinden)
                WriteSectieLevelEinde(parent, appInfo);

            else if (sectie == enumMetaSectie.LevelFasen)
                WriteSectieLevelFasen(parent, appInfo);

            else if (sectie == enumMetaSectie.LevelNavigatie)
                WriteSectieLevelNavigatie(parent, appInfo);

            else if (sectie == enumMetaSectie.LevelOvergang)
                WriteSectieLevelOvergang(parent, appInfo);

            else if (sectie == enumMetaSectie.AttribDefaultConstructie)
                WriteSectieAttribDefaultConstructie(parent, appInfo);

            else if (sectie == enumMetaSectie.OverzichtActionStrings)
                WriteOverzActionStringInfo(parent, appInfo);

            else if (sectie == enumMetaSectie.OverzichtConfigTree)
                WriteSectieOverzNodeStructuur(parent, appInfo.ConfigRoot);

            else if (sectie == enumMetaSectie.OverzichtDataTypes)
                WriteSectieDataType(parent, appInfo.DataTypes);

            else if (sectie == enumMetaSectie.OverzichtNodeBeschrijvingen)
                WriteSectieOverzNodeInfo(parent, appInfo);

            else if (sectie == enumMetaSectie.PopUpImageCall)
                WriteSectieAttPopUpImageCall(parent, appInfo);

            else if (sectie == enumMetaSectie.PopUpImages)
                WriteSectiePopUpImages(parent, appInfo);

            else if (sectie == enumMetaSectie.Ranglijst)
                WriteSectieRanglijst(parent, appInfo);

            else if (sectie == enumMetaSectie.ApplicatieParameters)
                WriteSectieStartenApplicatie(parent, appInfo);

            else if (sectie == enumMetaSectie.RootDefinedDirs)
                WriteResourceDirs(parent, appInfo.RootDefinedDirs);

            else if (sectie == enumMetaSectie.ScaleHelper)
                WriteSectieAttScaleHelper(parent, appInfo);

            else if (sectie == enumMetaSectie.ScenarioBeschrijvingen)
                WriteSectieScenarioBeschrijvingen(parent, appInfo);

            else if (sectie == enumMetaSectie.Scope)
                WriteSectieScope(parent, appInfo);

            else if (sectie == enumMetaSectie.ScoreCommand)
                WriteSectieScoreCommand(parent, appInfo);

            else if (sectie == enumMetaSectie.ScoreFile)
                WriteSectieScoreFile(parent, appInfo);

            else if (sectie == enumMetaSectie.SpelBellen)
                WriteSectieSpelBellen(parent, appInfo);

            else if (sectie == enumMetaSectie.SpelBellenCall)
                WriteSectieAttSpelBellenCall(parent, appInfo);

            else if (sectie == enumMetaSectie.SpelTellerCall)
                WriteSectieAttSpelTellerCall(parent, appInfo);

            else if (sectie == enumMetaSectie.SpelTellers)
                WriteSectieSpelTellers(parent, appInfo);

            else if (sectie == enumMetaSectie.SpelToelichting)
                WriteSectieSpelToelichting(parent, appInfo);

            else if (sectie == enumMetaSectie.SpelTree)
                WriteSectieSpelTree(parent, appInfo);

            else if (sectie == enumMetaSectie.SysteemWaarden)
                WriteSectieSysteemWaarden(parent, appInfo);

            else if (sectie == enumMetaSectie.TekstControl)
                WriteSectieAttTekstControl(parent, appInfo);

            else if (sectie == enumMetaSectie.TekenBreedte)
                WriteTekenBreedte(parent, appInfo);

            else if (sectie == enumMetaSectie.TellerCases)
                WriteSectieTellerCases(parent, appInfo);

            else if (sectie == enumMetaSectie.TellerDataPadCall)
                WriteSectieAttTellerDataPad(parent, appInfo);

            else if (sectie == enumMetaSectie.Tellers)
                WriteSectieTellerInfo(parent, appInfo);

            else if (sectie == enumMetaSectie.TellerVelden)
                WriteSectieTellerVelden(parent, appInfo);

            else if (sectie == enumMetaSectie.ToolConcepts)
                WriteToolConcepts(parent, appInfo);

            else if (sectie == enumMetaSectie.Tools)
                WriteSectieTools(parent, appInfo);

            else if (sectie == enumMetaSectie.TroubleShooting)
                WriteSectieTroubleShooting(parent, appInfo);

            else if (sectie == enumMetaSectie.Varianten)
                WriteSectieVarianten(parent, appInfo);

            else if (sectie == enumMetaSectie.VersiesSpelGeneriek)
                WriteSectieVersie(parent, appInfo.VersiesBasisDeel, false);

            else if (sectie == enumMetaSectie.VersiesSpelSpecifiek)
                WriteSectieVersie(parent, appInfo.VersiesSpelDeel, true);

            else if (sectie == enumMetaSectie.Voorbeelden)
                WriteSectieVoorbeelden(parent, appInfo);

            else if (sectie == enumMetaSectie.Voorwerpen)
                WriteVoorwerpSection(parent, appInfo);

            else if (sectie == enumMetaSectie.XamlBestand)
                WriteSectieAttXamlBestand(parent, appInfo);
            
            else if (sectie == enumMetaSectie.XamlFiles)
                WriteSectieXaml(parent, appInfo);

            else if (sectie == enumMetaSectie.XamlFilesObsolete)
                WriteSectieXamlObsolete(parent, appInfo);

            // The returned header div is ignored by CreateDoc.
            return div;
        }

        /// <summary>
        /// The chapter number is the enum's integer value plus one. For example, a section with
        /// value 0 becomes "1. " followed by its title from _sectieTitles. With default enum
        /// numbering this matches the section's position in the loop order.
        /// </summary>
        private static string GetSectieTitel(enumMetaSectie sectie)
        {
            // Both the contents line and the chapter h2 use this string, so the two always show
            // the same number and text.
            return ((int)sectie + 1) + ". " + _sectieTitles[sectie];
        }

        /// <summary>
        /// Writes the game version and the generic-part version, each with its date, as two lines
        /// in their own div. An extra break is added to parent after the div.
        /// </summary>
        private static void WriteSectieAppInfo(XmlNode parent, MetaAppInfo appInfo)
        {
            //* datum-info
            XmlElement div = HtmlHelper.AddDiv(parent);
            // The version number and date are joined as "number (date)" without any formatting of
            // their own.
            HtmlHelper.AddTekst(div, "Spel-versie: " + appInfo.SpelVersieNummer + " (" + appInfo.SpelVersieDate + ")");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Generieke deel: " + appInfo.AlgemeenVersieNumber + " (" + appInfo.AlgemeenVersieDate + ")");
            HtmlHelper.AddLineBreak(div);
            // This break goes to parent, not div, and spaces the version block from the quick
            // links that follow.
            HtmlHelper.AddLineBreak(parent);
        }

        /// <summary>
        /// Maps each application-start paragraph to its heading text. A value not tested here
        /// yields an empty string, so its heading shows only its number.
        /// </summary>
        private static string GetParTitle(enumMetaParAppStart par)
        {
            // Empty is the fallback title when no branch matches.
            string parTitle = string.Empty;

            if (par == enumMetaParAppStart.Inleiding)
                parTitle = "Spel-modus en tools";

            else if (par == enumMetaParAppStart.AppInitialisatie)
                parTitle = "Applicatie intialisatie.";

            else if (par == enumMetaParAppStart.CommandLineArgs)
                parTitle = "Commandline arguments.";

            else if (par == enumMetaParAppStart.SettingsFile)
                parTitle = "Settingsfile.";

            else if (par == enumMetaParAppStart.LocatieContent)
                parTitle = "Locatie content.";

            else if (par == enumMetaParAppStart.ToolOutput)
                parTitle = "Tool output.";

            else if (par == enumMetaParAppStart.AppMode)
                parTitle = "AppModes";

            // The same text is used for the contents entry and the H3, so the two match.
            return parTitle;
        }

        /// <summary>
        /// Writes the contents sub-list for the application-parameters chapter, one linked line per
        /// enumMetaParAppStart value, indented three tabs.
        /// </summary>
        private static void WriteApplicatieParametersInhoud(XmlElement div)
        {
            // Starts the sub-list on a fresh line below the chapter's own contents entry.
            HtmlHelper.AddLineBreak(div);

            // Paragraphs are listed in enum value order, the same order the chapter writes them
            // in.
            foreach (enumMetaParAppStart par in Enum.GetValues(typeof(enumMetaParAppStart)))
            {
                // Three tabs put these entries one level below the section lines, which use two.
                var indentTabStart = AddTab(div, 3);

                // GetAnchorParagraaf gives the same anchor name that StartAppStartParagraaf
                // places, so each link reaches its paragraph.
                string linkNaam = GetAnchorParagraaf(par);
                // The leading "3" is a fixed literal, not taken from GetSectieTitel; a paragraph
                // with value 1 becomes "3.2 <title>". It matches the chapter number only while
                // ApplicatieParameters has enum value 2.
                string title = "3" + "." + ((int)par + 1) + " " + GetParTitle(par);

                // The link text is the numbered title built above.
                HtmlHelper.AddAncherLink(indentTabStart, linkNaam, title);
                // Ends the indented line for this paragraph.
                HtmlHelper.AddLineBreak(indentTabStart);
            }
        }

        /// <summary>
        /// Opens one paragraph of the application-start chapter with an anchor point and an H3. It
        /// uses the same anchor name and "3.n" numbering as WriteApplicatieParametersInhoud, so
        /// contents entries and headings line up.
        /// </summary>
        private static void StartAppStartParagraaf(XmlNode parent, enumMetaParAppStart paragraaf)
        {
            //* voeg link anker toe
            string linkNaam = GetAnchorParagraaf(paragraaf);
            // The title comes from GetParTitle, so it may be empty for an unmapped paragraph.
            string title = GetParTitle(paragraaf);

            //* h3
            title = 3 + "." + ((int)paragraaf + 1) + " " + title;
            // The anchor is placed before the heading so a jump lands on the H3.
            HtmlHelper.AddAncherPoint(parent, linkNaam);
            // The H3 is appended to parent directly, with no wrapping div.
            HtmlHelper.AddHeaderTekst(parent, "H3", title);
        }

        /// <summary>
        /// Writes a two-column table pairing each tool parameter with where its value is defined.
        /// Most definition cells link to paragraphs of the application-start chapter through
        /// AddLinkToParagraaf.
        /// </summary>
        private static void SchrijfTabelToolPars(XmlNode div)
        {
            // TabStart returns the table element that every row below is added to.
            XmlElement table = HtmlHelper.TabStart(div);
            // Header row with the two column captions.
            HtmlHelper.TabHeaderRij(table, "Tool parameter", "Definitie waarde");
            //* row 1
            XmlElement r = HtmlHelper.TabRij(table);
            // AppMode can come from either the command line or the settings file, so the
            // definition cell holds two paragraph links.
            HtmlHelper.TabCol(r, "AppMode: Welk tool moet gestart?", true);
            // An empty cell is created and then filled with links and punctuation.
            XmlElement c = HtmlHelper.TabCol(r);
            AddLinkToParagraaf(c, "commandline arguments", enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddTekst(c, ",", true);
            AddLinkToParagraaf(c, "settingsfile", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(c, ".",true);

            //* row 2
            r = HtmlHelper.TabRij(table);
            // Content location is explained in the LocatieContent paragraph, which the cell links
            // to after "Zie ".
            HtmlHelper.TabCol(r, "Input: Wat is content locatie?", true);
            c = HtmlHelper.TabCol(r, "Zie ");
            AddLinkToParagraaf(c, "beslisboom locatie config", enumMetaParAppStart.LocatieContent);

            //* row 3
            r = HtmlHelper.TabRij(table);
            // Row 3 asks where tool results are written.
            c = HtmlHelper.TabCol(r, "Output: Waar worden toolresultaten naartoe geschreven?", true);
            // Definition cell for row 3, pointing to the ToolOutput paragraph.
            c = HtmlHelper.TabCol(r);
            // Links to the ToolOutput paragraph.
            AddLinkToParagraaf(c, "Tooldirectory in output directory", enumMetaParAppStart.ToolOutput);
            HtmlHelper.AddTekst(c, ".", true);

            //* row 4
            r = HtmlHelper.TabRij(table);
            // Row 4 covers settings that belong to a single tool.
            HtmlHelper.TabCol(r, "Toolspecifieke parameters.", true);
            // The cell starts with text, and the link that follows is appended after it.
            c = HtmlHelper.TabCol(r, "ToolSpecifieke ");
            // The "opstart-node" link targets the SettingsFile paragraph, the same target as row
            // 1's settingsfile link.
            AddLinkToParagraaf(c, "'opstart-node'", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(c, " in de settingsfile", true);
            // The sentence ends with a period added by a separate call.
            HtmlHelper.AddTekst(c, ".");
        }


        /// <summary>
        /// Writes a two-column table of game parameters and where each is defined. It has five
        /// rows: content location, output location, start difficulty, start level and screen
        /// dimensions.
        /// </summary>
        private static void SchrijfTabelSpelPars(XmlNode div)
        {
            // New table, separate from the tool-parameter table.
            XmlElement table = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(table, "Spel parameter", "Definitie waarde");

            // The content-location row matches the one in the tool table and links to the same
            // LocatieContent paragraph.
            XmlElement r = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(r, "Input: Wat is content locatie?", true);
            XmlElement c = HtmlHelper.TabCol(r, "Zie ");
            AddLinkToParagraaf(c, "beslisboom locatie config", enumMetaParAppStart.LocatieContent);

            r = HtmlHelper.TabRij(table);
            // Output location is a fixed rule here, so no link is needed.
            c = HtmlHelper.TabCol(r, "Output: Waar worden scores, tellingen, etc geschreven?", true);
            // The definition cell states that output is not configurable, and the explanation
            // follows on the next line.
            c = HtmlHelper.TabCol(r, "- Niet instelbaar - ", true);
            HtmlHelper.AddLineBreak(c);
            // Score and count files go to the root of the content folder.
            HtmlHelper.AddTekst(c, "De locatie voor deze bestanden is de root van de content folder.", true);
            HtmlHelper.AddTekst(c, ".", true);

            //* moeilijkheidsgraad
            r = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(r, "Start moeilijkheidsgraad", true);
            c = HtmlHelper.TabCol(r);
            // Links to the CommandLineArgs paragraph.
            AddLinkToParagraaf(c, "commandline argument", enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddLineBreak(c);
            HtmlHelper.AddTekst(c, "Weinig gebruikt. Erfenis uit verleden.", true);

            // Start level is set in the settings file.
            r = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(r, "Start level", true);
            c = HtmlHelper.TabCol(r);
            // Links to the SettingsFile paragraph.
            AddLinkToParagraaf(c, "settingsfile", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(c, "", true);
            HtmlHelper.AddLineBreak(c);
            HtmlHelper.AddTekst(c, "Toepassing: testen.");

            // In the screen-size row, both cells are links.
            r = HtmlHelper.TabRij(table);
            c = HtmlHelper.TabCol(r);
            // The first cell links to the ScaleHelper chapter through AddLinkToSectie, not to a
            // paragraph.
            AddLinkToSectie(c, "'door de applicatie gebruikte scherm-afmetingen'", enumMetaSectie.ScaleHelper);
            c = HtmlHelper.TabCol(r);
            // The second cell links to the SettingsFile paragraph, where the dimensions are set.
            AddLinkToParagraaf(c, "settingsfile", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(c, "", true);            
            HtmlHelper.AddLineBreak(c);
            // Two use cases follow on the same line of the cell.
            HtmlHelper.AddTekst(c, "Toepassing: ", true);
            HtmlHelper.AddTekst(c, "*) Scherm (monitor) verticaal / op zijkant i.p.v. landscape.",true);
            HtmlHelper.AddTekst(c, "*) Treinspel: spoor correct bij andere schermverhoudingen? ");
            // The cell closes with a final line break.
            HtmlHelper.AddLineBreak(c);
        }
    }
}

/*
 * Builds parts of a generated HTML document as XmlElement trees through HtmlHelper. It produces a
 * table of data types sorted by name, a fixed Dutch text section about filling and configuring the
 * application, a table of contents for the xaml paragraphs, and the H3 heading that opens each
 * xaml paragraph. The table-of-contents entries and the headings get their anchor from
 * GetAnchorParagraaf and their "42.n" number from the same formula, so each link lands on the
 * heading that StartXamlParagraaf writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Documents;
using System.Xml;
using Microsoft.Win32;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes a header row, then one row per data type, inside a new div. Each name cell gets
        /// an anchor from GetAnchorNameFromDataType so other parts of the document can link to that
        /// row.
        /// </summary>
        private static void WriteTabelLayout(XmlNode parent, List<MetaDataType> dataTypes)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);
            XmlElement table = HtmlHelper.AddTable(div);
            XmlElement tableRow = HtmlHelper.AddTableRow(table);
            HtmlHelper.AddTableHeader(tableRow, "Naam");
            HtmlHelper.AddTableHeader(tableRow, "Toelichting");

            // Rows are sorted by Naam with the default string comparer. OrderBy is stable, so
            // types with equal names keep their input order.
            foreach (MetaDataType dataType in dataTypes.OrderBy(x => x.Naam))
            {
                XmlElement tableRow2 = HtmlHelper.AddTableRow(table);
                XmlElement tableCell = HtmlHelper.AddTableCell(tableRow2);
                string anchor = GetAnchorNameFromDataType(dataType.Naam);
                HtmlHelper.AddAncherPoint(tableCell, anchor);
                HtmlHelper.AddTekst(tableCell, dataType.Naam);
                HtmlHelper.AddTableCell(tableRow2, dataType.Uitleg);
            }
            // The break goes on parent rather than the div, so it follows the whole table.
            HtmlHelper.AddLineBreak(parent);
        }

        /// <summary>
        /// Writes only fixed text and links, in reading order. Where a sentence contains a link,
        /// the text before the link omits the trailing true argument, and the piece after the link
        /// passes it.
        /// </summary>
        private static void WriteSectieVullen(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement root = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddLineBreak(root);
            HtmlHelper.AddTekst(root, "Een spel wordt gemaakt, door content aan de executable toe te voegen.", true);
            HtmlHelper.AddTekst(root, "Dit wordt het vullen en configureren van de applicatie genoemd.", true);

            HtmlHelper.AddLineBreak(root);
            HtmlHelper.AddTekst(root, "Dit proces bestaat uit:", true);
            // AddTab before each "*)" line indents that line as a bullet item.
            AddTab(root, 1);
            HtmlHelper.AddTekst(root, "*) Toevoegen van media bestanden: plaatjes, video, tekst", true);
            AddTab(root, 1);
            HtmlHelper.AddTekst(root, "*) Configureren: spel-configuratie vastleggen in een xml-bestand.", true);

            HtmlHelper.AddLineBreak(root);
            HtmlHelper.AddTekst(root, "Het xml bestand dat alle spel-configuraties bevat is het bestand 'config.xml'.", true);
            HtmlHelper.AddTekst(root, "Deze staat in de ");
            AddLinkToParagraaf(root, "resource directory", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(root, ".", true);

            HtmlHelper.AddLineBreak(root);
            HtmlHelper.AddTekst(root, "In dit bestand staan verwijzingen naar de toegevoegde media (content) bestanden.", true);
            HtmlHelper.AddTekst(root, "Het is belangrijk dat alle contentbestanden (plaatjes, geluidsfragmenten, ed) op hun juiste plek in de filesystem staan.", true);

            HtmlHelper.AddLineBreak(root);
            HtmlHelper.AddTekst(root, "Bij het vullen zijn een aantal hulpmiddelen die via de ");
            AddLinkToParagraaf(root, "settingsfile", enumMetaParFileSystem.SettingsFile);
            HtmlHelper.AddTekst(root, " ontsloten kunnen worden.", true);
            AddTab(root, 1);
            HtmlHelper.AddTekst(root, "*) Documentatie.", true);
            AddTab(root, 1);
            HtmlHelper.AddTekst(root, "*) Xml-schema's.", true);
            AddTab(root, 1);
            HtmlHelper.AddTekst(root, "*) Geautomatiseerde controle op typefoutjes, integriteit, e.d.", true);
            AddTab(root, 1);
            HtmlHelper.AddTekst(root, "*) Geautomatiseerde migratie van oude configs.", true);

            HtmlHelper.AddLineBreak(root);
            HtmlHelper.AddTekst(root, "Voor geavanceerdere toepassingen worden naast media bestanden ook: ", true);
            AddTab(root, 1);
            HtmlHelper.AddTekst(root, "*) ");
            AddLinkToSectie(root, "xaml-bestanden", enumMetaSectie.XamlFiles);
            HtmlHelper.AddTekst(root, ".", true);
            AddTab(root, 1);
            HtmlHelper.AddTekst(root, "*) c# files.", true);
            AddTab(root, 1);
            HtmlHelper.AddTekst(root, "*) font files.", true);
            HtmlHelper.AddTekst(root, "toegevoegd.", true);
            HtmlHelper.AddLineBreak(root);
            HtmlHelper.AddLineBreak(root);
            HtmlHelper.AddLineBreak(root);
        }

        private static void WriteXamlInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);
            // Enum.GetValues returns the values ordered by their underlying numbers, so entries
            // appear in numeric order.
            foreach (enumMetaXamlParagraaf paragraaf in Enum.GetValues(typeof(enumMetaXamlParagraaf)))
            {
                // The link and its line break are placed inside the returned tab element, not
                // directly in div.
                XmlElement tab = AddTab(div, 3);
                string anchor = GetAnchorParagraaf(paragraaf);
                // The number is the enum value plus one, so a value of 0 gives "42.1 " followed by
                // its title. _xamlTitles is read for every enum value.
                string content = 42 + "." + ((int)paragraaf + 1) + " " + _xamlTitles[paragraaf];
                HtmlHelper.AddAncherLink(tab, anchor, content);
                HtmlHelper.AddLineBreak(tab);
            }
        }

        /// <summary>
        /// Uses the same anchor and numbering as WriteXamlInhoud so that table-of-contents links
        /// resolve here. The anchor point is added before the H3 heading.
        /// </summary>
        private static void StartXamlParagraaf(XmlNode parent, enumMetaXamlParagraaf paragraaf)
        {
            string anchor = GetAnchorParagraaf(paragraaf);
            string titel = _xamlTitles[paragraaf];
            string content = 42 + "." + ((int)paragraaf + 1) + " " + titel;
            HtmlHelper.AddAncherPoint(parent, anchor);
            HtmlHelper.AddHeaderTekst(parent, "H3", content);
        }

    }
}

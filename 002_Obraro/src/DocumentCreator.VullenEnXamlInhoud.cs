/*
 * Builds parts of an HTML documentation page as XML nodes, with each method appending elements
 * under a given parent through HtmlHelper. One method writes a two-column table of data types
 * sorted by name, with an anchor in each name cell. Another writes fixed Dutch text about filling
 * and configuring the application, with links to file-system paragraphs and to the xaml section.
 * The last two share one numbering scheme for xaml paragraphs: a linked contents list, and the
 * anchored H3 heading that starts each paragraph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes a div with a header row plus one row per data type. OrderBy on Naam is stable, so
        /// entries with equal names keep their list order. An empty list gives a table with only
        /// the header row. The final line break goes to parent, not into the div.
        /// </summary>
        private static void WriteTabelLayout(XmlNode parent, List<MetaDataType> dataTypes)
        {
            var lDiv = HtmlHelper.AddDiv(parent);
            var lTable = HtmlHelper.AddTable(lDiv);
            var lHeader = HtmlHelper.AddTableRow(lTable);
            HtmlHelper.AddTableHeader(lHeader, "Naam");
            HtmlHelper.AddTableHeader(lHeader, "Toelichting");

            foreach (var datType in dataTypes.OrderBy(x => x.Naam))
            {
                var lTr = HtmlHelper.AddTableRow(lTable);
                var lTd = HtmlHelper.AddTableCell(lTr);
                // The anchor sits in the first cell, before the name text, so each data type has
                // its own jump target.
                var lAnchor = GetAnchorNameFromDataType(datType.Naam);
                HtmlHelper.AddAncherPoint(lTd, lAnchor);
                HtmlHelper.AddTekst(lTd, datType.Naam);
                HtmlHelper.AddTableCell(lTr, datType.Uitleg);
            }
            HtmlHelper.AddLineBreak(parent);
        }

        private static void WriteSectieVullen(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            var lDiv = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddLineBreak(lDiv);

            HtmlHelper.AddTekst(lDiv, "Een spel wordt gemaakt, door content aan de executable toe te voegen.", true);
            HtmlHelper.AddTekst(lDiv, "Dit wordt het vullen en configureren van de applicatie genoemd.", true);
            HtmlHelper.AddLineBreak(lDiv);

            HtmlHelper.AddTekst(lDiv, "Dit proces bestaat uit:", true);
            AddTab(lDiv, 1);
            HtmlHelper.AddTekst(lDiv, "*) Toevoegen van media bestanden: plaatjes, video, tekst", true);
            AddTab(lDiv, 1);
            HtmlHelper.AddTekst(lDiv, "*) Configureren: spel-configuratie vastleggen in een xml-bestand.", true);
            HtmlHelper.AddLineBreak(lDiv);

            HtmlHelper.AddTekst(lDiv, "Het xml bestand dat alle spel-configuraties bevat is het bestand 'config.xml'.", true);
            // A sentence split around a link: the text before the link omits the true argument,
            // and the closing text after the link passes it.
            HtmlHelper.AddTekst(lDiv, "Deze staat in de ");
            AddLinkToParagraaf(lDiv, "resource directory", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(lDiv, ".", true);
            HtmlHelper.AddLineBreak(lDiv);

            HtmlHelper.AddTekst(lDiv, "In dit bestand staan verwijzingen naar de toegevoegde media (content) bestanden.", true);
            HtmlHelper.AddTekst(lDiv, "Het is belangrijk dat alle contentbestanden (plaatjes, geluidsfragmenten, ed) op hun juiste plek in de filesystem staan.", true);
            HtmlHelper.AddLineBreak(lDiv);

            HtmlHelper.AddTekst(lDiv, "Bij het vullen zijn een aantal hulpmiddelen die via de ");
            AddLinkToParagraaf(lDiv, "settingsfile", enumMetaParFileSystem.SettingsFile);
            HtmlHelper.AddTekst(lDiv, " ontsloten kunnen worden.", true);
            AddTab(lDiv, 1);
            HtmlHelper.AddTekst(lDiv, "*) Documentatie.", true);
            AddTab(lDiv, 1);
            HtmlHelper.AddTekst(lDiv, "*) Xml-schema's.", true);
            AddTab(lDiv, 1);
            HtmlHelper.AddTekst(lDiv, "*) Geautomatiseerde controle op typefoutjes, integriteit, e.d.", true);
            AddTab(lDiv, 1);
            HtmlHelper.AddTekst(lDiv, "*) Geautomatiseerde migratie van oude configs.", true);
            HtmlHelper.AddLineBreak(lDiv);

            HtmlHelper.AddTekst(lDiv, "Voor geavanceerdere toepassingen worden naast media bestanden ook: ", true);
            AddTab(lDiv, 1);
            HtmlHelper.AddTekst(lDiv, "*) ");
            AddLinkToSectie(lDiv, "xaml-bestanden", enumMetaSectie.XamlFiles);
            HtmlHelper.AddTekst(lDiv, ".", true);
            AddTab(lDiv, 1);
            HtmlHelper.AddTekst(lDiv, "*) c# files.", true);
            AddTab(lDiv, 1);
            HtmlHelper.AddTekst(lDiv, "*) font files.", true);
            HtmlHelper.AddTekst(lDiv, "toegevoegd.", true);

            // Three breaks separate this section from whatever follows it.
            HtmlHelper.AddLineBreak(lDiv);   
            HtmlHelper.AddLineBreak(lDiv);
            HtmlHelper.AddLineBreak(lDiv);
        }

        private static void WriteXamlInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);  
            // Enum.GetValues returns values sorted by underlying value, so the contents entries
            // appear in numeric order.
            foreach (enumMetaXamlParagraaf paragraaf in Enum.GetValues(typeof(enumMetaXamlParagraaf)))
            {
                var span = AddTab(div, 3);
                var lAnchor = GetAnchorParagraaf(paragraaf);
                // The number is the fixed prefix 44, then the enum value plus one; a value of 0
                // with title "X" gives "44.1 X". StartXamlParagraaf builds the same string, so the
                // two must change together.
                var lString = 44.ToString() + "." + ((int)paragraaf+1).ToString() + " " + _xamlTitles[paragraaf];
                // The link and its line break both go inside the indented span that AddTab
                // returns.
                HtmlHelper.AddAncherLink(span, lAnchor, lString);
                HtmlHelper.AddLineBreak(span);   
            }
        }

        private static void StartXamlParagraaf(XmlNode parent, enumMetaXamlParagraaf paragraaf)
        {
            string lAnchor = GetAnchorParagraaf(paragraaf);
            string lParagraafTitle = _xamlTitles[paragraaf];
            // This must match the string built in WriteXamlInhoud, or the contents entry and the
            // heading will read differently.
            string hoofdstukPar = 44.ToString() + "." + ((int)paragraaf+1).ToString()+ " " + lParagraafTitle;
            // The anchor from GetAnchorParagraaf, which the contents links target, is placed just
            // before the heading so a link lands on it.
            HtmlHelper.AddAncherPoint(parent, lAnchor);
            HtmlHelper.AddHeaderTekst(parent,"H3", hoofdstukPar);
        }
    }
}

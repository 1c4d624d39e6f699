/*
 * Produces the numbered sub-paragraphs of the level-end chapter. The number is always 11 followed
 * by the enum value plus one. WriteLevelEindeInhoud writes a linked table of contents, and
 * StartParagraaf writes each heading. Both use the same anchor and title, so every
 * table-of-contents link lands on its heading.
 */
using System;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Maps each paragraph enum value to its heading text. A value not matched by any branch
        /// returns an empty string.
        /// </summary>
        private static string GetParTitle(enumMetaParLevelEinde par)
        {
            var res = string.Empty;
            if (par == enumMetaParLevelEinde.NatuurlijkEinde)
            {
                res = "Natuurlijk leveleinde.";
            }
            else if (par == enumMetaParLevelEinde.KnopActie)
            {
                res = "Leveleinde door knopactie.";
            }
            else if (par == enumMetaParLevelEinde.ConfigDefintie)
            {
                res = "Geconfigureerd leveleinde.";
            }
            else if (par == enumMetaParLevelEinde.VoorbeeldGraaiSpel)
            {
                res = "Voorbeeld leveleinde GraaiSpel.";
            }
            return res;
        }

        private static void WriteLevelEindeInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);

            // Enum.GetValues gives the values in ascending numeric order, so the table of contents
            // follows that order.
            foreach (enumMetaParLevelEinde r in Enum.GetValues(typeof(enumMetaParLevelEinde)))
            {
                var divTab = AddTab(div, 3);
                var ancher = GetAnchorParagraaf(r);
                // Example: an enum value of 0 gives the title "11.1 " followed by the paragraph
                // title. This must stay the same format as in StartParagraaf.
                var titel = 11 + "." + ((int)r + 1) + " " + GetParTitle(r);
                HtmlHelper.AddAncherLink(divTab, ancher, titel);
                HtmlHelper.AddLineBreak(divTab);
            }
        }

        private static void StartParagraaf(XmlNode parent, enumMetaParLevelEinde paragraaf)
        {
            var ancher = GetAnchorParagraaf(paragraaf);
            var titel = GetParTitle(paragraaf);
            var parTitle = 11 + "." + ((int)paragraaf + 1) + " " + titel;
            // The anchor point is placed before the H3 heading, so a link from the table of
            // contents jumps to the top of the heading.
            HtmlHelper.AddAncherPoint(parent, ancher);
            HtmlHelper.AddHeaderTekst(parent, "H3", parTitle);
        }
    }
}

/*
 * Builds the HTML inventory report as an XmlDocument and writes it to a file with indentation.
 * VoorWerpInfo holds the per-object values taken from a VoorwerpDef and its XML node. DoCreateDoc
 * creates html, head and body with a master div, then appends the summary, the slider section, the
 * image table and the definition table in that order. The sections link to each other through
 * anchors: each AddLinkTo method and the matching AddAncherPoint call build their names with the
 * same GetAnchorName helper. Line-number links lead to rows of the definition table, image links
 * lead to rows of the image table, and section links lead to section headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

namespace Obraro
{
    public class ScanHtmlWriter
    {
        /// <summary>
        /// Read-only snapshot of one object; all values are set once in the constructor.
        /// </summary>
        protected class VoorWerpInfo
        {
            public int LineNumber { get; private set; }
            public bool HasRotatieCorrectie { get; private set; }
            public bool HasOrientatieCorrectie { get; private set; }
            public bool IsSchuifKnop { get; private set; }
            public enumVariantAfhankelijkheid VariantVlag { get; private set; }
            public string PlaatjePad { get; private set; }
            public string PlaatjeFileName { get; private set; }
            public string ConfigTekst { get; private set; }

            public VoorWerpInfo(int line, VoorwerpDef def, XmlNode node)
            {
                LineNumber = line;
                // A rotation correction is taken to exist when the definition's OmloopTijd differs
                // from VoorwerpOmlooptijd; orientation is compared the same way on the next line.
                HasRotatieCorrectie = def.OmloopTijd != def.VoorwerpOmlooptijd;
                HasOrientatieCorrectie = def.Orientation != def.VoorwerpOrientation;
                IsSchuifKnop = def.IsSchuifKnop;
                VariantVlag = def.VariantAfhankelijkheid;
                PlaatjePad = def.PlaatjePad;
                // The bare file name is used to sort and label the image table; the full path
                // stays the key for grouping and anchors.
                PlaatjeFileName = Path.GetFileName(PlaatjePad);
                // OuterXml keeps the element's complete markup, children included; the definition
                // table shows it as code.
                ConfigTekst = node.OuterXml;
            }
        }

        protected XmlDocument CreateDocument(string filePad, List<VoorWerpInfo> voorwerpLijst)
        {
            XmlDocument doc = new XmlDocument();

            // Only used for the WerkNaam shown in the page title.
            MetaAppInfo appInfo = MetaAppInfo.Create();

            XmlWriterSettings settings = new XmlWriterSettings();
            // Two-space indent with CRLF line ends; Replace also turns newlines inside text
            // content into CRLF.
            settings.Indent = true;
            settings.IndentChars = "  ";
            settings.NewLineChars = "\r\n";
            settings.NewLineHandling = NewLineHandling.Replace;
            using (XmlWriter writer = XmlWriter.Create(filePad, settings))
            {
                // The page is built in a separate document, and WriteContentTo streams its
                // contents to the writer; leaving the using block disposes the writer and
                // completes the file.
                XmlDocument tempDoc = DoCreateDoc(appInfo, voorwerpLijst);
                tempDoc.WriteContentTo(writer);
            }

            return doc;
        }

        private XmlDocument DoCreateDoc(MetaAppInfo appInfo, List<VoorWerpInfo> voorwerpen)
        {
            XmlDocument doc = new XmlDocument();

            XmlElement htmlEl = doc.CreateElement("html");
            doc.AppendChild(htmlEl);

            XmlElement head = doc.CreateElement("head");
            HtmlHelper.AddStyleSheet(head);
            htmlEl.AppendChild(head);

            XmlElement body = doc.CreateElement("body");
            htmlEl.AppendChild(body);

            XmlElement masterDiv = HtmlHelper.AddDiv(body);

            HtmlHelper.AddHeaderTekst(masterDiv, "h1", appInfo.WerkNaam + " - Voorwerp inventarisatie");
            WriteSamenvatting(masterDiv, voorwerpen);
            WriteSchuifKnoppenSection(masterDiv, voorwerpen);
            // The section order here is the order of the sections in the page.
            WritePlaatjesTabelSection(masterDiv, voorwerpen);
            WriteVoorwerpTabelSection(masterDiv, voorwerpen);

            return doc;
        }


        public void AddLinkToLineNumber(XmlNode parent, int nr)
        {
            // Points to the anchor that WriteVoorwerpTabelSection sets for the same line number;
            // entries that share a line number, such as several at -1, share one anchor name.
            string ancherNaam = GetAnchorNameFromLineNumber(nr);
            HtmlHelper.AddAncherLink(parent, ancherNaam, nr.ToString());
        }

        public void AddLinkToPlaatje(XmlNode parent, string pad)
        {
            string ancherNaam = GetAnchorNameFromPlaatje(pad);
            HtmlHelper.AddAncherLink(parent, ancherNaam, Path.GetFileName(pad));
        }

        public void AddLinkToSectie(XmlNode parent, enumScanSectie sectie, string tekst)
        {
            string ancherNaam = GetAnchorNameFromSectie(sectie);
            HtmlHelper.AddAncherLink(parent, ancherNaam, tekst);
        }

        private void AddVlagTekst(XmlElement div, enumVariantAfhankelijkheid value)
        {
            string kleur = string.Empty;
            string vlag = string.Empty;
            // The three checks exclude each other; a value outside them leaves both the text and
            // the colour empty.
            if (value == enumVariantAfhankelijkheid.Onbekend) { vlag = "zonder vlag"; kleur = "Gold"; };
            if (value == enumVariantAfhankelijkheid.Afhankelijk) { vlag = "afhankelijk"; kleur = "LightGreen"; };
            if (value == enumVariantAfhankelijkheid.Onafhankelijk) { vlag = "onafhankelijk"; kleur = "SkyBlue"; };

            XmlElement span = div.OwnerDocument.CreateElement("span");
            span.SetAttribute("style", "background-color: " + kleur);
            HtmlHelper.AddTekst(span, vlag);
            div.AppendChild(span);
        }

        private string GetAnchorNameFromLineNumber(int nr)
        {
            return "_ln_" + nr.ToString();
        }

        private string GetAnchorNameFromPlaatje(string pad)
        {
            // The full path goes into the anchor name unchanged, so links and anchors match only
            // when both are built from the same string.
            return "_pad_" + pad;
        }

        private string GetAnchorNameFromSectie(enumScanSectie sectie)
        {
            return "_sectie_" + sectie.ToString();
        }

        private XmlElement StartSectie(XmlElement parent, enumScanSectie sectie)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);

            // The anchor comes before the heading, so a section link lands on the section title.
            HtmlHelper.AddAncherPoint(div, GetAnchorNameFromSectie(sectie));

            string tekst = GetSectieTitel(sectie);
            HtmlHelper.AddHeaderTekst(div, "h2", tekst);

            return div;
        }

        private string GetSectieTitel(enumScanSectie sectie)
        {
            // A section without a matching case gets an empty heading.
            string s = string.Empty;
            if (sectie == enumScanSectie.Schuifknoppen)
            {
                s = "Schuifknoppen.";
            }
            if (sectie == enumScanSectie.VoorwerpPlaatjes)
            {
                s = "Voorwerpplaatjes.";
            }
            if (sectie == enumScanSectie.VoorwerpCode)
            {
                s = "Voorwerp config-definities.";
            }
            return s;
        }

        protected void WritePlaatjesTabelSection(XmlElement parent, List<VoorWerpInfo> lijst)
        {
            XmlElement div = StartSectie(parent, enumScanSectie.VoorwerpPlaatjes);
            XmlElement tab = HtmlHelper.TabStart(div);

            XmlElement row = HtmlHelper.TabRij(tab);
            HtmlHelper.TabHd(row, "Plaatje:");
            HtmlHelper.TabHd(row, "Toelichting:");

            // One row per distinct image path of the non-slider entries, sorted by file name.
            // Paths with the same file name in different folders get separate rows, and entries
            // with no path share one row with no image.
            var items = lijst.Where(v => !v.IsSchuifKnop).OrderBy(x => x.PlaatjeFileName).Select(x => x.PlaatjePad).Distinct();
            int nr = 0;
            foreach (string pad in items)
            {
                nr++;
                // Matches against the whole list, so slider entries that use the same image path
                // also appear in this row's line lists.
                var recs = lijst.Where(x => x.PlaatjePad == pad);

                row = HtmlHelper.TabRij(tab);
                XmlElement cell = HtmlHelper.AddTableCell(row);
                cell.SetAttribute("Width", "15%");
                // The running number starts at 1 and counts rows, not entries.
                HtmlHelper.AddTekst(cell, nr.ToString() + ")", true);

                // het plaatje meenemen
                if (!string.IsNullOrEmpty(pad))
                {
                    // A path that does not exist on disk gets a red note instead of an image, so a
                    // broken reference shows up in the report.
                    if (File.Exists(pad))
                    {
                        XmlElement iel = HtmlHelper.AddImage(cell, pad);
                        iel.SetAttribute("Width", "50");
                    }
                    else
                    {
                        HtmlHelper.AddLineBreak(cell);
                        HtmlHelper.AddLineBreak(cell);
                        HtmlHelper.AddColorTekst(cell, "File bestaat niet.", "red");
                    }
                }

                // in de volgende cell de "doc-grabbel"
                cell = HtmlHelper.AddTableCell(row);

                // Target of the AddLinkToPlaatje links in the definition table.
                HtmlHelper.AddAncherPoint(cell, GetAnchorNameFromPlaatje(pad));
                HtmlHelper.AddBoldTekst(cell, Path.GetFileName(pad), true);
                HtmlHelper.AddLineBreak(cell);

                var zonder = recs.Where(x => x.VariantVlag == enumVariantAfhankelijkheid.Onbekend);
                var afhankelijk = recs.Where(x => x.VariantVlag == enumVariantAfhankelijkheid.Afhankelijk);
                var onafhankelijk = recs.Where(x => x.VariantVlag == enumVariantAfhankelijkheid.Onafhankelijk);

                // All three flag groups are written even when empty; empty groups show "< geen >".
                AddVlagTekst(cell, enumVariantAfhankelijkheid.Onbekend);
                HtmlHelper.AddTekst(cell, ":  ");
                SchrijfRegelNummers(cell, zonder);
                HtmlHelper.AddLineBreak(cell);
                HtmlHelper.AddLineBreak(cell);

                AddVlagTekst(cell, enumVariantAfhankelijkheid.Afhankelijk);
                HtmlHelper.AddTekst(cell, ":  ");
                SchrijfRegelNummers(cell, afhankelijk);
                HtmlHelper.AddLineBreak(cell);
                HtmlHelper.AddLineBreak(cell);

                AddVlagTekst(cell, enumVariantAfhankelijkheid.Onafhankelijk);
                HtmlHelper.AddTekst(cell, ":  ");
                SchrijfRegelNummers(cell, onafhankelijk);
                HtmlHelper.AddLineBreak(cell);
            }
        }

        /// <summary>
        /// Writes the line numbers as links separated by commas, sorted ascending; a null or empty
        /// sequence writes "&lt; geen &gt;" instead.
        /// </summary>
        private void SchrijfRegelNummers(XmlNode parent, IEnumerable<VoorWerpInfo> lijst)
        {
            bool first = true;

            if (lijst == null || lijst.Count() == 0)
            {
                HtmlHelper.AddTekst(parent, "< geen >");
            }
            else
            {
                var ordered = lijst.OrderBy(x => x.LineNumber);
                foreach (VoorWerpInfo info in ordered)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        HtmlHelper.AddTekst(parent, ", ");
                    }
                    AddLinkToLineNumber(parent, info.LineNumber);
                }
            }
        }

        /// <summary>
        /// Summary at the top: the non-slider line numbers grouped by flag in the fixed order
        /// Onbekend, Afhankelijk, Onafhankelijk.
        /// </summary>
        protected void WriteSamenvatting(XmlElement parent, List<VoorWerpInfo> lijst)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);

            SchrijfVoorwerpRegels(div, enumVariantAfhankelijkheid.Onbekend, lijst);
            SchrijfVoorwerpRegels(div, enumVariantAfhankelijkheid.Afhankelijk, lijst);
            SchrijfVoorwerpRegels(div, enumVariantAfhankelijkheid.Onafhankelijk, lijst);
        }

        private void SchrijfVoorwerpRegels(XmlElement div, enumVariantAfhankelijkheid vlag, List<VoorWerpInfo> lijst)
        {
            AddVlagTekst(div, vlag);
            HtmlHelper.AddTekst(div, ": ");
            SchrijfRegelNummers(div, lijst.Where(x => x.VariantVlag == vlag && !x.IsSchuifKnop));
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        protected void WriteSchuifKnoppenSection(XmlElement parent, List<VoorWerpInfo> lijst)
        {
            XmlElement div = StartSectie(parent, enumScanSectie.Schuifknoppen);

            // lijst van tab-regels hiervoor..
            var lines = lijst.Where(x => x.IsSchuifKnop);

            int count = lines.Count();
            // The total counts every entry, sliders included, so the sentence reads "of all
            // objects, this many are sliders".
            HtmlHelper.AddTekst(div, "Van de " + lijst.Count().ToString() + " voorwerpen, zijn er " + lines.Count().ToString() + " een schuifknop.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "regels: ");
            SchrijfRegelNummers(div, lines);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        protected void WriteVoorwerpTabelSection(XmlElement parent, List<VoorWerpInfo> lijst)
        {
            XmlElement div = StartSectie(parent, enumScanSectie.VoorwerpCode);
            XmlElement tab = HtmlHelper.TabStart(div);

            XmlElement row = HtmlHelper.TabRij(tab);
            HtmlHelper.TabHd(row, "Voorwerpen:");

            // Every entry gets a row, sliders too, sorted by line; this is where the line-number
            // anchors live.
            var items = lijst.OrderBy(x => x.LineNumber);
            foreach (VoorWerpInfo info in items)
            {
                row = HtmlHelper.TabRij(tab);
                XmlElement cell = HtmlHelper.AddTableCell(row);

                HtmlHelper.AddAncherPoint(cell, GetAnchorNameFromLineNumber(info.LineNumber));
                string s = "regel: " + info.LineNumber.ToString();
                HtmlHelper.AddTekst(cell, s);
                // The image link and the flag are written only when there is an image path, so an
                // entry without one shows no flag here.
                if (!string.IsNullOrEmpty(info.PlaatjePad))
                {
                    HtmlHelper.AddTekst(cell, ", ");
                    AddLinkToPlaatje(cell, info.PlaatjePad);
                    HtmlHelper.AddTekst(cell, ", ");
                    AddVlagTekst(cell, info.VariantVlag);
                }
                if (info.IsSchuifKnop)
                {
                    HtmlHelper.AddTekst(cell, ", ");
                    // A slider links back to the slider section instead of repeating the list.
                    AddLinkToSectie(cell, enumScanSectie.Schuifknoppen, "schuifknop");
                }
                
                HtmlHelper.AddLineBreak(cell);
                HtmlHelper.AddLineBreak(cell);
                // The extra break is added only when at least one correction note was written,
                // which keeps the space above the code block the same.
                bool hasline = false;
                if (info.HasOrientatieCorrectie)
                {
                    HtmlHelper.AddBoldItalicTekst(cell, "Orientatie is variant afhankelijk.", true);
                    hasline = true;
                }
                if (info.HasRotatieCorrectie)
                {
                    HtmlHelper.AddBoldItalicTekst(cell, "Rotatie is variant afhankelijk.", true);
                    hasline = true;
                }
                if (hasline)
                {
                    HtmlHelper.AddLineBreak(cell);
                }

                XmlElement vbel = HtmlHelper.VbStart(cell);
                // The stored markup of the element is shown as a code block under the row's notes.
                HtmlHelper.VbCode(vbel, info.ConfigTekst, false);
            }
        }
    }
}

/*
 * Builds parts of the HTML reference documentation as XmlElements appended under a caller-supplied
 * parent through HtmlHelper, so the output order is the call order. Two sections are fixed Dutch
 * text with examples, on level navigation and level transitions. The overview chapters for action
 * strings, data types and config nodes are generated from MetaAppInfo metadata, mostly sorted by
 * name. Each generated entry gets an anchor from a GetAnchorNameFrom... helper, and links are
 * built with the same helpers, so a cross-reference lands only when both sides derive the anchor
 * from the same value.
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
        /// Writes the level-navigation section as static text: the default order, the two ways to
        /// change it (each linked to its ndHerhaling attribute), and two worked config examples.
        /// Nothing here depends on appInfo.
        /// </summary>
        private static void WriteSectieLevelNavigatie(XmlNode parent, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddTekst(div, "Default worden de herhalingen in de volgorde van de config doorlopen.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Er zijn twee mechanismen waarmee de herhalingvolgorde kan worden beinvloed:", true);

            // Each of the two numbered mechanisms is indented one tab and ends in a link to the
            // attribute table of the herhaling node, so the anchors for
            // ndHerhaling/Moeilijkheidsgraad and ndHerhaling/ID must exist elsewhere in the
            // document.
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) ");
            AddLinkToAttribuut(div, "Moeilijkheidsgraad", "ndHerhaling", "Moeilijkheidsgraad");
            HtmlHelper.AddTekst(div, ".", true);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) Door het opgeven van het: ");
            AddLinkToAttribuut(div, "volgende-level-ID", "ndHerhaling", "ID");
            HtmlHelper.AddTekst(div, ".", true);


            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Van deze twee wordt de tweede het meest gebruikt.", true);

            HtmlHelper.AddLineBreak(div);

            // The example text is kept verbatim, including the CRLF line breaks and leading
            // spaces, so the code block shows indented XML as a user would type it in the config.
            XmlElement vb1 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb1, "Voorbeeld: random level.");
            HtmlHelper.VbCode(vb1, "\r\n    <Voorwerp Plaatje=\"NextLevel.png\" KnopActie=\"VolgendeHerhalingID(L1,L4)|VolgendeLevel\" KnopTrigger=\"indrukknop\" \r\n          Breedte=\"60\" Hoogte=\"60\" CenterX=\"1024\" CenterY=\"768\" DeltaX=\"-100\" DeltaY=\"-150\" \r\n          LaagIndex=\"-1\" Orientatie=\"0\" />\r\n");
            HtmlHelper.VbTekst(vb1, "Stel er zijn 4 levels zijn met de ID's 'L1', 'L2', 'L3' en 'L4'. ", true);
            HtmlHelper.VbTekst(vb1, "In dat geval kan met dit voorwerp naar een random level gesprongen.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Ieder level heeft een uniek ID.", true);
            HtmlHelper.AddTekst(div, "Deze kan expliciet in de config gedefinieerd worden.", true);
            HtmlHelper.AddTekst(div, "Voor de levels dat dit niet gedaan is, wordt runtime een ID gegenereerd.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Voor debug doeleinden kan met een eenvoudige truuk het huidige level ID zichtbaar gemaakt worden.", true);
            HtmlHelper.AddLineBreak(div);

            // Second example block with three parts (counter, xaml file, object), separated by
            // line breaks inside the example rather than in the outer div.
            XmlElement vb2 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb2, "Voorbeeld: Maak het huidige level ID zichtbaar op een voorwerp(knop).");
            HtmlHelper.AddLineBreak(vb2);
            HtmlHelper.VbTekst(vb2, "De teller:", true);
            HtmlHelper.VbCode(vb2, "\r\n    <SpelTeller BasisID=\"curlevelid\" Event=\"Geen\">\r\n      <Veld StartWaarde=\"?\"/>\r\n    </SpelTeller>    \r\n");
            HtmlHelper.AddLineBreak(vb2);
            HtmlHelper.VbTekst(vb2, "Het xaml-bestand 'levelbord.xaml':", true);
            HtmlHelper.VbCode(vb2, "\r\n    <?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n    <!--UPDATE\r\n        ReplaceTeller($id$|curlevelid[1])\r\n        SetPropValue(label2|Text|$id$)\r\n    /UPDATE-->\r\n    <Canvas xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" Width=\"1080\" Height=\"240\">\r\n      <Grid Width=\"1080\" Height=\"240\">\r\n        <TextBlock x:Name=\"label2\" HorizontalAlignment=\"Center\" VerticalAlignment=\"Center\" Foreground=\"white\" FontFamily=\"Courier New\" FontSize=\"84\" FontWeight=\"Bold\" TextAlignment=\"Center\"/>\r\n      </Grid>\r\n    </Canvas>\r\n");
            HtmlHelper.AddLineBreak(vb2);
            HtmlHelper.VbTekst(vb2, "Het voorwerp:", true);
            HtmlHelper.VbCode(vb2, "\r\n    <Voorwerp Plaatje=\"bord.png\" XamlControlFile=\"levelbord.xaml\" \r\n        KnopTrigger=\"indrukknop\" KnopActie=\"Release|HerhalingIDnaarTellerVeld(curlevelid[1])\" \r\n        Breedte=\"150\" Hoogte=\"-1\" CenterX=\"1024\" CenterY=\"768\" DeltaX=\"-100\" DeltaY=\"-75\" Orientatie=\"0\" \r\n        LaagIndex=\"-1\"  />\r\n");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }



        /// <summary>
        /// Explains the level transition and ends with the option table of EindeLevelPauze, which
        /// WriteAttribOptionTable takes from appInfo metadata for ndHerhaling.
        /// </summary>
        private static void WriteSectieLevelOvergang(XmlNode parent, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddTekst(div, "De overgang van het huidige level naar het volgende level, wordt een level overgang genoemd.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Op ieder moment NA de begin-animatie wordt een level-overgang geforceerd zodra op een volgende-level-knop gedrukt wordt.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Of na het bereiken van een level-einde een level-overgang getriggerd wordt hangt af van het attribuut ");
            AddLinkToAttribuut(div, "EindeLevelPauze", "ndHerhaling", "EindeLevelPauze");
            HtmlHelper.AddTekst(div, " op de herhaling-node.");
            // The link text and the option table both use the ndHerhaling/EindeLevelPauze pair, so
            // renaming the attribute means changing both calls.
            WriteAttribOptionTable(div, "EindeLevelPauze", "ndHerhaling", "EindeLevelPauze", appInfo);

        }

        /// <summary>
        /// Writes one block per action string from appInfo.ActionStrings, sorted by Naam: an
        /// anchor, an h3 title, the explanation, and then the keyword tables from
        /// MaakActionStringDefTable.
        /// </summary>
        private static void WriteOverzActionStringInfo(XmlNode hoofdstukParent, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(hoofdstukParent);
            List<MetaActionString> actieStrings = appInfo.ActionStrings;
            // Sorting is by Naam only. The anchor made from Naam is what SchrijfDataType links to
            // for ActionString attributes.
            var actieStringsOrd = from x in actieStrings orderby x.Naam select x;
            foreach (MetaActionString actieString in actieStringsOrd)
            {
                div = HtmlHelper.AddDiv(div);
                string anchorActieStringPage = GetAnchorNameFromActionString(actieString.Naam);
                HtmlHelper.AddAncherPoint(div, anchorActieStringPage);
                // HasSingleKeyWord only changes the title. For example, Naam "AppActies" with a
                // single keyword gives "Action string: AppActies (Enkelvoudig)".
                string singleKeyWord = actieString.HasSingleKeyWord ? " (Enkelvoudig)" : "";
                HtmlHelper.AddHeaderTekst(div, "h3", "Action string: " + actieString.Naam + singleKeyWord);
                HtmlHelper.AddTekst(div, actieString.Uitleg);
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddLineBreak(div);
                // Only the action string named exactly "AppActies" gets a quick list before its
                // keyword tables. The string is compared case-sensitively.
                if (actieString.Naam == "AppActies")
                {
                    HtmlHelper.AddLineBreak(div);
                    WriteQuickListActionString(div, "AppActies", 1, appInfo);
                    HtmlHelper.AddLineBreak(div);
                    HtmlHelper.AddLineBreak(div);
                    HtmlHelper.AddLineBreak(div);
                }

                MaakActionStringDefTable(div, actieString);

                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddLineBreak(div);

            }


        }

        /// <summary>
        /// Emits one four-column table per keyword of the action string, each preceded by an anchor
        /// built from the action string name plus the keyword's enum field name. A header row, a
        /// full-width explanation row and then one row per parameter follow.
        /// </summary>
        private static void MaakActionStringDefTable(XmlNode parent, MetaActionString actionString)
        {
            foreach (MetaActionStringKeyWord actionStringKeyWord in actionString.KeyWords)
            {
                string anchorActieStringKeyWordPage = GetAnchorNameFromActionStringKeyWord(actionString.Naam, actionStringKeyWord.NameOfEnumField);
                HtmlHelper.AddAncherPoint(parent, anchorActieStringKeyWordPage);
                // The line break is added to parent after the table, so it separates consecutive
                // keyword tables, not rows.
                XmlElement tabel = HtmlHelper.AddTable(parent);
                HtmlHelper.AddLineBreak(parent);

                // The widths match the four cells of each parameter row: name, data type, required
                // text and explanation.
                HtmlHelper.AddTableCol(tabel, "10%");
                HtmlHelper.AddTableCol(tabel, "5%");
                HtmlHelper.AddTableCol(tabel, "10%");
                HtmlHelper.AddTableCol(tabel, "75%");

                // The header spans all four columns and is colored light blue, the same style as
                // the node tables in MaakNodeDefTable.
                XmlElement rij0 = HtmlHelper.AddTableRow(tabel);
                HtmlHelper.AddTableCell(rij0, actionStringKeyWord.NameOfEnumField, 4);
                rij0.SetAttribute("bgcolor", "#ADD8E6");

                XmlElement rij1 = HtmlHelper.AddTableRow(tabel);
                // A cell spanning all columns is created empty and filled step by step, because
                // explanation, follow-up lines, call syntax and the no-parameters note are all
                // optional or conditional.
                XmlElement cel = HtmlHelper.AddTableCell(rij1, string.Empty, 4);
                if (!string.IsNullOrEmpty(actionStringKeyWord.Uitleg))
                {
                    HtmlHelper.AddTekst(cel, actionStringKeyWord.Uitleg);
                    HtmlHelper.AddLineBreak(cel);
                    HtmlHelper.AddLineBreak(cel);
                }

                if (actionStringKeyWord.UitlegVervolg != null)
                {
                    // The extra blank line is added only if at least one follow-up line was
                    // written, so an empty UitlegVervolg list adds no spacing, and a null list is
                    // skipped entirely.
                    bool BreakIsAdded = false;
                    foreach (string uitlegVervolgRegel in actionStringKeyWord.UitlegVervolg)
                    {
                        BreakIsAdded = true;
                        HtmlHelper.AddTekst(cel, uitlegVervolgRegel);
                        HtmlHelper.AddLineBreak(cel);
                    }
                    if (BreakIsAdded) HtmlHelper.AddLineBreak(cel);

                }
                // The call syntax comes from GetDefinition and is always written, even when there
                // is no explanation.
                HtmlHelper.AddTekst(cel, "Aanroep: " + actionStringKeyWord.GetDefinition());

                // When parameters exist they become extra table rows. Otherwise the note goes into
                // the explanation cell instead.
                if (actionStringKeyWord.Parameters.Count() > 0)
                {
                    foreach (MetaActionStringPar par in actionStringKeyWord.Parameters)
                    {
                        XmlElement parRij = HtmlHelper.AddTableRow(tabel);
                        // The first cell combines the position and the name. For example, Positie
                        // 2 and Naam "pad" give "2.  pad".
                        string verplichtTekst = GetVerplichtTekst(actionStringKeyWord, par);
                        HtmlHelper.AddTableCell(parRij, par.Positie.ToString() + ".  " + par.Naam);
                        HtmlHelper.AddTableCell(parRij, par.DataType.ToString());
                        HtmlHelper.AddTableCell(parRij, verplichtTekst);
                        XmlElement parCel = HtmlHelper.AddTableCell(parRij, par.Uitleg);
                        // A list parameter and a parameter with a path kind can both add notes to
                        // the same explanation cell, first the options and then the path info.
                        if (par.DataType == enumActionStringDataType.lijst)
                        {
                            SchrijfLijstOpties(parCel, par);
                        }
                        if (par.PadSoort != enumPadSoort.Geen)
                        {
                            SchrijfPadInfo(parCel, par);
                        }
                    }
                }
                else
                {
                    // For keywords without parameters the note sits under the call syntax in the
                    // same cell, and the table keeps only its two full-width rows.
                    HtmlHelper.AddLineBreak(cel);
                    HtmlHelper.AddTekst(cel, "Bij dit keyword kunnen geen parameters opgegeven worden.");
                }
            }


        }

        /// <summary>
        /// Lists each option as " *) option" on its own line, adding " =&gt; explanation" when an
        /// explanation exists at the same index.
        /// </summary>
        private static void SchrijfLijstOpties(XmlElement cel, MetaActionStringPar par)
        {
            HtmlHelper.AddLineBreak(cel);
            for (int i = 0; i < par.Opties.Count(); i++)
            {
                string prefix = " *) ";
                HtmlHelper.AddTekst(cel, prefix + par.Opties[i]);
                // OptiesUitleg may be shorter than Opties. For example, with 3 options and 2
                // explanations, the third option is printed without "=>". Empty explanations are
                // also skipped.
                if (i < par.OptiesUitleg.Count())
                {
                    string optieUitl = par.OptiesUitleg[i];
                    if (!string.IsNullOrEmpty(optieUitl))
                    {
                        HtmlHelper.AddTekst(cel, " => ");
                        HtmlHelper.AddTekst(cel, optieUitl);
                    }
                }
                HtmlHelper.AddLineBreak(cel);
            }
        }

        /// <summary>
        /// Writes two notes for a path parameter: whether it must be a file, a directory or either,
        /// and where its parent directory comes from.
        /// </summary>
        private static void SchrijfPadInfo(XmlElement cel, MetaActionStringPar par)
        {
            HtmlHelper.AddLineBreak(cel);
            // Callers invoke this only when PadSoort is not Geen, so the final else covers every
            // path kind other than File and Dir.
            if (par.PadSoort == enumPadSoort.File)
            {
                HtmlHelper.AddTekst(cel, "Opmerking: Parameter moet een file-naam zijn, geen directorie-naam.");
            }
            else if (par.PadSoort == enumPadSoort.Dir)
            {
                HtmlHelper.AddTekst(cel, "Opmerking: Parameter moet een directory-naam zijn, geen file-naam.");
            }
            else
            {
                HtmlHelper.AddTekst(cel, "Opmerking: Parameter kan zowel file-naam, als directorie-naam zijn.");
            }

            HtmlHelper.AddLineBreak(cel);

            string tekstParentDir = string.Empty;

            // The parent directory source is chosen by priority: an attribute on the root node,
            // then an attribute on the node itself, then a fixed directory. In the first two cases
            // VasteDir is shown as the default.
            if (!string.IsNullOrEmpty(par.RootDirAttrib))
            {
                tekstParentDir = "Opmerking: Parent directory wordt gedefinieerd door het attribuut '" + par.RootDirAttrib + "' op de ROOT-node. Default is deze '" + par.VasteDir + "'.";
            }
            else if (!string.IsNullOrEmpty(par.DirAttrib))
            {
                tekstParentDir = "Opmerking: Parent directory wordt gedefinieerd door het attribuut '" + par.DirAttrib + "' op de node. Default is deze '" + par.VasteDir + "'.";
            }
            else if (!string.IsNullOrEmpty(par.VasteDir))
            {
                tekstParentDir = "Opmerking: Parent directory is gelijk aan: '" + par.VasteDir + "'.";
            }
            // If none of the three values is set, no parent-directory note is written at all.
            if (!string.IsNullOrEmpty(tekstParentDir))
            {
                HtmlHelper.AddTekst(cel, tekstParentDir);
                HtmlHelper.AddLineBreak(cel);

            }
        }

        /// <summary>
        /// Returns "verplicht" for required parameters. An optional one gives "optioneel", or, with
        /// a non-empty DefaultValue of "0", "optioneel: default=0". Whether a parameter is required
        /// is decided by the keyword, not by the parameter itself.
        /// </summary>
        private static string GetVerplichtTekst(MetaActionStringKeyWord keyword, MetaActionStringPar par)
        {
            string result = "verplicht";
            if (!keyword.IsVerplicht(par))
            {
                result = "optioneel";
                if (!string.IsNullOrEmpty(par.DefaultValue))
                {
                    result += ": default=" + par.DefaultValue;
                }
            }
            return result;
        }


        /// <summary>
        /// Writes a two-column table of all data types sorted by Naam. The first cell holds the
        /// anchor that attribute type links point to, and the second holds the explanation plus any
        /// chapter references.
        /// </summary>
        private static void WriteSectieDataType(XmlNode parent, List<MetaDataType> dataTypes)
        {


            XmlElement div = HtmlHelper.AddDiv(parent);

            XmlElement tabel = HtmlHelper.AddTable(div);
            XmlElement rij_header = HtmlHelper.AddTableRow(tabel);
            HtmlHelper.AddTableHeader(rij_header, "Naam");
            HtmlHelper.AddTableHeader(rij_header, "Toelichting");

            // OrderBy sorts a copy of the sequence, so the caller's list keeps its order.
            foreach (MetaDataType dataType in dataTypes.OrderBy(x => x.Naam))
            {
                XmlElement rij = HtmlHelper.AddTableRow(tabel);
                XmlElement cel0 = HtmlHelper.AddTableCell(rij);
                // SchrijfDataType builds its link from AttribuutType.ToString(), so a link lands
                // here only when a data type's Naam equals the enum name.
                string anchor = GetAnchorNameFromDataType(dataType.Naam);
                HtmlHelper.AddAncherPoint(cel0, anchor);
                HtmlHelper.AddTekst(cel0, dataType.Naam);
                XmlElement cel1 = HtmlHelper.AddTableCell(rij, dataType.Uitleg);
                AddVerwijzing(cel1, dataType);

            }
            // The break is appended to parent, after the div, not inside the table.
            HtmlHelper.AddLineBreak(parent);


        }

        /// <summary>
        /// Adds "Zie hoofdstuk ..." references to the chapters that explain a data type. Types not
        /// listed below get no reference.
        /// </summary>
        private static void AddVerwijzing(XmlNode div, MetaDataType dataType)
        {
            // The checks are separate ifs rather than else-ifs. Because TypeValue holds a single
            // value, at most one of them matches.
            if (dataType.TypeValue == enumAttType.ActionString)
            {
                AddVerwijzing(div, enumMetaSectie.ActionStrings);
            }
            if (dataType.TypeValue == enumAttType.BelDir)
            {
                AddVerwijzing(div, enumMetaSectie.SpelBellen);
            }
            if (dataType.TypeValue == enumAttType.FontName)
            {
                AddVerwijzing(div, enumMetaSectie.FontCall);
            }
            if (dataType.TypeValue == enumAttType.GeluidCode)
            {
                AddVerwijzing(div, new[] { enumMetaSectie.GeluidCall, enumMetaSectie.Geluiden });
            }
            if (dataType.TypeValue == enumAttType.LaagIndex)
            {
                AddVerwijzing(div, enumMetaSectie.LaagInfo);
            }
            if (dataType.TypeValue == enumAttType.SpelTellerBasisID)
            {
                AddVerwijzing(div, new[] { enumMetaSectie.SpelTellerCall, enumMetaSectie.SpelTellers });
            }
            if (dataType.TypeValue == enumAttType.PopUpImageID)
            {
                AddVerwijzing(div, new[] { enumMetaSectie.PopUpImageCall, enumMetaSectie.PopUpImages });
            }
            if (dataType.TypeValue == enumAttType.SpelBelCode)
            {
                AddVerwijzing(div, new[] { enumMetaSectie.SpelBellenCall, enumMetaSectie.SpelBellen });
            }
            if (dataType.TypeValue == enumAttType.TellerDataPad)
            {
                AddVerwijzing(div, enumMetaSectie.DataPad);
            }
            if (dataType.TypeValue == enumAttType.XamlBestand)
            {
                AddVerwijzing(div, new[] { enumMetaSectie.XamlBestand, enumMetaSectie.XamlFiles });
            }
            if (dataType.TypeValue == enumAttType.TekstControlValue)
            {
                AddVerwijzing(div, enumMetaSectie.TekstControl);
            }
            // Coordinaat and Size both point to the ScaleHelper chapter.
            if (dataType.TypeValue == enumAttType.Coordinaat)
            {
                AddVerwijzing(div, enumMetaSectie.ScaleHelper);
            }
            if (dataType.TypeValue == enumAttType.Size)
            {
                AddVerwijzing(div, enumMetaSectie.ScaleHelper);
            }
            if (dataType.TypeValue == enumAttType.InterneMaat)
            {
                AddVerwijzing(div, enumMetaSectie.InterneMaat);
            }

        }

        /// <summary>
        /// Writes a line break, "Zie " and one link whose text is "hoofdstuk " followed by the
        /// chapter title from GetSectieTitel.
        /// </summary>
        private static void AddVerwijzing(XmlNode div, enumMetaSectie sectie)
        {
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Zie ");
            AddLinkToSectie(div, "hoofdstuk " + GetSectieTitel(sectie), sectie);
        }

        /// <summary>
        /// Multi-chapter version. For example, {GeluidCall, Geluiden} gives "Zie hoofdstuk
        /// &lt;title1&gt;, hoofdstuk &lt;title2&gt;" with one link per chapter.
        /// </summary>
        private static void AddVerwijzing(XmlNode div, IEnumerable<enumMetaSectie> secties)
        {
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Zie ");

            foreach (enumMetaSectie sectie in secties)
            {
                // A comma is written before every entry that differs from the first one. Comparing
                // by value rather than by index is enough because callers pass distinct chapters.
                if (sectie != secties.First() )
                {
                    HtmlHelper.AddTekst(div, ", ");
                }
                AddLinkToSectie(div, "hoofdstuk " + GetSectieTitel(sectie), sectie);

            }
        }

        /// <summary>
        /// Writes one numbered table per distinct config node definition. The whole config tree is
        /// flattened, grouped by NodeId and ordered by NodeName.
        /// </summary>
        public static void WriteSectieOverzNodeInfo(XmlNode parent, MetaAppInfo appInfo)
        {

            // Collects every node of the tree, so a definition that occurs at several places in
            // the config appears several times in this list.
            List<MetaConfigNode> configNodes = new List<MetaConfigNode>();
            // Expand nodes
            ExpandNodeList(appInfo.ConfigRoot, configNodes);

            // Take unique
            IEnumerable<string> nodes =
                (from s in configNodes.OrderBy(s => s.NodeName)
                 select s.NodeId).Distinct();

            // The running number starts at 1 and appears in each table header.
            int volgNr = 0;
            foreach (string id in nodes)
            {
                volgNr++;
                // The group holds all occurrences of one NodeId. MaakNodeDefTable uses the first
                // for the contents and the whole group for the locations.
                List<MetaConfigNode> set = (from x in configNodes where x.NodeId == id select x).ToList();

                // Each table is wrapped in its own paragraph, with a break after it on parent.
                XmlElement div = HtmlHelper.AddP(parent);
                MaakNodeDefTable(div, set, volgNr, appInfo);
                HtmlHelper.AddLineBreak(parent);


            }

        }

        /// <summary>
        /// Depth-first pre-order walk: a node is added before its children, so the root comes first
        /// in targetList.
        /// </summary>
        private static void ExpandNodeList(MetaConfigNode cur, List<MetaConfigNode> targetList)
        {
            targetList.Add(cur);
            foreach (MetaConfigNode child in cur.Children)
            {
                ExpandNodeList(child, targetList);

            }
        }

        /// <summary>
        /// Builds the table for one node definition: an anchor from NodeId, a header with number,
        /// name and cardinality, an explanation cell with locations and children, and then one row
        /// per attribute. It returns the table, which is empty when nodeSet is empty.
        /// </summary>
        private static XmlElement MaakNodeDefTable(XmlNode parent, List<MetaConfigNode> nodeSet, int volgNr, MetaAppInfo appInfo)
        {

            XmlElement tabel = HtmlHelper.AddTable(parent);

            // An empty set yields an empty table with no columns or anchor.
            if (nodeSet.Count() > 0)
            {
                // Name, explanation, children and attributes are taken from the first occurrence
                // only, on the assumption that all nodes sharing a NodeId carry the same
                // definition.
                MetaConfigNode n = nodeSet.First();
                int mergeCols = 4;

                HtmlHelper.AddTableCol(tabel, "5%");
                HtmlHelper.AddTableCol(tabel, "5%");
                HtmlHelper.AddTableCol(tabel, "5%");
                HtmlHelper.AddTableCol(tabel, "85%");


                // This anchor is the target of the links written by SchrijfVerwijzingen, which
                // also derive it from a NodeId.
                string anchorNodePage = GetAnchorNameFromNodeID(n.NodeId);
                HtmlHelper.AddAncherPoint(tabel, anchorNodePage);


                // For example, volgNr 3 and NodeName "Voorwerp" give "3.   Voorwerp  " followed by
                // CardinaliteitDesc.
                string hdrTekst = volgNr.ToString() + ".   " + n.NodeName + "  " + n.CardinaliteitDesc;
                XmlElement rij0 = HtmlHelper.AddTableRow(tabel);
                HtmlHelper.AddTableCell(rij0, hdrTekst, mergeCols);
                rij0.SetAttribute("bgcolor", "#ADD8E6");



                XmlElement rij1 = HtmlHelper.AddTableRow(tabel);
                // The explanation cell spans all four columns and also receives the locations and
                // children, so those lists sit inside the table rather than after it.
                XmlElement celUitleg = HtmlHelper.AddTableCell(rij1, n.Uitleg, mergeCols);

                HtmlHelper.AddLineBreak(celUitleg);
                HtmlHelper.AddLineBreak(celUitleg);
                // Locations come from the whole set, one for each place the node occurs in the
                // tree.
                SchrijfLocaties(celUitleg, nodeSet);

                HtmlHelper.AddLineBreak(celUitleg);
                SchrijfNodeChildren(celUitleg, n);

                HtmlHelper.AddLineBreak(celUitleg);

                // Without attributes there is no column header row, and the table ends after the
                // explanation row.
                if (n.Attribs.Count() > 0)
                {

                    XmlElement rij_header = HtmlHelper.AddTableRow(tabel);
                    HtmlHelper.AddTableHeader(rij_header, "Attribuut");
                    HtmlHelper.AddTableHeader(rij_header, "Default");
                    HtmlHelper.AddTableHeader(rij_header, "Datatype");
                    HtmlHelper.AddTableHeader(rij_header, "Toelichting");

                    // The attribute rows are sorted by AttribuutName. The anchor in the first cell
                    // is built from the attribute's own ParentNodeId, not from the table's node.
                    foreach (MetaAtribNode attrib in n.Attribs.OrderBy(x => x.AttribuutName))
                    {
                        XmlElement rij = HtmlHelper.AddTableRow(tabel);
                        XmlElement cel0 = HtmlHelper.AddTableCell(rij, attrib.AttribuutName);
                        string anchor = GetAnchorNameFromAttribuut(attrib.ParentNodeId, attrib.AttribuutName);
                        HtmlHelper.AddAncherPoint(cel0, anchor);

                        HtmlHelper.AddTableCell(rij, attrib.DefaultValueOms);

                        XmlElement celType = HtmlHelper.AddTableCell(rij);
                        SchrijfDataType(celType, attrib);

                        XmlElement cel2 = HtmlHelper.AddTableCell(rij);
                        if (attrib.Obsolete)
                        {
                            HtmlHelper.AddColorTekst(cel2, "Obsolete! ", "red");

                        }
                        HtmlHelper.AddTekst(cel2, attrib.Uitleg);
                        // Options are shown as "*) option  =  explanation". OptiesUitleg may be
                        // shorter than Opties, and options past its end get no explanation.
                        if (attrib.Opties.Count() > 0)
                        {
                            HtmlHelper.AddLineBreak(cel2);
                            HtmlHelper.AddLineBreak(cel2);
                            HtmlHelper.AddTekst(cel2, "Opties: ");
                            HtmlHelper.AddLineBreak(cel2);
                            for (int i = 0; i < attrib.Opties.Count(); i++)
                            {
                                HtmlHelper.AddTekst(cel2, "*) " + attrib.Opties[i]);
                                if (i <= attrib.OptiesUitleg.Count() - 1)
                                {
                                    HtmlHelper.AddTekst(cel2, "  =  " + attrib.OptiesUitleg[i]);
                                }
                                HtmlHelper.AddLineBreak(cel2);
                            }

                        }

                        // The last cell collects its extra notes in a fixed order: substitutions,
                        // allowed locations, file path, layer structure and action string. Each
                        // writer adds text only when its own condition holds.
                        SchrijfXamlSubstituties(cel2, attrib);

                        SchrijfVerwijzingen(cel2, attrib);

                        SchrijfFilePadDesc(cel2, attrib, appInfo);
                        SchrijfLaagStructuur(cel2, attrib, appInfo);

                        SchrijfActionString(cel2, attrib, appInfo);

                    }
                }
            }
            return tabel;
        }



        /// <summary>
        /// Writes the type cell. ActionString attributes link to their action string block with the
        /// text "ActionString: &lt;name&gt;". Other types link to their data type row, and any
        /// flags follow the link as plain text.
        /// </summary>
        private static void SchrijfDataType(XmlNode parent, MetaAtribNode attrib)
        {
            // AttribuutType
            string typeTekst = attrib.AttribuutType.ToString();
            string typeOpties = string.Empty;
            // For an ActionString attribute with ActionStringNaam "AppActies" and Verplicht set,
            // the link text becomes "ActionString: AppActies, verplicht".
            if (attrib.AttribuutType == enumAttType.ActionString)
            {
                typeOpties = typeOpties + ": " + attrib.ActionStringNaam;
            }
            else if (attrib.Opties.Length != 0)
            {
                // An attribute with options shows "Keuzelijst" as its type text, followed by the
                // same flag suffixes.
                typeTekst = String.Empty;
                typeOpties = "Keuzelijst";
            }
            // The flags are appended in a fixed order, required and then unique. For example, an
            // attribute of type Int that is both required and unique shows as link "Int" plus ",
            // verplicht, uniek".
            if (attrib.Verplicht)
            {
                typeOpties = typeOpties + ", verplicht";
            }
            if (attrib.IsUniek)
            {
                typeOpties = typeOpties + ", uniek";
            }


            if (attrib.AttribuutType == enumAttType.ActionString)
            {
                string anchorActieString = GetAnchorNameFromActionString(attrib.ActionStringNaam);
                HtmlHelper.AddAncherLink(parent, anchorActieString, typeTekst + typeOpties);
            }
            else
            {
                // The anchor uses the enum name of AttribuutType, matching the anchors that
                // WriteSectieDataType creates from MetaDataType.Naam.
                string anchorDataType = GetAnchorNameFromDataType(attrib.AttribuutType.ToString());
                HtmlHelper.AddAncherLink(parent, anchorDataType, typeTekst);
                HtmlHelper.AddTekst(parent, typeOpties);

            }

        }


        /// <summary>
        /// Only XamlBestand attributes with at least one substitution get a "Substituties:" list.
        /// An explanation is shown only for indexes inside SubstitutiesUitleg.
        /// </summary>
        private static void SchrijfXamlSubstituties(XmlNode parent, MetaAtribNode attrib)
        {
            if (attrib.AttribuutType == enumAttType.XamlBestand)
            {
                if (attrib.Substituties.Count() > 0)
                {
                    HtmlHelper.AddLineBreak(parent);
                    HtmlHelper.AddLineBreak(parent);
                    HtmlHelper.AddTekst(parent, "Substituties: ", true);
                    for (int i = 0; i < attrib.Substituties.Count(); i++)
                    {
                        HtmlHelper.AddTekst(parent, "*) " + attrib.Substituties[i]);
                        if (i <= attrib.SubstitutiesUitleg.Count() - 1)
                        {
                            HtmlHelper.AddTekst(parent, "  =  " + attrib.SubstitutiesUitleg[i]);
                        }
                        HtmlHelper.AddLineBreak(parent);
                    }

                }
            }
        }



        /// <summary>
        /// Lists the attributes whose values this attribute may refer to. Each entry links, with
        /// the referenced attribute's Path as text, to the table of that attribute's parent node.
        /// </summary>
        private static void SchrijfVerwijzingen(XmlNode parent, MetaAtribNode attrib)
        {
            if (attrib.Verwijzingen.Count() > 0)
            {
                HtmlHelper.AddLineBreak(parent);
                HtmlHelper.AddLineBreak(parent);
                HtmlHelper.AddTekst(parent, "Waarde moet voorkomen op (een van) de volgende locatie(s): ");
                HtmlHelper.AddLineBreak(parent);
                for (int i = 0; i < attrib.Verwijzingen.Count(); i++)
                {
                    // Each link goes inside its own tab element, so the links line up indented
                    // under the heading.
                    XmlElement tab = AddTab(parent, 1);
                    MetaAtribNode verwijzing = attrib.Verwijzingen[i];
                    string anchorNodePage = GetAnchorNameFromNodeID(verwijzing.Parent.NodeId);
                    HtmlHelper.AddAncherLink(tab, anchorNodePage, verwijzing.Path);
                    HtmlHelper.AddLineBreak(tab);
                }

            }
        }

        /// <summary>
        /// Describes where a file-path attribute is resolved from, by priority: a directory
        /// attribute, then a fixed DirName, then the resources directory. If none applies, nothing
        /// is written.
        /// </summary>
        private static void SchrijfFilePadDesc(XmlElement parent, MetaAtribNode attrib, MetaAppInfo appInfo)
        {
            MetaAtribNode dirAttrib = attrib.ParentDirAttrib;
            if (dirAttrib!= null)
            {
                string rootDefinedDirAttributeName = attrib.RootDefinedDirAttributeName;
                // A directory attribute counts as root-defined only when its name equals
                // RootDefinedDirAttributeName and it sits on the ndRoot node. The second and third
                // arguments pass the same name.
                if (dirAttrib.AttribuutName == rootDefinedDirAttributeName && dirAttrib.ParentNodeId == "ndRoot")
                {
                    SchrijfRootDefinedDir(parent, rootDefinedDirAttributeName, attrib.RootDefinedDirAttributeName, appInfo);

                }
                else
                {
                    // The last argument tells whether the directory attribute is on the same node
                    // as the path attribute itself.
                    SchrijfAttribDefinedDir(parent, dirAttrib, attrib.ParentNodeId == dirAttrib.ParentNodeId);
                }
            }
            else if (!string.IsNullOrEmpty(attrib.DirName))
            {
                // A non-empty DirName takes precedence over DirIsResources.
                SchrijfVasteDir(parent, attrib.DirName);
            }
            else if (attrib.DirIsResources)
            {
                // For resources, the fixed-directory text is written with an empty directory name.
                SchrijfVasteDir(parent, string.Empty);
            }



        }

        /// <summary>
        /// Only LaagIndex attributes get a "Zie ook laagstructuur." link to the LaagInfo chapter,
        /// using the same section anchor helper as the chapter itself.
        /// </summary>
        private static void SchrijfLaagStructuur(XmlElement parent, MetaAtribNode attrib, MetaAppInfo appInfo)
        {
            if (attrib.AttribuutType == enumAttType.LaagIndex)
            {
                HtmlHelper.AddLineBreak(parent);
                HtmlHelper.AddTekst(parent, "Zie ook ");
                string anchorActieStringPage = GetAnchorNameFromSectie(enumMetaSectie.LaagInfo);
                HtmlHelper.AddAncherLink(parent, anchorActieStringPage, "laagstructuur");
                HtmlHelper.AddTekst(parent, ".");
                HtmlHelper.AddLineBreak(parent);
            }
        }
    }
}

/*
 * Builds parts of an HTML reference document for a configuration format by appending elements to
 * an XmlNode tree through HtmlHelper. It writes a table of data types, one definition table per
 * configuration node with its attributes, and an indented tree view of the whole node hierarchy.
 * These sections are tied together by anchors: each generated definition gets an anchor point, and
 * the other sections link to it through the same GetAnchorNameFrom… helpers. Changing how any
 * anchor name is produced therefore has to be done consistently for both the anchor point and its
 * links. Node definitions are gathered by flattening the configuration tree first, so a node that
 * occurs at several places is documented once, with all its locations listed.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Appends notes about one path parameter to a table cell. First comes a note on whether a
        /// file name, a directory name or either is expected. Then comes at most one note on the
        /// parent directory, chosen in order of precedence: a root-node attribute, then a node
        /// attribute, then a fixed directory. If none of the three strings is set, no note and no
        /// trailing line break are written.
        /// </summary>
        private static void SchrijfPadInfo(XmlElement cel, MetaActionStringPar par)
        {
            HtmlHelper.AddLineBreak(cel);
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
            // Stays empty when no parent-directory source is set, which suppresses the second note
            // below.
            var uitleg = string.Empty;
            if (!string.IsNullOrEmpty(par.RootDirAttrib))
            {
                uitleg = "Opmerking: Parent directory wordt gedefinieerd door het attribuut '" + par.RootDirAttrib + "' op de ROOT-node. Default is deze '" + par.VasteDir + "'.";
            }
            else if (!string.IsNullOrEmpty(par.DirAttrib))
            {
                uitleg = "Opmerking: Parent directory wordt gedefinieerd door het attribuut '" + par.DirAttrib + "' op de node. Default is deze '" + par.VasteDir + "'.";
            }
            else if (!string.IsNullOrEmpty(par.VasteDir))
            {
                uitleg = "Opmerking: Parent directory is gelijk aan: '" + par.VasteDir + "'.";
            }

            if (!string.IsNullOrEmpty(uitleg))
            {
                HtmlHelper.AddTekst(cel, uitleg);
                HtmlHelper.AddLineBreak(cel);
            }
        }

        /// <summary>
        /// Returns "verplicht" when the keyword requires the parameter, otherwise "optioneel" with
        /// the default value appended if one exists. For example, an optional parameter with
        /// DefaultValue "5" gives "optioneel: default=5".
        /// </summary>
        private static string GetVerplichtTekst(MetaActionStringKeyWord keyword, MetaActionStringPar par)
        {
            var retVal = "verplicht";
            if (!keyword.IsVerplicht(par))
            {
                retVal = "optioneel";
                if (!string.IsNullOrEmpty(par.DefaultValue))
                {
                    retVal = retVal + ": default=" + par.DefaultValue;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes a two-column table with one row per data type, sorted by name. Each row carries
        /// an anchor built by GetAnchorNameFromDataType, which is the target of the datatype links
        /// written by SchrijfDataType, so both must use the same name.
        /// </summary>
        private static void WriteSectieDataType(XmlNode parent, List<MetaDataType> dataTypes)
        {
            var div = HtmlHelper.AddDiv(parent);
            var tbl = HtmlHelper.AddTable(div);

            var row = HtmlHelper.AddTableRow(tbl);
            HtmlHelper.AddTableHeader(row, "Naam");
            HtmlHelper.AddTableHeader(row, "Toelichting");

            foreach (var dataType in dataTypes.OrderBy(x => x.Naam))
            {
                var trw = HtmlHelper.AddTableRow(tbl);
                var trwLink = HtmlHelper.AddTableCell(trw);
                var anchorName = GetAnchorNameFromDataType(dataType.Naam);
                HtmlHelper.AddAncherPoint(trwLink, anchorName);

                HtmlHelper.AddTekst(trwLink, dataType.Naam);
                var tdw = HtmlHelper.AddTableCell(trw, dataType.Uitleg);
                // Appends a "Zie hoofdstuk …" cross-reference under the explanation, but only for
                // the data types that AddVerwijzing maps to a section.
                AddVerwijzing(tdw, dataType);
            }
            HtmlHelper.AddLineBreak(parent);
        }

        /// <summary>
        /// Maps the data type to the section or sections that explain its values and writes the
        /// matching reference. Types that match no branch get no reference at all. Some types point
        /// to two sections, for example a call section together with its list section, which goes
        /// through the overload that takes several sections.
        /// </summary>
        private static void AddVerwijzing(XmlNode div, MetaDataType dataType)
        {
            if (dataType.TypeValue == enumAttType.ActionString)
            {
                AddVerwijzing(div, enumMetaSectie.ActionStrings);
            }
            else if (dataType.TypeValue == enumAttType.BelDir)
            {
                AddVerwijzing(div, enumMetaSectie.SpelBellen);
            }
            else if (dataType.TypeValue == enumAttType.GeluidCode)
            {
                AddVerwijzing(div, new[]
                               {
                                   enumMetaSectie.GeluidCall,
                                   enumMetaSectie.Geluiden
                               });
            }
            else if (dataType.TypeValue == enumAttType.LaagIndex)
            {
                AddVerwijzing(div, enumMetaSectie.LaagInfo);
            }
            else if (dataType.TypeValue == enumAttType.SpelTellerBasisID)
            {
                AddVerwijzing(div, new[]
                               {
                                   enumMetaSectie.SpelTellerCall,
                                   enumMetaSectie.SpelTellers
                               });
            }
            else if (dataType.TypeValue == enumAttType.PopUpImageID)
            {
                AddVerwijzing(div, new[]
                               {
                                   enumMetaSectie.PopUpImageCall,
                                   enumMetaSectie.PopUpImages
                               });
            }
            else if (dataType.TypeValue == enumAttType.SpelBelCode)
            {
                AddVerwijzing(div, new[]
                               {
                                   enumMetaSectie.SpelBellenCall,
                                   enumMetaSectie.SpelBellen
                               });
            }
            else if (dataType.TypeValue == enumAttType.TellerDataPad)
            {
                AddVerwijzing(div, enumMetaSectie.DataPad);
            }
            else if (dataType.TypeValue == enumAttType.XamlBestand)
            {
                AddVerwijzing(div, new[]
                               {
                                   enumMetaSectie.XamlBestand,
                                   enumMetaSectie.XamlFiles
                               });
            }
            else if (dataType.TypeValue == enumAttType.TekstControlValue)
            {
                AddVerwijzing(div, enumMetaSectie.TekstControl);
            }
            else if (dataType.TypeValue == enumAttType.Coordinaat ||
                     dataType.TypeValue == enumAttType.Size)
            {
                AddVerwijzing(div, enumMetaSectie.ScaleHelper);
            }
            else if (dataType.TypeValue == enumAttType.InterneMaat)
            {
                AddVerwijzing(div, enumMetaSectie.InterneMaat);
            }
        }

        /// <summary>
        /// Writes a line break, "Zie " and a single link whose text is "hoofdstuk " followed by the
        /// section title.
        /// </summary>
        private static void AddVerwijzing(XmlNode div, enumMetaSectie sectie)
        {
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Zie ");
            AddLinkToSectie(div, "hoofdstuk " + GetSectieTitel(sectie), sectie);
        }

        /// <summary>
        /// Writes "Zie " followed by one link per section, with ", " placed before every section
        /// that differs from the first. For example, GeluidCall and Geluiden produce "Zie hoofdstuk
        /// &lt;GeluidCall title&gt;, hoofdstuk &lt;Geluiden title&gt;".
        /// </summary>
        private static void AddVerwijzing(XmlNode div, IEnumerable<enumMetaSectie> secties)
        {
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Zie ");

            foreach (var curSect in secties)
            {
                // The comparison is on enum values and the sequence is enumerated again here, so a
                // repeat of the first section later in the list would get no separator.
                if (curSect != secties.First())
                {
                    HtmlHelper.AddTekst(div, ", ");
                }
                AddLinkToSectie(div, "hoofdstuk " + GetSectieTitel(curSect), curSect);
            }
        }

        /// <summary>
        /// Writes one numbered definition table for each distinct node id in the configuration
        /// tree. The tree is flattened first so that every occurrence of a node is known. The
        /// numbering follows node names in alphabetical order.
        /// </summary>
        public static void WriteSectieOverzNodeInfo(XmlNode parent, MetaAppInfo appInfo)
        {
            var nodeSet = new List<MetaConfigNode>();
            ExpandNodeList(appInfo.ConfigRoot, nodeSet);
            // Ids are taken in NodeName order and each id is kept once, so a node definition that
            // appears at several tree positions yields one table.
            var retRegels = (from s in nodeSet orderby s.NodeName select s.NodeId).Distinct();

            var counter = 0;
            foreach (var id in retRegels)
            {
                counter++;
                // Collects every occurrence of this id. The table takes its title and attributes
                // from the first occurrence and lists the locations of all of them.
                var dtlList = nodeSet.Where(x => x.NodeId == id).ToList();
                var div = HtmlHelper.AddP(parent);
                MaakNodeDefTable(div, dtlList, counter, appInfo);
                HtmlHelper.AddLineBreak(parent);
            }
        }

        /// <summary>
        /// Adds cur and then all its descendants depth-first in pre-order, so a parent always comes
        /// before its children. cur must not be null, and neither may its Children collection.
        /// </summary>
        private static void ExpandNodeList(MetaConfigNode cur, List<MetaConfigNode> targetList)
        {
            targetList.Add(cur);
            foreach (var curchild in cur.Children)
            {
                ExpandNodeList(curchild, targetList);
            }
        }

        /// <summary>
        /// Builds the definition table for one node id from all its occurrences. The table has a
        /// title row, an explanation row holding the locations and the children, and then one row
        /// per attribute. An empty nodeSet yields an empty table, and the table is returned either
        /// way.
        /// </summary>
        private static XmlElement MaakNodeDefTable(XmlNode parent, List<MetaConfigNode> nodeSet, int volgNr, MetaAppInfo appInfo)
        {
            var tbl = HtmlHelper.AddTable(parent);

            if (nodeSet.Count() > 0)
            {
                var curNode = nodeSet.First();
                // The title and explanation cells span all four columns, while the attribute rows
                // fill the four columns one cell each.
                const int SPAN=4;
                HtmlHelper.AddTableCol(tbl, "5%");
                HtmlHelper.AddTableCol(tbl, "5%");
                HtmlHelper.AddTableCol(tbl, "5%");
                HtmlHelper.AddTableCol(tbl, "85%");

                // This anchor is the target of the node links written by WriteLocation,
                // SchrijfNodeChildren, SchrijfVerwijzingen and DoWriteNodeToStructure.
                var anchorName = GetAnchorNameFromNodeID(curNode.NodeId);
                HtmlHelper.AddAncherPoint(tbl, anchorName);

                // For example, volgNr 3 and node "Knop" give "3.   Knop  " followed by the
                // cardinality description.
                var strTitel = volgNr + ".   " + curNode.NodeName + "  " + curNode.CardinaliteitDesc;
                var trw = HtmlHelper.AddTableRow(tbl);
                HtmlHelper.AddTableCell(trw, strTitel, SPAN);
                trw.SetAttribute("bgcolor", "#ADD8E6");

                var trwUitleg = HtmlHelper.AddTableRow(tbl);
                var tdwUitleg = HtmlHelper.AddTableCell(trwUitleg, curNode.Uitleg, SPAN);
                HtmlHelper.AddLineBreak(tdwUitleg);
                HtmlHelper.AddLineBreak(tdwUitleg);

                SchrijfLocaties(tdwUitleg, nodeSet);
                HtmlHelper.AddLineBreak(tdwUitleg);

                SchrijfNodeChildren(tdwUitleg, curNode);
                HtmlHelper.AddLineBreak(tdwUitleg);

                if (curNode.Attribs.Count() > 0)
                {
                    var trw2 = HtmlHelper.AddTableRow(tbl);
                    HtmlHelper.AddTableHeader(trw2, "Attribuut");
                    HtmlHelper.AddTableHeader(trw2, "Default");
                    HtmlHelper.AddTableHeader(trw2, "Datatype");
                    HtmlHelper.AddTableHeader(trw2, "Toelichting");

                    // Attribute rows are sorted by name, and each gets an anchor made from its
                    // parent node id and its name.
                    foreach (var attrib in curNode.Attribs.OrderBy(x => x.AttribuutName))
                    {
                        var trwt = HtmlHelper.AddTableRow(tbl);

                        var tdwt = HtmlHelper.AddTableCell(trwt, attrib.AttribuutName);
                        var anchorNameAttrib = GetAnchorNameFromAttribuut(attrib.ParentNodeId, attrib.AttribuutName);
                        HtmlHelper.AddAncherPoint(tdwt, anchorNameAttrib);

                        
                        HtmlHelper.AddTableCell(trwt, attrib.DefaultValueOms);

                        var tdwdt = HtmlHelper.AddTableCell(trwt);
                        SchrijfDataType(tdwdt, attrib);

                        var tdwuitle = HtmlHelper.AddTableCell(trwt);
                        if (attrib.Obsolete)
                        {
                            HtmlHelper.AddColorTekst(tdwuitle, "Obsolete! ", "red");
                        }
                        HtmlHelper.AddTekst(tdwuitle, attrib.Uitleg);

                        if (attrib.Opties.Count() > 0)
                        {
                            HtmlHelper.AddLineBreak(tdwuitle);
                            HtmlHelper.AddLineBreak(tdwuitle);
                            HtmlHelper.AddTekst(tdwuitle, "Opties: ");
                            HtmlHelper.AddLineBreak(tdwuitle);

                            // Every option is listed, but an explanation is added only when
                            // OptiesUitleg has an entry at the same index. With three options and
                            // two explanations, the third option is printed without " =  …".
                            for (int i = 0; i < attrib.Opties.Count(); i++)
                            {
                                HtmlHelper.AddTekst(tdwuitle, "*) " + attrib.Opties[i]);
                                if (i <= attrib.OptiesUitleg.Count() - 1)
                                {
                                    HtmlHelper.AddTekst(tdwuitle, "  =  " + attrib.OptiesUitleg[i]);
                                }
                                HtmlHelper.AddLineBreak(tdwuitle);
                            }

                        }

                        // Each of these helpers checks its own condition and writes nothing when
                        // it does not apply, so any combination of extra blocks can follow the
                        // explanation.
                        SchrijfXamlSubstituties(tdwuitle, attrib);
                        SchrijfVerwijzingen(tdwuitle, attrib);
                        SchrijfFilePadDesc(tdwuitle, attrib, appInfo);
                        SchrijfLaagStructuur(tdwuitle, attrib, appInfo);
                        SchrijfActionString(tdwuitle, attrib, appInfo);
                    }
                }
            }

            return tbl;
        }

        /// <summary>
        /// Writes the datatype cell as a link followed by flags. For an ActionString the whole text
        /// is a single link to that action string, for example "ActionString: Naam, verplicht". For
        /// other types the link goes to the data-type table and the flags follow as plain text.
        /// </summary>
        private static void SchrijfDataType(XmlNode parent, MetaAtribNode attrib)
        {
            var attribuutTypeTonen = attrib.AttribuutType.ToString();
            var extraTekst = string.Empty;

            if (attrib.AttribuutType == enumAttType.ActionString)
            {
                extraTekst += ": " + attrib.ActionStringNaam;
            }
            else if (attrib.Opties.Length > 0)
            {
                attribuutTypeTonen = string.Empty;
                extraTekst = "Keuzelijst";
            }

            if (attrib.Verplicht)
            {
                extraTekst += ", verplicht";
            }
            if (attrib.IsUniek)
            {
                extraTekst += ", uniek";
            }

            if (attrib.AttribuutType == enumAttType.ActionString)
            {
                var anchorName = GetAnchorNameFromActionString(attrib.ActionStringNaam);
                HtmlHelper.AddAncherLink(parent, anchorName, attribuutTypeTonen + extraTekst);
            }
            else
            {
                // geen ruimte tussen attribuutTypeTonen  en extraTekst.
                var anchorName = GetAnchorNameFromDataType(attrib.AttribuutType.ToString()); 
                HtmlHelper.AddAncherLink(parent, anchorName, attribuutTypeTonen);
                HtmlHelper.AddTekst(parent, extraTekst);
            }
        }

        /// <summary>
        /// Applies only to XamlBestand attributes that have substitutions. Each substitution is
        /// listed, with its explanation added only when SubstitutiesUitleg has an entry at the same
        /// index, the same rule used for the options.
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
        /// Lists the locations where the attribute's value must also occur. Each entry is an
        /// indented link whose text is the reference's Path and whose target is the definition
        /// table of the node that owns the reference.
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
                    var tab = AddTab(parent, 1);
                    var verwijzing = attrib.Verwijzingen[i];
                    var anchorName = GetAnchorNameFromNodeID(verwijzing.Parent.NodeId);
                    HtmlHelper.AddAncherLink(tab, anchorName, verwijzing.Path);
                    HtmlHelper.AddLineBreak(tab);
                }
            }
        }

        /// <summary>
        /// Describes where the attribute's file path is resolved, in order of precedence: a
        /// parent-directory attribute if one is set, otherwise a fixed DirName, otherwise the
        /// Resources folder itself when DirIsResources is set. If none applies, nothing is written.
        /// </summary>
        private static void SchrijfFilePadDesc(XmlElement parent, MetaAtribNode attrib, MetaAppInfo appInfo)
        {
            // atrinuut-parent
            var parentDirAttrib = attrib.ParentDirAttrib;
            if (parentDirAttrib != null)
            {
                var rootDefinedDirAttribute = attrib.RootDefinedDirAttributeName;
                // The root-defined form is used only when the parent-directory attribute has the
                // root-defined name and sits on the node with id "ndRoot". Any other attribute
                // gives the attribute-defined description.
                if (parentDirAttrib.AttribuutName == rootDefinedDirAttribute &&
                    parentDirAttrib.ParentNodeId == "ndRoot")
                {
                    SchrijfRootDefinedDir(parent, rootDefinedDirAttribute, attrib.RootDefinedDirAttributeName, appInfo);
                }
                else
                {
                    // The last argument tells SchrijfAttribDefinedDir whether the directory
                    // attribute sits on the same node as this attribute, which selects the wording
                    // of its note.
                    SchrijfAttribDefinedDir(parent, parentDirAttrib, attrib.ParentNodeId == parentDirAttrib.ParentNodeId);
                }
            }
            else if (!string.IsNullOrEmpty(attrib.DirName))
            {
                SchrijfVasteDir(parent, attrib.DirName);
            }
            else if (attrib.DirIsResources)
            {
                SchrijfVasteDir(parent, string.Empty);
            }
        }

        /// <summary>
        /// For LaagIndex attributes, adds a "Zie ook laagstructuur." line that links to the
        /// LaagInfo section.
        /// </summary>
        private static void SchrijfLaagStructuur(XmlElement parent, MetaAtribNode attrib, MetaAppInfo appInfo)
        {
            if (attrib.AttribuutType == enumAttType.LaagIndex)
            {
                HtmlHelper.AddLineBreak(parent);
                HtmlHelper.AddTekst(parent, "Zie ook ");
                var anchorName = GetAnchorNameFromSectie(enumMetaSectie.LaagInfo);
                HtmlHelper.AddAncherLink(parent, anchorName, "laagstructuur");
                HtmlHelper.AddTekst(parent, ".");
                HtmlHelper.AddLineBreak(parent);
            }
        }

        /// <summary>
        /// For ActionString attributes, adds a bold "Keywords:" heading followed by the quick list
        /// of that action string's keywords, at indent level 1.
        /// </summary>
        private static void SchrijfActionString(XmlElement parent, MetaAtribNode attrib, MetaAppInfo appInfo)
        {
            if (attrib.AttribuutType == enumAttType.ActionString)
            {
                HtmlHelper.AddLineBreak(parent);
                HtmlHelper.AddLineBreak(parent);
                HtmlHelper.AddTekst(parent, "Keywords:", true);
                WriteQuickListActionString(parent, attrib.ActionStringNaam, 1, appInfo);
            }
        }

        /// <summary>
        /// Writes the directory pattern "&lt;dir-met-exe&gt;\Resources\&lt;attribute&gt;\". The
        /// attribute name links to the RootDefinedDirs section, and a note follows naming the
        /// root-node attribute.
        /// </summary>
        private static void SchrijfRootDefinedDir(XmlElement parent, string dirKey, string rootAttrib, MetaAppInfo appInfo)
        {
            // The indexer requires dirKey to be present in RootDefinedDirs, and the retrieved
            // SubDir is not used afterwards in this method.
            var roodSub = appInfo.RootDefinedDirs[dirKey].SubDir;
            var anchorName = GetAnchorNameFromSectie(enumMetaSectie.RootDefinedDirs);

            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddTekst(parent, "Parent directory:");
            HtmlHelper.AddLineBreak(parent);
            var sub = AddTab(parent, 1);
            HtmlHelper.AddTekst(sub, "<dir-met-exe>\\Resources\\<");
            HtmlHelper.AddAncherLink(sub, anchorName, rootAttrib);
            HtmlHelper.AddTekst(sub, ">\\");
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddTekst(parent, "(Hierbij is <" + rootAttrib + "> de waarde van het (root-node) attribuut '" + rootAttrib + "'");
        }

        /// <summary>
        /// Writes the directory pattern using "NodeName[AttribuutName]" of the attribute that
        /// supplies the directory. The note then refers either to "deze node" or to the named node,
        /// depending on zelfdeNode.
        /// </summary>
        private static void SchrijfAttribDefinedDir(XmlElement parent, MetaAtribNode parentDirAttrib, bool zelfdeNode)
        {
            var nodeAndAttrib = parentDirAttrib.Parent.NodeName + "[" + parentDirAttrib.AttribuutName + "]";
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddTekst(parent, "Parent directory:");
            HtmlHelper.AddLineBreak(parent);
            var sub = AddTab(parent, 1);
            HtmlHelper.AddTekst(sub, "<dir-met-exe>\\Resources\\<" + nodeAndAttrib + ">\\");
            HtmlHelper.AddLineBreak(parent);
            if (zelfdeNode)
            {
                HtmlHelper.AddTekst(parent, "(Hierbij is <" + nodeAndAttrib + "> de waarde van het attribuut '" + parentDirAttrib.AttribuutName + "' op deze node.)");
            }
            else
            {
                HtmlHelper.AddTekst(parent, "(Hierbij is <" + nodeAndAttrib + "> de waarde van het attribuut '" + parentDirAttrib.AttribuutName + "' op de node '" + parentDirAttrib.Parent.NodeName + "')");
            }
        }

        /// <summary>
        /// Writes "&lt;dir-met-exe&gt;\Resources\" followed by the fixed location and a backslash.
        /// An empty location, as passed for DirIsResources, leaves just the Resources folder.
        /// </summary>
        private static void SchrijfVasteDir(XmlElement parent, string locatie)
        {
            var ext = string.IsNullOrEmpty(locatie) ? string.Empty : (locatie + "\\");
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddTekst(parent, "Parent directory:");
            HtmlHelper.AddLineBreak(parent);
            var sub = AddTab(parent, 1);
            HtmlHelper.AddTekst(sub, "<dir-met-exe>\\Resources\\" + ext);
        }

        /// <summary>
        /// Lists every occurrence of the node as an indented path, or "&lt; geen &gt;" when the set
        /// is null or empty.
        /// </summary>
        private static void SchrijfLocaties(XmlNode parent, List<MetaConfigNode> nodeSet)
        {
            HtmlHelper.AddTekst(parent, "Locatie(s):");
            HtmlHelper.AddLineBreak(parent);

            if (nodeSet == null || nodeSet.Count() == 0)
            {
                var tab = AddTab(parent, 1);
                HtmlHelper.AddTekst(tab, "< geen >");
                HtmlHelper.AddLineBreak(tab);
            }
            else
            {
                // The second orderby sorts again and becomes the main key, so entries are ordered
                // by the number of '/'-separated segments. Because the sort is stable, entries
                // with the same depth keep their XPath order. For example, "a/z" (2 segments)
                // comes before "a/b/c" (3 segments).
                var retVal = from s in nodeSet 
                             orderby s.XPath 
                             orderby s.XPath.Split('/').Count() 
                             select s;
                foreach (var node in retVal)
                {
                    var tab = AddTab(parent, 1);
                    WriteLocation(tab, node);
                    HtmlHelper.AddLineBreak(tab);
                }
            }
        }

        /// <summary>
        /// Writes the full path of a node from the root down, as a "&lt;tree&gt;" link to the tree
        /// overview followed by "/Name" links for each ancestor and the node itself.
        /// </summary>
        private static void WriteLocation(XmlNode parent, MetaConfigNode def)
        {
            var nodeSet = new List<MetaConfigNode>();
            var curPar = def;
            // Walks up through Parent and inserts each node at the front, so the list ends up
            // ordered root first and def last.
            while (curPar != null)
            {
                nodeSet.Insert(0, curPar);
                curPar = curPar.Parent;
            }

            var anchorName = GetAnchorNameFromSectie(enumMetaSectie.OverzichtConfigTree);
            HtmlHelper.AddAncherLink(parent, anchorName, "<tree>");

            foreach (var curNode in nodeSet)
            {
                HtmlHelper.AddTekst(parent, "/");
                anchorName = GetAnchorNameFromNodeID(curNode.NodeId);
                HtmlHelper.AddAncherLink(parent, anchorName, curNode.NodeName);
            }
        }

        /// <summary>
        /// Lists the direct children sorted by name, each as an indented link to its definition
        /// table followed by its cardinality. A null node or one without children shows "&lt; geen
        /// &gt;".
        /// </summary>
        private static void SchrijfNodeChildren(XmlNode parent, MetaConfigNode curNode)
        {
            HtmlHelper.AddTekst(parent, "Children:");
            HtmlHelper.AddLineBreak(parent);

            if (curNode == null || curNode.Children.Count() == 0)
            {
                var tab = AddTab(parent, 1);
                HtmlHelper.AddTekst(tab, "< geen >");
            }
            else
            {
                var children = from x in curNode.Children orderby x.NodeName select x;
                foreach (var child in children)
                {
                    var anchorName = GetAnchorNameFromNodeID(child.NodeId);
                    var tab = AddTab(parent, 1);
                    HtmlHelper.AddAncherLink(tab, anchorName, child.NodeName);
                    HtmlHelper.AddTekst(tab, "   " + child.CardinaliteitDesc);
                    HtmlHelper.AddLineBreak(tab);
                }
            }
        }

        /// <summary>
        /// Returns the children's names sorted alphabetically. A null node or one without children
        /// gives the single entry "&lt; geen &gt;", which is added after sorting.
        /// </summary>
        private static List<string> GetKindNodeDescs(MetaConfigNode cur)
        {
            var itemList = new List<string>();
            if (cur != null)
            {
                itemList.AddRange(from d in cur.Children select d.NodeName);
            }
            itemList.Sort();
            if (itemList.Count() == 0)
            {
                itemList.Add("< geen >");
            }
            return itemList;
        }

        /// <summary>
        /// Writes the indented tree view of the whole configuration, starting from root at level 0
        /// with no filters. The anchor set here is the target of the "&lt;tree&gt;" links written
        /// by WriteLocation.
        /// </summary>
        private static void WriteSectieOverzNodeStructuur(XmlNode body, MetaConfigNode root)
        {
            var div = HtmlHelper.AddDiv(body);
            var anchorName = GetAnchorNameFromSectie(enumMetaSectie.OverzichtConfigTree);
            HtmlHelper.AddAncherPoint(div, anchorName);
            DoWriteNodeToStructure(div, root, 0, null, null);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Writes one node as "&lt; Name cardinality &gt;" at its depth, then its children sorted
        /// by name one level deeper, then "&lt;/ Name &gt;" at the same depth. A node rejected by
        /// TestNodeID is skipped together with its whole subtree.
        /// </summary>
        private static void DoWriteNodeToStructure(XmlNode parent, MetaConfigNode curNode, int curLevel, IEnumerable<string> excludeNodeIDs, IEnumerable<string> onlyIncludeNodeIDs)
        {
            var nodeDesc = curNode.NodeName;
            var nodeID = curNode.NodeId;

            if (TestNodeID(nodeID, excludeNodeIDs, onlyIncludeNodeIDs))
            {
                var anchorName = GetAnchorNameFromNodeID(curNode.NodeId);
                var tab = GetFakeTabRegel(parent, curLevel);
                HtmlHelper.AddTekst(tab, "< ");
                HtmlHelper.AddAncherLink(tab, anchorName, nodeDesc);
                HtmlHelper.AddTekst(tab, " " + curNode.CardinaliteitDesc + " >");

                var children = curNode.Children.OrderBy(x => x.NodeName);
                foreach (var child in children)
                {
                    DoWriteNodeToStructure(parent, child, curLevel + 1, excludeNodeIDs, onlyIncludeNodeIDs);
                }
                // The closing line depends on the total number of children, including any that the
                // filters skipped.
                if (children.Count() > 0)
                {
                    var tab1 = GetFakeTabRegel(parent, curLevel);
                    HtmlHelper.AddTekst(tab1, "</ " + nodeDesc + " >");
                }
            }
        }

        /// <summary>
        /// Null lists place no restriction. Both lists are combined with AND, so a node passes only
        /// if it is not excluded and, when an include list is given, it is listed there. For
        /// example, an id that appears in both lists is rejected.
        /// </summary>
        private static bool TestNodeID(string nodeID, IEnumerable<string> excludeNodeIDs, IEnumerable<string> onlyIncludeNodeIDs)
        {
            var retVal = true;
            if (excludeNodeIDs != null)
            {
                retVal = retVal && !excludeNodeIDs.Contains(nodeID);
            }
            if (onlyIncludeNodeIDs != null)
            {
                retVal = retVal && onlyIncludeNodeIDs.Contains(nodeID);
            }
            return retVal;
        }

        /// <summary>
        /// Adds a new div containing an element named "tab" followed by the level, for example
        /// "tab2" at level 2. The caller writes the line's text into that element, so the
        /// indentation depth is carried by the element name.
        /// </summary>
        private static XmlElement GetFakeTabRegel(XmlNode parent, int curLevel)
        {
            var div = HtmlHelper.AddDiv(parent);
            var id = "tab" + curLevel;
            var ele = HtmlHelper.AddElement(div, id);
            return ele;
        }
        /// <summary>
        /// Writes an indented table of contents with one link for every value of
        /// enumMetaPopUpImageParagraaf, in enum order. Each entry is numbered "29." followed by the
        /// enum value plus one, so a value of 0 gives "29.1 " and its title.
        /// </summary>
        private static void WritePopUpImageInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);
            foreach (enumMetaPopUpImageParagraaf paragraaf in Enum.GetValues(typeof(enumMetaPopUpImageParagraaf)))
            {
                var tab = AddTab(div, 3);
                var anchorName = GetAnchorParagraaf(paragraaf);
                // _popUpImageTitles must contain an entry for every enum value, or the lookup
                // fails.
                var s = 29 + "." + ((int)paragraaf + 1) + " " + _popUpImageTitles[paragraaf];
                HtmlHelper.AddAncherLink(tab, anchorName, s);
                HtmlHelper.AddLineBreak(tab);
            }
        }

        /// <summary>
        /// Starts one pop-up image paragraph with the same anchor and number that
        /// WritePopUpImageInhoud links to, followed by an H3 heading. For example, a value of 1
        /// gives "29.2  PopUpImages:   " and its title.
        /// </summary>
        private static void StartPopUpImageParagraaf(XmlNode parent, enumMetaPopUpImageParagraaf paragraaf)
        {
            var anchorName = GetAnchorParagraaf(paragraaf);
            var s = 29 + "." + ((int)paragraaf + 1) + "  PopUpImages:   " + _popUpImageTitles[paragraaf];
            HtmlHelper.AddAncherPoint(parent, anchorName);
            HtmlHelper.AddHeaderTekst(parent, "H3", s);
        }
    }
}

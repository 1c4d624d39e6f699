/*
 * Builds parts of the generated HTML documentation for a configuration node tree: parent-directory
 * notes for attributes, location breadcrumbs, child lists, an indented tree of nodes, and
 * popup-image paragraph headings and links. All output is appended through HtmlHelper onto the
 * given parent, so what appears and in what order follows the order of the calls. Links use names
 * from GetAnchorNameFromNodeID, GetAnchorNameFromSectie and GetAnchorParagraaf, so they resolve
 * only where matching anchor points are written with the same names. The tree is walked downward
 * through Children sorted by name, and upward through Parent links for locations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        #region privated vanuit voorgaande DocumentCreator.cs

        /// <summary>
        /// Only attributes of type ActionString get the keyword quick list; for any other type
        /// nothing is written, not even the line breaks.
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
        /// Shows the parent directory as a path template whose middle segment is a link to the
        /// RootDefinedDirs section, labelled with the root attribute's name. The RootDefinedDirs
        /// lookup with dirKey runs before any output is written.
        /// </summary>
        private static void SchrijfRootDefinedDir(XmlElement parent, string dirKey, string rootAttrib, MetaAppInfo appInfo)
        {
            var locatie = appInfo.RootDefinedDirs[dirKey].SubDir;
            var ancherlink = GetAnchorNameFromSectie(enumMetaSectie.RootDefinedDirs);
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddTekst(parent, "Parent directory:");
            HtmlHelper.AddLineBreak(parent);
            var parentDiv2 = AddTab(parent, 1);
            HtmlHelper.AddTekst(parentDiv2, @"<dir-met-exe>\Resources\<");
            HtmlHelper.AddAncherLink(parentDiv2, ancherlink, rootAttrib);
            HtmlHelper.AddTekst(parentDiv2, @">\");
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddTekst(parent, "(Hierbij is <" + rootAttrib + "> de waarde van het (root-node) attribuut '" + rootAttrib + "'");
        }

        /// <summary>
        /// Shows the path template with a "Node[Attribute]" placeholder, for example
        /// "&lt;Map[Pad]&gt;" for attribute Pad on node Map. zelfdeNode only changes the
        /// explanation: "on this node" versus naming the owning node.
        /// </summary>
        private static void SchrijfAttribDefinedDir(XmlElement parent, MetaAtribNode parentDirAttrib, bool zelfdeNode)
        {
            var nodenaam = parentDirAttrib.Parent.NodeName + "[" + parentDirAttrib.AttribuutName + "]";
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddTekst(parent, "Parent directory:");
            HtmlHelper.AddLineBreak(parent);
            var parentDiv2 = AddTab(parent, 1);
            HtmlHelper.AddTekst(parentDiv2, @"<dir-met-exe>\Resources\<" + nodenaam + ">\\");
            HtmlHelper.AddLineBreak(parent);
            if (zelfdeNode)
                HtmlHelper.AddTekst(parent,
                    "(Hierbij is <" + nodenaam + "> de waarde van het attribuut '" + parentDirAttrib.AttribuutName + "' op deze node.)");
            else
                HtmlHelper.AddTekst(parent,
                    "(Hierbij is <" + nodenaam + "> de waarde van het attribuut '" + parentDirAttrib.AttribuutName + "' op de node '" +
                    parentDirAttrib.Parent.NodeName + "')");
        }

        private static void SchrijfVasteDir(XmlElement parent, string locatie)
        {
            // Null or empty gives just "<dir-met-exe>\Resources\" with no extra separator, while
            // "Data" gives "<dir-met-exe>\Resources\Data\".
            var path = string.IsNullOrEmpty(locatie) ? string.Empty : locatie + "\\";
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddLineBreak(parent);
            HtmlHelper.AddTekst(parent, "Parent directory:");
            HtmlHelper.AddLineBreak(parent);

            var parentDiv2 = AddTab(parent, 1);
            HtmlHelper.AddTekst(parentDiv2, @"<dir-met-exe>\Resources\" + path);
        }


        /// <summary>
        /// Writes a breadcrumb for each node on its own tabbed line, or a single "&lt; geen &gt;"
        /// line when the list is null or empty.
        /// </summary>
        private static void SchrijfLocaties(XmlNode parent, List<MetaConfigNode> nodeSet)
        {
            HtmlHelper.AddTekst(parent, "Locatie(s):");
            HtmlHelper.AddLineBreak(parent);

            if ((nodeSet == null) || (nodeSet.Count() == 0))
            {
                var parentDivSpec = AddTab(parent, 1);
                HtmlHelper.AddTekst(parentDivSpec, "< geen >");
                HtmlHelper.AddLineBreak(parentDivSpec);
            }
            else
            {
                // The second OrderBy is the primary key: depth, counted as the number of
                // '/'-separated parts. Because LINQ OrderBy is stable, the XPath order from the
                // first sort is kept within each depth, so "/a/z" comes before "/a/b/c".
                var xxx = nodeSet.OrderBy(s => s.XPath).OrderBy(x => x.XPath.Split('/').Count());
                foreach (var node in xxx)
                {
                    var parentDivX = AddTab(parent, 1);

                    WriteLocation(parentDivX, node);
                    HtmlHelper.AddLineBreak(parentDivX);
                }
            }
        }

        #endregion

        #region private copied from hier

        /// <summary>
        /// Collects the chain from the root down to def by following Parent links and inserting
        /// each node at the front. It then writes a link to the tree overview followed by
        /// "/"-separated links to each node's anchor. For c under b under root a this gives
        /// "&lt;tree&gt;/a/b/c".
        /// </summary>
        private static void WriteLocation(XmlNode parent, MetaConfigNode def)
        {
            var lijst = new List<MetaConfigNode>();
            var curNode = def;
            while (curNode != null)
            {
                lijst.Insert(0, curNode);
                curNode = curNode.Parent;
            }

            var ancherlink = GetAnchorNameFromSectie(enumMetaSectie.OverzichtConfigTree);
            HtmlHelper.AddAncherLink(parent, ancherlink, "<tree>");
            foreach (var node in lijst)
            {
                HtmlHelper.AddTekst(parent, "/");
                ancherlink = GetAnchorNameFromNodeID(node.NodeId);
                HtmlHelper.AddAncherLink(parent, ancherlink, node.NodeName);
            }
        }

        /// <summary>
        /// Lists only the direct children, sorted by name, each linked to its node anchor and
        /// followed by its cardinality text. A null node or a node without children gives "&lt;
        /// geen &gt;".
        /// </summary>
        private static void SchrijfNodeChildren(XmlNode parent, MetaConfigNode curNode)
        {
            HtmlHelper.AddTekst(parent, "Children:");
            HtmlHelper.AddLineBreak(parent);
            if ((curNode == null) || (curNode.Children.Count() == 0))
            {
                var parentDiv2 = AddTab(parent, 1);
                HtmlHelper.AddTekst(parentDiv2, "< geen >");
            }
            else
            {
                var xxx = curNode.Children.OrderBy(x => x.NodeName);
                foreach (var node in xxx)
                {
                    var ancherlink = GetAnchorNameFromNodeID(node.NodeId);
                    var parentDiv2 = AddTab(parent, 1);

                    HtmlHelper.AddAncherLink(parentDiv2, ancherlink, node.NodeName);
                    HtmlHelper.AddTekst(parentDiv2, "   " + node.CardinaliteitDesc);

                    HtmlHelper.AddLineBreak(parentDiv2);
                }
            }
        }

        /// <summary>
        /// Returns the children's names in sorted order, or a single "&lt; geen &gt;" entry when
        /// cur is null or has no children, so callers never receive an empty list.
        /// </summary>
        private static List<string> GetKindNodeDescs(MetaConfigNode cur)
        {
            var desc = new List<string>();

            if (cur != null)
            {
                desc.AddRange(cur.Children.Select(x => x.NodeName));
            }

            desc.Sort();

            if (desc.Count() == 0)
                desc.Add("< geen >");

            return desc;
        }

        /// <summary>
        /// Writes the anchor point that the "&lt;tree&gt;" links from WriteLocation target, then
        /// the whole tree from root at level 0 with no filtering.
        /// </summary>
        private static void WriteSectieOverzNodeStructuur(XmlNode body, MetaConfigNode root)
        {
            var divElement = HtmlHelper.AddDiv(body);
            var schemaSectie = GetAnchorNameFromSectie(enumMetaSectie.OverzichtConfigTree);
            HtmlHelper.AddAncherPoint(divElement, schemaSectie);
            DoWriteNodeToStructure(divElement, root, 0, null, null);
            HtmlHelper.AddLineBreak(divElement);
            HtmlHelper.AddLineBreak(divElement);
        }

        /// <summary>
        /// Writes one tag-like line "&lt; name cardinality &gt;" indented by level, recurses into
        /// the name-sorted children at level + 1, and adds a closing "&lt;/ name &gt;" line only
        /// when there are children, so a leaf takes a single line. When a node fails TestNodeID its
        /// whole subtree is skipped, even children that would pass. curNode must not be null.
        /// </summary>
        private static void DoWriteNodeToStructure(XmlNode parent, MetaConfigNode curNode, int curLevel, IEnumerable<string> excludeNodeIDs,
            IEnumerable<string> onlyIncludeNodeIDs)
        {
            var naam = curNode.NodeName;
            var id = curNode.NodeId;
            if (TestNodeID(id, excludeNodeIDs, onlyIncludeNodeIDs))
            {
                var currelinkname = GetAnchorNameFromNodeID(curNode.NodeId);

                var div1 = GetFakeTabRegel(parent, curLevel);
                HtmlHelper.AddTekst(div1, "< ");
                HtmlHelper.AddAncherLink(div1, currelinkname, curNode.NodeName);
                HtmlHelper.AddTekst(div1, " " + curNode.CardinaliteitDesc + " >");
                var children = curNode.Children.OrderBy(x => x.NodeName);
                foreach (var node in children)
                {
                    DoWriteNodeToStructure(parent, node, curLevel + 1, excludeNodeIDs, onlyIncludeNodeIDs);
                }

                if (children.Count() > 0)
                {
                    div1 = GetFakeTabRegel(parent, curLevel);
                    HtmlHelper.AddTekst(div1, "</ " + naam + " >");
                }
            }
        }

        /// <summary>
        /// A node passes when it is absent from excludeNodeIDs and, if onlyIncludeNodeIDs is given,
        /// present in it. A null list places no restriction, while an empty onlyIncludeNodeIDs
        /// rejects every node.
        /// </summary>
        private static bool TestNodeID(string nodeID, IEnumerable<string> excludeNodeIDs, IEnumerable<string> onlyIncludeNodeIDs)
        {
            var inludeNode = true;

            if (excludeNodeIDs != null)
            {
                inludeNode = inludeNode && !excludeNodeIDs.Contains(nodeID);
            }

            if (onlyIncludeNodeIDs != null)
            {
                inludeNode = inludeNode && onlyIncludeNodeIDs.Contains(nodeID);
            }

            return inludeNode;
        }

        /// <summary>
        /// Adds a new div and returns an inner element built from "tab" plus the level, for example
        /// "tab2" at level 2. Callers write the line's text into the returned inner element, not
        /// into the outer div.
        /// </summary>
        private static XmlElement GetFakeTabRegel(XmlNode parent, int curLevel)
        {
            var div1 = HtmlHelper.AddDiv(parent);
            var divClassName = "tab" + curLevel.ToString();
            var div2 = HtmlHelper.AddElement(div1, divClassName);
            return div2;
        }

        private static void WritePopUpImageInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);

            // Writes one link per popup-image paragraph, in enum value order. The number is "31."
            // plus the enum value plus one, so a value of 0 reads "31.1". Every enum value needs
            // an entry in _popUpImageTitles.
            foreach (enumMetaPopUpImageParagraaf par in Enum.GetValues(typeof(enumMetaPopUpImageParagraaf)))
            {
                var divLink = AddTab(div, 3);
                var anchorLink = GetAnchorParagraaf(par);
                var linkTxt = 31.ToString() + "." + ((int)par + 1).ToString() + " " + _popUpImageTitles[par];
                HtmlHelper.AddAncherLink(divLink, anchorLink, linkTxt);
                HtmlHelper.AddLineBreak(divLink);
            }
        }

        /// <summary>
        /// Writes the anchor that the links from WritePopUpImageInhoud target, then an H3 heading
        /// with the same "31.n" numbering. The two number formats must stay in step for the link
        /// list and the headings to match.
        /// </summary>
        private static void StartPopUpImageParagraaf(XmlNode parent, enumMetaPopUpImageParagraaf paragraaf)
        {
            var anchor = GetAnchorParagraaf(paragraaf);
            var titel = 31.ToString() + "." + ((int)paragraaf + 1).ToString() + "  PopUpImages:   " + _popUpImageTitles[paragraaf];
            HtmlHelper.AddAncherPoint(parent, anchor);
            HtmlHelper.AddHeaderTekst(parent, "H3", titel);
        }

        #endregion
    }
}

/*
 * Builds pieces of an HTML document as an XmlElement tree through HtmlHelper: option tables for
 * one attribute, a table or bulleted list of an action string's keywords, and a table of where
 * attributes are used. Every link method builds an anchor name with one of the Get… functions at
 * the bottom and hands it to HtmlHelper.AddAncherLink. A link only lands if its target was given
 * the same name, so the naming functions are the single place where link and target must agree.
 * LeesAttribsFromDataType and LeesAttribsFromActionString walk a MetaConfigNode tree recursively
 * and collect matching attributes into a list the caller owns. WriteUseLocaties then renders that
 * list as a table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        #region Hulp functies voor maken opties tabellen
        /// <summary>
        /// Writes a two-column table of an attribute's options, with waardeTitel as the first
        /// header. Nothing is written, not even the header, when metaNode is null or it has no
        /// attribute named attribName. Opties and OptiesUitleg are read with the same index i, so
        /// each explanation is paired with its option by position.
        /// </summary>
        private static void WriteAttribOptionTable(XmlElement parent, string waardeTitel, MetaConfigNode metaNode, string attribName)
        {
            if (metaNode == null)
                return;

            var nodeAtt = metaNode.GetAttribuut(attribName);
            if (nodeAtt == null)
                return;

            var tabel1 = HtmlHelper.TabStart(parent);
            var rij = HtmlHelper.TabRij(tabel1);
            HtmlHelper.TabHd(rij, waardeTitel);
            HtmlHelper.TabHd(rij, "Omschrijving");
            // i starts at -1 and is raised at the top of the loop, so the continue below still
            // moves on to the next index. With three options the condition is i < 2, and i takes
            // the values 0, 1 and 2.
            int i = -1;
            while (i < nodeAtt.Opties.Count() - 1)
            {
                i++;
                string optie = Lib.GetItemFromIndex(nodeAtt.Opties, i, string.Empty);
                // Options that come back as an empty string get no row, and their explanation is
                // skipped with them.
                if (optie == string.Empty)
                    continue;
                string optieUitleg = Lib.GetItemFromIndex(nodeAtt.OptiesUitleg, i, string.Empty);

                var rd = HtmlHelper.TabRij(tabel1);

                var td1 = HtmlHelper.AddTableCell(rd);
                HtmlHelper.AddTekst(td1, optie);

                var td2 = HtmlHelper.AddTableCell(rd);
                HtmlHelper.AddTekst(td2, optieUitleg);
            }
        }

        /// <summary>
        /// Looks up the action string by name and returns silently if it is not found. Otherwise it
        /// writes one row per keyword, sorted by NameOfEnumField. The first cell links to that
        /// keyword's anchor. The second cell holds Uitleg followed by every UitlegVervolg line,
        /// each added as its own text piece.
        /// </summary>
        private static void WriteQuickTableActionString(XmlElement parent, string titel, string actionStringName, MetaAppInfo appInfo)
        {
            var actionString = appInfo.ActionStrings.FirstOrDefault(x => Lib.IsGelijk(x.Naam, actionStringName));
            if (actionString == null)
                return;
            var tabel = HtmlHelper.TabStart(parent);
            var rij = HtmlHelper.TabRij(tabel);
            HtmlHelper.TabHd(rij, titel);
            HtmlHelper.AddTableHeader(rij, "Uitleg:");
            foreach (var keyWord in actionString.KeyWords.OrderBy(x => x.NameOfEnumField))
            {
                var rd = HtmlHelper.TabRij(tabel);
                string keyDef = keyWord.GetDefinition();
                var td1 = HtmlHelper.AddTableCell(rd);
                // The anchor is built from actionStringName and the enum field name, which is the
                // same pair AddLinkToActionStringKeyWord turns into "as_" plus name plus keyword.
                AddLinkToActionStringKeyWord(td1, keyDef, actionStringName, keyWord.NameOfEnumField);
                var td2 = HtmlHelper.AddTableCell(rd);
                HtmlHelper.AddTekst(td2, keyWord.Uitleg, true);
                foreach (var vervolgUitleg in keyWord.UitlegVervolg)
                {
                    HtmlHelper.AddTekst(td2, vervolgUitleg, true);
                }
             }
        }

        /// <summary>
        /// Gives the same keywords as WriteQuickTableActionString, in the same sorted order, but as
        /// flat text in parent. Each keyword is indented by AddTab at the given level, prefixed
        /// with "*) ", linked, and closed with a period. A missing action string writes nothing.
        /// </summary>
        private static void WriteQuickListActionString(XmlElement parent, string actionStringName, int level, MetaAppInfo appInfo)
        {
            var actionString = appInfo.ActionStrings.FirstOrDefault(x => Lib.IsGelijk(x.Naam, actionStringName));
            if (actionString == null)
                return;
            foreach (var keyWord in actionString.KeyWords.OrderBy(x => x.NameOfEnumField))
            {
                AddTab(parent, level);
                HtmlHelper.AddTekst(parent, "*) ");
                AddLinkToActionStringKeyWord(parent, keyWord.GetDefinition(), actionStringName, keyWord.NameOfEnumField);
                HtmlHelper.AddTekst(parent, ".", true);
            }
        }
        #endregion

        #region hulp functies voor het wegschrijven van ActionStrings en de datatypes in tabellen.
        /// <summary>
        /// Collects every attribute of type soort in the subtree rooted at curNode, depth first,
        /// visiting a node's own attributes before its children. An attribute is added only if no
        /// entry in the list already has the same parent NodeName and AttribuutName. As a result,
        /// attributes under different nodes that share a node name appear once, and the first one
        /// found wins. Entries already in the list when it is passed in also block duplicates. Each
        /// add scans the whole list.
        /// </summary>
        private static void LeesAttribsFromDataType(List<MetaAtribNode> lijst, MetaConfigNode curNode, enumAttType soort)
        {
            foreach (var attrib in curNode.Attribs)
            {
                if (attrib.AttribuutType == soort)
                {
                    string name = attrib.Parent.NodeName;
                    string attribName = attrib.AttribuutName;
                    if (lijst.FirstOrDefault(x => x.Parent.NodeName == name && x.AttribuutName == attribName) == null)
                        lijst.Add(attrib);
                }
            }
            foreach (var child in curNode.Children)
            {
                LeesAttribsFromDataType(lijst, child, soort);
            }
        }

        /// <summary>
        /// Same walk and de-duplication as LeesAttribsFromDataType, but it keeps only ActionString
        /// attributes whose ActionStringNaam equals actionStringName. That equality uses ==, an
        /// ordinal, case-sensitive comparison, whereas the lookups above use Lib.IsGelijk.
        /// </summary>
        private static void LeesAttribsFromActionString(List<MetaAtribNode> lijst, MetaConfigNode curNode, string actionStringName)
        {
            foreach (var attrib in curNode.Attribs)
            {
                if (attrib.AttribuutType == enumAttType.ActionString && attrib.ActionStringNaam == actionStringName)
                {
                    string name = attrib.Parent.NodeName;
                    string attribName = attrib.AttribuutName;
                    if (lijst.FirstOrDefault(x => x.Parent.NodeName == name && x.AttribuutName == attribName) == null)
                        lijst.Add(attrib);
                }
            }
            foreach (var child in curNode.Children)
            {
                LeesAttribsFromActionString(lijst, child, actionStringName);
            }
        }

        /// <summary>
        /// An empty list writes nothing, not even the header row. For each attribute, the first
        /// cell shows where its parent node sits via WriteLocation. The second cell links to the
        /// attribute's anchor, built from ParentNodeId and AttribuutName and shown with the
        /// attribute name as its text.
        /// </summary>
        private static void WriteUseLocaties(XmlElement parent, List<MetaAtribNode> attribs)
        {
            if (attribs.Count() > 0)
            {
                var tabel1 = HtmlHelper.TabStart(parent);
                var rij = HtmlHelper.TabRij(tabel1);
                HtmlHelper.TabHd(rij, "Gebruik/aanroep locatie");
                HtmlHelper.TabHd(rij, "Attribuut");
                foreach (var item in attribs)
                {
                    var rd = HtmlHelper.AddTableRow(tabel1);
                    var td1 = HtmlHelper.AddTableCell(rd);
                    WriteLocation(td1, item.Parent);
                    var td2 = HtmlHelper.AddTableCell(rd);
                    AddLinkToAttribuut(td2, item.AttribuutName, item.ParentNodeId, item.AttribuutName);
                }
            }

        }
        #endregion
        #region Links met anchor en weergave
        /// <summary>
        /// tagName is a node id. GetAnchorNameFromNodeID turns it into an anchor, so the id may be
        /// given with or without its "nd" prefix.
        /// </summary>
        public static void AddLinkToNode(XmlNode parent, string tekst, string tagName)
        {
            string anchor = GetAnchorNameFromNodeID(tagName);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
        }
        public static void AddLinkToAttribuut(XmlNode parent, string tekst, string tagName, string attribuutName)
        {
            string anchor = GetAnchorNameFromAttribuut(tagName, attribuutName);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
        }
        public static void AddLinkToVoorwerpAttribuut(XmlNode parent, string attribuutName)
        {
            // Always points at an attribute of the node id "ndVoorwerp", and uses the attribute
            // name itself as the link text.
            string anchor = GetAnchorNameFromAttribuut("ndVoorwerp", attribuutName);
            HtmlHelper.AddAncherLink(parent, anchor, attribuutName);
        }

        public static void AddLinkToDataType(XmlNode parent, string tekst, enumAttType dataType)
        {
            // The anchor is "dt_" followed by the enum member's name, so it changes if that member
            // is renamed.
            string anchor = GetAnchorNameFromDataType(dataType.ToString());
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
        }
        public static void AddLinkToActionStringName(XmlNode parent, string tekst, Type enumType)
        {
            AddLinkToActionStringName(parent, tekst, enumType, false);
        }
        /// <summary>
        /// Drops the first four characters of the type name, assuming an "enum" prefix, without
        /// checking that it is really there. A type name shorter than four characters makes
        /// Substring throw. For enumAppActie this gives "AppActie" plus "s", so "AppActies". That
        /// is the same name AddLinkToKnopActie passes literally, and both then resolve to
        /// "as_AppActies…" anchors.
        /// </summary>
        public static void AddLinkToActionStringName(XmlNode parent, string tekst, Type enumType, bool newLine)
        {
            string anchor = enumType.Name.Substring("enum".Length);
            if (enumType == typeof(enumAppActie))
                anchor = anchor + "s"; //omdat de Actie actionstring weer de [Actie] is
            AddLinkToActionStringName(parent, tekst, anchor);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }

        public static void AddLinkToActionStringName(XmlNode parent, string tekst, string actionStringNaam)
        {
            AddLinkToActionStringName(parent, tekst, actionStringNaam, false);
        }
        /// <summary>
        /// The anchor is "as_" followed by the action string name. With newLine set, a line break
        /// is appended after the link, inside the same parent.
        /// </summary>
        public static void AddLinkToActionStringName(XmlNode parent, string tekst, string actionStringNaam, bool newLine)
        {
            string anchor = GetAnchorNameFromActionString(actionStringNaam);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }

        /// <summary>
        /// The name and keyword are joined with no separator. For example, "AppActies" and keyword
        /// "X" give "as_AppActiesX".
        /// </summary>
        public static void AddLinkToActionStringKeyWord(XmlNode parent, string tekst, string actionStringNaam, string keyword)
        {
            string anchor = GetAnchorNameFromActionStringKeyWord(actionStringNaam, keyword);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
        }

        public static void AddLinkToKnopActie(XmlNode parent, string tekst, enumAppActie actie)
        {
            AddLinkToActionStringKeyWord(parent, tekst, "AppActies", actie.ToString());
        }

        public static void AddLinkToSectie(XmlNode parent, string tekst, enumMetaSectie sectie)
        {
            AddLinkToSectie(parent, tekst, sectie, false);
        }
        /// <summary>
        /// The anchor is "hst_" followed by the section's enum member name.
        /// </summary>
        public static void AddLinkToSectie(XmlNode parent, string tekst, enumMetaSectie sectie, bool newLine)
        {
            string anchor = GetAnchorNameFromSectie(sectie);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }

        private static void AddLinkToDeel(XmlNode parent, string tekst, enumMetaDeel deel)
        {
            AddLinkToDeel(parent, tekst, deel, false);
        }
        /// <summary>
        /// The anchor is "deel_" followed by the member name. This method and the one above it are
        /// private, unlike most link methods here.
        /// </summary>
        private static void AddLinkToDeel(XmlNode parent, string tekst, enumMetaDeel deel, bool newLine)
        {
            string anchor = GetAnchorNameFromDeel(deel);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }

        /// <summary>
        /// The anchor is "vb_" followed by the example's enum member name.
        /// </summary>
        private static void AddLinkToVoorbeeld(XmlNode parent, string tekst, enumMetaVoorbeeld vb)
        {
            string anchor = GetAnchorNameFromVoorbeeld(vb);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
        }

        /// <summary>
        /// Each paragraph enum has its own AddLinkToParagraaf pair. The compiler picks the
        /// GetAnchorParagraaf overload from the parameter type, and so the prefix. The shorter
        /// overloads forward newLine as false.
        /// </summary>
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParAppStart paragraaf)
        {
            AddLinkToParagraaf(parent, tekst, paragraaf, false);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParAppStart paragraaf, bool newLine)
        {
            string anchor = GetAnchorParagraaf(paragraaf);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParLevelEinde paragraaf)
        {
            AddLinkToParagraaf(parent, tekst, paragraaf, false);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParLevelEinde paragraaf, bool newLine)
        {
            string anchor = GetAnchorParagraaf(paragraaf);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParFileSystem paragraaf)
        {
            AddLinkToParagraaf(parent, tekst, paragraaf, false);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParFileSystem paragraaf, bool newLine)
        {
            string anchor = GetAnchorParagraaf(paragraaf);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }
        /// <summary>
        /// This enum has only this one overload, so a line break after the link has to be added by
        /// the caller.
        /// </summary>
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaSpelTellerParagraaf paragraaf)
        {
            string anchor = GetAnchorParagraaf(paragraaf);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParVoorwerpen paragraaf)
        {
            AddLinkToParagraaf(parent, tekst, paragraaf, false);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParVoorwerpen paragraaf, bool newLine)
        {
            string anchor = GetAnchorParagraaf(paragraaf);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParTools paragraaf)
        {
            AddLinkToParagraaf(parent, tekst, paragraaf, false);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParTools paragraaf, bool newLine)
        {
            string anchor = GetAnchorParagraaf(paragraaf);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParToolConcepts paragraaf)
        {
            AddLinkToParagraaf(parent, tekst, paragraaf, false);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParToolConcepts paragraaf, bool newLine)
        {
            string anchor = GetAnchorParagraaf(paragraaf);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }

        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaXamlParagraaf paragraaf)
        {
            AddLinkToParagraaf(parent, tekst, paragraaf, false);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaXamlParagraaf paragraaf, bool newLine)
        {
            string anchor = GetAnchorParagraaf(paragraaf);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }
        /// <summary>
        /// Like the enumMetaSpelTellerParagraaf overload, this has no variant with a newLine
        /// parameter.
        /// </summary>
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaXamlObsoleteParagraaf paragraaf)
        {
            string anchor = GetAnchorParagraaf(paragraaf);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaPopUpImageParagraaf paragraaf)
        {
            AddLinkToParagraaf(parent, tekst, paragraaf, false);
        }
        public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaPopUpImageParagraaf paragraaf, bool newLine)
        {
            string anchor = GetAnchorParagraaf(paragraaf);
            HtmlHelper.AddAncherLink(parent, anchor, tekst);
            if (newLine)
                HtmlHelper.AddLineBreak(parent);
        }

        #endregion
        #region Anchor functies
        /// <summary>
        /// Unlike the other naming functions, this returns a constant rather than deriving a name
        /// from an argument.
        /// </summary>
        public static string GetAnchorNameInhoud()
        {
            return "inhoud";
        }
        /// <summary>
        /// Adds "nd" when the id lacks it, so "Voorwerp" and "ndVoorwerp" both give
        /// "nd_ndVoorwerp". StartsWith is case-sensitive, so "NDx" becomes "nd_ndNDx". A null id
        /// throws.
        /// </summary>
        public static string GetAnchorNameFromNodeID(string nodeID)
        {
            string id = nodeID;
            if (!id.StartsWith("nd"))
                id = "nd" + id;
            return "nd_" + id;
        }
        private static string GetAnchorNameFromDeel(enumMetaDeel deel)
        {
            return "deel_" + deel.ToString();
        }
        public static string GetAnchorNameFromSectie(enumMetaSectie sectie)
        {
            return "hst_" + sectie.ToString();
        }
        public static string GetAnchorNameFromActionString(string name)
        {
            return "as_" + name;
        }

        public static string GetAnchorNameFromActionStringKeyWord(string name, string keyword)
        {
            return "as_" + name + keyword;
        }
        /// <summary>
        /// Each paragraph enum gets a distinct prefix, so members with the same name in different
        /// enums still get different anchors.
        /// </summary>
        private static string GetAnchorParagraaf(enumMetaXamlParagraaf paragraaf)
        {
            return "xaml_" + paragraaf.ToString();
        }
        private static string GetAnchorParagraaf(enumMetaParLevelEinde paragraaf)
        {
            return "lvleinde_" + paragraaf.ToString();
        }
        private static string GetAnchorParagraaf(enumMetaXamlObsoleteParagraaf paragraaf)
        {
            return "xamlobs_" + paragraaf.ToString();
        }
        private static string GetAnchorParagraaf(enumMetaParFileSystem paragraaf)
        {
            return "io_" + paragraaf.ToString();
        }
        private static string GetAnchorParagraaf(enumMetaParAppStart paragraaf)
        {
            return "appstart_" + paragraaf.ToString();
        }
        private static string GetAnchorParagraaf(enumMetaSpelTellerParagraaf paragraaf)
        {
            return "spelteller_" + paragraaf.ToString();
        }
        private static string GetAnchorParagraaf(enumMetaPopUpImageParagraaf paragraaf)
        {
            return "popupimage_" + paragraaf.ToString();
        }
        private static string GetAnchorParagraaf(enumMetaParVoorwerpen paragraaf)
        {
            return "vw_" + paragraaf.ToString();
        }
        private static string GetAnchorParagraaf(enumMetaParTools paragraaf)
        {
            return "tool_" + paragraaf.ToString();
        }
        private static string GetAnchorParagraaf(enumMetaParToolConcepts paragraaf)
        {
            return "_tlcpt_" + paragraaf.ToString();
        }
        /// <summary>
        /// Takes the data type name as a string. AddLinkToDataType passes enumAttType.ToString(),
        /// so targets must be named from the same member name.
        /// </summary>
        public static string GetAnchorNameFromDataType(string name)
        {
            return "dt_" + name;
        }
        public static string GetAnchorNameFromVoorbeeld(enumMetaVoorbeeld vb)
        {
            return "vb_" + vb.ToString();
        }
        /// <summary>
        /// Uses the same "nd" normalization as GetAnchorNameFromNodeID. "Voorwerp" with attribute
        /// "Naam" and "ndVoorwerp" with "Naam" both give "att_ndVoorwerp+Naam", which matches what
        /// AddLinkToVoorwerpAttribuut produces.
        /// </summary>
        public static string GetAnchorNameFromAttribuut(string nodeID, string attribuutName)
        {
            string id = nodeID;
            if (!id.StartsWith("nd"))
                id = "nd" + id;
            return "att_" + id + "+" + attribuutName;
        }
        #endregion
    }
}

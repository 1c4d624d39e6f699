using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro
{
    /****************************************************************************************************************************/
    public class Verrijker : IWisbaar
    {
        #region Constructors
        /// <summary>
        /// CurIndex starts at -1, so the first Verrijk call works with index 0.
        /// </summary>
        public Verrijker(string tokenKey, DefVerrijker def)
        {
            TokenKey = tokenKey;
            Definition = def;
            CurIndex = -1;
        }
        #endregion
        #region Properties
        public string TokenKey { get; private set; }
        public DefVerrijker Definition { get; private set; }
        /// <summary>
        /// Tijdens het uitvoeren aantal verrijkingsbestanden reeds geweest.
        /// </summary>
        public int CurIndex { get; private set; }
        #endregion
        #region Methods
        /// <summary>
        /// After this Definition is null; Verrijk must not be called again, since the attribute
        /// loop reads Definition.
        /// </summary>
        public void Vernietig()
        {
            Definition = null;
        }
        /// <summary>
        /// Evalueer een xml met alle defenities in condfile. 
        /// Merk op dat hier het bestandspad (curFileNaam) nodig is om de verschilende paden naar eigenschappen uit afhankelijke componenten te kunnen halen.
        /// Oa "BestandsNaamComplex","BestandsNaamCamelCase"
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="fileNaam"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public string Verrijk(string xml, string fileNaam, ScenarioStartData data)
        {
            string xmlResult = xml;
            // Raised before parsing, so the index counts calls, including fragments that fail to
            // parse.
            this.CurIndex += 1; //Op een proces reeds voorkomen 
            // On empty or unparsable xml the input string is returned unchanged.
            var doc = GetXmlDoc(xml);
            if (doc != null)
            {
                var nodeList = new List<XmlNode>();
                // Only the top-level nodes of the fragment start the pipeline; deeper nodes are
                // reached through Select or XPad.
                nodeList.AddRange(doc.DocumentElement.ChildNodes.Cast<XmlNode>());
                DoAttribuutVerrijkingen(nodeList, fileNaam, data);
                xmlResult = doc.DocumentElement.InnerXml;
            }
            return xmlResult;
        }
        private void DoAttribuutVerrijkingen(List<XmlNode> nodeLijst, string curFileNaam,ScenarioStartData data)
        {
            // Enrichments run in definition order on the same document, so a later one sees
            // attributes written by an earlier one.
            foreach (DefAttribuutVerrijking verrijking in this.Definition.AttribuutVerrijkingen)
            {
                var nl = this.FilterNodeLijst(nodeLijst, curFileNaam, verrijking, data);
                nl = this.ApplyXPathToNodeLijst(nl, verrijking, data);
                // Fixed text is written before the computed value. When both are defined for the
                // same attribute name, the computed value wins.
                SetAttribTekst(nl, verrijking, data);
                this.BerekenEnSchrijfAttribuutWaarde(nl, curFileNaam, verrijking, data);
            }
        }


        /// <summary>
        /// Berekent de waarde van het attribuut en schrijft deze naar alle elementen in de nodeLijst.
        /// </summary>
        /// <param name="nodeLijst"></param>
        /// <param name="curFileNaam"></param>
        /// <param name="verrijking"></param>
        /// <param name="data"></param>
        private void BerekenEnSchrijfAttribuutWaarde(List<XmlNode> nodeLijst, string curFileNaam, DefAttribuutVerrijking verrijking, ScenarioStartData data)
        {
            //loop over alle tussenresultaten
            foreach (var node in nodeLijst)
            {
                var element = node as XmlElement;
                if(element!=null)
                {
                    string attribuutNaam = verrijking.AttribuutNaam;
                    if(!string.IsNullOrEmpty(attribuutNaam) && ! string.IsNullOrEmpty(verrijking.AttribuutWaardeFunctieString))
                    {
                        var attribuutWaarde = GetAttribuutValue(element, curFileNaam, verrijking, data);
                        element.SetAttribute(attribuutNaam, attribuutWaarde);
                    }
                }
            }
        }
        /// <summary>
        /// Retourneert deel van fileName tussen vanaf en tot als tekst.
        /// Als tot groter dan vanaf dan lengte - 1 = tot als index. 
        /// Anders lengte - vanaf.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="vanaf"></param>
        /// <param name="tot"></param>
        /// <param name="inclusiefExtensie"></param>
        /// <returns></returns>
        private string GetFileNamePart(string fileName, int vanaf, int tot, bool inclusiefExtensie)
        {
            string result = fileName;
            if (!string.IsNullOrEmpty(result))
            {

                if (!inclusiefExtensie)
                {
                    result = System.IO.Path.GetFileNameWithoutExtension(fileName);
                }
                if (tot > vanaf)
                {
                    //index-ranges veiligheidscheck
                    int vanaf1 = Math.Min(Math.Max(0, vanaf), result.Length);
                    // Length is clamped so the slice stops at the end of the name; (0,50) on a
                    // 13-character name returns all 13.
                    int tot1 = Math.Max(0, Math.Min(tot - vanaf1, result.Length - vanaf1));
                    result = result.Substring(vanaf1, tot1);
                }
                else if (tot == -1)
                {
                    int vanaf1 = Math.Min(Math.Max(0, vanaf), result.Length);
                    result = result.Substring(vanaf1);
                }
                else
                {
                    result = string.Empty;
                }
                return result;
            }
            else return result;
        }
        /// <summary>
        /// Creeer een XmlDocument met de inhoud van xml in stringformat.
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        private XmlDocument GetXmlDoc(string xml)
        {
            XmlDocument result = null;
            if (!string.IsNullOrEmpty(xml))
            {
                try
                {
                    result = new XmlDocument();
                    // The <R> wrapper lets a fragment with several top-level elements or loose
                    // text load as one document; InnerXml later drops it again.
                    result.LoadXml("<R>" + xml + "</R>");
                }
                catch
                {
                    // Any parse error is treated as "not XML", so the caller keeps the original
                    // text.
                    result = null;
                }
            }
            return result;
        }
        /// <summary>
        /// Het aanmaken van een verrijker gegeven het tokenKey (template-naam).
        /// De inputdir is set vanuit Startup.Pars.
        /// </summary>
        /// <param name="tokenKey"></param>
        /// <returns></returns>
        public static Verrijker Create(string tokenKey)
        {
            // Returns null when no definition file for tokenKey can be read from the exe
            // directory.
            Verrijker result = null;
            DefVerrijker attributeVerrijking = VerrijkerHelper.GetDefinition(tokenKey);
            if (attributeVerrijking != null)
            {
                result = new Verrijker(tokenKey, attributeVerrijking);
            }
            return result;
        }
        /// <summary>
        /// Verkrijg de verrijking op basis van de template-key zoals gedefinieerd in themaindex.xml en de inputdir.
        /// Geef pad naar verrijkingsbestand mee wanneer dit object wordt gecreeerd.
        /// </summary>
        /// <param name="templateNaam"></param>
        /// <param name="inputDir"></param>
        /// <returns></returns>
        public static Verrijker GetVerrijker(string templateNaam, string inputDir)
        {
            // Reads the definition from inputDir. A root element without children gives null, so
            // an empty definition file yields no Verrijker.
            Verrijker result = null;
            string verrijkerPad = VerrijkerHelper.GetVerrijkerFilePad(templateNaam, inputDir);
            XmlElement rootNode = ReadVerrijkerRoot(verrijkerPad);
            if (rootNode != null)
            {
                if (rootNode.ChildNodes.Count > 0)
                {
                    DefVerrijker def = new DefVerrijker(rootNode);
                    result = new Verrijker(templateNaam, def);
                }
            }
            return result;


        }
        /// <summary>
        /// Lees rootnode van verrijkingsbestand.
        /// </summary>
        /// <param name="xmlPad"></param>
        /// <returns></returns>
        private static XmlElement ReadVerrijkerRoot(string xmlPad)
        {
            // A missing file or any load error gives null, so callers get no Verrijker instead of
            // an exception.
            XmlElement rootNode = null;
            if (!string.IsNullOrEmpty(xmlPad) && ObraroFile.Exists(xmlPad))
            {
                //lees XML-bestand
                try
                {
                    var doc = new XmlDocument();
                    doc.Load(xmlPad);
                    var root = doc.DocumentElement;

                    rootNode = XmlHelper.RemoveSchemaFromXml(root);
                }
                catch
                {
                    rootNode = null;
                }
            }
            return rootNode;
        }
        /// <summary>
        /// Retourneert lijst met alle nodes in nodeLijst die voldoen aan het verrijkingsfilter voor attribuutverrijking.
        /// </summary>
        /// <param name="nodeLijst"></param>
        /// <param name="curFileName"></param>
        /// <param name="verrijking"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private List<XmlNode> FilterNodeLijst(List<XmlNode> nodeLijst, string curFileName, DefAttribuutVerrijking verrijking, ScenarioStartData data)
        {
            List<XmlNode> result = new List<XmlNode>();
            foreach (XmlNode node in nodeLijst)
            {
                var n = this.FilterNode(node, curFileName, verrijking, data);
                if (n != null)
                {
                    result.Add(n);
                }
            }
            return result;
        }
        /// <summary>
        /// Filtert deze node.
        /// Retourneert null wanneer op basis van de filters de node niet mag worden afgehandeld bij de verrijking.
        /// In featurenaming bijvoorbeeld gaat het om het type attribuut, de typefilter.
        /// </summary>
        /// <param name="verrijking"></param>
        /// <returns></returns>

        private XmlNode FilterNode(XmlNode curNode, string curFileName, DefAttribuutVerrijking verrijking, ScenarioStartData data)
        {
            // Filters are applied in order and stop at the first rejection; a node is kept only if
            // every filter passes.
            XmlNode result = curNode;
            //loop over alle parameters
            foreach (ActionStringItem item in verrijking.NodeFilter.Items)
            {
                if (result == null) { break; }
                else if (item.ValueIs(enumVerrijkingNodeFilter.Select))
                {
                    //@Select(Element,Attribuut,AttributeValue)
                    //De verrijking wordt alleen wordt toegepast waaneer element - attribuut voldoet. 
                    //@Select(component,@nameraw,BasisAttr_Wat)
                    //@Select(opdeler,@nameraw,Pad)
                    string elementnaam = item.GetParValue(0, string.Empty);
                    string attribuutnaam = item.GetParValue(1, string.Empty);
                    string attribuutWaarde = item.GetParValue(2, string.Empty);
                    // Paden naar een element hangt af van de vraag of het element bekend is.
                    string xpad = "//" + elementnaam + "[@" + attribuutnaam + "='" + attribuutWaarde + "']";
                    // The path starts with "//", so it searches the whole document holding
                    // curNode, and the node kept from here on is that match rather than curNode.
                    result = curNode.SelectSingleNode(xpad);

                }
                else if (item.ValueIs(enumVerrijkingNodeFilter.FileNaam))
                {
                    //@FileNaam(Deel,ComponentWithFilter,Attribuut,Vergelijker,Value)
                    //(curFile,"component","@bestandsnaamcamelcase",gelijk,Waarde)
                    var targetNaam = item.GetParValue(0, string.Empty);
                    var vanaf = item.GetIntParValue(1, -1);
                    var tot = item.GetIntParValue(2, -1);
                    bool extentie = item.GetBoolParValue(3, false);
                    // When the extension is excluded, the target loses its extension too, so both
                    // sides are compared on the same basis. Example: ("Ronde03.xml",0,7,false)
                    // compares "Ronde03" with the first 7 characters of the current name.
                    targetNaam = (extentie) ? targetNaam : System.IO.Path.GetFileNameWithoutExtension(targetNaam);
                    var curFileNaam = GetFileNamePart(curFileName, vanaf, tot, extentie);
                    if (!Lib.IsGelijk(targetNaam, curFileNaam))
                    {
                        result = null;
                    }
                }
                else if (item.ValueIs(enumVerrijkingNodeFilter.Index))
                {
                    //@Index(0,gelijk))
                    var tur = item.GetIntParValue(0, 0);
                    // A comparator other than gelijk, kleiner or groter leaves the node as it is.
                    enumVerrijkingVergelijker ver = item.GetEnumParValue(1, enumVerrijkingVergelijker.gelijk);
                    if (ver == enumVerrijkingVergelijker.gelijk)
                    {
                        // Example: @Index(0,gelijk) lets the enrichment act only on the first call
                        // of this Verrijker.
                        result = (tur == this.CurIndex) ? result : null;
                    }
                    else if (ver == enumVerrijkingVergelijker.kleiner)
                    {
                        result = (this.CurIndex < tur) ? result : null;
                    }
                    else if (ver == enumVerrijkingVergelijker.groter)
                    {
                        result = (this.CurIndex > tur) ? result : null;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Verrijking op xml-nodes.
        /// </summary>
        /// <param name="nodeLijst"></param>
        /// <param name="verrijking"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private List<XmlNode> ApplyXPathToNodeLijst(List<XmlNode> nodeLijst, DefAttribuutVerrijking verrijking, ScenarioStartData data)
        {
            List<XmlNode> result = new List<XmlNode>();
            foreach (var node in nodeLijst)
            {
                // XPad is evaluated relative to each filtered node and only elements are kept.
                // Without XPad the node itself passes through, and non-elements are skipped when
                // attributes are written.
                if(!string.IsNullOrEmpty(verrijking.XPad))
                {
                    var nodes = node.SelectNodes(verrijking.XPad);
                    foreach(var item in nodes)
                    {
                        var childElem = item as XmlElement;
                        if(childElem!=null)
                        {
                            result.Add(childElem);
                        }
                    }
                }
                else
                {
                    result.Add(node);
                }
            }
            return result;
        }

        private static void SetAttribTekst(List<XmlNode> nodeList, DefAttribuutVerrijking verrijking, ScenarioStartData data)
        {
            //attribuut aanmaken met tekst?
            foreach (var node in nodeList)
            {
                var element = node as XmlElement;
                if (element != null)
                {
                    // HasAttribuutTekst is tested, not emptiness, so an explicitly empty text can
                    // still set an empty attribute.
                    if (!string.IsNullOrEmpty(verrijking.AttribuutNaam) && verrijking.HasAttribuutTekst)
                    {
                        element.SetAttribute(verrijking.AttribuutNaam, verrijking.AttribuutTekst);
                    }
                }
            }
        }
        /// <summary>
        /// Retourneert de string value van een attribuut.
        /// Wordt gewijzigd.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="curFileName"></param>
        /// <param name="verrijking"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string GetAttribuutValue(XmlElement element, string curFileName, DefAttribuutVerrijking verrijking, ScenarioStartData data)
        {
            string result = string.Empty;
            // The value is the concatenation of all parts in order. Example: @Tekst(Q) then
            // @Index(65+x) with CurIndex 2 gives "Q67".
            foreach (var item in verrijking.AttribuutWaardeFunctie.Items)
            {
                string itemValue = string.Empty;
                if (item.ValueIs(enumVerrijkingWaardeFunctie.Tekst))
                {
                    var tekst = item.GetParValue(0, string.Empty);
                    itemValue = tekst;
                }
                else if(item.ValueIs(enumVerrijkingWaardeFunctie.Index))
                {
                    //@Index() -> retourneert index in decimaal formaat
                    //@Index(65) -> 65 + index
                    //@Index(65+(x mod 25)) -> 65 + index Mod 25
                    var expr = item.GetParValue(0, string.Empty);
                    int evalIntExpr = this.CurIndex;
                    if (!string.IsNullOrEmpty(expr))
                    {
                        var evalExpr = EvalIntExpr(expr, this.CurIndex);
                        // int.MinValue marks a failed evaluation, so a bad expression falls back
                        // to the plain index.
                        if(evalExpr!=int.MinValue)
                        {
                            evalIntExpr = evalExpr;
                        }  
                    }
                    itemValue = evalIntExpr.ToString();
                }
                else if (item.ValueIs(enumVerrijkingWaardeFunctie.FileNaam))
                {
                    var vanaf = item.GetIntParValue(0, -1);
                    var tot = item.GetIntParValue(1, -1);
                    bool extentie = item.GetBoolParValue(2,false);
                    itemValue = GetFileNamePart(curFileName, vanaf, tot, extentie);
                }
                else if (item.ValueIs(enumVerrijkingWaardeFunctie.Attribuut))
                {
                    var attribuutNaam = item.GetParValue(0, string.Empty);
                    if (!string.IsNullOrEmpty(attribuutNaam))
                    {
                        // Reads from the element being enriched, including attributes set by
                        // earlier enrichments in this run.
                        itemValue = XmlHelper.GetStringAttribute(element, attribuutNaam);
                    }
                }
                result += itemValue;
            }
            return result;
        }
        /// <summary>
        /// Evalueert een int expressie met als invoer een x waarden.
        /// x wordt eerst vervangen.
        /// </summary>
        /// <param name="expr"></param>
        /// <param name="valueX"></param>
        /// <returns></returns>
        private static int EvalIntExpr(string expr, int valueX)
        {
            int result = int.MinValue;
            if (!string.IsNullOrEmpty(expr))
            {
                // Every x or X in the text is replaced, not only a standalone variable. Example:
                // "65+(x % 25)" with index 30 becomes "65+(30 % 25)", which DataTable.Compute
                // evaluates to 70.
                var evalExpr = expr.Replace("x", valueX.ToString());
                evalExpr = evalExpr.Replace("X", valueX.ToString());
                if (!string.IsNullOrEmpty(evalExpr))
                {
                    try
                    {
                        var dt = new System.Data.DataTable();
                        var evalResult = dt.Compute(evalExpr, "");
                        var evalResultString = evalResult == null ? string.Empty : evalResult.ToString();
                        result = XmlHelper.GetIntValue(evalResultString, int.MinValue);
                    }
                    catch
                    {
                        // Any syntax or evaluation error yields int.MinValue instead of throwing.
                        result = int.MinValue;
                    }
                }
            }
            return result;
        }
        #endregion
    }
    /************************************************************************************************************************/
}

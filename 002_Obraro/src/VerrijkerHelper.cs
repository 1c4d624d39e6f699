/*
 * Resolves and loads enrichment definition files named "<template>_verrijker.xml". GetDefinition
 * looks in the executable's directory, while GetVerrijker and the path helpers look in a given
 * input directory. In both cases ReadVerrijkerRoot loads the file and passes its root through
 * XmlHelper.RemoveSchemaFromXml; the result is wrapped in a DefVerrijker, or also in a Verrijker.
 * An empty path, a missing file or a load error all give null, so callers see no difference
 * between an absent file and an unreadable one.
 */
using System;
using System.Xml;
using System.Xml.Schema;

namespace Obraro
{
    /****************************************************************************************************************************/
    public static class VerrijkerHelper
    {
        #region Constants
        public const string cActionStringVerrijkingNodeFilter = "VerrijkingNodeFilter";
        public const string cActionStringVerrijkingWaardeFunctie = "VerrijkingWaardeFunctie";
        public const string cVerrijkerSuffix = "verrijker";
        #endregion
        #region Atributes
        public static string VerrijkerFileDir
        {
            // GetVerrijkerXmlFile builds its paths on this directory, so GetDefinition and
            // Verrijker.Create read definitions from the executable's folder, not from an input
            // directory.
            get { return StartupPars.ExeDir; }
        }
        #endregion
        #region Methods
        public static string GetVerrijkerXmlFile(string tokenKey)
        {
            // There is no empty check here: an empty tokenKey gives "_verrijker.xml".
            // GetDefinition guards against this before calling.
            string filename = tokenKey + "_verrijker.xml";
            return System.IO.Path.Combine(VerrijkerFileDir, filename);
        }
        /// <summary>
        /// Retourneert het bestandspad naar het verrijkingsbestand dat bij deze template hoort.
        /// </summary>
        /// <param name="templateName"></param>
        /// <param name="inputDir"></param>
        /// <returns></returns>
        public static string GetVerrijkerFilePad(string templateName, string inputDir)
        {
            string result = string.Empty;
            string verrijkerFileName = GetVerrijkerFileName(templateName);
            // For example, template "kaart" with inputDir "C:\in" gives
            // "C:\in\kaart_verrijker.xml". If either part is empty the result is an empty string,
            // which ReadVerrijkerRoot treats as no file.
            if (!string.IsNullOrEmpty(verrijkerFileName) && ! string.IsNullOrEmpty(inputDir))
            {
                return System.IO.Path.Combine(inputDir, verrijkerFileName);
            }
            else return result;
        }
        /// <summary>
        /// Retourneert de naam van het verrijkingsbestand gegeven een templatenaam.
        /// </summary>
        /// <param name="templateName"></param>
        /// <returns></returns>
        public static string GetVerrijkerFileName(string templateName)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(templateName))
            {
                result = templateName + "_verrijker.xml";
            }
            return result;
        }
        public static string GetVerrijkerSchemaPad(string templateName, string inputDir)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(templateName) && !string.IsNullOrEmpty(inputDir))
            {
                // The schema file sits next to the definition, named "<template>_verrijker.xsd",
                // and follows the same empty-input rule.
                var fileName = templateName + "_verrijker.xsd";
                return System.IO.Path.Combine(inputDir, fileName);
            }
            else return result;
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
            Verrijker result = null;
            string verrijkerPad = VerrijkerHelper.GetVerrijkerFilePad(templateNaam, inputDir);
            var rootNode = ReadVerrijkerRoot(verrijkerPad);
            // Unlike Verrijker.GetVerrijker, a root without child nodes still produces a Verrijker
            // here.
            if (rootNode != null)
            {
                var def = new DefVerrijker(rootNode);
                result = new Verrijker(templateNaam, def);
            }
            return result;
        }
        public static DefVerrijker GetDefinition(string templateNaam)
        {
            DefVerrijker result = null;
            if (!string.IsNullOrEmpty(templateNaam))
            {
                // The path is resolved in the executable directory, whatever the scenario's input
                // directory is.
                string verrijkerPad = GetVerrijkerXmlFile(templateNaam);
                var rootNode = ReadVerrijkerRoot(verrijkerPad);
                if (rootNode != null)
                {
                    result = new DefVerrijker(rootNode);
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
            XmlElement rootNode = null;
            // Both checks come before the load, so an empty or missing path returns null without
            // throwing.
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
                    // Any exception from loading or from RemoveSchemaFromXml is swallowed, and the
                    // method returns null.
                    rootNode = null;
                }
            }
            return rootNode;
        }
        #endregion
    }
}

/*
 * Loads a language file and caches the label texts found as attributes of its root node, so UI
 * text can be looked up by short key. The constructor reads every known label once. GetText builds
 * the full key the same way and looks only in that cache.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
    public class XmlLanguageFile: XmlFileBase
    {
        public const string ndRoot = "Language";
        public const string cPrefix = "Mon";
        public string[] _labelKeys = { "Title", "SubTitle", "Restart", "Ok", "Cancel", "UpdateCount"};

        public Dictionary<string, string> _kvPairs = new Dictionary<string, string>();

        public XmlLanguageFile(string filePath, XDocument doc) : base(filePath, doc)
        {
            // Each label key becomes an attribute name through Lib.ForceerBegin with the Mon
            // prefix. A missing attribute is stored as an empty string, and a repeated key is read
            // only once.
            foreach (var labelKey in _labelKeys)
            {
                if (!string.IsNullOrEmpty(labelKey))
                {
                    // kolom = term "Mon" + labelkey
                    var cKolom = Lib.ForceerBegin(cPrefix, labelKey);
                    // attribuut uitlezen
                    if (!_kvPairs.Keys.Contains(cKolom))
                    {
                        var cValue = GetStringAttribute(RootNode, cKolom, string.Empty);
                        _kvPairs.Add(cKolom, cValue);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string for an empty key or for any key outside the label list, because
        /// other attributes are never cached.
        /// </summary>
        public string GetText(string key)
        {
            var cVraag = string.Empty;
            if (!string.IsNullOrEmpty(key))
            {
                // full key construeren
                var cKey = Lib.ForceerBegin(cPrefix, key);
                if (_kvPairs.ContainsKey(cKey))
                {
                    cVraag = _kvPairs[cKey];
                }
            }
            return cVraag;
        }

        public static new XmlLanguageFile Read(string path, IBugUnit bugUnit = null)
        {
            return XmlFileBase.DoRead<XmlLanguageFile>(path, bugUnit);
        }
    }
}

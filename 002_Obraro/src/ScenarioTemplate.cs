/*
 * Holds one named template: its text and the record token keys given at construction. Token keys
 * parsed from the text can be split in two by a list of template names. Keys that match a name
 * count as sub-template references. All other keys count as record fields.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obraro;

namespace Obraro
{
    public class ScenarioTemplate : IWisbaar
    {
        public const string cTemplateExtension = ".txt";

        public string TemplateName { get; private set;}

        public string TemplateTekst { get; private set; }

        public List<string> RecordTokenKeys { get; private set; }

        public ScenarioTemplate(string name, string tekst, IEnumerable<string> tokenKeys)
        {
            // A name with an extension is reduced to its bare file name, so "factuur.txt" becomes
            // "factuur". A name without an extension is kept as given.
            if (string.IsNullOrEmpty(Path.GetExtension(name)))
            {
                TemplateName = name;
            }
            else
            {
                TemplateName = Path.GetFileNameWithoutExtension(name);
            }

            TemplateTekst = tekst;
            RecordTokenKeys = new List<string>();
            // Null or empty tokens are dropped before conversion. tokenKeys itself must not be
            // null, or Where throws.
            var keyList = tokenKeys.Where(x =>! string.IsNullOrEmpty(x)).Select(t => TokenHelper.TokenToKey(t));
            RecordTokenKeys.AddRange(keyList);
        }

        // Implementeer IWisbaar
        public void Vernietig()
        {
        }

        public string TemplateFileName
        {
            get { return TemplateMerger.GetTemplateFileName(TemplateName); }
        }

        public string TemplateDataFileName
        {
            get { return TemplateMerger.GetRecordFileName(TemplateName); }
        }

        /// <summary>
        /// These keys are parsed from TemplateTekst, not taken from RecordTokenKeys.
        /// </summary>
        public IEnumerable<string> GetTokenKeys()
        {
            return TokenHelper.GetTokenKeysFromTemplate(TemplateTekst);
        }

        /// <summary>
        /// This result and GetSubTemplateTokenKeys split GetTokenKeys into two complementary sets
        /// by the same membership test.
        /// </summary>
        public IEnumerable<string> GetRecordTokenKeys(IEnumerable<string> templateNamen)
        {
            return GetTokenKeys().Where(x => !Lib.BevatString(templateNamen, x));
        }

        public IEnumerable<string> GetSubTemplateTokenKeys(IEnumerable<string> templateNamen)
        {
            return GetTokenKeys().Where(x => Lib.BevatString(templateNamen, x));
        }
    }
}

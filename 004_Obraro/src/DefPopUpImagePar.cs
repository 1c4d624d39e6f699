using System.Windows;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// De parameter kan gebruikt worden voor eenvoudige tekstsubstitutie. In alle door deze klasse ondersteunende gedefinieerde items, kunnen de
    /// tekst r_dummy_r_parObject["Key"|\| \|"Par"]r_dummy_r van item parameter substitueren. Er zijn 2 soorten default parameters. De eerste
    /// substitueerd met de waarde (bijv. "Goede Sigaar"), de tweede vervangt het met de waarde van de teller.
    /// </summary>
    public class DefPopUpImagePar
    {
        /// <summary>
        /// Each Par element defines one substitution token for the texts of this popup-image.
        /// </summary>
        [Nd("ndPopUpImage", "Definitie van een parameter van een popup-image.", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImagePar = "Par";
        /// <summary>
        /// The key is stored without the token delimiters; whoever does the substitution adds them
        /// when matching.
        /// </summary>
        [AttStd("ndPopUpImagePar", "Substitutie key/token ZONDER '_{' aan het begin en '}_' aan het eind.", enumAttType.String, Verplicht = true)]
        public const string attKey = "Key";
        [AttStd("ndPopUpImagePar", "Type die aangeeft hoe de value geinterpreteerd wordt.", enumAttType.String, Opties = new string[] { "tekst", "tellerID", "keuzeTeller" }, OptiesUitleg = new string[] { "De (tekst) waarde wordt gesubstitueerd.", "De waarde van de teller (tellerveld) wordt gesubstitueerd.", "De teller bevat de index van het veld, waarvan de waarde wordt gesubstitueerd." }, DefaultValue = "tekst")]
        public const string attParType = "ParType";
        [AttStd("ndPopUpImagePar", "Value die wordt gebruikt als GEEN parameter wordt opgegeven.", enumAttType.String, Verplicht = true)]
        public const string attDefaultValue = "DefaultValue";
        
        public const double cDefaultKnopSize = DefPopUpImageKnop.cDefaultKnopSize;

        public string ParName { get; private set; }
        public string DefaultValue { get; private set; }
        public enumPopUpItemParSoort ParSoort { get; private set; }

        public DefPopUpImagePar(XmlNode node)
        {
            ParName = XmlHelper.GetStringAttribute(node, attKey, string.Empty);
            // A missing ParType falls back to tekst, meaning DefaultValue is substituted
            // literally.
            ParSoort = XmlHelper.GetEnumValue<enumPopUpItemParSoort>(node, attParType, enumPopUpItemParSoort.tekst);
            DefaultValue = XmlHelper.GetStringAttribute(node, attDefaultValue, string.Empty);
        }
    }
}

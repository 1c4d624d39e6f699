using System.Xml;

namespace Obraro
{
    /// <summary>
    /// A substitution of a popup-image: after all Pars are filled in, the token Key is replaced by
    /// Value in the texts of the popup-image. Value may itself hold tokens of Pars and of earlier
    /// Substs (DefPopUpImage.GetXmlWithParValues replaces them in clones made by Clone).
    /// </summary>
    public class DefPopUpImageSubst
    {
        [Nd("ndPopUpImage", "Definitie van een substitutie van een popup-image.", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImageSubst = "Subst";
        [AttStd("ndPopUpImageSubst", "Substitutie key/token ZONDER '_{' aan het begin en '}_' aan het eind.", enumAttType.String, Verplicht = true)]
        public const string attKey = "Key";
        [AttStd("ndPopUpImageSubst", "Waarde die gesubstitueerd wordt. Deze mag tokens van pars en eerdere substs bevatten.", enumAttType.String)]
        public const string attValue = "Value";
        [AttStd("ndPopUpImageSubst", "Type die aangeeft hoe de value geinterpreteerd wordt.", enumAttType.String, Opties = new string[] { "tekst", "tellerID", "keuzeTeller" }, DefaultValue = "tekst")]
        public const string attParType = "ParType";
        [AttStd("ndPopUpImageSubst", "Value die wordt gebruikt als de waarde niet bepaald kan worden.", enumAttType.String)]
        public const string attDefaultValue = "DefaultValue";

        public string ParName { get; set; }
        public string Value { get; set; }
        public string DefaultValue { get; private set; }
        public enumPopUpItemParSoort ParSoort { get; private set; }

        public DefPopUpImageSubst(XmlNode node)
        {
            ParName = XmlHelper.GetStringAttribute(node, attKey, string.Empty);
            Value = XmlHelper.GetStringAttribute(node, attValue, string.Empty);
            ParSoort = XmlHelper.GetEnumValue<enumPopUpItemParSoort>(node, attParType, enumPopUpItemParSoort.tekst);
            DefaultValue = XmlHelper.GetStringAttribute(node, attDefaultValue, string.Empty);
        }

        private DefPopUpImageSubst(DefPopUpImageSubst source)
        {
            ParName = source.ParName;
            Value = source.Value;
            DefaultValue = source.DefaultValue;
            ParSoort = source.ParSoort;
        }

        public DefPopUpImageSubst Clone()
        {
            return new DefPopUpImageSubst(this);
        }
    }
}

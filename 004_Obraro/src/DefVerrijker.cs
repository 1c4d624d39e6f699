/*
 * Describes, as attribute-tagged constants, the XML layout of a verrijker file and loads that file
 * into objects. A Verrijker root holds one or more AttribuutVulling nodes, and each one is read
 * into a DefAttribuutVerrijking. DefVerrijker's constructor collects those child nodes. Each
 * child's constructor copies its XML attributes into read-only properties and parses the node
 * filter and value functions into ActionString objects.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// One attribute-filling rule; every property is set once in the constructor and cannot be
    /// changed from outside afterwards.
    /// </summary>
    public class DefAttribuutVerrijking
    {
        /// <summary>
        /// The Nd and AttStd tags link each constant to its parent node through the name of that
        /// parent's constant, here the root, with one or more occurrences allowed.
        /// </summary>
        [Nd("ndVerrijkerRoot", "Definitie van een attribuut vulling.", enumKardinaliteit.EenOfMeer, XmlType = enumXmlType.Verrijker)]
        public const string ndAttribuutVerrijking = "AttribuutVulling";

        [AttStd("ndAttribuutVerrijking", "Selectie / filter op de node(s) van de actuele iteratie slag.", enumAttType.ActionString, ActionStringNaam = "VerrijkingNodeFilter")]
        public const string attSelectie = "NodeFilter";

        [AttStd("ndAttribuutVerrijking", "Optioneel: extra selectie stap van de juiste node via XPath.", enumAttType.String)]
        public const string attXPad = "XPad";

        [AttStd("ndAttribuutVerrijking", "Naam van het te vullen attribuut.", enumAttType.String, Verplicht = true)]
        public const string attAttribuutNaam = "AttribuutNaam";

        [AttStd("ndAttribuutVerrijking", "De functie(s) die de attribuutwaarde via concatenatie samenstellen. ", enumAttType.ActionString, ActionStringNaam = "VerrijkingWaardeFunctie")]
        public const string attAttribuutWaardeFunctie = "AttribuutWaarde";

        [AttStd("ndAttribuutVerrijking", "De hardcoded waarde voor het attribuut. Deze wordt toegekend VOOR de attribuut-waarde-functies uitgevoerd worden.", enumAttType.String)]
        public const string attAttribuutTekst = "AttribuutTekst";

        /// CONSTRUCTOR

        public DefAttribuutVerrijking(XmlNode node)
        {
            // Each attribute falls back to an empty string when absent, so no string property is
            // null; both the raw strings and their parsed ActionString forms are kept.
            NodeFilterString = XmlHelper.GetStringAttribute(node, attSelectie, string.Empty);
            NodeFilter = ActionString.Create<enumVerrijkingNodeFilter>(NodeFilterString);
            XPad = XmlHelper.GetStringAttribute(node, attXPad, string.Empty);
            AttribuutNaam = XmlHelper.GetStringAttribute(node, attAttribuutNaam, string.Empty);
            AttribuutWaardeFunctieString = XmlHelper.GetStringAttribute(node, attAttribuutWaardeFunctie, string.Empty);
            AttribuutWaardeFunctie = ActionString.Create<enumVerrijkingWaardeFunctie>(AttribuutWaardeFunctieString);
            AttribuutTekst = XmlHelper.GetStringAttribute(node, attAttribuutTekst, string.Empty);
            // Needed because AttribuutTekst alone cannot tell a missing attribute from an empty
            // one: AttribuutTekst="" gives true here, while an absent attribute gives false.
            HasAttribuutTekst = XmlHelper.HasAttribute(node, attAttribuutTekst);
        }

        /// EIGENSCHAPPEN

        public string NodeFilterString { get; private set; }

        public ActionString NodeFilter { get; private set; }

        public string XPad { get; private set; }

        public string AttribuutNaam { get; private set; }

        public string AttribuutTekst { get; private set; }

        public bool HasAttribuutTekst { get; private set; }

        public string AttribuutWaardeFunctieString { get; private set; }

        public ActionString AttribuutWaardeFunctie { get; private set; }
    }

    public class DefVerrijker
    {
        [Nd("", "Root van de verrijker file.", enumKardinaliteit.EenOfMeer, XmlType = enumXmlType.Verrijker, IsRoot = true)]
        public const string ndVerrijkerRoot = "Verrijker";

        /// CONSTRUCTOR

        public DefVerrijker(XmlNode node)
        {
            // Collects the AttribuutVulling child nodes as DefAttribuutVerrijking objects through
            // XmlHelper.CreateDefLijst.
            AttribuutVerrijkingen = XmlHelper.CreateDefLijst<DefAttribuutVerrijking>(node, DefAttribuutVerrijking.ndAttribuutVerrijking);
        }

        public List<DefAttribuutVerrijking> AttribuutVerrijkingen { get; private set; }
    }
}

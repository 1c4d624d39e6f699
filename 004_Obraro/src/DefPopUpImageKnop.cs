/*
 * Turns a button element of the popup-image XML into definitions. DefPopUpImageKnop reads the
 * button's position, size, orientation, opacity and hit-test flag, and builds a list of
 * DefPopUpImageKnopStatus entries. The first entry comes from the button node itself, and each
 * further entry comes from a ToggleStatus child that falls back to the button's actions, picture
 * and close flag. Each status has its own animation list and a list of KnopVervolg follow-up
 * actions, read into DefPopUpImageKnopVervolg objects. Position and size stay as raw attribute
 * text until a caller passes the drawing width and hw, and GetStatus picks a status by index.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// Definitie die de standaard knoppen op het popup-image beschrijft. Knoppen kunnen gebruikt worden om extra acties te koppelen
    /// (zoals afspelen van een andere media en/of het veranderen van een popup werdcode). Let op: er kan NIET bepaald worden 
    /// om de popup-image te sluiten!!
    /// </summary>
    public class DefPopUpImageKnop
    {
        /// <summary>
        /// Element name of a button. The Nd attribute registers it as a child of the popup-image
        /// node with cardinality Onbepaald, and each AttStd below attaches an attribute constant to
        /// it through the constant name ndPopUpImageKnop.
        /// </summary>
        [Nd("ndPopUpImage", "Definitie van een knop op de popup-image.", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImageKnop = "Knop";
        [AttStd("ndPopUpImageKnop", "ID om de knop te identificeren. Let op: optioneel. Als deze wordt opgegeven, moet hij uniek zijn.", enumAttType.String, DefaultValue = "")]
        public const string attKnopID = "KnopID";
        [AttStd("ndPopUpImageKnop", "Attribuut die de uit te voeren item-specifieke actie(s) definieert. Let op deze acties worden uitgevoerd VOOR de knop-acties.", enumAttType.ActionString, ActionStringNaam = "PopUpImageItemActie")]
        public const string attItemActie = "ItemActie";
        /// <summary>
        /// Its ControleFuncs value names the static CheckVoorwerpAfhankelijkeKnopActies method at
        /// the bottom of this class, so that method must keep exactly this name and signature.
        /// </summary>
        [AttStd("ndPopUpImageKnop", "Attribuut die de uit te voeren applicatie-actie(s) definieert. Dit is dezelfde set acties als die achter een voorwerp(knop) gehangen kunnen worden. De app-acties worden uitgevoerd na de item-acties.", enumAttType.ActionString, ActionStringNaam = "AppActies", ControleFuncs = "CheckVoorwerpAfhankelijkeKnopActies")]
        public const string attAppActie = "KnopActie";
        [AttStd("ndPopUpImageKnop", "Bestand die het knop-plaatje bevat.", enumAttType.Bestand, Verplicht = true, RootDefinedDirAttributeName = "PopUpImagesDir")]
        public const string attPlaatje = "Plaatje";
        /// <summary>
        /// Read as raw text and resolved later in CenterX and CenterY, whose fallbacks place the
        /// button near the right and top edges, as the default description says.
        /// </summary>
        [AttStd("ndPopUpImageKnop", "x-coordinaat.", enumAttType.InterneMaat, DefaultOms = "rechters boven")]
        public const string attCenterX = "CenterX";
        [AttStd("ndPopUpImageKnop", "y-coordinaat.", enumAttType.InterneMaat, DefaultOms = "rechts boven")]
        public const string attCenterY = "CenterY";
        [AttStd("ndPopUpImageKnop", "Breedte van de knop. Hoogte volgt uit verhoudingen plaatje", enumAttType.InterneMaat, DefaultValue = cDefaultKnopSize)]
        public const string attBreedte = "Breedte";
        [AttStd("ndPopUpImageKnop", "Orientatie van de knop.", enumAttType.Orientatie, DefaultValue = 0)]
        public const string attOrientatie = "Orientatie";
        [AttStd("ndPopUpImageKnop", "Opacity van de knop.", enumAttType.Opacity, DefaultValue = 1)]
        public const string attOpacity = "Opacity";
        [AttStd("ndPopUpImageKnop", "Als deze vlag op true wordt gezet, dan wordt na het voltooien van knopanimatie het item gesloten.", enumAttType.Bool, DefaultValue = false)]
        public const string attIsSluitKnop = "IsSluitKnop";
        [AttStd("ndPopUpImageKnop", "Als deze vlag op false wordt gezet, dan reageert de knop niet op aanraking. Daarmee wordt het een (bestuurbaar) plaatje.", enumAttType.Bool, DefaultValue = true)]
        public const string attIsHitTestVisible = "IsHitTestVisible";
        /// <summary>
        /// Equals the node name given as first argument to the AttStd attributes above.
        /// </summary>
        public const string nkPopUpImageKnop = "ndPopUpImageKnop";
        /// <summary>
        /// Default button width. It is the Breedte fallback and part of the CenterY fallback, and
        /// DefPopUpImageKnopStatus and DefPopUpImagePar reuse it as their own constant.
        /// </summary>
        public const double cDefaultKnopSize = 30;
        /// <summary>
        /// Raw attribute text for width and center, empty when the attribute is absent. It is kept
        /// unresolved because XmlHelper.GetInterneMaat needs the drawing width and hw, which only
        /// the calling methods supply.
        /// </summary>
        private string _breedte;
        private string _centerX;
        private string _centerY;
        /// <summary>
        /// Defaults to empty when not given, and uniqueness is not checked in this class.
        /// </summary>
        public string KnopID { get; private set; }  //Must be unique
        public double Orientation { get; private set; }
        public double Opacity { get; private set; }
        public bool IsHitTestVisible { get; private set; }

        /// <summary>
        /// Index 0 always holds the status built from the button node itself. Entries from index 1
        /// on come from ToggleStatus children in document order, so a button without such children
        /// has exactly one status.
        /// </summary>
        public List<DefPopUpImageKnopStatus> ToggleStatussen { get; private set; }

        public DefPopUpImageKnop(XmlNode node)
        {
            double tekenBreedte = DefPopUpImage.GetTekenBreedte(node);
            KnopID = XmlHelper.GetStringAttribute(node, attKnopID, string.Empty);
            // Defaults to true, so a button reacts to touch unless the attribute is set to false.
            IsHitTestVisible = XmlHelper.GetBoolAttributeValue(node, attIsHitTestVisible, true);
            _centerX = XmlHelper.GetStringAttribute(node, attCenterX, string.Empty);
            _centerY = XmlHelper.GetStringAttribute(node, attCenterY, string.Empty);
            _breedte = XmlHelper.GetStringAttribute(node, attBreedte, string.Empty);
            Orientation = XmlHelper.GetOrientatieAttributeValue(node, attOrientatie, 0);
            Opacity = XmlHelper.GetOpaictyAttributeValue(node, attOpacity, 1);

            // These four values are read once from the button. They serve both as the values of
            // the default status and as fallbacks for every ToggleStatus child.
            string itemActie = XmlHelper.GetStringAttribute(node, attItemActie, string.Empty);
            string knopActie = XmlHelper.GetStringAttribute(node, attAppActie, string.Empty);
            string plaatje = XmlHelper.GetStringAttribute(node, attPlaatje, string.Empty);
            bool sluitKnop = XmlHelper.GetBoolAttributeValue(node, attIsSluitKnop, false);

            // The default status receives a null node plus the button-level values. Its animation
            // and follow-up lists are then replaced with lists read from the button node, which
            // the public setters on those lists allow.
            DefPopUpImageKnopStatus def = new DefPopUpImageKnopStatus(null, itemActie, knopActie, plaatje, sluitKnop);
            def.Animaties = XmlHelper.CreateDefLijst<DefPopUpImageAnimatie>(node, "KnopAnimatie");
            def.KnopVervolgen = XmlHelper.CreateDefLijst<DefPopUpImageKnopVervolg>(node, "KnopVervolg");

            ToggleStatussen = new List<DefPopUpImageKnopStatus>();
            ToggleStatussen.Add(def);
            // The XPath is relative to the button node, so only direct ToggleStatus children are
            // selected.
            XmlNodeList statusNodes = node.SelectNodes("ToggleStatus");
            foreach (XmlNode childStatus in statusNodes)
            {
                // Each toggle status inherits the button's item actions, app actions, picture and
                // close flag unless its own node sets them. Its animations and follow-ups come
                // only from its own node.
                def = new DefPopUpImageKnopStatus(childStatus, itemActie, knopActie, plaatje, sluitKnop);
                ToggleStatussen.Add(def);
            }
        }

        public double Breedte(double tekenBreedte, double hw)
        {
            // Falls back to cDefaultKnopSize (30) when the stored text yields no value.
            return XmlHelper.GetInterneMaat(_breedte, tekenBreedte, hw, cDefaultKnopSize);
        }

        public double CenterX(double tekenBreedte, double hw)
        {
            // The fallback center lies 15 in from the right edge, half the default width, so a
            // default-size button touches the right side. With a drawing width of 400 it lands at
            // 385.
            return XmlHelper.GetInterneMaat(_centerX, tekenBreedte, hw, tekenBreedte - 15.0);
        }

        public double CenterY(double tekenBreedte, double hw)
        {
            // The fallback is half the default size scaled by hw. With hw 1 that is 15, matching
            // the horizontal inset, and with hw 0.8 it is 12.
            return XmlHelper.GetInterneMaat(_centerY, tekenBreedte, hw, 0.5 * hw * cDefaultKnopSize);
        }

        public DefPopUpImageKnopStatus GetStatus(int index)
        {
            DefPopUpImageKnopStatus curStatus = null;
            // An empty list returns null. The constructor always adds one status, so this case
            // needs the list to have been emptied afterwards.
            if (ToggleStatussen.Count() > 0)
            {
                // An index past the end is clamped to the last status. With three statuses, index
                // 5 returns ToggleStatussen[2], and index 0 returns the button's own status.
                int calcVal = System.Math.Min(index, ToggleStatussen.Count() - 1);
                curStatus = ToggleStatussen[calcVal];
            }

            return curStatus;
        }

        //Dummy functie zodat de check functie gebruikt kan worden
        public static string CheckVoorwerpAfhankelijkeKnopActies(System.Xml.XmlElement configNode, MetaAtribNode attrib, CheckData data)
        {
            // Forwards unchanged to VoorwerpDef so that the name given in ControleFuncs resolves
            // on this class. The status and follow-up classes repeat the same forwarder for their
            // own ControleFuncs.
            return VoorwerpDef.CheckVoorwerpAfhankelijkeKnopActies(configNode, attrib, data);
        }
    }

    /// <summary>
    /// Defintie van een knop-status (van een default status of een extra toggle status). De middelpunts coordinaten en de afmeting is
    /// gelijk aan die van de knop. Let op: een knop kan niet getoggeld worden als er geen status toggle statussen geprogrammeerd
    /// zijn.
    /// </summary>
    public class DefPopUpImageKnopStatus
    {
        /// <summary>
        /// Child element of a button. Each occurrence adds one DefPopUpImageKnopStatus to
        /// ToggleStatussen after the button's own status.
        /// </summary>
        [Nd("ndPopUpImageKnop", "Als bij een knop 1 of meer van deze (sub)nodes wordt gedefinieerd, wordt de knop een toggle knop.", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImageToggleStatus = "ToggleStatus";
        [AttStd("ndPopUpImageToggleStatus", "Attribuut die de uit te voeren item-specifieke actie(s) definieert. Let op deze acties worden uitgevoerd VOOR de knop-acties.", enumAttType.ActionString, DefaultOms = "Waarde van de parentknop.", ActionStringNaam = "PopUpImageItemActie")]
        public const string attItemActie = "ItemActie";
        [AttStd("ndPopUpImageToggleStatus", "Attribuut die de uit te voeren applicatie-actie(s) definieert. Dit is dezelfde set acties als die achter een voorwerp(knop) gehangen kunnen worden. De app-acties worden uitgevoerd na de knop-acties. Let op: deze worden pas uitgevoerd NA de item-acties.", enumAttType.ActionString, DefaultOms = "Waarde van de parentknop.", ActionStringNaam = "AppActies", ControleFuncs = "CheckVoorwerpAfhankelijkeKnopActies")]
        public const string attAppActie = "KnopActie";
        [AttStd("ndPopUpImageToggleStatus", "Bestand die het knop-plaatje bevat.", enumAttType.Bestand, DefaultOms = "Waarde van de parentknop.", RootDefinedDirAttributeName = "PopUpImagesDir")]
        public const string attPlaatje = "Plaatje";
        [AttStd("ndPopUpImageToggleStatus", "Als deze vlag op true wordt gezet, dan wordt na het voltooien van de (eventuele) knop-animatie(s) het item gesloten.", enumAttType.Bool, DefaultOms = "Waarde van de parentknop.")]
        public const string attIsSluitKnop = "IsSluitKnop";
        /// <summary>
        /// Alias of the button's default size, so both classes share a single value.
        /// </summary>
        public const double cDefaultKnopSize = DefPopUpImageKnop.cDefaultKnopSize;

        public string ItemActies { get; private set; }
        public string KnopActies { get; private set; }
        public string Plaatje { get; private set; }
        public bool IsSluitKnop { get; private set; }
        /// <summary>
        /// Publicly settable so DefPopUpImageKnop can replace the lists of the default status,
        /// which is built without a node.
        /// </summary>
        public List<DefPopUpImageAnimatie> Animaties { get; set; }
        public List<DefPopUpImageKnopVervolg> KnopVervolgen { get; set; }

        public DefPopUpImageKnopStatus(XmlNode node, string itemActies, string knopActies, string plaatje, bool isSluitKnop)
        {
            // Each value falls back to the one passed in, so a ToggleStatus node only needs the
            // attributes that differ from its button.
            ItemActies = XmlHelper.GetStringAttribute(node, attItemActie, itemActies);
            KnopActies = XmlHelper.GetStringAttribute(node, attAppActie, knopActies);
            // The picture path is resolved within DefPopUpImage.PopUpImagesDir, with the button's
            // picture as fallback.
            Plaatje = XmlHelper.GetPadInDir(node, attPlaatje, DefPopUpImage.PopUpImagesDir, plaatje);
            IsSluitKnop = XmlHelper.GetBoolAttributeValue(node, attIsSluitKnop, isSluitKnop);
            // Follow-ups and animations are read only from this status's own node and are never
            // inherited from the button.
            KnopVervolgen = XmlHelper.CreateDefLijst<DefPopUpImageKnopVervolg>(node, "KnopVervolg");
            Animaties = XmlHelper.CreateDefLijst<DefPopUpImageAnimatie>(node, "KnopAnimatie");
        }

        //Dummy functie zodat de check functie gebruikt kan worden
        public static string CheckVoorwerpAfhankelijkeKnopActies(System.Xml.XmlElement configNode, MetaAtribNode attrib, CheckData data)
        {
            return VoorwerpDef.CheckVoorwerpAfhankelijkeKnopActies(configNode, attrib, data);
        }
    }

    /// <summary>
    /// Bij een toggle-knop kunnen (sub)nodes dit type gedefinieerd worden. De definitie van dit type knopvervolg bevat knopacties
    /// (die dus alleen maar uitgevoerd kunnen worden als een toggle status werd geprogrammeerd).
    /// </summary>
    public class DefPopUpImageKnopVervolg
    {
        /// <summary>
        /// Registered under both the toggle-status node and the button node, so follow-ups may
        /// appear as children of either.
        /// </summary>
        [Nd("ndPopUpImageToggleStatus", "Definitie van het vervolg NA de item-actie en knop-actie van de toggle-knop (of voorgaande vervolg).", enumKardinaliteit.Onbepaald)]
        [Nd("ndPopUpImageKnop", "Definitie van het vervolg NA de item-actie en knop-actie van de knop (of voorgaande vervolg).", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImageKnopVervolg = "KnopVervolg";
        [AttStd("ndPopUpImageKnopVervolg", "Attribuut die de uit te voeren item-specifieke actie(s) definieert. Let op deze acties worden uitgevoerd VOOR de knop-acties.", enumAttType.ActionString, ActionStringNaam = "PopUpImageItemActie")]
        public const string attItemActie = "ItemActie";
        [AttStd("ndPopUpImageKnopVervolg", "Attribuut die de uit te voeren applicatie-actie(s) definieert. Dit is dezelfde set acties als die achter een voorwerp(knop) gehangen kunnen worden. De app-acties worden uitgevoerd na de item-acties.", enumAttType.ActionString, ActionStringNaam = "AppActies", ControleFuncs = "CheckVoorwerpAfhankelijkeKnopActies")]
        public const string attAppActie = "KnopActie";

        public string ItemActies { get; private set; }
        public string KnopActies { get; private set; }

        public DefPopUpImageKnopVervolg(XmlNode node)
        {
            // Both action strings default to empty. Unlike toggle statuses, a follow-up inherits
            // nothing from its parent.
            ItemActies = XmlHelper.GetStringAttribute(node, attItemActie, string.Empty);
            KnopActies = XmlHelper.GetStringAttribute(node, attAppActie, string.Empty);
        }        
        
        //Dummy functie zodat de check functie gebruikt kan worden
        public static string CheckVoorwerpAfhankelijkeKnopActies(System.Xml.XmlElement configNode, MetaAtribNode attrib, CheckData data)
        {
            return VoorwerpDef.CheckVoorwerpAfhankelijkeKnopActies(configNode, attrib, data);
        }
    }
}

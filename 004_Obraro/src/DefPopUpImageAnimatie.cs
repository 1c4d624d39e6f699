/*
 * Holds one animation step read from an element: its action-string definition, duration and start
 * delay. Four element contexts share this class and the same three attributes: open animation,
 * close animation, button animation and toggle-status animation. Each attribute is declared once
 * per context through repeated AttStd attributes. The constructor reads all three values, and the
 * properties cannot be changed from outside afterwards.
 */
using System;
using System.Windows;
using System.Xml;

namespace Obraro
{
    public class DefPopUpImageAnimatie
    {

        #region Const voor XML
        /// <summary>
        /// Name of the action-string definition that the Definitie attribute is checked against, as
        /// the AttStd declarations below name it.
        /// </summary>
        public const string cActionStringNamePopUpImageAnimatie = "PopUpImageAnimatie";
        /// <summary>
        /// Node keys; their values match the first argument of the AttStd declarations, which ties
        /// each attribute to its element context.
        /// </summary>
        public const string nkPopUpImageAnimatie = "ndPopUpImageAnimatie";
        public const string nkPopUpImageKnopAnimatie = "ndPopUpImageKnopAnimatie";
        public const string nkPopUpImageToggleStatus = "ndPopUpImageToggleStatusAnimatie";

        [Nd("ndPopUpImage", "Definitie van een open-animatie op de popup-image. Als er meerdere (sub)animaties zijn dan worden deze sequentieel uitgevoerd.", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImageAnimatie = "OpenAnimatie";
        [Nd("ndPopUpImage", "Definitie voor het sluiten van de popup-image. Let op: ALLEEN voor gebruik buitenaf.", enumKardinaliteit.NulOfEen)]
        public const string ndPopUpImageSluitImageAnimatie = "SluitAnimatie";

        [Nd("ndPopUpImageKnop", "Definitie van de animatie die uitgevoerd moet worden na het indrukken van de knop. Als er meerdere (sub)animaties zijn, dan worden deze sequentieel uitgevoerd.", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImageKnopAnimatie = "KnopAnimatie";
        /// <summary>
        /// Same element name as ndPopUpImageKnopAnimatie; the Nd declarations tell the two apart by
        /// their parent node key.
        /// </summary>
        [Nd("ndPopUpImageToggleStatus", "Definitie van de animatie die uitgevoerd moet worden na het indrukken van een toggle(knop) mode. Als er meerdere (sub)animaties zijn, dan worden deze sequentieel uitgevoerd.", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImageToggleStatusAnimatie = "KnopAnimatie";

        [AttStd("ndPopUpImageAnimatie", "Animatie definite.", enumAttType.ActionString, ActionStringNaam = DefPopUpImageAnimatie.cActionStringNamePopUpImageAnimatie,DefaultValue="")]
        [AttStd("ndPopUpImageKnopAnimatie", "Animatie definite.", enumAttType.ActionString, ActionStringNaam = DefPopUpImageAnimatie.cActionStringNamePopUpImageAnimatie, DefaultValue = "")]
        [AttStd("ndPopUpImageToggleStatusAnimatie", "Animatie definite.", enumAttType.ActionString, ActionStringNaam = DefPopUpImageAnimatie.cActionStringNamePopUpImageAnimatie, DefaultValue = "")]
        [AttStd("ndPopUpImageSluitImageAnimatie", "Animatie definite.", enumAttType.ActionString, ActionStringNaam = DefPopUpImageAnimatie.cActionStringNamePopUpImageAnimatie, DefaultValue = "")]
        public const string attDefinitie = "Definitie";

        [AttStd("ndPopUpImageAnimatie", "Animatie duur in seconden.", enumAttType.Double, DefaultValue = 0.4)]
        [AttStd("ndPopUpImageKnopAnimatie", "Animatie duur in seconden.", enumAttType.Double, DefaultValue = 0.4)]
        [AttStd("ndPopUpImageToggleStatusAnimatie", "Animatie duur in seconden.", enumAttType.Double, DefaultValue = 0.4)]
        [AttStd("ndPopUpImageSluitImageAnimatie", "Animatie duur in seconden.", enumAttType.Double, DefaultValue = 0.4)]
        public const string attDuur = "Duur";

        [AttStd("ndPopUpImageAnimatie", "Wachttijd in seconden voor de start van de animatie.", enumAttType.Double, DefaultValue = 0)]
        [AttStd("ndPopUpImageKnopAnimatie", "Wachttijd in seconden voor de start van de animatie.", enumAttType.Double, DefaultValue = 0)]
        [AttStd("ndPopUpImageToggleStatusAnimatie", "Wachttijd in seconden voor de start van de animatie.", enumAttType.Double, DefaultValue = 0)]
        [AttStd("ndPopUpImageSluitImageAnimatie", "Wachttijd in seconden voor de start van de animatie.", enumAttType.Double, DefaultValue = 0)]
        public const string attStartTijd = "StartTijd";

        public string Definitie { get; private set; }
        public double Duur { get; private set; }
        public double StartTijd { get; private set; }

        #endregion

        /// <summary>
        /// Missing attributes fall back to the same defaults the AttStd declarations state: an
        /// empty definition, a duration of 0.4 seconds and no delay.
        /// </summary>
        public DefPopUpImageAnimatie(XmlNode node)
        {
            this.Definitie = XmlHelper.GetStringAttribute(node, attDefinitie, string.Empty);
            this.Duur = XmlHelper.GetDoubleAttributeValue(node, attDuur, 0.4);
            this.StartTijd = XmlHelper.GetDoubleAttributeValue(node, attStartTijd, 0);
        }
    }
}

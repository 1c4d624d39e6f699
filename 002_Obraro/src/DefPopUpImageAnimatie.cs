/*
 * Holds one animation step read from an OpenAnimatie, SluitAnimatie or KnopAnimatie element: an
 * action-string definition, a duration and a start delay. The constants name those elements and
 * attach the same three attribute descriptions to each node kind that uses them.
 * DefPopUpImage.Fill builds its OpenAnimaties and SluitAnimaties lists from these elements through
 * XmlHelper.CreateDefLijst, which constructs one instance per element.
 */
using System.Xml;

namespace Obraro
{
  public class DefPopUpImageAnimatie
  {
    /// <summary>
    /// Action-string name shared by every Definitie attribute below, so open, close, button and
    /// toggle animations all parse the same way.
    /// </summary>
    public const string cActionStringNamePopUpImageAnimatie = "PopUpImageAnimatie";

    [Nd(
      DefPopUpImage.nkPopUpImage,
      "Definitie van een open-animatie op de popup-image. Als er meerdere (sub)animaties zijn dan worden deze sequentieel uitgevoerd.",
      enumKardinaliteit.Onbepaald)]
    public const string ndPopUpImageAnimatie = "OpenAnimatie";

    [Nd(
      DefPopUpImage.nkPopUpImage,
      "Definitie voor het sluiten van de popup-image. Let op: ALLEEN voor gebruik buitenaf.",
      enumKardinaliteit.NulOfEen)]
    public const string ndPopUpImageSluitImageAnimatie = "SluitAnimatie";

    [Nd(
      "ndPopUpImageKnop",
      "Definitie van de animatie die uitgevoerd moet worden na het indrukken van de knop. Als er meerdere (sub)animaties zijn, dan worden deze sequentieel uitgevoerd.",
      enumKardinaliteit.Onbepaald)]
    public const string ndPopUpImageKnopAnimatie = "KnopAnimatie";

    /// <summary>
    /// Node-kind keys that the AttStd attributes below bind to.
    /// </summary>
    public const string nkPopUpImageAnimatie = "ndPopUpImageAnimatie";
    public const string nkPopUpImageKnopAnimatie = "ndPopUpImageKnopAnimatie";


    [Nd(
      "ndPopUpImageToggleStatus",
      "Definitie van de animatie die uitgevoerd moet worden na het indrukken van een toggle(knop) mode. Als er meerdere (sub)animaties zijn, dan worden deze sequentieel uitgevoerd.",
      enumKardinaliteit.Onbepaald)]
    public const string ndPopUpImageToggleStatusAnimatie = "KnopAnimatie";
    public const string nkPopUpImageToggleStatus = "ndPopUpImageToggleStatusAnimatie";


    #region [Attributen - literals]
    /// <summary>
    /// The same attribute is declared once for each of the four node kinds, with identical
    /// settings.
    /// </summary>
    [AttStd(
      nkPopUpImageAnimatie,
      "Animatie definite.",
      enumAttType.ActionString,
      ActionStringNaam = DefPopUpImageAnimatie.cActionStringNamePopUpImageAnimatie,
      DefaultValue = "")]
    [AttStd(
      nkPopUpImageKnopAnimatie,
      "Animatie definite.",
      enumAttType.ActionString,
      ActionStringNaam = DefPopUpImageAnimatie.cActionStringNamePopUpImageAnimatie,
      DefaultValue = "")]
    [AttStd(
      nkPopUpImageToggleStatus,
      "Animatie definite.",
      enumAttType.ActionString,
      ActionStringNaam = DefPopUpImageAnimatie.cActionStringNamePopUpImageAnimatie,
      DefaultValue = "")]
    [AttStd(
      "ndPopUpImageSluitImageAnimatie",
      "Animatie definite.",
      enumAttType.ActionString,
      ActionStringNaam = DefPopUpImageAnimatie.cActionStringNamePopUpImageAnimatie,
      DefaultValue = "")]
    public const string attDefinitie = "Definitie";

    [AttStd(
      nkPopUpImageAnimatie,
      "Animatie duur in seconden.",
      enumAttType.Double,
      DefaultValue = 0.4)]
    [AttStd(
      nkPopUpImageKnopAnimatie,
      "Animatie duur in seconden.",
      enumAttType.Double,
      DefaultValue = 0.4)]
    [AttStd(
      nkPopUpImageToggleStatus,
      "Animatie duur in seconden.",
      enumAttType.Double,
      DefaultValue = 0.4)]
    [AttStd(
      "ndPopUpImageSluitImageAnimatie",
      "Animatie duur in seconden.",
      enumAttType.Double,
      DefaultValue = 0.4)]
    public const string attDuur = "Duur";

    [AttStd(
      nkPopUpImageAnimatie,
      "Wachttijd in seconden voor de start van de animatie.",
      enumAttType.Double,
      DefaultValue = 0)]
    [AttStd(
      nkPopUpImageKnopAnimatie,
      "Wachttijd in seconden voor de start van de animatie.",
      enumAttType.Double,
      DefaultValue = 0)]
    [AttStd(
      nkPopUpImageToggleStatus,
      "Wachttijd in seconden voor de start van de animatie.",
      enumAttType.Double,
      DefaultValue = 0)]
    [AttStd(
      "ndPopUpImageSluitImageAnimatie",
      "Wachttijd in seconden voor de start van de animatie.",
      enumAttType.Double,
      DefaultValue = 0)]
    public const string attStartTijd = "StartTijd";
    #endregion

    #region [Properties]
    /// <summary>
    /// Properties set only in the constructor.
    /// </summary>
    public string Definitie { get; private set; }
    public double Duur { get; private set; }
    public double StartTijd { get; private set; }
    #endregion

    /// <summary>
    /// The defaults match the declared attribute defaults: a missing Duur gives 0.4 seconds, a
    /// missing StartTijd gives 0 and a missing Definitie gives an empty string.
    /// </summary>
    public DefPopUpImageAnimatie(XmlNode node)
    {
      Definitie = XmlHelper.GetStringAttribute(node, attDefinitie, string.Empty);
      Duur = XmlHelper.GetDoubleAttributeValue(node, attDuur, 0.4);
      StartTijd = XmlHelper.GetDoubleAttributeValue(node, attStartTijd, 0.0);
    }
  }
}

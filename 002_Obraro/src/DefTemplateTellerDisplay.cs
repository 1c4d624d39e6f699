/*
 * Describes a counter display inside a player template. It declares the TellerDisplay node's
 * attribute names, documented for the definition metadata, and builds a definition object from one
 * such node. The constructor reads the counter ID, group filter, size, centre and image directory,
 * scaling the geometry by the factor f, and builds a text control through GetFeeder. Static
 * helpers find the display nodes under a player node and build an in-memory score display for a
 * player. Another helper adds a default node to a parent that has none and records that change in
 * MigratorData.
 */
using System.Windows;
using System.Xml;

namespace Obraro
{
  public class DefTemplateTellerDisplay
  {
    [Nd("ndSpelerTemplate", "", enumKardinaliteit.Onbepaald)]
    public const string ndTellerDisplay = "TellerDisplay";

    [AttStd("ndTellerDisplay", "Of basisID van de spelteller, Of het (volledige) tellerID van de teller die getoond moet worden.", enumAttType.String)]
    public const string attTellerID = "TellerID";

    [AttStd("ndTellerDisplay", "Optionele groepnaam, waarmee gefilterd wordt op speltellers. Let op: als een niet lege string opgegeven wordt, moet dit een bestaande groep zijn.", enumAttType.String, Verplicht = false, DefaultValue = "", XPathFK = "ancestor::Sectie/Groepen/Groep[@Naam='_$_']", VerwijzingNodeID = "ndGroep", VerwijzingAttribName = "Naam")]
    public const string attItemGroep = "ItemGroep";

    [AttStd("ndTellerDisplay", "Vlag die aangeeft of de spelerindex toegevoegd moet worden aan het opgegeven tellerID. Let op: als het tellerID gevuld is met een verwijzing naar een SpelTeller definitie is dit attribuut betekenisloos.", enumAttType.Bool, DefaultValue = false)]
    public const string attSpecialiseerNaarSpeler = "SpecialiseerNaarSpeler";

    [AttStd("ndTellerDisplay", "Breedte (=hoogte) van de display", enumAttType.Double, DefaultValue = 50)]
    public const string attBreedte = "Breedte";

    [AttStd("ndTellerDisplay", "x-coordinaat (center) van het display.", enumAttType.Double, DefaultValue = 25)]
    public const string attCenterX = "CenterX";

    [AttStd("ndTellerDisplay", "y-coordinaat (center) van het display.", enumAttType.Double, DefaultValue = 25)]
    public const string attCenterY = "CenterY";

    [AttStd("ndTellerDisplay", "Directory in de system-dir die de categorie score-plaatjes bevat. 1e => waarde 0.  2e => waarde 1.   laatste => waarde n (en hoger).", enumAttType.Dir, RootDefinedDirAttributeName = "ContentDir", DefaultValue = "")]
    public const string attImageDir = "ImageDir";

    [AttStd("ndTellerDisplay", "Vlag om het tonen van de waarde in tekst uit te schakelen.", enumAttType.Bool, DefaultValue = false)]
    public const string attToonTekst = "ToonTekst";

    [AttStd("ndTellerDisplay", "Fontsize. -1 voor relatieve bepaling.", enumAttType.Double, DefaultValue = -1)]
    public const string attFontSize = "FontSize";

    [AttStd("ndTellerDisplay", "Font van de tekst op de display", enumAttType.String, DefaultValue = "Times New Roman")]
    public const string attFontFace = "FontFace";

    [AttStd("ndTellerDisplay", "Kleur van de tekst op de display.", enumAttType.String, DefaultValue = "#FFFFFF")]
    public const string attFontKleur = "FontKleur";

    [AttStd("ndTellerDisplay", "Vlag die aangeeft of de tekst eenregelig EN gecentreerd geplaatst moet worden.", enumAttType.Bool, DefaultValue = false)]
    public const string attIsSingleCenteredLine = "IsSingleLine";

    [AttStd("ndTellerDisplay", "Code (L=links, C=midden, R=rechts) die aangeeft hoe de tekst als geheel uitgelijnd moet worden.", enumAttType.String, DefaultValue = false)]
    public const string attTotalAlignment = "TotalAlignment";

    [AttStd("ndTellerDisplay", "Code (L=links, C=midden, R=rechts) die aangeeft hoe de individuele regels uitgelijnd moeten worden.", enumAttType.String, DefaultValue = false)]
    public const string attRegelAlignment = "RegelAlignment";

    [AttStd("ndTellerDisplay", "Percenntage (t.o.v. de display hoogte) die aangeeft wat de maximale regelhoogte is. Indien nodig wordt deze geschaald om de tekst te laten passen.", enumAttType.Double, DefaultValue = "10")]
    public const string attRelRegelHoogte = "RelRegelHoogte";

    [AttStd("ndTellerDisplay", "Percentage (t.o.v. de display breedte) die aangeeft welk gedeelte van de display (in horizontale richting) maximaal gevuld wordt door de tekst.", enumAttType.Double, DefaultValue = "80")]
    public const string attRelTekstBreedte = "RelTekstBreedte";

    [AttStd("ndTellerDisplay", "Percenntage (t.o.v. de display hoogte) die aangeeft welk gedeelte van de display (in verticale richting) maximaal gevuld wordt door de tekst.", enumAttType.Double, DefaultValue = "80")]
    public const string attRelTekstHoogte = "RelTekstHoogte";

    [AttStd("ndTellerDisplay", "Percentage (t.o.v. de display breedte) die aangeeft waar het midden (in horizontale richting) van de tekst op de display geplaatst moet worden.", enumAttType.Double, DefaultValue = "50")]
    public const string attRelTekstCenterX = "RelTekstCenterX";

    [AttStd("ndTellerDisplay", "Percentage (t.o.v. de display hoogte) die aangeeft waar het midden (in verticale richting) van de tekst op de display geplaatst moet worden.", enumAttType.Double, DefaultValue = "50")]
    public const string attRelTekstCenterY = "RelTekstCenterY";

    [AttStd("ndTellerDisplay", "Pipe-delimmited string met codes van de spelbellen die gestart moeten worden vanaf de speler(control).", enumAttType.SpelBelCode, DefaultValue = "")]
    public const string attSpelBelCodes = "SpelBelCodes";

    public string TellerID { get; private set; }
    public string ItemGroep { get; private set; }
    public double Breedte { get; private set; }
    public double CenterX { get; private set; }
    public double CenterY { get; private set; }
    public string ImageDir { get; private set; }
    public bool ToonTekst { get; private set; }
    public IDefOnwijsTextControl TekstFeeder { get; private set; }
    public string[] SpelBelCodes { get; private set; }
    public bool SpecialiseerNaarSpeler { get; private set; }

    /// <summary>
    /// f scales every geometric value read here: with f = 2 and Breedte 50 in the XML, Breedte
    /// becomes 100, and CenterX and CenterY are multiplied the same way.
    /// </summary>
    public DefTemplateTellerDisplay(XmlNode node, double f, int spelerIndex)
    {
      this.TellerID = XmlHelper.GetStringAttribute(node, attTellerID, "");
      this.ItemGroep = XmlHelper.GetStringAttribute(node, attItemGroep, "");
      this.SpecialiseerNaarSpeler = XmlHelper.GetBoolAttributeValue(node, attSpecialiseerNaarSpeler, false);
      this.Breedte = f * XmlHelper.GetDoubleAttributeValue(node, attBreedte, 50);
      // Missing center attributes fall back to 224 and 373, which are then multiplied by f like
      // the width.
      this.CenterX = f * XmlHelper.GetDoubleAttributeValue(node, attCenterX, 224);
      this.CenterY = f * XmlHelper.GetDoubleAttributeValue(node, attCenterY, 373);
      this.ImageDir = XmlHelper.GetStringAttribute(node, attImageDir, string.Empty);
      // ImageDir ends up as the path GetPadInDir resolves for this attribute relative to
      // DefItem.ContentDir, matching the metadata's RootDefinedDirAttributeName.
      this.ImageDir = XmlHelper.GetPadInDir(node, attImageDir, DefItem.ContentDir);
      this.ToonTekst = XmlHelper.GetBoolAttributeValue(node, attToonTekst, false);
      // The attribute holds pipe-delimited codes, and the helper returns them as an array.
      this.SpelBelCodes = XmlHelper.GetSpelBelCodeAttributeValue(node, attSpelBelCodes);
      // The text control is built by GetFeeder from this same node, where the font, alignment and
      // relative-size attributes above are declared.
      this.TekstFeeder = GetFeeder(node, "0");
    }

    /// <summary>
    /// Combines the already scaled coordinates, so callers get a position in the same units as
    /// Breedte.
    /// </summary>
    public Point Center
    {
      get
      {
        return new Point(this.CenterX, this.CenterY);
      }
    }

    /// <summary>
    /// SelectNodes with the bare node name returns only direct TellerDisplay children of the player
    /// node, not deeper descendants.
    /// </summary>
    public static XmlNodeList TellerDisplayDefNodes(XmlNode spelerNode)
    {
      return spelerNode.SelectNodes(ndTellerDisplay);
    }

    /// <summary>
    /// Builds a score display for one player without XML: the constructor runs with a null node and
    /// the fields are then overwritten. TellerID follows the ScoreSpeler-plus-index pattern, so
    /// spelerIndex 2 gives ScoreSpeler2, the name TellerDefs uses for that player's default score
    /// counter. The centre is scaled by f from 224 and 348, and Breedte is set to a fixed 50.
    /// </summary>
    public static DefTemplateTellerDisplay CreateDefaultScore(double f, int spelerIndex)
    {
      var def = new DefTemplateTellerDisplay(null, f, spelerIndex);
      def.TellerID = "ScoreSpeler" + spelerIndex;
      def.ToonTekst = true;
      def.Breedte = 50;
      def.CenterX = f * 224;
      def.CenterY = f * 348;
      return def;
    }

    /// <summary>
    /// Adds one TellerDisplay child only when a parent is given and it has none yet, so a second
    /// call on the same parent adds nothing. It returns the new element, or null when nothing was
    /// added, and records a comment on the parent in data. The defaults point the display at
    /// spelTellerBasisID and place shown text at centre (224, 365) with width 50.
    /// </summary>
    public static XmlElement CreateDefault(XmlNode parent, MigratorData data, string spelTellerBasisID)
    {
      XmlElement elm = null;
      if (parent != null)
      {
        if (parent.SelectSingleNode(ndTellerDisplay) == null)
        {
          elm = XmlHelper.CreateChildNode(parent, ndTellerDisplay);
          data.RegisterNodeComment(parent, "TellerDisplay-node toegevoegd.");
          XmlHelper.SetDefaultAttributeValue(elm, attTellerID, spelTellerBasisID);
          XmlHelper.SetDefaultAttributeValue(elm, attToonTekst, "true");
          XmlHelper.SetDefaultAttributeValue(elm, attCenterX, "224");
          XmlHelper.SetDefaultAttributeValue(elm, attCenterY, "365");
          XmlHelper.SetDefaultAttributeValue(elm, attBreedte, "50");
        }
      }
      return elm;
    }

    /// <summary>
    /// Starts from a fixed text style: a single centred white line in Times New Roman, using the
    /// full width and height, with a line height of 60 percent. It then passes the control and node
    /// to DefObraroTextControl.Read, so these are the values the control holds before Read runs.
    /// </summary>
    public static IDefOnwijsTextControl GetFeeder(XmlNode node, string tekst)
    {
      var feeder = new DefObraroTextControl((XmlNode)null);
      feeder.IsSingleLine = true;
      feeder.FontFace = "Times New Roman";
      feeder.FontKleur = "White";
      feeder.RegelAlignment = enumAlign.Center;
      feeder.TotalAlignment = enumAlign.Center;
      feeder.RelTekstCenterY = 50;
      feeder.RelTekstHoogte = 100;
      feeder.RelTekstBreedte = 100;
      feeder.RelRegelHoogte = 60;
      DefObraroTextControl.Read(feeder, node);
      return feeder;
    }
  }
}

/*
 * Reads the layout of one input-pad display from an XML node: background image path, size, centre
 * position, font and font colour, and for DisplayInvoer also the input lengths and a default shift
 * index. The private constants serve twice, as DefaultValue in the AttStd metadata and as the
 * fallback in the constructor, so a default changed there reaches both. The node constants and
 * static helpers locate the DisplayInvoer and DisplayScore children of a parent node, and those
 * nodes can then be passed to the constructor.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace Obraro
{
  public class DefInvoerPadDisplay
  {
    #region Constants

    /// <summary>
    /// Defaults shared by the AttStd metadata and the constructor. Sizes and centre coordinates are
    /// doubles, while font size and lengths are ints, matching the enumAttType each attribute
    /// declares.
    /// </summary>
    private const double cBreedte    = 700;

    private const double cHoogte     =  50;

    private const double cCenterX    = 400;

    private const double cCenterY    = 100;

    private const string cFontFamily = "Arial";

    private const int cFontSize      =  36;

    private const int cInvoerLengte  =  30;

    private const int cMinInvoerLengte = 0;

    private const string cKleurCode  = "#FFFFFF";

    /// <summary>
    /// The value -1 is used when DefaultShiftIndex is absent from the node.
    /// </summary>
    private const int cDefaultShiftIndex = -1;

    #endregion

    #region Node & Attributen Info voor Client

    [Nd("ndInvoerPad", "Display die de ingevoerde tekst toont.", enumKardinaliteit.EenOfMeer)]
    public const string ndDisplayInvoer = "DisplayInvoer";

    [Nd("ndInvoerPad", "Display die de score toont.", enumKardinaliteit.Onbepaald)]
    public const string ndDisplayTeller = "DisplayScore";

    /// <summary>
    /// Each attribute constant carries two AttStd entries, one per display node, so both display
    /// kinds share one attribute name and default. Only the length and shift-index attributes are
    /// limited to DisplayInvoer.
    /// </summary>
    [AttStd("ndDisplayInvoer", "Plaatje dat wordt gebruikt als achtergrond.", enumAttType.Bestand, RootDefinedDirAttributeName = "InvoerPadDir", Verplicht = true)]
    [AttStd("ndDisplayTeller", "Plaatje dat wordt gebruikt als achtergrond.", enumAttType.Bestand, RootDefinedDirAttributeName = "InvoerPadDir", Verplicht = true)]
    public const string attAchtergrond = "Achtergrond";

    [AttStd("ndDisplayInvoer", "Breedte van de display.", enumAttType.Double, DefaultValue = cBreedte)]
    [AttStd("ndDisplayTeller", "Breedte van de display.", enumAttType.Double, DefaultValue = cBreedte)]
    public const string attBreedte = "Breedte";
    
    [AttStd("ndDisplayInvoer", "Hoogte van de display.", enumAttType.Double, DefaultValue = cHoogte)]
    [AttStd("ndDisplayTeller", "Hoogte van de display.", enumAttType.Double, DefaultValue = cHoogte)]
    public const string attHoogte = "Hoogte";

    [AttStd("ndDisplayInvoer", "x-coordinaat van het midden van de display.", enumAttType.Double, DefaultValue = cCenterX)]
    [AttStd("ndDisplayTeller", "x-coordinaat van het midden van de display.", enumAttType.Double, DefaultValue = cCenterX)]
    public const string attCenterX = "CenterX";

    [AttStd("ndDisplayInvoer", "y-coordinaat van het midden van de display.", enumAttType.Double, DefaultValue = cCenterY)]
    [AttStd("ndDisplayTeller", "y-coordinaat van het midden van de display.", enumAttType.Double, DefaultValue = cCenterY)]
    public const string attCenterY = "CenterY";

    [AttStd("ndDisplayInvoer", "Font.", enumAttType.String, DefaultValue = cFontFamily)]
    [AttStd("ndDisplayTeller", "Font.", enumAttType.String, DefaultValue = cFontFamily)]
    public const string attFontFamily = "FontFamily";
    
    [AttStd("ndDisplayInvoer", "Fontsize.", enumAttType.Int, DefaultValue = cFontSize)]
    [AttStd("ndDisplayTeller", "Fontsize.", enumAttType.Int, DefaultValue = cFontSize)]
    public const string attFontSize = "FontSize";

    [AttStd("ndDisplayInvoer", "Font kleur.", enumAttType.String, DefaultValue = cKleurCode)]
    [AttStd("ndDisplayTeller", "Font kleur.", enumAttType.String, DefaultValue = cKleurCode)]
    public const string attFontColor = "FontColor";

    [AttStd("ndDisplayInvoer", "Maximale lengte van de invoer. Voorbeeld: Lengte=4 betekent 'na 4 karakters geen invoer meer mogelijk'.", enumAttType.Int, DefaultValue = cInvoerLengte)]
    public const string attInvoerLengte = "InvoerLengte";

    [AttStd("ndDisplayInvoer", "Minimale lengte van de invoer. Voorbeeld: Lengte=4 betekent 'Zolang aantal karakters kleiner is dan 4 doet de ok-knop niets.", enumAttType.Int, DefaultValue = cMinInvoerLengte)]
    public const string attMinInvoerLengte = "MinInvoerLengte";

    [AttStd("ndDisplayInvoer", "Default shift-index bij de display. Als deze groter is dan -1, dan wordt bij een (werkelijke) actieve display wissel dit de nieuwe shift-index. Merk op: deze kan door latere toets commando's weer overschreven worden.", enumAttType.Int, DefaultValue = cDefaultShiftIndex)]
    public const string attDefaultShiftIndex = "DefaultShiftIndex";
    #endregion Node & Attributen Info voor Client    

    #region Properties

    public string Achtergrond { get; private set; }

    public double CenterX { get; private set; }

    public double CenterY { get; private set; }

    public double Breedte { get; private set; }

    public double Hoogte { get; private set; }

    public string FontFamily { get; private set; }

    public int FontSize { get; private set; }

    public System.Windows.Media.Color FontColor { get; private set; }

    public int InvoerLengte { get; private set; }

    public int MinInvoerLengte { get; private set; }

    public int DefaultShiftIndex { get; private set; }
    
    #endregion Properties

    
    /// <summary>
    /// Reads every property from node, passing the matching constant as the default for each
    /// attribute. Achtergrond has no such default and is resolved against DefInvoerPad.InvoerPadDir
    /// through XmlHelper.GetPadInDir.
    /// </summary>
    public DefInvoerPadDisplay(XmlNode node)
    {
      Achtergrond  = XmlHelper.GetPadInDir(node, attAchtergrond, DefInvoerPad.InvoerPadDir);
      Breedte      = XmlHelper.GetDoubleAttributeValue(node, attBreedte, cBreedte);
      Hoogte       = XmlHelper.GetDoubleAttributeValue(node, attHoogte, cHoogte);
      CenterX      = XmlHelper.GetDoubleAttributeValue(node, attCenterX, cCenterX);
      CenterY      = XmlHelper.GetDoubleAttributeValue(node, attCenterY, cCenterY);
      FontFamily   = XmlHelper.GetStringAttribute(node, attFontFamily, cFontFamily);
      FontSize     = XmlHelper.GetIntAttributeValue(node, attFontSize, cFontSize);
      InvoerLengte = XmlHelper.GetIntAttributeValue(node, attInvoerLengte, cInvoerLengte);
      MinInvoerLengte = XmlHelper.GetIntAttributeValue(node, attMinInvoerLengte, cMinInvoerLengte);
      DefaultShiftIndex = XmlHelper.GetIntAttributeValue(node, attDefaultShiftIndex, cDefaultShiftIndex);
      
      // The colour string is parsed by the WPF ColorConverter, which accepts forms such as #RRGGBB
      // or a named colour. It throws FormatException for text it cannot parse, so a bad FontColor
      // value stops construction.
      string kleurCodeString = XmlHelper.GetStringAttribute(node, attFontColor, cKleurCode);
      var kleurConv = new System.Windows.Media.ColorConverter();
      FontColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(kleurCodeString);
    }



    #region Node-helper functions

    /// <summary>
    /// Returns all direct DisplayInvoer children, possibly an empty list, and invoerPadNode must
    /// not be null.
    /// </summary>
    public static XmlNodeList GetDisplayInvoerNodes(XmlNode invoerPadNode)
    {
      return invoerPadNode.SelectNodes(ndDisplayInvoer);
    }

    /// <summary>
    /// Returns the first direct DisplayScore child, or null when there is none. Any later
    /// DisplayScore siblings are ignored.
    /// </summary>
    public static XmlNode GetDisplayScoreNode(XmlNode invoerPadNode)
    {
      return invoerPadNode.SelectSingleNode(ndDisplayTeller);
    }
    #endregion Node-helper functions
  }
}

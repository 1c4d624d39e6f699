/*
 * Describes the XML schema for sound definitions as string constants tagged with Nd and AttStd
 * metadata, and offers two lookups over a loaded document. GetGeluidCodeLijst collects the
 * distinct Code values of Geluiden/Geluid elements under a root element. GetGeluidNode finds the
 * element for one code, quoting it through XPathLiteral so any characters can appear in the query.
 * Both lookups return an empty result instead of failing when the element passed in is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace Obraro
{
  public class DefGeluid
  {
    /// <summary>
    /// Deze constantes worden gebruikt om vanuit KSP daar naar te verwijzen. De echte info staat in de XmlPadDefinitie.
    /// </summary>
    public const string nkGeluid = "ndGeluid";

    #region  Nodes & Attributen

    /// <summary>
    /// Each Nd first argument refers to the parent node by the identifier of its constant, so
    /// ndGeluid sits under ndGeluiden and ndGeluidFile under ndGeluid.
    /// </summary>
    [Nd("ndRoot", "Verzameling geluiden.", enumKardinaliteit.NulOfEen)]
    public const string ndGeluiden = "Geluiden";

    [Nd("ndGeluiden", "Definitie van een geluid.", enumKardinaliteit.Onbepaald)]
    public const string ndGeluid = "Geluid";

    [Nd("ndGeluid", "Definitie van een geluid.", enumKardinaliteit.EenOfMeer)]
    public const string ndGeluidFile = "GeluidFile";

    [AttStd("ndGeluid", "Unieke code waarmee geluid geidentificeerd wordt.", enumAttType.String, Verplicht = true, IsUniek = true)]
    public const string attGeluidCode = "Code";

    [AttStd("ndGeluid", "Vlag die aangeeft of in geval van meerdere bestanden de volgorde geschud moet worden.", enumAttType.Bool, DefaultValue = true)]
    public const string attRandomVolgorde = "RandomVolgorde";

    [AttStd("ndGeluid", "Het maximum aantal kanalen dat voor dit geluid TEGELIJKERTIJD gebruikt wordt.", enumAttType.Int, DefaultValue = 1)]
    public const string attMinAantalActieveKanalen = "MinAantalActieveKanalen";

    /// <summary>
    /// Opties and OptiesUitleg are parallel arrays, where the explanation at index i belongs to the
    /// option at index i, so both must change together.
    /// </summary>
    [AttStd("ndGeluid", "Soort die bepaalt hoe met kanalen wordt omgegaan.", enumAttType.String, DefaultValue = "Standaard",
      Opties = new string[] { "Standaard", "Repeat", "Sweep" },
      OptiesUitleg = new string[] { "Meerdere kanalen, die al dan niet tegelijk afgespeeld kunnen worden.",
                                    "Geluid dat eenmalig gestart wordt en zich daarna blijft herhalen totdat het gestopt wordt.",
                                    "Kanalen worden allemaal 1X afgespeeld. Let op: Flag voor random-volgorde wordt genegeerd."
                                  })]
    public const string attGeluidType = "Geluidtype";

    [AttStd("ndGeluidFile", "Naam van het bestand met geluidsfragment. Let op lege string = <geen geluid>.", enumAttType.Bestand,
      RootDefinedDirAttributeName = "GeluidDir")]
    public const string attGeluidFileName = "Naam";

    [AttStd("ndGeluidFile", "Aantal kanalen. Geeft aan hoeveel kanalen voor deze file aangemaakt worden.", enumAttType.Int, DefaultValue = 1)]
    public const string attAantalKanalen = "Aantal";

    [AttStd("ndGeluidFile", "Volume van het geluid.", enumAttType.Double, DefaultValue = 0.75)]
    public const string attVolume = "Volume";
    #endregion

    /// <summary>
    /// Returns codes in document order without duplicates or empty strings, and a null rootNode
    /// gives an empty list. Example: Geluid elements with Code A, empty, A, B yield [A, B].
    /// </summary>
    public static List<string> GetGeluidCodeLijst(XmlElement rootNode)
    {
      List<string> retval = new List<string>();

      if (rootNode != null)
      {
        XmlNodeList nodeList = rootNode.SelectNodes("Geluiden/Geluid");
        foreach (XmlNode geluidNode in nodeList)
        {
          string geluidCode = XmlHelper.GetStringAttribute(geluidNode, DefGeluid.attGeluidCode, String.Empty);

          if (geluidCode != String.Empty && !retval.Contains(geluidCode))
          {
            retval.Add(geluidCode);
          }
        }
      }

      return retval;
    }

    /// <summary>
    /// Returns the first Geluiden/Geluid element whose Code attribute equals code, or null when
    /// docElement is null or nothing matches.
    /// </summary>
    public static XmlNode GetGeluidNode(XmlElement docElement, string code)
    {
      XmlNode retval = null;

      if (docElement != null)
      {
        string xpath = "Geluiden/Geluid[@Code=" + XPathLiteral(code) + "]";

        retval = docElement.SelectSingleNode(xpath);
      }
      return retval;
    }

    /// <summary>
    /// Builds an XPath 1.0 string literal, which has no escape character. A value without a single
    /// quote is wrapped in single quotes, and one with a single quote but no double quote is
    /// wrapped in double quotes. A value with both is split at each single quote, so a'b"c becomes
    /// concat('a',"'",'b"c'). Null becomes '' and so matches only an empty Code.
    /// </summary>
    private static string XPathLiteral(string value)
    {
      if (value == null)
        return "''";
      if (!value.Contains("'"))
        return "'" + value + "'";
      if (!value.Contains("\""))
        return "\"" + value + "\"";
      return "concat('" + value.Replace("'", "',\"'\",'") + "')";
    }
  }
}

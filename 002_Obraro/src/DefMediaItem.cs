/*
 * Reads one MediaItem element into a DefMediaItem: its name, whether it is a film, its media,
 * still and background-still paths resolved within DefItem.ContentDir, its inner text and its
 * sound code. MediaItemNodes selects those elements under a section node, and the caller passes
 * each one to the constructor.
 */
namespace Obraro
{
   using System;
   using System.Xml;

   /// <summary>
   /// 
   /// </summary>
   public class DefMediaItem : DefBase
   {
      #region Private static fields

      #endregion

      #region Private fields
      #endregion

      #region Constructors and destructors
      public DefMediaItem(XmlNode node)
      {
         Naam = XmlHelper.GetStringAttribute(node as XmlElement, atNaam, string.Empty);
         // Soort is matched against vlFILM ignoring case, so any other value, including a missing
         // one, counts as a picture.
         SoortIsFilm = XmlHelper.GetStringAttribute(node as XmlElement, atSoort, string.Empty).ToUpper() == DefItem.vlFILM.ToUpper();
         BestandFilePad = XmlHelper.GetPadInDir(node, atBestand, DefItem.ContentDir);
         StillFilePad = XmlHelper.GetPadInDir(node, atStill, DefItem.ContentDir);

         //als AchtergrondStill niet gedefinieerd is, dan pakt ie standaard de Still
         AchtergrondStillFilePad =
            XmlHelper.GetPadInDir(node, atAchtergrondStill, DefItem.ContentDir);
         // The background still falls back to the still when its own path comes back empty.
         if (AchtergrondStillFilePad == String.Empty)
         {
            AchtergrondStillFilePad = StillFilePad;
         }
         // InnerText joins all text within the element, including the text of any child elements.
         string val = node.InnerText;
         Tekst = val;
         GeluidCode = XmlHelper.GetStringAttribute(node, atGeluidCode, String.Empty);
      }
      #endregion

      #region Public properties

      public string Naam { get; private set; }
      public bool SoortIsFilm { get; private set; }
      public string BestandFilePad { get; private set; }
      public string StillFilePad { get; private set; }
      public string AchtergrondStillFilePad { get; private set; }
      public string Tekst { get; private set; }
      public string GeluidCode { get; private set; }
      #endregion

      #region Private properties
      #endregion

      #region Constants

      #region nodes
      [Nd("ndSectie", "", enumKardinaliteit.NulOfEen)]
      public const string ndMediaItems = "MediaItems";

      [Nd(nameof(ndMediaItems), "Beschrijving van een film/plaatje.", enumKardinaliteit.Onbepaald)]
      public const string ndMediaItem = "MediaItem";

      #endregion

      #region Attributen
      #region Player
      /// <summary>
      /// The metadata marks Naam as required, yet the constructor still defaults it to empty when
      /// it is absent.
      /// </summary>
      [AttStd(nameof(ndMediaItem), "Unieke naam van het mediaitem waarmee naar dit mediaitem verwezen kan worden.", enumAttType.String, Verplicht = true, DefaultValue = "")]
      public const string atNaam = "Naam";

      [AttStd(nameof(ndMediaItem), "Bestandsnaam van plaatje of film of film dat tijdens de ToonVraag-fase op de spelers getoond wordt.", enumAttType.Bestand, RootDefinedDirAttributeName = DefItem.attContentDir, Verplicht = true)]
      public const string atBestand = "Bestand";

      [AttStd(nameof(ndMediaItem), "Code van het geluid die (default) tijdens de ToonVraag-fase afgespeeld wordt.", enumAttType.GeluidCode, Verplicht = false)]
      public const string atGeluidCode = "GeluidCode";

      [AttStd(nameof(ndMediaItem), "Still. Dit is het plaatje dat op het wiel getoond wordt NADAT de stapel gekozen is.", enumAttType.Bestand, RootDefinedDirAttributeName = DefItem.attContentDir, Verplicht = true)]
      public const string atStill = "Still";

      [AttStd(nameof(ndMediaItem), "Dit is de (achtergrond) still die gebruikt wordt op de speler bij het tonen van de uitleg. Als deze niet opgegeven wordt is die gelijk aan de still.", enumAttType.Bestand, RootDefinedDirAttributeName = DefItem.attContentDir, Verplicht = false)]
      public const string atAchtergrondStill = "AchtergrondStill";

      [AttStd(nameof(ndMediaItem), "Soort mediatiem.", enumAttType.String, DefaultValue = DefItem.vlPLAATJE, Verplicht = false, Opties = new[]{DefItem.vlPLAATJE, DefItem.vlFILM} )]
      public const string atSoort = "Soort";
      #endregion
      #endregion
      #endregion

      #region Public static methods

      /// <summary>
      /// 
      /// </summary>
      /// <param name="sectieNode"></param>
      /// <returns></returns>
      public static XmlNodeList MediaItemNodes(XmlNode sectieNode)
      {
         // The path repeats ndMediaItems and ndMediaItem as a literal and matches only MediaItem
         // elements directly under a MediaItems child of the section node.
         return sectieNode.SelectNodes("MediaItems/MediaItem");
      }
      #endregion
   }
}

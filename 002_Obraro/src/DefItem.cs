/*
 * Turns one Item element of the quiz definition XML into a DefItem. The constructor reads the
 * picture, media name and timings, then the question and explanation texts with their text-layout
 * controls and box sizes, and then builds one DefOptie per Optie child. Any value missing on the
 * item falls back to its DefGroep, so the group's properties must already hold their values. Box
 * sizes come from pipe-delimited attributes, or otherwise from the static cDim defaults, through
 * GetMaatArray and GetOptieMaatArray. The constants marked with Nd and AttStd name the XML nodes
 * and attributes and carry their descriptions, cardinality and defaults.
 */
namespace Obraro
{
   using System;
   using System.Collections.Generic;

   using System.Linq;
   using System.Xml;

   /// <summary>
   /// Summary description for DefItem.
   /// </summary>
   public class DefItem : DefBase
   {
      #region Public consts

      /// <summary>
      /// Passed to GetRootDefinedDir as the default for ContentDir, and given as the DefaultValue
      /// of the attContentDir attribute.
      /// </summary>
      public const string DefaultContentSubDir = "Content";

      #endregion
      #region Private static fields

      /// <summary>
      /// ContentDir passes this field by ref to XmlHelper.GetRootDefinedDir. Because it is static,
      /// every item, and every class that reads DefItem.ContentDir, shares the one value.
      /// </summary>
      private static string _contentDir = string.Empty;

      #endregion

      #region Private fields
      #endregion

      #region Constructors and destructors
      /// <summary>
      /// 
      /// </summary>
      /// <param name="node"></param>
      /// <param name="groep"></param>
      public DefItem(XmlNode node, DefGroep groep)
      {
         //Plaatje: eerst ItemPlaatje proberen
         PlaatjeFilePad = XmlHelper.GetPadInDir(node, atPlaatje, ContentDir);
         // The item's own picture wins; when GetPadInDir returns an empty path, the group's
         // picture is used instead.
         if (PlaatjeFilePad == string.Empty)
         {
            //dan de groepPlaatje proberen
            PlaatjeFilePad = groep.PlaatjePad;
         }
         // MediaNaam takes the group's value as its default when the item has none.
         MediaNaam = XmlHelper.GetStringAttribute(node as XmlElement, atMediaNaam, groep.MediaNaam);

         //LeesTijd
         LeesTijd = XmlHelper.GetDoubleAttributeValue(node as XmlElement, atLeesTijd, groep.LeesTijd);
         //Geef voorrang aan item.leestijd boven groep.leestijd
         const double lcNegatiefGetal = -1;
         // LeesTijd is read again with -1 as the default so that a missing value can be told
         // apart. Only a positive item value is kept; a missing, zero or negative value takes the
         // group's. Example: item LeesTijd="0" with group LeesTijd 5 gives 5.
         LeesTijd = XmlHelper.GetDoubleAttributeValue(node as XmlElement, atLeesTijd, lcNegatiefGetal);
         if (LeesTijd <= 0)
         {
            LeesTijd = groep.LeesTijd;
         }

         // Unlike LeesTijd, an item value of 0 is accepted here; only a negative result (the -1
         // default when the attribute is absent) moves on to the group and then to LeesTijd.
         // Example: with nothing on item or group and LeesTijd 5, the result is 5 and GeluidInSync
         // is true. With group value 3 and LeesTijd 5, the result is 3 and GeluidInSync is false.
         WachtTijdGeluid = XmlHelper.GetDoubleAttributeValue(node, atWachtTijdGeluid, lcNegatiefGetal);
         if (WachtTijdGeluid < 0)
         {
            //de waarde op item-niveau bestaat niet
            if (groep.WachtTijdGeluid >= 0)
            {
               //Als op groepniveau gedefinieerd waren, zijn leestijd en geluid NIET in sync!
               WachtTijdGeluid = groep.WachtTijdGeluid;
            }
            else
            {
               //beide op groep en item niveau niet gedefinieerd
               WachtTijdGeluid = LeesTijd;//altijd in sync
            }
         }


         //vraag
         XmlNode vraagNode = node.SelectSingleNode(ndVraag);
         // The text is read from the Vraag child of node, while vraagNode itself goes to GetFeeder
         // for the text-layout settings.
         VraagTekst = XmlHelper.GetNodeText(node, ndVraag, string.Empty);
         VraagFeeder = GetFeeder(vraagNode);
         // The box size comes from the VraagMaatArray attribute on the Item element, not on Vraag;
         // without four valid numbers it is cDimVraag.
         VraagMaatArray = GetMaatArray(node, attVraagMaatArray);

         //uitleg
         XmlNode uitlegNode = node.SelectSingleNode(ndUitleg);
         // Uitleg is optional (NulOfEen), so uitlegNode can be null here and the text defaults to
         // empty.
         UitlegTekst = XmlHelper.GetNodeText(node, ndUitleg, string.Empty);
         UitlegFeeder = GetFeeder(uitlegNode);
         // Without a valid UitlegMaatArray attribute the box is cDimUitleg.
         UitlegMaatArray = GetMaatArray(node, attUitlegMaatArray);

         //antwoorden
         AntwoordMaatArray = GetMaatArray(node, attAntwoordMaatArray);

         //opties
         var i = -1;

         // Options keep document order. Because i is incremented before use, it is their
         // zero-based position, and it selects both the matching comma-separated entry of
         // OptieMaatArray and the matching cDimOpties default row.
         foreach (XmlNode optieNode in DefOptie.OptieNodes(node))
         {
            i ++;
            var maatArray = GetOptieMaatArray(node, attOptieMaatArray, i);
            var optie = new DefOptie(optieNode, maatArray);
            // Each Optie child adds exactly one option, in the same order as the Optie nodes.
            Opties.Add(optie);
         }
      }

      #endregion

      #region Public properties

      public string PlaatjeFilePad { get; private set; }
      public string MediaNaam { get; private set; }
      /// <summary>
      /// The constructor does not set Groep, Volgnummer or PopUpImageIDs; they keep their type
      /// defaults until a caller assigns them.
      /// </summary>
      public string Groep { get; set; }
      public int Volgnummer { get; set; }
      public string[] PopUpImageIDs { get; set; }

      public string VraagTekst { get; private set; }
      public IDefOnwijsTextControl VraagFeeder { get; private set; }
      public double[] VraagMaatArray { get; private set; }

      public string UitlegTekst { get; private set; }
      public IDefOnwijsTextControl UitlegFeeder { get; private set; }
      public double[] UitlegMaatArray { get; private set; }

      public string AntwoordTekst { get; private set; }
      public IDefOnwijsTextControl AntwoordFeeder { get; private set; }
      public double[] AntwoordMaatArray { get; private set; }

      public double LeesTijd { get; private set; }
      public double WachtTijdGeluid { get; private set; }

      public string Layout { get; private set; }
      /// <summary>
      /// This public field is created with the instance, so it is never null and starts empty
      /// before the constructor fills it.
      /// </summary>
      public List<DefOptie> Opties = new List<DefOptie>();

      #endregion

      #region Private properties
      #endregion

      #region Constants

      #region Dimensies van vraag, opties en uitleg, antwoord
      /// <summary>
      /// Default boxes in the attribute order CenterX, CenterY, width, height. GetMaatArray and
      /// GetOptieMaatArray return these very static instances, so every item that falls back to a
      /// default shares the same array object.
      /// </summary>
      public static double[] cDimVraag = new double[] { 200, 56, 320, 96 };
      /// <summary>
      /// One default box per option position 0 to 3, stepping CenterY by 46 (126, 172, 218, 264)
      /// with the same width and height. A fifth or later option has no row here and gets the
      /// generic box from GetOptieMaatArray.
      /// </summary>
      public static double[][] cDimOpties = new double[][] { new double[] { 200, 126, 320, 52 }, new double[] { 200, 172, 320, 52 }, new double[] { 200, 218, 320, 52 }, new double[] { 200, 264, 320, 52 }, };
      /// <summary>
      /// Same box as the first option row.
      /// </summary>
      public static double[] cDimAntwoord = new double[] { 200, 126, 320, 52 };
      public static double[] cDimUitleg = new double[] { 200, 220, 320, 148 };
      #endregion

      #region nodes
      /// <summary>
      /// Nd marks a node name with its parent node, a description, its cardinality and whether it
      /// holds text; Item occurs one or more times under a group node.
      /// </summary>
      [Nd("ndGroep", "Definitie van een vraag.", enumKardinaliteit.EenOfMeer, HasContent = true)]
      public const string ndItem = "Item";

      [Nd(nameof(ndItem), "De tekst van de vraag.", enumKardinaliteit.PreciesEen, HasContent = true)]
      public const string ndVraag = "Vraag";

      [Nd(nameof(ndItem), "Uitleg over het goede antwoord.", enumKardinaliteit.NulOfEen, HasContent = true)]
      public const string ndUitleg = "Uitleg";
      #endregion

      #region Attributen
      #region Dirs
      /// <summary>
      /// AttStd marks an attribute name with the node it belongs to, a description, its type and
      /// its default. Dir and Bestand attributes name attContentDir as the directory they are
      /// resolved against.
      /// </summary>
      [AttStd("", "Directory met content", enumAttType.Dir, DefaultValue = DefaultContentSubDir, RootDefinedDirAttributeName = attContentDir)]
      public const string attContentDir = "ContentDir";

      /// <summary>
      /// Resolved on every get through XmlHelper.GetRootDefinedDir, with _contentDir and the
      /// Content subdirectory as default. KwizzLib, DefMediaItem and DefOptie also build their
      /// content paths from it.
      /// </summary>
      [RootDefinedDir(DefItem.attContentDir)]
      public static string ContentDir
      {
         get
         {
            return XmlHelper.GetRootDefinedDir(ref _contentDir, attContentDir, DefItem.DefaultContentSubDir);
         }
      }
      #endregion
      #region item
      /// <summary>
      /// Resolved inside ContentDir by GetPadInDir in the constructor.
      /// </summary>
      [AttStd(nameof(ndItem), "(Categorie) plaatje dat op het wiel getoond wordt. Deze heeft prioriteit BOVEN plaatje gedefinieerd op de groep.", enumAttType.Bestand, RootDefinedDirAttributeName = DefItem.attContentDir, Verplicht = false)]
      public const string atPlaatje = "Plaatje";

      [AttStd(nameof(ndItem), "Verwijzing naar mediaitem op ITEM-niveau.", enumAttType.String, DefaultValue = "")]
      public const string atMediaNaam = "MediaNaam";

      /// <summary>
      /// This declares no DefaultValue; the constructor supplies the group's LeesTijd instead.
      /// </summary>
      [AttStd(nameof(ndItem), "Tijd dat plaatje wordt getoond voor de vraag gesteld wordt. (Kan gedefinieerd worden op 3 niveaus)", enumAttType.Double)]
      public const string atLeesTijd = "LeesTijd";

      [AttStd(nameof(ndItem), "Tijd dat plaatje wordt getoond voor het geluid afgespeeld wordt. Analoog aan leestijd voor het plaatje. Default waarde = {LeesTijd}. (Kan gedefinieerd worden op 3 niveaus)", enumAttType.Double)]
      public const string atWachtTijdGeluid = "WachtTijdGeluid";

      /// <summary>
      /// The examples in these four MaatArray descriptions are the same numbers as the matching
      /// cDim defaults.
      /// </summary>
      [AttStd(nameof(ndItem), "Pipe-delimmited string: CenterX|CenterY|Brredte|Hoogte.  Bijv 200|56|320|96", enumAttType.String, DefaultValue = "")]
      public const string attVraagMaatArray = "VraagMaatArray";

      [AttStd(nameof(ndItem), "Komma delimited-string van Pipe-delimmited strings: CenterX|CenterY|Brredte|Hoogte.  Bijv 200|126|320|52,200|172|320|52,200|218|320|52,200|264|320|52 ", enumAttType.String, DefaultValue = "")]
      public const string attOptieMaatArray = "OptieMaatArray";

      [AttStd(nameof(ndItem), "Pipe-delimmited string: CenterX|CenterY|Brredte|Hoogte.  Bijv 200|126|320|52", enumAttType.String, DefaultValue = "")]
      public const string attAntwoordMaatArray = "AntwoordMaatArray";

      [AttStd(nameof(ndItem), "Pipe-delimmited string: CenterX|CenterY|Brredte|Hoogte. Bijv 200|220|320|148 ", enumAttType.String, DefaultValue = "")]
      public const string attUitlegMaatArray = "UitlegMaatArray";
      #endregion

      #region Text-parameters
      #region Font
      /// <summary>
      /// Each text parameter is declared once per parent node (Vraag, Uitleg and Antwoord), with
      /// ndAntwoord given as a literal string instead of through nameof.
      /// </summary>
      [AttStd(nameof(ndVraag), "Gebruikte fontsize. Let op: letters worden kleiner gemaakt als tekst niet past.", enumAttType.Double, DefaultValue = 40)]
      [AttStd(nameof(ndUitleg), "Gebruikte fontsize. Let op: letters worden kleiner gemaakt als tekst niet past.", enumAttType.Double, DefaultValue = 40)]
      [AttStd("ndAntwoord", "Gebruikte fontsize. Let op: letters worden kleiner gemaakt als tekst niet past.", enumAttType.Double, DefaultValue = 40)]
      public const string attFontSize = "FontSize";

      [AttStd(nameof(ndVraag), "Font (Times New Roman, Arial, etc.)", enumAttType.FontName, DefaultValue = "Verdana")]
      [AttStd(nameof(ndUitleg), "Font (Times New Roman, Arial, etc.)", enumAttType.FontName, DefaultValue = "Verdana")]
      [AttStd("ndAntwoord", "Font (Times New Roman, Arial, etc.)", enumAttType.FontName, DefaultValue = "Verdana")]
      public const string attFontFace = "FontFace";

      [AttStd(nameof(ndVraag), "Tekstkleur. ", enumAttType.String, DefaultValue = "White")]
      [AttStd(nameof(ndUitleg), "Tekstkleur. ", enumAttType.String, DefaultValue = "White")]
      [AttStd("ndAntwoord", "Tekstkleur. ", enumAttType.String, DefaultValue = "White")]
      public const string attFontKleur = "FontKleur";

      [AttStd(nameof(ndVraag), "Vlag die aangeeft of de tekst uit 1 regel bestaat.", enumAttType.Bool, DefaultValue = false)]
      [AttStd(nameof(ndUitleg), "Vlag die aangeeft of de tekst uit 1 regel bestaat.", enumAttType.Bool, DefaultValue = false)]
      [AttStd("ndAntwoord", "Vlag die aangeeft of de tekst uit 1 regel bestaat.", enumAttType.Bool, DefaultValue = false)]
      public const string attIsSingleCenteredLine = "IsSingleLine";
      #endregion

      #region alignment
      [AttStd(nameof(ndVraag), "TEKSTVLAK uitlijning (L=links, C=midden, R=rechts).", enumAttType.String, Opties = new[] { "L", "C", "R" }, DefaultValue = "C")]
      [AttStd(nameof(ndUitleg), "TEKSTVLAK uitlijning (L=links, C=midden, R=rechts).", enumAttType.String, Opties = new[] { "L", "C", "R" }, DefaultValue = "C")]
      [AttStd("ndAntwoord", "TEKSTVLAK uitlijning (L=links, C=midden, R=rechts).", enumAttType.String, Opties = new[] { "L", "C", "R" }, DefaultValue = "C")]
      public const string attTotalAlignment = "TotalAlignment";

      [AttStd(nameof(ndVraag), "REGEL uitlijning (L=links, C=midden, R=rechts). ", enumAttType.String, Opties = new [] { "L", "C", "R" }, DefaultValue = "L")]
      [AttStd(nameof(ndUitleg), "REGEL uitlijning (L=links, C=midden, R=rechts). ", enumAttType.String, Opties = new[] { "L", "C", "R" }, DefaultValue = "L")]
      [AttStd("ndAntwoord", "REGEL uitlijning (L=links, C=midden, R=rechts). ", enumAttType.String, Opties = new[] { "L", "C", "R" }, DefaultValue = "L")]
      public const string attRegelAlignment = "RegelAlignment";
      #endregion

      #region Maatvoering
      /// <summary>
      /// The defaults 100, 90, 80 and 47 for the relative sizes here are the values GetFeeder
      /// presets; the 50 for RelTekstCenterX is not preset there.
      /// </summary>
      [AttStd(nameof(ndVraag), "Op basis van dit percentage wordt de fontsize bepaald (eis: FontSize<= 0)", enumAttType.Double, DefaultValue = "100")]
      [AttStd(nameof(ndUitleg), "Op basis van dit percentage wordt de fontsize bepaald (eis: FontSize<= 0)", enumAttType.Double, DefaultValue = "100")]
      [AttStd("ndAntwoord", "Op basis van dit percentage wordt de fontsize bepaald (eis: FontSize<= 0)", enumAttType.Double, DefaultValue = "100")]
      public const string attRelRegelHoogte = "RelRegelHoogte";

      [AttStd(nameof(ndVraag), "Percentage die de breedte van het tekstvak bepaalt.", enumAttType.Double, DefaultValue = "90")]
      [AttStd(nameof(ndUitleg), "Percentage die de breedte van het tekstvak bepaalt.", enumAttType.Double, DefaultValue = "90")]
      [AttStd("ndAntwoord", "Percentage die de breedte van het tekstvak bepaalt.", enumAttType.Double, DefaultValue = "90")]
      public const string attRelTekstBreedte = "RelTekstBreedte";

      [AttStd(nameof(ndVraag), "Percentage die de hoogte van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "80")]
      [AttStd(nameof(ndUitleg), "Percentage die de hoogte van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "80")]
      [AttStd("ndAntwoord", "Percentage die de hoogte van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "80")]
      public const string attRelTekstHoogte = "RelTekstHoogte";

      [AttStd(nameof(ndVraag), "Percentage (t.o.v. de gat/tegel breedte) die de x-coordinaat van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "50")]
      [AttStd(nameof(ndUitleg), "Percentage (t.o.v. de gat/tegel breedte) die de x-coordinaat van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "50")]
      [AttStd("ndAntwoord", "Percentage (t.o.v. de gat/tegel breedte) die de x-coordinaat van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "50")]
      public const string attRelTekstCenterX = "RelTekstCenterX";

      [AttStd(nameof(ndVraag), "Percentage (t.o.v. de gat/tegel hoogte) die de y-coordinaat van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "47")]
      [AttStd(nameof(ndUitleg), "Percentage (t.o.v. de gat/tegel hoogte) die de y-coordinaat van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "47")]
      [AttStd("ndAntwoord", "Percentage (t.o.v. de gat/tegel hoogte) die de y-coordinaat van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "47")]
      public const string attRelTekstCenterY = "RelTekstCenterY";
      #endregion
      #endregion
      #endregion

      #region Vaste Strings
      /// <summary>
      /// These are the values of DefMediaItem's Soort attribute; DefMediaItem compares against
      /// vlFILM ignoring case.
      /// </summary>
      public const string vlPLAATJE = "plaatje";
      public const string vlFILM = "film";

      #endregion
      #endregion
      #region Public static methods

      #region Misc
      /// <summary>
      /// 
      /// </summary>
      /// <param name="node"></param>
      /// <returns></returns>
      public static IDefOnwijsTextControl GetFeeder(XmlNode node)
      {
         // Preloads a text control with the standard settings, using font size 40 scaled by
         // AppPars.FontSizeFactor (a factor of 1.5 gives 60). It then hands the control with node
         // to DefObraroTextControl.Read, so these are the starting values for whatever Read takes
         // from the node.
         var r = new DefObraroTextControl(null) { IsSingleLine = false, RegelAlignment = enumAlign.Left, TotalAlignment = enumAlign.Center, FontKleur = "White", FontFace = "Verdana", FontSize = 40 * AppPars.FontSizeFactor };
         r.RelTekstCenterY = 47;
         r.RelTekstHoogte = 80;
         r.RelTekstBreedte = 90;
         r.RelRegelHoogte = 100;

         DefObraroTextControl.Read(r, node);

         return r;
      }
      #endregion

      /// <summary>
      /// GeluidInSync is false als de wachttijd voor het geluid afwijkt van de leestijd.
      /// </summary>
      public bool GeluidInSync { get { return WachtTijdGeluid < 0 || WachtTijdGeluid == LeesTijd; } }
      /// <summary>
      /// Splits the attribute on '|', parses each part with -1 as fallback and drops negatives;
      /// exactly four survivors become the box. Otherwise a Vraag, Uitleg or Antwoord attribute
      /// name picks its cDim default, and any other name keeps {200, 150, 300, 20}. Example:
      /// "200|56|320" falls back, while "200|56|x|320|96" yields 200, 56, 320, 96 because the
      /// unparseable part is dropped.
      /// </summary>
      public static double[] GetMaatArray(XmlNode node, string attributeName)
      {
         double[] r = new double[] { 200, 150, 300, 20 };

         var val = XmlHelper.GetStringAttribute(node, attributeName, string.Empty);
         var array1 = val.Split(new[] { '|' }).Select(y => XmlHelper.GetDoubleValue(y, -1d)).Where(x => x >= 0d);
         var array2 = array1.ToArray();
         if (array2.Length == 4)
         {
            r = array2;
         }
         else
         {
            if (attributeName == attVraagMaatArray)
            {
               r = cDimVraag;
            }
            else if (attributeName == attUitlegMaatArray)
            {
               r = cDimUitleg;

            }
            else if (attributeName == attAntwoordMaatArray)
            {
               r = cDimAntwoord;

            }
         }
         return r;
      }
      /// <summary>
      /// 
      /// </summary>
      /// <param name="node"></param>
      /// <param name="attributeName"></param>
      /// <param name="index"></param>
      /// <returns></returns>
      public static double[] GetOptieMaatArray(XmlNode node, string attributeName, int index)
      {
         // Starts from the generic box, then replaces it with the cDimOpties row for positions 0
         // to 3.
         double[] r = new double[] { 200, 150, 300, 20 };

         if (index >= 0 && index < cDimOpties.Length)
         {
            r = cDimOpties[index];//default
         }


         var val = XmlHelper.GetStringAttribute(node, attributeName, string.Empty);
         // Empty entries are removed before indexing, so in "a,,b" b is at position 1. Options
         // beyond the last entry keep their defaults.
         var array0 = val.Split(new[] { ',' }).Where(x => x != string.Empty);
         var arrayopties = array0.ToArray();
         if (index >= 0 && index < arrayopties.Length)
         {
            //de tweede optie bij index 1, etc.
            string optieval = arrayopties[index];
            var array1 = optieval.Split(new[] { '|' }).Select(y => XmlHelper.GetDoubleValue(y, -1d)).Where(x => x >= 0d);
            var array2 = array1.ToArray();

            // An entry that does not give exactly four non-negative numbers keeps the default
            // chosen above.
            if (array2.Length == 4)
            {
               r = array2;
            }

         }
         return r;
      }

      /// <summary>
      /// De itemnodes van een groepnode
      /// </summary>
      /// <param name="groepNode"></param>
      /// <returns></returns>
      public static XmlNodeList ItemNodes(XmlNode groepNode)
      {
         // Returns only direct Item children of the group node, in document order.
         return groepNode.SelectNodes(ndItem);
      }
      #endregion
   }
}

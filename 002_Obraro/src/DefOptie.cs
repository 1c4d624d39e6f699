/*
 * Reads one Optie element into a DefOptie: its text, a text-layout control built from its font
 * attributes, the box size passed in by DefItem, its point value, an optional picture within
 * DefItem.ContentDir, and whether it keeps a fixed place. DefItem's constructor creates one per
 * node returned by OptieNodes, using a box from DefItem.GetOptieMaatArray. OptieMaatArray is the
 * only property settable from outside, and Clone gives a copy whose box can be replaced on its
 * own.
 */
namespace Obraro
{
   using System;
   using System.Xml;

   /// <summary>
   /// Summary description for DefOptie.
   /// </summary>
   public class DefOptie : DefBase
   {
      #region Private static fields
      #endregion

      #region Private fields
      #endregion

      #region Constructors and destructors

      #region ctors
      /// <summary>
      /// 
      /// </summary>
      /// <param name="optieNode"></param>
      /// <param name="maatArray"></param>
      public DefOptie(XmlNode optieNode, double[] maatArray)
      {

         #region Gegever optie overnemen
         string tekst1 = optieNode.InnerText;
         OptieTekst = tekst1;
         string face = XmlHelper.GetStringAttribute(optieNode, attFontFace, "Verdana");
         // FontSize is read as an int with default 40 and then scaled, so a factor of 1.25 turns
         // the default into 50.
         double size = XmlHelper.GetIntAttributeValue(optieNode, attFontSize, 40);
         size *= AppPars.FontSizeFactor;
         string kleur = XmlHelper.GetStringAttribute(optieNode, attFontKleur, "White");
         // GetFeeder receives the font values already read and scaled, rather than the raw
         // attributes.
         OptieFeeder = GetFeeder(optieNode, tekst1, kleur, face, size);
         OptieMaatArray = maatArray;

         // Without a Waarde attribute the option is worth -1.
         OptieWaarde = XmlHelper.GetDoubleAttributeValue(optieNode as XmlElement, atWaarde, -1);
         string plaatje1 = XmlHelper.GetStringAttribute(optieNode as XmlElement, atPlaatje, "");

         OptiePlaatje = XmlHelper.GetPadInDir(optieNode, atPlaatje, DefItem.ContentDir);

         bool vastepopt = XmlHelper.GetBoolAttributeValue(optieNode as XmlElement, atVastePlaats, false);
         // An option whose whole text is "#" always keeps its place, whatever VastePlaats says;
         // otherwise a missing VastePlaats counts as false.
         if (tekst1 == "#")
         {
            //altijd vaste plaats
            vastepopt = true;
         }
         OptieVastePlaats = vastepopt;
         #endregion

      }

      /// <summary>
      /// A copy that a question can give its own layout without changing the item's option.
      /// </summary>
      public DefOptie Clone()
      {
         // MemberwiseClone copies references, so the clone and the original share one OptieFeeder
         // and one OptieMaatArray instance. Assigning a new array to the clone leaves the original
         // alone, but writing into the shared array changes both.
         return (DefOptie)MemberwiseClone();
      }

      #endregion

      #endregion

      #region Public properties
      public string OptieTekst { get; private set; }
      public IDefOnwijsTextControl OptieFeeder { get; private set; }
      /// <summary>
      /// Unlike the other properties, this one can be set from outside, so a clone can be given its
      /// own box.
      /// </summary>
      public double[] OptieMaatArray { get; set; }
      public double OptieWaarde { get; private set; }
      public string OptiePlaatje { get; private set; }
      public bool OptieVastePlaats { get; private set; }
      #endregion

      #region Private properties
      #endregion

      #region Constants

      #region nodes
      /// <summary>
      /// Optie occurs one or more times under an Item node.
      /// </summary>
      [Nd("ndItem", "Keuze mogelijkheid. (d.w.z. antwoord a,b,c,d).", enumKardinaliteit.EenOfMeer, HasContent = true)]
      public const string ndOptie = "Optie";
      #endregion

      #region Attributen
      #region tegel
      /// <summary>
      /// This default matches the -1 the constructor uses when Waarde is absent.
      /// </summary>
      [AttStd(nameof(ndOptie), "Aantal punten dat de optie waard is. Kan positief en negatief zijn.", enumAttType.Int, DefaultValue = -1)]
      public const string atWaarde = "Waarde";

      [AttStd(nameof(ndOptie), "Plaatje voor de knop voor geval plaatjes i.p.v. tekst.", enumAttType.Bestand, RootDefinedDirAttributeName = DefItem.attContentDir, Verplicht = false)]
      public const string atPlaatje = "Plaatje";

      #endregion

      #region Tekstparameters
      #region schudden
      [AttStd(nameof(ndOptie), "Waarde die aangeeft of de keuze mogelijkheid geschud kan worden.", enumAttType.Bool, DefaultValue = true)]
      public const string atVastePlaats = "VastePlaats";
      #endregion

      #region Font
      [AttStd(nameof(ndOptie), "Gebruikte fontsize. Let op: letters worden kleiner gemaakt als tekst niet past.", enumAttType.Double, DefaultValue = 40)]
      public const string attFontSize = "FontSize";

      [AttStd(nameof(ndOptie), "Font (Times New Roman, Arial, etc.)", enumAttType.FontName, DefaultValue = "Verdana")]
      public const string attFontFace = "FontFace";

      [AttStd(nameof(ndOptie), "Tekstkleur. ", enumAttType.String, DefaultValue = "White")]
      public const string attFontKleur = "FontKleur";

      [AttStd(nameof(ndOptie), "Vlag die aangeeft of de tekst uit 1 regel bestaat.", enumAttType.Bool, DefaultValue = false)]
      public const string attIsSingleCenteredLine = "IsSingleLine";
      #endregion
      #region alignment
      [AttStd(nameof(ndOptie), "TEKSTVLAK uitlijning (L=links, C=midden, R=rechts).", enumAttType.String, Opties = new[] { "L", "C", "R" }, DefaultValue = "C")]
      public const string attTotalAlignment = "TotalAlignment";

      [AttStd(nameof(ndOptie), "REGEL uitlijning (L=links, C=midden, R=rechts). ", enumAttType.String, Opties = new [] { "L", "C", "R" }, DefaultValue = "L")]
      public const string attRegelAlignment = "RegelAlignment";
      #endregion

      #region Maatvoering
      [AttStd(nameof(ndOptie), "Op basis van dit percentage wordt de fontsize bepaald (eis: FontSize<= 0)", enumAttType.Double, DefaultValue = "100")]
      public const string attRelRegelHoogte = "RelRegelHoogte";

      [AttStd(nameof(ndOptie), "Percentage die de breedte van het tekstvak bepaalt.", enumAttType.Double, DefaultValue = "90")]
      public const string attRelTekstBreedte = "RelTekstBreedte";

      [AttStd(nameof(ndOptie), "Percentage die de hoogte van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "80")]
      public const string attRelTekstHoogte = "RelTekstHoogte";

      [AttStd(nameof(ndOptie), "Percentage (t.o.v. de gat/tegel breedte) die de x-coordinaat van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "50")]
      public const string attRelTekstCenterX = "RelTekstCenterX";

      [AttStd(nameof(ndOptie), "Percentage (t.o.v. de gat/tegel hoogte) die de y-coordinaat van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = "47")]
      public const string attRelTekstCenterY = "RelTekstCenterY";
      #endregion
      #endregion
      #endregion

      #region Vaste Strings
      #endregion


      #endregion


      #region Public static methods

      #region Misc

      /// <summary>
      /// feeder van een optie
      /// </summary>
      /// <param name="node"></param>
      /// <param name="tekst"></param>
      /// <param name="kleur"></param>
      /// <param name="fontFace"></param>
      /// <param name="fontSize"></param>
      /// <returns></returns>
      public static IDefOnwijsTextControl GetFeeder(XmlNode node, string tekst, string kleur, string fontFace, double fontSize)
      {
         // Works like DefItem.GetFeeder, but the font comes in as arguments. Lines are centred,
         // because the assignment below overrides the Left set in the initializer. The text block
         // sits at 45 percent height and is 65 percent tall, and its width is not preset here.
         var r = new DefObraroTextControl(null) { IsSingleLine = false, RegelAlignment = enumAlign.Left, TotalAlignment = enumAlign.Center, FontKleur = kleur, FontFace = fontFace, FontSize = fontSize };
         r.RegelAlignment = enumAlign.Center;
         r.RelTekstCenterY = 45;
         r.RelTekstHoogte = 65;
         r.RelRegelHoogte = 100;

         DefObraroTextControl.Read(r, node);
         return r;
      }
      #endregion

      /// <summary>
      /// De optienodes van een itemnode
      /// </summary>
      /// <param name="itemNode"></param>
      /// <returns></returns>
      public static XmlNodeList OptieNodes(XmlNode itemNode)
      {
         // Returns the direct Optie children of the item node in document order; DefItem's
         // constructor treats that order as the option positions.
         var rr= itemNode.SelectNodes(ndOptie);
         return rr;
      }
      #endregion
   }
}

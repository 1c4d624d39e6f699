/*
 * Describes the rectangle in which content sits on a wheel stack: width, height and center, in the
 * units of the stack's definition size. The defaults are a rectangle 0.8 times a 90 by 67.5 stack,
 * centered on that stack. Values are read unscaled, and Schaal multiplies all of them by one
 * factor, which DefWielStapels.Schaal supplies. WriteDefaults writes the defaults into a "Content"
 * child for migration.
 */
namespace Obraro {
   using System;
   using System.Windows;
   using System.Xml;

   public class DefWielStapelContent {
      private const double mcBreedte = 72.0;              // 90 * .8
      private const double mcHoogte = 54.0;               // 67.5 * .8
      private const double mcCenterX = 45.0;   // 90.0 / 2
      private const double mcCenterY = 33.75;   // 67.5 / 2


      #region XML Attribs/Elements

      [Nd("ndWielStapels", "(Speler)Vlak waarin vragen, opties, antwoorden en uitleg geplaatst worden.", enumKardinaliteit.NulOfEen)]
      public const string ndWielStapelContent = "Content";

      [AttStd("ndWielStapelContent", "Breedte van het content(plaatje) op de stapel. Let op: doet niets igv HWratio <= 0.", enumAttType.Double, DefaultValue = mcBreedte)]
      public const string attBreedte = "Breedte";
      [AttStd("ndWielStapelContent", "Hoogte van het content(plaatje) op de stapel. Let op: doet niets igv HWratio <= 0.", enumAttType.Double, DefaultValue = mcHoogte)]
      public const string attHoogte = "Hoogte";
      [AttStd("ndWielStapelContent", "x-coordinaat van het content(plaatje) op de stapel. Let op: doet niets igv HWratio <= 0.", enumAttType.Double, DefaultValue = mcCenterX)]
      public const string attCenterX = "CenterX";
      [AttStd("ndWielStapelContent", "y-coordinaat van het content(plaatje) op de stapel. Let op: doet niets igv HWratio <= 0.", enumAttType.Double, DefaultValue = mcCenterY)]
      public const string attCenterY = "CenterY";
      #endregion XML Attribs/Elements

      public double Breedte { get; private set; }
      public double Hoogte { get; private set; }
      public double CenterX { get; private set; }
      public double CenterY { get; private set; }

      /// <summary>
      /// Values are read without screen scaling; they change only through Schaal.
      /// </summary>
      public DefWielStapelContent(XmlNode node) {
         Breedte = XmlHelper.GetDoubleAttributeValue(node, attBreedte, mcBreedte);
         Hoogte = XmlHelper.GetDoubleAttributeValue(node, attHoogte, mcHoogte);
         CenterX = XmlHelper.GetDoubleAttributeValue(node, attCenterX, mcCenterX);
         CenterY = XmlHelper.GetDoubleAttributeValue(node, attCenterY, mcCenterY);
      }

      /// <summary>
      /// All four values are multiplied, so repeated calls compound: f = 2 turns the defaults into
      /// 144 by 108 centered at (90, 67.5).
      /// </summary>
      public void Schaal(double f) {
         Breedte *= f;
         Hoogte *= f;
         CenterX *= f;
         CenterY *= f;
      }

      /// <summary>
      /// Built from the current, possibly scaled, values on every read.
      /// </summary>
      public Point Center {
         get {
            return new Point(CenterX, CenterY);
         }
      }

      /// <summary>
      /// Uses the CreateChildNodeIfNotExists overload without the created flag, so no migration
      /// comment is recorded for this node.
      /// </summary>
      public static void WriteDefaults(XmlNode parent) {
         if (parent != null) {
            var node = XmlHelper.CreateChildNodeIfNotExists(parent, ndWielStapelContent);
            XmlHelper.SetDefaultAttributeValue(node, attBreedte, mcBreedte);
            XmlHelper.SetDefaultAttributeValue(node, attHoogte, mcHoogte);
            XmlHelper.SetDefaultAttributeValue(node, attCenterX, mcCenterX);
            XmlHelper.SetDefaultAttributeValue(node, attCenterY, mcCenterY);
         }
      }

      /// <summary>
      /// Reads the "Content" child of the stacks node through XmlHelper.CreateDef.
      /// </summary>
      public static DefWielStapelContent GetItem(XmlNode parentnode) {
         return XmlHelper.CreateDef<DefWielStapelContent>(parentnode, ndWielStapelContent, true);
      }
   }
}

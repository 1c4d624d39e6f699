/*
 * Defines the stacks shown on the wheel: images for stack height 0, 1 and N, a width, and a
 * definition size in which the content rectangle is laid out. SchaalFactor = Breedte /
 * DefinitieBreedte converts definition units to stack units and is fixed at construction. DefWiel
 * calls Schaal with the wheel factor, which widens the stack by f and scales the content by f
 * times SchaalFactor. Hoogte is derived from the current width, keeping the definition's aspect
 * ratio.
 */
namespace Obraro {
   using System.Windows;
   using System.Xml;

   public class DefWielStapels : DefBase {
      #region Default waarden
      private const string mcPlaatje0 = "Stapel_0.png";
      private const string mcPlaatje1 = "Stapel_1.png";
      private const string mcPlaatjeN = "Stapel_N.png";
      /// <summary>
      /// The 90 by 67.5 defaults give a 4:3 definition aspect ratio, which Hoogte keeps.
      /// </summary>
      public const double mcBreedte = 90.0;               // basis op scherm
      public const double mcHoogte = 67.5;               // aspect ratio  

      #endregion

      #region XML Attribs/Elements
      [Nd("ndWiel", "Definitie van de spelknop en rotator control.", enumKardinaliteit.PreciesEen)]
      public const string ndWielStapels = "Stapels";

      [AttStd("ndWielStapels", "Plaatje voor stapelhoogte = 0. (Default: 'Stapel_0.png').", enumAttType.Bestand, RootDefinedDirAttributeName = "SystemDir", DefaultValue = mcPlaatje0)]
      public const string attPlaatje0 = "Plaatje0";

      [AttStd("ndWielStapels", "Plaatje voor stapelhoogte = 1. (Default: 'Stapel_1.png').", enumAttType.Bestand, RootDefinedDirAttributeName = "SystemDir", DefaultValue = mcPlaatje1)]
      public const string attPlaatje1 = "Plaatje1";

      [AttStd("ndWielStapels", "Plaatje voor stapelhoogte = N. (Default: 'Stapel_N.png').", enumAttType.Bestand, RootDefinedDirAttributeName = "SystemDir", DefaultValue = mcPlaatjeN)]
      public const string attPlaatjeN = "PlaatjeN";
      [AttStd("ndWielStapels", "Breedte van de stapel als het wielplaatje zijn definitiebreedte groot is.", enumAttType.Double, DefaultValue = mcBreedte)]
      public const string attBreedte = "Breedte";
      [AttStd("ndWielStapels", "Breedte van de stapel voor het definieren van locatie en afmetingen content.", enumAttType.Double, DefaultValue = mcBreedte)]
      public const string attDefinitieBreedte = "DefinitieBreedte";
      [AttStd("ndWielStapels", "Hoogte van de stapel voor het definieren van locatie en afmetingen content.", enumAttType.Double, DefaultValue = mcHoogte)]
      public const string attDefinitieHoogte = "DefinitieHoogte";
      #endregion XML Attribs/Elements

      #region Proeprties
      // outer := breedte, innerbreedte etc. wielgrid := raster vastgelegd in plaatje.
      // omdat nu breedte van het wielplaatje alleen invloed heeft op ruimte tussen stapels.
      public string Plaatje0 { get; private set; }
      public string Plaatje1 { get; private set; }
      public string PlaatjeN { get; private set; }
      public double Breedte { get; private set; }
      public double DefinitieBreedte { get; private set; }
      public double DefintieHoogte { get; private set; }
      public double SchaalFactor { get; private set; }

      public DefWielStapelContent Content { get; private set; }
      #endregion

      #region ctor
      /// <summary>
      /// Image paths are resolved within DefSpeler.SystemDir; the width and definition size are
      /// read without screen scaling.
      /// </summary>
      public DefWielStapels(XmlNode node) {
         Plaatje0 = XmlHelper.GetPadInDir(node, attPlaatje0, DefSpeler.SystemDir, mcPlaatje0);
         Plaatje1 = XmlHelper.GetPadInDir(node, attPlaatje1, DefSpeler.SystemDir, mcPlaatje1);
         PlaatjeN = XmlHelper.GetPadInDir(node, attPlaatjeN, DefSpeler.SystemDir, mcPlaatjeN);

         Breedte = XmlHelper.GetDoubleAttributeValue(node, attBreedte, mcBreedte);
         DefinitieBreedte = XmlHelper.GetDoubleAttributeValue(node, attDefinitieBreedte, mcBreedte);
         DefintieHoogte = XmlHelper.GetDoubleAttributeValue(node, attDefinitieHoogte, mcHoogte);

         // Computed once here and not updated by Schaal; for example, Breedte 120 and
         // DefinitieBreedte 90 give 1.333. A DefinitieBreedte of 0 makes it infinite or NaN.
         SchaalFactor = Breedte / DefinitieBreedte;

         Content = DefWielStapelContent.GetItem(node);
      }

      /// <summary>
      /// Uses the current Breedte, so it follows Schaal: the default is 90 * (67.5 / 90) = 67.5,
      /// and after Schaal(2) it is 180 * 0.75 = 135.
      /// </summary>
      public double Hoogte {
         get {
            return Breedte * (DefintieHoogte / DefinitieBreedte);
         }
      }

      /// <summary>
      /// With Breedte 120, DefinitieBreedte 90 and f = 1.5, Breedte becomes 180 and the content
      /// factor is 2. The default content width of 72 becomes 144, which is 72 * 180 / 90, so the
      /// content keeps its share of the stack.
      /// </summary>
      public void Schaal(double f) {
         Breedte *= f;
         var f2 = f * SchaalFactor;
         Content.Schaal(f2);
      }

      /// <summary>
      /// Creates or finds the "Stapels" node through the migrator, writes the images and sizes,
      /// then lets the content write its own defaults.
      /// </summary>
      public static void WriteDefaults(XmlNode parent, MigratorData data) {
         if (parent != null) {
            var node = Obraro.Migrator.GetOrCreateChildNode(parent, ndWielStapels, data);

            XmlHelper.SetDefaultAttributeValue(node, attPlaatje0, mcPlaatje0);
            XmlHelper.SetDefaultAttributeValue(node, attPlaatje1, mcPlaatje1);
            XmlHelper.SetDefaultAttributeValue(node, attPlaatjeN, mcPlaatjeN);

            XmlHelper.SetDefaultAttributeValue(node, attBreedte, mcBreedte);
            XmlHelper.SetDefaultAttributeValue(node, attDefinitieBreedte, mcBreedte);
            XmlHelper.SetDefaultAttributeValue(node, attDefinitieHoogte, mcHoogte);

            DefWielStapelContent.WriteDefaults(node);
         }
      }
      #endregion

      /// <summary>
      /// Reads the "Stapels" child of the wheel node through XmlHelper.CreateDef.
      /// </summary>
      public static DefWielStapels GetItem(XmlNode stapelsNode) {
         return XmlHelper.CreateDef<DefWielStapels>(stapelsNode, ndWielStapels, true);
      }
   }
}

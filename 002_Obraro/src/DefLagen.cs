namespace Obraro {
   using System.Xml;

   /// <summary>
   /// The decoration layers of a section (node Lagen): the border below the players, the layer
   /// under the game button and the border on top. Pictures are file names in the system
   /// directory; an empty name draws nothing.
   /// </summary>
   public class DefLagen {
      [Nd("ndSectie", "Plaatjes van de vaste lagen: rand onder, onder de spelknop en rand boven.", enumKardinaliteit.NulOfEen)]
      public const string ndLagen = "Lagen";

      public DefLaag RandOnder { get; private set; }
      public DefLaag SpelKnopOnder { get; private set; }
      public DefLaag Rand { get; private set; }

      /// <summary>
      /// All three layers are always constructed, so none of these properties is left null.
      /// </summary>
      public DefLagen(XmlNode node) {
         RandOnder = new DefLaag(XmlHelper.GetChild(node, DefLaag.ndLaagRandOnder));
         SpelKnopOnder = new DefLaag(XmlHelper.GetChild(node, DefLaag.ndLaagSpelKnopOnder));
         Rand = new DefLaag(XmlHelper.GetChild(node, DefLaag.ndLaagRand));
      }

      public static DefLagen GetItem(XmlNode sectieNode) {
         return XmlHelper.CreateDef<DefLagen>(sectieNode, ndLagen, true);
      }

      /// <summary>
      /// This adds the Lagen node and its three layer nodes if they are missing. No picture
      /// attributes are written, so the layers keep empty names and draw nothing.
      /// </summary>
      public static void WriteDefaults(XmlNode sectieNode, MigratorData data) {
         if (sectieNode != null) {
            bool created;
            XmlElement node = XmlHelper.CreateChildNodeIfNotExists(sectieNode, ndLagen, out created);
            if (created && data != null) {
               data.RegisterNodeComment(sectieNode, "Lagen-node toegevoegd.");
            }
            XmlHelper.CreateChildNodeIfNotExists(node, DefLaag.ndLaagRandOnder);
            XmlHelper.CreateChildNodeIfNotExists(node, DefLaag.ndLaagSpelKnopOnder);
            XmlHelper.CreateChildNodeIfNotExists(node, DefLaag.ndLaagRand);
         }
      }
   }

   /// <summary>
   /// One layer of DefLagen: a single picture, or a border of a left, middle and right picture.
   /// </summary>
   public class DefLaag {
      [Nd("ndLagen", "Rand onder de spelers: links, midden (uitgerekt) en rechts.", enumKardinaliteit.NulOfEen)]
      public const string ndLaagRandOnder = "LaagRandOnder";
      [Nd("ndLagen", "Plaatje onder de spelknop.", enumKardinaliteit.NulOfEen)]
      public const string ndLaagSpelKnopOnder = "LaagSpelKnopOnder";
      [Nd("ndLagen", "Rand boven alles: links, midden (uitgerekt) en rechts.", enumKardinaliteit.NulOfEen)]
      public const string ndLaagRand = "LaagRand";

      public const string attPlaatje = "Plaatje";
      public const string attPlaatjeLinks = "PlaatjeLinks";
      public const string attPlaatjeMidden = "PlaatjeMidden";
      public const string attPlaatjeRechts = "PlaatjeRechts";

      public string Plaatje { get; private set; }
      public string PlaatjeLinks { get; private set; }
      public string PlaatjeMidden { get; private set; }
      public string PlaatjeRechts { get; private set; }

      /// <summary>
      /// All four names are read for every layer. Per the node texts, the borders use Links, Midden
      /// (stretched) and Rechts, and LaagSpelKnopOnder uses the single Plaatje.
      /// </summary>
      public DefLaag(XmlNode node) {
         Plaatje = GetPlaatje(node, attPlaatje);
         PlaatjeLinks = GetPlaatje(node, attPlaatjeLinks);
         PlaatjeMidden = GetPlaatje(node, attPlaatjeMidden);
         PlaatjeRechts = GetPlaatje(node, attPlaatjeRechts);
      }

      private static string GetPlaatje(XmlNode node, string attributeName) {
         return KwizzLib.SystemFilePath(XmlHelper.GetStringAttribute(node, attributeName, string.Empty));
      }
   }
}

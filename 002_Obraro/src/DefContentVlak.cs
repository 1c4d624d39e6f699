namespace Obraro {
   using System.Linq;
   using System.Xml;

   /// <summary>
   /// Content area of the player template: the frame (DefinitieBreedte x DefinitieHoogte) in which
   /// the question, options, answer and explanation are laid out, its place on the player, and one
   /// status node per panel status (film or picture, options, explanation). Pictures are file names
   /// in the system directory; absent attributes fall back to the mc constants.
   /// </summary>
   public class DefContentVlak {
      private const double mcDefinitieBreedte = 400.0;
      private const double mcDefinitieHoogte = 300.0;
      private const double mcBreedte = 400.0;
      private const double mcHoogte = 300.0;
      private const double mcCenterX = 224.0;
      private const double mcCenterY = 174.0;
      /// <summary>
      /// This is height over width: 0.75 gives a video 400 wide a height of 300.
      /// </summary>
      private const double mcHWvideo = 0.75;
      /// <summary>
      /// The order is CenterX|CenterY|Breedte|Hoogte: centred at 200,150 with size 400 x 300, which
      /// fills the default 400 x 300 definition frame.
      /// </summary>
      private const string mcDefaultMaatArray = "200|150|400|300";
      /// <summary>
      /// This is centred at 370,30 with size 40 x 40, so the button covers x 350 to 390 and y 10 to
      /// 50 of the 400 x 300 frame. It is public because DefContentVlakStatus uses it as its
      /// fallback.
      /// </summary>
      public const string mcReplayKnopMaatArray = "370|30|40|40";

      #region XML Attribs/Elements
      [Nd("ndSpelerTemplate", "Vlak op de speler waarin vragen, opties, antwoorden en uitleg geplaatst worden.", enumKardinaliteit.NulOfEen)]
      public const string ndContentVlak = "ContentVlak";

      [AttStd("ndContentVlak", "Breedte van het definitievlak: alle maten binnen het contentvlak zijn hierin uitgedrukt.", enumAttType.Double, DefaultValue = mcDefinitieBreedte)]
      public const string attDefinitieBreedte = "DefinitieBreedte";
      [AttStd("ndContentVlak", "Hoogte van het definitievlak.", enumAttType.Double, DefaultValue = mcDefinitieHoogte)]
      public const string attDefinitieHoogte = "DefinitieHoogte";
      [AttStd("ndContentVlak", "Breedte van het contentvlak op de speler (in speler-definitie-eenheden).", enumAttType.Double, DefaultValue = mcBreedte)]
      public const string attBreedte = "Breedte";
      [AttStd("ndContentVlak", "Hoogte van het contentvlak op de speler.", enumAttType.Double, DefaultValue = mcHoogte)]
      public const string attHoogte = "Hoogte";
      [AttStd("ndContentVlak", "x-coordinaat (center) van het contentvlak op de speler.", enumAttType.Double, DefaultValue = mcCenterX)]
      public const string attCenterX = "CenterX";
      [AttStd("ndContentVlak", "y-coordinaat (center) van het contentvlak op de speler.", enumAttType.Double, DefaultValue = mcCenterY)]
      public const string attCenterY = "CenterY";
      [AttStd("ndContentVlak", "Hoogte/breedte verhouding van de video.", enumAttType.Double, DefaultValue = mcHWvideo)]
      public const string attHWvideo = "HWvideo";
      [AttStd("ndContentVlak", "CenterX|CenterY|Breedte|Hoogte van het item-plaatje.", enumAttType.String, DefaultValue = mcDefaultMaatArray)]
      public const string attDefaultMaatArray = "DefaultMaatArray";
      [AttStd("ndContentVlak", "Pipe-delimited plaatjes (in de systeem directory) van de replay-knop: actief|inactief.", enumAttType.String, DefaultValue = "")]
      public const string attReplayKnopPlaatjes = "ReplayKnopPlaatjes";
      #endregion XML Attribs/Elements

      public double DefinitieBreedte { get; private set; }
      public double DefinitieHoogte { get; private set; }
      public double Breedte { get; private set; }
      public double Hoogte { get; private set; }
      public double CenterX { get; private set; }
      public double CenterY { get; private set; }
      public double HWvideo { get; private set; }
      public double[] DefaultMaatArray { get; private set; }
      public string[] ReplayKnopPlaatjes { get; private set; }

      public DefContentVlakStatus StatusFilmOfPlaatje { get; private set; }
      public DefContentVlakStatus StatusOpties { get; private set; }
      public DefContentVlakStatus StatusUitleg { get; private set; }

      public DefContentVlak(XmlNode node) {
         DefinitieBreedte = XmlHelper.GetDoubleAttributeValue(node, attDefinitieBreedte, mcDefinitieBreedte);
         DefinitieHoogte = XmlHelper.GetDoubleAttributeValue(node, attDefinitieHoogte, mcDefinitieHoogte);
         Breedte = XmlHelper.GetDoubleAttributeValue(node, attBreedte, mcBreedte);
         Hoogte = XmlHelper.GetDoubleAttributeValue(node, attHoogte, mcHoogte);
         CenterX = XmlHelper.GetDoubleAttributeValue(node, attCenterX, mcCenterX);
         CenterY = XmlHelper.GetDoubleAttributeValue(node, attCenterY, mcCenterY);
         HWvideo = XmlHelper.GetDoubleAttributeValue(node, attHWvideo, mcHWvideo);
         // This must be set before the statuses below are built, since each status takes this
         // array as its fallback.
         DefaultMaatArray = GetMaatArray(node, attDefaultMaatArray, mcDefaultMaatArray);
         // Empty parts are dropped, so a missing attribute gives an empty array and "a||b" gives
         // two names. The order of the names is kept.
         ReplayKnopPlaatjes = XmlHelper.GetStringAttribute(node, attReplayKnopPlaatjes, string.Empty)
            .Split('|').Where(x => x != string.Empty).Select(x => KwizzLib.SystemFilePath(x)).ToArray();

         StatusFilmOfPlaatje = new DefContentVlakStatus(XmlHelper.GetChild(node, DefContentVlakStatus.ndStatusFilmOfPlaatje), this);
         StatusOpties = new DefContentVlakStatus(XmlHelper.GetChild(node, DefContentVlakStatus.ndStatusOpties), this);
         StatusUitleg = new DefContentVlakStatus(XmlHelper.GetChild(node, DefContentVlakStatus.ndStatusUitleg), this);
      }

      /// <summary>
      /// Four values CenterX|CenterY|Breedte|Hoogte; anything else gives the default.
      /// </summary>
      public static double[] GetMaatArray(XmlNode node, string attributeName, string defaultValue) {
         var waarde = XmlHelper.GetStringAttribute(node, attributeName, defaultValue);
         // Negative and unparsable values become -1 and are dropped. So "10|20|-5|40" leaves three
         // values and falls back to the default, as does a list of five.
         var array = waarde.Split('|').Select(y => XmlHelper.GetDoubleValue(y, -1d)).Where(x => x >= 0d).ToArray();
         // The default itself is not checked: it is split as given, and parts that do not parse
         // count as 0.
         return array.Length == 4 ? array : defaultValue.Split('|').Select(y => XmlHelper.GetDoubleValue(y, 0d)).ToArray();
      }

      public static DefContentVlak GetContent(XmlNode spelerTemplateNode) {
         return XmlHelper.CreateDef<DefContentVlak>(spelerTemplateNode, ndContentVlak, true);
      }

      /// <summary>
      /// Only the six size and position attributes are written. HWvideo, DefaultMaatArray and
      /// ReplayKnopPlaatjes are left out, so reading them from such a node gives their constants.
      /// Existing nodes are kept.
      /// </summary>
      public static void WriteDefaults(XmlNode parent, MigratorData data) {
         if (parent != null) {
            bool created;
            XmlElement node = XmlHelper.CreateChildNodeIfNotExists(parent, ndContentVlak, out created);
            // The comment is only recorded for a newly added node, and data may be null.
            if (created && data != null) {
               data.RegisterNodeComment(parent, "ContentVlak-node toegevoegd.");
            }
            XmlHelper.SetDefaultAttributeValue(node, attDefinitieBreedte, mcDefinitieBreedte);
            XmlHelper.SetDefaultAttributeValue(node, attDefinitieHoogte, mcDefinitieHoogte);
            XmlHelper.SetDefaultAttributeValue(node, attBreedte, mcBreedte);
            XmlHelper.SetDefaultAttributeValue(node, attHoogte, mcHoogte);
            XmlHelper.SetDefaultAttributeValue(node, attCenterX, mcCenterX);
            XmlHelper.SetDefaultAttributeValue(node, attCenterY, mcCenterY);
            XmlHelper.CreateChildNodeIfNotExists(node, DefContentVlakStatus.ndStatusFilmOfPlaatje);
            XmlHelper.CreateChildNodeIfNotExists(node, DefContentVlakStatus.ndStatusOpties);
            XmlHelper.CreateChildNodeIfNotExists(node, DefContentVlakStatus.ndStatusUitleg);
         }
      }
   }

   /// <summary>
   /// One status of the content area: which pictures frame the texts, where the item picture and
   /// the replay button go, and whether the question stays visible. In StatusOpties the Plaatje is
   /// the question frame, in StatusUitleg the explanation frame.
   /// </summary>
   public class DefContentVlakStatus {
      [Nd("ndContentVlak", "Contentvlak tijdens het tonen van de film of het plaatje van een vraag.", enumKardinaliteit.NulOfEen)]
      public const string ndStatusFilmOfPlaatje = "StatusFilmOfPlaatje";
      [Nd("ndContentVlak", "Contentvlak tijdens het tonen van de vraag met de opties.", enumKardinaliteit.NulOfEen)]
      public const string ndStatusOpties = "StatusOpties";
      [Nd("ndContentVlak", "Contentvlak tijdens het tonen van antwoord en uitleg.", enumKardinaliteit.NulOfEen)]
      public const string ndStatusUitleg = "StatusUitleg";

      public const string attVerbergVraag = "VerbergVraag";
      public const string attItemPlaatjeMaatArray = "ItemPlaatjeMaatArray";
      public const string attItemPlaatjeOpacity = "ItemPlaatjeOpacity";
      public const string attReplayKnopMaatArray = "ReplayKnopMaatArray";
      public const string attPlaatje = "Plaatje";
      public const string attOptiePlaatjeActief = "OptiePlaatjeActief";
      public const string attOptiePlaatjeInActief = "OptiePlaatjeInActief";
      public const string attPlaatjeGoed = "PlaatjeGoed";
      public const string attPlaatjeFout = "PlaatjeFout";
      public const string attAntwoordType = "AntwoordType";

      public bool VerbergVraag { get; private set; }
      public double[] ItemPlaatjeMaatArray { get; private set; }
      public double ItemPlaatjeOpacity { get; private set; }
      public double[] ReplayKnopMaatArray { get; private set; }
      public string VraagPlaatje { get; private set; }
      public string UitlegPlaatje { get; private set; }
      public string OptiePlaatjeActief { get; private set; }
      public string OptiePlaatjeInActief { get; private set; }
      public string AntwoordPlaatjeGoed { get; private set; }
      public string AntwoordPlaatjeFout { get; private set; }
      public enumAntwoordTekst AntwoordType { get; private set; }

      public DefContentVlakStatus(XmlNode node, DefContentVlak parent) {
         VerbergVraag = XmlHelper.GetBoolAttributeValue(node, attVerbergVraag, false);
         // The parent's array is joined back into pipe form so it can serve as the fallback
         // string. A status without its own value gets the content area's DefaultMaatArray.
         ItemPlaatjeMaatArray = DefContentVlak.GetMaatArray(node, attItemPlaatjeMaatArray, string.Join("|", parent.DefaultMaatArray));
         ItemPlaatjeOpacity = XmlHelper.GetDoubleAttributeValue(node, attItemPlaatjeOpacity, 1.0);
         ReplayKnopMaatArray = DefContentVlak.GetMaatArray(node, attReplayKnopMaatArray, DefContentVlak.mcReplayKnopMaatArray);
         VraagPlaatje = GetPlaatje(node, attPlaatje);
         // Both read the same Plaatje attribute. Which one is used depends on the status, as the
         // class summary says.
         UitlegPlaatje = VraagPlaatje;
         OptiePlaatjeActief = GetPlaatje(node, attOptiePlaatjeActief);
         OptiePlaatjeInActief = GetPlaatje(node, attOptiePlaatjeInActief);
         AntwoordPlaatjeGoed = GetPlaatje(node, attPlaatjeGoed);
         AntwoordPlaatjeFout = GetPlaatje(node, attPlaatjeFout);
         AntwoordType = XmlHelper.GetEnumValue<enumAntwoordTekst>(node, attAntwoordType, enumAntwoordTekst.GekozenOptie);
      }

      private static string GetPlaatje(XmlNode node, string attributeName) {
         return KwizzLib.SystemFilePath(XmlHelper.GetStringAttribute(node, attributeName, string.Empty));
      }
   }
}

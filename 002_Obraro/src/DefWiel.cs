/*
 * Reads the wheel definition: base image, positioning mode, center, radius, movement speed and two
 * revolution times. It then builds its child definitions from the same node. The knob, spokes and
 * stacks are laid out at a definition radius and rescaled by WielStraal / DefinitieStraal, so a
 * larger wheel grows its parts in proportion. WriteDefaults writes the wheel's default attributes
 * and then asks the knob, spokes and stacks to write theirs. GetItem creates the definition from
 * the "Wiel" child of a section node.
 */
namespace Obraro {
   using System.Windows;
   using System.Xml;

   public class DefWiel : DefBase {
      private const string mcWielPlaatje = "Wiel.png";

      /// <summary>
      /// Both radii default to 130, so an unconfigured wheel has a scale factor of 130/130 = 1
      /// before screen scaling.
      /// </summary>
      public const double mcWielStraal = 130.0;
      public const double mcDefinitieStraal = 130.0;
      /// <summary>
      /// Default movement speed, scaled by height in the constructor.
      /// </summary>
      public const double mcVerplaatsSnelheid = 700;

      /// <summary>
      /// Seconds per revolution: 40 normally, 2 during fast spinning.
      /// </summary>
      public const double mcOmloopTijd = 40;
      public const double mcOmloopTijdSnel = 2;


      #region XML Attribs/Elements
      [Nd("ndSectie", "Definitie van het wiel.", enumKardinaliteit.PreciesEen)]
      public const string ndWiel = "Wiel";

      [AttStd("ndWiel", "Basisplaatje voor het wiel. Dat is exclusief spaken en clips. (Default: 'Wiel.png').", enumAttType.Bestand, RootDefinedDirAttributeName = "SystemDir", DefaultValue = mcWielPlaatje)]
      public const string attWielPlaatje = "WielPlaatje";

      [AttStd("ndWiel", "Type die de positie van het wiel bepaalt.", enumAttType.String, DefaultValue = enumWielPositie.Vast, WaardeBeperktTotOptieLijst = true,
          Opties = new[] { "Vast", "Willekeurig", "VolgendeSpeler", "SpelerWinnendeAntwoord" },
          OptiesUitleg = new[] { "Default plek.", "Willekeurige actieve speler.", "Iedere vraag andere speler. Volgorde 0, 1, 2, enz.", "Bij speler die laatste vraag (als 1e) goed beantwoord had." })]
      public const string attPositieType = "PositieType";

      [AttStd("ndWiel", "Wielstraal die bepaalt . 2X wielstraal = breedte van het wielplaatje.", enumAttType.Double, IsObsolete = false, DefaultValue = mcDefinitieStraal)]
      public const string attWielStraal = "WielStraal";

      [AttStd("ndWiel", "Wielstraal waarbij het wiel gedefinieerd wordt.", enumAttType.Double, IsObsolete = false, DefaultValue = mcDefinitieStraal)]
      public const string attDefinitieStraal = "DefinitieStraal";

      [AttStd("ndWiel", "Snelheid waarmee het wiel zich verplaatst.", enumAttType.Double, DefaultValue = mcVerplaatsSnelheid)]
      public const string attVerplaatsSnelheid = "VerplaatsSnelheid";

      [AttStd("ndWiel", "Tijd in seconden die nodig is voor 1 omwenteling.", enumAttType.Double, DefaultValue = mcOmloopTijd)]
      public const string attOmloopTijd = "OmloopTijd";
      [AttStd("ndWiel", "Tijd in seconden die nodig is voor 1 omwenteling tijdens versneld ronddraaien (verplaatsing, einde level, etc.).", enumAttType.Double, DefaultValue = mcOmloopTijd)]
      public const string attOmloopTijdSnel = "OmloopTijdSnel";

      [AttStd("ndWiel", "x-coordinaat van de wiel-positie.", enumAttType.Double, DefaultValue = 512)]
      public const string attCenterX = "CenterX";
      [AttStd("ndWiel", "y-coordinaat van de wiel-positie.", enumAttType.Double, DefaultValue = 384)]
      public const string attCenterY = "CenterY";
      [AttStd("ndWiel", "Naar de hoogte geschaalde x-component van de wiel-positie.", enumAttType.Double, DefaultValue = 0)]
      public const string attDeltaX = "DeltaX";
      [AttStd("ndWiel", "Naar de hoogte geschaalde y-component van de wiel-positie.", enumAttType.Double, DefaultValue = 0)]
      public const string attDeltaY = "DeltaY";
      #endregion XML Attribs/Elements

      #region Properties
      public string WielPlaatje { get; private set; }
      public enumWielPositie PositieType { get; private set; }
      public double WielStraal { get; private set; }
      public double DefinitieStraal { get; private set; }
      public double SchaalFactor { get; private set; }

      public double VerplaatsSnelheid { get; private set; }
      public double OmloopTijd { get; private set; }
      public double OmloopTijdSnel { get; private set; }
      public Point Center { get; private set; }
      #endregion

      public DefWielVolgendeVraagKnop VolgendeVraagKnop { get; private set; }
      public DefWielKnop Knop { get; private set; }
      public DefWielSpaken Spaken { get; private set; }
      public DefWielStapels Stapels { get; private set; }

      #region ctor
      /// <summary>
      /// The order matters: the children must exist before the scale factor is applied to them at
      /// the end.
      /// </summary>
      public DefWiel(XmlNode node) {

         // The image path is resolved within DefSpeler.SystemDir, with Wiel.png as the default.
         WielPlaatje = XmlHelper.GetPadInDir(node, attWielPlaatje, DefSpeler.SystemDir, mcWielPlaatje);

         // type gaat over de "beurt-manier" 
         PositieType = XmlHelper.GetEnumValue<enumWielPositie>(node, attPositieType, enumWielPositie.Vast);

         // The defaults 512 and 384 are the middle of the 1024 by 768 reference frame, with zero
         // height-scaled offsets.
         var centerX = ScaleHelper.CorrectX(XmlHelper.GetDoubleAttributeValue(node, attCenterX, 512.0));
         var deltaX = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, attDeltaX, 0.0));

         var centerY = ScaleHelper.CorrectY(XmlHelper.GetDoubleAttributeValue(node, attCenterY, 384.0));
         var deltaY = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, attDeltaY, 0.0));

         Center = new Point(centerX + deltaX, centerY + deltaY);

         // WielStraal is scaled by height but DefinitieStraal is not, so the later factor includes
         // the screen scaling.
         WielStraal = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, attWielStraal, mcWielStraal));

         DefinitieStraal = XmlHelper.GetDoubleAttributeValue(node, attDefinitieStraal, mcDefinitieStraal);

         // The speed is scaled by height like the other lengths.
         VerplaatsSnelheid = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetOrientatieAttributeValue(node, attVerplaatsSnelheid, mcVerplaatsSnelheid));

         OmloopTijd = XmlHelper.GetDoubleAttributeValue(node, attOmloopTijd, mcOmloopTijd);
         OmloopTijdSnel = XmlHelper.GetDoubleAttributeValue(node, attOmloopTijdSnel, mcOmloopTijdSnel);

         // All four children read from the wheel node itself; only Knop, Spaken and Stapels are
         // rescaled afterwards.
         VolgendeVraagKnop = DefWielVolgendeVraagKnop.GetItem(node);
         Knop = DefWielKnop.GetItem(node);
         Spaken = DefWielSpaken.GetItem(node);
         Stapels = DefWielStapels.GetItem(node);

         // For example, WielStraal 260 and DefinitieStraal 130 give f = CorrectSizeFromHeight(260)
         // / 130, which is 2 at unit screen scale. A DefinitieStraal of 0 makes f infinite or NaN.
         var f = WielStraal / DefinitieStraal;
         SchaalFactor = f;

         Knop.Schaal(f);
         Spaken.Schaal(f);
         Stapels.Schaal(f);
      }

      /// <summary>
      /// Writes the image, the radius (as 130), the center and the deltas, then delegates to Knop,
      /// Spaken and Stapels. VolgendeVraagKnop and the timing attributes are not written here.
      /// </summary>
      public static void WriteDefaults(XmlNode parent, MigratorData data) {
         if (parent != null) {
            var node = Obraro.Migrator.GetOrCreateChildNode(parent, ndWiel, data);

            XmlHelper.SetDefaultAttributeValue(node, attWielPlaatje, mcWielPlaatje);

            XmlHelper.SetDefaultAttributeValue(node, attWielStraal, mcDefinitieStraal);
            XmlHelper.SetDefaultAttributeValue(node, attCenterX, "512");
            XmlHelper.SetDefaultAttributeValue(node, attCenterY, "384");
            XmlHelper.SetDefaultAttributeValue(node, attDeltaX, "0");
            XmlHelper.SetDefaultAttributeValue(node, attDeltaY, "0");

            DefWielKnop.WriteDefaults(node, data);
            DefWielSpaken.WriteDefaults(node, data);
            DefWielStapels.WriteDefaults(node, data);
         }
      }
      #endregion

      /// <summary>
      /// Reads the "Wiel" child of the section node through XmlHelper.CreateDef.
      /// </summary>
      public static DefWiel GetItem(XmlNode sectieNode) {
         return XmlHelper.CreateDef<DefWiel>(sectieNode, ndWiel, true);
      }
   }
}

/*
 * Builds the layout of one player's button from an optional "Knop" XML node, falling back to
 * per-seat defaults picked by a 0-based index from 0 to 3. The constructor resolves three image
 * paths and a screen position made of a reference coordinate plus a height-scaled offset. It also
 * reads size, orientation, an animation time ratio and a revolution time. WriteDefaults writes the
 * same index-based defaults back into XML, and GetKnop finds the node and takes the default
 * orientation from the sibling "Actief" node. Both the constructor and WriteDefaults take their
 * defaults from IndexToDefaultArray and IndexToDefaultFileNames, so the values they use stay the
 * same.
 */
namespace Obraro {
   using System.Xml;
   using System.Windows;
   using Obraro;


   public class DefSpelerKnop : DefBase {
      /// <summary>
      /// Default offset from the corner position, in height-scaled units; IndexToDefaultArray gives
      /// it a sign per seat so it points away from the corner into the frame.
      /// </summary>
      private const double mcDeltaX = 80.0;
      private const double mcDeltaY = 80.0;
      private const double mcSize = 50.0;
      /// <summary>
      /// Default animation time in milliseconds; the constructor also divides by it, so the stored
      /// AnimatieTijd is a ratio to 1000 ms.
      /// </summary>
      private const double mcAnimatieTijd = 1000;
      public const double mcOmlooptijd = 15.0;

      /// <summary>
      /// Every lowercase 'x' in these names is replaced by the 1-based player index, so a name must
      /// hold no other lowercase 'x'.
      /// </summary>
      private const string mcActiefPlaatje = "Starter_x.png";
      private const string mcInactiefPlaatje = "Starter_Inactief_x.png";
      private const string mcElastiekPlaatje = "Elastiek_x.png";

      #region XML Attribs/Elements
      [Nd("ndSpeler", "Positie van een speler. Let op: hiermee wordt een speler instance gedefinieerd.", enumKardinaliteit.NulOfEen)]
      public const string ndSpelerKnop = "Knop";

      [AttStd("ndSpelerKnop", "Knopplaatje voor de knop: inactief => actief. (Default: 'Starter_x.png', waarbij de 'x' vervangen wordt door de 1-based(!) spelerindex).", enumAttType.Bestand, RootDefinedDirAttributeName = "SystemDir")]
      public const string attActiefPlaatje = "ActiefPlaatje";

      [AttStd("ndSpelerKnop", "Knopplaatje voor de knop: actief => inactief. (Default: 'Starter_Inactief_x.png', waarbij de 'x' vervangen wordt door de 1-based(!) spelerindex).", enumAttType.Bestand, RootDefinedDirAttributeName = "SystemDir")]
      public const string attInactiefPlaatje = "InactiefPlaatje";

      [AttStd("ndSpelerKnop", "Plaatje van het elastiek. (Default: 'Elastiek_x.png', waarbij de 'x' vervangen wordt door de 1-based(!) spelerindex).", enumAttType.Bestand, RootDefinedDirAttributeName = "SystemDir")]
      public const string attElastiekPlaatje = "ElastiekPlaatje";

      /// <summary>
      /// CenterX/CenterY are coordinates in the 1024 by 768 reference frame, corrected by
      /// ScaleHelper.CorrectX/CorrectY. DeltaX/DeltaY are scaled by height and added to them.
      /// </summary>
      [AttStd("ndSpelerKnop", "x-coordinaat van de knop positie.", enumAttType.Double, Verplicht = true)]
      public const string attCenterX = "CenterX";

      [AttStd("ndSpelerKnop", "y-coordinaat van de knop positie.", enumAttType.Double, Verplicht = true)]
      public const string attCenterY = "CenterY";

      [AttStd("ndSpelerKnop", "Naar de hoogte geschaalde x-component van de knop positie.", enumAttType.Double, Verplicht = true)]
      public const string attDeltaX = "DeltaX";

      [AttStd("ndSpelerKnop", "Naar de hoogte geschaalde y-component van de knop positie.", enumAttType.Double, Verplicht = true)]
      public const string attDeltaY = "DeltaY";

      [AttStd("ndSpelerKnop", "Breedte/diameter van de knop.", enumAttType.Double, Verplicht = true)]
      public const string attSize = "Size";

      [AttStd("ndSpelerKnop", "Orientatie van de knop.", enumAttType.Orientatie, Verplicht = false, DefaultOms = "orientatie v/d speler")]
      public const string attOrientatie = "Orientatie";

      [AttStd("ndSpelerKnop", "Tijd in seconden nodig voor 1 omwenteling.", enumAttType.Double, DefaultValue = mcOmlooptijd)]
      public const string attOmloopTijd = "OmloopTijd";

      [AttStd("ndSpelerKnop", "Animatie duur in ms.", enumAttType.Double, DefaultValue = 1000)]
      public const string attAnimatieTijd = "AnimatieTijd";
      #endregion

      #region Properties
      public string ActiefPlaatje { get; private set; }
      public string InActiefPlaatje { get; private set; }
      public string ElastiekPlaatje { get; private set; }
      public Point Center { get; private set; }

      public double Orientatie { get; private set; }
      public double Size { get; private set; }
      public double AnimatieTijd { get; private set; }

      public double OmloopTijd { get; private set; }
      #endregion

      #region ctor
      /// <summary>
      /// node is null when GetKnop had no parent node; every value then comes from the index-based
      /// defaults passed to the XmlHelper readers.
      /// </summary>
      public DefSpelerKnop(XmlNode node, int index, double defaultOrientatie) {
         var fileNames = IndexToDefaultFileNames(index);

         // Each path is resolved within DefSpeler.SystemDir; the default names come in the order
         // active, inactive, elastic, as IndexToDefaultFileNames builds them.
         ActiefPlaatje = XmlHelper.GetPadInDir(node, attActiefPlaatje, DefSpeler.SystemDir, fileNames[0]); ;
         InActiefPlaatje = XmlHelper.GetPadInDir(node, attInactiefPlaatje, DefSpeler.SystemDir, fileNames[1]); ;
         ElastiekPlaatje = XmlHelper.GetPadInDir(node, attElastiekPlaatje, DefSpeler.SystemDir, fileNames[2]); ;

         // Row layout is cx, dx, cy, dy, orientation; the orientation entry is not used here,
         // because the default orientation comes in as a parameter.
         var dbl = IndexToDefaultArray(index);

         var dfltCenterX = dbl[0];
         var dfltDeltaX = dbl[1];
         var dfltCenterY = dbl[2];
         var dfltDeltaY = dbl[3];


         var centerX = ScaleHelper.CorrectX(XmlHelper.GetDoubleAttributeValue(node, attCenterX, dfltCenterX));
         var deltaX = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, attDeltaX, dfltDeltaX));
         var centerY = ScaleHelper.CorrectY(XmlHelper.GetDoubleAttributeValue(node, attCenterY, dfltCenterY));
         var deltaY = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, attDeltaY, dfltDeltaY));

         // The center and the offset are scaled separately, then summed. For index 0 the default
         // is 0 + 80 on both axes in reference units, each part scaled on its own.
         Center = new Point(centerX + deltaX, centerY + deltaY);

         Size = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, attSize, mcSize));
         Orientatie = XmlHelper.GetOrientatieAttributeValue(node, attOrientatie, defaultOrientatie);
         // The attribute is in ms and becomes a ratio to 1000 ms: 1000 gives 1.0 and 1500 gives
         // 1.5.
         AnimatieTijd = XmlHelper.GetDoubleAttributeValue(node, attAnimatieTijd, mcAnimatieTijd) / mcAnimatieTijd;
         // The revolution time in seconds is kept as read, with no screen scaling.
         OmloopTijd = XmlHelper.GetDoubleAttributeValue(node, attOmloopTijd, mcOmlooptijd); 
      }
      /// <summary>
      /// Creates the Knop child if absent and records a migration comment only when it was just
      /// created and data is given. Orientatie, OmloopTijd and AnimatieTijd are not written here.
      /// </summary>
      public static void WriteDefaults(XmlNode parent, int index, MigratorData data) {
         if (parent != null) {
            bool nodeCreated;
            var node = XmlHelper.CreateChildNodeIfNotExists(parent, ndSpelerKnop, out nodeCreated);
            if (nodeCreated && data != null) {
               data.RegisterNodeComment(parent, "Knop-node toegevoegd.");
            }
            var dbl = IndexToDefaultArray(index);
            var fileNames = IndexToDefaultFileNames(index);

            XmlHelper.SetDefaultAttributeValue(node, attActiefPlaatje, fileNames[0]);
            XmlHelper.SetDefaultAttributeValue(node, attInactiefPlaatje, fileNames[1]);
            XmlHelper.SetDefaultAttributeValue(node, attElastiekPlaatje, fileNames[2]);
            XmlHelper.SetDefaultAttributeValue(node, attCenterX, dbl[0].ToString());
            XmlHelper.SetDefaultAttributeValue(node, attDeltaX, dbl[1].ToString());
            XmlHelper.SetDefaultAttributeValue(node, attCenterY, dbl[2].ToString());
            XmlHelper.SetDefaultAttributeValue(node, attDeltaY, dbl[3].ToString());
            XmlHelper.SetDefaultAttributeValue(node, attSize, mcSize.ToString());
         }
      }
      #endregion

      /// <summary>
      /// Each row is one seat at a corner of the 1024 by 768 reference frame: index 0 at (0,0), 1
      /// at (1024,0), 2 at (1024,768), 3 at (0,768). The delta signs point inward. All four rows,
      /// including their GetOrientatieFromDefault calls, are built on every call.
      /// </summary>
      public static double[] IndexToDefaultArray(int index) {
         // cx, dx, cy, dy, orientatie
         var res = new[] {
            // onderste
            new[] { 0.0     , +mcDeltaX,   0.0, +mcDeltaY,   DefSpelerInstance.GetOrientatieFromDefault(0) },
            // rechter
            new[] { 1024.0  , -mcDeltaX,   0.0, +mcDeltaY,   DefSpelerInstance.GetOrientatieFromDefault(1) },
            // bovenste
            new[] { 1024.0  , -mcDeltaX, 768.0, -mcDeltaY,   DefSpelerInstance.GetOrientatieFromDefault(2) },
            // linker
            new[] { 0.0,      +mcDeltaX, 768.0, -mcDeltaY,   DefSpelerInstance.GetOrientatieFromDefault(3) }

         };
         // An index outside 0..3 throws IndexOutOfRangeException.
         return res[index];
      }


      /// <summary>
      /// Returns names in the order active, inactive, elastic; for index 2 these are Starter_3.png,
      /// Starter_Inactief_3.png and Elastiek_3.png.
      /// </summary>
      private static string[] IndexToDefaultFileNames(int index) {
         return new[] {
            mcActiefPlaatje.Replace("x", (index+1).ToString()),
            mcInactiefPlaatje.Replace("x", (index+1).ToString()),
            mcElastiekPlaatje.Replace("x", (index+1).ToString())
         };
      }

      /// <summary>
      /// The default orientation starts as a random value. With a parent, it is replaced by the
      /// Orientatie attribute of the sibling "Actief" node, which is the node DefSpelerStatus reads
      /// for the active state. A missing Knop child leaves knopNode null.
      /// </summary>
      public static DefSpelerKnop GetKnop(XmlNode parentnode, int index) {
         System.Xml.XmlNode knopNode = null;
         double defaultOri = Lib.RandomFuncs.RandomOrientatie;
         if (parentnode != null) {
            knopNode = parentnode.SelectSingleNode(ndSpelerKnop);
            var spelerNode = parentnode.SelectSingleNode("Actief");
            defaultOri = XmlHelper.GetDoubleAttributeValue(spelerNode, attOrientatie, defaultOri);
         }
         return new DefSpelerKnop(knopNode, index, defaultOri);
      }
   }
}

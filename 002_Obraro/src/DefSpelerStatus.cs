/*
 * Reads one player's position, width, orientation and opacity for either the active or the
 * inactive state, from an "Actief" or "Inactief" child node. Missing values fall back to per-seat
 * defaults chosen by a 0-based index. Active defaults lie inside the 1024 by 768 reference frame,
 * 240 by 220 units from a corner. Inactive defaults are those points reflected through the same
 * corner, which puts them outside the frame. GetPosStatus picks the node by state, the constructor
 * converts values to screen units, and WriteDefaults writes the defaults back for migration.
 */
namespace Obraro {
   using System.Xml;
   using System.Windows;

   public class DefSpelerStatus : DefBase {
      #region private defaults
      /// <summary>
      /// Evaluates to 240; paired with mcY this is the active seat's distance from its corner.
      /// </summary>
      private const double mcX = 128 + 112; // midden van pad = x_px
      private const double mcY = 220; // midden van pad = y_py
      #endregion

      /// <summary>
      /// Default widths for each state before height scaling; WriteDefaults writes the same values.
      /// </summary>
      public const double mcBreedteInactief = 50;
      public const double mcBreedteActief = 300;
      private const double mcOpacity = 1.0;


      #region XML Attribs/Elements
      [Nd("ndSpeler", "Positie van een speler als die actief is.", enumKardinaliteit.NulOfEen)]
      public const string ndSpelerActief = "Actief";

      [Nd("ndSpeler", "Positie van een speler als die inactief is. Indien niet gedefinieerd dan wordt een default gegenereerd uit de startpositie en knop positie.", enumKardinaliteit.NulOfEen)]
      public const string ndSpelerInactief = "Inactief";

      [AttStd("ndSpelerInactief", "x-coordinaat van de inactief-positie.", enumAttType.Double, Verplicht = true)]
      [AttStd("ndSpelerActief", "x-coordinaat van de inactief-positie.", enumAttType.Double, Verplicht = true)]
      public const string attCenterX = "CenterX";

      [AttStd("ndSpelerInactief", "y-coordinaat van de inactief-positie.", enumAttType.Double, Verplicht = true)]
      [AttStd("ndSpelerActief", "y-coordinaat van de inactief-positie.", enumAttType.Double, Verplicht = true)]
      public const string attCenterY = "CenterY";

      [AttStd("ndSpelerInactief", "Naar de hoogte geschaalde x-component van de inactief-positie.", enumAttType.Double, Verplicht = true)]
      [AttStd("ndSpelerActief", "Naar de hoogte geschaalde x-component van de inactief-positie.", enumAttType.Double, Verplicht = true)]
      public const string attDeltaX = "DeltaX";

      [AttStd("ndSpelerInactief", "Naar de hoogte geschaalde y-component van de inactief-positie.", enumAttType.Double, Verplicht = true)]
      [AttStd("ndSpelerActief", "Naar de hoogte geschaalde y-component van de inactief-positie.", enumAttType.Double, Verplicht = true)]
      public const string attDeltaY = "DeltaY";

      [AttStd("ndSpelerInactief", "Orientatie als inactief.", enumAttType.Double, Verplicht = true)]
      [AttStd("ndSpelerActief", "Orientatie als inactief.", enumAttType.Double, Verplicht = true)]
      public const string attOrientatie = "Orientatie";

      [AttStd("ndSpelerInactief", "Breedte/diameter als inactief.", enumAttType.Double, Verplicht = true)]
      [AttStd("ndSpelerActief", "Breedte/diameter als inactief.", enumAttType.Double, Verplicht = true)]
      public const string attBreedte = "Breedte";

      [AttStd("ndSpelerInactief", "Opacity als inactief.", enumAttType.Double, Verplicht = false, DefaultValue = 1)]
      [AttStd("ndSpelerActief", "Opacity als inactief.", enumAttType.Double, Verplicht = false, DefaultValue = 1)]
      public const string attOpacity = "Opacity";
      #endregion

      #region Properties
      public Point Center { get; private set; }
      public double Breedte { get; private set; }
      public double Orientatie { get; private set; }
      public double Opacity { get; private set; }
      #endregion


      #region ctor
      /// <summary>
      /// node is null when GetPosStatus had no parent node or the state's child node is missing,
      /// leaving only the defaults to apply.
      /// </summary>
      public DefSpelerStatus(XmlNode node, int index, bool isActief) {
         var dbl = IndexToDefaultArray(index, isActief);

         var dfltCenterX = dbl[0];
         var dfltDeltaX = dbl[1];
         var dfltCenterY = dbl[2];
         var dfltDeltaY = dbl[3];
         // Unlike DefSpelerKnop, orientation here is read as a plain double, not through
         // GetOrientatieAttributeValue.
         var dfltOrientatie = dbl[4];

         var centerX = ScaleHelper.CorrectX(XmlHelper.GetDoubleAttributeValue(node, attCenterX, dfltCenterX));
         var deltaX = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, attDeltaX, dfltDeltaX));
         var centerY = ScaleHelper.CorrectY(XmlHelper.GetDoubleAttributeValue(node, attCenterY, dfltCenterY));
         var deltaY = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, attDeltaY, dfltDeltaY));

         // For index 1 in the active state the defaults give cx = 1024 - 240 = 784, cy = 220 and
         // zero deltas, so Center = (CorrectX(784), CorrectY(220)).
         Center = new Point(centerX + deltaX, centerY + deltaY);

         Orientatie = XmlHelper.GetDoubleAttributeValue(node, attOrientatie, dfltOrientatie);

         // The width defaults to 300 when active and 50 when inactive, then is scaled by height
         // like the offsets.
         var dfltBreedte = isActief ? mcBreedteActief : mcBreedteInactief;

         Breedte = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, attBreedte, dfltBreedte));
         // Opacity is not scaled; it defaults to 1.0.
         Opacity = XmlHelper.GetDoubleAttributeValue(node, attOpacity, mcOpacity);
      }

      /// <summary>
      /// The node name follows isActief, and the migration comment names that node, for example
      /// "Inactief-node toegevoegd.".
      /// </summary>
      public static void WriteDefaults(XmlNode parent, int index, bool isActief, MigratorData data) {
         if (parent != null) {
            var nodename = isActief ? ndSpelerActief : ndSpelerInactief;
            bool nodeCreated;
            var node = XmlHelper.CreateChildNodeIfNotExists(parent, nodename, out nodeCreated);
            if (nodeCreated && data != null) {
               data.RegisterNodeComment(parent, nodename + "-node toegevoegd.");
            }
            var dbl = IndexToDefaultArray(index, isActief);
            var breedte = isActief ? mcBreedteActief : mcBreedteInactief;

            XmlHelper.SetDefaultAttributeValue(node, attCenterX, dbl[0].ToString());
            XmlHelper.SetDefaultAttributeValue(node, attDeltaX, dbl[1].ToString());
            XmlHelper.SetDefaultAttributeValue(node, attCenterY, dbl[2].ToString());
            XmlHelper.SetDefaultAttributeValue(node, attDeltaY, dbl[3].ToString());
            XmlHelper.SetDefaultAttributeValue(node, attOrientatie, dbl[4].ToString());
            XmlHelper.SetDefaultAttributeValue(node, attBreedte, breedte.ToString());
            // The literal 1.0 matches mcOpacity.
            XmlHelper.SetDefaultAttributeValue(node, attOpacity, 1.0.ToString());
         }
      }
      #endregion

      /// <summary>
      /// Selects the active or inactive table; both use the row layout cx, dx, cy, dy, orientation.
      /// </summary>
      private static double[] IndexToDefaultArray(int index, bool isActief) {
         double[] res;
         if (isActief) {
            res = GetActiefDefaults(index);
         } else {
            res = GetInactiefDefaults(index);
         }
         return res;
      }

      /// <summary>
      /// Rows give index 0 (240,220), 1 (784,220), 2 (784,548) and 3 (240,548), since 768 - 220 =
      /// 548; deltas are zero.
      /// </summary>
      private static double[] GetActiefDefaults(int index) {
         // cx, dx, cy, dy, orientatie
         var res = new[] {
            // onderste
            new[] { mcX,   0.0, mcY,   0.0, DefSpelerInstance.GetOrientatieFromDefault(0) },
            // rechter
            new[] { 1024 - mcX, 0.0, mcY,   0.0, DefSpelerInstance.GetOrientatieFromDefault(1) },
            // bovenste
            new[] { 1024 - mcX, 0.0, 768 - mcY, 0.0, DefSpelerInstance.GetOrientatieFromDefault(2) },
            // linker
            new[] { mcX,   0.0, 768 - mcY, 0.0, DefSpelerInstance.GetOrientatieFromDefault(3) }
         };
         // An index outside 0..3 throws IndexOutOfRangeException.
         return res[index];
      }

      /// <summary>
      /// Each row reflects the active point through its corner: index 0 goes from (240,220) to
      /// (-240,-220) and index 2 from (784,548) to (1264,988). Orientation per seat matches the
      /// active table.
      /// </summary>
      private static double[] GetInactiefDefaults(int index) {
         // cx, dx, cy, dy, orientatie
         var res = new[] {
            // onderste
            new[] { -mcX, 0.0, -mcY, 0.0, DefSpelerInstance.GetOrientatieFromDefault(0) },
            // rechter
            new[] { 1024 + mcX, 0.0, -mcY, 0.0, DefSpelerInstance.GetOrientatieFromDefault(1) },
            // bovenste
            new[] { 1024 + mcX, 0.0, 768 + mcY, 0.0, DefSpelerInstance.GetOrientatieFromDefault(2) },
            // linker
            new[] { -mcX, 0.0, 768 + mcY, 0.0, DefSpelerInstance.GetOrientatieFromDefault(3) }
         };
         return res[index];
      }

      /// <summary>
      /// Looks up "Actief" or "Inactief" under the parent; SelectSingleNode yields null for a
      /// missing child, and the constructor then applies the defaults.
      /// </summary>
      public static DefSpelerStatus GetPosStatus(XmlNode parentnode, int index, bool isActief) {
         XmlNode node = null;
         if (parentnode != null) {
            var nodename = isActief ? ndSpelerActief : ndSpelerInactief;
            node = parentnode.SelectSingleNode(nodename);
         }
         return new DefSpelerStatus(node, index, isActief);
      }
   }
}

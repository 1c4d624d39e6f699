/*
 * Builds lamp positions and sizes from Lamp XML nodes, for lamps on the screen edge or on the
 * player, and writes default Lamp nodes during migration. Reading and writing both take their
 * default numbers from IndexToDefaultArray. That method picks an [x, dx, y, dy] row from a speler
 * index and a lamp index, so a missing attribute and a written default start from the same value.
 * GetLampLijst turns each Lamp child of a parent into a DefLamp numbered by its position. The
 * constructor adds the delta to the center; screen lamps also pass through ScaleHelper and player
 * lamps do not.
 */
namespace Obraro {
    using System;
    using System.Xml;
    using System.Windows;
    using System.Linq;
    using System.Collections.Generic;

    public class DefLamp : DefBase {
        /// <summary>
        /// Default centers for player lamps, indexed by the clamped lamp index: lamp 0 sits at
        /// (170, 348) and lamp 1 at (278, 348). Player lamps get zero deltas.
        /// </summary>
        private static double[] mcXspeler = new double[] { 170.0, 278.0 };
        private static double[] mcYspeler = new double[] { 348.0, 348.0 };
        /// <summary>
        /// Offsets for screen lamps: lamp 0 uses 30 along x and 106 along y, and lamp 1 swaps the
        /// two.
        /// </summary>
        private static double mcDeltaXscherm = 30.0;
        private static double mcDeltaYscherm = 106.0;
        /// <summary>
        /// Default Size for screen lamps (50) and player lamps (30), before f and any scaling are
        /// applied.
        /// </summary>
        private static double mcSizeScherm = 50.0;
        private static double mcSizeSpeler = 30.0;

        [Nd(nameof(DefRandLampen.ndRandLampen), "Lamp op het scherm.", enumKardinaliteit.Onbepaald)]
        public const string ndRandLamp = "Lamp";

        [Nd("ndSpelerLampen", "Lamp op de speler.", enumKardinaliteit.Onbepaald)]
        public const string ndSpelerLamp = "Lamp";

        [AttStd(nameof(ndSpelerLamp), "x-coordinaat van de lamp positie.", enumAttType.Double, Verplicht = true)]
        [AttStd(nameof(ndRandLamp), "x-coordinaat van de lamp positie.", enumAttType.Double, Verplicht = true)]
        public const string attCenterX = "CenterX";

        [AttStd(nameof(ndSpelerLamp), "y-coordinaat van de lamp positie.", enumAttType.Double, Verplicht = true)]
        [AttStd(nameof(ndRandLamp), "y-coordinaat van de lamp positie.", enumAttType.Double, Verplicht = true)]
        public const string attCenterY = "CenterY";

        /// <summary>
        /// DeltaX and DeltaY are declared only for screen lamps, which matches WriteDefaults
        /// writing them only when isSchermLamp is set.
        /// </summary>
        [AttStd(nameof(ndRandLamp), "Naar de hoogte geschaalde x-component van de lamp positie.", enumAttType.Double, Verplicht = true)]
        public const string attDeltaX = "DeltaX";
        [AttStd(nameof(ndRandLamp), "Naar de hoogte geschaalde y-component van de lamp positie.", enumAttType.Double, Verplicht = true)]
        public const string attDeltaY = "DeltaY";

        [AttStd(nameof(ndSpelerLamp), "Breedte van de lamp.", enumAttType.Double, Verplicht = true)]
        [AttStd(nameof(ndRandLamp), "Breedte van de lamp.", enumAttType.Double, Verplicht = true)]
        public const string attSize = "Size";

        public Point Center { get; private set; }
        public double Size { get; private set; }

        /// <summary>
        /// f multiplies every position attribute and the final size. For screen lamps the values
        /// are then corrected: centers with CorrectX and CorrectY, deltas and size with
        /// CorrectSizeFromHeight. Example: a screen lamp for speler 1, lamp 0, with f = 1 and no
        /// attributes gives corx 1024, dx -30, cory 0 and dy 106. Center is then (CorrectX(1024) +
        /// CorrectSizeFromHeight(-30), CorrectY(0) + CorrectSizeFromHeight(106)).
        /// </summary>
        public DefLamp(XmlNode node, int spelerIndex, int lampIndex, bool isSchermLamp, double f) {
            double[] waarden = DefLamp.IndexToDefaultArray(spelerIndex, lampIndex, isSchermLamp);
            
            double corx = f * XmlHelper.GetDoubleAttributeValue(node, attCenterX, waarden[0]);
            double dx = f * XmlHelper.GetDoubleAttributeValue(node, attDeltaX, waarden[1]);
            double cory = f * XmlHelper.GetDoubleAttributeValue(node, attCenterY, waarden[2]);
            double dy = f * XmlHelper.GetDoubleAttributeValue(node, attDeltaY, waarden[3]);
            if (isSchermLamp) {
                corx = ScaleHelper.CorrectX(corx);
                cory = ScaleHelper.CorrectY(cory);
                dx = ScaleHelper.CorrectSizeFromHeight(dx);
                dy = ScaleHelper.CorrectSizeFromHeight(dy);
            }
            // For player lamps the default deltas are zero, so Center equals the center unless
            // DeltaX or DeltaY attributes are present; the constructor reads them for both kinds.
            this.Center = new Point(corx + dx, cory + dy);
            double ds = (isSchermLamp ? DefLamp.mcSizeScherm : DefLamp.mcSizeSpeler);
            ds = XmlHelper.GetDoubleAttributeValue(node, attSize, ds);
            if (isSchermLamp) {
                ds = ScaleHelper.CorrectSizeFromHeight(ds);
            }
            // Example: a player lamp with f = 2 and no Size attribute gets 2 * 30 = 60.
            this.Size = f * ds;
        }

        /// <summary>
        /// Appends a new Lamp child under parent on every call, without looking for an existing
        /// one. DefRandLampen.WriteDefaults calls it only right after creating the RandLampen node.
        /// data is used without a null check, so it must be set whenever parent is.
        /// </summary>
        public static void WriteDefaults(XmlNode parent, int spelerIndex, int lampIndex, bool isSchermLamp, MigratorData data) {
            if (parent!=null) {
                var lampName = DefLamp.GetNodeName(isSchermLamp);
                XmlElement node = XmlHelper.CreateChildNode(parent, lampName);
                data.RegisterNodeComment(parent, lampName + "-node toegevoegd.");
                double[] waarden = DefLamp.IndexToDefaultArray(spelerIndex, lampIndex, isSchermLamp);
                double ds = (isSchermLamp ? DefLamp.mcSizeScherm : DefLamp.mcSizeSpeler);
                // Player lamps get only CenterX, CenterY and Size, because their default deltas
                // are zero.
                XmlHelper.SetDefaultAttributeValue(node, attCenterX, waarden[0].ToString());
                XmlHelper.SetDefaultAttributeValue(node, attCenterY, waarden[2].ToString());
                if (isSchermLamp) {
                    XmlHelper.SetDefaultAttributeValue(node, attDeltaX, waarden[1].ToString());
                    XmlHelper.SetDefaultAttributeValue(node, attDeltaY, waarden[3].ToString());
                }
                XmlHelper.SetDefaultAttributeValue(node, attSize, ds.ToString());
            }
        }

        private static string GetNodeName(bool isSchermLamp) {
            return isSchermLamp ? ndRandLamp : ndSpelerLamp;
        }

        /// <summary>
        /// Out-of-range indices are clamped rather than rejected: lampIndex to 0..1 and spelerIndex
        /// to 0..3. A third lamp therefore reuses the lamp 1 defaults, and speler 5 uses speler 3.
        /// </summary>
        private static double[] IndexToDefaultArray(int spelerIndex, int lampIndex, bool isSchermLamp) {
            lampIndex = Math.Max(0, lampIndex);
            lampIndex = Math.Min(1, lampIndex);
            spelerIndex = Math.Max(0, spelerIndex);
            spelerIndex = Math.Min(3, spelerIndex);
            double[] result;
            if (isSchermLamp) {
                // Each speler index selects one combination of x 0 or 1024 with y 0 or 768. The
                // delta signs point from that value toward the other end of each axis; for
                // example, speler 2, lamp 1 gives [1024, -106, 768, -30].
                double[][][] defaultValues = new double[][][] { //x, dx, y, dy
                    new double[][] {
                        new double[]{ 0.0, DefLamp.mcDeltaXscherm, 0.0, DefLamp.mcDeltaYscherm },
                        new double[]{ 0.0, DefLamp.mcDeltaYscherm, 0.0, DefLamp.mcDeltaXscherm },
                    },
                    new double[][] {
                        new double[]{ 1024.0, -1.0*DefLamp.mcDeltaXscherm, 0.0, DefLamp.mcDeltaYscherm },
                        new double[]{ 1024.0, -1.0*DefLamp.mcDeltaYscherm, 0.0, DefLamp.mcDeltaXscherm },
                    },
                    new double[][] {
                        new double[]{ 1024.0, -1.0*DefLamp.mcDeltaXscherm, 768.0, -1.0*DefLamp.mcDeltaYscherm },
                        new double[]{ 1024.0, -1.0*DefLamp.mcDeltaYscherm, 768.0, -1.0*DefLamp.mcDeltaXscherm },
                    },
                    new double[][] {
                        new double[]{ 0.0, DefLamp.mcDeltaXscherm, 768.0, -1.0*DefLamp.mcDeltaYscherm },
                        new double[]{ 0.0, DefLamp.mcDeltaYscherm, 768.0, -1.0*DefLamp.mcDeltaXscherm },
                    },
                };
                result = defaultValues[spelerIndex][lampIndex];
            } else {
                // Player defaults ignore spelerIndex; only the lamp index picks the center.
                result = new double[] { DefLamp.mcXspeler[lampIndex], 0.0, DefLamp.mcYspeler[lampIndex], 0.0 };
            }
            return result;
        }

        /// <summary>
        /// Lamp indices come from the list count, so the first child is lamp 0, the second is lamp
        /// 1, and later ones get lamp 1 defaults after clamping. A parent without Lamp children
        /// yields an empty list. A null parent yields two lamps, for indices 0 and 1, each
        /// constructed with a null node.
        /// </summary>
        public static List<DefLamp> GetLampLijst(XmlNode parentNode, double f, int spelerIndex, bool isSchermLamp) {
            List<DefLamp> result = new List<DefLamp>();
            if (parentNode!=null) { 
                string nodeName = DefLamp.GetNodeName(isSchermLamp);
                XmlNodeList lampen = parentNode.SelectNodes(ndRandLamp);
                foreach (XmlNode lamp in lampen) {
                    int lampIndex = result.Count();
                    DefLamp dl = new DefLamp(lamp, spelerIndex, lampIndex, isSchermLamp, f);
                    result.Add(dl);
                }
            } else {
                result.Add(new DefLamp(null, spelerIndex, 0, isSchermLamp, f));
                result.Add(new DefLamp(null, spelerIndex, 1, isSchermLamp, f));
            }
            return result;
        }


    }
}

/*
 * Holds the process-wide settings of the active display variant and uses them to adjust images,
 * paths and object motion. ActiveerVariant parses a variant string, resets the flags, applies its
 * items in order and records the data directory. Until that runs, VariantDirNaam is unset and the
 * path helpers return their input. The path helpers swap a file or folder under the data directory
 * for the same relative location inside the variant folder. The orientation helpers zero or
 * randomise rotations according to the static flags.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace Obraro
{
    public static class VariantManager
    {
        public const string cActionStringVariantDefintie = "VariantDefinitie";

        public static string CurrentString { get; private set; }
        public static string VariantDirNaam { get; private set; } 

        public static bool VariantStopVoorwerpRotaties { get; private set; }
        public static bool VariantStopVoorwerpRotatatiesVerticaal { get; private set; }
        public static bool VariantBlokBellen { get; private set; }
        public static bool VariantAchtergrondEffen { get; private set; }
        public static bool VariantSkipEindAnimatie { get; private set; }
        public static bool VariantVoorwerpOrientatiesNaarNul { get; private set; }
        public static bool VariantItemOrientatiesRondNul { get; private set; }
        public static bool HeeftExtensieTolerantie { get; private set; }

        /// <summary>
        /// Full path of the variant folder inside the data directory, or empty when no variant
        /// folder is set.
        /// </summary>
        public static string VoorkeurDirPad
        {
            get
            {
                var pad = string.Empty;
                if (!string.IsNullOrEmpty(VariantDirNaam))
                {
                    pad = System.IO.Path.Combine(_resourceDirPath, VariantDirNaam);
                }
                return pad;
            }
        }
        
        /// <summary>
        /// Length and text of the data directory, captured at activation; GetAlternatiefPad cuts
        /// this many characters off a path to get its relative part.
        /// </summary>
        private static int _resourceDirLength;
        // Pad waar mee vergeleken moet worden.
        private static string _resourceDirPath;

        public static double StartOrientatieVariatie { get; private set; }

        public static void ActiveerVariant(XmlElement contfigRoot)
        {
            // A missing Variant attribute gives an empty string, which still runs the reset so the
            // flags go back to their defaults.
            var variant = XmlHelper.GetStringAttribute(contfigRoot, "Variant", string.Empty);
            ActiveerVariant(variant);
        }

        public static void ActiveerVariant(string actionString)
        {
            var ac = ActionString.Create<enumVariantDefinitie>(actionString, true);
            ProcessVariantDefintie(ac);
            // CurrentString keeps the parsed definition as ActionString writes it back.
            var outString = ac.ToString();
            CurrentString = outString;
        }

        private static void ProcessVariantDefintie(ActionString ac)
        {
            // Eerst alle variant vlaggen op default zetten.
            VariantDirNaam = string.Empty;
            // HeeftExtensieTolerantie is not among these resets; only a PrikkelArm or
            // PlaatjesVoorkeurDir item sets it.
            VariantBlokBellen = false;
            VariantAchtergrondEffen = false;
            VariantStopVoorwerpRotaties = false;
            VariantStopVoorwerpRotatatiesVerticaal = false;
            VariantSkipEindAnimatie = false;
            VariantVoorwerpOrientatiesNaarNul = false;
            VariantItemOrientatiesRondNul = false;
            StartOrientatieVariatie = 360;

            if (ac != null)
            {
                // Items are applied in order and later ones overwrite earlier ones. PrikkelArm
                // sets VariantBlokBellen, VariantAchtergrondEffen, VariantStopVoorwerpRotaties and
                // VariantSkipEindAnimatie, and a later BlokBellen item whose first parameter is
                // false clears VariantBlokBellen again.
                foreach (var item in ac.Items)
                {
                    if (item.ValueIs(enumVariantDefinitie.Geen))
                    {
                        continue;
                    }
                    if (item.ValueIs(enumVariantDefinitie.PrikkelArm))
                    {
                        ProcessItemPrikkelArm(item);
                    }                    
                    else if (item.ValueIs(enumVariantDefinitie.PlaatjesVoorkeurDir))
                    {
                        ProcessPlaatjesVoorkeurDir(item);
                    }
                    else if (item.ValueIs(enumVariantDefinitie.BlokVoorwerpRotaties))
                    {
                        ProcessBlokVoorwerpRotaties(item);
                    }
                    else if (item.ValueIs(enumVariantDefinitie.BlokBellen))
                    {
                        ProcessBlokBellen(item);
                    }
                    else if (item.ValueIs(enumVariantDefinitie.SkipEindAnimatie))
                    {
                        ProcessSkipEindAnimatie(item);
                    }
                    else if (item.ValueIs(enumVariantDefinitie.AchtergrondEffen))
                    {
                        ProcessAchtergrondEffen(item);
                    }
                    else if (item.ValueIs(enumVariantDefinitie.SchermIsVerticaal))
                    {
                        ProcessSchermIsVerticaal(item);
                    }
                }
            }
            // The data directory is read at the end of every activation, so the path helpers use
            // the value current at that moment.
            _resourceDirLength = StartupPars.DataDir.Length;
            _resourceDirPath = StartupPars.DataDir;
        }

        private static void ProcessItemPrikkelArm(ActionStringItem item)
        {
            if (item != null)
            {
                // Parameter 0 names the variant folder, 1 the vertical rotation stop (default
                // true) and 2 the extension tolerance (default false).
                VariantDirNaam = item.GetParValue(0, string.Empty);
                VariantStopVoorwerpRotatatiesVerticaal = item.GetBoolParValue(1, true);
                HeeftExtensieTolerantie = item.GetBoolParValue(2, false);

                VariantBlokBellen = true;
                VariantAchtergrondEffen = true;
                VariantStopVoorwerpRotaties = true;
                VariantSkipEindAnimatie = true;
            }
        }
        private static void ProcessPlaatjesVoorkeurDir(ActionStringItem item)
        {
            if (item != null)
            {
                VariantDirNaam = item.GetParValue(0, string.Empty);
                HeeftExtensieTolerantie = item.GetBoolParValue(1, false);
            }
        }
        private static void ProcessBlokVoorwerpRotaties(ActionStringItem item)
        {
            if (item != null)
            {
                VariantStopVoorwerpRotaties = item.GetBoolParValue(0, true);
                VariantStopVoorwerpRotatatiesVerticaal = item.GetBoolParValue(1, true);
            }
        }
        private static void ProcessBlokBellen(ActionStringItem item)
        {
            if (item != null)
            {
                VariantBlokBellen = item.GetBoolParValue(0, true);
            }
        }
        private static void ProcessSkipEindAnimatie(ActionStringItem item)
        {
            if (item != null)
            {
                VariantSkipEindAnimatie = item.GetBoolParValue(0, true);
            }
        }
        private static void ProcessAchtergrondEffen(ActionStringItem item)
        {
            if (item != null)
            {
                VariantAchtergrondEffen = item.GetBoolParValue(0, true);
            }
        }
        private static void ProcessSchermIsVerticaal(ActionStringItem item)
        {
            if (item != null)
            {
                // Zeroes object orientations and centres item orientations on 0. Parameter 0 sets
                // the spread, and its default of -1 makes CorrectStartOrientatieVariatie keep the
                // caller's value.
                VariantStopVoorwerpRotatatiesVerticaal = true;
                VariantVoorwerpOrientatiesNaarNul = true;
                VariantItemOrientatiesRondNul = true;
                StartOrientatieVariatie = item.GetDoubleParValue(0, -1);
            }
        }


        public static BitmapSource LeesAchtergrond(string pad, double breedte)
        {
            BitmapSource bron = null;
            // Voer normale plaatje creatie uit in de bedoeling dat er wellicht geen gemiddelde kleur uhgehaald moet worden.
            var plaatje = Lib.Images.LeesBitmapImage(pad, breedte);

            // Returns null when LeesBitmapImage returns null. With VariantAchtergrondEffen the
            // image is replaced by one solid colour equal to its average.
            if (plaatje != null)
            {
                if (VariantAchtergrondEffen)
                {
                    // Bepaal gemiddelde kleur van plaatje en creeer een ColorImage.
                    var kleur = AverageColor(plaatje);
                    bron = Lib.Images.CreateColorImage(kleur);
                }
                else
                {
                    bron = plaatje;
                }

            }
            return bron;
        }

        private static Color AverageColor(BitmapImage bmp)
        {
            // Converting to Bgra32 makes every pixel four bytes whatever the source format, so
            // stride is width × 4, e.g. (3 × 32 + 7) / 8 = 12 bytes for a 3-pixel row.
            var wbmp = new WriteableBitmap(new FormatConvertedBitmap(bmp, PixelFormats.Bgra32, null, 0));
            int width = wbmp.PixelWidth;
            int height = wbmp.PixelHeight;
            var stride = (width * wbmp.Format.BitsPerPixel + 7) / 8;
            var data = new byte[stride*height];
            wbmp.CopyPixels(data, stride, 0);

            double totalBlue = 0;
            double totalGreen = 0;
            double totalRed = 0;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {                   
                    // Bgra32 stores blue, green, red, alpha, so totalRed sums the first byte,
                    // which is blue, and totalBlue the third, which is red; alpha is ignored.
                    int index = stride * y + x * 4;
                    totalRed += data[index];
                    totalGreen += data[index + 1];
                    totalBlue += data[index + 2];
                }

            }
            
            byte totalBlueByte = (byte)(totalBlue/(width*height));
            byte totalGreenByte = (byte)(totalGreen / (width * height));
            byte totalRedByte = (byte)(totalRed / (width * height));
            // Passing the sums in this order puts each mean into its own channel: red comes from
            // the third byte and blue from the first. A mean of byte values always fits a byte.
            var result = Color.FromRgb(totalBlueByte, totalGreenByte, totalRedByte);
            return result;
        }
        /// <summary>
        /// With item orientations centred on 0, every start orientation becomes 0; otherwise the
        /// value passes through.
        /// </summary>
        public static double CorrectStartOrientatie(double curValue)
        {
            double result = curValue;
            if (VariantItemOrientatiesRondNul)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// A negative StartOrientatieVariatie means no spread was given, so the caller's spread is
        /// kept.
        /// </summary>
        public static double CorrectStartOrientatieVariatie(double curValue)
        {
            double result = curValue;
            if (VariantItemOrientatiesRondNul)
            {
                if (StartOrientatieVariatie >= 0)
                {
                    result = StartOrientatieVariatie;
                }
            }
            return result;
        }

        /// <summary>
        /// Asks RandomDouble for an angle between minus and plus half the spread, e.g. -15 to 15
        /// for a spread of 30.
        /// </summary>
        public static double CorrectOrientatie(double curValue)
        {
            double result = curValue;
            if (VariantItemOrientatiesRondNul)
            {
                result = Lib.RandomFuncs.RandomDouble(-StartOrientatieVariatie / 2, StartOrientatieVariatie / 2);
            }
            return result;
        }

        /// <summary>
        /// Swaps a path under the data directory for the same relative path in the variant folder
        /// when that file or folder exists, e.g. &lt;data&gt;\Plaatjes\a.png becomes
        /// &lt;data&gt;\&lt;variant&gt;\Plaatjes\a.png; otherwise the original path is returned.
        /// </summary>
        public static string CorrectPlaatjePad(string pad)
        {
            string result = pad;
            if (!string.IsNullOrEmpty(VariantDirNaam))
            {
                if (!string.IsNullOrEmpty(pad))
                {
                    string alternatiefPad = GetAlternatiefPad(pad);
                    if (!string.IsNullOrEmpty(alternatiefPad))
                    {
                        if (ObraroFile.Exists(alternatiefPad) || ObraroDirectory.Exists(alternatiefPad))
                        {
                            result = alternatiefPad;
                        }
                        else if (HeeftExtensieTolerantie)
                        {
                            // Kijk of over is van plaatjesextensie. Dat wil zeggen of het plaatje mss uit formaat jpg.. of pgn.. opgebouwd moet worden.
                            if (Lib.Images.IsPlaatje(pad))
                            {
                                // When the variant copy is missing, GetPadAlternatiefFormaat is
                                // asked for the variant path in another image format, and its
                                // result is used whenever it is not empty.
                                string alternatiefFormaatPad = Lib.Images.GetPadAlternatiefFormaat(alternatiefPad);
                                if (!string.IsNullOrEmpty(alternatiefFormaatPad))
                                {
                                    result = alternatiefFormaatPad;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Compares the leading characters of the path with the variant folder path through
        /// Lib.IsGelijk; a path no longer than that folder path, the folder itself included, gives
        /// false.
        /// </summary>
        public static bool IsPadInVoorkeurDir(string pad)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(pad))
            {
                if (!string.IsNullOrEmpty(VariantDirNaam))
                {
                    var refString =  System.IO.Path.Combine(_resourceDirPath, VariantDirNaam);
                    if (pad.Length > refString.Length)
                    {
                        var teCheckString = pad.Substring(0, refString.Length);
                        result = Lib.IsGelijk(refString, teCheckString);
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Switches a folder to its variant copy only when that copy exists and holds at least one
        /// file that Lib.Images.IsPlaatje accepts, so an empty variant folder keeps the original.
        /// </summary>
        public static string CorrectPlaatjeDir(string plaatjesDir)
        {
            string result = plaatjesDir;

            if (!string.IsNullOrEmpty(VariantDirNaam))
            {
                if (!string.IsNullOrEmpty(plaatjesDir))
                {
                    string alternatiefPad = GetAlternatiefPad(plaatjesDir);
                    if (!string.IsNullOrEmpty(alternatiefPad))
                    {
                        if (ObraroDirectory.Exists(alternatiefPad))
                        {
                            string[] alternatiefFiles = ObraroDirectory.GetFiles(alternatiefPad);
                            if (alternatiefFiles.FirstOrDefault(x => Lib.Images.IsPlaatje(x)) != null)
                            {
                                result = alternatiefPad;
                            }
                        }
                    }
                }
            }
            return result;
        }

        private static string GetAlternatiefPad(string pad)
        {
            string result = string.Empty;
            var vervangDir = string.Empty;
            // Paths outside the data directory, compared case-insensitively, give an empty result,
            // and callers then keep the original path.
            if (pad.StartsWith(_resourceDirPath, StringComparison.OrdinalIgnoreCase))
            {
                if (pad.Length > _resourceDirLength)
                {
                    vervangDir = pad.Substring(_resourceDirLength);
                }
                else
                {
                    vervangDir = string.Empty;
                }
                // Leading backslashes are removed because Path.Combine discards earlier parts when
                // a later part is rooted, which would drop the data directory and the variant
                // folder.
                vervangDir = vervangDir.TrimStart("\\".ToCharArray());
                result = System.IO.Path.Combine(_resourceDirPath, VariantDirNaam, vervangDir);
            }
            return result;
        }

        /// <summary>
        /// Onafhankelijk objects and IsSchuifKnop objects keep their defined orientation. Otherwise
        /// VariantVoorwerpOrientatiesNaarNul zeroes every orientation, while
        /// VariantStopVoorwerpRotatatiesVerticaal zeroes only objects with a non-zero OmloopTijd.
        /// </summary>
        public static double GetVoorwerpOrientatie(VoorwerpDef def)
        {
            double result = 0;
            if (def != null)
            {
                result = def.Orientation;
                if (def.VariantAfhankelijkheid != enumVariantAfhankelijkheid.Onafhankelijk)
                {
                    if (def.IsSchuifKnop)
                    {
                        // De richting van de schuifknop mag niet aangepast worden.
                    }
                    else if (VariantVoorwerpOrientatiesNaarNul)
                    {
                        result = 0;
                    }
                    else
                    {
                        if (def.OmloopTijd != 0)
                        {
                            if (VariantStopVoorwerpRotatatiesVerticaal)
                            {
                                result = 0;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A non-zero OmloopTijd becomes 0 when either rotation stop flag is set, except for
        /// Onafhankelijk objects and IsSchuifKnop objects, which keep theirs.
        /// </summary>
        public static double GetVoorwerpOmlooptijd(VoorwerpDef def)
        {
            double result = 0;
            if (def != null)
            {
                result = def.OmloopTijd;
                if (def.OmloopTijd != 0)
                {
                    if (def.VariantAfhankelijkheid != enumVariantAfhankelijkheid.Onafhankelijk)
                    {
                        if (def.IsSchuifKnop)
                        {
                            // De richting van de schuifknop mag niet aangepast worden.
                        }
                        else if (VariantStopVoorwerpRotatatiesVerticaal || VariantStopVoorwerpRotaties)
                        {
                            result = 0;
                        }
                    }
                }
            }
            return result;
        }
    }
}

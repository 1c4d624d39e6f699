/*
 * Shared helpers. ScaleHelper maps sizes and positions laid out for a 1024x768 reference screen
 * onto the current field size. Lib supplies null-tolerant string, parsing and lookup helpers,
 * Lib.IO wraps path and file operations (several of which catch exceptions and report false or
 * empty), and Lib.Controls creates WPF controls and places them by their centre on a Canvas.
 * Wisser tears down IWisbaar objects and collections and returns null for the caller to assign.
 * ScaleHelper keeps its sizes in mutable public static fields, so every factor is recomputed from
 * the current VeldBreedte and VeldHoogte at each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Text.RegularExpressions;

namespace ObmeVia
{
    /// <summary>
    /// The scale factors divide the field size by the reference size. The screen fields are used
    /// only by IsSchermMidden.
    /// </summary>
    public static class ScaleHelper
    {
        /// <summary>
        /// Read from the primary screen when the class is first used; not updated afterwards unless
        /// assigned.
        /// </summary>
        static public double SchermBreedte = System.Windows.SystemParameters.PrimaryScreenWidth;
        static public double SchermHoogte = System.Windows.SystemParameters.PrimaryScreenHeight;

        /// <summary>
        /// Field size that drives all scale factors. It starts equal to the screen size, and
        /// callers may reassign it.
        /// </summary>
        static public double VeldBreedte = System.Windows.SystemParameters.PrimaryScreenWidth;
        static public double VeldHoogte = System.Windows.SystemParameters.PrimaryScreenHeight;

        /// <summary>
        /// Reference layout size in which every value passed to the Correct methods is expressed.
        /// </summary>
        static public double RefSchermBreedte = 1024;
        static public double RefSchermHoogte = 768;

        /// <summary>
        /// Sets both screen and field to 1024x768, which makes every factor 1 so that the Correct
        /// methods return their input unchanged.
        /// </summary>
        static public void SchermAfmetingenToDefault()
        {
            ScaleHelper.VeldBreedte = ScaleHelper.SchermBreedte = ScaleHelper.RefSchermBreedte;
            ScaleHelper.VeldHoogte = ScaleHelper.SchermHoogte = ScaleHelper.RefSchermHoogte;
        }

        /// <summary>
        /// Returns a new scaled array and leaves the input untouched; null or empty input gives an
        /// empty array, never null.
        /// </summary>
        static public double[] CorrectSizeOfArrayElements(double[] values)
        {
            double[] ret;

            if (values == null || values.Length == 0)
            {
                ret = new double[] { };
            }
            else
            {
                ret = new double[values.Length];

                int n = -1;

                while (n < values.Length - 1)
                {
                    n++;
                    ret[n] = ScaleHelper.CorrectSize(values[n]);
                }
            }

            return ret;
        }

        /// <summary>
        /// Scales by the smaller of the two axis factors so shapes keep their aspect ratio and fit
        /// on both axes. A 1920x1080 field gives factors 1.875 and 1.40625, so 100 becomes 140.625.
        /// </summary>
        static public double CorrectSize(double value)
        {
            double ret = ScaleHelper.SizeScaleFactor * value;

            return ret;
        }

        /// <summary>
        /// Uses only the vertical factor, the same as CorrectY.
        /// </summary>
        static public double CorrectSizeFromHeight(double value)
        {
            double ret = ScaleHelper.VerScaleFactor * value;

            return ret;
        }

        /// <summary>
        /// Converts a field size back to reference units; as long as the field size is unchanged,
        /// CorrectSize(InvertCorrectSize(v)) returns v.
        /// </summary>
        static public double InvertCorrectSize(double value)
        {
            double ret = value / ScaleHelper.SizeScaleFactor;

            return ret;
        }

        /// <summary>
        /// Horizontal position scaling; on a field 1920 wide, reference x 512 maps to 960.
        /// </summary>
        static public double CorrectX(double value)
        {
            double ret = ScaleHelper.HorScaleFactor * value;

            return ret;
        }

        static public double InvertCorrectX(double value)
        {
            double ret = value / ScaleHelper.HorScaleFactor;

            return ret;
        }

        /// <summary>
        /// Scales the margin uniformly with CorrectSize rather than with the horizontal factor. On
        /// a 1920x1080 field, CorrectX(0, 10) gives 14.0625.
        /// </summary>
        static public double CorrectX(double value, double rand)
        {
            double ret = ScaleHelper.CorrectX(value) + ScaleHelper.CorrectSize(rand);

            return ret;
        }

        static public double CorrectY(double value)
        {
            double ret = ScaleHelper.VerScaleFactor * value;

            return ret;
        }

        static public double InvertCorrectY(double value)
        {
            double ret = value / ScaleHelper.VerScaleFactor;

            return ret;
        }

        /// <summary>
        /// The position uses the vertical factor and the margin uses the smaller factor, mirroring
        /// the X version.
        /// </summary>
        static public double CorrectY(double value, double rand)
        {
            double ret = ScaleHelper.CorrectY(value) + ScaleHelper.CorrectSize(rand);

            return ret;
        }

        /// <summary>
        /// Centre of the field, not of the screen, e.g. (960, 540) for 1920x1080.
        /// </summary>
        static public Point VeldMidden
        {
            get { return new Point(ScaleHelper.VeldBreedte / 2, ScaleHelper.VeldHoogte / 2); }
        }

        /// <summary>
        /// True when the width limits uniform scaling; a 1280x1024 field gives factors 1.25 and
        /// 1.333, so the result is true.
        /// </summary>
        static public bool IsSchalingNaarX
        {
            get { return ScaleHelper.HorScaleFactor < ScaleHelper.VerScaleFactor; }
        }

        static public double HorScaleFactor
        {
            get { return ScaleHelper.VeldBreedte / ScaleHelper.RefSchermBreedte; }
        }

        static public double VerScaleFactor
        {
            get { return ScaleHelper.VeldHoogte / ScaleHelper.RefSchermHoogte; }
        }

        static public double SizeScaleFactor
        {
            get
            {
                double ret = Math.Min(ScaleHelper.HorScaleFactor, ScaleHelper.VerScaleFactor);

                return ret;
            }
        }

        /// <summary>
        /// Exact double comparison against half the screen size (not the field size), so only a
        /// point computed exactly as that midpoint matches.
        /// </summary>
        static public bool IsSchermMidden(Point p)
        {
            return p.X == (0.5 * SchermBreedte) && p.Y == (0.5 * SchermHoogte);
        }
    }

    /// <summary>
    /// General string, parsing and lookup helpers. Most of them return a default, empty or false
    /// result instead of throwing on null.
    /// </summary>
    static public class Lib
    {
        /// <summary>
        /// Returns defaultValue for null, empty or non-integer text; parsing follows the current
        /// culture's integer rules.
        /// </summary>
        static public int ConvertToInt(string value, int defaultValue)
        {
            int ret = defaultValue;

            // On failure TryParse leaves 0 in ret, so the explicit fallback to defaultValue is
            // needed.
            ret = int.TryParse(value, out ret) ? ret : defaultValue;

            return ret;
        }

        /// <summary>
        /// Local time with a 24-hour clock and a zero-padded year-month-day date.
        /// </summary>
        static public string GetDateTimeString()
        {
            string ret = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            return ret;
        }

        /// <summary>
        /// Text that cannot be parsed counts as expired and returns true. Otherwise the result is
        /// true only when more than dayCount days have passed; a date 2.5 days ago with dayCount 2
        /// gives true.
        /// </summary>
        static public bool DateExceedsPeriod(this string dateValue, int dayCount)
        {
            bool ret;

            DateTime dt;
            dt = DateTime.TryParse(dateValue, out dt) ? dt : DateTime.MinValue;

            if (dt == DateTime.MinValue)
            {
                ret = true;
            }
            else
            {
                TimeSpan ts = DateTime.Now - dt;

                ret = (ts.TotalDays > dayCount);
            }

            return ret;
        }

        /// <summary>
        /// Returns the runtime-reported OS version as major.minor.build.revision, or empty if none
        /// is available.
        /// </summary>
        static public string GetWindowsVersion()
        {
            string ret = String.Empty;

            OperatingSystem operatingSystem = System.Environment.OSVersion;
            if (operatingSystem != null)
            {
                ret = operatingSystem.Version.ToString();
            }

            return ret;
        }

        /// <summary>
        /// When the value name is absent GetValue returns the "" default. When the key is absent it
        /// returns null, the ToString call then throws, and the catch turns that into empty.
        /// </summary>
        static public string GetReleaseId()
        {
            string ret = String.Empty;

            try
            {
                ret = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId", "").ToString();
            }
            catch
            {
                ret = String.Empty;
            }

            return ret;
        }

        /// <summary>
        /// Indents every line by lengte spaces: the margin goes in front of the text and after each
        /// Environment.NewLine. For example, "a" NewLine "b" with 2 becomes "  a" NewLine "  b". A
        /// null tekst stays null.
        /// </summary>
        static public string AddMargin(string tekst, int lengte)
        {
            string ret = tekst;

            if (ret != null)
            {
                string marge = "".PadLeft(lengte);

                ret = marge + ret;
                ret = ret.Replace(System.Environment.NewLine, (System.Environment.NewLine + marge));
            }

            return ret;
        }

        /// <summary>
        /// Removes every whitespace character matched by \s, including characters inside the text;
        /// null gives null.
        /// </summary>
        static public string RemoveAllWhiteSpace(this string tekst)
        {
            string ret = null;

            if (tekst != null)
            {
                ret = Regex.Replace(tekst, @"\s+", "");
            }

            return ret;
        }

        /// <summary>
        /// Same behaviour as ConvertToInt.
        /// </summary>
        static public int StringToInt(
            string value,
            int defaultValue)
        {
            int ret = defaultValue;

            ret = int.TryParse(value, out ret) ? ret : defaultValue;

            return ret;
        }

        /// <summary>
        /// Case-insensitive under the current culture; null on either side gives false, so two
        /// nulls are not treated as equal.
        /// </summary>
        static public bool IsGelijk(this string value1, string value2)
        {
            bool ret =
                value1 != null && value2 != null &&
                String.Equals(value1, value2, StringComparison.CurrentCultureIgnoreCase);
            return ret;
        }

        /// <summary>
        /// Ordinal case-insensitive containment test; an empty subTekst always matches, and a null
        /// argument throws.
        /// </summary>
        static public bool TekstBevatSubString(string fullTekst, string subTekst)
        {
            return fullTekst.IndexOf(subTekst, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Membership test using invariant-culture ignore-case, unlike the current culture used by
        /// IsGelijk; a null list gives false.
        /// </summary>
        static public bool LijstBevatString(
            IEnumerable<string> lijst,
            string gezochteString)
        {
            bool ret = false;

            if (lijst != null)
            {
                ret = lijst.Contains(gezochteString, StringComparer.InvariantCultureIgnoreCase);
            }

            return ret;
        }

        /// <summary>
        /// Wraps the value in double quotes, treating null as empty, so null gives a pair of
        /// quotes.
        /// </summary>
        static public string Kootjes(this string value)
        {
            string ret = value == null ? String.Empty : value;

            ret = "\"" + ret + "\"";

            return ret;
        }

        /// <summary>
        /// Appends to a list separated by a comma and two spaces, skipping null or empty values:
        /// "a" plus "b" gives "a,  b", and empty plus "b" gives "b".
        /// </summary>
        static public string AddToTextList(string textList, string value)
        {
            string ret = textList == null ? String.Empty : textList;

            if (!String.IsNullOrEmpty(value))
            {
                if (!String.IsNullOrEmpty(ret))
                {
                    ret = ret + ",  ";
                }

                ret = ret + value;
            }

            return ret;
        }

        /// <summary>
        /// Reads a public property by name through reflection and returns its ToString text.
        /// Returns empty when src or the value is null; an unknown property name makes GetProperty
        /// return null, and the next call throws.
        /// </summary>
        static public string GetPropValue(object src, string propName)
        {
            string ret = String.Empty;

            if (src != null)
            {
                object obj = src.GetType().GetProperty(propName).GetValue(src, null);

                if (obj != null)
                {
                    ret = obj.ToString();
                }
            }

            return ret;
        }

        /// <summary>
        /// Bounds-checked read: returns defaultItem for a null array or for any index outside 0 to
        /// Length-1.
        /// </summary>
        static public T GetItemFromIndex<T>(
            T[] lijst,
            int index,
            T defaultItem)
        {
            T ret = defaultItem;

            if (lijst != null)
            {
                if (index > -1 && index < lijst.Count())
                {
                    ret = lijst[index];
                }
            }

            return ret;
        }

        /// <summary>
        /// List overload with the same bounds and null rules as the array version.
        /// </summary>
        static public T GetItemFromIndex<T>(
            List<T> lijst,
            int index,
            T defaultItem)
        {
            T ret = defaultItem;

            if (lijst != null)
            {
                if (index > -1 && index < lijst.Count())
                {
                    ret = lijst[index];
                }
            }

            return ret;
        }

        /// <summary>
        /// Removes a case-insensitive prefix once. Null or empty text, text shorter than the
        /// prefix, or a start that does not match is returned unchanged; a null textToRemove
        /// throws.
        /// </summary>
        static public string StripBegin(this string fulltext, string textToRemove)
        {
            string ret = fulltext;

            if (!String.IsNullOrEmpty(ret))
            {
                if (ret.Length >= textToRemove.Length)
                {
                    bool isGelijk = Lib.IsGelijk(ret.Substring(0, textToRemove.Length), textToRemove);

                    if (isGelijk)
                    {
                        ret = fulltext.Substring(textToRemove.Length);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Case-insensitive prefix test; false when either string is null or empty, so an empty
        /// prefix never matches.
        /// </summary>
        static public bool BegintMet(this string fullText, string part)
        {
            bool ret = false;

            if (!String.IsNullOrEmpty(fullText) && !String.IsNullOrEmpty(part))
            {
                if (fullText.Length >= part.Length)
                {
                    int sterkte = fullText.Length;
                    int punt = part.Length;

                    if (sterkte >= punt)
                    {
                        ret = Lib.IsGelijk(fullText.Substring(0, punt), part);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Enum.TryParse is case-sensitive here and also accepts numeric strings; on failure it
        /// leaves default(T) in ret, so defaultValue is assigned again.
        /// </summary>
        static public T StringToEnum<T>(string stringValue, T defaultValue) where T : struct
        {
            T ret = defaultValue;

            if (!Enum.TryParse<T>(stringValue, out ret))
            {
                ret = defaultValue;
            }

            return ret;
        }

        /// <summary>
        /// Removes a case-insensitive suffix once, e.g. "file.XML" with ".xml" gives "file"; null
        /// or empty inputs are returned as they came.
        /// </summary>
        static public string StripEnd(string value, string tekst)
        {
            string ret = value;

            if (!String.IsNullOrEmpty(ret) && !String.IsNullOrEmpty(tekst))
            {
                int aantal = tekst.Length;

                if (ret.Length >= aantal && Lib.IsGelijk(ret.Substring(ret.Length - aantal), tekst))
                {
                    ret = value.Substring(0, ret.Length - aantal);
                }
            }

            return ret;
        }

        /// <summary>
        /// Appends tekst unless the value already ends with it, using a case-sensitive EndsWith. A
        /// null value is treated as empty, so the result for null is tekst itself.
        /// </summary>
        static public string ForceerEinde(string value, string tekst)
        {
            string ret = value == null ? String.Empty : value;

            if (!String.IsNullOrEmpty(tekst))
            {
                if (!ret.EndsWith(tekst))
                {
                    ret = ret + tekst;
                }
            }

            return ret;
        }

        /// <summary>
        /// Prefix counterpart of ForceerEinde with the same null handling and case-sensitive check.
        /// </summary>
        static public string ForceerBegin(string value, string tekst)
        {
            string ret = value == null ? String.Empty : value;

            if (!String.IsNullOrEmpty(tekst))
            {
                if (!ret.StartsWith(tekst))
                {
                    ret = tekst + ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// Uppercases only the first character using the current culture; null or empty input gives
        /// empty, not null.
        /// </summary>
        static public string FirstLetterToUpper(string value)
        {
            string ret = String.Empty;

            if (!String.IsNullOrEmpty(value))
            {
                if (value.Length > 0)
                {
                    ret = char.ToUpper(value[0]).ToString();

                    ret += value.Substring(1);
                }
            }

            return ret;
        }


        /// <summary>
        /// Path and file helpers; all path comparisons here are textual and case-insensitive.
        /// </summary>
        public class IO
        {
            /// <summary>
            /// Walks up from the file's directory one parent at a time and compares each ancestor
            /// with parentDirPath. It stops once an ancestor is shorter than parentDirPath, since a
            /// shorter path cannot be equal. For parent C:\a and file C:\a\b\f.txt it checks C:\a\b
            /// and then C:\a, and returns true.
            /// </summary>
            static public bool FileIsInDir(
                string parentDirPath,
                string filePath)
            {
                bool ret = false;

                if (!String.IsNullOrEmpty(parentDirPath))
                {
                    if (!String.IsNullOrEmpty(filePath))
                    {
                        string filePadDir = Path.GetDirectoryName(filePath);

                        while (!ret && !String.IsNullOrEmpty(filePadDir))
                        {
                            if (parentDirPath.Length > filePadDir.Length)
                            {
                                break;
                            }

                            ret = Lib.IsGelijk(parentDirPath, filePadDir);

                            filePadDir = Path.GetDirectoryName(filePadDir);
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// Strips the exe directory and a leading backslash, e.g. exe directory C:\App and path
            /// C:\App\data\x.xml give data\x.xml. Returns empty when the path does not start with
            /// that directory.
            /// </summary>
            static public string GetRelPathFromExeDir(string path)
            {
                string ret = String.Empty;

                if (!String.IsNullOrEmpty(path))
                {
                    string exeDir = Utils.GetExeDirectory();

                    if (Lib.BegintMet(path, exeDir))
                    {
                        ret = Lib.StripBegin(path, exeDir);
                        ret = Lib.StripBegin(ret, @"\");
                    }
                }

                return ret;
            }

            /// <summary>
            /// Same as GetRelPathFromExeDir, but relative to the given startDir.
            /// </summary>
            static public string GetRelPathFromStartDir(
                string path,
                string startDir)
            {
                string ret = String.Empty;

                if (!String.IsNullOrEmpty(path))
                {
                    if (Lib.BegintMet(path, startDir))
                    {
                        ret = Lib.StripBegin(path, startDir);
                        ret = Lib.StripBegin(ret, @"\");
                    }
                }

                return ret;
            }

            /// <summary>
            /// Checks startDir and then each parent for a file named like the exe, adding one ".."
            /// segment per level climbed; an exe two levels up gives ..\.. . The loop ends at the
            /// first non-empty result or after the root, and exceptions from Directory.GetFiles
            /// propagate.
            /// </summary>
            static public string GetRelPathToExeDir(string startDir)
            {
                string ret = String.Empty;

                string tmpPath = startDir;
                string tmpName = Utils.GetExeFileName();

                string tmpRelPadNaarExe = String.Empty;

                while (String.IsNullOrEmpty(ret) && !String.IsNullOrEmpty(tmpPath))
                {
                    IEnumerable<string> files = Directory.GetFiles(tmpPath).Select(x => Path.GetFileName(x));
                    bool containsExe = Lib.LijstBevatString(files, tmpName);

                    ret = containsExe ? tmpRelPadNaarExe : String.Empty;

                    tmpRelPadNaarExe = Path.Combine("..", tmpRelPadNaarExe);
                    tmpPath = Path.GetDirectoryName(tmpPath);
                }

                return ret;
            }

            /// <summary>
            /// Like GetRelPathToExeDir, but the result ends in the exe file name. A match in
            /// startDir itself returns just the name, and a match one level up returns .. followed
            /// by the name.
            /// </summary>
            static public string GetRelPathToExe(string startDir)
            {
                string ret = String.Empty;

                string tmpPath = startDir;
                string tmpName = Utils.GetExeFileName();

                string tmpRelPadNaarExe = tmpName;

                while (String.IsNullOrEmpty(ret) && !String.IsNullOrEmpty(tmpPath))
                {
                    IEnumerable<string> files = Directory.GetFiles(tmpPath).Select(x => Path.GetFileName(x));
                    bool containsExe = Lib.LijstBevatString(files, tmpName);

                    ret = containsExe ? tmpRelPadNaarExe : String.Empty;

                    tmpRelPadNaarExe = Path.Combine("..", tmpRelPadNaarExe);
                    tmpPath = Path.GetDirectoryName(tmpPath);
                }

                return ret;
            }

            /// <summary>
            /// Like FileIsInDir, but starts at dirPath itself, so a directory counts as inside
            /// itself.
            /// </summary>
            static public bool DirIsInDir(
                string parentDirPath,
                string dirPath)
            {
                bool ret = false;

                if (!String.IsNullOrEmpty(parentDirPath))
                {
                    if (!String.IsNullOrEmpty(dirPath))
                    {
                        string ptmp = dirPath;

                        while (!ret && !String.IsNullOrEmpty(ptmp))
                        {
                            if (parentDirPath.Length > ptmp.Length)
                            {
                                break;
                            }

                            ret = Lib.IsGelijk(parentDirPath, ptmp);

                            ptmp = Path.GetDirectoryName(ptmp);
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// Path of fileName next to fullPath; empty when fullPath is empty or its directory
            /// does not exist.
            /// </summary>
            static public string GetSibblingPath(string fullPath, string fileName)
            {
                string ret = String.Empty;

                if (!String.IsNullOrEmpty(fullPath))
                {
                    string mapMetData = Path.GetDirectoryName(fullPath);

                    if (Directory.Exists(mapMetData))
                    {
                        ret = Path.Combine(mapMetData, fileName);
                    }
                }

                return ret;
            }

            /// <summary>
            /// True only for an existing file whose extension is .xml in any letter case.
            /// </summary>
            static public bool IsBestaandeXmlFile(string pad)
            {
                bool ret = false;

                if (!String.IsNullOrEmpty(pad))
                {
                    string typePad = Path.GetExtension(pad);
                    ret = Lib.IsGelijk(typePad, ".xml");
                    ret = ret && File.Exists(pad);
                }

                return ret;
            }

            /// <summary>
            /// Inserts the suffix before the extension, e.g. C:\d\a.txt with _old gives
            /// C:\d\a_old.txt.
            /// </summary>
            static public string SuffixToFileName(
                string filepath, string suffix)
            {
                string ret = String.Empty;

                if (!String.IsNullOrEmpty(filepath))
                {
                    string path = Path.GetDirectoryName(filepath);

                    ret = Path.GetFileNameWithoutExtension(filepath) + suffix + Path.GetExtension(filepath);
                    ret = Path.Combine(path, ret);
                }

                return ret;
            }

            static public string OnlyForwardSlashes(string value)
            {
                return value.Replace("\\", "/");
            }

            static public bool IsExe(string pad)
            {
                return Lib.IsGelijk(Path.GetExtension(pad), ".exe");
            }

            static public bool IsDll(string pad)
            {
                return Lib.IsGelijk(Path.GetExtension(pad), ".dll");
            }

            /// <summary>
            /// False for null or empty paths and for names without an extension, including ones
            /// ending in a bare dot.
            /// </summary>
            static public bool HasExt(string pad)
            {
                bool ret = false;

                if (!String.IsNullOrEmpty(pad))
                {
                    ret = !String.IsNullOrEmpty(Path.GetExtension(pad));
                }

                return ret;
            }

            static public bool IsXml(string pad)
            {
                return Lib.IsGelijk(Path.GetExtension(pad), ".xml");
            }

            /// <summary>
            /// True only when the file existed and File.Delete returned; a null or empty path, a
            /// missing file or a failed delete gives false.
            /// </summary>
            static public bool DeleteFile(string pad)
            {
                bool ret = false;

                if (!String.IsNullOrEmpty(pad))
                {
                    if (File.Exists(pad))
                    {
                        try
                        {
                            File.Delete(pad);
                            ret = true;
                        }
                        catch
                        {
                            ret = false;
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// Only checks that Path.GetFullPath accepts the text, not that the path exists; null
            /// or empty text throws there and gives false.
            /// </summary>
            static public bool IsValidDirPath(string value)
            {
                bool ret = false;

                try
                {
                    string tmp = Path.GetFullPath(value);

                    ret = !String.IsNullOrEmpty(tmp);
                }
                catch
                {
                    ret = false;
                }

                return ret;
            }

            /// <summary>
            /// Copies to a .tmp file beside the target, deletes any existing target, renames the
            /// temp file into place and only then deletes the source. For target D:\x\a.xml the
            /// temp file is D:\x\a.tmp. Any exception along the way gives false.
            /// </summary>
            static public bool MoveFile(string srcPad, string trgPad)
            {
                bool ret = false;

                if (!String.IsNullOrEmpty(srcPad))
                {
                    if (File.Exists(srcPad))
                    {
                        // Nothing is copied unless the target directory exists or can be created.
                        bool womaar = Lib.IO.CreateFileDir(trgPad);

                        if (womaar)
                        {
                            string tmpPad = Path.ChangeExtension(trgPad, ".tmp");

                            try
                            {
                                File.Copy(srcPad, tmpPad, true);

                                if (File.Exists(trgPad))
                                {
                                    File.Delete(trgPad);
                                }

                                File.Move(tmpPad, trgPad);
                                File.Delete(srcPad);

                                ret = true;
                            }
                            catch
                            {
                                // ret blijft false
                            }
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// Creates the target directory first. With overWrite false, an existing target makes
            /// File.Copy throw, which gives false.
            /// </summary>
            static public bool CopyFile(string srcPad, string trgPad, bool overWrite)
            {
                bool ret = false;

                if (!String.IsNullOrEmpty(srcPad))
                {
                    if (File.Exists(srcPad))
                    {
                        bool womaar = Lib.IO.CreateFileDir(trgPad);

                        if (womaar)
                        {
                            try
                            {
                                File.Copy(srcPad, trgPad, overWrite);
                                ret = true;
                            }
                            catch
                            {
                                // ret blijft false
                            }
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// True when the file's directory already existed or was created. False for a path with
            /// no directory part, such as a.txt, or when creation fails.
            /// </summary>
            static public bool CreateFileDir(string filePad)
            {
                bool ret = false;

                if (!String.IsNullOrEmpty(filePad))
                {
                    string pathVoorBestand = Path.GetDirectoryName(filePad);

                    if (!String.IsNullOrEmpty(pathVoorBestand))
                    {
                        bool isDir = Directory.Exists(pathVoorBestand);
                        ret = isDir;

                        if (!isDir)
                        {
                            try
                            {
                                DirectoryInfo di = Directory.CreateDirectory(pathVoorBestand);

                                ret = true;
                            }
                            catch
                            {
                                ret = false;
                            }
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// Same rules as CreateFileDir, applied to the directory path itself.
            /// </summary>
            static public bool CreateDir(string pad)
            {
                bool ret = false;

                if (!String.IsNullOrEmpty(pad))
                {
                    bool isDir = Directory.Exists(pad);
                    ret = isDir;

                    if (!isDir)
                    {
                        try
                        {
                            DirectoryInfo di = Directory.CreateDirectory(pad);

                            ret = true;
                        }
                        catch
                        {
                            ret = false;
                        }
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Creates WPF controls and positions them on a Canvas by their centre point.
        /// </summary>
        public static class Controls
        {
            /// <summary>
            /// Gives the new element the grid's Width and Height, which may be NaN when unset, adds
            /// it to the grid, and returns it. The Canvas.Left/Top values only have an effect if
            /// the element is later placed in a Canvas.
            /// </summary>
            static public T Create<T>(Grid parent) where T : FrameworkElement, new()
            {
                T ret = new T();

                ret.Width = parent.Width;
                ret.Height = parent.Height;
                Canvas.SetLeft(ret, 0);
                Canvas.SetTop(ret, 0);

                parent.Children.Add(ret);

                return ret;
            }

            /// <summary>
            /// Hiding uses Collapsed, so the element also gives up its layout space; a null control
            /// is ignored.
            /// </summary>
            static public void SetVisible(FrameworkElement ctrl, bool value)
            {
                if (ctrl != null)
                {
                    ctrl.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            static public void SetEnabled(Button btn, bool value)
            {
                if (btn != null)
                {
                    btn.IsEnabled = value;
                }
            }

            /// <summary>
            /// Uses the element's explicit Width and Height, so both must be set or the offsets
            /// become NaN. A 100x40 element centred at (200, 100) gets Left 150 and Top 80.
            /// </summary>
            static public void SetCenter(FrameworkElement element, Point value)
            {
                if (element != null)
                {
                    Canvas.SetLeft(element, value.X - (0.5 * element.Width));
                    Canvas.SetTop(element, value.Y - (0.5 * element.Height));
                }
            }

            /// <summary>
            /// Multi-line text box that shows scroll bars only when needed, centred at the point
            /// and added to the canvas.
            /// </summary>
            static public TextBox TekenTextBox(Canvas c, double width, double height, double centerX, double centerY, string tekst)
            {
                TextBox ctrl = new TextBox()
                {
                    Width = width,
                    Height = height,
                    Text = tekst,
                    AcceptsReturn = true,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                };

                Lib.Controls.SetCenter(ctrl, new Point(centerX, centerY));

                c.Children.Add(ctrl);

                return ctrl;
            }

            /// <summary>
            /// Left-aligned, wrapping label placed the same way as the text box.
            /// </summary>
            static public TextBlock TekenLabel(Canvas c, double width, double height, double centerX, double centerY, string tekst)
            {
                TextBlock ctrl = new TextBlock()
                {
                    Width = width,
                    Height = height,
                    TextAlignment = TextAlignment.Left,
                    Text = tekst,
                    TextWrapping = TextWrapping.Wrap,
                };

                Lib.Controls.SetCenter(ctrl, new Point(centerX, centerY));

                c.Children.Add(ctrl);

                return ctrl;
            }

            /// <summary>
            /// The caption goes in a TextBlock that serves as the button's content.
            /// </summary>
            static public Button TekenButton(Canvas c, double width, double height, double centerX, double centerY, string tekst)
            {
                Button ctrl = new Button()
                {
                    Width = width,
                    Height = height,
                };

                ctrl.Content = new TextBlock() { Text = tekst };

                Lib.Controls.SetCenter(ctrl, new Point(centerX, centerY));

                c.Children.Add(ctrl);

                return ctrl;
            }

            /// <summary>
            /// Checkbox without a caption, centred like the other controls.
            /// </summary>
            static public CheckBox TekenCheckBox(Canvas c, double width, double height, double centerX, double centerY)
            {
                CheckBox ctrl = new CheckBox()
                {
                    Width = width,
                    Height = height,
                };

                Lib.Controls.SetCenter(ctrl, new Point(centerX, centerY));

                c.Children.Add(ctrl);

                return ctrl;
            }
        }
    }

    #region wisser

    /// <summary>
    /// Teardown helpers; every overload returns null so the caller can clear its reference in the
    /// same statement.
    /// </summary>
    static public class Wisser
    {
        /// <summary>
        /// Calls Vernietig once on a non-null item and returns null, so x = x.RuimOp() tears the
        /// item down and clears the reference.
        /// </summary>
        static public T RuimOp<T>(this T item)
            where T : class, IWisbaar
        {
            if (item != null)
            {
                if (item != null)
                {
                    item.Vernietig();
                }
            }

            return null;
        }

        /// <summary>
        /// Walks from the last element to the first, calls Vernietig on IWisbaar elements while
        /// ignoring their exceptions, and resets every slot to default. The array keeps its length.
        /// </summary>
        static public T[] RuimOp<T>(T[] lijst)
        {
            if (lijst != null)
            {
                int n = lijst.Length;

                while (n > 0)
                {
                    n--;

                    T element = lijst[n];

                    try
                    {
                        if (element is IWisbaar)
                        {
                            ((IWisbaar)element).Vernietig();
                        }
                    }
                    catch
                    {
                        // item is al verwijderd
                    }

                    lijst[n] = default(T);
                }
            }

            return null;
        }

        /// <summary>
        /// Same as the array version, but removes each element from the end, so the list ends up
        /// empty and no remaining items are shifted.
        /// </summary>
        static public List<T> RuimOp<T>(List<T> lijst)
        {
            if (lijst != null)
            {
                int n = lijst.Count();

                while (n > 0)
                {
                    n--;

                    T element = lijst[n];

                    try
                    {
                        if (element is IWisbaar)
                        {
                            ((IWisbaar)element).Vernietig();
                        }
                    }
                    catch
                    {
                        // item is al verwijderd
                    }

                    lijst.RemoveAt(n);
                }
            }

            return null;
        }

        /// <summary>
        /// Closes a non-null window while ignoring any exception, and returns null so the caller
        /// can clear its reference.
        /// </summary>
        static public T Close<T>(T w) where T : Window
        {
            T ret = default(T);

            if (w != null)
            {
                try
                {
                    w.Close();
                }
                catch
                {
                }
            }

            return ret;
        }
    }

    #endregion
}

/*
 * Collects static helpers for a WPF touch application: string and list utilities, enum parsing,
 * XML output, placing and removing controls on canvases and scatter views, image loading, file
 * paths, field geometry, random placement and dispatcher timers. Image reading runs from the
 * LeesBitmapImage overloads through VariantManager.CorrectPlaatjePad and an extension check into
 * DoRead. DoRead hands paths ending in x to OntsleutelPlaatje and all others to DoReadStd. Shared
 * static state is small: the _key used by both cipher methods, the Random and the quadrant counter
 * in RandomFuncs, and the re-entry flag of StartApp. The Controls helpers keep positions in
 * Canvas.Left/Top for ordinary elements and in Center/Orientation for ScatterViewItem, so their
 * Get and Set methods work in pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.IO;
using System.Diagnostics;
using TortaRio;

namespace Obraro
{
    /// <summary>
    /// Static container: nested classes Controls, Funcs, Images, IO, Locaties, Tekst, Timer, XPath
    /// and RandomFuncs group the larger areas, while members at this level cover strings, lists,
    /// enums, XML and process start.
    /// </summary>
    public static class Lib
    {
        /// <summary>
        /// Parameterless delegate type, so ForceRefresh can pass an empty lambda to
        /// Dispatcher.Invoke, which needs a concrete delegate type.
        /// </summary>
        private delegate void NoArgDelegate();

        /// <summary>
        /// Reads Environment.OSVersion: an NT platform with a major version above 6, or 6 with a
        /// minor version of at least 2, counts as Windows 8 or newer. Example: 6.1 gives false, 6.2
        /// gives true and 10.0 gives true.
        /// </summary>
        public static bool IsWindows8OrNewer()
        {
            System.OperatingSystem OSInfo = Environment.OSVersion;
            if (OSInfo.Platform == PlatformID.Win32NT      // Buiten Windows is dit true..
                && (OSInfo.Version.Major > 6               // Windows 10 en hoger
                    || (OSInfo.Version.Major == 6 && OSInfo.Version.Minor >= 2))) // of windows 8
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True whenever any debugger is attached to the process; nothing checks which debugger it
        /// is.
        /// </summary>
        public static bool IsStartedFromVS
        {
            get
            {
                return System.Diagnostics.Debugger.IsAttached;
            }
        }

        /// <summary>
        /// Switches off press-and-hold, flicks, tap feedback and touch feedback on the element, so
        /// a long touch shows no right-click emulation and touches draw no system feedback visuals.
        /// </summary>
        public static void RemoveStylusTouchBehaviour(DependencyObject ctrl)
        {
            System.Windows.Input.Stylus.SetIsPressAndHoldEnabled(ctrl, false);
            System.Windows.Input.Stylus.SetIsFlicksEnabled(ctrl, false);
            System.Windows.Input.Stylus.SetIsTapFeedbackEnabled(ctrl, false);
            System.Windows.Input.Stylus.SetIsTouchFeedbackEnabled(ctrl, false);
        }

        /// <summary>
        /// Directory of the executing assembly. CodeBase is a file URI, and UriBuilder.Path returns
        /// its path part with escapes such as %20. UnescapeDataString turns those back into
        /// characters such as spaces, and then the file name is cut off.
        /// </summary>
        public static string ExeDir
        {
            get
            {
                string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return System.IO.Path.GetDirectoryName(path);
            }
        }

        #region Files
        /// <summary>
        /// Looks for fileName in curDir and then in each parent folder in turn, and returns the
        /// first full path that ObraroFile.Exists accepts. Example: from C:\a\b it tries C:\a\b\x,
        /// then C:\a\x, then C:\x. At the root GetDirectoryName returns null, the recursion ends
        /// and the empty string comes back.
        /// </summary>
        public static string ZoekFileOmhoog(string curDir, string fileName)
        {
            string result = string.Empty;

            string testPad = System.IO.Path.Combine(curDir, fileName);
            if (ObraroFile.Exists(testPad))
            {
                result = testPad;
            }
            else
            {
                string nieuwePad = System.IO.Path.GetDirectoryName(curDir);
                if (nieuwePad != null)
                {
                    result = ZoekFileOmhoog(nieuwePad, fileName);
                }
            }
            return result;
        }
        #endregion

        #region Lijsten
        /// <summary>
        /// Empties the list in place by removing index 0 until Count is 0; a null list is ignored.
        /// The list object stays the same, so every holder of the reference sees it empty.
        /// </summary>
        public static void EmptyList<T>(List<T> lijst)
        {
            if (lijst != null)
            {
                while (lijst.Count() > 0)
                {
                    lijst.RemoveAt(0);
                }
            }

        }

        #endregion

        #region Vars
        /// <summary>
        /// Exchanges the two variables through a temporary. Both are passed by ref, so it works for
        /// value types and reference types alike.
        /// </summary>
        public static void Swap<T>(ref T obj1, ref T obj2)
        {
            T dummy = obj1;
            obj1 = obj2;
            obj2 = dummy;
        }

        /// <summary>
        /// Null-tolerant wrapper around Enumerable.LastOrDefault: a null sequence and an empty
        /// sequence both give null.
        /// </summary>
        public static T LastOrDefault<T>(IEnumerable<T> lijst) where T : class
        {
            T result = default;

            if (lijst != null)
            {
                result = lijst.LastOrDefault();
            }

            return result;
        }
        #endregion

        #region String
        /// <summary>
        /// True when testString has at least two characters, its first character equals twoChars[0]
        /// and its last equals twoChars[1]. Example: "(abc)" with "()" is true, and "(" alone is
        /// false. A twoChars of any other length gives false. Both strings must be non-null.
        /// </summary>
        public static bool IsBetween(string testString, string twoChars)
        {
            bool bResult = false;

            if (twoChars.Length == 2)
            {
                // minimaal 2 letters lang
                if (testString.Length >= 2)
                {
                    // Plain char comparison, so case matters: "a" and "A" are different
                    // characters.
                    bResult = (testString[0] == twoChars[0]) && (testString.Last() == twoChars[1]);
                }
            }

            return bResult;

        }
        /// <summary>
        /// Tests, ignoring case under the invariant culture, that testString starts with startToken
        /// and ends with endToken. Null or empty testString gives false.
        /// </summary>
        public static bool IsBetween(string testString, string startToken, string endToken)
        {
            bool bResult = false;

            if (!string.IsNullOrEmpty(testString))
            {
                // The text must be longer than both tokens together, so one character cannot serve
                // as both start and end. Example: "<a>" with "<" and ">" is true, while "<>" and
                // "aa" with "a" and "a" are false.
                if (testString.Length > (startToken.Length + endToken.Length))
                {
                    bResult = testString.StartsWith(startToken, StringComparison.InvariantCultureIgnoreCase) &&
                                testString.EndsWith(endToken, StringComparison.InvariantCultureIgnoreCase);
                }
            }

            return bResult;
        }


        /// <summary>
        /// controleert of de string alleen digits bevat
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsDigitsOnly(string str)
        {
            // Starts as true, so null and the empty string both count as digits-only. Only the
            // ASCII characters '0' to '9' pass; other Unicode digits fail.
            bool bResult = true;

            if (str != null)
            {
                foreach (char c in str)
                {
                    if (c < '0' || c > '9')
                    {
                        bResult = false;
                        break;
                    }
                }
            }

            return bResult;
        }
        #endregion

        #region: UI
        /// <summary>
        /// Invokes an empty delegate at ApplicationIdle priority, which ranks below layout and
        /// render. The dispatcher therefore handles pending layout and drawing before the call
        /// returns.
        /// </summary>
        public static void ForceRefresh(DependencyObject obj)
        {
            obj.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new NoArgDelegate(() => { }));
        }

        /// <summary>
        /// ColorConverter accepts color names and hex forms such as "#FF0000" or "#80FF0000"; text
        /// it cannot parse makes it throw.
        /// </summary>
        public static Color GetColorFromString(string value)
        {
            return (Color)ColorConverter.ConvertFromString(value);
        }
        /// <summary>
        /// Null or empty text gives the shared Brushes.Transparent instance; any other text gives a
        /// new SolidColorBrush of the parsed color.
        /// </summary>
        public static Brush GetBrushFromString(string value)
        {
            SolidColorBrush result = Brushes.Transparent;

            if (!string.IsNullOrEmpty(value))
            {
                result = new SolidColorBrush(GetColorFromString(value));
            }

            return result;
        }
        /// <summary>
        /// Extension form of "not null and not empty"; a string of only whitespace counts as
        /// non-empty.
        /// </summary>
        public static bool IsNonEmptyString(this string value)
        {
            return (value != null) && (value != string.Empty);
        }

        /// <summary>
        /// Lower-cases each entry lazily with current-culture rules. The result is evaluated again
        /// each time it is enumerated, and a null entry throws at that point.
        /// </summary>
        public static IEnumerable<string> MaakKleineLetters(string[] lijst)
        {
            return lijst.Select(n => n.ToLower());
        }

        #endregion

        #region: vertelst
        /// <summary>
        /// Compares ignoring case under the current culture; two nulls are equal, while null and
        /// any string are not.
        /// </summary>
        public static bool IsGelijk(string value1, string value2)
        {
            // saver voor alphabetische vergelijkingen
            return String.Equals(value1, value2, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// True when fullText begins with part, compared ignoring case through IsGelijk. Both
        /// strings must be non-empty, and part must not be longer than fullText. Example: "Hallo"
        /// with "ha" is true; "ha" with "Hallo" is false.
        /// </summary>
        public static bool BegintMet(string fullText, string part)
        {
            bool bResult = false;

            if (string.IsNullOrEmpty(fullText) == false)
            {
                if (string.IsNullOrEmpty(part) == false)
                {
                    if (fullText.Length >= part.Length)
                    {
                        int iFullLength = fullText.Length;
                        int iPartLength = part.Length;

                        if (iFullLength >= iPartLength)
                        {
                            bResult = IsGelijk(fullText.Substring(0, iPartLength), part);
                        }
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Vervangt part door newpart in fullText
        /// </summary>
        /// <returns></returns>
        public static string Vervang(string fullText, string part, string newPart)
        {
            // part is a regular expression, not literal text, so "." matches any character and
            // characters such as "(" or "+" must be escaped. Example: Vervang("a.b", ".", "-")
            // gives "---". IgnoreCase applies to the whole pattern.
            return System.Text.RegularExpressions.Regex.Replace(fullText, part, newPart, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// true als ze zelfde pad verwijze (ongeacht naam of absolute of relatieve lengte)
        /// </summary>
        /// <returns></returns>
        public static bool IsPadenGelijk(string pad1, string pad2)
        {
            // Both paths go through GetFullPath, so relative paths resolve against the current
            // directory and ".." segments collapse before the comparison, which ignores case.
            // Example: "data\a.png" and "C:\app\data\A.PNG" match when the current directory is
            // C:\app. A null or empty path on either side gives false.
            bool bResult = true;

            if (string.IsNullOrEmpty(pad1))
            {
                bResult = false;
            }
            else if (string.IsNullOrEmpty(pad2))
            {
                bResult = false;
            }
            else
            {
                bResult = IsGelijk(System.IO.Path.GetFullPath(pad1), System.IO.Path.GetFullPath(pad2));
            }

            return bResult;
        }
        /// <summary>
        /// Extension method that searches with InvariantCultureIgnoreCase; a null sequence gives
        /// false. Example: {".jpg", ".png"} contains ".PNG".
        /// </summary>
        public static bool BevatString(this IEnumerable<string> lijst, string gezochteString)
        {
            bool bResult = false;

            if (lijst != null)
            {
                bResult = lijst.Contains(gezochteString, StringComparer.InvariantCultureIgnoreCase);
            }

            return bResult;
        }

        /// <summary>
        /// Wraps the text in double quotes. A null value gives just the two quote characters,
        /// because string concatenation treats null as empty.
        /// </summary>
        public static string Kootjes(this string value)
        {
            return "\"" + value + "\"";
        }

        public static string RemoveBomUTF8(string value)
        {
            // We do the removal of BOM stuff here, as the String.TrimStart() implementation looks from Reflector like it wouldn't handle UTF16-encoded BOM, so it is uncertain if it would work for all kinds of UTF8-encoded strings or not
            string cleanString = value;

            if (string.IsNullOrEmpty(value) == false)
            {
                // The UTF-8 preamble decodes to the single character U+FEFF. Trim removes that
                // character from both ends of the string, not only from the start.
                char LeadingCharsUtf8 = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetPreamble())[0];
                cleanString = cleanString.Trim(LeadingCharsUtf8);
            }

            return cleanString;

        }

        /// <summary>
        /// Adds teken on the right (isRechts) or on the left until the length reaches lengte; null
        /// is treated as empty first. Example: "7" with "0", length 3, on the left gives "007". A
        /// teken of several characters can overshoot: "7" with "ab", length 4, on the right gives
        /// "7abab". teken must be non-empty whenever padding is needed, or the length never grows.
        /// </summary>
        public static string Padding(this string value, string teken, int lengte, bool isRechts)
        {
            string result = value;

            if (result == null)
            {
                result = String.Empty;
            }

            while (result.Length < lengte)
            {
                if (isRechts)
                {
                    result += teken;
                }
                else
                {
                    result = teken + result;
                }
            }

            return result;

        }

        #endregion

        #region Lijsten
        /// <summary>
        /// extensie voor lijst toevoegingen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="lijst"></param>
        /// <param name="newItems"></param>
        public static void AddToUniqueList<T>(List<T> lijst, IEnumerable<T> newItems) where T : class
        {
            // Each item goes through the generic single-item overload, so nulls are skipped and
            // duplicates (by Equals) are added once, including duplicates inside newItems itself.
            // Inside this generic method the string overload is never chosen, so for a
            // List<string> empty strings are added.
            if (lijst != null)
            {
                if (newItems != null)
                {
                    foreach (T newItem in newItems)
                    {
                        AddToUniqueList(lijst, newItem);
                    }
                }
            }
        }

        /// <summary>
        /// extensie voor lijst toevoegingen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="lijst"></param>
        /// <param name="newItem"></param>
        public static void AddToUniqueList<T>(List<T> lijst, T newItem) where T : class
        {
            // Contains uses the item's Equals, so for a reference type without an override only
            // the same instance counts as a duplicate. Each call scans the whole list.
            if (lijst != null)
            {
                if (newItem != null)
                {
                    if (lijst.Contains(newItem) == false)
                    {
                        lijst.Add(newItem);
                    }
                }
            }
        }

        /// <summary>
        /// extensie voor lijst toevoegingen
        /// </summary>
        /// <param name="lijst"></param>
        /// <param name="value"></param>
        public static void AddToUniqueList(List<string> lijst, string value)
        {
            // For a direct call with a List<string> and a string, the compiler picks this overload
            // over the generic one because it is non-generic. It refuses empty strings as well as
            // null. Contains compares ordinally and with case, so "A" and "a" are both kept.
            if (lijst != null)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (lijst.Contains(value) == false)
                    {
                        lijst.Add(value);
                    }
                }
            }
        }

        /// <summary>
        /// With gebruikInsert the item goes to the front; an empty list takes Add instead, which
        /// gives the same result. The list must not be null; a null item is stored as given.
        /// </summary>
        public static void AddToList<T>(List<T> lijst, T item, bool gebruikInsert) where T : class
        {
            if (gebruikInsert && lijst.Count() > 0)
            {
                lijst.Insert(0, item);
            }
            else
            {
                lijst.Add(item);
            }
        }

        /// <summary>
        /// Inserts newItem just before the first element equal to insertBefore, and appends it when
        /// there is no such element. Example: [a, b, c] with insertBefore b gives [a, new, b, c].
        /// The list must not be null.
        /// </summary>
        public static void AddToList<T>(List<T> lijst, T newItem, T insertBefore) where T : class
        {
            int iInsertIndex = lijst.IndexOf(insertBefore);

            if (iInsertIndex > -1)
            {
                lijst.Insert(iInsertIndex, newItem);
            }
            else
            {
                lijst.Add(newItem);
            }

        }

        /// <summary>
        /// Removes only the first occurrence found by IndexOf; an absent item or a null list
        /// changes nothing.
        /// </summary>
        public static void RemoveFromList<T>(List<T> lijst, T item) where T : class
        {
            if (lijst != null)
            {
                int index = lijst.IndexOf(item);
                if (index > -1)
                {
                    lijst.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Returns defaultItem unless 0 &lt;= index &lt; Count, and also for a null list. Example:
        /// for a 3-item list, index 3 or -1 gives defaultItem.
        /// </summary>
        public static T GetItemFromIndex<T>(this List<T> lijst, int index, T defaultItem = default(T))
        {
            T result = defaultItem;

            if (lijst != null)
            {
                if ((index > -1) && (index < lijst.Count()))
                {
                    result = lijst[index];
                }
            }

            return result;

        }

        /// <summary>
        /// Same bounds rule as the List overload, applied to arrays.
        /// </summary>
        public static T GetItemFromIndex<T>(this T[] lijst, int index, T defaultItem = default(T))
        {
            T result = defaultItem;

            if (lijst != null)
            {
                if ((index > -1) && (index < lijst.Count()))
                {
                    result = lijst[index];
                }
            }

            return result;

        }

        #endregion


        #region: bestanden
        /// <summary>
        /// opent een document in notepad, te gebruiken voor debug uitvoer.
        /// </summary>
        /// <param name="filePad"></param>
        /// <returns></returns>
        public static string OpenDocInNotePad(string filePad)
        {
            // Returns the empty string when Process.Start succeeds, and the exception message when
            // it throws, for example because notepad.exe cannot be found. The call does not wait
            // for the editor to close.
            string resultaat = string.Empty;

            try
            {
                System.Diagnostics.Process.Start("notepad.exe", filePad);
            }
            catch (Exception problem)
            {
                resultaat = problem.Message;
            }

            return resultaat;
        }

        /// <summary>
        /// true als waarde even is.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsEven(int value)
        {
            // The C# % operator keeps the sign of the dividend. So -3 % 2 is -1, which is not 0,
            // and -3 counts as odd here and in IsOnEven; -4 % 2 is 0, so -4 is even.
            return (value % 2) == 0;
        }
        /// <summary>
        /// true als waarde oneven is.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsOnEven(int value)
        {
            // Returns the exact opposite of IsEven for every int, including negative values.
            return (value % 2) != 0;
        }
        #endregion

        #region: xml
        /// <summary>
        /// Writes the document into a StringBuilder with two-space indentation and CRLF line
        /// breaks. It then drops the first line of that output, where the writer puts the XML
        /// declaration, and returns the rest. WriteXml(string, string) adds a plain version
        /// declaration back when it writes a file.
        /// </summary>
        public static string BeautifyXml(System.Xml.XmlDocument doc)
        {
            StringBuilder sb = new StringBuilder();
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings
            {
                Indent = true,
                IndentChars = "  ",
                NewLineChars = "\r\n",
                NewLineHandling = System.Xml.NewLineHandling.Replace,
                Encoding = System.Text.Encoding.UTF8
            };

            // The writer must be disposed before sb is read, because disposing flushes its
            // buffered output into the StringBuilder.
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sb, settings))
            {
                doc.Save(writer);
            }

            string result = string.Empty;
            using (System.IO.StringReader reader = new System.IO.StringReader(sb.ToString()))
            {
                // Discards the first line; ReadToEnd returns the remaining lines with their CRLF
                // breaks intact.
                reader.ReadLine();
                result = reader.ReadToEnd();
            }

            return result;
        }

        /// <summary>
        /// Writes only when there is a document and a non-empty path. BeautifyXml formats the text,
        /// and the string overload writes the file.
        /// </summary>
        public static void WriteXml(string pad, System.Xml.XmlDocument doc)
        {
            if (doc != null)
            {
                if (!string.IsNullOrEmpty(pad))
                {
                    string xml = BeautifyXml(doc);
                    WriteXml(pad, xml);
                }
            }
        }

        /// <summary>
        /// Prepends &lt;?xml version="1.0"?&gt; unless the text starts at index 0 with "&lt;?", so
        /// output from BeautifyXml gets a declaration without an encoding attribute.
        /// File.WriteAllText overwrites an existing file and writes UTF-8 without a byte order
        /// mark.
        /// </summary>
        public static void WriteXml(string pad, string xml)
        {
            StringBuilder sb = new StringBuilder();
            using (System.IO.StringWriter writer = new System.IO.StringWriter(sb))
            {
                if (xml.IndexOf("<?") != 0)
                {
                    writer.WriteLine("<?xml version=\"1.0\"?>");
                }

                writer.WriteLine(xml);
            }
            System.IO.File.WriteAllText(pad, sb.ToString());
        }
        #endregion

        #region: performance v7
        /// <summary>
        /// Returns the integer value through IConvertible when T is an enum or int itself. For any
        /// other struct, such as double or bool, defaultValue comes back unchanged. Example: an
        /// enum member with value 3 gives 3.
        /// </summary>
        public static int GetEnumValue<T>(T value, int defaultValue) where T : struct, IConvertible
        {
            int result = defaultValue;

            if ((typeof(T).IsEnum) || (value.GetType() == typeof(int)))
            {
                result = value.ToInt32(CultureInfo.InvariantCulture);
            }
            return result;
        }

        /// <summary>
        /// zoekt een enum value op basis van een string
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T GetEnumValueFromString<T>(string value, T defaultValue) where T : struct, IConvertible
        {
            // Enum.TryParse with ignoreCase set to true, so "red" matches a member Red. Numeric
            // text such as "5" also parses, even when no member has that value. Text that does not
            // parse leaves defaultValue.
            T result = defaultValue;

            if (Enum.TryParse(value, true, out T parsedResult))
            {
                result = parsedResult;
            }

            return result;

        }

        /// <summary>
        /// Only a key that matches one of the enum's names, compared ignoring case, reaches
        /// Enum.Parse and the int cast. Everything else, numeric text included, gives defaultValue,
        /// and so does a null or non-enum type.
        /// </summary>
        public static int GetEnumValueFromString(Type enumType, string key, int defaultValue)
        {
            int result = defaultValue;

            if (enumType != null)
            {
                if (enumType.IsEnum)
                {
                    string[] names = Enum.GetNames(enumType);
                    if (names.Contains(key, StringComparer.OrdinalIgnoreCase))
                    {
                        result = (int)Enum.Parse(enumType, key);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the enum's own spelling of the name that matches key ignoring case; for example
        /// "red" gives "Red" when there is a member Red. No match, a null type or a non-enum type
        /// gives the empty string.
        /// </summary>
        public static string GetEnumNameFromCaseInsensitiveKey(Type enumType, string key)
        {
            string result = string.Empty;

            if (enumType != null)
            {
                if (enumType.IsEnum)
                {
                    string[] names = Enum.GetNames(enumType);
                    result = names.FirstOrDefault(x => string.Compare(x, key, true) == 0);
                    if (result == null)
                    {
                        result = string.Empty;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Visits every defined value and keeps the last one whose ToInt16 equals value. When none
        /// matches, the result is default(T), the zero value, which need not be a defined member.
        /// </summary>
        public static T GetEnumValueFromInt<T>(int value) where T : struct, IConvertible
        {
            T result = default(T);

            Array arr = Enum.GetValues(typeof(T));

            foreach (T waarde in arr)
            {
                // When two members share a number, the one that comes later in GetValues order
                // wins.
                if (waarde.ToInt16(CultureInfo.InvariantCulture) == value)
                {
                    result = waarde;
                }
            }

            return result;
        }
        #endregion

        #region: performance v8 async
        /// <summary>
        /// Re-entry flag for StartApp. It is false while a started process is being waited for, so
        /// a second call in that window returns at once.
        /// </summary>
        private static bool _inOrgAppDomain = true;

        public static void StartApp(string exePad)
        {
            // voorkom dubbele functies als dubbele dispatcherinvoke
            if (_inOrgAppDomain)
            {
                _inOrgAppDomain = false;

                // Application.Current.MainWindow must be set. Hit testing is switched off on the
                // window for the run, so its elements take no mouse or touch input, and the saved
                // value is put back afterwards.
                Window hoofdScherm = Application.Current.MainWindow;
                bool active = hoofdScherm.IsHitTestVisible;
                hoofdScherm.IsHitTestVisible = false;

                // Blocks this thread until the started process exits. StartSpel catches its own
                // exceptions, which is what lets the two lines below restore the hit-test value
                // and the re-entry flag.
                StartSpel(exePad);

                hoofdScherm.IsHitTestVisible = active;

                _inOrgAppDomain = true;
            }
        }
        #endregion

        /// <summary>
        /// Runs func when it is not null; a null action does nothing.
        /// </summary>
        public static void StartAction(Action func)
        {
            func?.Invoke();
        }

        /// <summary>
        /// Adds a black Canvas named "deklaag" as the last child of the window's root Grid, so it
        /// lies above earlier children that share its ZIndex. It then forces a render so the black
        /// shows at once. Returns null when the window content is not a Grid.
        /// </summary>
        private static Canvas MaakZwart(Window w)
        {
            Grid g = GetMainGrid(w);
            Canvas deklaag = null;
            if (g != null)
            {
                deklaag = new Canvas();
                deklaag.Name = "deklaag";
                deklaag.Background = new SolidColorBrush(Colors.Black);
                g.Children.Add(deklaag);
                Lib.ForceRefresh(w);
            }
            return deklaag;
        }
        /// <summary>
        /// Starts the program at pad, blocks until it exits and releases the Process object. Any
        /// exception, such as a missing file, is caught and dropped, so the caller cannot tell
        /// success from failure.
        /// </summary>
        private static void StartSpel(string pad)
        {
            try
            {
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(pad);
                p.WaitForExit();
                p.Close();
            }
            catch
            {

            }

        }

        /// <summary>
        /// Takes the executable path from the "pad" data slot of the current AppDomain, starts it
        /// and waits for it to exit; exceptions are not caught here.
        /// </summary>
        private static void StartApp()
        {
            string exePad = AppDomain.CurrentDomain.GetData("pad") as string;
            System.Diagnostics.Process p = System.Diagnostics.Process.Start(exePad);
            p.WaitForExit();
            p.Close();
        }

        /// <summary>
        /// Returns the window content when it is a Grid, otherwise null.
        /// </summary>
        private static Grid GetMainGrid(Window w)
        {
            Grid g = null;
            Grid g1 = (w.Content as Grid);
            if (g1 != null)
            {
                g = g1;
            }
            return g;
        }

        /// <summary>
        /// Fades the layer's Opacity from 1 to 0 over 0.4 seconds. When the animation completes,
        /// the layer is detached through Controls.Remove. A null layer is ignored.
        /// </summary>
        private static void DoFadeOut(Canvas deklaag)
        {
            if (deklaag != null)
            {
                DoubleAnimation fade = new DoubleAnimation();
                fade.From = 1;
                fade.To = 0;
                fade.Duration = TimeSpan.FromSeconds(0.4);
                fade.Completed += delegate (object sender, EventArgs e)
                {
                    // The argument is a Canvas, so this binds to the generic one-argument
                    // Remove<T>. That overload detaches from a Panel parent, clears Tag and calls
                    // Wisser.RuimOp only for IWisbaar controls.
                    Lib.Controls.Remove(deklaag);
                };
                deklaag.BeginAnimation(Canvas.OpacityProperty, fade);
            }
        }

        /// <summary>
        /// de standaard manier om plaatjes te lezen
        /// </summary>
        /// <param name="filepad"></param>
        /// <returns></returns>
        private static BitmapImage DoReadStd(string filepad, double grootte, bool grootteIsBreedte, BitmapCacheOption caching)
        {
            // Builds a BitmapImage between BeginInit and EndInit. The data comes from the bytes
            // PackReader supplies when it is active, otherwise from a URI made from the path, so
            // filepad must be absolute in that branch. Any exception during setup or decoding
            // gives null.
            BitmapImage result = null;
            try
            {
                result = new BitmapImage();
                result.BeginInit();
                if (PackReader.IsActive)
                {
                    byte[] buffer = PackReader.GetBufferFromPad(filepad);
                    MemoryStream ms = new MemoryStream(buffer);
                    result.StreamSource = ms;
                }
                else
                {
                    result.UriSource = new Uri(filepad);
                }
                // OnLoad decodes the whole image at EndInit, so the MemoryStream or the file is
                // not needed afterwards and no file handle stays open.
                result.CacheOption = BitmapCacheOption.OnLoad;
                // A positive grootte limits the decoded size on one axis only, and WPF scales the
                // other axis to keep the aspect ratio. The value is truncated, so 199.9 becomes
                // 199. A value of 0 or less, such as the -1 callers pass, decodes at full size.
                if (grootte > 0)
                {
                    if (grootteIsBreedte)
                    {
                        result.DecodePixelWidth = (int)grootte;
                    }
                    else
                    {
                        result.DecodePixelHeight = (int)grootte;
                    }
                }
                result.EndInit();

                // The source path is stored before Freeze, because attached values cannot be set
                // on a frozen object. Freezing makes the image read-only and usable from other
                // threads.
                BitmapImageHelper.SetOrgPad(result, filepad);

                result.Freeze();
            }
            catch
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Helpers that create, place, size, rotate, layer, find and remove WPF elements. Ordinary
        /// elements keep their position in Canvas.Left/Top; ScatterViewItem keeps it in Center and
        /// Orientation.
        /// </summary>
        public static class Controls
        {
            /// <summary>
            /// Value converter built on TypeDescriptor. It uses the target type's converter on the
            /// value directly when that is supported, otherwise on value.ToString(), and returns
            /// the value unchanged when conversion throws. A null value also ends in the catch and
            /// comes back as null. ConvertBack is not supported.
            /// </summary>
            private class UniversalValueConverter : IValueConverter
            {

                public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
                {
                    var converter = System.ComponentModel.TypeDescriptor.GetConverter(targetType);
                    try
                    {
                        if (converter.CanConvertFrom(value.GetType()))
                        {
                            return converter.ConvertFrom(value);
                        }

                        return converter.ConvertFrom(value.ToString());
                    }
                    catch (Exception)
                    {
                        return value;
                    }
                }

                public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
                {
                    throw new NotSupportedException();
                }
            }
            /// <summary>
            /// Measures with unlimited space, arranges the element at its desired size and returns
            /// the resulting ActualWidth and ActualHeight. The arrange is applied to the element
            /// itself.
            /// </summary>
            public static Size MeasureSize(FrameworkElement ctrl)
            {
                ctrl.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                ctrl.Arrange(new Rect(0, 0, ctrl.DesiredSize.Width, ctrl.DesiredSize.Height));
                return new Size(ctrl.ActualWidth, ctrl.ActualHeight);
            }

            /// <summary>
            /// Uses ActualWidth and ActualHeight, falling back to the set Width or Height when the
            /// actual value is NaN. A null element gives a size of 0 by 0.
            /// </summary>
            public static Size GetActualSize(FrameworkElement ctrl)
            {
                Size result = new Size();
                if (ctrl != null)
                {
                    result.Width = double.IsNaN(ctrl.ActualWidth) ? ctrl.Width : ctrl.ActualWidth;
                    result.Height = double.IsNaN(ctrl.ActualHeight) ? ctrl.Height : ctrl.ActualHeight;
                }

                return result;
            }

            /// <summary>
            /// Resizes ctrl so its Width becomes breedte, with Height scaled by the same factor.
            /// Example: 200 by 100 with breedte 300 gives scale 1.5 and a size of 300 by 150. An
            /// element whose exact type is ScatterViewItemBasis is resized in place. Any other
            /// element has its center read before and written back after, so Canvas.Left and Top
            /// move by half the growth (here -50 and -25). Width must be set, because it is the
            /// divisor.
            /// </summary>
            public static void Scale<T>(T ctrl, double breedte) where T : FrameworkElement
            {
                bool alsScatter = false;

                if (ctrl != null)
                {
                    double scale = breedte / ctrl.Width;

                    alsScatter = ((ctrl.GetType() == typeof(ScatterViewItemBasis)));
                    if (alsScatter)
                    {
                        ctrl.Height = ctrl.Height * scale;
                        ctrl.Width = ctrl.Width * scale;
                    }
                    else
                    {
                        Point p = GetCenter(ctrl);
                        ctrl.Height = ctrl.Height * scale;
                        ctrl.Width = ctrl.Width * scale;
                        SetCenter(ctrl, p);
                    }
                }


            }

            /// <summary>
            /// Fits ctrl inside its Panel parent while keeping its aspect ratio, using the smaller
            /// of the two scale factors. Example: a 400 by 300 parent and a 200 by 200 ctrl give
            /// factors 2 and 1.5, so ctrl becomes 300 by 300. Nothing happens unless the parent and
            /// ctrl both have explicit Width and Height.
            /// </summary>
            public static void ScaleToParent<T>(T ctrl) where T : FrameworkElement, new()
            {
                if (ctrl.Parent != null)
                {
                    if (ctrl.Parent is Panel)
                    {
                        Panel parent = ctrl.Parent as Panel;

                        if (!double.IsNaN(parent.Width) && !double.IsNaN(parent.Height) && !double.IsNaN(ctrl.Width) && !double.IsNaN(ctrl.Height))
                        {
                            double schaalF1 = parent.Width / ctrl.Width;
                            double schaalF2 = parent.Height / ctrl.Height;
                            double schaalF = Math.Min(schaalF1, schaalF2);

                            ctrl.Width = schaalF * ctrl.Width;
                            ctrl.Height = schaalF * ctrl.Height;
                        }
                    }
                }
            }

            /// <summary>
            /// Gives ctrl a ZIndex one higher than the highest sibling ZIndex. Example: siblings at
            /// 0 and 3 put ctrl at 4. With no siblings, DefaultIfEmpty supplies ctrl's own index
            /// minus one, so its index stays the same.
            /// </summary>
            public static void BringToFront<T>(T ctrl) where T : FrameworkElement
            {
                if (ctrl != null)
                {
                    Panel ctrlParent = ctrl.Parent as Panel;
                    if (ctrlParent != null)
                    {
                        int maxIndex = ctrlParent.Children.OfType<UIElement>().Where(x => x != ctrl).Select(x => Panel.GetZIndex(x)).DefaultIfEmpty(Panel.GetZIndex(ctrl) - 1).Max();
                        Panel.SetZIndex(ctrl, maxIndex + 1);
                    }
                }
            }

            /// <summary>
            /// Creates a T sized to the grid and adds it as the last child. An unset grid size
            /// copies across as NaN, which WPF treats as Auto. The Grid ignores the Canvas.Left and
            /// Canvas.Top values of 0, but they take effect if the element is later placed in a
            /// Canvas.
            /// </summary>
            public static T Create<T>(Grid parent) where T : FrameworkElement, new()
            {
                T l = default;

                l = new T();
                l.Width = parent.Width;
                l.Height = parent.Height;
                Canvas.SetLeft(l, 0);
                Canvas.SetTop(l, 0);
                parent.Children.Add(l);

                return l;
            }
            /// <summary>
            /// Same as the Grid overload; here the Left and Top of 0 put the new element at the
            /// canvas origin.
            /// </summary>
            public static T Create<T>(Canvas parent) where T : FrameworkElement, new()
            {
                T l = default;

                l = new T();
                l.Width = parent.Width;
                l.Height = parent.Height;
                Canvas.SetLeft(l, 0);
                Canvas.SetTop(l, 0);
                parent.Children.Add(l);

                return l;
            }

            /// <summary>
            /// The new element replaces whatever Content the ScatterViewItem had, and it is sized
            /// to the item's Width and Height.
            /// </summary>
            public static T Create<T>(ScatterViewItem parent) where T : FrameworkElement, new()
            {
                T l = default;

                l = new T();
                l.Width = parent.Width;
                l.Height = parent.Height;
                Canvas.SetLeft(l, 0);
                Canvas.SetTop(l, 0);
                parent.Content = l;

                return l;
            }

            /// <summary>
            /// Detaches ctrl from a Panel, ItemsControl or Viewbox parent, checked in that order;
            /// any other parent keeps it. With ruimop, Wisser.RuimOp receives ctrl as IWisbaar,
            /// which is null when ctrl does not implement that interface. Tag is cleared in every
            /// case. Always returns null, so callers can write x = Remove(x, true).
            /// </summary>
            public static T Remove<T>(T ctrl, bool ruimop) where T : FrameworkElement
            {
                if (ctrl != null)
                {
                    Panel parent = ctrl.Parent as Panel;
                    if (parent != null)
                    {
                        parent.Children.Remove(ctrl);
                    }
                    else
                    {
                        ItemsControl parent1 = ctrl.Parent as ItemsControl;
                        if (parent1 != null)
                        {
                            parent1.Items.Remove(ctrl);
                        }
                        else
                        {
                            Viewbox parent2 = ctrl.Parent as Viewbox;
                            if (parent2 != null)
                            {
                                parent2.Child = null;
                            }
                        }
                    }

                    if (ruimop)
                    {
                        Wisser.RuimOp(ctrl as IWisbaar);
                    }
                    if (ctrl != null)
                    {
                        ctrl.Tag = null;
                    }
                }

                return null;
            }

            /// <summary>
            /// Binds only when the argument's static type is exactly FrameworkElement. For a
            /// subclass such as Image, the compiler prefers the generic Remove&lt;T&gt;(T), whose
            /// parameter type matches exactly. This overload always passes ruimop as true.
            /// </summary>
            public static FrameworkElement Remove(FrameworkElement ctrl)
            {
                return Obraro.Lib.Controls.Remove<FrameworkElement>(ctrl, true);

            }
            /// <summary>
            /// Detaches only from a Panel parent; an element inside an ItemsControl or a Viewbox
            /// stays attached. Tag is cleared before Wisser.RuimOp runs, and RuimOp runs only for
            /// IWisbaar controls. Returns null for the x = Remove(x) pattern.
            /// </summary>
            public static T Remove<T>(T ctrl) where T : FrameworkElement
            {
                if (ctrl != null)
                {
                    Panel parent = ctrl.Parent as Panel;
                    if (parent != null)
                    {
                        parent.Children.Remove(ctrl);
                    }
                    if (ctrl != null)
                    {
                        ctrl.Tag = null;
                    }

                    if (ctrl is IWisbaar)
                    {
                        Wisser.RuimOp(ctrl as IWisbaar);
                    }
                }

                return null;
            }
            /// <summary>
            /// Clears Tag and removes the item from its ScatterView's Items; no Wisser call is
            /// made. An item held by any other parent stays there.
            /// </summary>
            public static void Remove(ScatterViewItem ctrl)
            {
                if (ctrl != null)
                {
                    if (ctrl != null)
                    {
                        ctrl.Tag = null;
                    }
                    ScatterView parent = ctrl.Parent as ScatterView;
                    if (parent != null)
                    {
                        parent.Items.Remove(ctrl);
                    }
                }

            }

            /// <summary>
            /// Returns null, so the caller can clear its own reference in the same statement.
            /// </summary>
            public static ScatterViewItemBasis Remove(ScatterViewItemBasis ctrl)
            {
                if (ctrl != null)
                {
                    ScatterView parent = ctrl.Parent as ScatterView;
                    if (parent != null)
                    {
                        parent.Items.Remove(ctrl);
                    }
                    if (ctrl != null)
                    {
                        ctrl.Tag = null;
                    }
                    // Detaches the item from the ScatterView and clears Tag first, then passes it
                    // to VernietigMISANOR.
                    ScatterViewItemBasis.VernietigMISANOR(ctrl);
                }

                return null;
            }

            /// <summary>
            /// Total rotation of ctrl on screen, summed up the logical parent chain starting from
            /// 0.
            /// </summary>
            public static double GetScreenOrientation(FrameworkElement ctrl)
            {
                return DoGetScreenOrientation(ctrl, 0);
            }

            /// <summary>
            /// Adds each element's own orientation and recurses into its parent. The top element,
            /// whose Parent is null, adds nothing, and the walk also stops at a parent that is not
            /// a FrameworkElement. Example: an item at 30 in a canvas rotated 90 inside a window
            /// gives 30 + 90 = 120, because the window is the top.
            /// </summary>
            private static double DoGetScreenOrientation(FrameworkElement ctrl, double childValue)
            {
                double result = childValue;

                if (ctrl != null)
                {
                    if (ctrl.Parent == null)
                    {
                        // niets doen
                    }
                    else
                    {
                        if (ctrl is ScatterViewItem)
                        {
                            result += ((ScatterViewItem)ctrl).Orientation;
                        }
                        else
                        {
                            result += Obraro.Lib.Controls.GetOrientation(ctrl);
                        }
                        result = DoGetScreenOrientation(ctrl.Parent as FrameworkElement, result);
                    }
                }
                return result;
            }

            /// <summary>
            /// Orientation, with 0 as the fallback.
            /// </summary>
            public static double GetOrientation(FrameworkElement ctrl)
            {
                return Lib.Controls.GetOrientation(ctrl, 0);
            }
            /// <summary>
            /// A ScatterViewItem gives its Orientation. Any other element gives the Angle of its
            /// RenderTransform only when that transform is itself a RotateTransform, so a rotation
            /// inside a TransformGroup is not seen and defaultValue comes back.
            /// </summary>
            public static double GetOrientation(FrameworkElement ctrl, double defaultValue)
            {
                double result = defaultValue;

                if (ctrl == null)
                {
                }
                else if (ctrl is ScatterViewItem)
                {
                    ScatterViewItem misanor = ctrl as ScatterViewItem;
                    result = misanor.Orientation;
                }
                else
                {
                    RotateTransform rt = ctrl.RenderTransform as RotateTransform;
                    if (rt != null)
                    {
                        result = rt.Angle;
                    }
                }

                return result;
            }

            /// <summary>
            /// Clamps the value to the range 0 to 1 before assigning it: 1.4 becomes 1 and -0.2
            /// becomes 0.
            /// </summary>
            public static void SetOpacity(FrameworkElement element, double opacity)
            {
                if (element != null)
                {
                    double value = Math.Min(1d, opacity);
                    value = Math.Max(value, 0);
                    element.Opacity = value;
                }
            }

            /// <summary>
            /// A ScatterViewItem gets its Orientation set. Any other element is rotated about its
            /// middle: an existing RotateTransform is reused, and any other RenderTransform is
            /// replaced, so a scale or translate set earlier is lost.
            /// </summary>
            public static void SetOrientation(FrameworkElement element, double value)
            {
                if (element == null)
                {
                }
                else if (element is ScatterViewItem)
                {
                    ScatterViewItem misanor = element as ScatterViewItem;
                    if (misanor != null)
                    {
                        misanor.Orientation = value;
                    }
                }
                else
                {
                    RotateTransform curT = element.RenderTransform as RotateTransform;
                    if (curT != null)
                    {
                        // Centers the rotation on the current Width and Height, so a resized
                        // element turns about its new middle.
                        curT.CenterX = 0.5 * element.Width;
                        curT.CenterY = 0.5 * element.Height;
                        curT.Angle = value;
                    }
                    else
                    {
                        element.RenderTransform = new RotateTransform(value, 0.5 * element.Width, 0.5 * element.Height);
                    }
                }

            }

            /// <summary>
            /// Takes the middle of ctrlOfCenter from its Width and Height and maps it into
            /// ctrlOfCoordinates' coordinates through TransformToVisual; the two elements must
            /// share a visual tree. A null on either side gives (0,0).
            /// </summary>
            public static Point GetCenterPos(FrameworkElement ctrlOfCenter, FrameworkElement ctrlOfCoordinates)
            {
                Point result = new Point(0, 0);

                if (ctrlOfCenter != null)
                {
                    if (ctrlOfCoordinates != null)
                    {
                        Point p = new Point(0.5 * ctrlOfCenter.Width, 0.5 * ctrlOfCenter.Height);
                        result = ctrlOfCenter.TransformToVisual(ctrlOfCoordinates).Transform(p);
                    }
                }

                return result;
            }

            /// <summary>
            /// Center, with (0,0) as the fallback.
            /// </summary>
            public static Point GetCenter(FrameworkElement ctrl)
            {
                return GetCenter(ctrl, new Point(0, 0));
            }
            /// <summary>
            /// A Line's center is the midpoint of its end points; a ScatterViewItem's center is its
            /// Center; any other element's is Canvas.Left/Top plus half its Width/Height. A Left or
            /// Top that was never set reads as NaN, and so does the result. Example: Left 10, Top
            /// 20 and a size of 100 by 50 give (60, 45).
            /// </summary>
            public static Point GetCenter(FrameworkElement ctrl, Point defaultValue)
            {
                Point result = defaultValue;

                if (ctrl != null)
                {
                    if (ctrl.GetType() == typeof(Line))
                    {
                        Line line = ctrl as Line;
                        result = new Point((line.X1 + line.X2) / 2, (line.Y1 + line.Y2) / 2);
                    }
                    else if (ctrl is ScatterViewItem)
                    {
                        ScatterViewItemBasis misanor = ctrl as ScatterViewItemBasis;
                        // A ScatterViewItemBasis reports its own Center member; any other
                        // ScatterViewItem uses the base Center property.
                        result = misanor != null ? misanor.Center : ((ScatterViewItem)ctrl).Center;
                    }
                    else
                    {
                        result = new Point(Canvas.GetLeft(ctrl) + 0.5 * ctrl.Width, Canvas.GetTop(ctrl) + 0.5 * ctrl.Height);
                    }
                }

                return result;
            }

            /// <summary>
            /// Height divided by Width; a NaN result, for example from an unset size, becomes 1.
            /// Example: an element 100 wide and 50 high gives 0.5.
            /// </summary>
            public static double GetHW(FrameworkElement ctrl)
            {
                double result = 1d;

                if (ctrl != null)
                {
                    result = ctrl.Height / ctrl.Width;
                    if (double.IsNaN(result))
                    {
                        result = 1;
                    }
                }

                return result;
            }
            /// <summary>
            /// Middle of the element in its own coordinates, (Width/2, Height/2); null gives (0,0).
            /// </summary>
            public static Point GetControlMidden(FrameworkElement element)
            {
                Point result;

                if (element != null)
                {
                    result = new Point(0.5 * element.Width, 0.5 * element.Height);
                }
                else
                {
                    result = new Point(0, 0);
                }

                return result;
            }

            /// <summary>
            /// Inverse of GetCenter for elements other than Line: sets Canvas.Left and Top so that
            /// the element's middle lands on value. Example: a 100 by 50 element centered at
            /// (60,45) gets Left 10 and Top 20.
            /// </summary>
            public static void SetCenter(FrameworkElement element, Point value)
            {
                if (element == null)
                {
                }
                else if (element is ScatterViewItem)
                {
                    ScatterViewItem misanor = element as ScatterViewItem;
                    if (misanor != null)
                    {
                        misanor.Center = value;
                    }
                }
                else
                {
                    Canvas.SetLeft(element, value.X - 0.5 * element.Width);
                    Canvas.SetTop(element, value.Y - 0.5 * element.Height);
                }
            }

            /// <summary>
            /// Loads the image at full size and uses it as the panel background. A missing file or
            /// a load that throws leaves the background unchanged. Only an exactly empty path is
            /// skipped before the existence check.
            /// </summary>
            public static void SetBackgroud(Panel pnl, string plaatjePad)
            {
                if (plaatjePad != string.Empty)
                {
                    if (ObraroFile.Exists(plaatjePad))
                    {
                        try
                        {
                            BitmapImage bg = Lib.Images.LeesBitmapImage(plaatjePad, -1);
                            pnl.Background = new ImageBrush(bg);
                        }
                        catch
                        {
                            // doe niets
                        }
                    }
                }
            }

            /// <summary>
            /// false sets Hidden, which keeps the element's layout space, not Collapsed.
            /// </summary>
            public static void SetVisible(FrameworkElement element, bool value)
            {
                if (element != null)
                {
                    if (value)
                    {
                        element.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        element.Visibility = Visibility.Hidden;
                    }
                }
            }

            /// <summary>
            /// Sets IsEnabled, ignoring a null element.
            /// </summary>
            public static void SetEnabled(FrameworkElement element, bool value)
            {
                if (element != null)
                {
                    element.IsEnabled = value;
                }
            }

            /// <summary>
            /// Puts element above its siblings in the Panel while keeping the ZIndex values
            /// compact.
            /// </summary>
            public static void SetTopMost(FrameworkElement element)
            {
                if (element != null)
                {
                    Panel parent = element.Parent as Panel;
                    if (parent != null)
                    {
                        // kijkt naar het gehele panel
                        int curZIndex = Panel.GetZIndex(element);
                        int maxZIndex = curZIndex;
                        // Counts the element itself too, so a count of 1 means it is alone on its
                        // layer.
                        int countAtCurZIndex = 0;
                        foreach (UIElement ctrl in parent.Children)
                        {
                            int iZIndex = Panel.GetZIndex(ctrl);
                            if (iZIndex == curZIndex)
                            {
                                countAtCurZIndex++;
                            }
                            if (iZIndex > maxZIndex)
                            {
                                maxZIndex = iZIndex;
                            }
                        }

                        // There are three cases. If the element is alone on the highest layer,
                        // nothing changes. If it is alone on a lower layer, every sibling above it
                        // drops one and the element takes the old maximum; example: A 0, B 1, C 2
                        // with B chosen becomes A 0, C 1, B 2. If it shares its layer, it goes to
                        // the maximum plus 1.
                        if ((curZIndex == maxZIndex) && (countAtCurZIndex <= 1))
                        {
                            // curctrl is al de bovenste..
                        }
                        else if (countAtCurZIndex == 1)
                        {
                            // curctrl zit al in een eigen laag..
                            foreach (UIElement ctrl in parent.Children)
                            {
                                int index = Panel.GetZIndex(ctrl);
                                if (index > curZIndex)
                                {
                                    Panel.SetZIndex(ctrl, index - 1);
                                }
                            }
                            Panel.SetZIndex(element, maxZIndex);
                        }
                        else
                        {
                            Panel.SetZIndex(element, maxZIndex + 1);
                        }
                    }
                }
            }

            /// <summary>
            /// Same three-case layering as the Panel overload, applied to the items of the parent
            /// ScatterView. The item's starting layer is read with Panel.GetZIndex, while the
            /// layers of all items are read from their ZIndex property.
            /// </summary>
            public static void SetTopMost(ScatterViewItem misanor)
            {
                if (misanor != null)
                {
                    ScatterView parent = misanor.Parent as ScatterView;
                    if (parent != null)
                    {
                        // kijkt naar het gehele panel
                        int curZIndex = Panel.GetZIndex(misanor);
                        int maxZIndex = curZIndex;
                        int countAtCurZIndex = 0;
                        foreach (ScatterViewItem ctrl in parent.Items)
                        {
                            int zIndex = ctrl.ZIndex;
                            if (zIndex == curZIndex)
                            {
                                countAtCurZIndex++;
                            }
                            if (zIndex > maxZIndex)
                            {
                                maxZIndex = zIndex;
                            }
                        }

                        if ((curZIndex == maxZIndex) && (countAtCurZIndex <= 1))
                        {
                            // curctrl is al de bovenste..
                        }
                        else if (countAtCurZIndex == 1)
                        {
                            // curctrl zit al in een eigen laag..
                            foreach (ScatterViewItem ctrl in parent.Items)
                            {
                                int index = ctrl.ZIndex;
                                if (index > curZIndex)
                                {
                                    ctrl.ZIndex = index - 1;
                                }
                            }
                            misanor.ZIndex = maxZIndex;
                        }
                        else
                        {
                            misanor.ZIndex = maxZIndex + 1;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds an Image copy of the item's touch picture to TargetContainer, with the item's
            /// size, Center and Orientation used directly as container coordinates. Without a
            /// container the copy is returned unattached.
            /// </summary>
            public static System.Windows.Controls.Image CreateSchaduw(ScatterViewItemBasis org, Canvas TargetContainer)
            {
                Image shadow = new Image()
                {
                    Width = org.Width,
                    Height = org.Height,
                    Source = org.TouchPlaatjeControl.Source
                };

                if (TargetContainer != null)
                {
                    TargetContainer.Children.Add(shadow);
                    SetCenter(shadow, org.Center);
                    SetOrientation(shadow, org.Orientation);
                }

                return shadow;

            }
            /// <summary>
            /// Copies the image's source and size. With a container, the copy goes to the
            /// original's center and orientation; when the container has a RotateTransform, the
            /// center is mapped through its inverse and its angle is subtracted. Example: a
            /// container rotated 90 and an original at 30 give the copy -60.
            /// </summary>
            public static System.Windows.Controls.Image CreateSchaduw(Image org, Canvas TargetContainer)
            {
                Image shadow = new Image
                {
                    Width = org.Width,
                    Height = org.Height,
                    Source = org.Source
                };

                if (TargetContainer != null)
                {
                    Point p = Lib.Controls.GetCenter(org);
                    double o = Lib.Controls.GetOrientation(org);

                    RotateTransform rt = TargetContainer.RenderTransform as RotateTransform;
                    if (rt != null)
                    {
                        p = rt.Inverse.Transform(p);
                        o -= rt.Angle;
                    }

                    TargetContainer.Children.Add(shadow);
                    Lib.Controls.SetCenter(shadow, p);
                    Lib.Controls.SetOrientation(shadow, o);
                }

                return shadow;
            }

            /// <summary>
            /// Freezes each visual child that is a Freezable and can be frozen, then recurses. A
            /// child that is not a T is passed on as null, so its subtree is skipped. The parent
            /// itself is not frozen.
            /// </summary>
            public static void FreezeAll<T>(DependencyObject parent) where T : DependencyObject
            {
                if (parent != null)
                {
                    int childs = VisualTreeHelper.GetChildrenCount(parent);
                    for (int i = 0; i < childs; i++)
                    {
                        DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                        if (child is Freezable)
                        {
                            Freezable free = child as Freezable;
                            if (free.CanFreeze)
                            {
                                free.Freeze();
                            }
                        }
                        FreezeAll<T>(child as T);
                    }
                }
            }

            /// <summary>
            /// Sets the public property named propName (case-sensitive) from a string through
            /// UniversalValueConverter. Example: "Width" with "120" sets 120.0, and "Background"
            /// with "Red" sets a SolidColorBrush. Text that fails to convert comes back as a string
            /// and is not assigned. A missing property or a null control does nothing.
            /// </summary>
            public static void SetProperty(DependencyObject targetControl, string propName, string value)
            {
                if (targetControl != null)
                {
                    UniversalValueConverter conv = new UniversalValueConverter();

                    System.Reflection.PropertyInfo usedProp = targetControl.GetType().GetProperty(propName);
                    if (usedProp != null)
                    {
                        var oVal = conv.Convert(value, usedProp.PropertyType, null, CultureInfo.InvariantCulture);
                        // Requires an exact type match, so a subclass result such as
                        // SolidColorBrush for a Brush-typed property is accepted only through the
                        // Brush test below.
                        if (oVal.GetType() == usedProp.PropertyType)
                        {
                            usedProp.SetValue(targetControl, oVal, null);
                        }
                        else if (oVal is Brush && usedProp.PropertyType == typeof(Brush))
                        {
                            usedProp.SetValue(targetControl, oVal, null);
                        }
                    }
                }
            }

            /// <summary>
            /// Walks up the logical Parent chain and returns the first ancestor of type T. Returns
            /// null when the chain ends, or reaches a parent that is not a FrameworkElement, before
            /// such an ancestor is found. curItem itself is never returned.
            /// </summary>
            public static T FindParent<T>(FrameworkElement curItem) where T : FrameworkElement
            {
                T result = null;

                if (curItem != null)
                {
                    if (curItem.Parent != null)
                    {
                        T parent = curItem.Parent as T;
                        if (parent != null)
                        {
                            result = parent;
                        }
                        else
                        {
                            result = FindParent<T>(curItem.Parent as FrameworkElement);
                        }

                    }
                }

                return result;
            }

            /// <summary>
            /// Searches the visual tree depth-first for an element whose Name equals childName. The
            /// parent itself is not tested. A null parent or an empty name gives null.
            /// </summary>
            public static FrameworkElement FindChild(DependencyObject parent, string childName)
            {

                if (parent == null) return null;

                FrameworkElement result = null;

                if (string.IsNullOrEmpty(childName))
                {
                    return null;
                }
                else
                {
                    int childCount = VisualTreeHelper.GetChildrenCount(parent);
                    int childIndex = -1;
                    // The loop also stops as soon as result is set, so the first match in
                    // depth-first order wins.
                    while (childIndex < childCount - 1 && result == null)
                    {
                        childIndex++;

                        DependencyObject child = VisualTreeHelper.GetChild(parent, childIndex);

                        FrameworkElement frameworkChild = child as FrameworkElement;
                        if (frameworkChild != null)
                        {
                            // The Name comparison is ordinal and case-sensitive, and an element
                            // with no Name has "", which never equals a non-empty childName.
                            if (frameworkChild.Name == childName)
                            {
                                result = frameworkChild;
                            }
                            else
                            {
                                result = FindChild(frameworkChild, childName);
                            }

                        }
                        else
                        {
                            result = FindChild(child as DependencyObject, childName);
                        }
                    }

                }

                return result;
            }

            /// <summary>
            /// Searches depth-first for the first T in the visual tree, matching by Name when
            /// childName is given and taking the first T when it is not. Children that are not T
            /// are searched into. The descendants of a T whose Name does not match are not
            /// searched.
            /// </summary>
            public static T FindChild<T>(DependencyObject parent, string childName)
               where T : DependencyObject
            {
                if (parent == null)
                    return null;

                T result = default;

                int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < childrenCount; ++i)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);

                    T childType = child as T;
                    if (childType == null)
                    {
                        // recursief verder zoeken in de kinderen
                        result = FindChild<T>(child, childName);

                        // gevonden, stoppen
                        if (result != null)
                            break;
                    }
                    else if (!string.IsNullOrEmpty(childName))
                    {
                        var frameworkElement = child as FrameworkElement;

                        // If the child's name is set for search
                        if (frameworkElement != null && frameworkElement.Name == childName)
                        {
                            // child element found.
                            result = (T)child;
                            break;
                        }
                    }
                    else
                    {
                        // child element found.
                        result = (T)child;
                        break;
                    }
                }
                return result;
            }

            /// <summary>
            /// Collects in pre-order: the parent itself is added when it is a T, then each visual
            /// descendant in child order. resultLijst must be non-null; it is appended to, not
            /// cleared.
            /// </summary>
            public static void FindChildsOfType<T>(DependencyObject parent, List<T> resultLijst)
                where T : DependencyObject
            {
                if (parent != null)
                {
                    T childType = parent as T;
                    if (childType != null)
                    {
                        resultLijst.Add(childType);
                    }

                    int childCount = VisualTreeHelper.GetChildrenCount(parent);
                    int childIndex = -1;
                    while (childIndex < childCount - 1)
                    {
                        childIndex++;

                        DependencyObject child = VisualTreeHelper.GetChild(parent, childIndex);

                        FindChildsOfType<T>(child, resultLijst);
                    }

                }
            }

            /// <summary>
            /// Moves ctrl from its Canvas parent to targetCanvas, recomputing its center, size and
            /// angle for the target's coordinates. Nothing happens unless ctrl currently sits in a
            /// Canvas and both arguments are non-null.
            /// </summary>
            public static void ChangeParentCanvas(FrameworkElement ctrl, Canvas targetCanvas)
            {
                if (ctrl != null)
                {
                    if (targetCanvas != null)
                    {
                        Canvas oorsprong = ctrl.Parent as Canvas;

                        if (oorsprong != null)
                        {
                            Point oud = GetCenter(ctrl);
                            double oudAngle = Lib.Controls.GetOrientation(ctrl);
                            // Difference between the accumulated screen rotations of the two
                            // canvases; newAngle subtracts it from the old angle. Example: a
                            // source at 0, a target at 90 and a control at 30 give 30 - 90 = -60.
                            double screenAngle = GetScreenOrientation(targetCanvas) - GetScreenOrientation(oorsprong);
                            double oudWidth = ctrl.Width;
                            double oudHeight = ctrl.Height;

                            GeneralTransform oudNieuw = oorsprong.TransformToVisual(targetCanvas);

                            // The control's center expressed in targetCanvas coordinates.
                            Point pnt = oudNieuw.Transform(oud);
                            double newAngle = -1 * screenAngle + oudAngle;

                            Point positieOudOrigineel = oudNieuw.Transform(new Point(0, 0));

                            // en gekeken hoeveel deze schaal is verschillend van parent..
                            double Dorg = Point.Subtract(oud, new Point(0, 0)).Length;
                            // The scale factor is the distance of the center from the source
                            // origin after mapping, divided by that distance before. Example:
                            // center (100,0) and a transform that doubles and shifts by (10,10)
                            // give pnt (210,10) and a mapped origin (10,10), so 200 / 100 = 2 and
                            // the control doubles. The center must not lie on the source origin,
                            // where Dorg is 0.
                            double Dnw = Point.Subtract(pnt, positieOudOrigineel).Length;
                            double schaal = Dnw / Dorg;

                            // Removed first, because WPF will not add an element that still has a
                            // logical parent to another panel.
                            oorsprong.Children.Remove(ctrl);

                            ctrl.Width = oudWidth * schaal;
                            ctrl.Height = oudHeight * schaal;

                            // Center and angle are set while ctrl is detached and take effect once
                            // it is added below.
                            SetCenter(ctrl, pnt);
                            SetOrientation(ctrl, newAngle);

                            targetCanvas.Children.Add(ctrl);

                        }
                    }
                }
            }

            /// <summary>
            /// Simpler move from ctrl's Canvas parent to targetParent. The center is mapped with
            /// TransformToVisual, and the angle is corrected by the two canvases' own rotations
            /// from GetOrientation, not the accumulated screen rotation. The size is not changed.
            /// ctrl.Parent must be a Canvas, because it is cast directly.
            /// </summary>
            public static void ChangeCanvas(FrameworkElement ctrl, Canvas targetParent)
            {
                Canvas curParent = (Canvas)ctrl.Parent;

                Point oud = Lib.Controls.GetCenter(ctrl);
                double oudAngle = Lib.Controls.GetOrientation(ctrl);
                double cursAngle = GetOrientation(targetParent) - GetOrientation(curParent);

                // Maps the center from curParent to targetParent; the two canvases must share a
                // visual tree.
                Point pnt = curParent.TransformToVisual(targetParent).Transform(oud);
                // ctrl is typed FrameworkElement, so this binds to Remove(FrameworkElement), which
                // calls Wisser.RuimOp before ctrl is added to targetParent.
                Remove(ctrl);
                targetParent.Children.Add(ctrl);
                SetCenter(ctrl, pnt);
                SetOrientation(ctrl, oudAngle - cursAngle);



            }

        }

        /// <summary>
        /// Combines several delegates into one Action.
        /// </summary>
        public static class Funcs
        {
            /// <summary>
            /// The returned action runs actie1 and then actie2, skipping whichever is null; both
            /// delegates are captured when the combined action is created.
            /// </summary>
            public static Action CombineActions(Action actie1, Action actie2)
            {
                return new Action(() =>
                {
                    if (actie1 != null)
                    {
                        actie1();
                    }
                    if (actie2 != null)
                    {
                        actie2();
                    }
                }
            );
            }

            /// <summary>
            /// The returned action runs actie first, then each entry of acties in order, skipping
            /// nulls. The array is captured by reference, so replacing an entry later changes what
            /// the combined action runs.
            /// </summary>
            public static Action CombineActions(Action actie, Action[] acties)
            {
                return new Action(() =>
                {
                    if (actie != null)
                    {
                        actie();
                    }
                    if (acties != null)
                    {
                        foreach (Action actie1 in acties)
                        {
                            if (actie1 != null)
                            {
                                actie1();
                            }
                        }
                    }
                });
            }

        }

        /// <summary>
        /// Image loading, sizing, cropping and rendering, plus the byte-wise cipher.
        /// VersleutelPlaatje and OntsleutelPlaatje share _key, so a file reads back only under the
        /// key it was written with.
        /// </summary>
        public static class Images
        {
            private const string cdefaultKeyString = "Obraro";
            /// <summary>
            /// Cipher key bytes, taken from the ASCII encoding of the key text; EnterKey replaces
            /// them for every later call.
            /// </summary>
            private static byte[] _key = System.Text.Encoding.ASCII.GetBytes(cdefaultKeyString);

            /// <summary>
            /// Height divided by Width of the loaded image, in device-independent units. Example:
            /// 800 by 600 gives 0.75. Gives -1 when the file is missing or does not load.
            /// </summary>
            public static double GetHWfromFile(string filePad)
            {
                double result = -1;

                if (ObraroFile.Exists(filePad))
                {
                    BitmapImage img = LeesBitmapImage(filePad);
                    if (img != null)
                    {
                        result = (double)img.Height / (double)img.Width;
                    }
                }

                return result;
            }

            /// <summary>
            /// maakt een klein bitmaptje met dezelfde kleur...
            /// </summary>
            /// <param name="c"></param>
            /// <returns></returns>
            public static System.Windows.Media.Imaging.BitmapSource CreateColorImage(Color c)
            {
                // a place to hold our image
                System.Windows.Media.Imaging.BitmapSource result;

                // Makes a one-pixel image in color c, using the Indexed1 format with a palette
                // that holds only c, so palette index 0 is that color. The stride is 128 / 1 bit =
                // 128 bytes, and the buffer holds 128 × 128 = 16384 bytes; BitmapSource.Create
                // reads one row of it for the 1 by 1 result.
                int width = 128;
                int height = 128;

                // een palet met een enkele kleur
                List<System.Windows.Media.Color> colors = new List<System.Windows.Media.Color>();
                colors.Add(c);

                System.Windows.Media.PixelFormat format = System.Windows.Media.PixelFormats.Indexed1;

                // the color palette to use
                System.Windows.Media.Imaging.BitmapPalette myPalette = new System.Windows.Media.Imaging.BitmapPalette(colors);

                int stride = width / format.BitsPerPixel;

                byte[] pixels = new byte[height * stride];

                // Sets every byte to palette index 0.
                for (int i = 0; i < height * stride; i++)
                {
                    pixels[i] = 0;
                }

                // create our image..
                result = System.Windows.Media.Imaging.BitmapSource.Create(1, 1, 96, 96, format, myPalette, pixels, stride);

                return result;
            }

            /// <summary>
            /// Makes a 2 by 2 Indexed1 image whose only palette color is Transparent. A stride of 1
            /// byte covers the 2 bits of each row, and the 4 zeroed bytes cover both rows, so every
            /// pixel is transparent.
            /// </summary>
            public static System.Windows.Media.Imaging.BitmapSource CreateEmptyBitmapImage()
            {
                byte[] pixels = new byte[4];

                System.Windows.Media.PixelFormat format = System.Windows.Media.PixelFormats.Indexed1;
                System.Windows.Media.Imaging.BitmapPalette myPalette = new System.Windows.Media.Imaging.BitmapPalette(new List<System.Windows.Media.Color>() { Colors.Transparent });
                return System.Windows.Media.Imaging.BitmapSource.Create(2, 2, 96, 96, format, myPalette, pixels, 1);

            }

            /// <summary>
            /// rekent breedte uit gegeven hoogte op basis van de verhouding uit image.source
            /// </summary>
            /// <param name="plaatje"></param>
            /// <param name="hoogte"></param>
            /// <param name="defaultBreedte">
            /// de te gebruiken breedte als image.source null is
            /// </param>
            /// <returns></returns>
            public static double GetBreedte(System.Windows.Media.Imaging.BitmapSource plaatje, double hoogte, double defaultBreedte)
            {
                // Width that keeps the bitmap's pixel aspect ratio at the given height. Example:
                // 800 by 600 pixels at hoogte 300 gives 400. A null bitmap gives defaultBreedte.
                double result = defaultBreedte;

                if (plaatje != null)
                {
                    result = (double)(plaatje.PixelWidth) / (double)(plaatje.PixelHeight) * hoogte;
                }

                return result;
            }

            /// <summary>
            /// Height for the given width from the pixel aspect ratio; the third argument comes
            /// back when plaatje is null. Example: 800 by 600 at breedte 400 gives 300.
            /// </summary>
            public static double GetHoogte(System.Windows.Media.Imaging.BitmapImage plaatje, double breedte, double defaultBreedte)
            {
                double result = defaultBreedte;

                if (plaatje != null)
                {
                    result = (double)(plaatje.PixelHeight) / plaatje.PixelWidth * breedte;
                }

                return result;
            }

            /// <summary>
            /// Returns one image for a file path, or one for each loadable file in a folder, each
            /// decoded to the given height. Files that yield no image are left out. An exception
            /// while loading one file is caught, and that file is skipped.
            /// </summary>
            public static List<System.Windows.Media.Imaging.BitmapSource> LeesPlaatjesFromPad2(string pad, double hoogte)
            {
                List<System.Windows.Media.Imaging.BitmapSource> lPlaatjes = new List<System.Windows.Media.Imaging.BitmapSource>();

                if (ObraroFile.Exists(pad))
                {
                    try
                    {
                        System.Windows.Media.Imaging.BitmapImage plaatje = LeesBitmapImage2(pad, hoogte);
                        if (plaatje != null)
                        {
                            lPlaatjes.Add(plaatje);
                        }
                    }
                    catch
                    {

                        // doe gewoon niets..
                    }
                }
                else if (ObraroDirectory.Exists(pad))
                {
                    foreach (string randomFile in ObraroDirectory.GetFiles(pad))
                    {
                        try
                        {
                            System.Windows.Media.Imaging.BitmapImage plaatje = LeesBitmapImage2(randomFile, hoogte);
                            if (plaatje != null)
                            {
                                lPlaatjes.Add(plaatje);
                            }
                        }
                        catch
                        {
                            // doe gewoon niets..
                        }
                    }
                }

                return lPlaatjes;


            }

            /// <summary>
            /// Renders a breedte by hoogte window of the image into a new 96 DPI Pbgra32 bitmap,
            /// centered on (centerX, centerY) in the image's layout units. The copy is shifted so
            /// that point lands in the middle of the output. Example: center (300,200) with an
            /// output of 100 by 80 gives a shift of (-250,-160), so the area from (250,160) to
            /// (350,240) is kept. Sizes are truncated to whole pixels.
            /// </summary>
            public static BitmapSource CropImage(
            Image img,
            double centerX,
            double centerY,
            double breedte,
            double hoogte)
            {

                //create a copy of the visual
                Canvas copiedVisual = new Canvas();
                Image copiedImage = new Image();
                copiedImage.Stretch = Stretch.Fill;
                // Uses a clone, so the copy does not share the original's source object.
                copiedImage.Source = img.Source.Clone();
                copiedVisual.Children.Add(copiedImage);

                copiedImage.Width = img.Width;
                copiedImage.Height = img.Height;
                // translate so the  center is at the top left corner 
                TranslateTransform transform = new TranslateTransform();

                transform.X = -1 * centerX + 0.5 * breedte;
                transform.Y = -1 * centerY + 0.5 * hoogte;

                copiedImage.RenderTransform = transform;

                //render the copied visual to a bitmap source
                copiedVisual.Arrange(new Rect(0, 0, img.Width, img.Height));

                // The copy belongs to no window, so the Arrange call above is its only layout pass
                // before rendering.
                RenderTargetBitmap bitmap = new RenderTargetBitmap(
                    (int)breedte,
                    (int)hoogte,
                    96, 96,
                    PixelFormats.Pbgra32);

                bitmap.Render(copiedVisual);
                return bitmap;
            }

            /// <summary>
            /// Same crop for a bare ImageSource. The source is used directly, not cloned, and its
            /// Width and Height in device-independent units set the layout size.
            /// </summary>
            public static BitmapSource CropImage(
            ImageSource source,
            double centerX,
            double centerY,
            double breedte,
            double hoogte)
            {
                //create a copy of the visual
                Canvas copiedVisual = new Canvas();
                Image copiedImage = new Image();
                copiedImage.Stretch = Stretch.Fill;
                copiedImage.Source = source;
                copiedVisual.Children.Add(copiedImage);

                copiedImage.Width = source.Width;
                copiedImage.Height = source.Height;
                // translate so the  center is at the top left corner 
                TranslateTransform transform = new TranslateTransform();

                transform.X = -1 * centerX + 0.5 * breedte;
                transform.Y = -1 * centerY + 0.5 * hoogte;

                copiedImage.RenderTransform = transform;

                //render the copied visual to a bitmap source
                copiedVisual.Arrange(new Rect(0, 0, source.Width, source.Height));

                RenderTargetBitmap bitmap = new RenderTargetBitmap(
                    (int)breedte,
                    (int)hoogte,
                    96, 96,
                    PixelFormats.Pbgra32);

                bitmap.Render(copiedVisual);
                return bitmap;

            }

            /// <summary>
            /// Snapshot of c at breedte by hoogte. c is measured and arranged to that size, painted
            /// through a VisualBrush into a DrawingVisual, and the DrawingVisual is rendered into a
            /// 96 DPI bitmap. Sizes are truncated to whole pixels.
            /// </summary>
            public static RenderTargetBitmap CreatePlaatje(UIElement c, double breedte, double hoogte)
            {
                RenderTargetBitmap bitmap = new RenderTargetBitmap((int)breedte, (int)hoogte, 96, 96, PixelFormats.Default);
                c.Measure(new Size(breedte, hoogte));
                c.Arrange(new Rect(0, 0, breedte, hoogte));

                //render WPF control as bitmap =================
                DrawingVisual drawingvisual = new DrawingVisual();
                using (DrawingContext context = drawingvisual.RenderOpen())
                {
                    VisualBrush vb = new VisualBrush(c);
                    context.DrawRectangle(vb, null, new Rect(0, 0, breedte, hoogte));
                }
                bitmap.Render(drawingvisual);

                return bitmap;
            }

            /// <summary>
            /// Puts a background image stretched to fill and a snapshot of c into a Grid,
            /// background first so it lies underneath, then renders the Grid. c is first flattened
            /// into an Image by the other overload.
            /// </summary>
            public static RenderTargetBitmap CreatePlaatje(UIElement c, string AchtergrondPlaatjePad, double breedte, double hoogte)
            {
                Grid grid = new Grid();
                grid.Width = breedte;
                grid.Height = hoogte;

                Image bg = new Image();
                bg.Source = LeesBitmapImage(AchtergrondPlaatjePad, breedte);
                bg.Width = breedte;
                bg.Height = hoogte;
                bg.Stretch = Stretch.Fill;

                Image img = new Image();
                img.Source = CreatePlaatje(c, breedte, hoogte);
                img.Width = breedte;
                img.Height = hoogte;

                grid.Children.Add(bg);
                grid.Children.Add(img);

                return CreatePlaatje(grid, breedte, hoogte);




            }

            /// <summary>
            /// bepaalt of de punt in een pixel valt die transparant is in deze image
            /// </summary>
            /// <param name="p">
            /// de punt waarvan wordt gekeken of deze in een transparant deel valt.
            /// </param>
            /// <param name="plaatje">
            /// de image waarop de punt betrekking heeft
            /// </param>
            /// <returns></returns>
            public static bool IsTransparant(Point p, Image plaatje)
            {
                // rebased het punt op imagepixels
                bool result = false;

                // Maps p from the element's layout units to source pixels, reads that one pixel
                // with CroppedBitmap and takes its fourth byte as alpha, which is where Bgra32 and
                // Pbgra32 keep it. Example: an Image 200 wide showing a 400-pixel bitmap maps x 50
                // to pixel 100. Any exception, for instance from a point outside the bitmap or a
                // source that is not a BitmapSource, gives false.
                try
                {
                    BitmapSource src = (BitmapSource)plaatje.Source;

                    Point pMod = new Point(p.X * src.PixelWidth / plaatje.Width,
                                            p.Y * src.PixelHeight / plaatje.Height);

                    //+ Geef het deel van de image weer in een smal bitmapje
                    CroppedBitmap cb = new CroppedBitmap((plaatje.Source as BitmapSource), new Int32Rect((int)pMod.X, (int)pMod.Y, 1, 1));

                    byte[] rgb = new byte[4];
                    cb.CopyPixels(rgb, 4, 0);

                    result = (rgb[3] == 0);
                }
                catch
                {
                    result = false;

                }

                return result;
            }

            /// <summary>
            /// Works like IsTransparant, but a point that maps outside the bitmap counts as
            /// transparent instead of ending in the catch. Exceptions still give false.
            /// </summary>
            public static bool IsTransparantOfErbuiten(Point p, Image img)
            {
                // rebased het punt op imagepixels
                bool result = false;

                try
                {
                    BitmapSource src = img.Source as BitmapSource;
                    Point pMod = new Point(p.X * (src.PixelWidth / img.Width), p.Y * (src.PixelHeight / img.Height));

                    // Strict bounds: a pixel coordinate of exactly 0 on either axis falls into the
                    // outside branch.
                    if ((0 < pMod.X) && (pMod.X < src.PixelWidth) && (0 < pMod.Y) && (pMod.Y < src.PixelHeight))
                    {

                        //+ Geef het deel van de image weer in een smal bitmapje
                        CroppedBitmap cb = new CroppedBitmap(src
                            , new Int32Rect((int)(pMod.X), (int)pMod.Y, 1, 1));

                        byte[] rgb = new byte[4];
                        cb.CopyPixels(rgb, 4, 0);

                        result = (rgb[3] == 0);
                    }
                    else
                    {
                        result = true;
                    }
                }
                catch
                {
                    result = false;

                }

                return result;
            }

            /// <summary>
            /// Reads at full size, since -1 disables decode sizing.
            /// </summary>
            public static BitmapImage LeesBitmapImage(string pad)
            {
                return LeesBitmapImage(pad, -1);
            }

            /// <summary>
            /// width limits the decoded width.
            /// </summary>
            public static BitmapImage LeesBitmapImage(string pad, double width)
            {
                return LeesBitmapImage(pad, width, true);
            }
            /// <summary>
            /// Width-limited read with an explicit cache option.
            /// </summary>
            public static BitmapImage LeesBitmapImage(string pad, double width, BitmapCacheOption caching)
            {
                return LeesBitmapImage(pad, width, true, caching);
            }

            /// <summary>
            /// zelfde als LeesImage, maar met de aanpassing dat de hoogte wordt
            /// meegegeven ipv de breedte.
            /// Zie LeesImage voor meer uitleg
            /// </summary>
            /// <param name="pad"></param>
            /// <param name="height"></param>
            /// <returns></returns>
            public static BitmapImage LeesBitmapImage2(string pad, double height)
            {
                // Passes false, so the value sets DecodePixelHeight in DoReadStd.
                return LeesBitmapImage(pad, height, false);
            }

            /// <summary>
            /// Forwards with BitmapCacheOption.Default.
            /// </summary>
            public static BitmapImage LeesBitmapImage(string pad, double grootte, bool grootteIsBreedte)
            {
                return LeesBitmapImage(pad, grootte, grootteIsBreedte, BitmapCacheOption.Default);
            }

            /// <summary>
            /// Central image reader. The path first goes through VariantManager.CorrectPlaatjePad,
            /// and an empty or null result gives null. A path with an image extension, plain or
            /// x-ending, is read with DoRead; when that file is absent, the jpg/png counterpart is
            /// tried. Any other existing path is treated as a folder, whose image files are tried
            /// in random order until one loads or none are left.
            /// </summary>
            public static BitmapImage LeesBitmapImage(string pad, double grootte, bool grootteIsBreedte,
                                                    BitmapCacheOption caching)
            {
                string correcteImagePad = VariantManager.CorrectPlaatjePad(pad);

                BitmapImage result = null;
                if (correcteImagePad == string.Empty)
                {
                }
                else if (correcteImagePad == null)
                {

                }
                else if (IsPlaatje(correcteImagePad))
                {
                    // er zijn twee mogelijke manieren.. als het pad niet correct is
                    // bestaat de file niet en wordt deze niet geladen..
                    // De functie zorgt er nog wel voor dat plaatjes met de verkeerde extensie
                    // er ook uit gehaald kunnen worden..
                    if (ObraroFile.Exists(correcteImagePad))
                    {
                        result = DoRead(correcteImagePad, grootte, grootteIsBreedte, caching);
                    }
                    else
                    {
                        // GetPadAlternatiefFormaat handles only .jpg, .jpeg and .png, so an absent
                        // x-ending file gets the empty string here and the result stays null.
                        string alternatiefPad = GetPadAlternatiefFormaat(correcteImagePad);
                        if (alternatiefPad != string.Empty)
                        {
                            result = DoRead(alternatiefPad, grootte, grootteIsBreedte, caching);
                        }
                    }
                }
                else
                {
                    if (ObraroDirectory.Exists(correcteImagePad))
                    {
                        // The listing is filtered by extension, so only image files are tried.
                        IEnumerable<string> lijst = ObraroDirectory.GetFiles(correcteImagePad).Where(x => IsPlaatje(x));

                        if (lijst.Count() > 0)
                        {

                            List<string> randomLijst = lijst.ToList();

                            while ((result == null) && (randomLijst.Count > 0))
                            {
                                // Removes each tried entry, so the loop ends after at most one
                                // attempt per file. The recursive call uses the three-argument
                                // overload, so a folder read always uses
                                // BitmapCacheOption.Default.
                                int iIndex = RandomFuncs.RandomIndex(randomLijst.Count);
                                string imageFile = randomLijst[iIndex];
                                randomLijst.RemoveAt(iIndex);

                                result = LeesBitmapImage(imageFile, grootte, grootteIsBreedte);
                            }

                        }
                    }

                }
                return result;
            }



            /// <summary>
            /// Like LeesPlaatjesFromPad2, but width-limited and with the path corrected first; in
            /// the folder branch only files that give an image are added.
            /// </summary>
            public static List<System.Windows.Media.Imaging.BitmapSource> LeesPlaatjesFromPad(string pad, double breedte)
            {
                string usedPad = Obraro.VariantManager.CorrectPlaatjePad(pad);
                List<System.Windows.Media.Imaging.BitmapSource> lPlaatjes = new List<System.Windows.Media.Imaging.BitmapSource>();

                if (Obraro.ObraroFile.Exists(usedPad))
                {
                    System.Windows.Media.Imaging.BitmapImage plaatje = Obraro.Lib.Images.LeesBitmapImage(usedPad, breedte);
                    lPlaatjes.Add(plaatje);
                }
                else if (Obraro.ObraroDirectory.Exists(usedPad))
                {
                    foreach (string randomFile in Obraro.ObraroDirectory.GetFiles(usedPad))
                    {
                        System.Windows.Media.Imaging.BitmapImage plaatje = Obraro.Lib.Images.LeesBitmapImage(randomFile, breedte);
                        if (plaatje != null)
                        {
                            lPlaatjes.Add(plaatje);
                        }
                    }
                }

                return lPlaatjes;
            }

            /// <summary>
            /// controleert de extensie
            /// </summary>
            /// <param name="pad"></param>
            /// <returns></returns>
            public static bool IsPlaatje(string pad)
            {
                // Lower-cases the extension and accepts .jpg, .jpeg and .png as well as the
                // x-ending .jpx, .jpex and .pnx. Only the name is checked, not the file.
                bool result = false;

                if (!string.IsNullOrEmpty(pad))
                {
                    string ext = System.IO.Path.GetExtension(pad).ToLower();

                    result = (IsPlaatjeExtensie(ext) || IsVersleuteldPlaatjeExtensie(ext));
                }

                return result;

            }

            /// <summary>
            /// Turns a file name in fileDirectory into the path of an existing image. With no
            /// extension it tries name.png and then the counterparts; with a plain image extension
            /// it tries the name as given and then the counterpart. Example: "logo" looks for
            /// logo.png, then logo.jpg, then logo.jpeg. Other extensions, the x-ending ones
            /// included, and failed lookups give the empty string.
            /// </summary>
            public static string CorrigeerExtensiePlaatje(string fileNaam, string fileDirectory)
            {
                string result = string.Empty;

                if (!string.IsNullOrEmpty(fileNaam))
                {
                    string ext = System.IO.Path.GetExtension(fileNaam);
                    if (string.IsNullOrEmpty(ext))
                    {
                        // geen extensie, standaard png
                        string testPad = System.IO.Path.Combine(fileDirectory, System.IO.Path.ChangeExtension(fileNaam, ".png"));
                        if (System.IO.File.Exists(testPad))
                        {
                            result = testPad;
                        }
                        else
                        {
                            result = GetPadAlternatiefFormaat(testPad);
                        }
                    }
                    else if (IsPlaatjeExtensie(ext))
                    {
                        // de extensie van het plaatje is opgegeven
                        string testPad = System.IO.Path.Combine(fileDirectory, fileNaam);
                        if (System.IO.File.Exists(testPad))
                        {
                            result = testPad;
                        }
                        else
                        {
                            result = GetPadAlternatiefFormaat(testPad);
                        }
                    }

                }
                return result;

            }

            /// <summary>
            /// Ignores case through BevatString; the extension must include its leading dot.
            /// </summary>
            public static bool IsPlaatjeExtensie(string extensie)
            {
                return (string.IsNullOrEmpty(extensie) == false) && Lib.BevatString(new string[] { ".jpg", ".jpeg", ".png" }, extensie);
            }

            /// <summary>
            /// Same test for the x-ending extensions, which are the plain extensions with their
            /// last letter changed to x.
            /// </summary>
            public static bool IsVersleuteldPlaatjeExtensie(string extensie)
            {
                return (string.IsNullOrEmpty(extensie) == false) && Lib.BevatString(new string[] { ".jpx", ".jpex", ".pnx" }, extensie);
            }

            /// <summary>
            /// True when the path has an image extension and a file with the counterpart extension
            /// exists, whether or not the given path exists itself.
            /// </summary>
            public static bool IsPlaatjePadMetVerkeerdeExtensie(string pad)
            {
                bool result = false;

                if ((pad != string.Empty) && (IsPlaatje(pad)))
                {
                    string alternatiefPad = GetPadAlternatiefFormaat(pad);
                    result = (string.IsNullOrEmpty(alternatiefPad) == false);
                }
                return result;

            }

            /// <summary>
            /// Returns the counterpart of an image path if that file exists: .jpg or .jpeg maps to
            /// .png, and .png maps to .jpg, then .jpeg. Example: "a.png" with only "a.jpeg" on disk
            /// gives "a.jpeg". The empty string means no counterpart exists. ChangeExtension adds
            /// the missing dot to "jpg" and "jpeg".
            /// </summary>
            public static string GetPadAlternatiefFormaat(string pad)
            {
                string result = string.Empty;

                if (!string.IsNullOrEmpty(pad))
                {
                    string ext = System.IO.Path.GetExtension(pad).ToLower();
                    if (ext == ".jpg" || ext == ".jpeg")
                    {
                        pad = System.IO.Path.ChangeExtension(pad, ".png");
                        if (ObraroFile.Exists(pad))
                        {
                            result = pad;
                        }
                    }
                    else if (ext == ".png")
                    {
                        string jpg = System.IO.Path.ChangeExtension(pad, "jpg");
                        string jpeg = System.IO.Path.ChangeExtension(pad, "jpeg");
                        if (ObraroFile.Exists(jpg))
                        {
                            result = jpg;
                        }
                        else if (ObraroFile.Exists(jpeg))
                        {
                            result = jpeg;
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// Same mapping as GetPadAlternatiefFormaat without touching the disk, and .png always
            /// maps to .jpg. Example: "a.JPEG" gives "a.png".
            /// </summary>
            public static string GetPadMetAlternatieveExtensie(string pad)
            {
                string result = string.Empty;

                if (!string.IsNullOrEmpty(pad))
                {
                    string ext = System.IO.Path.GetExtension(pad);
                    if (IsGelijk(ext, ".jpg") || IsGelijk(ext, ".jpeg"))
                    {
                        result = System.IO.Path.ChangeExtension(pad, ".png");
                    }
                    else if (IsGelijk(ext, ".png"))
                    {
                        result = System.IO.Path.ChangeExtension(pad, "jpg");
                    }
                }
                return result;

            }

            /// <summary>
            /// De eigenlijke lees actie van  plaatjes.. De gebruiker heeft het over het algemeen
            /// tegen LeesPlaatjeBreedte, maar als plaatjes in plaats van een wildcart pad gebruikt worden
            /// met snel wisselende plaatjes is het handiger rechtstreekse door te gaan. De gebruiker
            /// van de component controleert dan altijd zelf al of het te lezen plaatje wel bestaat
            /// </summary>
            /// <param name="filepad"></param>
            /// <param name="grootte"></param>
            /// <param name="grootteIsBreedte"></param>
            /// <returns></returns>
            private static BitmapImage DoRead(string filepad, double grootte, bool grootteIsBreedte, BitmapCacheOption caching)
            {
                // Paths ending in x go to OntsleutelPlaatje, which takes only the path, so the
                // size and cache arguments reach plain files alone.
                BitmapImage result = null;

                if (IsVersleuteldBestand(filepad))
                {
                    // een versleuteld plaatje
                    result = OntsleutelPlaatje(filepad);
                }
                else
                {
                    result = Lib.DoReadStd(filepad, grootte, grootteIsBreedte, caching);

                }

                return result;
            }



            /// <summary>
            /// Sizes img to breedte, with a height from the bitmap's pixel aspect ratio, and then
            /// sets the source. Example: 800 by 600 at breedte 400 gives 400 by 300. Without a
            /// bitmap the image becomes square.
            /// </summary>
            public static void VulEnSchaalImage(Image img, BitmapImage src, double breedte)
            {
                if (img != null)
                {
                    double iHoogte = breedte;
                    if (src != null)
                    {
                        double fHW = (double)src.PixelHeight / (double)src.PixelWidth;
                        iHoogte = fHW * breedte;
                    }
                    img.Width = breedte;
                    img.Height = iHoogte;
                    img.Source = src;
                }
                else
                {
                    img.Width = breedte;
                    img.Height = breedte;
                }
            }

            /// <summary>
            /// schaalt een image naar de breedte, en heeft geen extra vars nodig
            /// </summary>
            /// <param name="img"></param>
            /// <param name="breedte"></param>
            public static void SchaalImage(Image img, double breedte)
            {
                // Resizes to breedte using the source's pixel aspect ratio and keeps the Canvas
                // center: the center is read before resizing and written back after. Example: an
                // image showing a 400 by 200 bitmap, at breedte 200, becomes 200 by 100.
                if (img != null)
                {
                    Point p = Lib.Controls.GetCenter(img);
                    BitmapSource plaatje = img.Source as BitmapSource;

                    double ch = 1;
                    if (plaatje != null)
                    {
                        ch = (double)plaatje.PixelHeight / (double)plaatje.PixelWidth;
                    }

                    img.Width = breedte;
                    img.Height = ch * breedte;
                    img.Source = plaatje;
                    Lib.Controls.SetCenter(img, p);

                }
            }

            /// <summary>
            /// Plain Image from a path, sized to breedte with the bitmap's aspect ratio.
            /// </summary>
            public static System.Windows.Controls.Image CreateImage(string pad, double breedte)
            {
                return DoCreateImage<System.Windows.Controls.Image>(pad, breedte, null);
            }

            /// <summary>
            /// TouchImage variant; context goes to the TouchImage constructor.
            /// </summary>
            public static TouchImage CreateTouchImage(string pad, double breedte, object context)
            {
                return DoCreateImage<TouchImage>(pad, breedte, context);
            }


            /// <summary>
            /// basis functie om image of touchimage te creeeren..
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="pad"></param>
            /// <param name="breedte"></param>
            /// <param name="context"></param>
            /// <returns></returns>
            private static T DoCreateImage<T>(string pad, double breedte, object context) where T : Image
            {
                // Only Image and TouchImage are constructed; any other T gives null. Example:
                // breedte 300 and a 600 by 400 bitmap give 300 by 200. When the bitmap does not
                // load, GetHW(null) is 1, so the element is square and has no source.
                T result = null;

                if (typeof(T) == typeof(TouchImage))
                {
                    result = new TouchImage(context) as T;
                }
                else if (typeof(T) == typeof(System.Windows.Controls.Image))
                {
                    result = new Image() as T;
                }

                if (result != null)
                {
                    BitmapImage plaatje = LeesBitmapImage(pad, breedte);
                    double hw = GetHW(plaatje);
                    result.Width = breedte;
                    result.Height = hw * breedte;
                    result.Source = plaatje;
                }

                return result;
            }


            /// <summary>
            /// Pixel ratio, height divided by width; NaN and null both give 1. Example: 640 by 480
            /// gives 0.75.
            /// </summary>
            public static double GetHW(BitmapSource source)
            {
                double result = 1d;

                if (source != null)
                {
                    result = (double)source.PixelHeight / (double)source.PixelWidth;
                    if (double.IsNaN(result))
                    {
                        result = 1;
                    }
                }

                return result;
            }

            /// <summary>
            /// Same ratio from Width and Height in device-independent units rather than pixels; the
            /// two differ when the image's DPI is not 96.
            /// </summary>
            public static double GetHW(ImageSource source)
            {
                double result = 1d;

                if (source != null)
                {
                    result = (double)source.Height / (double)source.Width;
                    if (double.IsNaN(result))
                    {
                        result = 1;
                    }
                }

                return result;
            }

            /// <summary>
            /// Flattens the canvas into one picture. It gives the canvas a transparent background
            /// when it has none, clips it to its bounds and renders it at its Width and Height. It
            /// then clears all children and adds one Image holding the snapshot. The canvas needs
            /// an explicit size, and the children are removed without any Wisser call.
            /// </summary>
            public static System.Windows.Controls.Image CanvasControlsToImage(Canvas c)
            {
                if (c.Background == null)
                {
                    c.Background = new SolidColorBrush(Colors.Transparent);
                }
                c.ClipToBounds = true;

                ImageSource source = CreatePlaatje(c, c.Width, c.Height);
                c.Children.Clear();
                return ImageToCanvas(c, source);
            }

            /// <summary>
            /// Fills the canvas with the image at pad, centered, unrotated and at the canvas size.
            /// </summary>
            public static System.Windows.Controls.Image ImageToCanvas(Canvas c, string pad)
            {
                return ImageToCanvas(c, pad, new Point(0.5 * c.Width, 0.5 * c.Height), 0,
                    c.Width, c.Height);
            }

            /// <summary>
            /// Reads the image decoded to width, then places it.
            /// </summary>
            public static Image ImageToCanvas(Canvas c, string pad, Point center, double Orientation, double width, double height)
            {
                return ImageToCanvas(c, LeesBitmapImage(pad, width), center, Orientation, width, height);
            }

            /// <summary>
            /// Same placement for an existing ImageSource.
            /// </summary>
            public static System.Windows.Controls.Image ImageToCanvas(Canvas c, ImageSource source)
            {
                return ImageToCanvas(c, source, new Point(0.5 * c.Width, 0.5 * c.Height), 0,
                    c.Width, c.Height);
            }

            /// <summary>
            /// Creates an Image with Stretch.Fill, so the picture is stretched to width by height.
            /// It is positioned through Canvas.Left/Top from center and rotated about its own
            /// middle by Orientation degrees.
            /// </summary>
            public static Image ImageToCanvas(Canvas c, ImageSource source, Point center, double Orientation, double width, double height)
            {
                Image result = new Image();
                result.Width = width;
                result.Height = height;
                Canvas.SetLeft(result, center.X - 0.5 * width);
                Canvas.SetTop(result, center.Y - 0.5 * height);
                result.RenderTransform = new RotateTransform(Orientation, 0.5 * width, 0.5 * height);
                result.Stretch = System.Windows.Media.Stretch.Fill;

                c.Children.Add(result);

                result.Source = source;

                return result;
            }


            /// <summary>
            /// Replaces img.Source with the full-size image at filePad, but only when img.Height
            /// has been set; a failed load leaves the old source in place.
            /// </summary>
            public static void VulImage(System.Windows.Controls.Image img, string filePad)
            {
                if (img != null)
                {
                    // -1 is passed as the height limit, which means no decode sizing.
                    double iWidth = -1;
                    if (!double.IsNaN(img.Height))
                    {
                        BitmapImage src = LeesBitmapImage2(filePad, iWidth);
                        if (src != null)
                        {
                            img.Source = src;
                        }
                    }
                }
            }



            /// <summary>
            /// stelt een key in voor really simple encrypted plaatjes
            /// deze key is te overrule..
            /// </summary>
            /// <param name="key"></param>
            public static void EnterKey(string keyString)
            {
                // Each character becomes one byte through ASCII, and characters outside ASCII
                // become '?'.
                _key = System.Text.Encoding.ASCII.GetBytes(keyString);
            }

            /// <summary>
            /// bepaald of een eindigt op de key x.
            /// </summary>
            /// <param name="pad"></param>
            /// <returns></returns>
            public static bool IsVersleuteldBestand(string pad)
            {
                // Looks only at the last character, ignoring case: "foto.pnx" and "FOTO.PNX" both
                // count as x-ending, as does any other path that ends in x.
                bool result = false;

                if (string.IsNullOrEmpty(pad) == false)
                {
                    // Takes the path's last character; an empty path never reaches this line.
                    string key = pad.Substring(pad.Length - 1, 1);
                    result = IsGelijk(key, "x");
                }

                return result;
            }

            /// <summary>
            /// retourneert een eventueel versleuteld plaatjespad
            /// </summary>
            /// <param name="orgPad"></param>
            /// <returns></returns>
            public static string PadVersleuteldBestand(string orgPad)
            {
                // Replaces the last character with x when the path has an image extension and that
                // x-ending file exists. Example: "a.png" tries "a.pnx", "a.jpg" tries "a.jpx" and
                // "a.jpeg" tries "a.jpex". Otherwise the original path comes back; null or empty
                // gives the empty string.
                string result;

                if (string.IsNullOrEmpty(orgPad))
                {
                    result = string.Empty;
                }
                else if (IsPlaatje(orgPad))
                {
                    // het lijkt op een plaatje..
                    string testPad = orgPad.Substring(0, orgPad.Length - 1) + "x";
                    // Checks the file system through System.IO.File rather than ObraroFile.
                    if (System.IO.File.Exists(testPad))
                    {
                        result = testPad;
                    }
                    else
                    {
                        // niets gevonden
                        result = orgPad;
                    }
                }
                else
                {
                    // niets gevonden
                    result = orgPad;
                }

                return result;

            }

            /// <summary>
            /// versleutel een plaatje in de bestaande directory
            /// </summary>
            /// <param name="filePath"></param>
            /// <returns></returns>
            public static bool VersleutelPlaatje(string filePath)
            {
                // Reads the whole file, adds the key bytes in a repeating cycle modulo 256, and
                // writes the result to the path with its last character replaced by x. Example:
                // byte 250 with key byte 10 gives (250 + 10) % 256 = 4. Any exception gives false.
                bool result = false;

                try
                {
                    // eerst een reeele file inlezen. dit kan misgaan als deze in wpf in beheer wordt genomen..
                    FileStream original = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    //creating an array for reading the original file contents into the buffer
                    byte[] buffer = new byte[original.Length];//original.Length:original file contents length
                    int length = (int)original.Length;
                    original.Read(buffer, 0, length);//reading from original file into the buffer
                    original.Close();

                    //Performing Enrypting operation
                    int keyIndex = 0;
                    int value = 0;
                    int keylengte = _key.Length;

                    for (int i = 0; i < buffer.Length; i++)
                    {
                        value = (buffer[i] + _key[keyIndex]) % 256;
                        buffer[i] = (byte)value;
                        // keyIndex wraps to 0 after the last key byte, so a 3-byte key applies its
                        // first byte to positions 0, 3, 6 and so on.
                        keyIndex = (keyIndex + 1) % keylengte;

                    }


                    // een nieuwe file schrijven..
                    filePath = filePath.Substring(0, filePath.Length - 1) + "x";

                    //creating a file stream for writing the encrypted chars
                    FileStream encStream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write);
                    //writing from buffer to encryot file stream
                    encStream.Write(buffer, 0, length);
                    encStream.Close();

                    result = true;
                }
                catch
                {
                    result = false;

                }

                return result;

            }

            /// <summary>
            /// Ontsleuteld een bestand
            /// overrulet het Pad met x op het eind, met dezelfde naam en extensie
            /// </summary>
            /// <param name="pad"></param>
            /// <returns></returns>
            public static BitmapImage OntsleutelPlaatje(string fPath)
            {
                // Inverse of VersleutelPlaatje with the current _key: it subtracts the cycling key
                // bytes, adding 256 first so the value stays non-negative. Example: 4 with key
                // byte 10 gives (4 - 10 + 256) % 256 = 250. The decoded bytes load as a full-size
                // image; any failure gives null.
                BitmapImage result = null;

                try
                {
                    //creating a path for the encrypted file
                    FileStream encStream = new FileStream(fPath, FileMode.Open, FileAccess.Read);
                    //creating a byte array buffer to read from the encrypted file
                    byte[] buffer = new byte[encStream.Length];
                    int length = (int)encStream.Length;
                    encStream.Read(buffer, 0, length);
                    encStream.Close();

                    //Performing Decrypting operation
                    int keyIndex = 0;
                    int value = 0;
                    int keylengte = _key.Length;

                    for (int i = 0; i < buffer.Length; i++)
                    {
                        value = (buffer[i] - _key[keyIndex] + 256) % 256;

                        buffer[i] = (byte)value;
                        keyIndex = (keyIndex + 1) % keylengte;

                    } //end of for loop

                    result = new BitmapImage();
                    result.BeginInit();
                    // OnLoad makes EndInit decode all the data, which is why the stream can be
                    // disposed right after.
                    result.CacheOption = BitmapCacheOption.OnLoad;
                    MemoryStream ms = new MemoryStream(buffer);
                    result.StreamSource = ms;
                    result.EndInit();
                    ms.Dispose();
                }
                catch
                {
                    result = null;
                }

                return result;

            }
        }
        /// <summary>
        /// Path, folder, text-file and embedded-resource helpers.
        /// </summary>
        public static class IO
        {
            /// <summary>
            /// Reads until lengte bytes are in buffer or the stream ends; a single Read may return
            /// fewer bytes than asked.
            /// </summary>
            public static void VulBuffer(System.IO.Stream stream, byte[] buffer, int lengte)
            {
                // A stream that ends early leaves the rest of the buffer as it was, and the caller
                // is not told how many bytes arrived.
                int gelezen = 0, n;
                while (gelezen < lengte && (n = stream.Read(buffer, gelezen, lengte - gelezen)) > 0) gelezen += n;
            }

            /// <summary>
            /// Inserts suffix before the extension. Example: "C:\d\foto.png" with "_2" gives
            /// "C:\d\foto_2.png". A bare file name has an empty directory part, so the result is
            /// just the new name.
            /// </summary>
            public static string SuffixToFileName(string filepath, string suffix)
            {
                string result = string.Empty;

                if (!string.IsNullOrEmpty(filepath))
                {
                    string dir = System.IO.Path.GetDirectoryName(filepath);

                    string naam = System.IO.Path.GetFileNameWithoutExtension(filepath) + suffix + System.IO.Path.GetExtension(filepath);

                    result = System.IO.Path.Combine(dir, naam);
                }

                return result;

            }

            /// <summary>
            /// Numeric form: suffix 3 on "a.png" gives "a3.png".
            /// </summary>
            public static string SuffixToFileName(string filepath, int suffix)
            {
                string result = string.Empty;

                if (!string.IsNullOrEmpty(filepath))
                {
                    result = SuffixToFileName(filepath, suffix.ToString());
                }

                return result;

            }

            /// <summary>
            /// Exact match apart from case, through IsGelijk. Paths are not normalized, so "a\..\b"
            /// and "b" differ.
            /// </summary>
            public static bool IsPadInList(IEnumerable<string> lijst, string pad)
            {
                return lijst.FirstOrDefault(x => Lib.IsGelijk(x, pad)) != null;
            }

            /// <summary>
            /// True when dir2 equals dir1 or begins with it, after both are made absolute and
            /// compared ignoring case. Example: "C:\data" and "C:\Data\img" give true. A null or
            /// empty argument gives false.
            /// </summary>
            public static bool IsGelijkOfSubdir(string dir1, string dir2)
            {
                bool result = false;

                if ((!string.IsNullOrEmpty(dir1)) && (!string.IsNullOrEmpty(dir2)))
                {
                    string orgDir1 = System.IO.Path.GetFullPath(dir1);
                    string orgDir2 = System.IO.Path.GetFullPath(dir2);

                    if (orgDir2.Length >= orgDir1.Length)
                    {
                        string sub = orgDir2.Substring(0, orgDir1.Length);

                        result = Lib.IsGelijk(orgDir1, sub);
                    }
                }

                return result;

            }

            /// <summary>
            /// True for an existing folder with no files and no subfolders directly inside it; a
            /// null, empty or missing path gives false.
            /// </summary>
            public static bool IsLegeBestaandeDir(string pad)
            {
                bool result = false;

                if ((!string.IsNullOrEmpty(pad)) && (System.IO.Directory.Exists(pad)))
                {
                    result = System.IO.Directory.GetFiles(pad).Count() == 0 && System.IO.Directory.GetDirectories(pad).Count() == 0;
                }

                return result;
            }

            /// <summary>
            /// Removes each ".." together with the segment before it, working only on the
            /// backslash-separated text. Example: "a\b\..\c" becomes "a\c". After a removal the
            /// index steps back two, so the segment that moved into the old position is checked
            /// next. A ".." in the first position is kept.
            /// </summary>
            public static string DotDotCorrectie(string pad)
            {
                string result = pad;

                if (pad.Contains(".."))
                {
                    int index = -1;
                    List<string> lijstenen = pad.Split('\\').ToList();
                    while (index < lijstenen.Count() - 1)
                    {
                        index++;
                        if (index > 0)
                        {
                            if (lijstenen[index] == "..")
                            {
                                lijstenen.RemoveAt(index - 1);
                                lijstenen.RemoveAt(index - 1);
                                index -= 2;
                            }

                        }
                    }

                    result = string.Join("\\", lijstenen);
                }

                return result;
            }

            /// <summary>
            /// Cuts dir off the front of pad when pad starts with it, compared with case, then
            /// drops one leading backslash if more text follows it. Example: "C:\d\img\a.png" with
            /// "C:\d" gives "img\a.png". When pad equals dir, nothing is removed.
            /// </summary>
            public static string StripDir(string pad, string dir)
            {
                string result = pad;

                if (!string.IsNullOrEmpty(pad) && !string.IsNullOrEmpty(dir))
                {
                    if (pad.IndexOf(dir) == 0)
                    {
                        if (pad.Length > dir.Length)
                        {
                            result = pad.Substring(dir.Length);
                        }
                        if (result.Length > 1 && result.Substring(0, 1) == "\\")
                        {
                            result = result.Substring(1);
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Returns the part of absolutePad after rootPad, without a leading backslash, when
            /// absolutePad starts with rootPad ignoring case; otherwise null. Example: "C:\D\x.png"
            /// with "c:\d" gives "x.png". An empty rootPad also gives null, because BegintMet needs
            /// a non-empty prefix.
            /// </summary>
            public static string GetRelPad(string absolutePad, string rootPad)
            {
                string result = null;

                if (!string.IsNullOrEmpty(absolutePad))
                {
                    if (Lib.BegintMet(absolutePad, rootPad))
                    {
                        result = absolutePad.Substring(rootPad.Length);
                    }

                    if (result != null && result.Length > 0 && result[0] == '\\') result = result.Substring(1);
                }

                return result;
            }

            /// <summary>
            /// Lists the files in the folder (dir, or the folder of eerste when dir is empty),
            /// sorts them and returns the inclusive run from eerste to laatste. Both must match
            /// full paths exactly as ObraroDirectory.GetFiles returns them. If either is absent, or
            /// laatste sorts before eerste, the result is empty.
            /// </summary>
            public static List<string> LeesPaden(string eerste, string laatste, string dir = "")
            {
                List<string> result = new List<string>();
                // als geen dir kent, dan wordt deze uit het eerste pad gehaald
                string mapDir = dir;
                if (string.IsNullOrEmpty(dir))
                {
                    mapDir = System.IO.Path.GetDirectoryName(eerste);
                }

                List<string> paden = new List<string>();

                // verzamelt alle paden
                foreach (string orgPad in ObraroDirectory.GetFiles(mapDir))
                {
                    paden.Add(orgPad);
                }

                // Sorting uses the current culture's string order, which decides which files fall
                // between the two ends.
                paden.Sort();

                int iEerste = paden.IndexOf(eerste);
                int iLaatste = paden.IndexOf(laatste);
                for (int i = iEerste; i <= iLaatste; i++)
                {
                    if ((iEerste != -1) && (iLaatste != -1))
                    {
                        result.Add(paden[i]);
                    }
                }

                return result;
            }

            /// <summary>
            /// haalt plaatspaden op gebaseerd op twee plaatjes die de grens markeren.. 
            /// </summary>
            /// <param name="fileNaamOfeerste"></param>
            /// <param name="fileNaamOfLaatste"></param>
            /// <param name="dir"></param>
            /// <returns></returns>
            public static List<string> GetPadReeks(string fileNaamOfeerste, string fileNaamOfLaatste, string dir)
            {
                // Works like LeesPaden but on file names. Only files with the same extension as
                // the first name, ignoring case, are kept and sorted by name; the inclusive run
                // between the two names comes back as paths joined to dir. Example: a1.png to
                // a3.png in a folder holding a1, a2, a3 (.png) and b.jpg gives the three png
                // paths.
                List<string> result = new List<string>();
                // kijkt naar bestanden met dezelfde stam en extensie..
                string stam = System.IO.Path.GetExtension(fileNaamOfeerste);

                List<string> paden = new List<string>();

                // verzamelt alle paden
                foreach (string orgPad in ObraroDirectory.GetFiles(dir))
                {
                    string naam = System.IO.Path.GetFileName(orgPad);
                    string curExt = System.IO.Path.GetExtension(orgPad);
                    if (string.Compare(curExt, stam, true) == 0)
                    {
                        paden.Add(naam);
                    }
                }

                paden.Sort();

                int eerste = paden.IndexOf(fileNaamOfeerste);
                int laatste = paden.IndexOf(fileNaamOfLaatste);
                for (int i = eerste; i <= laatste; i++)
                {
                    if ((eerste != -1) && (laatste != -1))
                    {
                        string path = System.IO.Path.Combine(dir, paden[i]);
                        result.Add(path);
                    }
                }

                return result;
            }
            /// <summary>
            /// Reads the file as UTF-8 and reports whether the text contains the character given in
            /// the Contains call; a missing file gives false.
            /// </summary>
            public static bool FileBevatVraagTekenInRuit(string filePad)
            {
                bool result = false;

                bool fileExists = ObraroFile.Exists(filePad);

                if (fileExists)
                {
                    string s = ObraroFile.ReadAllTextInUTF8(filePad);
                    result = s.Contains("�");
                }

                return result;
            }
            /// <summary>
            /// Whole file as text: ReadAllText follows a byte order mark and otherwise reads UTF-8.
            /// A missing file or a read error gives the empty string.
            /// </summary>
            public static string LeesTekst(string filePath)
            {
                string result = string.Empty;

                if (!string.IsNullOrEmpty(filePath))
                {
                    if (System.IO.File.Exists(filePath))
                    {
                        try
                        {
                            result = System.IO.File.ReadAllText(filePath);

                        }
                        catch
                        {
                            result = string.Empty;
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Same test as IsLegeBestaandeDir, without the explicit null and empty check.
            /// </summary>
            public static bool DirExistsAndIsEmpty(string pad)
            {
                bool result = false;

                if (System.IO.Directory.Exists(pad))
                {
                    result = (System.IO.Directory.GetDirectories(pad).Length == 0) && (System.IO.Directory.GetFiles(pad).Length == 0);
                }


                return result;
            }

            /// <summary>
            /// Copies the embedded resource that GetEmbeddedResourceName finds to targetFilePad,
            /// creating or overwriting that file. Any exception gives false.
            /// </summary>
            public static bool ExtractEmbeddedResource(string targetFilePad, string internalFileName)
            {
                bool result = false;

                try
                {
                    if (!string.IsNullOrEmpty(targetFilePad) && !string.IsNullOrEmpty(internalFileName))
                    {
                        string resourceName = GetEmbeddedResourceName(internalFileName);

                        using (Stream in_s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                        {
                            using (FileStream out_s = new FileStream(targetFilePad, FileMode.Create, FileAccess.Write))
                            {
                                in_s.CopyTo(out_s);
                                result = true;
                            }
                        }
                    }
                }
                catch
                {
                    result = false;
                }

                return result;
            }

            /// <summary>
            /// Turns a relative path into a manifest resource name. Backslashes become dots and a
            /// leading dot is added; the first resource name that ends with that text, ignoring
            /// case, is returned. Example: "img\logo.png" becomes ".img.logo.png" and matches
            /// "Root.img.logo.png", while the leading dot keeps "xlogo.png" from matching. No match
            /// gives the empty string.
            /// </summary>
            public static string GetEmbeddedResourceName(string internalFileName)
            {
                string result = string.Empty;

                if (!string.IsNullOrEmpty(internalFileName))
                {
                    string[] resNames = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames();
                    internalFileName = internalFileName.Replace(@"\", ".");
                    internalFileName = "." + internalFileName;
                    int lengte = internalFileName.Length;

                    string temp = resNames.Where(x => x.Length >= lengte).FirstOrDefault(p => Lib.IsGelijk(internalFileName, p.Substring(p.Length - lengte)));
                    if (temp != null)
                    {
                        result = temp;
                    }

                }

                return result;
            }

            /// <summary>
            /// True when some manifest resource name ends with the converted path.
            /// </summary>
            public static bool EmbeddedResourceExists(string internalFileName)
            {
                return !string.IsNullOrEmpty(GetEmbeddedResourceName(internalFileName));

            }
        }

        /// <summary>
        /// Geometry on the playing field, whose size and middle come from ScaleHelper.
        /// </summary>
        public static class Locaties
        {
            /// <summary>
            /// Projects p outward from the field middle to a distance of half the field diagonal
            /// plus straal, so for any positive straal the result lies outside the field. Example:
            /// an 800 by 600 field has a diagonal of 1000, so the point lands 500 + straal from the
            /// middle in p's direction.
            /// </summary>
            public static Point PuntRadiaalUitVeld(Point p, double straal)
            {
                double d = ((new System.Windows.Vector(ScaleHelper.VeldBreedte, ScaleHelper.VeldHoogte)).Length);
                Vector puntvector = Point.Subtract(p, VeldMidden);
                if (puntvector.Length == 0)
                {
                    // default het is recht naar beneden
                    puntvector = new Vector(0, 1);

                }

                // Scales the direction vector to a length of 0.5 × d + straal.
                puntvector = Vector.Multiply(((0.5 * d + straal) / puntvector.Length), puntvector);
                return Point.Add(VeldMidden, puntvector);
            }
            /// <summary>
            /// Moves p along its direction from the middle to exactly afstandTotMidden away. p must
            /// differ from the middle, because a zero vector has no direction to normalize.
            /// </summary>
            public static Point PuntRadiaalUitMidden(Point p, double afstandTotMidden)
            {
                Vector puntvector = Point.Subtract(p, VeldMidden);
                puntvector.Normalize();
                puntvector = Vector.Multiply(afstandTotMidden, puntvector);
                return Point.Add(VeldMidden, puntvector);
            }

            /// <summary>
            /// Reflects punt through midden: punt + 2 × (midden - punt). Example: punt (1,2) with
            /// midden (3,3) gives (5,4).
            /// </summary>
            public static Point SpiegelInPunt(Point punt, Point midden)
            {
                Vector puntvector = Point.Subtract(midden, punt);
                return Point.Add(Point.Add(punt, puntvector), puntvector);

            }

            /// <summary>
            /// Standard 2D rotation by an angle given in degrees. With WPF's y axis pointing down,
            /// a positive angle turns clockwise on screen. Example: (1,0) rotated by 90 gives about
            /// (0,1).
            /// </summary>
            public static System.Windows.Vector Rotate(System.Windows.Vector v, double hoekInGraden)
            {
                double bartomod = hoekInGraden * System.Math.PI / 180d;
                double cosHoek = System.Math.Cos(bartomod);
                double sinHoek = System.Math.Sin(bartomod);

                return new System.Windows.Vector(cosHoek * (v.X) - sinHoek * (v.Y), sinHoek * (v.X) + cosHoek * (v.Y));
            }

            /// <summary>
            /// True when any point lies strictly closer than straal; every point is checked, even
            /// after a hit.
            /// </summary>
            public static bool ErIsOverlap(List<Point> curList, Point curPoint, double straal)
            {
                bool result = false;

                foreach (Point p in curList)
                {
                    double dist = Point.Subtract(p, curPoint).Length;
                    result = result || dist < straal;
                }

                return result;
            }

            /// <summary>
            /// Returns a target angle reached from curOrientatie by the shortest turn. Example:
            /// from 350 to 10 gives 370, a turn of 20 degrees, rather than 10, which is 340 degrees
            /// away.
            /// </summary>
            public static double CorrigeerEindOrientatie(double curOrientatie, double eindOrientatie)
            {
                double hoek = eindOrientatie - curOrientatie;
                hoek = CorrectHoek180(hoek);
                return curOrientatie + hoek;
            }

            /// <summary>
            /// Adds or subtracts 360 until the angle lies between -180 and 180 inclusive. Example:
            /// 190 gives -170, -540 gives -180, and 180 stays.
            /// </summary>
            public static double CorrectHoek180(double hoek)
            {
                double bHoek = hoek;

                while (Math.Abs(bHoek) > 180)
                {
                    if (bHoek > 180)
                    {
                        bHoek -= 360;
                    }
                    else
                    {
                        bHoek += 360;
                    }
                }
                return bHoek;

            }

            /// <summary>
            /// Euclidean distance between the two points.
            /// </summary>
            public static double Afstand(Point pnt1, Point pnt2)
            {
                return Math.Sqrt(Math.Pow(pnt1.X - pnt2.X, 2) + Math.Pow(pnt1.Y - pnt2.Y, 2));
            }

            public static double AfstandTotMidden(Point pnt)
            {
                return Afstand(VeldMidden, pnt);
            }

            /// <summary>
            /// Average of the points; an empty array gives (0,0).
            /// </summary>
            public static Point Middelpunt(Point[] punten)
            {
                double x = 0;
                double y = 0;
                double n = 0;

                foreach (Point p in punten)
                {
                    x += p.X;
                    y += p.Y;
                    n++;
                }

                if (n > 0)
                {
                    x = x / n;
                    y = y / n;
                }

                return new Point(x, y);

            }

            /// <summary>
            /// Returns ScaleHelper.VeldMidden, read again on every access.
            /// </summary>
            public static Point VeldMidden
            {
                get
                {
                    return ScaleHelper.VeldMidden;

                }
            }

        }

        /// <summary>
        /// Random helpers sharing one Random instance and the quadrant counter.
        /// </summary>
        public class RandomFuncs
        {
            /// <summary>
            /// Public, and shared by every method in this class.
            /// </summary>
            public static Random _rand = new Random();
            /// <summary>
            /// Current quadrant, 1 to 4. NewRandomVeldPunt and VolgendeRandomKwadrantPunt advance
            /// it, and RandomKwadrantPos reads it.
            /// </summary>
            private static int _huidigeKwadrant = 1;

            /// <summary>
            /// Uniform in [0, maxValue).
            /// </summary>
            public static double RandomValue(double maxValue)
            {
                return maxValue * _rand.NextDouble();
            }

            /// <summary>
            /// Uniform angle in degrees, in [0, 360).
            /// </summary>
            public static double RandomOrientatie
            {
                get
                {
                    return 360 * _rand.NextDouble();
                }
            }

            /// <summary>
            /// Uniform angle in radians, in [0, 2π).
            /// </summary>
            public static double RandomHoek
            {
                get
                {
                    return 2 * Math.PI * _rand.NextDouble();
                }
            }

            /// <summary>
            /// Unit vector at a whole-degree angle.
            /// </summary>
            public static System.Windows.Vector RandomVector()
            {
                // Next(0, 360) yields 0 to 359, which is then converted to radians.
                double a = Math.PI * (double)(_rand.Next(0, 360)) / 180;
                return new System.Windows.Vector(Math.Cos(a), Math.Sin(a));

            }

            /// <summary>
            /// maxValueEx is excluded: RandomInt(1, 4) gives 1, 2 or 3.
            /// </summary>
            public static int RandomInt(int minValueInc, int maxValueEx)
            {
                return _rand.Next(minValueInc, maxValueEx);
            }

            /// <summary>
            /// Uniform in [minValue, maxValue).
            /// </summary>
            public static double RandomDouble(double minValue, double maxValue)
            {
                return minValue + (_rand.NextDouble() * (maxValue - minValue));
            }

            /// <summary>
            /// value plus a uniform offset in [-variatie, variatie).
            /// </summary>
            public static double AddVariatie(double value, double variatie)
            {
                return value + RandomDouble(-1 * variatie, variatie);
            }

            /// <summary>
            /// Index in [0, maxExcluded); a maxExcluded of 0 or 1 gives 0.
            /// </summary>
            public static int RandomIndex(int maxExcluded)
            {
                return _rand.Next(0, maxExcluded);
            }

            public static double RandomTijd(double maxTijd)
            {
                return maxTijd * _rand.NextDouble();
            }

            /// <summary>
            /// One of the values from Enum.GetValues, picked uniformly by position.
            /// </summary>
            public static T RandomEnumValue<T>() where T : struct, IConvertible
            {
                T result = default;

                Array values = System.Enum.GetValues(typeof(T));
                result = (T)values.GetValue(_rand.Next(values.Length));

                return result;

            }

            /// <summary>
            /// retourneert een grotere lijst met random items..
            /// geeft een gelijk verdeelde uittreklijst..
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="items">de bronlijst</param>
            /// <returns></returns>
            public static IEnumerable<T> RandomSet<T>(IEnumerable<T> items, int aantal)
            {
                // Copies the sequence into a list and uses the List overload.
                return RandomSet<T>(items.ToList(), aantal);

            }

            /// <summary>
            /// retourneert een grote random lijst
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="lijst"></param>
            /// <param name="aantal"></param>
            /// <returns></returns>
            public static List<T> RandomSet<T>(List<T> lijst, int aantal)
            {
                // Repeats the whole list aantal / Count times, then adds aantal % Count distinct
                // items picked at random. Example: 3 items and aantal 7 give 2 full copies (6
                // items) plus 1 random item. aantal of 0 or less, or an empty list, gives an empty
                // result.
                List<T> result = new List<T>();

                if (aantal > 0)
                {
                    if (lijst.Count > 0)
                    {
                        // Integer division: 7 / 3 gives 2 full copies.
                        int maximaleTotaal = aantal / lijst.Count();

                        int index = -1;

                        while (index < maximaleTotaal - 1)
                        {
                            index++;
                            result.AddRange(lijst);
                        }

                        List<T> willekeur = new List<T>();
                        // The remainder is always smaller than Count, so the loop below can finish
                        // only when the list holds enough items that differ by Equals.
                        int restantAantal = aantal % lijst.Count();
                        while (willekeur.Count() < restantAantal)
                        {
                            T item = RandomItem(lijst);
                            if (willekeur.Contains(item) == false)
                            {
                                willekeur.Add(item);
                                result.Add(item);
                            }
                        }
                    }
                }


                return result;

            }

            /// <summary>
            /// Gives -1 or 1 with equal chance.
            /// </summary>
            public static int RandomSign()
            {
                double rNull = _rand.NextDouble();
                int r = 1;

                if (rNull < 0.5)
                {
                    r = -1;
                }

                return r;
            }
            /// <summary>
            /// retourneert een punt dat niet dichter dan minDist kan worden benaderd
            /// hiervoor kan op basis van de gegeven functie en de minimale afstand
            /// de lijst met reeds gekozen punten worden doorgelopen.
            /// </summary>
            /// <returns></returns>
            public static Point NewRandomFunctiePunt(List<Point> curList, fGetPunt randomFunctie, double minDist)
            {
                // Draws from randomFunctie until the point keeps at least minDist from every point
                // in curList. After 1000 redraws it stops and returns the last point, even if that
                // point still overlaps.
                Point result = randomFunctie();
                int teller = 0;

                while ((teller < 1000) && ErIsOverlap(curList, result, minDist))
                {
                    teller++;
                    result = randomFunctie();
                }

                return result;

            }

            /// <summary>
            /// retourneert een veldpunt, en kijkt tot maximaal 1000x of er geen overlap meer is.
            /// voor de overlapcontrole wordt er gekeken naar punten in curlist die binnen minDist
            /// kunnen komen.
            /// </summary>
            /// <returns></returns>
            public static Point NewRandomVeldPunt(List<Point> curList, double minDist, double marge)
            {
                // The quadrant advances once per call, cycling 1, 2, 3, 4, 1, and all redraws
                // below stay in that quadrant. After 1000 failed redraws the last point is
                // returned anyway.
                _huidigeKwadrant += 1;
                if (_huidigeKwadrant > 4)
                {
                    _huidigeKwadrant = 1;
                }

                Point result = RandomKwadrantPos(ScaleHelper.VeldBreedte, ScaleHelper.VeldHoogte, marge, _huidigeKwadrant);

                // kijkt of er wegens overlap een nieuw punt moet worden gekozen...
                int teller = 0;

                while ((teller < 1000) && ErIsOverlap(curList, result, minDist))
                {
                    teller++;
                    result = RandomKwadrantPos(ScaleHelper.VeldBreedte, ScaleHelper.VeldHoogte, marge, _huidigeKwadrant);
                }

                return result;

            }



            /// <summary>
            /// Best-candidate sampling: each new point is the candidate farthest from the points
            /// already chosen. The first point is the first candidate drawn, since any distance
            /// beats 0 against an empty list. The second point gets 0 tests, so it is the single
            /// random point drawn before the loop. Later points take the best of 20 candidates.
            /// </summary>
            public static List<Point> GetRandomVeldPunten(int aantal, double marge)
            {
                List<Point> result = new List<Point>();

                while (result.Count < aantal)
                {
                    // de afstand moet zeker groter zijn dan de straal voor de dubbel speler
                    // de test check is tot 20 om een punt te vinden dat het verste van een ander ligt..
                    int tests = result.Count() == 1 ? 0 : 20;
                    int test = -1;
                    Point best = RandomVeldPunt(marge);
                    double bestDist = 0;
                    while (test < tests - 1)
                    {
                        test++;
                        Point newP = RandomVeldPunt(marge);
                        double minDist = GetMinDist(newP, result);
                        if (minDist > bestDist)
                        {
                            best = newP;
                            bestDist = minDist;
                        }
                    }

                    result.Add(best);

                }

                return result;
            }

            /// <summary>
            /// Same sampling in the rectangle from linksBoven to rechtsOnder: 1 candidate for the
            /// first point and the best of 30 for each later one.
            /// </summary>
            public static List<Point> GetRandomPunten(int aantal, Point linksBoven, Point rechtsOnder)
            {
                List<Point> result = new List<Point>();

                while (result.Count < aantal)
                {
                    // de afstand moet zeker groter zijn dan de straal voor de dubbel speler
                    // de test check is tot 30 om een punt te vinden dat het verste van een ander ligt..
                    int tests = (result.Count() < 1) ? 1 : 30;
                    int test = -1;
                    Point best = GetRandomPunt(linksBoven, rechtsOnder);
                    double bestDist = 0;
                    while (test < tests - 1)
                    {
                        test++;
                        Point newP = GetRandomPunt(linksBoven, rechtsOnder);
                        double minDist = GetMinDist(newP, result);
                        if (minDist > bestDist)
                        {
                            best = newP;
                            bestDist = minDist;
                        }
                    }

                    result.Add(best);

                }

                return result;
            }

            /// <summary>
            /// Same sampling on the circumference of the circle, not inside it.
            /// </summary>
            public static List<Point> GetRandomCirkelPunten(int aantal, Point center, double straal)
            {
                List<Point> result = new List<Point>();

                while (result.Count < aantal)
                {
                    // de afstand moet zeker groter zijn dan de straal voor de dubbel speler
                    // de test check is tot 30 om een punt te vinden dat het verste van een ander ligt..
                    int tests = (result.Count() < 1) ? 1 : 30;
                    int test = -1;
                    Point best = GetRandomCirkelPunt(center, straal);
                    double bestDist = 0;
                    while (test < tests - 1)
                    {
                        test++;
                        Point newP = GetRandomCirkelPunt(center, straal);
                        double minDist = GetMinDist(newP, result);
                        if (minDist > bestDist)
                        {
                            best = newP;
                            bestDist = minDist;
                        }
                    }

                    result.Add(best);

                }

                return result;
            }

            /// <summary>
            /// Point on the circle at a uniform random angle.
            /// </summary>
            private static Point GetRandomCirkelPunt(Point center, double straal)
            {
                double a = RandomHoek;
                double x = center.X + (Math.Cos(a) * straal);
                double y = center.Y + (Math.Sin(a) * straal);

                return new Point(x, y);
            }

            /// <summary>
            /// Uniform in the rectangle. The corners may come in either order, because RandomDouble
            /// only scales their difference.
            /// </summary>
            private static Point GetRandomPunt(Point linksBoven, Point rechtsOnder)
            {
                double x = RandomDouble(linksBoven.X, rechtsOnder.X);
                double y = RandomDouble(linksBoven.Y, rechtsOnder.Y);

                return new Point(x, y);
            }

            /// <summary>
            /// retourneert de minimale afstand tussen een punt en een verzameling
            /// </summary>
            /// <param name="p"></param>
            /// <param name="lijst"></param>
            /// <returns></returns>
            private static double GetMinDist(Point p, List<Point> lijst)
            {
                // Gives double.MaxValue for an empty list, so any candidate beats the starting
                // bestDist of 0.
                double result = double.MaxValue;

                foreach (Point p1 in lijst)
                {
                    double dist = Point.Subtract(p, p1).Length;
                    if (dist < result)
                    {
                        result = dist;
                    }
                }

                return result;
            }

            /// <summary>
            /// Uniform in [0, maxX) by [0, maxY).
            /// </summary>
            public static Point RandomPos(double maxX, double maxY)
            {
                return new Point(maxX * _rand.NextDouble(), maxY * _rand.NextDouble());
            }

            /// <summary>
            /// retourneert een willekeurig punt binnen het vlak, met een marge aan de randen.
            /// </summary>
            /// <param name="maxX">
            /// max breedte
            /// </param>
            /// <param name="maxY">
            /// max hoogte
            /// </param>
            /// <param name="marge">
            /// marge om het midden van een plaatje.
            /// </param>
            /// <returns></returns>
            public static Point RandomPos(double maxX, double maxY, double marge)
            {
                // vult het gebied wat niet binnen de marge valt..
                Point result = RandomPos(maxX - 2 * marge, maxY - 2 * marge);
                // Shrinks the area by marge on each side, then shifts the point back. Example: 800
                // by 600 with marge 50 gives x in [50, 750) and y in [50, 550).
                result.X += marge;
                result.Y += marge;

                return result;
            }

            /// <summary>
            /// Picks one of the four sides at random and returns a point exactly marge outside it,
            /// spread along that side extended by marge at both ends. Example: side 0 with maxX 800
            /// and marge 50 gives y = -50 and x in [-50, 850).
            /// </summary>
            public static Point RandomPosBuitenVlak(double maxX, double maxY, double marge)
            {
                Point result;

                int xOfY = _rand.Next(0, 4);

                if (xOfY == 0)
                {
                    // boven
                    result = new Point(_rand.NextDouble() * (maxX + 2 * marge) - marge, -1 * marge);
                }
                else if (xOfY == 1)
                {
                    // rechts
                    result = new Point(maxX + marge, (_rand.NextDouble() * (maxY + 2 * marge) - marge));
                }
                else if (xOfY == 2)
                {
                    // onder
                    result = new Point((_rand.NextDouble() * (maxX + 2 * marge) - marge), maxY + marge);
                }
                else
                {
                    // naar links
                    result = new Point(-1 * marge, (_rand.NextDouble() * (maxY + 2 * marge) - marge));
                }

                return result;
            }

            /// <summary>
            /// Same, for the field size from ScaleHelper.
            /// </summary>
            public static Point RandomPosBuitenVeld(double marge)
            {
                return RandomPosBuitenVlak(ScaleHelper.VeldBreedte, ScaleHelper.VeldHoogte, marge);

            }
            /// <summary>
            /// Point on the circumference at a uniform angle.
            /// </summary>
            public static Point RandomPuntOpCirkel(Point center, double straal)
            {
                double rHoek = 2 * Math.PI * _rand.NextDouble();
                return new Point(center.X + straal * Math.Cos(rHoek), center.Y + straal * Math.Sin(rHoek));
            }
            /// <summary>
            /// Whole-number coordinates at least marge/2 from each edge; Random.Next excludes the
            /// upper bound. Example: a field 800 wide with marge 100 gives x from 50 to 749.
            /// </summary>
            public static Point RandomVeldPunt(double marge)
            {
                return new Point(_rand.Next((int)(0.5 * marge), (int)(ScaleHelper.VeldBreedte - 0.5 * marge)),
                                 _rand.Next((int)(0.5 * marge), (int)(ScaleHelper.VeldHoogte - 0.5 * marge)));
            }

            /// <summary>
            /// Next quadrant point inside a margin, using the same shrink-and-shift as RandomPos.
            /// </summary>
            public static Point VolgendeRandomKwadrantPunt(double maxX, double maxY, double marge)
            {
                Point result = VolgendeRandomKwadrantPunt(maxX - 2 * marge, maxY - 2 * marge);
                result.X += marge;
                result.Y += marge;

                return result;
            }

            /// <summary>
            /// Advances the quadrant counter, wrapping from 4 to 1, then picks a point in that
            /// quadrant.
            /// </summary>
            public static Point VolgendeRandomKwadrantPunt(double maxX, double maxY)
            {
                _huidigeKwadrant += 1;
                if (_huidigeKwadrant > 4)
                {
                    _huidigeKwadrant = 1;
                }

                return RandomKwadrantPos(maxX, maxY, _huidigeKwadrant);
            }

            /// <summary>
            /// Field-sized form, using the size from ScaleHelper.
            /// </summary>
            public static Point VolgendeRandomKwadrantPunt(double marge)
            {
                return VolgendeRandomKwadrantPunt(ScaleHelper.VeldBreedte, ScaleHelper.VeldHoogte, marge);
            }

            /// <summary>
            /// retourneert een willekeurig punt in het opgegeven kwadrant...
            /// </summary>
            /// <returns></returns>
            private static Point RandomKwadrantPos(double maxX, double maxY, double marge, int kwadrant)
            {
                // Applies the shrink-and-shift margin around the quadrant pick.
                Point result = RandomKwadrantPos(maxX - 2 * marge, maxY - 2 * marge, kwadrant);
                result.X += marge;
                result.Y += marge;

                return result;
            }

            /// <summary>
            /// Picks a point in the top-left quarter and shifts it according to the current
            /// _huidigeKwadrant. 1 stays top-left, 2 moves right, 3 moves right and down, and 4
            /// moves down, since WPF y grows downwards. Example: 800 by 600 in quadrant 3 gives x
            /// in [400, 800) and y in [300, 600).
            /// </summary>
            private static Point RandomKwadrantPos(double maxX, double maxY, int kwadrant)
            {
                Point result = RandomPos(0.5 * maxX, 0.5 * maxY);

                if (_huidigeKwadrant == 2)
                {
                    result.X += 0.5 * maxX;
                }
                else if (_huidigeKwadrant == 3)
                {
                    result.X += 0.5 * maxX;
                    result.Y += 0.5 * maxY;
                }
                else if (_huidigeKwadrant == 4)
                {
                    result.Y += 0.5 * maxY;
                }

                return result;

            }

            /// <summary>
            /// Same strict-distance overlap test as Locaties.ErIsOverlap.
            /// </summary>
            private static bool ErIsOverlap(List<Point> curList, Point curPoint, double straal)
            {
                bool result = false;

                foreach (Point p in curList)
                {
                    double dist = Point.Subtract(p, curPoint).Length;
                    result = result || dist < straal;
                }

                return result;
            }

            /// <summary>
            /// Copies the sequence to a list and picks from it; null or empty gives default.
            /// </summary>
            public static T RandomItem<T>(IEnumerable<T> lijst)
            {
                T result = default;

                if (lijst != null)
                {
                    List<T> lijst1 = lijst.ToList();
                    result = RandomItem(lijst1);
                }

                return result;
            }

            /// <summary>
            /// Uniform pick; null or empty gives default.
            /// </summary>
            public static T RandomItem<T>(List<T> lijst)
            {
                T result = default;

                if (lijst != null)
                {
                    if (lijst.Count() > 0)
                    {
                        int index = _rand.Next(0, lijst.Count);
                        result = lijst[index];
                    }
                }

                return result;


            }

            /// <summary>
            /// Array form of the same pick.
            /// </summary>
            public static T RandomItem<T>(T[] lijst)
            {
                T result = default;

                if (lijst != null)
                {
                    if (lijst.Count() > 0)
                    {
                        int index = _rand.Next(0, lijst.Length);
                        result = lijst[index];
                    }
                }

                return result;

            }

            /// <summary>
            /// Removes and returns a random element; the list must be non-null and non-empty.
            /// </summary>
            public static T RemoveRandomItem<T>(List<T> lijst)
            {
                int index = _rand.Next(0, lijst.Count);
                T result = lijst[index];

                lijst.RemoveAt(index);

                return result;

            }

            /// <summary>
            /// Shuffles in place: a copy is ordered by fresh GUIDs and the same list object is
            /// refilled, so every reference to it sees the new order.
            /// </summary>
            public static void Shuffle<T>(List<T> lijst)
            {
                List<T> orgLijst = new List<T>();
                orgLijst.AddRange(lijst);

                lijst.Clear();
                lijst.AddRange(orgLijst.OrderBy(a => Guid.NewGuid()).ToList());

            }

        }

        /// <summary>
        /// Text extraction between start and end markers.
        /// </summary>
        public static class Tekst
        {
            /// <summary>
            /// First block, searched from the start of the text.
            /// </summary>
            public static string GetBlok(
                    string tekst,
                    string start,
                    string eind)
            {
                int iStartIndex = 0;

                return GetBlok(tekst, start, eind, ref iStartIndex);

            }

            /// <summary>
            /// Finds start at or after index, then eind after that start token, both ignoring case
            /// under the current culture, and returns the text between them, or null. index is set
            /// to where start was found, or to -1. Example: "a[b]c[d]" with "[" and "]" from 0 sets
            /// index to 1 and returns "b".
            /// </summary>
            public static string GetBlok(
                string tekst,
                string start,
                string eind,
                ref int index
                )
            {
                string sResult = null;

                if (!string.IsNullOrEmpty(tekst))
                {
                    // A negative index, such as -1 from a failed earlier search, starts the search
                    // again at 0.
                    index = Math.Max(0, index);
                    index = tekst.IndexOf(start, index, StringComparison.CurrentCultureIgnoreCase);
                    if (index > -1)
                    {
                        // eind is searched from just after the start token.
                        int einde = tekst.IndexOf(eind, index + start.Length, StringComparison.CurrentCultureIgnoreCase);
                        if (einde > -1)
                        {
                            // The block length is einde minus the end of the start token: in
                            // "a[b]c" that is 3 - 2 = 1.
                            sResult = tekst.Substring(index + start.Length, einde - index - start.Length);
                        }
                    }
                }

                return sResult;

            }

            /// <summary>
            /// Collects every block in order. After each hit, index moves past the end marker: in
            /// "a[b]c[d]" it becomes 1 + 1 + 1 + 1 = 4, and the next search finds "[d]" at 5. The
            /// loop ends at the first search that returns null.
            /// </summary>
            public static List<string> GetBlokken(string tekst, string start, string eind)
            {
                List<string> result = new List<string>();


                int index = 0;
                while (index > -1)
                {
                    string tempBlok = GetBlok(tekst, start, eind, ref index);
                    if (tempBlok == null)
                    {
                        index = -1;
                    }
                    else
                    {
                        result.Add(tempBlok);
                        // bij elke herhaling is de index geincrementeerd..
                        index += start.Length + eind.Length + tempBlok.Length;
                    }
                }
                return result;
            }

            /// <summary>
            /// Widest block: from the first start marker to the last end marker in the text.
            /// Example: "&lt;a&lt;b&gt;c&gt;" with "&lt;" and "&gt;" gives "a&lt;b&gt;c".
            /// </summary>
            public static string GetMaxBlok(
                string tekst,
                string start,
                string eind)
            {
                string sResult = null;

                if (!string.IsNullOrEmpty(tekst))
                {
                    int index = 0;
                    index = tekst.IndexOf(start, index, StringComparison.CurrentCultureIgnoreCase);
                    if (index > -1)
                    {
                        // Searches backward from the last character, so the last occurrence of
                        // eind wins and the block may contain more markers.
                        int einde = tekst.LastIndexOf(eind, tekst.Length - 1, StringComparison.CurrentCultureIgnoreCase);
                        if (einde > -1)
                        {
                            sResult = tekst.Substring(index + start.Length, einde - index - start.Length);
                        }
                    }
                }

                return sResult;

            }


            /// <summary>
            /// Removes beginString from the front when it matches ignoring case, and otherwise
            /// returns fullString unchanged. Example: "PreFix-naam" with "prefix-" gives "naam".
            /// </summary>
            public static string StripBeginString(string fullString, string beginString)
            {
                string result = fullString;

                if (!string.IsNullOrEmpty(result))
                {
                    if (fullString.Length >= beginString.Length)
                    {
                        if (Lib.IsGelijk(fullString.Substring(0, beginString.Length), beginString))
                        {
                            result = fullString.Substring(beginString.Length);
                        }
                    }
                }

                return result;
            }

        }

        /// <summary>
        /// Dispatcher timers whose tick action is kept in Tag and run by one shared handler.
        /// </summary>
        public static class Timer
        {
            /// <summary>
            /// Stops and detaches current first, then starts a new timer on the calling thread's
            /// dispatcher. current is passed by value, so the caller must store the returned timer
            /// itself.
            /// </summary>
            public static DispatcherTimer StartTimer(DispatcherTimer current, double intervalInSeconden, Action tickFunctie)
            {
                // verwijdert eventueel een bestaande timer
                WisTimer(current);

                DispatcherTimer aTimer = new DispatcherTimer();
                aTimer.Tag = tickFunctie;
                aTimer.Interval = TimeSpan.FromSeconds(intervalInSeconden);
                aTimer.Tick += new EventHandler(DispatcherTimerTickHandler);

                aTimer.Start();

                return aTimer;
            }

            /// <summary>
            /// Clears Tag, unhooks the handler and stops the timer. A new EventHandler for the same
            /// static method equals the one that was added, so -= removes it. Returns null for the
            /// t = WisTimer(t) pattern, since setting the parameter to null does not reach the
            /// caller.
            /// </summary>
            public static DispatcherTimer WisTimer(DispatcherTimer timer)
            {
                if (timer != null)
                {
                    timer.Tag = null;
                    timer.Tick -= new EventHandler(DispatcherTimerTickHandler);
                    timer.Stop();
                    timer = null;
                }

                return null;
            }

            /// <summary>
            /// Runs the Action kept in the timer's Tag on the dispatcher thread; when Tag holds no
            /// Action, the tick does nothing.
            /// </summary>
            private static void DispatcherTimerTickHandler(object sender, EventArgs e)
            {
                DispatcherTimer dt = sender as DispatcherTimer;
                if (dt != null)
                {
                    Action func = dt.Tag as Action;
                    if (func != null)
                    {
                        func();
                    }
                }
            }


        }

        /// <summary>
        /// Finds an XmlElement's line in the document behind an XPathNavigator by building a
        /// positional XPath to the element and evaluating it there.
        /// </summary>
        public static class XPath
        {
            /// <summary>
            /// retourneert het regelnummer in tekst
            /// Indien met click op lege ruimte wordt geklikt is er geen regelnummer
            /// Indien er een nieuw element is wordt er "nieuw in" geretourneerd
            /// </summary>
            /// <param name="node">
            /// het element waarvan regelnummermoet worden opgehaald
            /// </param>
            /// <returns></returns>
            public static string GetLineNumberDesc(System.Xml.XPath.XPathNavigator nav, System.Xml.XmlElement node)
            {
                // Evaluates the element's positional path on nav. If the node found there has the
                // same name, its line from IXmlLineInfo comes back as "[n]". Otherwise the nearest
                // ancestor whose path still finds a same-named node is described, as ", nieuw in "
                // plus its name and line text. Only names are compared, and only the first match
                // is used.
                string sDesc = string.Empty;
                nav.MoveToRoot();
                string sFullXpath = GetFullXPath(node);
                System.Xml.XPath.XPathExpression myXPathExpr = nav.Compile(sFullXpath);
                System.Xml.XPath.XPathNodeIterator myXPathNodeIter = nav.Select(myXPathExpr);
                myXPathNodeIter.MoveNext();
                System.Xml.XPath.XPathNavigator elm = myXPathNodeIter.Current;
                if (myXPathNodeIter.Current.Name != node.Name)
                {
                    // selectie heeft geen referentie naar de originele node in document
                    System.Xml.XmlElement closestElm = ClosestKnownParent(nav, node);
                    if (closestElm != null)
                    {
                        // The ancestor is one whose path resolves, so the recursive call returns
                        // its "[n]" text when line information is available.
                        sDesc = ", nieuw in " + closestElm.Name + GetLineNumberDesc(nav, closestElm);
                    }
                }
                else
                {
                    System.Xml.IXmlLineInfo li = elm as System.Xml.IXmlLineInfo;
                    if (li != null)
                    {
                        sDesc = "[" + li.LineNumber.ToString() + "]";
                    }
                }
                return sDesc;
            }

            /// <summary>
            /// Climbs ParentNode from node itself until it reaches an element whose path resolves
            /// on nav; gives null when even the document element does not resolve.
            /// </summary>
            private static System.Xml.XmlElement ClosestKnownParent(System.Xml.XPath.XPathNavigator nav, System.Xml.XmlElement node)
            {
                System.Xml.XmlElement curElm = node;
                while (curElm != null && ElementIsNieuw(nav, curElm))
                {
                    curElm = curElm.ParentNode as System.Xml.XmlElement;
                }
                return curElm;
            }
            /// <summary>
            /// Moves nav to the root, evaluates node's positional path and reports true when the
            /// node selected there has a different name.
            /// </summary>
            private static bool ElementIsNieuw(System.Xml.XPath.XPathNavigator nav, System.Xml.XmlElement node)
            {
                nav.MoveToRoot();
                string sFullXpath = GetFullXPath(node);
                System.Xml.XPath.XPathExpression myXPathExpr = nav.Compile(sFullXpath);
                System.Xml.XPath.XPathNodeIterator myXPathNodeIter = nav.Select(myXPathExpr);
                myXPathNodeIter.MoveNext();
                System.Xml.XPath.XPathNavigator elm = myXPathNodeIter.Current;
                return myXPathNodeIter.Current.Name != node.Name; // selectie heeft geen referentie naar de originele node in document

            }

            /// <summary>
            /// retourneert een xpath query die verwijst naar een bepaald element
            /// </summary>
            /// <param name="e">
            /// het element waarnaar wordt verwezen.
            /// </param>
            /// <returns></returns>
            private static string GetFullXPath(System.Xml.XmlElement e)
            {
                // Builds the path from the node up to the document element, numbering each step
                // 1-based among earlier siblings with the same name. Example: the second item
                // under the first list gives "/list[1]/item[2]". The document element always gets
                // [1], because its parent is not an XmlElement.
                string sResult = string.Empty;
                for (System.Xml.XmlElement node = e; node != null; node = node.ParentNode as System.Xml.XmlElement)
                {
                    int iIndex = 1;
                    System.Xml.XmlElement parent = node.ParentNode as System.Xml.XmlElement;
                    if (parent != null)
                    {
                        foreach (System.Xml.XmlNode sibling in parent.ChildNodes)
                        {
                            // Counts only earlier element siblings with the same Name; the loop
                            // breaks on reaching node itself.
                            if (sibling is System.Xml.XmlElement && sibling.Name == node.Name)
                            {
                                if (sibling == node)
                                    break;

                                iIndex++;
                            }
                        }
                    }

                    if (sResult != string.Empty)
                    {
                        sResult = "/" + sResult;
                    }
                    // Prepends each step, so the path grows from the element toward the root.
                    sResult = node.Name + "[" + iIndex.ToString() + "]" + sResult;

                }
                // The leading slash makes the path absolute from the document root.
                sResult = "/" + sResult;
                return sResult;

            }

        }
    }
}

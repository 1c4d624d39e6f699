using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml;
using Microsoft.Surface.Presentation.Controls;
using Brushes = System.Windows.Media.Brushes;
using Path = System.IO.Path;
using System.Data.SqlTypes;
using System.Resources;
using System.Xml.XPath;

//5 jan 2012
namespace Obraro
{
  /// <summary>
  /// Lib = Library, bevat veel handige hulpfuncties
  /// </summary>
  public static class Lib
  {    
    #region Operating System
    /// <summary>
    /// Vraag op welk OS gestart is
    /// </summary>
    /// <returns></returns>
    public static bool IsWindows8OrNewer()
    {
      OperatingSystem os = Environment.OSVersion;
      return (os.Platform == PlatformID.Win32NT) && ((os.Version.Major > 6) || ((os.Version.Major == 6) && (os.Version.Minor >= 2)));
    }

    /// <summary>
    /// Vraag of de applicatie vanuit visual studio gestart is.
    /// </summary>
    public static bool IsStartedFromVS
    {
      get
      {
        return Debugger.IsAttached;
      } // getter
    } // IsStartedFromVS (get)
    #endregion

    #region F.Touch
    /// <summary>
    /// F.Touch
    /// </summary>
    /// <param name="ctrl"></param>
    public static void RemoveStylusTouchBehaviour(DependencyObject ctrl)
    {
      Stylus.SetIsPressAndHoldEnabled(ctrl, false);
      Stylus.SetIsFlicksEnabled(ctrl, false);
      Stylus.SetIsTapFeedbackEnabled(ctrl, false);
      Stylus.SetIsTouchFeedbackEnabled(ctrl, false);
    } // RemoveStylusTouchBehaviour()
    #endregion

    #region F.Files
    /// <summary>
    /// Directory waarin deze assembly runt.
    /// </summary>
    /// <returns></returns>
    public static string ExeDir
    {
      get
      {
        // CodeBase is a file URI. UriBuilder plus UnescapeDataString turn it into a local path, so
        // escaped characters such as %20 become spaces again.
        string codeBase = Assembly.GetExecutingAssembly().CodeBase;
        UriBuilder uri = new UriBuilder(codeBase);
        string path = Uri.UnescapeDataString(uri.Path);
        return Path.GetDirectoryName(path);
      }
    } // ExeDir

    /// <summary>
    /// Zoek een directory naar boven tot we het bestand vinden.
    /// </summary>
    /// <param name="curDir"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static string ZoekFileOmhoog(string curDir, string fileName)
    {
      string path = string.Empty;
      string filePath = Path.Combine(curDir, fileName);
      if (ObraroFile.Exists(filePath))
      {
        path = filePath;
      }
      else
      {
        // Path.GetDirectoryName on a directory gives its parent, and gives null at a root, which
        // ends the recursion. If the file is never found the result is an empty string.
        string dir = Path.GetDirectoryName(curDir);
        if (dir != null) { path = ZoekFileOmhoog(dir, fileName); }
      } // else
      
      return path;
    } // ZoekFileOmhoog()

    #endregion

    #region F.MetveldenTypes
    /// <summary>
    /// F.MetveldenTypes
    /// </summary>
    /// <param name="lijst"></param>
    public static void EmptyList<T>(List<T> lijst)
    {
      // Items are removed one by one from the front. Each RemoveAt(0) shifts the rest, so a list
      // of n items costs about n²/2 moves. A null list is ignored.
      if (lijst != null) { while (lijst.Count() > 0) { lijst.RemoveAt(0); } } // if i while
    } // EmptyList<T>()
    #endregion

    #region F.Algemeen
    /// <summary>
    /// F.Algmeen
    /// </summary>
    public static void Swap<T>(ref T obj1, ref T obj2)
    {
      T tempObj = obj1;
      obj1 = obj2;
      obj2 = tempObj;
    } // Swap<T>()
    #endregion

    #region F.Linq
    /// <summary>
    /// F.LINq
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="lijst"></param>
    /// <returns></returns>
    public static T LastOrDefault<T>(IEnumerable<T> lijst) where T : class
    {
      T laatste = null;
      if (lijst != null) { laatste = lijst.LastOrDefault(); }
      return laatste;
    } // LastOrDefault
    #endregion

    #region F.Strings
    /// <summary>
    /// F.Strings
    /// </summary>
    /// <param name="testString"></param>
    /// <param name="twoChars"></param>
    /// <returns></returns>
    public static bool IsBetween(string testString, string twoChars)
    {
      bool isUmschlossen = false;
      // For example, "(abc)" with "()" gives true. A twoChars that is not exactly two characters
      // always gives false. The string must be at least two long, so "(" alone gives false.
      if (twoChars.Length == 2)
      {
        if (testString.Length >= 2)
        {
          isUmschlossen = testString[0] == twoChars[0] && testString.Last() == twoChars[1];
        } // if
      } // if

      return isUmschlossen;
    } // IsBetween()

    /// <summary>
    /// F.Strings
    /// </summary>
    /// <param name="testString"></param>
    /// <param name="startToken"></param>
    /// <param name="endToken"></param>
    /// <returns></returns>
    public static bool IsBetween(String testString, String startToken, String endToken)
    {
      bool isUmschlossen = false;
      if (!String.IsNullOrEmpty(testString))
      {
        // The length must be strictly greater than both tokens together, so at least one character
        // must lie between them. "[[]]" with "[[" and "]]" gives false.
        if (testString.Length > startToken.Length + endToken.Length)
        {
          isUmschlossen = testString.StartsWith(startToken, StringComparison.InvariantCultureIgnoreCase) && testString.EndsWith(endToken, StringComparison.InvariantCultureIgnoreCase);
        } // if
      } // if

      return isUmschlossen;
    } // IsBetween()

    /// <summary>
    /// F.Strings
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool IsDigitsOnly(string str)
    {
      bool isOk = true;      
      // A null or empty string counts as digits only and gives true. Only the ASCII digits '0' to
      // '9' pass, so other Unicode digits fail.
      if (str != null) { foreach (char c in str) { if (c < '0' || c > '9') { isOk = false; break; } } }  // if
      return isOk;
    } // IsDigitsOnly
    #endregion

    #region F.ScreenRefresh
    /// <summary>
    /// F.ScreenRefresh
    /// </summary>
    /// <param name="obj"></param>
    public static void ForceRefresh(DependencyObject obj)
    {
      // Invoke at ApplicationIdle priority waits until the dispatcher has handled all pending work
      // of higher priority, layout and render included. This makes pending visual changes appear
      // before the caller goes on. It must run on a thread that does not block that dispatcher.
      obj.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new NoArgDelegate(() => { }));
    } // ForceRefresh( )

    /// <summary>
    /// F.ScreenRefresh
    /// </summary>
    private delegate void NoArgDelegate();
    #endregion

    #region F.Kleur
    /// <summary>
    /// F.Kleur
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static Color GetColorFromString(string value)
    {
      // This throws on a string that is not a known color name or hex form. GetBrushFromString
      // only guards against null or empty.
      return (Color)ColorConverter.ConvertFromString(value);
    } // GetColorFromString
    #endregion

    #region F.Brushes
    /// <summary>
    /// F.Brushes
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static Brush GetBrushFromString(string value)
    {
      // Brushes.Transparent is a shared frozen brush. The returned brush can be read-only when the
      // input is empty.
      SolidColorBrush brush = Brushes.Transparent;
      if (!string.IsNullOrEmpty(value)) { brush = new SolidColorBrush(GetColorFromString(value)); }
      return brush;
    } // GetBrushFromString()
    #endregion

    #region F.Strings
    /// <summary>
    /// F.Strings
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsNonEmptyString(this string value) { return value != null && value != String.Empty; }
    /// <summary>
    /// F.Strings
    /// </summary>
    /// <param name="lijst"></param>
    /// <returns></returns>
    public static IEnumerable<string> MaakKleineLetters(string[] lijst) { return lijst.Select(n => n.ToLower()); }
    /// <summary>
    /// F.Strings
    /// </summary>
    /// <param name="value1"></param>
    /// <param name="value2"></param>
    /// <returns></returns>
    public static bool IsGelijk(this string value1, string value2) { return string.Equals(value1, value2, StringComparison.CurrentCultureIgnoreCase); }

    /// <summary>
    /// F.Strings
    /// </summary>
    /// <param name="fullText"></param>
    /// <param name="part"></param>
    /// <returns></returns>
    public static bool BegintMet(string fullText, string part)
    {
      bool begint = false;
      if (!string.IsNullOrEmpty(fullText) && !string.IsNullOrEmpty(part))
      {
        if (fullText.Length >= part.Length)
        {
          int fullLength = fullText.Length;
          int partLength = part.Length;
          // This repeats the check just above, so it is always true here.
          if (fullLength >= partLength)
          {
            // The comparison uses current culture, ignoring case, so "abc" begins with "AB".
            begint = IsGelijk(fullText.Substring(0, partLength), part);
          } // if
        } // if
      } // if
      return begint;
    } // BegintMet(.)

    /// <summary>
    /// F.Strings
    /// </summary>
    /// <param name="pad1"></param>
    /// <param name="pad2"></param>
    /// <returns></returns>
    public static bool IsPadenGelijk(string pad1, string pad2)
    {
      bool isGelijk = true;

      if (string.IsNullOrEmpty(pad1)) { isGelijk = false; }
      else if (string.IsNullOrEmpty(pad2)) { isGelijk = false; }
      else
      {
        // GetFullPath resolves relative parts and "..", so "a\..\b" equals "b". The comparison
        // ignores case, matching Windows paths. A path with invalid characters throws.
        isGelijk = IsGelijk(Path.GetFullPath(pad1), Path.GetFullPath(pad2));
      } // if

      return isGelijk;
    } // IsPadenGelijk(.)

    /// <summary>
    /// F.Strings
    /// </summary>
    /// <param name="lijst"></param>
    /// <param name="gezochteString"></param>
    /// <returns></returns>
    public static bool BevatString(this IEnumerable<string> lijst, string gezochteString)
    {
      bool bevat = false;
      // This is a case-insensitive invariant-culture match. A null list gives false.
      if (lijst != null) { bevat = lijst.Contains(gezochteString, StringComparer.InvariantCultureIgnoreCase); }
      return bevat;
    } // BevatString(.)

    /// <summary>
    /// F.Strings
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string Kootjes(this string value) { return "\"" + value + "\""; }
    #endregion

    #region F.Lijsten
    /// <summary>
    /// F.Lijsten
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="lijst"></param>
    /// <param name="newItems"></param>
    public static void AddToUniqueList<T>(List<T> lijst, IEnumerable<T> newItems) where T : class
    {
      // A null item is skipped by the single-item overload, and items already present are skipped.
      // The order of first appearance is kept.
      if (lijst != null && newItems != null) { foreach (T newItem in newItems) { AddToUniqueList(lijst, newItem); } }
    } // AddToUniqueList <T>()

    /// <summary>
    /// F.Lijsten
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="lijst"></param>
    /// <param name="newItem"></param>
    public static void AddToUniqueList<T>(List<T> lijst, T newItem) where T : class
    {
      if (lijst != null && newItem != null) { if (!lijst.Contains(newItem)) { lijst.Add(newItem); } }
    } // AddToUniqueList<T>()

    /// <summary>
    /// F.Lijsten
    /// </summary>
    /// <param name="lijst"></param>
    /// <param name="value"></param>
    public static void AddToUniqueList(List<string> lijst, string value)
    {
      // Unlike the generic overload, this compares case-sensitively and also skips empty strings.
      if (lijst != null && !String.IsNullOrEmpty(value)) { if (!lijst.Contains(value)) { lijst.Add(value); } }
    } // AddToUniqueList()

    /// <summary>
    /// F.Lijsten
    /// </summary>
    /// <param name="lijst"></param>
    /// <param name="item"></param>
    /// <param name="gebruikInsert"></param>
    public static void AddToList<T>(List<T> lijst, T item, bool gebruikInsert) where T : class
    {
      // On an empty list Insert(0) and Add do the same thing, so the Count check only picks which
      // call runs. A null list throws.
      if (gebruikInsert && lijst.Count() > 0) { lijst.Insert(0, item); }
      else { lijst.Add(item); }
    } // AddToList<T>()

    /// <summary>
    /// F.Lijsten
    /// </summary>
    /// <param name="lijst"></param>
    /// <param name="newItem"></param>
    /// <param name="insertBefore"></param>
    public static void AddToList<T>(List<T> lijst, T newItem, T insertBefore) where T : class
    {
      int insertIndex = lijst.IndexOf(insertBefore);
      // When insertBefore is absent or null, newItem goes to the end rather than failing.
      if (insertIndex > -1) { lijst.Insert(insertIndex, newItem); }
      else { lijst.Add(newItem); }
    } // AddToList<T>()

    /// <summary>
    /// F.Lijsten
    /// </summary>
    /// <param name="lijst"></param>
    /// <param name="item"></param>
    public static void RemoveFromList<T>(List<T> lijst, T item) where T : class
    {
      // Only the first match is removed, by Equals.
      if (lijst != null) { int index = lijst.IndexOf(item); if (index > -1) { lijst.RemoveAt(index); } } // if 
    } // RemoveFromList<T>()

    /// <summary>
    /// F.Lijsten
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="lijst"></param>
    /// <param name="index"></param>
    /// <param name="defaultItem"></param>
    /// <returns></returns>
    public static T GetItemFromIndex<T>(this List<T> lijst, int index, T defaultItem = default(T))
    {
      T item = defaultItem;
      // An index out of range, negative included, gives the default rather than an exception.
      if (lijst != null) { if (index > -1 && index < lijst.Count()) { item = lijst[index]; } }
      return item;
    } // GetItemFromIndex
    
    /// <summary>
    /// F.Lijsten
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="lijst"></param>
    /// <param name="index"></param>
    /// <param name="defaultItem"></param>
    /// <returns></returns>
    public static T GetItemFromIndex<T>(this T[] lijst, int index, T defaultItem = default(T))
    {
      T item = defaultItem;
      if (lijst != null) { if (index > -1 && index < lijst.Count()) { item = lijst[index]; } }
      return item;
    } // GetItemFromIndex
    #endregion

    #region F.Aanroepen
    /// <summary>
    /// F.Aanroepen
    /// </summary>
    /// <param name="filePad"></param>
    /// <returns></returns>
    public static string OpenDocInNotePad(string filePad)
    {
      const string exe = "notepad.exe";
      string fout = string.Empty;
      // Errors are returned as the exception message, and an empty string means started. The call
      // does not wait for Notepad.
      try { Process.Start(exe, filePad); } catch(Exception ex) { fout = ex.Message; } // try
      return fout;
    } // OpenDocInNotePad()
    #endregion
    
    #region F.Xml
    /// <summary>
    /// F.Xml
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static string BeautifyXml(XmlDocument doc)
    {
      StringBuilder sb = new StringBuilder();
      XmlWriterSettings settings = new XmlWriterSettings 
      {
        Indent = true,
        IndentChars = "  ",
        NewLineChars = "\r\n",
        NewLineHandling = NewLineHandling.Replace,
        Encoding = Encoding.UTF8
      };
      // Encoding in the settings is ignored when writing to a StringBuilder. The declaration then
      // says utf-16, and the next step removes it.
      using (XmlWriter writer = XmlWriter.Create(sb, settings)) { doc.Save(writer); }

      string xmlString = string.Empty;
      // The first line is dropped because XmlWriter puts the declaration there. The result
      // therefore starts at the root element. A document saved without a declaration would lose
      // its first real line.
      using (StringReader reader = new StringReader(sb.ToString())) { reader.ReadLine(); xmlString = reader.ReadToEnd(); }
      return xmlString;
    } // BeautifyXml()

    /// <summary>
    /// F.Xml
    /// </summary>
    /// <param name="pad"></param>
    /// <param name="doc"></param>
    public static void WriteXml(string pad, XmlDocument doc)
    {
      if (doc == null) { return; }
      if (string.IsNullOrEmpty(pad)) { return; }
            
      string xml = BeautifyXml(doc);
      WriteXml(pad, xml);
    } // WriteXml()

    /// <summary>
    /// F.Xml
    /// </summary>
    /// <param name="pad"></param>
    /// <param name="xml"></param>
    public static void WriteXml(string pad, string xml)
    {
      StringBuilder sb = new StringBuilder();
      using (StringWriter sw = new StringWriter(sb))
      {            
        // A declaration is added only when the text does not start with "<?", so output from
        // BeautifyXml always gets one. Leading whitespace before "<?" also counts as missing.
        if (xml.IndexOf("<?") != 0) { sw.WriteLine(@"<?xml version=""1.0""?>"); }
        sw.WriteLine(xml);
      } // using sw

      // WriteAllText writes UTF-8 without a BOM, which matches a declaration that names no
      // encoding. An existing file is overwritten.
      File.WriteAllText(pad, sb.ToString());
    } // WriteXml()
    #endregion

    #region F.Enums
    /// <summary>
    /// F.Enums
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static int GetEnumValue<T>(T value, int defaultValue) where T : struct, IConvertible
    {
      int enumValue = defaultValue;
      // The int check lets GetEnumValue(5, x) pass through. Other IConvertible structs such as
      // double fall back to defaultValue.
      if (typeof(T).IsEnum || value.GetType() == typeof(int))
      {
        enumValue = value.ToInt32(CultureInfo.InvariantCulture);
      } // if

      return enumValue;
    } // GetEnumValue

    /// <summary>
    /// F.Enums
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static T GetEnumValueFromString<T>(string value, T defaultValue) where T : struct, IConvertible
    {
      T enumValue = defaultValue;
      T key;
      // Enum.TryParse ignores case. It also accepts numeric strings, even ones matching no named
      // value, so "42" gives (T)42 instead of the default.
      if (Enum.TryParse(value, true, out key)) { enumValue = key; }
      return enumValue;
    } // GetEnumValueFromString<T>

    /// <summary>
    /// F.Enums
    /// </summary>
    /// <param name="enumType"></param>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static int GetEnumValueFromString(Type enumType, string key, int defaultValue)
    {
      int result = defaultValue;
      if (enumType != null && enumType.IsEnum)
      {
        string[] enumSoorten = Enum.GetNames(enumType);
        // Only exact names pass, ignoring case, so numeric strings give the default here, unlike
        // the generic overload. Enum.Parse is case-sensitive, so a key differing only in case
        // throws. The cast to int fails for enums whose base type is not int.
        if (enumSoorten.Contains(key, StringComparer.OrdinalIgnoreCase))
        {
          result = (int)Enum.Parse(enumType, key);
        }
      } // if
      return result;
    } // GetEnumValueFromString()

    /// <summary>
    /// F.Enums
    /// </summary>
    /// <param name="enumType"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetEnumNameFromCaseInsensitiveKey(Type enumType, string key)
    {
      string result = string.Empty;
      if (enumType != null && enumType.IsEnum)
      {
        string[] enumSoorten = Enum.GetNames(enumType);
        // The first name matching without regard to case is returned in its declared spelling. No
        // match gives an empty string, never null.
        result = enumSoorten.FirstOrDefault(x => string.Compare(x, key, true) == 0);
        if (result == null) { result = string.Empty; }
      } // if
      return result;
    } // GetEnumNameFromCaseInsensitiveKey()

    /// <summary>
    /// F.Enums
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static T GetEnumValueFromInt<T>(int value) where T : struct, IConvertible
    {
      T dflt = default(T);

      Array lijst = Enum.GetValues(typeof(T));
      foreach (T item in lijst)
      {
        // ToInt16 overflows for values outside short range. When several members share a value,
        // the last one in GetValues order wins. No match gives default(T), which is 0.
        if (item.ToInt16(CultureInfo.InvariantCulture) == value) { dflt = item; }
      } // aloop

      return dflt;
    } // GetEnumValueFromInt()
    #endregion

    #region F.App.Start
    /// <summary>
    /// F.App.Start
    /// </summary>
    public static void StartApp(string exePad)
    {
      // Only one game runs at a time: the flag is cleared before the child domain starts, so a
      // second call while a game runs does nothing. It is set back only after StartSpel returns,
      // which includes a failed start, since StartSpel catches everything.
      if (_inOrgAppDomain) // anders crasht ie bij afsluiten via de spelformulieren...
      {
        _inOrgAppDomain = false;
        Window window = Application.Current.MainWindow;
        bool isHitTestVisible = window.IsHitTestVisible;
        // The main window is made hit-test invisible while the game process runs, so touches on
        // the table cannot reach it. The old value is put back afterwards rather than forced to
        // true.
        window.IsHitTestVisible = false;        
        // This blocks the calling thread until the game process exits, because the child domain
        // waits on the process.
        StartSpel(exePad);
        window.IsHitTestVisible = isHitTestVisible;
        _inOrgAppDomain = true;
      } // spel
    } // StartApp()

    /// <summary>
    /// F.App.Start
    /// </summary>
    public static void StartAction(Action func) { if (func != null) { func(); } }

    /// <summary>
    /// F.App.Start
    /// </summary>
    /// <param name="w"></param>
    /// <returns></returns>
    private static Canvas MaakZwart(Window w)
    {
      Grid mainGrid = GetMainGrid(w);
      Canvas deklaag = null;
      if (mainGrid != null)
      {
        deklaag = new Canvas();
        deklaag.Name = "deklaag";
        deklaag.Background = new SolidColorBrush(Colors.Black);
        mainGrid.Children.Add(deklaag);
        // The black layer is forced to show at once, before any blocking work starts.
        ForceRefresh(w);
      }
      return deklaag;
    } // MaakZwart()

    /// <summary>
    /// F.App.Start
    /// </summary>
    /// <param name="pad"></param>
    private static void StartSpel(string pad)
    {
      // The game is started from a separate AppDomain, which is unloaded afterwards. The path
      // travels via SetData because a CrossAppDomainDelegate takes no arguments.
      AppDomain child = AppDomain.CreateDomain("spel");
      child.SetData("pad", pad);
      // This binds the parameterless private StartApp overload, not the public one taking a path.
      CrossAppDomainDelegate action = new CrossAppDomainDelegate(StartApp);
      try
      {
        // A failure inside the child domain, such as a missing exe, arrives here as an exception
        // and is shown in a message box rather than thrown to the caller.
        child.DoCallBack(action);
      }
      catch (Exception ex)
      {
        MessageBox.Show(Assembly.GetExecutingAssembly().CodeBase + " --- " + ex.Message);
      } // try

      // The unload runs whether or not the callback failed. Unload errors are swallowed so the
      // window state in StartApp(string) is still restored.
      try { AppDomain.Unload(child); }
      catch { };
    } // StartSpel()

    /// <summary>
    /// F.App.Start
    /// </summary>
    private static void StartApp()
    {
      // This runs inside the child domain, so the path must come from that domain's data slot set
      // by StartSpel.
      string pad = AppDomain.CurrentDomain.GetData("pad") as string;
      // Process.Start can return null when no new process is started, and then WaitForExit throws.
      // That exception goes back to the catch in StartSpel.
      Process spelProcess = Process.Start(pad);
      spelProcess.WaitForExit();
      spelProcess.Close();
    } // StartApp()

    /// <summary>
    /// F.App.Start
    /// </summary>
    /// <param name="w"></param>
    /// <returns></returns>
    private static Grid GetMainGrid(Window w)
    {
      Grid mainGrid = null;
      Grid grid = w.Content as Grid;
      if (grid != null) { mainGrid = grid; }
      return mainGrid;
    } // GetMainGrid()

    /// <summary>
    /// F.App.Start
    /// </summary>
    /// <param name="deklaag"></param>
    private static void DoFadeOut(Canvas deklaag)
    {
      if (deklaag != null)
      {
        DoubleAnimation uit = new DoubleAnimation();
        uit.From = 1;
        uit.To = 0;
        uit.Duration = TimeSpan.FromSeconds(0.4);          
        // The layer removes itself only when the fade ends. If the animation is replaced,
        // Completed does not fire and the layer stays.
        uit.Completed += (sender, e) => { Controls.Remove<Canvas>(deklaag); };

        deklaag.BeginAnimation(UIElement.OpacityProperty, uit); 
      } // if
    } // DoFadeOut()    

    /// <summary>
    /// F.App.Start
    /// </summary>
    private static bool _inOrgAppDomain = true;
    #endregion
    
    #region F.Embedded Resources
    /// <summary>
    /// F.Embedded Resources
    /// </summary>
    /// <param name="filePad"></param>
    /// <param name="internalFileName"></param>
    public static bool ExtractEmbeddedResource(string filePad, string internalFileName)
    {
      bool isOk = false;
      try
      {
        if (!string.IsNullOrEmpty(filePad) && !string.IsNullOrEmpty(internalFileName))
        {
          string extractedFileName = GetEmbeddedResourceName(internalFileName);
          Assembly assy = Assembly.GetExecutingAssembly();
          using (Stream stream = assy.GetManifestResourceStream(extractedFileName))
          {
            using (FileStream outstream = new FileStream(filePad, FileMode.Create, FileAccess.Write))
            {
              // GetManifestResourceStream gives null for an unknown name. CopyTo then throws, the
              // catch returns false, and an empty output file may stay behind.
              stream.CopyTo(outstream);
              isOk = true;
            } // using
          } // using
        } // if
      }
      catch { isOk = false; }
      return isOk;
    } // ExtractEmbeddedResource()

    /// <summary>
    /// F.Embedded Resources
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static string GetEmbeddedResourceName(string fileName)
    {
      string gevondenNaam = string.Empty;
      if (!string.IsNullOrEmpty(fileName)) 
      {         
        string[] lijstResourceNamen = Assembly.GetExecutingAssembly().GetManifestResourceNames();
        // The leading dot makes "a.png" match "Ns.Folder.a.png" but not "Ns.Folder.ba.png".
        // Resource names use dots as folder separators.
        fileName = "." + fileName;
        int lengte = fileName.Length;
        // The first resource whose end matches, ignoring case, wins. This depends on the order of
        // GetManifestResourceNames when two folders hold the same file name.
        string resource = lijstResourceNamen.Where(x => x.Length >= lengte).FirstOrDefault(p => IsGelijk(fileName, p.Substring(p.Length-lengte)) );
        if (resource != null) { gevondenNaam = resource; } 
      } // if
      return gevondenNaam;
    } // GetEmbeddedResourceName()
    #endregion
    
    #region Classes
    /// <summary>
    /// Classes
    /// </summary>
    public static class Controls
    {
      /// <summary>
      /// Meet de grootte van een control na measure en arrange
      /// </summary>
      /// <param name="ctrl"></param>
      /// <returns></returns>
      public static Size MeasureSize(FrameworkElement ctrl)
      {
        // Measuring with infinite space gives the natural size. Arranging at that size fills
        // ActualWidth/Height even for an element not yet in a visual tree.
        ctrl.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        ctrl.Arrange(new Rect(0, 0, ctrl.DesiredSize.Width, ctrl.DesiredSize.Height));
        return new Size(ctrl.ActualWidth, ctrl.ActualHeight);
      } // MeasureSize()

      /// <summary>
      /// Geef de werkelijke grootte, of anders de opgegeven grootte
      /// </summary>
      /// <param name="ctrl"></param>
      /// <returns></returns>
      public static Size GetActualSize(FrameworkElement ctrl)
      {
        Size size = default(Size);
        if (ctrl != null)
        {
          // ActualWidth is 0, not NaN, before layout, so in practice the actual size is returned.
          // Width is used only when ActualWidth is NaN.
          size.Width = double.IsNaN(ctrl.ActualWidth) ? ctrl.Width : ctrl.ActualWidth;
          size.Height = double.IsNaN(ctrl.ActualHeight) ? ctrl.Height : ctrl.ActualHeight;
        } // if
        return size;
      } // GetActualSize()

      /// <summary>
      /// Een control naar een gewenste breedte omzetten
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="ctrl"></param>
      /// <param name="breedte"></param>
      public static void Scale<T>(T ctrl, double breedte) where T : FrameworkElement
      {
        if (ctrl != null)
        {
          // With Width unset (NaN) or 0, the factor is NaN or infinity, and the size becomes
          // invalid.
          double factor = breedte / (double)ctrl.Width;

          // ScatterViewItemBasis keeps its own center, so it is resized in place. Other elements
          // are re-centered because changing Width/Height moves them away from their Canvas
          // Left/Top anchor.
          if (ctrl.GetType() == typeof(ScatterViewItemBasis))
          {
            ctrl.Height *= factor;
            ctrl.Width *= factor;
          } // if
          else
          {
            Point center = GetCenter(ctrl);
            ctrl.Height *= factor;
            ctrl.Width *= factor;
            SetCenter(ctrl, center);
          } // else
        } // if
      } // Scale()

      /// <summary>
      /// Een FrameworkElement naar de grootte van zijn ouder omzetten
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="ctrl"></param>
      public static void ScaleToParent<T>(T ctrl) where T : FrameworkElement, new()
      {
        if (ctrl.Parent != null && ctrl.Parent is Panel)
        {
          Panel parent = ctrl.Parent as Panel;

          if (!double.IsNaN(parent.Width) && !double.IsNaN(parent.Height) && !double.IsNaN(ctrl.Width) && !double.IsNaN(ctrl.Height))
          {
            double factor1 = parent.Width / ctrl.Width;
            double factor2 = parent.Height / ctrl.Height;
            // The smaller factor keeps the aspect ratio and fits inside the parent. For example, a
            // 200×100 control in a 400×400 panel gets factor 2 and becomes 400×200.
            double schaling = Math.Min(factor1, factor2);
            
            ctrl.Width = schaling * ctrl.Width;
            ctrl.Height = schaling * ctrl.Height;
          } // if
        } // if
      } // ScaleToParent()

      /// <summary>
      /// F.ZIndex
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="ctrl"></param>
      public static void BringToFront<T>(T ctrl) where T : FrameworkElement
      {
        if (ctrl != null)
        {
          Panel parent = ctrl.Parent as Panel;
          if (parent != null)
          {
            // An only child gets z-index 1, since the empty sequence defaults to 0.
            // Panel.GetZIndex gives 0 for children without a value.
            int maxZIndex = parent.Children.OfType<UIElement>().Where(x => x != ctrl).Select(x => Panel.GetZIndex(x)).DefaultIfEmpty().Max();
            Panel.SetZIndex(ctrl, maxZIndex + 1);
          } // if         
        } // if
      } // BringToFront()

      /// <summary>
      /// F.Create.Remove
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="parent"></param>
      /// <returns></returns>
      public static T Create<T>(Grid parent) where T : FrameworkElement, new()
      {
        T ctrl = new T();
        // The new control copies the parent's Width/Height, which may be NaN when the parent has
        // no explicit size.
        ctrl.Width = parent.Width;
        ctrl.Height = parent.Height;
        // Canvas.Left/Top are attached properties. They have no effect inside a Grid or as
        // ScatterViewItem content, but they let GetCenter work later.
        Canvas.SetLeft(ctrl, 0);
        Canvas.SetTop(ctrl, 0);
        parent.Children.Add(ctrl);
        return ctrl;
      } // Create<>()
      
      /// <summary>
      /// F.Create.Remove
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="parent"></param>
      /// <returns></returns>
      public static T Create<T>(Canvas parent) where T : FrameworkElement, new()
      {
        T ctrl = new T();
        ctrl.Width = parent.Width;
        ctrl.Height = parent.Height;
        Canvas.SetLeft(ctrl, 0);
        Canvas.SetTop(ctrl, 0);
        parent.Children.Add(ctrl);
        return ctrl;
      } // Create<>()

      /// <summary>
      /// F.Create.Remove
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="parent"></param>
      /// <returns></returns>
      public static T Create<T>(ScatterViewItem parent) where T : FrameworkElement, new()
      {
        T ctrl = new T();
        ctrl.Width = parent.Width;
        ctrl.Height = parent.Height;
        Canvas.SetLeft(ctrl, 0);
        Canvas.SetTop(ctrl, 0);
        parent.Content = ctrl;
        return ctrl;
      } // Create<>()

      /// <summary>
      /// F.Create.Remove
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="ctrl"></param>
      /// <returns></returns>
      public static T Remove<T>(T ctrl, bool ruimop) where T : FrameworkElement
      {
        if (ctrl != null)
        {
          Panel panel = ctrl.Parent as Panel;
          if (panel != null)
          {
            // als het om een misanor gaat, haal hem er uit...
            panel.Children.Remove(ctrl);
          } // if
          else
          {
            ItemsControl items = ctrl.Parent as ItemsControl;

            if (items != null)
            {
              // als het om een lijst gaat, haal hem daar uit...
              items.Items.Remove(ctrl);
            } // if
            else
            {
              Viewbox viewbox = ctrl.Parent as Viewbox;
              if ( viewbox != null )
              {
                viewbox.Child = null;
              } // if
            } // if
          } // else

          // RuimOp gets null when ctrl is not IWisbaar. This overload then relies on Wisser
          // handling null.
          if ( ruimop ) { Wisser.RuimOp<IWisbaar>(ctrl as IWisbaar); } // if,ruimop

          if (ctrl != null)
          {
            ctrl.Tag = null;
          } // if
        } // if
        // default(T) is returned so callers can write x = Remove(x) and clear their reference in
        // one step.
        return default(T);
      } // Remove<T>()

      /// <summary>
      /// F.Create.Remove
      /// </summary>
      /// <param name="ctrl"></param>
      /// <returns></returns>
      public static FrameworkElement Remove(FrameworkElement ctrl) { return Remove(ctrl, true); }

      /// <summary>
      /// F.Create.Remove
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="ctrl"></param>
      /// <returns></returns>
      public static T Remove<T>(T ctrl) where T : FrameworkElement
      {        
        if (ctrl != null)
        {
          Panel panel = ctrl.Parent as Panel;

          if (panel != null)
          {
            // als het om een misanor gaat, haal hem er uit...
            panel.Children.Remove(ctrl);
          } // if

          if (ctrl != null)
          {
            ctrl.Tag = null;
          } // if

          // Unlike Remove(ctrl, ruimop), this overload removes from a Panel parent only. Items in
          // an ItemsControl or Viewbox stay attached.
          if (ctrl is IWisbaar) { Wisser.RuimOp<IWisbaar>(ctrl as IWisbaar); }
        } // if

        return default(T);
      } // Remove<T>()

      /// <summary>
      /// F.Create.Remove
      /// </summary>
      /// <param name="ctrl"></param>
      public static void Remove(ScatterViewItem ctrl)
      {
        if (ctrl != null)
        {
          if (ctrl != null)
          {
            ctrl.Tag = null;
          } // if
          
          ScatterView sv = ctrl.Parent as ScatterView;

          if (sv != null)
          {
            // als het om een misanor gaat, haal hem er uit...
            sv.Items.Remove(ctrl);
          } // if
        } // if
      } // Remove()

      /// <summary>
      /// F.Create.Remove
      /// </summary>
      /// <param name="ctrl"></param>
      /// <returns></returns>
      public static ScatterViewItemBasis Remove(ScatterViewItemBasis ctrl)
      {        
        if (ctrl != null)
        {
          ScatterView sv = ctrl.Parent as ScatterView;

          if (sv != null)
          {
            // als het om een misanor gaat, haal hem er uit...
            sv.Items.Remove(ctrl);
          } // if

          if (ctrl != null)
          {
            ctrl.Tag = null;
          } // if
          // The item is taken out of its ScatterView before it is destroyed, so the view no longer
          // holds it.
          ScatterViewItemBasis.VernietigMISANOR(ctrl);
        } // if

        return null;
      } // Remove()

      /// <summary>
      /// F.Orientatie
      /// </summary>
      /// <param name="ctrl"></param>
      /// <returns></returns>
      public static double GetScreenOrientation(FrameworkElement ctrl)
      {        
        return DoGetScreenOrientation(ctrl, 0);
      } // GetScreenOrientation()

      /// <summary>
      /// F.Orientatie
      /// </summary>
      /// <param name="ctrl"></param>
      /// <param name="childValue"></param>
      /// <returns></returns>
      private static double DoGetScreenOrientation(FrameworkElement ctrl, double childValue)
      {        
        double result = childValue;

        if (ctrl != null)
        {
          // controleer of het de top container is...
          if (ctrl.Parent == null)
          {
            // het is klaar!
          } // if, parent niet null
          else
          {
            // bepaal de orientatie van dit control...
            if (ctrl is ScatterViewItem) { result += (ctrl as ScatterViewItem).Orientation; }
            else
            {
              if (ctrl != null) { result += GetOrientation(ctrl); } // if
            } // else

            // The walk goes up by logical Parent, and it stops at a parent that is not a
            // FrameworkElement. For example, a 30° element in a 90° canvas in a window gives 120.
            result = DoGetScreenOrientation(ctrl.Parent as FrameworkElement, result);
          } // else
        } // if

        return result;
      } // DoGetScreenOrientation()

      /// <summary>
      /// F.Orientatie
      /// </summary>
      /// <param name="ctrl"></param>
      /// <returns></returns>
      public static double GetOrientation(FrameworkElement ctrl) { return GetOrientation(ctrl, 0); }

      /// <summary>
      /// F.Orientatie
      /// </summary>
      /// <param name="ctrl"></param>
      /// <param name="defaultValue"></param>
      /// <returns></returns>
      public static double GetOrientation(FrameworkElement ctrl, double defaultValue)
      {
        double orientation = defaultValue;
        if (ctrl is ScatterViewItem)
        {
          ScatterViewItem misanor = ctrl as ScatterViewItem;
          orientation = misanor.Orientation;
        } // if
        else if (ctrl != null)
        {
          RotateTransform rt = ctrl.RenderTransform as RotateTransform;
          if (rt != null)
          {
            orientation = rt.Angle;
          } // if
        } // else

        return orientation;
      } // GetOrientation(.)

      /// <summary>
      /// F.Opacity
      /// </summary>
      /// <param name="element"></param>
      /// <param name="opacity"></param>
      public static void SetOpacity(FrameworkElement element, double opacity)
      {
        if (element != null) 
        { 
          // Opacity is clamped to [0, 1], so 1.5 becomes 1 and -0.2 becomes 0.
          double value = Math.Min(1, opacity);
          value = Math.Max(value, 0);
          element.Opacity = value; 
        } // if
      } // SetOpacity()      

      /// <summary>
      /// F.Orientatie
      /// </summary>
      /// <param name="element"></param>
      /// <param name="value"></param>
      public static void SetOrientation(FrameworkElement element, double value)
      {
        if (element == null) { }
        else if (element is ScatterViewItem) 
        { 
          ScatterViewItem misanor = element as ScatterViewItem; 
          if (misanor != null) { misanor.Orientation = value; }
        } // if
        else
        {          
          RotateTransform rt = element.RenderTransform as RotateTransform;
          if (rt != null)
          {
            // The rotation pivot is reset to the element's current middle each time, so a rotation
            // applied after resizing turns around the new center. A NaN Width or Height gives a
            // NaN pivot.
            rt.CenterX = 0.5 * element.Width;
            rt.CenterY = 0.5 * element.Height;
            rt.Angle = value;
          } // if
          else
          {
            // Any RenderTransform that is not a RotateTransform, such as a group, is replaced and
            // lost.
            element.RenderTransform = new RotateTransform(value, 0.5 * element.Width, 0.5 * element.Height);
          } // else
        } // else
      } // SetOrientation()

      /// <summary>
      /// F.Center
      /// </summary>
      /// <param name="ctrlOfCenter"></param>
      /// <param name="ctrlOfCoordinates"></param>
      /// <returns></returns>
      public static Point GetCenterPos(FrameworkElement ctrlOfCenter, FrameworkElement ctrlOfCoordinates)
      {
        Point pos = new Point(0, 0);
        if (ctrlOfCenter != null && ctrlOfCoordinates != null)
        {
          Point center = new Point(0.5 * ctrlOfCenter.Width, 0.5 * ctrlOfCenter.Height);
          // TransformToVisual throws when the two elements share no common ancestor in the visual
          // tree.
          pos = ctrlOfCenter.TransformToVisual(ctrlOfCoordinates).Transform(center);
        } // if

        return pos;
      } // GetCenterPos()

      /// <summary>
      /// F.Center
      /// </summary>
      /// <param name="ctrl"></param>
      /// <returns></returns>
      public static Point GetCenter(FrameworkElement ctrl) { return GetCenter(ctrl, new Point(0,0)); }

      /// <summary>
      /// F.Center
      /// </summary>
      /// <param name="ctrl"></param>
      /// <param name="defaultValue"></param>
      /// <returns></returns>
      public static Point GetCenter(FrameworkElement ctrl, Point defaultValue)
      {
        Point point = defaultValue;
        if (ctrl != null) 
        {
          // An exact type check is used, so subclasses of Line or ScatterViewItemBasis take the
          // Canvas path.
          if (ctrl.GetType() == typeof(System.Windows.Shapes.Line)) 
          { 
            Line line = ctrl as System.Windows.Shapes.Line;
            point = new Point((line.X1 + line.X2) / 2, (line.Y1 + line.Y2) / 2); 
          }
          else if (ctrl.GetType() == typeof(ScatterViewItemBasis))
          {
            ScatterViewItemBasis misanor = ctrl as ScatterViewItemBasis;
            point = misanor.Center; 
          }
          else point = new Point(Canvas.GetLeft(ctrl) + 0.5 * ctrl.Width, Canvas.GetTop(ctrl) + 0.5 * ctrl.Height);
        } // if

        return point;
      } // GetCenter()

      /// <summary>
      /// F.HW
      /// </summary>
      /// <param name="ctrl"></param>
      /// <returns></returns>
      public static double GetHW(FrameworkElement ctrl)
      {
        double hw = 1;
        if (ctrl != null)
        {
          // A Width of 0 with a nonzero Height gives infinity, not NaN, so that is returned as is.
          // NaN sizes give 1.
          hw = ctrl.Height / ctrl.Width;
          if (double.IsNaN(hw)) { hw = 1; }
        }
        return hw;
      } // GetHW

      /// <summary>
      /// F.Center
      /// </summary>
      /// <param name="element"></param>
      /// <returns></returns>
      public static Point GetControlMidden(FrameworkElement element)
      {
        if (element != null) { return new Point(0.5 * element.Width, 0.5 * element.Height); }
        else { return new Point(0, 0); }
      } // GetControlMidden()

      /// <summary>
      /// F.Center
      /// </summary>
      /// <param name="element"></param>
      /// <param name="value"></param>
      public static void SetCenter(FrameworkElement element, Point value)
      {
        if (element == null) { }
        else if (element is ScatterViewItem) 
        {
          ScatterViewItem misanor = element as ScatterViewItem;
          if (misanor != null) { misanor.Center = value; }
        } // if
        else
        {
          // Element Width/Height are used, so NaN sizes give NaN positions. For example, center
          // (100,50) with size 40×20 gives Left 80, Top 40.
          Canvas.SetLeft(element, value.X - 0.5 * element.Width);
          Canvas.SetTop(element, value.Y - 0.5 * element.Height);
        } // else
      } // SetCenter()

      /// <summary>
      /// Plaats een plaatje als background in een controle
      /// </summary>
      /// <param name="pnl"></param>
      /// <param name="plaatjePad"></param>
      public static void SetBackgroud(Panel pnl, string plaatjePad)
      {
        // A null path passes the empty check and reaches ObraroFile.Exists. Decoding errors are
        // swallowed and the background is left unchanged.
        if (plaatjePad != string.Empty && ObraroFile.Exists(plaatjePad))
        {
          try 
          {
            BitmapImage bmi = Lib.Images.LeesBitmapImage(plaatjePad, -1);
            pnl.Background = new ImageBrush(bmi) as Brush;
          }
          catch { }
        } // if
      } // SetBackground

      /// <summary>
      /// F.Visibility
      /// </summary>
      /// <param name="element"></param>
      /// <param name="value"></param>
      public static void SetVisible(FrameworkElement element, bool value)
      {
        if (element != null)
        {
          if (value) { element.Visibility = Visibility.Visible; }
          else { element.Visibility = Visibility.Hidden; }
        } // if
      } // SetVisible()
      
      /// <summary>
      /// Zet een ctrl bovenop alle andere
      /// </summary>
      /// <param name="element"></param>
      public static void SetTopMost(FrameworkElement element)
      {        
        Panel paneel = element.Parent as Panel;
        if (paneel != null)
        {
          int zIndex = Panel.GetZIndex(element);
          int hoogsteZIndex = zIndex;
          
          int cnt = 0;
          foreach (UIElement child in paneel.Children) 
          {
            if (child != null)
            {
              int z = Panel.GetZIndex(child);
              // cnt counts children sharing the element's z-index, itself included. With cnt 1 the
              // value is unique, and the element can take the top slot while the ones above drop
              // by one.
              if (z == zIndex) { cnt++; }
              if (z > hoogsteZIndex) { hoogsteZIndex = z; }
            }  // if
          } // for each

          // This returns early when the element is already alone at the top.
          if (zIndex == hoogsteZIndex && cnt <= 1) { }
          else if (cnt == 1)
          {            
            foreach (UIElement child in paneel.Children) 
            {
              if (child != null)
              {
                int z = Panel.GetZIndex(child);
                // Children above shift down one, so the z-indices stay dense. For example, 0,1,2
                // with the element at 0 becomes element 2 and the others 0,1.
                if (z > zIndex) { Panel.SetZIndex(child, z - 1); }
              }  // if
            } // for each

            Panel.SetZIndex(element, hoogsteZIndex);
          } // if
          else
          {
            // When the z-index is shared, the element goes above the maximum, so shared values
            // below it stay untouched.
            Panel.SetZIndex(element, hoogsteZIndex + 1);
          } // else
        } // if
      } // SetTopMost()

      /// <summary>
      /// Zet een misanor bovenop alle andere svis
      /// </summary>
      /// <param name="misanor"></param>
      public static void SetTopMost(ScatterViewItem misanor)
      {        
        ScatterView siv = misanor.Parent as ScatterView;
        if (siv != null)
        {
          // The start value is the attached Panel.ZIndex, while the loop reads misanor.ZIndex. The two
          // can differ for a ScatterViewItem.
          int zIndex = Panel.GetZIndex(misanor);
          int hoogsteZIndex = zIndex;

          int cnt = 0;
          // The foreach casts every item to ScatterViewItem. An ItemsSource holding plain data
          // items would throw here.
          foreach(ScatterViewItem child in  siv.Items)
          {
            if (child != null)
            {
              int z = child.ZIndex;
              if (z == zIndex) { cnt++; }
              if (z > hoogsteZIndex) { hoogsteZIndex = z; }
            } // if
          } // for each

          if (zIndex == hoogsteZIndex && cnt <= 1) { }
          else if (cnt == 1)
          {            
            foreach (ScatterViewItem child in siv.Items) 
            {
              if (child != null)
              {
                int z = child.ZIndex;
                if (z > zIndex) { child.ZIndex = (z - 1);}
              }  // if
            } // for
            
            misanor.ZIndex = hoogsteZIndex;
          } // if
          else
          {
            misanor.ZIndex = (hoogsteZIndex + 1);
          } // else
        } // if
      } // SetTopMost()

      /// <summary>
      /// F.Geometrie
      /// </summary>
      /// <param name="org"></param>
      /// <param name="TargetContainer"></param>
      public static Image CreateSchaduw(ScatterViewItemBasis org, Canvas TargetContainer)
      {                
        // The shadow shares the same image source, so no bitmap is copied.
        Image image = new Image() { Width = org.Width, Height = org.Height, Source = org.TouchPlaatjeControl.Source };		        
        if (TargetContainer != null)
        {
          TargetContainer.Children.Add(image);
          SetCenter(image, org.Center);
          SetOrientation(image, org.Orientation);
        } // if

        return image;
      } // CreateSchaduw()

      /// <summary>
      /// F.Geometrie
      /// </summary>
      /// <param name="org"></param>
      /// <param name="TargetContainer"></param>
      public static Image CreateSchaduw(Image org, Canvas TargetContainer)
      {                
        Image image = new Image() { Width = org.Width, Height = org.Height, Source = org.Source };		        
        if (TargetContainer != null)
        {
          Point p = GetCenter(org);
          double o = GetOrientation(org);
          RotateTransform trans = TargetContainer.RenderTransform as RotateTransform;
          if (trans != null) 
          { 
            // The point is mapped back through the container's rotation, and the angle is reduced,
            // so the copy lands where the original was as seen on screen. This works only when the
            // container's RenderTransform is a single RotateTransform.
            p = trans.Inverse.Transform(p);
            o = o - trans.Angle;
          } // if
        
          TargetContainer.Children.Add(image);
          SetCenter(image, p);
          SetOrientation(image, o);          
        } // if

        return image;
      } // CreateSchaduw()
            
      /// <summary>
      /// F.Converter
      /// </summary>
      private class UniversalValueConverter : IValueConverter
      {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
          TypeConverter converter = TypeDescriptor.GetConverter(targetType);
          try
          {
            // The converter for targetType is used, converting directly when it accepts the
            // value's type, else from its string form. On any failure the value comes back
            // unchanged.
            if (converter.CanConvertFrom(value.GetType()))
            {
              return converter.ConvertFrom(value);
            }
            else
            {
              return converter.ConvertFrom(value.ToString());
            }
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
      #region F.Freeze.(T)

      /// <summary>
      /// F.Freeze.(T)
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="parent"></param>
      public static void FreezeAll<T>(DependencyObject parent) where T : DependencyObject
      {
        if (parent != null)
        {
          int childCount = VisualTreeHelper.GetChildrenCount(parent);
          for (int i = 0; i < childCount; i++)
          {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);

            Freezable freezeObject = child as Freezable;
            if (freezeObject != null && freezeObject.CanFreeze) { freezeObject.Freeze(); }

            // Recursion goes only into children of type T. Others are frozen themselves, if
            // freezable, but their subtrees are skipped.
            FreezeAll<T>(child as T);
          } // for
        }  // if
      } // FreezeAll<T>()
      #endregion      

      #region F.Properties
      /// <summary>
      /// F.Properties
      /// </summary>
      /// <param name="targetControl"></param>
      /// <param name="propName"></param>
      /// <param name="value"></param>
      public static void SetProperty(DependencyObject targetControl, string propName, string value)
      {                
        if (targetControl != null)
        {
          UniversalValueConverter converter = new UniversalValueConverter();
          System.Reflection.PropertyInfo propInfo = targetControl.GetType().GetProperty(propName);
          if (propInfo != null)
          {
            object refValue = converter.Convert(value, propInfo.PropertyType, null, CultureInfo.InvariantCulture);
            
            // An unconverted value keeps its original type and is not assigned. A property whose
            // type is a base or interface of the result is also skipped, since the types must
            // match exactly. A null value throws.
            if (refValue.GetType() == propInfo.PropertyType)
            {
              propInfo.SetValue(targetControl, refValue, null); 
            } // if
          } // if
        }  // if
      }  // SetProperty()
      #endregion
      
      #region F.FindChild
      /// <summary>
      /// Look for a particular child controle
      /// </summary>
      /// <param name="parent"></param>
      /// <param name="childName"></param>
      /// <returns></returns>
      public static FrameworkElement FindChild(DependencyObject parent, string childName)
      {
        if (parent == null) return null;

        if (string.IsNullOrEmpty(childName)) return null;

        FrameworkElement foundChild = null;

        int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < childrenCount && foundChild == null; i++)
        {
          var child = VisualTreeHelper.GetChild(parent, i);
          FrameworkElement fe = child as FrameworkElement;

          // if the child is not of the request child type child
          if (fe != null)
          {
            if (fe.Name == childName)
            {
              foundChild = fe;
              break;
            } // if

            // recursively drill down the tree
            foundChild = FindChild(fe, childName);
          } // if
          else
          {
            foundChild = FindChild(child as DependencyObject, childName);
          } // else
        } // for

        return foundChild;
      } // FindChild()

      /// <summary>
      /// F.FindChild
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="parent"></param>
      /// <param name="childName"></param>
      /// <returns></returns>
      public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
      {
        // An empty childName returns the first descendant of type T, searched depth-first.
        if (parent == null) return null;

        T foundChild = null;

        int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < childrenCount; i++)
        {
          var child = VisualTreeHelper.GetChild(parent, i);

          T childType = child as T;
          
          if (childType == null)
          {
            // Children that are not T, and T children with another name, are searched below.
            foundChild = FindChild<T>(child, childName);

            if (foundChild != null) break;
          }
          else if (!string.IsNullOrEmpty(childName))
          {
            FrameworkElement frameworkElement = child as FrameworkElement;
            if (frameworkElement != null && frameworkElement.Name == childName)
            {
              foundChild = (T)child;
              break;
            }
            foundChild = FindChild<T>(child, childName);
            if (foundChild != null) break;
          }
          else
          {
            foundChild = (T)child;
            break;
          }
        }

        return foundChild;
      }
      #endregion      

      #region F.Parent
      /// <summary>
      /// Alle controltypes opgeven in een parent
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="parent"></param>
      /// <param name="resultLijst"></param>
      public static void FindChildsOfType<T>(DependencyObject parent, List<T> resultLijst) where T : DependencyObject
      {
        if (parent != null)
        {
          T objectType = parent as T;
          if (objectType != null)
          {
            // The parent itself is included when it is a T, and results are added in depth-first
            // preorder. A null resultLijst throws.
            resultLijst.Add(objectType);
          } // if
        
          int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
          for (int i = 0; i < childrenCount; i++)
          {
            var child = VisualTreeHelper.GetChild(parent, i);
            FindChildsOfType(child, resultLijst);
          } // for
        } // if
      } // FindChildsOfType
      #endregion      

      #region F.ChangeParentCanvas
      /// <summary>
      /// F.ChangeParentCanvas
      /// </summary>
      /// <param name="ctrl"></param>
      /// <param name="targetCanvas"></param>
      public static void ChangeParentCanvas(FrameworkElement ctrl, Canvas targetCanvas)
      {                
        if (ctrl != null && targetCanvas != null) 
        {
          Canvas orgParentCanvas = ctrl.Parent as Canvas;
          if (orgParentCanvas != null)
          {
            Point org = GetCenter(ctrl);
            double orgOrientation = GetOrientation(ctrl);
            // The difference in screen rotation between the two canvases is subtracted, so the
            // element keeps its angle on screen.
            double extraRotatie = GetScreenOrientation(targetCanvas) - GetScreenOrientation(orgParentCanvas);
            double orgWidth = ctrl.Width;
            double orgHeight = ctrl.Height;

            GeneralTransform trans = orgParentCanvas.TransformToVisual(targetCanvas);
            Point doel = trans.Transform(org);
            double doelOrientation = -1 * extraRotatie + orgOrientation;

            Point doelpoint = trans.Transform(new Point(0, 0));
            // The scale factor is the ratio of distances from each canvas origin. For example, if
            // the center 100 from the origin maps to 200 in the target, the size doubles. A center
            // exactly at the old origin gives 0/0, which is NaN.
            double orgAfstand = Point.Subtract(org, new Point(0,0)).Length;
            double doelAfstand = Point.Subtract(doel, doelpoint).Length;
            double factor = doelAfstand / orgAfstand;

            // The element must leave its old parent before Children.Add in the target, because an
            // element can have only one logical parent.
            orgParentCanvas.Children.Remove(ctrl);

            ctrl.Width = orgWidth * factor;
            ctrl.Height = orgHeight * factor;

            SetCenter(ctrl, doel);
            SetOrientation(ctrl, doelOrientation);
            targetCanvas.Children.Add(ctrl);
          } // if
        } // if
      } // ChangeParentCanvas()
      #endregion

      #region F.ChangeCanvas
      /// <summary>
      /// F.ChangeCanvas
      /// </summary>
      /// <param name="ctrl"></param>
      /// <param name="targetParent"></param>
      public static void ChangeCanvas(FrameworkElement ctrl, Canvas targetParent)
      {                
        // This throws when ctrl is not directly on a Canvas. Unlike ChangeParentCanvas, no scaling
        // is applied and only the direct orientation of each canvas is compared.
        Canvas orgParent = (Canvas)ctrl.Parent;
        Point center = Lib.Controls.GetCenter(ctrl);
        double orientation = Lib.Controls.GetOrientation(ctrl);
        double extraOrientation = Lib.Controls.GetOrientation(targetParent) - Lib.Controls.GetOrientation(orgParent);
        Point newCenter = orgParent.TransformToVisual(targetParent).Transform(center);

        // The control is only taken off its old canvas, so it keeps its state and Tag.
        orgParent.Children.Remove(ctrl);
        targetParent.Children.Add(ctrl);
        Lib.Controls.SetCenter(ctrl, newCenter);
        Lib.Controls.SetOrientation(ctrl, orientation - extraOrientation);
      } // ChangeCanvas()
      #endregion
    } // Controls
    
    /// <summary>
    /// F.Delegates
    /// </summary>
    public static class Funcs
    {
      /// <summary>
      /// F.Delegates
      /// </summary>
      /// <param name="actie1"></param>
      /// <param name="actie2"></param>
      /// <returns></returns>
      public static Action CombineActions(Action actie1, Action actie2)
      {
        return () =>
          {
            // Null actions are skipped, and actie1 always runs before actie2.
            if (actie1 != null) { actie1(); }
            if (actie2 != null) { actie2(); }
          };
      } // CombineActions()

      /// <summary>
      /// F.Delegates
      /// </summary>
      /// <param name="actie"></param>
      /// <param name="acties"></param>
      /// <returns></returns>
      public static Action CombineActions(Action actie, Action[] acties)
      {
        return () =>
        {
          if (actie != null) { actie(); }
          if (acties != null) { foreach (Action ww in acties) { if (ww != null) { ww(); } } }
        };
      } // CombineActions()
    } // Funcs

    /// <summary>
    /// F.Images
    /// </summary>
    public static class Images
    {
      #region F.HW
      /// <summary>
      /// F.HW
      /// </summary>
      /// <param name="filePad"></param>
      /// <returns></returns>
      public static double GetHWfromFile(string filePad)
      {
        double hw = -1;

        if (ObraroFile.Exists(filePad))
        {
          BitmapImage bmp = LeesBitmapImage(filePad);
          if (bmp != null)
          {
            // The ratio uses DIP sizes, not pixels, so a 96 DPI image gives the same value as
            // GetHW.
            hw = (double)bmp.Height / (double)bmp.Width;
          } // if
        } // if

        return hw;
      } // GetHWfromFile()
      #endregion

      #region F.Blanco
      /// <summary>
      /// F.Blanco
      /// </summary>
      /// <param name="c"></param>
      /// <returns></returns>
      public static BitmapSource CreateColorImage(Color c)
      {
        int imgwidth = 128;
        int imgheight = 128;

        List<Color> colors = new List<Color>();
        colors.Add(c);
        PixelFormat format = PixelFormats.Indexed1;
        BitmapPalette palette = new BitmapPalette(colors);

        // With 1 bit per pixel, 128/1 gives 128 bytes per row. The bitmap made is 1×1, so far more
        // bytes are allocated than are used. Index 0 selects the only palette color.
        int stride = imgwidth / format.BitsPerPixel;

        byte[] pixels = new byte[imgheight * stride];
        for (int index = 0; index < imgheight * stride; index++) { pixels[index] = 0; }

        BitmapSource img = BitmapSource.Create(1, 1, 96, 96, format, palette, pixels, stride);
        return img;
      } // CreateColorImage()
      #endregion

      #region F.Blanco
      /// <summary>
      /// F.Blanco
      /// </summary>
      /// <returns></returns>
      public static BitmapSource CreateEmptyBitmapImage()
      {
        // This is 2×2 at 1 bit per pixel, so a stride of 1 byte per row and 4 bytes cover it. All
        // pixels take palette index 0, which is transparent.
        BitmapSource bmp = BitmapSource.Create(2, 2, 96, 96, PixelFormats.Indexed1, new BitmapPalette(new List<Color> { System.Windows.Media.Colors.Transparent }), new byte[4], 1);
        return bmp;
      } // CreateEmptyBitmapImage()
      #endregion

      #region F.Size
      /// <summary>
      /// F.Size
      /// </summary>
      /// <param name="plaatje"></param>
      /// <param name="defaultBreedte"></param>
      /// <param name="hoogte"></param>
      /// <returns></returns>
      public static double GetBreedte(BitmapSource plaatje, double hoogte, double defaultBreedte)
      {
        double breedte = defaultBreedte;
        if (plaatje != null)
        {
          // A zero PixelHeight gives infinity.
          breedte = (double)plaatje.PixelWidth / (double)plaatje.PixelHeight * hoogte;
        } // if
        return breedte;
      } // GetBreedte()
      #endregion

      #region F.Size
      /// <summary>
      /// F.Size
      /// </summary>
      /// <param name="plaatje"></param>
      /// <param name="defaultBreedte"></param>
      /// <param name="breedte"></param>
      /// <returns></returns>
      public static double GetHoogte(BitmapImage plaatje, double breedte, double defaultBreedte)
      {
        double hoogte = defaultBreedte;
        if (plaatje != null)
        {
          hoogte = (double)plaatje.PixelHeight / (double)plaatje.PixelWidth * breedte;
        } // if
        return hoogte;
      } // GetHoogte()
      #endregion
    
      #region F.Read
      /// <summary>
      /// F.Read
      /// </summary>
      /// <param name="pad"></param>
      /// <param name="hoogte"></param>
      /// <returns></returns>
      public static List<BitmapSource> LeesPlaatjesFromPad2(string pad, double hoogte)
      {
        List<BitmapSource> images = new List<BitmapSource>();

        if (ObraroFile.Exists(pad))
        {
          try 
          { 
            BitmapImage image = LeesBitmapImage2(pad, hoogte);
            if (image != null) 
            { 
              images.Add(image); 
            }; 
          }
          catch { }
        }
        else if (ObraroDirectory.Exists(pad))
        {
          string[] filePaden = ObraroDirectory.GetFiles(pad);
          foreach (string filePad in filePaden) 
          { 
            try
            {
              BitmapImage image = LeesBitmapImage2(filePad, hoogte);
              if (image != null) 
              { 
                images.Add(image); 
              }
            }
            catch { }
          }
        } // else

        return images;
      } // LeesPlaatjesFromPad2()
      #endregion
    
      #region F.Crop
      /// <summary>
      /// F.Crop
      /// </summary>
      /// <param name="img"></param>
      /// <param name="centerX"></param>
      /// <param name="centerY"></param>
      /// <param name="breedte"></param>
      /// <param name="hoogte"></param>
      /// <returns></returns>
      public static BitmapSource CropImage(Image img, double centerX, double centerY, double breedte, double hoogte)
      {
        Canvas canvas = new Canvas();
        Image src = new Image();
        src.Stretch = Stretch.Fill;
        // A clone is used so the copy on the offscreen canvas is separate from the shown image's
        // source.
        src.Source = img.Source.Clone();
        canvas.Children.Add(src);
        
        src.Width = img.Width;
        src.Height = img.Height;

        TranslateTransform trans = new TranslateTransform();
        // The shift moves the wanted center to the middle of the output. For example, center
        // (300,200) with 100×80 shifts by (-250,-160), so only that rectangle falls inside the
        // target bitmap.
        trans.X = -1 * centerX + 0.5 * breedte;
        trans.Y = -1 * centerY + 0.5 * hoogte;
        src.RenderTransform = trans;

        // Without an Arrange the offscreen canvas has no layout, and Render would draw nothing.
        canvas.Arrange(new Rect(0, 0, img.Width, img.Height));
        // Fractions in breedte/hoogte are truncated to whole pixels, and zero throws.
        RenderTargetBitmap bmp = new RenderTargetBitmap((int)breedte, (int)hoogte, 96, 96, PixelFormats.Pbgra32);
        bmp.Render(canvas);
        
        return bmp;
      } // CropImage()
      #endregion
      
      #region F.Crop
      /// <summary>
      /// F.Crop
      /// </summary>
      /// <param name="source"></param>
      /// <param name="centerX"></param>
      /// <param name="centerY"></param>
      /// <param name="breedte"></param>
      /// <param name="hoogte"></param>
      /// <returns></returns>
      public static BitmapSource CropImage(ImageSource source, double centerX, double centerY, double breedte, double hoogte)
      {
        Canvas canvas = new Canvas();
        Image src = new Image();
        src.Stretch = Stretch.Fill;
        src.Source = source;
        canvas.Children.Add(src);

        // ImageSource.Width is in DIPs, so for a non-96 DPI bitmap the rendered size differs from
        // its pixel size.
        src.Width = source.Width;
        src.Height = source.Height;

        TranslateTransform trans = new TranslateTransform();
        trans.X = -1 * centerX + 0.5 * breedte;
        trans.Y = -1 * centerY + 0.5 * hoogte;
        src.RenderTransform = trans;

        canvas.Arrange(new Rect(0, 0, source.Width, source.Height));
        RenderTargetBitmap bmp = new RenderTargetBitmap((int)breedte, (int)hoogte, 96, 96, PixelFormats.Pbgra32);
        bmp.Render(canvas);

        return bmp;
      } // CropImage()
      #endregion

      #region F.RenderBitmap
      /// <summary>
      /// F.RenderBitmap
      /// </summary>
      /// <param name="c"></param>
      /// <param name="breedte"></param>
      /// <param name="hoogte"></param>
      /// <returns></returns>
      public static RenderTargetBitmap CreatePlaatje(UIElement c, double breedte, double hoogte)
      {
        // The element is laid out at the target size itself, so an element not in a visual tree
        // still renders. Drawing it through a VisualBrush places its content at (0,0) whatever its
        // position on a parent.
        RenderTargetBitmap bmp = new RenderTargetBitmap((int)breedte, (int)hoogte, 96, 96, PixelFormats.Default);
        c.Measure(new Size(breedte, hoogte));
        c.Arrange(new Rect(0, 0, breedte, hoogte));
        
        DrawingVisual dv = new DrawingVisual();
        using (DrawingContext dc = dv.RenderOpen())
        {
          VisualBrush vb = new VisualBrush(c);
          dc.DrawRectangle(vb, null, new Rect(0, 0, breedte, hoogte));
        }
        bmp.Render(dv);
        return bmp;
      } // CreatePlaatje()
      #endregion

      #region F.RenderBitmap
      /// <summary>
      /// F.RenderBitmap
      /// </summary>
      /// <param name="c"></param>
      /// <param name="AchtergrondPlaatjePad"></param>
      /// <param name="breedte"></param>
      /// <param name="hoogte"></param>
      /// <returns></returns>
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
        Image ctrl = new Image();
        // The foreground is rendered first, so it lies over the background image at the same size.
        ctrl.Source = CreatePlaatje(c, breedte, hoogte);
        ctrl.Width = breedte;
        ctrl.Height = hoogte;

        grid.Children.Add(bg);
        grid.Children.Add(ctrl);
        return CreatePlaatje(grid, breedte, hoogte);
      } // CreatePlaatje()
      #endregion
    
      #region F.Transparant
      /// <summary>
      /// F.Transparant
      /// </summary>
      /// <param name="p"></param>
      /// <param name="plaatje"></param>
      /// <returns></returns>
      public static bool IsTransparant(Point p, Image plaatje)
      {
        bool isTransparant = false;
        try
        {
          BitmapSource imageSource = (BitmapSource)plaatje.Source;

          // nieuwe x-y coordinaat in pixels berekenen
          Point punt = new Point(p.X * (imageSource.PixelWidth / plaatje.Width), p.Y * (imageSource.PixelHeight / plaatje.Height));
          
          // https://social.msdn.microsoft.com/forums/vstudio/en-US/5e26f248-f85c-4505-a637-4294da0c3158/image-transparent-color-checking?forum=wpf
          CroppedBitmap cb = new CroppedBitmap(plaatje.Source as BitmapSource, new Int32Rect((int)punt.X, (int)punt.Y, 1, 1));
          byte[] pixels = new byte[4];
          // This assumes a 4-byte format with alpha in the fourth byte, such as Bgra32. Other
          // formats either throw, which reads as not transparent, or give a wrong byte.
          cb.CopyPixels(pixels, 4, 0);
          isTransparant = (pixels[3] == 0); // alpha is 0 when transparent
        }
        catch
        {
          isTransparant = false;
        }

        return isTransparant;
      } // IsTransparant()
      #endregion

      #region F.Transparant
      /// <summary>
      /// F.Transparant
      /// </summary>
      /// <param name="p"></param>
      /// <param name="img"></param>
      /// <returns></returns>
      public static bool IsTransparantOfErbuiten(Point p, Image img)
      {
        bool isTransparant = false;

        try
        {
          BitmapSource bmp = img.Source as BitmapSource;

          // nieuwe x-y coordinaat in pixels berekenen
          Point punt = new Point(p.X * (bmp.PixelWidth / img.Width), p.Y * (bmp.PixelHeight / img.Height));

          // controleer pas of ie op het plaatje staat 
          if (0 < punt.X && punt.X < bmp.PixelWidth && 0 < punt.Y && punt.Y < bmp.PixelHeight)
          {
            // https://social.msdn.microsoft.com/forums/vstudio/en-US/5e26f248-f85c-4505-a637-4294da0c3158/image-transparent-color-checking?forum=wpf
            CroppedBitmap cb = new CroppedBitmap(bmp, new Int32Rect((int)punt.X, (int)punt.Y, 1, 1));
            byte[] pixels = new byte[4];
            cb.CopyPixels(pixels, 4, 0);
            isTransparant = (pixels[3] == 0); // alpha is 0 when transparent
          } // if, erin
          else { isTransparant = true; }
        }
        catch { isTransparant = false; }

        return isTransparant;
      } // IsTransparantOfErbuiten()
      #endregion
    
      #region F.Read
      /// <summary>
      /// F.Read
      /// </summary>
      /// <param name="pad"></param>
      /// <returns></returns>
      public static BitmapImage LeesBitmapImage(string pad) { return LeesBitmapImage(pad, -1); }
      /// <summary>
      /// F.Read
      /// </summary>
      /// <param name="pad"></param>
      /// <param name="width"></param>
      /// <returns></returns>
      public static BitmapImage LeesBitmapImage(string pad, double width) { return LeesBitmapImage(pad, width, true); }
      /// <summary>
      /// F.Read
      /// </summary>
      /// <param name="pad"></param>
      /// <param name="width"></param>
      /// <param name="caching"></param>
      /// <returns></returns>
      public static BitmapImage LeesBitmapImage(string pad, double width, BitmapCacheOption caching) { return LeesBitmapImage(pad, width, true, caching); }
      /// <summary>
      /// F.Read
      /// </summary>
      /// <param name="pad"></param>
      /// <param name="height"></param>
      /// <returns></returns>
      public static BitmapImage LeesBitmapImage2(string pad, double height) { return LeesBitmapImage(pad, height, false); }
      /// <summary>
      /// F.Read
      /// </summary>
      /// <param name="pad"></param>
      /// <param name="grootte"></param>
      /// <param name="grootteIsBreedte"></param>
      /// <returns></returns>
      public static BitmapImage LeesBitmapImage(string pad, double grootte, bool grootteIsBreedte) { return LeesBitmapImage(pad, grootte, grootteIsBreedte, BitmapCacheOption.Default); }
      
      /// <summary>
      /// F.Read
      /// </summary>
      /// <param name="pad"></param>
      /// <param name="grootte"></param>
      /// <param name="grootteIsBreedte"></param>
      /// <param name="caching"></param>
      /// <returns></returns>
      public static BitmapImage LeesBitmapImage(string pad, double grootte, bool grootteIsBreedte, BitmapCacheOption caching)
      {
        // The path first goes through VariantManager. A path that is neither an image file nor an
        // existing directory gives null.
        string plaatjePad = VariantManager.CorrectPlaatjePad(pad);
        
        BitmapImage bitmap = null;
        if (plaatjePad == string.Empty || plaatjePad == null) {}
        else if (IsPlaatje(plaatjePad))
        {
          if (ObraroFile.Exists(plaatjePad))
          { 
            bitmap = DoRead(plaatjePad, grootte, grootteIsBreedte, caching);
          }
          else
          {
            // When foo.jpg is missing, foo.png is tried, and the other way round.
            string alternatiefBestand = GetPadAlternatiefFormaat(plaatjePad);
            if (alternatiefBestand != string.Empty)
            {
              bitmap = DoRead(alternatiefBestand, grootte, grootteIsBreedte, caching);
            } // if
          } // else
        } // if
        else
        {
          if (ObraroDirectory.Exists(plaatjePad))
          {
            IEnumerable<string> files = ObraroDirectory.GetFiles(plaatjePad).Where(x => IsPlaatje(x));
            if (files.Count() > 0)
            {
              List<string> lijst = files.ToList();
              // Files in the directory are tried in random order, without repeats, until one
              // decodes. The result is therefore a random picture from the folder. The caching
              // argument is not passed on to these reads.
              while (bitmap == null && lijst.Count > 0)
              {
                int index = Lib.RandomFuncs.RandomIndex(lijst.Count);
                string filePad = lijst[index];
                lijst.RemoveAt(index);
                bitmap = LeesBitmapImage(filePad, grootte, grootteIsBreedte);
              } // while
            } // if
          } // if
        } // if

        return bitmap;
      } // LeesBitmapImage(.)

      /// <summary>
      /// F.Read
      /// </summary>
      /// <param name="pad"></param>
      /// <param name="breedte"></param>
      /// <returns></returns>
      public static List<BitmapSource> LeesPlaatjesFromPad(string pad, double breedte)
      {
        string plaatjePad = VariantManager.CorrectPlaatjePad(pad);
        List<BitmapSource> images = new List<BitmapSource>();

        if (ObraroFile.Exists(plaatjePad))
        {
          BitmapImage image = LeesBitmapImage(plaatjePad, breedte);
          if (image != null) { images.Add(image); }
        }
        else if (ObraroDirectory.Exists(plaatjePad))
        {
          string[] filePaden = ObraroDirectory.GetFiles(plaatjePad);
          foreach (string filePad in filePaden)
          {
            BitmapImage image = LeesBitmapImage(filePad, breedte);
            if (image != null)
            {
              images.Add(image);
            }
          }
        } // else

        return images;
      } // LeesPlaatjesFromPad()
      #endregion

      #region F.Check
      /// <summary>
      /// F.Check
      /// </summary>
      /// <param name="pad"></param>
      /// <returns></returns>
      public static bool IsPlaatje(string pad)
      {        
        bool isPlaatje = false;

        if (pad != null)
        {
          // Path.GetExtension throws on invalid path characters. Only jpg, jpeg and png count,
          // ignoring case.
          string ext = Path.GetExtension(pad).ToLower();

          string[] exts = new string[3] { ".jpg", ".jpeg", ".png" };
          isPlaatje = exts.Contains(ext);
        } // if

        return isPlaatje;
      } // IsPlaatje()
      #endregion
      
      #region F.Check
      /// <summary>
      /// F.Check
      /// </summary>
      /// <param name="pad"></param>
      /// <returns></returns>
      public static bool IsPlaatjePadMetVerkeerdeExtensie(string pad)
      {
        bool verkeerdeExt = false;
        if (pad != string.Empty && IsPlaatje(pad))
        {
          string bestand = GetPadAlternatiefFormaat(pad);

          verkeerdeExt = !String.IsNullOrEmpty(bestand);
        } // if

        return verkeerdeExt;
      } // IsPlaatjePadMetVerkeerdeExtensie()

      /// <summary>
      /// F.Check
      /// </summary>
      /// <param name="pad"></param>
      /// <returns></returns>
      public static string GetPadAlternatiefFormaat(string pad)
      {
        string bestand = string.Empty;

        string ext = Path.GetExtension(pad).ToLower();
        if (ext == ".jpg" || ext == ".jpeg")
        {
          pad = Path.ChangeExtension(pad, ".png");
          if (ObraroFile.Exists(pad)) { bestand = pad; }
        } // if
        else if (ext == ".png")
        {
          // ChangeExtension adds the dot itself, so "jpg" and ".jpg" give the same result.
          string jpg = Path.ChangeExtension(pad, "jpg");
          string jpeg = Path.ChangeExtension(pad, "jpeg");
          if (ObraroFile.Exists(jpg)) { bestand = jpg; }
          else if (ObraroFile.Exists(jpeg)) { bestand = jpeg; }
        } // else if

        return bestand;
      } // GetPadAlternatiefFormaat()
      #endregion
            
      #region F.Read
      /// <summary>
      /// F.Read
      /// </summary>
      /// <param name="filepad"></param>
      /// <param name="grootte"></param>
      /// <param name="grootteIsBreedte"></param>
      /// <param name="caching"></param>
      /// <returns></returns>
      private static BitmapImage DoRead(string filepad, double grootte, bool grootteIsBreedte, BitmapCacheOption caching)
      {
        BitmapImage bmp = null;
        try
        {
          bmp = new BitmapImage();
          bmp.BeginInit();
          if (PackReader.IsActive) 
          {
            byte[] buffer = PackReader.GetBufferFromPad(filepad);
            // With the pack reader active the bytes come from memory. The stream is not disposed,
            // but with OnLoad its data is copied at EndInit.
            MemoryStream memStream = new MemoryStream(buffer);	
            bmp.StreamSource = memStream;
          }
          else
          {
            bmp.UriSource = new Uri(filepad);
          }
          
          // OnLoad is always used, so the caching argument has no effect. Reading at EndInit also
          // keeps the file from staying locked.
          bmp.CacheOption = BitmapCacheOption.OnLoad;
          if (grootte > 0)
          {
            // Setting only one decode dimension keeps the aspect ratio, and decoding at the target
            // size saves memory.
            if (grootteIsBreedte) { bmp.DecodePixelWidth = (int)grootte; }
            else { bmp.DecodePixelHeight = (int)grootte; }
          } // if

          bmp.EndInit();

          // The original path is attached before Freeze, because a frozen object cannot have
          // attached properties set.
          BitmapImageHelper.SetOrgPad(bmp, filepad);

          bmp.Freeze();          
        }
        catch { bmp = null; }

        return bmp;
      } // DoRead()
      #endregion

      #region F.ViewBox
      /// <summary>
      /// F.ViewBox
      /// </summary>
      /// <param name="img"></param>
      /// <param name="src"></param>
      /// <param name="breedte"></param>
      public static void VulEnSchaalImage(Image img, BitmapImage src, double breedte)
      {
        if (img != null)
        {
          double hoogte = breedte;
          if (src != null)
          {
            double factor = (double)src.PixelHeight / (double)src.PixelWidth;
            hoogte = factor * breedte;
          } // if

          img.Width = breedte;
          img.Height = hoogte;
          img.Source = src;
        } // if
        else
        {
          // This branch runs only when img is null, so it throws a NullReferenceException.
          img.Width = breedte;
          img.Height = breedte;
        } // else
      } // VulEnSchaalImage()      
      #endregion
      #region F.Schaal
      /// <summary>
      /// F.Schaal
      /// </summary>
      /// <param name="img"></param>
      /// <param name="breedte"></param>
      public static void SchaalImage(Image img, double breedte)
      {
        if (img != null)
        {
          Point center = Controls.GetCenter(img);
          BitmapSource src = img.Source as BitmapSource;
          double factor = 1;
          // Any BitmapSource gives its pixel ratio. Other sources keep factor 1 and are left in
          // place.
          if (src != null) { factor = (double)src.PixelHeight / (double)src.PixelWidth; }
          img.Width = breedte;
          img.Height = factor * breedte;
          if (src != null) { img.Source = src; }
          Controls.SetCenter(img, center);
        } // if
      }
      #endregion

      #region F.Create
      /// <summary>
      /// F.Create
      /// </summary>
      /// <param name="pad"></param>
      /// <param name="breedte"></param>
      /// <returns></returns>
      public static Image CreateImage(string pad, double breedte)
      {
        return DoCreateImage<Image>(pad, breedte, null);
      } // CreateImage()
      
      /// <summary>
      /// F.Create
      /// </summary>
      /// <param name="pad"></param>
      /// <param name="breedte"></param>
      /// <param name="context"></param>
      /// <returns></returns>
      public static TouchImage CreateTouchImage(string pad, double breedte, object context)
      {
        return DoCreateImage<TouchImage>(pad, breedte, context);
      } // CreateTouchImage()
      
      /// <summary>
      /// F.Create
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="pad"></param>
      /// <param name="breedte"></param>
      /// <param name="context"></param>
      /// <returns></returns>
      private static T DoCreateImage<T> (string pad, double breedte, object context) where T : Image
      {
        T image = default(T);
        if (typeof(T) == typeof(TouchImage)) { image = new TouchImage(context) as T; }
        else if (typeof(T) == typeof(Image)) { image = new Image() as T; }

        if (image != null)
        {
          BitmapImage bmp = LeesBitmapImage(pad, breedte);          
          // A null bitmap gives hw 1, so an image that failed to load is still sized square.
          double hw = GetHW(bmp);
          image.Width = breedte;
          image.Height = hw * breedte;
          image.Source = bmp;
        } // if
        return image;
      } // DoCreateImage()
      #endregion

      #region F.HW
      /// <summary>
      /// F.HW
      /// </summary>
      /// <param name="source"></param>
      /// <returns></returns>
      public static double GetHW(BitmapSource source)
      {
        double hw = 1;

        if (source != null)
        {
          hw = (double)source.PixelHeight / (double)source.PixelWidth;
          if (double.IsNaN(hw)) { hw = 1; }
        } // if
        return hw;
      } // GetHW()
      #endregion

      #region F.HW
      /// <summary>
      /// F.HW
      /// </summary>
      /// <param name="source"></param>
      /// <returns></returns>
      public static double GetHW(ImageSource source)
      {
        double hw = 1;

        if (source != null)
        {
          hw = source.Height / source.Width;
          if (double.IsNaN(hw)) { hw = 1; }
        } // if

        return hw;
      } // GetHW()
      #endregion
      
      #region F.Canvas
      /// <summary>
      /// F.Canvas
      /// </summary>
      public static Image CanvasControlsToImage(Canvas c)
      {
        if (c.Background == null) 
        { 
          c.Background = new SolidColorBrush(Colors.Transparent); 
        } // if
        // Clipping keeps children that reach past the edges out of the rendered picture. A
        // transparent background makes empty areas part of the bitmap rather than unrendered.
        c.ClipToBounds = true;
        ImageSource source = CreatePlaatje(c, c.Width, c.Height);

        // The children are removed and replaced by one image of what they showed.
        c.Children.Clear();
        return ImageToCanvas(c, source);
      } // CanvasControlsToImage()

      /// <summary>
      /// F.Canvas
      /// </summary>
      /// <param name="c"></param>
      /// <param name="pad"></param>
      /// <returns></returns>
      public static Image ImageToCanvas(Canvas c, string pad)
      {
        Point center = new Point(0.5 * c.Width, 0.5 * c.Height);
        return ImageToCanvas(c, pad, center, 0, c.Width, c.Height);
      } // ImageToCanvas()

      /// <summary>
      /// F.Canvas
      /// </summary>
      /// <param name="c"></param>
      /// <param name="pad"></param>
      /// <param name="center"></param>
      /// <param name="Orientation"></param>
      /// <param name="width"></param>
      /// <param name="height"></param>
      /// <returns></returns>
      public static Image ImageToCanvas(Canvas c, string pad, Point center, double Orientation, double width, double height)
      {
        return ImageToCanvas(c, Lib.Images.LeesBitmapImage(pad, width), center, Orientation, width, height);
      } // ImageToCanvas()

      /// <summary>
      /// F.Canvas
      /// </summary>
      /// <param name="c"></param>
      /// <param name="source"></param>
      /// <returns></returns>
      public static Image ImageToCanvas(Canvas c, ImageSource source)
      {
        Point center = new Point(0.5 * c.Width, 0.5 * c.Height);
        return ImageToCanvas(c, source, center, 0, c.Width, c.Height);
      } // ImageToCanvas()

      /// <summary>
      /// F.Canvas
      /// </summary>
      /// <param name="c"></param>
      /// <param name="source"></param>
      /// <param name="center"></param>
      /// <param name="Orientation"></param>
      /// <param name="width"></param>
      /// <param name="height"></param>
      /// <returns></returns>
      public static Image ImageToCanvas(Canvas c, ImageSource source, Point center, double Orientation, double width, double height)
      {
        // Makkelijk: een image s naar canvas c brengen, met een hoogte en breedte
        Image image = new Image();
        image.Width = width;
        image.Height = height;
        Canvas.SetLeft(image, center.X - 0.5 * width);
        Canvas.SetTop(image, center.Y - 0.5 * height);        
        // The rotation pivot is the image's middle, so Orientation turns it in place around
        // center.
        image.RenderTransform = new RotateTransform(Orientation, 0.5 * width, 0.5 * height); 	
        image.Stretch = Stretch.Fill;
        c.Children.Add(image);
        image.Source = source;

        return image;
      } // ImageToCanvas()
      #endregion

      #region F.Image
      /// <summary>
      /// F.Image
      /// </summary>
      /// <param name="img"></param>
      /// <param name="filePad"></param>
      public static void VulImage(Image img, string filePad)
      {
        if (img != null)
        {
          // hoogte stays -1, so the image is decoded at full size whatever img.Height is. That
          // height is only checked for NaN.
          double hoogte = -1;

          if (!double.IsNaN(img.Height))
          {
            BitmapImage src = Lib.Images.LeesBitmapImage2(filePad, hoogte);
            if (src != null)
            {
              img.Source = src;
            } // if
          } // if
        } // if
      }
      #endregion
    } // Images

    /// <summary>
    /// F.IO
    /// </summary>
    public static class IO
    {
      /// <summary>
      /// Reads until lengte bytes are in buffer or the stream ends; a single Read may return fewer
      /// bytes than asked.
      /// </summary>
      public static void VulBuffer(Stream stream, byte[] buffer, int lengte)
      {
        int gelezen = 0, n;
        while (gelezen < lengte && (n = stream.Read(buffer, gelezen, lengte - gelezen)) > 0) gelezen += n;
      }

      /// <summary>
      /// F.IO
      /// </summary>
      /// <param name="filepath"></param>
      /// <param name="suffix"></param>
      /// <returns></returns>
      public static string SuffixToFileName(string filepath, string suffix)
      {
        
        string result = string.Empty;

        if (!string.IsNullOrEmpty(filepath))
        {
          string dir = Path.GetDirectoryName(filepath);
          result = Path.GetFileNameWithoutExtension(filepath) + suffix + Path.GetExtension(filepath);
          result = Path.Combine(dir, result);
        } // if

        return result;
      } // SuffixToFileName()

      /// <summary>
      /// F.IO
      /// </summary>
      /// <param name="lijst"></param>
      /// <param name="pad"></param>
      /// <returns></returns>
      public static bool IsPadInList(IEnumerable<string> lijst, string pad)
      {
        // This compares the strings case-insensitively without normalising, so "a\b" and "a\.\b"
        // differ. A null list throws.
        return lijst.FirstOrDefault(x => Lib.IsGelijk(x, pad)) != null;
      } // IsPadInList()

      /// <summary>
      /// F.IO
      /// </summary>
      /// <param name="dir1"></param>
      /// <param name="dir2"></param>
      /// <returns></returns>
      public static bool IsGelijkOfSubdir(string dir1, string dir2)
      {
        bool isGelijk = false;
        if (!string.IsNullOrEmpty(dir1) && !string.IsNullOrEmpty(dir2))
        {
          string pad1 = Path.GetFullPath(dir1);
          string pad2 = Path.GetFullPath(dir2);

          if (pad2.Length >= pad1.Length)
          {
            // This is a prefix test that must end at a directory boundary, so "C:\data" does not
            // match "C:\database". Equal paths give true.
            string sub = pad2.Substring(0, pad1.Length);
            isGelijk = IsGelijk(pad1, sub) && (pad2.Length == pad1.Length || pad2[pad1.Length] == Path.DirectorySeparatorChar || pad1.EndsWith(Path.DirectorySeparatorChar.ToString()));
          } // if
        } // if

        return isGelijk;
      } // IsGelijkOfSubdir()

      /// <summary>
      /// F.IO
      /// </summary>
      /// <param name="pad"></param>
      /// <returns></returns>
      public static string DotDotCorrectie(string pad)
      {
        string result = pad;
        if (pad.Contains(".."))
        {
          int i = -1;
          List<string> lijst = pad.Split('\\').ToList();
          while (i < lijst.Count() - 1)
          {
            i++;
            if (i > 0)
            {
              // Each ".." removes itself and the segment before it, and i goes back two. For
              // example, a\b\..\c becomes a\c. A leading ".." at index 0 is kept, and "..." counts
              // as a match because of Contains.
              if (lijst[i] == "..") { lijst.RemoveAt(i - 1); lijst.RemoveAt(i - 1); i -= 2; }
            } // if
          } // while
          result = string.Join("\\", lijst);
        } // if 

        return result;
      } // DotDotCorrectie()

      /// <summary>
      /// Haal een pad van de root
      /// </summary>
      /// <param name="pad"></param>
      /// <param name="dir"></param>
      /// <returns></returns>
      public static string StripDir(string pad, string dir)
      {
        string result = pad;

        if (!string.IsNullOrEmpty(pad) && !string.IsNullOrEmpty(dir))
        {
          // IndexOf is culture-sensitive and case-sensitive. One leading backslash is then
          // stripped, so "C:\x\y" minus "C:\x" gives "y".
          if (pad.IndexOf(dir) == 0)
          {
            if (pad.Length > dir.Length)
            {
              result = pad.Substring(dir.Length);
            } // if

            if (result.Length > 1 && result.Substring(0, 1) == "\\")
            {
              result = result.Substring(1);
            } // if
          } // if
        } // if

        return result;
      } // StripDir()

      /// <summary>
      /// Lees een reeks bestanden in een bestandsdirectory, starten bij eerste, eindigende bij laatste
      /// </summary>
      /// <param name="eerste"></param>
      /// <param name="laatste"></param>
      /// <param name="dir"></param>
      /// <returns></returns>
      public static List<string> LeesPaden(string eerste, string laatste, string dir)
      {
        List<string> relPaden = new List<string>();

        List<string> lijstPaden = new List<string>();
        foreach (string pad in ObraroDirectory.GetFiles(dir))
        {
          lijstPaden.Add(pad);
        } // foreach

        lijstPaden.Sort();
        // IndexOf needs full paths exactly as GetFiles returns them. When either one is missing,
        // the loop adds nothing. A first after the last also gives an empty result.
        int indEerst = lijstPaden.IndexOf(eerste);
        int indLaatst = lijstPaden.IndexOf(laatste);

        for (int i = indEerst; i <= indLaatst; i++)
        {
          if (indEerst >= 0 && indLaatst >= 0)
          {
            relPaden.Add(lijstPaden[i]);
          } // if
        } // for

        return relPaden;
      } // LeesPaden()

      /// <summary>
      /// F.IO
      /// </summary>
      /// <param name="fileNaamOfeerste"></param>
      /// <param name="fileNaamOfLaatste"></param>
      /// <param name="dir"></param>
      /// <returns></returns>
      public static List<string> GetPadReeks(string fileNaamOfeerste, string fileNaamOfLaatste, string dir)
      {
        List<string> paden = new List<string>();
        string extensieGezocht = Path.GetExtension(fileNaamOfeerste);

        List<string> fileNamen = new List<string>();
        string[] filePaden = ObraroDirectory.GetFiles(dir);
        foreach (string filePad in filePaden)
        {
          string fileNaam = Path.GetFileName(filePad);
          string extensie = Path.GetExtension(filePad);
          // Only files with the first name's extension are kept, ignoring case. Names are compared
          // after Sort, which uses current culture, so "a10" comes before "a2".
          if (String.Compare(extensie, extensieGezocht, true) == 0)
          {
            fileNamen.Add(fileNaam);
          } // if
        } // for each

        fileNamen.Sort();
        int indEerst = fileNamen.IndexOf(fileNaamOfeerste);
        int indLaatst = fileNamen.IndexOf(fileNaamOfLaatste);

        for (int i = indEerst; i <= indLaatst; i++)
        {
          if (indEerst >= 0 && indLaatst >= 0)
          {
            string fullPad = Path.Combine(dir, fileNamen[i]);
            paden.Add(fullPad);
          } // if
        } // for

        return paden;
      } // GetPadReeks()

      /// <summary>
      /// F.IO
      /// </summary>
      /// <param name="filePad"></param>
      /// <returns></returns>
      public static bool FileBevatVraagTekenInRuit(string filePad)
      {
        bool bevat = false;

        bool bestaat = ObraroFile.Exists(filePad);
        if (bestaat) 
        { 
          string fileTekst = ObraroFile.ReadAllTextInUTF8(filePad);
          // U+FFFD is the replacement character that shows up when bytes were not valid UTF-8, so
          // its presence means the file was not stored as UTF-8.
          bevat = fileTekst.Contains("�");
        } // if

        return bevat;
      } // FileBevatVraagTekenInRuit()

      /// <summary>
      /// F.IO, leest altijd met dezelfde encoding...
      /// </summary>
      /// <param name="filePath"></param>
      /// <returns></returns>
      public static string LeesTekst(string filePath)
      {
        string dataAsString = string.Empty;
        if (!string.IsNullOrEmpty(filePath))
        {
          if (File.Exists(filePath))
          {
            try
            {
              // ReadAllText detects a BOM and otherwise reads UTF-8. Read errors give an empty
              // string, the same as a missing file.
              dataAsString = File.ReadAllText(filePath);
            }
            catch
            {
              dataAsString = string.Empty;
            }
          }
        } // if

        return dataAsString;
      } // LeesTekst
    } // IO

    /// <summary>
    /// F.Locaties
    /// </summary>
    public static class Locaties
    {
      /// <summary>
      /// F.Locaties
      /// </summary>
      /// <param name="p"></param>
      /// <param name="straal"></param>
      /// <returns></returns>
      public static Point PuntRadiaalUitVeld(Point p, double straal)
      {
        double diagonaal = new Vector(ScaleHelper.VeldBreedte, ScaleHelper.VeldHoogte).Length;
        Vector v = Point.Subtract(p, Lib.Locaties.VeldMidden);
        if (v.Length == 0) { v = new Vector(0, 1); }
        // The point is pushed along its direction from the center to half the diagonal plus
        // straal, which is just outside the field's circumscribed circle. A point at the center
        // goes straight down.
        v = Vector.Multiply((0.5 * diagonaal + straal) / v.Length, v);
        return Point.Add(Lib.Locaties.VeldMidden, v);
      } // PuntRadiaalUitVeld()

      /// <summary>
      /// F.Locaties
      /// </summary>
      /// <param name="p"></param>
      /// <param name="afstandTotMidden"></param>
      /// <returns></returns>
      public static Point PuntRadiaalUitMidden(Point p, double afstandTotMidden)
      {
        Vector v = Point.Subtract(p, Lib.Locaties.VeldMidden);
        // A point at the center gives a zero vector, and Normalize makes it NaN.
        v.Normalize();
        v = Vector.Multiply(afstandTotMidden, v);
        return Point.Add(Lib.Locaties.VeldMidden, v);
      } // PuntRadiaalUitMidden()

      /// <summary>
      /// F.Locaties
      /// </summary>
      /// <param name="punt"></param>
      /// <param name="midden"></param>
      /// <returns></returns>
      public static Point SpiegelInPunt(Point punt, Point midden)
      {
        Vector v = Point.Subtract(midden, punt);
        // The result is midden + (midden - punt). For example, (1,1) mirrored in (3,2) gives
        // (5,3).
        return Point.Add(Point.Add(punt, v), v);
      } // SpiegelInPunt()
            
      /// <summary>
      /// F.Locaties
      /// </summary>
      /// <param name="v"></param>
      /// <param name="hoekInGraden"></param>
      /// <returns></returns>
      public static Vector Rotate(Vector v, double hoekInGraden)
      {
        double hoek = (hoekInGraden) * Math.PI / 180;
        double cos = Math.Cos(hoek);
        double sin = Math.Sin(hoek);

        // This is a standard counter-clockwise rotation matrix. In WPF, with Y pointing down, it
        // turns clockwise on screen.
        return new Vector(cos * v.X - sin * v.Y, sin * v.X + cos * v.Y);
      } // Rotate()

      /// <summary>
      /// F.Locaties
      /// </summary>
      /// <param name="curList"></param>
      /// <param name="curPoint"></param>
      /// <param name="straal"></param>
      /// <returns></returns>
      public static bool ErIsOverlap(List<Point> curList, Point curPoint, double straal)
      {
        bool isOverlap = false;
        foreach (Point punt in curList)
        {
          double lengte = Point.Subtract(punt, curPoint).Length;
          isOverlap = isOverlap || (lengte < straal);
        } // for
        return isOverlap;
      } // ErIsOverlap()

      /// <summary>
      /// F.Locaties
      /// </summary>
      /// <param name="curOrientatie"></param>
      /// <param name="eindOrientatie"></param>
      /// <returns></returns>
      public static double CorrigeerEindOrientatie(double curOrientatie, double eindOrientatie)
      {
        double corr = eindOrientatie - curOrientatie;
        // The angle difference is wrapped to [-180, 180], so the shortest turn is taken. For
        // example, 350 to 10 gives 370.
        corr = CorrectHoek180(corr);
        return curOrientatie + corr;
      } // CorrigeerEindOrientatie()

      /// <summary>
      /// F.Locaties
      /// </summary>
      /// <param name="hoek"></param>
      /// <returns></returns>
      public static double CorrectHoek180(double hoek)
      {
        double result = hoek;
        // At exactly ±180 nothing changes. The loop steps by 360, so large angles take many turns.
        while (Math.Abs(result) > 180)
        {
          if (result > 180) { result -= 360; }
          else { result += 360; }
        } // while

        return result;
      } // CorrectHoek180()

      /// <summary>
      /// F.Locaties
      /// </summary>
      /// <param name="pnt1"></param>
      /// <param name="pnt2"></param>
      /// <returns></returns>
      public static double Afstand(Point pnt1, Point pnt2)
      {
        return Math.Sqrt(Math.Pow(pnt1.X - pnt2.X, 2) + Math.Pow(pnt1.Y - pnt2.Y, 2));
      } // Afstand()


      /// <summary>
      /// F.Locaties
      /// </summary>
      /// <param name="pnt"></param>
      /// <returns></returns>
      public static double AfstandTotMidden(Point pnt)
      {
        return Afstand(VeldMidden, pnt);
      } // AfstandTotMidden()
      
      /// <summary>
      /// F.Locaties
      /// </summary>
      /// <param name="punten"></param>
      /// <returns></returns>
      public static Point Middelpunt(Point[] punten)
      {
        double x = 0;
        double y = 0;
        double cnt = 0;

        foreach (Point punt in punten)
        {
          x += punt.X;
          y += punt.Y;
          cnt++;
        } // foreach

        // An empty array gives (0,0) instead of dividing by zero.
        if (cnt > 0)
        {
          x /= cnt;
          y /= cnt;
        } // if

        return new Point(x, y);
      } // Middelpunt()

      /// <summary>
      /// F.Locaties
      /// </summary>
      public static Point VeldMidden
      {
        get { return ScaleHelper.VeldMidden; }
      } // VeldMidden
    } // Locaties

    /// <summary>
    /// F.Random
    /// </summary>
    public class RandomFuncs
    {
      /// <summary>
      /// F.Random
      /// </summary>
      public static Random _rand = new Random();

      /// <summary>
      /// F.Random
      /// </summary>
      /// <param name="maxValue"></param>
      /// <returns></returns>
      public static double RandomValue(double maxValue)
      {
        // NextDouble is altijd tussen 0 und 1
        return maxValue * _rand.NextDouble();
      }

      /// <summary>
      /// F.Random
      /// </summary>
      /// <returns></returns>
      public static double RandomOrientatie
      {
        get
        {
          // NextDouble is altijd tussen 0 und 1
          return 360 * _rand.NextDouble();
        }
      } // RandomOrientatie

      /// <summary>
      /// F.Random
      /// </summary>
      /// <returns></returns>
      public static double RandomHoek
      {
        get
        {
          // NextDouble is altijd tussen 0 und 1
          return 2 * Math.PI * _rand.NextDouble();
        }
      } // RandomHoek

      /// <summary>
      /// F.Random
      /// </summary>
      /// <returns></returns>
      public static Vector RandomVector()
      {
        // Only whole degrees are used, so there are 360 possible directions of unit length.
        double radialen = Math.PI * _rand.Next(0,360) / 180.0;

        return new Vector(Math.Cos(radialen), Math.Sin(radialen));
      } // RandomVector()

      /// <summary>
      /// F.Random
      /// </summary>
      /// <param name="minValueInc"></param>
      /// <param name="maxValueEx"></param>
      /// <returns></returns>
      public static int RandomInt(int minValueInc, int maxValueEx)
      {
        return _rand.Next(minValueInc, maxValueEx);
      }

      /// <summary>
      /// F.Random
      /// </summary>
      /// <param name="minValue"></param>
      /// <param name="maxValue"></param>
      /// <returns></returns>
      public static double RandomDouble(double minValue, double maxValue)
      {
        // NextDouble is altijd tussen 0 und 1
        return minValue + _rand.NextDouble() * (maxValue - minValue);
      }

      /// <summary>
      /// F.Randon
      /// </summary>
      /// <param name="value"></param>
      /// <param name="variatie"></param>
      /// <returns></returns>
      public static double AddVariatie(double value, double variatie)
      {
        return value + RandomDouble(-1 * variatie, variatie);
      } // AddVariatie()

      /// <summary>
      /// F.Randon
      /// </summary>
      /// <param name="maxExcluded"></param>
      /// <returns></returns>
      public static int RandomIndex(int maxExcluded)
      {
        // This throws for maxExcluded below 0. A value of 0 gives 0, which is not a valid index.
        return _rand.Next(0, maxExcluded);
      }

      /// <summary>
      /// F.Randon
      /// </summary>
      /// <param name="maxTijd"></param>
      /// <returns></returns>
      public static double RandomTijd(double maxTijd)
      {
        return maxTijd * _rand.NextDouble();
      }

      /// <summary>
      /// F.Randon
      /// </summary>
      /// <returns></returns>
      public static T RandomEnumValue<T>() where T : struct, IConvertible
      {
        Array values = Enum.GetValues(typeof(T));
        // An enum without members gives Next(0) = 0, and GetValue then throws.
        T result = (T)values.GetValue(_rand.Next(values.Length));
        return result;
      }

      #region F.Random
      /// <summary>
      /// F.Random
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="items"></param>
      /// <param name="aantal"></param>
      /// <returns></returns>
      public static IEnumerable<T> RandomSet<T>(IEnumerable<T> items, int aantal)
      {
        List<T> lijst = items.ToList();
        return RandomSet(lijst, aantal);
      } // RandomSet(.)

      /// <summary>
      /// F.Random
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="lijst"></param>
      /// <param name="aantal"></param>
      /// <returns></returns>
      public static List<T> RandomSet<T>(List<T> lijst, int aantal)
      {
        List<T> resLijst = new List<T>();

        if (aantal > 0 && lijst.Count > 0)
        {
          // Each item appears aantal / Count times in full first. For example, 7 from 3 items
          // gives two full copies plus 1 random extra.
          int aantalHeel = aantal / lijst.Count();
          int i = -1;
          while (i < aantalHeel - 1)
          {
            i++;
            resLijst.AddRange(lijst);
          } // while

          List<T> rest = new List<T>();
          List<T> pool = new List<T>(lijst);
          int aantalRest = aantal % lijst.Count();
          while (rest.Count() < aantalRest)
          {
            T item = RemoveRandomItem(pool);
            // The rest is drawn without repeats by taking items out of a copy of the list, so each
            // list entry is picked at most once.
            rest.Add(item); resLijst.Add(item);
          } // while
        } // if

        return resLijst;
      } // RandomSet(.)
      #endregion

      #region F.RandomSign
      /// <summary>
      /// F.RandomSign
      /// </summary>
      /// <returns></returns>
      public static int RandomSign()
      {
        double r = _rand.NextDouble();
        int sign = 1;
        if (r < 0.5) { sign = -1; }

        return sign;
      } // RandomSign()
      #endregion

      #region F.RandomPunt
      /// <summary>
      /// F.RandomPunt
      /// </summary>
      /// <param name="curList"></param>
      /// <param name="randomFunctie"></param>
      /// <param name="minDist"></param>
      /// <returns></returns>
      public static Point NewRandomFunctiePunt(List<Point> curList, fGetPunt randomFunctie, double minDist)
      {
        Point curPoint = randomFunctie();
        int runtel = 0;

        // A non-short-circuit & is used, so ErIsOverlap runs even after the limit. After 1000
        // tries the last point is returned even if it still overlaps.
        while (runtel < 1000 & ErIsOverlap(curList, curPoint, minDist))
        {
          runtel++;
          curPoint = randomFunctie();
        }

        return curPoint;
      } // NewRandomFunctiePunt()

      /// <summary>
      /// F.RandomPunt
      /// </summary>
      /// <param name="curList"></param>
      /// <param name="minDist"></param>
      /// <param name="marge"></param>
      /// <returns></returns>
      public static Point NewRandomVeldPunt(List<Point> curList, double minDist, double marge)
      {
        // Quadrants are visited in turn, 1 to 4, across all callers, so points in a row spread
        // over the field.
        _huidigeKwadrant++;
        if (_huidigeKwadrant > 4) { _huidigeKwadrant = 1; }
        Point curPoint = RandomKwadrantPos(ScaleHelper.VeldBreedte, ScaleHelper.VeldHoogte, marge, _huidigeKwadrant);
        int runtel = 0;

        while (runtel < 1000 & ErIsOverlap(curList, curPoint, minDist))
        {
          runtel++;
          curPoint = RandomKwadrantPos(ScaleHelper.VeldBreedte, ScaleHelper.VeldHoogte, marge, _huidigeKwadrant);
        }

        return curPoint;
      } // NewRandomVeldPunt()

      /// <summary>
      /// F.RandomPunt
      /// </summary>
      /// <param name="aantal"></param>
      /// <param name="marge"></param>
      /// <returns></returns>
      public static List<Point> GetRandomVeldPunten(int aantal, double marge)
      {
        List<Point> curList = new List<Point>();

        while (curList.Count < aantal) // tot alle punten er zijn.
        {
          // The second point is taken from a single draw without trying further, so it is not
          // pushed away from the first. Every other point is the best of 21 draws, the one
          // farthest from those already placed.
          int aantalPogingen = (curList.Count() == 1)? 0 : 20;
          int i = -1;
          Point curPoint = Lib.RandomFuncs.RandomVeldPunt(marge);
          double curDist = 0;
          
          // loop maximaal 20 keer...
          while (i < aantalPogingen - 1)
          {
            i++;
            Point extraPoint = Lib.RandomFuncs.RandomVeldPunt(marge);
            // GetMinDist of an empty list is MaxValue, so the first draw always wins for the first
            // point.
            double extraDist = GetMinDist(extraPoint, curList);
            if (extraDist > curDist) { curPoint = extraPoint; curDist = extraDist; }
          } // while
          
          // neem de verste...
          curList.Add(curPoint);
        } // while
        
        return curList;
      } // GetRandomVeldPunten()

      /// <summary>
      /// F.RandomPunten
      /// </summary>
      /// <param name="aantal"></param>
      /// <param name="linksBoven"></param>
      /// <param name="rechtsOnder"></param>
      /// <returns></returns>
      public static List<Point> GetRandomPunten(int aantal, Point linksBoven, Point rechtsOnder)
      {
        List<Point> curList = new List<Point>();

        while (curList.Count < aantal) // tot alle punten er zijn.
        {
          // These are the same rules as GetRandomVeldPunten, but with 150 extra draws per point.
          int aantalPogingen = (curList.Count() == 1) ? 0 : 150;
          int i = -1;
          Point curPoint = GetRandomPunt(linksBoven, rechtsOnder);
          double curDist = 0;

          // loop maximaal 150 keer...
          while (i < aantalPogingen - 1)
          {
            i++;
            Point extraPoint = GetRandomPunt(linksBoven, rechtsOnder);
            double extraDist = GetMinDist(extraPoint, curList);
            if (extraDist > curDist) { curPoint = extraPoint; curDist = extraDist; }
          } // while

          // neem de verste...
          curList.Add(curPoint);

        } // while

        return curList;
      } // GetRandomPunten()

      #region F.Random
      /// <summary>
      /// F.Random
      /// </summary>
      /// <param name="linksBoven"></param>
      /// <param name="rechtsOnder"></param>
      /// <returns></returns>
      private static Point GetRandomPunt(Point linksBoven, Point rechtsOnder)
      {
        double x = Lib.RandomFuncs.RandomDouble(linksBoven.X, rechtsOnder.X);
        double y = Lib.RandomFuncs.RandomDouble(linksBoven.Y, rechtsOnder.Y);
        return new Point(x, y);
      } // GetRandomPunt
      #endregion

      /// <summary>
      /// F.Random
      /// </summary>
      /// <param name="p"></param>
      /// <param name="lijst"></param>
      /// <returns></returns>
      private static double GetMinDist(Point p, List<Point> lijst)
      {
        double dist = double.MaxValue;
        foreach (Point curP in lijst)
        {
          double extraDist = Point.Subtract(p, curP).Length;
          if (extraDist < dist) { dist = extraDist; }
        } // for

        return dist;
      } // GetMinDist()
      #endregion

      #region F.RandomPoint
      /// <summary>
      /// F.RandomPoint
      /// </summary>
      /// <param name="maxX"></param>
      /// <param name="maxY"></param>
      /// <returns></returns>
      public static Point RandomPos(double maxX, double maxY)
      {
        return new Point(maxX * _rand.NextDouble(), maxY * _rand.NextDouble());
      } // RandomPos()

      /// <summary>
      /// F.RandomPoint
      /// </summary>
      /// <param name="maxX"></param>
      /// <param name="maxY"></param>
      /// <param name="marge"></param>
      /// <returns></returns>
      public static Point RandomPos(double maxX, double maxY, double marge)
      {
        // The margin is kept on all sides. A margin more than half the size makes the range
        // negative, and points fall outside.
        Point p = RandomPos(maxX - 2 * marge, maxY - 2 * marge);
        p.X += marge;
        p.Y += marge;
        return p;
      } // RandomPos()

      /// <summary>
      /// F.RandomPoint
      /// </summary>
      /// <param name="maxX"></param>
      /// <param name="maxY"></param>
      /// <param name="marge"></param>
      /// <returns></returns>
      public static Point RandomPosBuitenVlak(double maxX, double maxY, double marge)
      {
        Point point = new Point();
        int vlak = _rand.Next(0, 4);
        // One side is picked at random, and the point lies marge beyond it. The run along the side
        // is stretched by marge at both ends, so corners are covered.
        if (vlak == 0) { point = new Point((_rand.NextDouble() * (maxX + 2 * marge)) - marge, -1 * marge); }
        else if (vlak == 1) { point = new Point(maxX + marge, (_rand.NextDouble() * (maxY + 2 * marge)) - marge); }
        else if (vlak == 2) { point = new Point((_rand.NextDouble() * (maxX + 2 * marge)) - marge, maxY + marge); }
        else { point = new Point(-1 * marge, (_rand.NextDouble() * (maxY + 2 * marge)) - marge); }

        return point;
      } // RandomPosBuitenVlak()

      /// <summary>
      /// F.RandomPoint
      /// </summary>
      /// <param name="marge"></param>
      /// <returns></returns>
      public static Point RandomPosBuitenVeld(double marge)
      {
        return RandomPosBuitenVlak(ScaleHelper.VeldBreedte, ScaleHelper.VeldHoogte, marge);
      } // RandomPosBuitenVeld()

      /// <summary>
      /// F.RandomPoint
      /// </summary>
      /// <param name="center"></param>
      /// <param name="straal"></param>
      /// <returns></returns>
      public static Point RandomPuntOpCirkel(Point center, double straal)
      {
        double hoek = 2 * Math.PI * _rand.NextDouble();
        return new Point(center.X + straal * Math.Cos(hoek), center.Y + straal * Math.Sin(hoek));
      } // RandomPuntOpCirkel()

      /// <summary>
      /// F.RandomPoint
      /// </summary>
      /// <param name="marge"></param>
      /// <returns></returns>
      public static Point RandomVeldPunt(double marge)
      {
        // Next takes whole pixels and an exclusive upper bound. It throws when the field is
        // narrower than the margin.
        return new Point(_rand.Next((int)(0.5 * marge), (int)(ScaleHelper.VeldBreedte - 0.5 * marge)), _rand.Next((int)(0.5 * marge), (int)(ScaleHelper.VeldHoogte - 0.5 * marge)));
      } // RandomVeldPunt()
      #endregion

      #region F.Kwadrant-Date: 31-12-2011
      /// <summary>
      /// F.Kwadrant-Date: 31-12-2011
      /// </summary>
      /// <param name="maxX"></param>
      /// <param name="maxY"></param>
      /// <param name="marge"></param>
      /// <returns></returns>
      public static Point VolgendeRandomKwadrantPunt(double maxX, double maxY, double marge)
      {
        Point p = VolgendeRandomKwadrantPunt(maxX - 2 * marge, maxY - 2 * marge);
        p.X += marge;
        p.Y += marge;
        return p;
      } // Kwadrant-Date: 31-12-2011()

      /// <summary>
      /// F.Kwadrant-Date: 31-12-2011
      /// </summary>
      /// <param name="maxX"></param>
      /// <param name="maxY"></param>
      /// <returns></returns>
      public static Point VolgendeRandomKwadrantPunt(double maxX, double maxY)
      {
        _huidigeKwadrant++;
        if (_huidigeKwadrant > 4) { _huidigeKwadrant = 1; }

        return RandomKwadrantPos(maxX, maxY, _huidigeKwadrant);
      } // Kwadrant-Date: 31-12-2011()

      /// <summary>
      /// F.Kwadrant-Date: 31-12-2011
      /// </summary>
      /// <param name="marge"></param>
      /// <returns></returns>
      public static Point VolgendeRandomKwadrantPunt(double marge)
      {
        return VolgendeRandomKwadrantPunt(ScaleHelper.VeldBreedte, ScaleHelper.VeldHoogte, marge);
      } // Kwadrant-Date: 31-12-2011()

      /// <summary>
      /// F.Kwadrant-Date: 31-12-2011
      /// </summary>
      /// <param name="maxX"></param>
      /// <param name="maxY"></param>
      /// <param name="marge"></param>
      /// <param name="kwadrant"></param>
      /// <returns></returns>
      private static Point RandomKwadrantPos(double maxX, double maxY, double marge, int kwadrant)
      {
        Point p = RandomKwadrantPos(maxX - 2 * marge, maxY - 2 * marge, kwadrant);
        p.X += marge;
        p.Y += marge;
        return p;
      } // Kwadrant-Date: 31-12-2011()

      /// <summary>
      /// F.Kwadrant-Date: 31-12-2011
      /// </summary>
      /// <param name="maxX"></param>
      /// <param name="maxY"></param>
      /// <param name="kwadrant"></param>
      /// <returns></returns>
      private static Point RandomKwadrantPos(double maxX, double maxY, int kwadrant)
      {
        Point p = RandomPos(0.5 * maxX, 0.5 * maxY);
        // The static _huidigeKwadrant decides the quadrant, not the kwadrant argument. Numbering
        // goes 1 top-left, 2 top-right, 3 bottom-right, 4 bottom-left.
        if (_huidigeKwadrant == 2) { p.X += 0.5 * maxX; }
        else if (_huidigeKwadrant == 3) { p.X += 0.5 * maxX; p.Y += 0.5 * maxY; }
        else if (_huidigeKwadrant == 4) { p.Y += 0.5 * maxY; }

        return p;
      } // Kwadrant-Date: 31-12-2011()

      /// <summary>
      /// F.Kwadrant-Date: 31-12-2011
      /// </summary>
      private static int _huidigeKwadrant = 1;
      #endregion      

      #region F.Random.Overlap-Date: 31-12-2011
      /// <summary>
      /// F.Random.Overlap-Date: 31-12-2011
      /// </summary>
      /// <param name="curList"></param>
      /// <param name="curPoint"></param>
      /// <param name="straal"></param>
      /// <returns></returns>
      private static bool ErIsOverlap(List<Point> curList, Point curPoint, double straal)
      {
        bool isOverlap = false;
        foreach (Point punt in curList)
        {
          double lengte = Point.Subtract(punt, curPoint).Length;
          isOverlap = isOverlap || (lengte < straal);
        } // for
        return isOverlap;
      } // ErIsOverlap()
      #endregion

      #region F.RandomItem
      /// <summary>
      /// F.RandomItem
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="lijst"></param>
      /// <returns></returns>
      public static T RandomItem<T>(IEnumerable<T> lijst)
      {
        T item = default(T);
        if (lijst != null)
        {
          List<T> ww = lijst.ToList();
          item = RandomItem(ww);
        } // if
        return item;
      } // RandomItem()

      /// <summary>
      /// F.RandomItem
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="lijst"></param>
      /// <returns></returns>
      public static T RandomItem<T>(List<T> lijst)
      {
        T item = default(T);
        if (lijst != null)
        {
          if (lijst.Count() > 0)
          {
            int index = _rand.Next(0, lijst.Count);
            item = lijst[index];
          }  // if
        } // if

        return item;
      } // RandomItem()

      /// <summary>
      /// F.RandomItem
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="lijst"></param>
      /// <returns></returns>
      public static T RandomItem<T>(T[] lijst)
      {
        T item = default(T);
        if (lijst != null)
        {
          if (lijst.Count() > 0)
          {
            int index = _rand.Next(0, lijst.Length);
            item = lijst[index];
          }  // if
        } // if

        return item;
      } // RandomItem()
            
      /// <summary>
      /// F.RandomItem
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="lijst"></param>
      /// <returns></returns>
      public static T RemoveRandomItem<T>(List<T> lijst)
      {        
        // This throws on an empty or null list, unlike RandomItem.
        int index = _rand.Next(0, lijst.Count);
        T item = lijst[index];
        lijst.RemoveAt(index);

        return item;
      } // RemoveRandomItem()

      /// <summary>
      /// F.RandomItem
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="lijst"></param>
      public static void Shuffle<T>(List<T> lijst)
      {
        List<T> orgs = new List<T>();
        orgs.AddRange(lijst);
        lijst.Clear();
        // Sorting on new GUIDs gives a random order in place. The list object stays the same
        // instance for other holders of it.
        lijst.AddRange(orgs.OrderBy(a => Guid.NewGuid()).ToList());
      } // Shuffle()
      #endregion
    } // RandomFuncs

    /// <summary>
    /// F.Tekst
    /// </summary>
    public static class Tekst
    {
      /// <summary>
      /// F.Tekst
      /// </summary>
      /// <param name="tekst"></param>
      /// <param name="start"></param>
      /// <param name="eind"></param>
      /// <returns></returns>
      public static string GetBlok(string tekst, string start, string eind)
      {
        int index = 0;
        return GetBlok(tekst, start, eind, ref index);
      } // GetBlok()

      /// <summary>
      /// F.Tekst
      /// </summary>
      /// <param name="tekst"></param>
      /// <param name="start"></param>
      /// <param name="eind"></param>
      /// <param name="index"></param>
      /// <returns></returns>
      public static string GetBlok(string tekst, string start, string eind, ref int index)
      {
        string blok = null;

        if (!string.IsNullOrEmpty(tekst))
        {
          index = Math.Max(0, index);
          // An index past the text length throws. The search is culture-sensitive and ignores
          // case, and index is set to the match start or -1.
          index = tekst.IndexOf(start, index, StringComparison.CurrentCultureIgnoreCase);

          if (index > -1)
          {
            // The end is searched after the start token, so an eind equal to start finds the next
            // occurrence.
            int eindPos = tekst.IndexOf(eind, index + start.Length, StringComparison.CurrentCultureIgnoreCase);
            if (eindPos > -1) { blok = tekst.Substring(index + start.Length, eindPos - index - start.Length); }
          } // if
        } // if

        return blok;
      } // GetBlok()

      /// <summary>
      /// F.Tekst
      /// </summary>
      /// <param name="tekst"></param>
      /// <param name="start"></param>
      /// <param name="eind"></param>
      /// <returns></returns>
      public static List<string> GetBlokken(string tekst, string start, string eind)
      {
        List<string> blokken = new List<string>();
        
        int index = 0;

        while (index > -1)
        {
          String blok = GetBlok(tekst, start, eind, ref index);
          if (blok == null) { index = -1; }
          else { blokken.Add(blok); index += (start.Length + eind.Length + blok.Length); }
        } // while

        return blokken;
      } // GetBlokken()

      /// <summary>
      /// F.Tekst
      /// </summary>
      /// <param name="tekst"></param>
      /// <param name="start"></param>
      /// <param name="eind"></param>
      /// <returns></returns>
      public static string GetMaxBlok(string tekst, string start, string eind)
      {
        string blok = null;

        if (!string.IsNullOrEmpty(tekst))
        {
          int index = 0;
          index = tekst.IndexOf(start, index, StringComparison.CurrentCultureIgnoreCase);

          if (index > -1)
          {
            // This goes from the first start to the last end in the text, so blocks nested inside
            // are included.
            int eindPos = tekst.LastIndexOf(eind, tekst.Length-1, StringComparison.CurrentCultureIgnoreCase);
            if (eindPos > -1) { blok = tekst.Substring(index + start.Length, eindPos - index - start.Length); }
          } // if
        } // if

        return blok;
      } // GetMaxBlok()
      

      /// <summary>
      /// F.Tekst
      /// </summary>
      /// <param name="fullString"></param>
      /// <param name="beginString"></param>
      /// <returns></returns>
      public static string StripBeginString(string fullString, string beginString)
      {
        string result = fullString;

        if (!string.IsNullOrEmpty(result))
        {
          // A null beginString throws here, and the comparison ignores case.
          if (fullString.Length >= beginString.Length)
          {
            if (IsGelijk(fullString.Substring(0, beginString.Length), beginString))
            {
              result = fullString.Substring(beginString.Length);
            } // if
          } // if
        } // if

        return result;
      } // StripBeginString()
    } // Tekst

    /// <summary>
    /// F.Timer
    /// </summary>
    public static class Timer
    {
      /// <summary>
      /// F.Timer
      /// </summary>
      /// <param name="current"></param>
      /// <param name="intervalInSeconden"></param>
      /// <param name="tickFunctie"></param>
      /// <returns></returns>
      public static DispatcherTimer StartTimer(DispatcherTimer current, double intervalInSeconden, Action tickFunctie)
      {
        // The old timer is stopped first, so StartTimer(t, ...) swaps the timer instead of running
        // two.
        WisTimer(current);
        DispatcherTimer spelTimer = new DispatcherTimer();

        // The action rides in Tag, so one static handler serves every timer and nothing captures
        // the caller.
        spelTimer.Tag = tickFunctie;
        spelTimer.Interval = TimeSpan.FromSeconds(intervalInSeconden);
        spelTimer.Tick += DispatcherTimerTickHandler;
        spelTimer.Start();

        return spelTimer;
      } // StartTimer

      /// <summary>
      /// F.Timer
      /// </summary>
      /// <param name="timer"></param>
      /// <returns></returns>
      public static DispatcherTimer WisTimer(DispatcherTimer timer)
      {
        if (timer != null)
        {
          // Release resources for garbage collection
          timer.Tag = null;
          // The handler is unhooked before Stop, so a tick already queued finds Tag null and does
          // nothing.
          timer.Tick -= DispatcherTimerTickHandler;
          timer.Stop();
          timer = null;
        } // if
        // The result is always null, so callers can write t = WisTimer(t). Setting the parameter
        // to null does not change the caller's variable.
        return null;
      } // WisTimer

      /// <summary>
      /// F.Timer
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private static void DispatcherTimerTickHandler(object sender, EventArgs e)
      {
        DispatcherTimer timer = sender as DispatcherTimer;

        if (timer != null)
        {
          Action tickFunctie = timer.Tag as Action;
          if (tickFunctie != null) { tickFunctie(); }
        } // if
      } // DispatcherTimerTickHandler
    } // Timer

    /// <summary>
    /// F.Xml
    /// </summary>
    public static class XPath
    {
      /// <summary>
      /// F.Xml
      /// </summary>
      /// <param name="nav"></param>
      /// <param name="node"></param>
      /// <returns></returns>
      public static string GetLineNumberDesc(XPathNavigator nav, XmlElement node)
      {
        string debugging = string.Empty;
        // The navigator is assumed to sit on a second document, such as a loaded original, and
        // node's positional path is looked up there. This gives its line number in that file.
        nav.MoveToRoot();
        string expression = GetFullXPath(node);

        XPathExpression exp = nav.Compile(expression);
        XPathNodeIterator iter = nav.Select(exp);
        iter.MoveNext();
        XPathNavigator node2 = iter.Current;
        // When the path lands on a node with another name, or on nothing, the node is missing
        // there. The nearest parent that does exist is then reported recursively.
        if (iter.Current.Name != node.Name)
        {
          XmlElement parentElement = ClosestKnownParent(nav, node);
          if (parentElement != null)
          {
            debugging = ", nieuw in " + parentElement.Name + GetLineNumberDesc(nav, parentElement);
          } // if
        }
        else
        {
          IXmlLineInfo lineInf = node2 as IXmlLineInfo;
          if (lineInf != null) { debugging = "[" + lineInf.LineNumber.ToString() + "]"; }
        } // else

        return debugging;
      } // GetLineNumberDesc()

      /// <summary>
      /// F.Xml
      /// </summary>
      /// <param name="nav"></param>
      /// <param name="node"></param>
      /// <returns></returns>
      private static XmlElement ClosestKnownParent(XPathNavigator nav, XmlElement node)
      {
        XmlElement parent = node;
        // The walk goes up while the element is missing from the navigator's document. It gives
        // null when the root is missing too.
        while (parent != null && ElementIsNieuw(nav, parent)) { parent = parent.ParentNode as XmlElement; }
        return parent;
      } // ClosestKnownParent()

      /// <summary>
      /// F.Xml
      /// </summary>
      /// <param name="nav"></param>
      /// <param name="node"></param>
      /// <returns></returns>
      private static bool ElementIsNieuw(XPathNavigator nav, XmlElement node)
      {
        nav.MoveToRoot();
        string expression = GetFullXPath(node);

        XPathExpression exp = nav.Compile(expression);
        XPathNodeIterator iter = nav.Select(exp);
        iter.MoveNext();
        XPathNavigator node2 = iter.Current;
        return iter.Current.Name != node.Name;
      } // ElementIsNieuw()

      /// <summary>
      /// F.Xml
      /// </summary>
      /// <param name="node"></param>
      /// <returns></returns>
      private static string GetFullXPath(XmlElement node)
      {
        string xpath = string.Empty;
        for (XmlElement e = node; e != null; e = e.ParentNode as XmlElement)
        {
          // Positions are 1-based XPath indexes among siblings with the same name. For example,
          // the second <b> under <a> becomes /a[1]/b[2].
          int i = 1;
          XmlElement parent = e.ParentNode as XmlElement;
          if (parent != null) 
          { 
            foreach (XmlNode eelNode in parent.ChildNodes) 
            { 
              if (eelNode is XmlElement && eelNode.Name == e.Name)
              {
                if (eelNode == e) { break; }
                else { i++; } // else
              } // if
            } // for each 
          } // if
          if (xpath != string.Empty) { xpath = "/" + xpath; }
          xpath = e.Name + "[" + i.ToString() + "]" + xpath;
        } // for
        xpath = "/" + xpath;

        return xpath;
      } // GetFullXPath()
    } // XPath
    #endregion
  } // end static class Lib
} // end namespace

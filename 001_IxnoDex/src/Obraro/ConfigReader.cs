using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// The menu's configuration file, MenuConfig.xml, with the root node Menu. Each member reads the
    /// root attribute of its own name and gives its default when the file or the attribute is
    /// missing; the members of a logo, layout image or layout item read their own child node.
    /// </summary>
    public class ConfigReader
    {
        private const string ndMenu = "Menu";
        private const string ndLogo = "Logo";
        private const string ndLayoutImage = "LayoutImage";
        private const string ndLayoutItem = "LayoutItem";
        private const string attName = "Name";
        private const string attHiddenApps = "HiddenApps";

        private const string attPackageCountry = "PackageCountry";
        private const string defPackageCountry = "";

        private readonly XmlDocument _doc = new XmlDocument();

        public string FilePath { get; }

        /// <summary>
        /// A missing file, or one that is not valid xml, gives an empty Menu root, so every member
        /// returns its default.
        /// </summary>
        public ConfigReader(string path, bool isNew = false)
        {
            FilePath = path;
            try
            {
                if (File.Exists(path)) _doc.Load(path);
            }
            catch (XmlException)
            {
            }
            if (_doc.DocumentElement == null) _doc.AppendChild(_doc.CreateElement(ndMenu));
        }

        public string PackageCountry
        {
            get => GetString(attPackageCountry, defPackageCountry);
        }

        // The defaults follow their callers; where the code leaves one open, the PIN codes have
        // none (no touch code works until the config names it) and sizes and colours are plain.
        public bool AddMenuEnabled { get => GetBool("AddMenuEnabled", false); set => SetValue("AddMenuEnabled", value); }
        public string AnimationType { get => GetString("AnimationType", "Rotate"); set => SetValue("AnimationType", value); }
        public double AppAreaCornerRadius { get => GetDouble("AppAreaCornerRadius", 0); set => SetValue("AppAreaCornerRadius", value); }
        public double AppAreaPadding { get => GetDouble("AppAreaPadding", 0); set => SetValue("AppAreaPadding", value); }
        public bool AppMakerEnabled { get => GetBool("AppMakerEnabled", false); set => SetValue("AppMakerEnabled", value); }
        public string AppMakerPinCode { get => GetString("AppMakerPinCode", ""); set => SetValue("AppMakerPinCode", value); }
        public bool AppModeIsFlat { get => GetBool("AppModeIsFlat", true); set => SetValue("AppModeIsFlat", value); }
        public bool AppModeIsTranquil { get => GetBool("AppModeIsTranquil", false); set => SetValue("AppModeIsTranquil", value); }
        public bool AppModeIsUp { get => GetBool("AppModeIsUp", false); set => SetValue("AppModeIsUp", value); }
        public bool ApplistEnabled { get => GetBool("ApplistEnabled", true); set => SetValue("ApplistEnabled", value); }
        public bool AutoClose { get => GetBool("AutoClose", false); set => SetValue("AutoClose", value); }
        public string BackGroundImageFileName { get => GetString("BackGroundImageFileName", "background_default.jpg"); set => SetValue("BackGroundImageFileName", value); }
        public string BackGroundImageLocation => Path.Combine(Path.GetDirectoryName(FilePath), BackGroundImageFileName);
        public string BackgroundApp { get => GetString("BackgroundApp", ""); set => SetValue("BackgroundApp", value); }
        public string BackgroundAppPath { get => GetString("BackgroundAppPath", ""); set => SetValue("BackgroundAppPath", value); }
        public string BackgroundColor { get => GetString("BackgroundColor", "#80000000"); set => SetValue("BackgroundColor", value); }
        public string BrowserPath { get => GetString("BrowserPath", ""); set => SetValue("BrowserPath", value); }
        public Color ButtonBackgroundColor { get => GetColor("ButtonBackgroundColor", "#80000000"); set => SetValue("ButtonBackgroundColor", value); }
        public string Camera { get => GetString("Camera", ""); set => SetValue("Camera", value); }
        public bool CenterItems { get => GetBool("CenterItems", false); set => SetValue("CenterItems", value); }
        public bool CheckForUpdate { get => GetBool("CheckForUpdate", false); set => SetValue("CheckForUpdate", value); }
        public bool CheckWeb { get => GetBool("CheckWeb", false); set => SetValue("CheckWeb", value); }
        public bool CircleLayout { get => GetBool("CircleLayout", false); set => SetValue("CircleLayout", value); }
        public double CircleRelSize { get => GetDouble("CircleRelSize", 0.8); set => SetValue("CircleRelSize", value); }
        public double CircleRelWidth { get => GetDouble("CircleRelWidth", 0.5); set => SetValue("CircleRelWidth", value); }
        public double CircleSpeed { get => GetDouble("CircleSpeed", 0); set => SetValue("CircleSpeed", value); }
        public int CloseButtonSize { get => GetInt("CloseButtonSize", 80); set => SetValue("CloseButtonSize", value); }
        public bool CloseButtons { get => GetBool("CloseButtons", false); set => SetValue("CloseButtons", value); }
        public bool CloseExplorer { get => GetBool("CloseExplorer", false); set => SetValue("CloseExplorer", value); }
        public string CloseMenuPinCode { get => GetString("CloseMenuPinCode", ""); set => SetValue("CloseMenuPinCode", value); }
        public bool DailyApp { get => GetBool("DailyApp", false); set => SetValue("DailyApp", value); }
        public int DeactTime { get => GetInt("DeactTime", -1); set => SetValue("DeactTime", value); }
        public bool DebugMode { get => GetBool("DebugMode", false); set => SetValue("DebugMode", value); }
        public bool DisableStylus { get => GetBool("DisableStylus", false); set => SetValue("DisableStylus", value); }
        public bool DoubleScreen { get => GetBool("DoubleScreen", false); set => SetValue("DoubleScreen", value); }
        public bool DoubleText { get => GetBool("DoubleText", false); set => SetValue("DoubleText", value); }
        public string EditLevel { get => GetString("EditLevel", "Settings"); set => SetValue("EditLevel", value); }
        public string ExtraKey { get => GetString("ExtraKey", ""); set => SetValue("ExtraKey", value); }
        public bool ExtraZentaTras { get => GetBool("ExtraZentaTras", false); set => SetValue("ExtraZentaTras", value); }
        public string FontColor { get => GetString("FontColor", "#FFFFFFFF"); set => SetValue("FontColor", value); }
        public string FontFamilyName { get => GetString("FontFamilyName", "Segoe UI"); set => SetValue("FontFamilyName", value); }
        public double FontSize { get => GetDouble("FontSize", 24); set => SetValue("FontSize", value); }
        public string FontWeight { get => GetString("FontWeight", "Normal"); set => SetValue("FontWeight", value); }
        public bool ForceRemovePreLicenseContent { get => GetBool("ForceRemovePreLicenseContent", false); set => SetValue("ForceRemovePreLicenseContent", value); }
        public bool ForceShutdown { get => GetBool("ForceShutdown", false); set => SetValue("ForceShutdown", value); }
        public bool GameMakerEnabled { get => GetBool("GameMakerEnabled", false); set => SetValue("GameMakerEnabled", value); }
        public bool HideTaskBar { get => GetBool("HideTaskBar", false); set => SetValue("HideTaskBar", value); }
        public bool HideWarning { get => GetBool("HideWarning", false); set => SetValue("HideWarning", value); }
        public string HighlightColor { get => GetString("HighlightColor", "#8000FF00"); set => SetValue("HighlightColor", value); }
        public bool IconShadow { get => GetBool("IconShadow", false); set => SetValue("IconShadow", value); }
        public double IconShadowOpacity { get => GetDouble("IconShadowOpacity", 0.5); set => SetValue("IconShadowOpacity", value); }
        public double IconSize { get => GetDouble("IconSize", 300); set => SetValue("IconSize", value); }
        public double IconTextSpacing { get => GetDouble("IconTextSpacing", 0); set => SetValue("IconTextSpacing", value); }
        public bool InfoVisible { get => GetBool("InfoVisible", false); set => SetValue("InfoVisible", value); }
        public string InstallControlType { get => GetString("InstallControlType", ""); set => SetValue("InstallControlType", value); }
        public bool IsEditable { get => GetBool("IsEditable", true); set => SetValue("IsEditable", value); }
        public bool IsTablet { get => GetBool("IsTablet", false); set => SetValue("IsTablet", value); }
        public string Key { get => GetString("Key", ""); set => SetValue("Key", value); }
        public string Language { get => GetString("Language", "nl"); set => SetValue("Language", value); }
        public string LastUpdateTime { get => GetString("LastUpdateTime", ""); set => SetValue("LastUpdateTime", value); }
        public string LayoutFontColor { get => GetString("LayoutFontColor", "#FFFFFFFF"); set => SetValue("LayoutFontColor", value); }
        public double LayoutFontSize { get => GetDouble("LayoutFontSize", 24); set => SetValue("LayoutFontSize", value); }
        public double LayoutHeight { get => GetDouble("LayoutHeight", 1080); set => SetValue("LayoutHeight", value); }
        public double LayoutVideoVolume { get => GetDouble("LayoutVideoVolume", 0); set => SetValue("LayoutVideoVolume", value); }
        public double LayoutWidth { get => GetDouble("LayoutWidth", 1920); set => SetValue("LayoutWidth", value); }
        public string LineBreak { get => GetString("LineBreak", ""); set => SetValue("LineBreak", value); }
        public bool MapViewEnabled { get => GetBool("MapViewEnabled", false); set => SetValue("MapViewEnabled", value); }
        public int MaxSearchLevel { get => GetInt("MaxSearchLevel", 3); set => SetValue("MaxSearchLevel", value); }
        public string MenuName { get => GetString("MenuName", ""); set => SetValue("MenuName", value); }
        public string MenuNameBackground { get => GetString("MenuNameBackground", "#00000000"); set => SetValue("MenuNameBackground", value); }
        public double MenuNameFontSize { get => GetDouble("MenuNameFontSize", 32); set => SetValue("MenuNameFontSize", value); }
        public double MenuNameOrientation { get => GetDouble("MenuNameOrientation", 0); set => SetValue("MenuNameOrientation", value); }
        public string MenuNamePosition { get => GetString("MenuNamePosition", "Corner"); set => SetValue("MenuNamePosition", value); }
        public double MenuNameX { get => GetDouble("MenuNameX", 0); set => SetValue("MenuNameX", value); }
        public double MenuNameY { get => GetDouble("MenuNameY", 0); set => SetValue("MenuNameY", value); }
        public double MessageMargin { get => GetDouble("MessageMargin", 0); set => SetValue("MessageMargin", value); }
        public double MessageWidth { get => GetDouble("MessageWidth", 800); set => SetValue("MessageWidth", value); }
        public bool ModeVisible { get => GetBool("ModeVisible", false); set => SetValue("ModeVisible", value); }
        public bool MonitorEnabled { get => GetBool("MonitorEnabled", true); set => SetValue("MonitorEnabled", value); }
        public bool NFCEnabled { get => GetBool("NFCEnabled", false); set => SetValue("NFCEnabled", value); }
        public double NumRow { get => GetDouble("NumRow", 0); set => SetValue("NumRow", value); }
        public string PackageID { get => GetString("PackageID", ""); set => SetValue("PackageID", value); }
        public string PackageVersion { get => GetString("PackageVersion", ""); set => SetValue("PackageVersion", value); }
        public bool RandomPlaces { get => GetBool("RandomPlaces", false); set => SetValue("RandomPlaces", value); }
        public double RelAppAreaSize { get => GetDouble("RelAppAreaSize", 0.8); set => SetValue("RelAppAreaSize", value); }
        public double RelIconDistance { get => GetDouble("RelIconDistance", 1); set => SetValue("RelIconDistance", value); }
        public double RelItemMargin { get => GetDouble("RelItemMargin", 0.1); set => SetValue("RelItemMargin", value); }
        public int ResetIconTime { get => GetInt("ResetIconTime", 0); set => SetValue("ResetIconTime", value); }
        public bool RoundIcon { get => GetBool("RoundIcon", false); set => SetValue("RoundIcon", value); }
        public bool RoundText { get => GetBool("RoundText", false); set => SetValue("RoundText", value); }
        public double RoundTextAnimationTime { get => GetDouble("RoundTextAnimationTime", 10); set => SetValue("RoundTextAnimationTime", value); }
        public bool SaveStats { get => GetBool("SaveStats", true); set => SetValue("SaveStats", value); }
        public string ScreenBackgroundColor { get => GetString("ScreenBackgroundColor", "#00000000"); set => SetValue("ScreenBackgroundColor", value); }
        public string ServerAddress { get => GetString("ServerAddress", ""); set => SetValue("ServerAddress", value); }
        public string ScreenLayout { get => GetString("ScreenLayout", "Empty"); set => SetValue("ScreenLayout", value); }
        public string ScreensaverApp { get => GetString("ScreensaverApp", ""); set => SetValue("ScreensaverApp", value); }
        public int ScreensaverTime { get => GetInt("ScreensaverTime", 0); set => SetValue("ScreensaverTime", value); }
        public bool SendStats { get => GetBool("SendStats", false); set => SetValue("SendStats", value); }
        public bool ShellEnabled { get => GetBool("ShellEnabled", false); set => SetValue("ShellEnabled", value); }
        public bool ShowAnimated { get => GetBool("ShowAnimated", true); set => SetValue("ShowAnimated", value); }
        public bool ShowCopyright { get => GetBool("ShowCopyright", false); set => SetValue("ShowCopyright", value); }
        public bool ShowDate { get => GetBool("ShowDate", false); set => SetValue("ShowDate", value); }
        public bool ShowMenuName { get => GetBool("ShowMenuName", false); set => SetValue("ShowMenuName", value); }
        public bool ShowSeconds { get => GetBool("ShowSeconds", false); set => SetValue("ShowSeconds", value); }
        public bool ShowStopLogo { get => GetBool("ShowStopLogo", true); set => SetValue("ShowStopLogo", value); }
        public bool ShowTaskBar { get => GetBool("ShowTaskBar", false); set => SetValue("ShowTaskBar", value); }
        public bool ShowTime { get => GetBool("ShowTime", false); set => SetValue("ShowTime", value); }
        public bool ShowTitle { get => GetBool("ShowTitle", true); set => SetValue("ShowTitle", value); }
        public bool ShowUpdateMessage { get => GetBool("ShowUpdateMessage", true); set => SetValue("ShowUpdateMessage", value); }
        public bool ShowUpdateResult { get => GetBool("ShowUpdateResult", false); set => SetValue("ShowUpdateResult", value); }
        public bool ShuffleItems { get => GetBool("ShuffleItems", false); set => SetValue("ShuffleItems", value); }
        public bool ShutDownCodeVisible { get => GetBool("ShutDownCodeVisible", false); set => SetValue("ShutDownCodeVisible", value); }
        public bool ShutDownVisible { get => GetBool("ShutDownVisible", false); set => SetValue("ShutDownVisible", value); }
        public string ShutdownPinCode { get => GetString("ShutdownPinCode", ""); set => SetValue("ShutdownPinCode", value); }
        public bool SideStopLogo { get => GetBool("SideStopLogo", false); set => SetValue("SideStopLogo", value); }
        public bool SkipIdle { get => GetBool("SkipIdle", false); set => SetValue("SkipIdle", value); }
        public bool SkipRemovePreLicenseContent { get => GetBool("SkipRemovePreLicenseContent", false); set => SetValue("SkipRemovePreLicenseContent", value); }
        public bool SortItems { get => GetBool("SortItems", false); set => SetValue("SortItems", value); }
        public string StatPinCode { get => GetString("StatPinCode", ""); set => SetValue("StatPinCode", value); }
        public bool StayOnTop { get => GetBool("StayOnTop", true); set => SetValue("StayOnTop", value); }
        public int StopCount { get => GetInt("StopCount", 1); set => SetValue("StopCount", value); }
        public double StopLogoMargin { get => GetDouble("StopLogoMargin", 0); set => SetValue("StopLogoMargin", value); }
        public double StopLogoOpacity { get => GetDouble("StopLogoOpacity", 1); set => SetValue("StopLogoOpacity", value); }
        public int StopLogoSize { get => GetInt("StopLogoSize", 200); set => SetValue("StopLogoSize", value); }
        public bool StretchIcon { get => GetBool("StretchIcon", false); set => SetValue("StretchIcon", value); }
        public bool SwapScreen { get => GetBool("SwapScreen", false); set => SetValue("SwapScreen", value); }
        public bool SwitchBackVisible { get => GetBool("SwitchBackVisible", false); set => SetValue("SwitchBackVisible", value); }
        public bool SystemInfo { get => GetBool("SystemInfo", false); set => SetValue("SystemInfo", value); }
        public bool TestUpdate { get => GetBool("TestUpdate", false); set => SetValue("TestUpdate", value); }
        public string TextAlignment { get => GetString("TextAlignment", "Center"); set => SetValue("TextAlignment", value); }
        public double TextMargin { get => GetDouble("TextMargin", 0); set => SetValue("TextMargin", value); }
        public Color TextOutlineColor { get => GetColor("TextOutlineColor", "#FF000000"); set => SetValue("TextOutlineColor", value); }
        public double TextOutlineSize { get => GetDouble("TextOutlineSize", 0); set => SetValue("TextOutlineSize", value); }
        public bool ThreeSixtyInterface { get => GetBool("ThreeSixtyInterface", false); set => SetValue("ThreeSixtyInterface", value); }
        public bool ToggleBlueTooth { get => GetBool("ToggleBlueTooth", false); set => SetValue("ToggleBlueTooth", value); }
        public double TranquilLogoOpacity { get => GetDouble("TranquilLogoOpacity", 0.3); set => SetValue("TranquilLogoOpacity", value); }
        public bool TranquilLogos { get => GetBool("TranquilLogos", false); set => SetValue("TranquilLogos", value); }
        public bool TranquilModeVisible { get => GetBool("TranquilModeVisible", false); set => SetValue("TranquilModeVisible", value); }
        public bool UseCamera { get => GetBool("UseCamera", false); set => SetValue("UseCamera", value); }
        public bool UseTranquilMode { get => GetBool("UseTranquilMode", false); set => SetValue("UseTranquilMode", value); }
        public bool ViewMakerEnabled { get => GetBool("ViewMakerEnabled", false); set => SetValue("ViewMakerEnabled", value); }
        // Volume is set on the sound device's scale 0..1 and read on the slider's scale 0..100.
        public float Volume { get => GetFloat("Volume", 50f); set => SetValue("Volume", value * 100); }
        public Color VolumeBackgroundColor { get => GetColor("VolumeBackgroundColor", "#80000000"); set => SetValue("VolumeBackgroundColor", value); }
        public string VolumePinCode { get => GetString("VolumePinCode", ""); set => SetValue("VolumePinCode", value); }
        public bool VolumeVisible { get => GetBool("VolumeVisible", false); set => SetValue("VolumeVisible", value); }
        public bool WebButtonVisible { get => GetBool("WebButtonVisible", false); set => SetValue("WebButtonVisible", value); }
        public bool WebEnabled { get => GetBool("WebEnabled", false); set => SetValue("WebEnabled", value); }
        public string WebPinCode { get => GetString("WebPinCode", ""); set => SetValue("WebPinCode", value); }
        public string WebStartUrl { get => GetString("WebStartUrl", ""); set => SetValue("WebStartUrl", value); }
        public bool WebViewStart { get => GetBool("WebViewStart", false); set => SetValue("WebViewStart", value); }
        public bool ZentaTraEnabled { get => GetBool("ZentaTraEnabled", false); set => SetValue("ZentaTraEnabled", value); }
        public string ZentaTraPinCode { get => GetString("ZentaTraPinCode", ""); set => SetValue("ZentaTraPinCode", value); }

        public string Action(int index) => GetString("Action", "", Item(ndLogo, index));
        public string LogoBackgroundColor(int index) => GetString("LogoBackgroundColor", "#00000000", Item(ndLogo, index));
        public bool LogoDoubleSided(int index) => GetBool("LogoDoubleSided", false, Item(ndLogo, index));
        public string LogoFont(int index) => GetString("LogoFont", "Segoe UI", Item(ndLogo, index));
        public string LogoFontColor(int index) => GetString("LogoFontColor", "#FFFFFFFF", Item(ndLogo, index));
        public string LogoFontWeight(int index) => GetString("LogoFontWeight", "Normal", Item(ndLogo, index));
        public int LogoImageAngle(int index) => GetInt("LogoImageAngle", 0, Item(ndLogo, index));
        public string LogoImageFileName(int index) => GetString("LogoImageFileName", "", Item(ndLogo, index));
        public double LogoImageOpacity(int index) => GetDouble("LogoImageOpacity", 1, Item(ndLogo, index));
        public double LogoImageRotateTime(int index) => GetDouble("LogoImageRotateTime", 0, Item(ndLogo, index));
        public int LogoImageSize(int index) => GetInt("LogoImageSize", 200, Item(ndLogo, index));
        public int LogoImageX(int index) => GetInt("LogoImageX", 0, Item(ndLogo, index));
        public int LogoImageY(int index) => GetInt("LogoImageY", 0, Item(ndLogo, index));
        public bool LogoOnTop(int index) => GetBool("LogoOnTop", false, Item(ndLogo, index));
        public bool LogoShadow(int index) => GetBool("LogoShadow", false, Item(ndLogo, index));
        public double LogoShadowOpacity(int index) => GetDouble("LogoShadowOpacity", 0.5, Item(ndLogo, index));
        public string LogoText(int index) => GetString("LogoText", "", Item(ndLogo, index));
        public double LogoTextSpacing(int index) => GetDouble("LogoTextSpacing", 0, Item(ndLogo, index));
        public bool NeedsCamera(int index) => GetBool("NeedsCamera", false, Item(ndLogo, index));
        public bool NeedsInternet(int index) => GetBool("NeedsInternet", false, Item(ndLogo, index));
        public bool SkipCheck(int index) => GetBool("SkipCheck", false, Item(ndLogo, index));

        public int LayoutImageAngle(int index) => GetInt("LayoutImageAngle", 0, Item(ndLayoutImage, index));
        public string LayoutImageFileName(int index) => GetString("LayoutImageFileName", "", Item(ndLayoutImage, index));
        public double LayoutImageOpacity(int index) => GetDouble("LayoutImageOpacity", 1, Item(ndLayoutImage, index));
        public double LayoutImageRotateTime(int index) => GetDouble("LayoutImageRotateTime", 0, Item(ndLayoutImage, index));
        public int LayoutImageSize(int index) => GetInt("LayoutImageSize", 200, Item(ndLayoutImage, index));
        public string LayoutImageText(int index) => GetString("LayoutImageText", "", Item(ndLayoutImage, index));
        public int LayoutImageX(int index) => GetInt("LayoutImageX", 0, Item(ndLayoutImage, index));
        public int LayoutImageY(int index) => GetInt("LayoutImageY", 0, Item(ndLayoutImage, index));
        public string LayoutVideoFileName(int index) => GetString("LayoutVideoFileName", "", Item(ndLayoutImage, index));

        public int LayoutItemTextMargin(int index) => GetInt("LayoutItemTextMargin", 0, Item(ndLayoutImage, index));
        public double LayoutItemAngle(string appName, int index) => GetDouble("LayoutItemAngle", 0, LayoutItem(appName, index));
        public string LayoutItemEndIcon(string appName, int index) => GetString("LayoutItemEndIcon", "", LayoutItem(appName, index));
        public int LayoutItemHeight(string appName, int index) => GetInt("LayoutItemHeight", 200, LayoutItem(appName, index));
        public int LayoutItemMargin(string appName, int index) => GetInt("LayoutItemMargin", 0, LayoutItem(appName, index));
        public double LayoutItemOpacity(string appName, int index) => GetDouble("LayoutItemOpacity", 1, LayoutItem(appName, index));
        public string LayoutItemShape(string appName, int index) => GetString("LayoutItemShape", "", LayoutItem(appName, index));
        public string LayoutItemStartIcon(string appName, int index) => GetString("LayoutItemStartIcon", "", LayoutItem(appName, index));
        public string LayoutItemTag(string appName, int index) => GetString("LayoutItemTag", "", LayoutItem(appName, index));
        public double LayoutItemTextMargin(string appName, int index) => GetDouble("LayoutItemTextMargin", 0, LayoutItem(appName, index));
        public bool LayoutItemTitle(string appName, int index) => GetBool("LayoutItemTitle", true, LayoutItem(appName, index));
        public int LayoutItemWidth(string appName, int index) => GetInt("LayoutItemWidth", 200, LayoutItem(appName, index));
        public double LayoutItemX(string appName, int index) => GetDouble("LayoutItemX", 0, LayoutItem(appName, index));
        public double LayoutItemY(string appName, int index) => GetDouble("LayoutItemY", 0, LayoutItem(appName, index));

        public string ConfigPath() => FilePath;

        /// <summary>
        /// The logos and layout images are child nodes of Menu, one per item; these give their
        /// count.
        /// </summary>
        public int GetLogos() => _doc.DocumentElement.GetElementsByTagName(ndLogo).Count;

        public int GetLayoutImages() => _doc.DocumentElement.GetElementsByTagName(ndLayoutImage).Count;

        public bool HasLayout() => _doc.DocumentElement.GetElementsByTagName(ndLayoutItem).Count > 0;

        /// <summary>
        /// HiddenApps holds the hidden app names separated by ";".
        /// </summary>
        public bool IsAppHidden(string appName) => GetString(attHiddenApps, "").Split(';').Contains(appName);

        public void AddHiddenApp(string appName, bool save)
        {
            if (!IsAppHidden(appName)) SetValue(attHiddenApps, GetString(attHiddenApps, "").Trim(';') + ";" + appName);
            if (save) SaveXMLSettings();
        }

        public void RemoveHiddenApp(string appName, bool save)
        {
            SetValue(attHiddenApps, string.Join(";", GetString(attHiddenApps, "").Split(';').Where(x => x != appName)));
            if (save) SaveXMLSettings();
        }

        /// <summary>
        /// The demo state is held in Key (the day count) and Camera; removing it clears both.
        /// </summary>
        public void RemoveDemo()
        {
            _doc.DocumentElement.RemoveAttribute("Key");
            _doc.DocumentElement.RemoveAttribute("Camera");
            SaveXMLConfig();
        }

        public bool SaveXMLConfig() => SaveXMLSettings();

        /// <summary>
        /// Saves to the given path, or to the file that was read when the path is empty.
        /// </summary>
        public bool SaveXMLSettings(string path = "")
        {
            try
            {
                _doc.Save(string.IsNullOrEmpty(path) ? FilePath : path);
                return true;
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(828, ex);
                return false;
            }
        }

        private XmlElement Item(string nodeName, int index)
        {
            return _doc.DocumentElement.GetElementsByTagName(nodeName)[index] as XmlElement;
        }

        /// <summary>
        /// The layout item of an app is the LayoutItem node with its Name, else the one at its index.
        /// </summary>
        private XmlElement LayoutItem(string appName, int index)
        {
            return _doc.DocumentElement.GetElementsByTagName(ndLayoutItem).OfType<XmlElement>()
                .FirstOrDefault(x => x.GetAttribute(attName) == appName) ?? Item(ndLayoutItem, index);
        }

        private string GetString(string attName, string defValue, XmlElement node = null)
        {
            string value = (node ?? _doc.DocumentElement).GetAttribute(attName);
            return value != string.Empty ? value : defValue;
        }

        private bool GetBool(string attName, bool defValue, XmlElement node = null)
        {
            return bool.TryParse(GetString(attName, "", node), out bool value) ? value : defValue;
        }

        private int GetInt(string attName, int defValue, XmlElement node = null)
        {
            return int.TryParse(GetString(attName, "", node), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defValue;
        }

        private double GetDouble(string attName, double defValue, XmlElement node = null)
        {
            return double.TryParse(GetString(attName, "", node), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : defValue;
        }

        private float GetFloat(string attName, float defValue, XmlElement node = null)
        {
            return (float)GetDouble(attName, defValue, node);
        }

        private Color GetColor(string attName, string defValue, XmlElement node = null)
        {
            try
            {
                return (Color)ColorConverter.ConvertFromString(GetString(attName, defValue, node));
            }
            catch (FormatException)
            {
                return (Color)ColorConverter.ConvertFromString(defValue);
            }
        }

        private void SetValue(string attName, object value)
        {
            _doc.DocumentElement.SetAttribute(attName, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}

/*
 * Holds plain data for the app list: a pair of string lists that Reset replaces together, a record
 * that ties a name, a config and a type string to the UI element showing it, and the fixed set of
 * app type strings. The Type field is free text, and nothing here checks it against AppTypes or
 * TypeList.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxnoDex
{
    internal class AppDataSet
    {
        public List<string> NameList;
        public List<string> ConfigList;

        public AppDataSet()
        {
            NameList = new List<string>();
            ConfigList = new List<string>();
        }

        /// <summary>
        /// Assigns new empty lists rather than clearing the old ones, so a caller that still holds
        /// a previous list keeps its contents.
        /// </summary>
        public void Reset()
        {
            NameList = new List<string>();
            ConfigList = new List<string>();
        }
    }

    internal class AppData
    {
        public string Name;
        public string Config;
        public string Type;
        public UIElement ListItem;
    }

    public static class AppTypes
    {
        public const string none = "None";
        public const string zentatra = "ZentaTra";
        public const string extrazentatra = "_ZentaTra";
        public const string pdfview = "PdfView";
        public const string slideview = "SlideView";

        public const string videoview = "VideoView";
        public const string webview = "WebView";
        public const string memory = "Memory";
        public const string combigame = "CombiGame";
        public const string mapview = "MapView";
        public const string menu = "IxnoDex";

        /// <summary>
        /// Holds the string values, not the constant names, and leaves out the _ZentaTra variant.
        /// </summary>
        public static List<string> TypeList = new List<string>
        {
            "None",
            "ZentaTra",
            "PdfView",
            "SlideView",
            "VideoView",
            "WebView",
            "Memory",
            "CombiGame",
            "MapView",
            "IxnoDex"
        };
    }
}

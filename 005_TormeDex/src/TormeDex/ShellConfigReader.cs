/*
 * Reads the shell's XML config and a sibling ShellSettings.xml, and serves version info, UI
 * translations and typed display options from them. The constructor loads both documents only when
 * the config file exists. It takes the translation language from
 * MainWindow.menuconfig.PackageCountry, so that object must already be set. Options are attributes
 * of the root element, and each getter checks the config root and then the settings root, so
 * ShellSettings.xml overrides the config, which overrides the constant default. Setters write only
 * to the config document.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Obraro;


namespace TormeDex
{
    public class ShellConfigReader
    {
        /// <summary>
        /// GetNodeValue's XPath paths start at this root name, and ReadLanguage uses the same name
        /// as a literal.
        /// </summary>
        private const string ndConfig = "languages";
        private const string ndVersion = "Version";
        public const string ndConsole = "enableConsolewindow";
        private const string ndWebPage = "homePageBrowser";
        
        /// <summary>
        /// Attribute names read from the root element, each paired with the default used when
        /// neither document sets it.
        /// </summary>
        private const string attShellButtonBoxWidth = "ShellButtonBoxWidth";
        private const int defShellButtonBoxWidth = 50;
        private const string attShowVideoCall = "ShowVideoCall";
        private const bool defShowVideoCall = false;
        private const string attShowRotateButton = "ShowRotateButton";
        private const bool defShowRotateButton = false;
        private const string attRotateWindows = "RotateWindows";
        private const bool defRotateWindows = false;
        private const string attShowCloseButton = "ShowCloseButton";
        private const bool defShowCloseButton = true;
        private const string attMenuIconImage = "MenuIconImage";
        private const string defMenuIconImage = "";
        private const string attCloseIconImage = "MenuCloseImage";
        private const string defCloseIconImage = "";
        private const string attBackgroundColor = "BackgroundColor";
        private const string defBackgroundColor = "#38701b";
  
        
        /// <summary>
        /// Holds the shell config and receives every setter, while _settings holds
        /// ShellSettings.xml and is only read.
        /// </summary>
        private readonly XmlDocument _doc;
        private XmlDocument _settings;
        private string _shellConfigPath;
        private string _shellSettingsPath;
        private string _baseDir;
        private const string _shellSettingsFileName = "ShellSettings.xml";

        private string selLanguage;

        private Dictionary<string, string> dictionary;

        
        /// <summary>
        /// If the file does not exist, nothing is loaded: both documents stay empty and the
        /// translation dictionary stays null. Getters then return their defaults, and Translate
        /// reports code 904 and returns its default.
        /// </summary>
        public ShellConfigReader(string ShellConfigPath)
        {
      
            _doc = new XmlDocument();
            _settings = new XmlDocument();

            if (File.Exists(ShellConfigPath))
            {
                FilePath = ShellConfigPath;
                _shellConfigPath = ShellConfigPath;
                _baseDir = Path.GetDirectoryName(_shellConfigPath);
                _shellSettingsPath = Path.Combine(_baseDir, _shellSettingsFileName);
                selLanguage = MainWindow.menuconfig.PackageCountry;
                
                LoadXmlFile(_doc, _shellConfigPath);
                ReadLanguage();
                // ShellSettings.xml is looked for in the config file's folder. When it is missing,
                // _settings stays empty and only the config and the defaults apply.
                LoadXmlFile(_settings, _shellSettingsPath);
            }

        }
        
        public string FilePath
        {
            get => _shellConfigPath;
            set => _shellConfigPath = value;
        }


        /// <summary>
        /// Fills wDoc from fPath only when the file exists and is non-empty. A parse error is
        /// reported as code 821 tagged '(2)' with the file's full text, and any other failure as
        /// 821 tagged '(3)'.
        /// </summary>
        private void LoadXmlFile(XmlDocument wDoc, string fPath)
        {
            string xmlString = "";
            try
            {
                // load xmlstring from file
                if (File.Exists(fPath) && Utils.FileSize(fPath) > 0)
                {
                    xmlString = LoadXmlString(fPath);

                    // load xml from string
                    if (xmlString != string.Empty)
                    {
                        try
                        {
                            wDoc.LoadXml(xmlString);
                        }
                        catch (Exception e)
                        {
                            if (string.IsNullOrWhiteSpace(xmlString)) xmlString = "~empty string~";
                            BugReporter.ReportBug(821, "(2) (" + fPath + ") - xml:" + xmlString, e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(821, "(3) (" + fPath + ") - xml:" + xmlString, e);
            }

        }


        /// <summary>
        /// Reads the whole file as text while other processes may keep it open. On error it reports
        /// code 238 and returns ''.
        /// </summary>
        private string LoadXmlString(string xmlPath)
        {
            string xmlString = "";
            try
            {
                using (FileStream stream = new FileStream(xmlPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        xmlString = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex )
            {
                BugReporter.ReportBug(238, xmlPath, ex);
            }
            return xmlString;
        }


        public string ConfigPath()
        {
            return _shellConfigPath;
        }

        /// <summary>
        /// Returns the inner text of the first node matching xPath in the config document, or ''
        /// when nothing matches or the XPath is invalid.
        /// </summary>
        private string GetNodeValue(string xPath)
        {
            string res = "";
            try
            {
                XmlNode xnode = _doc.SelectSingleNode(xPath);
                if (xnode != null) res = xnode.InnerText;
            }
            catch
            {
            }
            return res;
        }

        public string Version
        {
            get { return GetNodeValue(ndConfig + "/" + ndVersion); }
        }

        public string EnableConsoleWindow
        {
            get { return GetNodeValue(ndConfig + "/" + ndConsole); }
        }

        public string WebPage
        {
            get { return GetNodeValue(ndConfig + "/" + ndWebPage); }
        }

        /// <summary>
        /// Expects languages/&lt;language&gt;/&lt;group&gt;/&lt;key&gt;. The groups are flattened
        /// into one dictionary, and the first group holding a key name wins. If the language node
        /// is missing, or the menu config names no language, the dictionary stays empty and every
        /// Translate call returns its default.
        /// </summary>
        private void ReadLanguage()
        {
            // Recreated on each call, so an earlier table is dropped even when no language is
            // found.
            dictionary = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(selLanguage)) return;
            string path = "languages/" + selLanguage;
            
            XmlNode xnode = _doc.SelectSingleNode(path);
            if (xnode == null) return;
            XmlNodeList childs = xnode.ChildNodes;

            foreach (XmlNode child in childs)
            {
                XmlNodeList grandchilds = child.ChildNodes;
                foreach (XmlNode grandchild in grandchilds)
                {
                    if (!dictionary.ContainsKey(grandchild.Name))
                    {
                        // InnerText joins the text of any nested elements into the translation.
                        string key = grandchild.InnerText;
                        dictionary.Add(grandchild.Name, key);
                    }
                }
            }
        }

        /// <summary>
        /// A result ending in ':' gets one trailing space, so 'Name:' becomes 'Name: '. A null def
        /// with an unknown key, or a table that was never loaded, throws inside the try. That case
        /// is reported as code 904 and def is returned.
        /// </summary>
        public string Translate(string key, string def)
        {
            string result = def;
            try
            {
                if (dictionary.ContainsKey(key)) result = dictionary[key];
                if (result.EndsWith(":")) result = result + " ";
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(904, key, e);
            }
            return result;
        }

        /// <summary>
        /// A default that is not a string becomes null, so an unknown key returns null after a 904
        /// report.
        /// </summary>
        public string Translate(string key, object obj)
        {
            return Translate(key, obj as string);
        }

        /// <summary>
        /// Matches the exact type only, so subclasses of Label, TextBox or TextBlock fall through
        /// and just print their type name. The element's current text serves as the default.
        /// </summary>
        public void Translate(UIElement el, string key)
        {
            Type type = el.GetType();

            if (type == typeof(Label)) (el as Label).Content = Translate(key, (el as Label).Content as string);
            else if (type == typeof(TextBox)) (el as TextBox).Text = Translate(key, (el as TextBox).Text);
            else if (type == typeof(TextBlock)) (el as TextBlock).Text = Translate(key, (el as TextBlock).Text);
            else Console.WriteLine(type.Name);
        }

        public int ShellButtonBoxWidth 
        {
            get => GetInt(attShellButtonBoxWidth, defShellButtonBoxWidth);
            set => SetInt(attShellButtonBoxWidth, value);
        }        
        
        public bool ShowVideoCall
        {
            get => GetBool(attShowVideoCall, defShowVideoCall);
            set => SetBool(attShowVideoCall, value);
        }   
        public bool ShowRotateButton
        {
            get => GetBool(attShowRotateButton, defShowRotateButton);
            set => SetBool(attShowRotateButton, value);
        }   
        public bool RotateWindows
        {
            get => GetBool(attRotateWindows, defRotateWindows);
            set => SetBool(attRotateWindows, value);
        }   
        public bool ShowCloseButton
        {
            get => GetBool(attShowCloseButton, defShowCloseButton);
            set => SetBool(attShowCloseButton, value);
        }      
        
        public string MenuIconImage
        {
            get => GetString(attMenuIconImage, defMenuIconImage);
            set => SetString(attMenuIconImage, value);
        } 
        
        public string CloseIconImage
        {
            get => GetString(attCloseIconImage, defCloseIconImage);
            set => SetString(attCloseIconImage, value);
        }
        
        public string BackgroundColor
        {
            get => GetString(attBackgroundColor, defBackgroundColor);
            set => SetString(attBackgroundColor, value);
        }        


        
    /// <summary>
    /// attName may list several names separated by '|' or ','. Every name is checked and the last
    /// one with a non-empty value wins: for 'A|B' with both set, B's value is returned. A null
    /// element gives ''.
    /// </summary>
    private string GetAttribute(XmlElement e, string attName)
    {
        if (e != null)
        {
            string res =  "";
            
            string[] names = attName.Split('|',',');
            
            foreach (string name in names)
            {
                if (e.GetAttribute(name) != string.Empty)
                {
                    res = e.GetAttribute(name);
                }
            }
            return res;
        }
        else
        {
            return "";
        }
    }
    
    private void SetAttribute(XmlElement e, string attName, string Value)
    {
        if (e != null)
        {
            e.SetAttribute(AttributeName(attName), Value);
        }
    }
    
    /// <summary>
    /// Writes go to the last '|' alias only, so 'A|B' is saved as B; commas are not split here.
    /// </summary>
    private string AttributeName(string attName)
    {
        string res = attName;
        if (attName.Contains("|"))
        {
            string[] names = attName.Split('|');
            res = names[names.Length-1];
        }
        return res;
    }

    private string GetString(string attName, string defValue, XmlDocument xmlDoc )
    {
        string outputString = GetAttribute(xmlDoc.DocumentElement, attName);
        if (outputString != string.Empty)
        {
            return outputString;
        }
        else
        {
            return defValue;
        }
    }
    
    private string GetString(string attName, string defValue)
    {
        // The config result becomes the default for the settings lookup. Example: BackgroundColor
        // unset in the config and '#000000' in the settings gives '#000000', and unset in both
        // gives '#38701b'.
        return GetString(attName, GetString(attName, defValue, _doc),_settings);
    }

    /// <summary>
    /// With no document given, the value is written to the shell config. A value in
    /// ShellSettings.xml still overrides it on the next read.
    /// </summary>
    private void SetString(string attName, string Value, XmlDocument xmlDoc = null)
    {
        if (xmlDoc == null)
        {
            xmlDoc = _doc;
        }
        SetAttribute(xmlDoc.DocumentElement, attName, Value);
    }
    
    
    
    
    /// <summary>
    /// A 'w' anywhere in the value means a percentage of MainWindow.screenWidth, otherwise an 'h'
    /// means screenHeight, and each such letter is removed before parsing. For example, '10w' on a
    /// 1920 px screen gives 192. Those branches use double.Parse, so an unparsable number throws
    /// out of the getter. A plain value uses TryParse and falls back to defValue. The result is
    /// truncated toward zero, so '12.7' gives 12.
    /// </summary>
    private int GetInt(string attName, int defValue, XmlDocument xmlDoc)
    {
        string outputString = GetAttribute(xmlDoc.DocumentElement, attName);
        if (!string.IsNullOrWhiteSpace(outputString))
        {
            double result = defValue;
            if (outputString.Contains("w"))
            {
                outputString = outputString.Replace("w", "");
                result = MainWindow.screenWidth * double.Parse(outputString, NumberStyles.Any, CultureInfo.InvariantCulture)/100.0;
            }
            else if (outputString.Contains("h"))
            {
                outputString = outputString.Replace("h", "");
                result = MainWindow.screenHeight * double.Parse(outputString, NumberStyles.Any, CultureInfo.InvariantCulture) / 100.0;
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(outputString))
                {
                    if (!double.TryParse(outputString, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                    {
                        result = defValue;
                    }                    
                }
            }
            return (int) result;
        }
        else
        {
            return defValue;
        }
    }
    
    private int GetInt(string attName, int defValue)
    {
        // Same config-then-settings chain as GetString.
        return GetInt(attName, GetInt(attName, defValue, _doc),_settings);
    }
    
    private void SetInt(string attName, int Value, XmlDocument xmlDoc = null)
    {
        if (xmlDoc == null)
        {
            xmlDoc = _doc;
        }
        SetAttribute(xmlDoc.DocumentElement, attName, Value.ToString());
    }
    
    
    /// <summary>
    /// Convert.ToBoolean accepts 'true' or 'false' in any case. Anything else, such as '1', is
    /// reported as code 111 and the default is used.
    /// </summary>
    private bool GetBool(string attName, bool defValue, XmlDocument xmlDoc)
    {
        string outputString = GetAttribute(xmlDoc.DocumentElement, attName);
        if (!string.IsNullOrWhiteSpace(outputString))
        {
            try
            {
                return Convert.ToBoolean(outputString);
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(111, outputString, e);
                return defValue;
            }

        }
        else
        {
            return defValue;
        }
    }
    
    private bool GetBool(string attName, bool defValue)
    {
        return GetBool(attName, GetBool(attName, defValue, _doc),_settings);
    }
    
    private void SetBool(string attName, bool Value, XmlDocument xmlDoc = null)
    {
        if (xmlDoc == null)
        {
            xmlDoc = _doc;
        }
        SetAttribute(xmlDoc.DocumentElement, attName, Value.ToString());
    }


    }
}

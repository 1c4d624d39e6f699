using System.IO;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// The menu's configuration file, MenuConfig.xml, with the root node Menu. Each member reads the
    /// root attribute of its own name and gives its default when the file or the attribute is
    /// missing.
    /// </summary>
    public class ConfigReader
    {
        private const string ndMenu = "Menu";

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

        private string GetString(string attName, string defValue)
        {
            string value = _doc.DocumentElement.GetAttribute(attName);
            return value != string.Empty ? value : defValue;
        }
    }
}

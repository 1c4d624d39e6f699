using System.Collections.Generic;
using System.Xml.Linq;

namespace ObmeVia
{ // start van namespace

    /// <summary>
    /// Antwoord op de online update-query: het bevat de beschikbare versies en hun grootte
    /// </summary>
    public class XmlQryOnlineUpdateInfo : XmlFileBase
    {
        public const string ndVersionNr   = "versionNr";
        public const string atSize = "size";

        // xml format             example:       value:
        // versionNr     1.0.9-final    string // NoL versionNr: 2.9.3-NL-final   } where element value is version number including suffix, and possibly suffix added
        // size            71           KB        = estimated size of the application package at the target device // optional attribute


        List<string> _versions = new List<string>();
        /// <summary>
        /// Sizes and versions are only ever added together, so the same index refers to the same
        /// entry in both lists.
        /// </summary>
        List<int> _sizes = new List<int>();

        //===================================================================================
        public XmlQryOnlineUpdateInfo(string filePath, XDocument doc) : base(filePath, doc)
        //===================================================================================
        {
            XElement root = RootNode;
            if (root != null)
            {
                foreach (XElement xVersie in root.Elements(ndVersionNr))
                { 
                    // Entries with an empty or invalid version are skipped entirely, so Count only
                    // counts usable versions.
                    if (!string.IsNullOrEmpty(xVersie.Value))
                    {
                        string version = xVersie.Value;
                        if (VersionHelper.IsVersion(version))
                        {
                           // The size in KB is parsed as a number and truncated. For example,
                           // "71.9" gives 71, and a missing size gives -1.
                           int size = (int)GetDoubleAttribute(xVersie, atSize, -1);
                            _sizes.Add(size);
                            _versions.Add(version);
                        }
                    }
                }
            }
        }

        public int Count => _versions.Count;


        //===================================================================================
        public string Version(int index)
        //===================================================================================
        {
            // An index out of range gives an empty string rather than an exception.
            return Lib.GetItemFromIndex(_versions, index, string.Empty);
        }

        //===================================================================================
        public int Size(int index)
        //===================================================================================
        {
            // An index out of range gives -1, the same value as a missing size attribute.
            return Lib.GetItemFromIndex(_sizes, index, -1);
        }



                //=====================================================================================
                public static XmlQryOnlineUpdateInfo Create(string xml)
                //=====================================================================================
                {
                    return DoCreateFromXml<XmlQryOnlineUpdateInfo>(xml);
                }

        #region static



        #endregion static
    }
} // end of namespace

/*
 * Builds an XML summary of checked executables: a root element stamped with a check date, plus one
 * Executable child for each registered file carrying its flags, version, path and check directory
 * name. Create makes the empty document and sets the date, RegisterExe appends entries, and
 * GetLogCount counts the entries that have a check directory.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
    public class XmlCheckMasterFile : XmlFileBase
    {
        public const string ndRoot = "CheckSummary";

        public const string attCheckDate = "CheckDate";

        public const string ndExecutable = "Executable";
        public const string attPath = "Path";
        public const string attFileName = "FileName";
        public const string attHasSilentCheck = "HasSilentCheck";
        public const string attHasCheck = "HasCheck";
        public const string attIsPacked = "IsPacked";
        public const string attVersion = "Version";
        public const string attCheckDirName = "CheckDirName";

        public XmlCheckMasterFile(string filePath, XDocument doc)
            : base(filePath, doc)
        { }

        public XElement NodeRoot
        {
            get { return RootNode; }
        }

        /// <summary>
        /// Each call appends a new element without looking for an existing one, so registering the
        /// same path twice gives two entries. FileName is taken from the path, e.g.
        /// "C:\tools\a.exe" gives "a.exe".
        /// </summary>
        public void RegisterExe(string path, bool hasSilentCheck, bool hasCheck, bool isPacked, string version, string checkDir)
        {
            XElement nd = new XElement(ndExecutable);
            SetBoolAttribute(nd, attHasSilentCheck, hasSilentCheck);
            SetBoolAttribute(nd, attHasCheck, hasCheck);
            SetBoolAttribute(nd, attIsPacked, isPacked);
            SetStringAttribute(nd, attFileName, System.IO.Path.GetFileName(path));
            SetStringAttribute(nd, attVersion, version);
            SetStringAttribute(nd, attPath, path);
            SetStringAttribute(nd, attCheckDirName, checkDir);
            NodeRoot.Add(nd);
        }

        public int GetLogCount()
        {
            // A missing CheckDirName attribute reads as the empty default, so only entries
            // registered with a non-empty checkDir are counted.
            return RootNode.Elements(ndExecutable).Where(x => GetStringAttribute(x, attCheckDirName, string.Empty) != string.Empty).Count();
        }

        public static XmlCheckMasterFile Create(string filePath)
        {
            XmlCheckMasterFile xml = DoCreateEmpty<XmlCheckMasterFile>(ndRoot, filePath);
            // When DoCreateEmpty returns null, no date is set and null goes back to the caller.
            if (xml != null)
            {
                xml.NodeRoot.SetAttributeValue(attCheckDate, Lib.GetDateTimeString());
            }

            return xml;
        }
    }
}

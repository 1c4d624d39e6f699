/*
 * Keeps a list of exclusion rules as ExcludeItem elements under an ExcludeList root, each holding
 * a path and the IsFile and CanBeAnywhere flags. AddCheck and AddChecks write rules into the
 * document, and GetChecks turns them back into ExcludeCheck objects. Read loads an existing file,
 * and CheckExcludeList uses Read and GetChecks to decide whether a file holds a usable list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace ObmeVia
{
    public class XmlExcludeList : XmlFileBase
    {
        public const string ndRoot = "ExcludeList";

        public const string ndExcludeItem = "ExcludeItem";
        public const string atPath = "Path";
        public const string atIsFile = "IsFile";
        public const string atCanBeAnywhere = "CanBeAnywhere";

        public XmlExcludeList(string filePath, XDocument doc)
            : base(filePath, doc)
        {}

        public XElement NodeRoot
        {
            get { return RootNode; }
        }

        /// <summary>
        /// A null list adds nothing. Rules are appended in order with no check for duplicates.
        /// </summary>
        public void AddChecks(IEnumerable<ExcludeCheck> list)
        {
            if (list != null)
            {
                foreach (ExcludeCheck check in list)
                {
                    AddCheck(check.MatchString, check.IsFile, check.CanBeAnywhere);
                }
            }
        }

        /// <summary>
        /// Returns the new element so the caller can change it after it has been attached to the
        /// root.
        /// </summary>
        public XElement AddCheck(string path, bool isFile, bool canBeAnywhere)
        {
            XElement child = new XElement(ndExcludeItem);
            SetStringAttribute(child, atPath, path);
            SetBoolAttribute(child, atIsFile, isFile);
            SetBoolAttribute(child, atCanBeAnywhere, canBeAnywhere);

            NodeRoot.Add(child);
            return child;
        }

        public List<ExcludeCheck> GetChecks()
        {
            List<ExcludeCheck> list = new List<ExcludeCheck>();

            List<XElement> figures = GetChildNodes(ndExcludeItem);
            foreach (XElement child in figures)
            {
                string path = GetStringAttribute(child, atPath, string.Empty);
                // A missing IsFile or CanBeAnywhere attribute reads as true, so an item with only
                // a Path becomes a file rule that can match anywhere.
                bool isFile = GetBoolAttribute(child, atIsFile, true);
                bool canBeAnywhere = GetBoolAttribute(child, atCanBeAnywhere, true);

                // Items with an empty or missing Path are dropped, so the result can hold fewer
                // rules than there are ExcludeItem elements.
                if (!string.IsNullOrEmpty(path))
                {
                    ExcludeCheck check = new ExcludeCheck(path, isFile, canBeAnywhere);
                    list.Add(check);
                }
            }

            return list;
        }

        public static bool CheckExcludeList(string path)
        {
            bool result = false;
            XmlExcludeList xml = Read(path);
            if (xml != null)
            {
                // True when at least one rule has a path, or when Lib.IsGelijk matches the root
                // element's own name against ExcludeItem. A readable file with neither gives
                // false, and so does a path that Read cannot load.
                result = xml.GetChecks().Count() > 0 || (xml.RootNode != null && Lib.IsGelijk(xml.RootNode.Name.LocalName, ndExcludeItem));
            }

            return result;
        }

        public static XmlExcludeList Read(string path, IBugUnit bugUnit = null)
        {
            XmlExcludeList xml = null;
            // A null or empty path, or one that names no existing file, returns null without
            // calling DoRead. bugUnit is passed on to DoRead unchanged.
            if ((!string.IsNullOrEmpty(path)) && File.Exists(path))
            {
                xml = DoRead<XmlExcludeList>(path, bugUnit);
            }
            return xml;
        }

        public static XmlExcludeList Create(string filePath)
        {
            XmlExcludeList xml = DoCreateEmpty<XmlExcludeList>(ndRoot, filePath);
            if (xml != null)
            {

            }

            return xml;
        }
    }
}

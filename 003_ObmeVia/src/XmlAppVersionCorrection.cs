/*
 * Keeps version corrections for apps in a VersionCorrections XML file. AddCorrection writes
 * Correction elements, or commented copies of them, with a new version derived from the minimum
 * version. GetCorrections reads the live elements back as AppVersionCorrection objects. IsValid
 * then decides whether a correction applies to an app's current version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
	/// <summary>
	/// Immutable record of one Correction element; every value is taken as read from its attribute,
	/// and a missing text attribute becomes an empty string.
	/// </summary>
	public class AppVersionCorrection 
	{
		public int Index { get; private set; }
		public string AppKey { get; private set; }
		public string AppName { get; private set; }
		public string CurVersion { get; private set; }
		public string NewVersion { get; private set; }
		public string MinVersion { get; private set; }
		public string TargetPath { get; private set; }

		public AppVersionCorrection(int index, string appKey, string appName, string curVersion, string newVersion, string minVersion, string targetPath)
		{
			Index = index;
			AppKey = appKey;
			AppName = appName;
			CurVersion = curVersion;
			NewVersion = newVersion;
			MinVersion = minVersion;
			TargetPath = targetPath;
		}

		public bool IsValid(string curVersion)
		{
			// A correction applies only when curVersion equals CurVersion, NewVersion is a version
			// according to VersionHelper, and either no MinVersion is set or NewVersion is higher
			// than it. Any failed check returns false.
			bool isValid = false;

			if (VersionHelper.VersionsAreEqual(curVersion, CurVersion))
			{
				if (VersionHelper.IsVersion(NewVersion))
				{
					isValid = string.IsNullOrEmpty(MinVersion) || VersionHelper.VersionIsHigher(NewVersion, MinVersion);
				}
			}
			return isValid;
		}
	}

	public class XmlAppVersionCorrection : XmlFileBase
    {
		#region Tags, Attributen en Waarden
		public const string ndRoot         = "VersionCorrections";

		public const string ndCorrection   = "Correction";
		public const string attIndex       = "Index";       //  String
		public const string attKey         = "AppKey";      //  String
		public const string attName        = "AppName";     //  String
		public const string attCurVersion  = "CurVersion";  //  String
		public const string attNewVersion  = "NewVersion";  //  String
		public const string attMinVersion  = "MinVersion";  //  String
		public const string attTargetPath  = "TargetPath";  //  String

		#endregion Tags, Attributen en Waarden

		public XmlAppVersionCorrection(string filePath, XDocument doc)
			: base(filePath, doc)
		{ }

        public bool HasCorrections()
        {
            // Nodes includes comments, so a file that holds only commented corrections reports
            // true while GetCorrections returns an empty list.
            return RootNode.Nodes().Count() > 0;
        }

		public List<AppVersionCorrection> GetCorrections()
		{
			List<AppVersionCorrection> correctionList = new List<AppVersionCorrection>();

			var correctionNodes = RootNode.Elements(ndCorrection);
			foreach (var node in correctionNodes)
			{
				// Index is written zero-padded, for example "007", and a missing one reads as -1.
				int index           = GetIntAttribute(node, attIndex, -1);
				string appKey       = GetStringAttribute(node, attKey, string.Empty);
				string appName      = GetStringAttribute(node, attName, string.Empty);
				string curVersion   = GetStringAttribute(node, attCurVersion, string.Empty);
				string newVersion   = GetStringAttribute(node, attNewVersion, string.Empty);
				string minVersion   = GetStringAttribute(node, attMinVersion, string.Empty);
				string targetPath   = GetStringAttribute(node, attTargetPath, string.Empty);

				AppVersionCorrection correction = new AppVersionCorrection(index, appKey, appName, curVersion, newVersion, minVersion, targetPath);
				correctionList.Add(correction);
			}
			return correctionList;
		}

        public void AddCorrection(int index, string appKey, string appName, string curVersion, string minVersion, string targetPath, bool isComment)
        {
            // The new version is derived from minVersion, not curVersion, so NewVersion ends up
            // one minor step above MinVersion.
            string newVersion = GetNewVersion(minVersion);
            XElement elm = new XElement(ndCorrection);
            SetStringAttribute(elm, attIndex, index.ToString().PadLeft(3, '0'));
            SetStringAttribute(elm, attCurVersion, curVersion);
            SetStringAttribute(elm, attNewVersion, newVersion);
            SetStringAttribute(elm, attMinVersion, minVersion);
            SetStringAttribute(elm, attName, appName);
            SetStringAttribute(elm, attKey, appKey);
            SetStringAttribute(elm, attTargetPath, targetPath);

            string text = elm.ToString();

            // A commented correction stays visible in the file, but GetCorrections skips it
            // because comments are not elements.
            if (isComment)
            {
                _xDoc.Root.Add(new XComment(text));
            }
            else
            {
                _xDoc.Root.Add(elm);
            }
        }

        //  Bepaal een maximaal met 1 opgehoogd versienummer van de meegegeven versie
        private string GetNewVersion(string curVersion)
        {
            // Version.TryParse needs at least major.minor. "2.3.4" gives "2.4", dropping build and
            // revision, while "7" or empty text fails and is returned unchanged.
            string newVersion = curVersion;
            Version version;
            if (Version.TryParse(curVersion, out version))
            {
                int major = version.Major;
                int minor = version.Minor;
                minor++;
                newVersion = new Version(major, minor).ToString();
            }
            return newVersion;
        }
    
		public static XmlAppVersionCorrection Read(string path, IBugUnit bugUnit = null)
		{
			return DoRead<XmlAppVersionCorrection>(path, bugUnit); 
		}

		public static XmlAppVersionCorrection Create(string filePath)
		{
			return DoCreateEmpty<XmlAppVersionCorrection>(ndRoot, filePath);
		}

    }
}

/*
 * Reads, creates and updates a registration XML document whose root holds a Data element and a
 * Seal element. Data carries the app code, country code, version, display name and the
 * customization and merge flags; Seal carries the release key, monitor version, calculation
 * number, seal code, track code and date. Every property reads or writes an attribute directly on
 * those elements through the XmlFileBase helpers, so all state lives in the XDocument and nothing
 * is cached. Create builds a new document with placeholder seal values, and AddSeal later fills
 * the seal, including a track code derived from the current Data values. BasisEvaluatie classifies
 * the file by checking the Data values, then the merge flag, then the seal, then whether the track
 * code still matches the Data values.
 */
using static ObmeVia.AppPars;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;


namespace ObmeVia
{
    /// <summary>
    /// Deze class leest en verwerkt de registratie-files.
    /// </summary>
    public class XmlAppReg : XmlFileBase
    {

        /// <summary>
        /// Placeholder that Create writes into the seal attributes. GetSealAttribute turns it back
        /// into an empty string on read, so a newly created file reports no seal code and fails
        /// HasSealInfo until AddSeal overwrites the values.
        /// </summary>
        private const string cToDo = "not-selead-yet";

        public const string ndAppReg = "AppReg";
        public const string ndData = "Data";
        public const string attAppCode = "AppCode";
        public const string attCountryCode = "CountryCode";
        public const string attAppVersion = "AppVersion";
        public const string attDisplayName = "DisplayName";
        public const string attIsCustomization = "IsCustomized";
        public const string attIsMerge= "IsMerge";
        public const string ndSeal = "Seal";
        public const string attReleaseKey = "ReleaseKey";
        public const string attMonitorVersion = "MonitorVersion";
        public const string attSealCalcVersionNum = "SealCalcVersionNum";
        public const string attSealCode = "SealCode";
        public const string attTrackCode = "TrackCode";
        public const string attSealDate = "SealDate";

        public XmlAppReg(string filePath, XDocument doc)
          : base(filePath, doc)
        {
        }
        
        /// <summary>
        /// Looked up from RootNode on every access rather than stored. XElement.Element returns
        /// null when there is no Data child, which is the state of an empty document until Create
        /// adds one.
        /// </summary>
        public XElement DataNode
        {
            get
            {
                return RootNode.Element(ndData);
            }
        }

        /// <summary>
        /// The Data string properties fall back to an empty string when the attribute is absent.
        /// Only Create sets most of them, because their setters are private.
        /// </summary>
        public string AppCode
        {
            get {
                return GetStringAttribute(DataNode, attAppCode, string.Empty);
            }
            private set { SetStringAttribute(DataNode, attAppCode, value); }
        }

        public string CountryCode
        {
            get {
                return GetStringAttribute(DataNode, attCountryCode, string.Empty);
            }
            private set { SetStringAttribute(DataNode, attCountryCode, value); }
        }

        /// <summary>
        /// The setter is public so SetAppVersion can change it. Changing it after AddSeal makes the
        /// version stored in the track code differ, and IsChanged then reports "Versie gewijzigd".
        /// </summary>
        public string AppVersion
        {
            get {
                return GetStringAttribute(DataNode, attAppVersion, string.Empty);
            }
            set { SetStringAttribute(DataNode, attAppVersion, value); }
        }

        public string DisplayName
        {
            get {
                return GetStringAttribute(DataNode, attDisplayName, string.Empty);
            }
            private set { SetStringAttribute(DataNode, attDisplayName, value); }
        }

        /// <summary>
        /// A missing attribute reads as false through GetBoolAttribute.
        /// </summary>
        public bool IsCusomization
        {
            get {
                return GetBoolAttribute(DataNode, attIsCustomization, false);
            }
            private set { SetBoolAttribute(DataNode, attIsCustomization, value); }
        }

        /// <summary>
        /// When true, BasisEvaluatie returns Merge before it looks at the seal. It is only checked
        /// after the corruption test.
        /// </summary>
        public bool IsMerge
        {
            get
            {
                return GetBoolAttribute(DataNode, attIsMerge, false);
            }
            set { SetBoolAttribute(DataNode, attIsMerge, value); }
        }

        /// <summary>
        /// Null until Create or one of the seal setters adds the element. HasSealInfo tests for
        /// this null before it reads any seal value.
        /// </summary>
        public XElement SealNode
        {
            get
            {
                return RootNode.Element(ndSeal);
            }
        }

        public string SealReleaseKey
        {
            get {
                return GetSealAttribute(attReleaseKey, string.Empty);
            }
            private set { SetSealAttribuut(attReleaseKey, value); }
        }

        public string SealMonitorVersion
        {
            get {
                return GetSealAttribute(attMonitorVersion, string.Empty);
            }
            private set { SetSealAttribuut(attMonitorVersion, value); }
        }

        /// <summary>
        /// A missing attribute reads as "0", and ConvertToInt is given 0 as its fallback. Create
        /// stores -1 here, and AddSeal replaces that with SealCalculator.SealCalcVersionNum.
        /// </summary>
        public int SealCalcVersionNum
        {
            get {
                return Lib.ConvertToInt(GetSealAttribute(attSealCalcVersionNum, "0"), 0);
            }
            private set { SetSealAttribuut(attSealCalcVersionNum, value.ToString()); }
        }

        public string SealCode
        {
            get {
                return GetSealAttribute(attSealCode, string.Empty);
            }
            private set { SetSealAttribuut(attSealCode, value); }
        }

        public string SealTrackCode
        {
            get {
                return GetSealAttribute(attTrackCode, string.Empty);
            }
            private set { SetSealAttribuut(attTrackCode, value); }
        }

        public string SealDate
        {
            get {
                return GetSealAttribute(attSealDate, string.Empty);
            }
            private set { SetSealAttribuut(attSealDate, value); }
        }

        /// <summary>
        /// Every seal getter goes through this method, so the placeholder value is never seen by
        /// callers. Example: SealCode holding "not-selead-yet" reads as an empty string.
        /// </summary>
        private string GetSealAttribute(string attributeName, string defaultValue)
        {
            string rval = GetStringAttribute(SealNode, attributeName, defaultValue);
            if (Lib.IsGelijk(cToDo, rval))
            {
                rval = string.Empty;
            }
            return rval;
        }

        /// <summary>
        /// Creates the Seal element on first write, so the seal setters also work on a document
        /// that has only Data.
        /// </summary>
        private void SetSealAttribuut(string attributeName, string value)
        {
            if (SealNode == null)
            {
                var seal = new XElement(ndSeal);
                this.RootNode.Add(seal);
            }
            SetStringAttribute(SealNode, attributeName, value);
        }


        /// <summary>
        /// Seals the file using the Data values present at the moment of the call. Change AppCode,
        /// CountryCode or AppVersion before calling this, not after, or IsChanged will flag the
        /// file.
        /// </summary>
        public void AddSeal(string releaseKey, string sealCode)
        {
            SealCode = sealCode;
            SealReleaseKey = releaseKey;
            SealMonitorVersion = "5.5.7.5";
            SealCalcVersionNum = SealCalculator.SealCalcVersionNum;
            // CalcTrackCode reads only the Data attributes, so its position among the seal setters
            // does not matter. It yields an empty string for corrupt data, which leaves
            // HasSealInfo false.
            SealTrackCode = CalcTrackCode();
            SealDate = Lib.GetDateTimeString();
        }

        /// <summary>
        /// Convenience overload that takes the package name, package key, folder name and seal code
        /// from the AppReg.
        /// </summary>
        public string AddHeader(string releaseKey, AppReg reg)
        {
            return AddHeader(releaseKey, reg.PackageName, reg.PackageKey, reg.FsAppFolderName, reg.SealCode);
        }

        /// <summary>
        /// Builds a multi-line, indented text describing the generator, release, application,
        /// source package and seal, followed by maintenance instructions. It inserts this text as
        /// an XML comment and also returns it. The seal part is formatted by SealCalculator from
        /// the given seal, not from SealCode.
        /// </summary>
        public string AddHeader(string releaseKey, string sourcePackageName, string sourcePackage, string orgFolderName, string seal)
        {
            string indent = "     ";
            string comment = System.Environment.NewLine;
            comment += indent + "Automatically generated by " + Lib.Kootjes(Utils.GetExeFileName()) + " version 5.5.7.5 (Seal calculation: " + SealCalculator.SealCalcVersionNum + ")." + System.Environment.NewLine;
            comment += indent + "Date: " + Lib.GetDateTimeString() + System.Environment.NewLine;
            comment += indent + "Release: " + releaseKey + System.Environment.NewLine;
            comment += indent + System.Environment.NewLine;
            comment += indent + "Application:" + System.Environment.NewLine;
            comment += indent + "  Name: " + Lib.Kootjes(DisplayName) + " " + Utils.GetAppKey(AppCode, CountryCode, AppVersion) + System.Environment.NewLine;
            comment += indent + "  Source package: " + Lib.Kootjes(sourcePackageName) + " " + sourcePackage + System.Environment.NewLine;
            comment += indent + "  Original foldername: " + orgFolderName + System.Environment.NewLine;
            comment += indent + System.Environment.NewLine;
            comment += indent + "Seal:" + System.Environment.NewLine;
            comment += indent + "  Value = " + SealCalculator.GetSimpleSeal(seal) + System.Environment.NewLine;
            comment += indent + "  Used calculation = " + SealCalculator.GetSealMethodNum(seal) + System.Environment.NewLine;
            comment += System.Environment.NewLine;
            comment += indent + "Application management: " + System.Environment.NewLine;
            comment += indent + " 1) Make a copy." + System.Environment.NewLine;
            comment += indent + indent + "Make a copy of the application folder from the release directory." + System.Environment.NewLine;
            comment += indent + " 2) Update the registration file." + System.Environment.NewLine;
            comment += indent + indent + "- In case of a branch: remove this file from the copied folder." + System.Environment.NewLine;
            comment += indent + indent + "- In case of a new version: increase the value of " + Lib.Kootjes(attAppVersion) + System.Environment.NewLine;
            comment += indent + indent + "- In case of a new language version: change the value of " + Lib.Kootjes(attCountryCode) + " to the correct code." + System.Environment.NewLine;
            comment += indent + " 3) Update the application." + System.Environment.NewLine;
            comment += indent + indent + "Make the changes to the appliciation." + System.Environment.NewLine;
       
            // AddFirst places the comment before the Data and Seal elements. Calling this twice
            // adds a second comment rather than replacing the first.
            RootNode.AddFirst(new XComment(comment));

            return comment;
        }

        /// <summary>
        /// Shorter header for files that force a merge; like AddHeader, it is inserted as the
        /// root's first node and returned.
        /// </summary>
        public string AddMergeHeader(string releaseKey, AppMergeInstruction instruction)
        {
            string indent = "     ";
            string comment = System.Environment.NewLine;
            comment += indent + "Automatically generated by " + Lib.Kootjes(Utils.GetExeFileName()) + " version 5.5.7.5." + System.Environment.NewLine;
            comment += indent + "Date: " + Lib.GetDateTimeString() + System.Environment.NewLine;
            comment += indent + "Release: " + releaseKey + System.Environment.NewLine;
            comment += indent + System.Environment.NewLine;
            comment += indent + "This file forces a merge";

            
            RootNode.AddFirst(new XComment(comment));

            return comment;
        }

        /// <summary>
        /// Overload for an AppReg source. It always creates a non-customized registration.
        /// </summary>
        public static XmlAppReg Create(string filePath, AppReg reg)
        {
            var rval = Create(filePath, reg.AppCode, reg.AppCountryCode, reg.AppVersion, reg.AppName, false);
            return rval;
        }

        /// <summary>
        /// Creeren van een lege xml-versie van een registratie-file.
        /// </summary>
        /// <param name="filePath">Het pad van te creeren bestand.</param>
        public static XmlAppReg Create(string filePath, string appCode, string countryCode, string appVersion, string displayName, bool isCustomization)
        {
            // DoCreateEmpty supplies a document whose root is AppReg. The Data child must be added
            // next because every Data setter writes through DataNode.
            XmlAppReg rval = (XmlAppReg)DoCreateEmpty<XmlAppReg>(ndAppReg, filePath);
            var data = new XElement(ndData);
            rval.RootNode.Add(data);

            rval.AppCode = appCode;
            rval.CountryCode = countryCode;
            rval.AppVersion = appVersion;
            rval.DisplayName = displayName;
            rval.IsCusomization = isCustomization;

            // The seal gets placeholders but no track code or date, so BasisEvaluatie on a new,
            // non-corrupt, non-merge file returns MissingSealInfo.
            rval.SealReleaseKey = cToDo;
            rval.SealMonitorVersion = cToDo;
            rval.SealCalcVersionNum = -1;
            rval.SealCode = cToDo;

            return rval;              
        }

        /// <summary>
        /// bugUnit is optional and is only passed on to DoRead.
        /// </summary>
        public static XmlAppReg Read(string path, IBugUnit bugUnit = null)
        {
            return (XmlAppReg)DoRead<XmlAppReg>(path, bugUnit);
        }


        /// <summary>
        /// Does nothing, without an error, when the file does not exist or Read returns null.
        /// Otherwise it rewrites only AppVersion and saves.
        /// </summary>
        public static void SetAppVersion(string version, string path)
        {
            if (File.Exists(path))
            {
                var reg = Read(path);
                if (reg != null)
                {
                    reg.AppVersion = version;
                    reg.Save();
                }
            }
        }

        /// <summary>
        /// Returns text only for Corrupt, MissingSealInfo and Changed; every other status gives an
        /// empty string.
        /// </summary>
        public string GetDetailDesc(enumRegFileStatus status)
        {
            string rval = string.Empty;
            if (status == enumRegFileStatus.Corrupt)
            {
                rval = GetCorruptDesc();
            }
            else if (status == enumRegFileStatus.MissingSealInfo)
            {
                rval = "Zegel ontbreekt of is onvolledig";
            }
            else if (status == enumRegFileStatus.Changed)
            {
                rval = GetChangeDesc();
            }
            return rval;
        }

        /// <summary>
        /// Deze methode wordt gebruikt om de initiele status te berekenen. Houd er rekening mee dat dit anders kan zijn als
        /// je rekening houdt met de info van de seal-calculator.
        /// </summary>
        public enumRegFileStatus BasisEvaluatie()
        {
            // The checks run in this order and the first match wins. Example: a file with no
            // AppCode and IsMerge true is Corrupt, not Merge; a sealed file whose version was
            // edited is Changed.
            enumRegFileStatus rval = enumRegFileStatus.None;
            if (IsCorrupt())
            {
                rval = enumRegFileStatus.Corrupt;
            }
            else if (IsMerge)
            {
                rval = enumRegFileStatus.Merge;
            }
            else if (!HasSealInfo())
            {
                rval = enumRegFileStatus.MissingSealInfo;
            }
            else if (IsChanged())
            {
                rval = enumRegFileStatus.Changed;
            }
            else
            {
                rval = enumRegFileStatus.UpToDate;
            }
            return rval;
        }

        public bool IsCorrupt()
        {
            // Corruption is defined as GetCorruptDesc returning any text, so the two methods
            // cannot disagree.
            return !string.IsNullOrEmpty(GetCorruptDesc());
        }

        public bool HasSealInfo()
        {
            // Both values come through GetSealAttribute, so placeholder values count as missing.
            return SealNode!=null && !string.IsNullOrEmpty(SealCode) && !string.IsNullOrEmpty(SealTrackCode);
        }

        /// <summary>
        /// Deze methode is gebruikt het checken van de variabelen.
        /// </summary>
        public bool IsChanged()
        {
            return !string.IsNullOrEmpty(GetChangeDesc());
        }

        /// <summary>
        /// Bepaal de aard van de wijziging.
        /// </summary>
        private string GetChangeDesc()
        {
            // Reverses CalcTrackCode: it passes the track code through CodeerString with false and
            // splits the result on '|', expecting app code, country code and version. Example: the
            // pieces "A", "NL", "1.0" with a current CountryCode of "BE" give "Taal gewijzigd".
            // With no track code it returns an empty string, so the file does not count as
            // changed.
            string rval = string.Empty;
            string code = SealTrackCode;
            if (!string.IsNullOrEmpty(code))
            {
                code = RegFileCreator.CodeerString(code, false);
                string[] items = code.Split('|');
                // Fewer than three pieces means the stored code cannot be compared. Extra pieces
                // are ignored.
                if (items.Length < 3)
                {
                    rval = "Track-code corrupt";
                }
                else if (!Lib.IsGelijk(items[0], AppCode))
                {
                    rval = "Applicatie code is gewijzigd";
                }
                else if (!Lib.IsGelijk(items[1], CountryCode))
                {
                    rval = "Taal gewijzigd";
                }
                else if (!Lib.IsGelijk(items[2], AppVersion))
                {
                    rval = "Versie gewijzigd";
                }
            }
            return rval;
        }

        /// <summary>
        /// Bepaal de aard van de corruptie.
        /// </summary>
        private string GetCorruptDesc()
        {
            // Reports only the first problem found, in this order: app code, country code, version
            // present, then version format by VersionHelper.IsVersion.
            string rval = string.Empty;
            if (string.IsNullOrEmpty(AppCode))
            {
                rval = "Geen applicatie-code";
            }
            else if (string.IsNullOrEmpty(CountryCode))
            {
                rval = "Geen taal-code";
            }
            else if (string.IsNullOrEmpty(AppVersion))
            {
                rval = "Geen versie";
            }
            else if (!VersionHelper.IsVersion(AppVersion))
            {
                rval = "Ongeldig versie format.";
            }
            return rval;
        }

        /// <summary>
        /// Calculeer de trackcode: de gecodeerde string van applicatie-code, taal-code en versie.
        /// </summary>
        /// <returns>Het resultaat van de berekening.</returns>
        private string CalcTrackCode()
        {
            // Joins app code, country code and version with '|' and passes the result through
            // CodeerString with true. Example: "A|NL|1.0". Corrupt data yields an empty string.
            string rval = string.Empty;
            if (!IsCorrupt())
            {
                string combined = AppCode + "|" + CountryCode + "|" + AppVersion;
                rval = RegFileCreator.CodeerString(combined, true);
            }
            return rval;
        }

    }
}

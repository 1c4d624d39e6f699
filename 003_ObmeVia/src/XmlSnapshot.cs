using System;
using System.Xml.Linq;
using System.IO;
using System.Linq;
using Lib = ObmeVia.Lib;
using IBugUnit = ObmeVia.IBugUnit;
using BugUnit = ObmeVia.BugUnit;

namespace ObmeVia
{
  /// <summary>
  /// De library met funcites voor het werken met Snapshot bestanden.
  /// </summary>
  public class XmlSnapshot : XmlFileBase
  {
  #region Attribute names
    private const string ndRoot = "Snapshot";
    private const string attServiceTag = "ServiceTag";
    private const string attPackageID = "PackageID";
    private const string attVersion = "PackageVersion";
    private const string attOrgVersion = "OrgPackageVersion";
    private const string attPackagePath = "PackagePath";
    private const string attMonitorVersion = "MonitorVersion";
    private const string attCreateDate = "CreateDate";
    private const string attCreateHash = "OrgHash";
  #endregion

    /// <summary>
    /// De service tag van de computer
    /// </summary>
    /// <param name="rootNode">Het root element zoals bijvoorbeeld in Snapshot</param>
    /// <returns>Text met de service tag</returns>
    public static string GetServiceTag(XElement rootNode)
    {
      return GetStringAttribute(rootNode, attServiceTag, string.Empty);
    }

    /// <summary>
    /// Geef de volledige package ID. Dit kan nog bestaan uit de package naam met taal.
    /// </summary>
    /// <param name="rootNode">Het root element zoals bijvoorbeeld in Snapshot</param>
    /// <returns>Text met de package id en taal</returns>
    public static string GetFullPackageID(XElement rootNode)
    {
      return GetStringAttribute(rootNode, attPackageID, string.Empty);
    }

    /// <summary>
    /// Geef de naam van de package.
    /// </summary>
    /// <param name="rootNode">Het root element zoals bijvoorbeeld in Snapshot</param>
    /// <returns>Text met de package id</returns>
    public static string GetPackageID(XElement rootNode)
    {
      string fullID = GetFullPackageID(rootNode);
      // Split always yields at least one element, so this is never null. "ABC_NL" gives "ABC", an
      // ID without '_' gives the whole ID, and an empty ID gives empty text.
      return fullID.Split('_').FirstOrDefault();
    }

    /// <summary>
    /// Geef de taal waarop de package is gebaseerd.
    /// </summary>
    /// <param name="rootNode">Het root element zoals bijvoorbeeld in Snapshot</param>
    /// <returns>Text met de taal of null</returns>
    public static string GetLanguageID(XElement rootNode)
    {
      string fullID = GetFullPackageID(rootNode);
      // Returns the part after the last '_', so "ABC_NL" gives "NL". With no '_' in the ID this
      // returns the whole package ID, not null, so the language cannot be told apart from the name
      // here.
      return fullID.Split('_').LastOrDefault();
    }

    /// <summary>
    /// De package versie
    /// </summary>
    /// <param name="rootNode">Het root element zoals bijvoorbeeld in Snapshot</param>
    /// <returns>Text met het versienummer</returns>
    public static string GetPackageVersion(XElement rootNode)
    {
      return GetStringAttribute(rootNode, attVersion, string.Empty);
    }

    /// <summary>
    /// Het path van de uit te rollen package
    /// </summary>
    /// <param name="rootNode">Het root element zoals bijvoorbeeld in Snapshot</param>
    /// <returns>Text met het path</returns>
    public static string GetPackagePath(XElement rootNode)
    {
      return GetStringAttribute(rootNode, attPackagePath, string.Empty);
    }

    /// <summary>
    /// De monitor versie
    /// </summary>
    /// <param name="rootNode">Het root element zoals bijvoorbeeld in Snapshot</param>
    /// <returns>Text met het monitor versienummer</returns>
    public static string GetMonitorVersion(XElement rootNode)
    {
      return GetStringAttribute(rootNode, attMonitorVersion, string.Empty);
    }

    /// <summary>
    /// De datum van het maken van de snapshot
    /// </summary>
    /// <param name="rootNode">Het root element zoals bijvoorbeeld in Snapshot</param>
    /// <returns>Text met de datum</returns>
    public static string GetDateCreate(XElement rootNode)
    {
      return GetStringAttribute(rootNode, attCreateDate, string.Empty);
    }

    /// <summary>
    /// Geef de releasekey zoals die is in het snapshot element opgeslagen.
    /// </summary>
    /// <param name="snapshotNode">Het snapshot element met de packagegegevens.</param>
    /// <returns>Waarde van de key. Als alle gegevens van de releasekey ontbreken geef dan lege tekst, maar gooi geen excpetions.</returns>
    public static string GetReleaseKey(XElement snapshotNode)
    {
      string key = string.Empty;

      //!! bij fouten gegevens lege tekst teruggeven en niet crashen vanwege ontbreken.
      string packageID = GetStringAttribute(snapshotNode, attPackageID, string.Empty);
      string version = GetStringAttribute(snapshotNode, attVersion, string.Empty);
      // The key is only built when both parts are present. Otherwise empty text is returned rather
      // than an exception, as the summary requires.
      if ((!string.IsNullOrEmpty(packageID)) && (!string.IsNullOrEmpty(version)))
      {
        key = PackageInfo.GetPackageKey(packageID, version);
      }

      return key;
    }

  #region Properties
    /// <summary>
    /// Het snapshot bestand root element.
    /// </summary>
    public XElement Root { get { return RootNode; } }

    /// <summary>
    /// De service tag waar de patch voor bedoeld is, ook gebruikt als bestandsnaam.
    /// </summary>
    public string ServiceTag { get { return GetStringAttribute(RootNode, attServiceTag, string.Empty); } set { SetStringAttribute(RootNode, attServiceTag, value); } }

    /// <summary>
    /// De volledige package identificatie van packagenaam met taal.
    /// </summary>
    public string FullPackageID { get { return GetStringAttribute(RootNode, attPackageID, string.Empty); } set { SetStringAttribute(RootNode, attPackageID, value); } }

    /// <summary>
    /// De naam van het package.
    /// </summary>
    public string PackageID { get { return FullPackageID.Split('_').FirstOrDefault(); } }

    /// <summary>
    /// De taal Id
    /// </summary>
    public string LanguageID { get { return FullPackageID.Split('_').LastOrDefault(); } }

    /// <summary>
    /// De package versie waarop de package is gebaseerd.
    /// </summary>
    public string PackageVersion { get { return GetStringAttribute(RootNode, attVersion, string.Empty); } set { if (RootNode.Attribute(attOrgVersion) == null) SetStringAttribute(RootNode, attOrgVersion, string.IsNullOrEmpty(PackageVersion) ? value : PackageVersion); SetStringAttribute(RootNode, attVersion, value); } }

    /// <summary>
    /// De originele versie van het package.
    /// </summary>
    public string OrgPackageVersion { get { return GetStringAttribute(RootNode, attOrgVersion, PackageVersion); } }

    /// <summary>
    /// De unieke key voor een package release
    /// </summary>
    /// <returns>De release key</returns>
    public string GetReleaseKey()
    {
      string pckID = PackageID;
      string lngID = LanguageID;
      string pckVersion = PackageVersion;
      // This uses the three-part overload with the name and language split out. The static
      // GetReleaseKey and GetPackageKey instead pass the full ID with the version.
      return PackageInfo.GetPackageKey(pckID, lngID, pckVersion);
    }

    /// <summary>
    /// Het path van de package, bijvoorbeeld op de webserver.
    /// </summary>
    public string PackagePath { get { return GetStringAttribute(RootNode, attPackagePath, string.Empty); } set { SetStringAttribute(RootNode, attPackagePath, value); } }

    /// <summary>
    /// De versie van de monitor.
    /// </summary>
    public string MonitorVersion { get { return GetStringAttribute(RootNode, attMonitorVersion, string.Empty); } set { SetStringAttribute(RootNode, attMonitorVersion, value); } }

    /// <summary>
    /// De datum van het maken van het snapshot bestand.
    /// </summary>
    public string DateCreate { get { return GetStringAttribute(RootNode, attCreateDate, string.Empty); } private set { SetStringAttribute(RootNode, attCreateDate, value); } }

    /// <summary>
    /// De hash waarmee dit bestand is beveiligd tegen wijzingen.
    /// </summary>
    public string OrgHash { get { return GetStringAttribute(RootNode, attCreateHash, string.Empty); } set { SetStringAttribute(RootNode, attCreateHash, value); } }
  #endregion

    /// <summary>
    /// Maak een Snapshot object m.b.v. een XML document element.
    /// </summary>
    public XmlSnapshot(string filePath, XDocument doc)
      : base(filePath, doc)
    {
    }

    /// <summary>
    /// Wijzig het pad waar het object wordt opgeslagen.
    /// </summary>
    /// <param name="filePath">Het nieuwe pad met de bestandsnaam</param>
    /// <returns>Waar is het opslaan is gelukt.</returns>
    public bool SaveAs(string filePath)
    {
      bool success = false;

      // An empty or null path returns false without changing anything.
      if (!string.IsNullOrEmpty(filePath))
      {
        // The old path is kept so that a failed save leaves the object pointing at the file it
        // came from.
        string oldPath = this.FilePath; // backup om te herstellen bij fout
        this.FilePath = filePath;

        // The target directory may not exist yet. Save is called after the path is switched, so it
        // writes to the new location.
        Lib.IO.CreateFileDir(filePath);
        if (this.Save())
        {
          success = true;
        }
        else
        {
          // Terug naar origineel bij falen
          this.FilePath = oldPath;
        }
      }

      // Returned het success
      return success;
    }

    /// <summary>
    /// Laad een snapshot bestand.
    /// </summary>
    /// <param name="path">Bestandsnaam met path.</param>
    /// <param name="bugUnit">Het object voor het rapporteren van fouten</param>
    /// <returns>Het snapshot object.</returns>
    public static XmlSnapshot Read(string path, IBugUnit bugUnit = null)
    {
      return DoRead<XmlSnapshot>(path, bugUnit);
    }

    /// <summary>
    /// Lees de versie die in het bestand staat.
    /// </summary>
    /// <param name="path">Bestandsnaam met path.</param>
    /// <returns>De gevonden versie of lege tekst.</returns>
    public static string GetVersion(string path)
    {
      string version = string.Empty;

      // A missing file gives empty text. Read can still return null for a file that exists, which
      // also leaves the empty default.
      if (File.Exists(path))
      {
        XmlSnapshot snp = XmlSnapshot.Read(path);
        if (snp != null) version = snp.PackageVersion;
      }

      return version;
    }

    /// <summary>
    /// Lees de release key uit het Snapshot bestand.
    /// </summary>
    /// <param name="path">Bestandsnaam met path.</param>
    /// <returns>De gevonden key in het snapshot bestand of lege tekst als er iets misgaat.</returns>
    public static string GetPackageKey(string path)
    {
      string packageKey = string.Empty;

      // The file's existence is not checked here. A null result from Read gives empty text.
      XmlSnapshot snp = XmlSnapshot.Read(path);

      if (snp != null)
      {
        packageKey = PackageInfo.GetPackageKey(snp.FullPackageID, snp.PackageVersion);
      }

      return packageKey;
    }

    /// <summary>
    /// Controleer of het Snapshot object wel een geldige snapshot aanduiding heeft.
    /// </summary>
    /// <param name="snapshot">Het te controleren object</param>
    /// <returns>Waar is het snapshot, niet waar is er iets mis</returns>
    public static bool IsSnapshot(XmlSnapshot snapshot)
    {
      // Only the local name of the root is compared, so the namespace of the element is ignored.
      return ((snapshot != null) && (snapshot.Root != null) && (Lib.IsGelijk(snapshot.Root.Name.LocalName, ndRoot)));
    }

    /// <summary>
    /// Maak het nieuwe snapshot bestand.
    /// </summary>
    /// <param name="filePath">Het bestandsnaam en path.</param>
    /// <param name="serviceTag">De service tag</param>
    /// <param name="packageID">De package ID</param>
    /// <param name="packageVersion">De package versie</param>
    /// <param name="packagePath">De package download URL/path</param>
    /// <param name="bugUnit">Het object voor het rapporteren van fouten</param>
    /// <returns>Het nieuwe snapshot object</returns>
    public static XmlSnapshot Create(string filePath, string serviceTag, string packageID, string packageVersion, string packagePath, IBugUnit bugUnit)
    {
      // The properties are set after the empty document with root "Snapshot" is made. The setters
      // write attributes on that root.
      XmlSnapshot snapshot = DoCreateEmpty<XmlSnapshot>(ndRoot, filePath, bugUnit);
      snapshot.ServiceTag = serviceTag;
      snapshot.FullPackageID = packageID;
      // This is the first assignment of PackageVersion, so the original-version attribute is
      // recorded here as well.
      snapshot.PackageVersion = packageVersion;
      snapshot.PackagePath = packagePath;
      // The monitor version is a fixed value written into every new snapshot.
      snapshot.MonitorVersion = "5.5.7.5";
      // DateCreate has a private setter, so the creation date is only written here.
      snapshot.DateCreate = Lib.GetDateTimeString();

      // Only the directory is prepared. The snapshot is not saved, so the caller must call Save or
      // SaveAs.
      Lib.IO.CreateFileDir(filePath);

      return snapshot;
    }
  }
}

/*
 * Parses a package-versions query result into a flat list of package ID, version and size entries,
 * and returns the versions of one package in ascending order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
public class XmlQryPackagesVersions : XmlFileBase
  {
  private List<OnlineUpdateInfo> _updates;
  public const string ndVersionNr = "versionNr";
  public const string atPackageID = "package_id";
  public const string ndPackage = "package";
  public const string atSize = "size";

  public List<OnlineUpdateInfo> GetSortedUpdateList(string packageID)
    {
    var query = _updates.Where(x => x.PackageID.IsGelijk(packageID));
    // System.Version compares part by part as numbers, so "1.10" sorts after "1.9".
    return query.OrderBy(x => new System.Version(x.Version)).ToList();
    }

  public XmlQryPackagesVersions(string filePath, XDocument doc) : base(filePath, doc)
    {
    _updates = new List<OnlineUpdateInfo>();
    var root = RootNode;
    if (root != null)
      {
      foreach (var packageNode in root.Elements(ndPackage))
        {
        var packageID = GetStringAttribute(packageNode, atPackageID, string.Empty);
        // Packages without an ID are skipped, and so are version nodes whose text is empty or
        // rejected by VersionHelper.IsVersion.
        if (!string.IsNullOrEmpty(packageID))
          {
          foreach (var versionNode in packageNode.Elements(ndVersionNr))
            {
            var version = versionNode.Value;
            if (!string.IsNullOrEmpty(version) && VersionHelper.IsVersion(version))
              {
              // The size is read as a number and truncated to long; a missing size becomes -1.
              var size = (long)GetDoubleAttribute(versionNode, atSize, -1);
              var update = new OnlineUpdateInfo(packageID, version, size);  
              _updates.Add(update);
              }
            }
          }
        }
      }
    }

  public static XmlQryPackagesVersions Create(string xml)
    {
    return DoCreateFromXml<XmlQryPackagesVersions>(xml);
    }
  }
}

/*
 * Groups merge options under one product app, keyed by ProductAppStatusID, and rates how well each
 * option fits. Create is the entry point. It reuses the candidate already in the caller's list
 * with the same ID, or adds a new one, and then appends an option, so repeated rows for one ID
 * build a single candidate with many options. MergeCategory and GetMatchDesc both rate an option
 * by seal equality and by name-plus-exe equality. RemoveUselessOptions narrows the list to seal
 * matches, and GetTargetFilePath locates the AppReg.xml of the candidate's package.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeVia
{
public class AppMergeCandidate
  {
  public long ProductAppStatusID { get; private set; }
  public string FsPackageID { get; private set; }
  public string FsPackageCountryCode { get; private set; }
  public string FsPackageVersion { get; private set; }
  public string FsSealCode { get; private set; }
  public string FsAppName { get; private set; }
  public string FsAppFolderName { get; private set; }
  public string FsAppExeName { get; private set; }

  /// <summary>
  /// Filled only through AddOption; the private constructor starts it empty.
  /// </summary>
  public List<AppMergeOption> MergeOptions { get; private set; }

  private AppMergeCandidate(long productAppStatusID, string fsPackageID, string fsPackageCountryCode, string fsPackageVersion, string fsSealCode, string fsAppName, string fsAppFolderName, string fsAppExeName)
    {
    ProductAppStatusID = productAppStatusID;
    FsPackageID = fsPackageID;
    FsPackageCountryCode = fsPackageCountryCode;
    FsPackageVersion = fsPackageVersion;
    FsSealCode = fsSealCode;
    FsAppName = fsAppName;
    FsAppFolderName = fsAppFolderName;
    FsAppExeName = fsAppExeName;
    MergeOptions = new List<AppMergeOption>();
    }
  public enumMergeCat MergeCategory
    {
    get
      {
      enumMergeCat result = enumMergeCat.None;
      // Several options give MeerdereOpties however they match, and no options leave None; only a
      // single option is rated below.
      if (MergeOptions.Count() > 1)
        {
        result = enumMergeCat.MeerdereOpties;
        }
      else
        {
        var option = MergeOptions.FirstOrDefault(); 
        if (option != null)
          {
          var sealMatch = IsSealMatch(this, option); 
          var naamMatch = IsNameAndExeMatch(this, option); 
          // The combined case is tested first so that a seal-and-name match is not reported as
          // just one of them; a single option matching neither leaves None.
          if (naamMatch && sealMatch)
            {
            result = enumMergeCat.SealAndNameMatch;
            }
          else if (sealMatch)
            {
            result = enumMergeCat.SealMatch;
            }
          else if (naamMatch)
            {
            result = enumMergeCat.NameMatch;
            }
          }
        }
      return result;
      }
    }

  public AppMergeOption AddOption(string appCode, string appCountryCode, string appVersion, string useOfApp, string sealCode, string appName, string appExeName, string appFolderName, string releaseKey)
    {
    var option = new AppMergeOption(appCode, appCountryCode, appVersion, useOfApp, sealCode, appName, appExeName, appFolderName, releaseKey);
    MergeOptions.Add(option);
    return option;
    }

  public void RemoveUselessOptions()
    {
    // A lone option is always kept, even when its seal differs.
    if (MergeOptions.Count() > 1)
      {
      // When no option matches by seal the list stays whole; e.g. options [A seal match, B, C]
      // become [A], while [B, C] stay [B, C].
      var hasRealOption = MergeOptions.Where(x => IsSealMatch(this, x)).Count() > 0;
      if (hasRealOption)
        {
        var cursor = MergeOptions.Count();
        // Walks backwards so RemoveAt only shifts items that were already visited.
        while (cursor > 0)
          {
          cursor--;
          if (!IsSealMatch(this, MergeOptions[cursor]))
            {
            MergeOptions.RemoveAt(cursor);
            }
          };
        }
      }
    }
  public string GetTargetFilePath(string rootOnwijsDirectory, IEnumerable<PackageInfo> packages)
    {
    var result = string.Empty;
    // Both the combined ID and the version must agree; e.g. FsPackageID "p1" with country "be"
    // looks for PackageID "p1_be".
    var package = packages.FirstOrDefault(x => x.PackageID == FsFullPackageID && x.PackageVersion == FsPackageVersion);
    // No matching package yields an empty string rather than null.
    if (package != null)
      {
      result =  System.IO.Path.Combine(package.PackagePath, "data", FsAppFolderName, "AppReg.xml");
      }
    return result;
    }
  
  public string FsPackageKey
    {
    get
      {
      return PackageInfo.GetPackageKey(FsFullPackageID, FsPackageVersion);
      }
    }
  public string FsFullPackageID
    {
    get
      {
      return FsPackageID + "_" + FsPackageCountryCode;
      }
    }
  
  public static bool IsSealMatch(AppMergeCandidate kandidaat, AppMergeOption option)
    {
    return kandidaat.FsSealCode == option.SealCode;
    }

  public static bool IsNameAndExeMatch(AppMergeCandidate kandidaat, AppMergeOption option)
    {
    return Lib.IsGelijk(option.AppName, kandidaat.FsAppName) && Lib.IsGelijk(option.AppExeName, kandidaat.FsAppExeName);
    }
  /// <summary>
  /// Uses the same precedence as MergeCategory but returns a Dutch description.
  /// </summary>
  public static string GetMatchDesc(AppMergeCandidate kandidaat, AppMergeOption option)
    {
    var result = "geen match";
    var naamMatch = IsNameAndExeMatch(kandidaat, option);
    var sealMatch = IsSealMatch(kandidaat, option);
    if (naamMatch && sealMatch)
      {
      result = "seal en naam matchen.";
      }
    else if (sealMatch)
      {
      result = "seal matcht";
      }
    else if (naamMatch)
      {
      result = "naam matcht";
      }
   return result;
    }

  public static AppMergeCandidate GetCandidateFromID(IEnumerable<AppMergeCandidate> candidates, long productAppStatusID)
    {
    AppMergeCandidate result = null;
    // A null list or an unknown ID gives null.
    if (candidates != null)
      {
      result = candidates.FirstOrDefault(x => x.ProductAppStatusID == productAppStatusID);
      }
    return result;
    }
  public static AppMergeCandidate Create(List<AppMergeCandidate> curList, long productAppStatusID, string appCode, string appCountryCode, string appVersion, string fsPackageID, string fsPackageCountryCode, string fsPackageVersion, string useOfApp, string fsSealCode, string sealCode, string fsAppName, string appName, string fsExeName, string exeName, string fsAppFolderName, string appFolderName, string releaseKey)
    {
    // Only the first row for an ID sets the fs values; later calls ignore their fs arguments and
    // only add an option.
    var kandidaat = curList.FirstOrDefault(x => x.ProductAppStatusID == productAppStatusID);
    if (kandidaat == null)
      {
      kandidaat = new AppMergeCandidate(productAppStatusID, fsPackageID, fsPackageCountryCode, fsPackageVersion, fsSealCode, fsAppName, fsAppFolderName, fsExeName);
      curList.Add(kandidaat);
      }
    kandidaat.AddOption(appCode, appCountryCode, appVersion, useOfApp, sealCode, appName, exeName, appFolderName, releaseKey);
    return kandidaat;
    }
  }
}

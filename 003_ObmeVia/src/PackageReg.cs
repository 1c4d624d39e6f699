/*
 * Models one package in a tree of packages for release checks: its stored seals, the app
 * registrations that belong to it and its sub-menu children. The constructor keeps only the AppReg
 * entries whose PackageKey equals its own. UpdateSubMenuItems fills SubMenuItems from the other
 * entries' ParentPackageKey, so it has to run before sub-menu seals are calculated or compared.
 * Conflict checks compare each stored seal with a fresh SealCalculator result, and the package
 * info supplies the path and version status. The status and description methods turn these checks
 * into Dutch report text.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeVia
{
public class PackageReg  
  {
  public PackageReg(int index, string parentPackageKey, string packageKey, string packageName, string appSumSealCode, string subMenuSealCode, bool isNewPackage, IEnumerable<AppReg> regs, PackageInfo packageInfo)
    {
    Index = index;  
    ParentPackageKey = parentPackageKey;
    PackageKey = packageKey;
    PackageName = packageName;
    AppSumSeal = appSumSealCode;
    SubMenuSeal = subMenuSealCode;
    PackageIsNew = isNewPackage;
    AppItems = new List<AppReg>();
    SubMenuItems = new List<string>();
    if (regs != null)
      {
      // Filtering by key lets one shared list of registrations be passed to every package.
      var thisPackageRegs = regs.Where(x => x.PackageKey.IsGelijk(packageKey));
      AppItems.AddRange(thisPackageRegs);
      }
    Info = packageInfo;
    }
  public int Index { get; private set; }
  public string ParentPackageKey { get; private set; }
  public string PackageKey { get; private set; }
  public string PackageID { get; private set; }
  public string PackageName { get; private set; }
  public string AppSumSeal { get; private set; }
  public string SubMenuSeal { get; private set; }
  public bool PackageIsNew { get; private set; }
  public List<AppReg> AppItems { get; private set; }
  public List<string> SubMenuItems { get; private set; }
  public PackageInfo Info { get; private set; }
   
  public string NumText
    {
    get
      {
      // Pads to two digits: 3 becomes "03", while 12 or 123 stay unchanged.
      return Index.ToString().PadLeft(2,'0');
      }
    }
  public string PackagePath
    {
    get
      {
      var result = string.Empty;
      if (Info != null)
        {
        result = Info.PackagePath;
        }
      return result;
      }
    }

  public bool HasAppSumSealConflict()
    {
    // An empty stored seal never counts as a conflict; only a present seal that differs from the
    // recalculated one does.
    return !string.IsNullOrEmpty(AppSumSeal) && !CalcAppSumSeal().IsGelijk(AppSumSeal);
    }
  public bool HasSubMenuSealConflict()
    {
    return !string.IsNullOrEmpty(SubMenuSeal) && !CalcSubMenuSeal().IsGelijk(SubMenuSeal);
    }
  public bool HasSealConflict()
    {
    return HasAppSumSealConflict() || HasSubMenuSealConflict();
    }
  public bool HasVersionConflict()
    {
    // Missing package info counts as no version conflict, and likewise as no version file.
    return Info != null && Info.PackageVersionConflict;  
    }
  public bool HasVersionFile()
    {
    return Info != null && Info.HasVersionFile == true;
    }
  /// <summary>
  /// Unlike HasSealConflict this also includes the version conflict; GetPackageDesc uses it for the
  /// headline status.
  /// </summary>
  public bool HasConflict()
    {
    return HasSubMenuSealConflict() || HasAppSumSealConflict() || HasVersionConflict();
    }
  public bool HasSealMissing()
    {
    return !string.IsNullOrEmpty(AppSumSeal) == false && !string.IsNullOrEmpty(CalcAppSumSeal()) || (string.IsNullOrEmpty(SubMenuSeal) && !string.IsNullOrEmpty(CalcSubMenuSeal()));
    }
  public string CalcAppSumSeal()
    {
    return SealCalculator.CalcAppSumSeal(AppItems);
    }
  public string CalcSubMenuSeal()
    {
    return SealCalculator.CalcSubMenuSeal(SubMenuItems);
    }
  public static bool AllPackagesComplete(IEnumerable<PackageReg> packageRegs)
    {
    var result = false;
    // A null or empty list returns false, so having nothing to release is not reported as
    // complete.
    if (packageRegs != null && packageRegs.Count() > 0)
      {
      result = packageRegs.Where(x => x.HasConflict()).Count() == 0;
      }
    return result;
    }
  public string GetPackageDesc()
    {
    const int len = 20;
    var result = string.Empty;
    result += NumText + "  " + (this.HasConflict() ? "Op te lossen conflict" : "Klaar voor release") + System.Environment.NewLine;
    // Labels are padded to 20 characters so the values line up in a column.
    result += "Package:".PadRight(len) + PackageKey + "  " + PackageName.Kootjes() + System.Environment.NewLine;
    result += "Status:".PadRight(len) + GetStatusText() + System.Environment.NewLine;
    // The seal conflict line appears only when at least one seal conflicts, and GetChangeText
    // names which one.
    if (this.HasSealConflict())
      {
      result += "Seal conflict:".PadRight(len) + GetChangeText(HasAppSumSealConflict(), HasSubMenuSealConflict()) + System.Environment.NewLine;
      }
    result += "Bevat:".PadRight(len) + this.AppItems.Count().ToString() + " applicaties, " + SubMenuItems.Count().ToString() + " submenu's" + System.Environment.NewLine;
    result += "Directory:".PadRight(len) + PackagePath + System.Environment.NewLine;
    return result;
    }

  #region statusText
  public string GetStatusText()
    {
    var newText = PackageIsNew ? "nieuw" : "bestaand";
    var verFileText = HasVersionFile() ? "versionfile" : "";
    var verText = HasVersionConflict() ? "version conflict" : "";
    var conflictText = HasSealConflict() ? "seal conflict" : "";
    // Empty entries are dropped; e.g. an existing package with only a version conflict gives
    // "bestaand, version conflict".
    return GetKommaText(new string[] { newText, verFileText, verText, conflictText});
    }
  private string GetKommaText(IEnumerable<string> values)
    {
    var result = string.Empty;
    if (values != null)
      {
      foreach (var text in values)
        {
        if (!string.IsNullOrEmpty(text))
          {
          // The separator goes before every non-empty value except the first.
          result += string.IsNullOrEmpty(result) ? "" : ", ";
          result += text;
          }
        }
      }
     return result; 
    }
  private static string GetSealStatusText(string appSumSeal, string subMenuSeal)
    {
    string result;
    if (string.IsNullOrWhiteSpace(appSumSeal) && string.IsNullOrEmpty(subMenuSeal))
      {
      result = "geen seal";
      }
    else if (string.IsNullOrEmpty(appSumSeal))
      {
      result = "enkel submenu seal";
      }
    else if (string.IsNullOrEmpty(subMenuSeal))
      {
      result = "enkel applicatie seal";
      }
    else
      {
      result = "seals aanwezig";
      }
    return result;
    }
  private static string GetChangeText(bool hasAppSumConflict, bool hasSubMenuConflict)
    {
    var result = string.Empty;
    if (hasAppSumConflict && hasSubMenuConflict)
      {
      result = "wijziging in apps en submenu's";
      }
    else if (hasAppSumConflict)
      {
      result = "wijziging in apps";
      }
    else if (hasSubMenuConflict)
      {
      result = "wijziging in submenu's";
      }
    // Returns an empty string when neither seal conflicts.
    return result;  
    }
  #endregion
  
  public static void UpdateSubMenuItems(List<PackageReg> lijst)
    {
    // Compares every pair, so the cost grows with the square of the list size. Each package's key
    // is added to its parent's SubMenuItems, and calling this twice adds the keys again.
    foreach (var item in lijst)
      {
      foreach (var folderReg in lijst)
        {
        if (item == folderReg) continue; 
        if (item.PackageKey == folderReg.ParentPackageKey)
          {
          item.SubMenuItems.Add(folderReg.PackageKey);
          }
        } 
      }
    } 
  public static PackageReg GetRoot(IEnumerable<PackageReg> regLijst)
    {
    PackageReg result = null;
    if (regLijst != null)
      {
      // The first entry without a parent key counts as the root; the result is null when the list
      // is null or has no such entry.
      result = regLijst.FirstOrDefault(t => string.IsNullOrEmpty(t.ParentPackageKey));
      }
    
    return result;
    } 
  public static List<PackageReg> GetChildItems(IEnumerable<PackageReg> regLijst, PackageReg parent)
    {
    var result = new List<PackageReg>();
    // A null parent gives an empty list, not null.
    if (parent != null)
      {
      result.AddRange(regLijst.Where(x => x.ParentPackageKey == parent.PackageKey));  
      }
    return result;   
    }
  }
}

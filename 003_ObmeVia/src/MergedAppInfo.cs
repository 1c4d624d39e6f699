/*
 * Holds one app record that pairs a "phase-out" app code and country code with a "keep" code and
 * country code, plus the current version, name, seal code and release key. Every property is set
 * once in the constructor and is read-only from outside. AppKeyKeep is not stored: it is rebuilt
 * through Utils.GetAppKey on each read. The static lookup finds a record in a collection by its
 * ProductAppStatusID.
 */
using System.Linq;
using System.Collections.Generic;


namespace ObmeVia
{
  public class MergedAppInfo
  {
    public MergedAppInfo(long productAppStatusID, string appCodePhaseOut, string appCountryCodePhaseOut, string appVersion, string appName, string appCodeKeep, string appCountryCodeKeep, string curAppVersion, string curAppName, string curSealCode, string curCreateReleaseKey)
    {
      this.ProductAppStatusID = productAppStatusID;
      this.AppCodePhaseOut = appCodePhaseOut;
      this.AppCountryCodePhaseOut = appCountryCodePhaseOut;
      this.AppVersion = appVersion;
      this.AppName = appName;
      this.AppCodeKeep = appCodeKeep;
      this.AppCountryCodeKeep = appCountryCodeKeep;
      this.CurVersion = curAppVersion;
      this.CurAppName = curAppName;
      this.CurSealCode = curSealCode;
      this.CurCreateReleaseKey = curCreateReleaseKey;
    }


    public long ProductAppStatusID { get; private set; }
    public string AppCodePhaseOut { get; private set; }
    public string AppCountryCodePhaseOut { get; private set; }
    public string AppVersion { get; private set; }
    public string AppName { get; private set; }
    public string AppCodeKeep { get; private set; }
    public string AppCountryCodeKeep { get; private set; }
    public string CurVersion { get; private set; }
    public string CurAppName { get; private set; }
    public string CurSealCode { get; private set; }
    public string CurCreateReleaseKey { get; private set; }


    /// <summary>
    /// Builds the key from the keep code and keep country code together with CurVersion, not
    /// AppVersion, and is recomputed on every access.
    /// </summary>
    public string AppKeyKeep { get { return Utils.GetAppKey(AppCodeKeep, AppCountryCodeKeep, CurVersion); } }


    public static MergedAppInfo GetMergedAppInfoFromID(IEnumerable<MergedAppInfo> mergedAppInfos, long productAppStatusID)
    {
      MergedAppInfo result = null;
      if (mergedAppInfos != null)
      {
        // Returns null when the collection is null or holds no matching ID; if several records
        // share the ID, the first in enumeration order is returned.
        result = mergedAppInfos.FirstOrDefault(x => x.ProductAppStatusID == productAppStatusID);
      }
      return result;
    }
  }
}

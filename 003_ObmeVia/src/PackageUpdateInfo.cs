/*
 * Represents one pending update of a package: target version, delivery route, size and a download
 * folder under the package's own path. Package ID, path and version are read through the parent
 * PackageInfo, so after Vernietig drops it they fall back to empty strings and "0.0". Status is
 * worked out on each read: once the update version is not higher than the installed package
 * version it reports done, and Refresh and InventStatus then leave the stored status and priority
 * flag alone. Instances come from the two Create factories, which accept only text that
 * VersionHelper treats as a version.
 */
namespace ObmeVia {
  using System.IO;

  public class PackageUpdateInfo : IWisbaar, IPackageUpdateKey {
    /// <summary>
    /// Makes pad relative to the package folder when pad starts with it, and otherwise returns pad
    /// unchanged; e.g. PackagePath "C:\Pkg" becomes "C:\Pkg\", and "C:\Pkg\Download\2.1" yields
    /// "Download\2.1".
    /// </summary>
    public string StripPath(string pad) {
      var resultaat = pad;
      var packagepath = this.PackagePath;
      if (!string.IsNullOrEmpty(packagepath)) {
        // Without the separator, "C:\Pkg2\x" would also match "C:\Pkg".
        if (packagepath.Substring(packagepath.Length - 1) != "\\") {
          packagepath += "\\";
        }

        if (pad.Length > packagepath.Length) {
          var substring = pad.Substring(0, packagepath.Length);
          if (Lib.IsGelijk(packagepath, substring)) {
            resultaat = pad.Substring(packagepath.Length);
          }
        }
      }

      return resultaat;
    }

    #region Properties
    public string UpdateVersion { get; private set; }

    public enumUpdateRoute Route { get; private set; }

    public string DownloadDir { get; private set; }

    public long UpdateSize { get; private set; }

    public bool? IsPriorityUpdate { get; private set; }
    #endregion

    // Privates   
    private PackageInfo _package;
    private enumVersionStatus _status = enumVersionStatus.unknown;

    private PackageUpdateInfo(PackageInfo package, string updateVersion, enumUpdateRoute route, long updateSize) {
      this._package = package;
      this.UpdateVersion = updateVersion;
      this.Route = route;
      this.UpdateSize = updateSize;
      // E.g. "C:\Pkg" and version "2.1" give "C:\Pkg\Download\2.1", the folder whose version.xml
      // Refresh() and VersionPath use.
      this.DownloadDir = Path.Combine(package.PackagePath, "Download", updateVersion);
      DefaultStatus();
    }

    public void Vernietig() {
      _package = null;
    }

    public bool IsPatch => this.UpdateVersion == "99.99.99";

    public void Refresh() {
      var path = Path.Combine(this.DownloadDir, "version.xml");
      var versionFile = XmlVersionFile.Read(path, false);
      this.Refresh(versionFile);
    }

    public void Refresh(OnlineUpdateInfo update) {
      if (update != null) {
        this.UpdateSize = update.Size;
      }
    }

    public void Refresh(XmlVersionFile versionFile) {
      if (versionFile == null) {
        return;
      }

      if (this.Status == enumVersionStatus.done) {
        return;
      }

      this.IsPriorityUpdate = versionFile.IsPriorityUpdate;
      this._status = versionFile.GetStatus();
    }

    public void InventStatus() {
      if (this.Status == enumVersionStatus.done) {
        return;
      }

      var xmlVersion = XmlVersionFile.Read(this, true);        
      if (xmlVersion != null) {
        this.IsPriorityUpdate = xmlVersion.IsPriorityUpdate;
        Status = xmlVersion.GetStatus();
      }
      else {
        this.IsPriorityUpdate = null;
        Status = enumVersionStatus.waiting;
      }
    }

    public string PackageID => this._package == null ? string.Empty : this._package.PackageID;

    public string PackagePath => this._package == null ? string.Empty : this._package.PackagePath;

    public string VersionPath => Path.Combine(this.DownloadDir, "version.xml");
    public string AppPath => string.Empty;

    public string PackageVersion => this._package == null ? "0.0" : this._package.PackageVersion;

    public enumVersionStatus Status {
      // E.g. UpdateVersion "2.1" against PackageVersion "2.0" returns the stored status; against
      // "2.1" it reports done whatever was stored.
      get { return VersionHelper.VersionIsHigher(this.UpdateVersion, this.PackageVersion) ? this._status : enumVersionStatus.done; }
      set { this._status = value; }
    }

    private void DefaultStatus() {
      this.IsPriorityUpdate = null;
      this._status = enumVersionStatus.waiting;
    }

    #region Shared helpers
    public static PackageUpdateInfo Create(PackageInfo parent, OnlineUpdateInfo onlineUpdate, enumUpdateRoute route) {
      PackageUpdateInfo resultaat = null;
      if (parent != null) {
        if (VersionHelper.IsVersion(onlineUpdate.Version)) {
          resultaat = new PackageUpdateInfo(parent, onlineUpdate.Version, route, onlineUpdate.Size);
        }
      }

      return resultaat;
    }

    public static PackageUpdateInfo Create(PackageInfo parent, string downloadDirectory, enumUpdateRoute route) {
      PackageUpdateInfo resultaat = null;
      if (parent != null && !string.IsNullOrEmpty(downloadDirectory)) {
        // The version is the last path segment, e.g. "...\Download\2.1" gives "2.1"; size -1 means
        // the size is not known from the folder alone.
        var versionDir = Path.GetFileName(downloadDirectory);
        if (VersionHelper.IsVersion(versionDir)) {
          resultaat = new PackageUpdateInfo(parent, versionDir, route, -1);
        }
      }

      return resultaat;
    }
    #endregion
  }
}

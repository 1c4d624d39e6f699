/*
 * Read-only view of a package update's ID, version, paths and size.
 */
namespace ObmeVia {
	public interface IPackageUpdateKey {
		string PackageID { get; }
		string UpdateVersion { get; }
		string PackagePath { get; }
		string AppPath { get; }
		long UpdateSize { get; }
	}
}

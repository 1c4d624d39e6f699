/*
 * Seven install actions; RenameFile is zero, so it is the default.
 */
namespace ObmeVia {
	public enum enumInstallActie {
		RenameFile, RenameDirectory, DeleteFile, DeleteDirectory, ReplaceExe, CopyFile, XmlRepair,
	}
}

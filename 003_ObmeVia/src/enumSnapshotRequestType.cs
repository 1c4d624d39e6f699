/*
 * Six snapshot request kinds; None is the zero default.
 */
namespace ObmeVia {
	public enum enumSnapshotRequestType {
		None, StandardCompare, SmartCompare, PatchFile, BackBone, AppCompare
	}
}

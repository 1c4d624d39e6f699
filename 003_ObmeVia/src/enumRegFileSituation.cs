/*
 * Eleven situations numbered 1 to 11, AppIsMerged first; no member is 0.
 */
namespace ObmeVia {
	public enum enumRegFileSituation {
		AppIsMerged = 1,
		SealCodeConflict,
		VersieLagerDanLaatste,
		RegFileCorrupt,
		ErrorCreatingVersion,
		ErrorCreatingApp,
		VersionUnknown,
		AppCodeUnknown,
		Done,
		NewRegFile,
		Unexpected
	}
}

/*
 * Ten release action outcomes numbered 0 to 9; None is zero.
 */
namespace ObmeVia {
	public enum enumAppReleaseAction {
		None,
		AppFound,
		AppFoundOld,
		AppFoundMerged,
		AppNotFound,
		NewApp,
		ErrorNewApp,
		NewVersion,
		ErrorNewVersion,
		AppCodeUnknown,
	}
}

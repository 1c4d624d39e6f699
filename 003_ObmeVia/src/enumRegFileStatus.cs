/*
 * Eight reg file states; None is zero and Merge is seven.
 */
namespace ObmeVia {
	public enum enumRegFileStatus {
		None, UpToDate, NotFound, Corrupt, Changed, MissingSealInfo, SealBroken, Merge
	}
}

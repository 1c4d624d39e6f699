/*
 * none is 0, database is 2 and release is 3; no member has the value 1.
 */
namespace ObmeVia {
	public enum enumSnapshotRefSource {
		none, database = 2, release = 3
	}
}

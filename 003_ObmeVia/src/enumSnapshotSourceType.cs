/*
 * Three source types with explicit values 0, 1 and 2.
 */
namespace ObmeVia {
	public enum enumSnapshotSourceType {
		db_update = 0, db_release = 1, localfiles = 2
	}
}

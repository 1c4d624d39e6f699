/*
 * Three snapshot worker processes; None is the zero default.
 */
namespace ObmeVia {
	public enum enumSnapshotWorkerProcess {
		None, CreateSnapshot, CheckVersion
	}
}

/*
 * Eight log and snapshot directory kinds numbered 0 to 7.
 */
namespace ObmeVia {
	public enum enumLogDirType {
		LogCurrent, LogOutbox, LogSend, Versions, BugReports, 
		SnapshotCurrent, SnapshotHistory, SnapshotReference
	}
}

/*
 * Eight update task types; none is the zero default.
 */
namespace ObmeVia {
	public enum enumUpdateTaskType {
		none, download, usbcopy, install, restart, snapshot, patch, backbone
	}
}

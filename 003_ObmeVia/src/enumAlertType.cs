/*
 * Seven alert kinds; None is the zero default.
 */
namespace ObmeVia {
	public enum enumAlertType { None, Misc, DiskSpace, MonitorConfigCreated, MonitorConfigVersionSync, PatchOverruled, MenuConfigVersionCorrected }
}

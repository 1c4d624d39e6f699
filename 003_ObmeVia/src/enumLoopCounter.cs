/*
 * Selects which DownloadLoop countdown VerwerkPriority zeroes; Geen skips priority handling.
 */
namespace ObmeVia {
	public enum enumLoopCounter {
		Geen, CheckNetwerk, CheckEnabled, Download, Usb, Sendlogs
	}
}

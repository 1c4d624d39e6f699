/*
 * Work kind passed to Invent: ProcessInvent uses idle, DownloadLoop uses downloadloop.
 */
namespace ObmeVia {
	public enum enumBackgroundWork {
		idle, downloadloop, installation, restart
	}
}

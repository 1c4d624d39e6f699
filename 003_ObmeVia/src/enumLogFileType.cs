/*
 * HeaderFile is 1 and DetailFile is 2; no member has the value 0.
 */
namespace ObmeVia {

	public enum enumLogFileType {
		HeaderFile = 1, DetailFile
	}
}

/*
 * Five exclude list kinds; none is the zero default.
 */
namespace ObmeVia {
	public enum enumExcludeListType {
		none, snapshot, version, check, patch
	}
}

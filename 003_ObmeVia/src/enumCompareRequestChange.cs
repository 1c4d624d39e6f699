/*
 * Four change kinds for a compare request; None is zero.
 */
namespace ObmeVia {
	public enum enumCompareRequestChange {
		None, Removed, Created, Updated
	}
}

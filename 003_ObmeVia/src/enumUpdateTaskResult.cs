/*
 * Four task results numbered 0 to 3; geen is zero.
 */
namespace ObmeVia {
	public enum enumUpdateTaskResult {
		geen,
		onbekend,
		completed,
		error,
	}
}

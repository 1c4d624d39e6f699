/*
 * Four update routes; none is the zero default.
 */
namespace ObmeVia {
	public enum enumUpdateRoute {
		none, update, patch, develop
	}
}

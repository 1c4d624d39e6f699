/*
 * Six install control types; Unknown is the zero default.
 */
namespace ObmeVia {
	public enum enumInstallControlType {
		Unknown, StartUpOnly, AnyMoment, Automatically, Tablet, Phone
	}
}

/*
 * Five action groups for reg files; None is the zero default.
 */
namespace ObmeVia {
	public enum enumRegFileActionGroup {
		None,
		Completed,
		NewRegFile,
		ManualAction,
		Error
	}
}

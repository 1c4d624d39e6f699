/*
 * Three seal mask outcomes; geen is the zero default.
 */
namespace ObmeVia {
	public enum enumSealMaskResult {
		geen, inclusief, exclusief
	}
}

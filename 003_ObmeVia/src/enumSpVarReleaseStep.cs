/*
 * Single member MERGE_DONE with explicit value 20; no member is zero.
 */
namespace ObmeVia {
	public enum enumSpVarReleaseStep {
		MERGE_DONE = 20,
	}
}

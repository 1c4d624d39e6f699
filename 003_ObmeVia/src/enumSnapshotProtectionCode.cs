/*
 * Three protection codes; none is the zero default.
 */
namespace ObmeVia {
	public enum enumSnapshotProtectionCode {
		none, valid, fail
	}
}

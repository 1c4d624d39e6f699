/*
 * Five approval states; approved is zero, so it is the default.
 */
namespace ObmeVia {
	public enum enumVersionApproveStatus {
		approved, overruled, cancelled, waiting, created
	}
}

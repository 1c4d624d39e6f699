/*
 * Five compare request states; Invalid is the zero default.
 */
namespace ObmeVia {
	public enum enumCompareRequestStatus {
		Invalid, Active, Aborted, Sleeping, Done
	}
}

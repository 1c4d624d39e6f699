/*
 * Two alert log kinds: None is 0 and Standard is 1.
 */
namespace ObmeVia {

	public enum enumAlertLogType { None, Standard }
}

/*
 * Eight smart compare outcomes: five Paired kinds, two not-found cases, and None.
 */
namespace ObmeVia {
	public enum enumSmartCompareMatchType {
		None,
		PairedByAppKey,
		PairedByAppCode,
		PairedBySeal,
		PairedByName,
		PairedByNameWeak,
		ExpectedAppNotFound,
		UnexpectedAppFound
	}
}

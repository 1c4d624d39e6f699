/*
 * Five merge categories; None is zero and NameMatch is four.
 */
namespace ObmeVia {
	public enum enumMergeCat {
		None,
		MeerdereOpties,
		SealAndNameMatch,
		SealMatch,
		NameMatch,
	}
}

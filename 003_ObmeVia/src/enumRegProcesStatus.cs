/*
 * Fifteen registration process states numbered 0 to 14; KlaarVoorRelease is zero, so it is the
 * default value.
 */
namespace ObmeVia {
	public enum enumRegProcesStatus {
		KlaarVoorRelease,
		MergeMeerdereOpties,
		MergeNaamEnSealMatchen,
		MergeSealMatcht,
		MergeNaamMatcht,
		OnbekendeApp,
		UitrolMerge,
		UitrolVersieWijziging,
		OverigVervanging,
		MergedAanpassingAutomatisch,
		MergedAanpassingHandmatig,
		VersieAanpassing,
		VersieAanpassingConflict,
		HandmatigeAanpassing,
		Fout
	}
}

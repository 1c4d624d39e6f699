/*
 * Nine version categories numbered 0 to 8; unknown is the default.
 */
namespace ObmeVia {
	public enum enumRegVersionCat {
		unknown, eersteVersie, nieuweVersie, uptodate, moetVervangen, inProcess, ophogingNodig, potentieelConflict, databaseConflict,
	}
}

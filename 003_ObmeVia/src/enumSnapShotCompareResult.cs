/*
 * Eleven snapshot compare results numbered 0 to 10; None is zero, and most others come in Expected
 * and Unexpected pairs.
 */
namespace ObmeVia {
	public enum enumSnapShotCompareResult {
		None,
		ExpectedDirectoryNotFound,
		UnexpectedDirectoryFound,
		ExpectedFileNotFound,
		UnexpectedFileFound,
		FileSizeDifferent,
		HashDifferent,
		ExpectedXmlFileInvalidCode,
		UnexpectedXmlFileInvalidCode,
		ExpectedXmlFileCorrupt,
		UnexpectedXmlFileCorrupt
	}
}

/*
 * Records one file or directory difference between a reference and a standard snapshot, with the
 * sizes and hashes of both sides, and lets the path be replaced by a case-corrected spelling.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeVia
{
public class SnapshotDiff
  {
  public SnapshotDiff(enumSnapShotCompareResult compareResult, string path, long refSize, long stdSize, long stdFileSize, string refHash, string stdHash)
    {
    CompareResult = compareResult;
    Path = path;
    // Only the two directory results mark a directory; every other result is treated as a file.
    IsFile = !(compareResult == enumSnapShotCompareResult.ExpectedDirectoryNotFound ||   compareResult == enumSnapShotCompareResult.UnexpectedDirectoryFound);
    RefSize = refSize;
    StdSize = stdSize;
    StdFileSize = stdFileSize;
    RefHash = refHash;
    StdHash = stdHash;
    }

  public enumSnapShotCompareResult CompareResult { get; private set; }
  public string Path { get; private set; }
  public bool IsFile { get; private set; }
  public long RefSize { get; private set; }
  public long StdSize { get; private set; }
  public long StdFileSize { get; private set; }
  public string RefHash { get; private set; }
  public string StdHash { get; private set; }

  public void CorrectCasePath(IEnumerable<string> caseCorrections)
    {
    if (caseCorrections != null)
      {
      // The first correction that IsGelijk matches against the current path wins; a null list or
      // no match leaves Path as it is.
      var correction = caseCorrections.FirstOrDefault(x => x.IsGelijk(Path));
      if (!string.IsNullOrEmpty(correction))
        {
        Path = correction;
        }
      }
    }
  }
}

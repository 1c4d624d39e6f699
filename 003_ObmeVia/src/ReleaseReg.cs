/*
 * Holds the result of a release status query and turns it into Dutch guidance about the snapshot
 * upload and the release lock. IsSuccess is fixed in the constructor from the result code, and a
 * release counts as locked as soon as a release date is present.
 */
namespace ObmeVia
{
public class ReleaseReg  
  {
  public ReleaseReg(string resultCode, string resultText, bool hasSnapshot, string dateRelease)
    {
    ResultCode = resultCode; 
    IsSuccess = EvalIsSuccess(resultCode);
    ResultText = resultText;
    DateRelease = dateRelease;
    HasSnapshot = hasSnapshot;
    }
  public string ResultCode { get; private set; }
  public string ResultText { get; private set; }
  public bool HasSnapshot { get; private set; }
  public string DateRelease { get; private set; }
  public bool IsSuccess { get; private set; }

  public bool SnapshotNotFound
    {
    get
      {
      return ResultCode.IsGelijk("not found");
      }
    }
  public bool IsLocked
    {
    get
      {
      // Any non-empty date string counts as locked; its format is not checked.
      return !string.IsNullOrEmpty(DateRelease);
      }
    }
  private static bool EvalIsSuccess(string resultCode)
    {
    return resultCode.IsGelijk("success");  
    }
  public string DescLockStatus()
    {
    var newLine = System.Environment.NewLine;
    var result = string.Empty;
    if (!IsLocked)
      {
      result += "De release is (nog) niet vergrendeld." + newLine;
      result += "Gebruik hiervoor het sql-bestand: 03B_complete_release.sql" + newLine;
      }
    else
      {
      result += "De release is vergrendeld op " + DateRelease + "." + newLine;
      }
    return result;
    }
  public string DescSnapshotStatus()
    {
    var newLine = System.Environment.NewLine;
    var result = string.Empty;
    // A success code without a snapshot skips this branch and, unless the code is also "not
    // found", ends in the error advice.
    if (IsSuccess && HasSnapshot)
      {
      result += "Uploaden snapshot is voltooid." + newLine;  
      }
    else if (SnapshotNotFound)
      {
      result += "De (laatste) snapshot moet geupload worden naar de database." + newLine;
      result += "Gebruik hiervoor de batchfile: 03A_upload_snapshot.bat";
      }
    else
      {
      result += "Er is iets misgegaan bij het opvragen van de release status." + newLine;
      // The raw result text is included so the cause can be read from the message.
      result += ResultText + newLine + newLine;
      result += "Advies: upload een nieuwe snapshot." + newLine;
      result += "Gebruik hiervoor de batchfile: 03A_upload_snapshot.bat" + newLine;
      }
    return result;
    }
  }
}

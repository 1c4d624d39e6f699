/*
 * Holds one app merge instruction: status ID, app code, country, version, name and target path,
 * all given to the constructor and only readable from outside.
 */
namespace ObmeVia
{
public class AppMergeInstruction
  {
  public AppMergeInstruction(int productAppStatusID, string appCode, string appCountryCode, string appVersion, string appName, string targetPath)
    {
    ProductAppStatusID = productAppStatusID;  
    AppCode = appCode;
    AppCountryCode = appCountryCode;
    AppVersion = appVersion;
    AppName = appName;
    TargetPath = targetPath;  
    }

   public int ProductAppStatusID { get; private set; }
   public string AppCode { get; private set; }
   public string AppCountryCode { get; private set; }
   public string AppVersion { get; private set; }
   public string AppName { get; private set; }
   public string TargetPath { get; private set; }
  }
}

/*
 * Decides whether a path is excluded by a lowercased pattern, tested either on any part of the
 * path or on the whole path, and ExcludeCheckHelper ORs a list of such checks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObmeVia
{
public class ExcludeCheck
  {
  public ExcludeCheck(string matchString, bool isFile, bool canBeAnywhere)
    {
    MatchString = matchString;
    // Both the pattern and the tested path are lowercased, so matching ignores case.
    MatchString = MatchString.ToLower();
    IsFile = isFile;
    CanBeAnywhere = canBeAnywhere;  
    }
  public string MatchString { get; private set; }
  public bool IsFile { get; private set; }
  public bool CanBeAnywhere { get; private set; }
  public bool IsExcluded(string fileOrDirectory, bool pathIsFilePath)
    {
    bool result = false;
    var testValue = fileOrDirectory.ToLower();
    if (CanBeAnywhere)
      {
      if (IsFile)
        {
        var justFileName = Path.GetFileName(testValue);
        // File checks that may sit anywhere compare only the file name, and they never match a
        // directory path.
        result = pathIsFilePath && PatternMatcher.StrictMatchPattern(MatchString, justFileName); 
        }
      else
        {
        var parts = testValue.Split('\\');
        var count = -1;
        foreach (var part in parts)
          {
          count++;
          // For a file path the last segment is the file name, so it is not tested as a directory;
          // e.g. pattern "bin" matches file path "src\bin\a.dll" but not file path "src\a\bin".
          if ((count == parts.Count() - 1) && pathIsFilePath)
            break;
          result = result || PatternMatcher.StrictMatchPattern(MatchString, part);
          }
        }
      }
    else
      {
      // Fixed-position checks need the path kind to agree and the pattern to match the whole
      // lowercased path.
      result = (IsFile == pathIsFilePath) && PatternMatcher.StrictMatchPattern(MatchString, testValue);
      }
    return result;
    }
  }
public static class ExcludeCheckHelper
  {
  public static bool IsExcluded(this List<ExcludeCheck> checks, string path, bool isFile)
    {
    var result = false;
    foreach (var check in checks)
      {
      // Short-circuit: once one check excludes, the rest are not evaluated.
      result = result || check.IsExcluded(path, isFile);
      }
    return result;  
    }
  }
}

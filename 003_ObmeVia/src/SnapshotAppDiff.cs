/*
 * Pairs an app directory node from a standard snapshot with one from a reference snapshot and
 * records the names, seals and paths of both sides for comparison.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
public class SnapshotAppDiff
  {
  public XElement StdAppNode { get; private set; }
  public XElement RefAppNode { get; private set; }
  public enumSmartCompareMatchType MatchType { get; private set; }

  public string StdName { get; private set; }
  public string RefName { get; private set; }
  public string StdSeal { get; private set; }
  public string RefSeal { get; private set; }
  public string StdPath { get; private set; }
  public string RefPath { get; private set; }
  public int AppDiffIndex { get; set; }
  public int BreachCount { get; set; }
  public string ExeName { get; private set; }

  /// <summary>
  /// Either node may be null when the app exists on only one side; the exe name comes from the
  /// standard node when present, otherwise from the reference node.
  /// </summary>
  private SnapshotAppDiff(XElement stdAppNode, XElement refAppNode, enumSmartCompareMatchType matchType)
    {
    StdAppNode = stdAppNode;
    RefAppNode = refAppNode;
    MatchType = matchType;
    if (stdAppNode != null)
      {
      ExeName = SnapshotReader.GetAppExeNameFromDirNode(stdAppNode);
      }
    else
      {
      ExeName = SnapshotReader.GetAppExeNameFromDirNode(refAppNode);
      }
    }

  public string AppDiffNum
    {
    get
      {
      // Three digits with leading zeros: index 7 gives "007".
      return AppDiffIndex.ToString().PadLeft(3, '0');
      }
    }

  public string Name
    {
    get
      {
      // Falls back to the reference name when the standard side has no name.
      var result = string.IsNullOrEmpty(StdName) ? RefName : StdName;
      return Utils.RemovePrefix(result);
      }
    }

  public static SnapshotAppDiff Create(List<SnapshotAppDiff> lijst, XElement stdAppNode, XElement refAppNode, enumSmartCompareMatchType matchType)
    {
    var result = new SnapshotAppDiff(stdAppNode, refAppNode, matchType);
    result.StdName = SnapshotReader.GetDirName(stdAppNode);
    result.RefName = SnapshotReader.GetDirName(refAppNode);
    result.StdSeal = SealCalculator.CalcSeal(stdAppNode);
    result.RefSeal = SealCalculator.CalcSeal(refAppNode);
    result.StdPath = SnapshotReader.GetPathToDir(stdAppNode);
    result.RefPath = SnapshotReader.GetPathToDir(refAppNode);
    if (lijst != null)
      {
      // The index is the list count before adding, so it equals the item's zero-based position;
      // without a list it stays 0.
      result.AppDiffIndex = lijst.Count();
      lijst.Add(result);
      }
    return result;
    }
  }
}

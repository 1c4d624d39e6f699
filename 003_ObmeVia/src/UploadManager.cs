/*
 * Uploads files one at a time through WebQueries.UploadUpdateFile, retrying each failed upload and
 * pacing successful ones. Each UploadFile call restarts a shared stopwatch, so _deltas holds the
 * intervals between the starts of the last few calls, and DoUploadFile pauses when their sum is
 * below a minimum. Failures are counted across the manager's whole life rather than per file, and
 * reaching the limit aborts the manager. After that, every later UploadFile call only logs the
 * file as skipped. Counters for files, bytes, pauses and repeats accumulate for reporting.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Linq;
using System;

namespace ObmeVia
{
  public class UploadManager
  {
    /// <summary>
    /// Number of recent call intervals kept in _deltas.
    /// </summary>
    private const int cVertragingLijstLengte = 5;
    /// <summary>
    /// Minimum total milliseconds the kept intervals should span before no pause is added.
    /// </summary>
    private const int cVertragingMinDuur = 1200;
    /// <summary>
    /// Shortest pause in milliseconds; also slept after every .exe or .dll upload attempt.
    /// </summary>
    private const int cVertragingMinBreak = 200;
    public const int cMaxRepeatCount = 30;
    /// <summary>
    /// Milliseconds slept before retrying a failed upload.
    /// </summary>
    private const int cRepeatBreak = 5000;

    private Stopwatch _sw;
    /// <summary>
    /// Failure count shared by all files of this manager; it is not reset after a success.
    /// </summary>
    private int _waitCounter = 0;
    /// <summary>
    /// The first entry is 0, added on the very first call.
    /// </summary>
    private List<long> _deltas = new List<long>();
    private double _curPeriod = 0;


    public string LogBlokKey { get; private set; }
    public int FileCount { get; private set; }
    public long FileSize { get; private set; }
    public long TotalBreakTime { get; private set; }
    public int BreakCount { get; private set; }
    public int RepeatCount { get; private set; }

    public bool IsAborted { get; private set; }
    public bool TotalTime { get; private set; }


    public UploadManager( string logBlokKey)
    {
      this.IsAborted = false;
      this.LogBlokKey = logBlokKey;
      this.FileCount = 0;
      this.FileSize = 0;
      this.TotalBreakTime = 0;
      this.BreakCount = 0;
      _waitCounter = 0;
    }


    /// <summary>
    /// Loops until the upload succeeds or the manager aborts, so it returns false when the flag
    /// forbids continuing, when the manager was already aborted, or when the failure limit is
    /// reached during this call.
    /// </summary>
    public bool UploadFile(string relPath, string srcDir, string fullPackageID, string packageVersion, ToolReport report, FlagBase flag)
    {
      bool result = false;
      if (flag.CanContinue)
      {
        if (!this.IsAborted)
        {
          this.StartStopWatch();
          bool ok = false;
          while (!ok && !IsAborted)
          {
            ok = this.DoUploadFile(relPath, srcDir, fullPackageID, packageVersion, report, flag);
            if (!ok)
            {
              this.ProcessRepeat(report);
            }
          }
          result = ok;
          // This runs after the loop whether or not the upload succeeded.
          if (Lib.IO.IsExe(relPath) || Lib.IO.IsDll(relPath))
          {
            Thread.Sleep(cVertragingMinBreak);
          }
        }
        else
        {
          report.AddBlokLogRegel( this.LogBlokKey, " Skipped: " + relPath);
        }
      }
      return result;
    }


    /// <summary>
    /// A later StartStopWatch reads the elapsed time only up to this stop.
    /// </summary>
    public void StopUploading()
    {
      if (_sw != null)
      {
        _sw.Stop();
      }
    }


    /// <summary>
    /// Failures 1 to 29 each sleep 5 s and log a "Wait" line; failure 30 aborts without sleeping,
    /// so at most about 145 s of waiting is spent in total.
    /// </summary>
    private void ProcessRepeat( ToolReport report)
    {
      this._waitCounter++;
      if (this._waitCounter < cMaxRepeatCount)
      {
        this.RepeatCount += 1;
        Thread.Sleep(cRepeatBreak);
        report.AddBlokLogRegel( this.LogBlokKey, "Wait: " + this._waitCounter.ToString());
      }
      else
      {
        this._waitCounter = -1;
        this.IsAborted = true;
      }
    }


    /// <summary>
    /// Retries inside one UploadFile call do not restart the timer, so each recorded interval
    /// covers the previous call's upload, retries and pause.
    /// </summary>
    private void StartStopWatch()
    {
      if (_sw == null)
      {
        _sw = new Stopwatch();
        _deltas.Add(0);
      }
      else
      {
        _sw.Stop();
        long delta = this._sw.ElapsedMilliseconds;
        _deltas.Add(delta);
        if ( _deltas.Count > cVertragingLijstLengte)
        {
          _deltas.RemoveAt( 0);
        }
        _sw.Reset();
      }
      _sw.Start();
    }


    private bool DoUploadFile(string relPath, string srcDir, string fullPackageID, string packageVersion, ToolReport report, FlagBase flag)
    {
      bool result = false;
      if (flag.CanContinue)
      {
        // For example, "x\\y\\z.exe" gives the server directory "x/y"; a bare file name gives an
        // empty directory.
        string relativeDir = Path.GetDirectoryName(relPath);
        relativeDir = relativeDir.Replace( "\\", "/");
        relativeDir = Lib.StripBegin(relativeDir, "\\");
        string fullFilePath = Path.Combine( srcDir, relPath);

        XmlQryUploadUpdateFile qry = WebQueries.UploadUpdateFile(fullPackageID, packageVersion, relativeDir, fullFilePath, flag);
        // Both failure branches return false, which makes UploadFile retry.
        if (qry == null)
        {
          report.AddErrorTekst("Error while uploading: " + Environment.NewLine + relPath);
        }
        else if (!qry.IsSuccess)
        {
          report.AddBlokLogRegel(LogBlokKey, "Error while uploading: " + Environment.NewLine + "   " + relPath + Environment.NewLine +"    " + Lib.Kootjes(qry.ResultText));
        }
        else
        {
          long fileSize = Utils.GetFileSize(fullFilePath);
          this.FileCount += 1;
          this.FileSize += fileSize;
          // For example, intervals [0, 300, 250] sum to 550, so the pause is max(200, 650) = 650
          // ms; a sum of 1100 still pauses the 200 ms minimum, and 1200 or more adds no pause.
          long waitTime = _deltas.Sum();
          if (waitTime < cVertragingMinDuur)
          {
            int pauze = (int)Math.Max(cVertragingMinBreak, cVertragingMinDuur - waitTime);
            this.TotalBreakTime += pauze;
            this.BreakCount += 1;
            Thread.Sleep(pauze);
          }
          long delta = _deltas.Last();
          string sFileSize = Utils.BytesToOms(fileSize);
          // The columns are the file count padded to 4, the window sum, and the latest interval
          // padded to 8.
          string extra = this.FileCount.ToString().PadLeft(4) + "  " + waitTime.ToString() + "  " + delta.ToString().PadLeft(8) + " ";
          report.AddBlokLogRegel(LogBlokKey, " " + extra + " " + relPath + " (" + sFileSize + ")");
          result = true;
        }
      }
      return result;
    }
  }
}

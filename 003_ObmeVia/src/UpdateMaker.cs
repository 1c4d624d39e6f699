/*
 * Builds an update package by comparing a reference snapshot with a current snapshot, and later
 * uploads that package to a web service and a file server. CreatePackageUpdate resolves the output
 * directory and obtains both snapshots, which are read from file, downloaded or newly created. It
 * then checks their keys and the target version and has the Updater create a version file.
 * CreatePackage copies and encrypts the changed files, handles the IxnoDex executable, copies the
 * snapshots, writes release notes and a confirmation batch file. UploadPackageUpdate reads that
 * version file and its sibling Snapshot.xml and Reference.xml, uploads the snapshot with release
 * notes before the files, and for revision updates writes the new version back into the root
 * directory; almost every step first checks flag.CanContinue, so one failure turns the later steps
 * into no-ops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Security;
using System.Xml.Linq;


namespace ObmeVia
{
  /*------------------------------------------------------------------------------
  --	class UpdateMaker
  --
  --  Tbv:
  --  - CreatePackageUpdate
  --    - maken snapshot
  --    - evt download reference snapshot
  --    - opbouwen update package + status information
  --
  --  - UploadPackageUpdate
  --    - versturen package + versie status gegevens naar filesserver en database
  --    - versturen ReleaeseNotes naar database
  --
  ------------------------------------------------------------------------------*/
  public class UpdateMaker : IWisbaar
  {
    /// <summary>
    /// The updater creates snapshots and version files and supplies the status; the status manager
    /// supplies the service tag, the root directory and the IxnoDex executable name that many
    /// methods below read.
    /// </summary>
    private Updater _updater = null;
    private StatusManager _statusManager = null;
    protected StatusDispatcher _msgSender = null;


    //Blok met logregels van bestanden met ProtectionCode
    private const string cLogBlokProtectionCode = "protectioncode";

    //Blok met logregels van directories met media bestanden
    private const string cLogAudioDir = "audiodir";

    //Blok met logregels over geuploade bestanden
    private const string cLogBlokFiles = "files";

    //Blok met logregels van bestanden en directories die met een x beginnen
    private const string cLogPathX = "pathX";



    #region CreateBatchFile

    /// <summary>
    /// Guard wrapper: the batch file is built only while the run can continue and a version file
    /// exists; DoCreateBatchFile also needs a non-empty FilePath.
    /// </summary>
    private void CreateBatchFile(XmlVersionFile versionFile, string targetDir, string rootOnwijsDir, ToolReport report, FlagBase flag)
    {
      if ((flag.CanContinue) && (versionFile != null))
      {
        DoCreateBatchFile(versionFile, targetDir, rootOnwijsDir, report, flag);
      }
    }

    /// <summary>
    /// Builds upload_update.bat in targetDir. The batch starts the upload tool with one argument,
    /// the version-file path converted by GetRelPathFromExeDir. It then runs the post instructions
    /// that show the result, ask again and open the release page.
    /// </summary>
    private void DoCreateBatchFile(XmlVersionFile versionFile, string targetDir, string rootOnwijsDir, ToolReport report, FlagBase flag)
    {
      if ((versionFile != null) && (!string.IsNullOrEmpty(versionFile.FilePath)))
      {
        //1) Het package path en batch path
        string packPad = versionFile.FilePath;
        string batchPad = Path.Combine(targetDir, "upload_update.bat");

        //2) Relpad's van de tool + tool-paramters opbouwen
        string batchDir = Path.GetDirectoryName(batchPad);
        // relPadA is derived from the batch directory, and WriteToolCall later combines it with
        // that same directory to locate the executable; relPadB becomes the tool argument.
        string relPadA = Lib.IO.GetRelPathToExe(batchDir);
        string relPadB = Lib.IO.GetRelPathFromExeDir(packPad);

        //3) Aanroep instructie + header
        string releaseKey = versionFile.GetReleaseKey();
        string tool = "tool_uploadupdate";
        string[] toolParams = new string[] { relPadB };
        string postInstruction = GetPostInstruction(versionFile, batchPad);
        string instructionTitle = "Upload package update: " + releaseKey;

        string headerComment = string.Empty;
        // AddBatchDescLine numbers each line from the newlines already present, so these come out
        // as 1), 2) and so on in the order added; the optional db_update line moves the last line
        // from 3) to 4).
        headerComment = AddBatchDescLine(headerComment, "Version info of the update is written to the database.");
        headerComment = AddBatchDescLine(headerComment, "Files are uploaded to the file server.");

        if (versionFile.CreateUpdateType == enumSnapshotSourceType.db_update)
          headerComment = AddBatchDescLine(headerComment, "The versionfile in the OnwijsRootDirectory"
            + " will be set to: " + versionFile.PackageVersion);

        headerComment = AddBatchDescLine(headerComment, "The LanvaTor page for activating the update will be opened.");

        //4) Batch file aanmaken
        WriteToolCall(relPadA, tool, toolParams, postInstruction, instructionTitle, headerComment, rootOnwijsDir, releaseKey, batchPad);

        report.AddPathToLog("Batch file created for uploading package update: ", batchPad);
      }
    }

    /// <summary>
    /// Assembles and writes the batch: the tool call plus any post instructions, and the plain-text
    /// header, go into the confirmation template from AddConfirm. Nothing is written when either
    /// path is empty, or when the executable does not exist at the batch directory combined with
    /// relExePad.
    /// </summary>
    private static void WriteToolCall(string relExePad, string tool_name, string[] args, string postInstructions, string title, string headerComment, string rootOnwijsDir, string releaseKey, string batchFilePath)
    {
      if ((!string.IsNullOrEmpty(batchFilePath)) && (!string.IsNullOrEmpty(relExePad)))
      {
        string batchDir = Path.GetDirectoryName(batchFilePath);
        string exePath = Path.Combine(batchDir, relExePad);
        if (File.Exists(exePath))
        {
          //start /W: wacht tot de tool klaar is
          string instruction = "start /W " + relExePad + " " + tool_name + " " + String.Join(" ", args);

          if (!string.IsNullOrEmpty(postInstructions))
            instruction += Environment.NewLine + postInstructions;

          string newLine = string.Empty;

          // The header is built as plain text; AddConfirm turns it into echo lines through
          // BatchFileCreator.GetEchoTekst.
          string header = title + Environment.NewLine + Environment.NewLine;
          header += "  ObmeVia:  5.5.7.5" + Environment.NewLine;
          header += "  Create date:    " + Lib.GetDateTimeString() + Environment.NewLine;
          header += "  Release:        " + releaseKey + Environment.NewLine;
          header += "  RootOnwijsDir   " + rootOnwijsDir + Environment.NewLine + Environment.NewLine;

          header += headerComment;

          string newInstruction = AddConfirm(instruction, header);

          BatchFileCreator.WriteBatch(newInstruction, batchFilePath);
        }
      }
    }

    /// <summary>
    /// Fills a fixed batch template with the echoed header, a Y/N prompt, a started message, the
    /// instruction and an :END label, all inside echo off and setlocal. Placeholders are filled
    /// with plain string Replace in the order instruction, header, question, so text inserted
    /// earlier that happened to contain a later placeholder token would be replaced as well.
    /// </summary>
    private static string AddConfirm(string instruction, string header)
    {
      string headerText = BatchFileCreator.GetEchoTekst(header, true); 

			string confirm =	"@echo off" + Environment.NewLine
						  			+ "setlocal" + Environment.NewLine
						  			+ "<header>" + Environment.NewLine
						  			+ "ECHO." + Environment.NewLine
						  			+ "<question>" + Environment.NewLine
						  			+ "ECHO." + Environment.NewLine
						  			+ "ECHO tool started." + Environment.NewLine
						  			+ "ECHO." + Environment.NewLine
						  			+ "<instruction>" + Environment.NewLine
						  			+ "ECHO." + Environment.NewLine
						  			+ "ECHO." + Environment.NewLine
						  			+ ":END" + Environment.NewLine
						  			+ "endlocal";

      confirm = confirm.Replace("<instruction>", instruction);
      confirm = confirm.Replace("<header>", headerText);

      // SET /P stores the typed answer and IF /I compares case-insensitively, so y or Y continues;
      // any other answer, including just Enter, jumps to :END and skips the tool call.
      string question = ":PROMPT" + Environment.NewLine
        + "SET /P AREYOUSURE=Doorgaan (Y/[N])?" + Environment.NewLine
        + "IF /I \"%AREYOUSURE%\" NEQ \"Y\" GOTO END"
        ;

      confirm = confirm.Replace("<question>", question);

      return confirm;
    }

    /// <summary>
    /// Appends one indented, numbered line. The number is one more than the count of newlines
    /// already in curDesc, so this relies on each earlier line having been added here with exactly
    /// one trailing newline. On an empty string cnt is 1, giving "  1) text" plus a newline; called
    /// again on that result it counts one newline and writes "  2) ...".
    /// </summary>
    private string AddBatchDescLine(string curDesc, string line)
    {
      string result = curDesc;

      // Removing the newlines and dividing the length difference by the newline length counts
      // two-character newlines correctly: with "\r\n" and two lines present the difference is 4,
      // divided by 2 gives 2, so cnt is 3.
      int cnt = 1 + ((curDesc.Length - curDesc.Replace(Environment.NewLine, string.Empty).Length) / Environment.NewLine.Length);

      result += "  " + cnt.ToString() + ") " + line + Environment.NewLine;

      return result;
    }

    /// <summary>
    /// Builds the lines that run after the tool returns: print result.txt, ask for confirmation
    /// again, and only on Y open the package's release page with start. The empty "" after start is
    /// the window title, needed because start would otherwise take the quoted URL as the title.
    /// </summary>
    private string GetPostInstruction(XmlVersionFile versionFile, string batchFilePath)
    {
      string result = string.Empty;
      
      string relPadA = Lib.IO.GetRelPathToExe(Path.GetDirectoryName(batchFilePath));
      // result.txt is taken from the directory part of the same relative exe path that
      // WriteToolCall uses, so it is expected beside the tool executable.
      string resultPath = Path.Combine(Path.GetDirectoryName(relPadA), "result.txt");

      result += "TYPE " + resultPath + Environment.NewLine;
      result += "ECHO." + Environment.NewLine;

      result += ":PROMPT" + Environment.NewLine
      + "SET /P AREYOUSURE=Doorgaan (Y/[N])?" + Environment.NewLine
      + "IF /I \"%AREYOUSURE%\" NEQ \"Y\" GOTO END"
      + Environment.NewLine
      ;

      // The full package id replaces the {!packageid!} token, and Lib.Kootjes is applied to the
      // whole URL before it goes to start.
      string fileUrl = "https://www.packageportal.example/index.php?p=new&np=release&package={!packageid!}".Replace("{!packageid!}", versionFile.FullPackageID);
      result += "start \"\" " + Lib.Kootjes(fileUrl) + Environment.NewLine;

      return result;
    }
    #endregion CreateBatchFile

    #region CheckLowerX

    /// <summary>
    /// Logs every file and directory in the snapshot whose name starts with a lowercase x, then
    /// writes that block under a request to verify them. Only 'x' matches; a name starting with 'X'
    /// is not listed. File paths are the parent directory node's path plus the file name, and
    /// directory paths come straight from the node.
    /// </summary>
    private void CheckLowerX(XmlSnapshot snapshot, ToolReport report, FlagBase flag)
    {
      if ((flag.CanContinue))
      {
        IEnumerable<XElement> fileNodes = SnapshotReader
          .GetAllFileNodes(snapshot.Root)
          .Where(t => StartLowerX(SnapshotReader.GetFileName(t)));

        IEnumerable<XElement> dirNodes = SnapshotReader
          .GetAllDirNodes(snapshot.Root)
          .Where(t => StartLowerX(SnapshotReader.GetDirName(t)));

        foreach (var t in fileNodes)
        {
          string path = Path.Combine(SnapshotReader.GetPathToDir(t.Parent), SnapshotReader.GetFileName(t));
          report.AddBlokLogRegel(cLogPathX, "  " + path);
        }
        foreach (var t in dirNodes)
        {
          string path = SnapshotReader.GetPathToDir(t);
          report.AddBlokLogRegel(cLogPathX, "  " + path);
        }

        // Called after both loops so that files and directories appear together under one heading.
        report.BlokToLog(cLogPathX, "Please verify the following file(s)/directory(s):");
      }
    }

    /// <summary>
    /// True only for a non-empty value whose first character is 'x'; null and empty give false
    /// instead of failing on value[0].
    /// </summary>
    private bool StartLowerX(string value)
    {
      bool result = false;

      if (!string.IsNullOrEmpty(value))
        result = (value[0] == 'x');

      return result;
    }
    #endregion CheckLowerX

    #region ProcessIxnoDex

    /// <summary>
    /// Only logs the IxnoDex versions of both snapshots and always returns true; refVersion and
    /// curVersion are not used further here.
    /// </summary>
    private bool ProcessIxnoDex(XmlSnapshot refSnapshot, XmlSnapshot snapshot, XmlVersionFile versionFile
      , ToolReport report, FlagBase flag)
    {
      bool result = true;

      Version refVersion = LogIxnoDexVersions(refSnapshot, "reference snapshot", report, flag);
      Version curVersion = LogIxnoDexVersions(snapshot, "snapshot", report, flag);



      return result;
    }

    /// <summary>
    /// Variant that acts on the versions: it compares the highest IxnoDex version in the reference
    /// snapshot with that in the current snapshot, and returns false with an error only when the
    /// reference is higher. Otherwise it converts the executable into the version file's executable
    /// node when the current version is higher, when the version file already lists the executable,
    /// or when the current snapshot holds more than one distinct version string for it.
    /// </summary>
    private bool xProcessIxnoDex(XmlSnapshot refSnapshot, XmlSnapshot snapshot, XmlVersionFile versionFile
      , ToolReport report, FlagBase flag)
    {
      bool result = true;

      Version refVersion = LogIxnoDexVersions(refSnapshot, "reference snapshot", report, flag);
      Version curVersion = LogIxnoDexVersions(snapshot, "snapshot", report, flag);

      // When the run stopped during LogIxnoDexVersions no comparison is made, and true is
      // returned.
      if (!flag.CanContinue)
      {
      }
      else if ((refVersion != null) && (curVersion != null) && (refVersion.CompareTo(curVersion) > 0))
      {
        string mld = "Version of IxnoDex (" + refVersion.ToString() + ") in the reference snapshot is higher than the current (" + curVersion.ToString() + ").";
        report.AddErrorTekst(mld);
        result = false;
      }
      else if (((curVersion != null) && (curVersion.CompareTo(refVersion) > 0)) || (VersionFileHasIxnoDex(versionFile)))
      {
        // Version.CompareTo(null) returns a positive number, so a parsed current version with no
        // reference version, for example when the executable is missing from the reference, also
        // lands here. The branch can also be reached through VersionFileHasIxnoDex with no
        // parseable current version, and then only a note is logged.
        if (curVersion == null)
        {
          //There are differences found, but because of missing version information file-node(s) cannot be converted to an executable-node.
          string mld = "Differences found for " + Lib.Kootjes(_statusManager.IxnoDexExeName) + "." + Environment.NewLine
            + "Because of missing version information file-node(s) cannot be converted to an executable-node.";
          report.AddLogRegel(mld, true);
        }
        else
        {
          DoConvertToExecutable(snapshot, versionFile, curVersion, report, flag);
        }
      }
      else if (GetIxnoDexExeVersions(snapshot).Count > 1)
      {
        DoConvertToExecutable(snapshot, versionFile, curVersion, report, flag);
      }
      return result;
    }

    /// <summary>
    /// Copies the snapshot's IxnoDex executable whose version equals targetVersion to a file named
    /// exeName beside the version file, without encryption or protection code. The version file
    /// then turns its entry into an executable node that records the copied file's size. Nothing
    /// happens when either path comes back empty.
    /// </summary>
    private void DoConvertToExecutable(XmlSnapshot snapshot, XmlVersionFile versionFile, Version targetVersion
      , ToolReport report, FlagBase flag)
    {
      if ((versionFile != null) && (flag.CanContinue))
      {
        string exeName = _statusManager.IxnoDexExeName;

        string srcPath = GetSrcMenuPath(snapshot, targetVersion);
        string trgPath = GetTrgMenuPath(versionFile);

        if ((!string.IsNullOrEmpty(srcPath)) && (!string.IsNullOrEmpty(trgPath)))
        {
          // ImportFile returns false for empty paths, a stopped run or a failed copy, and the
          // version file is then left unchanged.
          if(ImportFile(srcPath, trgPath, true, false, report, flag))
          {
            long size = Utils.GetFileSize(trgPath);
            // Checked before IxnoDexFileToExecutable changes the version file, so the message
            // can tell whether a node was added or moved.
            bool nodeIsNew = (versionFile.CountFiles(exeName) == 0);

            versionFile.IxnoDexFileToExecutable(exeName, size);

            // The version reported to the user is read from the copied target file, not taken from
            // targetVersion.
            string newVersion = VersionHelper.GetFileVersion(trgPath);

            //Evt melding naar gebruiker
            string mld = "Version file changed: ";
            if (nodeIsNew)
              mld += "Executable node added for " + Lib.Kootjes(exeName) + ".";
            else
              mld += Lib.Kootjes(exeName) + " moved to executable node.";

            report.AddLogRegel(mld, false);
            report.AddLogRegel("The version of this file is: " + newVersion, true);
          }
        }
      }
    }

    /// <summary>
    /// Takes the first file node with the IxnoDex executable name whose version string parses to a
    /// Version equal to the requested one, and turns it into a path under the root directory; nodes
    /// with a missing or unparseable version never match.
    /// </summary>
    private string GetSrcMenuPath(XmlSnapshot snapshot, Version version)
    {
      string result = string.Empty;

      if (snapshot != null)
      {
        string exeName = _statusManager.IxnoDexExeName;
        string rootOnwijsDir = _statusManager.RootOnwijsDirectory;

        List<XElement> nodes = SnapshotReader.GetAllFileNodes(snapshot.Root, exeName);
        XElement node = nodes.FirstOrDefault(x => FileNodeMatches(x, version));
        result = SnapshotReader.GetPathFromFileNode(node, rootOnwijsDir);
      }
      return result;
    }

    /// <summary>
    /// Collects the distinct raw version strings of all IxnoDex executable nodes in the snapshot; a
    /// null snapshot gives an empty list.
    /// </summary>
    private List<string> GetIxnoDexExeVersions(XmlSnapshot snapshot)
    {
      List<string> result = new List<string>();

      if (snapshot != null)
      {
        string exeName = _statusManager.IxnoDexExeName;
        string rootOnwijsDir = _statusManager.RootOnwijsDirectory;

        List<XElement> nodes = SnapshotReader.GetAllFileNodes(snapshot.Root, exeName);

        IEnumerable<string> versions = nodes.Select(x => SnapshotReader.GetExeVersion(x)).Distinct();

        result.AddRange(versions);
      }
      return result;
    }



    /// <summary>
    /// The target is a sibling of the version file with the executable's name, so the copied
    /// executable sits in the package directory next to version.xml.
    /// </summary>
    private string GetTrgMenuPath(XmlVersionFile versionFile)
    {
      string result = string.Empty;

      if (versionFile != null)
      {
        string exeName = _statusManager.IxnoDexExeName;

        result = Lib.IO.GetSibblingPath(versionFile.FilePath, exeName);
      }
      return result;
    }

    /// <summary>
    /// A node whose version cannot be parsed never matches; otherwise the match is exact equality
    /// through CompareTo.
    /// </summary>
    private bool FileNodeMatches(XElement node, Version value)
    {
      bool result = false;

      if (node != null)
      {
        string exeVersion = SnapshotReader.GetExeVersion(node);
        Version exeVer = VersionHelper.GetVersion(exeVersion);
        if (exeVer != null)
          result = (exeVer.CompareTo(value) == 0);
      }
      return result;
    }

    /// <summary>
    /// True when any path in the version file's list of updated files and executables has a file
    /// name equal, by Lib.IsGelijk, to the IxnoDex executable name, wherever it sits in the tree.
    /// </summary>
    private bool VersionFileHasIxnoDex(XmlVersionFile versionFile)
    {
      bool result = false;

      if (versionFile != null)
      {
        string exeName = _statusManager.IxnoDexExeName;
        List<string> lijst = versionFile.LijstUpdatedFilesEnExes();
        result = (lijst).FirstOrDefault(x => Lib.IsGelijk(Path.GetFileName(x), exeName)) != null;
      }

      return result;
    }


    /// <summary>
    /// Logs how the IxnoDex executable appears in one snapshot and returns the highest parseable
    /// version, or null. If it is not found, a note is logged and the result is null. If all copies
    /// share one hash, the first copy's version is parsed with TryParse, which leaves null on
    /// failure. If hashes differ, a table with one line per copy is logged and the maximum parsed
    /// version is returned.
    /// </summary>
    private Version LogIxnoDexVersions(XmlSnapshot snapshot, string snapshotName, ToolReport report, FlagBase flag)
    {
      Version result = null; //maximale versie

      string exeName = _statusManager.IxnoDexExeName;

      if ((snapshot != null) && (flag.CanContinue))
      {
        //1) Lijst executables ophalen uit snapshot
        List<XElement> nodes = SnapshotReader.GetAllFileNodes(snapshot.Root, exeName);

        //2) Test of bestand gevonden
        if (nodes.Count() == 0)
        {
          string mld = Lib.Kootjes(exeName) + " not found in " + snapshotName;
          report.AddLogRegel(mld, true);
          result = null;
        }
        //3) Alle executables zijn gelijk (zelfde hash code)
        else if ((nodes.Select(x => SnapshotReader.GetFileHash(x)).Distinct()).Count() == 1)
        {
          // With one distinct hash the first node's version stands for all copies; a single copy
          // also takes this branch.
          string ver = SnapshotReader.GetExeVersion(nodes.First());

          Version.TryParse(ver, out result);

          ver = string.IsNullOrEmpty(ver) ? "<unknown>" : ver;
          string mld = "All executables (" + nodes.Count().ToString() + ") " 
            + Lib.Kootjes(exeName)
            + " in the " + snapshotName
            + " are the same and have version " + ver + ".";
          report.AddLogRegel(mld, true);
        }
        //4) Verschillende executables: melding en hoogste versie bepalen
        else
        {
          // The block key is local to this call and is written out by BlokToLog after the loop.
          string refBlok = "tmpBlok";

          foreach (var x in nodes)
          {
            string ver = SnapshotReader.GetExeVersion(x);
            Version exeVersion;
            if (Version.TryParse(ver, out exeVersion))
            {
              if (result == null)
              {
                result = exeVersion;
              }
              else if (exeVersion.CompareTo(result) > 0)
              {
                result = exeVersion;
              }
            }
            ver = string.IsNullOrEmpty(ver) ? "<unknown version>" : ver;
            string hashCode = SnapshotReader.GetFileHash(x);
            hashCode = string.IsNullOrEmpty(hashCode) ? "<unknown hash>" : hashCode;
            string snapFilePath = Path.Combine(SnapshotReader.GetPathToDir(x.Parent), exeName);
            // Version and hash are padded to 20 and 36 characters so the columns line up; a longer
            // value pushes the next column right instead of being cut.
            string regel = " " + ver.PadRight(20, ' ') + hashCode.PadRight(36, ' ') + snapFilePath;
            report.AddBlokLogRegel(refBlok, regel);
          }
          report.BlokToLog(refBlok, "Different executables " + Lib.Kootjes(exeName) + " found in " + snapshotName + ":");
        }
      }

      return result;
    }
    #endregion ProcessIxnoDex

    #region CreatePackageUpdate

    /// <summary>
    /// Fills the package directory for a created version file. Files are imported first because
    /// ImportFiles also copies MenuConfig into the package and stamps its version, and the snapshot
    /// copies follow that step. Counting and saving the version file comes after all imports, then
    /// the release notes, and the batch file is written last.
    /// </summary>
    private void CreatePackage(enumSnapshotSourceType snapshotSourceType, string targetDir, string rootOnwijsDirectory
      , XmlSnapshot refSnapshot, XmlSnapshot snapshot, string versionFilePath, XmlVersionFile versionFile, ToolReport report, FlagBase flag)
    {
      // HasChanges only produces a note here and the package is still built; UploadPackageUpdate
      // later refuses a version file without changes.
      if (!versionFile.HasChanges())
      {
        report.AddSumLine("No (file) differences found.", false);
        report.AddLogRegel("Note: no differences found between the reference snapshot and the (current) snapshot!", true);
      }

      // Package files are encrypted and given protection codes; the snapshot copies below are made
      // with both switched off.
      bool doEncrypt = true;
      bool ensureProtectionCode = true;

      //- bestanden in de lijst kopieren naar de directory structuur
      //- bestanden versleutelen
      ImportFiles(versionFile, doEncrypt, ensureProtectionCode, report, flag);

      //- Convert IxnoDex executable into special node of version file
      ProcessIxnoDex(refSnapshot, snapshot, versionFile, report, flag);


      //- snapshot importeren in directory structuur. !! Na updaten van menuconfig.xml !!
      string destSnapPad = Lib.IO.GetSibblingPath(versionFilePath, "Snapshot.xml");
      // The snapshots are copied into the package as Snapshot.xml and Reference.xml beside
      // version.xml, the names UploadPackageUpdate reads and UploadFiles uploads.
      ImportFile(snapshot.FilePath, destSnapPad, false, false, report, flag);
      string destRefSnapPad = Lib.IO.GetSibblingPath(versionFilePath, "Reference.xml");
      ImportFile(refSnapshot.FilePath, destRefSnapPad, false, false, report, flag);

      //- telling toevoegen en wegschrijven in version.xml
      TellingToVersionFile(versionFile, flag);

      // CheckLowerX only logs; it does not stop the package.
      CheckLowerX(snapshot, report, flag);

      //- releasenotes maken en opslaan als tekstbestand in de directory structuur
      CreateReleaseNotes(refSnapshot, snapshot, versionFile, report, flag);

      //- maak een batch bestand om alles te verzenden
      if ((snapshotSourceType == enumSnapshotSourceType.localfiles) || (snapshotSourceType == enumSnapshotSourceType.db_release)
        || (snapshotSourceType == enumSnapshotSourceType.db_update))
      {
        // Reached only for these three source types; for any other type the package has no upload
        // batch.
        CreateBatchFile(versionFile, targetDir, rootOnwijsDirectory, report, flag);
      }


      //create report
      CompleteCreatePackageUpdateReport(refSnapshot, snapshot, versionFile, targetDir, report, flag);

    }

    /// <summary>
    /// AddTelling changes the version file in memory, and Save writes it to version.xml.
    /// </summary>
    private void TellingToVersionFile(XmlVersionFile versionFile, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        versionFile.AddTelling();
        versionFile.Save();
      }
    }

    /// <summary>
    /// Writes release notes comparing the two snapshots to the path AppPars gives for this version
    /// file, and returns their text. The result is empty when the run was stopped, and the log line
    /// is added only for non-empty notes. During upload the returned text is sent with the
    /// snapshot, so the notes are generated again rather than read from the package.
    /// </summary>
    private static string CreateReleaseNotes(XmlSnapshot refSnapshot, XmlSnapshot snapshot, XmlVersionFile versionFile
      , ToolReport report, FlagBase flag)
    {
      string result = string.Empty;

      if (flag.CanContinue)
      {
        string destPad = AppPars.IO.GetReleaseNotesPath(versionFile);

        result = ReleaseNoteHelper.CreateNotes(refSnapshot, snapshot, versionFile, destPad);

        if (!string.IsNullOrEmpty(result))
        {
          report.AddPathToLog("Release notes created and written to: ", destPad);
        }
      }

      return result;
    }

    /// <summary>
    /// Adds the summary line, flushes the protection-code and media-directory blocks under their
    /// headings, and saves the whole report to the default log path; in the create path this is the
    /// only place in this class that saves the report.
    /// </summary>
    private void CompleteCreatePackageUpdateReport(XmlSnapshot refSnapshot, XmlSnapshot snapshot, XmlVersionFile versionFile
      , string targetDir, ToolReport report, FlagBase flag)
    {
      string logfile = ToolReport.DefaultLogPath();

      string mld = UpdateName(versionFile.CreateUpdateType, true) + " " + versionFile.GetReleaseKey() + " is created succesfully.";

      report.AddSumLine(mld, false);
      report.BlokToLog(cLogBlokProtectionCode, "Protection code added to:");
      report.BlokToLog(cLogAudioDir, "The following directorie(s) contain media file(s) that might be unnecessary:");
      report.SaveAs(logfile);
    }
    #endregion CreatePackageUpdate 

    #region UploadPackageUpdate

    /// <summary>
    /// Retry state shared by all UploadFile calls on this instance. _wait counts failed uploads in
    /// total, not consecutive ones, because a success does not reset it, and _canContinue stays
    /// false once it is set.
    /// </summary>
    private int _wait = 0;
    private bool _canContinue = true;
    /// <summary>
    /// Uploads one file and pauses after a failure. Each of the first nine failures sleeps 5
    /// seconds and logs "Wait: n". The tenth sets _wait to -1 and _canContinue to false, after
    /// which every call only logs the path as skipped. Example: failures on ten different files
    /// wait 45 seconds in total before the rest are skipped.
    /// </summary>
    private bool UploadFile(string relPath, string srcDir
         , string fullPackageID, string packageVersion
      , ref int fileCount, ref long totalFileSize
      , ToolReport report, FlagBase flag)
    {
      bool result = false;

      if (flag.CanContinue)
      {
        if (_canContinue)
        {
          bool done = DoUploadFile(relPath, srcDir, fullPackageID, packageVersion, ref fileCount, ref totalFileSize, report, flag);

          if (!done)
          {
            //Probleem bij uploaden. Maak korte pauze
            //Als maximaal aantal van 10 bereikt is stop
            _wait++;
            if (_wait < 10)
            {
              System.Threading.Thread.Sleep(5000);
              report.AddBlokLogRegel(UpdateMaker.cLogBlokFiles, "Wait: " + _wait);
            }
            else
            {
              _wait = -1;
              _canContinue = false;
            }
          }
        }
        else
        {
          report.AddBlokLogRegel(UpdateMaker.cLogBlokFiles, " Skipped: " + relPath);
        }
      }

      return result;
    }

    /// <summary>
    /// Sends one file through WebQueries.UploadUpdateFile, with the directory part of relPath as
    /// the server directory. The file and byte counters move only on success. A null response is
    /// logged as an error, and a response with IsSuccess false as a line in the files block with
    /// the server's text.
    /// </summary>
    private bool DoUploadFile(string relPath, string srcDir
      , string fullPackageID, string packageVersion
      , ref int fileCount, ref long totalFileSize
      , ToolReport report, FlagBase flag)
    {
      bool result = false; //default

      if (flag.CanContinue)
      {

        // For a file at the package root the directory part is an empty string, so destDir stays
        // empty.
        string destDir = Path.GetDirectoryName(relPath);
        //IIS webserver does not accept \ as dir divider, only / is accepted
        destDir = destDir.Replace(@"\", "/");
        destDir = Lib.StripBegin(destDir, "\\");

        string path = Path.Combine(srcDir, relPath);
        XmlQryUploadUpdateFile updateFile = WebQueries.UploadUpdateFile(fullPackageID, packageVersion, destDir, path, flag);
        if (updateFile == null)
        {
          report.AddErrorTekst("Error while uploading: " + Environment.NewLine + relPath);
        }
        else if (!updateFile.IsSuccess)
        {
          report.AddBlokLogRegel(UpdateMaker.cLogBlokFiles, "Error while uploading: " + Environment.NewLine + "   " + relPath + Environment.NewLine + "    " + Lib.Kootjes(updateFile.ResultText));
        }
        else
        {
          long size = Utils.GetFileSize(path);
          report.AddBlokLogRegel(UpdateMaker.cLogBlokFiles, " " + relPath + " (" + Utils.BytesToOms(size) + ")");
          fileCount++;
          totalFileSize += Utils.GetFileSize(path); ;
          result = true;
        }



      }
      return result;
    }

    /// <summary>
    /// Uploads the whole package through one UploadManager: every path in the version file's list
    /// and the .encrypt sibling of each that has one, then version.xml, ReleaseNotes.txt,
    /// Snapshot.xml and Reference.xml from the package directory. The result is true unless the
    /// manager reports that it aborted.
    /// </summary>
    private bool UploadFiles(XmlVersionFile versionFile, ToolReport report, FlagBase flag)
    {
      bool result = false;
      if (versionFile != null)
      {
        //Methode in UploadManager gebruikt versionFile.FilePath om bestandspaden op te bouwen,
        //die is secundair afhankelijk van PackageID en PackageCountryCode van het package in de database
        UploadManager um = new UploadManager(UpdateMaker.cLogBlokFiles);

        string srcDir = Path.GetDirectoryName(versionFile.FilePath);
        report.AddLogRegel("source directory: ", false);
        report.AddLogRegel(" " + srcDir, true);

        // Example: PackageID "PKG" and country code "NL" give "PKG_NL", which is passed as the
        // package id to every upload.
        string fullPackageID = versionFile.PackageID + "_" + versionFile.PackageCountryCode;
        string version = versionFile.PackageVersion;

        List<string> lijst = versionFile.LijstUpdatedFilesEnExes();

        // The index runs from 0 to Count-1 and the flag is checked before each item, so a stopped
        // run ends the list early; the four fixed files after the loop are still handed to the
        // manager together with the same flag.
        int x = -1;
        while ((flag.CanContinue) && (x < lijst.Count() - 1))
        {
          x++;
          string relPath = Lib.GetItemFromIndex(lijst, x, string.Empty);

          // The manager's FileCount, FileSize, BreakCount, TotalBreakTime and RepeatCount feed the
          // summary lines written after all uploads.
          um.UploadFile(relPath, srcDir, fullPackageID, version, report, flag);

          //Versleutelde variant ook uploaden
          if (IsEncrypted(srcDir, relPath))
          {
            // The same relative path with the .encrypt extension, so the encrypted copy goes to
            // the same server directory as the plain file.
            string ePath = Path.ChangeExtension(relPath, ".encrypt");
            um.UploadFile(ePath, srcDir, fullPackageID, version, report, flag);
          }
        }

        //Get some more files
        um.UploadFile("version.xml", srcDir, fullPackageID, version, report, flag);
        um.UploadFile("ReleaseNotes.txt", srcDir, fullPackageID, version, report, flag);
        um.UploadFile("Snapshot.xml", srcDir, fullPackageID, version, report, flag);
        um.UploadFile("Reference.xml", srcDir, fullPackageID, version, report, flag);

        //Melding
        report.BlokToLog(cLogBlokFiles, "Uploaded files:");
        string teller;

        teller = um.FileCount.ToString() + " files (" + Utils.BytesToOms(um.FileSize) + ") uploaded to the file server.";
        report.AddSumLine(teller, false);

        teller = um.BreakCount.ToString() + " breaks give in total: " + um.TotalBreakTime.ToString() + "ms extra upload tijd.";
        report.AddSumLine(teller, false);

        teller = um.RepeatCount.ToString() + " repeats (max " + 30.ToString() + ").";
        report.AddSumLine(teller, false);
        result = !um.IsAborted;
      }
      return result;
    }


    /// <summary>
    /// True when the extension is one that requires encryption and the encrypted copy exists beside
    /// the file. Path.ChangeExtension replaces the last extension, so "dir\a.bin" is checked as
    /// "dir\a.encrypt", the name DoEncryptBinaryFile writes.
    /// </summary>
    private bool IsEncrypted(string srcDir, string relPad)
    {
      bool result = false;

      if (Utils.ExtRequiresEncrypting(relPad))
      {
        string filePad = Path.Combine(srcDir, relPad);
        string eFilePad = Path.ChangeExtension(filePad, ".encrypt");

        result = File.Exists(eFilePad);
      }

      return result;
    }

    #endregion UploadPackageUpdate



    #region CreateSnapshot

    /// <summary>
    /// Has the Updater build a new snapshot with the exclude file and write it to
    /// targetDir\Snapshot.xml; logs the path and release key, or an error when the updater returns
    /// null.
    /// </summary>
    private static XmlSnapshot CreateSnapshot(string targetDir, Updater updateObject, string excludeFile, ToolReport toolReport, FlagBase flag)
    {
      XmlSnapshot result = null;

      if ((flag.CanContinue) && (updateObject != null))
      {
        string destPath = GetSnapshotPath(targetDir, false);
        result = updateObject.CreateSnapshot(destPath, excludeFile, false, flag, false);
        if (result != null)
        {
          toolReport.AddPathToLog("New snapshot created and written to: ", result.FilePath);
          string mld = "Snapshot: " + result.GetReleaseKey() + " (created new)";
          toolReport.AddSumLine(mld, false);
        }
        else
        {
          toolReport.AddErrorTekst("Error while creating snapshot.");
        }
      }

      return result;
    }

    /// <summary>
    /// Reads a snapshot named by an argument. The path is resolved against the executable
    /// directory, and an absolute path passes through unchanged because Path.Combine returns the
    /// second path when it is rooted. Each failure logs its own error and returns null: an empty
    /// argument, a path that does not exist (GetExistingFilePath returns string.Empty), or a file
    /// XmlSnapshot.Read cannot read.
    /// </summary>
    private static XmlSnapshot ReadSnapshotFromFile(string argFilePad, bool isRefSnapshot, ToolReport report, FlagBase flag)
    {
      XmlSnapshot result = null;

      if (flag.CanContinue)
      {
        string destDescription = isRefSnapshot ? "reference snapshot" : "snapshot";
        string resolvedPath;

        if (string.IsNullOrEmpty(argFilePad))
        {
          report.AddErrorTekst("Could not read " + destDescription + " from empty path.");
        }
        else if ((resolvedPath = GetExistingFilePath(argFilePad)) == string.Empty)
        {
          report.AddErrorTekst("Could not resolve path for " + destDescription + ": " + argFilePad);
        }
        else if ((result = XmlSnapshot.Read(resolvedPath, null)) == null)
        {
          string mld0 = "Could not read " + destDescription + " based on the argument: " + Environment.NewLine + argFilePad;
          report.AddErrorTekst(mld0);
        }
        else
        {
          report.AddPathToLog("The " + destDescription + " is read from: ", result.FilePath);

          string destKey = destDescription + ": " + result.GetReleaseKey() + " (read from file)";
          report.AddSumLine(destKey, false);
        }
      }

      return result;
    }

    /// <summary>
    /// Downloads a snapshot from the web service and saves a copy to targetDir as Reference.xml or
    /// Snapshot.xml. Package id, country code and version come from releaseKey. When releaseKey is
    /// not a package key, id and country come from the release key of the root directory's menu
    /// configuration, with an empty version so the latest snapshot is requested. Anything that is
    /// not a snapshot logs an error and is returned as is.
    /// </summary>
    private static XmlSnapshot DownloadSnapshot(string releaseKey, string rootOnwijsDirectory, string targetDir
      , bool isRefSnapshot, enumXmlStorage snapshotSource, string serviceTag, ToolReport report, FlagBase flag)
    {
      XmlSnapshot result = null;

      if (flag.CanContinue)
      {
        string destDescription = isRefSnapshot ? "reference snapshot" : "snapshot";
        string sourceText = GetSnapshotSourceText(snapshotSource);

        string packageID = PackageInfo.GetPackageIDfromRleaseKey(releaseKey);
        string countryCode = PackageInfo.GetLanguageCodeFromReleaseKey(releaseKey);
        string version = PackageInfo.GetVersionFromReleaseKey(releaseKey);

        bool useRootKey = !PackageInfo.IsPackageKey(releaseKey);
        if (useRootKey)
        {
          string rootReleaseKey = XmlMenuConfig.GetReleaseKeyFromObraroRoot(rootOnwijsDirectory);
          packageID = PackageInfo.GetPackageIDfromRleaseKey(rootReleaseKey);
          countryCode = PackageInfo.GetLanguageCodeFromReleaseKey(rootReleaseKey);
          version = string.Empty;

          report.AddLogRegel("Argument " + Lib.Kootjes(releaseKey) + " is not recognized as valid key."
                , false);
          report.AddLogRegel("The LAST " + destDescription + " is downloaded for PackageID="
            + Lib.Kootjes(packageID) + " and CountryCode=" + Lib.Kootjes(countryCode)
            , false);

        }


        result = WebQueries.DownloadXml<XmlSnapshot>(packageID, countryCode, version, serviceTag, snapshotSource, flag);

        if (XmlSnapshot.IsSnapshot(result))
        {
          //Optioneel opslaan naar targetdir
          string fileName = isRefSnapshot ? "Reference.xml" : "Snapshot.xml";
          string destPath = Path.Combine(targetDir, fileName);
          // CreateFileDir makes sure the directory of destPath exists before SaveAs writes to it.
          Lib.IO.CreateFileDir(destPath);
          result.SaveAs(destPath);

          report.AddLogRegel("The downloaded " + destDescription + " is made in the " + sourceText + " process: " + result.GetReleaseKey()
            , false);
          report.AddPathToLog("The reference snapshot is stored to the local file: ", destPath);

          string mldKey = "The " + destDescription + " is " + result.GetReleaseKey() + " (" + sourceText + " process)";
          report.AddSumLine(mldKey, false);
        }
        else
        {
          //Melding naar gebruiker
          string mld1 = "Could not download " + destDescription + " (" + sourceText + " process) based on the argument: " + Lib.Kootjes(releaseKey);
          report.AddErrorTekst(mld1);
        }
      }

      return result;
    }
    /// <summary>
    /// Uploads the snapshot XML and the release notes text to the database and returns the
    /// service's IsSuccess. A null response and an unsuccessful one both log errors. On success the
    /// response tells whether the version record was new or updated, which goes to the log and the
    /// summary.
    /// </summary>
    private bool UploadSnapshot(XmlSnapshot snapshot, XmlVersionFile versionFile, string releaseNotes, ToolReport report, FlagBase flag)
    {
      bool result = false;

      if ((versionFile != null) && (snapshot != null) && (flag.CanContinue))
      {
        //Versie in snapshot wordt niet meegestuurd, daarom gelijk aan versionfile.
        //Combinatie van packageid + packageCountyCode + version vormt PK 
        snapshot.PackageVersion = versionFile.PackageVersion;

        string serviceTag = _statusManager.ServiceTag;
        string xmlData = snapshot.GetXml();
        // The size sent is the combined size of new and replaced files according to the version
        // file, not the size of the whole package.
        long snapSize = versionFile.SnapSizeFilesNew() + versionFile.SnapSizeFilesReplace();

        XmlQryUploadUpdateSnapshot uploadResult = WebQueries.UploadUpdateSnapshot(versionFile.PackageID, versionFile.PackageCountryCode, versionFile.PackageVersion, serviceTag, xmlData, releaseNotes, snapSize, flag);
        if (uploadResult != null)
        {
          result = uploadResult.IsSuccess;
          if (result)
          {
            string tekst = "Existing version record updated.";
            if (uploadResult.IsNew)
              tekst = "New version record created.";

            report.AddLogRegel(tekst, false);
            report.AddLogRegel("Uploaden snapshot + release notes to database: " + uploadResult.ResultText, true);
            report.AddSumLine(tekst, false);
          }
          else
          {
            report.AddErrorTekst("Uploaden snapshot mislukt: " + Environment.NewLine + uploadResult.ResultText);
          }
        }
        else
        {
          report.AddErrorTekst("Could not upload snapshot.");
        }
      }
      return result;
    }

    #endregion CreateSnapshot

    #region UploadVersionFile

    /// <summary>
    /// An empty targetDir yields an empty path; otherwise Reference.xml or Snapshot.xml inside it.
    /// </summary>
    private static string GetSnapshotPath(string targetDir, bool isRefSnapshot)
    {
      string result = string.Empty;

      if (!string.IsNullOrEmpty(targetDir))
      {
        string filename = isRefSnapshot ? "Reference.xml" : "Snapshot.xml";
        result = Path.Combine(targetDir, filename);
      }
      return result;
    }

    /// <summary>
    /// Maps the storage kind to the word used in messages; any other value gives an empty string.
    /// </summary>
    private static string GetSnapshotSourceText(enumXmlStorage value)
    {
      string result = string.Empty; // default

      if (value == enumXmlStorage.ReleaseSnapshot)
        result = "release";
      else if (value == enumXmlStorage.UpdateSnapshot)
        result = "update";

      return result;
    }

    /// <summary>
    /// Only for revision (db_update) updates, and only when the version file packaged in the root
    /// directory has the same PackageID and a lower version. Then the working version file is
    /// marked done, saved over the packaged file and archived, and the root MenuConfig gets the new
    /// version. Example: packaged 2.3.4 and new 2.3.5 applies the change; packaged 2.3.5 and new
    /// 2.3.5 leaves everything alone.
    /// </summary>
    private void RevisionToVersionFile(XmlVersionFile versionFile, string rootOnwijsDirectory, ToolReport report, FlagBase flag)
    {
      if ((flag.CanContinue) && (versionFile != null) && (versionFile.CreateUpdateType == enumSnapshotSourceType.db_update))
      {
        string targetVersion = versionFile.PackageVersion;
        // A null result means no version file was found for the root directory's package, and
        // nothing is changed.
        XmlVersionFile zippedVersionFile = XmlVersionFile.ReadFromPackagePath(rootOnwijsDirectory, true);
        if (zippedVersionFile != null)
        {
          //Dan alleen ophogen als PackageID's matchen en versionfiles niet van verschillende packages is
          if ((zippedVersionFile.PackageID == versionFile.PackageID) && (VersionHelper.VersionIsHigher(targetVersion, zippedVersionFile.PackageVersion)))
          {
            //Lees versionfile in mapWorkingDir
            XmlVersionFile workingVersionFile = XmlVersionFile.Read(versionFile.FilePath, false);
            // workingVersionFile was read again from versionFile.FilePath and is a separate
            // instance; its status is set to done before it overwrites the packaged file.
            workingVersionFile.SetStatus(enumVersionStatus.done, false); //update;
            //Overschrijf de bestaande version file
            workingVersionFile.SaveAs(zippedVersionFile.FilePath);

            //Archiveer de file 
            workingVersionFile.SaveToArchive(rootOnwijsDirectory, enumUpdateRoute.develop, flag);

            report.AddPathToLog("Version of version file is set to: " + targetVersion, zippedVersionFile.FilePath);
            
            // UpdateMenuConfig returns false both when MenuConfig already had this version and
            // when it could not be read, so either case gives the shorter summary.
            if (this.UpdateMenuConfig(versionFile.PackageVersion, report, flag))
            {
              string mld1 = "Version file archived and new file created (copied)";
              mld1 += Environment.NewLine + "Version of MenuConfig.xml set to: " + targetVersion;
              report.AddSumLine(mld1, false);
            }
            else
            {
              string mld0 = "Version file in the RootOnwijsDirectory archived and new one created.";
              report.AddSumLine(mld0, false);
            }
          }
        }
      }
    }

    /// <summary>
    /// Sets PackageVersion in the root directory's MenuConfig and saves it formatted. Returns true
    /// only when the value changed. An equal value is logged and returns false; a missing path or
    /// unreadable file returns false without a log line. Comparison is exact string equality, so
    /// "2.3" and "2.3.0" count as different.
    /// </summary>
    private bool UpdateMenuConfig(string targetVersion, ToolReport report, FlagBase flag)
    {
      bool result = false;

      if (flag.CanContinue)
      {
        string rootOnwijsDirectory = _statusManager.RootOnwijsDirectory;
        string configFilePath = AppPars.IO.GetMenuConfigPath(rootOnwijsDirectory);
        if (!string.IsNullOrEmpty(configFilePath))
        {
          XmlMenuConfig menuConfig = XmlMenuConfig.Read(configFilePath, null);
          if (menuConfig != null)
          {
            if (targetVersion != menuConfig.PackageVersion)
            {
              menuConfig.PackageVersion = targetVersion;
              menuConfig.SaveBeautified();

              report.AddPathToLog("Version of menu config is set to: " + targetVersion, configFilePath);
              result = true;
            }
            else
            {
              report.AddPathToLog("Version of menu config is already: " + targetVersion, configFilePath);
            }
          }
        }
      }

      return result;
    }

    #region GetTargetUpdateVersion

    /// <summary>
    /// Chooses the version of the update. For local files the version argument is required and must
    /// pass the snapshot checks. For the database sources an argument that is not a version lets
    /// CalcNewVersion derive one; a given version must pass both the snapshot checks and the check
    /// against uploaded updates. An empty result means no valid version, which ends
    /// CreatePackageUpdate.
    /// </summary>
    private static string GetTargetUpdateVersion(enumSnapshotSourceType sourceType, string toolArgVersion
      , XmlSnapshot refSnapshot, XmlSnapshot snapshot, string serviceTag, ToolReport report, FlagBase flag)
    {
      string result = string.Empty; //default

      if (!flag.CanContinue)
      {
      }
      else if (sourceType == enumSnapshotSourceType.localfiles)
      {
        if (!VersionHelper.IsVersion(toolArgVersion))
        {
          report.AddErrorTekst("Could not determine valid version. Please define valid target value.");
        }
        else if (CheckVersionAgainstSnapshots(toolArgVersion, refSnapshot, snapshot, report, flag))
        {
          result = toolArgVersion;
          report.AddLogRegel("Target version = " + result, false);
          report.AddLogRegel("  This value equals the version-argument of the tool call", true);
        }
      }
      else if ((sourceType == enumSnapshotSourceType.db_release) || (sourceType == enumSnapshotSourceType.db_update))
      {
        if (!VersionHelper.IsVersion(toolArgVersion))
        {
          // A calculated version does not go through CheckVersionAgainstSnapshots.
          result = CalcNewVersion(sourceType, snapshot.PackageID, snapshot.LanguageID, snapshot, serviceTag, report, flag);
        }
        else if (CheckVersionAgainstSnapshots(toolArgVersion, refSnapshot, snapshot, report, flag))
        {
          if (CheckVersionAgainstUploadedUpdates(toolArgVersion, snapshot.PackageID, snapshot.LanguageID, serviceTag, report, flag))
          {
            result = toolArgVersion;
            report.AddLogRegel("Target version = " + toolArgVersion, false);
            report.AddLogRegel("  This value equals the version-argument of the tool call", true);
          }
        }
      }
      else
      {
        report.AddErrorTekst("Could not determine target version.");
      }
      return result;
    }

    /// <summary>
    /// The target must be strictly higher than the reference snapshot's version and at least the
    /// current snapshot's. Example: with reference 2.1.0 and snapshot 2.1.3, the values 2.1.3 and
    /// 2.2.0 pass; 2.1.0 fails the first test and 2.1.2 the second.
    /// </summary>
    private static bool CheckVersionAgainstSnapshots(string targetVersion, XmlSnapshot refSnapshot
      , XmlSnapshot snapshot, ToolReport report, FlagBase flag)
    {
      bool result = false;

      if (!flag.CanContinue)
      {
      }
      else if (!VersionHelper.VersionIsHigher(targetVersion, refSnapshot.PackageVersion))
      {
        report.AddErrorTekst("The target version is too low. Must be higher than the version of the reference snapshot.");
      }
      else if (!VersionHelper.VersionIsEqualOrHigher(targetVersion, snapshot.PackageVersion))
      {
        report.AddErrorTekst("The target version is too low. Must be higher than or equal to the version of the snapshot.");
      }
      else
      {
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Asks the service for update info with an empty version, the request for the highest uploaded
    /// version, and accepts the target only when it is higher than that. A missing response returns
    /// false.
    /// </summary>
    private static bool CheckVersionAgainstUploadedUpdates(string toolArgVersion, string rootPackageID, string rootCountryCode, string serviceTag, ToolReport report, FlagBase flag)
    {
      bool result = false;

      if (flag.CanContinue)
      {
        string targetVersion = string.Empty; //We are interested in the maximum version
        XmlQryPackageUpdateInfo queryResponse = WebQueries.GetUpdateInfo(
          rootPackageID, rootCountryCode, targetVersion, serviceTag, flag);

        if (queryResponse == null)
        {
          report.AddErrorTekst("Could not read highest version of the uploaded updates for PackageID=" + Lib.Kootjes(rootPackageID)
            + " and CountryCode=" + Lib.Kootjes(rootCountryCode) + ".");
        }
        else if (string.IsNullOrEmpty(queryResponse.PackageVersion))
        {
          report.AddErrorTekst("No uploaded updates found for PackageID=" + Lib.Kootjes(rootPackageID)
            + " and CountryCode=" + Lib.Kootjes(rootCountryCode) + " in the database.");
          // No uploaded update yet also returns true after logging that none was found, so a first
          // upload accepts any version that passed the snapshot checks.
          result = true;
        }
        else if (!VersionHelper.VersionIsHigher(toolArgVersion, queryResponse.PackageVersion))
        {
          report.AddLogRegel("The highest version of the uploaded updates for PackageID=" + Lib.Kootjes(rootPackageID)
            + " and CountryCode=" + Lib.Kootjes(rootCountryCode) + " is " + queryResponse.PackageVersion + ".", false);
          report.AddLogRegel("The target version is too low. Must be higher than the value above.", true);
        }
        else
        {
          report.AddLogRegel("The highest version of the uploaded updates for PackageID=" + Lib.Kootjes(rootPackageID)
            + " and CountryCode=" + Lib.Kootjes(rootCountryCode) + " is " + queryResponse.PackageVersion + ".", false);
          result = true;
        }
      }
      return result;
    }

    /// <summary>
    /// Derives the next version from the highest uploaded one: IncreaseMinor for a release update
    /// and IncreaseBuild for a revision update. A higher current snapshot version replaces the
    /// calculated one. Without a response, or without any uploaded update, it logs an error and
    /// returns empty, so the version must then be given explicitly.
    /// </summary>
    private static string CalcNewVersion(enumSnapshotSourceType sourceType, string rootPackageID, string rootCountryCode
      , XmlSnapshot snapshot, string serviceTag, ToolReport report, FlagBase flag)
    {
      string result = string.Empty;
      if (flag.CanContinue)
      {
        string emptyVersion = string.Empty; //We are interested in the maximum version
        XmlQryPackageUpdateInfo queryResponse = WebQueries.GetUpdateInfo(
          rootPackageID, rootCountryCode, emptyVersion, serviceTag, flag);

        if (queryResponse == null)
        {
          report.AddErrorTekst("Could not read highest version of the updates for PackageID=" + Lib.Kootjes(rootPackageID)
            + " and CountryCode=" + Lib.Kootjes(rootCountryCode) + ".");
        }
        else if (string.IsNullOrEmpty(queryResponse.PackageVersion))
        {
          string mld1 = "Looks like there is not yet an update uploaded for PackageID=" + Lib.Kootjes(rootPackageID)
            + " and CountryCode=" + Lib.Kootjes(rootCountryCode) + "."
            + Environment.NewLine + "The target version needs to be defined explicit.";

          report.AddErrorTekst(mld1);
        }
        else
        {
          string updateMax = queryResponse.PackageVersion;
          report.AddLogRegel("The highest version of the uploaded updates for PackageID=" + Lib.Kootjes(rootPackageID)
            + " and CountryCode=" + Lib.Kootjes(rootCountryCode) + " is " + updateMax + ".", false);

          string newVersion = (sourceType == enumSnapshotSourceType.db_release)
            ? VersionHelper.IncreaseMinor(updateMax)
            : VersionHelper.IncreaseBuild(updateMax);

          report.AddLogRegel("Based upon this highest version the calculated next version is: " + newVersion, false);

          //Now compare with Current Snapshot version, and use the highest
          if (VersionHelper.VersionIsHigher(snapshot.PackageVersion, newVersion))
          {
            // Example: a calculated 3.5.0 and a snapshot at 3.6.0 give 3.6.0; with a snapshot at
            // 3.4.9 the calculated 3.5.0 is kept.
            result = snapshot.PackageVersion;
            report.AddLogRegel("Because the version of the snapshot is higher than the calculated next version,"
              + " this version (" + snapshot.PackageVersion + ") will be used as target version."
              , false);
          }
          else
          {
            result = newVersion;
          }

          report.AddLogRegel("The target version of the update is: " + result, true);
        }
      }
      return result;
    }
    #endregion GetTargetUpdateVersion
    #endregion UploadVersionFile



    #region interface

    /// <summary>
    /// Keeps the three references given; later calls read the status manager and updater through
    /// them.
    /// </summary>
    public UpdateMaker(Updater parent, StatusManager statusManager, StatusDispatcher msgSender)
		{
			_updater = parent;
      _statusManager = statusManager;
      _msgSender = msgSender;
    }
    
    /// <summary>
    /// Clears the dispatcher and updater references; _statusManager keeps its reference.
    /// </summary>
    public void Vernietig()
		{
      _msgSender = null;
      _updater = null;
		}

    /// <summary>
    /// Creates an update package in argTargetDir. The steps run in the numbered order, and each
    /// failing step logs through the report and returns, so later steps never see missing input.
    /// The reference snapshot is fetched before the current one, and step 4 compares their keys.
    /// The version is chosen only after both snapshots and the exclude list are accepted. The
    /// version file's directory, targetDir\FullPackageID\version, becomes the package directory.
    /// </summary>
    public void CreatePackageUpdate(enumSnapshotSourceType snapshotSourceType
      , string argRefSnapshot, string argSnapshot
      , string excludeListPath, string argTargetDir, string argumentVersion
      , ToolReport report, FlagBase flag)
    {
      string serviceTag = _statusManager.ServiceTag;
      string rootOnwijsDirectory = _statusManager.RootOnwijsDirectory;

      if (!flag.CanContinue)
      {
        return;
      }

      //1) 
      string outputDir;
      // An empty string is the failure value here, the same convention GetTargetUpdateVersion and
      // GetTargetVersionFilePath use below.
      if ((outputDir = GetOutputDirFromArg(argTargetDir, report, flag)) == string.Empty)
        return;

      //2)
      XmlSnapshot refSnapshot;
      if ((refSnapshot = GetRefSnapshot(snapshotSourceType, outputDir, argRefSnapshot, serviceTag, rootOnwijsDirectory, report, flag)) == null)
        return;

      //3)
      XmlSnapshot snapshot;
      if ((snapshot = GetSourceSnapshot(outputDir, argSnapshot, excludeListPath, _updater, report, flag)) == null)
        return;

      //4)
      if (!CheckPackageKeys(refSnapshot.GetReleaseKey(), snapshot.GetReleaseKey(), report, flag))
        return;

      //5)
      if (!EvalExcludeList(excludeListPath, report, flag))
        return;

      //6) 
      string version;
      if ((version = GetTargetUpdateVersion(snapshotSourceType, argumentVersion, refSnapshot, snapshot, serviceTag, report, flag)) == string.Empty)
        return;

      //7)
      string versionFilePath;
      if ((versionFilePath = GetTargetVersionFilePath(outputDir, snapshot, version, report)) == string.Empty)
      {
        report.AddErrorTekst("Could not determine valid path for version file.");
      }
      else
      {
        //8) Version file aanmaken
        XmlVersionFile versionFile;
        // The Updater receives the snapshot file paths, not the objects: a downloaded reference
        // has been saved into outputDir, and a newly created snapshot into outputDir\Snapshot.xml.
        if ((versionFile = _updater.CreateVersionFile(refSnapshot.FilePath, snapshot.FilePath, excludeListPath, versionFilePath, version, snapshotSourceType, flag)) == null)
        {
          report.AddErrorTekst("Could not create version file: " + Environment.NewLine + Lib.Kootjes(versionFilePath));
        }
        else
        {
          //9) Create package and complete create-update-report
          CreatePackage(snapshotSourceType, outputDir, rootOnwijsDirectory, refSnapshot, snapshot, versionFilePath, versionFile, report, flag);
        }
      }
    }

    /// <summary>
    /// Maps the source type to the word used in messages: "release update", "revision update", or
    /// "update" for any other type, with the first letter raised to upper case on request.
    /// </summary>
    private string UpdateName(enumSnapshotSourceType createUpdateType, bool startWithUpperCase)
    {
      string result = "update";
      if (createUpdateType == enumSnapshotSourceType.db_release)
        result = "release update";
      else if (createUpdateType == enumSnapshotSourceType.db_update)
        result = "revision update";

      if (startWithUpperCase)
        result = Lib.FirstLetterToUpper(result);

      return result;
    }

    /// <summary>
    /// Uploads a package built by CreatePackageUpdate, given the path of its version.xml. It
    /// refuses when the version file cannot be read, when the service reports that version as
    /// locked, or when it has no changes. It then needs Snapshot.xml and Reference.xml beside the
    /// version file.
    /// </summary>
    public void UploadPackageUpdate(string versionFilePath, ToolReport report, FlagBase flag)
    {
      string serviceTag = _statusManager.ServiceTag;

      if (!flag.CanContinue)
      {
        return;
      }

      XmlVersionFile versionFile;
      if ((versionFile = XmlVersionFile.Read(versionFilePath, true)) == null)
      {
        report.AddErrorTekst("Could not find or read versionfile.");
      }
      else if (UpdateIsLocked(versionFile, serviceTag, flag))
      {
        report.AddErrorTekst("Update is locked.");
      }
      else if (!versionFile.HasChanges())
      {
        report.AddErrorTekst("Version file contains no changes.");
      }
      else
      {
        XmlSnapshot snapshot;
        XmlSnapshot refSnapshot;
        string snapshotPath = Lib.IO.GetSibblingPath(versionFile.FilePath, "Snapshot.xml");
        string refSnapshotPath = Lib.IO.GetSibblingPath(versionFile.FilePath, "Reference.xml");

        
        if ((snapshot = XmlSnapshot.Read(snapshotPath, null)) == null)
        {
          report.AddErrorTekst("Could not find or read snapshot.");
        }
        else if ((refSnapshot = XmlSnapshot.Read(refSnapshotPath, null)) == null)
        {
          report.AddErrorTekst("Could not find or read reference snapshot.");
        }
        else
        {
          // The root directory comes from the updater's status here. The release notes below are
          // generated again from the two snapshot files, and their text is what goes to the
          // database with the snapshot.
          string rootOnwijsDirectory = _updater.Status.RootOnwijsDirectory;

          //1) Create releasenotes
          string releaseNotes = CreateReleaseNotes(refSnapshot, snapshot, versionFile, report, flag);

          //2) Uploaden to database + filesserver + locken versies
          if (DoUploadPackage(snapshot, versionFile, releaseNotes, report, flag))
          {
            //3) Set new update version to versionfile in rootOnwijsDirectory
            RevisionToVersionFile(versionFile, rootOnwijsDirectory, report, flag);

            // Reached only after a complete upload, so the revision step above and this success
            // line are skipped when any upload step failed.
            string logmessage = UpdateName(versionFile.CreateUpdateType, true) + " " + versionFile.GetReleaseKey() + " is uploaded succesfully.";
            report.AddSumLine(logmessage, false);
          }
          report.AddSumLine("(For details see: " + ToolReport.DefaultLogPath() + ")", false);
        }
      }

      // These lines run on every path after the first flag check, including the refusal branches,
      // so the log and the summary are written even when nothing was uploaded.
      report.SetCancelStatus(flag);
      report.SaveAs(ToolReport.DefaultLogPath());
      report.SaveSumTo(ToolReport.DefaultResultPath());
    }

    /// <summary>
    /// Uploads the snapshot record first and the files only after it succeeded, so no files go to
    /// the server for a version the database did not accept.
    /// </summary>
    private bool DoUploadPackage(XmlSnapshot snapshot, XmlVersionFile versionFile, string releaseNotes, ToolReport report, FlagBase flag)
    {
      bool result = false;

      if (flag.CanContinue)
      {
        //Methode in UploadMgr gebruikt versionFile.FilePath om bestandspaden op te bouwen,
        //die is secundair afhankelijk van PackageID en PackageCountryCode van het package in de database

        bool snapLoaded = UploadSnapshot(snapshot, versionFile, releaseNotes, report, flag);
        if (snapLoaded)
        {
          result = UploadFiles(versionFile, report, flag) && flag.CanContinue;
        }
      }
      // Returns true only when the snapshot upload succeeded, the file upload was not aborted and
      // the run was not stopped.
      return result;
    }


    #region ImportFiles

    /// <summary>
    /// Copies every file the version file lists, except version.xml itself, from the root directory
    /// into the package directory beside version.xml at the same relative path, encrypting and
    /// adding protection codes as requested. It counts files and IxnoDex copies and sums the sizes
    /// of the copied files. Finally it brings the package's MenuConfig to the version file's final
    /// version. Media directories next to resource files are reported before copying starts.
    /// </summary>
    private void ImportFiles(XmlVersionFile versionFile, bool doEncrypt, bool ensureProtectionCode, ToolReport report, FlagBase flag)
    {
      string exeName = _statusManager.IxnoDexExeName;
      string rootOnwijsDirectory = _statusManager.RootOnwijsDirectory;

      if (versionFile == null)
      {
        string mld = "Could not find or read version file." + Environment.NewLine;
        report.AddErrorTekst(mld);
      }
      else if (!Directory.Exists(rootOnwijsDirectory))
      {
        string mld = "Could not find the source directory for the package files:" + Environment.NewLine;
        mld += " " + rootOnwijsDirectory + Environment.NewLine;
        report.AddErrorTekst(mld);
      }
      else
      {

        List<string> lijst = versionFile.LijstUpdatedFilesEnExes();

        ReportAudioBestanden(lijst, rootOnwijsDirectory, report);

        int count = 0;
        int exeCount = 0;
        long packSize = 0;

        string destRoot = Path.GetDirectoryName(versionFile.FilePath);

        foreach (string relPadd in lijst)
        {
          //De version file zelf wordt niet geimporteerd
          if (!Lib.IsGelijk(relPadd, "version.xml"))
          {
            count++;
            // Counts entries whose file name equals the IxnoDex executable name, wherever they sit
            // in the tree.
            exeCount += Lib.IsGelijk(Path.GetFileName(relPadd), exeName) ? 1 : 0;

            ImportFile(relPadd, rootOnwijsDirectory, destRoot, doEncrypt, ensureProtectionCode, report, flag);
            
            string destFilePad = Path.Combine(destRoot, relPadd);
            // Sizes are read from the copies in the package, not from the source files.
            packSize += Utils.GetFileSize(destFilePad);
          }
        }

        string msld;
        msld = "Update package:" + Environment.NewLine;
        msld += count.ToString() + " files (" + exeCount.ToString() + " " + exeName + ") with a total size of " + Utils.BytesToOms(packSize) + ".";
        report.AddLogRegel(msld, true);


        string tekst = "Update package: " + count.ToString() + " files with a total size of " + Utils.BytesToOms(packSize) + ".";
        report.AddSumLine(tekst, false);

        UpdateMenuConfig(versionFile, rootOnwijsDirectory, destRoot, report, flag);
      }
    }

    /// <summary>
    /// Copies srcPath to trgPath, creating the target directory and overwriting an existing file,
    /// then optionally writes an encrypted sibling and adds or renews a protection code. Any
    /// exception is caught, logged with the source path and message, and gives false. Empty paths
    /// or a stopped run return false without a message.
    /// </summary>
    private static bool ImportFile(string srcPath, string trgPath, bool doEncrypt, bool ensureProtectionCode
      , ToolReport report, FlagBase flag)
    {
      bool result = false;

      if ((!string.IsNullOrEmpty(srcPath)) && (!string.IsNullOrEmpty(trgPath)) && (flag.CanContinue))
      {
        try
        {
          string destDir = Path.GetDirectoryName(trgPath);
          if (!Directory.Exists(destDir))
          {
            Directory.CreateDirectory(destDir);
          }
          // Encryption and the protection code work on the copy, so this method does not change
          // the files in the source tree.
          File.Copy(srcPath, trgPath, true);

          //versleutelde kopie maken
          if (doEncrypt)
          {
            DoEncryptBinaryFile(trgPath, false);
          }

          if (ensureProtectionCode)
          {
            DoAddProtectionCode(trgPath, report);
          }


          result = true;
        }
        catch (Exception ex)
        {
          result = false;
          string mld = "Fout bij importeren file: " + srcPath + Environment.NewLine;
          mld += ex.Message + Environment.NewLine;
          report.AddErrorTekst(mld);
        }
      }
      return result;
    }

    /// <summary>
    /// Resolves relPad against both roots, so the file keeps the same relative place in the package
    /// as in the source tree; the bool result of the copy is dropped.
    /// </summary>
    private static void ImportFile(string relPad, string srcRoot, string trgRoot
      , bool doEncrypt, bool ensureProtectionCode
      , ToolReport report, FlagBase flag)
    {
      string srcPath = Path.Combine(srcRoot, relPad);
      string trgPath = Path.Combine(trgRoot, relPad);
      ImportFile(srcPath, trgPath, doEncrypt, ensureProtectionCode, report, flag);
    }

    /// <summary>
    /// Makes sure the package directory holds a MenuConfig, copying it unencrypted from the source
    /// root only when it is missing, and sets its PackageVersion to the version file's final
    /// version when different. It then records the file's size in the version file and saves that.
    /// An existing MenuConfig in the target is kept and only its version changes.
    /// </summary>
    private static void UpdateMenuConfig(XmlVersionFile versionFile, string srcRoot, string trgRoot
      , ToolReport report, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        string newVersion = versionFile.FinalVersion();

        //1) Zorg dat MenuConfig.xml in de doelmap wordt geplaatst en gelijk is aan file in de Obmevia werkmap.
        //   -> problemen wanneer de bestanden aan elkaar gelinkt zijn op een fysiek nivo (bijvoorbeeld NTFS: mklink)
        //   -> problemen wanneer de bestanden aan elkaar gelinkt zijn op netwerk nivo (bijvoorbeeld Zentyal NetworkDisk share)

        string filePath = AppPars.IO.GetMenuConfigPath(trgRoot);
        if (!File.Exists(filePath))
        {
          string srcFilePath = AppPars.IO.GetMenuConfigPath(srcRoot);
          ImportFile(srcFilePath, filePath, false, false, report, flag);
        }
        XmlMenuConfig menuConfig = XmlMenuConfig.Read(filePath, null);
        if (menuConfig != null)
        {
          if (menuConfig.PackageVersion != newVersion)
          {
            menuConfig.PackageVersion = newVersion;
            menuConfig.SaveBeautified();
          }

          long fileSize = Utils.GetFileSize(filePath);
          // The size is read after the MenuConfig was saved, so the version file records the file
          // as it now is in the package.
          versionFile.UpdateOrAddMenuConfig(fileSize);
          versionFile.Save();
        }

      }
    }
    #endregion ImportFiles

    /// <summary>
    /// When the extension requires encryption and the file exists, writes an encrypted copy with
    /// extension .encrypt next to it. The original is deleted only when doDelete is true and
    /// encryption succeeded. Here it is called with doDelete false, so the plain file stays in the
    /// package and UploadFiles uploads both.
    /// </summary>
    private static bool DoEncryptBinaryFile(string filePad, bool doDelete)
    {
      bool result = false;

      if (Utils.ExtRequiresEncrypting(filePad))
      {
        if (File.Exists(filePad))
        {
          string ePath = Path.ChangeExtension(filePad, ".encrypt");
          result = Encryptor.EncryptBinaryFile(filePad, ePath, null);

          if ((result) && (doDelete))
          {
            result = Lib.IO.DeleteFile(filePad);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Logs the directories of audio files whose parent directory also has both the package
    /// resource file and the index file in the same list, as media that might be unnecessary.
    /// </summary>
    private static void ReportAudioBestanden(IEnumerable<string> files, string rootOnwijsDirectory, ToolReport report)
    {
      //Lijst directories met bestanden metr evt audio formats
      IEnumerable<string> qry1 = files.Where(x => SealCalculator.IsAudio(x));
      // Distinct keeps each directory once, however many audio files it holds.
      IEnumerable<string> qry2 = qry1.Select(x => Path.GetDirectoryName(x)).Distinct();
      IEnumerable<string> qry3 = qry2.Where(x => ParentContainsResourcesDat(files, x));

      foreach (string dirPath in qry3)
      {
        report.AddBlokLogRegel(UpdateMaker.cLogAudioDir, " " + dirPath);
      }
    }

    /// <summary>
    /// Checks the list of relative paths, not the disk. Example: for "pack\audio", both "pack"
    /// combined with the resource file name and "pack" combined with the index file name must be in
    /// allFiles. An empty directory path gives false.
    /// </summary>
    private static bool ParentContainsResourcesDat(IEnumerable<string> allFiles, string audioDirPath)
    {
      bool result = false;

      if (!string.IsNullOrEmpty(audioDirPath))
      {
        string parentDir = Path.GetDirectoryName(audioDirPath);
        string resourceFile = Path.Combine(parentDir, AppPars.cFileNamePackResource);
        string indexFile = Path.Combine(parentDir, AppPars.cFileNamePackIndex);

        result = Lib.LijstBevatString(allFiles, resourceFile) && Lib.LijstBevatString(allFiles, indexFile);
      }
      return result;
    }

    /// <summary>
    /// Works only on existing XML files. A name starting with "config" gets ForceCode and is logged
    /// in the protection-code block when ForceCode returns true; any other XML file gets RenewCode
    /// without a log line.
    /// </summary>
    private static void DoAddProtectionCode(string path, ToolReport report)
    {
      //Bestand bevat versiesleutel?
      //  - Geen versiesleutel
      //     - aanmaken
      //  - Versiesleutel aanwezig
      //     - Versie indien andere tools werken aan de update niet overschrijven
      //       -> Obmevia gebruikt controle sleutel om wisselingen tussen nieuwe(!) en bestaande bestanden
      //          door te geven naar de verzendfiles en snapshot.xml in het zip bestand.

      if ((Lib.IO.IsXml(path)) && (File.Exists(path)))
      {


        //Haal bestandsnaam op 
        string fileName = Path.GetFileName(path);
      
        //Bestand heeft prefix "config"
        if (Lib.BegintMet(fileName, "config"))
        {
          if (CodeReader.ForceCode(path))
          {
            report.AddBlokLogRegel(UpdateMaker.cLogBlokProtectionCode, " " + path);
          }
        }
        else
        {
          CodeReader.RenewCode(path);
        }
      }
    }
    #endregion interface

    /// <summary>
    /// Splits both release keys into package id, country code and version. The pair is accepted
    /// only when ids and country codes are equal and the reference version is not higher than the
    /// current one, so equal versions pass. An empty key returns false without an error message.
    /// </summary>
    private static bool CheckPackageKeys(string refKey, string stdKey, ToolReport report, FlagBase flag)
    {
      bool result = false;

      if ((!string.IsNullOrEmpty(refKey)) && (!string.IsNullOrEmpty(stdKey)) && (flag.CanContinue))
      {

        string refPackageID = PackageInfo.GetPackageIDfromRleaseKey(refKey);
        string refPackageLanguageID = PackageInfo.GetLanguageCodeFromReleaseKey(refKey);
        string refPackageVersion = PackageInfo.GetVersionFromReleaseKey(refKey);

        string stdPackageID = PackageInfo.GetPackageIDfromRleaseKey(stdKey);
        string stdPackageLanguageID = PackageInfo.GetLanguageCodeFromReleaseKey(stdKey);
        string stdPackageVersion = PackageInfo.GetVersionFromReleaseKey(stdKey);

        //1) PackageID en CountryCode bij voorkeur gelijk
        if (!Lib.IsGelijk(refPackageID, stdPackageID))
        {
          report.AddErrorTekst("The package IDs of the snapshots do not match.");
        }
        else if (!Lib.IsGelijk(refPackageLanguageID, stdPackageLanguageID))
        {
          report.AddErrorTekst("The country codes of the snapshots do not match.");
        }
        //2) De ref versie nooit hoger dan de current versie
        else if (VersionHelper.VersionIsHigher(refPackageVersion, stdPackageVersion))
        {
          report.AddErrorTekst("The version of the reference snapshot cannot be higher.");
        }
        else
        {
          result = true;
        }
      }
      return result;
    }

    /// <summary>
    /// Example: targetDir "out", FullPackageID "PKG" and version "2.3.0" give
    /// "out\PKG\2.3.0\version.xml", so each version has its own directory and a second run for the
    /// same version uses the same one. A snapshot without FullPackageID gives an empty path.
    /// </summary>
    private static string GetTargetVersionFilePath(string targetDir, XmlSnapshot snapshot, string targetVersion, ToolReport report)

    {
      string result = string.Empty;

      if ((!string.IsNullOrEmpty(targetDir)) && (snapshot != null))
      {
        string globalPackageID = snapshot.FullPackageID;
        if (!string.IsNullOrEmpty(globalPackageID))
        {
          result = Path.Combine(targetDir, globalPackageID, targetVersion, "version.xml");
          report.AddLogRegel("Version file path: ", false);
          report.AddLogRegel("  " + result, true);
        }
      }
      return result;
    }

    /// <summary>
    /// Chooses where the reference snapshot comes from: a file for local sources, or the release or
    /// update storage of the service for the two database types. Any other source type, or a
    /// cancelled flag, returns null without a message, which ends CreatePackageUpdate.
    /// </summary>
    private static XmlSnapshot GetRefSnapshot(enumSnapshotSourceType sourceType, string targetDir, string argRefSnapshot
      , string serviceTag, string rootOnwijsDirectory, ToolReport toolReport, FlagBase flag)
    {
      XmlSnapshot result = null; //default 

      if (flag.IsCancelled)
      {
      }
      else if (sourceType == enumSnapshotSourceType.localfiles)
      {
        result = ReadSnapshotFromFile(argRefSnapshot, true, toolReport, flag);
      }
      else if (sourceType == enumSnapshotSourceType.db_release)
      {
        result = DownloadSnapshot(argRefSnapshot, rootOnwijsDirectory, targetDir
          , true, enumXmlStorage.ReleaseSnapshot, serviceTag, toolReport, flag);
      }
      else if (sourceType == enumSnapshotSourceType.db_update)
      {
        result = DownloadSnapshot(argRefSnapshot, rootOnwijsDirectory, targetDir
          , true, enumXmlStorage.UpdateSnapshot, serviceTag, toolReport, flag);
      }
      else
      {
      }

      return result;
    }

    /// <summary>
    /// An argument that Lib.IO.IsXml accepts is read as the current snapshot; anything else makes
    /// the Updater build a new snapshot in targetDir.
    /// </summary>
    private static XmlSnapshot GetSourceSnapshot(string targetDir, string argSnapshot, string excludeFile, Updater updateObject
      , ToolReport toolReport, FlagBase flag)
    {
      XmlSnapshot result = null; //default 

      string destPath = GetSnapshotPath(targetDir, false);

      if (!flag.CanContinue)
      {
      }
      else if (Lib.IO.IsXml(argSnapshot))
      {
        result = ReadSnapshotFromFile(argSnapshot, false, toolReport, flag);
      }
      else
      {
        result = CreateSnapshot(targetDir, updateObject, excludeFile, toolReport, flag);
      }

      return result;
    }

    /// <summary>
    /// Returns argTargetDir after making sure it exists, or an empty string after logging why not.
    /// Whether the directory already existed is checked before CreateDir, so the log can say
    /// existing or newly created.
    /// </summary>
    public static string GetOutputDirFromArg(string argTargetDir, ToolReport toolReport, FlagBase flag)
    {
      string destDir = string.Empty; //default

      if (!flag.CanContinue)
      {
      }
      else if (string.IsNullOrEmpty(argTargetDir))
      {
        toolReport.AddErrorTekst("Target directory not valid.");
      }
      else if (!Lib.IO.IsValidDirPath(argTargetDir))
      {
        string mld0 = "Target directory not valid." + Environment.NewLine + "  " + argTargetDir;
        toolReport.AddErrorTekst(mld0);
      }
      else
      {
        bool doesExists = Directory.Exists(argTargetDir);

        if (Lib.IO.CreateDir(argTargetDir))
        {
          destDir = argTargetDir;
          string mld1 = "Output is written to " + (doesExists ? "existing" : "new created") + " directory:";
          toolReport.AddPathToLog(mld1, argTargetDir);
        }
        else
        {
          string mld2 = "Uexpected error while creating:" + Environment.NewLine + "  " + argTargetDir;
          toolReport.AddErrorTekst(mld2);
        }
      }
      return destDir;
    }



    /// <summary>
    /// An argument that Lib.IO.IsXml rejects falls back to the built-in exclude list and succeeds;
    /// an XML path must pass XmlExcludeList.CheckExcludeList, or the step fails with an error.
    /// </summary>
    private static bool EvalExcludeList(string argExcludeFile, ToolReport toolReport, FlagBase flag)
    {
      bool result = false;

      if (!flag.CanContinue)
      {
      }
      else if (Lib.IO.IsXml(argExcludeFile))
      {
        result = XmlExcludeList.CheckExcludeList(argExcludeFile);

        if (result)
        {
          toolReport.AddPathToLog("Exclude list:", argExcludeFile);
          toolReport.AddSumLine("External exclude list is used.", false);
        }
        else
        {
          string mld = string.Format("The exclude-list is not found or not valid:{0}  {1}", System.Environment.NewLine, argExcludeFile);
          toolReport.AddErrorTekst(mld);
        }
      }
      else
      {
        result = true;

        toolReport.AddLogRegel("Exclude list: ", false);
        toolReport.AddLogRegel("The (internal hardcoded) default exclude list is used.", true);
        toolReport.AddSumLine("Hardcoded (internal) exclude list is used.", false);
      }

      return result;
    }

    /// <summary>
    /// Asks the service about this exact package, country code and version; only a response with
    /// IsLocked set blocks the upload, so a missing response counts as not locked.
    /// </summary>
    private static bool UpdateIsLocked(XmlVersionFile versionFile, string serviceTag, FlagBase flag)
    {
      bool result = false;

      if ((versionFile != null) && (flag.CanContinue))
      {
        string packageID = versionFile.PackageID;
        string countryCode = versionFile.PackageCountryCode;
        string version = versionFile.PackageVersion;

        XmlQryPackageUpdateInfo queryResponse = WebQueries.GetUpdateInfo(
          packageID, countryCode, version, serviceTag, flag);

        result = ((queryResponse != null) && (queryResponse.IsLocked));
      }
      return result;
    }

    /// <summary>
    /// Combines relPath with the executable directory and returns the result only when that file
    /// exists; a rooted relPath is used as is by Path.Combine. Any exception, such as from invalid
    /// path characters, yields an empty string.
    /// </summary>
    private static string GetExistingFilePath(string relPath)
    {
      string result = string.Empty;

      //*) Het bestand staat in de directory structuur
      if (!string.IsNullOrEmpty(relPath))
      {
        try
        {
          string canonPath = Path.Combine(Utils.GetExeDirectory(), relPath);
          if (File.Exists(canonPath))
          {
            result = canonPath;
          }
        }
        catch
        {
          result = string.Empty;
        }
      }

      return result;
    }

  }
}

/*
 * Generates the working-directory output of a release's registration workflow: text reports, XML
 * instruction files, batch files and SQL scripts. CreateRegFiles is the main path. It reads
 * release and registration data through WebQueries and checks the release in InitCheck. It then
 * builds one list of AppReg objects and passes it through a fixed sequence of report and batch
 * writers, moving on to the package and release stages only once every app, and then every
 * package, is complete. CreateRegFilesForAppMerge and CorrectappVersions are separate entry points
 * that carry out instruction files written earlier by this class (merge XML and 01C version
 * corrections). Many steps check FlagBase.CanContinue, and output lands under targetDir via
 * GetOutputPath.
 */
namespace ObmeVia
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Windows;
    using System.Xml.Linq;

    /// <summary>
    /// Stateless set of static steps; the only shared data are the two constants below, and
    /// everything else flows through parameters, mainly the AppReg list built in MainCreateRegfiles
    /// and then read by every later step.
    /// </summary>
    public class RegFileCreator
    {
        /// <summary>
        /// Name stem of the backup directories created by the snapshot batch; GetBackUpNum strips
        /// it from existing directory names to find the next free number.
        /// </summary>
        private const string cStamBackUpDir = "_bak_";
        /// <summary>
        /// Character ring used by CodeerString; every character appears exactly once, so a shift
        /// forward can be undone by a shift backward.
        /// </summary>
        private const string cSrc = "0123456789.qwertyuiop_asdfghjkl-zxcvbnm|QWERTYUIOPASDFGHJKLZXCVBNM";


        #region reportseal

        /// <summary>
        /// Writes 01B_app_seal_info.txt, listing for each AppReg the earlier apps whose seal code
        /// matched. Every match becomes a line in the "cur" block, and BlokToLog then writes that
        /// block under a summary title naming the app's file number, name, app key and source
        /// release.
        /// </summary>
        private static void MainCreateSealInfo(string releaseKey, string targetDir, string rootOnwijsDirectory, IEnumerable<AppReg> appRegs, List<PackageInfo> packages, FlagBase flag)
        {
            ToolReport report = new ToolReport("Seal-match inventarisatie", rootOnwijsDirectory);
            report.AddLogRegel("Toelichting:", false);
            report.AddLogRegel("Deze log toont welke matches er zijn op basis van de seal-code.", false);
            report.AddLogRegel("Merk op: alleen seal-codes die berekend zijn met dezelfde methode kunnen vergeleken worden.", false);
            report.AddLogRegel("Het nummer van de huidige bereken methode is: " + SealCalculator.SealCalcVersionNum.ToString(), true);

            foreach (AppReg curReg in appRegs)
            {
                // Apps without any seal match are left out of the report entirely.
                if (curReg.SealMatches.Count() > 0)
                {
                    string blockKey = "cur";

                    foreach (AppSealMatch match in curReg.SealMatches)
                    {
                        string matchType = string.Empty;
                        // Both labels may apply; Lib.AddToTextList combines them into the text
                        // that follows the match line.
                        if (match.IsMerged) { matchType = Lib.AddToTextList(matchType, "app-code/taal-code is uitgefaseerd"); }
                        if (match.MatchIsLastVersion) { matchType = Lib.AddToTextList(matchType, "laatste versie"); }

                        report.AddBlokLogRegel(blockKey, " - " + match.AppDesc + " uit release " + Lib.Kootjes(match.ReleaseKey) + ". " + matchType);

                        if (!string.IsNullOrEmpty(match.FsCreateReleaseKey))
                        {
                            bool releaseIsGelijk = Lib.IsGelijk(match.FsCreateReleaseKey, releaseKey);
                            // A merge SQL line is suggested only when the match comes from another
                            // release, is not merged yet and is the latest version of that app;
                            // merged or older matches get just the description line.
                            if (!releaseIsGelijk && !match.IsMerged && match.MatchIsLastVersion)
                            {
                                string sqlMerge = SqlScriptCreator.SqlMergeApp(curReg.FsAppKey, match.AppKey);
                                report.AddBlokLogRegel(blockKey, "       " + sqlMerge);
                            }
                        }
                    }
                    // An AppReg without an ApplicationKey has not been registered yet, so the
                    // summary shows "<nieuw>" instead of an empty key.
                    string targetAppKey = string.IsNullOrEmpty(curReg.ApplicationKey) ? "<nieuw>" : curReg.ApplicationKey;
                    // Plain string equality here, unlike the Lib.IsGelijk comparison used for the
                    // match lines above.
                    string sourceRelease = (curReg.CreateReleaseKey == releaseKey) ? "de huidige release" : curReg.CreateReleaseKey;
                    string targetSummary = curReg.GetFileNum() + " " + Lib.Kootjes(curReg.AppName) + " (" + targetAppKey + ") uit " + sourceRelease + ".";
                    report.BlokToLog(blockKey, targetSummary);
                }
            }

            // The report is built in memory regardless; only saving it depends on the flag.
            if (flag.CanContinue)
            {
                string pathSeal = GetOutputPath(targetDir, "01B_app_seal_info.txt");
                report.SaveAs(pathSeal);
            }
        }

        #endregion

        #region Initialisatieh

        /// <summary>
        /// Decides whether the main flow may go on, returning true only when the flag allows it,
        /// the release is not locked, registration data were read and the release was found. The
        /// snapshot batch is written in both the locked and the unlocked branch, so a fresh
        /// 99__maak_snapshot.bat exists even when nothing else is produced. Whenever the result is
        /// false with the flag still set, the collected reasons go to 00C_init_release.txt. If the
        /// flag is already cleared on entry, it returns false and writes nothing.
        /// </summary>
        private static bool InitCheck(string releaseKey, string targetDir, string rootOnwijsDirectory, string serviceTag, XmlQryAppRegs regFileData,
                XmlQryReleaseInfo releaseInfo, List<PackageInfo> packages, FlagBase flag)
        {
            bool getDone = false;
            string msgTekst = string.Empty;
            if (flag.CanContinue)
            {
                // A locked release leaves getDone false; only the lock date is reported and the
                // data checks below are not run.
                if (releaseInfo != null && releaseInfo.IsLocked)
                {
                    MainCreateBatSnapshot(releaseKey, targetDir, rootOnwijsDirectory, flag);
                    msgTekst += Environment.NewLine + "Release is vergrendeld op: " + releaseInfo.DateRelease;
                }
                else
                {
                    MainCreateBatSnapshot(releaseKey, targetDir, rootOnwijsDirectory, flag);
                    // A null regFileData comes from GetRegFileData when the release key cannot be
                    // split or the query returns nothing; both cases end up here.
                    if (regFileData == null)
                    {
                        getDone = false;
                        msgTekst += Environment.NewLine + "Geen data gelezen in de database.";
                        msgTekst += Environment.NewLine + "Waarschijnlijk is er nog geen snapshot gemaakt en/of geupload." + Environment.NewLine;

                    }
                    else if (releaseInfo == null || !releaseInfo.ReleaseFound)
                    {
                        getDone = false;
                        msgTekst += Environment.NewLine + "Geen release info gevonden in de database.";
                        msgTekst += Environment.NewLine + "Waarschijnlijk is er nog geen snapshot gemaakt en/of geupload." + Environment.NewLine;
                    }
                    else
                    {
                        getDone = true;
                    }
                }
                if (!getDone)
                {
                    WriteInitResultFile(releaseKey, targetDir, rootOnwijsDirectory, msgTekst, flag);
                }

            }
            return getDone;
        }

        /// <summary>
        /// Splits the release key into package ID, language and version and asks WebQueries whether
        /// the release is known. A null query result counts as not existing.
        /// </summary>
        private static bool ReleaseExists(string releaseKey, string serviceTag, FlagBase flag)
        {
            bool getExist = false;

            string packageId = PackageInfo.GetPackageIDfromRleaseKey(releaseKey);
            string language = PackageInfo.GetLanguageCodeFromReleaseKey(releaseKey);
            string version = PackageInfo.GetVersionFromReleaseKey(releaseKey);
            XmlQryReleaseInfo status = WebQueries.GetReleaseInfo(packageId, language, version, serviceTag, flag);

            if (status != null) { getExist = status.ReleaseFound; }
            return getExist;
        }

        /// <summary>
        /// Writes the init report: the standard header from GetHeader followed by the messages
        /// InitCheck collected, each of which starts with a newline.
        /// </summary>
        private static void WriteInitResultFile(string releaseKey, string targetDir, string rootOnwijsDirectory, string tekst, FlagBase flag)
        {
            if (flag.CanContinue)
            {
                string pathInitResult = GetOutputPath(targetDir, "00C_init_release.txt");
                string message = GetHeader(releaseKey, rootOnwijsDirectory, "Initialisatie release") + tekst;
                Utils.WriteTekst(pathInitResult, message, false, null);
            }
        }
        #endregion

        #region Versie inventarisatie

        /// <summary>
        /// Builds 01B_app_versie_info.txt. AppsToVersionCats runs first because it hands the report
        /// to AppReg.GetVersionCat and stores each app's category; SumToReport and the titles then
        /// read the category blocks through BlokHasLines and BlokLineCount, so they must come after
        /// it. The order of the VersionCatToReport calls is the order of the blocks in the file,
        /// with database and potential conflicts first and in-process apps last.
        /// </summary>
        private static void MainCreateVersionInfo(string releaseKey, string targetDir, string rootOnwijsDirectory, IEnumerable<AppReg> appRegs, List<PackageInfo> packages, FlagBase flag)
        {
            ToolReport report = new ToolReport("Versie inventarisatie", rootOnwijsDirectory);


            AppsToVersionCats(appRegs, report, flag);
            SumToReport(report);

            VersionCatToReport(report, enumRegVersionCat.databaseConflict);
            VersionCatToReport(report, enumRegVersionCat.potentieelConflict);
            VersionCatToReport(report, enumRegVersionCat.moetVervangen);
            VersionCatToReport(report, enumRegVersionCat.ophogingNodig);
            VersionCatToReport(report, enumRegVersionCat.eersteVersie);
            VersionCatToReport(report, enumRegVersionCat.nieuweVersie);
            VersionCatToReport(report, enumRegVersionCat.uptodate);
            VersionCatToReport(report, enumRegVersionCat.inProcess);

            if (flag.CanContinue)
            {
                string pathVersion = GetOutputPath(targetDir, "01B_app_versie_info.txt");
                report.SaveAs(pathVersion);
            }
        }

        /// <summary>
        /// Emits one category block, with its title prefixed by "(!) " when AppReg marks the
        /// category as a warning. The block key is the enum name, matching the key the counts are
        /// read from.
        /// </summary>
        private static void VersionCatToReport(ToolReport report, enumRegVersionCat cat)
        {
            if (report != null)
            {
                string warningSter = (AppReg.IsWarningRegVersionCat(cat)) ? "(!) " : "";
                string blokTitel = warningSter + GetVersionCatTitle(cat, report);
                report.BlokToLog(cat.ToString(), blokTitel);
            }
        }

        /// <summary>
        /// Picks a fixed Dutch title per category and fills in the number of lines already in that
        /// category's block. Example: three lines in the potentieelConflict block give "Applicaties
        /// met een potentieel versie conflict (3):" followed by the explanation line. A category
        /// not listed here yields an empty title.
        /// </summary>
        private static string GetVersionCatTitle(enumRegVersionCat cat, ToolReport report)
        {
            string tekst = string.Empty;
            if (cat == enumRegVersionCat.potentieelConflict)
            {
                tekst = "Applicaties met een potentieel versie conflict (<count>):" + Environment.NewLine + "Dit zijn de gewijzigde applicaties waarvan het versienummer in de regfile kleiner is dan het laatste (hoogste) versie nummer.";
            }
            else if (cat == enumRegVersionCat.moetVervangen)
            {
                tekst = "Applicaties ongewijzigd, nieuwere versie bestaat (<count>):" + Environment.NewLine + "Dit zijn de applicaties die ongewijzigd zijn, maar waarvan het versienummer achter loopt op de laatste.)";
            }
            else if (cat == enumRegVersionCat.ophogingNodig)
            {
                tekst = "Ophogen versie in reg-file nodig (<count>): " + Environment.NewLine + "Dit zijn de applicaties die wel gewijzigd zijn, maar waarvan de versie in de reg-file niet opgehoogd is.";
            }
            else if (cat == enumRegVersionCat.eersteVersie)
            {
                tekst = "Eerste versies (<count>): " + Environment.NewLine + "Applicaties waar geen eerdere versie van bekend is.";
            }
            else if (cat == enumRegVersionCat.nieuweVersie)
            {
                tekst = "Nieuwe versies (<count>): " + Environment.NewLine + "Dit zijn de gewijzigde applicaties die de nieuwe 'laatste versie' worden.";
            }
            else if (cat == enumRegVersionCat.uptodate)
            {
                tekst = "Applicaties ongewijzigd, up-to-date (<count>):" + Environment.NewLine + "Dit zijn de ongewijzigde applicaties waarvan versienummer gelijk is aan de laatste.";
            }
            else if (cat == enumRegVersionCat.inProcess)
            {
                tekst = "Applicaties in behandeling (<count>):";
            }
            else if (cat == enumRegVersionCat.databaseConflict)
            {
                tekst = "Applicaties met database error (<count>):" + Environment.NewLine + "Dit zijn applicaties met versie waarden die de database niet toestaat.";
            }

            int aantal = 0;
            aantal = report.BlokLineCount(cat.ToString());
            tekst = tekst.Replace("<count>", aantal.ToString());
            return tekst;
        }


        /// <summary>
        /// Adds one summary: a two-line warning when any warning category from
        /// AppReg.WarningRegVersionCats has at least one line, otherwise one line saying there are
        /// no exceptions.
        /// </summary>
        private static void SumToReport(ToolReport report)
        {
            bool isWarning = AppReg.WarningRegVersionCats().Where(x => report.BlokHasLines(x.ToString())).Count() > 0;

            if (isWarning)
            {
                report.AddSumLine("Er zijn versie uitzonderingen waarop mogelijk handmatige actie nodig is.", false);
                report.AddSumLine("Zie de applicaties in de categorieen met een '!'", true);
            }
            else
            {
                report.AddSumLine("Er zijn geen versie uitzonderingen die buiten het 'normale' proces vallen.", false);
            }
        }

        /// <summary>
        /// Stores a version category on every AppReg; these objects are shared with all later steps
        /// of CreateRegFiles.
        /// </summary>
        private static void AppsToVersionCats(IEnumerable<AppReg> appRegs, ToolReport report, FlagBase flag)
        {
            if (flag.CanContinue)
            {
                foreach (AppReg reg in appRegs)
                {
                    enumRegVersionCat csCat = AppReg.GetVersionCat(reg, report);
                    reg.SetVersionCat(csCat);
                }
            }
        }

        #endregion

        #region CreateMergeAppInfo

        /// <summary>
        /// Entry point for the 01A step; its only work is CreateHistMergeInstructions.
        /// </summary>
        private static void MainCreateMergedAppInfo(string releaseKey, string targetDir, string rootOnwijsDirectory, IEnumerable<AppReg> appRegs, List<PackageInfo> packages, FlagBase flag)
        {
            CreateHistMergeInstructions(releaseKey, targetDir, rootOnwijsDirectory, packages, appRegs, flag);
        }


        /// <summary>
        /// Collects the apps whose status is MergedAanpassingAutomatisch into
        /// 01A_geregistreerde_merge_correcties.xml. The header with the app count, the save and the
        /// 01A batch happen only when at least one app was added; with none, the method returns
        /// null and neither the XML nor the batch is saved by this code.
        /// </summary>
        private static XmlAppMergeInstruction CreateHistMergeInstructions(string releaseKey, string targetDir, string rootOnwijsDirectory,
            IEnumerable<PackageInfo> packages, IEnumerable<AppReg> appRegs, FlagBase flag)
        {
            string targetPath = GetOutputPath(targetDir, "01A_geregistreerde_merge_correcties.xml");
            XmlAppMergeInstruction xmlMergeInstructions = XmlAppMergeInstruction.Create(targetPath);

            foreach (AppReg curApp in appRegs)
            {
                if (curApp.ProcesStatus == enumRegProcesStatus.MergedAanpassingAutomatisch)
                {
                    xmlMergeInstructions.AddApplication(curApp, packages);
                }
            }

            if (xmlMergeInstructions.AppCount > 0)
            {
                xmlMergeInstructions.AddFileHeader(releaseKey, xmlMergeInstructions.AppCount);
                xmlMergeInstructions.Save();
                CreateBatchProcessMergedApps(releaseKey, targetDir, rootOnwijsDirectory);
            }
            else
            {
                xmlMergeInstructions = null;
            }

            return xmlMergeInstructions;
        }

        /// <summary>
        /// Builds the 01A batch that runs tool_appmerge on the 01A XML, logging to
        /// log_01A_geregistreerde_merge_correcties.txt. The paths here use Path.Combine directly
        /// and mirror the name GetOutputPath used for the XML.
        /// </summary>
        private static void CreateBatchProcessMergedApps(string releaseKey, string targetDir, string rootOnwijsDirectory)
        {
            string batchFilePath = Path.Combine(targetDir, "01A_start_geregistreerde_merge_correcties.bat");
            string srcPath = Path.Combine(targetDir, "01A_geregistreerde_merge_correcties.xml");
            string logPath = Path.Combine(targetDir, "log_01A_geregistreerde_merge_correcties.txt");

            string title = "CORRIGEER UITGEFASEERDE COMINATIES APP-CODE/TAAL-CODE:" + Environment.NewLine;
            string header = string.Empty;
            header += "Deze batchfile voert de merge acties uit gedefinieerd in de file: " + Path.GetFileName(srcPath) + Environment.NewLine;
            header += "Voor alle apps in dit bestand worden de registratie bestanden gecorrigeerd voor uitgefaseerde app-code/taal-code." + Environment.NewLine;

            CreateBatchMergeCorrecties(releaseKey, targetDir, rootOnwijsDirectory, batchFilePath, srcPath, logPath, title, header);
        }

        /// <summary>
        /// Shared writer for the 01A and 01D merge batches. The exe path starts with "..\\" and the
        /// XML and log are passed relative to the exe directory, so the batch, which sits in
        /// targetDir, can reach both. The call passes true for all three trailing flags of
        /// WriteToolCall, while the compare batches pass false.
        /// </summary>
        private static void CreateBatchMergeCorrecties(string releaseKey, string targetDir, string rootOnwijsDirectory, string batchFilePath, string srcPath, string logPath, string title, string header)
        {
            string exeRelPath = "..\\" + Utils.GetExeFileName();
            string srcPathName = Lib.IO.GetRelPathFromExeDir(srcPath);
            string logPathName = Lib.IO.GetRelPathFromExeDir(logPath);

            BatchFileCreator.WriteToolCall(exeRelPath, "tool_appmerge", new string[] { srcPathName, logPathName }, string.Empty, title, header, rootOnwijsDirectory, releaseKey, batchFilePath, logPath, true, true, true);
        }

        #endregion

        #region BAT

        /// <summary>
        /// Writes 99__maak_snapshot.bat into targetDir, but only while the flag allows it.
        /// </summary>
        private static void MainCreateBatSnapshot(string releaseKey, string targetDir, string rootOnwijsDirectory, FlagBase flag)
        {
            if (flag.CanContinue)
            {
                string batchFilePath = GetOutputPath(targetDir, "99__maak_snapshot.bat");
                string batchContent = GetBatSnapshotContent(releaseKey, targetDir, rootOnwijsDirectory);
                BatchFileCreator.WriteBatch(batchContent, batchFilePath);
            }
        }

        /// <summary>
        /// Assembles the snapshot batch text. Its steps are: move the existing files into the next
        /// _bak_NN directory, create the snapshot with the exclude file that sits next to the exe,
        /// then write the two helper batches 00A and 00B. Paths are converted in two ways: relative
        /// to the exe directory for the tool call, and relative to targetDir for the backup move
        /// step. The summary shown to the user, plus a confirmation prompt, comes before the work.
        /// </summary>
        private static string GetBatSnapshotContent(string releaseKey, string targetDirPath, string rootOnwijsDirectory)
        {
            string headerTekst = GetHeader(releaseKey, rootOnwijsDirectory, "Create snapshot");

            string excludeFilePath = Lib.IO.GetSibblingPath(Utils.GetExePath(), "exclude.xml");
            string excludeFileRelPath = Lib.IO.GetRelPathFromExeDir(excludeFilePath);

            string snapshotPath = GetSnapshotPath(targetDirPath);
            string snapshotFileRelPath = Lib.IO.GetRelPathFromExeDir(snapshotPath);
            string snapshotStartRelDir = Lib.IO.GetRelPathFromStartDir(snapshotPath, targetDirPath);
            string backUpStam = cStamBackUpDir;
            // Computed now, when the batch is generated, from the directories already present;
            // running the same batch twice reuses that same number.
            string backUpNum = GetBackUpNum(targetDirPath, backUpStam);
            string dirNameBackUp = backUpStam + backUpNum;
            string batSummary = GetBatSnapshotSummary(dirNameBackUp, excludeFilePath);

            string exeRelPath = Lib.IO.GetRelPathToExe(targetDirPath);
            string snapshotMainCalls = ":: Maak snapshot:" + Environment.NewLine + ToolSnapshot.GetCmdCreateSnapshot(exeRelPath,snapshotFileRelPath, excludeFileRelPath) + Environment.NewLine
                            +  Environment.NewLine + CreateBatBackBoneSQL(snapshotPath, targetDirPath) + Environment.NewLine + CreateBatRegFiles(targetDirPath);

            string summaryAfterWork = "Creation of snapshot completed.";
            string batSnapshotContent = BatchFileCreator.GetMoveToBakBatchCode(targetDirPath, backUpStam, backUpNum, snapshotStartRelDir, batSummary, snapshotMainCalls, summaryAfterWork);

            string batTekst = BatchFileCreator.GetBatchStart(headerTekst);
            batTekst += Environment.NewLine + batSnapshotContent;
            batTekst += Environment.NewLine + BatchFileCreator.GetBatchEnd();

            return batTekst;
        }

        /// <summary>
        /// Snapshot location is always targetDir\Snapshot\Snapshot.xml; GetOutputPath also creates
        /// the Snapshot directory.
        /// </summary>
        private static string GetSnapshotPath(string targetDirPath)
        {
            string snapshotPath = GetOutputPath(targetDirPath, Path.Combine("Snapshot", "Snapshot.xml"));
            return snapshotPath;
        }

        /// <summary>
        /// Text echoed at the start of the snapshot batch, followed by a continue confirmation, so
        /// the user can stop before files are moved. It names the backup directory and the full
        /// exclude-file path.
        /// </summary>
        private static string GetBatSnapshotSummary(string dirNameBackUp, string excludeFilePath)
        {
            string summary = string.Empty;
            summary += "Deze batchfile voert de volgende acties uit: " + Environment.NewLine;
            summary += " - Alle files worden verplaatst naar: " + dirNameBackUp + Environment.NewLine;
            summary += " - Er wordt een snapshot gemaakt van de RootOnwijsDirectory." + Environment.NewLine;
            summary += Environment.NewLine;
            summary += "Pad naar de gebruikte exclude-file: " + Environment.NewLine;
            summary += "  " + excludeFilePath + Environment.NewLine;
            summary += "Controleer of deze bestaat en correct gevuld is!" + Environment.NewLine;

            string batTekst = BatchFileCreator.GetEchoTekst(summary, true) + BatchFileCreator.GetContinueConfirmation();
            return batTekst;
        }


        /// <summary>
        /// Produces batch lines that, when the snapshot batch runs, echo one command into
        /// 00B_maak_regfiles.bat: the exe followed by tool_regfiles and the last segment of
        /// targetDirPath, which is used as the release directory name. If no relative exe path can
        /// be formed, the result is empty and no 00B file will be written.
        /// </summary>
        private static string CreateBatRegFiles(string targetDirPath)
        {
            string inhoud = string.Empty;
            string exePath = Lib.IO.GetRelPathToExe(targetDirPath);
            if (!string.IsNullOrEmpty(exePath))
            {
                string releaseKeyDir = Path.GetFileName(targetDirPath);

                string batLines = string.Empty;
                batLines += exePath + " tool_regfiles " + Lib.Kootjes(releaseKeyDir) + Environment.NewLine;

                inhoud = ":: Maak batch file voor start creeren registratie files." + Environment.NewLine + BatchFileCreator.EchoLinesToFile(batLines, "00B_maak_regfiles.bat", true);
            }
            return inhoud;
        }

        /// <summary>
        /// Produces batch lines that write 00A_upload_backbone.bat, a batch that opens BackBone.sql
        /// (next to Snapshot.xml) in Notepad. Example: for targetDir C:\x\rel and snapshot
        /// C:\x\rel\Snapshot\Snapshot.xml, the SQL path C:\x\rel\Snapshot\BackBone.sql is stripped
        /// to Snapshot\BackBone.sql. The path is relative because 00A itself lives in targetDir.
        /// </summary>
        private static string CreateBatBackBoneSQL(string snapshotPath, string targetDirPath)
        {
            // The single-argument Path.Combine returns its argument unchanged; the sibling path
            // gets a .sql extension on the next line.
            string sqlFilePath = Path.Combine(Lib.IO.GetSibblingPath(snapshotPath, "BackBone.xml"));
            sqlFilePath = Path.ChangeExtension(sqlFilePath, ".sql");
            string sqlStartRelPath = Lib.StripBegin(sqlFilePath, targetDirPath);
            sqlStartRelPath = Lib.StripBegin(sqlStartRelPath, "\\");

            string batLines = "@echo off";
            batLines += Environment.NewLine + "start notepad.exe " + Lib.Kootjes(sqlStartRelPath) + Environment.NewLine;

            string inhoud = ":: Maak batch file voor openen van de backbone.sql.";
            inhoud += Environment.NewLine + BatchFileCreator.EchoLinesToFile(batLines, "00A_upload_backbone.bat", true);


            return inhoud;
        }

        /// <summary>
        /// Returns the next backup number as at least two digits. Every subdirectory name has the
        /// stem stripped and is parsed, with names that do not parse counting as 0. Example:
        /// _bak_01, _bak_03 and Snapshot give 1, 3, 0, so max 3 and the result is "04". No
        /// subdirectories gives "01", and after 99 PadLeft yields "100" because it never truncates.
        /// </summary>
        private static string GetBackUpNum(string targetDirPath, string backupStam)
        {
            IEnumerable<int> retBackUpNumLijst = Directory.GetDirectories(targetDirPath).
                                    Select(s => Path.GetFileName(s)).
                                    Select(t => Lib.StripBegin(t, backupStam)).
                                    Select(t => ConvStringToInt(t, 0));
            int maxBackUpNum = (retBackUpNumLijst.Count() == 0) ? 0 : retBackUpNumLijst.Max();
            string result = (maxBackUpNum + 1).ToString().PadLeft(2, '0'); //max + 1
            return result;
        }

        /// <summary>
        /// TryParse sets its out value to 0 on failure, so the default has to be assigned again
        /// here. Example: "07" gives 7, while "Snapshot" or an empty string gives defaultValue.
        /// </summary>
        private static int ConvStringToInt(string value, int defaultValue)
        {
            int returnValue = defaultValue;
            if (!Int32.TryParse(value, out returnValue)) { returnValue = defaultValue; }
            return returnValue;
        }


        #endregion

        /// <summary>
        /// Main entry for creating registration files for one release. After InitCheck passes, it
        /// loads merge candidates (which also writes the 01D files), merged apps and seal matches,
        /// then builds the AppReg list, which every later step reads. The reports and batches 01A
        /// to 01F always follow. Package registration runs only when every app is complete, and the
        /// release action list only when every package is complete. The upload batch and the lock
        /// SQL are written only for an unlocked release, and the upload batch only while it has no
        /// snapshot.
        /// </summary>
        public static void CreateRegFiles(string releaseKey, string targetDir, string rootOnwijsDir, string serviceTag, List<PackageInfo> packages, FlagBase flag)
        {
            XmlQryAppRegs regFileData = GetRegFileData(releaseKey, flag);
            XmlQryReleaseInfo releaseInfo = GetReleaseInfo(releaseKey, serviceTag, flag);
            // serviceTag is used here only for the release info lookup; InitCheck receives both
            // lookup results and does not query again.
            bool initDone = InitCheck(releaseKey, targetDir, rootOnwijsDir, serviceTag, regFileData, releaseInfo, packages, flag);
            if (initDone)
            {
                List<AppMergeCandidate> mergeCandidates = MainCreateMergeCandidates(releaseKey, targetDir, rootOnwijsDir, packages, flag);

                List<MergedAppInfo> mergedAppList = GetMergedApps(releaseKey, flag);
                List<AppSealMatch> sealMatchList = GetSealMatches(releaseKey, flag);
                List<AppReg> appRegs = MainCreateRegfiles(releaseKey, targetDir, rootOnwijsDir, regFileData, mergeCandidates, mergedAppList, sealMatchList, packages, flag);

                MainCreateMergedAppInfo(releaseKey, targetDir, rootOnwijsDir, appRegs, packages, flag);
                // Runs before the version corrections, action list and distribution steps, so each
                // AppReg already carries the category set in AppsToVersionCats when those steps
                // read it.
                MainCreateVersionInfo(releaseKey, targetDir, rootOnwijsDir, appRegs, packages, flag);
                MainCreateSealInfo(releaseKey, targetDir, rootOnwijsDir, appRegs, packages, flag);
                MainCreateCompareBatches(releaseKey, targetDir, rootOnwijsDir, appRegs, packages, flag);

                // The returned corrections list is kept in a local; the steps after it read only
                // appRegs.
                List<AppVersionCorrection> corrections = MainCreateVersionCorrections(releaseKey, targetDir, rootOnwijsDir, appRegs, packages, flag);
                MainCreateActionList(releaseKey, targetDir, rootOnwijsDir, releaseInfo, appRegs, packages, flag);
                MainCreateDistribFiles(releaseKey, targetDir, rootOnwijsDir, appRegs, packages, flag);
                MainCreateDeleteInstructions(releaseKey, targetDir, rootOnwijsDir, appRegs, packages, flag);

                if (AppReg.AllAppsComplete(appRegs))
                {
                    List<PackageReg> packageRegs = MainCreatePackageRegs(releaseKey, targetDir, rootOnwijsDir, appRegs, packages, flag);
                    if (PackageReg.AllPackagesComplete(packageRegs))
                    {
                        // Looks up the release info again instead of reusing releaseInfo, so it
                        // reflects the state at this point.
                        ReleaseReg releaseReg = MainReleaseActionList(releaseKey, targetDir, rootOnwijsDir, serviceTag, appRegs, packageRegs, packages, flag);
                        if (releaseReg != null && !releaseReg.IsLocked)
                        {
                            if (!releaseReg.HasSnapshot)
                            {
                                CreateUploadBatchFile(releaseKey, targetDir, rootOnwijsDir, appRegs, packages, flag);
                            }
                            MainCreateCompleteReleaseSQL(releaseKey, targetDir, packageRegs);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Executes a merge instruction file written earlier (01A or 01D). The merges run only when
        /// srcFilePath is an existing XML file, but the MERGE_DONE release step is reported
        /// whenever the flag still allows it, also when no file was processed.
        /// </summary>
        public static void CreateRegFilesForAppMerge(string releaseKey, string srcFilePath, string rootOnwijsDir, string serviceTag, List<PackageInfo> packages, FlagBase flag)
        {
            if (Lib.IO.IsBestaandeXmlFile(srcFilePath))
            {
                DoMergeApps(releaseKey, srcFilePath, flag);
            }

            if (flag.CanContinue)
            {
                XmlQryReleaseStepAction action = WebQueries.ReleaseStepAction(PackageInfo.GetPackageIDfromRleaseKey(releaseKey), PackageInfo.GetLanguageCodeFromReleaseKey(releaseKey),
                        PackageInfo.GetVersionFromReleaseKey(releaseKey), enumSpVarReleaseStep.MERGE_DONE, flag);
            }
        }

        /// <summary>
        /// Applies the 01C version corrections found in sourceDir. Because &amp;&amp; binds tighter
        /// than ||, the work runs when releaseKey is empty, or when release info was found and the
        /// release is not locked. A locked release produces an error message and nothing else.
        /// Release info that was not found for a non-empty key ends here silently.
        /// </summary>
        public static void CorrectappVersions(string serviceTag, string sourceDir, string releaseKey, FlagBase flag)
        {
            XmlQryReleaseInfo releaseInfo = GetReleaseInfo(releaseKey, serviceTag, flag);

            if (string.IsNullOrEmpty(releaseKey) || releaseInfo != null && !releaseInfo.IsLocked)
            {
                List<AppReg> regRegFile = null;
                XmlQryAppRegs regFileData = GetRegFileData(releaseKey, flag);
                // With no registration data, regRegFile stays null, and CheckCorrection then
                // accepts every correction without comparing it against the last released version.
                if (regFileData != null) { regRegFile = regFileData.GetAppRegsWithoutMergeInfo(); }
                DoCorrectappVersions(releaseKey, sourceDir, regRegFile, flag);
            }
            else if (releaseInfo != null && releaseInfo.IsLocked)
            {
                string tekst = "Cannot update version(s). " + Environment.NewLine + "Release " + Lib.Kootjes(releaseKey) + " is locked (" + releaseInfo.DateRelease + ").";
                flag.MsgSender.ReportErrorTekst(tekst);
            }
        }

        /// <summary>
        /// Fetches merge candidates from the database and, when there are any, writes
        /// 01D_app_merge_instructions.xml plus the batch that runs it. The candidate list is
        /// returned in every case, empty when nothing was found, because MainCreateRegfiles
        /// combines it with the registration data.
        /// </summary>
        private static List<AppMergeCandidate> MainCreateMergeCandidates(string releaseKey, string targetDir, string rootOnwijsDirectory,
                List<PackageInfo> packages, FlagBase flag)
        {
            List<AppMergeCandidate> mergeCandidates = GetAppMergeCandidates(releaseKey, flag);
            if (mergeCandidates.Count() > 0)
            {
                CreateMergeInstructions(releaseKey, targetDir, rootOnwijsDirectory, packages, mergeCandidates, flag);

                string batchFile = Path.Combine(targetDir, "01D_start_merge_instructions.bat");
                string xmlFile = Path.Combine(targetDir, "01D_app_merge_instructions.xml");
                string logFile = Path.Combine(targetDir, "log_01D_app_merge_instructions.txt");
                string title = "MERGE NIEUWE (!) APPS:" + Environment.NewLine;
                string header = string.Empty;
                header += "Deze batchfile voert de merge acties uit gedefinieerd in de file: 01D_app_merge_instructions.xml" + Environment.NewLine;
                header += "Voor alle apps in dit bestand wordt in de OnwijsRootDirectory een tijdelijk registratie bestand aangemaakt." + Environment.NewLine;
                header += "De lijst met merge instructies moet VOOR het runnen van deze batch-file handmatig gecontroleerd zijn." + Environment.NewLine;
                CreateBatchMergeCorrecties(releaseKey, targetDir, rootOnwijsDirectory, batchFile, xmlFile, logFile, title, header);
            }
            return mergeCandidates;
        }

        /// <summary>
        /// Writes candidates to the 01D XML one category per section, in this order: several
        /// options, seal and name, seal only, name only. Candidates in any other category are not
        /// written. If no candidate was added, nothing is saved and null is returned.
        /// </summary>
        private static XmlAppMergeInstruction CreateMergeInstructions(string releaseKey, string targetDir, string rootOnwijsDirectory, 
                List<PackageInfo> packages, List<AppMergeCandidate> mergeCandidates, FlagBase flag)
        {
            string targetPath = GetOutputPath(targetDir, "01D_app_merge_instructions.xml");
            XmlAppMergeInstruction xmlMergeInstructions = XmlAppMergeInstruction.Create(targetPath);

            AddMergeInstructions(xmlMergeInstructions, enumMergeCat.MeerdereOpties, mergeCandidates, rootOnwijsDirectory, packages);
            AddMergeInstructions(xmlMergeInstructions, enumMergeCat.SealAndNameMatch, mergeCandidates, rootOnwijsDirectory, packages);
            AddMergeInstructions(xmlMergeInstructions, enumMergeCat.SealMatch, mergeCandidates, rootOnwijsDirectory, packages);
            AddMergeInstructions(xmlMergeInstructions, enumMergeCat.NameMatch, mergeCandidates, rootOnwijsDirectory, packages);

            if (xmlMergeInstructions.AppCount > 0)
            {
                xmlMergeInstructions.AddFileHeader(releaseKey, xmlMergeInstructions.AppCount);
                xmlMergeInstructions.Save();
            }
            else
            {
                xmlMergeInstructions = null;
            }

            return xmlMergeInstructions;
        }

        /// <summary>
        /// Adds one category section: a comment with the description and count, then each candidate
        /// ordered by ProductAppStatusID, with its options numbered from 1. A candidate whose
        /// application element could not be added gets no options. A category without candidates
        /// leaves no trace in the file.
        /// </summary>
        private static void AddMergeInstructions(XmlAppMergeInstruction targetXml, enumMergeCat cat, List<AppMergeCandidate> mergeCandidates, string rootOnwijsDirectory, IEnumerable<PackageInfo> packages)
        {
            IEnumerable<AppMergeCandidate> sortedList = mergeCandidates.Where(x => x.MergeCategory == cat).
                    OrderBy(s => s.ProductAppStatusID);

            if (sortedList.Count() > 0)
            {
                string comment = Environment.NewLine
                    + "           Categorie = " + GetMergeCatOms(cat);
                comment += " (" + sortedList.Count().ToString() + " apps)";
                comment += Environment.NewLine;

                targetXml.AddCatHeaderComment(comment);

                foreach (AppMergeCandidate curCandidate in sortedList)
                {
                    XElement xAppTag = targetXml.AddApplication(curCandidate);
                    if (xAppTag != null)
                    {
                        int nr = 0;
                        foreach (AppMergeOption option in curCandidate.MergeOptions)
                        {
                            nr++;
                            // Computed from the candidate alone, so every option of one candidate
                            // gets the same target path.
                            string filePath = curCandidate.GetTargetFilePath(rootOnwijsDirectory, packages);
                            targetXml.AddOption(xAppTag, curCandidate, option, nr, filePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Human-readable label for a merge category in the XML comment; categories not listed give
        /// an empty label.
        /// </summary>
        private static string GetMergeCatOms(enumMergeCat value)
        {
            string retOms = string.Empty;
            if (value == enumMergeCat.MeerdereOpties) { retOms = "Meerdere opties. "; }
            else if (value == enumMergeCat.SealAndNameMatch) { retOms = "Seal en naam matchen."; }
            else if (value == enumMergeCat.SealMatch) { retOms = "Alleen seal matcht."; }
            else if (value == enumMergeCat.NameMatch) { retOms = "Alleen de naam matcht."; }

            return retOms;
        }


        /// <summary>
        /// Writes compare batches into targetDir\Compare, walking the apps in Index order. For a
        /// merge candidate, a batch is made only for options that match by name and exe but not by
        /// seal, and nr counts every option, so file numbers can have gaps. Example: option 1
        /// matches by seal and option 2 by name only, so only &lt;filenum&gt;_2.bat is written. An
        /// app that is not a candidate but has status VersieAanpassing gets one batch that compares
        /// it with its current last version.
        /// </summary>
        public static void MainCreateCompareBatches(string releaseKey, string targetDir, string rootOnwijsDirectory, IEnumerable<AppReg> appRegs, List<PackageInfo> packages, FlagBase flag)
        {
            IEnumerable<AppReg> sortedList = appRegs.OrderBy(x => x.Index);
            foreach (AppReg appReg in sortedList)
            {
                if (appReg.MergeCandidate != null)
                {
                    int nr = 0;
                    foreach (AppMergeOption option in appReg.MergeCandidate.MergeOptions)
                    {
                        nr++;
                        if (AppMergeCandidate.IsNameAndExeMatch(appReg.MergeCandidate, option) && !AppMergeCandidate.IsSealMatch(appReg.MergeCandidate, option))
                        {
                            CreateCompareBatch(targetDir, releaseKey, rootOnwijsDirectory, packages, appReg, option, nr, flag);
                        }
                    }
                }
                else if (appReg.ProcesStatus == enumRegProcesStatus.VersieAanpassing)
                {
                    CreateCompareBatchVersion(targetDir, releaseKey, rootOnwijsDirectory, packages, appReg, flag);
                }
            }
        }

        /// <summary>
        /// The batch sits one level deeper than targetDir, which is why the exe path starts with
        /// "..\\..\\". Results go to &lt;targetDir name&gt;\Compare\Result, and the tool also
        /// receives the option's release, the option's app key and the directory of the app's
        /// registration file. Path.ChangeExtension replaces anything after a final dot in the file
        /// number, so "12_2" becomes "12_2.bat".
        /// </summary>
        private static void CreateCompareBatch(string targetDir, string releaseKey, string rootOnwijsDirectory, IEnumerable<PackageInfo> packages,
             AppReg appReg, AppMergeOption option, int nr, FlagBase flag)
        {
            string pathCompare = Path.Combine(targetDir, "Compare");
            string batchFile = Path.ChangeExtension(appReg.GetFileNum() + "_" + nr.ToString(), ".bat");
            string batchFilePath = Path.Combine(pathCompare, batchFile);
            
            string title = "COMPARE APP: ";
            string header = string.Empty;
            header += "Vergelijk de applicatie: " + appReg.GetFileNum() + " " + Lib.Kootjes(appReg.AppName) + " met de gelijknamige applicatie: " + Environment.NewLine;
            header += "    " + option.AppKey + " in de release: " + option.ReleaseKey;

            string exeRelPath = "..\\..\\" + Utils.GetExeFileName();
            string dirProcessName = Path.GetDirectoryName(appReg.GetRegFileTargetPath(packages));

            string targetDirName = Path.Combine(Path.GetFileName(targetDir), "Compare", "Result");
            string commandLine = string.Empty;
            string[] parameters = new string[] { targetDirName, option.ReleaseKey, option.AppKey, Lib.Kootjes(dirProcessName) };
            BatchFileCreator.WriteToolCall(exeRelPath, "tool_appcompare", parameters, string.Empty, title, header, rootOnwijsDirectory, releaseKey, batchFilePath, commandLine, false, false, false);
        }

        /// <summary>
        /// Same layout as CreateCompareBatch, but the batch is named after the file number only and
        /// the comparison target is the app's own current last version: its key is rebuilt from app
        /// code, country code and AppCurVersion, and its release comes from
        /// ReleaseKeyOfAppCurVersion.
        /// </summary>
        private static void CreateCompareBatchVersion(string targetDir, string releaseKey, string rootOnwijsDirectory, IEnumerable<PackageInfo> packages,
         AppReg appReg, FlagBase flag)
        {
            string pathCompare = Path.Combine(targetDir, "Compare");
            string batchFile = Path.ChangeExtension(appReg.GetFileNum(), ".bat");
            string batchFilePath = Path.Combine(pathCompare, batchFile);
            
            string title = "COMPARE APP: ";
            string appVersionCur = appReg.AppCurVersion;
            string appkeyCur = Utils.GetAppKey(appReg.AppCode, appReg.AppCountryCode, appVersionCur);
            string releaseKeyCur = appReg.ReleaseKeyOfAppCurVersion;

            string header = string.Empty;
            header += "Vergelijk de applicatie: " + appReg.GetFileNum() + " " + Lib.Kootjes(appReg.AppName) + " met de huidige laatste versie:" + Environment.NewLine;
            header += "    " + appkeyCur + " in de release: " + releaseKeyCur;

            string exeRelPath = "..\\..\\" + Utils.GetExeFileName();
            string dirProcessName = Path.GetDirectoryName(appReg.GetRegFileTargetPath(packages));

            string targetDirName = Path.Combine(Path.GetFileName(targetDir), "Compare", "Result");
            string commandLine = string.Empty;
            string[] parameters = new string[] { targetDirName, releaseKeyCur, appkeyCur, Lib.Kootjes(dirProcessName) };
            BatchFileCreator.WriteToolCall(exeRelPath, "tool_appcompare", parameters, string.Empty, title, header, rootOnwijsDirectory, releaseKey, batchFilePath, commandLine, false, false, false);
        }


        #region CreateRegfiles

        /// <summary>
        /// Turns the database registration data, together with merge candidates, merged apps and
        /// seal matches, into AppReg objects. Registration files are written only when at least one
        /// app is not complete. An empty list is returned when there is no data or the flag is
        /// cleared, so every later step simply iterates nothing.
        /// </summary>
        private static List<AppReg> MainCreateRegfiles(string releaseKey, string targetDir, string rootOnwijsDirectory, XmlQryAppRegs regFileData, IEnumerable<AppMergeCandidate> mergeCandidates,
                IEnumerable<MergedAppInfo> mergedApps, IEnumerable<AppSealMatch> sealMatches, List<PackageInfo> packages, FlagBase flag)
        {
            List<AppReg> appRegs = new List<AppReg>();
            if (regFileData != null && flag.CanContinue)
            {
                List<AppReg> tmpAppRegs = regFileData.GetAppRegs(mergeCandidates, mergedApps, sealMatches);

                if (!AppReg.AllAppsComplete(tmpAppRegs))
                {
                    CreateRegfiles(tmpAppRegs, releaseKey, targetDir, rootOnwijsDirectory, packages);
                }

                appRegs.AddRange(tmpAppRegs);
            }

            return appRegs;
        }

        /// <summary>
        /// Creates files in Index order and records the created path on each AppReg; apps for which
        /// no file was made keep their existing IndexedRegFilePath.
        /// </summary>
        private static void CreateRegfiles(List<AppReg> appRegs, string releaseKey, string targetDir, string rootOnwijsDirectory, List<PackageInfo> packages)
        {
            IEnumerable<AppReg> sortedList = appRegs.OrderBy(x => x.Index);
            foreach (AppReg curReg in sortedList)
            {
                XmlAppReg retXml = CreateRegFile(curReg, releaseKey, targetDir);
                if (retXml != null)
                {
                    curReg.IndexedRegFilePath = retXml.FilePath;
                }
            }
        }

        /// <summary>
        /// Returns null, meaning no file, for a null reg, a reg whose situation is Done, or one for
        /// which CanCreateRegFile refuses.
        /// </summary>
        private static XmlAppReg CreateRegFile(AppReg reg, string releaseKey, string targetDir)
        {
            XmlAppReg retXmlReg = null;

            if (reg != null && reg.Situation != enumRegFileSituation.Done && reg.CanCreateRegFile())
            {
                retXmlReg = DoCreateRegFile(reg, releaseKey, targetDir);
            }

            return retXmlReg;
        }

        /// <summary>
        /// The target directory is created before XmlAppReg.Create. The header and the seal are
        /// added before the single Save, so the written file contains both.
        /// </summary>
        private static XmlAppReg DoCreateRegFile(AppReg reg, string releaseKey, string targetDir)
        {
            string targetFilePath = reg.GetIndexedRegFilePath(targetDir);
            Lib.IO.CreateFileDir(targetFilePath);

            XmlAppReg xmlReg = XmlAppReg.Create(targetFilePath, reg);
            xmlReg.AddHeader(releaseKey, reg);
            xmlReg.AddSeal(releaseKey, reg.SealCode);

            xmlReg.Save();
            return xmlReg;
        }

        #endregion

        #region CreateVersionCorrectionInstructions

        /// <summary>
        /// Lists apps flagged as version-correction candidates in 01C_app_versie_correcties.xml, in
        /// Index order. The proposed version is the higher of the app's version and its current
        /// last version. isDown marks apps whose situation is VersieLagerDanLaatste. The XML and
        /// the batch that applies it are saved only when corrections exist, but the in-memory list
        /// is returned in every case.
        /// </summary>
        public static List<AppVersionCorrection> MainCreateVersionCorrections(string releaseKey, string targetDir, string rootOnwijsDirectory, IEnumerable<AppReg> appRegs,
                List<PackageInfo> packages, FlagBase flag)
        {
            string targetPath = GetOutputPath(targetDir, "01C_app_versie_correcties.xml");
            XmlAppVersionCorrection xmlVersionCorrections = XmlAppVersionCorrection.Create(targetPath);

            IEnumerable<AppReg> sortedList = appRegs.OrderBy(x => x.Index);
            foreach (AppReg curReg in sortedList)
            {
                enumRegFileSituation situation = curReg.Situation;
                enumRegFileActionGroup actionGroup = curReg.ActionGroup;

                if (curReg.IsVersionCorrectionCandidate)
                {
                    int index = curReg.Index;
                    string appkey = curReg.ApplicationKey;
                    string appName = curReg.AppName;
                    string version = curReg.AppVersion;
                    // Example: regfile version 2.1 against last version 2.3 proposes 2.3, so a
                    // lower version is lifted to the latest one instead of being lowered further.
                    string newVersion = VersionHelper.GetMaxVersion(version, curReg.AppCurVersion);
                    string regTargetPath = curReg.GetRegFileTargetPath(packages);
                    bool isDown = (curReg.Situation == enumRegFileSituation.VersieLagerDanLaatste);
                    xmlVersionCorrections.AddCorrection(index, appkey, appName, version, newVersion, regTargetPath, isDown);
                }
            }

            if (xmlVersionCorrections.HasCorrections())
            {
                xmlVersionCorrections.Save();
                WriteBatchAppVersionCorrections(releaseKey, rootOnwijsDirectory, targetDir);
            }

            List<AppVersionCorrection> retValue = xmlVersionCorrections.GetCorrections();
            return retValue;
        }

        /// <summary>
        /// Writes 01C_start_versie_correcties.bat, which calls tool_corappversion with the work
        /// directory relative to the exe, the release key and a log name. The same log name is also
        /// turned into an absolute path under the exe directory for WriteToolCall.
        /// </summary>
        private static void WriteBatchAppVersionCorrections(string releaseKey, string rootOnwijsDirectory, string targetDir)
        {
            string title = "Versie correcties:";

            string header = string.Empty;
            header += "Deze batchfile voert de versie correcties uit die gedefinieerd in de file: 01C_app_versie_correcties.xml" + Environment.NewLine;
            header += "Voor alle apps in dit bestand wordt in de OnwijsRootDirectory de registratie file geupdate." + Environment.NewLine;
            header += "De lijst met correcties moet VOOR het runnen van deze batch-file handmatig gecontroleerd worden." + Environment.NewLine;
            header += "Denk hierbij aan het verschil tussen een ophoging van de minor vs major van de versie." + Environment.NewLine;

            string exeRelPath = Lib.IO.GetRelPathToExe(targetDir);
            string targetDirName = Lib.IO.GetRelPathFromExeDir(targetDir);
            string releaseKeyName = releaseKey;
            string logName = Path.Combine(Lib.IO.GetRelPathFromExeDir(targetDir), "log_01C_app_versie_correcties.txt");
            string batchFile = Path.Combine(targetDir, "01C_start_versie_correcties.bat");
            string logPath = Path.Combine(Utils.GetExeDirectory(), logName);
            string[] parameters = new string[] { targetDirName, releaseKeyName, logName };

            BatchFileCreator.WriteToolCall(exeRelPath, "tool_corappversion", parameters, string.Empty, title, header, rootOnwijsDirectory, releaseKey, batchFile, logPath,true,true,true);
        }

        #endregion

        #region actionlist

        /// <summary>
        /// Writes 01__app_actionlist.txt: the header from ActionListCreator, then one description
        /// per app in Index order with a blank line between apps. File.WriteAllText replaces any
        /// earlier list.
        /// </summary>
        public static void MainCreateActionList(string releaseKey, string targetDir, string rootOnwijsDirectory, XmlQryReleaseInfo releaseInfo, 
                    IEnumerable<AppReg> appRegs, List<PackageInfo> packages, FlagBase flag)
        {
            string targetPath = GetOutputPath(targetDir, "01__app_actionlist.txt");
            string appDescrLijst = string.Empty;

            IEnumerable<AppReg> sortedList = appRegs.OrderBy(x => x.Index);
            foreach (AppReg curReg in sortedList)
            {
                string appDescr = curReg.GetAppDesc(rootOnwijsDirectory, packages);
                appDescrLijst += appDescr + Environment.NewLine + Environment.NewLine;
            }

            appDescrLijst = ActionListCreator.GetAppActionListHeader(releaseKey, releaseInfo, appRegs) + appDescrLijst;

            File.WriteAllText(targetPath, appDescrLijst);
        }
        #endregion

        #region deleteinstructions

        /// <summary>
        /// Collects delete instructions only for apps with status Fout, in Index order. The delete
        /// batch is written only when at least one app qualifies, with the count shown in its
        /// title.
        /// </summary>
        public static void MainCreateDeleteInstructions(string releaseKey, string targetDir, string rootOnwijsDirectory, IEnumerable<AppReg> appRegs,
                    List<PackageInfo> packages, FlagBase flag)
        {
            string deleteTekst = string.Empty;
            int aantalApps = 0;

            IEnumerable<AppReg> sortedList = appRegs.OrderBy(x => x.Index);
            foreach (AppReg csReg in sortedList)
            {
                if (csReg.ProcesStatus == enumRegProcesStatus.Fout)
                {
                    deleteTekst += csReg.GetDelInstruction(packages) + Environment.NewLine;
                    aantalApps++;
                }
            }

            if (aantalApps > 0)
            {
                SchrijfDeleteBatch(deleteTekst, enumRegProcesStatus.Fout, targetDir, new string[] { AppReg.GetRegProcesCode(enumRegProcesStatus.Fout) }, aantalApps);
            }
        }

        /// <summary>
        /// Writes the delete batch, whose title names the status code, the process codes and the
        /// number of apps, followed by the warning text from DeleteGroepOms.
        /// </summary>
        private static void SchrijfDeleteBatch(string deleteCommandos, enumRegProcesStatus processGroep, string targetDir, IEnumerable<string> procesCodes, int aantalApps)
        {
            string batFilePath = GetDeleteBatchFileName(processGroep);
            string deleteBatchPath = GetOutputPath(targetDir, batFilePath);

            string groepNaam = AppReg.GetRegProcesCode(processGroep);

            string title = "Delete registratie files met status code: " + groepNaam + Environment.NewLine;
            title += Environment.NewLine;
            title += "Procescode(s):  " + string.Join(", ", procesCodes) + Environment.NewLine;
            title += "Aantal apps:    " + aantalApps.ToString() + Environment.NewLine;
            title += Environment.NewLine;
            title += DeleteGroepOms();

            BatchFileCreator.WriteDeleteBatch(deleteCommandos, title, deleteBatchPath, true);
        }

        private static string DeleteGroepOms()
        {
            string tekst = string.Empty;
            tekst += "Deze batch-file wist registratie bestanden in de RootOnwijsDirectory." + Environment.NewLine;
            tekst += Environment.NewLine;
            tekst += "Dit is een zeer uitzonderlijke actie. Alleen nodig in een herstel proces." + Environment.NewLine;
            tekst += "Bij uitvoeren gaat mogelijk informatie verloren. Overweeg alternatieven." + Environment.NewLine;
            return tekst;
        }

        /// <summary>
        /// File name built from the status's integer value and its process code: a status with
        /// value n and code C gives 01F_start_delete_n_C.bat.
        /// </summary>
        private static string GetDeleteBatchFileName(enumRegProcesStatus groep)
        {
            string groepCode = ((int)groep).ToString() + "_";
            string groepOms = AppReg.GetRegProcesCode(groep);
            groepCode += groepOms;

            string retFileName = "01F_start_delete_xx.bat".Replace("xx", groepCode);
            return retFileName;
        }
        #endregion

        #region Package regs
        /// <summary>
        /// Loads package registrations only after all apps are complete. The AppRegs and
        /// PackageInfo are passed to build PackageReg objects, and sub-menu items are updated
        /// before 02__package_actionlist.txt is written. Without database data the result is an
        /// empty list.
        /// </summary>
        public static List<PackageReg> MainCreatePackageRegs(string releaseKey, string targetDir, string rootOnwijsDirectory, IEnumerable<AppReg> appRegs,
                List<PackageInfo> packages, FlagBase flag)
        {
            List<PackageReg> packageRegs = new List<PackageReg>();
            XmlQryPackageRegs regFileData = GetPackageRegData(releaseKey, flag);
            if (regFileData != null)
            {
                List<PackageReg> tmpPackageRegs = regFileData.GetPackageRegs(appRegs, packages);
                packageRegs.AddRange(tmpPackageRegs);
                PackageReg.UpdateSubMenuItems(packageRegs);
                CreatePackageActionList(releaseKey, targetDir, rootOnwijsDirectory, appRegs, packageRegs, packages);
            }
            return packageRegs;
        }

        /// <summary>
        /// Writes 02__package_actionlist.txt in five sections separated by blank lines: header,
        /// conflict summary, package tree, paths of packages in conflict, and the descriptions of
        /// all packages. The return value repeats PackageReg.AllPackagesComplete for the same list.
        /// </summary>
        private static bool CreatePackageActionList(string releaseKey, string targetDir, string rootOnwijsDirectory, IEnumerable<AppReg> appRegs, 
                     List<PackageReg> packageRegs, IEnumerable<PackageInfo> packages)
        {
            string filePath = GetOutputPath(targetDir, "02__package_actionlist.txt");
            string actionListTekst = string.Empty;

            PackageReg rootCs = PackageReg.GetRoot(packageRegs);
            string treeLijst = DoPackageTreeLine(0, rootCs, packageRegs);

            int conflictAantal = 0;
            string conflictList = string.Empty;

            foreach (PackageReg packReg in packageRegs)
            {
                conflictAantal += packReg.HasConflict() ? 1 : 0;
                conflictList += packReg.GetPackageDesc() + Environment.NewLine;
            }

            string statusSummary = GetPackageStatusSummary(conflictAantal);

            string actionListHeader = GetActionListHeader("PACKAGES", releaseKey, rootOnwijsDirectory, targetDir, appRegs, packageRegs);
            string packagesMetConflict = string.Empty;
            IEnumerable<PackageReg> conflictCS = packageRegs.Where(x => x.HasConflict());
            if (conflictCS.Count() > 0)
            {
                packagesMetConflict = "Package directories met conflict:" + Environment.NewLine;
                foreach (PackageReg cs in conflictCS)
                {
                    packagesMetConflict += cs.PackagePath + Environment.NewLine;
                }
            }
            actionListTekst = actionListHeader + Environment.NewLine + Environment.NewLine
                            + statusSummary + Environment.NewLine + Environment.NewLine
                            + treeLijst + Environment.NewLine + Environment.NewLine
                            + packagesMetConflict + Environment.NewLine + Environment.NewLine
                            + conflictList + Environment.NewLine + Environment.NewLine;

            File.WriteAllText(filePath, actionListTekst);

            bool retValue = PackageReg.AllPackagesComplete(packageRegs);
            return retValue;
        }

        /// <summary>
        /// Renders one tree line and then its children, recursively, one depth deeper. Each line
        /// holds NumText, a "  !  " marker for a conflict (otherwise five spaces), the key indented
        /// by depth and padded to 28, the app count right-aligned in 3, the name padded to 28, and
        /// the status. PadRight never truncates, so longer keys or names shift the following
        /// columns. A null item, such as a missing root, gives an empty string.
        /// </summary>
        private static string DoPackageTreeLine(int depth, PackageReg curItem, IEnumerable<PackageReg> regLijst)
        {
            string treeLine = string.Empty;
            if (curItem == null) { return treeLine; }

            string statusName = curItem.GetStatusText();
            string indent = GetIndent(depth);
            string menuItemData = (indent + curItem.PackageKey).PadRight(28) + " "
                        + curItem.AppItems.Count.ToString().PadLeft(3) + "    "
                        + curItem.PackageName.PadRight(28) + " "
                        + statusName;
            treeLine += curItem.NumText + " " + GetPrioritySpatie(curItem.HasConflict()) + menuItemData + Environment.NewLine;


            depth++;
            List<PackageReg> childLijst = PackageReg.GetChildItems(regLijst, curItem);

            foreach (PackageReg packReg in childLijst)
            {
                treeLine += DoPackageTreeLine(depth, packReg, regLijst);
            }
            return treeLine;
        }

        /// <summary>
        /// Three spaces per depth level. Example: depth 2 runs the loop twice (nr goes -1 to 0 to
        /// 1) and gives six spaces; depth 0 or any negative depth gives an empty string.
        /// </summary>
        private static string GetIndent(int depth)
        {
            string indent = string.Empty;

            int nr = -1;
            while (nr < depth - 1)
            {
                nr++;
                indent += "   ";
            }

            return indent;
        }

        /// <summary>
        /// Lists the packages whose PackageVersionConflict is set, under a warning heading; with no
        /// such package the result is empty.
        /// </summary>
        private static string GetPackageVersionConflictText(IEnumerable<PackageInfo> packages)
        {
            string retValue = string.Empty;

            IEnumerable<PackageInfo> conflictPacks = packages.Where(x => x.PackageVersionConflict);
            if (conflictPacks.Count() > 0)
            {
                retValue += "!!! Versie conflict gevonden !!!" + Environment.NewLine;
                retValue += "Voor de volgende packages verschilt de versie in de version.xml en de menuconfig.xml" + Environment.NewLine;
                foreach (PackageInfo pack in conflictPacks)
                {
                    retValue += "  *) " + pack.PackageID + ",  " + pack.PackagePath + Environment.NewLine;
                }
                retValue += Environment.NewLine;
            }

            return retValue;
        }

        /// <summary>
        /// Zero conflicts gives a three-line "ready to lock" message. Otherwise the count is
        /// worded: 1 gives "een package" and 4 gives "4 packages", followed by the instruction to
        /// adjust MenuConfig.xml.
        /// </summary>
        private static string GetPackageStatusSummary(int conflictCount)
        {
            string message = string.Empty;


            if (conflictCount == 0)
            {
                message += "  Alle packages zijn nieuw, of hebben een juiste seal code." + Environment.NewLine;
                message += "  Er hoeven geen package versions aangepast te worden." + Environment.NewLine;
                message += "  De release is klaar om vergrendeld te worden." + Environment.NewLine;
            }
            else
            {
                string aantalCS = conflictCount.ToString() + " packages";
                if (conflictCount == 0) { aantalCS = "geen packages"; }
                else if (conflictCount == 1) { aantalCS = "een package"; }

                message += "  Onderstaande lijst bevat " + aantalCS + " met een conflicterende seal code." + Environment.NewLine;
                message += "  Los deze op door de MenuConfig.xml aan te passen." + Environment.NewLine;
            }

            return message;
        }

        /// <summary>
        /// Fixed five-character marker column, so tree lines with and without a conflict stay
        /// aligned.
        /// </summary>
        private static string GetPrioritySpatie(bool actionNeeded)
        {
            string retValue = "     ";
            if (actionNeeded) { retValue = "  !  "; }

            return retValue;
        }
        #endregion

        #region lockrelease
        /// <summary>
        /// Reads the release info fresh, converts it to a ReleaseReg and writes
        /// 03__release_actionlist.txt with the snapshot step (A) and the lock step (B), each
        /// described by the ReleaseReg. It returns null when no release info is available, and
        /// CreateRegFiles then stops there. The file is skipped only when GetOutputPath returns an
        /// empty path, which happens for an empty targetDir.
        /// </summary>
        public static ReleaseReg MainReleaseActionList(string releaseKey, string targetDir, string rootOnwijsDirectory, string serviceTag,
               IEnumerable<AppReg> appRegs, IEnumerable<PackageReg> packageRegs, List<PackageInfo> packages, FlagBase flag)
        {
            ReleaseReg retValue = null;

            XmlQryReleaseInfo releaseInfo = GetReleaseInfo(releaseKey, serviceTag, flag);
            if (releaseInfo != null)
            {
                retValue = releaseInfo.GetReleaseReg();
                string filePath = GetOutputPath(targetDir, "03__release_actionlist.txt");

                if (!string.IsNullOrEmpty(filePath))
                {
                    string actionListHeader = GetActionListHeader("RELEASE", releaseKey, rootOnwijsDirectory, targetDir, appRegs, packageRegs);
                    string actionListTekst = actionListHeader + Environment.NewLine + Environment.NewLine
                                        + "Stap A) uploaden snapshot:" + Environment.NewLine
                                        + retValue.DescSnapshotStatus() + Environment.NewLine + Environment.NewLine
                                        + "Stap B) vergrendelen release:" + Environment.NewLine
                                        + retValue.DescLockStatus() + Environment.NewLine + Environment.NewLine;

                    File.WriteAllText(filePath, actionListTekst);
                }
            }
            return retValue;
        }

        /// <summary>
        /// Writes 03B_complete_release.sql. The statements from GetReleaseCompleteSQL are wrapped
        /// by SqlCheckReleaseForClosing, placed in a stored procedure named
        /// proc_sw_tmp_lock_release, and preceded by the lock-release header.
        /// </summary>
        private static void MainCreateCompleteReleaseSQL(string releaseKey, string targetDir, List<PackageReg> packageList)
        {
            string filePath = GetOutputPath(targetDir, "03B_complete_release.sql");
            string bodyTekst = GetReleaseCompleteSQL(releaseKey, packageList);
            string sqlInhoud = SqlScriptCreator.SqlCheckReleaseForClosing(bodyTekst, releaseKey);

            string sqlFinal = SqlScriptCreator.CreateHeaderLockRelease(releaseKey) + SqlScriptCreator.SqlSP("proc_sw_tmp_lock_release", sqlInhoud) + Environment.NewLine;
            File.WriteAllText(filePath, sqlFinal);
        }

        /// <summary>
        /// Builds the body in a fixed order: package seal updates for packages missing a seal (only
        /// if any), then the sw_cur_app update, then the release lock, so the lock statement comes
        /// last.
        /// </summary>
        private static string GetReleaseCompleteSQL(string releaseKey, List<PackageReg> packageRegLijst)
        {
            string retValue = string.Empty;

            if (HasMissingPackageSeals(packageRegLijst))
            {
                retValue +=  "# Update package seals: " + Environment.NewLine;

                IEnumerable<PackageReg> missingSealRegs = packageRegLijst.Where(x => x.HasSealMissing());
                foreach (var cs in missingSealRegs)
                {
                    retValue += SqlScriptCreator.SqlUpdatePackageSealCode(cs.PackageKey, cs.CalcAppSumSeal(), cs.CalcSubMenuSeal()) + Environment.NewLine;
                }
            }

            retValue += Environment.NewLine;
            retValue +=  "# Update the table: sw_cur_app" + Environment.NewLine;
            retValue += SqlScriptCreator.SqlCallUpdateCurApp(releaseKey);

            retValue += Environment.NewLine;
            retValue +=  "# Lock the release: " + Environment.NewLine;
            retValue += SqlScriptCreator.SqlCallLockRelease(releaseKey);

            return retValue;
        }

        /// <summary>
        /// True as soon as any package lacks a seal; an empty list gives false. Once true, || stops
        /// calling HasSealMissing for the rest.
        /// </summary>
        private static bool HasMissingPackageSeals(List<PackageReg> packageRegLijst)
        {
            bool retValue = false;
            foreach (PackageReg cs in packageRegLijst)
            {
                retValue = retValue || cs.HasSealMissing();
            }

            return retValue;
        }

        #endregion


        /// <summary>
        /// Applies each correction to its registration file. Checks happen in this order: the flag,
        /// CheckCorrection against the release data, reading the file, then the correction's own
        /// validity against the file's current version. A correction is written only if it is
        /// valid. One whose target version is already in the file counts as done. Every correction
        /// not written counts as skipped. Example: 5 corrections with 3 written give "3 corrections
        /// are made and 2 corrections are skipped".
        /// </summary>
        private static void DoCorrectappVersions(string releaseKey, string sourceDir, IEnumerable<AppReg> appRegInfo, FlagBase flag)
        {
            IEnumerable<AppVersionCorrection> corrections = GetCorrections(sourceDir, flag);

            if (corrections != null && corrections.Count() > 0)
            {
                flag.MsgSender.ReportLogRegel("Version corrections:", false);

                int countCorrected = 0;

                foreach (AppVersionCorrection correction in corrections)
                {
                    // continue instead of break: once the flag is cleared the remaining
                    // corrections are passed over without messages and end up in the skipped
                    // count.
                    if (!flag.CanContinue) { continue; }
                    if (!CheckCorrection(correction, appRegInfo, releaseKey, flag)) { continue; }

                    XmlAppReg regFile = XmlAppReg.Read(correction.TargetPath, null);
                    if (regFile != null)
                    {
                        string curAppVersion = regFile.AppVersion;
                        if (correction.IsValid(curAppVersion))
                        {
                            regFile.AppVersion = correction.NewVersion;
                            regFile.Save();
                            string lineCorrected = CorVersionResultLine(correction.AppKey, "The version is changed from " + curAppVersion + " into " + correction.NewVersion + ".", false);
                            flag.MsgSender.ReportLogRegel(lineCorrected, false);
                            countCorrected++;
                        }
                        else if (VersionHelper.VersionsAreEqual(correction.NewVersion, curAppVersion))
                        {
                            string lineAlreadyDone = CorVersionResultLine(correction.AppKey, "The correction has already been made.", true);
                            flag.MsgSender.ReportLogRegel(lineAlreadyDone, false);
                        }
                        else
                        {
                            string lineWrongLastVersion = CorVersionResultLine(correction.AppKey, "The correction has incorrect values.", true);
                            flag.MsgSender.ReportLogRegel(lineWrongLastVersion, false);
                        }
                    }
                    else
                    {
                        string lineRegFileReadError = CorVersionResultLine(correction.AppKey, "Could not read the registrion file: " + correction.TargetPath, true);
                        flag.MsgSender.ReportLogRegel(lineRegFileReadError, false);
                    }
                }

                int countSkipped = corrections.Count() - countCorrected;

                string totals = "In total " + countCorrected.ToString() + " corrections are made and " + countSkipped.ToString() + " corrections are skipped.";

                flag.MsgSender.ReportLogRegel("",false);
                flag.MsgSender.ReportLogRegel(totals, false);
            }
        }

        /// <summary>
        /// Reads 01C_app_versie_correcties.xml from sourceDir. A missing file, or a cleared flag,
        /// reports "Could not read" and returns null. An existing file that
        /// XmlAppVersionCorrection.Read cannot load also returns null, but without a message.
        /// </summary>
        private static IEnumerable<AppVersionCorrection> GetCorrections(string sourceDir, FlagBase flag)
        {
            List<AppVersionCorrection> retLijst = null;
            string filePath = Path.Combine(sourceDir, "01C_app_versie_correcties.xml");
            if (File.Exists(filePath) && flag.CanContinue)
            {
                XmlAppVersionCorrection xmlCorFile = XmlAppVersionCorrection.Read(filePath, null);
                if (xmlCorFile != null)
                {
                    retLijst = xmlCorFile.GetCorrections();
                }
            }
            else
            {
                string tekst = "Could not read: " + filePath;
                flag.MsgSender.ReportErrorTekst(tekst);
            }
            return retLijst;
        }

        /// <summary>
        /// Rule for a correction: with no app list everything passes. An app not found by
        /// ApplicationKey fails with a message. An app without a current last version passes.
        /// Otherwise the new version must be strictly higher. Example: last version 3.0 rejects a
        /// correction to 3.0 and accepts 3.1.
        /// </summary>
        private static bool CheckCorrection(AppVersionCorrection cor, IEnumerable<AppReg> appRegs, string releaseKey, FlagBase flag)
        {
            bool retValue = (appRegs == null);

            if (appRegs != null)
            {
                AppReg appReg = appRegs.FirstOrDefault(t => t.ApplicationKey == cor.AppKey);
                if (appReg != null)
                {
                    if (string.IsNullOrEmpty(appReg.AppCurVersion))
                    {
                        retValue = true;
                    }
                    else
                    {
                        retValue = VersionHelper.VersionIsHigher(cor.NewVersion, appReg.AppCurVersion);
                        if (!retValue)
                        {
                            string msg = CorVersionResultLine(cor.AppKey, "The last (released) version is " + appReg.AppCurVersion + ". Therefore a new value of " + cor.NewVersion + " is invalid.", true);
                            flag.MsgSender.ReportLogRegel(msg, false);
                        }
                    }
                }
                else
                {
                    string msg = CorVersionResultLine(cor.AppKey, "App key " + Lib.Kootjes(cor.AppKey) + " not found in release " + Lib.Kootjes(releaseKey) + ".", true);
                    flag.MsgSender.ReportLogRegel(msg, false);
                }
            }

            return retValue;
        }


        /// <summary>
        /// Formats one result line: "  X  " for a problem, five spaces otherwise, then the app code
        /// from the key padded to 25 characters, then the text.
        /// </summary>
        private static string CorVersionResultLine(string appKey, string resultTekst, bool hasError)
        {
            string start = hasError ? "  X  " : "     ";

            string appCode = Utils.GetAppCodefromKey(appKey);

            string tekst = start;
            tekst += appCode.PadRight(25);
            tekst += resultTekst;
            return tekst;
        }

        #region distribfiles

        /// <summary>
        /// Sorts every app into its distribution group and writes one batch per non-empty group.
        /// The dictionary is filled first with an entry for every enum value, so the indexer below
        /// never meets a missing key. Each app adds its distribution instruction and its echo
        /// instruction, in Index order. The None group collects text but is never written.
        /// </summary>
        public static void MainCreateDistribFiles(string releaseKey, string targetDir, string rootOnwijsDirectory, 
            IEnumerable<AppReg> appRegs, List<PackageInfo> packages, FlagBase flag)
        {
            string tekst = string.Empty;

            Dictionary<enumRegFileDistribGroup, string> groepen = new Dictionary<enumRegFileDistribGroup, string>();

            Array values = Enum.GetValues(typeof(enumRegFileDistribGroup));
            foreach (enumRegFileDistribGroup cat in values)
            {
                groepen.Add(cat, string.Empty);
            }

            IEnumerable<AppReg> sortedList = appRegs.OrderBy(x => x.Index);
            foreach (AppReg curReg in sortedList)
            {
                enumRegFileDistribGroup groep = curReg.DistribGroup;
                groepen[groep] = groepen[groep] +
                                 curReg.GetDistribInstruction(rootOnwijsDirectory, targetDir, packages) + Environment.NewLine +
                                 curReg.GetEchoInstruction(packages) + Environment.NewLine;
            }

            foreach (enumRegFileDistribGroup groep in values)
            {
                if (groep != enumRegFileDistribGroup.None)
                {
                    string distribTekst = groepen[groep];
                    if (!string.IsNullOrEmpty(distribTekst))
                    {
                        // The count and the sorted, distinct process codes go into the batch
                        // title.
                        int aantalApps = appRegs.Where(x => x.DistribGroup == groep).Count();
                        IEnumerable<string> procesCodes = appRegs.Where(x => x.DistribGroup == groep).Select(c => c.ProcesCode).Distinct().OrderBy(o => o);
                        SchrijfDistribBatch(distribTekst, groep, targetDir, procesCodes, aantalApps);
                    }
                }
            }
        }

        /// <summary>
        /// Prepends lines that append a blank line, the date, time and batch file name (%~n0%~x0)
        /// to log_01E_distrib.txt, so each run of a distribution batch is recorded before its copy
        /// commands.
        /// </summary>
        private static void SchrijfDistribBatch(string distribCommandos, enumRegFileDistribGroup distribGroep, string targetDir, IEnumerable<string> procesCodes, int aantalApps)
        {
            string batFilePath = GetDistribBatchFileName(distribGroep);
            string distribBatchPath = GetOutputPath(targetDir, batFilePath);

            string groepNaam = GetGroepNaam(distribGroep, false);

            string title = "Distributie registratie files in groep: " + groepNaam + Environment.NewLine;
            title += Environment.NewLine;
            title += "Procescode(s):  " + string.Join(", ", procesCodes) + Environment.NewLine;
            title += "Aantal apps:    " + aantalApps.ToString() + Environment.NewLine;
            title += Environment.NewLine;
            title += DistribGroepOms(distribGroep);

            string extraCmd = "ECHO. >> log_01E_distrib.txt" + Environment.NewLine
                    + "ECHO %date%:%time%  %~n0%~x0 >> log_01E_distrib.txt" + Environment.NewLine
                    + "ECHO. >>log_01E_distrib.txt" + Environment.NewLine
                    + distribCommandos;

            BatchFileCreator.WriteDistribBatch(extraCmd, title, distribBatchPath, true);
        }



        /// <summary>
        /// File name built from the group's integer value and its underscore name: a group with
        /// value n named uitrol_merge gives 01E_start_distrib_n_uitrol_merge.bat.
        /// </summary>
        private static string GetDistribBatchFileName(enumRegFileDistribGroup groep)
        {
            string groepCode = ((int)groep).ToString() + "_";
            string groepOms = GetGroepNaam(groep, true);
            groepCode += groepOms;

            string retFileName = "01E_start_distrib_xx.bat".Replace("xx", groepCode);
            return retFileName;
        }

        /// <summary>
        /// Same name used in file names (with underscores) and in titles (underscores replaced by
        /// spaces); an unlisted group, such as None, gives an empty name.
        /// </summary>
        private static string GetGroepNaam(enumRegFileDistribGroup groep, bool useUnderscore)
        {
            string groepNaam = string.Empty;
            if (groep == enumRegFileDistribGroup.NewRegistration) { groepNaam += "nieuwe_registratie"; }
            else if (groep == enumRegFileDistribGroup.MergeUitrol) { groepNaam += "uitrol_merge"; }
            else if (groep == enumRegFileDistribGroup.VersieUitrol) { groepNaam += "uitrol_versie"; }
            else if (groep == enumRegFileDistribGroup.IgnoreMerge) { groepNaam += "negeer_merge"; }
            else if (groep == enumRegFileDistribGroup.VervangOverig) { groepNaam += "overig"; }

            if (!useUnderscore) { groepNaam = groepNaam.Replace('_', ' '); }
            return groepNaam;
        }

        /// <summary>
        /// Explanation text placed in the distribution batch title per group; an unlisted group
        /// gives an empty text.
        /// </summary>
        private static string DistribGroepOms(enumRegFileDistribGroup groep)
        {
            string tekst = "";
            if (groep == enumRegFileDistribGroup.NewRegistration)
            {
                tekst += "Deze batch-file kopieert nieuwe registratie files naar de RootOnwijsDirectory." + Environment.NewLine;
                tekst += "Hiermee wordt de registratie van de nieuwe applicatie voltooid." + Environment.NewLine;
                tekst += "Controleer VOOR het runnen van deze batch file dat alle applicaties daadwerkelijk nieuwe applicaties zijn." + Environment.NewLine;
                tekst += "Advies: wacht met deze stap tot alle andere applicaties de status 'Klaar voor release' hebben." + Environment.NewLine;
            }
            else if (groep == enumRegFileDistribGroup.MergeUitrol)
            {
                tekst += "Deze batch-file overschrijft de tijdelijke registratie files in de RootOnwijsDirectory." + Environment.NewLine;
                tekst += "Het betreft hier vervanging van de tijdelijke merge-bestanden." + Environment.NewLine;
                tekst += "Hiermee worden dus de merge-acties definitief gemaakt." + Environment.NewLine;
            }
            else if (groep == enumRegFileDistribGroup.VersieUitrol)
            {
                tekst += "Deze batch-file overschrijft registratie files in de RootOnwijsDirectory." + Environment.NewLine;
                tekst += "Het betreft hier herstel van de track-code. Deze code wordt gebruikt voor het 'tracken' van wijzigingen." + Environment.NewLine;
                tekst += "Hiermee worden dus de registratie bestanden (waarvan de versie aangepast is) terug op de status 'ongewijzigd' gezet." + Environment.NewLine;
            }
            else if (groep == enumRegFileDistribGroup.VervangOverig)
            {
                tekst += "Deze batch-file overschrijft registratie files in de RootOnwijsDirectory." + Environment.NewLine;
                tekst += "Het betreft hier alle registratie file wijzigingen die NIET bij een merge- of versie wijziging horen." + Environment.NewLine;
            }
            else if (groep == enumRegFileDistribGroup.IgnoreMerge)
            {
                tekst += "Deze batch-file creeert branches voor de situaties dat een merge is voorgesteld." + Environment.NewLine;
                tekst += "Adves: wacht met deze stap tot alle merges uitgerold zijn en de status 'Klaar voor release hebben." + Environment.NewLine;
            }
            return tekst;
        }


        #endregion

        #region MergeApps

        /// <summary>
        /// Executes merge instructions: for each instruction, while the flag allows it, a
        /// registration file is created at the target path from the instruction's code, country
        /// code, version and name, marked IsMerge, given a merge header and saved. The message is
        /// logged only after a successful create and save. An unreadable instruction file does
        /// nothing.
        /// </summary>
        private static void DoMergeApps(string releaseKey, string instructionFile, FlagBase flag)
        {

            XmlAppMergeInstruction xmlMergeInstruction = XmlAppMergeInstruction.Read(instructionFile, null);
            if (xmlMergeInstruction != null)
            {
                List<AppMergeInstruction> mergeLijst = xmlMergeInstruction.GetMergeInstructions();
                foreach (AppMergeInstruction merge in mergeLijst)
                {
                    if (flag.CanContinue)
                    {
                        // File existence is checked before the file is created, so the log says
                        // whether an existing file was overwritten or a new one was made.
                        string messageTekst = ((File.Exists(merge.TargetPath)) ? "overschreven: " : "nieuw:").PadRight(16)
                                 + merge.TargetPath;
                        XmlAppReg xmlReg = XmlAppReg.Create(merge.TargetPath, merge.AppCode, merge.AppCountryCode, merge.AppVersion, merge.AppName, false);
                        if (xmlReg != null)
                        {
                            xmlReg.IsMerge = true;
                            xmlReg.AddMergeHeader(releaseKey, merge);
                            xmlReg.Save();
                            flag.MsgSender.ReportLogRegel(messageTekst, false);
                        }
                    }
                }
            }
        }

        #endregion

        #region getdata

        /// <summary>
        /// This and the next two lookups split the release key into package ID, language and
        /// version and query only when all three are non-empty. They return an empty list, never
        /// null, when the key is incomplete or the query gives nothing, so callers can iterate
        /// without checks.
        /// </summary>
        private static List<AppMergeCandidate> GetAppMergeCandidates(string releaseKey, FlagBase flag)
        {
            List<AppMergeCandidate> retLijstMergeCandidates = new List<AppMergeCandidate>();
            string packageID = PackageInfo.GetPackageIDfromRleaseKey(releaseKey);
            string languageCode = PackageInfo.GetLanguageCodeFromReleaseKey(releaseKey);
            string version = PackageInfo.GetVersionFromReleaseKey(releaseKey);
            if (!string.IsNullOrEmpty(packageID) && !string.IsNullOrEmpty(languageCode) && !string.IsNullOrEmpty(version))
            {
                XmlQryAppMerge xmlMergeCandidates = WebQueries.GetAppMergeCandidates(packageID, languageCode, version, flag);
                if (xmlMergeCandidates != null)
                {
                    List<AppMergeCandidate> lijst = xmlMergeCandidates.GetMergeCandidates();
                    retLijstMergeCandidates.AddRange(lijst);
                }
            }
            return retLijstMergeCandidates;
        }

        private static List<MergedAppInfo> GetMergedApps(string releaseKey, FlagBase flag)
        {
            List<MergedAppInfo> retLijst = new List<MergedAppInfo>();
            string packageID = PackageInfo.GetPackageIDfromRleaseKey(releaseKey);
            string languageCode = PackageInfo.GetLanguageCodeFromReleaseKey(releaseKey);
            string version = PackageInfo.GetVersionFromReleaseKey(releaseKey);
            if (!string.IsNullOrEmpty(packageID) && !string.IsNullOrEmpty(languageCode) && !string.IsNullOrEmpty(version))
            {
                XmlQryMergedApps qryMergedApps = WebQueries.GetMergedApps(packageID, languageCode, version, flag);
                if (qryMergedApps != null)
                {
                    List<MergedAppInfo> lijst = qryMergedApps.GetMergedApps();
                    retLijst.AddRange(lijst);
                }
            }
            return retLijst;
        }

        private static List<AppSealMatch> GetSealMatches(string releaseKey, FlagBase flag)
        {
            List<AppSealMatch> retLijst = new List<AppSealMatch>();
            string packageID = PackageInfo.GetPackageIDfromRleaseKey(releaseKey);
            string languageCode = PackageInfo.GetLanguageCodeFromReleaseKey(releaseKey);
            string version = PackageInfo.GetVersionFromReleaseKey(releaseKey);
            if (!string.IsNullOrEmpty(packageID) && !string.IsNullOrEmpty(languageCode) && !string.IsNullOrEmpty(version))
            {
                XmlQrySealMatches qrySealmatches = WebQueries.GetSealMatches(packageID, languageCode, version, flag);
                if (qrySealmatches != null)
                {
                    List<AppSealMatch> lijst = qrySealmatches.GetSealMatches();
                    retLijst.AddRange(lijst);
                }
            }
            return retLijst;
        }
        
        /// <summary>
        /// Unlike the list lookups, this returns null for an incomplete key or an empty query
        /// result; InitCheck and CorrectappVersions treat null as having no registration data.
        /// </summary>
        public static XmlQryAppRegs GetRegFileData(string releaseKey, FlagBase flag)
        {
            XmlQryAppRegs retRegData = null;
            string packageID = PackageInfo.GetPackageIDfromRleaseKey(releaseKey);
            string languageCode = PackageInfo.GetLanguageCodeFromReleaseKey(releaseKey);
            string version = PackageInfo.GetVersionFromReleaseKey(releaseKey);
            if (!string.IsNullOrEmpty(packageID) && !string.IsNullOrEmpty(languageCode) && !string.IsNullOrEmpty(version))
            {
                retRegData = WebQueries.GetRegFileData(packageID, languageCode, version, flag);
            }

            return retRegData;
        }

        /// <summary>
        /// Returns null for an incomplete release key, and MainCreatePackageRegs then produces no
        /// package registrations.
        /// </summary>
        public static XmlQryPackageRegs GetPackageRegData(string releaseKey, FlagBase flag)
        {
            XmlQryPackageRegs retRegData = null;
            string packageID = PackageInfo.GetPackageIDfromRleaseKey(releaseKey);
            string languageCode = PackageInfo.GetLanguageCodeFromReleaseKey(releaseKey);
            string version = PackageInfo.GetVersionFromReleaseKey(releaseKey);
            if (!string.IsNullOrEmpty(packageID) && !string.IsNullOrEmpty(languageCode) && !string.IsNullOrEmpty(version))
            {
                retRegData = WebQueries.GetPackageRegData(packageID, languageCode, version, flag);
            }

            return retRegData;
        }

        /// <summary>
        /// Returns null for an incomplete release key as well as when the query gives nothing;
        /// callers cannot tell these cases apart.
        /// </summary>
        private static XmlQryReleaseInfo GetReleaseInfo(string releaseKey, string servicetag, FlagBase flag)
        {
            XmlQryReleaseInfo retReleseStatus = null;

            string packageID = PackageInfo.GetPackageIDfromRleaseKey(releaseKey);
            string languageCode = PackageInfo.GetLanguageCodeFromReleaseKey(releaseKey);
            string version = PackageInfo.GetVersionFromReleaseKey(releaseKey);
            if (!string.IsNullOrEmpty(packageID) && !string.IsNullOrEmpty(languageCode) && !string.IsNullOrEmpty(version))
            {
                retReleseStatus = WebQueries.GetReleaseInfo(packageID, languageCode, version, servicetag, flag);
            }

            return retReleseStatus;
        }
        #endregion


        #region libIO

        /// <summary>
        /// Treats a targetPath with an extension as a complete file path and otherwise appends
        /// defaultFileName. Example: "C:\\work\\rel" with "01__app_actionlist.txt" gives
        /// "C:\\work\\rel\\01__app_actionlist.txt", while "C:\\work\\out.txt" is returned
        /// unchanged. The file's directory is created before returning. An empty targetPath gives
        /// an empty result, which is still passed to CreateFileDir.
        /// </summary>
        public static string GetOutputPath(string targetPath, string defaultFileName)
        {
            string outputPath = string.Empty;
            if (!string.IsNullOrEmpty(targetPath))
            {
                if (Lib.IO.HasExt(targetPath))
                {
                    outputPath = targetPath;
                }
                else
                {
                    outputPath = Path.Combine(targetPath, defaultFileName);
                }
            }
            Lib.IO.CreateFileDir(outputPath);

            return outputPath;
        }

        /// <summary>
        /// Shifts every character found in cSrc one position forward (heen true) or back (heen
        /// false), wrapping at both ends; other characters stay as they are. Example: "0a" forward
        /// gives "1s", and backward from "0" wraps to the last character "M". Calling it with heen
        /// false on the result of heen true restores the input. The string is built by repeated
        /// concatenation, one character at a time.
        /// </summary>
        public static string CodeerString(string value, bool heen)
        {
            string retValue = string.Empty;
            int stap = (heen) ? 1 : -1;

            int nr = -1;
            while (nr < value.Length - 1)
            {
                nr++;
                char tmp = value[nr];
                int srcNum = cSrc.IndexOf(tmp);
                if (srcNum > -1)
                {
                    srcNum += stap;
                    if (srcNum < 0) { srcNum = cSrc.Length - 1; }
                    if (srcNum > cSrc.Length - 1) { srcNum = 0; }
                    retValue += cSrc[srcNum];
                }
                else
                {
                    retValue += tmp;
                }
            }
            return retValue;
        }

        #endregion

        #region Actionlist header

        /// <summary>
        /// Builds the header of the package and release action lists. Placeholders are replaced at
        /// the end, so a null releaseKey, root or targetDir simply removes its placeholder. The
        /// application and package count lines appear only for non-null collections.
        /// </summary>
        private static string GetActionListHeader(string actionLijstType, string releaseKey, string rootOnwijsDirectory,
                      string targetDir, IEnumerable<AppReg> appRegs, IEnumerable<PackageReg> packageRegs)
        {
            int maxWidth = 18;
            string tekst = "ACTIE LIJST.    --- <XX> ---" + Environment.NewLine + Environment.NewLine
                            + "Datum:".PadRight(maxWidth) + Lib.GetDateTimeString() + Environment.NewLine
                            + "Monitor:".PadRight(maxWidth) + "5.5.7.5" + Environment.NewLine
                            + "Release:".PadRight(maxWidth) + "<releaseKey>" + Environment.NewLine
                            + "OnwijsRoot:".PadRight(maxWidth) + "<RootOnwijsDirectory>" + Environment.NewLine;

            if (appRegs != null)
            {
                tekst += "Applicaties:".PadRight(maxWidth) + appRegs.Count().ToString() + Environment.NewLine;
            }

            if (packageRegs != null)
            {
                tekst += "Aantal packages:".PadRight(maxWidth) + packageRegs.Count().ToString() + Environment.NewLine;
            }
            tekst += Environment.NewLine + "Werk directory:" + Environment.NewLine + "<targetDir>" + Environment.NewLine;

            tekst = tekst.Replace("<XX>", actionLijstType);
            tekst = tekst.Replace("<releaseKey>", releaseKey);
            tekst = tekst.Replace("<RootOnwijsDirectory>", rootOnwijsDirectory);
            tekst = tekst.Replace("<targetDir>", targetDir);
            return tekst;
        }

        /// <summary>
        /// Standard header for the init result and the snapshot batch: title, blank line, date,
        /// monitor version, release and root, then a closing blank line.
        /// </summary>
        private static string GetHeader(string releaseKey, string rootOnwijsDirectory, string title)
        {
            string maakSnapshotHeader = title + Environment.NewLine + Environment.NewLine
                            + " Datum:          " + Lib.GetDateTimeString() + Environment.NewLine
                            + " Monitorversie:  5.5.7.5" + Environment.NewLine
                            + " Release:        " + releaseKey + Environment.NewLine
                            + " OnwijsRoot:     " + rootOnwijsDirectory + Environment.NewLine;
            maakSnapshotHeader += Environment.NewLine;
            return maakSnapshotHeader;
        }

        /// <summary>
        /// Writes 03A_upload_snapshot.bat, which runs tool_URS on the snapshot path relative to the
        /// exe, and a log path. Here batchFilePath holds the log file (log_03A_upload_snapshot.txt)
        /// and batchLijst holds the .bat path.
        /// </summary>
        private static void CreateUploadBatchFile(string releaseKey, string targetDir, string rootOnwijsDirectory, IEnumerable<AppReg> appRegs,
                List<PackageInfo> packages, FlagBase flag)
        {
            string title = "Upload snapshot:";
            string header = string.Empty;
            header += "Deze batchfile zorgt dat de snapshot geupload wordt naar de database.";
            string exeRelPath = "..\\" + Utils.GetExeFileName();

            string snapshotPath = GetSnapshotPath(targetDir);
            string batchFilePath = Path.Combine(targetDir, "log_03A_upload_snapshot.txt");
            string snapshotPathName = Lib.IO.GetRelPathFromExeDir(snapshotPath);
            string batchFileName = Lib.IO.GetRelPathFromExeDir(batchFilePath);
            string batchLijst = Path.Combine(targetDir, "03A_upload_snapshot.bat");

            BatchFileCreator.WriteToolCall(exeRelPath, "tool_URS", new string[] { snapshotPathName, batchFileName }, string.Empty, title, header, rootOnwijsDirectory, releaseKey, batchLijst, batchFilePath, false, true, true);
        }




        #endregion
    }
}

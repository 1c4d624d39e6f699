/*
 * Holds one application registration as seen by both the release database and the reg file on
 * disk, and turns that combined state into status codes, version evaluations, readable action-list
 * entries and batch-file lines. The constructor copies all raw values, then derives ProcesStatus
 * once from Situation, RegFileStatus, ReleaseAction and the merge data; ActionGroup, DistribGroup
 * and the description texts are recomputed from these on every read. Version evaluation is a
 * separate step: the static GetVersionCat classifies a registration and logs it to a ToolReport,
 * and the caller must store the result with SetVersionCat before VersionCatText shows it.
 * GetAppDesc renders the action-list entry, and GetDistribInstruction renders the copy command,
 * which uses IndexedRegFilePath, a value callers set after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;

namespace ObmeVia
{
    /// <summary>
    /// Instances are immutable apart from VersionCat (through SetVersionCat) and
    /// IndexedRegFilePath; every other property has a private setter assigned only in the
    /// constructor, so derived values such as ProcesStatus never change after construction.
    /// </summary>
    public class AppReg
    {
        // member definities
        private const int cLabelLength = 18;
        /// <summary>
        /// VersionCat starts as unknown, and GetVersionCat only returns a category without storing
        /// it, so its result must be passed here before VersionCatText, DescVersionCat and
        /// GetAppDesc can show it.
        /// </summary>
        public void SetVersionCat(enumRegVersionCat value)
        {
            VersionCat = value;
        }
        public string VersionCatText
        {
            get
            {
                string wStr = IsWarningRegVersionCat(VersionCat) ? "(!) " : "";
                // Each listed category replaces wStr with its own fixed Dutch text; a category
                // with no branch here, such as unknown, returns the value set on the line above.
                if (VersionCat == enumRegVersionCat.potentieelConflict)
                    wStr = "potentieel conflict: gewijzigde applicatie, versienummer regfile kleiner dan laatste versie.";
                else if (VersionCat == enumRegVersionCat.moetVervangen)
                    wStr = "applicaties ongewijzigd, nieuwere versie bestaat.";
                else if (VersionCat == enumRegVersionCat.ophogingNodig)
                    wStr = "versie(nummer) in de registratie file niet up-to-date.";
                else if (VersionCat == enumRegVersionCat.eersteVersie)
                    wStr = "nieuwe applicatie / eerste versie. (d.w.z. er is nog geen 'laatste versie')";
                else if (VersionCat == enumRegVersionCat.nieuweVersie)
                    wStr = "applicatie gewijzigd, deze wordt de nieuwe 'laatste versie'.";
                else if (VersionCat == enumRegVersionCat.uptodate)
                    wStr = "applicatie ongewijzigd, up-to-date:";
                else if (VersionCat == enumRegVersionCat.inProcess)
                    wStr = "geen versie evaluatie: -- applicatie in behandeling -- ";
                else if (VersionCat == enumRegVersionCat.databaseConflict)
                    wStr = "potentieel conflict: wijziging, versie in de regfile kleiner dan laatste versie.";
                return wStr;
            }
        }
        /// <summary>
        /// Classifies a registration by testing its state in a fixed order and writes exactly one
        /// log line per call through VersionCatToReport; the first matching rule wins. A missing
        /// reg file and a merged app are both inProcess before any version is looked at. An empty
        /// AppCurVersion means no earlier version exists, so it yields eersteVersie before any
        /// comparison, which keeps VersionHelper from ever being called with an empty current
        /// version.
        /// </summary>
        public static enumRegVersionCat GetVersionCat(AppReg appReg, ToolReport report)
        {
            // Only the starting value: every branch below assigns the result of
            // VersionCatToReport, and the final else ensures one branch always runs.
            enumRegVersionCat wValue = enumRegVersionCat.unknown;
            if (appReg.RegFileStatus == enumRegFileStatus.NotFound)
            {
                // Each explanation is appended directly after "Name (key)" by VersionCatToReport,
                // which is why these texts start with a space or a comma.
                string wUitleg = " heeft geen registratie file.";
                wValue = VersionCatToReport(report, appReg, enumRegVersionCat.inProcess, wUitleg);
            }
            else if (appReg.Situation == enumRegFileSituation.AppIsMerged)
            {
                string wUitleg = ", app-code/taal-code uitgefaseerd. Merge nodig.";
                wValue = VersionCatToReport(report, appReg, enumRegVersionCat.inProcess, wUitleg);
            }
            else if (string.IsNullOrEmpty(appReg.AppCurVersion))
            {
                string wUitleg = ", nieuwe applicatie. (d.w.z. er is nog geen laatste versie.)";
                wValue = VersionCatToReport(report, appReg, enumRegVersionCat.eersteVersie, wUitleg);
            }
            else if (appReg.Situation == enumRegFileSituation.SealCodeConflict)
            {
                // Seal code conflict, compared through VersionHelper: an equal version means the
                // app changed without a version bump (ophogingNodig), a higher one means the bump
                // has already been made (inProcess), and a lower one is a potentieelConflict.
                if (VersionHelper.VersionsAreEqual(appReg.AppVersion, appReg.AppCurVersion))
                {
                    string wUitleg = " is opvolger van versie " + appReg.AppCurVersion + " in release " + appReg.ReleaseKeyOfAppCurVersion + ".";
                    wValue = VersionCatToReport(report, appReg, enumRegVersionCat.ophogingNodig, wUitleg);
                }
                else if (VersionHelper.VersionIsHigher(appReg.AppVersion, appReg.AppCurVersion))
                {
                    string wUitleg = ", versie in registratie file is opgehoogd.";
                    wValue = VersionCatToReport(report, appReg, enumRegVersionCat.inProcess, wUitleg);
                }
                else
                {
                    string wUitleg = " heeft mogelijk conflict met versie " + appReg.AppCurVersion + " in release " + appReg.ReleaseKeyOfAppCurVersion + ".";
                    wValue = VersionCatToReport(report, appReg, enumRegVersionCat.potentieelConflict, wUitleg);
                }
            }
            else if (appReg.ProcesStatus == enumRegProcesStatus.KlaarVoorRelease)
            {
                // Only registrations ready for release reach this block. IsNewAppKey marks a
                // changed app, so a changed app must be higher than the latest version to be
                // nieuweVersie; anything else is a databaseConflict.
                if (appReg.IsNewAppKey)
                {
                    if (VersionHelper.VersionIsHigher(appReg.AppVersion, appReg.AppCurVersion))
                    {
                        string wUitleg = " vervangt versie " + appReg.AppCurVersion + " in " + appReg.ReleaseKeyOfAppCurVersion + ".";
                        wValue = VersionCatToReport(report, appReg, enumRegVersionCat.nieuweVersie, wUitleg);
                    }
                    else
                    {
                        string wUitleg = ", wijziging, maar versie (" + appReg.AppVersion + ") is NIET groter dan laatste versie (" + appReg.AppCurVersion + ").";
                        wValue = VersionCatToReport(report, appReg, enumRegVersionCat.databaseConflict, wUitleg);
                    }
                }
                else
                {
                    // Unchanged app: a version above the latest is a databaseConflict, an equal
                    // one is uptodate, and a lower one means a newer version already exists
                    // (moetVervangen).
                    if (VersionHelper.VersionIsHigher(appReg.AppVersion, appReg.AppCurVersion))
                    {
                        string wUitleg = ", geen wijzing, maar versie (" + appReg.AppVersion + ") is groter dan laatste versie (" + appReg.AppCurVersion + ").";
                        wValue = VersionCatToReport(report, appReg, enumRegVersionCat.databaseConflict, wUitleg);
                    }
                    else if (VersionHelper.VersionsAreEqual(appReg.AppVersion, appReg.AppCurVersion))
                    {
                        string wUitleg = " is gelijk aan " + appReg.AppCurVersion + " in release " + appReg.ReleaseKeyOfAppCurVersion + ".";
                        wValue = VersionCatToReport(report, appReg, enumRegVersionCat.uptodate, wUitleg);
                    }
                    else
                    {
                        string wUitleg = " heeft een nieuwere versie (" + appReg.AppCurVersion + ") in release " + appReg.ReleaseKeyOfAppCurVersion + ".";
                        wValue = VersionCatToReport(report, appReg, enumRegVersionCat.moetVervangen, wUitleg);
                    }
                }
            }
            else
            {
                // All remaining process statuses count as inProcess. The text holds the status
                // title, wrapped by Lib.Kootjes, and its short code; for example, a
                // VersieLagerDanLaatste registration has status VersieAanpassingConflict and ends
                // with "{Hvc}".
                string wUitleg = ", processtatus:  " + Lib.Kootjes(GetRegProcesStatusTitle(appReg.ProcesStatus)) + " " + GetRegProcesCode(appReg.ProcesStatus);
                wValue = VersionCatToReport(report, appReg, enumRegVersionCat.inProcess, wUitleg);
            }
            return wValue;
        }
        /// <summary>
        /// Builds the log line as two spaces, the zero-padded file number, three spaces, then name
        /// and key, followed by the explanation; index 7 gives "  007   Name (key), ...". The
        /// category's enum name is the block key passed to AddBlokLogRegel. With a null report
        /// nothing is logged, but the category is still returned, so callers can assign it in one
        /// expression.
        /// </summary>
        private static enumRegVersionCat VersionCatToReport(ToolReport report, AppReg appReg, enumRegVersionCat cat, string uitleg)
        {
            string wRegel = "  " + appReg.GetFileNum() + "   " + appReg.AppName + " (" + appReg.ApplicationKey + ")";
            if (string.IsNullOrEmpty(uitleg) == false)
                wRegel += uitleg;
            if (report != null)
                report.AddBlokLogRegel(cat.ToString(), wRegel);
            return cat;
        }
        /// <summary>
        /// True for exactly the two categories listed by WarningRegVersionCats: potentieelConflict
        /// and moetVervangen.
        /// </summary>
        public static bool IsWarningRegVersionCat(enumRegVersionCat value)
        {
            return WarningRegVersionCats().Contains(value);
        }
        /// <summary>
        /// A new array is built on each call, so changes a caller makes to it do not carry over to
        /// later calls.
        /// </summary>
        public static enumRegVersionCat[] WarningRegVersionCats()
        {
            return new enumRegVersionCat[] { enumRegVersionCat.potentieelConflict, enumRegVersionCat.moetVervangen };
        }
        // class constructor en static definities
        public AppReg(
            int index,
            long productAppStatusID,
            long releaseID,
            long appID,
            string appCode,
            string appCountryCode,
            string appVersion,
            string createReleaseKey,
            bool isNewAppKey,
            string appCurVersion,
            string releaseOfAppCurVersion,
            string applicationKey,
            string appName,
            long packageFID,
            string packageID,
            string packageCountryCode,
            string packageVersion,
            string packageKey,
            string packageName,
            string sealCode,
            string fsSealCode,
            string fsAppCode,
            string fsAppCountryCode,
            string fsAppVersion,
            string fsAppName,
            string fsAppFolderName,
            string fsPackageID,
            string fsPackageCountry,
            string fsPackageVersion,
            enumAppReleaseAction releaseAction,
            enumRegFileStatus regFileStatus,
            enumRegFileSituation situation,
            AppMergeCandidate mergeCandidate,
            MergedAppInfo mergeInfo,
            IEnumerable<AppSealMatch> sealMatches)
        {
            // Copies each argument into its property, then derives state. releaseOfAppCurVersion
            // is stored as ReleaseKeyOfAppCurVersion and fsPackageCountry as FsPackageCountryCode.
            // VersionCat starts as unknown and IndexedRegFilePath as empty; both are filled later
            // from outside.
            Index = index;
            ProductAppStatusID = productAppStatusID;
            ReleaseID = releaseID;
            AppID = appID;
            AppCode = appCode;
            AppCountryCode = appCountryCode;
            AppVersion = appVersion;
            CreateReleaseKey = createReleaseKey;
            IsNewAppKey = isNewAppKey;
            AppCurVersion = appCurVersion;
            ReleaseKeyOfAppCurVersion = releaseOfAppCurVersion;
            ApplicationKey = applicationKey;
            AppName = appName;
            PackageFID = packageFID;
            PackageID = packageID;
            PackageCountryCode = packageCountryCode;
            PackageVersion = packageVersion;
            PackageKey = packageKey;
            PackageName = packageName;
            SealCode = sealCode;
            FsSealCode = fsSealCode;
            FsAppCode = fsAppCode;
            FsAppCountryCode = fsAppCountryCode;
            FsAppVersion = fsAppVersion;
            FsAppName = fsAppName;
            FsAppFolderName = fsAppFolderName;
            FsPackageID = fsPackageID;
            FsPackageCountryCode = fsPackageCountry;
            FsPackageVersion = fsPackageVersion;
            ReleaseAction = releaseAction;
            RegFileStatus = regFileStatus;
            Situation = situation;
            VersionCat = enumRegVersionCat.unknown;
            IndexedRegFilePath = string.Empty;
            MergeCandidate = mergeCandidate;
            MergeInfo = mergeInfo;
            // SealMatches always gets a list of its own, filled only with matches whose AppKey and
            // FsAppKey are not equal according to Lib.IsGelijk; matches where both keys agree are
            // dropped.
            SealMatches = new List<AppSealMatch>();
            var wSealMatches = sealMatches.Where(x => Lib.IsGelijk(x.AppKey, x.FsAppKey) == false);
            SealMatches.AddRange(wSealMatches);
            // Must stay last: GetAppRegProcesStatus reads ActionGroup (derived from Situation),
            // RegFileStatus, ReleaseAction, MergeCandidate, MergeInfo and FsSealCode, so all of
            // these have to be assigned before this call.
            ProcesStatus = GetAppRegProcesStatus(this);
        }
        /// <summary>
        /// Short code such as "{F}" for the stored ProcesStatus; it closes each GetAppDesc entry
        /// and appears in the inProcess log text of GetVersionCat.
        /// </summary>
        public string ProcesCode
        {
            get { return GetRegProcesCode(ProcesStatus); }
        }
        /// <summary>
        /// Recomputed from Situation through GetActionGroup on each read, never cached.
        /// </summary>
        public enumRegFileActionGroup ActionGroup
        {
            get { return GetActionGroup(Situation); }
        }
        public enumRegFileDistribGroup DistribGroup
        {
            get 
            {
                // Process statuses are tested before the action group. The four merge-candidate
                // statuses map to IgnoreMerge. Only a NewRegFile registration that is none of the
                // earlier statuses reaches VervangOverig, and according to GetAppRegProcesStatus
                // that leaves only OverigVervanging. Completed, ManualAction and Error
                // registrations give None.
                enumRegFileDistribGroup wValue = enumRegFileDistribGroup.None;
                if (ProcesStatus == enumRegProcesStatus.UitrolMerge)
                    wValue = enumRegFileDistribGroup.MergeUitrol;
                else if (ProcesStatus == enumRegProcesStatus.UitrolVersieWijziging)
                    wValue = enumRegFileDistribGroup.VersieUitrol;
                else if (ProcesStatus == enumRegProcesStatus.OnbekendeApp)
                    wValue = enumRegFileDistribGroup.NewRegistration;
                else if (ProcesStatus == enumRegProcesStatus.MergeMeerdereOpties
                        || ProcesStatus == enumRegProcesStatus.MergeNaamEnSealMatchen
                        || ProcesStatus == enumRegProcesStatus.MergeSealMatcht
                        || ProcesStatus == enumRegProcesStatus.MergeNaamMatcht)
                    wValue = enumRegFileDistribGroup.IgnoreMerge;
                else if (ActionGroup == enumRegFileActionGroup.NewRegFile)
                    wValue = enumRegFileDistribGroup.VervangOverig;
                else
                    wValue = enumRegFileDistribGroup.None;
                return wValue;
            }
        }
        public bool IsVersionCorrectionCandidate
        {
            get
            {
                // These are the registrations whose reg-file version needs correcting: a seal code
                // conflict or a version below the latest. GetActionGroup maps both to
                // ManualAction.
                return Situation == enumRegFileSituation.SealCodeConflict
                        || Situation == enumRegFileSituation.VersieLagerDanLaatste;
            }
        }
        public enumMergeCat MergeCategory
        {
            get
            {
                // None when no merge candidate was supplied; otherwise the candidate's own
                // category, which GetAppRegProcesStatus uses for registrations that have no reg
                // file.
                enumMergeCat wValue = enumMergeCat.None;
                if (MergeCandidate != null)
                    wValue = MergeCandidate.MergeCategory;
                return wValue;
            }
        }

        public string FsAppKey
        {
            // Key for the filesystem side, built by Utils.GetAppKey from the code, country code
            // and version read from the reg file; GetAppDesc quotes it in the AppCodeUnknown
            // message.
            get { return Utils.GetAppKey(FsAppCode, FsAppCountryCode, FsAppVersion); }
        }

        /// <summary>
        /// Path of the generated, numbered reg file in the output tree: targetDir, then the package
        /// directory, then "AppReg" plus the zero-padded index. For example, index 7 in package P
        /// with country NL and version 2 gives targetDir, P_NL_2, AppReg007.xml; an index of 1000
        /// or more keeps all its digits.
        /// </summary>
        public string GetIndexedRegFilePath(string targetDir)
        {
            string wFileName = Path.GetFileNameWithoutExtension("AppReg.xml") + Index.ToString().PadLeft(3, '0') + ".xml";
            string wPackageDir = GetPackageDirName(PackageID, PackageCountryCode, PackageVersion);
            string wFolderPath = Path.Combine(targetDir, wPackageDir, wFileName);
            return wFolderPath;
        }
        public string GetRegFileTargetPath(IEnumerable<PackageInfo> packages)
        {
            // Stays empty when no package matches, and callers such as DescRegPathDesc and
            // GetDelInstruction then work with an empty path.
            string wValue = string.Empty;
            string wFullPackageID = PackageID + "_" + PackageCountryCode;
            string wPackageVersion = PackageVersion;
            // The database package fields are used first. When both the ID and the country code
            // are empty or null, the concatenation is just "_", and the filesystem package ID,
            // country and version are used instead.
            if (wFullPackageID == "_")
            {
                wFullPackageID = FsPackageID + "_" + FsPackageCountryCode;
                wPackageVersion = FsPackageVersion;
            }
            // A package matches only if its PackageID equals the combined "ID_Country" string and
            // its version string is identical.
            PackageInfo wPackage = packages.FirstOrDefault(x => x.PackageID == wFullPackageID && x.PackageVersion == wPackageVersion);
            if (wPackage != null)
            {
                var wAppFolderName = FsAppFolderName;
                // The app folder is always the filesystem folder name, even when the package came
                // from the database fields; the result is PackagePath, "data", FsAppFolderName,
                // "AppReg.xml".
                wValue = Path.Combine(wPackage.PackagePath, "data", wAppFolderName, "AppReg.xml");
            }
            return wValue;
        }
        public bool CanCreateRegFile()
        {
            // True only when all five database fields a reg file needs are non-empty; the
            // filesystem values are not considered. GetDistribInstruction uses this to decide
            // whether a commented-out copy line can still be written.
            return string.IsNullOrEmpty(AppCode) == false
                    && string.IsNullOrEmpty(AppCountryCode) == false
                    && string.IsNullOrEmpty(AppVersion) == false
                    && string.IsNullOrEmpty(AppName) == false
                    && string.IsNullOrEmpty(SealCode) == false;
        }
        /// <summary>
        /// Maps each situation to the action group that drives reporting: four situations need
        /// manual action, four are errors, Done is Completed and NewRegFile stays NewRegFile. Any
        /// other situation also counts as Error, so this never returns None.
        /// </summary>
        public static enumRegFileActionGroup GetActionGroup(enumRegFileSituation situation)
        {
            enumRegFileActionGroup wValue = enumRegFileActionGroup.None;
            if (situation == enumRegFileSituation.AppIsMerged)
                wValue = enumRegFileActionGroup.ManualAction;
            else if (situation == enumRegFileSituation.SealCodeConflict)
                wValue = enumRegFileActionGroup.ManualAction;
            else if (situation == enumRegFileSituation.VersieLagerDanLaatste)
                wValue = enumRegFileActionGroup.ManualAction;
            else if (situation == enumRegFileSituation.RegFileCorrupt)
                wValue = enumRegFileActionGroup.ManualAction;
            else if (situation == enumRegFileSituation.ErrorCreatingVersion)
                wValue = enumRegFileActionGroup.Error;
            else if (situation == enumRegFileSituation.ErrorCreatingApp)
                wValue = enumRegFileActionGroup.Error;
            else if (situation == enumRegFileSituation.VersionUnknown)
                wValue = enumRegFileActionGroup.Error;
            else if (situation == enumRegFileSituation.AppCodeUnknown)
                wValue = enumRegFileActionGroup.Error;
            else if (situation == enumRegFileSituation.Done)
                wValue = enumRegFileActionGroup.Completed;
            else if (situation == enumRegFileSituation.NewRegFile)
                wValue = enumRegFileActionGroup.NewRegFile;
            else
                wValue = enumRegFileActionGroup.Error;
            return wValue;
        }
        public string GetFileNum()
        {
            // Zero-padded index used as the entry number in logs, action lists and REM lines: 7
            // gives "007" and 42 gives "042", while 1234 stays "1234" because PadLeft never
            // shortens.
            return Index.ToString().PadLeft(3, '0');
        }
        public static bool AllAppsComplete(IEnumerable<AppReg> appRegs)
        {
            // True when no registration is in the Error, ManualAction or NewRegFile group. Since
            // GetActionGroup returns only those three or Completed, this means every registration
            // is Completed, that is, in the Done situation. A null or empty sequence also yields
            // true, because CountGroup returns 0 for both.
            return CountGroup(appRegs, enumRegFileActionGroup.Error) == 0
                    && CountGroup(appRegs, enumRegFileActionGroup.ManualAction) == 0
                    && CountGroup(appRegs, enumRegFileActionGroup.NewRegFile) == 0;
        }
        /// <summary>
        /// Builds one multi-line action-list entry. The situation picks a title (wMessage[0]) and
        /// an explanation (wMessage[1]). The title line starts with the file number and a
        /// five-character priority marker; fixed labelled detail lines follow, indented by twelve
        /// spaces; the explanation comes last, indented by ten.
        /// </summary>
        public string GetAppDesc(string rootOnwijsDirectory, IEnumerable<PackageInfo> packages)
        {
            string wValue = GetFileNum();
            // Both slots start empty, so a helper that leaves one unfilled still yields a usable
            // string below.
            string[] wMessage = new string[2] { string.Empty, string.Empty };
            string wTab1 = string.Empty.PadLeft(12, ' ');
            string wTab2 = string.Empty.PadLeft(10, ' ');
            enumRegFileSituation wSituation = this.Situation;
            switch (wSituation)
            {
                // Merged apps and new reg files get context-dependent texts from helper methods;
                // every other case fills both slots inline.
                case enumRegFileSituation.AppIsMerged:
                    wMessage = GetMergeActie();
                    break;
                case enumRegFileSituation.SealCodeConflict:
                    wMessage[0] = "Update (ophogen) versie nodig.";
                    wMessage[1] = "De sealcode van de snapshot is niet gelijk aan de sealcode in database.";
                    wMessage[1] += Environment.NewLine + "Vermoedelijk moet de versie in de regfile opgehoogd worden.";
                    wMessage[1] += Environment.NewLine + "Voor bulk-wijzigingen is het tool: 01C_start_versie_correcties.bat";
                    break;
                case enumRegFileSituation.VersieLagerDanLaatste:
                    wMessage[0] = "Ongeldige versie. Versie lager dan de laatste versie.";
                    wMessage[1] = "De applicatie is gewijzigd. De nieuwe versie is lager dan de huidige laatste versie.";
                    wMessage[1] += Environment.NewLine + "Vermoedelijk is de versiefile handmatig op een te lage versie gezet.";
                    wMessage[1] += Environment.NewLine + "Let op: langs deze route kunnen versie verschillen ontstaan.";
                    wMessage[1] += Environment.NewLine + "Voor bulk-wijzigingen is het tool: 01C_start_versie_correcties.bat";
                    break;
                case enumRegFileSituation.RegFileCorrupt:
                    wMessage[0] = "Regfile is corrupt.";
                    wMessage[1] = "De gevonden registratie file is corrupt. Pas deze aan.";
                    wMessage[1] += Environment.NewLine + "Let op: de registratie file weggooien veroorzaakt een branch.";
                    wMessage[1] += Environment.NewLine + "Doe dit alleen na overleg met de beheerder!";
                    break;
                case enumRegFileSituation.ErrorCreatingVersion:
                    wMessage[0] = "Fout bij updaten database, nieuw versie record.";
                    wMessage[1] = "Bij het uitvoeren van de stored procedure die de release voorbereidt is een fout opgetreden.";
                    wMessage[1] += Environment.NewLine + "Het is niet gelukt een nieuw record aan te maken voor de combinatie: AppCode-Taal-Versie.";
                    wMessage[1] += Environment.NewLine + "Dit zou niet mogen. Waarschuw de beheerder.";
                    break;
                case enumRegFileSituation.ErrorCreatingApp:
                    wMessage[0] = "Fout bij updaten database, nieuwe applicatie code.";
                    wMessage[1] = "Bij het uitvoeren van de stored procedure die de release voorbereidt is een fout opgetreden.";
                    wMessage[1] += Environment.NewLine + "Het is niet gelukt een nieuwe application code aan te maken.";
                    wMessage[1] += Environment.NewLine + "Dit zou niet mogen. Waarschuw de beheerder.";
                    break;
                case enumRegFileSituation.VersionUnknown:
                    wMessage[0] = "App niet bekend in database.";
                    wMessage[1] = "Er is een registration file gevonden. De zegel van deze file is niet verbroken.";
                    wMessage[1] += Environment.NewLine + "De combinatie app-code, taal en versie komt niet in de database voor.";
                    wMessage[1] += Environment.NewLine + "Dit zou niet mogen. Waarschuw de beheerder.";
                    break;
                case enumRegFileSituation.AppCodeUnknown:
                    wMessage[0] = "Onbekende app code.";
                    wMessage[1] = "Er is een regfile gevonden met een applicatie code die niet voorkomt in de database.";
                    wMessage[1] += Environment.NewLine + "Lijkt erop dat de applicatie key " + Lib.Kootjes(FsAppKey) + " wel heeft bestaan, maar niet meer voorkomt in de tabel sw_app.";
                    wMessage[1] += Environment.NewLine + "Dit zou niet mogen. Waarschuw de beheerder.";
                    break;
                case enumRegFileSituation.Done:
                    wMessage[0] = "Klaar voor release.";
                    wMessage[1] = "Registratiefile matched met database. Sealcode gecontroleerd.";
                    break;
                case enumRegFileSituation.NewRegFile:
                    wMessage = GetRegFileActie();
                    break;
                // Reached only by situations that have no case here; GetActionGroup counts these
                // as Error, so the entry also gets the "X" marker.
                default:
                    wMessage[0] = "Situatie die niet voorzien is.";
                    wMessage[1] = "De programma logica is niet voorbereid op de combinatie regfile-status en database-actie.";
                    wMessage[1] += Environment.NewLine + "Dit zou niet mogen. Waarschuw de beheerder.";
                    break;
            }
            // Example first line for an error entry: "007  X  " followed by the title.
            wValue += GetPrioritySpatie(ActionGroup) + wMessage[0] + Environment.NewLine;
            wValue += wTab1 + GetTekstLine("Applicatie", DescApp) + Environment.NewLine;
            wValue += wTab1 + GetTekstLine("Laatste versie", DescLaatsteVersie) + Environment.NewLine;
            wValue += wTab1 + GetTekstLine("Gewijzigd", DescGewijzigd) + Environment.NewLine;
            wValue += wTab1 + GetTekstLine("versie eval.", DescVersionCat) + Environment.NewLine;
            wValue += wTab1 + GetTekstLine("Package", DescPackage) + Environment.NewLine;
            wValue += wTab1 + GetTekstLine("Statussen", DescStatus) + Environment.NewLine;
            wValue += wTab1 + GetTekstLine("Seals", "filesystem => " + Lib.Kootjes(FsSealCode) + ", database => " + Lib.Kootjes(SealCode)) + Environment.NewLine;
            wValue += wTab1 + GetTekstLine("Database", DescDatabaseIds) + Environment.NewLine;
            // Path shows the target relative to the root. The next line repeats the full target
            // path, indented by cLabelLength spaces so that it lines up under the Path value.
            wValue += wTab1 + GetTekstLine("Path", DescRegPathDesc(rootOnwijsDirectory, packages)) + Environment.NewLine;
            wValue += wTab1 + "".PadRight(cLabelLength) + GetRegFileTargetPath(packages) + Environment.NewLine;
            // Source is listed only once a caller has set IndexedRegFilePath.
            if (string.IsNullOrEmpty(IndexedRegFilePath) == false)
                wValue += wTab1 + GetTekstLine("Source", IndexedRegFilePath) + Environment.NewLine;
            // Only for VersionUnknown is the labelled SQL added that restores the app from the
            // reg-file values.
            if (wSituation == enumRegFileSituation.VersionUnknown)
                wValue += wTab1 + CalcRestoreApp() + Environment.NewLine;
            // Every line break inside the explanation is followed by the ten-space indent, so
            // multi-line texts stay aligned.
            wValue += wTab2 + wMessage[1].Replace(Environment.NewLine, Environment.NewLine + wTab2);
            // Each entry ends with its process code, for example "    - {F} - ".
            wValue += Environment.NewLine + wTab1 + "    - " + ProcesCode + " - " + Environment.NewLine;
            return wValue;
        }

        /// <summary>
        /// Describes how the reg-file version compares with the latest known version. Merged apps
        /// are not compared, and an empty AppCurVersion gives the no-existing-version text naming
        /// the app code and country. The last else is reached only when VersionHelper reports the
        /// versions as neither higher, lower nor equal.
        /// </summary>
        private string GetVersionDesc()
        {
            string wValue = string.Empty;

            if (Situation == enumRegFileSituation.AppIsMerged)
                wValue += "Versie nummers kunnen (nog) niet geevalueerd/vergeleken.";
            else if (string.IsNullOrEmpty(AppCurVersion))
                wValue += "Geen bestaande versie(s) gevonden voor de combinatie: "
                            + Lib.Kootjes(AppCode) + ", " + Lib.Kootjes(AppCountryCode) + ".";
            else if (VersionHelper.VersionIsHigher(AppVersion, AppCurVersion))
                wValue += "Versienummer " + GetVerNum() + " is hoger dan het huidige/laatste versienummer " + GetVerNumLaatste() + ".";
            else if (VersionHelper.VersionIsHigher(AppCurVersion, AppVersion))
                wValue = "Versienummer " + GetVerNum() + " is kleiner dan het huidige/laatste versienummer " + GetVerNumLaatste() + ".";
            else if (VersionHelper.VersionsAreEqual(AppCurVersion, AppVersion))
                wValue = "Versienummer " + GetVerNum() + " is gelijk aan de huidige/laatste versienummer " + GetVerNumLaatste() + ".";
            else
                wValue = "Er is iets mis in de versie evaluatie. Waarschuw de applicatiebeheerder.";
            return wValue;
        }
        public string GetMergeKeepAppCodeAndLanguage()
        {
            string wValue = string.Empty;
            // Returns "code_country" of the app that remains after a merge, or empty when no merge
            // info exists.
            if (MergeInfo != null)
                wValue = MergeInfo.AppCodeKeep + "_" + MergeInfo.AppCountryCodeKeep;
            return wValue;
        }
        private string GetVerNum()
        {
            string wValue = string.Empty;
            // Wraps AppVersion in parentheses for the version texts, but only when a latest
            // version exists; otherwise the result is empty.
            if (string.IsNullOrEmpty(AppCurVersion) == false)
                wValue += "(" + AppVersion + ")";
            return wValue;
        }
        private string GetVerNumLaatste()
        {
            string wValue = string.Empty;
            // Formats the latest version as "(1.4, R12)" when a release key is known and as
            // "(1.4)" without one; empty when there is no latest version.
            if (string.IsNullOrEmpty(AppCurVersion) == false)
            {
                wValue += "(" + AppCurVersion;
                if (string.IsNullOrEmpty(ReleaseKeyOfAppCurVersion) == false)
                    wValue += ", " + ReleaseKeyOfAppCurVersion;
                wValue += ")";
            }
            return wValue;
        }
        private string[] GetMergeActie()
        {
            string[] wValue = new string[] { string.Empty, string.Empty };
            // Fills the texts only for AppIsMerged. It adds the replacement code/country pair and,
            // depending on ProcesStatus, either the new application key that can be applied or the
            // seal code, key and release of the latest version that conflict with this file.
            if (Situation == enumRegFileSituation.AppIsMerged)
            {
                wValue[0] = "Applicatie is gemerged. ";
                wValue[1] = "De combinatie app-code/taal is uitgefaseerd.";
                wValue[1] += Environment.NewLine + "De nieuwe combinatie is: " + GetMergeKeepAppCodeAndLanguage();
                if (ProcesStatus == enumRegProcesStatus.MergedAanpassingAutomatisch)
                {
                    wValue[0] += " (sealcode komt overeen met laatste versie)";
                    wValue[1] += Environment.NewLine + "De applicatie key kan veilig gewijzigd worden in: " + ApplicationKey;
                }
                else if (ProcesStatus == enumRegProcesStatus.MergedAanpassingHandmatig)
                {
                    wValue[0] += " (sealcode conflict)";
                    // MergeInfo is non-null here, since deriving either merged status in the
                    // constructor already read MergeInfo.CurSealCode.
                    wValue[1] += Environment.NewLine + "De sealcode komt niet overeen met " + Lib.Kootjes(MergeInfo.CurSealCode)
                                    + " van de laatste versie " + MergeInfo.AppKeyKeep
                                    + " uit release: " + MergeInfo.CurCreateReleaseKey + ".";
                }
            }
            return wValue;
        }
        /// <summary>
        /// Picks the texts for a NewRegFile registration, checked in this order: an unknown app
        /// with no candidate, a missing reg file with merge candidates, a merge rollout, a
        /// version-change rollout, a plain replacement, and a generic fallback.
        /// </summary>
        private string[] GetRegFileActie()
        {
            string[] wValue = new string[] { string.Empty, string.Empty };
            if (ProcesStatus == enumRegProcesStatus.OnbekendeApp)
            {
                wValue[0] = "Onbekende app, geen merge kandidaat.";
                wValue[1] = "In de OnwijsRootDirectory is geen registratie file gevonden.";
                wValue[1] += Environment.NewLine + "Op basis van seal en/of naam kon geen kandidaat voor een merge gevonden worden.";
                wValue[1] += Environment.NewLine + "Door de gegenereerde registratie file naar de OnwijsRootDirectory te distribueren";
                wValue[1] += Environment.NewLine + "wordt in de database een nieuw applicatie geregistreerd.";
            }
            else if (RegFileStatus == enumRegFileStatus.NotFound && MergeCandidate != null)
            {
                int wCount = MergeCandidate.MergeOptions.Count();
                // Singular wording is used for any count not above 1.
                wValue[0] = "Onbekende app, " + (wCount > 1 ? "meerdere merge kandidaten" : "1 merge kandidaat") + ".";
                wValue[1] = "In de OnwijsRootDirectory is geen registratie file gevonden.";
                wValue[1] += Environment.NewLine + "Op basis van seal en/of naam "
                            + (wCount > 1 ? "konden" : "kon") + " de volgende " + (wCount > 1 ? "kandidaten" : "kandidaat")
                            + " voor een merge gevonden worden:";
                // Each option is listed with its name, code, country, version and source release,
                // one per line.
                foreach (var option in MergeCandidate.MergeOptions)
                    wValue[1] += Environment.NewLine + " - " + Lib.Kootjes(option.AppName)
                                + " (code=" + option.AppCode + ", land=" + option.AppCountryCode + ", versie=" + option.AppVersion + ") uit release: " + option.ReleaseKey;
            }
            else if (ProcesStatus == enumRegProcesStatus.UitrolMerge)
            {
                wValue[0] = "Uitrol merge.";
                wValue[1] = "In de OnwijsRootDirectory is een dummy registratie gevonden die een merge definieert.";
                wValue[1] += Environment.NewLine + "Door deze te vervangen met de gegenereerde registratie file wordt het merge proces voltooid.";
            }
            else if (ProcesStatus == enumRegProcesStatus.UitrolVersieWijziging)
            {
                wValue[0] = "Uitrol versie/taal wijziging";
                wValue[1] = "In de OnwijsRootDirectory is een gewijzigde registratie file gevonden.";
                wValue[1] += Environment.NewLine + "Op basis van deze wijziging is een nieuwe versie in de database geregistreerd.";
                wValue[1] += Environment.NewLine + "Door de gewijzigde registratie file in de OnwijsRootDirectory met de gegenereerde file te";
                wValue[1] += Environment.NewLine + "wordt de trackcode hersteld en de versie wijziging voltooid.";
            }
            else if (ProcesStatus == enumRegProcesStatus.OverigVervanging)
            {
                wValue[0] = "Vervang (update) registratie file.";
                wValue[1] = "Er is een nieuwe registratie file gegenereerd voor distributie.";
                wValue[1] += Environment.NewLine + "Deze dient ter vervanging van de bestaande registratie file in de OnwijsRootDirectory.";
            }
            else
            {
                wValue[0] = "Regfle gecreeerd.";
                wValue[1] = "Er is een nieuwe regfile gegenereerd voor distributie.";
            }
            return wValue;
        }
        private string GetTekstLine(string labelText, string desc)
        {
            // Label and value without a separator; the padding from GetLabelTekst keeps all values
            // in one column.
            return GetLabelTekst(labelText) + desc;
        }
        /// <summary>
        /// Builds the labelled SQL that SqlScriptCreator.SqlUpdateAppSealCode produces for AppID
        /// and the filesystem app code.
        /// </summary>
        private string CalcSealCorDesc()
        {
            var wAppCode = FsAppCode;
            var wAppID = AppID;
            var wSQL_1 = SqlScriptCreator.SqlUpdateAppSealCode(wAppID, wAppCode);
            return GetLabelTekst("Correctie") + wSQL_1;
        }
        /// <summary>
        /// Passes the filesystem code, country, version, name and seal, together with ReleaseID, to
        /// SqlScriptCreator.SqlRestoreAppFromReg and labels the resulting SQL "Restore"; GetAppDesc
        /// shows it only for VersionUnknown.
        /// </summary>
        private string CalcRestoreApp()
        {
            var wAppCode = FsAppCode;
            var wAppCountryCode = FsAppCountryCode;
            var wAppVersion = FsAppVersion;
            var wAppName = FsAppName;
            var wSealCode = FsSealCode;
            var wReleaseID = ReleaseID;
            var wSQL_2 = SqlScriptCreator.SqlRestoreAppFromReg(wAppCode, wAppCountryCode, wAppVersion, wAppName, wSealCode, wReleaseID);
            return GetLabelTekst("Restore") + wSQL_2;
        }
        private string GetLabelTekst(string value)
        {
            // Appends a colon and pads to cLabelLength (18) characters, so "Path" becomes "Path:"
            // followed by 13 spaces; longer labels are not cut.
            return (value + ":").PadRight(cLabelLength);
        }
        private string GetPrioritySpatie(enumRegFileActionGroup value)
        {
            // Five-character marker column: "  X  " for errors, "  !  " for manual action and
            // blanks otherwise, so the titles line up in every entry.
            string wValue = "     ";
            if (value == enumRegFileActionGroup.Error)
                wValue = "  X  ";
            else if (value == enumRegFileActionGroup.ManualAction)
                wValue = "  !  ";
            return wValue;
        }
        public string GetDistribInstruction(string rootOnwijsDirectory, string targetDir, List<PackageInfo> packages)
        {
            // Default for registrations that need manual handling and lack the data for a reg
            // file: a REM pointing to the entry number in the action list.
            string wValue = "REM actie nodig. zie actielijst: " + GetFileNum();
            // Done gives a completed REM, and NewRegFile gives a live, logged copy command. Any
            // other situation still gets the copy emitted as a comment when the database data
            // allow a reg file.
            if (Situation == enumRegFileSituation.Done)
                wValue = "REM " + GetFileNum() + " Voltooid.";
            else if (Situation == enumRegFileSituation.NewRegFile)
                wValue = GetCopyInstruction(rootOnwijsDirectory, targetDir, packages, false);
            else if (CanCreateRegFile())
                wValue = GetCopyInstruction(rootOnwijsDirectory, targetDir, packages, true);
            return wValue;
        }
        public string GetDelInstruction(IEnumerable<PackageInfo> packages)
        {
            // Quotes the target path with Lib.Kootjes; when no package matches, the quoted path is
            // empty.
            string wValue = "del " + Lib.Kootjes(GetRegFileTargetPath(packages));
            return wValue;
        }
        public string GetEchoInstruction(IEnumerable<PackageInfo> packages)
        {
            // Same target path as GetDelInstruction, but echoed rather than deleted.
            string wValue = "echo " + Lib.Kootjes(GetRegFileTargetPath(packages));
            return wValue;
        }
        private string GetCopyInstruction(string rootOnwijsDirectory, string targetDir, List<PackageInfo> packages, bool isRemRegel)
        {
            string wValue = string.Empty;
            // isRemRegel is inverted into isRedirect, so only live commands get log redirection
            // and the extra ECHO line. A REM line is therefore always a single plain copy command,
            // and the REM prefix covers all of it.
            string wFileCopyScript = DoGetCopyInstruction(rootOnwijsDirectory, targetDir, packages, !isRemRegel);
            // An empty result means the package was not found in the list.
            if (string.IsNullOrEmpty(wFileCopyScript))
                wValue = "REM -- ERROR -- kon geen file-copy instructie samenstellen.";
            else if (isRemRegel)
                wValue = "REM " + wFileCopyScript;
            else
                wValue = wFileCopyScript;
            return wValue;
        }
        /// <summary>
        /// Builds "copy source target". The source is relative to the batch file's directory: ".\"
        /// plus the package directory and the numbered file name. The target is the live AppReg.xml
        /// in the package. Only the database package fields are used for the lookup here.
        /// </summary>
        private string DoGetCopyInstruction(string rootOnwijsDirectory, string targetDir, List<PackageInfo> packages, bool isRedirect)
        {
            string wLogline = "";
            string wPackageID = PackageID;
            string wPackageCountry = PackageCountryCode;
            string wFullPackageID = PackageID + "_" + PackageCountryCode;
            string wPackageVersion = PackageVersion;
            PackageInfo wPackageInfo = packages.FirstOrDefault(x => x.PackageID == wFullPackageID && x.PackageVersion == wPackageVersion);
            if (wPackageInfo != null)
            {
                var wAppFolderName = FsAppFolderName;
                // Takes the file name, such as AppReg007.xml, from IndexedRegFilePath, so that
                // property must be set before this runs.
                var wRegFileName = Path.GetFileName(IndexedRegFilePath);

                var wPackageDir = GetPackageDirName(wPackageID, wPackageCountry, wPackageVersion);
                var wRegFileSourcePath = ".\\" + Path.Combine(wPackageDir, wRegFileName);
                var wRegFileTargetPath = Path.Combine(wPackageInfo.PackagePath, "data", wAppFolderName, "AppReg.xml");
                wLogline = "copy " + Lib.Kootjes(wRegFileSourcePath) + " " + Lib.Kootjes(wRegFileTargetPath);

                if (isRedirect)
                {
                    // The carets escape < and > so that cmd echoes "<ROOT>" literally instead of
                    // treating the characters as redirection.
                    var wLogedTargetDir = "^<ROOT^>\\" + Lib.IO.GetRelPathFromStartDir(wRegFileTargetPath, rootOnwijsDirectory);
                    // The key is padded to 36 characters to form a column in the log; both the
                    // ECHO and the copy output are appended to log_01E_distrib.txt.
                    wLogline = "ECHO " + ApplicationKey.PadRight(36) + wLogedTargetDir + " >> log_01E_distrib.txt"
                            + Environment.NewLine
                            + wLogline + " >> log_01E_distrib.txt";
                }
            }
            return wLogline;
        }
        public static string GetPackageDirName(string packageID, string packageCountryCode, string packageVersion)
        {
            // Joins ID, country and version with underscores, so P, NL and 2 give "P_NL_2"; null
            // parts become empty.
            return packageID + "_" + packageCountryCode + "_" + packageVersion;
        }
        public static string GetRegProcesCode(enumRegProcesStatus value)
        {
            // Short code for each process status; Fout and any other unlisted value give "{X}".
            if (value == enumRegProcesStatus.KlaarVoorRelease)
                return "{F}";
            else if (value == enumRegProcesStatus.MergeMeerdereOpties)
                return "{M1}";
            else if (value == enumRegProcesStatus.MergeNaamEnSealMatchen)
                return "{M2}";
            else if (value == enumRegProcesStatus.MergeSealMatcht)
                return "{M3}";
            else if (value == enumRegProcesStatus.MergeNaamMatcht)
                return "{M4}";
            else if (value == enumRegProcesStatus.OnbekendeApp)
                return "{O}";
            else if (value == enumRegProcesStatus.UitrolMerge)
                return "{Um}";
            else if (value == enumRegProcesStatus.UitrolVersieWijziging)
                return "{Uv}";
            else if (value == enumRegProcesStatus.OverigVervanging)
                return "{R}";
            else if (value == enumRegProcesStatus.VersieAanpassing)
                return "{Hv}";
            else if (value == enumRegProcesStatus.VersieAanpassingConflict)
                return "{Hvc}";
            else if (value == enumRegProcesStatus.MergedAanpassingAutomatisch)
                return "{Hm1}";
            else if (value == enumRegProcesStatus.MergedAanpassingHandmatig)
                return "{Hm2}";
            else if (value == enumRegProcesStatus.HandmatigeAanpassing)
                return "{H}";
            else
                return "{X}";
        }
        public static string GetRegProcesStatusTitle(enumRegProcesStatus value)
        {
            string wValue = string.Empty;
            // Readable Dutch title for each process status; Fout and any unlisted value give the
            // unexpected-error text.
            if (value == enumRegProcesStatus.KlaarVoorRelease)
                wValue = "Klaar voor release.";
            else if (value == enumRegProcesStatus.MergeMeerdereOpties)
                wValue = "Geen reg-file, meerdere merge kandidaten.";
            else if (value == enumRegProcesStatus.MergeNaamEnSealMatchen)
                wValue = "Geen reg-file, merge kandidaat op basis van naam en seal";
            else if (value == enumRegProcesStatus.MergeSealMatcht)
                wValue = "Geen reg-file, merge kandidaat op basis van seal.";
            else if (value == enumRegProcesStatus.MergeNaamMatcht)
                wValue = "Geen reg-file, merge kandidaat op basis van naam.";
            else if (value == enumRegProcesStatus.OnbekendeApp)
                wValue = "Geen reg-file, geen kandidaat voor een merge kandidaat.";
            else if (value == enumRegProcesStatus.UitrolMerge)
                wValue = "Reg-file staat klaar voor distributie (uitrol merge).";
            else if (value == enumRegProcesStatus.UitrolVersieWijziging)
                wValue = "Reg-file staat klaar voor distributie (uitrol versie wijziging).";
            else if (value == enumRegProcesStatus.OverigVervanging)
                wValue = "Reg-file staat klaar voor distributie (vervanging van huidige reg-file).";
            else if (value == enumRegProcesStatus.VersieAanpassing)
                wValue = "Versie(nummer) moet aangepast in de OnwijsRoot (reg-file).";
            else if (value == enumRegProcesStatus.VersieAanpassingConflict)
                wValue = "Versie(nummer) moet aangepast in de OnwijsRoot (reg-file). Risico versie conflict!";
            else if (value == enumRegProcesStatus.MergedAanpassingAutomatisch)
                wValue = "De app-code/taal-code is uitgefaseerd. Aanpassing kan geautomatiseerd.";
            else if (value == enumRegProcesStatus.MergedAanpassingHandmatig)
                wValue = "De app-code/taal-code is uitgefaseerd. Risico versie conflict.";
            else if (value == enumRegProcesStatus.HandmatigeAanpassing)
                wValue = "Handmatige aanpassing nodig. (rest categorie)";
            else
                wValue = "Onverwachte (database) fout.";
            return wValue;
        }
        private static int CountGroup(IEnumerable<AppReg> appRegs, enumRegFileActionGroup groep)
        {
            int wValue = 0;
            // Null-tolerant count of registrations in one action group; reading ActionGroup maps
            // each element's Situation anew.
            if (appRegs != null)
                wValue = appRegs.Where(x => x.ActionGroup == groep).Count();
            return wValue;
        }
        /// <summary>
        /// Derives the process status from the action group first, then refines it: merged apps by
        /// comparing seal codes, other manual cases by situation, and new reg files by whether a
        /// reg file exists. For example, NewRegFile with RegFileStatus Merge and ReleaseAction
        /// AppFoundOld gives UitrolMerge, while RegFileStatus Changed with NewVersion gives
        /// UitrolVersieWijziging.
        /// </summary>
        private static enumRegProcesStatus GetAppRegProcesStatus(AppReg reg)
        {
            enumRegProcesStatus wValue = enumRegProcesStatus.Fout;

            if (reg.ActionGroup == enumRegFileActionGroup.Completed)
                wValue = enumRegProcesStatus.KlaarVoorRelease;
            else if (reg.ActionGroup == enumRegFileActionGroup.ManualAction)
            {
                if (reg.Situation == enumRegFileSituation.AppIsMerged)
                {
                    // Equal seal codes mean the file on disk matches the latest version of the
                    // surviving app, so the key change can be made automatically; otherwise it has
                    // to be done by hand.
                    if (reg.FsSealCode == reg.MergeInfo.CurSealCode)
                        wValue = enumRegProcesStatus.MergedAanpassingAutomatisch;
                    else
                        wValue = enumRegProcesStatus.MergedAanpassingHandmatig;
                }
                else if (reg.Situation == enumRegFileSituation.SealCodeConflict)
                    wValue = enumRegProcesStatus.VersieAanpassing;
                else if (reg.Situation == enumRegFileSituation.VersieLagerDanLaatste)
                    wValue = enumRegProcesStatus.VersieAanpassingConflict;
                else
                    wValue = enumRegProcesStatus.HandmatigeAanpassing;
            }
            else if (reg.ActionGroup == enumRegFileActionGroup.Error)
                wValue = enumRegProcesStatus.Fout;
            else // NewRegfile
            {
                // Without a reg file the merge category decides; category None, which includes
                // having no merge candidate at all, gives OnbekendeApp.
                if (reg.RegFileStatus == enumRegFileStatus.NotFound)
                {
                    if (reg.MergeCategory == enumMergeCat.MeerdereOpties)
                        wValue = enumRegProcesStatus.MergeMeerdereOpties;
                    else if (reg.MergeCategory == enumMergeCat.SealAndNameMatch)
                        wValue = enumRegProcesStatus.MergeNaamEnSealMatchen;
                    else if (reg.MergeCategory == enumMergeCat.SealMatch)
                        wValue = enumRegProcesStatus.MergeSealMatcht;
                    else if (reg.MergeCategory == enumMergeCat.NameMatch)
                        wValue = enumRegProcesStatus.MergeNaamMatcht;
                    else
                        wValue = enumRegProcesStatus.OnbekendeApp;
                }
                else
                {
                    // With a reg file present, Changed plus NewVersion is a version rollout, and
                    // Merge plus NewVersion or any AppFound variant is a merge rollout; every
                    // other combination is a plain replacement.
                    if (reg.RegFileStatus == enumRegFileStatus.Changed
                            && reg.ReleaseAction == enumAppReleaseAction.NewVersion)
                        wValue = enumRegProcesStatus.UitrolVersieWijziging;
                    else if (reg.RegFileStatus == enumRegFileStatus.Merge
                            && reg.ReleaseAction == enumAppReleaseAction.NewVersion)
                        wValue = enumRegProcesStatus.UitrolMerge;
                    else if (reg.RegFileStatus == enumRegFileStatus.Merge
                            && (reg.ReleaseAction == enumAppReleaseAction.AppFound 
                                || reg.ReleaseAction == enumAppReleaseAction.AppFoundOld
                                || reg.ReleaseAction == enumAppReleaseAction.AppFoundMerged))
                        wValue = enumRegProcesStatus.UitrolMerge;
                    else
                        wValue = enumRegProcesStatus.OverigVervanging;
                }
            }
            return wValue;
        }

        public string DescApp
        {
            get
            {
                string wValue = string.Empty;
                // A negative AppID means there is no database app, so only the filesystem name is
                // shown; otherwise the database name and application key.
                if (AppID < 0)
                    wValue += Lib.Kootjes(FsAppName);
                else
                {
                    string wKey = ApplicationKey;
                    string wName = AppName;
                    wValue += Lib.Kootjes(wName) + ", key = " + wKey;
                }
                return wValue;
            }
        }
        public string DescGewijzigd
        {
            get
            {
                string wValue = "";
                // An empty AppCurVersion reads as a new application; otherwise IsNewAppKey decides
                // between "Ja" and "Nee".
                if (string.IsNullOrEmpty(AppCurVersion))
                    wValue = "Nieuwe applicatie.";
                else if (IsNewAppKey)
                    wValue = "Ja";
                else
                    wValue = "Nee";
                return wValue;
            }
        }
        public string DescLaatsteVersie
        {
            get
            {
                string wValue = "";
                // For example "1.4 uit release: R12", or "< geen >" when there is no latest
                // version.
                if (string.IsNullOrEmpty(AppCurVersion))
                    wValue = "< geen >";
                else
                    wValue = AppCurVersion + " uit release: " + ReleaseKeyOfAppCurVersion;
                return wValue;
            }
        }
        public string DescVersionCat
        {
            get { return VersionCatText; }
        }
        public string DescStatus
        {
            // Shows both inputs and the resulting situation, for example "(Changed, NewVersion)
            // =>  NewRegFile".
            get { return "(" + RegFileStatus.ToString() + ", " + ReleaseAction.ToString() + ")  =>  " + Situation.ToString(); }
        }
        public string DescPackage
        {
            get
            {
                string wValue = string.Empty;
                // An empty database PackageID falls back to the filesystem package ID.
                if (string.IsNullOrEmpty(PackageID))
                    wValue = "filesystem => " + FsPackageID;
                else
                    wValue = PackageID + ", " + Lib.Kootjes(PackageName);
                return wValue;
            }
        }
        public string DescDatabaseIds
        {
            get
            {
                // A value of -1 is shown as "?"; ProductAppStatusID is always printed as is.
                string wAppID = AppID == -1 ? "?" : AppID.ToString();
                string wPackageFID = PackageFID == -1 ? "?" : PackageFID.ToString();
                string wProductAppStatusID = ProductAppStatusID.ToString();
                return "product_app_status_id = " + wProductAppStatusID + ",   app_id = " + wAppID + ",   package_fid = " + wPackageFID;
            }
        }
        /// <summary>
        /// Replaces the root prefix with "&lt;ROOT&gt;" by cutting rootOnwijsDirectory.Length
        /// characters, so the target path is expected to start with that root. An empty or shorter
        /// path, as when no package matched, gives an empty string.
        /// </summary>
        public string DescRegPathDesc(string rootOnwijsDirectory, IEnumerable<PackageInfo> packages)
        {
            string wValue = string.Empty;
            var wRegFilePath = GetRegFileTargetPath(packages);
            if (wRegFilePath.Length > rootOnwijsDirectory.Length)
                wValue = "<ROOT>" + wRegFilePath.Substring(rootOnwijsDirectory.Length);
            return wValue;
        }

        // -----------------------------------------------------------------------------------
        // Properties - APPlication
        public int Index { get; private set; }

        // Properties - Database - APPlication
        public long ProductAppStatusID { get; private set; }
        public long ReleaseID { get; private set; }
        /// <summary>
        /// A negative value makes DescApp fall back to the filesystem name.
        /// </summary>
        public long AppID { get; private set; }
        public string AppCode { get; private set; }
        public string AppCountryCode { get; private set; }
        public string AppVersion { get; private set; }
        public string CreateReleaseKey { get; private set; }
        /// <summary>
        /// Latest version known in the database. Empty means none, which GetVersionCat,
        /// GetVersionDesc and the description properties treat as a first version.
        /// </summary>
        public string AppCurVersion { get; private set; }
        public string ReleaseKeyOfAppCurVersion { get; private set; }
        /// <summary>
        /// Treated as "changed": shown as "Gewijzigd" and, for registrations ready for release, the
        /// test that separates nieuweVersie from the unchanged cases.
        /// </summary>
        public bool IsNewAppKey { get; private set; }
        public string ApplicationKey { get; private set; }
        public string AppName { get; private set; }
        public long PackageFID { get; private set; }
        public string PackageID { get; private set; }
        public string PackageCountryCode { get; private set; }
        public string PackageVersion { get; private set; }
        public string PackageKey { get; private set; }
        public string PackageName { get; private set; }
        /// <summary>
        /// Seal code on the database side, shown next to FsSealCode in GetAppDesc.
        /// </summary>
        public string SealCode { get; private set; }

        // Properties - File System - APPlication
        public string FsAppName { get; private set; }
        public string FsAppCode { get; private set; }
        public string FsAppCountryCode { get; private set; }
        public string FsAppVersion { get; private set; }
        public string FsPackageID { get; private set; }
        public string FsPackageCountryCode { get; private set; }
        public string FsPackageVersion { get; private set; }
        /// <summary>
        /// Seal code read from the reg file; for merged apps it is compared with
        /// MergeInfo.CurSealCode to choose between automatic and manual handling.
        /// </summary>
        public string FsSealCode { get; private set; }
        public string FsAppFolderName { get; private set; }
        // Properties - Combining APPlication info
        public enumAppReleaseAction ReleaseAction { get; private set; }
        public enumRegFileStatus RegFileStatus { get; private set; }
        /// <summary>
        /// Drives ActionGroup and, through it, ProcesStatus, DistribGroup and the message chosen in
        /// GetAppDesc.
        /// </summary>
        public enumRegFileSituation Situation { get; private set; }
        public AppMergeCandidate MergeCandidate { get; private set; }
        public MergedAppInfo MergeInfo { get; private set; }
        public List<AppSealMatch> SealMatches { get; private set; } // soms wel verschillende taal- en/of versie codes, alleen 'echte' verschillen (niet deze combinaties gezochte gevallen)
        // meta
        public enumRegProcesStatus ProcesStatus { get; private set; }
        /// <summary>
        /// Changed only through SetVersionCat, usually with the result of GetVersionCat.
        /// </summary>
        public enumRegVersionCat VersionCat { get; private set; }
        /// <summary>
        /// Starts empty and is set by callers after construction; DoGetCopyInstruction takes the
        /// source file name from it, and GetAppDesc lists it as Source.
        /// </summary>
        public string IndexedRegFilePath { get; set; }
    }
}

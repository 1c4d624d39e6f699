/*
 * Command-line tool that builds a package update from snapshots and writes a report. The
 * constructor stores argument positions 1 to 5 in the documented properties and registers the mode
 * switch with local files as its default. DoTaak runs on the worker: it reads its own values from
 * positions 3 to 7, resolves the mode, and passes everything to
 * ProcessSnapshot.CreatePackageUpdate together with a report. Switch and argument info is added to
 * the report before the work; afterwards the report is saved to the default report path and
 * opened.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.Diagnostics;

namespace ObmeVia
{
    public class ToolPackageUpdate : ToolLogicBase, IWisbaar
    {

        #region const

        /// <summary>
        /// Letter of the mode switch, read back in DoTaak with the same local-files default.
        /// </summary>
        private const string

            cLetterSwitchMode = @"m";

        #endregion

        #region properties

        [DocToolArg("Dit argument bepaalt de locatie van de snapshot die als referentie wordt gebruikt.  \r\nDe interpretatie hangt af van het format en de mode-switch:   " +
                                         "\r\n  *) Switch: mode = local" +
                                         "\r\n        Alleen (relatief) pad naar (valide!) snapshot toegestaan.  " +
                                         "\r\n  *) Switch: mode = update " +
                                         "\r\n        format = <PackageId>_<Version>[<countryCode>]  => download de snapshot uit de update-tabel. " +
                                         "\r\n        ongeldig format                                => download de LAATSTE snapshot uit de update-tabel. " +
                                         "\r\n  *) Switch: mode = release " +
                                         "\r\n        format = <PackageId>_<Version>[<countryCode>]  => download de snapshot uit de release-tabel. " +
                                         "\r\n        ongeldig format                                => download de LAATSTE snapshot uit de release-tabel." +
                                         "")]
        public string ArgRefSnapshot { get; private set; }

        [DocToolArg(@"Dit argument bepaalt welke snapshot wordt gebruikt voor het samenstellen van de package.  
Hierbij zijn twee mogelijkheden:  
  A) locale file.       Argument eindigt op op '.xml'.
  B) nieuwe snapshot.   Alle andere gevallen.")]
        public string ArgSnapshot { get; private set; }

        [DocToolArg(@"Dit argument bepaalt welke exclude list wordt gebruikt voor het samenstellen van de package.  
Hierbij zijn twee mogelijkheden:  
  A) externe (locale) file.       Argument eindigt op op '.xml'.
  B) default (hardcoded) lijst    Alle andere gevallen.")]
        public string ExcludeListPath { get; private set; }

        [DocToolArg(@"Dit argument definieert de directory waar alle output naartoe geschreven wordt.  
Verwacht wordt een relatief pad die 'vertrekt' vanuit de directory van de monitor executable.
Als de directory niet bestaat, dan wordt deze gecreeerd.")]
        public string TargetDir { get; private set; }

        [DocToolArg(@"Dit argument bepaalt wat de versie wordt van de te creeren package update.  
Er is de keuze tussen een doel-waarde of een berekening. 
De mogelijkheden en (indien van toepassing) de berekening hangen af van de mode=switch. 
  *) Switch: mode = local
       geldige versie-nummer verplicht, > versie v/d referentie, >= versie van de OnwijsRoot. 
  *) Switch: mode = update 
        format = <major>.<minor>.<build>.<revision>     => controle: > 'versie v/d referentie', >= 'versie van de onwijsRoot', > 'laatste update versie in db'.
        ongeldig format.                                => berekening. Hierbij increment op de REVISION van de 'laatste update versie in db' OF de versie v/d OnwijsRoot als die hoger is.
  *) Switch: mode = release 
        format = <major>.<minor>.<build>.<revision>     => controle: > 'versie v/d referentie', >= 'versie van de onwijsRoot', > 'laatste update versie in db'
        ongeldig format.                                => berekening. Hierbij increment op de MINOR van de 'laatste update versie in db' OF de versie v/d OnwijsRoot als die hoger is.
")]
        public string TargetVersion { get; private set; }

        #endregion

        /// <summary>
        /// The exclude list and target directory go through GetPathFromCmdLineArg, while the other
        /// three are taken as plain items. The mode switch is looked up in the same args array.
        /// </summary>
        public ToolPackageUpdate(ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args)
            : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
        {
            this.ArgRefSnapshot = this.GetItemFromCmdLineArg(args, 1);
            this.ArgSnapshot = this.GetItemFromCmdLineArg(args, 2);
            this.ExcludeListPath = this.GetPathFromCmdLineArg(args, 3);
            this.TargetDir = this.GetPathFromCmdLineArg(args, 4);
            this.TargetVersion = this.GetItemFromCmdLineArg(args, 5);
            this.RegisterSwitch(ToolPackageUpdate.cLetterSwitchMode, enumSnapshotSourceType.localfiles, args);
        }

        #region dispose

        /// <summary>
        /// Releases the loop worker first, then lets the base class clean up.
        /// </summary>
        public override void Vernietig()
        {
            _worker = DisposeLoopWorker(_worker);
            base.Vernietig();
        }

        #endregion

        #region ToolBase implementation

        public override string CmdLineKeyWord
        {
            get { return @"tool_packageupdate"; }
        }

        public override string ToolName
        {
            get { return "Package update creator"; }
        }

        public override string WaitingDesc
        {
            get { return "Creating package update, please wait."; }
        }

        public override string[] ArgPropNames
        {
            // Names the five argument properties in the order the constructor reads them from
            // positions 1 to 5.
            get { return new string[] { "ArgRefSnapshot", "ArgSnapshot", "ExcludeListPath", "TargetDir", "TargetVersion" }; }
        }

        /// <summary>
        /// Each value is read by position with an empty-string default. A short command line still
        /// runs and passes empty strings on to the processor.
        /// </summary>
        protected override void DoTaak(BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags)
        {
            var refsnapshot = Lib.GetItemFromIndex(
                args,
                3,
                string.Empty);

            var snapshot = Lib.GetItemFromIndex(
                args,
                4,
                string.Empty);

            var excludepath = Lib.GetItemFromIndex(
                args,
                5,
                string.Empty);

            var targetdir = Lib.GetItemFromIndex(
                args,
                6,
                string.Empty);

            var targetversion = Lib.GetItemFromIndex(
                args,
                7,
                string.Empty);


            // Uses the same default as the constructor's registration, so a missing switch means
            // local files.
            var snapshotSourceType = this.GetSwitchValue<enumSnapshotSourceType>(ToolPackageUpdate.cLetterSwitchMode, enumSnapshotSourceType.localfiles);

            // The report is rooted at the package root directory derived from the monitor config
            // path.
            var rootPackageDir = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPath);
            var rapport = new ToolReport("Create package update", rootPackageDir);
            rapport.AddSwitchInfo(switchFlags);
            rapport.AddCommandlineArgInfo<ToolPackageUpdate>(args);

            var processor = new ProcessSnapshot(bw, serviceTag, monitorConfigPath, isTesting);
            processor.CreatePackageUpdate(snapshotSourceType, refsnapshot, snapshot, excludepath, targetdir, targetversion, rapport);
            // The processor is released as soon as the package update call returns; the returned
            // value clears the local.
            processor = Wisser.RuimOp(processor);

            // The report is always saved and opened here, whether or not errors were recorded.
            var outputPath = DefaultReportPath;
            rapport.SaveAs(outputPath);

            rapport.OpenReport();
        }

        #endregion

    }
}

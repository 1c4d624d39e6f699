/*
 * Describes one install step for a package update: the action (copy, replace exe, delete, rename
 * or XML repair), its source and target paths with whether each is new, its result and optional
 * info lines. LogRegel joins a padded result column, a padded action name and an action-specific
 * detail. It then indents the info lines under that detail. Null paths are stored as empty strings
 * at construction, so Bron and Doel never hand null to Lib.Kootjes.
 */
using static ObmeVia.AppPars;

namespace ObmeVia
{
	public class BwStatusMileStoneInstall : BwStatusBase
    {
        public PackageUpdateInfo Update { get; private set; }
        public enumInstallActie Actie { get; private set; }
        public enumUpdateResult ActieResultaat { get; private set; }
        public string BronPad { get; private set; }
        public bool BronPadIsNew { get; private set; }
        public string DoelPad { get; private set; }
        public bool DoelPadIsNew { get; private set; }
        public string[] InfoLines { get; private set; }

        public BwStatusMileStoneInstall(PackageUpdateInfo update, enumInstallActie actie, string bronPad, bool bronPadIsNew,
                                                              string doelPad, bool doelPadIsNew, enumUpdateResult resultaat, string[] infoLines)
        {
            this.Update = update;
            this.Actie = actie;
            // NullToSpatie turns a null path into an empty string and keeps any other value as it
            // is.
            this.BronPad = NullToSpatie(bronPad);
            this.BronPadIsNew = bronPadIsNew;
            this.DoelPad = NullToSpatie(doelPad);
            this.DoelPadIsNew = doelPadIsNew;
            this.ActieResultaat = resultaat;
            this.InfoLines = infoLines;
        }

        private string Bron
        {
            // The text from Lib.Kootjes is followed by " (new)" or " (existing)", depending on
            // BronPadIsNew.
            get { return Lib.Kootjes(BronPad) + " (" + (BronPadIsNew ? "new" : "existing") + ")"; }
        }

        private string Doel
        {
            get { return Lib.Kootjes(DoelPad) + " (" + (DoelPadIsNew ? "new" : "existing") + ")"; }
        }

        public string LogRegel
        {
            get
            {
                string logResult = GetResultResultString(ActieResultaat).PadRight(9, ' ');
                logResult += (GetActieString(Actie) + ":").PadRight(13, ' ');

                // logResult is 22 characters when both columns fit their widths (9 + 13), and
                // every info line is indented to that width. "replace exe:" has 12 characters and
                // is padded to 13.
                string result = logResult + GetActieDetailString(Actie, Bron, Doel);
                result = AddInfoLines(result, logResult.Length, InfoLines);
                return result;
            }
        }

        public override string DefaultLogRegel
        {
            get { return LogRegel; }
        }
        private string GetResultResultString(enumUpdateResult value)
        {
            // Seven spaces keep the result column blank but aligned for results with no label;
            // "Excluded" has eight characters, which the 9-wide padding still holds.
            string result = "       ";

            if (value == enumUpdateResult.Success)
            {
                result = "Success";
            }
            else if (value == enumUpdateResult.Error)
            {
                result = "ERROR  ";
            }
            else if (value == enumUpdateResult.Skipped)
            {
                result = "Skipped";
            }
            else if (value == enumUpdateResult.OptionExcluded)
            {
                result = "Excluded";
            }

            return result;
        }

        /// <summary>
        /// Copy, replace and both renames show "source to target", while both deletes and XML
        /// repair show only the source; an unlisted action gives an empty detail.
        /// </summary>
        private static string GetActieDetailString(enumInstallActie actie, string bron, string doel)
        {
            string result = string.Empty;

            if (actie == enumInstallActie.CopyFile)
            {
                result = bron + " to " + doel;
            }
            else if (actie == enumInstallActie.ReplaceExe)
            {
                result = bron + " to " + doel;
            }
            else if (actie == enumInstallActie.DeleteFile)
            {
                result = bron;
            }
            else if (actie == enumInstallActie.DeleteDirectory)
            {
                result = bron;
            }
            else if (actie == enumInstallActie.RenameFile)
            {
                result = bron + " to " + doel;
            }
            else if (actie == enumInstallActie.RenameDirectory)
            {
                result = bron + " to " + doel;
            }
            else if (actie == enumInstallActie.XmlRepair)
            {
                result = bron;
            }

            return result;
        }


        /// <summary>
        /// Any action outside the seven listed gives an empty name, so the column shows ":" padded
        /// to 13.
        /// </summary>
        private string GetActieString(enumInstallActie value)
        {
            string result = string.Empty;
            if (Actie == enumInstallActie.CopyFile)
            {
                result = "file copy";
            }
            else if (Actie == enumInstallActie.ReplaceExe)
            {
                result = "replace exe";
            }
            else if (Actie == enumInstallActie.DeleteFile)
            {
                result = "delete file";
            }
            else if (Actie == enumInstallActie.DeleteDirectory)
            {
                result = "delete dir";
            }
            else if (Actie == enumInstallActie.RenameFile)
            {
                result = "rename file";
            }
            else if (Actie == enumInstallActie.RenameDirectory)
            {
                result = "rename dir";
            }
            else if (Actie == enumInstallActie.XmlRepair)
            {
                result = "repair xml";
            }

            return result;
        }

        private string AddInfoLines(string regel, int startSize, System.Collections.Generic.IEnumerable<string> infoLines)
        {
            string result = regel;

            // Nothing is appended when the line is null or empty, or when infoLines is null;
            // otherwise each info line starts on a new line with startSize spaces before it.
            if (!string.IsNullOrEmpty(regel))
            {
                if (infoLines != null)
                {
                    foreach (string infoLine in infoLines)
                    {
                        // enter
                        result += System.Environment.NewLine + NullToSpatie(string.Empty).PadRight(startSize, ' ') + infoLine;
                    }
                }
            }

            return result;
        }


        private string NullToSpatie(string value)
        {
            return value == null ? string.Empty : value;
        }

    }
}

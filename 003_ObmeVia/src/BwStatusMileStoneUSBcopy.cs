/*
 * Describes one copy-from-USB step for a package update: source and target paths with their new or
 * existing flags, the file size, the result and optional info lines. LogRegel combines the
 * download milestone's result, action and size columns with the install milestone's
 * source-to-target detail. It then indents the info lines under that detail. Only CopyFileFromUSB
 * has a name and a detail; any other action leaves both empty.
 */
using static ObmeVia.AppPars;

namespace ObmeVia
{
    public class BwStatusMileStoneUSBcopy : BwStatusBase
    {
        public PackageUpdateInfo Update { get; private set; }
        public enumUSBcopyActie Actie { get; private set; }
        public enumUpdateResult ActieResultaat { get; private set; }
        public string BronPad { get; private set; }
        public bool BronPadIsNew { get; private set; }
        public string DoelPad { get; private set; }
        public bool DoelPadIsNew { get; private set; }
        public long FileSize { get; private set; }
        public string[] InfoLines { get; private set; }

        public BwStatusMileStoneUSBcopy(PackageUpdateInfo update, enumUSBcopyActie actie, string bronPad, bool bronPadIsNew,
                                                              string doelPad, bool doelPadIsNew, long fileSize, enumUpdateResult resultaat, string[] infoLines)
        {
            this.Update = update;
            // Null paths are stored as empty strings, so Bron and Doel never pass null to
            // Lib.Kootjes.
            this.BronPad = NullToSpatie( bronPad);
            this.BronPadIsNew = bronPadIsNew;
            this.DoelPad = NullToSpatie(doelPad);
            this.DoelPadIsNew = doelPadIsNew;
            this.FileSize = fileSize;
            this.Actie = actie;
            this.ActieResultaat = resultaat;
            this.InfoLines = infoLines;
        }

        private string Bron
        {
            get { return Lib.Kootjes(BronPad) + " (" + (BronPadIsNew ? "new" : "existing") + ")"; }
        }

        private string Doel
        {
            // The text from Lib.Kootjes is followed by " (new)" or " (existing)", according to
            // DoelPadIsNew.
            get { return Lib.Kootjes(DoelPad) + " (" + (DoelPadIsNew ? "new" : "existing") + ")"; }
        }

        public string LogRegel
        {
            get
            {
                string logResult = GetResultResultString(ActieResultaat).PadRight(9, ' ');
                logResult += (GetActieString(Actie) + ":").PadRight(13, ' ');
                logResult += " " + Utils.BytesToOms(this.FileSize).PadRight(6, ' ');
                logResult += "  ";

                // The detail starts at logResult.Length, which is at least 9 + 13 + 7 + 2 = 31
                // characters. "file copy:" is padded to 13, and the size with its leading space
                // takes at least 7.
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
            // Seven spaces keep the result column aligned for results that have no label.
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

        private string GetActieString(enumUSBcopyActie value)
        {
            string result = string.Empty;

            if (Actie == enumUSBcopyActie.CopyFileFromUSB)
            {
                result = "file copy";
            }

            return result;
        }

        private static string GetActieDetailString(enumUSBcopyActie actie, string bron, string doel)
        {
            string result = string.Empty;

            // For a copy, the detail reads as the source text plus " (existing)" or " (new)", then
            // " to ", then the target text with its own marker.
            if (actie == enumUSBcopyActie.CopyFileFromUSB)
            {
                result = bron + " to " + doel;
            }
            return result;
        }

        private string AddInfoLines(string regel, int startSize, System.Collections.Generic.IEnumerable<string> infoLines)
        {
            string result = regel;

            // Returns regel unchanged if it is null or empty, or if infoLines is null; otherwise
            // each info line is added on a new line after startSize spaces.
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

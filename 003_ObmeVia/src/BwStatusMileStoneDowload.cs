/*
 * Describes one download step for a package update: its action, file path, size and result,
 * formatted as an aligned log line. LogRegel builds fixed-width columns for result, action and
 * size, then appends the path. Any extra info lines are indented so they start under that path.
 */
using static ObmeVia.AppPars;

namespace ObmeVia
{
	public class BwStatusMileStoneDowload : BwStatusBase
	{
        public PackageUpdateInfo Update { get; private set; }
        public enumDownloadActie Actie { get; private set; }
        public enumUpdateResult ActieResultaat { get; private set; }
        public string FilePad { get; private set; }
        public long FileSize { get; private set; }
        public string[] InfoLines { get; private set; }

        public BwStatusMileStoneDowload(PackageUpdateInfo update, enumDownloadActie actie, string filePad, long fileSize, enumUpdateResult resultaat, string[] infoLines)
        {
            this.Update = update;
            this.FilePad = filePad;
            this.FileSize = fileSize;
            this.Actie = actie;
            this.ActieResultaat = resultaat;
            this.InfoLines = infoLines;
        }

        public string LogRegel
        {
            get
            {
                // PadRight only widens and never shortens. "Success" becomes 9 characters, while
                // "file download:" is already 14 and stays 14, so a longer piece pushes the later
                // columns to the right.
                string logResult = GetResultResultString(ActieResultaat).PadRight(9, ' ');
                logResult += (GetActieString(Actie) + ":").PadRight(13, ' ');
                logResult += " " + Utils.BytesToOms(this.FileSize).PadRight(6, ' ');
                logResult += "  ";

                string result = logResult + this.FilePad;
                // logResult.Length is the width of everything before the path; with the minimum
                // widths 9 + 13 + 7 + 2, it is at least 31 characters.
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
            else if( value == enumUpdateResult.OptionExcluded)
            {
                result = "Excluded";
            }

            return result;
        }

        private string GetActieString(enumDownloadActie value)
        {
            string result = string.Empty;

            // Any other action yields an empty name, so the column shows just ":" padded to 13.
            if (Actie == enumDownloadActie.DownloadFile)
            {
                result = "file download";
            }
            else if (Actie == enumDownloadActie.ReadOnlineFileSize)
            {
                result = "read filesize";
            }

            return result;
        }

        private string AddInfoLines(string regel, int startSize, System.Collections.Generic.IEnumerable<string> infoLines)
        {
            string result = regel;

            // A null or empty line, or null infoLines, returns regel unchanged; otherwise each
            // info line goes on a new line after startSize spaces.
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

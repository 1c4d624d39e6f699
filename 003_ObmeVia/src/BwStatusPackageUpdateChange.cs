/*
 * Reports a change in an update task's status (start, completion, cancellation or error) for one
 * package update. It also carries the task type, the route, the count passed as nextUpdateCount,
 * an optional network-error flag and extra info lines. It offers two texts: UpdateDesc, a short
 * ID, version and size description used as DefaultLogRegel, and LogRegel, a fuller line with the
 * status followed by the info lines.
 */
using static ObmeVia.AppPars;
using System;
using System.Collections.Generic;

namespace ObmeVia
{
    public class BwStatusPackageUpdateChange : BwStatusBase
    {
        public IPackageUpdateKey Update { get; private set; }
        public int NextUpdateCount { get; private set; }

        public enumUpdateTaskType Taak { get; private set; }
        public enumUpdateRoute Route { get; private set; }
        public enumUpdateTaskStatus Status { get; private set; }
        public bool? HasNetworkError { get; private set; }
        public List<string> InfoLines { get; private set; }

        // avs packages packages start en einde niet doorgeven. je wilt niet dat het volledige proces mislukt doet, want het is mislikt op de computer
        public BwStatusPackageUpdateChange(IPackageUpdateKey update, int nextUpdateCount, enumUpdateTaskType taak, enumUpdateRoute route, enumUpdateTaskStatus status, bool? hasNetworkError = null, IEnumerable<string> infoLines = null)
        {
            this.Update = update;
            this.NextUpdateCount = nextUpdateCount;
            this.Taak = taak;
            this.Route = route;
            this.Status = status;
            this.HasNetworkError = hasNetworkError;
            // InfoLines is always a new, non-null list, so LogRegel can loop over it even when no
            // lines were given.
            this.InfoLines = new List<string>();
            if (infoLines != null)
            {
                this.InfoLines.AddRange(infoLines);
            }
        }

        public string UpdateDesc()
        {
            string result = Update.PackageID + ",  " + Update.UpdateVersion;
            
            var updateInfo = Update as PackageUpdateInfo;
            if( updateInfo != null)
            {
                // The size is appended only for a PackageUpdateInfo with a positive UpdateSize;
                // "pkg,  2.0" then gains "  (", the BytesToOms text and ")".
                if( updateInfo.UpdateSize > 0)
                {
                    result += "  (" + Utils.BytesToOms(updateInfo.UpdateSize) + ")";
                }
            }
            return result;
        }

        public string LogRegel()
        {
            // For a patch, " PATCH" follows the task text and the version is left out; otherwise "
            // VERSION " and the version follow the package ID. An unlisted status leaves only the
            // trailing space at the end.
            string result = AppPars.Txt.GetTaakString(Taak) + (IsPatch() ? " PATCH" : "") + " " + this.Update.PackageID + (IsPatch() ? "" : " VERSION " + this.Update.UpdateVersion) + " " + GetStatusString(Status, HasNetworkError);
            foreach (string regel in InfoLines)
            {
                result += System.Environment.NewLine + regel;
            }

            return result;
        }

        public override string DefaultLogRegel
        {
            get { return UpdateDesc(); }
        }

        private bool IsPatch()
        {
            // A patch is recognised from either the route or the task type.
            return (Route == enumUpdateRoute.patch || Taak == enumUpdateTaskType.patch);
        }

        private string GetStatusString(enumUpdateTaskStatus value, bool? hasNetWorkError)
        {
            string result = string.Empty;
            if (value == enumUpdateTaskStatus.start)
            {
                result = "STARTED";
            }
            else if (value == enumUpdateTaskStatus.completed)
            {
                result = "COMPLETED";
            }
            else if (value == enumUpdateTaskStatus.cancelled)
            {
                result = "CANCELLED";
                // Only an explicit true adds the network remark; null and false both give plain
                // "CANCELLED".
                if (hasNetWorkError == true)
                {
                    result += " BECAUSE OF NETWORK PROBLEMS";
                }
            }
            else if (value == enumUpdateTaskStatus.error)
            {
                result = "ABORTED WITH ERROR";
            }

            return result;
        }
    }
}

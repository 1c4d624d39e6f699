/*
 * Carries a free-form log message for a package update step: the update key, task type, route,
 * priority and the message lines. Its log line is just those lines joined by newlines.
 */
using static ObmeVia.AppPars;
using System.Linq;

namespace ObmeVia
{
    public class BwStatusMileStoneLogRegel : BwStatusBase
    {
        // PackagePath leeg doorgeven voor active packages
        public IPackageUpdateKey Update { get; private set; }
        public enumUpdateTaskType TaskType { get; private set; }
        public enumUpdateRoute Route { get; private set; }
        public string[] InfoLines { get; private set; }
        public enumLogRegelPriority Priority { get; private set; }

        public BwStatusMileStoneLogRegel(IPackageUpdateKey update, enumUpdateTaskType taskType, enumUpdateRoute route, string[] infoLines, enumLogRegelPriority priority)
        {
            this.Update = update;
            this.TaskType = taskType;
            this.Route = route;
            this.InfoLines = infoLines;
            this.Priority = priority;
        }

        public string LogRegel
        {
            get
            {
                string result = string.Empty;

                if (InfoLines != null)
                {
                    // Lines are joined without indentation; a null array yields an empty string,
                    // and so does an empty array.
                    result = string.Join(System.Environment.NewLine, InfoLines);
                }

                return result;
            }

        }

        public override string DefaultLogRegel
        {
            get { return LogRegel; }
        }
    }
}

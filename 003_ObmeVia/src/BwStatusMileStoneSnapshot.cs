/*
 * Reports one snapshot comparison result for a file path within an update, rendered as a log line
 * that starts with a short code.
 */
using static ObmeVia.AppPars;

namespace ObmeVia
{
	public class BwStatusMileStoneSnapshot : BwStatusBase
	{
        public IPackageUpdateKey UpdateKey { get; private set; }
        public enumUpdateTaskType UpdateTaskType { get; private set; }
        public enumSnapShotCompareResult CompareResult { get; private set; }
        public string Path { get; private set; }

        public BwStatusMileStoneSnapshot(IPackageUpdateKey updateKey, enumUpdateTaskType updateTaskType, enumSnapShotCompareResult resultCode, string path)
        {
            UpdateKey = updateKey;
            UpdateTaskType = updateTaskType;
            CompareResult = resultCode;
            Path = path;
        }

        public string Code
        {
            // The code is "S" followed by the numeric enum value, so a result whose value is 3
            // gives "S3".
            get { return "S" + ((int)CompareResult); }
        }

        public string LogRegel
        {
            get
            {
                // The description is padded to 29 characters, so shorter descriptions still start
                // the path column at the same offset.
                string status = AppPars.Txt.GetSnapshotCompareDesc( CompareResult ).PadRight(29, ' ');
                // Requires UpdateKey to be set. Its package path, passed through Lib.ForceerEinde
                // with "\\", goes to Lib.StripBegin together with Path, and that result forms the
                // last column after "[S3]  ", the status and a space.
                string packagePath = Lib.ForceerEinde(UpdateKey.PackagePath, "\\");
                string pad = Lib.StripBegin(Path, packagePath);

                return "[" + Code + "]  " + status + " " + pad;
            }
        }

        public override string DefaultLogRegel
        {
            get { return LogRegel; }
        }
	}
}

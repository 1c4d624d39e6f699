/*
 * Carries one reported bug (code, info, exception, weight and process type) as a read-only status
 * object. Its log line shows only the full bug code and its description, so the info and exception
 * must be read from the properties.
 */
using System;
using static ObmeVia.AppPars;

namespace ObmeVia
{
    public class BwStatusBugReport : BwStatusBase
    {
        public enumBugCode Code { get; private set; }
        public string Info { get; private set; }
        public Exception Error { get; private set; }
        public int Weight { get; private set; }
        public enumMonitorProcess ProcessType { get; private set; }

        public BwStatusBugReport(enumBugCode code, string info, Exception error, int weight, enumMonitorProcess processType)
		{
            Code = code;
            Info = info;
            Error = error;
            Weight = weight;
            ProcessType = processType;
        }

        public override string DefaultLogRegel
        {
            get { return "Bug: " + AppPars.Enums.GetFullBugCode(Code) + " = " + AppPars.Enums.GetBugDesc(Code); }
        }
	}
}

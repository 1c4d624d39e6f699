/*
 * Ties a monitor configuration to the static Obraro.BugReporter. The constructor builds the
 * WebQueryInfo and initialises the reporter once. Every later report then runs through DoReportBug
 * with that QueryInfo. The static ReportBug accepts a wrapper that may be null and does nothing
 * for null, while the two instance overloads always report under process type Main. Call Vernietig
 * last, because reports made after it pass whatever Wisser.RuimOp returned as QueryInfo.
 */
using Obraro;
using static ObmeVia.AppPars;
using System.IO;

namespace ObmeVia
{
    public class BugReportWrapper : IWisbaar
    {
        public WebQueryInfo QueryInfo { get; private set; }

        // constructor
        public BugReportWrapper(XmlMonitorConfig monitorConfig, string rootOnwijsDir, string serviceTag)
		{
            string appName = Path.GetFileName( Utils.GetExePath() );
            string logVersionInfix = "Mon";
            string appVersion = "5.5.7.5";
            // The data directory is the "data" folder directly under rootOnwijsDir.
            string dataDir = Path.Combine( rootOnwijsDir, "data" );

            // QueryInfo is set before BugReporter.Init, so if Create throws, the static reporter
            // is never initialised.
            QueryInfo = WebQueryInfo.Create( monitorConfig );
            Obraro.BugReporter.Init( appName, logVersionInfix, appVersion, dataDir, serviceTag );
		}

        // destructor
        public void Vernietig()
        {
            QueryInfo = Wisser.RuimOp( QueryInfo );
        }

        // bug reporting is like a singleton because of its static methods
        public static void ReportBug( BugReportWrapper reporter, enumBugCode code, enumMonitorProcess processType, string extraInfo = "", System.Exception ex = null, int weight = 1 )
        {
            if( reporter != null )
            {
                reporter.DoReportBug(reporter.QueryInfo, code, processType, extraInfo, ex, weight ); 
            }
        }

        //----- voor IBugUnit

        public void ReportBug(enumBugCode code, System.Exception ex)
        {
            DoReportBug(QueryInfo, code, enumMonitorProcess.Main, "", ex);
        }
        public void ReportBug(enumBugCode code, string extraInfo = "", System.Exception ex = null, int weight = 1 )
        {
            DoReportBug(QueryInfo, code, enumMonitorProcess.Main, extraInfo, ex, weight);
        }

        //--- worker 

        private void DoReportBug(WebQueryInfo queryInfo, enumBugCode code, enumMonitorProcess processType, string extraInfo = "", System.Exception ex = null, int weight = 1)
        {            
            // For process type Main and extraInfo "disk full", the text becomes " [Main] ", then a
            // newline, then "disk full".
            string extraInfoNew = " [" + processType.ToString() + "] " + System.Environment.NewLine + extraInfo;
			
			// tijdelijk, want geeft problemen in dienstmodus.
			weight = 0;

            // Any exception from the reporter is swallowed, so a failure while reporting does not
            // reach the caller.
            try
            {
                Obraro.BugReporter.ReportBug(queryInfo, (int)code, extraInfoNew, ex, weight );
            }
            catch { }
        }

    
    }
}

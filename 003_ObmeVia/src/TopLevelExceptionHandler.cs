/*
 * Handles exceptions that reach the top of the AppDomain or the WPF dispatcher, with both event
 * handlers feeding HandleTopLevelException. That method first writes a description of the whole
 * exception chain to a local file. Then, if the monitor configuration can be read, it posts a bug
 * report form to the bug-report URL on the configured host. Every step catches its own failures,
 * so a problem while reporting is not thrown back to the event source.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Threading;
using static ObmeVia.AppPars;

namespace ObmeVia
{
    public class TopLevelExceptionHandler
    {
        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is cast with as, so a thrown object that is not an Exception arrives
            // as null.
            HandleTopLevelException(e.ExceptionObject as Exception);
        }

        public static void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleTopLevelException(e.Exception);
        }

        private static void HandleTopLevelException( Exception e)
        {
            try
            {
				// save error message to own error file
				ExceptionToFile(e);

                // get monitor start info and monitor config info to build webqueryinfo
                MonitorStartInfo startInfo = MonitorStartInfo.Create("", "");
                XmlMonitorConfig monitorConfig = XmlMonitorConfig.Read(startInfo.MonitorConfigPath, true);

                // When the configuration read returns null, no report is sent, although the local
                // file has already been written.
                if (monitorConfig != null)
                {
                    WebQueryInfo queryInfo = WebQueryInfo.Create(monitorConfig);

                    // build url
                    string url = WebQueryInfo.GetHttpsUrl(queryInfo.LanvaTorHost, AppPars.Web.UrlPathBugReport);
					
					string serviceTag = startInfo.ServiceTag;
					string exePath = Utils.GetExePath();

                    DoSendBugReport(url, serviceTag, exePath, e);
                }
            }
            catch { }
        }

        private static void DoSendBugReport(string url, string serviceTag, string exePath, Exception er)
		{
			try
			{
				// This sets the protocol for the whole process, not only for this client, so later
				// connections also use TLS 1.2.
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

				using (WebClient client = new WebClient())
				{
					NameValueCollection nvc = Web.FormDataBugReport(serviceTag, Path.GetFileName(exePath), Path.GetDirectoryName(exePath), GetDesc(er),
                                        GetCode(enumBugCode.TopLevelException), "5.5.7.5", er.StackTrace, 2.ToString());

					// upload
					byte[] response = client.UploadValues(url, "POST", nvc);
					string result = System.Text.Encoding.UTF8.GetString(response);
				}
			}
			catch { }
		}

        private static void ExceptionToFile(Exception er)
		{
			try
			{
				string pad = AppPars.IO.GetTopLevelExceptionPath();

                string desc = GetDesc(er);

                desc = Lib.GetDateTimeString() + System.Environment.NewLine + desc;

				// WriteAllText replaces the file each time, so only the most recent top-level
				// exception is kept there.
				File.WriteAllText(pad, desc);
			}
			catch { }
		}

        private static string GetDesc(Exception er)
		{
			StringBuilder sb = new StringBuilder();
			// Walks the InnerException chain, writing each level's type, message, executable path
			// and stack trace; a null exception yields an empty string.
			while (er != null)
			{
				sb.Append(er.GetType().Name+ ": " + er.Message + Environment.NewLine);
				sb.Append("executable: " + Utils.GetExePath() + Environment.NewLine);
				// StackTrace is null for an exception that was never thrown; it is then appended
				// as an empty string.
				sb.Append(Environment.NewLine + er.StackTrace + Environment.NewLine);
				er = er.InnerException;
			}

            return sb.ToString();
		}

        private static string GetCode(enumBugCode value)
		{
			string str = ((int)value).ToString();
			// Left-pads the number with zeros to at least four digits: code 42 becomes "0042" and
			// so "Mon0042", while 12345 stays "Mon12345".
			while (str.Length <= 3)
			{
				str = "0" + str;
			}
			return "Mon" + str;
		}
    }
}

/*
 * Sends error reports to a web endpoint and keeps the same report from being sent twice. Init must
 * run first: it fills the code-to-description table from every enumBugCode value, sets the data
 * path, and loads lines sent in earlier runs from ErrorLog.dat into logList. ReportBug builds a
 * description from the code, the extra text and the exception messages. It skips the report if it
 * was already sent this session (bugList) or in an earlier run (logList), and also skips it when a
 * connectivity check fails. Otherwise it posts the form through SendReport and appends the line to
 * the log file. When CheckServer returns true the log file is neither read nor written, so only
 * the in-session list filters repeats.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Collections.Specialized;

namespace Obraro
{
    public class BugReporter
    {
        /// <summary>
        /// Filled by Init. ReportBug looks codes up here, so a code missing from this table makes
        /// the lookup throw before anything is sent.
        /// </summary>
        static Dictionary<int, string> errorCodes;
        static Dictionary<int, string> errorTypes;
        /// <summary>
        /// Descriptions already passed on for sending in this process; reset by each Init call.
        /// </summary>
        static List<string> bugList;
        /// <summary>
        /// Lines read from the log file at startup. AddError does not extend this list, so a report
        /// sent earlier in the same run is caught by bugList instead.
        /// </summary>
        static List<string> logList;
        static string _appname;
        static string _prefix;
        static string _version;
        public static string logPath;
        private static string _dataPath = "";
        /// <summary>
        /// When true, SendReport returns as soon as the upload starts, and the response only
        /// reaches the console through the completion handler.
        /// </summary>
        public static bool BugReportAsync = true;
        private static string _serviceTag = string.Empty;
        public static void ReportBug(ObmeVia.WebQueryInfo queryInfo, int code, Exception ex)
        {
            ReportBug(queryInfo, code, "", ex, 0);
        }

        public static void ReportBug(ObmeVia.WebQueryInfo queryInfo, int code, string extraInfo = "", Exception ex = null, int weight = 0)
        {
            if (ex != null)
            {
                // Non-empty extra text goes through Lib.ForceerEinde with a newline before the
                // exception message is appended. The inner exception's message is added only when
                // it is non-empty.
                if (extraInfo.Length > 0)
                {
                    extraInfo = ObmeVia.Lib.ForceerEinde(extraInfo, Environment.NewLine);
                }
                extraInfo = extraInfo + " (" + ex.Message + ")";
                if (ex.InnerException != null) if (ex.InnerException.Message != string.Empty)
                        extraInfo = extraInfo + " - (" + ex.InnerException.Message + ")";
            }
            string path = Path.GetDirectoryName(_dataPath);
            // Strips the parent folder of the data path. Example: _dataPath C:\App\Data gives path
            // C:\App, so "C:\App\x.txt missing" becomes "\x.txt missing".
            if (extraInfo.StartsWith(path))
                extraInfo = extraInfo.Replace(path, "");
            // Example: code 12 with extra text " (Timeout)" gives "12 <description> (Timeout)",
            // and this string is the key for the in-session check.
            string errorDesc = code.ToString() + " " + errorCodes[code] + extraInfo;
            if (!bugList.Contains(errorDesc))
            {
                // The log line adds the prefix and version, so the same error from another version
                // counts as new.
                string logdesc = _prefix + " " + _version + " - " + errorDesc;
                if (!logList.Contains(logdesc) && IsInternetAvailable())
                {
                    // The report is marked only after connectivity is confirmed, so a report
                    // skipped while offline can be tried again later in the session. A failed send
                    // is still marked, because this step comes before the try.
                    bugList.Add(errorDesc);
                    try
                    {
                        //Let op TLS10 is listed as deprecated, en zou niet meer gebruikt mogen worden ,
                        //       maar dat is zo afhankelijk van het certificaat van de server, daarbij is
                        //      TLS11/TLS12 veel moeilijker te voorspellen dan het al is
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                        NameValueCollection formData = ObmeVia.AppPars.Web.FormDataBugReport(
                            RefreshServiceTagIfUnknown(),
                            _appname,
                            path,
                            errorCodes[code] + extraInfo,
                            _prefix + FillString(code, 3),
                            _version,
                            ex == null ? string.Empty : ex.StackTrace, 
                            weight.ToString());
                        string url = ObmeVia.WebQueryInfo.GetHttpsUrl(queryInfo, ObmeVia.AppPars.Web.UrlPathBugReport);
                        SendReport(url, formData);
                        // Runs as soon as SendReport returns, so in async mode the line is logged
                        // before the upload has finished. An exception while building the form or
                        // URL skips logging and is swallowed.
                        AddError(logdesc);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Makes a real request to Utils.InternetCheckUrl for every report that passes the
        /// duplicate checks; any exception, including a timeout, yields false.
        /// </summary>
        private static bool IsInternetAvailable()
        {
            try
            {
                using (var client = new WebClient())
                {
                    using (client.OpenRead(ObmeVia.Utils.InternetCheckUrl))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        private static void SendReport(string url, NameValueCollection formData)
        {
            WebClient client = new WebClient();

            try
            {
                if (BugReportAsync)
                {
                    client.UploadValuesAsync(new Uri(url), "POST", formData);
                    client.UploadValuesCompleted += WebClient_UploadValuesCompleted;
                }
                else
                {
                    var responseBytes = client.UploadValues(url, "POST", formData);
                    var response = Encoding.UTF8.GetString(responseBytes);
                    Console.WriteLine("BugReport #" + formData.Get("type") + " response: " + response);
                }
            }
            catch (WebException e)
            {
                // The body of an HTTP error response is read and discarded.
                using (var stream = new StreamReader(e.Response.GetResponseStream()))
                {
                    stream.ReadToEnd();
                }
            }
            catch
            {
                //Error opvangen in sendreport
            }
        }

        /// <summary>
        /// Disposes the client that raised the event, then reads Result, which throws when the
        /// upload failed or was cancelled. That exception is swallowed, so an async failure shows
        /// only as a missing console line.
        /// </summary>
        private static void WebClient_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            WebClient webClient = sender as WebClient;
            if (webClient != null)
            {
                webClient.Dispose();
            }

            // Check if the upload got canceled or if an error happend.
            try
            {

                var responseBytes = e.Result;
                var response = Encoding.UTF8.GetString(responseBytes);
                Console.WriteLine("Bugreport response: " + response);
            }
            catch
            {
                //Error opvangen in async report
            }
        }

        //Foutmeldingen bijhouden
        public static void LoadErrorLog()
        {
            // logList is recreated before the server check, so when CheckServer is true it stays
            // empty rather than null.
            logList = new List<string>(); //lijst met foutmeldingen
            if (!CheckServer())
            {
                try
                {
                    if (File.Exists(logPath))
                    {
                        // The true argument lets the reader detect the encoding from a byte-order
                        // mark. Each line becomes one entry, with no trimming and no dedup.
                        using (StreamReader inputFile = new StreamReader(logPath, true))
                        {
                            String curline = inputFile.ReadLine();
                            while (curline != null)
                            {
                                logList.Add(curline);
                                curline = inputFile.ReadLine();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private static void AddError(string error)
        {
            if (!CheckServer())
            {
                try
                {
                    // The file is opened in append mode, so it grows by one line per logged report
                    // across runs.
                    using (StreamWriter w = new StreamWriter(logPath, true))
                    {
                        w.AutoFlush = true;
                        w.WriteLine(error);
                        w.Close();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The tag passed to Init is used as is. If it is empty, Utils.ReadServiceTag(null) is
        /// called and its result cached; an empty result means the tag is read again on the next
        /// report.
        /// </summary>
        private static string RefreshServiceTagIfUnknown()
        {
            string factuurservicetag = _serviceTag;
            if (String.IsNullOrEmpty(factuurservicetag)){
                _serviceTag = ObmeVia.Utils.ReadServiceTag(null);
                factuurservicetag = _serviceTag;
            }
            return factuurservicetag;
        }
        /// <summary>
        /// True when logPath, lowercased, contains either of two fixed substrings. A null logPath,
        /// as before Init, gives false.
        /// </summary>
        public static bool CheckServer()
        {
            if (logPath == null)
                return false;
            bool isDev = false;
            if (logPath.ToLower().Contains("bazinga")) //Dev-omgeving
                isDev = true;
            if (logPath.ToLower().Contains("10.10")) //Dev-omgeving
                isDev = true;
            return isDev;
        }

        /// <summary>
        /// Left-pads with zeros to at least l characters: (7, 3) gives "007", while (1234, 3) stays
        /// "1234".
        /// </summary>
        public static string FillString(int num, int l)
        {
            string ret_value = num.ToString();
            while (ret_value.Length < l)
            {
                ret_value = "0" + ret_value;
            }
            return ret_value;
        }

        /// <summary>
        /// Must run before ReportBug, which uses bugList and errorCodes. The dictionaries are
        /// rebuilt here, so calling Init again does not collide with earlier entries.
        /// </summary>
        public static void Init(string appname, string prefix, string version, string datapath, string serviceTag = "")
        {
            bugList = new List<string>();
            _appname = appname;
            _prefix = prefix;
            _version = version;
            _dataPath = datapath;
            _serviceTag = serviceTag;
            errorCodes = new Dictionary<int, string>();
            errorTypes = new Dictionary<int, string>();

            foreach (ObmeVia.enumBugCode errorcode in Enum.GetValues(typeof(ObmeVia.enumBugCode)))
            {
                AddErrorCode(errorcode, ObmeVia.AppPars.Enums.GetBugDesc(errorcode));
            }

            // logPath depends on the data path, so the log is loaded only after the data path is
            // set.
            logPath = Path.Combine(_dataPath, "ErrorLog.dat");
            LoadErrorLog();
        }

        /// <summary>
        /// Dictionary.Add throws if the same numeric code is added twice. The type is stored as
        /// text and is 0 by default.
        /// </summary>
        private static void AddErrorCode(int code, string description, int type = 0)
        {
            errorCodes.Add(code, description);
            errorTypes.Add(code, type.ToString());
        }

        private static void AddErrorCode(ObmeVia.enumBugCode code, string description, int type = 0)
        {
            AddErrorCode((int)code, description, type);
        }
    }
}

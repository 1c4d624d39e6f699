/*
 * Collects runtime errors under numeric codes and posts each new one as a form to a report server,
 * keeping a plain-text log so the same error is not sent twice. Init must run first: it stores the
 * app name, prefix, version and data folder, builds the code table, and loads ErrorLog.dat into
 * logList through LoadErrorLog. ReportBug builds the message and skips it if it was already seen
 * in this process (bugList) or is already in the log (logList). Otherwise it sends the message
 * through SendReport and appends it to the log through AddError. All state is static and shared by
 * every caller. Failures while sending are swallowed, and failures reading or writing the log or
 * the service tag are reported under their own codes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Configuration;

namespace Obraro
{
    public class BugReporter
    {
        /// <summary>
        /// Maps each code to the text placed before extraInfo and is filled by Init. ReportBug
        /// indexes it directly, so a code missing from the table throws KeyNotFoundException before
        /// anything is sent.
        /// </summary>
        private static Dictionary<int, string> errorCodes;
        /// <summary>
        /// Per-code value sent as the form's weight field. ReportBug checks it for null, so when it
        /// is unset no weight is sent.
        /// </summary>
        private static Dictionary<int, string> errorTypes;
        /// <summary>
        /// Full texts of bugs already handled in this process. An entry is added before sending, so
        /// a report that fails, or a nested report raised while sending, is not retried with the
        /// same text.
        /// </summary>
        private static List<string> bugList;
        /// <summary>
        /// Lines of ErrorLog.dat, loaded by LoadErrorLog and extended by AddError. A logged error
        /// found here is not sent again in later sessions while the log file keeps it.
        /// </summary>
        private static List<string> logList;
        private static string _appname;
        private static string _prefix;
        private static string _version;

        /// <summary>
        /// Folder given to Init. Its directory part is stripped from messages and sent as the path
        /// field, and ErrorLog.dat is placed under it.
        /// </summary>
        private static string _dataPath = "";
        /// <summary>
        /// When true, SendReport posts without waiting. When false, it blocks until the server
        /// answers and prints the reply.
        /// </summary>
        public static bool BugReportAsync = true;

        /// <summary>
        /// Full path of ErrorLog.dat, set by Init. It is null until then, which makes CheckServer
        /// return false.
        /// </summary>
        public static string logPath;

        /// <summary>
        /// Shorthand for reporting an exception with no extra text and no stack trace.
        /// </summary>
        public static void ReportBug(int code, Exception ex)
        {
            ReportBug(code, "", ex, "");
        }

        /// <summary>
        /// Composes '&lt;code&gt; &lt;code text&gt;&lt;extraInfo&gt;', with the exception message
        /// and any non-blank inner message appended in parentheses. The text is added to bugList
        /// only after the internet check passes, so a bug hit while offline can still be sent by a
        /// later call. Example: code 22, extraInfo ' (x.dat)' and ex.Message 'denied' give '22
        /// Problem saving error to log (x.dat) (denied)'.
        /// </summary>
        public static void ReportBug(int code, string extraInfo = "", Exception ex = null, string sTrace = "")
        {
            if (ex != null)
            {
                extraInfo += " (" + ex.Message + ")";
                if (ex.InnerException != null)
                {
                    if (!string.IsNullOrWhiteSpace(ex.InnerException.Message))
                    {
                        extraInfo += " - (" + ex.InnerException.Message + ")";
                    }
                }
            }
            
            // For a folder path ending in a separator, GetDirectoryName returns the folder itself,
            // e.g. 'C:\App\' gives 'C:\App'. Without the trailing separator it returns the parent.
            string path = Path.GetDirectoryName(_dataPath);
            // Only messages that begin with the data folder are shortened, and then every
            // occurrence is removed: 'C:\App\a.xml (C:\App\a.xml locked)' becomes '\a.xml (\a.xml
            // locked)'.
            if (extraInfo.StartsWith(path))
            {
                extraInfo = extraInfo.Replace(path, "");                
            }
            
            // Code texts ending in ': ' expect extraInfo to follow directly, since no separator is
            // inserted. Code 0 maps to an empty text.
            string bug = code + " " + errorCodes[code] + extraInfo;

            if (!bugList.Contains(bug))
            {
                // The log line carries prefix and version. With prefix 'OA' and version '1.2' it
                // reads 'OA 1.2 - 22 Problem saving…', so the same bug from a new version is
                // logged and sent again.
                string loggedError = _prefix + " " + _version + " - " + bug;
                // Entries already in ErrorLog.dat are skipped. Nothing is sent or recorded while
                // InternetAvailability reports no connection.
                if (!logList.Contains(loggedError) && WebUtils.InternetAvailability.IsInternetAvailable())
                {
                    // Recording the bug before sending stops recursion. AddError and GetServiceTag
                    // report their own failures through ReportBug, and a repeat of the same text
                    // then ends at the bugList check.
                    bugList.Add(bug);
                    try
                    {
                        // This sets the protocol for every later ServicePointManager connection in
                        // the process, not only this upload.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        // In the type field, the prefix is joined to the code padded to three
                        // digits: 'OA' and 7 give 'OA007', while 1001 stays 'OA1001'.
                        var formData = new NameValueCollection
                                           {
                                               { "servicetag", GetServiceTag() },
                                               { "executable", _appname },
                                               { "path", path },
                                               { "description", errorCodes[code] + extraInfo },
                                               { "type", _prefix + FillString(code, 3) },
                                               { "version", _version },
                                               { "stacktrace",sTrace }
                                           };

                        if (errorTypes != null && errorTypes.ContainsKey(code))
                        {
                            formData.Add("weight", errorTypes[code].ToString());
                        }

                        // AddError runs once SendReport returns. With BugReportAsync the upload
                        // may still be in progress, so a logged error does not mean the server
                        // received it.
                        SendReport(formData);

                        AddError(loggedError);
                    }
                    catch
                    {
                        // sending internal error fails	(ignore)
                    }
                }
            }
        }

        /// <summary>
        /// Posts formData to the configured server followed by a fixed script path. In async mode
        /// the completion handler disposes the WebClient. In sync mode the reply is decoded as
        /// UTF-8 and written to the console.
        /// </summary>
        private static void SendReport(NameValueCollection formData)
        {
            var wb = new WebClient();
            // The report server is the program's setting BugReportServer (its .exe.config), if set.
            string URI = (ConfigurationManager.AppSettings["BugReportServer"] ?? "https://www.reportserver.example") + "/script/php/db_autobugreport.php";
            try
            {
                if (BugReportAsync)
                {
                    wb.UploadValuesAsync(new Uri(URI), "POST", formData);
                    wb.UploadValuesCompleted += WebClient_UploadValuesCompleted;
                }
                else
                {
                    byte[] response = wb.UploadValues(URI, "POST", formData);
                    string result = Encoding.UTF8.GetString(response);
                    Console.WriteLine(@"BugReport #" + formData.Get("type") + " response: " + result);
                }
            }
            catch (WebException we)
            {
                // A WebException that carries a server reply has its body read here. Other errors,
                // and a WebException without a reply, end the send silently.
                if (we.Response != null)
                {
                    string text;
                    using (StreamReader reader = new StreamReader(we.Response.GetResponseStream()))
                    {
                        text = reader.ReadToEnd();
                    }
                }
            }
            catch
            {
                // do nothing at this point
            }
        }

        /// <summary>
        /// Runs when an async upload ends. Reading e.Result throws if the upload failed or was
        /// cancelled, and the empty catch keeps that exception inside the handler.
        /// </summary>
        private static void WebClient_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            var wb = sender as WebClient;

            if (wb != null)
            {
                // Disposing first frees the client even when reading the result throws.
                wb.Dispose();
            }

            try
            {
                byte[] response = e.Result;
                string result = Encoding.UTF8.GetString(response);
                Console.WriteLine(@"Bugreport response: " + result);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds logList from ErrorLog.dat, one entry per line. When CheckServer is true, or the
        /// file is missing, the list stays empty and earlier logs filter nothing. Init calls this
        /// after setting logPath, and a read failure is reported as code 21.
        /// </summary>
        public static void LoadErrorLog()
        {
            logList = new List<string>();
            if (!CheckServer())
            {
                try
                {
                    if (File.Exists(logPath))
                    {
                        // FileShare.ReadWrite lets the log be read while another process holds it
                        // open for writing.
                        using (FileStream stream = new FileStream(logPath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                string line = reader.ReadLine();
                                while (line != null)
                                {
                                    logList.Add(line);
                                    line = reader.ReadLine();
                                }
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    ReportBug(21, e); // problem loading log
                }
            }
        }

        /// <summary>
        /// Appends error to logList, preceded by a '### &lt;long date&gt; ###' header the first
        /// time that date string is seen. The whole list is then rewritten to ErrorLog.dat from the
        /// start of the file. Nothing happens when CheckServer is true, and the header uses the
        /// current culture's long date format.
        /// </summary>
        private static void AddError(string error)
        {
            if (!CheckServer())
            {
                string datestr = "### " + DateTime.Now.ToLongDateString() + " ###";
                if (!logList.Contains(datestr))
                    logList.Add(datestr);

                try
                {
                    // The error joins logList before the write, so even if saving fails it counts
                    // as logged for the rest of the process.
                    logList.Add(error);
                    // WriteThrough asks the OS to bypass its write cache, so the entry reaches the
                    // disk before the call returns.
                    using (FileStream stream = new FileStream(logPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite, 1024, FileOptions.WriteThrough))
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            foreach (string logitem in logList)
                            {
                                writer.WriteLine(logitem);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // A save failure is reported as code 22 with the log path. Its text differs
                    // from the original bug, so it passes the bugList check once.
                    ReportBug(22, " (" + logPath + ")", e);
                }
            }
        }

        /// <summary>
        /// ServiceTag.txt sits in the current user's local application data folder.
        /// </summary>
        private static string TagPath()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return (Path.Combine(path, "ServiceTag.txt"));

        }

        /// <summary>
        /// Returns the first line of ServiceTag.txt, or '' when the file does not exist. An empty
        /// file gives null, because ReadLine returns null there. Read errors are reported as code
        /// 91 and return ''.
        /// </summary>
        private static string GetServiceTag()
        {
            string servicetag = "";
            try
            {
                if (File.Exists(TagPath()))
                {
                    using (StreamReader reader = new StreamReader(TagPath()))
                    {
                        servicetag = reader.ReadLine();
                        reader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                ReportBug(91, "", e); // problem loading servicetag
            }
            return servicetag;
        }

        /// <summary>
        /// Returns true when logPath contains 'bazinga' (compared in lower case) or '10.10'. A true
        /// result switches off loading and writing ErrorLog.dat, while reports are still sent.
        /// </summary>
        public static bool CheckServer()
        {
            if (logPath == null)
            {
                return false;
            }
            else
            {
                bool isServer = false;
                if (logPath.ToLower().Contains("bazinga"))
                {
                    isServer = true;
                }
                if (logPath.ToLower().Contains("10.10"))
                {
                    isServer = true;
                }

                return isServer;
            }
        }

        /// <summary>
        /// Left-pads num with zeros to length l and never truncates: FillString(7, 3) is '007', and
        /// FillString(1001, 3) is '1001'.
        /// </summary>
        public static string FillString(int num, int l)
        {
            string stnum = num.ToString();

            while (stnum.Length < l)
            {
                stnum = "0" + stnum;
            }

            return stnum;
        }

        /// <summary>
        /// Must run before any ReportBug call, since bugList, errorCodes and logPath are created
        /// only here. Calling it again clears the in-process bug list and reloads the log.
        /// </summary>
        public static void Init(string appname, string prefix, string version, string datapath)
        {
            bugList = new List<string>();
            _appname = appname;
            _prefix = prefix;
            _version = version;
            _dataPath = datapath;

            // Every key must be unique, or the initializer throws ArgumentException and Init
            // fails. Entries are only loosely grouped and not in numeric order, so search the
            // whole table before adding a code.
            errorCodes = new Dictionary<int, string>
                             {
                                 { 0, "" },
                                 { 1, "Activator not found" },
                                 { 2, "Starting Activator failed" },
                                 { 3, "Couldn't get volume serial" },
                                 { 4, "Application not activated: "},
                                 { 5, "Error initializing sound control"},
                                 { 10, "Application failed to start" },
                                 { 11, "Restart after crash failed" },
                                 { 13, "Error starting application: "},
                                 { 21, "Problem loading errorlog" },
                                 { 22, "Problem saving error to log" },
                                 { 51, "Processing keyboard input failed" },
                                 { 91, "Retrieving service tag failed" },
                                 { 99, "Obsolete code error: "},
                                 { 111, "Error converting to boolean: "},
                                 { 121
                                 , "Error converting to int: "},
                                 { 131
                                 , "Error to convert to double: "},
                                 { 181, "Color conversion failed for: "},
                                 { 201, "File not found: "},
                                 { 202, "File loading failed: "},
                                 { 203, "File name is empty: "},
                                 { 205, "File unpacking failed: " },
                                 { 206, "Error loading NotFound image" },
                                 { 211, "Error renaming file: " },
                                 { 221, "Download failed: "},
                                 { 231, "Error saving xml file: "},
                                 { 232, "Error replacing xml file: "},
                                 { 233, "Error saving temporary xml file"},
                                 { 234, "Error reading root node from xml file "},
                                 { 235, "Error saving xml as text file "},
                                 { 236, "Error checking saved xml file"},
                                 { 237, "Error saving backup config file"},
                                 { 238, "Error reading xml string from file "},
                                 { 239, "Error changing name of root node in "},

                                 { 821, "Error loading MenuConfig.xml (probably because of invalid xml) "},
                                 { 822, "Error loading MenuSettings.xml (probably because of invalid xml) "},
                                 { 823, "Error loading MenuSettings_backup.xml (probably because of invalid xml) "},
                                 { 824, "Error loading text from corrupt xml file: "},                                 
                                 { 825, "Error loading MenuConfig.xml backup"},
                                 { 826, "Error creating MenuSettings.xml: "},
                                 { 827, "Error processing MenuSettings"},
                                 { 828, "Error saving MenuSettings"},
                                 { 829, "Error creating temp config file"},
                                 { 830, "Error setting up config structure"},
                                 
                                 { 901
                                 , "Error reading xml file: "},
                                 { 902
                                 , "Error reading xml attribute: "},
                                 { 903
                                 , "Error reading package country"},
                                 { 904
                                 , "Error reading translation for: "},
                                 
                                 { 911, "Error starting TeamViewer"},
                                 { 912, "Error starting Explorer in: "},
                                 
                                 { 921, "Error checking for wifi connection"},
                                 { 922, "Error selecting wifi connection"},
                                 { 923, "Error connecting to access point: "},
                                 { 924, "Error resolving authentication request: "},
                                 
                                 { 931, "Error updating audio settings"},
                                 { 932, "Error reading master volume (probably because there is no audio device) "},
                                 { 933, "Error connection to audio (probably because there is no audio device) "},
                                 { 934, "Error setting master volume (probably because there is no audio device) "},

                                 { 31, "Error checking config file after crash"},
                                 { 41, "Error ending process after crash"},
                                 { 61, "Error reading registry key: "},
                                 { 62, "Error writing registry key: "},
                                 { 63, "Error deleting registry key: "},
                                 { 64, "Error counting registry sub keys: "},
                                 { 204, "Error loading resource: "},
                                 { 208, "Image path has no extension: "},
                                 { 209, "Image file not found: "},
                                 { 611, "Error animating close button"},
                                 { 801, "Error downloading image: "},
                                 { 802, "Error reading tag file"},
                                 { 803, "Error reading doc media file: "},
                                 { 804, "Error removing flip item template parts"},
                                 { 806, "Error checking executable version"},
                                 { 807, "Error parsing latest version: "},
                                 { 808, "Error reading settings.dat"},
                                 { 811, "Error writing input to config"},
                                 { 812, "Config file not found: "},
                                 { 813, "Config path rewritten: "},
                                 { 841, "Error removing tile template parts"},
                                 { 842, "Error moving tile to top"},
                                 { 843, "Error moving tile to bottom"},
                                 { 844, "Error passing touch to tile"},
                                 { 845, "Error passing mouse to tile"},
                                 { 846, "Item is not a tile"},
                                 { 847, "Error reading image size: "},

                                 // IxnoDex
                                 { 6, "Sending package data failed: " },
                                 { 7, "Licence server returned no key: " },
                                 { 8, "Licence server request failed: " },
                                 { 9, "Licence server not reached, no internet: " },
                                 { 14, "Loading embedded assembly failed: " },
                                 { 15, "Installing default font failed: " },
                                 { 25, "Writing app log failed: " },
                                 { 27, "Writing activation log failed: " },
                                 { 42, "Reading system info failed" },
                                 { 92, "Writing service tag failed" },
                                 { 93, "Showing service tag failed: " },
                                 { 191, "Reading last update time failed: " },
                                 { 212, "File is locked: " },
                                 { 213, "Closing locking process failed: " },
                                 { 214, "Checking locking process failed: " },
                                 { 216, "Directory for xml file not found: " },
                                 { 242, "Loading stats file failed: " },
                                 { 245, "Send stats failed: " },
                                 { 246, "Loading stats failed: " },
                                 { 247, "Setting app start time failed" },
                                 { 248, "Creating daily stats failed: " },
                                 { 249, "Repairing stats file failed: " },
                                 { 251, "Deleting stats file failed: " },
                                 { 252, "Stats server returned an error: " },
                                 { 253, "Reading stats server reply failed" },
                                 { 254, "Deleting invalid stats file failed: " },
                                 { 255, "Invalid stats files not deleted: " },
                                 { 256, "Moving old stats file failed" },
                                 { 261, "App config not activated: " },
                                 { 281, "Exporting resource failed: " },
                                 { 282, "Reading mime type failed: " },
                                 { 283, "Invalid path: " },
                                 { 302, "Font weight conversion failed for: " },
                                 { 303, "Font weight conversion failed for: " },
                                 { 311, "Translation failed for: " },
                                 { 321, "Stopping idle animation failed: " },
                                 { 322, "Clearing app canvas failed: " },
                                 { 323, "Counting visible apps failed: " },
                                 { 324, "Shuffling apps failed: " },
                                 { 325, "Sorting apps failed" },
                                 { 326, "Creating app layout failed" },
                                 { 327, "Loading layout images failed" },
                                 { 331, "Adding stop logo failed: " },
                                 { 332, "Placing layout item failed: " },
                                 { 333, "Initializing menu button failed: " },
                                 { 334, "Showing version info failed" },
                                 { 335, "Showing logos failed: " },
                                 { 336, "Mirroring images failed: " },
                                 { 337, "Showing date info failed: " },
                                 { 338, "Reading menu name failed: " },
                                 { 401, "Sending form to AppMaker failed: " },
                                 { 402, "Initializing AppMaker data failed" },
                                 { 403, "Loading AppMaker xml failed: " },
                                 { 404, "Reading AppMaker reply failed: " },
                                 { 406, "Loading AppMaker data failed: " },
                                 { 411, "Reading AppMaker app list failed: " },
                                 { 412, "Xml validation error: " },
                                 { 421, "Creating app folders failed: " },
                                 { 422, "Reading extra files failed: " },
                                 { 423, "Creating extra files folder failed: " },
                                 { 424, "Copying extra file failed: " },
                                 { 425, "Deleting extra files list failed: " },
                                 { 426, "Removing app data failed: " },
                                 { 431, "Invalid content file url: " },
                                 { 432, "Downloading content file failed: " },
                                 { 433, "Saving content file failed: " },
                                 { 434, "Loading default app icon failed: " },
                                 { 441, "Creating new app config failed" },
                                 { 601, "Rotating control failed" },
                                 { 805, "Reading app attribute failed: " },
                                 { 809, "Renaming app failed: " },
                                 { 810, "Swapping apps failed: " },
                                 { 814, "Unpacking exe failed" },
                                 { 818, "Setting app on top in settings.dat failed: " },
                                 { 819, "Setting app on top in settings failed: " },
                                 { 831, "Checking for empty config failed: " },
                                 { 832, "Reading activation key failed: " },
                                 { 833, "Activating app config failed: " },
                                 { 834, "Activating update failed: " },
                                 { 852, "Removing app failed: " },
                                 { 853, "Restoring app failed: " },
                                 { 854, "Moving app to tmp failed: " },
                                 { 855, "Saving removed app failed: " },
                                 { 856, "Removing app from app list failed: " },
                                 { 857, "Adding app to app list failed: " },
                                 { 864, "Starting program failed: " },
                                 { 865, "Stopping window handler failed" },
                                 { 871, "Loading app config failed: " },
                                 { 872, "Installing app failed: " },
                                 { 876, "Cropping image failed: " },
                                 { 877, "Saving png failed" },
                                 { 880, "Closing on-screen keyboard failed: " },
                                 { 881, "Starting content download failed" },
                                 { 883, "Reading app config failed" },
                                 { 886, "Adding view icon failed: " },
                                 { 888, "Replacing view failed: " },
                                 { 890, "Converting to bitmap image failed" },
                                 { 893, "Checking web environment failed" },
                                 { 894, "Installing WebView runtime failed: " },
                                 { 895, "Starting runtime installer failed: " },
                                 { 896, "Checking menu version failed: " },
                                 { 897, "Dimming the menu failed" },
                                 { 898, "Processing key failed: " },
                                 { 899, "Processing PIN code failed: " },
                                 { 910, "Sending update check failed" },
                                 { 913, "Reading update login data failed" },
                                 { 915, "Reading xml value failed" },
                                 { 916, "Decrypting text failed" },
                                 { 917, "Checking internet for update failed" },
                                 { 918, "Checking for update failed" },
                                 { 941, "Starting monitor failed" },
                                 { 942, "Reading monitor signal failed: " },
                                 { 943, "Writing monitor signal failed: " },
                                 { 944, "Exporting monitor failed: " },
                                 { 945, "Stopping monitor failed" },
                                 { 951, "Starting shell failed" },
                                 { 952, "Showing shell failed" },
                                 { 953, "Stopping shell failed: " },
                                 { 962, "Setting volume failed: " },
                                 { 963, "Hiding volume failed" },
                                 { 964, "Saving volume failed" },
                                 { 965, "Changing volume failed" },
                                 { 968, "Hiding volume slider failed" },
                                 { 971, "Returning idle item failed" },
                                 { 972, "Moving idle item failed" },
                                 { 973, "Starting grow animation failed" },
                                 { 974, "Finding idle item failed: " },
                                 { 985, "Starting background app failed: " },
                                 { 986, "Showing background app failed: " },
                                 { 991, "Reading licence data failed: " },
                                 { 992, "Decoding licence from registry failed: " },
                                 { 993, "Licence invalid: " },
                                 { 994, "Showing licence message failed" },
                                 { 995, "Licence check: " },
                                 { 999, "Removing pre-licence content failed: " },
                                 { 1001, "Unhandled exception in the menu window: " }
                             };

            // logPath must be set before LoadErrorLog, because both LoadErrorLog and CheckServer
            // read it.
            logPath = Path.Combine(_dataPath, "ErrorLog.dat");
            LoadErrorLog();
        }
    }
}

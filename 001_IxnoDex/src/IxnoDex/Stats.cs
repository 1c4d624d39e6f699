/*
 * Keeps per-application usage counters (plays, time played, shorts) as attributes on Application
 * elements under a Stats root in an XML file, and can post the whole document to a stats server.
 * The constructor loads the file. If the XML is corrupt, it first tries to salvage it by cutting
 * after the closing Stats tag, and otherwise backs it up or deletes it and creates a fresh
 * document. Daily instances first start a one-time background sweep of stats*.xml files in the
 * same folder. The counter accessors go through GetItem, which adds a missing Application element.
 * Changes reach disk only through SaveStats, and SendStats uploads asynchronously, with a
 * completion handler that may delete the file.
 */
using System;
using System.Net;
using System.Xml;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Obraro;
using static Obraro.WebUtils;

namespace IxnoDex
{
    public class Stats
    {
        /// <summary>
        /// In-memory document; replaced wholesale by CreateStats, and refilled in place by
        /// FixStats.
        /// </summary>
        XmlDocument _doc;
        /// <summary>
        /// menuPath is the grandparent folder of the stats file, and its last segment is posted as
        /// "map"; it is set only when the file was opened with a nonzero length.
        /// </summary>
        readonly string _fPath, menuPath;
        readonly bool _doSendStats, _isDaily;
        /// <summary>
        /// isNew is set by CreateStats and makes SendStats skip the upload, so a freshly created
        /// document is not posted by this instance; _doDelete carries SendStats' argument to the
        /// completion handler, which sees the value of the latest call.
        /// </summary>
        bool _doDelete, isNew = false;
        XmlElement xeRoot;
        WebClient wbStats;
        /// <summary>
        /// Static, so the folder sweep is scheduled at most once per process, by the first daily
        /// instance whose stats file exists and is non-empty.
        /// </summary>
        static List<string> statsList;

        readonly string ndRoot = "Stats";
        readonly string ndApplication = "Application";

        readonly string attDate = "Date";
        readonly string attTime = "Time";
        readonly string attMenuVersion = "MenuVersion";
        readonly string attPackageVersion = "PackageVersion";
        readonly string attPackageID = "PackageID";
        readonly string attPackageCountry = "PackageCountry";
        readonly string attLanguage = "Language";
        readonly string attName = "Name";
        readonly string attPlays = "Plays";
        readonly string attTimePlayed = "TimePlayed";
        readonly string attShorts = "Shorts";

        /// <summary>
        /// Shared by all instances, so load failures are reported only for the first two in a
        /// process.
        /// </summary>
        static int StatsLoadErrorCount = 0;

        public Stats(string fPath, bool doSendStats, bool isDaily = false)
        {
            string curDescription = "";
            _fPath = fPath;
            _doSendStats = doSendStats;
            _isDaily = isDaily;

            // A missing or zero-length file goes straight to CreateStats.
            if (File.Exists(_fPath) && Utils.FileSize(_fPath) > 0)
            {
                // The sweep is started before the load and runs in parallel with it.
                if (_isDaily)
                    CleanupStats();

                _doc = new XmlDocument();
                try
                {
                    curDescription = "Loading xml from: " + _fPath;

                    // Read-only access with FileShare.Read.
                    using (Stream sDoc = new FileStream(fPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        if (sDoc.Length > 0)
                        { 
                            try
                            {
                                // Throws on malformed XML, which leads to the salvage path below.
                                _doc.Load(sDoc);
                            }
                            catch (Exception ee)
                            {
                                // File corrupt
                                sDoc.Close();
                                // FixStats reopens the file by path, which is why the stream is
                                // closed first; it returns "ok" after loading a salvaged copy into
                                // _doc, or the raw file text otherwise.
                                string bErr = FixStats();
                                if (bErr != "ok")
                                {
                                    // stats file is broken and can be deleted --> delete it and start fresh
                                    string delRes = "File still exists";
                                    // Raw text that is blank means the file held nothing usable,
                                    // so it is deleted; non-blank unfixable text is left for
                                    // CreateStats to back up.
                                    if (string.IsNullOrWhiteSpace(bErr))
                                    {
                                        // File can't be fixed --> delete it
                                        if (DeleteStatsFile(fPath))
                                            delRes = "File deleted";
                                    }
                                    StatsLoadErrorCount++;
                                    if (StatsLoadErrorCount < 3)
                                        BugReporter.ReportBug(242, " (" + curDescription + " - ### xml: " + bErr + "[" + delRes + "] - " + ee.Message + ")");
                                    // CreateStats renames the broken file to a numbered backup
                                    // (for short names), then writes an empty document.
                                    CreateStats();
                                }
                            }
                            finally
                            {
                                // The finally block runs after a normal load, a successful salvage
                                // or a re-creation. For a file at A/B/stats.xml, menuPath becomes
                                // A and "A" is sent as the map.
                                curDescription = "Getting path to menu";
                                menuPath = Path.GetDirectoryName(fPath);
                                menuPath = Path.GetDirectoryName(menuPath);

                                curDescription = "Reading xml";
                                xeRoot = (XmlElement)_doc.SelectSingleNode(ndRoot);

                                curDescription = "Sending stats";
                                // After a re-creation isNew is true, so this call posts nothing.
                                if (_doSendStats)
                                    SendStats();
                            }
                        }
                        else
                            CreateStats();
                    }
                }
                catch (Exception ee)
                {
                    StatsLoadErrorCount++;
                    if (StatsLoadErrorCount < 3)
                        BugReporter.ReportBug(242, " (" + curDescription + " - " + ee.Message + ")");

                    CreateStats();
                }
            }
            else
            {
                CreateStats();
            }
        }

        /// <summary>
        /// Returns false instead of throwing, and reports the exception together with the path.
        /// </summary>
        bool DeleteStatsFile(string fPath)
        {
            try
            {
                return Utils.DeleteFile(fPath);
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(251, fPath, e);
                return false;
            }
        }

        /// <summary>
        /// Salvages a file that has trailing data after the root, by keeping the text up to the end
        /// of the first "&lt;/Stats&gt;" (8 characters). For "&lt;Stats&gt;&lt;/Stats&gt;junk",
        /// IndexOf is 7, endTag is 15, and "&lt;Stats&gt;&lt;/Stats&gt;" is loaded. It needs _doc
        /// to be non-null.
        /// </summary>
        public string FixStats()
        {
            string statsTxt = "";
            using (StreamReader sr = new StreamReader(_fPath))
            {
                statsTxt = sr.ReadToEnd();
                int endTag = statsTxt.IndexOf("</Stats>") + 8;
                string statsTxtSave = statsTxt.Substring(0, endTag);
                // A blank prefix falls back to parsing the whole text.
                if (string.IsNullOrWhiteSpace(statsTxtSave))
                    statsTxtSave = statsTxt;
                if (!string.IsNullOrWhiteSpace(statsTxtSave))
                {
                    try
                    {
                        _doc.LoadXml(statsTxtSave);
                        return "ok";
                    }
                    catch (Exception ee)
                    {
                        BugReporter.ReportBug(249, statsTxtSave, ee);
                    }
                }
            }
            // Reached when parsing fails or the text is blank; the caller treats any value other
            // than "ok" as failure.
            return statsTxt;
        }

        /// <summary>
        /// Moves the current file aside under the first free numbered name and deletes the
        /// original, but only for base names of at most 13 characters.
        /// </summary>
        public void CreateStatsBackup()
        {
            string fName = Path.GetFileNameWithoutExtension(_fPath);
            // Keeps backups of backups from growing without limit. "stats20201010" (13 characters)
            // is still backed up, but its backup "stats202010100" (14 characters) is not.
            if (fName.Length <= 13)
            {
                if (File.Exists(_fPath))
                {
                    // Create a new versioned filename
                    string saveDir = Path.GetDirectoryName(_fPath);
                    string saveFile = Path.GetFileNameWithoutExtension(_fPath);
                    saveFile = Path.Combine(saveDir, saveFile);

                    int cver = 0;
                    // For "stats", if stats0.xml and stats1.xml exist, cver stops at 2 and the
                    // copy is stats2.xml; the backup always gets a .xml extension.
                    while (File.Exists(saveFile + cver + ".xml"))
                    {
                        cver++;
                    }

                    File.Copy(_fPath, saveFile + cver + ".xml");
                    Utils.DeleteFile(_fPath);
                }
            }
        }

        /// <summary>
        /// Order matters here: the old file is moved away before the new empty document is saved
        /// over the same path. Exceptions are reported and swallowed.
        /// </summary>
        public void CreateStats()
        {
            CreateStatsBackup();
            //Create xml nodes
            try
            {
                _doc = new XmlDocument();
                XmlNode header = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                _doc.AppendChild(header);
                XmlNode node = _doc.CreateElement("Stats");
                _doc.AppendChild(node);
                isNew = true;
                // xeRoot must be set before any root property, such as StatsDate, is used.
                xeRoot = (XmlElement)_doc.SelectSingleNode(ndRoot);
                SaveStats();
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(248, e);
            }
        }

        public void SaveStats()
        {
            // Writes the document only when BugReporter.CheckServer() returns false.
            if (!BugReporter.CheckServer())
                Utils.SaveXML(_doc, _fPath);
        }

        /// <summary>
        /// Lists the stats*.xml files next to the stats file and deletes the ones IsValidStat
        /// rejects on a BackgroundWorker thread, so the constructor does not wait.
        /// </summary>
        void CleanupStats()
        {
            if (statsList == null)
            {
                statsList = new List<string>();
                string mPath = Path.GetDirectoryName(_fPath);

                DirectoryInfo dInfo = new DirectoryInfo(mPath);
                var files = dInfo.GetFiles("stats*.xml");
                foreach (FileInfo file in files)
                { 
                    statsList.Add(file.FullName);
                }

                if (statsList.Count > 0)
                {
                    var myBackGroundTask = new BackgroundWorker();
                    myBackGroundTask.DoWork += StatsCleaner_DoWork;
                    myBackGroundTask.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Rejects names longer than 13 characters and names with more than five 0 or 1 digits,
        /// except that a name ending in "_sent" is always valid.
        /// </summary>
        public bool IsValidStat(string sPath)
        {
            bool isValid;
            string fName = Path.GetFileNameWithoutExtension(sPath);

            // The date of a daily file, as in "stats20201010", holds no backup counter, so its
            // 0s and 1s are not counted.
            string fCounted = fName;
            // Substring(5, 8) is safe because the length is at least 13. "stats20201010" becomes
            // "stats", which has no 0 or 1 digits, so it is valid.
            if (fName.Length >= 13 && DateTime.TryParseExact(fName.Substring(5, 8), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out _))
                fCounted = fName.Remove(5, 8);
            string fCut = fCounted.Replace("0", "");
            fCut = fCut.Replace("1", "");

            // "stats0100001" has seven 0/1 digits and is rejected; "stats202010100" is rejected
            // for length 14.
            if (fCounted.Length - fCut.Length > 5 || fName.Length > 13)
                isValid = false;
            else
                isValid = true;

            if (fName.EndsWith("_sent"))
                isValid = true;

            return isValid;
        }

        /// <summary>
        /// Runs on the worker thread. Only the first failed deletion is reported with its path,
        /// followed by one report of the total failure count.
        /// </summary>
        void StatsCleaner_DoWork(object sender, DoWorkEventArgs e)
        {
            int errCnt = 0;
            foreach (var sPath in statsList)
            {
                if (!IsValidStat(sPath))
                {
                    try
                    {
                        Utils.DeleteFile(sPath);
                    }
                    catch (Exception ee)
                    {
                        if (errCnt == 0)
                        {
                            BugReporter.ReportBug(254, sPath, ee);
                        }
                        errCnt++;
                    }
                }
            }
            if (errCnt > 0)
            {
                BugReporter.ReportBug(255, errCnt.ToString());
            }
        }

        /// <summary>
        /// Posts the service tag, the whole document XML, the menu folder name and a date, but only
        /// for an existing, non-new document with a valid service tag and an available internet
        /// connection. The upload is asynchronous and the method returns before it finishes.
        /// </summary>
        public void SendStats(bool doDelete = false)
        {
            if (_doc == null)
                BugReporter.ReportBug(245, "Empty stats file");
            else
            { 
                try
                {
                    Utils.StartupStatus = "Sending stats";
                    string servicetag = Main.ServiceTag;

                    // Re-read here because _doc may have been replaced since the constructor ran.
                    xeRoot = (XmlElement)_doc.SelectSingleNode(ndRoot);
                    if (!isNew && Main.ValidServiceTag() && InternetAvailability.IsInternetAvailable())
                    {
                        try
                        {
                            //set up a wbStats
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                            string url = Utils.ServerUrl("https://stats.example/script/php/db_setstats.php");
                            if (_isDaily)
                                url = Utils.ServerUrl("https://stats.example/script/php/db_setdailystats.php");

                            wbStats = new WebClient();
                            NameValueCollection vals = new NameValueCollection
                            {
                                { "servicetag", Main.ServiceTag },
                                { "data", _doc.OuterXml },
                                { "map", Path.GetFileName(menuPath) }
                            };
                            // Uses the root's Date attribute, or Utils.GetDate() when that
                            // attribute is blank or missing.
                            string statsDate = StatsDate;
                            if (string.IsNullOrWhiteSpace(statsDate))
                                statsDate = Utils.GetDate();
                            vals["date"] = statsDate;

                            _doDelete = doDelete;
                            // When the response arrives, the handler decides whether to delete the
                            // file, based on _doDelete.
                            wbStats.UploadValuesCompleted += WbStats_UploadValuesCompleted;
                            Uri uri = new Uri(url);
                            wbStats.UploadValuesAsync(uri, "POST", vals);
                        }
                        catch (WebException e)
                        {
                            BugReporter.ReportBug(245, _fPath + " - " + xeRoot.InnerXml.Length.ToString(), e);
                        }
                        catch (Exception e)
                        {
                            BugReporter.ReportBug(245, _fPath + " - " + xeRoot.InnerXml.Length.ToString(), e);
                        }
                    }
                }
                catch (Exception e)
                {
                    BugReporter.ReportBug(245, "- Failed check - ", e);
                }
            }
        }

        /// <summary>
        /// Treats a body that starts with "succes" or "created" (in any case) as accepted, and only
        /// then deletes the file if a delete was requested. Any other body is reported, or just
        /// "Script returned" when it looks like an HTML script or challenge page; an empty body
        /// does nothing.
        /// </summary>
        private void WbStats_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            try
            {
                Utils.StartupStatus = "Processing response on sending stats";
                // The method returns here on a transport error, so e.Result is only read when no
                // error was set.
                if (e != null && e.Error != null)
                {
                    BugReporter.ReportBug(245, e.Error);
                    return;
                }
                byte[] result = e.Result;
                if (result.Length != 0)
                {
                    string sResult = System.Text.Encoding.UTF8.GetString(result);

                    string succesResult = "succes";
                    string createdResult = "created";
                    if (!sResult.ToLower().StartsWith(succesResult) && !sResult.ToLower().StartsWith(createdResult))
                    {
                        string scriptResult = "<!--script";
                        string onGuardResult = "challengeString";
                        if (sResult.Contains(scriptResult) || sResult.Contains(onGuardResult))
                            BugReporter.ReportBug(252, "Script returned");
                        else
                            BugReporter.ReportBug(252, " (" + sResult + ")");
                    }
                    else if (_doDelete)
                        Utils.DeleteFile(_fPath);
                }
            }
            catch (WebException ee)
            {
                // Tries to read the server's error body for the report; a failure while reading it
                // is reported separately.
                string response = "unable to read response";
                try
                {
                    using (StreamReader sr = new StreamReader(ee.Response.GetResponseStream()))
                    {
                        response = sr.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(253, ex);
                }
                BugReporter.ReportBug(245, " - Response: " + response, ee);
            }
            catch (Exception ee)
            {
                BugReporter.ReportBug(245, " - Response: " + e.Result.ToString(), ee);
            }
        }

        /// <summary>
        /// Appends a new Application element named itemName to the document root without checking
        /// for an existing one; GetItem does that check.
        /// </summary>
        public XmlElement AddItem(string itemName)
        {
            XmlElement newXmlElement = _doc.CreateElement(ndApplication);
            _doc.DocumentElement.AppendChild(newXmlElement);
            newXmlElement.SetAttribute(attName, itemName);
            return newXmlElement;
        }

        /// <summary>
        /// Finds the first Application element under Stats whose Name equals itemName, and adds one
        /// when none matches, so even reads add elements.
        /// </summary>
        private XmlElement GetItem(string itemName)
        {
            string wItemName = itemName;
            // XPath literals cannot escape quotes. A name containing both quote kinds, such as
            // a'b"c, becomes concat('a', "'", 'b"c').
            if (wItemName.Contains("'") && wItemName.Contains("\""))
            {
                wItemName = "concat('" + wItemName.Replace("'", "', \"'\", '") + "')";
            }
            else if (wItemName.Contains("'"))
            {
                // For a name like Bob's, double quotes give "Bob's".
                wItemName = "\"" + wItemName + "\"";
            }
            else
            {
                wItemName = "'" + wItemName + "'";
            }

            string statName = ndRoot + "//" + ndApplication + "[@" + attName + "=" + wItemName + "]";
            XmlNodeList statNameList = _doc.SelectNodes(statName);
            XmlElement curElement = (XmlElement)statNameList[0];

            //If there is no node, add it
            if (curElement == null)
                curElement = AddItem(itemName);

            return curElement;
        }
        private string GetString(string itemName, string attName)
        {
            XmlElement curElement = GetItem(itemName);

            // GetItem never returns null, so a missing attribute reaches GetAttribute and comes
            // back as an empty string.
            if (curElement == null)
                return "";
            else
                return curElement.GetAttribute(attName);
        }
        private void SetString(string itemName, string attName, string value)
        {
            XmlElement curElement = GetItem(itemName);
            curElement.SetAttribute(attName, value);
        }
        /// <summary>
        /// Blank, missing or non-numeric values read as 0.
        /// </summary>
        public int GetInt(string itemName, string attName)
        {
            string curValue = GetString(itemName, attName);

            if (string.IsNullOrWhiteSpace(curValue))
                return 0;

            try
            {
                if (int.TryParse(curValue, out int curIntValue))
                {
                    return curIntValue;
                }
                else
                    return 0;
            }
            catch
            {
                BugReporter.ReportBug(121, curValue + " (in Stats)");
                return 0;
            }
        }

        /// <summary>
        /// Each counter is read as an integer and stored as value.ToString() in an attribute of the
        /// item's Application element.
        /// </summary>
        public int GetPlays(string itemName)
        {
            return GetInt(itemName, attPlays);
        }
        public void SetPlays(string itemName, int value)
        {
            SetString(itemName, attPlays, value.ToString());
        }
        public int GetTimePlayed(string itemName)
        {
            return GetInt(itemName, attTimePlayed);
        }
        public void SetTimePlayed(string itemName, int value)
        {
            SetString(itemName, attTimePlayed, value.ToString());
        }
        public int GetShorts(string itemName)
        {
            return GetInt(itemName, attShorts);
        }
        public void SetShorts(string itemName, int value)
        {
            SetString(itemName, attShorts, value.ToString());
        }

        /// <summary>
        /// Root Date attribute; SendStats posts it as "date" and falls back to the current date
        /// when it is blank.
        /// </summary>
        private string StatsDate
        {
            get { return xeRoot.GetAttribute(attDate); }
            set { xeRoot.SetAttribute(attDate, value); }
        }

        private string StatsTime
        {
            get { return xeRoot.GetAttribute(attTime); }
            set { xeRoot.SetAttribute(attTime, value); }
        }

        /// <summary>
        /// These root attributes read as an empty string when absent; they all need xeRoot to be
        /// set.
        /// </summary>
        public string MenuVersion
        {
            get { return xeRoot.GetAttribute(attMenuVersion); }
            set { xeRoot.SetAttribute(attMenuVersion, value); }
        }

        public string PackageVersion
        {
            get { return xeRoot.GetAttribute(attPackageVersion); }
            set { xeRoot.SetAttribute(attPackageVersion, value); }
        }

        public string PackageID
        {
            get { return xeRoot.GetAttribute(attPackageID); }
            set { xeRoot.SetAttribute(attPackageID, value); }
        }

        public string PackageCountry
        {
            get { return xeRoot.GetAttribute(attPackageCountry); }
            set { xeRoot.SetAttribute(attPackageCountry, value); }
        }

        public string Language
        {
            get { return xeRoot.GetAttribute(attLanguage); }
            set { xeRoot.SetAttribute(attLanguage, value); }
        }
    }
}

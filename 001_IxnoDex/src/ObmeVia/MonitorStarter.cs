/*
 * Decides from the command line how to start a companion monitor executable, and extracts that
 * executable from this assembly's embedded resources when it has to. Start checks its cases in a
 * fixed order: a nomonitor flag, a restart request, a missing monitor file, a monitor that is
 * already running, a monitor whose version is too low, and otherwise a plain start. Extraction is
 * handed to a caller-supplied function. DoExtractMonitor has the matching signature: it writes
 * obmevia.exe and monitorconfig.xml side by side and stamps the monitor's version into the config.
 * That version is read by loading the exe in a temporary AppDomain. Every step logs to
 * MonitorStarter.txt beside this exe, and all state is held in static fields that last for the
 * life of the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace ObmeVia
{
    public class MonitorStarter
    {
        /// <summary>
        /// Also used as the minimum monitor version, through cMonitorThresholdVersion.
        /// </summary>
        public const string Versie = "5.5.2";

        #region [++] Public Command Line Commands ++

        public const string cmdIsTesting = "istesting";
        public const string cmdNoBlocker = "noblocker";
        /// <summary>
        /// Name of a system-wide event, so separate processes that use this name share one signal;
        /// StartInstalling sets it.
        /// </summary>
        public const string cStartInstallWaitHandle = "StartInstallWaitHandle";
        /// <summary>
        /// Added to the argument list in both plain-start paths, Start case 6 and
        /// ExtractAndStartMonitor.
        /// </summary>
        public static string cmdCheckUpdates = "checkupdates";
        /// <summary>
        /// IsMonitorHerstart matches this by case-sensitive StartsWith, so "monitorstatus:X"
        /// counts. args[1] then gives the folder holding version.xml, and args[2] gives the monitor
        /// exe path if that file exists.
        /// </summary>
        public static string cmdMonitorStatus = "monitorstatus"; //The format of monitorstatus is: <cmdMonitorStatus:X> <Folder> <MonitorExePad>
        public static string cmdNoMonitor = "nomonitor";
        public static string cmdLogMonitorStarter = "logmonitorstarter";

        /// <summary>
        /// IsMonitorVersionTooLow compares against this value, so "5.5.1" or "5.4.10" counts as too
        /// low, while "5.5.2" and above do not.
        /// </summary>
        private static string cMonitorThresholdVersion = Versie; //Versie 4.7.9396 (en lager) heeft een smal venster voor de update. Daarom proberen we te updaten naar de nieuwste versie als de versie kleiner (4.7.10061 bijvoorbeeld) dan deze waarde is.

        #endregion

        #region [++] Paden ++

        /// <summary>
        /// Relative to GetExeDir. Extraction always writes here, and IsTest treats any other
        /// monitor path as a test setup.
        /// </summary>
        private static string cProdPadMonitor = @"data\obmevia.exe";
        /// <summary>
        /// Fallback checked by GetMonitorExePad only when the data path has no file.
        /// </summary>
        private static string cTestPadMonitor = @"obmevia.exe";
        private static string cFileNameMonitorConfig = "monitorconfig.xml";
        /// <summary>
        /// Combined either with the exe folder or with a folder passed to GetUpdateSignalPath.
        /// </summary>
        public static string cFileNameInstallSignal = @"data\waiting-for-install.txt"; //Wordt gedefinieerd in algemeen, maar die is niet bruikbaar zonder WPF referentie in deze exe

        /// <summary>
        /// Matched by suffix against manifest resource names in GetEmbeddedResourceName, not used
        /// as a file path.
        /// </summary>
        private static string cInternalNameMonitor = "obmevia.exe";
        private static string cInternalNameMonitorConfig = "monitorconfig.xml";
        /// <summary>
        /// Resolved by GetVersionFilePad to either the restart folder from args[1] or the exe
        /// folder.
        /// </summary>
        private static string cVersionFileName = "version.xml";


        #endregion

        #region [++] Xml node en attribute names (gedupliceerd met constanten uit algemeen) ++

        /// <summary>
        /// IsForceUpdate treats a missing element as forced, and ActChangePriority creates it when
        /// it is missing.
        /// </summary>
        private static string ndForceUpdate = "forceUpdate"; //xml element containing info if forced update is required
        private static string atMenuVersion = "menuVersion"; //xml attribute containing menu version with which forceUpdate element was made
        private static string ndMonitorVersion = "monitorVersion";

        #endregion

        #region [++] Logging ++

        /// <summary>
        /// Start sets this before anything else, and LogDebugRegel writes nothing while it is
        /// false.
        /// </summary>
        static bool VlagLogMonitorStarter = false; //Wordt geset als in de commandline de commandstring "logmonitorstarter" wordt aangetroffen
        private static string cLogFileName = "MonitorStarter.txt";
        /// <summary>
        /// Stays false until the first log write in this process; that first entry alone gets the
        /// separator and timestamp header.
        /// </summary>
        private static bool IsLogOpen = false;

        #endregion

        #region [+] StartSwitcher logica ++

        #region [++] Public StartFuncties ++

        /// <summary>
        /// Start vanuit eengegeven context de monitor met de gegeven cmdLineArgs. Eerst wordt aan de hand van de argumenten bepaald of de monitor geactiveerd moet worden of een update gemaakt moet worden.
        /// </summary>
        /// <param name="args">Cmdline arguments die moeten meegegeven worden als de monitor wordt gestart.</param>
        /// <param name="replaceMonitorFunc">Functie die oude monitor vervangt door nieuwe monitor</param>
        public static bool Start(string[] args, Func<string, bool> replaceMonitorFunc)
        {
            // Every branch, including the caught-exception path, leaves this true; ReStartMonitor
            // also returns true unconditionally.
            bool vlRetVal = true;
            try
            {
                // Must come first so the debug lines in the branches below are written or
                // suppressed consistently.
                VlagLogMonitorStarter = IsLogMonitorStarter(args);

                // Gives an empty string when neither args[2], data\obmevia.exe nor obmevia.exe
                // exists, and that empty string sends control to case 3.
                string monitorExePad = GetMonitorExePad(args);

                // Checked first, so nomonitor wins even when a restart request or a missing
                // monitor would otherwise apply.
                if (IsNoMonitor(args))
                {
                    LogDebugRegel("Start", "Case 1", args);
                    vlRetVal = true;          //case 1 niet starten
                }
                else if (IsMonitorHerstart(args))
                {
                    LogDebugRegel("Start", "Case 2: Menu wordt herstart door installer. Actie: herstart monitor. ", args);
                    // The original arguments, monitorstatus prefix included, are forwarded
                    // unchanged to the monitor.
                    vlRetVal = ReStartMonitor(args);
                }
                else if (!IsExistingFile(monitorExePad))
                {
                    // Extraction always targets data\obmevia.exe under the exe folder, whatever
                    // path was resolved above.
                    LogDebugRegel("Start", "Case 3: Monitor niet gevonden op filesystem. Actie: uitpakken.", args);
                    ExtractAndStartMonitor(replaceMonitorFunc, args);
                    vlRetVal = true;
                }
                else if (IsMonitorActief(monitorExePad))
                {
                    // Detection is by process name only, so any running process named obmevia
                    // stops the start.
                    LogDebugRegel("Start", "Case 4: Monitor is reeds actief. Actie: doe niets.", args);
                    vlRetVal = true;          //case 4 niet nogmaals starten
                }
                else if (IsMonitorVersionTooLow(monitorExePad))
                {
                    // Also reached when the version cannot be read at all, because
                    // IsMonitorVersionTooLow returns true in that case.
                    LogDebugRegel("Start", "Case 5: Monitor heeft een versie kleiner dan " + cMonitorThresholdVersion + " Actie: pak uit en herstart.", args);
                    ExtractAndStartMonitor(replaceMonitorFunc, args);   //Een oude monitor wordt zonodig automatisch door onze extractfunctie vervangen door een nieuwe monitor
                    vlRetVal = true;
                }
                else
                {
                    LogDebugRegel("Start", "Case 6: Default situatie. Actie: start monitor.", args);
                    //Update niet vanuit hier aanbieden - monitor gaat dit op een eigen manier uitvoeren.
                    List<string> lPars = new List<string>();
                    lPars.Add(cmdCheckUpdates);
                    // A monitor path other than data\obmevia.exe counts as a test setup and
                    // gets istesting.
                    if (IsTest(monitorExePad))
                    {
                        lPars.Add(cmdIsTesting);
                    }
                    if (IsNoBlocker(args))
                    {
                        lPars.Add(cmdNoBlocker);
                    }
                    if (IsLogMonitorStarter(args))
                    {
                        lPars.Add(cmdLogMonitorStarter);
                    }
                    // Example: for a test monitor started with noblocker, the command line becomes
                    // "checkupdates istesting noblocker".
                    StartProcess(monitorExePad, lPars.ToArray());
                    vlRetVal = true;
                }

            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging, so the caller still receives true.
                LogError(ex, "Unexpected error trapped in method Start.");
            }
            LogDebugRegel("Start", "Functie resultaat = " + vlRetVal.ToString());
            return vlRetVal;
        }

        #endregion

        #region [++] StartPrivateNoIsFuncties ++

        /// <summary>
        /// Monitor wordt eerst afgesloten om overschrijven van oude file te mogelijk te maken,
        /// Dan wordt de oude monitor vervangen door een nieuwere monitor.
        /// Vervolgens wordt de monitor geactiveerd met gegeven commandlineargumenten.
        /// </summary>
        /// <param name="replaceMonitorFunc"></param>
        /// <param name="monitorExe"></param>
        /// <param name="monitorArgs"></param>
        /// <returns></returns>
        private static bool ExtractAndRestartMonitor(Func<string, bool> replaceMonitorFunc, string monitorExe, string[] monitorArgs)
        {
            // Steps run in strict order: terminate, then extract, then mark the version file, then
            // start. The first step that fails stops the rest and yields false, and the exe is
            // only overwritable once its process has gone.
            bool vlRetVal = false;
            string versionFile = GetVersionFilePad(monitorArgs);
            // 2000 ms is waited per process for a polite close, then up to another 2000 ms per
            // process for a kill.
            if (!ActTerminateProcess(monitorExe, 2000))
            {
                vlRetVal = false;
            }
            else if (!ActExtractMonitor(monitorExe, replaceMonitorFunc))
            {
                vlRetVal = false;
            }
            else if (!ActChangePriority(versionFile))
            {
                vlRetVal = false;
            }
            else
            {
                // Started only after all three preparation steps succeeded.
                StartProcess(monitorExe, monitorArgs);
                vlRetVal = true;
            }
            return vlRetVal;
        }

        /// <summary>
        /// Monitor wordt uitgepakt door het menu en vervolgens gestart door het menu,
        /// </summary>
        /// <param name="cmdLineArgs"></param>
        private static void ExtractAndStartMonitor(Func<string, bool> replaceMonitorFunc, string[] cmdLineArgs)
        {
            // Always the production location, even when args[2] pointed elsewhere.
            string monitorExePad = Path.Combine(GetExeDir(), cProdPadMonitor);
            string versionFile = GetVersionFilePad(cmdLineArgs);

            //Maak de map eerst aan - als de map er nog niet is geeft de Extract functie namelijk een Exception
            string path = Path.GetDirectoryName(monitorExePad);
            // Does nothing if the folder already exists.
            Directory.CreateDirectory(path);

            // The version file is only marked for high priority when the extraction function
            // reports success.
            if (ActExtractMonitor(monitorExePad, replaceMonitorFunc))
            {
                ActChangePriority(versionFile);
            }

            // Runs even when extraction failed, as long as a file is already at the target path.
            // Unlike Start case 6, istesting is never added here.
            if (File.Exists(monitorExePad))
            {
                //Update niet vanuit hier aanbieden - monitor gaat dit op een eigen manier uitvoeren.
                List<string> lPars = new List<string>();
                lPars.Add(cmdCheckUpdates);
                if (IsNoBlocker(cmdLineArgs))
                {
                    lPars.Add(cmdNoBlocker);
                }
                if (IsLogMonitorStarter(cmdLineArgs))
                {
                    lPars.Add(cmdLogMonitorStarter);
                }

                StartProcess(monitorExePad, lPars.ToArray());
            }
            else
            {
                // This path writes a warning even when debug logging is off.
                string desc = "Warning (" + "ExtractAndStartMonitor" + "): " + "Monitor could not be started.";
                desc = desc + Environment.NewLine + "Executable not found at: " + monitorExePad;
                LogTekst(desc);
            }
        }

        /// <summary>
        /// Procedure start de monitor.
        /// </summary>
        private static bool ReStartMonitor(string[] cmdLineArgs)
        {
            // args[2] wins if that file exists; otherwise the production or test path is used.
            string monitorExePad = GetMonitorExePad(cmdLineArgs);
            string versionFile = GetVersionFilePad(cmdLineArgs);
            // A missing exe is only logged; the method still returns true.
            if (File.Exists(monitorExePad))
            {
                //Update niet vanuit hier aanbieden - monitor gaat dit op een eigen manier uitvoeren.
                StartProcess(monitorExePad, cmdLineArgs);
            }
            else
            {
                string desc = "Executable not found at: " + monitorExePad;
                LogWarning("ReStartMonitor", desc);
            }

            return true;
        }

        #endregion

        #region [+] Public something in progress functies ++

        /// <summary>
        /// Geef aan dat de signaalfile bestaat.
        /// </summary>
        /// <returns></returns>
        public static bool UpdateReadyForInstalling()
        {
            // True only while the signal file exists in the data folder beside this exe.
            return File.Exists(GetUpdateSignalPath());
        }

        public static bool UpdateReadyForInstalling(string cPath = "")
        {
            // An empty cPath falls back to the exe folder, the same as the overload without a
            // parameter.
            return File.Exists(GetUpdateSignalPath(cPath));
        }

        /// <summary>
        /// Start het installeren met behulp van interprocess communication.
        /// </summary>
        public static void StartInstalling()
        {
            // Opens the event if another process already created it under this name. Because the
            // reset mode is manual, it stays signaled for every waiter until reset.
            EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, cStartInstallWaitHandle);
            waitHandle.Set();
        }

        #endregion

        #region [+] Private utilityfuncties ++

        /// <summary>
        /// Decision order when version.xml is readable: no forceUpdate element gives true; value
        /// "1" gives true; a menuVersion attribute that is missing or differs from this exe's
        /// ProductVersion gives true; anything else gives false. Example: value "2" with a matching
        /// menuVersion gives false. With no version file, or one that cannot be parsed, the result
        /// is true only when the monitor exe is missing.
        /// </summary>
        private static bool IsForceUpdate(string monitorExePath, string[] cmdLineArgs)
        {
            bool vlRetVal = false;
            string versionFile = GetVersionFilePad(cmdLineArgs);
            if (File.Exists(versionFile))
            {
                try
                {
                    string xml = File.ReadAllText(versionFile);
                    XElement xdoc = XElement.Parse(xml);
                    // Looks only at direct children of the root element.
                    XElement elmnt = xdoc.Element(ndForceUpdate);
                    if (elmnt == null)
                    {
                        vlRetVal = true;
                    }
                    else if (elmnt.Value == "1")
                    {
                        vlRetVal = true;
                    }
                    else if (elmnt.Attribute(atMenuVersion) == null || (elmnt.Attribute(atMenuVersion).Value != GetExeVerion()))
                    {
                        vlRetVal = true;
                    }
                }
                catch
                {
                    string desc = "Could not read version file: " + versionFile;
                    LogWarning("IsForceUpdate", desc);
                    vlRetVal = !File.Exists(monitorExePath);
                }
            }
            else
            {
                vlRetVal = !File.Exists(monitorExePath);
            }
            return vlRetVal;
        }

        private static bool IsMonitorHerstart(string[] args)
        {
            if (args != null)
            {
                // At least three arguments are required because callers read args[1] and args[2]
                // once this returns true.
                if (args.Length >= 3)
                {
                    if (args[0].StartsWith(cmdMonitorStatus))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool IsNoMonitor(string[] args)
        {
            if (args != null)
            {
                // True if any argument equals nomonitor, ignoring case; a null array gives false.
                return args.Where(x => IsGelijk(x, cmdNoMonitor)).Count() > 0;
            }
            return false;
        }

        private static bool IsLogMonitorStarter(string[] args)
        {
            if (args != null)
            {
                return args.Where(x => IsGelijk(x, cmdLogMonitorStarter)).Count() > 0;
            }
            return false;
        }

        /// <summary>
        /// Compares path strings, ignoring case, against data\obmevia.exe under the exe folder; it
        /// does not check whether both refer to the same file.
        /// </summary>
        private static bool IsTest(string monitorExe)
        {
            string prodMonitor = Path.Combine(GetExeDir(), cProdPadMonitor);

            return !IsGelijk(monitorExe, prodMonitor);
        }

        private static bool IsNoBlocker(string[] args)
        {
            // True if any argument equals noblocker, ignoring case.
            return args.Where(x => IsGelijk(x, cmdNoBlocker)).Count() > 0;
        }

        /// <summary>
        /// Null or empty paths count as not running; otherwise any process whose name matches the
        /// file name without extension counts.
        /// </summary>
        private static bool IsMonitorActief(string pad)
        {
            var vlRetVal = false;

            if (!string.IsNullOrEmpty(pad))
            {
                var name = Path.GetFileNameWithoutExtension(pad);
                var procs = Process.GetProcessesByName(name);
                vlRetVal = (procs != null) && (procs.Count() > 0);
            }

            return vlRetVal;
        }

        /// <summary>
        /// Probeert versie te bepalen van de exe pad. Als deze kleiner doet wordt true weer gegeven.
        /// </summary>
        /// <param name="monitorExePad"></param>
        /// <returns></returns>
        private static bool IsMonitorVersionTooLow(string monitorExePad)
        {
            // Starts as true, so an empty version string, meaning the version could not be read,
            // counts as too low.
            bool vlRetVal = true;

            string version = GetMonitorVersion(monitorExePad);      //Geeft lege string als deze niet kunnen bepalen
            if (!string.IsNullOrEmpty(version))
            {
                try
                {
                    // Version parsing needs two to four numeric parts, and a parse failure is
                    // caught below. Example: "5.5" has Build -1, which compares below the 2 in
                    // "5.5.2", so it counts as too low.
                    Version vers = new Version(version);
                    Version thrsVers = new Version(cMonitorThresholdVersion);
                    vlRetVal = vers.CompareTo(thrsVers) < 0;    // < 0  --> vers is lager dan cMonitorThresholdVersion
                }
                catch
                {
                    vlRetVal = true;
                }
            }

            return vlRetVal;
        }

        /// <summary>
        /// Order of preference: args[2] if that file exists, then data\obmevia.exe, then
        /// obmevia.exe beside this exe, otherwise empty.
        /// </summary>
        public static string GetMonitorExePad(string[] args)
        {
            string retVal = string.Empty;

            string exeDir = GetExeDir();
            string prodMonitor = Path.Combine(exeDir, cProdPadMonitor);
            string testMonitor = Path.Combine(exeDir, cTestPadMonitor);
            if ((args.Length >= 3) && (File.Exists(args[2])))
            {
                retVal = args[2];
            }
            else if (File.Exists(prodMonitor))
            {
                retVal = prodMonitor;
            }
            else if (File.Exists(testMonitor))
            {
                retVal = testMonitor;
            }

            return retVal;
        }

        private static string GetVersionFilePad(string[] args)
        {
            string vlRetVal;

            // A restart request points at its own folder through args[1]; every other case uses
            // the folder of this exe.
            if (IsMonitorHerstart(args))
            {
                vlRetVal = Path.Combine(args[1], cVersionFileName);
            }
            else
            {
                vlRetVal = Path.Combine(GetExeDir(), cVersionFileName);
            }

            return vlRetVal;
        }

        #endregion

        #region [+] Private actie functies ++

        /// <summary>
        /// Returns true when no version file exists, since there is nothing to mark. Returns false
        /// when the file is empty, unreadable or not XML, or when writing fails. Returns true once
        /// forceUpdate has been rewritten.
        /// </summary>
        private static bool ActChangePriority(string versionFile)
        {
            bool vlRetVal = false;
            string xml = string.Empty;
            if (File.Exists(versionFile))
            {
                try
                {
                    xml = File.ReadAllText(versionFile);
                }
                catch
                {
                    xml = string.Empty;
                }

                if (xml != string.Empty)
                {
                    XDocument xdoc = null;
                    try
                    {
                        xdoc = XDocument.Parse(xml);
                    }
                    catch
                    {
                        xdoc = null;
                    }
                    if (xdoc != null && xdoc.Root != null)                        //Als deze xml is
                    {
                        XElement elmnt = xdoc.Root.Element(ndForceUpdate);
                        if (elmnt == null)
                        {
                            elmnt = new XElement(ndForceUpdate);
                            xdoc.Root.Add(elmnt);
                        }
                        // menuVersion is stamped with this exe's ProductVersion, which is the
                        // value IsForceUpdate compares against.
                        elmnt.Value = "2";          //ForceUpdate: 0 = No, 1 = Normal, 2 = High
                        elmnt.SetAttributeValue(atMenuVersion, GetExeVerion());
                        try
                        {
                            // XDocument.ToString leaves out any XML declaration, so the rewritten
                            // file carries none.
                            string xML = xdoc.ToString();
                            File.WriteAllText(versionFile, xML);
                            LogDebugRegel("ChangePriority", "Priority=2 in " + versionFile);
                            vlRetVal = true;
                        }
                        catch (Exception ex)
                        {
                            LogError(ex, "Unexpected error while updating version file.");
                            vlRetVal = false;
                        }
                    }
                }
            }
            else
            {
                return true;
            }

            return vlRetVal;
        }

        private static void UpdateMonitorConfig(string monitorConfigPad, string monitorExePad)
        {
            // A missing exe is skipped without a log entry.
            if (File.Exists(monitorExePad))
            {
                string version = GetMonitorVersion(monitorExePad);
                if (!string.IsNullOrEmpty(version))
                {
                    MonitorVersionToConfigFile(monitorConfigPad, version);
                }
                else
                {
                    string desc = "Could not determine version of: " + monitorExePad;
                    LogWarning("UpdateMonitorConfig", desc);
                }
            }
        }

        /// <summary>
        /// Same read, parse, modify and write pattern as ActChangePriority. A config that is
        /// missing, empty, unreadable or not XML is left untouched without a log entry.
        /// </summary>
        private static void MonitorVersionToConfigFile(string monitorConfigPad, string version)
        {
            string xml = string.Empty;
            if (File.Exists(monitorConfigPad))
            {
                try
                {
                    xml = File.ReadAllText(monitorConfigPad);
                }
                catch
                {
                    xml = string.Empty;
                }

                if (xml != string.Empty)
                {
                    XDocument xdoc = null;
                    try
                    {
                        xdoc = XDocument.Parse(xml);
                    }
                    catch
                    {
                        xdoc = null;
                    }
                    if (xdoc != null && xdoc.Root != null)                        //Als deze xml is
                    {
                        XElement elmnt = xdoc.Root.Element(ndMonitorVersion);
                        if (elmnt == null)
                        {
                            elmnt = new XElement(ndMonitorVersion);
                            xdoc.Root.Add(elmnt);
                        }
                        elmnt.Value = version;
                        try
                        {
                            string xML = xdoc.ToString();
                            File.WriteAllText(monitorConfigPad, xML);
                            LogDebugRegel("ExtractFile", "Version of monitor in monitorconfig set to: " + version);
                        }
                        catch (Exception ex)
                        {
                            LogError(ex, "Unexpected error while updating monitor version in monitorconfig.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the exe in a temporary AppDomain so that unloading the domain also discards the
        /// loaded assembly; a load into the current domain would stay for the process lifetime. Any
        /// failure gives an empty string.
        /// </summary>
        public static string GetMonitorVersion(string filePath)
        {
            string versionString = string.Empty;
            try
            {
                AppDomain temp = AppDomain.CreateDomain("TempDomein");
                try
                {
                    // Because MonitorVersionFinder derives from MarshalByRefObject, the call goes
                    // through a proxy and Assembly.LoadFrom runs inside the temporary domain; only
                    // the string crosses back.
                    var cls = (MonitorVersionFinder)temp.CreateInstanceAndUnwrap(typeof(MonitorVersionFinder).Assembly.FullName, typeof(MonitorVersionFinder).FullName);
                    versionString = cls.GetVersion(filePath);
                }
                finally
                {
                    // Runs whether or not GetVersion threw, so the temporary domain is always
                    // unloaded.
                    AppDomain.Unload(temp);
                }
            }
            catch
            {
                versionString = string.Empty;
            }

            return versionString;
        }

        private class MonitorVersionFinder : MarshalByRefObject
        {
            public string GetVersion(string path)
            {
                string vlRetVal = string.Empty;

                Assembly assembly = Assembly.LoadFrom(path);
                if (assembly != null)
                {
                    // Takes the first type named AppPars, ignoring case and namespace; GetTypes
                    // can throw, and GetMonitorVersion catches that.
                    var cntrlType = assembly.GetTypes().FirstOrDefault(x => IsGelijk(x.Name, "AppPars"));
                    if (cntrlType != null)                  //Als de assembly de klasse AppPars bevat
                    {
                        // Reads a static field named Versie. If the field is missing, the
                        // resulting exception ends up in GetMonitorVersion, which then returns an
                        // empty string.
                        string version = cntrlType.GetField("Versie").GetValue(null) as string;
                        vlRetVal = (string.IsNullOrEmpty(version)) ? "" : version;
                    }
                }
                return vlRetVal;
            }
        }

        private static bool ActExtractMonitor(string trgPad, Func<string, bool> replaceMonitorFunc)
        {
            bool vlRetVal;

            if (string.IsNullOrEmpty(trgPad))
            {
                vlRetVal = false;
            }
            if (replaceMonitorFunc == null)
            {
                vlRetVal = false;
            }
            else
            {
                // The result is whatever the supplied function returns; DoExtractMonitor has this
                // same string-to-bool shape.
                vlRetVal = replaceMonitorFunc(trgPad);
            }

            return vlRetVal;
        }

        /// <summary>
        /// Writes the exe first, then monitorconfig.xml in the same folder, then stamps the config
        /// with the new exe's version. The config is only written after the exe succeeded, and
        /// either extraction failing gives false.
        /// </summary>
        public static bool DoExtractMonitor(string trgPath)
        {
            var vlRetVal = false;

            if (!string.IsNullOrEmpty(trgPath))
            {
                //Welke monitor exe moet worden uitgepakt
                string monitorIntPad = GetEmbeddedResourceName(cInternalNameMonitor);      //File in een assembly
                vlRetVal = ExtractFile(trgPath, monitorIntPad);
                if (vlRetVal)
                {
                    string trgDir = Path.GetDirectoryName(trgPath);
                    string monitorConfigPad = Path.Combine(trgDir, cFileNameMonitorConfig);
                    vlRetVal = (ExtractFile(monitorConfigPad, GetEmbeddedResourceName(cInternalNameMonitorConfig)));
                    if (vlRetVal)
                    {
                        UpdateMonitorConfig(monitorConfigPad, trgPath);
                    }
                }
                else
                {
                    string desc = "Extracting monitor executable failed: " + monitorIntPad;
                    LogWarning("DoExtractMonitor", desc);
                }
            }

            return vlRetVal;
        }

        private static string GetEmbeddedResourceName(string internalFileName)
        {
            string retVal = string.Empty;

            if (!string.IsNullOrEmpty(internalFileName))
            {
                var names = Assembly.GetExecutingAssembly().GetManifestResourceNames();
                // Resource names use dots where folders use backslashes, so "a\b.exe" becomes
                // "a.b.exe" before matching.
                internalFileName = internalFileName.Replace(@"\", ".");
                // The leading dot forces a whole-segment match, so a resource ending in
                // "xobmevia.exe" does not match ".obmevia.exe".
                internalFileName = "." + internalFileName;
                int lengte = internalFileName.Length;       //Maar dan met een punt erbij
                // Matches a resource name ending in "." plus the file name, ignoring case; for
                // example, "X.Res.obmevia.exe" ends with ".obmevia.exe".
                string intName = names.Where(x => x.Length >= lengte).FirstOrDefault(p => IsGelijk(internalFileName, p.Substring(p.Length - lengte)));
                // FirstOrDefault gives null when nothing matches, which leaves the result empty.
                if (intName != null)
                {
                    retVal = intName;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Any failure, including a resource name with no match or a locked target file, is logged
        /// and gives false.
        /// </summary>
        private static bool ExtractFile(string trgPad, string internalName)
        {
            bool vlRetVal = false;
            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                using (Stream stream = assembly.GetManifestResourceStream(internalName))
                {
                    // FileMode.Create replaces an existing file. A running exe cannot be
                    // overwritten on Windows, which is why ExtractAndRestartMonitor terminates it
                    // first.
                    using (var fileStream = new FileStream(trgPad, FileMode.Create, FileAccess.Write))
                    {
                        string desc = "Extract " + internalName + " to " + trgPad;
                        LogDebugRegel("ExtractFile", desc);
                        stream.CopyTo(fileStream);
                        vlRetVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex, "Unexpected error while extracting " + internalName + " to " + trgPad);
                vlRetVal = false;
            }

            return vlRetVal;
        }

        /// <summary>
        /// Start een proces met de argumenten specifieert.
        /// </summary>
        /// <param name="filePad"></param>
        /// <param name="args"></param>
        public static void StartProcess(string filePad, string[] args)
        {
            // Does nothing, and logs nothing, when the path is empty or the file is missing.
            if (!string.IsNullOrEmpty(filePad) && File.Exists(filePad))
            {
                if ((args == null) || (args.Length == 0))
                {
                    try
                    {
                        LogDebugRegel("StartProcess", "Start monitor: " + filePad);
                        Process.Start(filePad);
                    }
                    catch (Exception ex)
                    {
                        LogError(ex, "Unexpected error while starting: " + filePad);
                    }
                }
                else
                {
                    // Arguments are joined with spaces; an argument that contains a space is
                    // quoted so that it stays one argument.
                    string argsString = string.Join(" ", args.Select(a => (a != null && a.Contains(" ")) ? Kootjes(a) : a));
                    try
                    {
                        LogDebugRegel("StartProcess", "Start monitor: " + filePad + " " + argsString);
                        // Start failures are logged and not rethrown, so callers cannot tell
                        // whether the monitor started.
                        Process.Start(filePad, argsString);
                    }
                    catch (Exception ex)
                    {
                        LogError(ex, "Unexpected error while starting: " + filePad + " " + argsString);
                    }
                }
            }
        }

        /// <summary>
        /// Termineer het gegeven proces.
        /// </summary>
        /// <param name="pad"></param>
        /// <param name="timeoutInMs"></param>
        /// <returns></returns>
        public static bool ActTerminateProcess(string pad, int timeoutInMs)
        {
            // Every process with a matching name is first asked to close, then every survivor is
            // killed. The result only reports whether any process with that name is still running.
            bool vlRetVal = false;

            var name = Path.GetFileNameWithoutExtension(pad);
            Process[] procs = Process.GetProcessesByName(name);
            foreach (var p in procs)
            {
                DoCloseProcess(p, timeoutInMs);
            }
            // Queried again so that processes that closed politely are not killed.
            procs = Process.GetProcessesByName(name);
            foreach (var p in procs)
            {
                DoKillProcess(p, timeoutInMs);
            }

            vlRetVal = !IsMonitorActief(pad);

            return vlRetVal;
        }

        private static bool DoCloseProcess(Process p, int timeoutInMs)
        {
            bool vlRetVal = false;
            try
            {
                // CloseMainWindow returns false for a process without a main window, so no waiting
                // happens and the kill stage takes over.
                if (p.CloseMainWindow())
                {
                    vlRetVal = p.WaitForExit(timeoutInMs);
                }
            }
            catch
            {
                vlRetVal = false;
            }

            return vlRetVal;
        }

        private static bool DoKillProcess(Process p, int timeoutInMs)
        {
            bool vlRetVal = false;
            try
            {
                // The exit is checked right away and otherwise waited for up to timeoutInMs.
                // Exceptions, such as an already exited process or denied access, give false.
                p.Kill();
                vlRetVal = p.HasExited;
                if (!vlRetVal)
                {
                    vlRetVal = p.WaitForExit(timeoutInMs);
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                vlRetVal = false;
            }

            return vlRetVal;
        }


        #endregion


        #region [+] Miscelanious ++

        private static bool IsGelijk(string value1, string value2)
        {
            // Either side null gives false, so even two nulls are unequal; the comparison ignores
            // case using the current culture.
            return (value1 != null) && (value2 != null) && (string.Equals(value1, value2, StringComparison.CurrentCultureIgnoreCase));
        }

        private static string Kootjes(string value)
        {
            // A null value becomes a pair of empty quotes.
            string retVal = (value == null) ? string.Empty : value;
            retVal = "\"" + retVal + "\"";
            return retVal;
        }

        private static bool IsExistingFile(string path)
        {
            return (!(string.IsNullOrEmpty(path))) && (File.Exists(path));
        }

        /// <summary>
        /// Extract the pad van de huidige exe.
        /// </summary>
        /// <returns></returns>
        private static string GetExePath()
        {
            var uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            string dir = uri.LocalPath;
            return dir;
        }

        /// <summary>
        /// Extract de folder vanuit de huidige exe pad.
        /// </summary>
        /// <returns></returns>
        public static string GetExeDir()
        {
            var uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            string dir = Path.GetDirectoryName(uri.LocalPath);
            return dir;
        }

        private static string GetExeVerion()
        {
            var uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            string exePad = uri.LocalPath;

            // This is the product version from the file's version resource, the same value
            // ActChangePriority writes and IsForceUpdate compares.
            return FileVersionInfo.GetVersionInfo(exePad).ProductVersion;
        }

        public static string GetUpdateSignalPath()
        {
            return Path.Combine(GetExeDir(), cFileNameInstallSignal);
        }

        public static string GetUpdateSignalPath(string cPath = "")
        {
            // An empty string means the folder of this exe.
            if (cPath == "") cPath = GetExeDir();
            return Path.Combine(cPath, cFileNameInstallSignal);
        }

        /// <summary>
        ///     Determine if something in the code is being debugger.        
        /// </summary>
        /// <returns></returns>
        public static bool IsInVisualStudio()
        {
            return Debugger.IsAttached;
        }

        private static void LogDebugRegel(string code, string desc, string[] cmdLineArgs = null)
        {
            // Only written when logmonitorstarter was on the command line; warnings and errors are
            // logged regardless.
            if (VlagLogMonitorStarter)
            {
                string debugtekstje = "Debugline (" + code + "): " + desc;
                LogTekst(debugtekstje, cmdLineArgs);
            }
        }

        private static void LogWarning(string methodName, string desc)
        {
            string tekstje = "Warning (" + methodName + "): " + desc;
            LogTekst(tekstje);
        }

        /// <summary>
        ///     Loggen van een exception
        /// </summary>
        private static void LogError(Exception ex, string desc = "")
        {
            // A null exception logs nothing, and any failure while building the message is
            // swallowed.
            try
            {
                if (ex != null)
                {
                    string errorTekstje = desc;
                    if (errorTekstje != string.Empty)
                    {
                        errorTekstje = errorTekstje + Environment.NewLine;
                    }
                    errorTekstje = errorTekstje + "Error message: " + ex.Message;
                    errorTekstje = errorTekstje + Environment.NewLine + "StackTrace:";
                    errorTekstje = errorTekstje + Environment.NewLine + ex.StackTrace;

                    LogTekst(errorTekstje);
                }
            }
            catch
            {
                //Doe maar niks
            }
        }


        /// <summary>
        ///     Logt de tekst met het huidige tijdstip naar een log bestand.
        /// </summary>
        /// <param name="msg"></param>
        private static void LogTekst(string msg, string[] args = null)
        {
            try
            {
                // Logs beside the exe; if that folder cannot be written, the exception is
                // swallowed and nothing is logged.
                string logPath = GetLogPad();
                // After the first entry, each message just starts on a new line. The first entry
                // gets a separator when the file already exists, then a timestamp, then the
                // arguments if they were given.
                if (IsLogOpen)
                {
                    msg = Environment.NewLine + msg;
                }
                else
                {
                    // Set before the write, so even if the first write fails, later messages skip
                    // the header.
                    IsLogOpen = true;
                    string tekstje = string.Empty;
                    if (File.Exists(logPath))
                    {
                        tekstje = Environment.NewLine + Environment.NewLine + "=================================" + Environment.NewLine;
                    }
                    tekstje = tekstje + DateTime.Now.ToString() + Environment.NewLine;
                    if (args != null)
                    {
                        tekstje = tekstje + "Commandlineargs: " + string.Join(" ", args) + Environment.NewLine;
                    }
                    tekstje = tekstje + msg;
                    msg = tekstje;
                }
                if (File.Exists(logPath))
                {
                    File.AppendAllText(logPath, msg);
                }
                else
                {
                    File.WriteAllText(logPath, msg);
                }
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message;
                //Doe maar niks
            }
        }

        private static string GetLogPad()
        {
            var logPath = Path.Combine(GetExeDir(), cLogFileName);
            return logPath;

        }
        #endregion

        #endregion

    }
}

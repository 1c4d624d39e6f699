/*
 * Bundles static helpers: MD5 hashes of strings and files, version lookups that load another
 * executable and read fields, constants or attributes by reflection, starting, stopping and
 * counting processes by name, emptying or deleting download and patch folders, disk-space and
 * byte-size texts, app-key parsing, and waits that stop on a flag or token. The reflection lookups
 * share one pattern: a MarshalByRefObject helper is created inside a fresh AppDomain, the
 * reflection runs there through the proxy, and the domain is unloaded in finally, so the target
 * assembly is loaded only in that domain and goes away with it. Many helpers do not throw. They
 * return an empty string, -1, 0 or false, or report through StatusDispatcher with an IBugUnit, so
 * callers test the return value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ObmeVia
{
    /// <summary>
    /// Keeps no per-call state; its only static fields are the two escape tables, two empty arrays
    /// and InternetCheckUrl, all set when the type is initialised.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Hashes the text as a StreamWriter writes it with its default encoding, UTF-8 without
        /// byte order mark, so the result equals the MD5 of a file holding that text in that
        /// encoding; a null value writes nothing and yields the hash of empty input.
        /// </summary>
        public static string CalcHashFromString(string value)
        {
            string md5Hex = string.Empty;

            // The using disposes the memory stream once the hash is computed.
            using (Stream stream = GenerateStreamFromString(value))
            {
                md5Hex = DoCalculateMD5(stream);
            }

            return md5Hex;
        }

        /// <summary>
        /// A null or empty path, and any failure to open or read the file, give an empty string
        /// instead of an exception, so an empty result covers missing, locked and unreadable files
        /// alike.
        /// </summary>
        public static string CalcHashFromFile(string filePath)
        {
            string md5Hex = string.Empty;

            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    // File.OpenRead shares the file for reading only, so a file another process
                    // holds open for writing fails here and lands in the catch.
                    using (FileStream stream = File.OpenRead(filePath))
                    {
                        md5Hex = DoCalculateMD5(stream);
                    }
                }
                catch { }
            }

            return md5Hex;
        }

        /// <summary>
        /// Disposing the writer would close the underlying stream too, so only the returned stream
        /// is disposed, by the using in CalcHashFromString.
        /// </summary>
        private static Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            // Flush moves the writer's buffered characters into the MemoryStream; before it the
            // stream may still be empty.
            writer.Flush();
            // After writing, the position sits at the end; without rewinding to 0, ComputeHash
            // would read no bytes and every input would give the same empty-input hash.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Hashes from the stream's current position to its end and formats the 16 hash bytes as 32
        /// lowercase hex digits.
        /// </summary>
        private static string DoCalculateMD5(Stream stream)
        {
            string md5Hex;

            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(stream);

                // BitConverter yields text such as "AB-01-FF"; dropping the dashes and lowering
                // gives "ab01ff".
                md5Hex = BitConverter.ToString(hash)
                          .Replace("-", "")
                          .ToLowerInvariant();
            }
            return md5Hex;
        }

        public static string GetAppExeVersie(string filePad)
        {
            string instVer = string.Empty;

            if (Lib.IO.IsExe(filePad))
            {
                string ver = VersionHelper.GetFileVersion(filePad);
                if (ver != "1.0.0.0")
                {
                    instVer = ver;
                }
                else
                {
                    string reflVer = DoGetSpelVersion(filePad);
                    if (!string.IsNullOrEmpty(reflVer))
                    {
                        // The reflected text goes through Lib.StripBegin with "v" before it is
                        // returned; an empty reflected result leaves instVer empty.
                        instVer = Lib.StripBegin(reflVer, "v");
                    }
                }
            }

            return instVer;
        }

        /// <summary>
        /// Because it derives from MarshalByRefObject, CreateInstanceAndUnwrap hands back a proxy,
        /// so each call runs inside the temporary AppDomain and Assembly.LoadFrom loads the target
        /// there; only the returned strings cross back to the caller.
        /// </summary>
        private class AppVersionFinder : MarshalByRefObject
        {
            /// <summary>
            /// Tries three sources in order and keeps the first non-empty one: field ver of a type
            /// named Version, field ver of a type named AppVersion, then the
            /// VersieSpelDeelAttribute lookup. Whether or not the file name is in
            /// AppPars.cSollaviaApps, the order is the same.
            /// </summary>
            public string GetAppExeVersion(string path)
            {
                string appVersion = string.Empty;

                if (!string.IsNullOrEmpty(path))
                {
                    // LoadFrom runs in this object's domain, which is the temporary one when
                    // reached through the proxy; a load failure throws back to DoGetSpelVersion,
                    // which turns it into an empty string.
                    Assembly a = Assembly.LoadFrom(path);
                    string fileName = Path.GetFileName(path);

                    if (Lib.LijstBevatString(AppPars.cSollaviaApps, fileName))
                    {
                        // Each step runs only while appVersion is still empty, so the first source
                        // that yields text wins and later ones are not evaluated.
                        if (string.IsNullOrEmpty(appVersion)) appVersion = GetSollaviaAppVersion(a);
                        if (string.IsNullOrEmpty(appVersion)) appVersion = GetSollaviaAppVersion2(a);
                        if (string.IsNullOrEmpty(appVersion)) appVersion = GetSpelVersion(a);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(appVersion)) appVersion = GetSollaviaAppVersion(a);
                        if (string.IsNullOrEmpty(appVersion)) appVersion = GetSollaviaAppVersion2(a);
                        if (string.IsNullOrEmpty(appVersion)) appVersion = GetSpelVersion(a);
                    }
                }

                return appVersion;
            }

            public string GetSpelVersion(string path)
            {
                Assembly a = Assembly.LoadFrom(path);
                return GetSpelVersion(a);
            }
            /// <summary>
            /// Within each class, the VersieSpelDeelAttribute with the largest Volgnummer sets
            /// versionInfo. Because curVolgnummer restarts at -1 for every class, the text kept at
            /// the end comes from the last class that carries such an attribute with Volgnummer 0
            /// or more. A null assembly gives an empty string.
            /// </summary>
            public string GetSpelVersion(Assembly a)
            {
                string versionInfo = string.Empty;

                if (a != null)
                {
                    //We pakken er uit welke het hoogste volgnummer heeft...

                    var types = a.GetTypes();
                    // GetTypes throws ReflectionTypeLoadException when any type cannot be loaded;
                    // the exception travels back through the proxy to the domain helper, which
                    // returns empty.
                    foreach (var type in types)
                    {
                        if (type.IsClass)
                        {
                            int curVolgnummer = -1;
                            // Attributes are matched by short type name rather than by type
                            // identity, so the attribute class from the target's own assembly
                            // counts; passing true also includes inherited attributes.
                            var spelversieAttributes = type.GetCustomAttributes(true).Where(x => IsSpelVersieAttribuut(x));
                            foreach (object attrib in spelversieAttributes)
                            {
                                // A missing or non-numeric Volgnummer becomes -1, which never
                                // beats the starting -1, so such an attribute is ignored.
                                int attribVolgnummer = GetIntAttribValue(attrib, "Volgnummer", -1);
                                string attribValue = GetStringAttribValue(attrib, "Versie", string.Empty);
                                if (attribVolgnummer > curVolgnummer)
                                {
                                    curVolgnummer = attribVolgnummer;
                                    versionInfo = attribValue;
                                }
                            }
                        }
                    }

                }
                return versionInfo;
            }

            public string GetMonitorVersion(string path)
            {
                Assembly a = Assembly.LoadFrom(path);
                return GetMonitorVersion(a);
            }
            /// <summary>
            /// Reads field Versie of the type named AppPars through GetFieldValue.
            /// </summary>
            public string GetMonitorVersion(Assembly a)
            {
                string versionInfo = GetFieldValue(a, "AppPars", "Versie");

                return versionInfo;
            }
            public string GetSollaviaAppVersion(string path)
            {
                Assembly a = Assembly.LoadFrom(path);
                return GetSollaviaAppVersion(a);
            }
            /// <summary>
            /// Reads field ver of the type named Version through GetFieldValue.
            /// </summary>
            public string GetSollaviaAppVersion(Assembly a)
            {
                string versionInfo = GetFieldValue(a, "Version", "ver");

                return versionInfo;
            }

            public string GetSollaviaAppVersion2(string path)
            {
                Assembly a = Assembly.LoadFrom(path);
                return GetSollaviaAppVersion2(a);
            }
            /// <summary>
            /// Reads field ver of the type named AppVersion through GetFieldValue.
            /// </summary>
            public string GetSollaviaAppVersion2(Assembly a)
            {
                string versionInfo = GetFieldValue(a, "AppVersion", "ver");

                return versionInfo;
            }

            /// <summary>
            /// Takes the first type whose short Name matches typeName under Lib.IsGelijk, then its
            /// first public field matching fieldName; when several types share a short name in
            /// different namespaces, only the first one found is examined.
            /// </summary>
            private string GetFieldValue(Assembly a, string typeName, string fieldName)
            {
                string outValue = string.Empty;

                if (a != null)
                {
                    // x.Name has no namespace, so "AppPars" matches whatever namespace the type
                    // lives in.
                    Type t = a.GetTypes().FirstOrDefault(x => Lib.IsGelijk(x.Name, typeName));
                    if (t != null)
                    {
                        FieldInfo f = t.GetFields().FirstOrDefault(x => Lib.IsGelijk(x.Name, fieldName));
                        if (f != null)
                        {
                            // For a static or const field GetValue ignores the object it is given,
                            // so passing the Type works; a non-string value becomes null through
                            // the as cast, and callers test with IsNullOrEmpty so null and empty
                            // act alike.
                            outValue = f.GetValue(t) as string;
                        }
                    }
                }
                return outValue;
            }

            /// <summary>
            /// Compares the exact, case-sensitive short type name, so a subclass with another name
            /// is not counted.
            /// </summary>
            public static bool IsSpelVersieAttribuut(object attribute)
            {
                bool isSpelVersieAttrib = false;
                if (attribute != null)
                {
                    isSpelVersieAttrib = attribute.GetType().Name == "VersieSpelDeelAttribute";
                }
                return isSpelVersieAttrib;
            }

            /// <summary>
            /// Reads the member as text and parses it, passing the default in as text too, so a
            /// missing member gives defaultValue back through a parse of its own string; e.g.
            /// Volgnummer 7 gives "7" and then 7, while "abc" gives -1.
            /// </summary>
            private static int GetIntAttribValue(object attribute, string parName, int defaultValue)
            {
                int outValue = defaultValue;
                string v1 = GetStringAttribValue(attribute, parName, defaultValue.ToString());
                // TryParse leaves 0 in outValue on failure, which is why the ternary puts
                // defaultValue back.
                outValue = int.TryParse(v1, out outValue) ? outValue : defaultValue;
                return outValue;
            }

            /// <summary>
            /// Looks for a public field named parName first and, only when there is none, for a
            /// public property of that name; a member holding null, or no member at all, leaves
            /// defaultValue. attribute must not be null, since GetType is called on it directly.
            /// </summary>
            public static string GetStringAttribValue(object attribute, string parName, string defaultValue)
            {
                string outValue = defaultValue;

                FieldInfo fi0 = attribute.GetType().GetField(parName);
                if (fi0 != null)
                {
                    object ovalue = fi0.GetValue(attribute);
                    if (ovalue != null)
                    {
                        outValue = ovalue.ToString();
                    }
                }
                else
                {
                    PropertyInfo pi = attribute.GetType().GetProperty(parName);
                    if (pi != null)
                    {
                        // The empty index array reads an ordinary, non-indexed property.
                        object propertyValue = pi.GetValue(attribute, new object[] { });
                        if (propertyValue != null)
                        {
                            outValue = propertyValue.ToString();
                        }
                    }
                }
                return outValue;
            }
        }

        /// <summary>
        /// Builds an AppVersionFinder inside a new AppDomain and reads the AppPars.Versie field of
        /// the file at path through the proxy. Any failure, such as a missing file, a bad image or
        /// a type that cannot be loaded, gives an empty string.
        /// </summary>
        public static string DoGetMonitorVersion(string path)
        {
            string resultVersion = string.Empty;

            AppDomain appDomain = null;
            try
            {
                appDomain = AppDomain.CreateDomain("TempDomeinMonitor");
                // The finder type lives in this same assembly, so the new domain is told to load
                // it by this assembly's full name.
                string f = typeof(AppVersionFinder).Assembly.FullName;
                AppVersionFinder proxy = (AppVersionFinder)appDomain.CreateInstanceAndUnwrap(f, typeof(AppVersionFinder).FullName);
                resultVersion = proxy.GetMonitorVersion(path);
            }
            catch { resultVersion = string.Empty; }
            finally
            {
                if (appDomain != null)
                {
                    // The domain is unloaded even after a failure, and an error while unloading is
                    // swallowed so it cannot replace the result.
                    try { AppDomain.Unload(appDomain); } catch { }
                }
            }
            return resultVersion;
        }
        public static string DoGetSpelVersion(string path)
        {
            string resultVersion = string.Empty;

            AppDomain appDomain = null;
            try
            {
                appDomain = AppDomain.CreateDomain("TempDomein");
                string f = typeof(AppVersionFinder).Assembly.FullName;
                AppVersionFinder proxy = (AppVersionFinder)appDomain.CreateInstanceAndUnwrap(f, typeof(AppVersionFinder).FullName);
                resultVersion = proxy.GetAppExeVersion(path);
            }
            catch { resultVersion = string.Empty; }
            finally
            {
                if (appDomain != null)
                {
                    try { AppDomain.Unload(appDomain); } catch { }
                }
            }
            return resultVersion;
        }

        /// <summary>
        /// Flattens an exception and its inner chain into lines prefixed by marginString. Only when
        /// both the text and the margin are non-empty is marginString plus title put on a first
        /// line. E.g. margin "  ", title "Error", exception "A" with inner "B" gives the three
        /// lines "  Error", "  A" and "  B"; with an empty margin the title is dropped.
        /// </summary>
        public static string GetFullErrorDesc(Exception e, string marginString, string title)
        {
            string errDesc = AddErrorToDesc(string.Empty, e, marginString);
            if (!string.IsNullOrEmpty(errDesc) && !string.IsNullOrEmpty(marginString))
            {
                errDesc = marginString + title + Environment.NewLine + errDesc;
            }

            return errDesc;
        }

        /// <summary>
        /// Recursive: adds one line per exception and follows InnerException. An AggregateException
        /// contributes the messages of its inner exceptions instead of its own, and each of those
        /// has its own inner chain printed beneath it.
        /// </summary>
        private static string AddErrorToDesc(string currErrorDesc, Exception innerException, string marginString)
        {
            string desc = currErrorDesc;
            // A null exception ends the recursion and returns the text unchanged.
            if (innerException == null) { return desc; }

            if (innerException is AggregateException aggrException)
            {
                var innerExceptions = aggrException.InnerExceptions;
                int nr = -1;
                foreach (Exception ie in innerExceptions)
                {
                    nr++;
                    string prefix = string.Empty;
                    // Numbers start at 0 and appear only when there are two or more inner
                    // exceptions. "0".PadLeft(2) plus ")  " gives " 0)  ", five characters wide,
                    // for numbers below 100.
                    if (innerExceptions.Count > 1) { prefix = nr.ToString().PadLeft(2, ' ') + ")  "; }
                    string message = marginString + prefix + ie.Message;
                    desc = AddErrorLine(desc, message);

                    // margin2 is the old margin padded with spaces to the width of margin plus
                    // prefix. With an empty margin and prefix " 0)  ", nested lines start five
                    // spaces in, under the message text.
                    int g = marginString.Length + prefix.Length;
                    var margin2 = marginString.PadRight(g, ' ');
                    desc = AddErrorToDesc(desc, ie.InnerException, margin2);
                }
            }
            else
            {
                string message = marginString + innerException.Message;
                desc = AddErrorLine(desc, message);
                // A plain exception keeps the same margin for its inner chain, so nesting is not
                // indented further.
                desc = AddErrorToDesc(desc, innerException.InnerException, marginString);
            }

            return desc;
        }

        /// <summary>
        /// Puts Environment.NewLine only between lines, so the first line has no leading break;
        /// null text counts as empty, and an empty line is skipped without adding a break.
        /// </summary>
        private static string AddErrorLine(string errorDesc, string line)
        {
            string outStr = errorDesc;
            if (outStr == null) { outStr = string.Empty; }
            if (!string.IsNullOrEmpty(line))
            {
                if (outStr != string.Empty) { outStr += Environment.NewLine; }
                outStr += line;
            }
            return outStr;
        }
        /// <summary>
        /// Maps each of the five XML special characters to its predefined entity.
        /// </summary>
        private static Dictionary<string, string> _xmlEscapes = new Dictionary<string, string> {
            { "<", "&lt;" },
            { ">", "&gt;" },
            { "&", "&amp;" },
            { "\"", "&quot;" },
            { "'", "&apos;" }
        };
        /// <summary>
        /// Maps each predefined entity to a placeholder token, so XmlEscapeAmpersand can protect
        /// entities that are already present while it escapes bare ampersands.
        /// </summary>
        private static Dictionary<string, string> _tmpXmlEscapes = new Dictionary<string, string> {
            { "&lt;", "^|1|^" },
            { "&gt;", "^|2|^" },
            { "&amp;", "^|3|^" },
            { "&quot;", "^|4|^" },
            { "&apos;", "^|5|^" }
        };

        /// <summary>
        /// Escapes only ampersands that do not already start one of the five predefined entities.
        /// E.g. "a &amp; b &amp;amp; c" becomes "a &amp; b ^|3|^ c", then "a &amp;amp; b ^|3|^ c",
        /// and finally "a &amp;amp; b &amp;amp; c". Numeric references such as "&amp;#38;" are not
        /// protected and get their &amp; escaped. Null or empty input is returned as it is.
        /// </summary>
        public static string XmlEscapeAmpersand(string inputValue)
        {
            string result = inputValue;
            if (!string.IsNullOrEmpty(result))
            {
                // The entities must be swapped out before the bare & replacement, or an existing
                // "&lt;" would turn into "&amp;lt;".
                foreach (var kv in _tmpXmlEscapes)
                {
                    result = result.Replace(kv.Key, kv.Value);
                }

                result = result.Replace("&", "&amp;");

                foreach (var kv in _tmpXmlEscapes)
                {
                    // Reversing the swap restores each protected entity; the "&amp;" produced by
                    // the previous step contains no placeholder and is left alone.
                    result = result.Replace(kv.Value, kv.Key);
                }
            }
            return result;
        }

        /// <summary>
        /// Drops the folder and extension and hands the bare name to TerminateProcess, which first
        /// asks each matching process to close its main window; exceptions are reported with
        /// UtilKillProcess rather than thrown.
        /// </summary>
        public static void CloseProcessFromPathOrName(string exePathOrName, IBugUnit bugUnit)
        {
            try
            {
                if (!string.IsNullOrEmpty(exePathOrName))
                {
                    // NB dit verwijdert de extensies (.exe) van een pad
                    string exeName = System.IO.Path.GetFileNameWithoutExtension(exePathOrName);
                    bool hasKilled = TerminateProcess(exeName);
                }
            }
            catch (Exception ex)
            {
                StatusDispatcher.SendBug(bugUnit, enumBugCode.UtilKillProcess, "", ex);
            }
        }

        /// <summary>
        /// Kills every process with that name, which must be given without extension as
        /// GetProcessesByName expects, and waits with no time limit for each to exit. Returns true
        /// if at least one kill succeeded; a failure on one process is reported and the loop goes
        /// on with the rest.
        /// </summary>
        public static bool KillProcess(string name, IBugUnit bugUnit)
        {
            bool processWasKilled = false;

            Process[] allProcesses = Process.GetProcessesByName(name);
            foreach (Process process in allProcesses)
            {
                try
                {
                    process.Kill();
                    process.WaitForExit();
                    processWasKilled = true;
                }
                catch (Exception ex)
                {
                    string s = "process name = " + name;
                    StatusDispatcher.SendBug(bugUnit, enumBugCode.UtilKillProcess, s, ex);
                }
            }
            return processWasKilled;
        }

        /// <summary>
        /// Starts the file only if it exists; a missing or empty path gives false without a report.
        /// After starting, it waits up to 2000 ms for the new process to become idle for input.
        /// </summary>
        public static bool StartProcess(string filePad, string[] args, IBugUnit bugUnit)
        {
            bool hasStarted = false;

            if (!string.IsNullOrEmpty(filePad) && File.Exists(filePad))
            {
                if (args == null || args.Length == 0)
                {
                    try
                    {
                        Process proc = Process.Start(filePad);
                        proc.WaitForInputIdle(2000);
                        hasStarted = true;
                    }
                    catch (Exception ex)
                    {
                        hasStarted = false;
                        StatusDispatcher.SendBug(bugUnit, enumBugCode.UtilStartProcess, filePad, ex);
                    }
                }
                else
                {
                    // Each argument goes through Lib.Kootjes and the results are joined with
                    // single spaces into one command line.
                    string arguments = string.Join(" ", args.Select(x => Lib.Kootjes(x)));
                    try
                    {
                        Process proc = Process.Start(filePad, arguments);
                        proc.WaitForInputIdle(2000);
                        hasStarted = true;
                    }
                    catch (Exception ex)
                    {
                        hasStarted = false;
                        string s = filePad + " " + arguments;
                        StatusDispatcher.SendBug(bugUnit, enumBugCode.UtilStartProcess, s, ex);
                    }
                }
            }

            return hasStarted;
        }

        /// <summary>
        /// Accepts a name with or without ".exe"; only that extension is removed, because
        /// GetProcessesByName expects the bare process name, e.g. "Tool.exe" becomes "Tool" while
        /// other extensions are kept. With no matching process it returns false.
        /// </summary>
        public static bool TerminateProcess(string name)
        {
            bool terminated = false;

            string exeName = name;
            if (Lib.IsGelijk(Path.GetExtension(name), ".exe"))
            {
                exeName = Path.GetFileNameWithoutExtension(exeName);
            }


            // name without .exe
            Process[] allProcesses = Process.GetProcessesByName(exeName);
            foreach (Process process in allProcesses)
            {
                bool hasTerminated = TerminateProcess(process);
                // The |= keeps the result true once any process has ended, so a later failure does
                // not clear it.
                terminated |= hasTerminated;
            }

            return terminated;
        }

        /// <summary>
        /// Tries to close gracefully first. CloseMainWindow returns false when no close message
        /// could be sent to a main window, and then the process is killed at once and given 1000 ms
        /// to exit. When the message was sent, it waits 2000 ms and kills only if the process is
        /// still running. A null process returns false.
        /// </summary>
        public static bool TerminateProcess(Process process)
        {
            bool terminated = false;

            if (process != null)
            {
                bool canClose = process.CloseMainWindow();
                if (!canClose)
                {
                    process.Kill();
                    terminated = process.WaitForExit(1000);
                }
                else
                {
                    bool exited = process.WaitForExit(2000);
                    if (!exited)
                    {
                        process.Kill();
                        terminated = process.WaitForExit(1000);
                    }
                }
            }

            return terminated;
        }

        /// <summary>
        /// True when at least one process has the name, after a trailing ".exe" is removed; a null
        /// or empty name gives false without querying processes.
        /// </summary>
        public static bool CheckProcessIsActive(string naam)
        {
            bool isActive = false;
            if (!string.IsNullOrEmpty(naam))
            {
                string exeName = naam;
                if (Lib.IsGelijk(Path.GetExtension(naam), ".exe"))
                {
                    exeName = Path.GetFileNameWithoutExtension(exeName);
                }

                Process[] allProcess = Process.GetProcessesByName(exeName);
                isActive = allProcess.Count() > 0;
            }
            return isActive;
        }

        /// <summary>
        /// Counts running processes with the name, after a trailing ".exe" is removed; a null or
        /// empty name gives 0.
        /// </summary>
        public static int ProcessCount(string naam)
        {
            int procesCount = 0;
            if (!string.IsNullOrEmpty(naam))
            {
                string exeName = naam;
                if (Lib.IsGelijk(Path.GetExtension(naam), ".exe"))
                {
                    exeName = Path.GetFileNameWithoutExtension(exeName);
                }

                Process[] allProcess = Process.GetProcessesByName(exeName);
                procesCount = allProcess.Count();
            }
            return procesCount;
        }

        /// <summary>
        /// Returns the first line of the file at AppPars.IO.GetServiceTagPath(), or an empty string
        /// when the file is missing (reported as ServiceTagFileNotFound) or unreadable
        /// (ServiceTagReadError).
        /// </summary>
        public static string ReadServiceTag(IBugUnit bugUnit = null)
        {
            string serviceTag = string.Empty;
            try
            {
                string servicetagPath = AppPars.IO.GetServiceTagPath();
                if (File.Exists(servicetagPath))
                {
                    using (var sr = new StreamReader(servicetagPath))
                    {
                        // ReadLine returns null for an empty file, so the result is null rather
                        // than empty in that case.
                        serviceTag = sr.ReadLine();
                    }
                }
                else
                {
                    string details = $"File not found: {servicetagPath}";
                    StatusDispatcher.SendBug(bugUnit, enumBugCode.ServiceTagFileNotFound, details, null);
                }
            }
            catch (Exception ex)
            {
                serviceTag = string.Empty;
                StatusDispatcher.SendBug(bugUnit, enumBugCode.ServiceTagReadError, string.Empty, ex);
            }

            return serviceTag;
        }

        /// <summary>
        /// Reads the IxnoDex executable name from the monitor config. Only when one is set does it
        /// build the full path from the root directory derived from the same config path, passing
        /// isTesting through; otherwise it returns empty.
        /// </summary>
        public static string GetIxnoDexPath(string pathMonitorConfig, bool isTesting)
        {
            string menuPath = string.Empty;

            var menuName = GetIxnoDexExeName(pathMonitorConfig);
            if (!string.IsNullOrEmpty(menuName))
            {
                string rootOnwijsDir = AppPars.IO.GetRootOnwijsDirectory(pathMonitorConfig);
                menuPath = AppPars.IO.GetOnwijsMenExePath(rootOnwijsDir, menuName, isTesting);
            }

            return menuPath;
        }
        /// <summary>
        /// Reads the config with XmlMonitorConfig.Read(path, false, null) and returns IxnoDexExe
        /// without folder or extension, e.g. "bin\IxnoDex.exe" gives "IxnoDex"; a null config or an
        /// empty entry gives empty.
        /// </summary>
        public static string GetIxnoDexExeName(string pathMonitorConfig)
        {
            string menuName = string.Empty;

            XmlMonitorConfig monitorDef = XmlMonitorConfig.Read(pathMonitorConfig, false, null);
            if (monitorDef != null)
            {
                string ixnoDexExe = monitorDef.IxnoDexExe;
                if (!string.IsNullOrEmpty(ixnoDexExe))
                {
                    menuName = System.IO.Path.GetFileNameWithoutExtension(ixnoDexExe);
                }
            }

            return menuName;
        }

        /// <summary>
        /// Returns "&lt;unknown&gt;" instead of a null or empty file version, so the text is never
        /// blank.
        /// </summary>
        public static string GetIxnoDexVersionDesc(string ixnoDexPath)
        {
            string versie = VersionHelper.GetFileVersion(ixnoDexPath);
            if (string.IsNullOrEmpty(versie))
            {
                versie = "<unknown>";
            }
            return versie;
        }

        /// <summary>
        /// Writes the text from Lib.GetDateTimeString into the file, replacing any content; any
        /// write failure, such as a missing parent folder, gives false.
        /// </summary>
        public static bool CreateWatchFile(string path)
        {
            bool fileCreated = false;
            if (!string.IsNullOrEmpty(path))
            {
                string dateNow = Lib.GetDateTimeString();
                try
                {
                    File.WriteAllText(path, dateNow);
                    fileCreated = true;
                }
                catch { fileCreated = false; }
            }
            return fileCreated;
        }

        /// <summary>
        /// When fileMustExist is true and a path is found, the file and its folder are created only
        /// if the file is absent, so an existing file keeps its content. In every other case, an
        /// empty path included, Lib.IO.DeleteFile is called. flag.MsgSender gets a debug line on
        /// creation, and on deletion only when DeleteFile returns true.
        /// </summary>
        public static void UpdateInstallSignalFile(bool fileMustExist, string onwijsRootDirectory, string ixnoDexProcessName, bool isTesting, FlagBase flag)
        {
            string path = AppPars.IO.GetInstallSignalPath(onwijsRootDirectory, ixnoDexProcessName, isTesting);

            if (!string.IsNullOrEmpty(path) && fileMustExist)
            {
                if (!File.Exists(path))
                {
                    // The folder is created first because CreateWatchFile does not create missing
                    // folders.
                    Lib.IO.CreateFileDir(path);
                    bool hasCreated = CreateWatchFile(path);
                    string s = "Install-signal file created: " + path;
                    flag.MsgSender.SendDebugLine(s, true, false);
                }
            }
            else
            {
                bool hasDeleted = Lib.IO.DeleteFile(path);
                if (hasDeleted)
                {
                    string s = "Install-signal file deleted: " + path;
                    flag.MsgSender.SendDebugLine(s, true, false);
                }
            }
        }
        public static bool MustUpdateInstaller(string rootOnwijsDir)
        {
            bool mustUpdateInstaller = false;
            if (IsInstaller())
            {
                string monitorExePath = AppPars.IO.GetDefaultMonitorExePath(rootOnwijsDir);
                string monitorVersion = Utils.GetMonitorVersion(monitorExePath);
                mustUpdateInstaller = VersionHelper.VersionIsHigher(monitorVersion, "5.5.7.5");
            }
            return mustUpdateInstaller;
        }

        /// <summary>
        /// Reads the public field Versie of type AppPars from the given executable in a temporary
        /// AppDomain through DoGetConstValue.
        /// </summary>
        public static string GetMonitorVersion(string monitorExePath)
        {
            string className = "AppPars";
            string constName = "Versie";
            return DoGetConstValue(monitorExePath, className, constName, false);
        }

        /// <summary>
        /// Reads the public field Versie of type MonitorStarter.
        /// </summary>
        public static string GetMonitorStarterVersion(string menuExePath)
        {
            string className = "MonitorStarter";
            string constName = "Versie";
            return DoGetConstValue(menuExePath, className, constName, false);
        }

        /// <summary>
        /// Reads the public field ver of type AppVersion.
        /// </summary>
        public static string GetMenuVersion(string menuExePath)
        {
            return DoGetConstValue(menuExePath, "AppVersion", "ver", false);
        }

        /// <summary>
        /// cMonitorThresholdVersion is looked up among non-public static fields, hence isPrivate
        /// set to true.
        /// </summary>
        public static string GetMonitorStarterThreshold(string menuExePath)
        {
            return DoGetConstValue(menuExePath, "MonitorStarter", "cMonitorThresholdVersion", true);
        }

        /// <summary>
        /// Proxy class like AppVersionFinder; its methods run inside the temporary domain created
        /// by DoGetConstValue.
        /// </summary>
        private class MonitorConstantFinder : MarshalByRefObject
        {
            /// <summary>
            /// Finds the first type with the short name className and its public field constName,
            /// then returns that value as text; non-string values and null both become an empty
            /// string.
            /// </summary>
            public string GetConstValue(string path, string className, string constName)
            {
                string outValue = string.Empty;

                Assembly a = Assembly.LoadFrom(path);
                if (a != null)
                {
                    Type t = a.GetTypes().FirstOrDefault(x => Lib.IsGelijk(x.Name, className));
                    if (t != null)
                    {
                        // GetField matches the name exactly, and GetValue(null) reads a static or
                        // const field without needing an instance.
                        FieldInfo constantValue = t.GetField(constName);
                        if (constantValue != null)
                        {
                            string value = constantValue.GetValue(null) as string;
                            outValue = string.IsNullOrEmpty(value) ? "" : value;
                        }
                    }
                }
                return outValue;
            }

            /// <summary>
            /// Works like GetConstValue but looks only among non-public static fields, private
            /// const fields included, and matches the name with case-sensitive equality.
            /// </summary>
            public string GetPrivateConstValue(string path, string className, string constName)
            {
                string outValue = string.Empty;

                Assembly a = Assembly.LoadFrom(path);
                if (a != null)
                {
                    Type t = a.GetTypes().FirstOrDefault(x => Lib.IsGelijk(x.Name, className));
                    if (t != null)
                    {
                        FieldInfo[] fields = t.GetFields(BindingFlags.Static | BindingFlags.NonPublic);
                        FieldInfo constantValue = fields.FirstOrDefault(x => x.Name == constName);
                        if (constantValue != null)
                        {
                            string value = constantValue.GetValue(null) as string;
                            outValue = string.IsNullOrEmpty(value) ? "" : value;
                        }
                    }
                }
                return outValue;
            }
        }

        /// <summary>
        /// Creates an AppDomain, builds a MonitorConstantFinder inside it and runs the public or
        /// non-public lookup; any exception gives an empty string.
        /// </summary>
        public static string DoGetConstValue(string path, string className, string constName, bool isPrivate)
        {
            string outValue = string.Empty;

            AppDomain appDomain = null;
            try
            {
                appDomain = AppDomain.CreateDomain("TempDomein");
                string f = typeof(MonitorConstantFinder).Assembly.FullName;
                MonitorConstantFinder proxy = (MonitorConstantFinder)appDomain.CreateInstanceAndUnwrap(f, typeof(MonitorConstantFinder).FullName);
                if (isPrivate)
                {
                    outValue = proxy.GetPrivateConstValue(path, className, constName);
                }
                else
                {
                    outValue = proxy.GetConstValue(path, className, constName);

                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                outValue = string.Empty;
            }
            finally
            {
                if (appDomain != null)
                {
                    // Unload is not wrapped in its own try here, so an error while unloading
                    // reaches the caller.
                    AppDomain.Unload(appDomain);
                }
            }

            return outValue;
        }

        /// <summary>
        /// Deletes the whole tree only when its parent folder is named "Download" under
        /// Lib.IsGelijk. E.g. "…\Download\pkg" qualifies but "…\Download" does not, because
        /// GetDirectoryName drops the last segment first; a trailing separator shifts the test one
        /// level. Each failure is sent as a warning and returns false.
        /// </summary>
        public static bool RemoveDownloadDir(string downloadDir, StatusDispatcher msgSender)
        {
            bool hasDeleted = false;

            if (!string.IsNullOrEmpty(downloadDir) && Directory.Exists(downloadDir))
            {
                var folderName = Path.GetFileName(Path.GetDirectoryName(downloadDir));
                if (Lib.IsGelijk(folderName, "Download"))
                {
                    try
                    {
                        // The true flag removes subfolders and files as well; Directory.Delete
                        // throws on read-only files or files in use, which ends up in the warning.
                        Directory.Delete(downloadDir, true);
                        hasDeleted = true;
                    }
                    catch (Exception ex)
                    {
                        string s = "Error deleting download directory: " + ex.Message;
                        StatusDispatcher.SendException(msgSender, s, false, enumLogRegelPriority.Warning);
                    }
                }
                else
                {
                    string s = "Could not delete download dir. The directory is not a valid download folder: " + downloadDir;
                    StatusDispatcher.SendException(msgSender, s, false, enumLogRegelPriority.Warning);
                }


            }
            else
            {
                string s = "Could not delete download dir. Not found: " + downloadDir;
                StatusDispatcher.SendException(msgSender, s, false, enumLogRegelPriority.Warning);
            }

            return hasDeleted;
        }

        /// <summary>
        /// Deletes the whole folder that holds patchFile.FilePath. A null patchFile does nothing
        /// and returns false without a message.
        /// </summary>
        public static bool RemovePatchDir(XmlVersionFile patchFile, StatusDispatcher msgSender)
        {
            bool hasDeleted = false;

            if (patchFile != null)
            {
                string dir = Path.GetDirectoryName(patchFile.FilePath);
                if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                {
                    try
                    {
                        // Only the folder's own attributes are reset; read-only files inside still
                        // make Directory.Delete throw, which is reported as a warning.
                        File.SetAttributes(dir, FileAttributes.Normal);
                        Directory.Delete(dir, true);
                        hasDeleted = true;
                    }
                    catch (Exception ex)
                    {
                        string s = "Error deleting patch directory: " + ex.Message;
                        StatusDispatcher.SendException(msgSender, s, false, enumLogRegelPriority.Warning);
                    }
                }
                else
                {
                    string s = "Could not delete patch directory. Not found: " + dir;
                    StatusDispatcher.SendException(msgSender, s, false, enumLogRegelPriority.Warning);
                }
            }

            return hasDeleted;
        }

        /// <summary>
        /// Empties updateInfo.DownloadDir but keeps the folder itself; a null updateInfo does
        /// nothing.
        /// </summary>
        public static bool RemoveContentsDownloadDir(PackageUpdateInfo updateInfo, StatusDispatcher msgSender)
        {
            bool hasDeleted = false;

            if (updateInfo != null)
            {
                var dlDir = updateInfo.DownloadDir;
                DoEmptyDir(dlDir);
            }

            return hasDeleted;
        }

        /// <summary>
        /// Deletes every file, clearing read-only first, then empties and removes each subfolder
        /// depth first. Each single failure is swallowed so one locked file does not stop the rest;
        /// a subfolder left non-empty stays, because Delete without recursion refuses non-empty
        /// folders.
        /// </summary>
        private static void DoEmptyDir(string path)
        {
            DirectoryInfo dirInfo = GetDirInfo(path);
            if (dirInfo != null)
            {
                FileInfo[] filesInDir = GetFileList(dirInfo);

                foreach (FileInfo file in filesInDir)
                {
                    try { file.IsReadOnly = false; file.Delete(); } catch { }
                }

                var di = dirInfo;
                // Each subfolder is emptied before its own Delete, which removes only empty
                // folders.
                foreach (DirectoryInfo subDir in di.EnumerateDirectories())
                {
                    DoEmptyDir(subDir.FullName);
                    try { subDir.Delete(); } catch { }
                }
            }

            try { dirInfo.Refresh(); } catch { }
        }

        /// <summary>
        /// Returns null for an empty path or when the constructor rejects the path; the folder does
        /// not have to exist for this to succeed.
        /// </summary>
        private static DirectoryInfo GetDirInfo(string path)
        {
            DirectoryInfo info = null;

            if (!string.IsNullOrEmpty(path))
            {
                try { info = new DirectoryInfo(path); }
                catch { info = null; }
            }

            return info;
        }

        /// <summary>
        /// Shared empty arrays returned on failure, so callers can loop without checking for null.
        /// </summary>
        private static FileInfo[] cEmptyFileInfoArray = new FileInfo[] { };
        private static DirectoryInfo[] cEmptyDirectoryInfoArray = new DirectoryInfo[] { };

        /// <summary>
        /// ToArray forces the enumeration inside the try, so errors from a missing or inaccessible
        /// folder are caught here instead of during the caller's loop.
        /// </summary>
        private static FileInfo[] GetFileList(DirectoryInfo dirInfo)
        {
            FileInfo[] list = cEmptyFileInfoArray;
            if (dirInfo != null)
            {
                try { list = dirInfo.EnumerateFiles().ToArray(); }
                catch { list = cEmptyFileInfoArray; }
            }

            return list;
        }
        /// <summary>
        /// Same pattern as GetFileList, for subfolders.
        /// </summary>
        private static DirectoryInfo[] GetDirList(DirectoryInfo dirInfo)
        {
            DirectoryInfo[] list = cEmptyDirectoryInfoArray;
            if (dirInfo != null)
            {
                try { list = dirInfo.EnumerateDirectories().ToArray(); }
                catch { list = cEmptyDirectoryInfoArray; }
            }

            return list;
        }

        /// <summary>
        /// Combines the free space and the total size of the drive holding the folder. E.g.
        /// 50,000,000,000 free of 200,000,000,000 gives "50 GB (25%)". Empty when free space is -1
        /// or the size is not positive.
        /// </summary>
        public static string GetFreeSpaceDesc(string rootOnwijsDirectory)
        {
            string freeSpaceDesc = string.Empty;
            long freeSpace = GetTotalFreeSpace(rootOnwijsDirectory);
            long diskSize = GetTotalDiskSpace(rootOnwijsDirectory);
            if (freeSpace > -1 && diskSize > 0)
            {
                // The cast to double avoids integer division, and the int cast truncates, so 25.9%
                // shows as 25.
                string procent = ((int)(100 * (double)freeSpace / diskSize)).ToString();
                freeSpaceDesc = Utils.BytesToOms(freeSpace) + " (" + procent + "%)";
            }
            return freeSpaceDesc;
        }
        /// <summary>
        /// Returns the TotalFreeSpace of the ready drive whose Name equals the path root, e.g.
        /// "C:\" for "C:\data"; -1 when nothing matches or the path is empty, and errors are
        /// reported with UtilTotalFreeSize.
        /// </summary>
        public static long GetTotalFreeSpace(string rootOnwijsDirectory, IBugUnit bugUnit = null)
        {
            long freeSpace = -1;
            if (!string.IsNullOrEmpty(rootOnwijsDirectory))
            {
                try
                {
                    string rootDrive = Path.GetPathRoot(rootOnwijsDirectory);
                    foreach (DriveInfo drive in DriveInfo.GetDrives())
                    {
                        // The comparison ignores case, so a root of "c:\" still matches drive
                        // "C:\"; drives that are not ready are skipped because their sizes would
                        // throw.
                        if (drive.IsReady && string.Equals(drive.Name, rootDrive, StringComparison.CurrentCultureIgnoreCase))
                        {
                            freeSpace = drive.TotalFreeSpace;
                        }
                    }
                }
                catch (Exception ex)
                {
                    StatusDispatcher.SendBug(bugUnit, enumBugCode.UtilTotalFreeSize, "", ex);
                }
            }

            return freeSpace;
        }

        /// <summary>
        /// -1 unless the path exists as a file or folder and has a root; otherwise it returns the
        /// TotalSize of the DriveInfo built from the path.
        /// </summary>
        public static long GetTotalDiskSpace(string path)
        {
            long disksize = -1;
            if (File.Exists(path) || Directory.Exists(path))
            {
                var rootDrive = Path.GetPathRoot(path);
                if (!string.IsNullOrEmpty(rootDrive))
                {
                    disksize = new DriveInfo(path).TotalSize;
                }
            }

            return disksize;
        }

        /// <summary>
        /// True whenever any debugger is attached, not only Visual Studio.
        /// </summary>
        public static bool IsInVisualStudio()
        {
            return Debugger.IsAttached;
        }

        public static string GetExeDirectory()
        {
            return Path.GetDirectoryName(GetExePath());
        }

        /// <summary>
        /// Returns the path of the assembly that holds Utils: CodeBase is a file URI, and
        /// Uri.LocalPath turns it into a local path with escapes such as %20 decoded.
        /// </summary>
        public static string GetExePath()
        {
            return new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
        }

        public static string GetExeFileName()
        {
            return Path.GetFileName(GetExePath());
        }

        /// <summary>
        /// Throws only while a debugger is attached; otherwise it does nothing.
        /// </summary>
        public static void ThrowTestException()
        {
            if (IsInVisualStudio())
            {
                throw new Exception("Code generated test exception.");
            }
        }

        /// <summary>
        /// Returns 0 for an empty path, a missing file or any error, so 0 does not prove the file
        /// is empty.
        /// </summary>
        public static long GetFileSize(string filePath)
        {
            long size = 0;
            if (!string.IsNullOrEmpty(filePath))
            {
                try { size = new FileInfo(filePath).Length; }
                catch { }
            }
            return size;
        }

        /// <summary>
        /// Writes or appends only when the path's root folder exists. A relative path has an empty
        /// root, which Directory.Exists rejects, so it returns false without a report. A missing
        /// parent folder throws and is reported with UtilWriteTekstFile.
        /// </summary>
        public static bool WriteTekst(string targetPath, string tekst, bool doAppend, IBugUnit bugUnit = null)
        {
            bool schrijfOk = false;

            try
            {
                if (!string.IsNullOrEmpty(targetPath))
                {
                    string rootDirectory = System.IO.Path.GetPathRoot(targetPath);

                    if (System.IO.Directory.Exists(rootDirectory))
                    {
                        if (doAppend)
                        {
                            // AppendAllText creates the file when it is absent, so appending to a
                            // new path behaves like writing.
                            System.IO.File.AppendAllText(targetPath, tekst);
                        }
                        else
                        {
                            System.IO.File.WriteAllText(targetPath, tekst);
                        }
                        schrijfOk = true;
                    }
                }
            }
            catch (Exception ex)
            {
                schrijfOk = false;
                StatusDispatcher.SendBug(bugUnit, enumBugCode.UtilWriteTekstFile, "", ex);
            }
            return schrijfOk;
        }

        /// <summary>
        /// Looks up the extension including its dot, e.g. ".xml", in AppPars.cEncryptSrcExt using
        /// Lib.LijstBevatString; a name without extension looks up an empty string.
        /// </summary>
        public static bool ExtRequiresEncrypting(string nameOrPath)
        {
            bool encryptNeeded = false;
            if (!string.IsNullOrEmpty(nameOrPath))
            {
                string r = Path.GetExtension(nameOrPath);
                encryptNeeded = Lib.LijstBevatString(AppPars.cEncryptSrcExt, r);
            }
            return encryptNeeded;
        }

        /// <summary>
        /// Compares the file name of the assembly holding Utils with "MonitorInstaller.exe" using
        /// Lib.IsGelijk.
        /// </summary>
        public static bool IsInstaller()
        {
            string exeName = Path.GetFileName(GetExePath());
            return Lib.IsGelijk(exeName, "MonitorInstaller.exe");
        }

        /// <summary>
        /// A Guid is 16 bytes, which Base64 encodes as 24 characters ending in "=="; the first 22
        /// characters keep all 128 bits. The result can contain '+' and '/'.
        /// </summary>
        public static string GetUniqueID()
        {
            string id = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            string uniqueID = id.Substring(0, 22);
            return uniqueID;
        }

        /// <summary>
        /// Cuts the url at the first "?t=", e.g. "x/a.zip?t=123" gives "x/a.zip"; a url without it
        /// comes back unchanged and a null or empty one gives empty.
        /// </summary>
        public static string StripUniqueArg(string url)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(url))
            {
                int i = url.IndexOf("?t=");
                result = i > -1 ? url.Substring(0, i) : url;
            }
            return result;
        }
        /// <summary>
        /// Drops the part after the last underscore, e.g. "ABC_DEF_NL" gives "ABC_DEF". When that
        /// underscore is at index 0 nothing is cut. A null input throws on Contains.
        /// </summary>
        public static string GetPackageID(string fullPackageID)
        {
            string packageID = fullPackageID;
            if (packageID.Contains("_"))
            {
                int lastChar = packageID.LastIndexOf("_");
                if (lastChar != 0)
                {
                    packageID = fullPackageID.Substring(0, lastChar);
                }
            }
            return packageID;
        }
        /// <summary>
        /// Returns the text after the last underscore, e.g. "ABC_DEF_NL" gives "NL"; with no
        /// underscore, or one as the last character, the whole input comes back.
        /// </summary>
        public static string GetPackageCountryID(string fullPackageID)
        {
            string landID = fullPackageID;
            if (landID.Contains("_"))
            {
                int postPos = landID.LastIndexOf("_");
                if (postPos != fullPackageID.Length - 1)
                {
                    landID = fullPackageID.Substring(postPos + 1);
                }
            }
            return landID;
        }

        /// <summary>
        /// Removes everything up to and including the first underscore, e.g. "NL_Reken_1" gives
        /// "Reken_1". No underscore returns the name unchanged, and a first underscore that is also
        /// the last character gives empty.
        /// </summary>
        public static string RemovePrefix(string name)
        {
            string result;
            if (string.IsNullOrEmpty(name))
            {
                result = string.Empty;
            }
            else
            {
                int pos = name.IndexOf("_");
                if (pos == -1)
                {
                    result = name;
                }
                else if (pos == name.Length - 1)
                {
                    result = string.Empty;
                }
                else
                {
                    result = name.Substring(pos + 1);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds appCode_countryCode[version], e.g. "APP", "NL", "1.2" give "APP_NL[1.2]"; if any
        /// part is empty the key is empty. The three parsers below read this shape back.
        /// </summary>
        public static string GetAppKey(string appCode, string countryCode, string version)
        {
            string appKey = string.Empty;
            if (!string.IsNullOrEmpty(appCode) && !string.IsNullOrEmpty(countryCode) && !string.IsNullOrEmpty(version))
            {
                appKey = appCode + "_" + countryCode + "[" + version + "]";
            }

            return appKey;
        }

        /// <summary>
        /// Returns the text before the first underscore, e.g. "APP" from "APP_NL[1.2]"; empty when
        /// there is no underscore or it is the first character.
        /// </summary>
        public static string GetAppCodefromKey(string appKey)
        {
            string appCode = "";

            if (!string.IsNullOrEmpty(appKey))
            {
                int pos = appKey.IndexOf('_');
                appCode = pos > 0 ? appKey.Substring(0, pos) : string.Empty;

            }

            return appCode;
        }

        /// <summary>
        /// Returns the text between the first '_' and the first '[', e.g. "NL" from "APP_NL[1.2]";
        /// it needs at least one character between them, else empty.
        /// </summary>
        public static string GetAppCountryCodeFromKey(string appKey)
        {
            string countryCode = "";

            if (!string.IsNullOrEmpty(appKey))
            {
                int pos = appKey.IndexOf('_');
                int pos2 = appKey.IndexOf('[');
                if (pos > 0 && pos2 > pos + 1)
                {
                    countryCode = appKey.Substring(pos + 1, pos2 - pos - 1);
                }
            }
            return countryCode;
        }

        /// <summary>
        /// Returns the text between the first '[' and the first ']', e.g. "1.2" from "APP_NL[1.2]";
        /// '[' must not be first and at least one character must lie between, else empty.
        /// </summary>
        public static string GetAppVersionFromAppKey(string appKey)
        {
            string appVersion = "";

            if (!string.IsNullOrEmpty(appKey))
            {
                int pos1 = appKey.IndexOf('[');
                int pos2 = appKey.IndexOf(']');
                if (pos1 > 0 && pos2 > pos1 + 1)
                {
                    appVersion = appKey.Substring(pos1 + 1, pos2 - pos1 - 1);
                }
            }

            return appVersion;
        }

        /// <summary>
        /// True when the IxnoDexExe named in the monitor config exists beside the assembly holding
        /// Utils; here the config is read with true as its second argument, unlike
        /// GetIxnoDexExeName.
        /// </summary>
        public static bool IsStubTesting(string monitorFilePad)
        {
            bool isStubTesting = false;

            XmlMonitorConfig monitorDef = XmlMonitorConfig.Read(monitorFilePad, true, null);
            if (monitorDef != null)
            {
                // Path.Combine returns the second part alone when it is rooted, so an absolute
                // IxnoDexExe is checked where it points.
                string stubPath = Path.Combine(GetExeDirectory(), monitorDef.IxnoDexExe);
                isStubTesting = File.Exists(stubPath);
            }

            return isStubTesting;
        }

        /// <summary>
        /// Queues Application.Current.Shutdown on the WPF dispatcher, so it can be called from a
        /// worker thread and returns before the shutdown happens. With no current Application the
        /// NullReferenceException is swallowed.
        /// </summary>
        public static void Shutdown()
        {
            try
            {
                Action shutdown = () =>
                {
                    Application.Current.Shutdown();
                };
                Application.Current.Dispatcher.BeginInvoke(shutdown);
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Calls CodeReader.CheckCode only for a non-empty path that Lib.IO.IsXml accepts and that
        /// exists; otherwise returns false.
        /// </summary>
        public static bool CheckProtectionCode(string path)
        {
            bool codeOk = false;
            if (!string.IsNullOrEmpty(path) && Lib.IO.IsXml(path))
            {
                if (File.Exists(path))
                {
                    codeOk = CodeReader.CheckCode(path);
                }
            }
            return codeOk;
        }

        /// <summary>
        /// Same guards as CheckProtectionCode, then calls CodeReader.RenewCode.
        /// </summary>
        public static bool RenewCode(string path)
        {
            bool renewCodeOk = false;
            if (!string.IsNullOrEmpty(path) && Lib.IO.IsXml(path))
            {
                if (File.Exists(path))
                {
                    renewCodeOk = CodeReader.RenewCode(path);
                }
            }
            return renewCodeOk;
        }

        /// <summary>
        /// Only the file name is tested; the folder and whether the file exists play no part, and a
        /// null or empty path gives false.
        /// </summary>
        public static bool IsIxnoDex(string filePath)
        {
            bool isIxnoDex = false;

            if (!string.IsNullOrEmpty(filePath))
            {
                string fileName = Path.GetFileName(filePath);
                string ext = Path.GetExtension(fileName);
                // The file name must contain "IxnoDex" and end in ".exe".
                isIxnoDex = Lib.TekstBevatSubString(fileName, "IxnoDex") && Lib.IsGelijk(ext, ".exe");
            }

            return isIxnoDex;
        }

        /// <summary>
        /// Pauzeer de uitvoering voor xxx tijd
        /// (Door Task uitvoering gebeurt er tijdens deze periode niets)
        /// </summary>
        /// <param name="wachtTijInSec">periode in seconden</param>
        public static void Wacht(double wachtTijInSec, FlagToken flag)
        {
            // Blocks the calling thread on WachtTaak until the delay ends or flag.Token is
            // cancelled. Cancellation becomes false inside WachtTaak, and anything else is
            // swallowed here, so the method does not throw.
            try
            {
                Task<bool> t = WachtTaak(wachtTijInSec, flag.Token);
                t.Wait();
            }
            catch { }
        }

        /// <summary>
        /// Polls every 200 ms and returns at most about 200 ms after flag.CanContinue turns false
        /// or the time runs out; e.g. 1 second takes about five sleeps, and zero or a negative time
        /// returns at once.
        /// </summary>
        public static void Wacht(double wachtTijdInSec, FlagBase flag)
        {
            // UtcNow keeps the elapsed time free of jumps when local time changes for daylight
            // saving.
            DateTime starttime = DateTime.UtcNow;
            TimeSpan verstrekenTijd = TimeSpan.Zero;

            try
            {
                while (flag.CanContinue && verstrekenTijd.TotalSeconds < wachtTijdInSec)
                {
                    System.Threading.Thread.Sleep(200);
                    DateTime nowTime = DateTime.UtcNow;
                    verstrekenTijd = nowTime - starttime;
                }
            }
            catch { }

        }

        /// <summary>
        /// Returns true after the full delay and false when the token is cancelled, because
        /// Task.Delay then throws TaskCanceledException, or when Task.Delay rejects the value.
        /// </summary>
        public static async Task<bool> WachtTaak(double wachtTijdInSec, CancellationToken token)
        {
            bool result = true;
            try
            {
                // Seconds become whole milliseconds by truncation, e.g. 1.5 gives 1500 and 0.0009
                // gives 0, which completes at once.
                await Task.Delay((int)(wachtTijdInSec * 1000.0), token);
            }
            catch { result = false; }
            return result;
        }

        /// <summary>
        /// Uses powers of ten and rounds to whole units, e.g. 2,400,000 gives "2 MB" and 999 gives
        /// "999 B"; a negative count, such as the -1 other helpers return, gives "UNKNOWN".
        /// </summary>
        public static string BytesToOms(long bytes)
        {
            string omschr = string.Empty;
            if (bytes < 0)
            {
                omschr = "UNKNOWN";
            }
            else if (bytes > Math.Pow(10, 3) && bytes < Math.Pow(10, 6))
            {
                omschr = Math.Round(bytes * Math.Pow(10, -3)).ToString() + " KB";
            }
            else if (bytes > Math.Pow(10, 6) && bytes < Math.Pow(10, 9))
            {
                omschr = Math.Round(bytes * Math.Pow(10, -6)).ToString() + " MB";
            }
            else if (bytes > Math.Pow(10, 9))
            {
                omschr = Math.Round(bytes * Math.Pow(10, -9)).ToString() + " GB";
            }
            else
            {
                omschr = bytes.ToString() + " B";
            }
            return omschr;
        }

        /// <summary>
        /// Sums the sizes of all files in the folder and its subfolders; 0 for an empty path or
        /// missing folder, -1 when listing or reading any file fails, e.g. an inaccessible
        /// subfolder.
        /// </summary>
        public static long BytesInDir(string path)
        {
            long size = 0;
            try
            {
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                {
                    // GetFiles lists every path first, and each FileInfo.Length is read while
                    // summing, so a file deleted in between throws and the result is -1.
                    size = Directory.GetFiles(path, "*", SearchOption.AllDirectories).Sum(t => (new FileInfo(t).Length));
                }
            }
            catch { size = -1; }

            return size;
        }

        /// <summary>
        /// The probe's address: appSettings InternetCheckUrl of ObmeVia.exe.config, else the written one.
        /// </summary>
        internal static string InternetCheckUrl = System.Configuration.ConfigurationManager.AppSettings["InternetCheckUrl"] ?? "http://google.com/generate_204";

        /// <summary>
        /// Treats the network as reachable when a GET to InternetCheckUrl opens a response stream;
        /// any exception, an HTTP error status from WebClient included, gives false. The call
        /// blocks the calling thread until a response or an error.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            bool isReachable = false;
            try
            {
                using (var client = new System.Net.WebClient())
                {
                    // Only opening the stream matters; it is disposed without being read.
                    using (var stream = client.OpenRead(InternetCheckUrl))
                    {
                        isReachable = true;
                    }
                }
            }
            catch
            {
                isReachable = false;
            }
            return isReachable;
        }
    }
}

/*
 * Computes, stores and checks a protection code for an XML config, and records a matching value in
 * the registry under a given executable name. CheckCode loads the config, saves its path in
 * crConfigPath and compares the root's ProtectionCode attribute with a freshly computed code. The
 * code comes from the volume serial of the config's drive, or the machine name if that is empty,
 * seeded with the length of the root's inner XML. GetCode, SetCode and GetSerial read
 * crConfigPath, so CheckCode must run before them. StartActivator finds an activator executable
 * near this assembly and launches it with this assembly's path.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Microsoft.Win32;
using System.Reflection;
using System.IO;
using System.Xml;
using Obraro;

namespace Obraro
{    
    public static class CodeReader
    {
        public static string crConfigPath;
        private static readonly string attProtectionCode = "ProtectionCode";
        private static readonly string _codeChars = "QWERTYUIOPASDFGHJKLZXCVBNMqwertyuiopasdfhgjklzxcvbnm1234567890";

        /// <summary>
        /// Candidate paths for AlternativeGetPath, tried in this order, each relative to the
        /// executing assembly's folder.
        /// </summary>
        private static readonly string[] _activatorPaths =
            {
                "activator.exe",
                @"../activator.exe",
                @"../../activator.exe",                
                @"../../Resources/activator.exe",
                @"data/ObraroActivator.exe",
                @"resources/ObraroActivator.exe"
            };

        #region DirectDecode
        /// <summary>
        /// Returns the computed code and also writes it into the root's ProtectionCode attribute. A
        /// null root or any exception gives an empty string, and an exception is also reported.
        /// </summary>
        public static string SetCode(XmlElement rootNode)
        {
            string resultCode = string.Empty;
            if (rootNode != null)
            {
                try
                {
                    resultCode = GetCode(rootNode);
                    // InnerXml covers only the root's content and not its own attributes, so
                    // adding ProtectionCode leaves the length seed unchanged and CheckNodeCode
                    // later computes the same value.
                    rootNode.SetAttribute(attProtectionCode, GetCode(rootNode));
                }
                catch
                {
                    BugReporter.ReportBug(4, "", null);
                    resultCode = string.Empty;
                }
            }   
            return resultCode;
        }

        [DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation")]
        private static extern long GetVolumeInformation(
            string PathName,
            StringBuilder VolumeNameBuffer,
            uint VolumeNameSize,
            ref uint VolumeSerialNumber,
            ref uint MaximumComponentLength,
            ref uint FileSystemFlags,
            StringBuilder FileSystemNameBuffer,
            uint FileSystemNameSize);

        /// <summary>
        /// Walks from dir up through its parents looking for ObraroActivator.exe and returns the
        /// first match, or an empty string. For example, starting at C:\a\b it checks C:\a\b, then
        /// C:\a, then stops, because the next parent equals the root C:\ and the root itself is not
        /// checked.
        /// </summary>
        public static string GetPath(string dir)
        {
            string path = string.Empty;
            string activatorPath = Path.Combine(dir, "ObraroActivator.exe");
            if (File.Exists(activatorPath))
            {
                path = activatorPath;
            }
            else
            {
		string rootPath = Path.GetPathRoot(activatorPath);
                string searchDir = Path.Combine(dir, "..");
                searchDir = Path.GetFullPath(searchDir);
		if (searchDir != rootPath)
                {
                    path = GetPath(searchDir);
                }
            }  

            return path;
        }

        /// <summary>
        /// Appends "..\..\activator.exe" to each entry of _activatorPaths under the assembly folder
        /// and returns the first path that exists, or an empty string if none do.
        /// </summary>
        public static string AlternativeGetPath()
        {
            string path = string.Empty;

            string currentDir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            foreach (string activatorPath in _activatorPaths)
            {
                string searchPath = Path.Combine(currentDir, activatorPath);
                searchPath = Path.Combine(searchPath, @"..\..\activator.exe");
                if (File.Exists(searchPath))
                {
                    path = searchPath;
                    break;
                }
            }
            return path;
        }

        /// <summary>
        /// Start the activator. You can specify a search directory if you want. Then the activator is searched for there and in its parent folders up to the root directory.
        /// When no searchDir is supplied the folder of the executing assembly is used. 
        /// </summary>
        /// <param name="searchDir">the (deepest) folder to start searching</param>
        public static void StartActivator (string searchDir = "")
        {
            // Cleared on every call, before any search, whether or not an activator is found.
            DoStart = false;
            
            if (searchDir == "")
            {
                searchDir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            }
            else
            {   // remove filename from path
                // A non-empty argument is treated as a file path, so only its directory is
                // searched.
                searchDir = Path.GetDirectoryName(searchDir);
            }
            string activatorPath = GetPath(searchDir);

            // The fixed candidate list is tried only when the upward search finds nothing, and a
            // bug report is filed if both searches fail.
            if (activatorPath == string.Empty)
            {
                activatorPath = AlternativeGetPath();               
            }

            if (activatorPath != string.Empty)
            {
                StartProcess(activatorPath);
            }
            else
            {
                BugReporter.ReportBug(2, "", null);
            }
        }

        /// <summary>
        /// Starts the activator through the shell with its own folder as the working directory. The
        /// executing assembly's full path is passed as one quoted argument so that spaces in it
        /// stay intact.
        /// </summary>
        private static void StartProcess(string activatorPath)
        {
            string path = Assembly.GetExecutingAssembly().Location;

            Process process = new Process
            {
                StartInfo = new ProcessStartInfo(activatorPath)
                {
                    UseShellExecute = true,
                    WorkingDirectory = Path.GetDirectoryName(activatorPath),
                    Arguments = "\"" + path + "\""
                }
            };
            process.Start();
        }
        #endregion

        #region general methods
        /// <summary>
        /// Stores configPath in crConfigPath before anything else, because GetCode takes the drive
        /// letter from it. A missing file, or any load or check error, gives false.
        /// </summary>
        public static bool CheckCode(string configPath)        
        {
            crConfigPath = configPath;
            bool isValid = false;
            if (File.Exists(configPath))
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the loader from fetching external DTDs or entities
                // referenced by the file.
                doc.XmlResolver = null;
                try
                {
                    doc.Load(configPath);
                    isValid = CheckNodeCode(doc.DocumentElement);

                }
                catch
                {
                    isValid = false;
                }
            }
            return isValid;
        }

        /// <summary>
        /// False when the root is null, has no ProtectionCode attribute, has an empty one, or has
        /// one that differs from the computed code. A mismatch is reported with both values.
        /// </summary>
        public static bool CheckNodeCode(XmlElement rootNode)
        {
            bool isValid = false;
            if (rootNode != null)
            {
                if (rootNode.HasAttribute(attProtectionCode))
                {
                    string configCode = rootNode.GetAttribute(attProtectionCode);
                    string calculatedCode = GetCode(rootNode);
                    isValid = ((configCode != string.Empty) && (configCode == calculatedCode));
                    if (!isValid)
                    {
                        BugReporter.ReportBug(4, configCode + " - " + calculatedCode);
                    }
                }
            }
            return isValid;
        }


        /// <summary>
        /// The first character of crConfigPath is used as the drive letter, so that field must
        /// already hold an absolute path. An empty inner XML gives an empty code, which
        /// CheckNodeCode never accepts.
        /// </summary>
        public static string GetCode(XmlElement rootElement)
        { 
            string resultCode = string.Empty;

            string driveLetter = crConfigPath.Substring(0, 1);
            string vSerial = GetVolumeSerial(driveLetter);
            if (vSerial == string.Empty)
            {
                vSerial = Environment.MachineName;
            }
            if (vSerial != string.Empty)
            {
                int xmlLength = rootElement.InnerXml.Length;
                if (xmlLength > 0)
                {
                    resultCode = GetCodedVersion(vSerial, xmlLength);
                }
            }
            return resultCode;
        }

        public static string GetSerial()
        {
            string driveLetter = crConfigPath.Substring(0, 1);
            return GetVolumeSerial(driveLetter);
        }

        /// <summary>
        /// Appends ":\" to the letter and asks Windows for that volume's serial number, returned as
        /// a decimal string. The return value of the native call is not inspected; only an
        /// exception yields an empty string and a report.
        /// </summary>
        public static string GetVolumeSerial(string strDriveLetter)
        {
            string serialNumber;
            try
            {
                uint serNum = 0;
                uint maxCompLen = 0;
                StringBuilder VolLabel = new StringBuilder(256); // Label
                uint VolFlags = 0;
                StringBuilder FSName = new StringBuilder(256); // File System Name
                strDriveLetter += @":\";
                long Ret = GetVolumeInformation(strDriveLetter, VolLabel, (uint)VolLabel.Capacity, ref serNum, ref maxCompLen, ref VolFlags, FSName, (uint)FSName.Capacity);
                serialNumber = Convert.ToString(serNum);
            }
            catch
            {
                serialNumber = string.Empty;
                BugReporter.ReportBug(3, "", null);
            }
            return serialNumber;
        }

        #endregion

        #region generic general code
        public static bool DoStart = true;
        #endregion

        #region code to generate code
        /// <summary>
        /// Makes one output character per character of text, each one depending on the running
        /// value before it. Example with seed 120 and text "12": '1' (49) gives 120%728+49=169, and
        /// 169%61=47; '2' (50) gives 169%728+50=219, and 219%61=36. So the result is the characters
        /// at indexes 47 and 36.
        /// </summary>
        private static string GetCodedVersion(string text, long seed)
        {
            int charCount = -1;
            long prevChar = seed;
            string resultCode = string.Empty;
            while (charCount < text.Length - 1)
            {
                charCount++;
                int thisChar = text[charCount];
                prevChar = (prevChar % 728) + (thisChar % 1024);
                resultCode += GetCode(prevChar);
            }
            return resultCode;
        }

        private static string GetCode(long number)
        {
            // The modulus is the table length minus one (61), so indexes run from 0 to 60.
            int resultIndex = (int)(number % (_codeChars.Length - 1));
            return _codeChars[resultIndex].ToString();
        }

        #endregion

        #region Registry (with specific index)
        /// <summary>
        /// Returns false whatever exeName is. Nothing here calls GetRegCode from this path.
        /// </summary>
        public static bool CheckRegistry(string exeName = "")
        {
            bool isValid = false;
            return isValid; //only used for test purposes
        }

        /// <summary>
        /// Seeds the coded version with the product of exeName's character codes, with any zero
        /// code counted as 1. For example, "ab" gives 97*98=9506. The drive letter comes from the
        /// executing assembly's location, not from crConfigPath. An empty name leaves the seed at
        /// 1. A long name can overflow the product, which wraps in the default unchecked context.
        /// </summary>
        private static string GetRegCode(string exeName)
        {
            string serialValue = string.Empty;
            string driveLetter = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath.Substring(0, 1);
            string vSerial = GetVolumeSerial(driveLetter);
            if (vSerial == string.Empty)
            {
                vSerial = Environment.MachineName;
            }

            if (vSerial != string.Empty)
            {
                long word = 1;
                for (int i = 0; i < exeName.Length; i++)
                {
                    int index = Convert.ToInt32(exeName[i]);
                    if (index == 0)
                    {
                        index = 1;
                    }
                    word *= index;
                }
                if (word != 0)
                {
                    serialValue = GetCodedVersion(vSerial, word);
                }
            }
            return serialValue;
        }

        /// <summary>
        /// Writes the code under HKCU\SOFTWARE\Obraro\&lt;exeName&gt;, the default base of
        /// ModifyRegistry. Write stores the value name upper-cased as "KEY".
        /// </summary>
        public static bool SetRegistry(string exeName)
        {
            bool isValid = false;
            try
            {
                ModifyRegistry myRegistry = new ModifyRegistry();
                myRegistry.SubKey = @"SOFTWARE\Obraro\" + exeName;
                myRegistry.Write("key", GetRegCode(exeName));
                isValid = true;
            }
            catch
            {
                BugReporter.ReportBug(61, exeName + GetRegCode(exeName));
            }
            return isValid;
        }

        /// <summary>
        /// Overwrites the stored value with "-1" instead of deleting it.
        /// </summary>
        public static void WipeRegistry(string exeName)
        {
            try
            {
                ModifyRegistry myRegistry = new ModifyRegistry();
                myRegistry.SubKey = @"SOFTWARE\Obraro\" + exeName;
                myRegistry.Write("key", "-1");
            }
            catch
            {
                BugReporter.ReportBug(62);
            }
        }
        #endregion        
    }

    #region ModifyRegistry
    //Registry editor
    public class ModifyRegistry
    {
        /// <summary>
        /// The default subkey comes from the product name, and callers such as SetRegistry replace
        /// it before any read or write.
        /// </summary>
        private string subKey = @"SOFTWARE\" + Application.ProductName.ToUpper();
        private Microsoft.Win32.RegistryKey baseRegistryKey =
        Microsoft.Win32.Registry.CurrentUser;

        public string SubKey
        {
            get { return subKey; }
            set { subKey = value; }
        }

        public RegistryKey BaseRegistryKey
        {
            get { return baseRegistryKey; }
            set { baseRegistryKey = value; }
        }

        /// <summary>
        /// If the subkey is missing, it is created and the value name is seeded with "KeyNotFound",
        /// and null is returned. The name is upper-cased, matching Write.
        /// </summary>
        public string Read(string KeyName)
        {
            // Opening the registry key
            RegistryKey rk = baseRegistryKey;
            // Open a subKey as read-only
            RegistryKey sk1 = rk.OpenSubKey(subKey);
            // If the RegistrySubKey doesn't exist -> (null)
            if (sk1 == null)
            {
                // This creation step means a first Read leaves a subkey behind.
                sk1 = rk.CreateSubKey(subKey);
                sk1.SetValue(KeyName.ToUpper(), "KeyNotFound");
                return null;
            }
            else
            {
                try
                {
                    // If the RegistryKey exists I get its value 
                    // or null is returned.
                    return (string)sk1.GetValue(KeyName.ToUpper());
                }
                catch (Exception e)
                {
                    BugReporter.ReportBug(61, KeyName, e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Uses CreateSubKey because it opens the key writable and creates it if absent. Exceptions
        /// are reported, and false is returned.
        /// </summary>
        public bool Write(string KeyName, object Value)
        {
            try
            {
                // Setting
                RegistryKey rk = baseRegistryKey;
                // I have to use CreateSubKey 
                // (create or open it if already exits), 
                // 'cause OpenSubKey open a subKey as read-only
                RegistryKey sk1 = rk.CreateSubKey(subKey);
                // Save the value
                sk1.SetValue(KeyName.ToUpper(), Value);

                return true;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(62, KeyName, e);
                return false;
            }
        }

        /// <summary>
        /// Opens or creates the subkey, then deletes the value under the name exactly as given,
        /// without upper-casing. A missing value raises an exception, which is reported and returns
        /// false.
        /// </summary>
        public bool DeleteKey(string KeyName)
        {
            try
            {
		// Setting
                RegistryKey rk = baseRegistryKey;
                RegistryKey sk1 = rk.CreateSubKey(subKey);
                if (sk1 == null)
                    return true;
                else
                    sk1.DeleteValue(KeyName);

                return true;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(63, subKey, e);

                return false;
            }
        }

        /// <summary>
        /// Deletes the whole subkey tree only if it exists, so a missing subkey still returns true.
        /// </summary>
        public bool DeleteSubKeyTree()
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                RegistryKey sk1 = rk.OpenSubKey(subKey);
                if (sk1 != null)
                    rk.DeleteSubKeyTree(subKey);

                return true;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(63, subKey, e);

                return false;
            }
        }

        /// <summary>
        /// Counts the direct subkeys, or returns 0 if the key is missing or on error.
        /// </summary>
        public int SubKeyCount()
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                RegistryKey sk1 = rk.OpenSubKey(subKey);
                if (sk1 != null)
                    return sk1.SubKeyCount;
                else
                    return 0;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(64, subKey, e);

                return 0;
            }
        }

        /// <summary>
        /// Counts the values of the subkey, or returns 0 if it is missing or on error.
        /// </summary>
        public int ValueCount()
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                RegistryKey sk1 = rk.OpenSubKey(subKey);
                if (sk1 != null)
                    return sk1.ValueCount;
                else
                    return 0;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(64, subKey, e);

                return 0;
            }
        }
    }
    #endregion
}

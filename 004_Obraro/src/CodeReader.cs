/*
 * Ties an XML configuration to the machine it runs on. A code is computed from the serial number
 * of the volume that holds the running assembly and from the length of the root element's inner
 * XML. SetCode stores that code in the root's ProtectionCode attribute, and CheckCode recomputes
 * it and compares the two. The StartActivator overloads search a directory and each of its parents
 * for ObraroActivator.exe, then launch it with this assembly's path as the argument.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Xml;
using System;
using System.Diagnostics;
using System.Reflection;


namespace Obraro
{
    public static class CodeReader
    {
        /// <summary>
        /// Attribute on the root element that holds the stored code.
        /// </summary>
        static string attProtectionCode = "ProtectionCode";
        /// <summary>
        /// Output alphabet for getCode. Only the first Length - 1 characters can be chosen.
        /// </summary>
        static string _codeChars = "QWERTYUIOPASDFGHJKLZXCVBNMqwertyuiopasdfhgjklzxcvbnm1234567890";

        #region gebruikte win32 API

        [DllImport("kernel32.dll")]
        private static extern uint GetVolumeInformation(
          string PathName,
          StringBuilder VolumeNameBuffer,
          uint VolumeNameSize,
          ref uint VolumeSerialNumber,
          ref uint MaximumComponentLength,
          ref uint FileSystemFlags,
          StringBuilder FileSystemNameBuffer,
          uint FileSystemNameSize
        );
        #endregion

        /// <summary>
        /// Returns the computed code, or an empty string when rootNode is null or when computing or
        /// writing it throws. The attribute goes on the root itself, and InnerXml covers only the
        /// children, so writing it leaves the seed unchanged and a later CheckCode on the same
        /// content gets the same code.
        /// </summary>
        public static string SetCode(XmlElement rootNode)
        {
            string result = string.Empty;
            if (rootNode != null)
            {
                try
                {
                    result = GetCode(rootNode);
                    rootNode.SetAttribute(attProtectionCode, GetCode(rootNode));
                }
                catch
                {
                    result = string.Empty;
                }
            }
            return result;
        }

        private static string[] _activatorPaths = new string[]
        {
            "activator.exe", "../activator.exe", "../../activator.exe",
            "data/ObraroActivator.exe", "resources/ObraroActivator.exe",
        };

        /// <summary>
        /// Walks up from dir until ObraroActivator.exe is found and returns its full path, or an
        /// empty string. For example, with C:\A\B it checks C:\A\B and then C:\A. In C:\A the
        /// parent resolves to C:\, which equals the root, so the search stops there and the drive
        /// root itself is never checked.
        /// </summary>
        public static string getPath(string dir)
        {
            string p = string.Empty;
            string a = Path.Combine(dir, "ObraroActivator.exe");
            if (ObraroFile.Exists(a))
            {
                p = a;
            }
            else
            {
                var pr = Path.GetPathRoot(a);
                var ps = Path.Combine(dir, "..");
                ps = Path.GetFullPath(ps);
                // Recurses only while the parent is not the drive root.
                if (ps != pr) p = getPath(ps);
            }
            return p;
        }

        /// <summary>
        /// Starts the search in the folder of the executing assembly. If nothing is found, nothing
        /// is launched.
        /// </summary>
        public static void StartActivator()
        {
            // you can run the application for valuing your game host or create an extra shortcut called with /protection and the game host path)
            string p = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            var path = getPath(p);
            if (path != string.Empty)
            {
                StartProcess(path);
            }
        }

        public static void StartActivator(string searchDir)
        {
            {
                // The search starts from the directory that contains searchDir, not from searchDir
                // itself.
                searchDir = Path.GetDirectoryName(searchDir);

                // you can run the application for valuing your game host or create an extra shortcut called with /protection and the game host path)
                var path = getPath(searchDir);
                if (path != string.Empty)
                {
                    StartProcess(path);
                }
            }
        }

        /// <summary>
        /// The activator runs in its own folder through the shell. Its one argument is this
        /// assembly's location, quoted so that paths with spaces survive.
        /// </summary>
        private static void StartProcess(string activatorPath)
        {
            Process proc = new Process();
            proc.StartInfo = new ProcessStartInfo(activatorPath);
            proc.StartInfo.UseShellExecute = true;
            proc.StartInfo.WorkingDirectory = Path.GetDirectoryName(activatorPath);

            string me = Assembly.GetExecutingAssembly().Location;
            proc.StartInfo.Arguments = "\"" + me + "\"";
            proc.Start();
        }

        /// <summary>
        /// Any failure to load or parse the file counts as no valid code.
        /// </summary>
        public static bool CheckCode(string configPath)
        {
            bool result = false;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(configPath);
                result = CheckCode(doc.DocumentElement);
            }
            catch
            {
                result = false;
            }
            return result;
        }


        /// <summary>
        /// Valid only when the attribute exists, is non-empty and equals a freshly computed code. A
        /// root with empty inner XML yields an empty code and so never passes.
        /// </summary>
        public static bool CheckCode(XmlElement rootNode)
        {
            bool result = false;
            if (rootNode != null)
            {
                if (rootNode.HasAttribute(attProtectionCode))
                {
                    string code = rootNode.GetAttribute(attProtectionCode);
                    result = (code != string.Empty) && (code == GetCode(rootNode));
                }
            }
            return result;
        }

        private static string GetCode(XmlElement rootElement)
        {
            string result = string.Empty;
            // Takes the first character of the assembly's local path as the drive letter.
            string r = (new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath).Substring(0, 1);
            string volumeSerial = GetVolumeSerial(r);
            if (volumeSerial == string.Empty)
            {
                // Falls back to the machine name only when GetVolumeSerial returns empty, which
                // happens only when it throws.
                volumeSerial = Environment.MachineName;
            }
            if (volumeSerial != string.Empty)
            {
                // The seed is the character length of the root's child markup, so any edit that
                // changes that length changes the code.
                int l = rootElement.InnerXml.Length;
                if (l != 0)
                {
                    result = GetCodedVersion(volumeSerial, l);
                }
            }
            return result;
        }

        /// <summary>
        /// Haal volume serial van een drive
        /// </summary>
        /// <param name="strDriveLetter">Drive letter, bijvoorbeeld "C"</param>
        /// <returns>volume serial</returns>
        private static string GetVolumeSerial(string strDriveLetter)
        {
            string result = string.Empty;
            uint serNum = 0;
            try
            {
                uint maxCompLen = 0;
                StringBuilder sVolLabel = new StringBuilder(256); // Label
                uint volFlags = 0;
                StringBuilder sFileSysName = new StringBuilder(256);
                // Turns "C" into "C:\", the root path form GetVolumeInformation expects.
                strDriveLetter += ":\\";
                //get the VolumeSerialNumber
                long ret = GetVolumeInformation(strDriveLetter,
                        sVolLabel, (uint)sVolLabel.Capacity, ref serNum,
                        ref maxCompLen, ref volFlags,
                        sFileSysName, (uint)sFileSysName.Capacity);

                // The API return value is not checked. If the call fails without throwing, serNum
                // stays 0 and "0" is returned.
                result = Convert.ToString(serNum);
            }
            catch
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Emits one character per character of tekst, each depending on all earlier ones. For
        /// example, with seed 100 and tekst "12": '1' (49) gives 100 + 49 = 149, and 149 % 61 = 27.
        /// Then '2' (50) gives 149 + 50 = 199, and 199 % 61 = 16. The result is the characters at
        /// indices 27 and 16.
        /// </summary>
        private static string GetCodedVersion(string tekst, int seed)
        {
            int ptr = -1;
            int currValue = seed;
            string result = string.Empty;
            while (ptr < tekst.Length - 1)
            {
                ptr++;
                var t = (int)tekst[ptr];
                // Reducing by 728 keeps the running value bounded however long tekst is.
                currValue = ((currValue % 728) + (t % 768));

                result = result + getCode(currValue);
            }
            return result;
        }

        private static string getCode(int number)
        {
            int p = number % (_codeChars.Length - 1);
            return _codeChars[p].ToString();
        }

    }
}

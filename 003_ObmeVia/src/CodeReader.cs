/*
 * Binds an XML config file to the machine by storing a code in the ProtectionCode attribute of the
 * root element. The code is derived from the volume serial of the drive the assembly runs from, or
 * from the machine name. RenewCode and ForceCode compute this code and save it into the file,
 * while CheckCode and CreateCode recompute it and compare it with the stored value. GetCode seeds
 * GetCodedVersion with the length of the root element's inner XML, so the code depends on both the
 * drive and the config content. The attribute sits on the root element and is not part of its
 * InnerXml, so writing it does not change the seed.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Controls;
using System.Xml;

namespace ObmeVia
{
    public static class CodeReader
    {
        static private string attProtectionCode = "ProtectionCode";

        /// <summary>
        /// P/Invoke declaration for the Win32 volume information call; GetVolumeSerial only reads
        /// the serial number out-parameter.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation")]
        static extern uint GetVolumeInformation(string strPathName, StringBuilder strVolumeNameBuffer, uint nVolumeNameSize, ref UInt32 lpVolumeSerialNumber, ref UInt32 lpMaximumComponentLength, ref UInt32 lpFileSystemFlags, StringBuilder strFileSystemNameBuffer, UInt32 nFileSystemNameSize);

        /// <summary>
        /// Rewrites the code only when the root already has the attribute. Returns false when the
        /// attribute is missing, or when loading, computing or saving throws.
        /// </summary>
        static public bool RenewCode(string configPath)
        {
            bool ret = false;

            XmlDocument doc = new XmlDocument();

            try
            {
                doc.Load(configPath);

                XmlElement rootElement = doc.DocumentElement;
                
                if (rootElement.HasAttribute(attProtectionCode))
                {
                    string nieuweCode = CodeReader.GetCode(rootElement);

                    rootElement.SetAttribute(attProtectionCode, nieuweCode);

                    doc.Save(configPath);

                    ret = true;
                }
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Writes the attribute whether or not it already exists. Returns true after a successful
        /// save and false on any exception.
        /// </summary>
        static public bool ForceCode(string configPath)
        {
            bool ret = false;

            XmlDocument doc = new XmlDocument();

            try
            {
                doc.Load(configPath);

                XmlElement rootElement = doc.DocumentElement;

                ret = !rootElement.HasAttribute(attProtectionCode);

                string nieuweCode = CodeReader.GetCode(rootElement);

                rootElement.SetAttribute(attProtectionCode, nieuweCode);

                doc.Save(configPath);

                ret = true;
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Loads the file and hands the root to CreateCode; a file that cannot be loaded fails the
        /// check.
        /// </summary>
        static public bool CheckCode(string configPath)
        {
            bool ret = false;

            XmlDocument doc = new XmlDocument();

            try
            {
                doc.Load(configPath);

                ret = CodeReader.CreateCode(doc.DocumentElement);
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Writes nothing. Returns true only when the root is non-null, has the attribute, and the
        /// stored value is non-empty and equal to a freshly computed code.
        /// </summary>
        static public bool CreateCode(XmlElement rootElement)
        {
            bool ret = false;

            if (rootElement != null &&
                rootElement.HasAttribute(attProtectionCode))
            {
                string oldCode = rootElement.GetAttribute(attProtectionCode);

                string nieuweCode;
                nieuweCode = CodeReader.GetCode(rootElement);

                // An empty stored code never validates, so an empty result from GetCode cannot
                // match either.
                ret = oldCode != String.Empty && oldCode == nieuweCode;
            }

            return ret;
        }

        static private string GetCode(XmlElement rootElement)
        {
            string ret = String.Empty;

            // Takes the first character of the assembly's local path as the drive letter, e.g. C
            // for C:\App\x.exe.
            string schijfLetter =
                (new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase)).LocalPath.Substring(0, 1);

            string serial = CodeReader.GetVolumeSerial(schijfLetter);

            // GetVolumeSerial returns empty only when it throws, and only then is the machine name
            // used.
            if (serial == String.Empty)
            {
                serial = Environment.MachineName;
            }

            if (serial != String.Empty)
            {
                // A root with empty inner XML gives seed 0, and then the code stays empty.
                int seed = rootElement.InnerXml.Length;

                if (seed != 0)
                {
                    ret = CodeReader.GetCodedVersion(serial, seed);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the same drive serial that GetCode uses, but without the machine-name fallback.
        /// </summary>
        static public string GetSerial()
        {
            string schijfLetter =
                (new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase)).LocalPath.Substring(0, 1);

            string ret = CodeReader.GetVolumeSerial(schijfLetter);

            return ret;
        }

        static private string GetVolumeSerial(string strDriveLetter)
        {
            string ret = String.Empty;

            try
            {
                UInt32 serNum = 0;
                UInt32 maxCompLen = 0;
                StringBuilder VolLabel = new StringBuilder(256); // Label
                UInt32 VolFlags = 0;
                StringBuilder FSName = new StringBuilder(256); // File System Name
                // Turns a letter such as C into the root path C:\, which is the form the volume
                // call is given.
                strDriveLetter += @":\";
                long Ret = GetVolumeInformation(strDriveLetter,
                                                VolLabel, (uint)VolLabel.Capacity,
                                                ref serNum, ref maxCompLen,
                                                ref VolFlags, FSName, (uint)FSName.Capacity);

                ret = Convert.ToString(serNum);
            }
            catch
            {
                ret = String.Empty;
            }

            return ret;
        }

        /// <summary>
        /// Emits one output character per input character. Each step reduces the previous code
        /// modulo 728, adds the character value modulo 768, and maps the sum through getCode. Trace
        /// with seed 100 and text "12": '1' (49) gives 149, index 149 % 61 = 27, which is 'w'. Then
        /// '2' (50) gives 149 + 50 = 199, index 16, which is 'J'. The result is "wJ".
        /// </summary>
        static private string GetCodedVersion(string tekst, int seed)
        {
            int index = -1;

            int code = seed;
            string ret = String.Empty;

            while (index < tekst.Length - 1)
            {
                index++;

                int tekstValue = tekst[index];

                code = ((code % 728) + (tekstValue % 768));

                ret += CodeReader.getCode(code);
            }

            return ret;
        }

        /// <summary>
        /// Alphabet of 62 letters and digits that getCode indexes into.
        /// </summary>
        static private string _codeChars =
            "QWERTYUIOPASDFGHJKLZXCVBNMqwertyuiopasdfhgjklzxcvbnm1234567890";

        /// <summary>
        /// Reduces the number modulo 61, one less than the alphabet length, so a non-negative
        /// number picks index 0 to 60.
        /// </summary>
        static private string getCode(int number)
        {
            int index = number % (CodeReader._codeChars.Length - 1);

            return CodeReader._codeChars[index].ToString();
        }

        /// <summary>
        /// Follows the same serial and fallback steps as the XmlElement overload, but seeds with
        /// the product of the character codes of exeName, counting a zero character as 1.
        /// </summary>
        static private string GetCode(string exeName)
        {
            string ret = String.Empty;

            string schijfLetter =
                (new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase)).LocalPath.Substring(0, 1);

            string serial = CodeReader.GetVolumeSerial(schijfLetter);

            if (serial == String.Empty)
            {
                serial = Environment.MachineName;
            }

            if (serial != String.Empty)
            {
                int seed = 1;

                for (int j = 0; j < exeName.Length; j++)
                {
                    int c = Convert.ToInt32(exeName[j]);
                    if (c == 0) c = 1;
                    seed = seed * c;
                }

                if (seed != 0)
                {
                    ret = CodeReader.GetCodedVersion(serial, seed);
                }
            }

            return ret;
        }
    }
}

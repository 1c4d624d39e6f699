/*
 * Converts the boolean state of an UpdateManager to and from a compact status string: the prefix
 * "monitorstatus:" followed by one character per name in cPropListNames, where '1' is true, '0' is
 * false and 'x' is null. Building reads each named property by reflection, and ProcessToken writes
 * the parsed flags back onto a target manager the same way. The remaining helpers read or replace
 * a single flag inside a string without touching any manager. A flag's position in the string is
 * its index in cPropListNames, so every method depends on that array's order and length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ObmeVia
{
    /// <summary>
    /// Deze static class wordt gebruikt om de status string te parsen.
    /// De status string is bijvoorbeeld "monitorstatus:0100"
    /// Deze status string wordt  gebruikt om de Monitor manager te configureren om bepaalde state objects gelijkt te zetten aan de state objects van de
    /// ToegangSchakelaar manager die op de android tv draait.
    /// </summary>
    public static class MonitorStatusString
    {
        public static string CreateStatusString(UpdateManager src)
        {
            // Yields the prefix plus exactly one character per entry in cPropListNames, in array
            // order.
            string strRet = "monitorstatus:" + GetVlagString(src);
            return strRet;
        }
        public static string CreateStatusFlagString(UpdateManager src)
        {
            string strRet = GetVlagString(src);
            return strRet;
        }

        /// <summary>
        /// Returns true only when the token carries the prefix and a usable flag part; a missing
        /// prefix, an empty flag part or too many flags return false and leave trg unchanged.
        /// </summary>
        public static bool ProcessToken(string token, UpdateManager trg)
        {
            bool result = false;
            string vlagString = GetVlagString(token);
            if (string.IsNullOrEmpty(vlagString) == false)
            {
                result = true;
                int i1 = -1;
                // GetVlagString has already padded or rejected the flags to match
                // cPropListNames.Length, so i1 stays within the name array.
                while (i1 < vlagString.Length - 1)
                {
                    i1++;
                    string propName = cPropListNames[i1];
                    string vlagdigit = vlagString[i1].ToString();
                    Boolean? nullableValue = VlagToBool(vlagdigit);
                    PropertyInfo pi = trg.GetType().GetProperty(propName);
                    VulBoolProperty(trg, pi, nullableValue);
                }
            }
            return result;
        }

        /// <summary>
        /// Accepts either a full prefixed status string or a bare flag string. Returns null when
        /// the name is not in cPropListNames or its character is neither '0' nor '1'.
        /// </summary>
        public static bool? GetVlagValue(string statusString, string propName)
        {
            Boolean? boolVal = null;
            string vlagString = statusString;
            // Only a prefixed string is normalized, so "monitorstatus:01" becomes "0100000000". A
            // bare flag string is scanned as it stands.
            if (Lib.BegintMet(statusString, "monitorstatus:"))
            {
                vlagString = GetVlagString(statusString);
            }

            if (string.IsNullOrEmpty(vlagString) == false)
            {
                int i1 = -1;
                while (i1 < vlagString.Length - 1)
                {
                    i1++;
                    string vlagPropName = cPropListNames[i1];
                    if (Lib.IsGelijk(vlagPropName, propName))
                    {
                        string vlagdigit = vlagString[i1].ToString();
                        boolVal = VlagToBool(vlagdigit);
                    }
                }
            }
            return boolVal;
        }

        /// <summary>
        /// Returns a new prefixed string rather than changing the input. For example,
        /// "monitorstatus:01" with IsPause set to true pads to "0100000000" and becomes
        /// "monitorstatus:0101000000".
        /// </summary>
        public static string SetVlagValue(string statusString, string propName, bool value)
        {
            string result = string.Empty;
            string vlagString = statusString;
            if (Lib.BegintMet(statusString, "monitorstatus:"))
            {
                vlagString = GetVlagString(statusString);
            }

            // The emptiness test is on statusString, not on vlagString. A prefixed string that
            // GetVlagString rejects therefore comes back as just "monitorstatus:".
            if (string.IsNullOrEmpty(statusString) == false)
            {
                StringBuilder vlagStrBuilder = new StringBuilder(vlagString);
                int i1 = -1;
                while (i1 < vlagStrBuilder.Length - 1)
                {
                    i1++;
                    // The "" default skips positions past the end of the name list instead of
                    // failing on them.
                    string vlagPropName = Lib.GetItemFromIndex(MonitorStatusString.cPropListNames, i1, "");
                    if (string.IsNullOrEmpty(vlagPropName) == false)
                    {
                        if (Lib.IsGelijk(vlagPropName, propName))
                        {
                            char vlagCh = BoolToVlag(value);
                            vlagStrBuilder[i1] = vlagCh;
                        }
                    }
                }
                result = "monitorstatus:" + vlagStrBuilder.ToString();
            }
            return result;
        }


        public static bool IsReturnToMenu(string statusString, bool defaultValue)
        {
            bool result = IsAutomaticMode(statusString, defaultValue);
            return result;
        }

        /// <summary>
        /// Falls back to defaultValue unless both flags are known. For "monitorstatus:0100",
        /// IsResponsiveToIxnoDex (index 1) is '1' and IsPause (index 3) is '0', so the result is
        /// true.
        /// </summary>
        public static bool IsAutomaticMode(string statusString, bool defaultValue)
        {
            bool result = defaultValue;
            Boolean? responsive = GetVlagValue(statusString, "IsResponsiveToIxnoDex");
            Boolean? pause = GetVlagValue(statusString, "IsPause");
            if (responsive != null && pause != null)
            {
                result = responsive.Value == true && pause.Value == false;
            }
            return result;
        }

        public static bool IsLoggingMenuMonitorInteraction(string statusString, bool defaultValue)
        {
            bool result = defaultValue;
            Boolean? nullableValue = GetVlagValue(statusString, "IsLoggingMenuMonitorInteraction");
            if (nullableValue != null)
            {
                result = nullableValue.Value;
            }
            return result;
        }

        public static bool IsInstallationDone(string statusString, bool defaultValue)
        {
            bool result = defaultValue;
            Boolean? nullableValue = GetVlagValue(statusString, "IsInstallationDone");
            if (nullableValue != null)
            {
                result = nullableValue.Value;
            }
            return result;
        }

        public static bool IsTesting(string statusString, bool defaultValue)
        {
            bool result = defaultValue;
            Boolean? nullableValue = GetVlagValue(statusString, "IsTesting");
            if (nullableValue != null)
            {
                result = nullableValue.Value;
            }
            return result;
        }


        /// <summary>
        /// Each index here is a character position in the flag string, and the array length (10) is
        /// the expected flag count. Reordering or inserting names changes how existing strings are
        /// read.
        /// </summary>
        public static string[] cPropListNames = new string[]
        {
            "IsInOpstartFase",                      // 0
            "IsResponsiveToIxnoDex",             // 1
            "IsTesting",                            // 2
            "IsPause",                              // 3
            "IsStartIxnoDexPending",             // 4
            "IsCloseIxnoDexPending",             // 5
            "IsInstallAllSelected",                 // 6
            "WindowsBlockingVlag",                  // 7
            "IsLoggingMenuMonitorInteraction",      // 8
            "IsInstallationDone"                    // 9
        };

        /// <summary>
        /// A nullable bool property receives the value as is, including null. A plain bool property
        /// is left unchanged when the flag is unknown. Properties of any other type, or missing
        /// properties, are ignored.
        /// </summary>
        private static void VulBoolProperty(UpdateManager trg, PropertyInfo propInfo, Boolean? nullableValue)
        {
            if (propInfo != null)
            {
                if (propInfo.PropertyType == typeof(Boolean?))
                {
                    propInfo.SetValue(trg, nullableValue, null);
                }
                else
                if (propInfo.PropertyType == typeof(Boolean))
                {
                    if (nullableValue != null)
                    {
                        bool boolValue = nullableValue.Value;
                        propInfo.SetValue(trg, boolValue, null);
                    }
                }
            }
        }


        private static string GetVlagString(string token)
        {
            string result = string.Empty;
            // Without the prefix the result is empty, so callers treat the token as carrying no
            // flags.
            if (token.StartsWith("monitorstatus:"))
            {
                int digitCount = token.Length - "monitorstatus:".Length;
                if (digitCount > 0)
                {
                    result = token.Substring("monitorstatus:".Length);
                    // A short flag part is padded with "0", so absent trailing flags read as
                    // false. A flag part longer than the name list is discarded entirely. For
                    // example, "monitorstatus:0100" becomes "0100000000", while 11 flag characters
                    // give an empty result.
                    if (result.Length < cPropListNames.Length)
                    {
                        while (result.Length < cPropListNames.Length)
                        {
                            result = result + "0";
                        }
                    }
                    else if (result.Length > cPropListNames.Length)
                    {
                        result = string.Empty;
                    }
                }
            }
            return result;
        }

        private static string GetVlagString(UpdateManager manager)
        {
            // Builds one character per name and joins them with no separator, so the output length
            // matches cPropListNames.Length.
            IEnumerable<string> seqVlag = cPropListNames.Select(i => GetPropValue(manager, i));
            string joinedSeqVlag = string.Join("", seqVlag);
            return joinedSeqVlag;
        }
        private static string GetPropValue(UpdateManager src, string propName)
        {
            string result = string.Empty;
            // The property value is cast to bool?, so both bool and bool? properties fit. A null
            // value maps to "x" through the string overload of BoolToVlag.
            Boolean? nullableValue = (Boolean?)src.GetType().GetProperty(propName).GetValue(src, null);
            result = BoolToVlag(nullableValue);
            return result;
        }

        /// <summary>
        /// Inverse of the string BoolToVlag. Only "0" and "1" are recognized, so "x" and any other
        /// character become null.
        /// </summary>
        private static Boolean? VlagToBool(string vlag)
        {
            Boolean? result = null;
            if (vlag == "0")
            {
                result = false;
            }
            else if (vlag == "1")
            {
                result = true;
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// The char overload serves SetVlagValue's in-place StringBuilder edit. It has no 'x' case
        /// because a plain bool is never null.
        /// </summary>
        private static char BoolToVlag(bool value)
        {
            char result;
            if (value == true)
            {
                result = '1';
            }
            else
            {
                result = '0';
            }
            return result;
        }
        /// <summary>
        /// Chosen by overload resolution for bool? arguments. The 'x' marker lets null survive a
        /// round trip through ProcessToken into nullable properties.
        /// </summary>
        private static string BoolToVlag(Boolean? vlag)
        {
            string result = string.Empty;
            if (vlag == null)
            {
                result = "x";
            }
            else if (vlag.Value == true)
            {
                result = "1";
            }
            else
            {
                result = "0";
            }

            return result;
        }
    }
}

using Microsoft.Win32;

namespace IxnoDex
{
    public class AppVersion
    {
        public static string ver = "v5.0";
        public static string copyDate = "©2022 ";
        public static string copyName = copyDate + "Obraro ";

        public static void WriteVersion()
        {
            // CreateSubKey opens the key if it exists, so each call just overwrites the stored
            // version.
            RegistryKey regKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Obraro\IxnoDex");
            regKey.SetValue("version", ver);
        }
    }
}

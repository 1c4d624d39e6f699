using Microsoft.Win32;

namespace Obraro
{
    public static class Utils
    {
        /// <summary>
        /// True when the Microsoft Surface 2.0 runtime is installed (its registry key exists).
        /// </summary>
        public static bool CheckSurfaceRuntime()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Surface\v2.0"))
            {
                return key != null;
            }
        }
    }
}

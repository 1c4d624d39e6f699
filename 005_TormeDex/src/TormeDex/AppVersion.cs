/*
 * Holds the shell's version string and exposes it without its leading character.
 */
namespace TormeDex
{
    public class AppVersion
    {
        public static readonly string ver = "v2.0.9";

        public static string GetVersion
        {
            get { return ver.Substring(1, ver.Length - 1); }
        }
    }
}

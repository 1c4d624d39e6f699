/*
 * Appends one timestamped line per start event to the starting log whose path AppPars.IO supplies.
 * The line describes either this executable with its command-line arguments or an app about to be
 * started.
 */
using System;
using System.IO;

namespace ObmeVia
{
    // class StartingLog created 2021-02-21

    public static class StartingLog
    {
        /// <summary>
        /// Writes nothing unless vlag is true.
        /// </summary>
        public static void WriteCmdLineArgs(bool vlag, string[] cmdLineArgs)
        {
            if (vlag)
            {
                string exePath = Utils.GetExePath();
                string exeName = Path.GetFileName(exePath);
                string tekst = "Started: " + exeName;
                tekst += " | versie=5.5.7.5";
                tekst += " | " + String.Join(" ", cmdLineArgs);
                SchrijfStartingLogRegel(tekst);
            }
        }
        public static void WriteStartApp(bool vlag, string pathOrName, string[] cmdLineArgs)
        {
            string name = Path.GetFileName(pathOrName);
            string tekst = "Starting: " + name;
            tekst += " | versie=5.5.7.5";
            tekst += " | " + String.Join(" ", cmdLineArgs);
            SchrijfStartingLogRegel(tekst);
        }
        private static void SchrijfStartingLogRegel(string tekst)
        {
            // The timestamp text is padded to 22 characters so the event texts line up; PadRight
            // never shortens a longer timestamp.
            string regel = DateTime.Now.ToString();
            regel = regel.PadRight(22, ' ');
            regel += tekst;
            regel = Lib.ForceerEinde(regel, Environment.NewLine);
            string logPad = AppPars.IO.GetStartingLogPath();
            Utils.WriteTekst(logPad, regel, true);
        }


    }// class
}// ns

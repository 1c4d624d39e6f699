/*
 * Static entry points for updating the debug monitor window. Each forwards its value only when the
 * window object is not null, so callers can pass a window that was never created. Reading, showing
 * and locking take the concrete DebugWindowMain, while text, progress and list updates accept the
 * IDebugWindowMain interface.
 */
using System;
using System.Collections.Generic;

namespace ObmeVia
{
    //part of class  UpdateManager created 2020-04-19

    /// <summary>
    /// Functions for the GUI of the Monitor (triggered by BackGroundWorker so requiring Dispatcher)
    /// </summary>
    public static class MonitorWindow
    {
        /// <summary>
        /// A null window reads as not selected.
        /// </summary>
        public static bool GetIsInstallAllSelected(DebugWindowMain main)
        {
            return (main != null) && (main.IsInstallAllSelected);
        }
        public static void SetIsInstallAllSelected(DebugWindowMain main, bool value)
        {
            if (main != null)
            {
                main.IsInstallAllSelected = value;
            }
        }
        public static void ShowWindow(DebugWindowMain main, bool value, UpdateManager manager)
        {
            if (main != null)
            {
                main.Show(value, manager);
            }
        }
        public static void VergrendelAlleKnoppen(DebugWindowMain main)
        {
            if (main != null)
            {
                main.VergrendelAlleKnoppen();
            }
        }
        public static void VullProgressBar(IDebugWindowMain main, double value)
        {
            if (main != null)
            {
                main.VulDownloadProgress(value);
            }
        }
        /// <summary>
        /// By default the line goes through Lib.ForceerEinde with Environment.NewLine before it is
        /// added; pass false to add the text exactly as given.
        /// </summary>
        public static void SchrijfDebugRegel(IDebugWindowMain main, string regel, bool forceEindeIsNewLine = true)
        {
            if (main != null)
            {
                string text = regel;
                if (forceEindeIsNewLine)
                {
                    text = Lib.ForceerEinde(regel, Environment.NewLine);
                }
                main.AddLogRegel(text);
            }
        }
        /// <summary>
        /// Builds the status text from the key: key X gives "X (open)" or "X (closed)". A null or
        /// empty key sends an empty string with no state.
        /// </summary>
        public static void VulLogStatus(IDebugWindowMain main, string logKey, bool isOpen)
        {
            if (main != null)

            {
                string headerText = logKey ?? string.Empty;
                if(headerText != string.Empty)
                {
                    headerText += " (" + (isOpen ? "open" : "closed") + ")";
                }
                main.VulLogTekst(headerText);
            }
        }
        public static void VulCounterLijst(IDebugWindowMain main, string values)
        {
            if (main != null)
            {
                main.VulCounterLijst(values);
            }
        }
        public static void VulPackagesInfo(IDebugWindowMain main, IEnumerable<PackageInfo> packages, string installedUpdates, bool containsOnlineInfo)
        {
            if (main != null)
            {
                main.VulPackageInfo(packages, installedUpdates, containsOnlineInfo);
            }
        }
        public static void VulUpdateTekst(IDebugWindowMain main, string oms)
        {
            if (main != null)
            {
                main.VulUpdateTekst(oms);
            }
        }

    }// class
}// ns

using System.Windows;
using System.Windows.Controls;

namespace ObmeVia
{
    /// <summary>
    /// Steps of the update process, in the order they are declared.
    /// </summary>
    public enum enumUpdateProcess
    {
        Main,           // Hoofdmenu
        Invent,         // Inventarisatie lokale versies
        DownloadLoop,   // Start download routine
        MenuMonitor,    // Updatecontrol aanroepen
        Install,        // Software verplaatsen, uitpakken etc
        Restart,        // Herstart software na afsluiten updateroutine
        Blocker,        // Programma afsluiten
        Shutdown        // Afsluiten
    }
}

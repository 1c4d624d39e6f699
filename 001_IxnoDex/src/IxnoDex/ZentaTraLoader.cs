using System.Windows.Controls;

namespace IxnoDex
{
    /// <summary>
    /// The editor's panel for a new ZentaTra app (button "NewZentaTra"): Settings adds it to its
    /// install grid, shows it and watches it close. The code gives it no content or members of its
    /// own, so it is a plain panel.
    /// </summary>
    public class ZentaTraLoader : UserControl
    {
    }
}

/*
 * Extension that gives a ScatterViewItem a fixed, low deceleration of 0.1.
 */
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
    public static class ScatterViewItemHelper
    {
        public static void SetRigid(this ScatterViewItem misanor)
        {
            misanor.Deceleration = 0.1;
        }
    }
}

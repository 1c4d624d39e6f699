using System;

namespace Obraro
{
    /// <summary>
    /// Carries the activated VoorwerpMISANOR from the button event to every subscribed handler.
    /// </summary>
    public class KnopEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly, so handlers cannot swap the object after construction.
        /// </summary>
        public readonly VoorwerpMISANOR Knop;

        /// <summary>
        /// Konstruktor (bouw EventArgs-object).
        /// </summary>
        /// <param name="knop">De knop.</param>
        public KnopEventArgs(VoorwerpMISANOR knop)
        {
            Knop = knop;
        }
   }
}

/*
 * Waits a given span of animation-clock progress and then reports itself to the clock through
 * EindeAnimatie. It hooks the clock's Tick event and WachtItems list on creation and starts the
 * clock; Release undoes both.
 */
using System;

namespace Obraro
{
    public class WachtItem
    {
        private Action _actie = null;
        private double _prevTick = 0d;
        private double _wachttijd = -1d;
        private double _verstreken = 0d;

        /// <summary>
        /// Progress is counted from the clock's current Voortgang, not from zero.
        /// </summary>
        public WachtItem(BelAnimatieKlok klok, double wachttijd, Action vervolgActie)
        {
            klok.Tick += new EventHandler<TickEventArgs>(DoTick);
            klok.WachtItems.Add(this);
            this._actie = vervolgActie;
            this._prevTick = klok.Voortgang;
            this._verstreken = 0;
            this._wachttijd = wachttijd;
            klok.StartKlok();
        }

        /// <summary>
        /// Only lengthens the wait: the new value replaces the remaining wait time when it exceeds what
        /// is left. With a wait of 1.0 and 0.4 elapsed, 0.5 gives no change and 0.8 sets the total
        /// to 1.2.
        /// </summary>
        public void VerhoogWachtTijd(double duur)
        {
            if (duur > (this._wachttijd - this._verstreken))
            {
                this._wachttijd = this._verstreken + duur;
            }
        }

        public Action VervolgActie { get { return this._actie; } }

        /// <summary>
        /// A wait of zero or less never fires; StartVervolgActie sets it to zero so the item fires
        /// only once.
        /// </summary>
        public void DoTick(object sender, TickEventArgs e)
        {
            if (_wachttijd > 0)
            {
                double ti = e.CurTick - _prevTick;
                if (ti < 0)
                {
                    // Clock progress wraps around at 1: going from 0.9 to 0.1 counts as 0.2.
                    ti += 1;
                }
                _prevTick = e.CurTick;
                _verstreken += ti;
                // Fires only when elapsed time strictly exceeds the wait.
                if (_verstreken > _wachttijd)
                {
                    StartVervolgActie(sender);
                }
            }
        }

        public void Release(BelAnimatieKlok klok)
        {
            // A new delegate for the same method and instance is equal to the one added, so this
            // removes the subscription.
            klok.Tick -= new EventHandler<TickEventArgs>(DoTick);
            klok.WachtItems.Remove(this);
            _actie = null;
        }

        private void StartVervolgActie(object sender)
        {
            _wachttijd = 0;
            BelAnimatieKlok klok = sender as BelAnimatieKlok;
            if (klok != null)
            {
                klok.EindeAnimatie(this);
            }
        }
    }
}

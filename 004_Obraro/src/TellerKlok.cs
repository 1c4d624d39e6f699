/*
 * Wraps a WPF DispatcherTimer at render priority that, on each tick, passes its own id to a
 * supplied callback, and can be shut down through Vernietig.
 */
using System;
using System.Windows.Threading;


namespace Obraro
{
    public class TellerKlok : DispatcherTimer, IWisbaar
    {
        public string TellerID { get; private set; }
        public bool StopAtLevelEinde { get; private set; }
        public Action<string> TickFunc { get; private set; }

        public TellerKlok(string tellerID, double intervalInMs, bool stopAtLevelEinde, Action<string> tickFunc)
            : base(DispatcherPriority.Render)
        {
            this.TellerID = tellerID;
            this.StopAtLevelEinde = stopAtLevelEinde;            
            this.Interval = TimeSpan.FromMilliseconds(intervalInMs);
            this.TickFunc = tickFunc;
            // Without a callback no tick handler is attached, so the timer ticks with no effect.
            if (tickFunc != null)
            {
                this.Tick += new EventHandler(TellerKlok_Tick);
            }
        }

        public void Vernietig()
        {
            this.Stop();
            // The tick handler checks TickFunc, so clearing it turns any later tick into a no-op.
            this.TickFunc = null;
        }

        private void TellerKlok_Tick(object sender, EventArgs e)
        {
            TellerKlok curKlok = sender as TellerKlok;
            if (curKlok != null)
            {
                if (curKlok.TickFunc != null)
                {
                    var tellerId = curKlok.TellerID;
                    TickFunc(tellerId);
                }
            }
        }
    }
}

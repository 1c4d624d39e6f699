/*
 * Provides three interchangeable IBugUnit sinks, built through the static factories on BugUnit.
 * The empty unit discards bugs. BugContainer keeps the latest bug as a MonitorException for the
 * caller to inspect. BugUnitMain forwards each bug to UpdateCore.ReportBug. Callers holding any of
 * them can call SendBug without knowing which one they got.
 */
using System;

namespace ObmeVia
{
    public class BugUnit : IBugUnit, IWisbaar
    {
        // virtual voor bugunit, maar dan gewoon niks mee doen, omdat  we dan de derive altijd kunnen gebruiken, zonder nullchecks is overal nodig.
        public virtual void SendBug(enumBugCode code, string info, System.Exception error, int weight) { }

        public virtual void Vernietig() { } 


        // factory things

        public static BugUnit CreateMain(UpdateManager manager)
        {
            return BugUnitMain.Create(manager);
        }

        public static BugContainer CreateContainer()
        {
            return new BugContainer();
        }

        public static BugUnit CreateEmpty()
        {
            return new BugUnit();
        }
    }

    public class BugContainer : IBugUnit, IWisbaar
    {
        public MonitorException Ex { get; private set; }

        public BugContainer()
        {
            Ex = null;
        }

        public void Vernietig()
        {
            Ex = null;
        }

        public bool HasBug
        {
            get { return Ex != null; }
        }

        /// <summary>
        /// Implemented explicitly, so SendBug is only reachable through an IBugUnit reference. Each
        /// call replaces any earlier Ex, so only the last bug survives, and HasBug becomes true.
        /// </summary>
        void IBugUnit.SendBug(enumBugCode code, string info, System.Exception ex, int weight)
        {
            Ex = MonitorException.MakeOne(code, info, ex, weight);
        }
    }

    public class BugUnitMain : BugUnit, IWisbaar
    {
        private IUpdateCore _manager;

        private BugUnitMain( IUpdateCore manager)
        {
            _manager = manager;
        }
        public override void Vernietig()
        {
            base.Vernietig();
            // After this, SendBug still runs but passes a null manager to UpdateCore.ReportBug.
            _manager = null;
        }

        public override void SendBug(enumBugCode code, string info, System.Exception ex, int weight)
        {
            // Bugs from this unit are always reported with the flag true and process type Main;
            // the caller's weight is passed on unchanged.
            UpdateCore.ReportBug(_manager, true, code, enumMonitorProcess.Main, info, ex, weight);
        }

        public static BugUnitMain Create(IUpdateCore manager)
        {
            return new BugUnitMain(manager);
        }
	}
}

namespace ObmeVia
{
    public class Installer : IWisbaar
    {
        public Installer(Updater parent, StatusDispatcher msgSender) { }
        public void Vernietig() { }
        public void InstallUpdates(StatusManager statusManager, bool showWindow, FlagBW flag, int maxCount, bool ignorePriority) { }
    }
}

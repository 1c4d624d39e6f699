namespace ObmeVia
{
    public class CheckManager : IWisbaar
    {
        public CheckManager(Updater parent, StatusManager statusManager, StatusDispatcher msgSender) { }
        public void Vernietig() { }
        public void StartSilentCheck(string outputDir, bool forceNormal, FlagBase flag) { }
    }
}

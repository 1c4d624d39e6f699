namespace ObmeVia
{
	/// <summary>
	/// Reports the name of the Ixnodex process and whether it is active or was killed; it adds
	/// no log line.
	/// </summary>
	public class BwStatusIxnoDexProcess : BwStatusBase
    {
        public string ProcessName { get; private set; }
        public bool IsActive { get; private set; }
        public bool IsKilled { get; private set; }

        public BwStatusIxnoDexProcess(string name, bool active, bool killed)
        {
            ProcessName = name;
            IsActive = active;
            IsKilled = killed;
        }

        public override string DefaultLogRegel
        {
            get { return string.Empty; }
        }
    }
}

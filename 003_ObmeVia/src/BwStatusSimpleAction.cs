namespace ObmeVia
{
	/// <summary>
	/// Carries the process type with the simple action so that handlers can tell priority runs
	/// apart without a lookup.
	/// </summary>
	public class BwStatusSimpleAction : BwStatusBase
	{
        // voor de simpleactions (zoals installeren en herstarten) is het goed om ook het monitorType in de case mee te geven. Voor de priotiy mode of niet.
        // voorheen zocht ik dit even op met 2 grote tabellen, maar nu komt het dus meteen mee als ik dezelfde snapper gebruik 

        public enumBwSimpleAction SimpleAction { get; private set; }
        public enumMonitorProcess ProcessType { get; private set; }

        public BwStatusSimpleAction( enumBwSimpleAction value, enumMonitorProcess processType)
        {
            SimpleAction = value;
            ProcessType = processType;
        }

        public override string DefaultLogRegel
        {
            get { return string.Empty; }
        }
    }
}

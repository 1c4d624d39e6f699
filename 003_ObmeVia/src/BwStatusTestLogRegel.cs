/*
 * Wraps a given text as a status object whose log line is exactly that text.
 */
namespace ObmeVia
{
	public class BwStatusTestLogRegel : BwStatusBase
    {
        public string LogRegel { get; private set; }
        public BwStatusTestLogRegel(string regel)
        {
            LogRegel = regel;
        }

        public override string DefaultLogRegel
        {
            get { return LogRegel; }
        }
    }
}

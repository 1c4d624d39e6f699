/*
 * Reports an exception message with a priority and a low-disk-space flag. LogLine gives the bare
 * message, while DefaultLogRegel prefixes it, so "timeout" becomes "Exception: timeout".
 */
namespace ObmeVia
{
	public class BwStatusException : BwStatusBase
	{
        public enumLogRegelPriority Priority { get; private set; }
        public bool InsufficicientDiskSpace { get; private set; }
        public string Message { get; private set; }

        public BwStatusException(string msg, bool insufficientDiskSpace, enumLogRegelPriority priority)
		{
			this.Message = msg;
			this.InsufficicientDiskSpace = insufficientDiskSpace;
            this.Priority = priority;
		}

        public string LogLine { get { return Message; } }

		public override string DefaultLogRegel
		{
			get { return "Exception: "+this.Message; }
		}
	}
}

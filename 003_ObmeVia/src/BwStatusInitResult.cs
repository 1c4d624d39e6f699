/*
 * Passes a StuurVlag initialisation result along as a status object and writes no log line of its
 * own.
 */
namespace ObmeVia
{
    public class BwStatusInitResult : BwStatusBase
    {
        public StuurVlag InitResult { get; private set; }

        public BwStatusInitResult(StuurVlag initResult)
        {
            InitResult = initResult;
        }

        public override string DefaultLogRegel
        {
            get { return string.Empty; }
        }
    }
}

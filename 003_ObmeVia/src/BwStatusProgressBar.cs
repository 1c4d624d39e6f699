/*
 * Status message that carries a progress value; its default log line is empty.
 */
using System;

namespace ObmeVia
{
    public class BwStatusProgressBar : BwStatusBase
    {
        public double Value { get; private set; }

        public BwStatusProgressBar(double value)
        {
            Value = value;
        }

        public override string DefaultLogRegel { get { return String.Empty; } }
    }
}

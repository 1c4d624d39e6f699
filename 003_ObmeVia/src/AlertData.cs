namespace ObmeVia
{
    /// <summary>
    /// One alert node of ProductAlerts.xml, as XmlProductAlert reads it and AlertSender sends it.
    /// </summary>
    public class AlertData
    {
        public AlertData(enumAlertType alertType, enumAlertLogType logType, string firstEvent, string lastLog, int eventCount, string desc)
        {
            AlertType = alertType;
            LogType = logType;
            AlertDate = firstEvent;
            LastLogDate = lastLog;
            EventCount = eventCount;
            Description = desc;
        }

        public enumAlertType AlertType { get; private set; }
        public enumAlertLogType LogType { get; private set; }
        /// <summary>Date of the first event of the series.</summary>
        public string AlertDate { get; private set; }
        public string LastLogDate { get; private set; }
        public int EventCount { get; private set; }
        public string Description { get; private set; }
    }
}

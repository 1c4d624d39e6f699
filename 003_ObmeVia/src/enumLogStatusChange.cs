namespace ObmeVia {
    /// <summary>
    /// Geeft aan wat voor stautus-wijziging is doorgevoerd.
    /// </summary>
    public enum enumLogStatusChange {
        /// <summary>
        /// Kind of status change recorded in a log.
        /// </summary>
        started,
        restarted,
        cancelled,
        completed,
        error
    }
}

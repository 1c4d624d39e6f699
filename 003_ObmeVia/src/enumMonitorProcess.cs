namespace ObmeVia {

    /// <summary>
    /// Wie verstuurt het bericht.
    /// </summary>
    public enum enumMonitorProcess {
        /// <summary>
        /// Tells which process sent a status message. Each background process passes its own value
        /// to StatusDispatcher.
        /// </summary>
        Main, Invent, DownloadLoop, MenuMonitor, Install, Restart, Blocker, Shutdown, Snapshot, ExecCopy, Release, ToolOnly,
    }
}

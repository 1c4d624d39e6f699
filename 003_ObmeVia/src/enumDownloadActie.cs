namespace ObmeVia {

    /// <summary>
    /// Gebruikt voor de downloadmodule.
    /// </summary>
    public enum enumDownloadActie {
        /// <summary>
        /// Download step: read the online size or download the file.
        /// </summary>
        ReadOnlineFileSize,
        DownloadFile
    }
}

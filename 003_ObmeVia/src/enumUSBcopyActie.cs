namespace ObmeVia {

    /// <summary>
    /// Gebruikt voor de downloadmodule.
    /// </summary>
    public enum enumUSBcopyActie {
        /// <summary>
        /// USB copy step.
        /// </summary>
        CopyFileFromUSB
    }
}

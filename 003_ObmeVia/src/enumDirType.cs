namespace ObmeVia {

    /// <summary>
    /// Te gebruiken type van de directory
    /// </summary>
    public enum enumDirType { standard, menu, app }
}

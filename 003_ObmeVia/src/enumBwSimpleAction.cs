namespace ObmeVia {
    /// <summary>
    /// Actie die momenteel in desabled-mode kan worden ondernomen.
    /// </summary>
    public enum enumBwSimpleAction { ReportFailClosingMenu, PrepareExit }
}

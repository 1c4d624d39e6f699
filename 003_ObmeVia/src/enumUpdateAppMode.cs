namespace ObmeVia {
	/// <summary>
	/// update applicationmode (table updates_appmode).
	/// </summary>
	public enum enumUpdateAppMode { none, manual, automatic }
}

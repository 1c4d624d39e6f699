namespace ObmeVia {
	/// <summary>
	/// update result (table updates_result).
	/// </summary>
	public enum enumUpdateResult { None, Success, Error, Skipped, OptionExcluded }
}

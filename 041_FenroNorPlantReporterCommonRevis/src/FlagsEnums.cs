namespace FenroNor.PlantReporterCommon.Revisions
{
	/// <summary>
	/// Bitwise enum used to indicate what compare methods to return.
	/// </summary>
	[System.Flags]
	public enum CompareMode
	{
		/// <summary>
		/// These values are single bits so they can be combined; for example, Changes | Additions
		/// equals 6.
		/// </summary>
		None = 0, // No flags are set. This type cannot be returned by Compare functions.
		NoChanges = 0x01, // Identical
		Changes = 0x02, // One or more fields are changed
		Additions = 0x04, // New added row
		Deletions = 0x08, // Row was deleted
	}

	/// <summary>
	/// Enum used to indicate what users can select (added, removed, etc.)
	/// </summary>
	public enum DatasetsShowModes
	{
		/// <summary>
		/// Unlike CompareMode, these values are exclusive choices and are not meant to be combined.
		/// </summary>
		ShowAll = 0,
		ShowOnlyChanges = 1,
		ShowOnlyDeleted = 2,
		ShowOnlyAdded = 3,
	}

    /// <summary>
    /// Enum is used to show fields which values needs to be compared
    /// </summary>
    public enum FieldsSelectionModes
    {
        /// <summary>
        /// Selects which set of fields is compared between revisions.
        /// </summary>
        FieldsInReport,
        FieldsInQuery
    }
}

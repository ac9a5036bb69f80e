namespace FenroNor.PlantReporterCommon.Revisions
{
	/// <summary>
	/// Contains parameters needed while rendering components which have old and new value
	/// </summary>
    public class ShowValueParameters
	{
		/// <summary>
		/// Only the mode is set here; the delimiter, prefixes and suffixes stay null until
		/// assigned.
		/// </summary>
		public ShowValueParameters(ValuesShowModes valuesShowMode)
		{
			Mode = valuesShowMode;
		}

		/// <summary>
		/// Selects how the old and new values are combined when a component shows both.
		/// </summary>
		public ValuesShowModes Mode { get; set; }
		public string Delimiter { get; set; }
		public string PrefixNewValue { get; set; }
		public string PrefixOldValue { get; set; }
		public string SuffixNewValue { get; set; }
		public string SuffixOldValue { get; set; }
	}
}

namespace FenroNor.ElriTor
{
	/// <summary>
	/// Enumeration of possible names for a port.
	/// </summary>
	public enum PortName
	{
		/// <summary>
		/// The port is the supply or entry.
		/// </summary>
		S1,
		/// <summary>
		/// The port is the first exit.
		/// </summary>
		S2,
		/// <summary>
		/// The port is the second exit.
		/// </summary>
		S3,
		/// <summary>
		/// S4 to S6 are further ports after the ones documented above.
		/// </summary>
		S4,
		S5,
		S6,
		/// <summary>
		/// Not a pipe end: a port for private use.
		/// </summary>
		PRIVATE
	}
}

/*
 * Plain exception type with the three standard constructors and no extra data, so catch blocks can
 * single out its failures.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace FenroNor.PlantProjectConfig.Exceptions
{
    [Serializable]
	[SuppressMessage("Microsoft.ReliabilityName", "CA2240:ImplementISerializableCorrectly")]
    public class PTException : Exception
	{
		public PTException()
		{
		}

		public PTException(string message)
			: base(message)
		{
		}

		public PTException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}

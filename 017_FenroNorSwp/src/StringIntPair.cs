using System;

namespace FenroNor.Swp
{
	/// <summary>
	/// A name with a number (a licensed product and its licence count), XML-serializable and compared by value.
	/// </summary>
	[Serializable]
	public class StringIntPair
	{
		public StringIntPair()
		{
		}

		public StringIntPair(string key, int value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; set; }

		public int Value { get; set; }

		public StringIntPair Copy()
		{
			return new StringIntPair(Key, Value);
		}

		public override bool Equals(object obj)
		{
			return obj is StringIntPair other && string.Equals(Key, other.Key) && Value == other.Value;
		}

		public override int GetHashCode()
		{
			return ((Key == null ? 0 : Key.GetHashCode()) * 397) ^ Value;
		}
	}
}

namespace FenroNor.ElriTor
{
    /// <summary>Two values that belong together, as a key and its value (e.g. a row index and a column name).</summary>
    public class Pair<TKey, TValue>
    {
        public Pair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; }

        public TValue Value { get; }
    }
}

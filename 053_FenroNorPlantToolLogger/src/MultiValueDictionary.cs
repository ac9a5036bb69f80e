using System.Collections.Generic;

namespace FenroNor.PlantToolLogger
{
    /// <summary>
    /// A dictionary that holds a list of values under each key; <see cref="Add"/> appends to the
    /// key's list and creates it on first use.
    /// </summary>
    public class MultiValueDictionary<TKey, TValue> : Dictionary<TKey, List<TValue>>
    {
        public void Add(TKey key, TValue value)
        {
            if (!TryGetValue(key, out List<TValue> values))
            {
                values = new List<TValue>();
                base.Add(key, values);
            }
            values.Add(value);
        }
    }
}

/*
 * Orders change pairs by the property change's Timestamp, earliest first, for the sort in
 * SortChangesByTimestamp.
 */
using System.Collections.Generic;

namespace FenroNor.DataCacheLibrary
{
    /// <summary>
    /// Timestamp comparer
    /// </summary>
    public class PropertyDataChangeTimestampComparer : IComparer<KeyValuePair<ObjectDataChange, PropertyDataChange>>
    {
        public int Compare(KeyValuePair<ObjectDataChange, PropertyDataChange> x,  KeyValuePair<ObjectDataChange, PropertyDataChange> y )
        {
            if (x.Value.Timestamp < y.Value.Timestamp)
            {
                return -1;
            }
            if (x.Value.Timestamp > y.Value.Timestamp)
            {
                return 1;
            }
            // Equal timestamps compare as 0, so List.Sort may put them in either order.
            return 0;
        }
    }
}

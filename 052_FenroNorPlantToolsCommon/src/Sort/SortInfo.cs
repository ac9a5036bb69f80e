using System.Collections.Generic;

namespace FenroNor.PlantToolsCommon.Sort
{
    /// <summary>
    /// The sort of a table view: the columns that can be sorted by (name and caption) and the
    /// sort levels, first level first.
    /// </summary>
    public class SortInfo
    {
        public SortInfo(Dictionary<string, string> columns)
        {
            Columns = columns ?? new Dictionary<string, string>();
        }

        /// <summary>The sortable columns: column name to caption.</summary>
        public Dictionary<string, string> Columns { get; }

        /// <summary>The sort levels, in order.</summary>
        public List<SortLevel> SortLevels { get; } = new List<SortLevel>();

        /// <summary>Adds an empty level (no column, no direction) and returns it.</summary>
        public SortLevel AddLevel()
        {
            var level = new SortLevel { SortOrder = SortOrderType.None };
            SortLevels.Add(level);
            return level;
        }
    }
}

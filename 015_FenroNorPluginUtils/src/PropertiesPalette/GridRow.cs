/*
 * Describes one row of a property grid: its internal and shown names, its row kind, collapse and
 * visibility flags, class links, an untyped Tag and the name of the group that owns it. Rows can
 * be built with defaults, from every field, or by copying another row. GridRowComparer sorts rows
 * alphabetically by DisplayName, placing null rows first.
 */
using System.Collections.Generic;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class GridRow
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public RowTypes RowType { get; set; }
        public bool IsCollapsed { get; set; }

        public bool IsInherited { get; set; }
        public string ClassName { get; set; }
        public bool IsClassRelated { get; set; }
        public bool VisibleProperty { get; set; }

        public object Tag { get; set; }

        public string OwnerGroupName { get; set; }


        /// <summary>
        /// Strings start empty so callers can compare them without null checks, but Tag and
        /// OwnerGroupName are left null.
        /// </summary>
        public GridRow()
        {
            Name = string.Empty;
            DisplayName = string.Empty;
            RowType = RowTypes.Property;
            IsCollapsed = false;

            IsInherited = false;
            ClassName = string.Empty;
            IsClassRelated = false;
            VisibleProperty = true;
        }

        /// <summary>
        /// Tag is not a parameter here, so it stays null until set.
        /// </summary>
        public GridRow(string name, string displayName, RowTypes rowType, bool isCollapsed, bool isInherited,
            string className, bool isClassRelated, string ownerGroupName, bool visibleProperty)
        {
            Name = name;
            DisplayName = displayName;
            RowType = rowType;
            IsCollapsed = isCollapsed;

            IsInherited = isInherited;
            ClassName = className;
            IsClassRelated = isClassRelated;
            OwnerGroupName = ownerGroupName;
            VisibleProperty = visibleProperty;
        }

        /// <summary>
        /// The copy is shallow: Tag is assigned by reference, so both rows point at the same tagged
        /// object. A null source throws NullReferenceException.
        /// </summary>
        public GridRow(GridRow other)
        {
            Name = other.Name;
            DisplayName = other.DisplayName;
            RowType = other.RowType;
            IsCollapsed = other.IsCollapsed;

            IsInherited = other.IsInherited;
            ClassName = other.ClassName;
            IsClassRelated = other.IsClassRelated;
            Tag = other.Tag;
            OwnerGroupName = other.OwnerGroupName;
            VisibleProperty = other.VisibleProperty;
        }
    }

    public class GridRowComparer : IComparer<GridRow>
    {
        // Implement the IComparer<GridRow>.Compare method.
        public int Compare( GridRow row1,
                            GridRow row2 )
        {
            // Two nulls count as equal, and a null row sorts before any row.
            if ( row1 == null && row2 == null )
            {
                return 0;
            }

            if ( row1 == null && row2 != null )
            {
                return -1;
            }

            if ( row1 != null && row2 == null )
            {
                return 1;
            }

            // Culture-sensitive string comparison, so "Diameter" sorts before "Length" and a null
            // DisplayName sorts before any text.
            return string.Compare( row1.DisplayName, row2.DisplayName );
        }
    }
}

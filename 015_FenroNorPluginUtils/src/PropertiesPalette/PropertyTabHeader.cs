/*
 * Holds the state of one palette tab header: its name and its read-only, active, checked and
 * inherited flags.
 */
namespace FenroNor.PluginUtils.PropertiesPalette
{

    public class PropertyTabHeader
    {
        public string TabName { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsActive { get; set; }
        public bool IsChecked { get; set; }
        public bool IsInherited { get; set; }
        
        public PropertyTabHeader()
        {
            TabName = string.Empty;
            IsReadOnly = false;
            IsActive = false;
            // A new header starts checked, unlike the other flags.
            IsChecked = true;
            IsInherited = false;
        }

        public PropertyTabHeader(string tabName, bool isReadOnly, bool isActive, bool isChecked, bool isInherited)
        {
            TabName = tabName;
            IsReadOnly = isReadOnly;
            IsActive = isActive;
            IsChecked = isChecked;
            IsInherited = isInherited;
        }

        /// <summary>
        /// Copies every field, so changing the copy does not change the original. Passing null
        /// throws a NullReferenceException.
        /// </summary>
        public PropertyTabHeader(PropertyTabHeader other)
        {
            TabName = other.TabName;
            IsReadOnly = other.IsReadOnly;
            IsActive = other.IsActive;
            IsChecked = other.IsChecked;
            IsInherited = other.IsInherited;
        }
    }
}

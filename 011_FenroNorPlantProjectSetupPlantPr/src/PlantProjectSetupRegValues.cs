/*
 * Holds process-wide UI state for the setup form: two splitter positions, the last selected class,
 * category and property, two show-marked-for-remove flags and the expanded state of the bolt
 * calculation advanced section. Most values have a paired static event that the setter raises only
 * when the stored value actually changes. The event passes null as sender because there is no
 * instance. The two ShowMarkedForRemove flags are plain auto-properties with no event.
 */
using System;


namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public static class PlantProjectSetupRegValues
    {
        // Registry values

        #region Splitter

        public static event EventHandler SplitterPosition1Changed;
        /// <summary>
        /// -1 is the starting value until something assigns a position; setting it to -1 again
        /// raises nothing.
        /// </summary>
        static int _splitterPosition1 = -1;
        public static int SplitterPosition1
        {
            get { return _splitterPosition1; }
            // The field is updated before the event fires, so a handler that reads
            // SplitterPosition1 sees the new value. Assigning the same number, e.g. 250 over 250,
            // raises no event.
            set
            {
                int _oldValue = _splitterPosition1;
                _splitterPosition1 = value;
                if (_oldValue != _splitterPosition1)
                    SplitterPosition1Changed?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Works like SplitterPosition1 but with its own event, so subscribers to one splitter are
        /// not notified of the other.
        /// </summary>
        public static event EventHandler SplitterPosition2Changed;
        static int _splitterPosition2 = -1;
        public static int SplitterPosition2
        {
            get { return _splitterPosition2; }
            set
            {
                int _oldValue = _splitterPosition2;
                _splitterPosition2 = value;
                if (_oldValue != _splitterPosition2)
                    SplitterPosition2Changed?.Invoke(null, EventArgs.Empty);
            }
        }

        #endregion Splitter

        #region ClassSelectors


        public static event EventHandler LastSelectedClassChanged;
        /// <summary>
        /// Starts as null; assigning null again does not raise the event.
        /// </summary>
        static string _lastSelectedClass;
        public static string LastSelectedClass
        {
            get { return _lastSelectedClass; }
            set
            {
                string _oldValue = _lastSelectedClass;
                _lastSelectedClass = value;
                // String != compares contents ordinally, so assigning an equal string built
                // elsewhere raises nothing. A case change such as "Pipe" to "PIPE" does raise the
                // event.
                if (_oldValue != _lastSelectedClass)
                    LastSelectedClassChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        #endregion ClassSelectors

        #region CategoriesSelector

        public static event EventHandler LastSelectedCategoryChanged;
        static string _lastSelectedCategory;
        public static string LastSelectedCategory
        {
            get { return _lastSelectedCategory; }
            set
            {
                string _oldValue = _lastSelectedCategory;
                _lastSelectedCategory = value;
                if (_oldValue != _lastSelectedCategory)
                    LastSelectedCategoryChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        // BooleanProperty
        public static bool ShowMarkedForRemoveCategories { get; set; } = false;

        #endregion CategoriesSelector

        #region PropertiesSelector

        public static event EventHandler LastSelectedPropertyChanged;
        static string _lastSelectedProperty;
        public static string LastSelectedProperty
        {
            get { return _lastSelectedProperty; }
            set
            {
                string _oldValue = _lastSelectedProperty;
                _lastSelectedProperty = value;
                if (_oldValue != _lastSelectedProperty)
                    LastSelectedPropertyChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        // BooleanProperty
        public static bool ShowMarkedForRemoveProperties { get; set; } = false;

        #endregion PropertiesSelector

        #region BoltCalculationSetup

        public static event EventHandler BoltCalculationSetupAdvancedExpandedChanged;
        /// <summary>
        /// Defaults to false, so the first assignment of true raises
        /// BoltCalculationSetupAdvancedExpandedChanged once.
        /// </summary>
        static bool _boltCalculationSetupIsAdvancedExpanded;
        public static bool BoltCalculationSetupIsAdvancedExpanded
        {
            get { return _boltCalculationSetupIsAdvancedExpanded; }
            set
            {
                bool _oldValue = _boltCalculationSetupIsAdvancedExpanded;
                _boltCalculationSetupIsAdvancedExpanded = value;
                if (_oldValue != _boltCalculationSetupIsAdvancedExpanded)
                    BoltCalculationSetupAdvancedExpandedChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        #endregion BoltCalculationSetup
    }
}

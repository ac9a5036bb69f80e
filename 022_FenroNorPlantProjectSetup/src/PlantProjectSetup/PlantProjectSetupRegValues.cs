/*
 * Holds process-wide static UI state for the setup tool: two splitter positions, the last selected
 * class, category and property, two visibility flags and one expanded state. Each tracked value
 * raises its own static event only when an assignment actually changes it. The event's sender is
 * null because there is no instance.
 */
namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    using System;

    public static class PlantProjectSetupRegValues
    {
        /// <summary>
        /// The value starts at -1, and listeners get no event until a different value is assigned.
        /// </summary>
        private static int _splitterPosition1 = -1;
        public static event EventHandler SplitterPosition1Changed;
        public static int SplitterPosition1 { get { return _splitterPosition1; } set { int oldValue = _splitterPosition1; _splitterPosition1 = value; if (oldValue != _splitterPosition1) SplitterPosition1Changed?.Invoke(null, EventArgs.Empty); } }

        private static int _splitterPosition2 = -1;
        public static event EventHandler SplitterPosition2Changed;
        public static int SplitterPosition2 { get { return _splitterPosition2; } set { int oldValue = _splitterPosition2; _splitterPosition2 = value; if (oldValue != _splitterPosition2) SplitterPosition2Changed?.Invoke(null, EventArgs.Empty); } }

        private static string _lastSelectedClass;
        public static event EventHandler LastSelectedClassChanged;
        /// <summary>
        /// Strings are compared by content with !=, so assigning an equal string, or null over
        /// null, raises no event.
        /// </summary>
        public static string LastSelectedClass { get { return _lastSelectedClass; } set { string oldValue = _lastSelectedClass; _lastSelectedClass = value; if (oldValue != _lastSelectedClass) LastSelectedClassChanged?.Invoke(null, EventArgs.Empty); } }

        private static string _lastSelectedCategory;
        public static event EventHandler LastSelectedCategoryChanged;
        public static string LastSelectedCategory { get { return _lastSelectedCategory; } set { string oldValue = _lastSelectedCategory; _lastSelectedCategory = value; if (oldValue != _lastSelectedCategory) LastSelectedCategoryChanged?.Invoke(null, EventArgs.Empty); } }

        /// <summary>
        /// This flag and ShowMarkedForRemoveProperties have no change event, so subscribers cannot
        /// observe their updates.
        /// </summary>
        public static bool ShowMarkedForRemoveCategories { get; set; }

        private static string _lastSelectedProperty;
        public static event EventHandler LastSelectedPropertyChanged;
        public static string LastSelectedProperty { get { return _lastSelectedProperty; } set { string oldValue = _lastSelectedProperty; _lastSelectedProperty = value; if (oldValue != _lastSelectedProperty) LastSelectedPropertyChanged?.Invoke(null, EventArgs.Empty); } }

        public static bool ShowMarkedForRemoveProperties { get; set; }

        private static bool _boltCalculationSetupIsAdvancedExpanded;
        public static event EventHandler BoltCalculationSetupAdvancedExpandedChanged;
        /// <summary>
        /// The new value is stored before the event fires, so handlers that read the property see
        /// the updated state.
        /// </summary>
        public static bool BoltCalculationSetupIsAdvancedExpanded { get { return _boltCalculationSetupIsAdvancedExpanded; } set { bool oldValue = _boltCalculationSetupIsAdvancedExpanded; _boltCalculationSetupIsAdvancedExpanded = value; if (oldValue != _boltCalculationSetupIsAdvancedExpanded) BoltCalculationSetupAdvancedExpandedChanged?.Invoke(null, EventArgs.Empty); } }
    }
}

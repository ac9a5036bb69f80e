using System.Collections.Generic;
using System.Linq;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantProjectConfig.Configs.Enums;
using SpaceHelper = FenroNor.PlantProjectConfig.Configs.Enums.SpaceTypeExtension;

namespace FenroNor.PluginUtils.Legend
{
    /// <summary>
    /// class, which offers a bit more data for showing within the GUI
    /// </summary>
    public class LegendConfigurationsUserDisplayClass
    {
        private static log4net.ILog Log { get { return FenroNor.PlantToolLogger.LogHelper.Log(); } }

        public LegendConfigurationsUserDisplayClass(ILegendConfigurationHandler handler)
        {
            // Equality and the hash code depend only on this handler. It is set once here and
            // never changed afterwards.
            Handler = handler;

            // The handler is dereferenced right away, so it must not be null.
            ClassDisplayNames = handler.ClassDisplayNames;
            // With no dictionary, or with an empty one, Classes stays null.
            if (ClassDisplayNames != null)
            {
                // Sorting the display names, not the keys, orders the joined list the way the user
                // reads it. For example, {"Pump":"Pumpe","Valve":"Valve"} gives "Pumpe (Pump),
                // Valve".
                List<string> allLocalizedClasses = ClassDisplayNames.Values.ToList();
                allLocalizedClasses.Sort();
                if (allLocalizedClasses.Count > 0)
                {
                    foreach (string classDisplay in allLocalizedClasses)
                    {
                        // The key is found by looking up the display text, so when two keys share
                        // one display name, both entries show the first key found.
                        string cla = ClassDisplayNames.FirstOrDefault(o => o.Value == classDisplay ).Key;
                        string className = classDisplay;
                        // The key is appended in brackets only when it differs from its display
                        // name, so untranslated classes are not shown twice.
                        if (!cla.Equals(classDisplay))
                        {
                            className = classDisplay + " (" + cla + ")";
                        }

                        // Classes starts as null, so the first name is assigned directly and each
                        // later one is joined with ", ". This keeps a separator from leading the
                        // list.
                        if (string.IsNullOrWhiteSpace(Classes))
                        {
                            Classes = className;
                        }
                        else
                        {
                            Classes = Classes + ", " + className;
                        }
                    }
                }
            }
        }

        #region Private Properties

        /// <summary>
        /// gets the <see cref="LegendArea"/> object from <see cref="LegendConfig"/>
        /// </summary>
        private LegendArea LegendArea { get { return LegendConfig?.LegendArea; } }

        /// <summary>
        /// gets the <see cref="TitleBlock"/> object from <see cref="LegendConfig"/>
        /// </summary>
        private TitleBlock TitleBlock { get { return LegendConfig?.TitleBlock; } }

        #endregion

        #region Public Properties

        /// <summary>
        /// Handler for the legend configs
        /// </summary>
        public ILegendConfigurationHandler Handler { get; private set; }

        /// <summary>
        /// Gets the Name of the <see cref="LegendConfig"/> via <see cref="Handler"/>
        /// </summary>
        public string LegendName { get { return Handler.Name; } }

        /// <summary>
        /// Gets the <see cref="Handler"/> object <see cref="DataLegendStatus"/> object
        /// </summary>
        public DataLegendStatus LegendStatus { get { return Handler.LegendStatus; } }

        /// <summary>
        /// Gets the <see cref="LegendConfig"/> via <see cref="Handler"/>
        /// </summary>
        public LegendConfiguration LegendConfig { get { return Handler.LegendConfig; } }

        /// <summary>
        /// Gets the ListSpace value of the legend area
        /// </summary>
        public SpaceType SpaceType { get { return LegendArea?.ListSpace ?? SpaceType.Undefined; } }

        /// <summary>
        /// gets the localized name representation for <see cref="SpaceType"/>
        /// </summary>
        public string SpaceTypeLocalized { get { return SpaceHelper.ToDisplayString(SpaceType); } }

        /// <summary>
        /// gets the description representation for <see cref="SpaceType"/>
        /// </summary>
        public string SpaceTypeDescription { get { return SpaceHelper.ToDescriptionString(SpaceType); } }
       
        /// <summary>
        /// Gets the TitleBlock.FileName field of the <see cref="LegendConfig"/>
        /// </summary>
        public string TitleBlockName { get { return TitleBlock?.FileName; } }

        /// <summary>
        /// Gets the TitleBlock.FileNameInternal field, with the complete path of the <see cref="LegendConfig"/>
        /// </summary>
        public string TitleBlockFullPath { get { return TitleBlock?.FileNameInternal; } }

        #endregion

        #region Inferfaces
        /// <summary>
        /// All belonging classes, usefule for filtering
        /// </summary>
        public Dictionary<string, string> ClassDisplayNames { get; }
        #endregion

        #region Additional Properties

        /// <summary>
        /// a combined string with all belonging legend classes
        /// </summary>
        public string Classes { get; set; }

        #endregion

        #region Overrides
        /// <summary>
        /// give the user a small override for printing this class
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // LegendDisabled is shown as false when there is no legend configuration, so printing
            // never needs one to be loaded.
            return string.Format("{0}: <{1}>, <{2}>, <{3}>, <{4}>", base.ToString(), LegendName, SpaceType, LegendStatus, LegendConfig?.LegendDisabled ?? false );
        }

        /// <summary>
        /// Compares the current class with an second class given
        /// </summary>
        /// <param name="second">the second class</param>
        /// <returns>True if the second class is equal</returns>
        public bool Compare(LegendConfigurationsUserDisplayClass second)
        {
            if (second is null)
            {
                return false;
            }

            // Interface types cannot overload !=, so this compares references. Two wrappers are
            // equal only when they wrap the very same handler object, whatever their other data.
            if (Handler != second.Handler)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// static method to compare two <see cref="LegendConfigurationsUserDisplayClass"/> classes
        /// </summary>
        /// <param name="first">first class</param>
        /// <param name="second">second class</param>
        /// <returns>true if equal</returns>
        public static bool Equals(object first, object second)
        {
            // Two null references count as equal, and a null never equals an instance. This keeps
            // == and != from failing on null operands.
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            // Both arguments are cast to this class, so only instances of this class are meant to
            // be passed here.
            return ((LegendConfigurationsUserDisplayClass)first).Compare((LegendConfigurationsUserDisplayClass)second);
        }

        /// <summary>
        /// Override the equal method with the equal method for this class
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object second)
        {
            if (second is null)
                return false;

            // Objects of any other type are never equal, so this override returns false instead of
            // failing a cast.
            return (second is LegendConfigurationsUserDisplayClass) && Compare((LegendConfigurationsUserDisplayClass)second);
        }

        /// <summary>
        /// Define the == operator for this class
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator ==(LegendConfigurationsUserDisplayClass first, LegendConfigurationsUserDisplayClass second)
        {
            // This goes through the static Equals of this class, not through operator ==, so it
            // does not recurse into itself.
            return Equals(first, second);
        }

        /// <summary>
        /// Define the different operator for this class
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator !=(LegendConfigurationsUserDisplayClass first, LegendConfigurationsUserDisplayClass second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Call the basic getHash method to use the Equals override instead of the pointer
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplication binds tighter than XOR, so this is 21 ^ hash of the handler. A
                // null handler gives 21. Only the handler feeds the hash, which keeps it
                // consistent with Compare, so equal wrappers always hash alike.
                return 7 * 3 ^ (Handler != null ? Handler.GetHashCode() : 0);
            }
        }
        #endregion
    }
}

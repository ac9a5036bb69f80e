/*
 * Wraps a link configuration handler for display, reading name, type, status and configuration
 * from the handler on every access and adding localized type text. Equality rests on handler
 * identity. Compare, the static Equals, the Equals override and the == and != operators all end in
 * a reference comparison of the two handlers. GetHashCode is derived from the handler, so equal
 * wrappers hash alike.
 */
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;

namespace FenroNor.PluginUtils.PlantLink
{
    public class LinkConfigurationsUserDisplayClass
    {
        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        public LinkConfigurationsUserDisplayClass(ILinkConfigurationHandler handler)
        {
            Handler = handler;
        }

        public ILinkConfigurationHandler Handler { get; private set; }

        /// <summary>
        /// These properties forward to Handler without caching, so a null handler makes them throw
        /// NullReferenceException.
        /// </summary>
        public string LinkName => Handler.Name;

        public LinkConfigType LinkType => Handler.LinkType;

        public DataLinkStatus LinkStatus => Handler.LinkStatus;

        public LinkConfiguration LinkConfig => Handler.LinkConfig;

        #region Localaized link type

        public string LinkTypeLocalized => LinkType.ToDisplayString();

        public string LinkTypeDescription => LinkType.ToDescriptionString();

        #endregion

        #region Compare methods

        public bool Compare(LinkConfigurationsUserDisplayClass second)
        {
            // This null test goes through the overloaded ==, which reaches the static Equals null
            // checks and returns without calling Compare again.
            if (second == null) return false;
            
            // Handler is an interface type, so == here is reference equality: two wrappers are
            // equal only when they hold the same handler object.
            return Handler == second.Handler;
        }

        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;

            // Both non-null arguments are cast, so passing an object of another type throws
            // InvalidCastException.
            return ((LinkConfigurationsUserDisplayClass)first).Compare((LinkConfigurationsUserDisplayClass)second);
        }
        #endregion

        #region Standard comparision functions

        /// <summary>
        /// Uses common method to compare equality (Compare method) and serves 
        /// for calling this method directly on instance "first.Equals(second)".
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null) return false;
            return (second is LinkConfigurationsUserDisplayClass) && Compare((LinkConfigurationsUserDisplayClass)second);
        }

        /// <summary>
        /// Uses common method to compare equality (Equals method).
        /// </summary>
        public static bool operator ==(LinkConfigurationsUserDisplayClass first, LinkConfigurationsUserDisplayClass second)
        {
            return Equals(first, second);
        }

        /// <summary>
        /// Uses common method to compare equality (Equals method).
        /// </summary>
        public static bool operator !=(LinkConfigurationsUserDisplayClass first, LinkConfigurationsUserDisplayClass second)
        {
            return !Equals(first, second);
        }
        #endregion

        #region Standartd HashCode method

        /// <summary>
        /// Returns hash code made of the handler's hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // 21 is XORed with the handler's hash; a null handler gives 21.
            return unchecked(7 * 3) ^ (Handler != null ? Handler.GetHashCode() : 0);
        }
        #endregion

        #region ToString implementation

        public override string ToString()
        {
            // LinkDisabled shows as false when LinkConfig is null.
            return $"{base.ToString()}: <{LinkName}>, <{LinkType}>, <{LinkStatus}>, <{LinkConfig?.LinkDisabled ?? false}>";
        }
        #endregion
    }
}

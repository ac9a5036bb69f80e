/*
 * Wraps a configuration handler for display, exposing its name and its type as localized and
 * description strings. Equality is identity of the wrapped handler. Equals, the == and !=
 * operators, and GetHashCode all route through Compare or the handler reference, so the two
 * wrappers of one handler instance are interchangeable in collections.
 */
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSpecDrivenCommon
{
    public class ConfigurationsUserDisplayClass
    {
        private static log4net.ILog Log => LogHelper.Log();

        public ConfigurationsUserDisplayClass(IConfigHandler handler)
        {
            this.Handler = handler;
        }

        public IConfigHandler Handler { get; private set; }
        public string LinkName => this.Handler.Name;
        /// <summary>
        /// A null handler LinkType falls back to the enum's zero value, so the display strings
        /// always have a type to format.
        /// </summary>
        public ConfigurationType LinkType => this.Handler.LinkType ?? default(ConfigurationType);
        public string LinkTypeLocalized => this.LinkType.ToDisplayString();
        public string LinkTypeDescription => this.LinkType.ToDescriptionString();

        /// <summary>
        /// Returns true only when both wrappers hold the very same handler instance; handlers with
        /// equal contents still compare unequal. A null argument gives false.
        /// </summary>
        public bool Compare(ConfigurationsUserDisplayClass second)
        {
            if (second is null)
            {
                return false;
            }
            if (!ReferenceEquals(this.Handler, second.Handler))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Two nulls are equal and one null is unequal. Otherwise both arguments are cast, so
        /// passing any other type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first is null && second is null)
            {
                return true;
            }
            if (first is null || second is null)
            {
                return false;
            }
            return ((ConfigurationsUserDisplayClass)first).Compare((ConfigurationsUserDisplayClass)second);
        }
        public override bool Equals(object second)
        {
            if (second is null)
                return false;
            return second is ConfigurationsUserDisplayClass && this.Compare((ConfigurationsUserDisplayClass)second);
        }
        /// <summary>
        /// Routes through the static Equals, so comparing against null works without the operator
        /// calling itself.
        /// </summary>
        public static bool operator ==(ConfigurationsUserDisplayClass first, ConfigurationsUserDisplayClass second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(ConfigurationsUserDisplayClass first, ConfigurationsUserDisplayClass second)
        {
            return !Equals(first, second);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // The multiplication binds first, so this is 21 XOR the handler hash. A hash of 4
                // gives 17, and a null handler gives 21. Equal wrappers share one handler, so they
                // also share one hash.
                return 7 * 3 ^ (this.Handler != null ? this.Handler.GetHashCode() : 0);
            }
        }
        public override string ToString()
        {
            return $"{base.ToString()}: <{this.LinkName}>, <{this.LinkType}>, <{this.Handler?.LinkDisabled ?? false}>";
        }
    }
}

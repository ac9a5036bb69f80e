/*
 * Translates between .NET types and the property types stored for assembly custom properties, in
 * both directions. GetPropertyType reads a .NET type and GeType turns a stored type back into one.
 * The two are not exact inverses: an int goes to Numeric and comes back as double.
 */
using System;
using log4net;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.AssemblyConfig
{
    public enum AssemblyCustomPropertyType
    {
        String,
        /// <summary>
        /// Old spelling of Numeric, still read from older files.
        /// </summary>
        Numberic,
        Numeric,
        Boolean
    }

    public static class AssemblyCustomPropertyTypeMethods
    {
        static ILog Log
        {
            get
            {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }

        /// <summary>
        /// Only string, double, short, int, long and bool are matched. Any other type, for example
        /// float or decimal, falls through to String.
        /// </summary>
        public static AssemblyCustomPropertyType GetPropertyType(this Type type)
        {
            if (type == typeof(string))
            {
                return AssemblyCustomPropertyType.String;
            }
            else if (type == typeof(double) || type == typeof(short) || type == typeof(int) || type == typeof(long))
            {
                return AssemblyCustomPropertyType.Numeric;
            }
            else if (type == typeof(bool))
            {
                return AssemblyCustomPropertyType.Boolean;
            }
            else
            {
                return AssemblyCustomPropertyType.String;
            }
        }

        /// <summary>
        /// Numeric always yields double, so integer types do not survive a round trip through
        /// GetPropertyType. Any value that has no case of its own goes to the default and yields
        /// string.
        /// </summary>
        public static Type GeType(this AssemblyCustomPropertyType assemblyItemPropertyType)
        {
            switch (assemblyItemPropertyType)
            {
                case AssemblyCustomPropertyType.Boolean:
                    return typeof(bool);

                case AssemblyCustomPropertyType.Numeric:
                    return typeof(Double);

                case AssemblyCustomPropertyType.String:
                    return typeof(string);

                default:
                    return typeof(string);
            }
        }
    }
}

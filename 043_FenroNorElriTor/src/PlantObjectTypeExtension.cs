/*
 * Converts PlantObjectType values to and from short key strings and readable descriptions.
 * ToTypeFromString accepts either form, ignoring case, and ToStringFromType and
 * ToDescStringFromType produce them, so a key written by ToStringFromType parses back to the same
 * type. The None type has no text form and yields null.
 */
using System;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.ElriTor
{
    public static class PlantObjectTypeExtension
    {
        /// <summary>
        /// Short keys: "G" graphical not placed, "NG" non-graphical not placed, "PO" placed; these
        /// are what ToStringFromType writes.
        /// </summary>
        private static readonly string GraphicalNotPlaced_TypeKeyString = "G" ;
        private static readonly string NonGraphicalNotPlaced_TypeKeyString = "NG" ;
        private static readonly string Placed_TypeKeyString = "PO" ;

        /// <summary>
        /// Readable descriptions returned by ToDescStringFromType; ToTypeFromString also accepts
        /// them.
        /// </summary>
        private static readonly string GraphicalNotPlaced_TypeDescString = "Graphical Not-Placed Object" ;
        private static readonly string NonGraphicalNotPlaced_TypeDescString = "Non-Graphical Not-Placed Object" ;
        private static readonly string Placed_TypeDescString = "Placed Object" ;

        /// <summary>
        /// The logger.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Converts any object to a PlantObjectType via its string form.
        /// </summary>
        public static PlantObjectType ToTypeFromObject(this object type)
        {
            // A null object gives None, while an empty string passed to ToTypeFromString gives
            // Placed.
            PlantObjectType enumType = PlantObjectType.None ;
            if (type != null)
                enumType = ToTypeFromString(type.ToString()) ;
            
            return enumType ;
        }

        /// <summary>
        /// Parses a string to a PlantObjectType enum value.
        /// </summary>
        public static PlantObjectType ToTypeFromString(this string type)
        {
            // Placed is the fallback, so null, empty or unrecognised text such as "X" all give
            // Placed; "ng" gives NonGraphicalNotPlaced because the match ignores case.
            PlantObjectType enumType = PlantObjectType.Placed ;

            if (!string.IsNullOrEmpty(type))
            {
                // Key and description are tested together for each type, and the first matching
                // branch wins.
                if (type.Equals(GraphicalNotPlaced_TypeKeyString, StringComparison.InvariantCultureIgnoreCase)
                    || type.Equals(GraphicalNotPlaced_TypeDescString, StringComparison.InvariantCultureIgnoreCase))
                {
                    enumType = PlantObjectType.GraphicalNotPlaced;
                }
                else if (type.Equals(NonGraphicalNotPlaced_TypeKeyString, StringComparison.InvariantCultureIgnoreCase)
                    || type.Equals(NonGraphicalNotPlaced_TypeDescString, StringComparison.InvariantCultureIgnoreCase))
                {
                    enumType = PlantObjectType.NonGraphicalNotPlaced;
                }
                else if (type.Equals(Placed_TypeKeyString, StringComparison.InvariantCultureIgnoreCase)
                    || type.Equals(Placed_TypeKeyString, StringComparison.InvariantCultureIgnoreCase))
                {
                    enumType = PlantObjectType.Placed;
                }
            }

            return enumType ;
        }

        public static string ToStringFromType(this PlantObjectType objType)
        {
            string strType = null ;
            // Any value without a case, such as None, leaves the result null.
            switch (objType)
            {
                case PlantObjectType.GraphicalNotPlaced:
                    strType = GraphicalNotPlaced_TypeKeyString;
                    break;
                case PlantObjectType.NonGraphicalNotPlaced:
                    strType = NonGraphicalNotPlaced_TypeKeyString;
                    break;
                case PlantObjectType.Placed:
                    strType = Placed_TypeKeyString;
                    break;
            }

            return strType;
        }

        public static string ToDescStringFromType(this PlantObjectType objType)
        {
            string strType = null ;
            // Same mapping as ToStringFromType but to the descriptions; None and any other value
            // give null.
            switch (objType)
            {
                case PlantObjectType.GraphicalNotPlaced:
                    strType = GraphicalNotPlaced_TypeDescString;
                    break;
                case PlantObjectType.NonGraphicalNotPlaced:
                    strType = NonGraphicalNotPlaced_TypeDescString;
                    break;
                case PlantObjectType.Placed:
                    strType = Placed_TypeDescString;
                    break;
            }

            return strType ;
        }
    }
}

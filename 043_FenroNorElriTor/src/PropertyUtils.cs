/*
 * Static helpers for property handling: mapping one property name onto another, deciding which
 * categorized properties a user sees, and testing whether a type is numeric.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace

namespace FenroNor.ElriTor
{
    public static class PropertyUtils
    {
        /// <summary>
        /// Built-in numeric primitives only; char, bool and other numeric-like types are not
        /// counted.
        /// </summary>
        private static readonly HashSet<Type> NumericTypes = new HashSet<Type>
        {
            typeof(int),  typeof(double),  typeof(decimal),
            typeof(long), typeof(short),   typeof(sbyte),
            typeof(byte), typeof(ulong),   typeof(ushort),
            typeof(uint), typeof(float)
        };

        
        /// <summary>
        /// Maps DWG_Title to Title and returns every other name unchanged, null included.
        /// </summary>
        public static string SolvePropertyNameInconsistency(string property)
        {
            if (property == "DWG_Title")
            {
                return "Title";
            }

            return property;
        }

        /// <summary>
        /// Filtering applies only to the General category of the PnPDrawings and PnPProject tables,
        /// each against its own fixed name list. For example, (PnPDrawings, General, Author) is
        /// visible and (PnPDrawings, General, Revision) is not. Any other category or table falls
        /// through to true.
        /// </summary>
        public static bool IsCategorizedPropertyVisibleToUser(string tableName, string categoryName, string propertyName)
        {
            switch(tableName)
            { 
                //Project
                case "PnPDrawings":
                    if (categoryName == "General")
                    {
                        if (categoryName == "General")
                        {
                            if (propertyName == "Title" || propertyName == "DWG_Title" || propertyName == "PnID" || propertyName == "Author"
                                    || propertyName == "Description" || propertyName == "Area")
                                return true;
                            else
                                return false;
                        }

                        return true;
                    }
                break;
                case "PnPProject":
                    if (categoryName == "General")
                    {
                        if (categoryName == "General")
                        {
                            if (propertyName == "Project_Name" || propertyName == "Project_Description" || propertyName == "Project_Number")
                                return true;
                            else
                                return false;
                        }

                        return true;
                    }
                break;

            }

            return true;
        }

        /// <summary>
        /// Nullable types are unwrapped first, so int? counts as numeric just as int does; a null
        /// type makes Nullable.GetUnderlyingType throw.
        /// </summary>
        public static bool IsNumeric(System.Type myType)
        {
            return NumericTypes.Contains(Nullable.GetUnderlyingType(myType) ?? myType);
        }


    }
}

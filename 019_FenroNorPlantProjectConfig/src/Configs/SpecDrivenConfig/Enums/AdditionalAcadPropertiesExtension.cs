/*
 * Maps the AdditionalAcadProperties values to and from names, display text, value types and flags.
 * AdditionalProperty parses a string and accepts either the bare name or the form with the "Acad"
 * prefix and "_" divider. Name always produces the prefixed form, so its output parses back to the
 * same value. DisplayName reads text from the shared resource class, and DataType gives the .NET
 * type of each property's value. Unknown input to the parse and to every switch except
 * IsReadOnlyProperty throws a plain Exception built from one shared message format.
 */
using System;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums
{
    public static class AdditionalAcadPropertiesExtension
    {
        #region Constants
        //Acad
        public const string AcadPropertyPrefix = "Acad";
        /// <summary>
        /// The divider joins the prefix and a property name, giving for example "Acad_Layer", the
        /// form both AdditionalProperty and Name use.
        /// </summary>
        public const string AcadPropertyDivider = "_";
        public const string AcadPropertyColorIndex = "ColorIndex";
        public const string AcadPropertyLayer = "Layer";
        public const string AcadPropertyLineType = "LineType";
        public const string AcadPropertyLineWeight = "LineWeight";
        public const string AcadPropertyLineTypeScale = "LineTypeScale";

        /// <summary>
        /// The {0} slot receives either the rejected string or the unmatched enum value, depending
        /// on the caller.
        /// </summary>
        private const string UnknownPropertyErrorFormat = "Unknown extra property {0}";                             // NLS_STR
        #endregion Constants

        #region Public Methods

        /// <summary>
        /// Each test compares case-insensitively under the current culture, so "layer",
        /// "Acad_Layer" and "ACAD_LAYER" all return Layer. Equals is called on the argument itself,
        /// so a null string throws NullReferenceException before any match is tried. The five tests
        /// run in order and the first match wins.
        /// </summary>
        public static AdditionalAcadProperties AdditionalProperty(this string property)
        {
            if (property.Equals(AcadPropertyColorIndex, StringComparison.CurrentCultureIgnoreCase) || property.Equals(AcadPropertyPrefix + AcadPropertyDivider + AcadPropertyColorIndex, StringComparison.CurrentCultureIgnoreCase))
                return AdditionalAcadProperties.ColorIndex;

            if (property.Equals(AcadPropertyLayer, StringComparison.CurrentCultureIgnoreCase) || property.Equals(AcadPropertyPrefix + AcadPropertyDivider + AcadPropertyLayer, StringComparison.CurrentCultureIgnoreCase))
                return AdditionalAcadProperties.Layer;

            if (property.Equals(AcadPropertyLineType, StringComparison.CurrentCultureIgnoreCase) || property.Equals(AcadPropertyPrefix + AcadPropertyDivider + AcadPropertyLineType, StringComparison.CurrentCultureIgnoreCase))
                return AdditionalAcadProperties.LineType;

            if (property.Equals(AcadPropertyLineWeight, StringComparison.CurrentCultureIgnoreCase) || property.Equals(AcadPropertyPrefix + AcadPropertyDivider + AcadPropertyLineWeight, StringComparison.CurrentCultureIgnoreCase))
                return AdditionalAcadProperties.LineWeight;

            if (property.Equals(AcadPropertyLineTypeScale, StringComparison.CurrentCultureIgnoreCase) || property.Equals(AcadPropertyPrefix + AcadPropertyDivider + AcadPropertyLineTypeScale, StringComparison.CurrentCultureIgnoreCase))
                return AdditionalAcadProperties.LineTypeScale;

            // Reached by any string that matches none of the ten accepted forms, for example
            // "Color" or "Acad-Layer".
            throw new Exception(string.Format(UnknownPropertyErrorFormat, property));
        }

        /// <summary>
        /// Returns the prefixed name, for example LineWeight gives "Acad" + "_" + "LineWeight" =
        /// "Acad_LineWeight". A value outside the five cases, such as a cast integer, throws.
        /// </summary>
        public static string Name(this AdditionalAcadProperties property)
        {
            switch (property)
            {
                case AdditionalAcadProperties.ColorIndex:
                    return AcadPropertyPrefix + AcadPropertyDivider + AcadPropertyColorIndex;

                case AdditionalAcadProperties.Layer:
                    return AcadPropertyPrefix + AcadPropertyDivider + AcadPropertyLayer;

                case AdditionalAcadProperties.LineType:
                    return AcadPropertyPrefix + AcadPropertyDivider + AcadPropertyLineType;

                case AdditionalAcadProperties.LineWeight:
                    return AcadPropertyPrefix + AcadPropertyDivider + AcadPropertyLineWeight;

                case AdditionalAcadProperties.LineTypeScale:
                    return AcadPropertyPrefix + AcadPropertyDivider + AcadPropertyLineTypeScale;

                default:
                    throw new Exception(string.Format(UnknownPropertyErrorFormat, property));
            }
        }

        /// <summary>
        /// The returned text comes from the resource class. It is meant for showing to users, not
        /// for parsing back with AdditionalProperty.
        /// </summary>
        public static string DisplayName(this AdditionalAcadProperties property)
        {
            switch (property)
            {
                case AdditionalAcadProperties.ColorIndex:
                    return PlantToolsResources.AcProperty_ColorIndex;

                case AdditionalAcadProperties.Layer:
                    return PlantToolsResources.AcProperty_Layer;

                case AdditionalAcadProperties.LineType:
                    return PlantToolsResources.AcProperty_Linetype;

                case AdditionalAcadProperties.LineWeight:
                    return PlantToolsResources.AcProperty_Lineweight;

                case AdditionalAcadProperties.LineTypeScale:
                    return PlantToolsResources.AcProperty_LineTypeScale;

                default:
                    throw new Exception(string.Format(UnknownPropertyErrorFormat, property));
            }
        }

        /// <summary>
        /// ColorIndex maps to int, Layer and LineType to string, and LineWeight and LineTypeScale
        /// to double. Callers can use this to convert or validate values before writing them.
        /// </summary>
        public static Type DataType(this AdditionalAcadProperties property)
        {
            switch (property)
            {
                case AdditionalAcadProperties.ColorIndex:
                    return typeof(int);

                case AdditionalAcadProperties.Layer:
                    return typeof(string);

                case AdditionalAcadProperties.LineType:
                    return typeof(string);

                case AdditionalAcadProperties.LineWeight:
                    return typeof(double);

                case AdditionalAcadProperties.LineTypeScale:
                    return typeof(double);

                default:
                    throw new Exception(string.Format(UnknownPropertyErrorFormat, property));
            }
        }

        /// <summary>
        /// True only for ColorIndex, Layer, LineType and LineWeight. LineTypeScale shares the
        /// "Acad_" name form but returns false here.
        /// </summary>
        public static bool IsAcadProperty(this AdditionalAcadProperties property)
        {
            return ((property == AdditionalAcadProperties.ColorIndex) ||
                   (property == AdditionalAcadProperties.Layer) ||
                   (property == AdditionalAcadProperties.LineType) ||
                   (property == AdditionalAcadProperties.LineWeight));
        }

        /// <summary>
        /// All five named values are editable. Unlike the other switches, an unknown value does not
        /// throw here; it is reported as read-only.
        /// </summary>
        public static bool IsReadOnlyProperty(this AdditionalAcadProperties property)
        {
            switch (property)
            {
                case AdditionalAcadProperties.ColorIndex:
                    return false;

                case AdditionalAcadProperties.Layer:
                    return false;

                case AdditionalAcadProperties.LineType:
                    return false;

                case AdditionalAcadProperties.LineWeight:
                    return false;

                case AdditionalAcadProperties.LineTypeScale:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns false for every value, including unknown ones.
        /// </summary>
        public static bool IsDefaultValueProperty(this AdditionalAcadProperties property)
        {
            return false;
        }
        #endregion Public Methods
    }
}

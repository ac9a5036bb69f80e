/*
 * Extension methods on RevNumberingType: GetDisplayName gives the short label for each scheme, for
 * example 0(A) for AlphaUpperCase0, and throws ArgumentOutOfRangeException for any other value.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig
{
    public static class RevNumberingTypeMethods
    {
        public static string GetDisplayName(this RevNumberingType numberingType)
        {
            return numberingType switch
            {
                RevNumberingType.Numerical0 => "0",
                RevNumberingType.Numerical1 => "1",
                RevNumberingType.AlphaLowerCase => "a",
                RevNumberingType.AlphaUpperCase => "A",
                RevNumberingType.AlphaLowerCase0 => "0(a)",
                RevNumberingType.AlphaUpperCase0 => "0(A)",
                _ => throw new ArgumentOutOfRangeException(nameof(numberingType), numberingType, null),
            };
        }

        public static bool IsNumberFormat(this RevNumberingType numberingType)
        {
            // True only for Numerical0 and Numerical1; every letter scheme gives false.
            return numberingType is RevNumberingType.Numerical0 or RevNumberingType.Numerical1;
        }
    }
}

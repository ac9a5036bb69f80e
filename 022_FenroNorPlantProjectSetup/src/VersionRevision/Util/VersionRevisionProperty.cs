using System;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using FenroNor.PlantProjectConfig.Interfaces;
using log4net;

namespace FenroNor.PlantProjectSetup.VersionRevision.Util
{
    /// <summary>
    /// Rev/Version property. How this property is managed is defined by the RevNumberingType
    /// </summary>
    public class VersionRevisionProperty
    {
        private static ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        /// <summary>
        /// Creates new <see cref="VersionRevisionProperty"/> instance.
        /// </summary>
        /// <param name="revNumberingType">Subcategory which contains current rev number</param>
        /// <param name="value">Current rev number</param>
        /// <param name="numericalLength">Numerical length of the value to format</param>
        /// <param name="prjCategorizedPropsAccessor">Project categorized property accessor</param>
        public VersionRevisionProperty(RevNumberingType revNumberingType, string value, int numericalLength, IProjectCategorizedPropertyAccessor prjCategorizedPropsAccessor)
        {
            RevNumberingType = revNumberingType;
            Value = value;
            NumericalLength = numericalLength;
            PrjCategorizedPropsAccessor = prjCategorizedPropsAccessor;

            // The display value is the next number from the project accessor, not the passed-in
            // value; passing null leaves the accessor to decide where to start.
            DisplayValue = PrjCategorizedPropsAccessor.GetNextNumberingValue((int)revNumberingType, null, numericalLength);
        }

        /// <summary>
        /// Sets the numerical length
        /// </summary>
        /// <param name="numericalLength">Numerical length</param>
        /// <returns></returns>
        public string SetNumericalLength(int numericalLength)
        {
            NumericalLength = numericalLength;
            DisplayValue = PrjCategorizedPropsAccessor.GetNextNumberingValue((int)RevNumberingType, null, numericalLength);
            return DisplayValue;
        }

        public string DisplayValue { get; private set; }

        public RevNumberingType RevNumberingType { get; }

        public string Value { get; }

        private int NumericalLength { get; set; }

        private IProjectCategorizedPropertyAccessor PrjCategorizedPropsAccessor { get; }
    }
}

/*
 * Gives the localized display text for each AttributeFlowCheckPoint value, taken from the
 * PlantToolsResources resource class. Seven values are mapped, each to its own resource string.
 * Any other value, such as an integer cast to the enum, throws ArgumentOutOfRangeException. That
 * exception carries the parameter name and the offending value.
 */
using System;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums
{
    public static class AttributeFlowCheckPointExtensions
    {
        public static string DisplayName(this AttributeFlowCheckPoint checkPoint)
        {
            switch (checkPoint)
            {
                case AttributeFlowCheckPoint.SpecBreakSymbol:
                    return PlantToolsResources.AttributeFlow_SpecBreakSymbol;

                case AttributeFlowCheckPoint.ReducerSymbol:
                    return PlantToolsResources.AttributeFlow_ReducerSymbol;

                case AttributeFlowCheckPoint.DifferentValue:
                    return PlantToolsResources.AttributeFlow_DifferentValue;

                case AttributeFlowCheckPoint.BranchDifferentValue:
                    return PlantToolsResources.AttributeFlow_BranchDifferentValue;

                case AttributeFlowCheckPoint.BranchSameValue:
                    return PlantToolsResources.AttributeFlow_BranchSameValue;

                case AttributeFlowCheckPoint.WeldingPoint:
                    return PlantToolResources.Resources.PlantToolsResources.AttributeFlow_WeldingPoint;

                case AttributeFlowCheckPoint.OffPageConnector:
                    return PlantToolResources.Resources.PlantToolsResources.AttributeFlow_OffPageConnector;

                default:
                    // The exception message argument is null, so the framework's default
                    // out-of-range text is used together with the parameter name and the actual
                    // value.
                    throw new ArgumentOutOfRangeException(nameof(checkPoint), checkPoint, null);
            }
        }
    }
}

/*
 * Enumerates the ways a property value can be generated; None is the first member and therefore
 * the default value.
 */
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Utilities;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantDataManager;

public enum GenerateValueType
{
    None,
    Autogenerate,
    GenerateNextNumber,
    Acquisition,
    TagEdit
}

using FenroNor.ElriTor.Intellisense;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantDataManagerCommon.UI;
using FenroNor.PlantProjectConfig.CategoriesConfig.Categories;
using FenroNor.PlantProjectConfig.CategoriesConfig.Enumerations;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Utilities;
using FenroNor.PlantProjectConfig.Configs.ClassDefinitionConfig;
using FenroNor.PlantProjectConfig.Configs.DataPluginConfig;
using FenroNor.PlantProjectConfig.Configs.ProjectConfig;
using FenroNor.PlantProjectConfig.Structures.ClassDefinitionConfig;
using FenroNor.PlantProjectConfig.Structures.DataPlugin;
using FenroNor.PlantProjectConfig.Structures.UserProperties;
using FenroNor.PlantProjectConfig.Structures.UserValueConfiguration;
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

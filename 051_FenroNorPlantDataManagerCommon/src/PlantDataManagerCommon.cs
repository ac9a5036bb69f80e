using FenroNor.ElriTor;

namespace FenroNor.PlantDataManagerCommon
{
  public static class PlantDataManagerCommon
  {
    /// <summary>
    /// The folder contains the tools which use Plant data manager.
    /// </summary>
    public static string ACPlantToolsFolder = "ACPlantTools";
    
    /// <summary>
    /// Relative path built under ACPlantToolsFolder with Windows backslash separators.
    /// </summary>
    public static string DataCacheFolder = ACPlantToolsFolder + "\\" + "PlantDataManager\\DataCache";
  }
}

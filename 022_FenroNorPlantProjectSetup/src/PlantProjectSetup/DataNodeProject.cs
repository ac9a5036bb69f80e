namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>The project properties node (categories of the PnPProjectCategories table).</summary>
    public class DataNodeProject : DataNodeCategory
    {
    }
}

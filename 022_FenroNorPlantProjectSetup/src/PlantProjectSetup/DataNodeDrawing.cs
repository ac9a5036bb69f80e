namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>The drawing properties node (categories of the PnPDrawingCategories table).</summary>
    public class DataNodeDrawing : DataNodeCategory
    {
    }
}

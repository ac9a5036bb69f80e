namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>The root of all Plant Tools settings; its state is that of its children.</summary>
    public class DataNodePlantTools : DataNodeTree
    {
    }
}

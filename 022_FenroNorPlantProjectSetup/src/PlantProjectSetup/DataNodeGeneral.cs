namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>The General settings branch; its state is that of its project and drawing property children.</summary>
    public class DataNodeGeneral : DataNodeTree
    {
    }
}

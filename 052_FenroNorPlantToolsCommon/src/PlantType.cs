namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The Plant product (or toolset) whose install folders and registry keys are looked up.
    /// </summary>
    public enum PlantType
    {
        Undefined,
        /// <summary>The Plant product as a whole (P&amp;ID and 3D).</summary>
        P_Plant,
        /// <summary>The shared project content of the Plant product.</summary>
        PlantProject,
        /// <summary>Plant 3D.</summary>
        P3dPlant,
        /// <summary>The 3D steel toolset.</summary>
        PlantToolset_3dsteel
    }
}

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.Controls {
    /// <summary>
    /// Represents a mapping between an OPC name and an AutoCAD color.
    /// </summary>
    public sealed class OPCColorMapping {

        /// <summary>
        /// OPC name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// AutoCAD color.
        /// </summary>
        public int Color { get; set; }
    }
}

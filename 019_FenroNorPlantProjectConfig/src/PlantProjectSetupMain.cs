namespace FenroNor.PlantProjectConfig
{
    using System.Windows.Forms;

    using FenroNor.PlantProjectConfig.Interfaces;
    using FenroNor.PlantToolLogger;

    using Autodesk.AutoCAD.Runtime;

    /// <summary>
    /// Holds static state shared by the whole process; every reader sees the last assigned value,
    /// which is null until set.
    /// </summary>
    public class PlantProjectSetupMain
    {
        /// <summary>
        /// Gets or sets the plant tool categories configuration for for the current active plant category (discipline).
        /// </summary>
        public static ICategorySettings CurrentCategoriesConfiguration { get; set; }
    }
}

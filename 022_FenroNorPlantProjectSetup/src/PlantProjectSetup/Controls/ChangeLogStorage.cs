using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.Controls
{
    /// <summary>
    /// Determines if the changes made to the project are stored.
    /// </summary>
    public enum ChangeLogStorage
    {
        /// <summary>
        /// Changes made to the project are not kept.
        /// </summary>
        DoNotStore,
        StoreChanged
    }
}

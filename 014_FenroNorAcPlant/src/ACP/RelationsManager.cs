using FenroNor.ElriTor;

namespace FenroNor.AcPlant.ACP
{
    /// <summary>Object kinds of rows of the current ACP database (<see cref="ACPDatabase.Instance"/>).</summary>
    public static class RelationsManager
    {
        /// <summary>The kind of the object of the row; None without an ACP database.</summary>
        public static PlantObjectType GetObjectType(int rowId)
        {
            return ACPDatabase.Instance?.GetObjectType(rowId) ?? PlantObjectType.None;
        }
    }
}

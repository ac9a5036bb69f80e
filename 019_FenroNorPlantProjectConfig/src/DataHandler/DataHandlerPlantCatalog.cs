using System.Data;
using FenroNor.ElriTor.Enums;

namespace FenroNor.PlantProjectConfig.DataHandler
{
    /// <summary>
    /// A handler without a database: there is no connection string and no column layout, and
    /// connecting always succeeds.
    /// </summary>
    public class DataHandlerPlantCatalog : DataHandler
    {
        #region Constructors

        /// <summary>
        /// Creates a new handler for data located inside a plant catalog.
        /// </summary>
        /// <param name="path">Path to the Catalog</param>
        public DataHandlerPlantCatalog(string path)
            : base(path)
        {

        }

        #endregion

        public override string GetConnectionString()
        {
            return null;
        }

        public override bool TryConnect()
        {
            return true;
        }

        public override DataTable GetTableColumns(string tableName)
        {
            return null;
        }
    }
}

/*
 * Acts as a data handler for a plant catalog and does all of it without a database. Each override
 * returns a fixed value and ignores its arguments. The read methods give null (connection string,
 * column table, values, structure) or a new empty list (column names, table names). TryConnect and
 * Commit report success, while InsertData, DeleteData and UpdateData report failure. The class and
 * view methods do nothing.
 */
using System.Collections.Generic;
using System.Data;
using FenroNor.ElriTor.Enums;

namespace FenroNor.PlantProjectConfig.DataHandler
{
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

        // There is no database behind a catalog handler: nothing is read, written or created.
        public override List<string> GetTableColumnNames(string tableName, bool sort = true)
        {
            return new List<string>();
        }

        public override void CreateClass(string parentClassName, string newClassName, string newClassDisplayName)
        {
        }

        public override void DeleteClass(string className, bool commitNow = true)
        {
        }

        public override void UpdateClass(string newClassName, DataTable columns, bool removeColumns = false)
        {
        }

        public override void UpdateView(string viewName, string viewBody, List<string> checkColumns = null)
        {
        }

        public override void DeleteView(string viewName, bool commitNow = true)
        {
        }

        /// <summary>
        /// The default here is Table, while the OleDb handler defaults to All. Which default a call
        /// uses depends on the static type of the expression it is made through.
        /// </summary>
        public override List<string> GetTableNames(DataSourceEntityType tableType = DataSourceEntityType.Table)
        {
            return new List<string>();
        }

        protected override DataTable GetValuesDirectFromDb(string tableName, List<string> columns, string where = null, bool distinct = false)
        {
            return null;
        }

        public override DataTable GetStructure(string tableName, List<string> columns = null, string where = null)
        {
            return null;
        }

        public override bool InsertData(string tableName, DataRow row, string queryKey = "Guid")
        {
            return false;
        }

        public override bool DeleteData(string tableName, DataRow row, string queryKey = "Guid")
        {
            return false;
        }

        public override bool UpdateData(string tableName, DataRow row, string queryKey = "Guid")
        {
            return false;
        }

        /// <summary>
        /// Returning true lets callers that treat false as a failed save carry on, even though
        /// nothing was stored.
        /// </summary>
        public override bool Commit(string tableName = null)
        {
            return true;
        }
    }
}

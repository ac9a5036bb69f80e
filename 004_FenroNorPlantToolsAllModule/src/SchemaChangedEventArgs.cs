/*
 * Carries the database, table and column names of a schema change, plus whether the column is an
 * extension column, to DatabaseSchemaChanged handlers. The values are fixed at construction and
 * exposed read-only.
 */
using System;

namespace FenroNor.PlantToolsAllModule {

    public class SchemaChangedEventArgs : EventArgs {
        private readonly string _dataBaseName;
        private readonly string _tableName;
        private readonly string _columnName;
        private readonly bool _isExtensionColumn;


        /// <summary>
        /// Null or empty names are stored as given, with no check.
        /// </summary>
        public SchemaChangedEventArgs(string databaseName, string tableName, string columnName, bool isExtensionColumn = false) {
            _dataBaseName = databaseName;
            _tableName = tableName;
            _columnName = columnName;
            _isExtensionColumn = isExtensionColumn;
        }

        #region Properties
        public string DataBaseName => _dataBaseName;
        public string TableName => _tableName;
        public string ColumnName => _columnName;
        public bool IsExtensionColumn => _isExtensionColumn;
        #endregion
    }
}

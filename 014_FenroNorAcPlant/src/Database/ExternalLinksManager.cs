using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.AcPlant.ExternalData;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;

namespace FenroNor.AcPlant.Database
{
    /// <summary>
    /// The external extension links of a part database. A link joins a class with a table of an
    /// external data source (an OLE DB source named by a .udl file, else a SQLite file) on its
    /// linked columns (class column = external column); the extension columns of the external
    /// table show as columns of the class (attribute ISEXTENSION), named by their alias, with the
    /// values of the matching external row. The columns stay while the link is defined; they are
    /// not written to the database.
    /// </summary>
    public class ExternalLinksManager : IExternalLinksManager
    {
        private const string ExtensionAttribute = "ISEXTENSION";

        private readonly PnPDatabase _database;
        private readonly Dictionary<string, ExtensionLinkInfo> _links = new Dictionary<string, ExtensionLinkInfo>(StringComparer.OrdinalIgnoreCase);

        public ExternalLinksManager(PnPDatabase database)
        {
            _database = database;
        }

        public bool IsExternalExtensionLinkDefined(string name) => name != null && _links.ContainsKey(name);

        /// <summary>Adds the extension columns of the link to its class and fills them from the external table.</summary>
        public void AddExternalExtensionLink(ExtensionLinkInfo linkInfo)
        {
            if (IsExternalExtensionLinkDefined(linkInfo.Name))
            {
                throw new ArgumentException("The external extension link " + linkInfo.Name + " is already defined.");
            }

            PnPTable table = _database.Tables[linkInfo.ClassName] ?? throw new ArgumentException("No class " + linkInfo.ClassName + " in the database.");
            string taken = linkInfo.ExtensionFields.Keys.FirstOrDefault(c => table.Columns.Contains(c) && table.GetColumnAttribute(c, ExtensionAttribute) != "TRUE");
            if (taken != null)
            {
                throw new ArgumentException("The class " + linkInfo.ClassName + " has a property " + taken + " of its own.");
            }

            DataTable external = ReadExternalTable(linkInfo);
            foreach (KeyValuePair<string, string> extension in linkInfo.ExtensionFields)
            {
                if (!table.Columns.Contains(extension.Key))
                {
                    Type type = external.Columns[extension.Value]?.DataType;
                    table.Columns.Add(new PnPColumn(extension.Key, type == null || type == typeof(object) ? typeof(string) : type));
                    table.SetColumnAttribute(extension.Key, ExtensionAttribute, "TRUE");
                }
            }

            _links[linkInfo.Name] = linkInfo;
            Fill(linkInfo, table, external);
        }

        /// <summary>Removes the link and its extension columns.</summary>
        public void RemoveExternalExtensionLink(string name)
        {
            if (name == null || !_links.TryGetValue(name, out ExtensionLinkInfo linkInfo))
            {
                return;
            }

            _links.Remove(name);
            PnPTable table = _database.Tables[linkInfo.ClassName];
            foreach (string column in linkInfo.ExtensionFields.Keys)
            {
                if (table != null && table.Columns.Contains(column))
                {
                    table.Columns.Remove(table.Columns[column]);
                }
            }
        }

        /// <summary>Null when no link of the class has the column; else whether its link writes nothing back.</summary>
        public bool? IsExtensionColumnReadOnly(string className, string columnName)
        {
            ExtensionLinkInfo linkInfo = FindLink(className, columnName);
            return linkInfo == null ? (bool?)null : !linkInfo.WriteBack;
        }

        /// <summary>Reads the external table again and fills the extension columns of the link.</summary>
        public void RefreshExternalExtensionLink(string name)
        {
            if (name != null && _links.TryGetValue(name, out ExtensionLinkInfo linkInfo) && _database.Tables[linkInfo.ClassName] is PnPTable table)
            {
                Fill(linkInfo, table, ReadExternalTable(linkInfo));
            }
        }

        /// <summary>Writes the value of an extension column of the object to its external row (links with write-back only).</summary>
        public void SetNewValue(PlantObjectId objId, string propertyName, object value)
        {
            PnPRow row = _database.GetRow((int)objId.RowId) ?? throw new ArgumentException("No object with row id " + objId.RowId);
            ExtensionLinkInfo linkInfo = FindLink(row.Table.Name, propertyName) ?? throw new ArgumentException("No external extension link gives " + propertyName + " of " + row.Table.Name);
            if (!linkInfo.WriteBack)
            {
                throw new InvalidOperationException("The external extension link " + linkInfo.Name + " writes nothing back.");
            }

            using (ExternalDataSource source = OpenDataSource(linkInfo))
            {
                DataTable external = source.GetDataTable(linkInfo.ExternalTableName, null);
                DataRow match = FindExternalRow(linkInfo, row, external) ?? throw new InvalidOperationException("No external row for the object " + objId.RowId);
                string column = linkInfo.ExtensionFields[propertyName];
                match[column] = value ?? DBNull.Value;
                var linkColumns = new StringCollection();
                linkColumns.AddRange(linkInfo.LinkedFields.Values.ToArray());
                source.CommitDataTableChanges(external, new Dictionary<DataRow, StringCollection> { { match, new StringCollection { column } } }, linkColumns);
            }

            row[propertyName] = value;
        }

        private ExtensionLinkInfo FindLink(string className, string columnName)
        {
            PnPTable table = className == null ? null : _database.Tables[className];
            return table == null ? null : _links.Values.FirstOrDefault(l => table.IsKindOf(l.ClassName) && l.ExtensionFields.ContainsKey(columnName));
        }

        private static ExternalDataSource OpenDataSource(ExtensionLinkInfo linkInfo)
        {
            string file = linkInfo.PathVariables?.SolvePath(linkInfo.DataSourceFileName, true, null) ?? linkInfo.DataSourceFileName;
            ExternalDataSourceImp imp = string.Equals(Path.GetExtension(file), ".udl", StringComparison.OrdinalIgnoreCase)
                ? (ExternalDataSourceImp)new OleDbExternalDataSourceImp(file)
                : new SQLiteExternalDataSourceImp(file);
            imp.PathVariables = linkInfo.PathVariables;
            var source = new ExternalDataSource(imp);
            source.Connect();
            return source;
        }

        private static DataTable ReadExternalTable(ExtensionLinkInfo linkInfo)
        {
            using (ExternalDataSource source = OpenDataSource(linkInfo))
            {
                return source.GetDataTable(linkInfo.ExternalTableName, null)
                    ?? throw new InvalidOperationException("The external table " + linkInfo.ExternalTableName + " can't be read.");
            }
        }

        /// <summary>The external row whose linked columns hold the values of the object's linked properties (compared as text).</summary>
        private static DataRow FindExternalRow(ExtensionLinkInfo linkInfo, PnPRow row, DataTable external) =>
            external.Rows.Cast<DataRow>().FirstOrDefault(e => linkInfo.LinkedFields.All(l => row[l.Key] != DBNull.Value && string.Equals(Convert.ToString(row[l.Key]), Convert.ToString(e[l.Value]))));

        private static void Fill(ExtensionLinkInfo linkInfo, PnPTable table, DataTable external)
        {
            foreach (PnPRow row in table.Select())
            {
                DataRow match = FindExternalRow(linkInfo, row, external);
                foreach (KeyValuePair<string, string> extension in linkInfo.ExtensionFields)
                {
                    object value = match == null ? DBNull.Value : match[extension.Value];
                    Type type = table.Columns[extension.Key].DataType;
                    row[extension.Key] = value == DBNull.Value || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
                }
            }
        }
    }
}

/*
 * Builds a lookup from raw names to display names. In one mode it lists the columns of a single
 * table, and in the other it lists the tables of the current project's PnId part database. The
 * constructor stores its two options and then calls CreateCollection. CreateCollection reads the
 * project, its string table and its PnP database, filters the candidates, and passes each through
 * GetDisplayName and AddToCollection. The dictionary is keyed by the raw name, so a later entry
 * with the same name replaces an earlier one. When no project or database is found the dictionary
 * stays null, and Count and PropertyNames then report an empty result instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.AcPlant.Project;

using log4net;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using System;

namespace FenroNor.PlantProjectConfig.Configs
{
    /// <summary>
    /// One lookup entry: the raw table or column name and the text shown for it. The public fields
    /// and the properties reach the same storage.
    /// </summary>
    public class AssemblyProperty
    {
        // Config
        public string _name; // Name of Component Server class property
        public string _displayName;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
    }

    public class AssemblyPropertyCollection
    {
        private Dictionary<string, AssemblyProperty> _collection = null;

        private readonly string _tableName;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        /// <summary>
        /// When false, CreateCollection also leaves out read-only columns and extension columns,
        /// not just system and hidden ones.
        /// </summary>
        private readonly bool _addReadOnlyColumns = true;

        /// <summary>
        /// A null or blank tableName selects table-listing mode; any other value selects column
        /// mode. The collection is filled during construction, so the current project must already
        /// be open; to rebuild it, create a new instance.
        /// </summary>
        public AssemblyPropertyCollection(string tableName = null, bool addReadOnlyColumns = true)
        {
            _tableName = tableName;
            _addReadOnlyColumns = addReadOnlyColumns;

            CreateCollection();
        }

        public string TableName
        {
            get { return _tableName; }
        }

        public bool AddReadOnlyColumns
        {
            get { return _addReadOnlyColumns; }
        }

        public Dictionary<string, AssemblyProperty> Collection
        {
            get { return _collection; }
            set { _collection = value; }
        }

        /// <summary>
        /// Null-safe: Collection stays null when construction found no project, no database or
        /// nothing that passed the filters.
        /// </summary>
        public int Count
        {
            get
            {
                if (Collection is null)
                    return 0;
                // Else
                return Collection.Count;
            }
        }

        public List<string> PropertyNames
        {
            get
            {
                // Returns a new list each time, so callers can change it without touching the
                // dictionary.
                if (Count > 0)
                    return Collection.Keys.ToList();
                // Else
                return new List<string>();
            }
        }



        /// <summary>
        /// Returns early, leaving Collection null, when there is no PnId project or its database is
        /// null.
        /// </summary>
        private void CreateCollection()
        {
            Autodesk.ProcessPower.ProjectManager.Project pnIdProject = ProjectUtils.GetCurrentProjectPnIdPart();

            if (pnIdProject is null)
                return;
            // Else

            var projectStringTableReader = pnIdProject.OwnerPlantProject.GetStringTableReader();
            PnPDatabase pnpDatabase = pnIdProject.DataLinksManager.GetPnPDatabase();

            if (pnpDatabase is null)
                return;
            // Else

            if (!string.IsNullOrWhiteSpace(TableName))
            {
                // Get specific table
                string tableName = null;
                // A table name that is not in the database falls back to EngineeringItems instead
                // of yielding nothing.
                if (pnpDatabase.Tables.Contains(TableName))
                    tableName = TableName;
                else
                    tableName = "EngineeringItems";

                if (!string.IsNullOrEmpty(tableName))
                {
                    var pnpTable = pnpDatabase.Tables[tableName];
                    foreach (var pnpColumn in pnpTable.AllColumns)
                    {
                        string columnName = pnpColumn.Name;

                        var isHidden = pnpTable.GetColumnAttribute(columnName, "ISHIDDEN").StringToBool(false);

                        // System and hidden columns are always skipped. With AddReadOnlyColumns
                        // false, a read-only or extension column is skipped too; with true, both
                        // kinds are kept.
                        if (!pnpColumn.IsSystem && !isHidden &&
                            (AddReadOnlyColumns || (!pnpColumn.IsReadOnly && !pnpColumn.IsExtensionColumn)))
                        {
                            AddToCollection(columnName, GetDisplayName(projectStringTableReader, TableName, columnName, pnpTable));
                        }
                    }
                }
            }
            else
            {
                // Get all tables
                foreach (var table in pnpDatabase.Tables)
                {
                    string tableName = ((PnPTable)table).Name as string;
                    // Names starting with "PnP" or containing "Relationship" (case-sensitive
                    // match) are left out of table mode.
                    if (!tableName.StartsWith("PnP") && !tableName.Contains("Relationship"))
                        AddToCollection(tableName, GetDisplayName(projectStringTableReader, tableName));
                }
            }
        }

        /// <summary>
        /// Adds AssemblyProperty to the collection
        /// </summary>
        /// <param name="assemblyProperty"></param>
        private void AddToCollection(AssemblyProperty assemblyProperty)
        {
            // Null entries are ignored. The dictionary is created on the first add, which is why
            // Collection can remain null when nothing qualifies.
            if (assemblyProperty is null)
                return;

            if (Collection is null)
                Collection = new Dictionary<string, AssemblyProperty>();

            // Indexer assignment instead of Add, so a repeated name overwrites the earlier entry
            // rather than throwing.
            Collection[assemblyProperty.Name] = assemblyProperty;
        }

        /// <summary>
        /// Adds AssemblyProperty with passed data to the collection
        /// </summary>
        /// <param name="name"></param>
        /// <param name="displayName"></param>
        private void AddToCollection(string name, string displayName)
        {
            // Blank names are dropped, and a blank display name falls back to the name itself.
            if (string.IsNullOrWhiteSpace(name))
                return;
            // Else

            var assignmentProperty = new AssemblyProperty()
            {
                Name = name,
                DisplayName = string.IsNullOrWhiteSpace(displayName) ? name : displayName
            };

            AddToCollection(assignmentProperty);
        }

        /// <summary>
        /// Resolves display text in three steps. First it looks up the localized string table
        /// entry: for the table alone when columnName is null or empty, otherwise for the table and
        /// column. Next it tries the column's DISPLAYNAME attribute, but only when a PnPTable is
        /// given. Last it falls back to the raw column name, or to the table name when there is no
        /// column. Example: table "Pump" with no column and no localized string returns "Pump".
        /// </summary>
        public static string GetDisplayName(AppStringTableReader appStringTableReader, string tableName, string columnName = null, PnPTable pnpTable = null)
        {
            // The Unknown string table type is passed to both lookup forms.
            var type = AppStringTableReader.StringTableType.Unknown;
            string displayValue = null;
            if (string.IsNullOrEmpty(columnName))
            {
                appStringTableReader.FindLocalizedString(type, tableName, ref displayValue);
            }
            else
            {
                appStringTableReader.FindLocalizedString(type, tableName, columnName, ref displayValue);
            }

            if (string.IsNullOrWhiteSpace(displayValue) && pnpTable != null)
                displayValue = pnpTable.GetColumnAttribute(columnName, "DISPLAYNAME");

            if (string.IsNullOrWhiteSpace(displayValue))
            {
                displayValue = string.IsNullOrEmpty(columnName) ? tableName : columnName;
            }

            return displayValue;
        }
    }
}

/*
 * Holds the shared state and configuration logic for a link that ties one Plant class to one
 * external data table. The constructor checks its arguments and the data source file, then caches
 * the project's data links manager and PnP database for later reads and writes. The column
 * properties read the LinkConfiguration and branch first on simple versus complex linking, then on
 * the link type (extension, source, drawing properties or AutoCAD properties), to list the class
 * and external columns the link touches. ValidateLinkConfig compares the configuration with the
 * PnP database and the external table's column list, throwing ValidationException on failures and
 * recording some name problems in LinkStatus. Derived classes implement the data view, import,
 * update and Dispose(bool) members, and use the protected helpers to write external values into
 * Plant rows and to raise ObjectLinkedPropertiesValueChanged.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Data;
using log4net;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using FenroNor.AcPlant.Database;
using FenroNor.PluginUtils.PlantLink;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
namespace FenroNor.PlantLink
{
    /// <summary>
    /// The public Dispose forwards to the abstract Dispose(bool) and records IsDisposed, so each
    /// concrete link releases its own resources there. ChangedPRows and ChangedRowIds collect
    /// pending rows that HasChangedRows reports on.
    /// </summary>
    abstract class ClassLink : IDisposable
    {
        /// <summary>
        /// One status object per link, created with the instance and never replaced.
        /// ValidateLinkConfig writes validation errors into its Error property, and LinkStatus
        /// exposes it.
        /// </summary>
        protected readonly DataLinkStatus _status = new DataLinkStatus();
        /// <summary>
        /// Holds Link configurations
        /// </summary>
        protected readonly LinkConfiguration _linkConfig;
        /// <summary>
        /// Holds plant project data link manager.
        /// </summary>
        protected readonly DataLinksManager _dlm;
        /// <summary>
        /// Holds PnP database.
        /// </summary>
        protected readonly PnPDatabase _pnpDb;
        /// <summary>
        /// Holds reference to PnP project part manager.
        /// </summary>
        protected readonly ProjectPartManager _prjPartMng;

        /// <summary>
        /// Not readonly. Its ProjectLinksManager.ProjectManager is used to resolve class and
        /// property display names for messages.
        /// </summary>
        protected LinkConfigHandler _linkHandler;


        /// <summary>
        /// Holds paired objects rows that requires data synchronisation. This applies for 'Sync on source change' setting only.
        /// </summary>
        public List<PnPRow> ChangedPRows { get; set; } = new List<PnPRow>();
        /// <summary>
        /// Holds paired objects external data row ids that requires data synchronisation. This applies for 'Sync on source change' setting only.
        /// </summary>
        public PnPRowIdArray ChangedRowIds { get; set; } = new PnPRowIdArray();

        /// <summary>
        /// Raised when values are synchronized with object.
        /// </summary>
        public event EventHandler<ObjecRowIdEventArg> ObjectLinkedPropertiesValueChanged;

        /// <summary>
        /// Flag which indicates that linked properties values are updated.
        /// </summary>
        public static bool IsUpdated = false;

        /// <summary>
        /// Flag which indicates that linked properties values are updated.
        /// </summary>
        public static bool AssigningData = false;

        /// <summary>
        /// Internal so code elsewhere in the assembly can assign it. It is exposed read-only
        /// through ExtDataSource.
        /// </summary>
        internal ExternalDataSource _extDataSource;

        /// <summary>
        /// The argument checks come first because prjPartMng is dereferenced to reach the data
        /// links manager. Next come the two data source checks: the configured file name must be
        /// non-empty, and the internal file path must exist on disk. Either failure throws
        /// ArgumentException with a resource message, so no link object exists for a missing source
        /// file.
        /// </summary>
        protected ClassLink(LinkConfigHandler linkHandler, LinkConfiguration linkConfig, ProjectPartManager prjPartMng)
        {
            if (linkHandler == null)
                throw new ArgumentNullException("linkHandler");

            if (linkConfig == null)
                throw new ArgumentNullException("linkConfig");

            if (prjPartMng == null)
                throw new ArgumentNullException("prjPartMng");

            _linkHandler = linkHandler;
            _linkConfig = linkConfig;
            _prjPartMng = prjPartMng;
            // The PnP database is taken from this manager, so both always belong to the same
            // project part.
            _dlm = prjPartMng.DataLinksManager;
            _pnpDb = _dlm.GetPnPDatabase();

            // Emptiness is tested on DataSourceFileName, while existence is tested on
            // DataSourceFileNameInternal, the path that is also put in the error message.
            if (string.IsNullOrEmpty(linkConfig.DataSource.DataSourceFileName))
                throw new ArgumentException(PlantToolsResources.DataSourceFileEmpty);

            if (!File.Exists(linkConfig.DataSource.DataSourceFileNameInternal))
                throw new ArgumentException(string.Format(PlantToolsResources.DataSourceFileInvalid, linkConfig.DataSource.DataSourceFileNameInternal));
        }

        /// <summary>
        /// Resolves the logger through LogHelper on every access instead of caching it in a field.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }
        #region  IDisposable

        /// <summary>
        /// Never lets an exception escape. A failure inside Dispose(true) is logged, and IsDisposed
        /// then stays false because the assignment after it is skipped.
        /// </summary>
        public void Dispose()
        {
            try
            {
                this.Dispose(true);
                // Set only after Dispose(true) returns normally, so IsDisposed true means the
                // derived cleanup finished.
                this.IsDisposed = true;
            }
            catch (Exception ex)
            {
                Log.Error("[Dispose] - error", ex);
            }
        }
        #endregion

        /// <summary>
        /// Returns whatever the field holds, which may be null until it is assigned.
        /// </summary>
        public ExternalDataSource ExtDataSource
        {
            get
            {
                return _extDataSource;
            }
        }

        /// <summary>
        /// Returns the same DataLinkStatus instance on every call.
        /// </summary>
        public DataLinkStatus LinkStatus
        {
            get { return _status; }
        }

        public LinkConfiguration LinkConfig
        {
            get { return _linkConfig; }
        }

        /// <summary>
        /// Gets all the plant classes's columns which are used in the link. E.g. if the plant classes's column is not used in the link it will not be included in the collection.
        /// </summary>
        public StringCollection UsedClassColumns
        {
            // Builds a fresh collection on every get with duplicates removed by exact string
            // comparison. For example, an extension column with ExternalColumn "Vendor" and no
            // alias contributes "Vendor", and with alias "Supplier" it contributes "Supplier"
            // instead.
            get
            {
                var result = new StringCollection();

                // The linking part comes from LinkedColumns in simple mode or from
                // ComplexLinkingData.ClassProperties otherwise. In complex mode a null
                // ComplexLinkingData or a null property list adds nothing.
                if (this.LinkConfig.LinkingMode == LinkingMode.Simple)
                {
                    foreach (LinkedColumnInfo col in this.LinkConfig.LinkedColumns)
                    {
                        if (!result.Contains(col.ClassColumn))
                            result.Add(col.ClassColumn);
                    }
                }
                else
                {
                    if (_linkConfig.ComplexLinkingData != null)
                        if (_linkConfig.ComplexLinkingData.ClassProperties != null)
                            foreach (string classProperty in _linkConfig.ComplexLinkingData.ClassProperties)
                            {
                                if (!result.Contains(classProperty))
                                    result.Add(classProperty);
                            }
                }

                // The link-type part adds the Plant-side names of extension or mapped columns.
                if (this.LinkConfig.LinkType == LinkConfigType.Extension)
                {
                    foreach (ExtensionColumnInfo col in this.LinkConfig.ExtensionColumns)
                    {
                        // An extension column shows up in Plant under its alias when one is set,
                        // otherwise under the external column name.
                        string PlantpropertyName = string.IsNullOrEmpty(col.Alias) ?
                                                   col.ExternalColumn : col.Alias;
                        if (!result.Contains(PlantpropertyName))
                            result.Add(PlantpropertyName);
                    }
                }
                else if (this.LinkConfig.LinkType == LinkConfigType.Source ||
                         this.LinkConfig.LinkType == LinkConfigType.DrawingProperties)
                {
                    foreach (MappedColumnInfo col in this.LinkConfig.MappedColumns)
                    {
                        if (!result.Contains(col.ClassColumn))
                            result.Add(col.ClassColumn);
                    }
                }
                else if (this.LinkConfig.LinkType != LinkConfigType.AcadProperties)
                {
                    // AcadProperties links add no class columns beyond the linking part. Any type
                    // not handled above throws.
                    throw new ArgumentOutOfRangeException("Unknown link configuration type: " + _linkConfig.LinkType.ToString());
                }

                return result;
            }
        }

        /// <summary>
        /// Gets all the data source columns which are used in the link.
        /// </summary>
        public StringCollection UsedExternalColumns
        {
            // Mirrors UsedClassColumns on the external side. AcadProperties links contribute the
            // external columns of MappedAcadProperties here, and any other unhandled type throws.
            get
            {
                var result = new StringCollection();

                if (this.LinkConfig.LinkingMode == LinkingMode.Simple)
                {
                    foreach (LinkedColumnInfo col in this.LinkConfig.LinkedColumns)
                    {
                        if (!result.Contains(col.ExternalColumn))
                            result.Add(col.ExternalColumn);
                    }
                }
                else
                {
                    if (_linkConfig.ComplexLinkingData != null)
                        if (_linkConfig.ComplexLinkingData.ExternalColumns != null)
                            foreach (string externalColumn in _linkConfig.ComplexLinkingData.ExternalColumns)
                            {
                                if (!result.Contains(externalColumn))
                                    result.Add(externalColumn);
                            }
                }

                if (this.LinkConfig.LinkType == LinkConfigType.Extension)
                {
                    foreach (ExtensionColumnInfo col in this.LinkConfig.ExtensionColumns)
                    {
                        if (!result.Contains(col.ExternalColumn))
                            result.Add(col.ExternalColumn);
                    }
                }
                else if (this.LinkConfig.LinkType == LinkConfigType.Source ||
                         this.LinkConfig.LinkType == LinkConfigType.DrawingProperties)
                {
                    foreach (MappedColumnInfo col in this.LinkConfig.MappedColumns)
                    {
                        if (!result.Contains(col.ExternalColumn))
                            result.Add(col.ExternalColumn);
                    }
                }
                else if (this.LinkConfig.LinkType == LinkConfigType.AcadProperties)
                {
                    // These entries name external columns only, which is why UsedClassColumns adds
                    // nothing for this link type.
                    foreach (var col in this.LinkConfig.MappedAcadProperties)
                    {
                        if (!result.Contains(col.ExternalColumn))
                            result.Add(col.ExternalColumn);
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Unknown link configuration type: " + _linkConfig.LinkType.ToString());
                }

                return result;
            }
        }

        /// <summary>
        /// Gets all the data source columns which are included in the link. E.g. if the source column is not included in the link, it will not be included in the collection.
        /// </summary>
        public StringCollection LinkedExternalColumns
        {
            // Only the linking part, meaning the columns used to pair Plant objects with external
            // rows. Extension and mapped columns are left out, so this is a subset of
            // UsedExternalColumns.
            get
            {
                var result = new StringCollection();

                if (this.LinkConfig.LinkingMode == LinkingMode.Simple)
                {
                    foreach (LinkedColumnInfo col in this.LinkConfig.LinkedColumns)
                    {
                        if (!result.Contains(col.ExternalColumn))
                            result.Add(col.ExternalColumn);
                    }
                }
                else
                {
                    if (_linkConfig.ComplexLinkingData != null)
                        if (_linkConfig.ComplexLinkingData.ExternalColumns != null)
                            foreach (string externalColumn in _linkConfig.ComplexLinkingData.ExternalColumns)
                            {
                                if (!result.Contains(externalColumn))
                                    result.Add(externalColumn);
                            }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets all the plant classes which are included in the link. E.g. if the class is not included in the link, it will not be included in the collection.
        /// </summary>
        public StringCollection LinkedClassColumns
        {
            // Class-side counterpart of LinkedExternalColumns, and a subset of UsedClassColumns.
            get
            {
                var result = new StringCollection();

                if (this.LinkConfig.LinkingMode == LinkingMode.Simple)
                {
                    foreach (LinkedColumnInfo col in this.LinkConfig.LinkedColumns)
                    {
                        if (!result.Contains(col.ClassColumn))
                            result.Add(col.ClassColumn);
                    }
                }
                else
                {
                    if (_linkConfig.ComplexLinkingData != null)
                        if (_linkConfig.ComplexLinkingData.ClassProperties != null)
                            foreach (string classProperty in _linkConfig.ComplexLinkingData.ClassProperties)
                            {
                                if (!result.Contains(classProperty))
                                    result.Add(classProperty);
                            }
                }

                return result;
            }
        }

        /// <summary>
        /// Returns dictionary with key value pairs external table column, Plant class column
        /// </summary>
        public Dictionary<string, string> LinkedColumns
        {
            // Keys are external column names and values are class column names. A new dictionary
            // is built on each get.
            get
            {
                var dict = new Dictionary<string, string>();

                if (this.LinkConfig.LinkingMode == LinkingMode.Simple)
                {
                    foreach (var col in this.LinkConfig.LinkedColumns)
                    {
                        // For a repeated external column the first pairing wins and later ones are
                        // dropped.
                        if (!dict.ContainsKey(col.ExternalColumn))
                            dict.Add(col.ExternalColumn, col.ClassColumn);
                    }
                }
                else
                {
                    var complexLinkingData = this._linkConfig.ComplexLinkingData;

                    // A missing complex configuration or a missing external column list yields an
                    // empty dictionary rather than an error.
                    if (complexLinkingData == null)
                        return dict;

                    if (complexLinkingData.ExternalColumns == null)
                        return dict;

                    // In complex mode the two lists are paired by position. For example,
                    // ExternalColumns [E1, E2, E1] and ClassProperties [C1, C2] give {E1: C1, E2:
                    // C2}. The third entry is skipped because E1 is already a key and index 2 has
                    // no class property.
                    for (int i = 0; i < complexLinkingData.ExternalColumns.Count; i++)
                    {
                        string externalColumn = complexLinkingData.ExternalColumns[i];

                        if (!dict.ContainsKey(externalColumn))
                            if(complexLinkingData.ClassProperties != null && i < complexLinkingData.ClassProperties.Count)
                            {
                                string classProperty = complexLinkingData.ClassProperties[i];
                                var classColumn = classProperty;
                                dict.Add(externalColumn, classColumn);
                            }
                    }
                }

                return dict;
            }
        }
        #region virtual functions
        /// <summary>
        /// Concrete link types implement these members against their own data source. This base
        /// class calls none of them itself except Dispose(bool).
        /// </summary>
        public abstract DataView GetExternalDataView();

        public abstract DataView GetExternalDataView(int rowId, bool includeEmptyValuesInFilter);

        public abstract bool AreAllLinkedValuesPresent(PlantObjectId objId);

        public abstract bool AreAllLinkedValuesPresent(PlantObjectId objId, out List<string> emptyLinkedClassProperties, bool usePropertiesDisplayNames);

        public abstract bool AreAllLinkedValuesEmpty(PlantObjectId objId);

        public abstract void ImportValues(PlantObjectId objId, DataRow externalRow);

        public abstract DataRow GetMappedDataRow(PlantObjectId objId);

        public abstract DataRow GetMappedDataRow(PlantObjectId objId, IPropertyAccessor propertyAccessor);

        /// <summary>
        /// Updates all paired objects in the drawing. Only used in single drawing mode.
        /// </summary>
        public abstract void UpdateLink();

        /// <summary>
        /// Updates paired object by external data row id. This is used when link is preconfigured with forced updates or when
        /// syncing on record values change. Only used in single drawing mode.
        /// </summary>
        /// <param name="rowId">External data row id</param>
        public abstract void UpdateLink(int rowId);

        /// <summary>
        /// Updates paired objects in given document. Only used in multi-drawing mode.
        /// </summary>
        /// <param name="doc">AutoCAD document</param>
        /// <param name="isMultiDwgPropUpdate">flag which indicates update is due to Update multi-dwg properties</param>
        public abstract void UpdateLinkInDrawing(Document doc, bool isMultiDwgPropUpdate = false);

        /// <summary>
        /// Updates paired objects in given document during drawing save. Only used in multi-drawing mode.
        /// </summary>
        /// <param name="doc">AutoCAD document</param>
        public abstract void UpdateLinkOnDrawingSave(Document doc);

        /// <summary>
        /// Checks whether the given synch mode is selected for linking.
        /// </summary>
        /// <param name="syncMode">Synch mode to test for.</param>
        public abstract bool IsSyncModeUsed(SyncMode syncMode);

        /// <summary>
        /// Called by the public Dispose with true. Derived classes put their cleanup here.
        /// </summary>
        protected abstract void Dispose(bool disposing);
        #endregion
        /// <summary>
        /// False until the public Dispose completes without an exception.
        /// </summary>
        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Return true if there are any rows that should be changed in this link.
        /// </summary>
        public bool HasChangedRows
        {
            // True when either pending collection has entries. Both collections are initialised to
            // empty instances, so neither Count call meets null.
            get
            {
                return this.ChangedRowIds.Count > 0 || this.ChangedPRows.Count > 0;
            }
        }

        /// <summary>
        /// Indicates if the class column is mapped to external source
        /// </summary>
        /// <param name="classColumn">Class column.</param>
        public bool IsClassColumnMapped(string classColumn)
        {
            // Looks only at MappedColumns, not at linked or extension columns. The comparison is
            // exact and case-sensitive.
            foreach (var col in this._linkConfig.MappedColumns)
            {
                if (col.ClassColumn == classColumn)
                    return true;
            }
            return false;
        }
        #region protected methods
        /// <summary>
        /// Loads the PnP row by id and wraps it so its properties can be read through
        /// IPropertyAccessor.
        /// </summary>
        protected IPropertyAccessor CreatePropertyAccessor(int rowId)
        {
            var pnpRow = this._pnpDb.GetRow(rowId);

            // An unknown row id gives null rather than an exception, so callers must check the
            // result.
            if (pnpRow == null)
                return null;

            return new RowDataPropertyAccessor(pnpRow);
        }

        /// <summary>
        /// Imports selected external values in the given row.  
        /// </summary>
        /// <param name="rowId">Row id</param>
        /// <param name="selectedExternalValues">Collection of selected external column names (key) and values (value) that should be saved.</param>
        protected void ImportValues(int rowId, Dictionary<string, object> selectedExternalValues)
        {
            // Nothing is written when there are no values or no data links manager.
            if (selectedExternalValues == null ||
                this._dlm == null)
                return;

            StringCollection propNames = new StringCollection();
            StringCollection values = new StringCollection();
            // propNames and values grow together, one name with one value, so the two collections
            // stay index-aligned for SetProperties.
            foreach (var entries in selectedExternalValues)
            {
                // An external column is looked up in both the linked and the mapped configuration.
                // If it appears in both, both class properties receive the same value. A key found
                // in neither is ignored.
                var classPropertyName = GetClassLinkedColumn(entries.Key);

                if (!string.IsNullOrEmpty(classPropertyName))
                {
                    propNames.Add(classPropertyName);

                    // Null values are written as empty strings, and every other value is written
                    // through ToString.
                    if (entries.Value != null)
                        values.Add(entries.Value.ToString());
                    else
                        values.Add(string.Empty);
                }
                var classColumn = GetClassMappedColumn(entries.Key);

                if (!string.IsNullOrEmpty(classColumn))
                {
                    propNames.Add(classColumn);

                    if (entries.Value != null)
                        values.Add(entries.Value.ToString());
                    else
                        values.Add(string.Empty);
                }

            }

            try
            {
                // All properties are written in a single call for the row.
                this._dlm.SetProperties(rowId, propNames, values);
            }
            catch (Exception ex)
            {
                // A write failure is logged and shown on the editor command line but not rethrown,
                // so the caller continues as if the import finished.
                Log.Error("[ImportValues] " + _linkConfig.Name, ex);
                EditorHelper.WriteMessage(string.Format(PlantToolsResources.ImportValuesError, _linkConfig.Name, ex.Message));
            }
        }


        /// <summary>
        /// Returns the class column of the first LinkedColumns entry whose external column matches
        /// exactly, or null when none matches. It reads LinkedColumns regardless of linking mode.
        /// </summary>
        protected string GetClassLinkedColumn(string externalLinkedColumn)
        {
            foreach (var col in this._linkConfig.LinkedColumns)
            {
                if (col.ExternalColumn == externalLinkedColumn)
                    return col.ClassColumn;
            }

            return null;
        }

        /// <summary>
        /// Same lookup as GetClassLinkedColumn but over MappedColumns. Returns null when there is
        /// no match.
        /// </summary>
        protected string GetClassMappedColumn(string externalMappedColumn)
        {
            foreach (var col in this._linkConfig.MappedColumns)
            {
                if (col.ExternalColumn == externalMappedColumn)
                    return col.ClassColumn;
            }

            return null;
        }


        /// <summary>
        /// True only when the document is in the current project and its project part matches this
        /// link's class type.
        /// </summary>
        protected bool DoesDocumentBelongToCurrentProject(Document doc)
        {
            // The project part name comes back through the out parameter and is used only when the
            // document is in the current project.
            if (PnPProjectUtils.DoesDocumentBelongToCurrentProject(doc, out string projPart, out string itemPath) != DwgProject.CurrentProject)
            {
                return false;
            }

            // Each class type maps to one part name: PID to "PnId", P3D to "Piping" and ORTHO to
            // "Ortho".
            if (this._linkConfig.ClassType == ClassType.PID)
                return projPart == "PnId";
            else if (this._linkConfig.ClassType == ClassType.P3D)
                return projPart == "Piping";
            else if (this._linkConfig.ClassType == ClassType.ORTHO)
                return projPart == "Ortho";

            // Any other class type never matches a document.
            return false;
        }

        /// <summary>
        /// Reports whether a property name is already taken in a class or any class derived from
        /// it, searching derived tables recursively.
        /// </summary>
        protected static bool IsPropertyNameInUse(PnPTable pnpTable, string propName, bool checkExtensionColumn )
        {
            if (pnpTable.Columns.Contains(propName))
            {
                // With checkExtensionColumn set, an existing extension column of that name counts
                // as free. The check returns false at once without looking at derived tables.
                if (checkExtensionColumn && pnpTable.AllColumns[propName].IsExtensionColumn)
                    return false;

                return true;
            }

            // Reached only when the name is not a column of this table. The derived tables are
            // then searched through the same database.
            var db = pnpTable.Database;

            //if column is not found in pnp table, return true if property name is found in any of the derived tables 
            foreach (var derivedTableName in pnpTable.DerivedTables)
            {
                // Derived table names absent from the database are skipped. The first derived
                // table that reports the name stops the search with true.
                if (db.Tables.Contains(derivedTableName) &&
                    IsPropertyNameInUse(db.Tables[derivedTableName], propName, checkExtensionColumn))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Passes true as the last argument when the link's class type is P3D, so the name is
        /// resolved for the 3D project part.
        /// </summary>
        protected string GetClassDisplayName(PnPTable table)
        {
            return this._linkHandler.ProjectLinksManager.ProjectManager.GetTableDisplayName(table, this._linkConfig.ClassType == ClassType.P3D);
        }

        /// <summary>
        /// Returns display name for given class property name
        /// </summary>
        protected string GetClassPropertyDisplayName(string className, string propertyName)
        {
            // Uses the same P3D flag as GetClassDisplayName.
            return this._linkHandler.ProjectLinksManager.ProjectManager.GetClassPropertyDisplayName(className, propertyName, this._linkConfig.ClassType == ClassType.P3D);
        }

        #endregion protected methods

        #region internal methods
        /// <summary>
        /// Validates link configuration
        /// </summary>
        /// <exception cref="Exception">Any errors which indicate external link configuration is broken </exception>
        public void ValidateLinkConfig(PnPDatabase db, ExternalDataSource extDataSource)
        {
            // Collects extension-link errors in this string and throws them together at the end.
            // Every other failure throws at once.
            string exceptionMessage = null;

            /*
             *  Validate all mandatory string are there.
             */
            if (!db.Tables.Contains(this._linkConfig.ClassName))
            {
                // The configured class must exist as a table, because every later property check
                // runs against it.
                throw new ValidationException(string.Format(PlantToolsResources.ClassMissing, this._linkConfig.ClassName));
            }

            var pnpTable = db.Tables[this._linkConfig.ClassName];

            // An external table that returns no columns at all is treated as missing.
            ColumnDescriptorCollection extTableColumnDescrs = extDataSource.GetTableColumns(this._linkConfig.DataSource.ExternalTableName, false);

            if (extTableColumnDescrs == null || extTableColumnDescrs.Count == 0)
            {
                throw new ValidationException(string.Format(PlantToolsResources.ExternalTableMissing, this._linkConfig.DataSource.ExternalTableName));
            }

            // Simple mode needs at least one linked column. Each linked column must exist both in
            // the external table and among the class's columns.
            if (_linkConfig.LinkingMode == LinkingMode.Simple)
            {
                if (_linkConfig.LinkedColumns == null || _linkConfig.LinkedColumns.Count == 0)
                {
                    throw new ValidationException(PlantToolsResources.NoLinkedColumnsDefined);
                }

                foreach (var linkCol in _linkConfig.LinkedColumns)
                {
                    // A null lookup result from the descriptor collection is treated as a missing
                    // external column.
                    if (extTableColumnDescrs[linkCol.ExternalColumn] == null)
                    {
                        throw new ValidationException(string.Format(PlantToolsResources.ExternalColumnMissing, linkCol.ExternalColumn, this._linkConfig.DataSource.ExternalTableName));

                    }

                    // AllColumns is checked, not Columns, for the class property.
                    if (!pnpTable.AllColumns.Contains(linkCol.ClassColumn))
                    {
                        throw new ValidationException(string.Format(PlantToolsResources.ClassPropertyMissing, linkCol.ClassColumn, this._linkConfig.ClassName));
                    }
                }

            }
            else
            {
                // Complex mode needs a non-empty condition. Its class property and external column
                // lists are optional, and each is checked only when present.
                if (_linkConfig.ComplexLinkingData == null || string.IsNullOrEmpty(_linkConfig.ComplexLinkingData.Condition))
                {
                    throw new ValidationException(PlantToolsResources.Msg_NoAdvancedLinkExpressionDefined);
                }

                if (_linkConfig.ComplexLinkingData.ClassProperties != null)
                    foreach (string classProperty in _linkConfig.ComplexLinkingData.ClassProperties)
                    {

                        if (!pnpTable.AllColumns.Contains(classProperty))
                        {
                            throw new ValidationException(string.Format(PlantToolsResources.ClassPropertyMissing, classProperty, this._linkConfig.ClassName));
                        }
                    }
                if (_linkConfig.ComplexLinkingData.ExternalColumns != null)
                    foreach (string externalColumn in _linkConfig.ComplexLinkingData.ExternalColumns)
                    {
                        if (extTableColumnDescrs[externalColumn] == null)
                        {
                            throw new ValidationException(string.Format(PlantToolsResources.ExternalColumnMissing, externalColumn, this._linkConfig.DataSource.ExternalTableName));
                        }

                        //validate that plant property name can be used in advanced linking
                        if (!ExtensionColumnInfo.ValidateExtensionLinkExternalColumnName(externalColumn, this.LinkConfig.Name))
                        {
                            // An unusable name in complex mode does not throw. Its message is
                            // appended to any earlier LinkStatus error on a new line, and
                            // validation continues.
                            string prevMessage = string.Empty;
                            if (LinkStatus.Error != null)
                                prevMessage = LinkStatus.Error.Message + Environment.NewLine;


                            // Replaces LinkStatus.Error with a new exception holding the combined
                            // text.
                            LinkStatus.Error = new ValidationException(prevMessage + string.Format(PlantToolsResources.ExternalColumnInvalid, externalColumn, this._linkConfig.DataSource.ExternalTableName));
                        }
                    }
            }

            /*
             * Validate mapped columns in the external table are there and the link class properties are there,
             */
            if (_linkConfig.LinkType == LinkConfigType.Source ||
                _linkConfig.LinkType == LinkConfigType.DrawingProperties)
            {

                // Source and drawing-property links need at least one mapped column.
                if (_linkConfig.MappedColumns == null || _linkConfig.MappedColumns.Count == 0)
                {
                    throw new ValidationException(PlantToolsResources.NoMappedColumnsDefined);
                }

                foreach (var mapCol in _linkConfig.MappedColumns)
                {
                    if (extTableColumnDescrs[mapCol.ExternalColumn] == null)
                    {
                        throw new ValidationException(string.Format(PlantToolsResources.ExternalColumnMissing, mapCol.ExternalColumn, this._linkConfig.DataSource.ExternalTableName));
                    }

                    // A class column that does not exist yet passes when the mapping marks it as a
                    // new class property.
                    if (!pnpTable.AllColumns.Contains(mapCol.ClassColumn) && !mapCol.IsNewClassProperty)
                    {
                        throw new ValidationException(string.Format(PlantToolsResources.ClassPropertyMissing, mapCol.ClassColumn, this._linkConfig.ClassName));
                    }
                }

                //check there are no duplicate entries of mapped columns
                for (int i = 0; i < _linkConfig.MappedColumns.Count; i++)
                {
                    // Compares every pair once and throws on the first duplicate, checking the
                    // external side before the class side. For example, mappings (A→X) and (B→X)
                    // fail with a duplicate class column X.
                    var mapColA = _linkConfig.MappedColumns[i];
                    for (int j = i + 1; j < _linkConfig.MappedColumns.Count; j++)
                    {
                        var mapColB = _linkConfig.MappedColumns[j];
                        if (mapColA.ExternalColumn == mapColB.ExternalColumn)
                            throw new ValidationException(string.Format(PlantToolsResources.DuplicateExtColumnInMappedFields, mapColA.ExternalColumn));
                        else if (mapColA.ClassColumn == mapColB.ClassColumn)
                            throw new ValidationException(string.Format(PlantToolsResources.DuplicateClassColumnInMappedFields, mapColA.ClassColumn));
                    }
                }
            }
            /*
             * Validate extension column in the external table are there and the link class properties are not used in this DB
             */
            else if (_linkConfig.LinkType == LinkConfigType.Extension)
            {
                // From here on, extension-link problems are accumulated through
                // UpdateExceptionMessage instead of thrown.
                if (_linkConfig.ExtensionColumns == null || _linkConfig.ExtensionColumns.Count == 0)
                {
                    UpdateExceptionMessage(PlantToolsResources.NoExtensionColumnsDefined, ref exceptionMessage);
                }
                else
                {
                    // The checks for each column form one else-if chain, so at most one problem is
                    // reported per column. A missing external column hides any later check.
                    foreach (var extCol in _linkConfig.ExtensionColumns)
                    {
                        if (extTableColumnDescrs[extCol.ExternalColumn] == null)
                        {
                            UpdateExceptionMessage(string.Format(PlantToolsResources.ExternalColumnMissing, extCol.ExternalColumn, this._linkConfig.DataSource.ExternalTableName), ref exceptionMessage);
                        }

                        else if (string.IsNullOrEmpty(extCol.Alias))
                        {
                            // Without an alias the external column name becomes the Plant property
                            // name, so that name must be free in the class and its derived
                            // classes.
                            if (IsPropertyNameInUse(pnpTable, extCol.ExternalColumn, true))
                            {
                                UpdateExceptionMessage(string.Format(PlantToolsResources.ExtPropNameUsedInClassOrDerivedClasses, extCol.ExternalColumn, GetClassDisplayName(pnpTable)), ref exceptionMessage);
                            }
                        }
                        else if (IsPropertyNameInUse(pnpTable, extCol.Alias, true))
                        {
                            // With an alias, only the alias has to be free.
                            UpdateExceptionMessage(string.Format(PlantToolsResources.AliasNameUsedInClassOrDerivedClasses, extCol.Alias, GetClassDisplayName(pnpTable)), ref exceptionMessage);
                        }

                        //validate that plant property name can be used in extension link
                        else if (!ExtensionColumnInfo.ValidateExtensionLinkExternalColumnName(extCol.ExternalColumn, this.LinkConfig.Name))
                        {
                            // The name check is reached only for a column that exists, has an
                            // alias, and whose alias is free. Its message goes both into
                            // LinkStatus.Error and into the accumulated exception text.
                            string prevMessage = string.Empty;
                            if (LinkStatus.Error != null)
                                prevMessage = LinkStatus.Error.Message + Environment.NewLine;

                            string newMessage = string.Format(PlantToolsResources.ExternalColumnInvalid, extCol.ExternalColumn, this._linkConfig.DataSource.ExternalTableName) ?? "";

                            // Skips the update when the same text is already part of the earlier
                            // LinkStatus message.
                            if (!prevMessage.Contains(newMessage))
                            {
                                LinkStatus.Error = new ValidationException(prevMessage + newMessage);
                                UpdateExceptionMessage(prevMessage + newMessage, ref exceptionMessage);
                            }
                        }
                    }

                    //check there are no duplicate entries of extension columns
                    for (int i = 0; i < _linkConfig.ExtensionColumns.Count; i++)
                    {
                        // Every pair is compared, so three columns named "Tag" yield pairs (0,1),
                        // (0,2) and (1,2). All three produce the same text, and
                        // UpdateExceptionMessage keeps it once.
                        var extColA = _linkConfig.ExtensionColumns[i];
                        for (int j = i + 1; j < _linkConfig.ExtensionColumns.Count; j++)
                        {
                            var extColB = _linkConfig.ExtensionColumns[j];
                            if (extColA.ExternalColumn == extColB.ExternalColumn)
                                UpdateExceptionMessage(string.Format(PlantToolsResources.DuplicateExtColumnInExtensionFields, extColA.ExternalColumn), ref exceptionMessage);

                        }
                    }

                    //validate duplicate alias names
                    for (int i = 0; i < _linkConfig.ExtensionColumns.Count; i++)
                    {
                        // Empty aliases never count as duplicates. Only two equal non-empty
                        // aliases are reported.
                        var extColA = _linkConfig.ExtensionColumns[i];
                        if (!string.IsNullOrEmpty(extColA.Alias))
                        {
                            for (int j = i + 1; j < _linkConfig.ExtensionColumns.Count; j++)
                            {
                                var extColB = _linkConfig.ExtensionColumns[j];

                                if (!string.IsNullOrEmpty(extColB.Alias) && extColA.Alias == extColB.Alias)
                                {
                                    UpdateExceptionMessage(string.Format(PlantToolsResources.DuplicateAlias, extColA.Alias), ref exceptionMessage);
                                }
                            }
                        }
                    }
                }
            }
            /*
             * Validate mapped records are there.
             */
            else if (_linkConfig.LinkType == LinkConfigType.AcadProperties)
            {
                // AutoCAD property links need at least one mapped property. Their columns are not
                // checked against the external table here.
                if (_linkConfig.MappedAcadProperties == null || _linkConfig.MappedAcadProperties.Count == 0)
                {
                    throw new ValidationException(PlantToolsResources.NoMappedAcadPropertiesDefined);
                }
            }
            else
            {
                // Any link type not handled above fails validation outright.
                throw new ValidationException("Unknown link configuration type: " +
                    _linkConfig.LinkType.ToString());
            }


            // All collected extension errors are thrown together as one newline-separated message.
            if (!string.IsNullOrWhiteSpace(exceptionMessage))
            {
                throw new ValidationException(exceptionMessage);
            }

        }

        /// <summary>
        /// Appends errorText to the accumulated message on a new line, starting the message when it
        /// is empty. Blank text is ignored, and text already contained anywhere in the message is
        /// not added again.
        /// </summary>
        private void UpdateExceptionMessage(string errorText, ref string exceptionMessage)
        {
            if (!string.IsNullOrWhiteSpace(errorText))
            {
                if (!string.IsNullOrWhiteSpace(exceptionMessage))
                {
                    if (!exceptionMessage.Contains(errorText))
                        exceptionMessage = exceptionMessage + Environment.NewLine + errorText;
                }
                else
                    exceptionMessage = errorText;
            }
        }
        /// <summary>
        /// Does nothing when no handler is subscribed. Otherwise it passes this link as sender,
        /// with the row id and the P3D flag in the event arguments.
        /// </summary>
        protected void RaiseObjectLinkedPropertiesValueChanged(int rowId, bool isP3D)
        {
            if (ObjectLinkedPropertiesValueChanged != null)
                ObjectLinkedPropertiesValueChanged.Invoke(this, new ObjecRowIdEventArg(rowId, isP3D));
        }
        #endregion internal methods
    }
}

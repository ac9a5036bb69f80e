/*
 * Defines the abstract base for a link between a plant class and an external table, driven
 * entirely by a LinkConfiguration. The shared members turn that configuration into column lists,
 * map external columns to class columns and answer per-column questions such as whether a column
 * is linked, mapped, written back or an extension. In every case they check the linking mode
 * (simple linked columns or complex linking data) and the link type (Extension, Source,
 * MultivaluedLink or ManuallyManaged). ValidateLinkConfig checks the configuration against the
 * plant class definition and the external table before use. Reading, importing and syncing data is
 * left to subclasses through the abstract members. One piece of state is shared between calls:
 * IsClassColumnMapped records class properties found in clear-value expressions, and
 * IsClassColumnLinked reads them later, so the order of those calls affects the results.
 */
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils.PlantLink;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Text.RegularExpressions;

namespace FenroNor.PlantDataManager
{
    internal abstract partial class ClassLink : IDisposable
    {
        #region Constructors

        /// <summary>
        /// All three arguments are required and any null throws ArgumentNullException. The
        /// configuration and project part manager are stored in readonly fields, so a link instance
        /// stays bound to one configuration for its lifetime.
        /// </summary>
        protected ClassLink(LinkConfigurationHandler linkHandler, LinkConfiguration linkConfig, ProjectPartManager prjPartMng)
        {
            if (linkHandler == null) {
                throw new ArgumentNullException("linkHandler");
            }
            if (linkConfig == null) {
                throw new ArgumentNullException("linkConfig");
            }
            if (prjPartMng == null) {
                throw new ArgumentNullException("prjPartMng");
            }

            _linkHandler = linkHandler;
            _linkConfig = linkConfig;
            _prjPartMng = prjPartMng;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Resolves the logger through LogHelper on every access instead of caching it in a static
        /// field.
        /// </summary>
        private static ILog Log {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Status object exposed through LinkStatus and shared with subclasses. ValidateLinkConfig
        /// appends non-fatal validation errors to its Error property instead of throwing.
        /// </summary>
        protected readonly DataLinkStatus _status = new DataLinkStatus();

        /// <summary>
        /// Filled only as a side effect of IsClassColumnMapped, with the bracketed names found in
        /// clear-value expressions, and never cleared. In simple mode IsClassColumnLinked falls
        /// back to it, so its answer can change after IsClassColumnMapped has run.
        /// </summary>
        private readonly StringCollection _linkedClassProperties = new StringCollection();

        public abstract DataView ExternalDataView { get; }

        /// <summary>
        ///   Gets the link status.
        /// </summary>
        public DataLinkStatus LinkStatus {
            get { return _status; }
        }

        /// <summary>
        ///   Gets the link configuration.
        /// </summary>
        public LinkConfiguration LinkConfig {
            get { return _linkConfig; }
        }

        /// <summary>
        ///   Gets all the collection of all class columns defined for the link, including
        ///   the columns used to save link related information behind the hoods
        /// </summary>
        public StringCollection AllClassColumns {
            // Builds a new collection on each call, so callers may change it freely. Linked
            // columns come first (simple LinkedColumns or complex ClassProperties), then extension
            // or mapped columns, and duplicates keep their first position. For example, linked
            // class column Tag plus an extension column with no alias and external name Size gives
            // [Tag, Size]. With alias Sz instead, it gives [Tag, Sz].
            get {
                var result = new StringCollection();

                if (LinkConfig.LinkingMode == LinkingMode.Simple) {
                    // Linked columns
                    foreach (var linkedColInfo in LinkConfig.LinkedColumns) {
                        if (!result.Contains(linkedColInfo.ClassColumn)) {
                            result.Add(linkedColInfo.ClassColumn);
                        }
                    }
                } else if (_linkConfig.ComplexLinkingData != null && _linkConfig.ComplexLinkingData.ClassProperties != null) {
                    //Linked columns
                    foreach (string classCol in _linkConfig.ComplexLinkingData.ClassProperties) {
                        if (!result.Contains(classCol)) {
                            result.Add(classCol);
                        }
                    }
                }

                // An extension column appears on the class side under its alias when one is set,
                // and otherwise under its external name. IsExtensionClassColumn and
                // IsWriteBackColumn use the same rule. ManuallyManaged links contribute only the
                // linked columns.
                if (LinkConfig.LinkType == LinkConfigType.Extension) {
                    // Extension columns
                    foreach (ExtensionColumnInfo extInfo in LinkConfig.ExtensionColumns) {
                        string extFieldName = string.IsNullOrEmpty(extInfo.Alias) ? extInfo.ExternalColumn : extInfo.Alias;
                        if (!result.Contains(extFieldName)) {
                            result.Add(extFieldName);
                        }
                    }
                } else if (LinkConfig.LinkType == LinkConfigType.Source || LinkConfig.LinkType == LinkConfigType.MultivaluedLink) {
                    // Mapped columns
                    foreach (MappedColumnInfo mapInfo in LinkConfig.MappedColumns) {
                        if (!result.Contains(mapInfo.ClassColumn)) {
                            result.Add(mapInfo.ClassColumn);
                        }
                    }
                } else if (LinkConfig.LinkType != LinkConfigType.ManuallyManaged) {
                    throw new ArgumentOutOfRangeException("Unknown link configuration type: " + _linkConfig.LinkType);
                }

                return result;
            }
        }

        /// <summary>
        ///   Gets all the collection of all external columns defined for the link, including
        ///   the columns used to save link related information behind the hoods
        /// </summary>
        public StringCollection AllExternalColumns {
            // Mirrors AllClassColumns on the external side. Extension columns always contribute
            // their ExternalColumn, even when an alias is set. After de-duplication the two
            // collections need not line up by index or have the same length.
            get {
                var result = new StringCollection();

                if (LinkConfig.LinkingMode == LinkingMode.Simple) {
                    // Linked columns
                    foreach (var linkedColInfo in LinkConfig.LinkedColumns) {
                        if (!result.Contains(linkedColInfo.ExternalColumn)) {
                            result.Add(linkedColInfo.ExternalColumn);
                        }
                    }
                } else if (_linkConfig.ComplexLinkingData != null && _linkConfig.ComplexLinkingData.ExternalColumns != null) {
                    //Linked columns
                    foreach (string extCol in _linkConfig.ComplexLinkingData.ExternalColumns) {
                        if (!result.Contains(extCol)) {
                            result.Add(extCol);
                        }
                    }
                }

                if (LinkConfig.LinkType == LinkConfigType.Extension) {
                    // Extension columns
                    foreach (ExtensionColumnInfo extInfo in LinkConfig.ExtensionColumns) {
                        if (!result.Contains(extInfo.ExternalColumn)) {
                            result.Add(extInfo.ExternalColumn);
                        }
                    }
                } else if (LinkConfig.LinkType == LinkConfigType.Source || LinkConfig.LinkType == LinkConfigType.MultivaluedLink) {
                    // Mapped columns
                    foreach (MappedColumnInfo mapInfo in LinkConfig.MappedColumns) {
                        if (!result.Contains(mapInfo.ExternalColumn)) {
                            result.Add(mapInfo.ExternalColumn);
                        }
                    }
                } else if (LinkConfig.LinkType != LinkConfigType.ManuallyManaged) {
                    throw new ArgumentOutOfRangeException("Unknown link configuration type: " + _linkConfig.LinkType);
                }

                return result;
            }
        }

        /// <summary>
        /// Returns only the join columns on the external side, without extension or mapped columns.
        /// In complex mode, missing ComplexLinkingData or a null ExternalColumns list gives an
        /// empty collection.
        /// </summary>
        public StringCollection LinkedExternalColumns {
            get {
                var result = new StringCollection();

                if (LinkConfig.LinkingMode == LinkingMode.Simple) {
                    // Linked columns
                    foreach (var linkedColInfo in LinkConfig.LinkedColumns) {
                        if (!result.Contains(linkedColInfo.ExternalColumn)) {
                            result.Add(linkedColInfo.ExternalColumn);
                        }
                    }
                } else if (_linkConfig.ComplexLinkingData != null && _linkConfig.ComplexLinkingData.ExternalColumns != null) {
                    //Linked columns
                    foreach (string extCol in _linkConfig.ComplexLinkingData.ExternalColumns) {
                        if (!result.Contains(extCol)) {
                            result.Add(extCol);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Class-side counterpart of LinkedExternalColumns. In complex mode it uses ClassProperties
        /// and is empty when that list or the linking data is null.
        /// </summary>
        public StringCollection LinkedClassColumns {
            get {
                var result = new StringCollection();

                if (LinkConfig.LinkingMode == LinkingMode.Simple) {
                    // Linked columns
                    foreach (var linkedColInfo in LinkConfig.LinkedColumns) {
                        if (!result.Contains(linkedColInfo.ClassColumn)) {
                            result.Add(linkedColInfo.ClassColumn);
                        }
                    }
                } else if (_linkConfig.ComplexLinkingData != null && _linkConfig.ComplexLinkingData.ClassProperties != null) {
                    //Linked columns
                    foreach (string classCol in _linkConfig.ComplexLinkingData.ClassProperties) {
                        if (!result.Contains(classCol)) {
                            result.Add(classCol);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Maps each external join column to its class column, and the first entry for a repeated
        /// external column wins. In complex mode the two lists are paired by position, so
        /// ClassProperties must line up with ExternalColumns. For example, ExternalColumns [A, B,
        /// A] with ClassProperties [x, y, z] gives {A: x, B: y}.
        /// </summary>
        public Dictionary<string, string> LinkedColumns {
            get {
                var result = new Dictionary<string, string>();

                if (LinkConfig.LinkingMode == LinkingMode.Simple) {
                    // Linked columns
                    foreach (var linkedColInfo in LinkConfig.LinkedColumns) {
                        if (!result.ContainsKey(linkedColInfo.ExternalColumn)) {
                            result.Add(linkedColInfo.ExternalColumn, linkedColInfo.ClassColumn);
                        }
                    }
                } else if (_linkConfig.ComplexLinkingData != null && _linkConfig.ComplexLinkingData.ExternalColumns != null) {
                    //Linked columns
                    for (int i = 0; i < _linkConfig.ComplexLinkingData.ExternalColumns.Count; i++) {
                        string extCol = _linkConfig.ComplexLinkingData.ExternalColumns[i];
                        // When ClassProperties is null, no pair is added, and the result is empty
                        // even though external columns exist.
                        if (!result.ContainsKey(extCol) && _linkConfig.ComplexLinkingData.ClassProperties != null) {
                            string classCol = _linkConfig.ComplexLinkingData.ClassProperties[i];
                            result.Add(extCol, classCol);
                        }
                    }
                }

                return result;
            }
        }

        public bool IsDisposed {
            get { return _isDisposed; }
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Comparisons use ==, so matching is ordinal and case-sensitive. In simple mode a column
        /// counts as linked if it is a LinkedColumns class column or a name already recorded from a
        /// clear-value expression. In complex mode only ClassProperties is checked, and missing
        /// data returns false.
        /// </summary>
        public bool IsClassColumnLinked(string classColumn)
        {
            if (LinkConfig.LinkingMode == LinkingMode.Simple) {
                foreach (var linkedColInfo in _linkConfig.LinkedColumns) {
                    if (linkedColInfo.ClassColumn == classColumn) {
                        return true;
                    }
                }
                return _linkedClassProperties.Contains(classColumn);
            }

            if (_linkConfig.ComplexLinkingData != null && _linkConfig.ComplexLinkingData.ClassProperties != null) {
                return _linkConfig.ComplexLinkingData.ClassProperties.Contains(classColumn);
            }
            return false;
        }

        /// <summary>
        /// Returns true when a mapped column targets classColumn or when any clear-value expression
        /// references it in square brackets. The first loop has no early return, so every
        /// expression is collected and every referenced name is recorded in _linkedClassProperties,
        /// whatever the answer.
        /// </summary>
        public bool IsClassColumnMapped(string classColumn)
        {
            var clearValueExpressions = new StringCollection();
            bool result = false;
            foreach (var mapInfo in _linkConfig.MappedColumns) {
                if (mapInfo.ClassColumn == classColumn){
                    result = true;
                }
                if (!string.IsNullOrEmpty(mapInfo.ClearValueExpression)){
                    clearValueExpressions.Add(mapInfo.ClearValueExpression);
                }
            }

            foreach (string expr in clearValueExpressions) {
                try {
                    // The group captures the text between one pair of square brackets that
                    // contains no inner brackets, and it includes a leading slash. For example,
                    // "[Tag] = '' and [/Size]" yields Tag and then /Size.
                    Regex rx = new Regex(@"\[(/?\w*[^\]\[]*)\]", RegexOptions.IgnoreCase);
                    for (Match m = rx.Match(expr); m.Success; m = m.NextMatch()) {
                        string colName = m.Groups[1].Value;

                        // add it to the class properties
                        if (!_linkedClassProperties.Contains(colName)) {
                            _linkedClassProperties.Add(colName);
                        }

                        // if the parameter matches we need to return true
                        if (colName == classColumn) {
                            result = true;
                        }
                    }
                } catch (ArgumentException) {
                    //unknown character in parameter name?
                }
            }

            return result;
        }

        /// <summary>
        /// 	Indicates if a class column is used to write back info in an external column.
        /// </summary>
        /// <remarks>
        ///   Used when modifying properties in the class to indicate if the UI shoud be
        ///   editable or not.
        /// </remarks>
        /// <param name="classColumn"></param>
        /// <returns></returns>
        public bool IsWriteBackColumn(string classColumn)
        {
            //check the mapped columns first
            foreach (MappedColumnInfo mapInfo in _linkConfig.MappedColumns) {
                // Mapped columns take precedence. The first mapped column with this class column
                // decides the answer, even when its WriteBack is false, and extension columns are
                // then not checked.
                if (mapInfo.ClassColumn == classColumn) {
                    return mapInfo.WriteBack;
                }
            }

            //check the extension columns second
            foreach (ExtensionColumnInfo extensionColumnInfo in _linkConfig.ExtensionColumns) {
                // Extension columns are matched by their class-side name, which is the alias when
                // set and otherwise the external column name. If no mapped or extension column
                // matches, the column is not written back.
                var colName = string.IsNullOrEmpty(extensionColumnInfo.Alias) ? extensionColumnInfo.ExternalColumn : extensionColumnInfo.Alias;
                if (colName == classColumn) return extensionColumnInfo.WriteBack;
            }

            return false;
        }

        public bool IsExtensionClassColumn(string classColumn)
        {
            // Checks only the ExtensionColumns list, using the alias-or-external-name rule, and
            // does not look at LinkType.
            foreach (ExtensionColumnInfo extInfo in _linkConfig.ExtensionColumns) {
                var colName = string.IsNullOrEmpty(extInfo.Alias) ? extInfo.ExternalColumn : extInfo.Alias;
                if (colName == classColumn) return true;
            }
            return false;
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// Scans the rows linearly and returns the first row in which every named field equals the
        /// value at the same index, compared with Utils.AreEqual. fieldValues must have at least as
        /// many entries as fieldNames. With an empty fieldNames list the first row matches, and the
        /// method returns null when nothing matches or the table is empty.
        /// </summary>
        protected static DataRow SelectRow(DataTable table, StringCollection fieldNames, ObjectCollection fieldValues)
        {
            foreach (DataRow row in table.Rows) {
                bool acceptRow = true;

                for (int i = 0; i < fieldNames.Count; i++) {
                    string fieldName = fieldNames[i];
                    if (!Utils.AreEqual(fieldValues[i], row[fieldName])) {
                        acceptRow = false;
                        break;
                    }
                }

                if (acceptRow) return row;
            }

            return null;
        }

        /// <summary>
        /// Uses the same matching as SelectRow but collects every match in table order. It returns
        /// an empty array, not null, when no row matches.
        /// </summary>
        protected static IEnumerable<DataRow> SelectRows(DataTable table, StringCollection fieldNames, ObjectCollection fieldValues)
        {
            var rows = new List<DataRow>();

            foreach (DataRow row in table.Rows) {
                bool acceptRow = true;

                for (int i = 0; i < fieldNames.Count; i++) {
                    string fieldName = fieldNames[i];
                    if (!Utils.AreEqual(fieldValues[i], row[fieldName])) {
                        acceptRow = false;
                        break;
                    }
                }

                if (acceptRow) rows.Add(row);
            }

            return rows.ToArray();
        }

        /// <summary>
        /// Looks only at the simple-mode LinkedColumns list and ignores complex linking data. It
        /// returns the class column of the first entry with this external column, or null when
        /// there is none.
        /// </summary>
        protected string GetClassLinkedColumn(string externalLinkedColumn)
        {
            foreach (LinkedColumnInfo col in LinkConfig.LinkedColumns) {
                if (col.ExternalColumn == externalLinkedColumn) {
                    return col.ClassColumn;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the class column of the first mapped column with this external column, or null
        /// when none matches.
        /// </summary>
        protected string GetClassMappedColumn(string externalMappedColumn)
        {
            foreach (MappedColumnInfo col in LinkConfig.MappedColumns) {
                if (col.ExternalColumn == externalMappedColumn) {
                    return col.ClassColumn;
                }
            }

            return null;
        }

        /// <summary>
        /// Both display-name helpers pass the call to the project database, which returns the
        /// localized text used in messages and UI.
        /// </summary>
        protected string GetClassDisplayName(string className)
        {
            return _prjPartMng.Database.GetLocalizedClassDisplayName(className);
        }

        protected string GetClassPropertyDisplayName(string className, string propertyName)
        {
            return _prjPartMng.Database.GetLocalizedClassPropertyDisplayName(className, propertyName);
        }

        #endregion


        #region Private members

        /// <summary>
        /// Set only after Dispose(true) returns without throwing. If subclass cleanup fails,
        /// IsDisposed stays false.
        /// </summary>
        private bool _isDisposed;

        public static bool _assignData;

        protected readonly LinkConfiguration _linkConfig;
        protected readonly ProjectPartManager _prjPartMng;
        /// <summary>
        /// Unlike the other two constructor arguments, this field is not readonly, so subclasses
        /// can replace the handler.
        /// </summary>
        protected LinkConfigurationHandler _linkHandler;

        #endregion


        #region IDisposable interface

        /// <summary>
        /// Runs the subclass cleanup through Dispose(true), then marks the instance disposed. Any
        /// exception is logged and swallowed, so callers never see a failed dispose and must check
        /// IsDisposed if they need to know.
        /// </summary>
        public void Dispose()
        {
            try {
                Dispose(true);
                _isDisposed = true;
            }
            catch (Exception ex) {
                Log.Error("[Dispose] - error",ex);
            }
        }

        #endregion


        /// <summary>
        /// Checks run in a fixed order: the class exists, the external table has columns, the join
        /// columns suit the linking mode, and then the mapped or extension columns suit the link
        /// type. The first failure throws ValidationException. The one exception is an invalid
        /// complex external column name, which is added to LinkStatus.Error and validation
        /// continues.
        /// </summary>
        protected void ValidateLinkConfig(IDatabase_ plantDb, ExternalDataSource extDataSource)
        {
            #region Link
            var classDefinition = plantDb.GetClassDefinition(_linkConfig.ClassName);

            if (classDefinition == null) {
                throw new ValidationException(string.Format(PlantToolsResources.ClassMissing, _linkConfig.ClassName));
            }

            List<string> extColNames = extDataSource.GetTableColumnNames(_linkConfig.DataSource.ExternalTableName);
            // An empty column list is reported as a missing external table, so a table that exists
            // but has no columns also fails here.
            if (extColNames.Count == 0) {
                throw new ValidationException(string.Format(PlantToolsResources.ExternalTableMissing, _linkConfig.DataSource.ExternalTableName));
            }

            //validate linked columns
            if (_linkConfig.LinkingMode == LinkingMode.Simple) {
                // Simple mode needs at least one linked column. Each linked column must exist both
                // in the external table and as a property of the class.
                if (_linkConfig.LinkedColumns == null || _linkConfig.LinkedColumns.Count == 0) {
                    throw new ValidationException(PlantToolsResources.NoLinkedColumnsDefined);
                }

                foreach (LinkedColumnInfo col in _linkConfig.LinkedColumns) {
                    if (!extColNames.Contains(col.ExternalColumn)) {
                        throw new ValidationException(string.Format(PlantToolsResources.ExternalColumnMissing,
                                                                  col.ExternalColumn, _linkConfig.DataSource.ExternalTableName));
                    }

                    if (!classDefinition.HasProperty(col.ClassColumn, false)) {
                        throw new ValidationException(string.Format(PlantToolsResources.ClassPropertyMissing,
                            col.ClassColumn, _linkConfig.ClassName));
                    }
                }
            }
                //validate complex linked columns
            else {
                // Complex mode needs non-empty condition text. Its ClassProperties and
                // ExternalColumns lists are optional, and each one is checked only when present.
                if (_linkConfig.ComplexLinkingData == null || string.IsNullOrEmpty(_linkConfig.ComplexLinkingData.Condition)) {
                    throw new ValidationException(PlantToolsResources.Msg_NoAdvancedLinkExpressionDefined);
                }

                if (_linkConfig.ComplexLinkingData.ClassProperties != null) {
                    foreach (string classCol in _linkConfig.ComplexLinkingData.ClassProperties) {
                        if (!classDefinition.HasProperty(classCol, false)) {
                            throw new ValidationException(string.Format(PlantToolsResources.ClassPropertyMissing,
                                classCol, _linkConfig.ClassName));
                        }
                    }
                }

                if (_linkConfig.ComplexLinkingData.ExternalColumns != null) {
                    foreach (string extCol in _linkConfig.ComplexLinkingData.ExternalColumns) {
                        if (!extColNames.Contains(extCol)) {
                            throw new ValidationException(string.Format(PlantToolsResources.ExternalColumnMissing,
                                                                      extCol, _linkConfig.DataSource.ExternalTableName));
                        }

                        // A name that fails this check does not stop validation. Its message is
                        // added to any existing error, separated by Environment.NewLine. For
                        // example, invalid columns A and B leave one ValidationException whose
                        // message is the text for A, a newline and the text for B.
                        if (!ExtensionColumnInfo.ValidateExtensionLinkExternalColumnName(extCol, LinkConfig.Name)) {
                            var previousMessage = string.Empty;
                            if (LinkStatus.Error != null) {
                                previousMessage = LinkStatus.Error.Message + Environment.NewLine;
                            }

                            LinkStatus.Error = new ValidationException(previousMessage + string.Format(PlantToolsResources.ExternalColumnInvalid,
                                                                        extCol, _linkConfig.DataSource.ExternalTableName));
                        }
                    }
                }
            }
            #endregion

            #region MappedLinks

            // Source and MultivaluedLink links must define at least one mapped column. Each mapped
            // external column must exist in the table. Each class column must either exist,
            // checked with HasProperty(..., true), or be flagged IsNewClassProperty.
            if (_linkConfig.LinkType == LinkConfigType.Source || _linkConfig.LinkType == LinkConfigType.MultivaluedLink) {
                //validate mapped columns
                if (_linkConfig.MappedColumns == null || _linkConfig.MappedColumns.Count == 0) {
                    throw new ValidationException(PlantToolsResources.NoMappedColumnsDefined);
                }

                foreach (MappedColumnInfo col in _linkConfig.MappedColumns) {
                    if (!extColNames.Contains(col.ExternalColumn)) {
                        throw new ValidationException(string.Format(PlantToolsResources.ExternalColumnMissing,
                                                                  col.ExternalColumn, _linkConfig.DataSource.ExternalTableName));
                    }

                    if (!classDefinition.HasProperty(col.ClassColumn, true) && !col.IsNewClassProperty) {
                        throw new ValidationException(string.Format(PlantToolsResources.ClassPropertyMissing,
                                                                    col.ClassColumn, _linkConfig.ClassName));
                    }
                }


                // Pairwise comparison of all mapped columns. Both the external column and the
                // class column must be unique, and the first duplicate found is reported with that
                // name. The external column is checked first, so a pair that repeats both reports
                // the external duplicate.
                for (int i = 0; i < _linkConfig.MappedColumns.Count; i++) {
                    var mc1 = _linkConfig.MappedColumns[i];
                    for (int j = i + 1; j < _linkConfig.MappedColumns.Count; j++) {
                        var mc2 = _linkConfig.MappedColumns[j];
                        if (mc1.ExternalColumn == mc2.ExternalColumn) {
                            throw new ValidationException(string.Format(PlantToolsResources.DuplicateExtColumnInMappedFields, mc1.ExternalColumn));
                        }
                        if (mc1.ClassColumn == mc2.ClassColumn) {
                            throw new ValidationException(string.Format(PlantToolsResources.DuplicateClassColumnInMappedFields, mc1.ClassColumn));
                        }
                    }
                }
            }
                //validate extension columns
            else if (_linkConfig.LinkType != LinkConfigType.ManuallyManaged) {
                if (_linkConfig.ExtensionColumns == null || _linkConfig.ExtensionColumns.Count == 0) {
                    throw new ValidationException(PlantToolsResources.NoExtensionColumnsDefined);
                }

                foreach (ExtensionColumnInfo col in _linkConfig.ExtensionColumns) {
                    if (!extColNames.Contains(col.ExternalColumn)) {
                        throw new ValidationException(string.Format(PlantToolsResources.ExternalColumnMissing,
                                                                  col.ExternalColumn, _linkConfig.DataSource.ExternalTableName));
                    }
                }

                // The name an extension column adds to the class, which is its alias or else its
                // external column, must not already be a property name in the class or its derived
                // classes. The two cases report different messages.
                foreach (ExtensionColumnInfo col in _linkConfig.ExtensionColumns) {
                    if (string.IsNullOrEmpty(col.Alias)) {
                        if (classDefinition.IsPropertyNameInUse(col.ExternalColumn, true)) {
                            throw new ValidationException(string.Format(PlantToolsResources.ExtPropNameUsedInClassOrDerivedClasses, col.ExternalColumn, classDefinition.LocalizedDisplayName));
                        }
                    }
                    else {
                        if (classDefinition.IsPropertyNameInUse(col.Alias, true)) {
                            throw new ValidationException(string.Format(PlantToolsResources.AliasNameUsedInClassOrDerivedClasses, col.Alias, classDefinition.LocalizedDisplayName));
                        }
                    }
                }

                // External columns must be unique across extension columns, even when their
                // aliases differ.
                for (int i = 0; i < _linkConfig.ExtensionColumns.Count; i++) {
                    var eci1 = _linkConfig.ExtensionColumns[i];
                    for (int j = i + 1; j < _linkConfig.ExtensionColumns.Count; j++) {
                        var eci2 = _linkConfig.ExtensionColumns[j];
                        if (eci1.ExternalColumn == eci2.ExternalColumn) {
                            throw new ValidationException(string.Format(PlantToolsResources.DuplicateExtColumnInExtensionFields, eci1.ExternalColumn));
                        }
                    }
                }
                // Aliases must be unique among the columns that have one. Columns without an alias
                // are skipped on both sides of the comparison.
                for (int i = 0; i < _linkConfig.ExtensionColumns.Count; i++) {
                    var eci1 = _linkConfig.ExtensionColumns[i];
                    if (string.IsNullOrEmpty(eci1.Alias)) {
                        continue;
                    }
                    for (int j = i + 1; j < _linkConfig.ExtensionColumns.Count; j++) {
                        var eci2 = _linkConfig.ExtensionColumns[j];
                        if (string.IsNullOrEmpty(eci2.Alias)) {
                            continue;
                        }
                        if (eci1.Alias == eci2.Alias) {
                            throw new ValidationException(string.Format(PlantToolsResources.DuplicateAlias, eci1.Alias));
                        }
                    }
                }

            }

            #endregion
        }


        #region Abstract methods

        /// <summary>
        /// Subclasses provide the data side of the link: change tracking, refreshing one object or
        /// all objects, checking whether linked values are present or empty, importing a row and
        /// building views over the external data.
        /// </summary>
        public abstract void AcceptChanges();
        public abstract void UpdateLink();
        public abstract void UpdateLink(PlantObjectId poi);
        public abstract bool HasChanges();
        public abstract bool AreAllLinkedValuesPresent(PlantObjectId objId);
        public abstract bool AreAllLinkedValuesPresent(PlantObjectId objId, out List<string> emptyLinkedClassProperties, bool usePropertiesDisplayNames);
        public abstract bool AreAllLinkedValuesEmpty(PlantObjectId objId);
        public abstract void ImportValues(PlantObjectId objId, DataRow externalRow);
        public abstract DataRow GetMappedDataRow(PlantObjectId objId);
        public abstract DataRow GetMappedDataRow(PlantObjectId objId, IPropertyAccessor propertyAccessor);
        public abstract bool IsSyncModeUsed(SyncMode syncMode);
        public abstract DataView GetExternalDataView(PlantObjectId objId, bool includeEmptyValuesInFilter);
        /// <summary>
        /// Called by the public Dispose with true. An exception thrown here is logged by Dispose
        /// and leaves IsDisposed false.
        /// </summary>
        protected abstract void Dispose(bool disposing);

        #endregion
    }
}

/*
 * Links one plant class to a table in an external data source. The constructor registers with a
 * shared data source, builds an ExternalDataSelector with a simple or complex filter plus linked
 * and mapped columns, and can pull values in for columns whose sync mode is Local or Global. Data
 * flows from external to plant through UpdateClassData for every object of the class and
 * UpdateObjectData for one object; both find matching external rows and pass the chosen row, or
 * null when none matched, to UpdatePlantObjectProperties, which sends property changes in one
 * batch to the changes manager. Data flows from plant to external through the change event
 * handler, which pushes accepted edits of write-back columns to the selector, and AcceptChanges
 * saves them. The m_updatingInternal flag makes the handler ignore change events that arrive while
 * a class-wide update runs, and CleanUp releases the selector, the data source registration and
 * the cached clear evaluators.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using FenroNor.AcPlant.ExternalData;
using FenroNor.DevExpressUtils;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils.PlantLink;
using FenroNor.PluginUtils.PlantLink.DataFilters;
using System.Linq;
using FenroNor.PlantLinkCommon;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantDataManager
{
    class SourceClassLink : ClassLink
    {
        /// <summary>
        /// Obtained through GetOrCreateExternalDataSourceAndRegisterUser with this link as the
        /// user; CleanUp unregisters this link from it rather than disposing it.
        /// </summary>
        readonly ExternalDataSource m_extDataSource;
        /// <summary>
        /// Set to null by CleanUp, which is why most public members check it for null and return a
        /// fallback value after cleanup.
        /// </summary>
        ExternalDataSelector _externalDataSelector;
        /// <summary>
        /// True only while UpdateInternal runs; OnChangesManager_DataChangesEvent returns
        /// immediately while it is set.
        /// </summary>
        bool m_updatingInternal;
        /// <summary>
        /// Static, so the viewer last shown by any instance stays referenced here after its dialog
        /// closes.
        /// </summary>
        static ExternalDataViewer m_viewer;
        /// <summary>
        /// Taken from the active form only to select the object's row before the multiple-rows
        /// dialog is shown.
        /// </summary>
        MainForm m_mainForm;
        /// <summary>
        /// Created lazily by IsClearValueSet, one evaluator per mapped column that uses a clear
        /// expression; emptied and set to null in CleanUp.
        /// </summary>
        Dictionary<MappedColumnInfo, CalculatedExpressionEvaluator> _clearExpressionEvaluatorDict;
        static ILog Log => LogHelper.Log();

        /// <summary>
        /// Cache of class property data types keyed by property name, filled by
        /// GetClassPropertyType; null results are cached too, so a failed lookup is not repeated.
        /// </summary>
        private readonly Dictionary<string, Type> _classPropertyTypes = new Dictionary<string, Type>();

        /// <summary>
        /// The steps run in a fixed order: the data source and validation come first, the selector
        /// must exist before linked and mapped columns are added to it, and the optional initial
        /// update needs the fully configured selector. Any failure is logged, stored in the status,
        /// followed by CleanUp and rethrown to the caller.
        /// </summary>
        public SourceClassLink(LinkConfigurationHandler linkHandler, LinkConfiguration linkConfig, ProjectPartManager prjPartMng)
            : base(linkHandler, linkConfig, prjPartMng)
        {
            try
            {
                m_extDataSource = _linkHandler.LinkConfigurationsManager.GetOrCreateExternalDataSourceAndRegisterUser(this,
                    linkConfig.DataSource.DataSourceFileNameInternal, linkConfig.DataSource.DataSourceType);

                // Validation runs before the change event is hooked, so an invalid configuration
                // throws before this link subscribes to data changes.
                ValidateLinkConfig(prjPartMng.Database, m_extDataSource);
                prjPartMng.ChangesManager.DataChangesEvent += OnChangesManager_DataChangesEvent;

                IClassDefinition prs = prjPartMng.Database.GetClassDefinition(linkConfig.ClassName);
                foreach (var mcInfo in linkConfig.MappedColumns)
                {
                    // A mapped column marked as a new class property must already exist on the
                    // class definition at this point; otherwise the link fails with a localized
                    // message naming the property and the class.
                    if (!prs.HasProperty(mcInfo.ClassColumn, false) && mcInfo.IsNewClassProperty)
                        throw new PlantLinkCommon.PLException(String.Format(PlantToolResources.Resources.PlantToolsResources.FailedToCreateNewProperty, mcInfo.ClassColumn, linkConfig.ClassName));
                }

                IDataFilter filter;
                // Simple mode filters by the configured linked column pairs; any other linking
                // mode uses the condition from the complex linking data.
                if (_linkConfig.LinkingMode == LinkingMode.Simple)
                    filter = new SimpleDataFilter(_linkConfig.LinkedColumns);
                else
                    filter = new ComplexDataFilter(_linkConfig.ComplexLinkingData.Condition);

                _externalDataSelector = new ExternalDataSelector(m_extDataSource, filter, linkConfig.DataSource.ExternalTableName);

                if (_linkConfig.LinkingMode == LinkingMode.Simple)
                {
                    // Each pair registers its class property and its external column, keeping both
                    // lists in the same order.
                    foreach (var linkedCol in linkConfig.LinkedColumns)
                    {
                        _externalDataSelector.AddLinkedClassProperty(linkedCol.ClassColumn);
                        _externalDataSelector.AddLinkedExternalColumn(linkedCol.ExternalColumn);
                    }
                }
                else
                {
                    // In complex mode the linking data and each of its two lists may be null; a
                    // list is registered with the selector only when present.
                    if (_linkConfig.ComplexLinkingData != null)
                    {
                        if (_linkConfig.ComplexLinkingData.ClassProperties != null)
                            foreach (string cp in _linkConfig.ComplexLinkingData.ClassProperties)
                                _externalDataSelector.AddLinkedClassProperty(cp);

                        if (_linkConfig.ComplexLinkingData.ExternalColumns != null)
                            foreach (string ec in _linkConfig.ComplexLinkingData.ExternalColumns)
                                _externalDataSelector.AddLinkedExternalColumn(ec);
                    }
                }

                // Set mapped columns
                foreach (MappedColumnInfo mcInfo in linkConfig.MappedColumns)
                {
                    // Each mapped column passes its write-back flag and its clear settings on to
                    // the selector along with the column pair.
                    _externalDataSelector.AddMappedColumns(mcInfo.ExternalColumn, mcInfo.ClassColumn, mcInfo.WriteBack, mcInfo.ClearValue, mcInfo.ClearValueExpression);
                }

                // Sync mode
                if (IsSyncModeUsed(SyncMode.Local) || IsSyncModeUsed(SyncMode.Global))
                {
                    // Local and Global columns are merged into one list so a single class-wide
                    // pass updates both; the pass runs only when the project-load setting is on,
                    // and it does not reload the external data.
                    StringCollection colsToUpdate = GetClassColumnsWithSyncMode(SyncMode.Local);
                    foreach (string str in GetClassColumnsWithSyncMode(SyncMode.Global))
                        colsToUpdate.Add(str);
                    if (Manager.Instance.Settings.OthersSettings.UpdateLinkConfigurationsOnProjectLoad)
                        UpdateInternal(colsToUpdate, false);
                }

                // Reached only after every step above succeeded.
                _status.Status = Status.Success;
            }
            catch (Exception ex)
            {
                Log.Error("[SourceClassLink]" + _linkConfig.Name, ex);
                _status.Error = ex;
                CleanUp();
                // A plain throw keeps the original exception and stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Returns null once CleanUp has released the selector.
        /// </summary>
        public override System.Data.DataView ExternalDataView
        {
            get
            {
                if (_externalDataSelector != null)
                    return _externalDataSelector.GetExternalDataView();

                return null;
            }
        }

        /// <summary>
        /// Any save failure is logged and rethrown as a PDMException naming the link configuration,
        /// with the original as inner exception.
        /// </summary>
        public override void AcceptChanges()
        {
            try
            {
                _externalDataSelector.SaveExternalDataChanges();
            }
            catch (Exception ex)
            {
                Log.Error("[AcceptChanges]: " + _linkConfig.Name, ex);
                throw new PlantDataManagerCommon.PDMException($"Error while saving data to external database by link configuration: {LinkConfig.Name}", ex);
            }
        }

        /// <summary>
        /// Refreshes every object of the class for all mapped columns and reloads the external data
        /// first; does nothing once disposed.
        /// </summary>
        public override void UpdateLink()
        {
            if (IsDisposed)
                return;
            UpdateInternal(null, true);
        }

        /// <summary>
        /// Updates only the given object for all mapped columns, without reloading external data;
        /// this path can show an info dialog or a row chooser.
        /// </summary>
        public override void UpdateLink(PlantObjectId poi)
        {
            UpdateObjectData(poi, null);
        }

        public override bool HasChanges()
        {
            return _externalDataSelector.HasChanges();
        }

        /// <summary>
        /// The accessor exposes only the linked class columns of the object, read through the
        /// changes manager; returns false after CleanUp.
        /// </summary>
        public override bool AreAllLinkedValuesPresent(PlantObjectId objId)
        {
            if (_externalDataSelector != null)
            {
                IPropertyAccessor prs = new ObjectPropertyAccessor(objId, this.LinkedClassColumns, _prjPartMng.ChangesManager);
                return _externalDataSelector.AreAllLinkedValuesPresent(prs);
            }
            return false;
        }

        /// <summary>
        /// The out list is always a fresh list, and it stays empty when the selector is gone, in
        /// which case the method returns true.
        /// </summary>
        public override bool AreAllLinkedValuesPresent(PlantObjectId objId, out List<String> emptyLinkedClassProperties, bool usePropertiesDisplayNames)
        {
            emptyLinkedClassProperties = new List<string>();
            if (_externalDataSelector != null)
            {
                IPropertyAccessor prs = new ObjectPropertyAccessor(objId, this.LinkedClassColumns, _prjPartMng.ChangesManager);
                bool result = _externalDataSelector.AreAllLinkedValuesPresent(prs, ref emptyLinkedClassProperties);
                // When display names are requested, each reported property name is replaced in
                // place by its display name for the link's class.
                if (usePropertiesDisplayNames && emptyLinkedClassProperties != null && emptyLinkedClassProperties.Count > 0)
                {
                    for (int i = 0; i < emptyLinkedClassProperties.Count; i++)
                    {
                        emptyLinkedClassProperties[i] = GetClassPropertyDisplayName(_linkConfig.ClassName, emptyLinkedClassProperties[i]);
                    }
                }
                return result;
            }
            return true;
        }

        /// <summary>
        /// Returns true after CleanUp, so a released link reports all linked values as empty.
        /// </summary>
        public override bool AreAllLinkedValuesEmpty(PlantObjectId objId)
        {
            if (_externalDataSelector != null)
            {
                IPropertyAccessor prs = new ObjectPropertyAccessor(objId, this.LinkedClassColumns, _prjPartMng.ChangesManager);
                return _externalDataSelector.AreAllLinkedValuesEmpty(prs);
            }
            return true;
        }

        /// <summary>
        /// Gathers string values keyed by external column name, maps each key back to a linked and
        /// a mapped class property, and applies all resulting changes in one batch. Does nothing
        /// when there is no project part manager.
        /// </summary>
        public override void ImportValues(PlantObjectId objId, DataRow externalRow)
        {
            if (_prjPartMng == null)
                return;

            Dictionary<string, object> propValues = new Dictionary<string, object>();

            // Linked properties
            if (!_linkConfig.IsUsingOnlySimpleEqualOperator)
            {
                // For links that use more than simple equality, the object's own linked values are
                // kept and must all be present; if any is missing nothing is imported.
                IPropertyAccessor prop = new ObjectPropertyAccessor(objId, LinkedClassColumns, _prjPartMng.ChangesManager);
                if (!_externalDataSelector.AreAllLinkedValuesPresent(prop))
                    return;
            }
            else
            {
                // With only simple equality, linked values come from the row. For example, a
                // linked pair Tag to TAG_NO converts the row's TAG_NO value using the data type of
                // the class property linked to TAG_NO.
                foreach (var extCol in this.LinkedExternalColumns)
                {
                    object val = externalRow[extCol];
                    propValues.Add(extCol, FenroNor.PlantToolsCommon.Utils.ExternalValueToString(val, GetClassPropertyType(GetClassLinkedColumn(extCol))));
                }
            }

            // Mapped properties
            foreach (var mc in _linkConfig.MappedColumns)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so the same external
                // column appearing twice among linked and mapped columns fails here.
                object val = externalRow[mc.ExternalColumn];
                propValues.Add(mc.ExternalColumn, FenroNor.PlantToolsCommon.Utils.ExternalValueToString(val, GetClassPropertyType(mc.ClassColumn)));
            }

            var changes = new List<ObjectPropertyChangeData>();
            foreach (var propValue in propValues)
            {
                // One external column can yield two changes, one for a linked and one for a mapped
                // class property.
                string linkedPl = GetClassLinkedColumn(propValue.Key);
                if (!String.IsNullOrEmpty(linkedPl))
                {
                    ObjectPropertyChangeData change = new ObjectPropertyChangeData(objId, linkedPl, propValue.Value);
                    changes.Add(change);
                }

                string mappedPl = GetClassMappedColumn(propValue.Key);
                if (!String.IsNullOrEmpty(mappedPl))
                {
                    ObjectPropertyChangeData change = new ObjectPropertyChangeData(objId, mappedPl, propValue.Value);
                    changes.Add(change);
                }
            }

            try
            {
                // A batch failure is logged and rethrown with a localized message that includes
                // the link name and the inner message.
                _prjPartMng.ChangesManager.SetNewDataBatch(changes, PlantObjectId.Null);
            }
            catch (Exception ex)
            {
                Log.Error("[ImportValues] " + _linkConfig.Name, ex);
                throw new Exception(string.Format(PlantToolResources.Resources.PlantToolsResources.ImportValuesError, _linkConfig.Name, ex.Message), ex);
            }
        }

        public override DataRow GetMappedDataRow(PlantObjectId objId)
        {
            if (_externalDataSelector != null)
            {
                // The accessor covers AllClassColumns so the selector can both match linked values
                // and read mapped ones.
                IPropertyAccessor prs = new ObjectPropertyAccessor(objId, AllClassColumns, _prjPartMng.ChangesManager);
                return _externalDataSelector.GetMappedDataRow(prs);
            }

            return null;
        }

        /// <summary>
        /// Get mapped DataRow by property accessor
        /// </summary>
        /// <param name="objId"></param>
        /// <param name="propertyAccessor"></param>
        /// <returns></returns>
        public override DataRow GetMappedDataRow(PlantObjectId objId, IPropertyAccessor propertyAccessor)
        {
            if (_externalDataSelector != null)
            {
                // A null accessor falls back to one built over AllClassColumns, the same as the
                // overload above; returns null after CleanUp.
                if (propertyAccessor == null)
                {
                    IPropertyAccessor prs = new ObjectPropertyAccessor(objId, AllClassColumns, _prjPartMng.ChangesManager);
                    return _externalDataSelector.GetMappedDataRow(prs);
                }
                return _externalDataSelector.GetMappedDataRow(propertyAccessor);
            }
            return null;
        }

        public override bool IsSyncModeUsed(SyncMode syncMode)
        {
            // Returns true at the first mapped column with the given mode; an empty mapping list
            // gives false.
            foreach (MappedColumnInfo mci in _linkConfig.MappedColumns)
                if (mci.SyncMode == syncMode)
                    return true;

            return false;
        }

        public override DataView GetExternalDataView(PlantObjectId objId, bool includeEmptyValuesInFilter)
        {
            if (_externalDataSelector != null)
            {
                // Unlike the other accessors in this class, this one is built without a column
                // list.
                IPropertyAccessor poa = new ObjectPropertyAccessor(objId, _prjPartMng.ChangesManager);
                return _externalDataSelector.GetExternalDataView(poa, includeEmptyValuesInFilter);
            }
            return null;
        }

        /// <summary>
        /// CleanUp runs whatever the value of disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            CleanUp();
        }

        /// <summary>
        /// Errors are logged and swallowed, so a failure here cannot replace the exception the
        /// constructor rethrows. It can run twice, after a failed constructor and on Dispose; the
        /// selector and dictionary are set to null so a second run skips them, while the readonly
        /// data source field stays set and unregistering is attempted again.
        /// </summary>
        void CleanUp()
        {
            try
            {
                if (_externalDataSelector != null)
                {
                    _externalDataSelector.Dispose();
                    _externalDataSelector = null;
                }

                if (m_extDataSource != null)
                {
                    _linkHandler.LinkConfigurationsManager.UnregisterUserFromExternalDataSource(this, LinkConfig.DataSource.DataSourceFileNameInternal);
                }

                if (_clearExpressionEvaluatorDict != null)
                {
                    _clearExpressionEvaluatorDict.Clear();
                    _clearExpressionEvaluatorDict = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error("[CleanUp]" + _linkConfig.Name, ex);
            }
        }

        /// <summary>
        /// Class-wide pass. For each object, matching rows are fetched; none means
        /// UpdatePlantObjectProperties with a null row, so only columns whose clear setting applies
        /// change. With one or more rows the object is skipped when MatchClassRow returns true.
        /// Otherwise one row is applied directly, and several rows lead to the user's choice or the
        /// first row. A null result from the selector leaves the object unchanged.
        /// </summary>
        void UpdateClassData(StringCollection colsToUpdate, bool reloadExternalData)
        {
            if (reloadExternalData)
            {
                _externalDataSelector.ReloadData();
            }

            // The object list is read once before the loop.
            List<PlantObjectId> objIds = _prjPartMng.Database.GetObjectsOfClassType(_linkConfig.ClassName);

            try
            {
                foreach (PlantObjectId objId in objIds)
                {
                    IPropertyAccessor poa = new ObjectPropertyAccessor(objId, AllClassColumns, _prjPartMng.ChangesManager);
                    DataRow[] dataRows = _externalDataSelector.GetMatchingExternalRows(poa, true);

                    if (dataRows != null)
                    {
                        if (dataRows.Length == 0)
                        {
                            UpdatePlantObjectProperties(objId, null, colsToUpdate);
                            continue;
                        }
                        else if (dataRows.Length == 1)
                        {
                            if (_externalDataSelector.MatchClassRow(poa, dataRows, colsToUpdate))
                                continue;

                            DataRow extRow = dataRows[0];
                            UpdatePlantObjectProperties(objId, extRow, colsToUpdate);
                            continue;
                        }
                        else if (dataRows.Length > 1)
                        {
                            if (_externalDataSelector.MatchClassRow(poa, dataRows, colsToUpdate))
                                continue;

                            if (_linkConfig.MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.AskUser)
                            {
                                try
                                {
                                    // Selecting the object's row in the main form is best effort;
                                    // any exception is swallowed so the dialog is still shown.
                                    m_mainForm = System.Windows.Forms.Form.ActiveForm as MainForm;
                                    if (m_mainForm != null)
                                    {
                                        m_mainForm.SelectRowForObjectID(objId);
                                    }
                                }
                                catch
                                {
                                }

                                // The table takes the selector's structure and receives copies of
                                // the matching rows' values, so the user picks only among the
                                // candidate rows.
                                using (DataTable tbl = _externalDataSelector.GetExternalDataTableStructure())
                                {
                                    foreach (DataRow dr in dataRows)
                                        tbl.Rows.Add(dr.ItemArray);

                                    m_viewer = new ExternalDataViewer(PlantToolResources.Resources.PlantToolsResources.ApplicationPDM_Name, _linkHandler, objId, tbl);
                                    m_viewer.ShowAppNameInFormTitle = false;

                                    // Cancel leaves the object unchanged; any other result applies
                                    // the row the viewer reports as selected.
                                    if (m_viewer.ShowDialog() != DialogResult.Cancel)
                                    {
                                        DataRow extRow = m_viewer.SelectedRow;
                                        UpdatePlantObjectProperties(objId, extRow, colsToUpdate);
                                    }
                                }
                            }
                            else
                            {
                                // Without AskUser the first row is used; if three rows match, only
                                // the values of the first one are applied.
                                DataRow extRow = dataRows[0];
                                UpdatePlantObjectProperties(objId, extRow, colsToUpdate);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged at debug level and rethrown, so a failure on one object stops the pass
                // for all remaining objects.
                Log.Debug("[UpdateClassData] - ex", ex);
                throw;
            }
        }

        /// <summary>
        /// Single-object counterpart used by UpdateLink(objId) and by the edit-proposal handler. It
        /// differs from the class-wide pass: no match can show an info dialog when
        /// MessageNoDatasets is set, one row is applied without the MatchClassRow check, the
        /// multi-row check passes null instead of the column list, and a null result still goes
        /// through the clear logic with a null row.
        /// </summary>
        void UpdateObjectData(PlantObjectId objId, StringCollection colsToUpdate)
        {
            IPropertyAccessor poa = new ObjectPropertyAccessor(objId, AllClassColumns, _prjPartMng.ChangesManager);
            DataRow[] dataRows = _externalDataSelector.GetMatchingExternalRows(poa, true);

            if (dataRows != null)
            {
                if (dataRows.Length == 0)
                {
                    // The info dialog only informs the user; clearing still follows right after.
                    if (_linkConfig.MessageNoDatasets == true)
                    {
                        string mainInstruction = PlantToolResources.Resources.PlantToolsResources.NoDatasetFound_MainInstruction;
                        string content = PlantToolResources.Resources.PlantToolsResources.NoDatasetFound_Content0;
                        GenericDialog.ShowInfo(154, mainInstruction, content);
                    }

                    UpdatePlantObjectProperties(objId, null, colsToUpdate);
                    return;
                }
                else if (dataRows.Length == 1)
                {
                    UpdatePlantObjectProperties(objId, dataRows[0], colsToUpdate);
                    return;
                }
                else if (dataRows.Length > 1)
                {
                    if (_externalDataSelector.MatchClassRow(poa, dataRows, null))
                        return;

                    if (_linkConfig.MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.AskUser)
                    {
                        // Tag is duplicated - allow user to fix duplicated data
                        using (DataTable tbl = _externalDataSelector.GetExternalDataTableStructure())
                        {
                            foreach (DataRow dr in dataRows)
                                tbl.Rows.Add(dr.ItemArray);

                            m_viewer = new ExternalDataViewer(PlantToolResources.Resources.PlantToolsResources.ApplicationPDM_Name, _linkHandler, objId, tbl);
                            m_viewer.ShowAppNameInFormTitle = false;

                            // Cancel leaves the object unchanged; otherwise the selected row's
                            // values are applied for the given columns.
                            if (m_viewer.ShowDialog() != DialogResult.Cancel)
                            {
                                DataRow extRow = m_viewer.SelectedRow;
                                UpdatePlantObjectProperties(objId, extRow, colsToUpdate);
                            }
                        }
                    }
                    else
                    {
                        UpdatePlantObjectProperties(objId, dataRows[0], colsToUpdate);
                        return;
                    }
                }
            }
            else
            {
                UpdatePlantObjectProperties(objId, null, colsToUpdate);
            }
        }

        /// <summary>
        /// Called with a class property name as the column name; the same value fills both value
        /// parameters of SetExternalColumnValue. The accessor is built without a column list.
        /// </summary>
        bool UpdateExternalColumnValue(PlantObjectId objId, string columnName, object value)
        {
            IPropertyAccessor poa = new ObjectPropertyAccessor(objId, _prjPartMng.ChangesManager);
            return _externalDataSelector.SetExternalColumnValue(poa, columnName, value, value);
        }

        /// <summary>
        /// The guard flag is cleared in finally, so an exception from the update cannot leave
        /// change events ignored. A null column list is passed through unchanged and means all
        /// mapped columns.
        /// </summary>
        void UpdateInternal(StringCollection columnsToUpdate, bool reloadExternalData)
        {
            try
            {
                m_updatingInternal = true;
                if (columnsToUpdate == null)
                {
                    UpdateClassData(null, reloadExternalData);
                    return;
                }

                UpdateClassData(columnsToUpdate, reloadExternalData);
                return;
            }
            finally
            {
                m_updatingInternal = false;
            }
        }

        StringCollection GetClassColumnsWithSyncMode(SyncMode syncMode)
        {
            // Returns a new collection on each call, in mapping order, keeping duplicates; it is
            // empty when no mapped column has the mode.
            StringCollection cols = new StringCollection();
            foreach (MappedColumnInfo mci in _linkConfig.MappedColumns)
            {
                if (mci.SyncMode == syncMode)
                    cols.Add(mci.ClassColumn);
            }

            return cols;
        }

        /// <summary>
        /// For a given mapped column and object return if the column should be cleared
        /// </summary>
        /// <param name="mappedColumn"></param>
        /// <param name="objId"></param>
        /// <returns></returns>
        bool IsClearValueSet(MappedColumnInfo mappedColumn, PlantObjectId objId)
        {
            // A true clear flag decides at once. Otherwise a clear expression is compiled once per
            // mapped column against the link's class definition, cached, and evaluated on the
            // object. Its result is cast to bool, so a null or non-boolean result throws. Columns
            // with neither setting return false.
            if (mappedColumn == null) throw new ArgumentNullException("mappedColumn");

            if (mappedColumn.IsClearValueTrue())
                return true;

            if (mappedColumn.IsClearValueExpression())
            {
                if (_clearExpressionEvaluatorDict == null)
                {
                    _clearExpressionEvaluatorDict = new Dictionary<MappedColumnInfo, CalculatedExpressionEvaluator>();
                }

                // The cache key is the MappedColumnInfo instance itself.
                if (!_clearExpressionEvaluatorDict.ContainsKey(mappedColumn))
                {
                    CalculatedExpressionEvaluator evaluator = new CalculatedExpressionEvaluator(_prjPartMng.Database.GetClassDefinition(_linkConfig.ClassName),
                        mappedColumn.ClearValueExpression);
                    _clearExpressionEvaluatorDict.Add(mappedColumn, evaluator);
                }

                CalculatedExpressionEvaluator clearExpressionEvaluator = _clearExpressionEvaluatorDict[mappedColumn];
                ObjectPropertyAccessor prsClear = new ObjectPropertyAccessor(objId, _prjPartMng.ChangesManager);

                if ((bool)clearExpressionEvaluator.Evaluate(prsClear))
                    return true;
            }
            return false;
        }

        private Type GetClassPropertyType(string classProperty)
        {
            // Null or empty names return null without touching the cache.
            if (String.IsNullOrEmpty(classProperty))
                return null;

            Type classPropertyType;
            if (_classPropertyTypes.TryGetValue(classProperty, out classPropertyType))
            {
                return classPropertyType;
            }

            Type type = null;
            try
            {
                // The null-conditional chain turns a missing class definition or property into a
                // null type. A lookup that throws is logged at debug level and also cached as
                // null, so an unknown name costs one lookup and later calls return null from the
                // cache.
                type = _prjPartMng.Database.GetClassDefinition(_linkConfig.ClassName)?.GetProperty(classProperty)?.DataType;
            }
            catch (Exception ex)
            {
                Log.Debug("[GetClassPropertyType] - ex", ex);
            }

            _classPropertyTypes[classProperty] = type;

            return type;
        }

        /// <summary>
        /// Update plant object properties by column list
        /// </summary>
        /// <param name="objId">Plant object identificator</param>
        /// <param name="extRow">External row</param>
        /// <param name="colsToUpdate">Columns by class to update (if null update all)</param>
        /// <returns></returns>
        bool UpdatePlantObjectProperties(PlantObjectId objId, DataRow extRow, StringCollection colsToUpdate)
        {
            try
            {
                // An empty collection behaves like null and every mapped column is processed; with
                // colsToUpdate holding only "Size", every mapped column whose class column is not
                // Size is skipped.
                bool isColsToUpdateCountOk = colsToUpdate != null && colsToUpdate.Count > 0;
                List<ObjectPropertyChangeData> changes = new List<ObjectPropertyChangeData>();
                foreach (MappedColumnInfo mci in _linkConfig.MappedColumns)
                {
                    if (isColsToUpdateCountOk && !colsToUpdate.Contains(mci.ClassColumn))
                        continue;

                    string currentValueAsString = null;
                    // The current value is kept as a string for the final comparison, so a value
                    // that would not change adds no entry to the batch.
                    object currentValue = _prjPartMng.ChangesManager.GetObjectProperty(objId, mci.ClassColumn);
                    if (currentValue != null)
                    {
                        currentValueAsString = currentValue.ToString();
                    }

                    bool acquisitionProperty = _prjPartMng.Database.IsAcquisitionProperty(_linkConfig.ClassName, mci.ClassColumn);

                    object externalValue = null;
                    bool doSetExternalValue = false;
                    // Without a row, a column changes only when its clear setting applies, and
                    // then toward DBNull. For acquisition properties, mode None clears; Acquire
                    // clears unless the column overrides acquisition, in which case only the mode
                    // becomes Override; Override leaves both value and mode alone.
                    if (extRow == null)
                    {
                        if (IsClearValueSet(mci, objId))
                        {
                            externalValue = System.DBNull.Value;

                            // acquisition column
                            if (acquisitionProperty)
                            {
                                AcquisitionMode acquisitionMode = _prjPartMng.ChangesManager.GetAcquisitionMode(objId, mci.ClassColumn);
                                if (acquisitionMode == AcquisitionMode.None)
                                {
                                    doSetExternalValue = true;
                                }
                                else if (acquisitionMode == AcquisitionMode.Acquire)
                                {
                                    if (mci.OverrideAcquisitionMode)
                                    {
                                        _prjPartMng.ChangesManager.SetAcquisitionMode(objId, mci.ClassColumn, AcquisitionMode.Override);
                                    }
                                    else
                                    {
                                        doSetExternalValue = true;
                                    }
                                }
                            }
                            else
                            {
                                doSetExternalValue = true;
                            }
                        }
                    }
                    else
                    {
                        // With a row, non-acquisition columns always take the external value. For
                        // acquisition properties, mode None writes it. Acquire with override
                        // enabled switches to Override without writing when the acquired value
                        // equals the external value, and writes it otherwise. Override with
                        // override enabled switches back to Acquire and writes only when the
                        // current value differs. Override without that option writes nothing.
                        externalValue = extRow[mci.ExternalColumn];
                        // DBNull.Value is not null, so a DBNull cell is still converted here.
                        string externalValueString = (externalValue != null) ? FenroNor.PlantToolsCommon.Utils.ExternalValueToString(externalValue, GetClassPropertyType(mci.ClassColumn)) : null;
                        if (acquisitionProperty)
                        {
                            AcquisitionMode acqMode = _prjPartMng.ChangesManager.GetAcquisitionMode(objId, mci.ClassColumn);
                            if (acqMode == AcquisitionMode.None)
                            {
                                doSetExternalValue = true;
                            }
                            else if (acqMode == AcquisitionMode.Acquire)
                            {
                                if (mci.OverrideAcquisitionMode)
                                {
                                    object acquisitionValue = _prjPartMng.AcquisitionManager.GetAcquisitionValue(objId, mci.ClassColumn, out var _);
                                    if (FenroNor.PlantToolsCommon.Utils.AreEqual(acquisitionValue?.ToString(), externalValueString))
                                    {
                                        _prjPartMng.ChangesManager.SetAcquisitionMode(objId, mci.ClassColumn, AcquisitionMode.Override);
                                    }
                                    else
                                    {
                                        doSetExternalValue = true;
                                    }
                                }
                                else
                                {
                                    doSetExternalValue = true;
                                }
                            }
                            else if (acqMode == AcquisitionMode.Override)
                            {
                                if (mci.OverrideAcquisitionMode)
                                {
                                    if (!FenroNor.PlantToolsCommon.Utils.AreEqual(currentValueAsString, externalValueString))
                                    {
                                        _prjPartMng.ChangesManager.SetAcquisitionMode(objId, mci.ClassColumn, AcquisitionMode.Acquire);
                                        doSetExternalValue = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            doSetExternalValue = true;
                        }
                    }

                    if (doSetExternalValue)
                    {
                        // The value is converted with the property's data type before comparing;
                        // if both the current value and the converted external value are "10", no
                        // change is added.
                        string valueToSet = FenroNor.PlantToolsCommon.Utils.ExternalValueToString(externalValue, GetClassPropertyType(mci.ClassColumn));
                        if (!FenroNor.PlantToolsCommon.Utils.AreEqual(currentValueAsString, valueToSet))
                        {
                            ObjectPropertyChangeData change = new ObjectPropertyChangeData(objId, mci.ClassColumn, valueToSet);
                            changes.Add(change);
                        }
                    }
                }

                // All changes for the object go in one batch; true is returned only when at least
                // one change was sent.
                if (changes.Count > 0)
                {
                    _prjPartMng.ChangesManager.SetNewDataBatch(changes, PlantObjectId.Null);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; the caller then sees false, as when nothing
                // changed.
                Log.Error("[UpdatePlantObjectProperties] - ex", ex);
            }
            return false;
        }

        /// <summary>
        /// Handles changes on objects whose class is the linked class or a kind of it. An edit
        /// proposal on a linked column refreshes the object from external data, or is deferred
        /// while the tag dialog is open; an accepted edit on a write-back column pushes the new
        /// value to the external data.
        /// </summary>
        void OnChangesManager_DataChangesEvent(object sender, PlantObjectChangesEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            if (m_updatingInternal)
            {
                return;
            }

            foreach (PlantObjectChangeInfo info in e.Changes)
            {
                if (info.ObjClassDefinition.IsKindOf(_linkConfig.ClassName))
                {
                    if (info.ChangeType == ChangeType.EditProposal)
                    {
                        PlantObjectEditProposalInfo epci = info as PlantObjectEditProposalInfo;
                        if (epci != null && IsClassColumnLinked(epci.PropertyName))
                        {
                            try
                            {
                                // When _assignData is set, return leaves the whole handler and
                                // skips every remaining change in this event.
                                if (_assignData)
                                    return;

                                // While the changes manager replays row changes this entry is
                                // skipped, but later entries are still examined.
                                if (_prjPartMng.ChangesManager.IsReplayingRowChanges)
                                    continue;

                                if (TagUIUtils.IsTagDialogOpened)
                                {
                                    // The object is registered by link name and object id with the
                                    // link configurations manager to be updated when the tag
                                    // dialog closes.
                                    _linkHandler.LinkConfigurationsManager.RegisterPlantObjectForUpdateOnTagDialogClose(_linkConfig.Name, epci.PlantObjectId);
                                }
                                else
                                {
                                    UpdateObjectData(epci.PlantObjectId, null);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure for one entry is logged and the loop moves on to the
                                // next change.
                                Log.Error("[OnChangesManager_DataChangesEvent] " + _linkConfig.Name, ex);
                                continue;
                            }
                        }
                    }
                    else if (info.ChangeType == ChangeType.EditAccepted)
                    {
                        PlantObjectEditAcceptedInfo eaci = info as PlantObjectEditAcceptedInfo;
                        if (eaci != null && IsWriteBackColumn(eaci.PropertyName))
                        {
                            // Here too, _assignData ends the whole handler rather than just this
                            // entry.
                            if (_assignData)
                                return;

                            try
                            {
                                // The value is read after the edit was accepted and sent to the
                                // selector; failures are logged and the loop continues.
                                object val = _prjPartMng.ChangesManager.GetObjectProperty(eaci.PlantObjectId, eaci.PropertyName);
                                UpdateExternalColumnValue(eaci.PlantObjectId, eaci.PropertyName, val);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("[OnChangesManager_DataChangesEvent]" + _linkConfig.Name, ex);
                            }
                        }
                    }
                }
            }
        }
    }
}

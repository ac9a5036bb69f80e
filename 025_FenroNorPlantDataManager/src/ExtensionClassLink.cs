/*
 * Links one plant class to an external table: the values of "linked" class properties pick the
 * matching external row, and that row's "extension" columns are copied into the object's extension
 * properties through the changes manager. The constructor registers with a shared external data
 * source and builds an ExternalDataSelector over it. It groups the extension columns into named
 * extension links, registers them with the database's external links manager and subscribes to
 * data change events. Updates flow from UpdateLink to UpdateInternal, UpdateClassData,
 * SelectCorrespondingExternalRow and FillPlantObjectProperties, and end in a SetNewDataBatch call.
 * In the other direction, accepted edits to write-back columns are written into the selector and
 * persisted by AcceptChanges. CleanUp, run on constructor failure and on Dispose, removes the
 * registered links, disposes the selector and unregisters from the data source.
 */
namespace FenroNor.PlantDataManager
{
    using FenroNor.AcPlant.ExternalData;
    using FenroNor.ElriTor;
    using FenroNor.ElriTor.Enums;
    using FenroNor.ElriTor.ExternalData;
    using FenroNor.DataCacheLibrary;
    using FenroNor.PlantDataManagerCommon;
    using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
    using FenroNor.PlantProjectConfig.Utilities;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolsCommon;
    using FenroNor.PluginUtils.PlantLink.DataFilters;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;

    internal partial class ExtensionClassLink : ClassLink
    {
        /// <summary>
        /// One group of extension columns that is registered as a single extension link; its name,
        /// sync mode and write-back flag are fixed at construction and columns are appended
        /// afterwards.
        /// </summary>
        private class LinkData
        {


            private readonly string _name;
            private readonly SyncMode _syncMode;
            private readonly bool _writeBackOption;
            /// <summary>
            /// Filled only through AddExtensionColumn while the constructor groups columns, then
            /// read when the link's extension and sync mode maps are built.
            /// </summary>
            private readonly List<ExtensionColumnInfo> _extColumns = new List<ExtensionColumnInfo>();

            public LinkData(string name, SyncMode syncMode, bool writeBackOption)
            {
                _name = name;
                _syncMode = syncMode;
                _writeBackOption = writeBackOption;
            }
            internal string Name { get { return _name; } }
            internal SyncMode SyncMode { get { return _syncMode; } }
            internal bool WriteBackOption { get { return _writeBackOption; } }
            /// <summary>
            /// Returns the list itself as IEnumerable, so callers see columns added later but
            /// cannot add through this property.
            /// </summary>
            internal IEnumerable<ExtensionColumnInfo> ExtensionColumns { get { return _extColumns; } }

            internal void AddExtensionColumn(ExtensionColumnInfo extColInfo)
            {
                _extColumns.Add(extColInfo);
            }
        }

        /// <summary>
        /// Cache of class property name to data type, filled by GetClassPropertyType; null results
        /// are cached too, so a failed lookup is not repeated.
        /// </summary>
        private readonly Dictionary<string, Type> _classPropertyTypes = new Dictionary<string, Type>();

        /// <summary>
        /// Shared source obtained through the links configuration manager with this link registered
        /// as a user; CleanUp unregisters and nulls it.
        /// </summary>
        private ExternalDataSource _extDataSource;
        /// <summary>
        /// Null when the link is disabled or after CleanUp; the members that check it return their
        /// default result in that case.
        /// </summary>
        private ExternalDataSelector _externalDataSelector;
        /// <summary>
        /// True only while UpdateClassData runs (reset in its finally block); the data change
        /// handler returns early while it is set, so events raised during the bulk update are not
        /// handled.
        /// </summary>
        private bool _updatingInternal;

        /// <summary>
        /// One entry per extension link registered by this instance; CleanUp uses the names to
        /// remove them again.
        /// </summary>
        private readonly List<LinkData> _links = new List<LinkData>();

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Returns the data type of a property of the configured class, used to convert external
        /// values into property strings. Null or empty names give null without touching the cache.
        /// Otherwise the cache is checked first, then the class definition is queried. A missing
        /// class or property yields null through the null-conditional chain, and an exception is
        /// logged at debug level and also yields null.
        /// </summary>
        private Type GetClassPropertyType(string classProperty)
        {
            Type type;

            if (string.IsNullOrEmpty(classProperty))
            {
                return null;
            }

            if (_classPropertyTypes.TryGetValue(classProperty, out type))
            {
                return type;
            }

            type = null;
            try
            {
                type = (_prjPartMng.Database.GetClassDefinition(_linkConfig.ClassName)?.GetProperty(classProperty)?.DataType);
            }
            catch (Exception e1)
            {
                Log.Debug("[GetClassPropertyType] - ex", e1);
            }

            // Stored even when null, so later calls for the same name return from the cache.
            _classPropertyTypes[classProperty] = type;

            return type;
        }

        /// <summary>
        /// Link constructor.
        /// </summary>
        /// <param name="linkHandler"></param>
        /// <param name="linkConfig"></param>
        /// <param name="prjPartMng"></param>
        public ExtensionClassLink(LinkConfigurationHandler linkHandler, LinkConfiguration linkConfig, ProjectPartManager prjPartMng)
            : base(linkHandler, linkConfig, prjPartMng)
        {
            try
            {
                // A disabled link sets its status and returns before anything is registered or
                // subscribed, leaving the data source and selector null.
                if (linkConfig.LinkDisabled)
                {
                    _status.Status = PluginUtils.PlantLink.Status.Disabled;
                    return;
                }

                // Paired with UnregisterUserFromExternalDataSource in CleanUp; the source is keyed
                // by the internal data source file name.
                _extDataSource = _linkHandler.LinkConfigurationsManager.GetOrCreateExternalDataSourceAndRegisterUser(this,
                    linkConfig.DataSource.DataSourceFileNameInternal, linkConfig.DataSource.DataSourceType);

                // Validation runs before the event subscription and link registration; if it
                // throws, the catch block below runs CleanUp and rethrows.
                ValidateLinkConfig(prjPartMng.Database, _extDataSource);

                // Removing the handler before adding it keeps it from being attached twice to the
                // same changes manager.
                prjPartMng.ChangesManager.DataChangesEvent -= OnChangesManager_DataChangesEvent;
                prjPartMng.ChangesManager.DataChangesEvent += OnChangesManager_DataChangesEvent;

                IExternalLinksManager extLinksMng = _prjPartMng.Database.ExternalLinksManager;

                IDataFilter linkFilter = new SimpleDataFilter(_linkConfig.LinkedColumns);

                _externalDataSelector = new ExternalDataSelector(_extDataSource, linkFilter, linkConfig.DataSource.ExternalTableName);


                // Each linked column adds its class property and its external column to the
                // selector; these association columns are what matches a plant object to an
                // external row.
                foreach (LinkedColumnInfo linkedColInfo in linkConfig.LinkedColumns)
                {
                    _externalDataSelector.AddLinkedClassProperty(linkedColInfo.ClassColumn);
                    _externalDataSelector.AddLinkedExternalColumn(linkedColInfo.ExternalColumn);
                }

                foreach (ExtensionColumnInfo extColInfo in linkConfig.ExtensionColumns)
                {
                    // Every extension column is mapped in the selector with its own write-back
                    // flag, independent of how the columns are grouped below.
                    _externalDataSelector.AddMappedColumns(extColInfo.ExternalColumn, extColInfo.ExtensionColumnName, extColInfo.WriteBack, "true", string.Empty);
                }

                // Groups extension columns into LinkData entries. Each write-back column gets its
                // own group, while columns without write-back share a group with an existing
                // non-write-back group of the same sync mode. Example: A (no write-back, mode M1),
                // B (write-back, M1), C (no write-back, M1), D (no write-back, M2) yield "Id-0"
                // {A, C}, "Id-1" {B} and "Id-2" {D}; ind is post-incremented, so numbering starts
                // at 0.
                int ind = 0;
                foreach (ExtensionColumnInfo extColInfo in linkConfig.ExtensionColumns)
                {
                    LinkData linkData = null;

                    if (!extColInfo.WriteBack)
                    {
                        foreach (LinkData data in _links)
                        {
                            // Only reached for non-write-back columns, so the WriteBackOption
                            // check matches only groups whose write-back flag is false.
                            if ((data.SyncMode == extColInfo.SyncMode) && (data.WriteBackOption == extColInfo.WriteBack))
                            {
                                linkData = data;
                                break;
                            }
                        }
                    }

                    if (linkData == null)
                    {
                        linkData = new LinkData(LinkConfig.Id + "-" + ind++, extColInfo.SyncMode, extColInfo.WriteBack);
                        _links.Add(linkData);
                    }

                    linkData.AddExtensionColumn(extColInfo);
                }

                // This loop covers every group in this instance's list. Each group becomes one
                // extension link that shares the same association columns and carries only its own
                // extension columns.
                foreach (LinkData linkData in _links)
                {
                    // Rebuilt for each group: every extension link carries the same class-column
                    // to external-column association, taken from the linked columns.
                    Dictionary<string, string> associationInfo = new Dictionary<string, string>();
                    Dictionary<string, string> extInformation = new Dictionary<string, string>();

                    foreach (LinkedColumnInfo col in linkConfig.LinkedColumns)
                    {
                        // Dictionary.Add throws on a duplicate class column; the exception reaches
                        // the outer catch, which cleans up and rethrows.
                        associationInfo.Add(col.ClassColumn, col.ExternalColumn);
                    }

                    Dictionary<string, SyncMode> syncModeInfo = new Dictionary<string, SyncMode>();

                    foreach (ExtensionColumnInfo col in linkData.ExtensionColumns)
                    {
                        // The alias, when set, is the key in both maps, and the external column
                        // name is the fallback; two columns resolving to the same key make Add
                        // throw.
                        string extColumnName = string.IsNullOrEmpty(col.Alias) ? col.ExternalColumn : col.Alias;
                        extInformation.Add(extColumnName, col.ExternalColumn);
                        syncModeInfo.Add(extColumnName, col.SyncMode);
                    }

                    // A link already registered under this name is removed first, so re-creating a
                    // link with the same configuration replaces it instead of adding a second one.
                    if (extLinksMng.IsExternalExtensionLinkDefined(linkData.Name))
                    {
                        extLinksMng.RemoveExternalExtensionLink(linkData.Name);
                    }

                    ExtensionLinkInfo extLink = new ExtensionLinkInfo(linkHandler.Name, linkData.Name, 
                        linkConfig.DataSource.DataSourceFileNameInternal, linkConfig.ClassName, linkConfig.ClassType,
                        linkConfig.DataSource.ExternalTableName, associationInfo, extInformation, 
                        linkData.WriteBackOption, PathVariablesUtilities.PathVariables, linkConfig.InternalFileName, linkConfig.Id, syncModeInfo);
                    extLinksMng.AddExternalExtensionLink(extLink);
                }

                // When the setting is on, external data is reloaded and every object of the class
                // gets all its extension properties filled before the link reports success.
                if (Manager.Instance.Settings.OthersSettings.UpdateLinkConfigurationsOnProjectLoad)
                {
                    UpdateClassData(true, null);
                }

                // Success is reported only after every previous step has completed without an
                // exception.
                _status.Status = PluginUtils.PlantLink.Status.Success;

            }
            catch (Exception ex)
            {
                // On any failure the error is logged and recorded in the status. CleanUp removes
                // the links registered so far and releases the data source, then the exception is
                // rethrown to the caller.
                Log.Error("[ExtensionClassLink]" + _linkConfig.Name, ex);

                _status.Error = ex;

                CleanUp();

                throw;
            }
        }


        /// <summary>
        /// Raised at the end of every successful UpdateInternal with null event arguments.
        /// </summary>
        public event EventHandler ExtensionColumnsUpdated;

        #region Overriden base class methodss

        /// <summary>
        /// Gets external data view.
        /// </summary>
        /// <returns></returns>
        public override DataView ExternalDataView
        {
            get
            {
                // Null when there is no selector, i.e. for a disabled or cleaned-up link.
                if(_externalDataSelector != null)
                    return _externalDataSelector.GetExternalDataView();
                return null;
            }
        }


        /// <summary>
        /// Persists edits pending in the selector, such as write-back values set by the change
        /// handler, to the external source; failures are logged and wrapped in a PDMException
        /// naming the link.
        /// </summary>
        public override void AcceptChanges()
        {
            try
            {
                _externalDataSelector.SaveExternalDataChanges();
            }
            catch(Exception ex)
            {
                Log.Error("[AcceptChanges]: " + _linkConfig.Name, ex);
                throw new PDMException(string.Format("Error while saving data to external database by link configuration: {0}", LinkConfig.Name), ex);
            }
        }

        /// <summary>
        /// Checks whether external data source has unspecified changes made.
        /// </summary>
        /// <returns></returns>
        public override bool HasChanges()
        {
            try
            {
                // A link without a selector reports no changes.
                return _externalDataSelector != null && _externalDataSelector.HasChanges();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Update linked plant objects with newest external data.
        /// </summary>
        public override void UpdateLink()
        {
            try
            {
                // Does nothing after disposal; otherwise refreshes all extension links, reloads
                // external data and updates every object of the class.
                if (IsDisposed) return;

                UpdateInternal(null, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Update plant object with newest external data.
        /// </summary>
        /// <param name="poi"></param>
        public override void UpdateLink(PlantObjectId poi)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                // Avoiding creation of unnecessary change actions.
                UpdatePlantObject(poi, null);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Retrieves value indicating whether all matching data in external datasource is not empty.
        /// Returns false if no matching data is found.
        /// </summary>
        /// <param name="objId"></param>
        /// <returns></returns>
        public override bool AreAllLinkedValuesPresent(PlantObjectId objId)
        {
            // Default false: a link without a selector reports that values are not present.
            bool result = false;
            try
            {
                if (_externalDataSelector != null)
                {
                    // The accessor reads only the linked (association) class columns of the
                    // object.
                    IPropertyAccessor propertyAccessor = new ObjectPropertyAccessor(objId, LinkedClassColumns, _prjPartMng.ChangesManager);
                    result = _externalDataSelector.AreAllLinkedValuesPresent(propertyAccessor);
                }

                return result;
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Retrieves value indicating whether all matching data in external datasource is not empty.
        /// Returns false if no matching data is found.
        /// </summary>
        /// <param name="objId"></param>
        /// <param name="emptyLinkedClassProperties"> </param>
        /// <param name="usePropertiesDisplayNames"></param>
        /// <returns></returns>
        public override bool AreAllLinkedValuesPresent(PlantObjectId objId, out List<string> emptyLinkedClassProperties, bool usePropertiesDisplayNames)
        {
            emptyLinkedClassProperties = null;
            
            // It is assumed, that classes without link definitions can be considered as full.
            bool result = true;
            // Replaces the null set above, so callers always receive a list, even when there is no
            // selector.
            emptyLinkedClassProperties = new List<string>();
            try
            {
                if (_externalDataSelector != null)
                {
                    IPropertyAccessor propertyAccessor = new ObjectPropertyAccessor(objId, LinkedClassColumns, _prjPartMng.ChangesManager);

                    // The selector receives the list by reference and may replace it, hence the
                    // null check that follows.
                    result = _externalDataSelector.AreAllLinkedValuesPresent(propertyAccessor, ref emptyLinkedClassProperties);

                    if (usePropertiesDisplayNames && emptyLinkedClassProperties != null && emptyLinkedClassProperties.Count > 0)
                    {
                        // Names are replaced in place with display names of the configured class,
                        // so the list keeps its order and count.
                        for (int i = 0; i < emptyLinkedClassProperties.Count; i++)
                        {
                            emptyLinkedClassProperties[i] = GetClassPropertyDisplayName(LinkConfig.ClassName, emptyLinkedClassProperties[i]);
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Retrieves value indicating whether all linked columns have empty value.
        /// </summary>
        /// <param name="objId"></param>
        /// <returns></returns>
        public override bool AreAllLinkedValuesEmpty(PlantObjectId objId)
        {
            // Default true: with no selector the linked values are reported as all empty.
            bool result = true;
            try
            {
                if (_externalDataSelector != null)
                {
                    IPropertyAccessor propertyAccessor = new ObjectPropertyAccessor(objId, LinkedClassColumns, _prjPartMng.ChangesManager);
                    result = _externalDataSelector.AreAllLinkedValuesEmpty(propertyAccessor);
                }

                return result;
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Copies the external row's values of the linked columns into the object's class
        /// properties, as a single batch with source User. This happens only when the link uses
        /// only simple equality operators. Each value is converted with the target property's type.
        /// A missing external column makes the DataRow indexer throw, which is logged and rethrown.
        /// </summary>
        public override void ImportValues(PlantObjectId objId, DataRow externalRow)
        {
            try
            {
                // Without a project part manager there is nowhere to write, so the call does
                // nothing.
                if (_prjPartMng == null)
                {
                    return;
                }

                if (LinkConfig.IsUsingOnlySimpleEqualOperator)
                {
                    List<ObjectPropertyChangeData> changes = new List<ObjectPropertyChangeData>();
                    foreach (LinkedColumnInfo linkInfo in LinkConfig.LinkedColumns)
                    {
                        string externalValue = FenroNor.PlantToolsCommon.Utils.ExternalValueToString(externalRow[linkInfo.ExternalColumn], GetClassPropertyType(linkInfo.ClassColumn));
                        ObjectPropertyChangeData propertyChange = new ObjectPropertyChangeData(
                            objId, linkInfo.ClassColumn, externalValue, ChangeSource.User);

                        changes.Add(propertyChange);
                    }

                    if (changes.Count > 0)
                    {
                        // Submitted only when at least one change was built, i.e. when the
                        // configuration has linked columns.
                        _prjPartMng.ChangesManager.SetNewDataBatch(changes, PlantObjectId.Null);
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets data row mapped from external data table that corresponds to linked object's properties/
        /// </summary>
        /// <param name="objId"></param>
        /// <returns></returns>
        public override DataRow GetMappedDataRow(PlantObjectId objId)
        {
            DataRow externalRow = null;
            try
            {
                if (_externalDataSelector != null)
                {
                    // Unlike the presence checks, this accessor covers all class columns of the
                    // link, not only the linked ones.
                    IPropertyAccessor propertyAccessor = new ObjectPropertyAccessor(objId, AllClassColumns, _prjPartMng.ChangesManager);
                    externalRow = _externalDataSelector.GetMappedDataRow(propertyAccessor);
                }

                return externalRow;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets data row mapped from external data table that corresponds to linked object's properties/
        /// </summary>
        /// <param name="objId"></param>
        /// <param name="propertyAccessor"></param>
        /// <returns></returns>
        public override DataRow GetMappedDataRow(PlantObjectId objId, IPropertyAccessor propertyAccessor)
        {
            DataRow externalRow = null;
            try
            {
                if (_externalDataSelector != null)
                {
                    // A null accessor is replaced by one built from the object over all class
                    // columns, so both overloads give the same result in that case.
                    if (propertyAccessor == null)
                    {
                        IPropertyAccessor linkPropertyAccessor = new ObjectPropertyAccessor(objId, AllClassColumns, _prjPartMng.ChangesManager);
                        externalRow = _externalDataSelector.GetMappedDataRow(linkPropertyAccessor);
                    }
                    else
                    {
                        externalRow = _externalDataSelector.GetMappedDataRow(propertyAccessor);
                    }
                }

                return externalRow;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns value indicationg whether given sync mode is used by any of extension colmun data mapping.
        /// </summary>
        /// <param name="syncMode"></param>
        /// <returns></returns>
        public override bool IsSyncModeUsed(SyncMode syncMode)
        {
            try
            {
                // Reads the configured extension columns rather than the LinkData groups, so the
                // result does not depend on how columns were grouped.
                foreach(ExtensionColumnInfo columnInfo in _linkConfig.ExtensionColumns)
                {
                    if (columnInfo.SyncMode == syncMode)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        public override DataView GetExternalDataView(PlantObjectId objId, bool includeEmptyValuesInFilter)
        {
            DataView dataView = null;
            try
            {
                if (_externalDataSelector != null)
                {
                    // This accessor is built without a column list, unlike the ones used elsewhere
                    // in this class.
                    IPropertyAccessor accessor = new ObjectPropertyAccessor(objId, _prjPartMng.ChangesManager);
                    if (accessor != null)
                    {
                        dataView = _externalDataSelector.GetExternalDataView(accessor, includeEmptyValuesInFilter);
                    }
                }

                return dataView;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Disposal releases this link's resources through CleanUp; exceptions escaping it
                // are logged and rethrown.
                CleanUp();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Blocking of data transfer from link configuration to PDM.
        /// </summary>
        private void CleanUp()
        {  
            // Releases resources in order: registered extension links, then the selector, then the
            // data source registration. Each reference is nulled and the link list cleared, so a
            // second call finds nothing left to release. Exceptions are only logged, so when
            // called from the constructor's catch block the original exception is the one
            // rethrown.
            try
            {
                // Every extension link registered from this instance's list is removed, then the
                // list is cleared.
                foreach (LinkData data in _links)
                {
                    _prjPartMng.Database.ExternalLinksManager.RemoveExternalExtensionLink(data.Name);
                }
                _links.Clear();

                if (_externalDataSelector != null)
                {
                    _externalDataSelector.Dispose();
                    _externalDataSelector = null;
                }

                if (_extDataSource != null)
                {
                    _linkHandler.LinkConfigurationsManager.UnregisterUserFromExternalDataSource(this, LinkConfig.DataSource.DataSourceFileNameInternal);
                    _extDataSource = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error("[CleanUp]" + _linkConfig.Name, ex);
            }
        }

        /// <summary>
        /// Helper method to update class link data with optionally reloading data table from external source and optionally updating only selected columns.
        /// </summary>
        /// <param name="syncMode">Sync mode to reflect to PDM. If ommited, applies for all sync modes.</param>
        /// <param name="reloadExternalData"></param>
        private void UpdateInternal(SyncMode? syncMode, bool reloadExternalData)
        {
            // With a sync mode, refreshes only the extension links of that mode and updates only
            // the class properties mapped with that mode. Without one, every link and property is
            // refreshed. Example: with groups Id-0 (M1) and Id-2 (M2), passing M1 refreshes Id-0
            // and updates only the M1 columns. The update event is raised afterwards.
            try
            {
                if (syncMode != null)
                {
                    foreach (LinkData data in _links)
                    {
                        if (data.SyncMode == syncMode.Value)
                        {
                            _prjPartMng.Database.ExternalLinksManager.RefreshExternalExtensionLink(data.Name);
                        }
                    }
                    UpdateClassData(reloadExternalData, GetClassColumnsWithSyncMode(syncMode.Value));
                }
                else
                {
                    foreach (LinkData data in _links)
                    {
                        _prjPartMng.Database.ExternalLinksManager.RefreshExternalExtensionLink(data.Name);
                    }
                    UpdateClassData(reloadExternalData, null);
                }

                if (ExtensionColumnsUpdated != null)
                {
                    ExtensionColumnsUpdated(this, null);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Updates value in external linked data row with new data.
        /// </summary>
        /// <param name="objId"></param>
        /// <param name="columnName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool UpdateExternalColumnValue(PlantObjectId objId, string columnName, object value)
        {
            try
            {
                // The accessor is built from the object and locates the external row through the
                // changes manager.
                ObjectPropertyAccessor propertyAccessor = new ObjectPropertyAccessor(objId, _prjPartMng.ChangesManager);

                // The same value is passed for both value arguments; the selector's boolean result
                // is returned unchanged.
                return _externalDataSelector.SetExternalColumnValue(
                                                propertyAccessor,
                                                columnName,
                                                value,
                                                value);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Updates plant database from external data source.
        /// Optionally can reload data in external table and filter updated propereties by selecting only chosen ones.
        /// </summary>
        /// <param name="propertiesToUpdate">If null/empty all object properties are updated, otherwise only properties contains in this collection.</param>
        /// <param name="reloadExternalData">
        /// If reload external data is ommited, only updates changed in external source are not reflected.
        /// It also causes to have no affect on newly created objects.
        /// </param>
        private void UpdateClassData(bool reloadExternalData, StringCollection propertiesToUpdate)
        {
            try
            {
                // Set before reloading so any data change event raised during the reload or the
                // property updates is ignored by the handler.
                _updatingInternal = true;

                if (reloadExternalData)
                {
                    _externalDataSelector.ReloadData();
                }

                // Every object of the configured class is matched and filled one by one; each
                // object with differences produces its own change batch.
                List<PlantObjectId> objectIds = _prjPartMng.Database.GetObjectsOfClassType(_linkConfig.ClassName);

                foreach (PlantObjectId id in objectIds)
                {
                    DataRow extRow = SelectCorrespondingExternalRow(id);

                    FillPlantObjectProperties(id, extRow, propertiesToUpdate);
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                _updatingInternal = false;
            }
        }

        /// <summary>
        /// Update plant object with possibility to update only selected values.
        /// </summary>
        /// <param name="objId"></param>
        /// <param name="propertiesToUpdate">Properties to reflect from external data source. If null/empty, update all.</param>
        private void UpdatePlantObject(PlantObjectId objId, StringCollection propertiesToUpdate)
        {
            try
            {
                DataRow extRow = SelectCorrespondingExternalRow(objId);

                FillPlantObjectProperties(objId, extRow, propertiesToUpdate);
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Helper method to fill plant object with values with possibility to update only selected properties.
        /// </summary>
        /// <param name="objId"></param>
        /// <param name="extRow"></param>
        /// <param name="propertiesToUpdate"></param>
        /// <returns></returns>
        private bool FillPlantObjectProperties(PlantObjectId objId, DataRow extRow, StringCollection propertiesToUpdate)
        {
            try
            {
                // True only for a non-null, non-empty filter; then only the listed extension
                // column names are processed, while null or empty processes every extension
                // column. Example: filter {"X"} with extension columns X and Y touches only X.
                bool noSpecifiedPropertiesToUpdate = (propertiesToUpdate != null) && (propertiesToUpdate.Count > 0);

                List<ObjectPropertyChangeData> changes = new List<ObjectPropertyChangeData>();

                foreach (ExtensionColumnInfo extColInfo in _linkConfig.ExtensionColumns)
                {
                    string classPropertyName = extColInfo.ExtensionColumnName;

                    if (!noSpecifiedPropertiesToUpdate || propertiesToUpdate.Contains(classPropertyName))
                    {
                        object newValue;
                        // An object with no matching external row gets DBNull, which goes through
                        // the same conversion as any other external value.
                        if (extRow != null)
                        {
                            newValue = extRow[extColInfo.ExternalColumn];
                        }
                        else
                        {
                            newValue = DBNull.Value;
                        }

                        string oldValue = null;

                        // The current value is compared as a string; a null property stays null
                        // for the comparison.
                        object oldObject = _prjPartMng.ChangesManager.GetObjectProperty(objId, classPropertyName);
                        if (oldObject != null)
                        {
                            oldValue = oldObject.ToString();
                        }

                        // The external value is converted to a string using the property's cached
                        // data type before comparing.
                        string newStrValue = FenroNor.PlantToolsCommon.Utils.ExternalValueToString(newValue, GetClassPropertyType(classPropertyName));

                        // Only values that differ produce a change, tagged with source
                        // ExtensionLink, so unchanged properties create no change actions.
                        if (!FenroNor.PlantToolsCommon.Utils.AreEqual(oldValue, newStrValue))
                        {
                            ObjectPropertyChangeData propertyChange = new ObjectPropertyChangeData(
                                objId, classPropertyName, newStrValue, ChangeSource.ExtensionLink);

                            changes.Add(propertyChange);
                        }
                    }
                }

                // Returns true only when a batch was actually submitted.
                if (changes.Count > 0)
                {
                    _prjPartMng.ChangesManager.SetNewDataBatch(changes, PlantObjectId.Null);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Helper method to get external row corresponding to provided linked plant object.
        /// </summary>
        /// <param name="objId"></param>
        /// <returns></returns>
        private DataRow SelectCorrespondingExternalRow(PlantObjectId objId)
        {
            DataRow extRow = null;
            try
            {
                // Matching uses only the linked class columns of the object.
                ObjectPropertyAccessor propertyAccessor = new ObjectPropertyAccessor(objId, LinkedClassColumns, _prjPartMng.ChangesManager);

                DataRow[] extRows = _externalDataSelector.GetMatchingExternalRows(propertyAccessor, true);
                if (extRows != null && extRows.Length > 0)
                {
                    // When several external rows match, the last one returned by the selector is
                    // used; no match gives null.
                    extRow = extRows[extRows.Length - 1];
                }

                return extRow;
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Helper method to get class column names corresponding to provided sync mode.
        /// </summary>
        /// <param name="syncMode"></param>
        /// <returns></returns>
        private StringCollection GetClassColumnsWithSyncMode(SyncMode syncMode)
        {
            // Collects the extension column names whose configured sync mode equals the given one,
            // for use as the filter of UpdateClassData.
            StringCollection propertiesToUpdate = new StringCollection();

            try
            {
                foreach (ExtensionColumnInfo extColInfo in _linkConfig.ExtensionColumns)
                {
                    if (extColInfo.SyncMode == syncMode)
                    {
                        propertiesToUpdate.Add(extColInfo.ExtensionColumnName);
                    }
                }

                return propertiesToUpdate;
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Reacts to edits of objects of the linked class. An edit proposal on a linked
        /// (association) property re-reads the matching external row and refills that object's
        /// extension properties. An accepted edit on a write-back property writes the new value
        /// into the external row, which stays pending until AcceptChanges. It does nothing after
        /// disposal or while an internal update runs.
        /// </summary>
        private void OnChangesManager_DataChangesEvent(object sender, PlantObjectChangesEventArgs e)
        {
            try
            {
                if (IsDisposed) return;

                if (_updatingInternal) return;

                foreach (PlantObjectChangeInfo changeInfo in e.Changes)
                {
                    // Check only relevant objects: belonging to class this link works with.
                    if (changeInfo.ObjClassDefinition.IsKindOf(_linkConfig.ClassName))
                    {
                        if (changeInfo.ChangeType == ChangeType.EditProposal)
                        {
                            PlantObjectEditProposalInfo editProposalInfo = changeInfo as PlantObjectEditProposalInfo;
                            if (editProposalInfo != null)
                            {
                                if (IsClassColumnLinked(editProposalInfo.PropertyName))
                                {
                                    // Errors for a single change are logged and swallowed, so the
                                    // remaining changes in the event are still processed.
                                    try
                                    {
                                        // Avoiding creation of unnecessary change actions.
                                        UpdatePlantObject(editProposalInfo.PlantObjectId, null);
                                    }
                                    catch (Exception ex1)
                                    {
                                        Log.Error("[OnChangesManager_DataChangesEvent]" + _linkConfig.Name, ex1);
                                    }
                                }
                            }
                        }
                        else if (changeInfo.ChangeType == ChangeType.EditAccepted)
                        {
                            PlantObjectEditAcceptedInfo editAcceptedInfo = changeInfo as PlantObjectEditAcceptedInfo;
                            if (editAcceptedInfo != null)
                            {
                                if (IsWriteBackColumn(editAcceptedInfo.PropertyName))
                                {
                                    try
                                    {
                                        // The value is read back from the changes manager after
                                        // acceptance, so the external row receives the property's
                                        // current value.
                                        object newValue = _prjPartMng.ChangesManager.GetObjectProperty(editAcceptedInfo.PlantObjectId, editAcceptedInfo.PropertyName);

                                        UpdateExternalColumnValue(editAcceptedInfo.PlantObjectId, editAcceptedInfo.PropertyName, newValue);
                                    }
                                    catch (Exception ex1)
                                    {
                                        Log.Error("[OnChangesManager_DataChangesEvent]" + _linkConfig.Name, ex1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion
    }
}

/*
 * Wraps one link configuration: it finds the configuration in the shared settings collection,
 * builds a class-link object that matches its link type, and passes queries and updates on to that
 * object. The constructor calls LoadLinkConfig. That method resolves the configuration, stops
 * early if the link is disabled, finds the project part and its database, loads per-user settings
 * and creates and validates the class link. Most public members delegate to _classLink and return
 * a fixed default when it is null. Dispose and ReloadLinkConfig both go through CleanUp. CleanUp
 * detaches and disposes the class link, saves the user settings, clears LinkConfig and marks the
 * fallback status Disabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PluginUtils.PlantLink;
using FenroNor.PlantToolLogger;
using FenroNor.PlantLinkCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantProjectConfig.Configs.Enums;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

namespace FenroNor.PlantLink
{
    internal class LinkConfigHandler : ILinkConfigurationHandler, IDisposable
    {
        private static log4net.ILog Log => LogHelper.Log();
        /// <summary>
        /// Fallback status, reported only while no class link exists. LoadLinkConfig replaces it
        /// with a fresh instance and CleanUp sets it to Disabled.
        /// </summary>
        private DataLinkStatus _status = new DataLinkStatus();

        /// <summary>
        /// Stays null when loading failed, the link is disabled, or the link type matches none of
        /// the handled types, so every delegating member checks it first.
        /// </summary>
        private ClassLink _classLink = null;

        /// <summary>
        /// LinkConfig is assigned before LoadLinkConfig runs, because loading uses a non-null
        /// LinkConfig as it is. A null linkConfig throws here when FileName is read.
        /// </summary>
        public LinkConfigHandler(ProjectLinksManager prjLinksMng, LinkConfiguration linkConfig)
        {
            LinkConfig = linkConfig;
            LinkConfigFileName = linkConfig.FileName;
            ProjectLinksManager = prjLinksMng;

            LoadLinkConfig();
        }

        public void Dispose()
        {
            CleanUp();
        }

        public string LinkConfigFileName { get; set; }

        /// <summary>
        /// Falls back to the file name without its extension, then to the raw file name. For
        /// example, "Pumps.xml" gives "Pumps". After CleanUp, LinkConfig is null, so the fallback
        /// applies.
        /// </summary>
        public string Name
        {
            get
            {
                if (LinkConfig != null) return LinkConfig.Name;

                try
                {
                    var name = Path.GetFileNameWithoutExtension(LinkConfigFileName);
                    if (!string.IsNullOrEmpty(name)) return name;
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so the raw LinkConfigFileName is
                    // returned instead.
                    Log.Warn("[Name] - caught away exception", ex);
                }
                return LinkConfigFileName;
            }
        }

        /// <summary>
        /// A live class link reports its own status; otherwise the handler's fallback status is
        /// used.
        /// </summary>
        public DataLinkStatus LinkStatus => _classLink?.LinkStatus ?? _status;

        public string ClassName => LinkConfig?.ClassName;

        public ClassType? LinkConfigClassType => LinkConfig?.ClassType;

        /// <summary>
        /// This and the next column members return null when there is no class link, so callers
        /// must handle null.
        /// </summary>
        public StringCollection AllExternalColumns => _classLink?.UsedExternalColumns;

        public StringCollection AllClassColumns => _classLink?.UsedClassColumns;

        public StringCollection LinkedExternalColumns => _classLink?.LinkedExternalColumns;

        public StringCollection LinkedClassColumns => _classLink?.LinkedClassColumns;

        public Dictionary<string, string> LinkedColumns => _classLink?.LinkedColumns;

        public LinkConfiguration LinkConfig { get; set; }
        public LinkConfigUserSettings UserSettings { get; private set; }

        public event EventHandler<ObjecRowIdEventArg> ObjectLinkedPropertiesValueChanged;

        public bool IsAcadPropertiesLink => _classLink is AcadPropertiesClassLink;
        /// <summary>
        /// A missing configuration counts as using only the simple equal operator.
        /// </summary>
        public bool IsUsingOnlySimpleEqualOperator => LinkConfig == null || LinkConfig.IsUsingOnlySimpleEqualOperator;

        /// <summary>
        /// A missing configuration is treated as a Source link.
        /// </summary>
        public LinkConfigType LinkType => LinkConfig?.LinkType ?? LinkConfigType.Source;

        /// <summary>
        /// The null-conditional operator covers the whole chain, so a null LinkConfig gives null,
        /// but a null DataSource would throw.
        /// </summary>
        public string DataSourceFileName => LinkConfig?.DataSource.DataSourceFileNameInternal;

        public string ExternalTableName => LinkConfig?.DataSource.ExternalTableName;

        public ProjectLinksManager ProjectLinksManager { get; }

        public void Initialize()
        {

        }

        /// <summary>
        /// CleanUp clears LinkConfig, so LoadLinkConfig looks it up again by file name before it
        /// applies any override class type.
        /// </summary>
        public void ReloadLinkConfig(ClassType overrideClassType = ClassType.None)
        {
            CleanUp();

            LoadLinkConfig(overrideClassType);
        }

        public bool IsClassPropertyLinked(string propName)
        {
            return _classLink != null && _classLink.LinkedClassColumns.Contains(propName);
        }

        public bool IsClassPropertyMapped(string property)
        {
            return _classLink != null && _classLink.IsClassColumnMapped(property);
        }

        /// <summary>
        /// Values are imported only into objects that are valid and placed; the call does nothing
        /// otherwise.
        /// </summary>
        public void ImportValues(PlantObjectId objId, DataRow selectedExternalRow)
        {
            if (_classLink == null)
                return;

            // objId should be valid and placed...
            if (objId.IsValid && objId.IsPlaced)
                _classLink.ImportValues(objId, selectedExternalRow);
        }

        /// <summary>
        /// Only acad-properties links handle per-row object updates; other link types ignore the
        /// call.
        /// </summary>
        public void UpdateObject(int rowId, bool isP3D)
        {
            if (_classLink is AcadPropertiesClassLink cl)
                cl.UpdateObject(rowId, isP3D);
        }

        public DataView GetExternalDataView()
        {
            return _classLink?.GetExternalDataView();
        }
        
        /// <summary>
        /// The object's RowId is narrowed to int for the class link.
        /// </summary>
        public DataView GetExternalDataView(PlantObjectId objId, bool includeEmptyValuesInFilter)
        {
            return _classLink?.GetExternalDataView((int)objId.RowId, includeEmptyValuesInFilter);
        }

        public bool AreAllLinkedValuesPresent(PlantObjectId objId)
        {
            return _classLink != null && _classLink.AreAllLinkedValuesPresent(objId);
        }

        /// <summary>
        /// With no class link, the result is true and the list is empty.
        /// </summary>
        public bool AreAllLinkedValuesPresent(PlantObjectId objId, out List<string> emptyLinkedClassProperties, bool usePropertiesDisplayNames)
        {
            if (_classLink != null)
                return _classLink.AreAllLinkedValuesPresent(objId, out emptyLinkedClassProperties, usePropertiesDisplayNames);
            emptyLinkedClassProperties = new List<string>();
            return true;
        }

        /// <summary>
        /// With no class link, every linked value counts as empty.
        /// </summary>
        public bool AreAllLinkedValuesEmpty(PlantObjectId objId)
        {
            return _classLink == null || _classLink.AreAllLinkedValuesEmpty(objId);
        }

        public DataRow GetMappedDataRow(PlantObjectId objId)
        {
            if (_classLink == null)
                return null;

            if (!objId.IsValid)
                return null;

           return _classLink.GetMappedDataRow(objId);
        }
        
        public DataRow GetMappedDataRow(PlantObjectId objId, IPropertyAccessor propertyAccessor)
        {
            if (_classLink == null)
                return null;

            if (!objId.IsValid)
                return null;

            return _classLink.GetMappedDataRow(objId, propertyAccessor);
        }

        public bool IsSyncModeUsed(SyncMode syncMode)
        {
            return _classLink != null && _classLink.IsSyncModeUsed(syncMode);
        }

        public override string ToString()
        {
            return Name;
        }

        public void UpdateLink()
        {
            _classLink?.UpdateLink();
        }

        public void UpdateLink(int rowId)
        {
            _classLink?.UpdateLink(rowId);
        }

        public void UpdateLinkInDrawing(Document doc, bool isMultiDwgPropUpdate = false)
        {
            _classLink?.UpdateLinkInDrawing(doc, isMultiDwgPropUpdate);
        }

        internal void UpdateLinkOnDrawingSave(Document doc)
        {
            _classLink?.UpdateLinkOnDrawingSave(doc);
        }

        /// <summary>
        /// The handler unsubscribes before disposing so the old link no longer raises events. User
        /// settings are saved only while LinkConfig still exists, because the file name comes from
        /// LinkConfig.Id.
        /// </summary>
        private void CleanUp()
        {
            if (_classLink != null)
            {
                if (_classLink is AcadPropertiesClassLink)
                {
                    _classLink.ObjectLinkedPropertiesValueChanged -= OnClassLink_ObjectLinkedPropertiesValueChanged;
                }

                _classLink.Dispose();
                _classLink = null;
            }

            if (UserSettings != null)
            {
                if (LinkConfig != null)
                {
                    try
                    {
                        var settingsName = AssembleLinkConfigUserSettingsFileName(LinkConfig.Id);
                        this.UserSettings.ToXml(settingsName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[CleanUp] - caught away exception", ex);
                    }
                }
                UserSettings = null;
            }

            // Clearing this makes the next LoadLinkConfig resolve the configuration from the
            // collection again.
            LinkConfig = null;

            _status.Status = Status.Disabled;
        }

        private void RaiseObjectLinkedPropertiesValueChanged(int rowId, bool isP3D)
        {
            ObjectLinkedPropertiesValueChanged?.Invoke(this, new ObjecRowIdEventArg(rowId, isP3D));
        }

        /// <summary>
        /// Builds the per-user settings path: for example, id "abc" becomes "abc.lcfs" in the
        /// current project's user settings folder.
        /// </summary>
        private static string AssembleLinkConfigUserSettingsFileName(string id)
        {
            return Path.Combine(Manager.GetCurrentProjectUserSettingsPath(), id + ".lcfs");
        }

        /// <summary>
        /// Maps PID, P3D and ORTHO to their project parts; any other type throws. The `as` cast
        /// gives null when a part is not a ProjectPartManager, and callers turn that null into a
        /// PLException.
        /// </summary>
        private ProjectPartManager GetProjectPartForClassType(ClassType classType)
        {
            ProjectPartManager prjPartManager;
            switch (classType)
            {
                case ClassType.PID:
                    prjPartManager = this.ProjectLinksManager.ProjectManager.PnIdProjectPart as ProjectPartManager;
                    break;
                case ClassType.P3D:
                    prjPartManager = this.ProjectLinksManager.ProjectManager.PipingProjectPart as ProjectPartManager;
                    break;
                case ClassType.ORTHO:
                    prjPartManager = this.ProjectLinksManager.ProjectManager.OrthoProjectPart as ProjectPartManager;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(classType));
            }
            return prjPartManager;
        }

        /// <summary>
        /// Every exception in this method ends up in _status.Error, not with the caller.
        /// </summary>
        private void LoadLinkConfig(ClassType overrideClassType = ClassType.None)
        {
            try
            {
                // A fresh status keeps an earlier Disabled or Error result from carrying over.
                _status = new DataLinkStatus();

                var cc = SettingsManager.Instance.LinkConfigurationCollection;
                // The collection is keyed by file name only, without its directory.
                var ss = Path.GetFileName(LinkConfigFileName);
                if (LinkConfig == null)
                    LinkConfig = cc[ss];

                if (LinkConfig == null)
                {
                    // An unknown configuration is added by its full path and then looked up again.
                    // If it is still missing, the next member access throws and is recorded as an
                    // error.
                    cc.Add(LinkConfigFileName);
                    LinkConfig = cc[ss];
                }

                if (overrideClassType != ClassType.None)
                {
                    LinkConfig.OverRideClassTypeOnly(overrideClassType);
                }

                // P3D configurations are disabled when Manager.IsP3DAutoCAD returns false. This
                // early return, like the LinkDisabled one, leaves _classLink null and loads no
                // user settings.
                if (!Manager.IsP3DAutoCAD() && LinkConfig.ClassType == ClassType.P3D)
                {
                    _status.Status = Status.Disabled;
                    return;
                }

                if (LinkConfig.LinkDisabled)
                {
                    _status.Status = Status.Disabled;
                    return;
                }

                // These checks throw PLException, which the outer catch records as the status
                // error.
                var prjPartManager = GetProjectPartForClassType(LinkConfig.ClassType);
                if (prjPartManager == null)
                    throw new PLException("Invalid project part");

                var dlm = prjPartManager.DataLinksManager;
                if (dlm == null)
                    throw new PLException("Invalid project DataLinksManager");

                var db = dlm.GetPnPDatabase();
                if (db == null)
                    throw new PLException("Invalid project database");

                // Trouble with the settings file is logged but does not stop loading. If
                // FromXmlFile throws, UserSettings stays null instead of getting a new empty
                // instance.
                try
                {
                    var settingsName = AssembleLinkConfigUserSettingsFileName(LinkConfig.Id);
                    if (File.Exists(settingsName))
                    {
                        UserSettings = LinkConfigUserSettings.FromXmlFile(settingsName);
                    }
                    if (UserSettings == null)
                        UserSettings = new LinkConfigUserSettings();
                }
                catch (Exception ex)
                {
                    Log.Error("[LoadLinkConfig]" + LinkConfig.Name + " settings error", ex);
                }

                // A link type outside these branches leaves _classLink null, yet the status below
                // is still set to Success.
                if (LinkConfig.LinkType == LinkConfigType.Extension)
                {
                    _classLink = new ExtensionClassLink(this, LinkConfig, prjPartManager);
                }
                // A drawing properties link is a source link of the drawings class (PnPDrawings).
                else if (LinkConfig.LinkType == LinkConfigType.Source || LinkConfig.LinkType == LinkConfigType.DrawingProperties)
                {
                    _classLink = new SourceClassLink(this, LinkConfig, prjPartManager);
                }
                // acad properties
                else if (LinkConfig.LinkType == LinkConfigType.AcadProperties)
                {
                    _classLink = new AcadPropertiesClassLink(this, LinkConfig, prjPartManager);
                    _classLink.ObjectLinkedPropertiesValueChanged += OnClassLink_ObjectLinkedPropertiesValueChanged;
                }

                // Success is set before Validate runs, so an exception from validation is stored
                // in _status.Error after this assignment.
                _status.Status = Status.Success;
                
                Validate();
            }
            catch (Exception ex)
            {
                _status.Error = ex;
            }
        }

        /// <summary>
        /// When called directly, this repeats the project-part, DataLinksManager and database
        /// lookups, and its exceptions go to the caller. With no class link it does nothing.
        /// </summary>
        public void Validate()
        {
            if (_classLink != null)
            {
                var prjPartManager = GetProjectPartForClassType(LinkConfig.ClassType);
                if (prjPartManager == null)
                    throw new PLException("Invalid project part");

                var dlm = prjPartManager.DataLinksManager;
                if (dlm == null)
                    throw new PLException("Invalid project DataLinksManager");

                var db = dlm.GetPnPDatabase();
                if (db == null)
                    throw new PLException("Invalid project database");

                _classLink.ValidateLinkConfig(db, _classLink.ExtDataSource);
            }
        }

        /// <summary>
        /// Re-raises the class link's event with the same row id and flag, with this handler as the
        /// sender.
        /// </summary>
        private void OnClassLink_ObjectLinkedPropertiesValueChanged(object sender, ObjecRowIdEventArg e)
        {
            RaiseObjectLinkedPropertiesValueChanged(e.RowId, e.IsP3D);
        }
    }
}

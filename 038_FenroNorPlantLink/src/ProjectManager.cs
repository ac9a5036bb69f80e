/*
 * Wraps a PlantProject behind IPlantProject_ and creates a ProjectPartManager for each PnId,
 * Piping and Ortho part on first use. Object id, guid and data-type lookups are spread across
 * those managers, and the first hit is returned. Display names come from a
 * ProjectLocalizationManager built on the project's string table, falling back to PnP metadata or
 * the raw name. The constructor subscribes to the static relationship-types change event and to
 * Application.Idle. The first idle tick creates the links manager once a project is current, and
 * Dispose unsubscribes from the change event and disposes the links manager and any part managers
 * already created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices.Core;
using FenroNor.AcPlant.ACP;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantLink;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using IProjectLocalizationManager = FenroNor.ElriTor.IProjectLocalizationManager;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using Enums = FenroNor.ElriTor.Enums;

namespace FenroNor.PlantLink
{
    internal class ProjectManager : IPlantProject_, IDisposable
    {
        readonly PlantProject _project;

        /// <summary>
        /// Fetched from LogHelper on every access rather than stored in a field.
        /// </summary>
        private static log4net.ILog Log { get { return LogHelper.Log(); } }
        /// <summary>
        /// Removing the handler before adding it keeps this instance subscribed once to the static
        /// event; Dispose removes it.
        /// </summary>
        public ProjectManager(PlantProject project)
        {
            ACPDatabase.ACPRelationshipTypesChanged -= OnACPRelationshipTypesChanged;
            ACPDatabase.ACPRelationshipTypesChanged += OnACPRelationshipTypesChanged;

            _project = project;
            // The property has no setter, so this localization manager stays for the life of the
            // instance.
            ProjectLocalizationManager = new ProjectLocalizationManager(project.GetStringTableReader());
            // Default helper; the public setter lets callers replace it afterwards.
            NPOxUtils = new NPOUtils();

            // Реализуем через подписку на Application.Idle для однократного срабатывания.
            Application.Idle += OnIdleInitLinksManager;
            
        }

        /// <summary>
        /// Однократный обработчик простоя приложения для ленивой инициализации менеджера связей.
        /// Отписывается сразу после первого срабатывания.
        /// </summary>
        private void OnIdleInitLinksManager(object sender, EventArgs e)
        {
            EnsureLinksManagerInitialized();
        }
         /// <summary>
        /// создаем менеджер редактирования связей, если открыт проект и менеджер еще не создан
        /// </summary>
        internal void EnsureLinksManagerInitialized()
        {
            // Unsubscribing first makes the idle handler fire at most once, even when this method
            // is called directly. If no project is current on that tick, LinksManager stays null
            // until a later direct call.
            Application.Idle -= OnIdleInitLinksManager;
            if (LinksManager == null && PlantApplication.CurrentProject != null)
            {
                LinksManager = new ProjectLinksManager(this);

            }

        }


        public void Dispose()
        {
            // Unsubscribed outside the try, so the static event drops this instance even if a
            // disposal below throws.
            ACPDatabase.ACPRelationshipTypesChanged -= OnACPRelationshipTypesChanged;
            // Each manager is nulled after disposal, so a repeated Dispose skips it. An exception
            // stops the remaining disposals and is only logged.
            try
            {
                if(LinksManager!=null)
                {
                    LinksManager.Dispose();
                    LinksManager = null;
                }
                if (_pidPrjPartMng != null)
                {
                    _pidPrjPartMng.Dispose();
                    _pidPrjPartMng = null;
                }
                if (_pipingPrjPartMng != null)
                {
                    _pipingPrjPartMng.Dispose();
                    _pipingPrjPartMng = null;
                }
                if (_orthoPrjPartMng != null)
                {
                    _orthoPrjPartMng.Dispose();
                    _orthoPrjPartMng = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error("[Dispose] - caught away exception", ex);
            }
        }

        public string FilePath { get { return _project.FileName; } }

        public string ProjectFolder
        {
            get{
                var path = FilePath;
                // A null or empty FileName gives an empty folder instead of being passed to
                // Path.GetDirectoryName.
                return string.IsNullOrEmpty(path)? string.Empty: Path.GetDirectoryName(path);
                
            }
        }

        public string Name { get { return _project.Name; } }
        public string Description { get { return _project.Description; } }
        public string Version { get { return _project.Version; } }
        /// <summary>
        /// Counts the parts of the underlying project, which need not match the five slots of
        /// ProjectParts.
        /// </summary>
        public int ProjectPartsCount { get { return _project.ProjectParts.Count; } }

        public StandardType ProjectStandard
        {
            get
            {
                // The standard is read only from the PnId part; a project without it reports
                // Unknown.
                if (!_project.ProjectParts.Contains("PnId")) return StandardType.Unknown;
                var prjStandarPart = _project.ProjectParts["PnId"]; //единственный вариант работать со стандартом
                if (prjStandarPart == null) return StandardType.Unknown;
                return PlantUtils.GetStandardTypeFromString(ProjectUtils.GetProjectStandardType(prjStandarPart));
            }
        }

        public IProjectLocalizationManager ProjectLocalizationManager { get; }

        public AutoCADVersion AutoCADVersion
        {
            // Combines the project's major and minor version to pick the AutoCAD version.
            get { return AutoCADVersionHelper.GetProjectVersion(_project.Version, _project.VersionMinor); }
        }

        public IProjectPart_ GetProjectPart(ProjectPartType partType)
        {
            // Only PnId and Piping resolve here; every other type, Ortho included, gives null.
            return GetProjectPartManager(partType);
        }
        public IProjectPart_ GetProjectPart(string name)
        {
            // The name is first mapped to a part type, and names that map to Unknown return null.
            var projPartType = PlantUtils.GetPartTypeFromName(name);
            if (projPartType == ProjectPartType.Unknown) return null;
            return GetProjectPartManager(projPartType);
        }

        public CategorizedProperties GetProjectProperties()
        {
            // Reading PnIdProjectPart may create its manager; project properties come from the
            // P&ID database only.
            var projProps = PnIdProjectPart;
            if (projProps != null && projProps.Database != null)
                return new ProjectProperties(PnIdProjectPart.Database);
            return null;
        }

        #region Project parts
        private ProjectPartManager _pidPrjPartMng;
        private ProjectPartManager _pipingPrjPartMng;
        private ProjectPartManager _orthoPrjPartMng;

        public IProjectPart_[] ProjectParts
        {
            get
            {
                // A new array is built on each read, and reading it creates the PnId, Piping and
                // Ortho managers when those parts exist. The Iso and Misc slots are always null,
                // so every loop over this array skips nulls.
                return new IProjectPart_[] { PnIdProjectPart, PipingProjectPart, OrthoProjectPart, IsoProjectPart, MiscProjectPart };
            }
        }

        public long GetObjectId(string rowGuid)
        {
            var projectParts = ProjectParts;
            foreach (var prjPart in projectParts)
            {
                if (prjPart == null) continue;
                var objId = prjPart.GetObjectId(rowGuid);
                if (objId != -1) return objId;
            }
            return -1;
        }

        public string GetObjectGuid(PlantObjectId plantObjId)
        {
            string guid = null;
            var projectParts = ProjectParts;
            foreach (var prjPart in projectParts)
            {
                if (prjPart == null) continue;
                var tmpGuid = prjPart.GetObjectGuid(plantObjId);
                // An empty guid from a part counts as a miss, so the result is null, never empty,
                // when nothing matches.
                if (!string.IsNullOrEmpty(tmpGuid))
                {
                    guid = tmpGuid;
                    break;
                }
            }
            return guid;
        }
        public string GetObjectGuid(int rowId)
        {
            string guid = null;
            var projectParts = ProjectParts;
            foreach (var prjPart in projectParts)
            {
                if (prjPart == null) continue;
                var tmpGuid = prjPart.GetObjectGuid(rowId);
                if (!string.IsNullOrEmpty(tmpGuid))
                {
                    guid = tmpGuid;
                    break;
                }
            }
            return guid;
        }

        public Type GetDataType(int rowId, string propertyName, bool isP3dPart)
        {
            // isP3dPart selects the Piping part, otherwise PnId; if the selected part is absent
            // the result is null.
            if (isP3dPart)
            {
                if (PipingProjectPart != null) return PipingProjectPart.GetDataType(rowId, propertyName);
            }
            else
            {
                if (PnIdProjectPart != null) return PnIdProjectPart.GetDataType(rowId, propertyName);
            }
            return null;
        }

        public IProjectPart_ PnIdProjectPart
        {
            get
            {
                // The manager is kept after first creation. When the project has no PnId part,
                // null is returned and the check repeats on every read.
                if (_pidPrjPartMng != null) return _pidPrjPartMng;
                if (!_project.ProjectParts.Contains("PnId")) return _pidPrjPartMng;
                var prjPart = _project.ProjectParts["PnId"];
                _pidPrjPartMng = new ProjectPartManager(this, ProjectPartType.PnId, prjPart);
                return _pidPrjPartMng;
            }
        }

        public IProjectPart_ PipingProjectPart
        {
            get
            {
                if (_pipingPrjPartMng != null) return _pipingPrjPartMng;
                // Same lazy rule as PnIdProjectPart, keyed on the Piping part.
                if (!_project.ProjectParts.Contains("Piping")) return _pipingPrjPartMng;
                var prjPart = _project.ProjectParts["Piping"];
                _pipingPrjPartMng = new ProjectPartManager(this, ProjectPartType.Piping, prjPart);
                return _pipingPrjPartMng;
            }
        }

        public IProjectPart_ IsoProjectPart
        {
            // No Iso part manager is exposed; this slot is always null.
            get { return null; }
        }

        public IProjectPart_ OrthoProjectPart
        {
            get 
            {
                if (_orthoPrjPartMng != null) return _orthoPrjPartMng;
                // Same lazy rule, keyed on the Ortho part.
                if (!_project.ProjectParts.Contains("Ortho")) return _orthoPrjPartMng;
                var prjPart = _project.ProjectParts["Ortho"];
                _orthoPrjPartMng = new ProjectPartManager(this, ProjectPartType.Ortho, prjPart);
                return _orthoPrjPartMng;
            }
        }

        public IProjectPart_ MiscProjectPart { get { return null; } }
        #endregion

        /// <summary>
        /// Set only by EnsureLinksManagerInitialized and cleared by Dispose.
        /// </summary>
        internal ProjectLinksManager LinksManager { get; private set; }

        public INPOUtils NPOxUtils { get; set; }

        internal string GetTableDisplayName(PnPTable table, bool isP3D)
        {
            // 1: ищем в файле локализации
            string displayName = ProjectLocalizationManager.GetClassDisplayName(table.Name, isP3D);
            // Resolution order is localization file, then the table's DisplayName attribute, then
            // the table name. For example, a table "Pump" with neither entry comes back as "Pump".
            if (!string.IsNullOrEmpty(displayName))
                return displayName;

            //2: берем из мета-данных PnP(если переопределен)
            displayName = table.GetTableAttributeValue(PnPDatabase.DisplayNameAttribute);
            if (string.IsNullOrEmpty(displayName)) return table.Name;

            return displayName; 
        }

        internal string GetClassPropertyDisplayName(string className, string propertyName, bool isP3D)
        {
            string displayName = ProjectLocalizationManager.GetClassPropertyDisplayName(className, propertyName, isP3D);
            // Falls back to the raw property name when no localized text exists.
            if (string.IsNullOrEmpty(displayName)) return propertyName;

            return displayName;
        }

        #region Data link functionality
        /// <summary>
        /// применить изменения в кэш связей
        /// </summary>
        internal void AcceptChanges(Document doc)
        {
            try
            {
                // The drawing's part type name chooses the manager. Because GetProjectPart
                // resolves only PnId and Piping, drawings of other parts are left untouched.
                var partTypeName = PnPProjectUtils.GetDocumentProjectPartType(doc);
                if (string.IsNullOrEmpty(partTypeName)) return;
                var projPartManager = GetProjectPart(partTypeName) as ProjectPartManager;
                if (projPartManager != null)
                {
                    // The drawing id is resolved from the document's database, and then only that
                    // drawing's cached link changes are accepted.
                    var drawingId = projPartManager.DataLinksManager.GetDrawingId(doc.Database);
                    projPartManager.DataLinksManager.AcceptChanges(drawingId);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at debug level and swallowed, so callers never see them.
                Log.Debug("[AcceptChanges] - ex", ex);
            }
        }
        #endregion

        internal void RunSqlScripts()
        {
            // Runs PnId scripts before Piping; the type pattern skips parts that are absent.
            if (PnIdProjectPart is ProjectPartManager prjPartManager) prjPartManager.RunSqlScripts();
            if (PipingProjectPart is ProjectPartManager prjPartManager2) prjPartManager2.RunSqlScripts();
        }

        private IProjectPart_ GetProjectPartManager(ProjectPartType partType)
        {
            if (partType == ProjectPartType.PnId) return PnIdProjectPart;
            if (partType == ProjectPartType.Piping) return PipingProjectPart;
            return null;
        }

        public PlantObjectId GetPlantObjectId(string objGuid, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;
            var ret = PlantObjectId.Null;

            // Reads the backing fields, not the properties, so only managers already created are
            // searched and none is created here. If PnId was never read, a PnId object is not
            // found.
            List<ProjectPartManager> projPartManagers = new List<ProjectPartManager>() { _pidPrjPartMng, _pipingPrjPartMng, _orthoPrjPartMng };
            foreach (var projPartManager in projPartManagers)
            {
                if (projPartManager == null) continue;
                ret = projPartManager.GetPlantObjectId(objGuid, out dwgGuid, objTypeString);
                // Each tried manager overwrites dwgGuid, so on a total miss it holds whatever the
                // last searched manager assigned.
                if (ret.IsValid) return ret;
            }

            return PlantObjectId.Null;
        }

        private void OnACPRelationshipTypesChanged(object sender, ACPRelationshipTypesChangedArgs e)
        {
            var collaborationUtils = SettingsManager.Instance.CollaborationUtils;
            string xmlFileName = null;
            // нужно сохранить в файл те же связи, что и на этом проекте
            if (e.RelationshipTypes != null)
            {
                // The file name comes from the changed types object when one is given, otherwise
                // from the project file for the event's part type.
                xmlFileName = e.RelationshipTypes.CalcFileName;
            }
            else
            {
                xmlFileName = ACPRelationshipTypes.Instance.ProjectRelationshipTypesFileName(e.PartType);
            }
            // Cloud steps run only with collaboration utilities present, a collaboration project
            // and a non-blank file name.
            bool bIsCollaboration = collaborationUtils != null && collaborationUtils.IsCollaborationProject() && !string.IsNullOrWhiteSpace(xmlFileName);
            switch (e.Mode)
            {
                case ACPRelationshipTypesChangedArgs.CollaborationMode.InitFromCloud:
                    if (bIsCollaboration)
                    {
                        collaborationUtils.Download(xmlFileName, true/*silent*/);
                    }
                    break;
                case ACPRelationshipTypesChangedArgs.CollaborationMode.CloudSave:
                    // CloudSave acts only on pending changes. The file is checked out before it is
                    // written and added or checked in afterwards.
                    if (e.RelationshipTypes != null && e.RelationshipTypes.HasChanges())
                    {
                        if (bIsCollaboration)
                        {
                            // проверить CheckOut
                            collaborationUtils.CheckOut(xmlFileName, null);
                        }
                        // The save happens even for non-collaboration projects; only the cloud
                        // steps depend on bIsCollaboration.
                        e.RelationshipTypes.Save(false);
                        if (bIsCollaboration)
                        {
                            // добавить или CheckIn файла
                            collaborationUtils.AddOrCheckIn(new string[] { xmlFileName}, null);
                        }
                    }
                    break;
                case ACPRelationshipTypesChangedArgs.CollaborationMode.CloudAddOrCheckIn:
                    if (bIsCollaboration)
                    {
                        // добавить или CheckIn файла
                        collaborationUtils.AddOrCheckIn(new string[] { xmlFileName }, null);
                    }
                    break;
                case ACPRelationshipTypesChangedArgs.CollaborationMode.CloudCheckOut:
                    if (bIsCollaboration)
                    {
                        // проверить CheckOut
                        collaborationUtils.CheckOut(xmlFileName, null);
                    }
                    break;
            }
        }

        public IClassDefinition GetConfigClassDefinition(Enums.ClassType classType, string className)
        {
            IClassDefinition classDef = null;
            try
            {
                if (!string.IsNullOrEmpty(className))
                {
                    // "PnPDrawings" is matched case-sensitively and returns the drawings class
                    // from the part that matches classType, Ortho included. Other class names
                    // resolve only for PID and P3D.
                    if (className.Equals("PnPDrawings"))
                    {
                        if (classType == Enums.ClassType.PID && PnIdProjectPart != null && PnIdProjectPart.Database != null)
                            classDef = PnIdProjectPart.Database.GetDrawingsClassDefinition();
                        else if (classType == Enums.ClassType.P3D && PipingProjectPart != null && PipingProjectPart.Database != null)
                            classDef = PipingProjectPart.Database.GetDrawingsClassDefinition();
                        else if (classType == Enums.ClassType.ORTHO && OrthoProjectPart != null && OrthoProjectPart.Database != null)
                            classDef = OrthoProjectPart.Database.GetDrawingsClassDefinition();
                    }
                    else if (classType == Enums.ClassType.PID && PnIdProjectPart != null && PnIdProjectPart.Database != null)
                        classDef = PnIdProjectPart.Database.GetClassDefinition(className);
                    else if (classType == Enums.ClassType.P3D && PipingProjectPart != null && PipingProjectPart.Database != null)
                        classDef = PipingProjectPart.Database.GetClassDefinition(className);
                }
                // Null when the name is empty, the matching part or database is missing, or the
                // class type is not handled.
                return classDef;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // The exception is logged, then rethrown with its original stack.
                throw;
            }

        }
    }
}

/*
 * Wraps one Plant project and hands out managers for its P&ID and Piping parts. These managers are
 * built lazily on first property access and cached in fields. Object lookups by GUID or row id try
 * the P&ID part first, then Piping. Property copies between linked P&ID and 3D objects go ahead
 * only when the target drawing is open and writable. Drawings are opened, downloaded or checked
 * out on demand for zooming and highlighting. The constructor subscribes to a static
 * relationship-type event and to the project's drawing-add events, and Dispose removes them. After
 * Dispose the lazy getters stop creating managers.
 */
using System;
using System.ComponentModel;
using log4net;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using AppProjectManager = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using PnPP = Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataLinks;
using FenroNor.AcPlant;
using FenroNor.AcPlant.ACP;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantProjectCollaboration;
using FenroNor.AcPlant.Extensions;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using DevExpress.XtraSplashScreen;



namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Implements the plant project contract for the spec-driven tools. Many internal methods read
    /// the manager fields directly rather than the lazy properties, so they only see a part once
    /// something has already touched PnIdProjectPart, PipingProjectPart or the matching manager
    /// property.
    /// </summary>
    class ProjectManager : IPlantProject_, IDisposable
    {


        #region Constants
        /// <summary>
        /// Key used both to index PlantProject.ProjectParts and to compare against a document's
        /// project prefix; the same holds for PipingPart.
        /// </summary>
        public const string PnIdPart = "PnId";
        public const string PipingPart = "Piping";

      
        #endregion

        #region Logging
        /// <summary>
        /// Resolved on every access through the shared logger helper rather than cached in a static
        /// field.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();
        #endregion

        #region Data members
        /// <summary>
        /// Null until PidProjectPartManager is first read; reset to null by Dispose.
        /// _pipingPrjPartMng follows the same lifecycle through PipingProjectPartManager.
        /// </summary>
        private PidProjectPartManager _pidPrjPartMng = null;
        private PipingProjectPartManager _pipingPrjPartMng = null;

        /// <summary>
        /// Cache for ProjectPsdFolder, filled on first read and never refreshed afterwards.
        /// </summary>
        private string _projectPsdFolder = null;
        /// <summary>
        /// True between the project's DrawingBeginAdd and DrawingEndAdd events; IsPSDSuspended
        /// reads it to pause spec-driven behaviour while a drawing is copied into the project.
        /// </summary>
        private bool _drawingIsBeingAddedToPrj = false;
        /// <summary>
        /// Records that the two project events are subscribed, so Dispose detaches them only once
        /// and only if the constructor got that far.
        /// </summary>
        private bool _plantProjectEventConnected = false;
        /// <summary>
        /// Set by Dispose; the lazy manager getters check it so a disposed instance does not
        /// rebuild part managers.
        /// </summary>
        private bool _disposed = false;
        #endregion

        #region Construction
        public ProjectManager(PlantProject project)
        {
            // Removing before adding keeps this instance subscribed at most once. Removing a
            // handler that is not attached does nothing. Because the event is static, it keeps
            // this instance reachable until Dispose unsubscribes it.
            ACPDatabase.ACPRelationshipTypesChanged -= OnACPRelationshipTypesChanged;
            ACPDatabase.ACPRelationshipTypesChanged += OnACPRelationshipTypesChanged;

            PlantProject = project;
            ProjectLocalizationManager = new ProjectLocalizationManager(project.GetStringTableReader());
            NPOxUtils = new NPOUtils();
            
            // ConfigsManager receives this half-built instance. If the user cancels a migration,
            // the static subscription is removed before rethrowing, so the caller gets the
            // exception and no stale handler remains.
            try
            {
                ConfigsMng = new ConfigsManager(this);
            }
            catch (MigrationCancelledException)
            {
                ACPDatabase.ACPRelationshipTypesChanged -= OnACPRelationshipTypesChanged;
                throw;
            }
            
            // Project events are attached only after configuration succeeded, which is why the
            // catch above only needs to undo the static subscription.
            PlantProject.DrawingBeginAdd += OnProject_DrawingBeginAdd;
            PlantProject.DrawingEndAdd += OnProject_DrawingEndAdd;

            _plantProjectEventConnected = true;
        }

        /// <summary>
        /// Raised through RaisePaletteSettingsChanged with this instance as sender and empty
        /// arguments.
        /// </summary>
        public event EventHandler PaletteSettingsChanged;

        private void RaisePaletteSettingsChanged()
        {
            // The null-conditional invoke makes raising the event a no-op when nobody is
            // subscribed.
            PaletteSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region IDisposable
        /// <summary>
        /// Tears down in a fixed order: static event, project events, configuration, then the
        /// P&amp;ID and Piping managers. A second call finds the fields already null and the flag
        /// cleared, so only the harmless static unsubscribe runs again.
        /// </summary>
        public void Dispose()
        {
            try
            {
                ACPDatabase.ACPRelationshipTypesChanged -= OnACPRelationshipTypesChanged;
                // Own try block so a failure while detaching project events is logged and the
                // managers below are still disposed.
                try
                {
                    if (_plantProjectEventConnected && PlantProject != null)
                    {
                        PlantProject.DrawingBeginAdd -= OnProject_DrawingBeginAdd;
                        PlantProject.DrawingEndAdd -= OnProject_DrawingEndAdd;
                        _plantProjectEventConnected = false;
                    }
                }
                catch (Exception ex) 
                { 
                    Log.Error(ex.Message,ex); 
                }
                if (ConfigsMng != null)
                {
                    ConfigsMng.Dispose();
                    ConfigsMng = null;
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
            }
            catch (Exception ex)
            {
                // Exceptions from disposing the managers are logged and not rethrown, so Dispose
                // itself does not throw.
                Log.Error("[Dispose] - caught away exception", ex);
            }
            finally
            {
                // In finally so the instance counts as disposed even when teardown failed part
                // way.
                _disposed = true;
            }
        }
        #endregion

        #region Properties
        public string SpecSheetsFolder
        {
            // Looks up the project directory entry registered under the "SpecSheets" key and
            // returns its path.
            get { return PlantProject.ProjectPartDirectories["SpecSheets"].FileName; }
        }
        public string FilePath
        {
            get { return PlantProject.FileName; }
        }
        public string ProjectFolder
        {
            get
            {
                var prjPath = FilePath;
                // Without a project file path this returns an empty string instead of letting
                // Path.GetDirectoryName see it. For example, "D:\Plant\Demo\Project.xml" yields
                // "D:\Plant\Demo".
                return (string.IsNullOrEmpty(prjPath))? string.Empty : Path.GetDirectoryName(prjPath);
            }
        }

        /// <summary>
        /// Project name.
        /// </summary>
        public string Name
        {
            get { return PlantProject.Name; }
        }
        /// <summary>
        /// Project description.
        /// </summary>
        public string Description
        {
            get { return PlantProject.Description; }
        }
        /// <summary>
        /// Project version field-value.
        /// </summary>
        public string Version
        {
            get { return PlantProject.Version; }
        }
        /// <summary>
        /// The number of project-parts in the current project.
        /// </summary>
        public int ProjectPartsCount
        {
            get { return PlantProject.ProjectParts.Count; }
        }

        /// <summary>
        /// The project standard (ISO/ANSI), based on the current project PnID part.
        /// </summary>
        public StandardType ProjectStandard
        {
            get
            {
                // Checks Contains before the indexer so a project with no P&ID part reports
                // Unknown instead of failing on the lookup.
                if (!PlantProject.ProjectParts.Contains(PnIdPart)) return StandardType.Unknown;
                PnPP.Project pidProjectPart = PlantProject.ProjectParts[PnIdPart];
                if (pidProjectPart == null) return StandardType.Unknown;

                // The part's standard comes back as text and is mapped to the enum; text the
                // mapper does not recognise is left to PlantUtils to resolve.
                var standType = ProjectUtils.GetProjectStandardType(pidProjectPart);
                return PlantUtils.GetStandardTypeFromString(standType);
            }
        }

        /// <summary>
        /// The localization information for this project.
        /// </summary>
        public IProjectLocalizationManager ProjectLocalizationManager { get; }

        /// <summary>
        /// Get AutoCAD version.
        /// </summary>
        public AutoCADVersion AutoCADVersion
        {
            // Combines the project's major and minor version fields into the AutoCAD version the
            // project targets.
            get { return AutoCADVersionHelper.GetProjectVersion(PlantProject.Version, PlantProject.VersionMinor); }
        }

        /// <summary>
        /// Only PnId and Piping resolve to a manager; every other part type gives null (see
        /// GetProjectPartManager).
        /// </summary>
        public IProjectPart_ GetProjectPart(ProjectPartType partType)
        {
            return GetProjectPartManager(partType);
        }
        public IProjectPart_ GetProjectPart(string name)
        {
            // The name is first mapped to a part type; names that map to Unknown return null
            // without touching the managers.
            var partType = PlantUtils.GetPartTypeFromName(name);
            if (partType == ProjectPartType.Unknown) return null;

            return GetProjectPartManager(partType);
        }
        public CategorizedProperties GetProjectProperties()
        {
            // Null when the project has no P&ID part or its database is unavailable; otherwise
            // each call wraps the P&ID database in a fresh ProjectProperties.
            if (PnIdProjectPart?.Database == null) return null;
            return new ProjectProperties(PnIdProjectPart.Database);
        }
        /// <summary>
        /// Always a five-slot array in the order PnId, Piping, Ortho, Iso, Misc. The last three are
        /// always null here, and the first two are null when the project lacks that part. Reading
        /// it triggers lazy creation of the P&amp;ID and Piping managers.
        /// </summary>
        public IProjectPart_[] ProjectParts
        {
            get { return new IProjectPart_[] { PnIdProjectPart, PipingProjectPart, OrthoProjectPart, IsoProjectPart, MiscProjectPart }; }
        }

        /// <summary>
        /// Asks each non-null part in ProjectParts order and returns the first id that is not -1.
        /// For example, a GUID unknown to P&amp;ID but known to Piping returns the Piping id. If no
        /// part knows it, -1 is returned.
        /// </summary>
        public long GetObjectId(string rowGuid)
        {
            foreach (var prjPart in ProjectParts)
            {
                if (prjPart == null) continue;
                var id = prjPart.GetObjectId(rowGuid);
                if (id != -1) return id;
            }
            return -1;
        }
        /// <summary>
        /// First part returning a non-empty GUID wins, P&amp;ID before Piping; null when no part
        /// recognises the object. The rowId overload below follows the same order.
        /// </summary>
        public string GetObjectGuid(PlantObjectId plantObjId)
        {
            string foundGuid = null;
            foreach (var prjPart in ProjectParts)
            {
                if (prjPart == null) continue;
                var plantGuid = prjPart.GetObjectGuid(plantObjId);
                if (!string.IsNullOrEmpty(plantGuid))
                {
                    foundGuid = plantGuid;
                    break;
                }
            }
            return foundGuid;
        }
        public string GetObjectGuid(int rowId)
        {
            string foundGuid = null;
            foreach (var prjPart in ProjectParts)
            {
                if (prjPart == null) continue;
                var plantGuid = prjPart.GetObjectGuid(rowId);
                if (!string.IsNullOrEmpty(plantGuid))
                {
                    foundGuid = plantGuid;
                    break;
                }
            }
            return foundGuid;
        }

        /// <summary>
        /// isP3dPart chooses the Piping part, otherwise P&amp;ID. The P&amp;ID branch also requires
        /// its database to be loaded. Null is returned when the chosen part is missing.
        /// </summary>
        public Type GetDataType(int rowId, string propertyName, bool isP3dPart)
        {
            if (isP3dPart)
            {
                if (PipingProjectPart!= null)
                    return PipingProjectPart.GetDataType(rowId, propertyName);
            }
            else
            {
                if (PnIdProjectPart != null && PnIdProjectPart.Database!=null)
                    return PnIdProjectPart.GetDataType(rowId, propertyName);
            }
            return null;
        }
        #endregion

        #region Public static methods

        /// <summary>
        ///     Return the type of the PnP project-part that is associated with the given drawing.</summary>
        /// <param name="doc">The document to query.</param>
        public static ProjectPartType GetDocumentProjectPart(Document doc)
        {
            // Case-insensitive parse of the part name stored for the document, so "piping" and
            // "Piping" both give Piping. Any text that is not an enum name gives Unknown.
            if (Enum.TryParse(PnPProjectUtils.GetDocumentProjectPartType(doc), true, out ProjectPartType partType))
                return partType;
            return ProjectPartType.Unknown;
        }

        /// <summary>
        ///     Return 'True' if the passed document belongs to the PnID part.</summary>
        /// <param name="doc">The document to query.</param>
        public static bool DoesDocumentBelongToPnIdProjectPart(Document doc)
        {
            // Both conditions must hold: the drawing belongs to the project that is currently open
            // and its part prefix is exactly "PnId". The Piping check below works the same way
            // with "Piping".
            return PnPProjectUtils.DoesDocumentBelongToCurrentProject(doc, out string prefix, out _) == DwgProject.CurrentProject && prefix == PnIdPart;
        }

        /// <summary>
        ///     Return 'True' if the passed document belongs to the Piping part.</summary>
        /// <param name="doc">The document to query.</param>
        public static bool DoesDocumentBelongToPipingProjectPart(Document doc)
        {
             return PnPProjectUtils.DoesDocumentBelongToCurrentProject(doc, out string prefix, out _) == DwgProject.CurrentProject && prefix == PipingPart;
        }

        #endregion

        #region Internal methods & properties
        /// <summary>
        /// Two independent triggers. A drawing being added to the project suspends only if the
        /// copy-to-project setting is on. A running copy or paste command suspends only if the
        /// pasting setting is on. With both settings off this always returns false.
        /// </summary>
        public bool IsPSDSuspended()
        {
            if (Manager.Instance.Settings.CopyPaste.DeactivatePSDWhenCopyingDrawingToProject)
            {
                if (_drawingIsBeingAddedToPrj)
                   return true;
            }
            return (Manager.Instance.Settings.CopyPaste.DeactivatePSDWhenPasting) && IsPasteInProgress();
        }

        /// <summary>
        /// Reading this (or PipingProjectPart) creates and caches the part manager on first use.
        /// </summary>
        public IProjectPart_ PnIdProjectPart
        {
            get { return this.PidProjectPartManager; }
        }

        public IProjectPart_ PipingProjectPart
        {
            get { return this.PipingProjectPartManager; }
        }

        /// <summary>
        /// Isometric, orthographic and miscellaneous parts are not managed here; these three
        /// properties always return null.
        /// </summary>
        public IProjectPart_ IsoProjectPart
        {
            get { return null; }
        }

        public IProjectPart_ OrthoProjectPart
        {
            get { return null; }
        }
        public IProjectPart_ MiscProjectPart
        {
            get { return null; }
        }


        public bool IsProjectUnitsTypeMetric
        {
            // Compares the Piping project's units string with the enum name. With no Piping part,
            // or a project that is not a PipingProject, this and the two siblings below all return
            // false; at most one of the three can be true.
            get {return PipingProjectPartManager?.Project is PipingProject pipingProjectPart && pipingProjectPart.ProjectUnits == ProjectUnitsType.Metric.ToString();}
        }

        public bool IsProjectUnitsTypeInch
        {
            get { return PipingProjectPartManager?.Project is PipingProject pipingProjectPart && pipingProjectPart.ProjectUnits == ProjectUnitsType.Inch.ToString(); }
        }

        public bool IsProjectUnitsTypeMixedMetric
        {
            get { return PipingProjectPartManager?.Project is PipingProject pipingProjectPart && pipingProjectPart.ProjectUnits == ProjectUnitsType.MixedMetric.ToString(); }
        }

        internal PlantProject PlantProject { get; }

        /// <summary>
        /// Creates the P&amp;ID manager at most once per instance. Once the instance is disposed,
        /// or when the project has no PnId part, the field is returned as is, which is null unless
        /// it was built earlier.
        /// </summary>
        internal PidProjectPartManager PidProjectPartManager
        {
            get
            {
                if (_pidPrjPartMng != null)
                    return _pidPrjPartMng;

                if (_disposed) return _pidPrjPartMng;
                if (!PlantProject.ProjectParts.Contains(PnIdPart)) return _pidPrjPartMng;

                var projPart = PlantProject.ProjectParts[PnIdPart];
                _pidPrjPartMng = new PidProjectPartManager(this, ProjectPartType.PnId, projPart, PnIdPart);

                return _pidPrjPartMng;
            }
        }

        /// <summary>
        /// Same lazy pattern as the P&amp;ID manager, keyed on the Piping part.
        /// </summary>
        internal PipingProjectPartManager PipingProjectPartManager
        {
            get
            {
                if (_pipingPrjPartMng != null)
                    return _pipingPrjPartMng;

                if (_disposed) return _pipingPrjPartMng;
                if (!PlantProject.ProjectParts.Contains(PipingPart)) return _pipingPrjPartMng;

                var projPart = PlantProject.ProjectParts[PipingPart];
                _pipingPrjPartMng = new PipingProjectPartManager(this, ProjectPartType.Piping, projPart, PipingPart);

                return _pipingPrjPartMng;
            }
        }

        internal ConfigsManager ConfigsMng { get; private set; }
        #endregion

        #region Internal methods
        /// <summary>
        /// Resolves a table's display name in three steps: localized class name for the P&amp;ID or
        /// 3D side, then the table's own display-name attribute, then the raw table name. For
        /// example, a table with no localization and no attribute shows as its table name.
        /// </summary>
        internal string GetTableDisplayName(PnPTable table, bool isP3D)
        {
            string displayName = ProjectLocalizationManager.GetClassDisplayName(table.Name, isP3D);
            if (!string.IsNullOrEmpty(displayName)) return displayName;
            displayName = table.GetTableAttributeValue(PnPDatabase.DisplayNameAttribute);
            return (string.IsNullOrEmpty(displayName)) ? table.Name : displayName;
        }

        internal string ProjectPsdFolder
        {
            // Computed once from ProjectFolder and the spec-driven link folder name. If
            // ProjectFolder is empty, Path.Combine returns just the folder name, a relative path.
            get { return _projectPsdFolder ?? (_projectPsdFolder = Path.Combine(ProjectFolder, SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder)); }
        }
        public INPOUtils NPOxUtils { get; set; }

        /// <summary>
        /// Only the P&amp;ID part is saved, and only if its manager already exists and reports
        /// changes; a never-created manager is not forced into existence.
        /// </summary>
        internal void Save()
        {
            if (_pidPrjPartMng != null)
            {
                if (_pidPrjPartMng.HasChanges())
                    _pidPrjPartMng.Save();
            }
        }

        /// <summary>
        /// Copies one P&amp;ID property value onto a placed 3D object. It first finds the 3D
        /// drawing, then requires that drawing to be open and not read-only, and finally writes the
        /// value as a string. A missing Piping manager or an undeterminable drawing makes it return
        /// silently. Other failures are logged at debug level and rethrown.
        /// </summary>
        internal void CopyPidToP3d(PlantObjectId pidObj, PlantObjectId p3dObj, string pidProperty, string p3dProperty)
        {
            try
            {
                int dwgId = -1;

                if (_pipingPrjPartMng == null)
                    return;
                // Unplaced 3D objects have no drawing to open, so they are rejected with a
                // localized message before any lookup.
                if (!p3dObj.IsPlaced)
                    throw new NotSupportedException(PlantToolsResources.Msg_NotPlaced3DobjNotSupported);

                try
                {
                    // When the P&ID object is a pipe line group, the 3D row id is treated as a
                    // line group and resolved through its drawing relationship; otherwise the
                    // object's own drawing link is used.
                    if (_pidPrjPartMng.IsObjectOfType(pidObj, "PipeLineGroup"))
                        dwgId = Get3DLineGroupDrawings((int)p3dObj.RowId);

                    else
                        dwgId = _pipingPrjPartMng.DataLinksManager.GetObjectDrawing((int)p3dObj.RowId);

                }
                catch (Exception) { }
                if (dwgId == -1)
                    return;

                    

                // The value is written only into a drawing already open in the editor; a closed
                // drawing raises DrawingClosedException naming the drawing, and a read-only one
                // raises a plain exception.
                if (!_pipingPrjPartMng.DataLinksManager.IsDrawingOpened(dwgId, out bool readOnly))
                {
                    var dwgName = _pipingPrjPartMng.GetDrawingDisplayName(dwgId);
                    throw new DrawingClosedException(string.Format(PlantToolsResources.Msg_ObjectLocatedInClosedDwg, dwgName));
                }

                if (readOnly)
                {
                    var dwgName = _pipingPrjPartMng.GetDrawingDisplayName(dwgId);
                    throw new Exception(string.Format(PlantToolsResources.Msg_ObjectLocatedInReadOnlyDwg, dwgName));
                }
                    
                // Values cross between the parts as strings; conversion to the target property
                // type is left to SetObjectProperty.
                var value = _pidPrjPartMng.GetObjectPropertyAsString(pidObj, pidProperty);
                _pipingPrjPartMng.SetObjectProperty(p3dObj, p3dProperty, value);
            }
            catch (Exception ex)
            {
                Log.Debug(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Mirror of CopyPidToP3d, writing a 3D property value onto a P&amp;ID object. The drawing
        /// checked is the P&amp;ID drawing. There is no placement check and no logging wrapper, so
        /// exceptions reach the caller directly.
        /// </summary>
        internal void CopyP3dToPid(PlantObjectId pidObj, PlantObjectId p3dObj, string pidProperty, string p3dProperty)
        {
            int dwgId = -1;

            if (_pipingPrjPartMng == null)
                    return;

            try
            {
                // For a pipe line group the drawing comes from GetPipeLineGroupDrawings. That
                // method throws when no drawing matches, and the empty catch below turns this into
                // dwgId -1 and a silent return.
                if (_pidPrjPartMng.IsObjectOfType(pidObj, "PipeLineGroup"))
                    dwgId = GetPipeLineGroupDrawings((int)pidObj.RowId);
                else
                    dwgId = _pidPrjPartMng.GetDrawingId(pidObj);
            }
            catch (Exception) { }

            if (dwgId == -1)
                return;

            if (!_pidPrjPartMng.DataLinksManager.IsDrawingOpened(dwgId, out bool readOnly))
            {
                var dwgName = _pidPrjPartMng.GetDrawingDisplayName(dwgId);
                throw new DrawingClosedException(string.Format(PlantToolsResources.Msg_ObjectLocatedInClosedDwg, dwgName));
            }

            if (readOnly)
            {
                var dwgName = _pidPrjPartMng.GetDrawingDisplayName(dwgId);
                throw new Exception(string.Format(PlantToolsResources.Msg_ObjectLocatedInReadOnlyDwg, dwgName));
            }

            string value = _pipingPrjPartMng.GetObjectPropertyAsString(p3dObj, p3dProperty);
            _pidPrjPartMng.SetObjectProperty(pidObj, pidProperty, value);
        }

        /// <summary>
        /// Finds a P&amp;ID drawing that shows a line of the given pipe line group. The query
        /// left-joins PipeLines to PnPDataLinks on PnPID = RowId, and data links to PnPDrawings on
        /// DwgId = PnPID. Each result row pairs a line with a drawing id. Rows whose line belongs
        /// to the requested group contribute their drawing id once. The first collected id is
        /// returned, and an empty list makes the index throw ArgumentOutOfRangeException.
        /// </summary>
        internal int GetPipeLineGroupDrawings(int plgRowId)
        {
            Log.Debug("[GetPipeLineGroupDrawings]: " + plgRowId);
            var db = _pidPrjPartMng.DataLinksManager.GetPnPDatabase();
            var dwgTableQuery = new PnPTableQuerySpecification("PnPDrawings");
            var lineTableQuery = new PnPTableQuerySpecification("PipeLines");
            var dl = new PnPTableQuerySpecification("PnPDataLinks");
            // Inner join spec: data links on the left, drawings on the right, matched on the
            // link's DwgId and the drawing's PnPID.
            var llDl = new PnPEqualJoinQuerySpecification();
            llDl.RightQuerySpecification = dwgTableQuery;
            llDl.LeftQuerySpecification = dl;
            llDl.RightJoinColumns = new System.Collections.Specialized.StringCollection() { PnPDatabase.PnPID };//Drawing.PnPID
            llDl.LeftJoinColumns = new System.Collections.Specialized.StringCollection() { "DwgId" };
            llDl.JoinOperation = JoinType.Left;//PnPDataLinks ==> Drawing
            var llDwgIdDrawingIdShort = llDl;

            // Outer join spec: pipelines on the left, the link-to-drawing join on the right,
            // matched on the pipeline's PnPID and the link's RowId.
            var resultsRlgPrd = new PnPEqualJoinQuerySpecification
            {
                RightJoinColumns = new System.Collections.Specialized.StringCollection() { "RowId" },
                LeftJoinColumns = new System.Collections.Specialized.StringCollection() { PnPDatabase.PnPID },
                LeftQuerySpecification = lineTableQuery,
                RightQuerySpecification = llDwgIdDrawingIdShort,
                JoinOperation = JoinType.Left//Pipeline==>PnPDataLinks
            };

            var dwgsIds = new List<int>();

            // Columns requested from the joined result; the drawing id is read back by its
            // qualified name "PnPDrawings.PnPID".
            var plgJoinQuery = new System.Collections.Specialized.StringCollection { "PnPID", "PnPDrawings.PnPID" };
            string dwgIdColumnName = "PnPDrawings.PnPID";
            using (var query = new PnPQuery(db, new PnPQueryDefinition(/*requestedResults*/plgJoinQuery, resultsRlgPrd)))
            {
                using (var resultSet = query.Execute())
                {
                    while (resultSet.Next())
                    {
                        // The current row's id is used as the pipeline id to look up which groups
                        // the line belongs to.
                        var lineId = (int)resultSet.CurrentRow.RowId;

                        var plgIds = _pidPrjPartMng.DataLinksManager.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLine", lineId, "PipeLineGroup");
                        // Lines not related to any pipe line group are skipped before the
                        // membership check.
                        if (plgIds == null || plgIds?.Count == 0) continue;

                        foreach (int plgId in plgIds)
                        {
                            if(plgRowId == plgId)
                            {
                                object dwgId = resultSet.CurrentRow[dwgIdColumnName];
                                // A null or non-numeric drawing column, as produced by a left join
                                // with no matching link, is ignored. Duplicates are dropped
                                // because one line can appear in several rows.
                                if (dwgId != null && Int32.TryParse(dwgId.ToString(), out int drawingID) && !dwgsIds.Contains(drawingID))
                                    dwgsIds.Add(drawingID);
                            }
                        }
                    }
                }
            }

            return dwgsIds[0];
        }

        /// <summary>
        /// Returns the first drawing related to a 3D line group through the drawing/line-group
        /// relationship, or -1 when the relationship yields null or no ids. For example, a group
        /// related to drawings 12 and 30, in that order, returns 12.
        /// </summary>
        internal int Get3DLineGroupDrawings(int plgRowId)
        {
            
            int dwgID = -1;
            var dwgsIds = new List<int>();
            var plgIds = _pipingPrjPartMng.DataLinksManager.GetRelatedRowIds("P3dDrawingLineGroupRelationship", "LineGroup", plgRowId, "Drawing");

            if (plgIds == null || plgIds?.Count == 0) 
            {
                dwgID = -1;
            }

            else {


                foreach (int plgId in plgIds)
                {

                    dwgsIds.Add(plgId);
                }
                dwgID = dwgsIds[0];
            }
            
            
            
            return dwgID;
        }

        internal bool IsPasteInProgress()
        {
            // Without an active document nothing can be pasting, so this returns false.
            if (AppProjectManager.DocumentManager.MdiActiveDocument == null) return false;

            var cmdInProgress = AppProjectManager.DocumentManager.MdiActiveDocument.CommandInProgress;
            if (string.IsNullOrEmpty(cmdInProgress)) return false;
            // Case-insensitive match against seven command names; besides the paste commands,
            // COPY, MIRROR and ARRAY also count, since they duplicate objects too.
            if (cmdInProgress.Equals("COPY", StringComparison.InvariantCultureIgnoreCase) ||
                cmdInProgress.Equals("PASTECLIP", StringComparison.InvariantCultureIgnoreCase) ||
                cmdInProgress.Equals("PASTEORIG", StringComparison.InvariantCultureIgnoreCase) ||
                cmdInProgress.Equals("PASTESPEC", StringComparison.InvariantCultureIgnoreCase) ||
                cmdInProgress.Equals("PASTEBLOCK", StringComparison.InvariantCultureIgnoreCase) ||
                cmdInProgress.Equals("MIRROR", StringComparison.InvariantCultureIgnoreCase) ||
                cmdInProgress.Equals("ARRAY", StringComparison.InvariantCultureIgnoreCase)){
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a drawing's file name without extension. It tries, in order, the resolved path,
        /// the relative name, the absolute name, the universal name and finally the drawing name.
        /// For example, a relative name "Area1/PID-001.dwg" gives "PID-001". A null drawing gives
        /// an empty string.
        /// </summary>
        internal string GetDrawingFileName(PnPProjectDrawing dwg)
        {
            if (dwg == null)
                return string.Empty;

            var drwFile = dwg.ResolvedFilePath;
            if (!string.IsNullOrEmpty(drwFile))
                return Path.GetFileNameWithoutExtension(drwFile);

            // The relative name is trimmed before the emptiness test, so a name made only of
            // spaces falls through to the absolute name.
            drwFile = dwg.RelativeFileName.Trim();
            if (string.IsNullOrEmpty(drwFile))
            {
                drwFile = dwg.AbsoluteFileName.Trim();
                if (string.IsNullOrEmpty(drwFile))
                    drwFile = dwg.UniversalFileName.Trim();
            }

            if (string.IsNullOrEmpty(drwFile))
                drwFile = dwg.Name.Trim();

            return Path.GetFileNameWithoutExtension(drwFile);
        }

        /// <summary>
        /// Zooms to every graphical representation of one plant object inside a given document.
        /// With a block table record, each representation is mapped into that record's xref
        /// database and zoomed one by one. Without it, the previous highlight is cleared and all
        /// live representations are highlighted and zoomed together. Errors are logged, not thrown.
        /// </summary>
        internal void ZoomObject(PlantObjectId p3dObjId, bool isP3D, Document currentDocument, BlockTableRecord blockTableRecord, double zoomScaleFact = 1.25)
        {
            try
            {
                if (currentDocument != null && p3dObjId.IsValid)
                {
                    var dLM = isP3D ? _pipingPrjPartMng.DataLinksManager : _pidPrjPartMng.DataLinksManager;
                    PpObjectIdArray acppObjectIdList = dLM.FindAcPpObjectIds((int)p3dObjId.RowId);

                    foreach (PpObjectId acppObjId in acppObjectIdList)
                    {
                        if (blockTableRecord != null)
                        {
                            // Passing false asks for the xref database without forcing a load; a
                            // null result skips that representation.
                            Database localDb = blockTableRecord.GetXrefDatabase(false);
                            if (localDb == null) continue;
                            ObjectId objId = dLM.MakeAcDbObjectId(acppObjId, localDb);
                            // Handles that are invalid, erased or erased through an owner are
                            // skipped so zooming never targets a deleted entity.
                            if (objId.IsValid && !objId.IsErased && !objId.IsEffectivelyErased)
                                ProjectUtils.ZoomObjects(currentDocument, objId, true, true, acppObjId.SubIndex, true, zoomScaleFact);
                        }
                        else
                        {
                            ProjectUtils.UnhighlightPreviousObjects(currentDocument);
                            
                            PpObjectIdArray acppObjList = null;
                            foreach (PpObjectId innerObjId in acppObjectIdList)
                            {
                                ObjectId acdbObjId = dLM.MakeAcDbObjectId(innerObjId);
                                if (acdbObjId.IsValid && !acdbObjId.IsErased && !acdbObjId.IsEffectivelyErased)
                                {
                                    if (acppObjList == null) acppObjList = new PpObjectIdArray();
                                    // Contains check keeps each representation once before the
                                    // combined highlight.
                                    if (!acppObjList.Contains(innerObjId)) acppObjList.AddLast(innerObjId);                                   
                                }
                            }

                            if (acppObjList != null && acppObjList.Count > 0)
                            {
                                // Highlighting and zooming use the Piping project even when isP3D
                                // is false, so the Piping manager must exist for this branch.
                                CommonUIUtils.acppHighlightEntities(acppObjList, _pipingPrjPartMng.Project);
                                CommonUIUtils.acppZoomToEntities(acppObjList, _pipingPrjPartMng.Project);

                                foreach (PpObjectId highlightedObjId in acppObjList)
                                {
                                    // Each highlighted entity is remembered per document so the
                                    // next UnhighlightPreviousObjects call can clear it.
                                    ProjectUtils.StoreLastHighlightedEntity(currentDocument, dLM.MakeAcDbObjectId(highlightedObjId), highlightedObjId.SubIndex);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Takes plant objects grouped by drawing id. For each drawing it opens the drawing if
        /// allowed and makes it the active document. It then clears the old highlight, and
        /// highlights and zooms to all live representations of that drawing's objects together.
        /// Empty groups are skipped. A missing manager stops the whole loop, not only the current
        /// drawing.
        /// </summary>
        internal void ZoomObject(Dictionary<int, List<PlantObjectId>> relatedObjectsByDrawing, bool isP3D, bool openDrawingIfNeeded = true, bool openReadOnly = true)
        {
            try
            {
                if (relatedObjectsByDrawing == null || relatedObjectsByDrawing.Count == 0)
                    return;

                foreach (var kvp in relatedObjectsByDrawing)
                {
                    var dwgId = kvp.Key;
                    List<PlantObjectId> ids = kvp.Value;
                    if (ids == null || ids.Count == 0)
                        continue;

                    DataLinksManager dLM;
                    if (isP3D)
                    {
                        if (_pipingPrjPartMng == null) return;
                        dLM = _pipingPrjPartMng.DataLinksManager;
                    }
                    else
                    {
                        if (_pidPrjPartMng == null) return;
                        dLM = _pidPrjPartMng.DataLinksManager;
                    }
                    if (dLM == null) return;

                    // May download, check out or open the drawing depending on the two flags; a
                    // null result means it could not be opened and the group is skipped.
                    Database localDb = OpenDrawingWithDwgId(dwgId, isP3D, dLM, openDrawingIfNeeded, openReadOnly);

                    if (localDb == null) continue;

                    var doc = AppProjectManager.DocumentManager.MdiActiveDocument;
                    // The drawing must be the active document before highlighting, so a different
                    // open document is looked up by database and activated.
                    if (doc.Database != localDb)
                    {
                        doc = AppProjectManager.DocumentManager.GetDocument(localDb);
                        AppProjectManager.DocumentManager.MdiActiveDocument = doc;
                    }
                    if (doc == null) continue;

                    ProjectUtils.UnhighlightPreviousObjects(doc);

                    PpObjectIdArray acppObjList = null;

                    foreach (PlantObjectId id in ids)
                    {
                        foreach (PpObjectId acppObjId in dLM.FindAcPpObjectIds((int)id.RowId))
                        {
                            ObjectId acdbObjId = dLM.MakeAcDbObjectId(acppObjId);
                            if (acdbObjId.IsValid && !acdbObjId.IsErased && !acdbObjId.IsEffectivelyErased)
                            {
                                if (acppObjList == null) acppObjList = new PpObjectIdArray();
                                if (!acppObjList.Contains(acppObjId)) acppObjList.AddLast(acppObjId);
                            }
                        }
                    }

                    if (acppObjList != null && acppObjList.Count > 0)
                    {
                        // As in the other overload, highlighting goes through the Piping project
                        // regardless of isP3D.
                        CommonUIUtils.acppHighlightEntities(acppObjList, _pipingPrjPartMng.Project);
                        CommonUIUtils.acppZoomToEntities(acppObjList, _pipingPrjPartMng.Project);

                        foreach (PpObjectId acppObjId in acppObjList)
                        {
                            ProjectUtils.StoreLastHighlightedEntity(doc, dLM.MakeAcDbObjectId(acppObjId), acppObjId.SubIndex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Zooms to one plant object, opening its drawing if needed. On the P&amp;ID side every
        /// representation is handled and zoomed individually, in whatever drawing it lives. On the
        /// 3D side the drawing is opened writable, and the unconditional break means only the first
        /// representation found is handled. Null or unplaced ids return at once.
        /// </summary>
        internal void ZoomObject(PlantObjectId plObjId, bool isP3D, bool openDrawingIfNeeded = true, bool openReadOnly = true)
        {
            try
            {
                if (plObjId.IsNull || plObjId.IsNotPlaced) 
                    return;

                DataLinksManager dLM;
                Database localDb;
                Document doc;
                ObjectId objId;
                if (!isP3D)
                {
                    if (_pidPrjPartMng == null) return;
                    dLM = _pidPrjPartMng.DataLinksManager;
                    foreach (PpObjectId acppObjId in dLM.FindAcPpObjectIds((int)plObjId.RowId))
                    {
                        localDb = OpenDrawingForObjectId(acppObjId, false, dLM, openDrawingIfNeeded, openReadOnly);
                        if (localDb == null) continue;
                        doc = AppProjectManager.DocumentManager.MdiActiveDocument;
                        if (doc.Database != localDb)
                        {
                            doc = AppProjectManager.DocumentManager.GetDocument(localDb);
                            AppProjectManager.DocumentManager.MdiActiveDocument = doc;
                        }
                        if (doc == null) continue;

                        objId = dLM.MakeAcDbObjectId(acppObjId);
                        if (objId.IsValid && !objId.IsErased && !objId.IsEffectivelyErased)
                            ProjectUtils.ZoomToObject(doc, objId, true, true, acppObjId.SubIndex, true);
                    }
                }
                else
                {
                    if (_pipingPrjPartMng == null) return;
                    dLM = _pipingPrjPartMng.DataLinksManager;
                    foreach (PpObjectId acppObjId in dLM.FindAcPpObjectIds((int)plObjId.RowId))
                    {
                        // The caller's openReadOnly value is ignored here and false is passed, so
                        // a closed 3D drawing is opened writable and checked out when it is a
                        // collaboration project.
                        localDb = OpenDrawingForObjectId(acppObjId, isP3D, dLM, openDrawingIfNeeded, false);
                        if (localDb == null) continue;

                        doc = AppProjectManager.DocumentManager.MdiActiveDocument;
                        if (doc.Database != localDb)
                        {
                            doc = AppProjectManager.DocumentManager.GetDocument(localDb);
                            AppProjectManager.DocumentManager.MdiActiveDocument = doc;
                        }

                        if (doc != null)
                        {
                            // The previous highlight is cleared before the erased check, so a
                            // deleted target leaves nothing highlighted.
                            ProjectUtils.UnhighlightPreviousObjects(doc);

                            objId = dLM.MakeAcDbObjectId(acppObjId);
                            if (!objId.IsValid || objId.IsErased || objId.IsEffectivelyErased)
                                break;

                            PpObjectIdArray  acppObjList= new PpObjectIdArray();
                            acppObjList.AddLast(acppObjId);
                            CommonUIUtils.acppHighlightEntities(acppObjList, _pipingPrjPartMng.Project);
                            CommonUIUtils.acppZoomToEntities(acppObjList, _pipingPrjPartMng.Project);
                            ProjectUtils.StoreLastHighlightedEntity(doc, objId, acppObjId.SubIndex);
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens the drawing of the first representation that yields a database. A drawing whose
        /// check-out is refused returns null, and the loop then tries the next representation. Any
        /// exception, including DrawingClosedException when opening is not allowed, makes the
        /// method return null instead of throwing.
        /// </summary>
        public Database OpenDrawingForObjectId(int plId, bool isP3D, bool openDrawingIfNeeded = true, bool openReadOnly = false)
        {
            Database localDb = null;
            try
            {
                // The Piping or P&ID manager is chosen by isP3D; if that manager does not exist
                // the resulting exception is caught below and null is returned.
                DataLinksManager dLM = isP3D ? _pipingPrjPartMng.DataLinksManager : _pidPrjPartMng.DataLinksManager;

                PpObjectIdArray acppObjectIdList = dLM.FindAcPpObjectIds(plId);
                if (acppObjectIdList != null)
                {
                    foreach (PpObjectId acppObjId in acppObjectIdList)
                    {
                        localDb = OpenDrawingWithDwgId(acppObjId.DwgId, isP3D, dLM, openDrawingIfNeeded, openReadOnly);
                        if (localDb != null) break;
                    }
                }
                return localDb;
            }
            catch (Exception)
            {
                localDb = null;
                return localDb;
            }
        }
        public Database OpenDrawingForObjectId(long plId, bool isP3D, bool openDrawingIfNeeded = true, bool openReadOnly = false)
        {
            // The long id is cast to int before delegating; the PlantObjectId overload below goes
            // through this one with its RowId.
            return OpenDrawingForObjectId((int)plId, isP3D, openDrawingIfNeeded, openReadOnly);
        }
        public Database OpenDrawingForObjectId(PlantObjectId plObjId, bool isP3D, bool openDrawingIfNeeded = true, bool openReadOnly = false)
        {
            return OpenDrawingForObjectId(plObjId.RowId, isP3D, openDrawingIfNeeded, openReadOnly);
        }

        public Database OpenDrawingForObjectId(PpObjectId ppObjectId, bool isP3D, DataLinksManager dlm, bool openDrawingIfNeeded = true, bool openReadOnly = false)
        {
            // No lookup is needed here because the PpObjectId already carries its drawing id.
            return OpenDrawingWithDwgId(ppObjectId.DwgId, isP3D, dlm, openDrawingIfNeeded, openReadOnly);
        }

        /// <summary>
        /// Opens every drawing involved in a line group and returns the distinct databases. On the
        /// 3D side the group's related drawings are opened directly. On the P&amp;ID side only
        /// PipeLineGroup and SignalLineGroup are understood; their member lines are found and each
        /// line's drawing is opened. The result is null, not an empty list, when nothing opened,
        /// the id is invalid, the class is not recognised, or an exception occurs.
        /// </summary>
        public List<Database> OpenDrawingsForLineGroupId(PlantObjectId plObjId, bool isP3D, bool openDrawingIfNeeded = true, bool openReadOnly = false)
        {
            List<Database> localDbList = null;
            try
            {
                if (plObjId.IsValid)
                {
                    DataLinksManager dLM = null;
                    if (isP3D)
                    {
                        dLM = _pipingPrjPartMng.DataLinksManager;
                        var lineIds = dLM.GetRelatedRowIds("P3dDrawingLineGroupRelationship", "LineGroup", (int)plObjId.RowId, "Drawing");

                        if (lineIds != null)
                        {
                            foreach (int dwgId in lineIds)
                            {
                                Database localDb = OpenDrawingWithDwgId(dwgId, isP3D, dLM, openDrawingIfNeeded, openReadOnly);
                                if (localDb != null)
                                {
                                    // The list is created on the first opened database and
                                    // duplicates are skipped, since several ids can live in the
                                    // same drawing.
                                    if (localDbList == null)
                                        localDbList = new List<Database> { localDb };
                                    else if(!localDbList.Contains(localDb))
                                        localDbList.Add(localDb);
                                }
                                
                            }
                        }
                            
                    }
                    else
                    {
                        dLM = _pidPrjPartMng.DataLinksManager;
                        if (!string.IsNullOrWhiteSpace(plObjId.ClassName))
                        {
                            PnPRowIdArray lineIds = null;
                            if (plObjId.ClassName.Equals("PipeLineGroup"))
                                lineIds = dLM.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLineGroup", (int)plObjId.RowId, "PipeLine");
                            else if (plObjId.ClassName.Equals("SignalLineGroup"))
                                lineIds = dLM.GetRelatedRowIds("SignalLineGroupRelationship", "SignalLineGroup", (int)plObjId.RowId, "SignalLine");

                            if (lineIds != null)
                            {
                                foreach (int id in lineIds)
                                {
                                    // Each member line goes through OpenDrawingForObjectId, which
                                    // swallows its own failures, so one unopenable line does not
                                    // stop the others.
                                    Database localDb = OpenDrawingForObjectId(id, isP3D, openDrawingIfNeeded, openReadOnly);
                                    if (localDb != null)
                                    {
                                        if (localDbList == null)
                                            localDbList = new List<Database> { localDb };
                                        else if (!localDbList.Contains(localDb))
                                            localDbList.Add(localDb);
                                    }
                                }
                            }
                        }
                    }
                }
                return localDbList;
            }
            catch (Exception)
            {
                localDbList = null;
                return localDbList;
            }


        }

        /// <summary>
        /// Returns the database of an already open drawing, or opens it. GetDrawing succeeding
        /// means the drawing is loaded. When it throws and opening is allowed, a collaboration
        /// project first downloads the drawing behind a wait form. A writable open is checked out
        /// first, and a refused check-out returns null. The file is then opened through the
        /// document manager, and open failures are rethrown wrapped with the drawing id. When
        /// opening is not allowed, DrawingClosedException carries the drawing's file name.
        /// </summary>
        public Database OpenDrawingWithDwgId( int dwgId, bool isP3D, DataLinksManager dlm, bool openDrawingIfNeeded = true, bool openReadOnly = false)
        {
            Database localDb = null;
            try
            {
                localDb = dlm.GetDrawing(dwgId);
                return localDb;
            }
            catch (Exception ex)
            {
                if (openDrawingIfNeeded)
                {
                    if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
                    {
                        PnPProjectDrawing prjDrawing;
                        if (isP3D)
                            prjDrawing = PipingProjectPartManager.Project.GetProjectItem(dwgId) as PnPProjectDrawing;
                        else
                            prjDrawing = PidProjectPartManager.Project.GetProjectItem(dwgId) as PnPProjectDrawing;

                        if (prjDrawing != null)
                        {
                            // The wait form only covers download and check-out and is closed in
                            // finally, even when check-out fails and null is returned.
                            SplashScreenManager splashScreenMgr = new SplashScreenManager(null, typeof(DevExpressUtils.WaitFormDlg), true, true, false);
                            try
                            {
                                splashScreenMgr.ShowWaitForm();
                                splashScreenMgr.SetWaitFormLocation();
                                splashScreenMgr.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
                                splashScreenMgr.SetWaitFormDescription(string.Format(PlantToolsResources.DownloadingProgress, prjDrawing.Title));
                                prjDrawing.Download(false);
                                if (!openReadOnly)
                                {
                                    splashScreenMgr.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingOut);
                                    if (!prjDrawing.CheckOutDrawing(true))
                                        return null;
                                }
                            }
                            finally
                            {
                                splashScreenMgr.CloseWaitForm();
                            }
                        }
                    }

                    try
                    {
                        string dwgFilePath = (isP3D) ? _pipingPrjPartMng.GetDrawingFilePath(dwgId) : _pidPrjPartMng.GetDrawingFilePath(dwgId);
                        Document doc = AppProjectManager.DocumentManager.Open(dwgFilePath, openReadOnly);
                        localDb = doc.Database;
                    }
                    catch (Exception exc)
                    {
                        throw new Exception(string.Format(PlantToolsResources.Msg_DrawingCouldNotBeOpenedInReadOnlyMode, dwgId, exc.Message), exc);
                    }

                }
                else
                {
                    // The file name for the message is always looked up through the Piping
                    // project, whichever part the drawing belongs to.
                    var dwgFile = _pipingPrjPartMng.Project.GetDwgFile(dwgId);
                    string dwgFileName = GetDrawingFileName(dwgFile);
                    throw new DrawingClosedException(string.Format(PlantToolsResources.Msg_ObjectDwgNotOpened, dwgFileName), ex);
                }

                return localDb;
            }
        }

        #endregion

        #region Privates
        /// <summary>
        /// Maps a part type to its lazily created manager; only PnId and Piping are recognised, and
        /// anything else yields null.
        /// </summary>
        private IProjectPart_ GetProjectPartManager(ProjectPartType partType)
        {
            switch (partType)
            {
                case ProjectPartType.PnId:
                    return PnIdProjectPart;
                case ProjectPartType.Piping:
                    return PipingProjectPart;
            }
            return null;
        }

        private void OnProject_DrawingEndAdd(object sender, DrawingEndAddEventArgs args)
        {
            _drawingIsBeingAddedToPrj = false;
        }

        private void OnProject_DrawingBeginAdd(object sender, DrawingBeginAddEventArgs args)
        {
            _drawingIsBeingAddedToPrj = true;
        }

        /// <summary>
        /// Tries the already created P&amp;ID manager and then the Piping one, without forcing lazy
        /// creation, and returns the first valid id. When none matches, the result is Null and
        /// dwgGuid keeps whatever the last queried part assigned. The int overload below follows
        /// the same order.
        /// </summary>
        public PlantObjectId GetPlantObjectId(string objGuid, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;
            PlantObjectId plId = PlantObjectId.Null;

            var prjParts = new List<ProjectPartManager> { _pidPrjPartMng, _pipingPrjPartMng };
            foreach (var part in prjParts)
            {
                if (part == null) continue;
                plId = part.GetPlantObjectId(objGuid, out dwgGuid, objTypeString);
                if (plId.IsValid)
                    return plId;
            }
            return PlantObjectId.Null;
        }

        public PlantObjectId GetPlantObjectId(long pnpId, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;
            PlantObjectId plId = PlantObjectId.Null;
            // The long id is cast to int and the int overload does the search; any invalid result
            // is normalised to PlantObjectId.Null.
            plId = GetPlantObjectId((int)pnpId, out dwgGuid, objTypeString);
            if (!plId.IsValid)
                plId = PlantObjectId.Null;
            return plId;
        }

        public PlantObjectId GetPlantObjectId(int pnpId, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;
            PlantObjectId plId = PlantObjectId.Null;

            var prjParts = new List<ProjectPartManager> { _pidPrjPartMng, _pipingPrjPartMng };
            foreach (var part in prjParts)
            {
                if (part == null) continue;
                plId = part.GetPlantObjectId(pnpId, out dwgGuid, objTypeString);
                if (plId.IsValid)
                    return plId;
            }
            return PlantObjectId.Null;
        }

        /// <summary>
        /// Mirrors a relationship-types change into collaboration storage. The affected file is the
        /// one carried by the event or, if none, the project file for the event's part type. In
        /// collaboration projects with a resolvable file, Update downloads the file. The two Cloud
        /// modes check it out or add/check it in. The after-changes mode checks out, saves and
        /// checks back in, but only when there are pending changes.
        /// </summary>
        private void OnACPRelationshipTypesChanged(object sender, ACPRelationshipTypesChangedArgs e)
        {
            var coll = PlantProjectConfig.SettingsManager.Instance.CollaborationUtils;
            string relTypesFilename = null;
            if (e.RelationshipTypes != null)
            {
                relTypesFilename = e.RelationshipTypes.CalcFileName;
            }
            else
            {
                relTypesFilename = ACPRelationshipTypes.Instance.ProjectRelationshipTypesFileName(e.PartType);
            }

            // A file kept in the project's PlantTools.zip is checked out, in and downloaded as the zip.
            var zip = new PTZipFileManager(ACPRelationshipTypes.ProjectFolderPath);
            relTypesFilename = zip.IsPathInZip(relTypesFilename) ? zip.GetZipFilePath() : relTypesFilename;

            // Cloud operations need a collaboration project and a non-blank file name; without
            // them the switch still runs but only the local save can happen.
            bool doCloudOps = coll != null && coll.IsCollaborationProject() && !string.IsNullOrWhiteSpace(relTypesFilename);

            switch (e.Mode)
            {
                case ACPRelationshipTypesChangedArgs.CollaborationMode.Update:
                    if (doCloudOps)
                    {
                        coll.Download(relTypesFilename, true);
                    }
                    break;
                case ACPRelationshipTypesChangedArgs.CollaborationMode.CheckOutCheckInAfterChanges:
                    if (e.RelationshipTypes != null && e.RelationshipTypes.HasChanges())
                    {
                        if (doCloudOps)
                        {
                            // Check-out comes before the local save so the save writes over a
                            // checked-out copy and the check-in below uploads it.
                            coll.CheckOut(relTypesFilename);
                        }

                        // The save runs even outside collaboration projects, so local changes are
                        // always persisted in this mode.
                        e.RelationshipTypes.Save(false);

                        if (doCloudOps)
                        {
                            string[] files = { relTypesFilename };
                            coll.AddOrCheckIn(files, null);
                        }
                    }
                    break;
                case ACPRelationshipTypesChangedArgs.CollaborationMode.CloudAddOrCheckIn:
                    if (doCloudOps)
                    {
                        string[] files = { relTypesFilename };
                        coll.AddOrCheckIn(files, null);
                    }
                    break;
                case ACPRelationshipTypesChangedArgs.CollaborationMode.CloudCheckOut:
                    if (doCloudOps)
                    {
                        coll.CheckOut(relTypesFilename);
                    }
                    break;
            }

        }
        #endregion

        #region IP&ID property definition on Config level
        /// <summary>
        /// Returns the configuration-level class definition for the P&amp;ID, 3D or, for drawings
        /// only, ortho side. "PnPDrawings" uses the dedicated drawings definition, and any other
        /// name is looked up by class name. A side that is missing or has no database, an empty
        /// name, or an unmatched class type gives null. Exceptions are logged and rethrown.
        /// </summary>
        public IClassDefinition GetConfigClassDefinition(FenroNor.ElriTor.Enums.ClassType classType, string className)
        {
            IClassDefinition @class = null;
            try
            {
                if (!string.IsNullOrEmpty(className))
                {
                   // The comparison is ordinal and case-sensitive, so a differently cased
                   // "pnpdrawings" is looked up as an ordinary class name.
                   if (className.Equals("PnPDrawings"))
                    {
                        if (classType == FenroNor.ElriTor.Enums.ClassType.PID && PnIdProjectPart != null && PnIdProjectPart.Database != null)
                            @class = PnIdProjectPart.Database.GetDrawingsClassDefinition();
                        else if (classType == FenroNor.ElriTor.Enums.ClassType.P3D && PipingProjectPart != null && PipingProjectPart.Database != null)
                            @class = PipingProjectPart.Database.GetDrawingsClassDefinition();
                        else if (classType == FenroNor.ElriTor.Enums.ClassType.ORTHO && OrthoProjectPart != null && OrthoProjectPart.Database != null)
                            @class = OrthoProjectPart.Database.GetDrawingsClassDefinition();
                    }
                    else
                    {
                        if (classType == FenroNor.ElriTor.Enums.ClassType.PID && PnIdProjectPart != null && PnIdProjectPart.Database != null)
                            @class = PnIdProjectPart.Database.GetClassDefinition(className);
                        else if (classType == FenroNor.ElriTor.Enums.ClassType.P3D && PipingProjectPart != null && PipingProjectPart.Database != null)
                            @class = PipingProjectPart.Database.GetClassDefinition(className);
                    }
                }

                return @class;
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                throw;
            }
        }
        #endregion
    }
}

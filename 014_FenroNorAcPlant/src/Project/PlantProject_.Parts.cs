using System;
using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;

namespace FenroNor.AcPlant.Project
{
    /// <summary>
    /// The project as the programs' code sees it (<see cref="IPlantProject_"/>): its parts with
    /// their databases and drawings, its standard, host version and project properties.
    /// </summary>
    public partial class PlantProject_
    {
        private readonly Dictionary<ProjectPartType, ProjectPart_> _parts = new Dictionary<ProjectPartType, ProjectPart_>();
        private ProjectProperties _projectProperties;

        public IProjectPart_ PnIdProjectPart => GetProjectPart(ProjectPartType.PnId);

        public IProjectPart_ PipingProjectPart => GetProjectPart(ProjectPartType.Piping);

        public IProjectPart_ IsoProjectPart => GetProjectPart(ProjectPartType.Iso);

        public IProjectPart_ OrthoProjectPart => GetProjectPart(ProjectPartType.Ortho);

        public IProjectPart_ MiscProjectPart => GetProjectPart(ProjectPartType.Misc);

        /// <summary>The string tables of the CAD host are not read by the programs.</summary>
        public IProjectLocalizationManager ProjectLocalizationManager => null;

        public StandardType ProjectStandard => PlantUtils.GetStandardTypeFromString(_project.Standard);

        public AutoCADVersion AutoCADVersion => AutoCADVersionHelper.GetProjectVersion(_project.Version, _project.VersionMinor);

        public INPOUtils NPOxUtils { get; set; }

        /// <summary>The CAD host's part of this type, or null when the project has none.</summary>
        internal Autodesk.ProcessPower.ProjectManager.Project GetHostPart(ProjectPartType partType) =>
            _project?.ProjectParts[partType.ToString()];

        /// <summary>The part of this type (named as the type, e.g. "PnId"), or null when the project has none.</summary>
        public IProjectPart_ GetProjectPart(ProjectPartType partType)
        {
            if (_parts.TryGetValue(partType, out ProjectPart_ part))
            {
                return part;
            }

            Autodesk.ProcessPower.ProjectManager.Project hostPart = _project?.ProjectParts[partType.ToString()];
            if (hostPart == null)
            {
                return null;
            }

            part = new ProjectPart_(this, hostPart, partType) { NPOxUtils = NPOxUtils };
            _parts[partType] = part;
            return part;
        }

        public IProjectPart_ GetProjectPart(string name) =>
            Enum.TryParse(name, true, out ProjectPartType partType) ? GetProjectPart(partType) : null;

        /// <summary>The project properties (kept in the P&amp;ID part), or null without that part.</summary>
        public CategorizedProperties GetProjectProperties()
        {
            Autodesk.ProcessPower.ProjectManager.Project pnid = _project?.ProjectParts[ProjectPartType.PnId.ToString()];
            if (_projectProperties == null && pnid != null)
            {
                _projectProperties = new ProjectProperties(pnid);
            }

            return _projectProperties;
        }

        /// <summary>The drawing's title, else its name.</summary>
        public string GetDrawingDisplayName(DrawingFileProjectItem dwgFileItem) =>
            string.IsNullOrEmpty(dwgFileItem?.Title) ? dwgFileItem?.DrawingName : dwgFileItem.Title;

        public long GetObjectId(string rowGuid) => PnIdProjectPart?.GetObjectId(rowGuid) ?? 0;

        public string GetObjectGuid(PlantObjectId plantObjId) => PnIdProjectPart?.GetObjectGuid(plantObjId);

        public string GetObjectGuid(int rowId) => PnIdProjectPart?.GetObjectGuid(rowId);

        public Type GetDataType(int rowId, string propertyName, bool isP3dPart) =>
            (isP3dPart ? PipingProjectPart : PnIdProjectPart)?.GetDataType(rowId, propertyName);

        public PlantObjectId GetPlantObjectId(string objGuid, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;
            return PnIdProjectPart?.GetPlantObjectId(objGuid, out dwgGuid, objTypeString) ?? PlantObjectId.Null;
        }

        /// <summary>The class of the P&amp;ID, Piping or Ortho part's database.</summary>
        public IClassDefinition GetConfigClassDefinition(ClassType classType, string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }

            IProjectPart_ part = classType == ClassType.PID ? PnIdProjectPart
                : classType == ClassType.P3D ? PipingProjectPart
                : classType == ClassType.ORTHO ? OrthoProjectPart : null;
            IDatabase_ db = part?.Database;
            if (db == null)
            {
                return null;
            }

            return className == "PnPDrawings" ? db.GetDrawingsClassDefinition() : db.GetClassDefinition(className);
        }
    }
}

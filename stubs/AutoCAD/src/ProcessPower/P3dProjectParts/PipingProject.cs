// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dProjectParts): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.P3dProjectParts
{
    /// <summary>The 3D piping part of a Plant project, with its connection rules and units.</summary>
    public class PipingProject : DwgProject
    {
        private P3dConnectionManager.ConnectionManager _connectionManager;

        internal PipingProject(PlantProject owner, string name, string drawingFolder, string databaseFile)
            : base(owner, name, drawingFolder, databaseFile)
        {
        }

        /// <summary>The connection rules of the project (read on first use).</summary>
        public override object ConnectionManager => _connectionManager ?? (_connectionManager = new P3dConnectionManager.ConnectionManager(ProjectFolderPath));

        /// <summary>The part's piping data links (its line groups).</summary>
        public PnP3dDataLinks.DataLinksManager3d DataLinksManager3d => new PnP3dDataLinks.DataLinksManager3d(DataLinksManager?.GetPnPDatabase());

        /// <summary>A ProjectUnitsType name: the project's unit "in" is Inch, "mm" Metric, or the name itself.</summary>
        public string ProjectUnits
        {
            get
            {
                string unit = OwnerPlantProject.Unit;
                return string.Equals(unit, "in", StringComparison.OrdinalIgnoreCase) ? ProjectUnitsType.Inch.ToString()
                    : string.IsNullOrEmpty(unit) || string.Equals(unit, "mm", StringComparison.OrdinalIgnoreCase) ? ProjectUnitsType.Metric.ToString()
                    : unit;
            }
        }


        /// <summary>Adds a spec file to the part under the parent folder; returns the global id of its item.</summary>
        public string AddPnPSpecFile(string filePath, string parentGuid, string name, ref bool propagateTimeStamps)
        {
            propagateTimeStamps = false;
            return AddFile(filePath, parentGuid, name);
        }

        // Layer and color automation schemes and tag formats that PlantSync reads and writes,
        // held in memory for the session.
        private sealed class LayerColorScheme
        {
            public string ColorBy = "";
            public string LayerBy = "";
            public string PipeSupportsLayerTemplate = "";
            public System.Collections.Hashtable Colors = new System.Collections.Hashtable();
        }

        private readonly System.Collections.Generic.Dictionary<string, LayerColorScheme> _schemes =
            new System.Collections.Generic.Dictionary<string, LayerColorScheme>(StringComparer.OrdinalIgnoreCase);
        private readonly System.Collections.Generic.Dictionary<string, string[]> _tagFormats =
            new System.Collections.Generic.Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        private bool _automateLayerAndColor;
        private string _currentScheme = "";

        public string DefaultConnectorsConfigFile => System.IO.Path.Combine(ProjectFolderPath, "DefaultConnectorsConfig.xml");
        private string _specSheetsDirectory, _equipmentSnapshotDirectory;

        public string SpecSheetsDirectory
        {
            get => _specSheetsDirectory ?? System.IO.Path.Combine(ProjectFolderPath, "Spec Sheets");
            set => _specSheetsDirectory = value;
        }

        public string EquipmentSnapshotDirectory
        {
            get => _equipmentSnapshotDirectory ?? System.IO.Path.Combine(ProjectFolderPath, "Equipment Templates");
            set => _equipmentSnapshotDirectory = value;
        }
        public string PipeBendConfigFile => System.IO.Path.Combine(ProjectFolderPath, "PipeBendConfig.xml");

        public System.Collections.Specialized.StringCollection SpecSheetNames
        {
            get
            {
                var names = new System.Collections.Specialized.StringCollection();
                if (System.IO.Directory.Exists(SpecSheetsDirectory))
                    foreach (string file in System.IO.Directory.GetFiles(SpecSheetsDirectory))
                        names.Add(System.IO.Path.GetFileName(file));
                return names;
            }
        }

        public System.Collections.Specialized.StringCollection SpecFileNames { get; } = new System.Collections.Specialized.StringCollection();

        public double MinimumPipeLength { get; set; }
        public double WeldDiameter { get; set; }
        public double WaferBoltRounding { get; set; }
        public double WeldGapSize { get; set; }
        public bool UseWeldGaps { get; set; }

        public void GetAutomateLayerAndColor(ref bool value) => value = _automateLayerAndColor;
        public void SetAutomateLayerAndColor(bool value) => _automateLayerAndColor = value;
        public void GetCurrentAutomationScheme(ref string scheme) => scheme = _currentScheme;
        public void SetCurrentAutomationScheme(string scheme) => _currentScheme = scheme;

        public System.Collections.Specialized.StringCollection GetAllSchemes()
        {
            var names = new System.Collections.Specialized.StringCollection();
            foreach (string name in _schemes.Keys)
                names.Add(name);
            return names;
        }

        public bool CheckSchemeExists(string scheme) => _schemes.ContainsKey(scheme);

        private LayerColorScheme Scheme(string name)
        {
            if (!_schemes.TryGetValue(name, out LayerColorScheme scheme))
                _schemes[name] = scheme = new LayerColorScheme();
            return scheme;
        }

        public void GetColorByProp(string scheme, ref string value) => value = _schemes.TryGetValue(scheme, out var s) ? s.ColorBy : "";
        public void GetLayerByProp(string scheme, ref string value) => value = _schemes.TryGetValue(scheme, out var s) ? s.LayerBy : "";
        public void GetPipeSupportsLayerTemplateProp(string scheme, ref string value) => value = _schemes.TryGetValue(scheme, out var s) ? s.PipeSupportsLayerTemplate : "";
        public void GetColorSettings(string scheme, ref System.Collections.Hashtable settings) => settings = _schemes.TryGetValue(scheme, out var s) ? (System.Collections.Hashtable)s.Colors.Clone() : new System.Collections.Hashtable();

        public void UpdateSchemeName(string oldName, string newName)
        {
            if (!_schemes.TryGetValue(oldName, out LayerColorScheme scheme))
                return;
            _schemes.Remove(oldName);
            _schemes[newName] = scheme;
        }

        public void UpdateColorByProp(string scheme, string value) => Scheme(scheme).ColorBy = value;
        public void UpdateLayerByProp(string scheme, string value) => Scheme(scheme).LayerBy = value;
        public void UpdatePipeSupportsLayerTemplateProp(string scheme, string value) => Scheme(scheme).PipeSupportsLayerTemplate = value;
        public void AddColorSetting(string scheme, string key, Autodesk.AutoCAD.Colors.Color color) => Scheme(scheme).Colors[key] = color;
        public void UpdateColorSetting(string scheme, string key, Autodesk.AutoCAD.Colors.Color color) => Scheme(scheme).Colors[key] = color;
        public void ClearColorSettings(string scheme) { if (_schemes.TryGetValue(scheme, out var s)) s.Colors.Clear(); }
        public void RemoveScheme(string scheme) => _schemes.Remove(scheme);

        public void CreateLayerAndColorSchemeCopy(string source, string copy)
        {
            var src = Scheme(source);
            _schemes[copy] = new LayerColorScheme { ColorBy = src.ColorBy, LayerBy = src.LayerBy, PipeSupportsLayerTemplate = src.PipeSupportsLayerTemplate, Colors = (System.Collections.Hashtable)src.Colors.Clone() };
        }

        public void GetTagFormat(string name, out string oldFormat, out string newFormat)
        {
            _tagFormats.TryGetValue(name, out string[] formats);
            oldFormat = formats?[0];
            newFormat = formats?[1];
        }

        public void SetTagFormat(string name, string oldFormat, string newFormat, bool overwrite)
        {
            if (overwrite || !_tagFormats.ContainsKey(name))
                _tagFormats[name] = new[] { oldFormat, newFormat };
        }

        public void DeleteTagFormat(string name, bool deleteUnused) => _tagFormats.Remove(name);
}
}

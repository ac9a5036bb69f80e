// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dProjectParts): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.P3dProjectParts
{
    /// <summary>The orthographic drawings part of a Plant project.</summary>
    public class OrthoProject : DwgProject
    {
        internal OrthoProject(PlantProject owner, string name, string drawingFolder, string databaseFile)
            : base(owner, name, drawingFolder, databaseFile)
        {
        }
    

        public const string DefaultStyleName = "Default";

        private readonly System.Collections.Generic.Dictionary<string, string> _variables =
            new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

        public string GetOrthoStyleConfigFile(string styleName) => System.IO.Path.Combine(ProjectFolderPath, "Orthos", "Styles", styleName + ".xml");

        public string GetOrthoBOMConfigFile(string styleName) => System.IO.Path.Combine(ProjectFolderPath, "Orthos", "Styles", styleName + ".BOM.xml");

        public void GetProjectVariable(string name, out string value) => _variables.TryGetValue(name, out value);

        public void SetProjectVariable(string name, string value) => _variables[name] = value;
}
}

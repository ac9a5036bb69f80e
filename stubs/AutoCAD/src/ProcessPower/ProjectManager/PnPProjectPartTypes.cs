// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>The kinds of project parts, with the names the project file gives them.</summary>
    public class PnPProjectPartTypes
    {
        private PnPProjectPartTypes(string name)
        {
            Name = name;
        }

        public static PnPProjectPartTypes Misc { get; } = new PnPProjectPartTypes("Misc");

        public string Name { get; }
    }
}

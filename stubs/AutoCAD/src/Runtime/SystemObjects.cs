// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Objects of the running host.</summary>
    public static class SystemObjects
    {
        public static VariableCollection Variables { get; } = new VariableCollection();

        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
    }
}

// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Windows
{
    /// <summary>One page of a palette set.</summary>
    public class Palette
    {
        internal Palette(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

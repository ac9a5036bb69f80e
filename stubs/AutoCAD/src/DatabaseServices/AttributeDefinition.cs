// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>An attribute of a block definition: its tag and whether its value is fixed.</summary>
    public class AttributeDefinition : DBText
    {
        public string Tag { get; set; }

        public bool Constant { get; set; }
    }
}

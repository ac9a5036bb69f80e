// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.EditorInput
{
    public class PromptSelectionOptions
    {
        public bool AllowDuplicates { get; set; }

        public bool AllowSubSelections { get; set; }

        public bool SingleOnly { get; set; }

        public string MessageForAdding { get; set; } = "\nSelect objects:";
    }
}

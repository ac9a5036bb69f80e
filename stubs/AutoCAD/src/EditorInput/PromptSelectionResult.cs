// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.EditorInput
{
    public class PromptSelectionResult : SelectionSetResult
    {
        public PromptSelectionResult(PromptStatus status, SelectionSet value)
            : base(status, value)
        {
        }
    }
}

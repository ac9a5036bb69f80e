// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>Outcome of a selection: its status and the selected objects (null when nothing was selected).</summary>
    public class SelectionSetResult
    {
        public SelectionSetResult(PromptStatus status, SelectionSet value)
        {
            Status = status;
            Value = value;
        }

        public PromptStatus Status { get; }

        public SelectionSet Value { get; }
    }
}

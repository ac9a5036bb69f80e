// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.EditorInput
{
    public class PromptIntegerResult : PromptResult
    {
        public PromptIntegerResult(PromptStatus status, string stringResult, int value)
            : base(status, stringResult)
        {
            Value = value;
        }

        public int Value { get; }
    }
}

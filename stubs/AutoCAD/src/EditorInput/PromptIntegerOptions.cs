// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.EditorInput
{
    public class PromptIntegerOptions : PromptOptions
    {
        public PromptIntegerOptions(string message)
            : base(message)
        {
        }

        public bool AllowZero { get; set; } = true;

        public bool AllowNegative { get; set; } = true;

        public int DefaultValue { get; set; }
    }
}

// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Styles): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.Styles
{
    /// <summary>Whether placing an object of a style prompts for its tag.</summary>
    public enum TagType
    {
        NoPrompt,
        AlwaysPrompt,
        Hide
    }
}

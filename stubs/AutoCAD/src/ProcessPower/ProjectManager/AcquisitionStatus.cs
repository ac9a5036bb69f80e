// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>State of an acquired property value of an object.</summary>
    public enum AcquisitionStatus
    {
        None = 0,
        No,
        Yes,
        ByReferenceData,
        Software,
        ValueAcquired,
        ManualChangeApplied,
        ManualChangeOnGoing,
        PropertySourceDisabled,
        ClassBeforeOverride,
        ClassAfterOverride,
    }
}

// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>What a trigger runs its rule on.</summary>
    public enum PnPTargetObject
    {
        CurrentPipingComponent,
        CurrentPipingComponentSize,
        CurrentPipelineItem,
        CurrentPipingNetworkSystem,
        // The P&ID targets.
        triggerTargetAttributes,
        triggerTargetAttributeColumn,
        triggerTargetTag,
        triggerTargetTagAttribute
    }
}

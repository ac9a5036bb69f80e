/*
 * Four plant link states, numbered zero to three as declared.
 */
namespace FenroNor.PluginUtils.PlantLink
{
    public enum Status
    {
        NotInitialized,
        Success,
        Disabled,
        Fail
    }
}

/*
 * Four legend states, numbered zero to three as declared.
 */
namespace FenroNor.PluginUtils.Legend
{
    public enum Status
    {
        NotInitialized,
        Success,
        Disabled,
        Fail
    }
}

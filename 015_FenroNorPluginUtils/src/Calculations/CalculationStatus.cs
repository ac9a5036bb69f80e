/*
 * Names the states a calculation can be in, numbered from zero in declared order.
 */
namespace FenroNor.PluginUtils.Calculations
{
    public enum CalculationStatus
    {
        NotInitialized,
        Success,
        Disabled,
        Fail,
        Duplicate,
        Running,
        ScriptCompilationSuccess,
        ScriptCompilationWarning,
        WrongPlantProjectId,
    }
}

/*
 * Three display modes; ShowOldAndNew is 0, hence the default value.
 */
namespace FenroNor.PlantReporterCommon.Revisions
{
    public enum ValuesShowModes
    {
        ShowOldAndNew,
        ShowOnlyNew,
        ShowOnlyOld
    }
}

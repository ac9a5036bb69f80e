/*
 * Two report table kinds; implicit values make Source 0 and Layout 1.
 */
namespace FenroNor.PlantReporterCommon.Revisions
{
    public enum ReportTableTypes
    {
        Source,
        Layout
    }
}

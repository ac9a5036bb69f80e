/*
 * Public enum of three event kinds: BeforePrint, SummaryCalculated and PrintOnPage.
 */
namespace FenroNor.PlantReporter.Revisions
{
    public enum EventTypes
    {
        BeforePrint,
        SummaryCalculated,
        PrintOnPage
    }
}

// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnIDObjects
{
    /// <summary>Kind of a P&amp;ID asset.</summary>
    public enum AssetType
    {
        Unknown,
        Vessel,
        Valve,
        SolenoidValve,
        Instrument,
        OPCInstrument,
        PipingComponent,
        PipingSpecBreak,
        SpecificationBreak,
        Connector,
        Port,
        TakeOffPoint,
        MaterialTakeOff
    }
}

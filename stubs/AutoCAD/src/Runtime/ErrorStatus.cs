// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Error codes carried by Autodesk.AutoCAD.Runtime.Exception.</summary>
    public enum ErrorStatus
    {
        OK = 0,
        NotApplicable,
        InvalidInput,
        KeyNotFound,
        NullObjectId,
        WasErased,
        NotOpenForWrite,
        WrongDatabase,
        FileNotFound,
        NoActiveTransactions,
        NullExtents,
    }
}

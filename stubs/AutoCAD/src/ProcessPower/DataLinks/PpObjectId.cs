// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>A drawing object as the project sees it: the drawing's id and the object's handle in it.</summary>
    public struct PpObjectId
    {
        public PpObjectId(int dwgId, long handle)
        {
            DwgId = dwgId;
            dbHandle = handle;
        }

        /// <summary>Id of the project drawing that holds the object (-1 when not known).</summary>
        public int DwgId { get; }

        /// <summary>Handle value of the object in its drawing database.</summary>
        public long dbHandle { get; }

        public bool IsNull => dbHandle == 0;

        public static PpObjectId Null => new PpObjectId(-1, 0);

        /// <summary>Index of a sub-entity of the object; whole objects here.</summary>
        public int SubIndex => 0;
    }
}

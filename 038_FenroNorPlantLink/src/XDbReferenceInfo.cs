using Autodesk.ProcessPower.DataObjects;
using FenroNor.ElriTor.Enums;

namespace FenroNor.PlantLink
{
    /// <summary>
    /// An external-data reference of an extension link with the sync mode and write-back option of
    /// the extension columns that share it.
    /// </summary>
    internal class XDbReferenceInfo
    {
        public XDbReferenceInfo(PnPXDbReference reference, SyncMode syncMode, bool writeBackOption)
        {
            Reference = reference;
            SyncMode = syncMode;
            WriteBackOption = writeBackOption;
        }

        public PnPXDbReference Reference { get; }

        public SyncMode SyncMode { get; }

        public bool WriteBackOption { get; }
    }
}

// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.CloudService): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.CloudService
{
    /// <summary>A file as the cloud service's data management holds it: its ids, storage and size.</summary>
    public class DmFile
    {
        public string FileName { get; set; }

        public string FileUrn { get; set; }

        public string VersionUrn { get; set; }

        public string FileStorageObject { get; set; }

        public long FileSize { get; set; }
    }
}

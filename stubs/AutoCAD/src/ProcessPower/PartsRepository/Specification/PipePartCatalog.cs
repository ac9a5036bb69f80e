// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PartsRepository.Specification): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PartsRepository.Specification
{
    /// <summary>A pipe parts catalog (.pcat).</summary>
    public class PipePartCatalog : PartsRepository
    {
        private PipePartCatalog(string fileName)
            : base(fileName)
        {
        }

        public static PipePartCatalog OpenCatalog(string fileName) => new PipePartCatalog(fileName);
    }
}

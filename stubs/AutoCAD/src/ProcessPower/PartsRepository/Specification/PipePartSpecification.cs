// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PartsRepository.Specification): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PartsRepository.Specification
{
    /// <summary>A pipe spec sheet (.pspx).</summary>
    public class PipePartSpecification : PartsRepository
    {
        private PipePartSpecification(string fileName)
            : base(fileName)
        {
        }

        public static PipePartSpecification OpenSpecification(string fileName) => new PipePartSpecification(fileName);
    }
}

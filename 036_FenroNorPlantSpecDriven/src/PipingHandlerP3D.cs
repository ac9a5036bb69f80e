using System;

namespace FenroNor.PlantSpecDriven
{
    internal partial class PipingHandler : IDisposable
    {
        /// <summary>
        /// The constructor body is empty, so neither argument is stored or used.
        /// </summary>
        public PipingHandler(ProjectManager prjMng, SpecDrivenClassLink specLink)
        {
        }

        /// <summary>Nothing is held, so there is nothing to release.</summary>
        public void Dispose()
        {
        }
    }
}

using Xunit;

namespace FenroNor.Tests.Part014
{
    /// <summary>Tests that open and close the host's current project run one after the other.</summary>
    [CollectionDefinition("PlantApplication", DisableParallelization = true)]
    public class PlantApplicationCollection
    {
    }
}

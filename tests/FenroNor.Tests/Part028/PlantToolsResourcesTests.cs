using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolResources.Resources;
using Xunit;

namespace FenroNor.Tests.Part028
{
    /// <summary>The texts that the other parts take from 028.</summary>
    [Collection("PlantApplication")]
    public class PlantToolsResourcesTests
    {
        [Fact]
        public void TheMissingClassSetupMessageNamesTheClass()
        {
            // As the properties palette (025) formats it for an object whose class has no setup.
            Assert.Contains("'Pump'", string.Format(PlantToolsResources.NoClassSetupFoundFormat_Content0, "'Pump'"));
        }

        [Fact]
        public void TheCopyDirectionsAreNamedAsTheInconsistenciesPaletteAppliesThem()
        {
            // 036 copies a PIDToP3DCopy row from P&ID to 3D (OnCopyPIDTo3D), a P3DToPIDCopy row the other way.
            Assert.Equal("P&ID To Plant3D Copy", InconsistencyUpdateType.PIDToP3DCopy.DisplayName());
            Assert.Equal("Plant3D To P&ID Copy", InconsistencyUpdateType.P3DToPIDCopy.DisplayName());
            Assert.Equal(InconsistencyUpdateType.PIDToP3DCopy, "P&ID To Plant3D Copy".ToInconsistencyUpdateType());
        }
    }
}

using System.Collections.Generic;
using FenroNor.PlantLink;
using Xunit;

namespace FenroNor.Tests.Part038
{
    public class PlantLinkCommandsTests
    {
        [Fact]
        public void WithoutLicence_EveryCommandButTheAlwaysAvailableIsListedForVeto()
        {
            PelberaPlantLinkCommands._acpCommandsList = null;

            Assert.Null(PelberaPlantLinkCommands.GetACPCommandsList(new List<string> { "PelberaPl" }, true));
            List<string> vetoed = PelberaPlantLinkCommands.GetACPCommandsList(new List<string> { "PelberaPl" }, false);

            Assert.Equal(8, vetoed.Count);
            Assert.Contains("PELBERAPLUPDATELINKS", vetoed);
            Assert.Contains("PELBERAPLSLINENAMES", vetoed);
            Assert.DoesNotContain("PELBERAPL", vetoed);
        }
    }
}

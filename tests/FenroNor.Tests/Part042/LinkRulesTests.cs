/*
 * Checks two link rules that need no project. The image column name of a spec-driven link must
 * match a mapped external column exactly, including case, and must be usable in a file name. A
 * ConfigurationStatus switches to Fail as soon as an error is set, and describes itself by that
 * error's message, or by the generic failed text when there is no error.
 */
using System;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part042
{
    public class LinkRulesTests
    {
        [Fact]
        public void TheImageColumnMustBeAFileSafeColumnTheLinkUses()
        {
            var config = SpecDrivenLinkConfiguration.CreateNew();
            // The column is hidden, yet it still counts as a column the link uses.
            config.MappedColumns.Add(new MappedColumnInfo { ExternalColumn = "ImageFile", Visible = false });

            ConfigUtils.ValidateLinkConfigImageExternalColumnName("ImageFile", config);
            Assert.Throws<ValidationException>(() => ConfigUtils.ValidateLinkConfigImageExternalColumnName("imagefile", config));
            Assert.Throws<ValidationException>(() => ConfigUtils.ValidateLinkConfigImageExternalColumnName("Image/File", config));
        }

        [Fact]
        public void AFailedLinkShowsItsErrorElseTheGenericText()
        {
            var status = new ConfigurationStatus { Status = Status.Success };
            status.Error = new InvalidOperationException("Table SPEC missing");

            Assert.Equal(Status.Fail, status.Status);
            Assert.Equal("Table SPEC missing", status.Description);
            status.Error = null;
            Assert.Equal(PlantToolsResources.LinkStatus_Failed, status.Description);
            // A status value outside the enum makes Description throw instead of falling back to
            // some text.
            Assert.Throws<ArgumentOutOfRangeException>(() => new ConfigurationStatus { Status = (Status)9 }.Description);
        }
    }
}

/*
 * Checks two rules of spec-driven link configurations. A new configuration's default attribute
 * flow follows the SpecColumn of that same configuration, even when another one is created
 * afterwards. A BranchClass whose Conditions change after a failed Parse returns only the
 * parameters of the new text.
 */
using System;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using Xunit;

namespace FenroNor.Tests.Part019
{
    /// <summary>Rules of a spec-driven link configuration that the link reads as it works.</summary>
    public class SpecDrivenLinkTests
    {
        [Fact]
        public void TheDefaultAttributeFlowTakesTheSpecColumnOfItsOwnConfiguration()
        {
            var first = SpecDrivenLinkConfiguration.CreateNew();
            SpecDrivenLinkConfiguration.CreateNew();
            first.LinkedFieldsSettings.SpecColumn = "Spec";

            Assert.Equal("Spec", first.AttributeFlowSettings.AttributeFlowProperties[1].PropertyName);
        }

        [Fact]
        public void ABranchRuleCorrectedAfterAFailedParseHoldsOnlyItsOwnParameters()
        {
            var rule = new BranchClass { Conditions = "[MainLine.Size] = [Pipe.Size]" };
            Assert.ThrowsAny<Exception>(() => rule.Parse());

            rule.Conditions = "[MainLine.Size] = 2";

            // Assert.Single fails if a parameter from the failed parse is still held.
            Assert.Equal("[MainLine.Size]", Assert.Single(rule.Parse()).ParameterExpression);
        }
    }
}

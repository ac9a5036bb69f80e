/*
 * Builds a palette configuration with one class holding one tab, takes a save copy, then checks
 * that HasChanges detects reordering alone. First the tab's group order is reversed; then, after a
 * fresh save copy, the class's tab order is reversed. Reversing changes no names, so only an
 * order-aware comparison reports these changes.
 */
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using Xunit;

namespace FenroNor.Tests.Part019
{
    [Collection("PlantApplication")]
    public class PropertiesPaletteTests
    {
        [Fact]
        public void ReorderingTheTabsOrTheGroupsOfAClassIsAChangeToSave()
        {
            var tab = new TabDefinition { Name = "General", GroupsOrder = new List<string> { "Data", "Process" } };
            var pump = new ClassConfiguration { ClassName = "Pump", TabsOrder = new List<string> { "General", "Extra" } };
            pump.Tabs.Add(tab);
            var config = new PaletteConfiguration();
            config.AddClassConfiguration(PaletteConfigurationCategory.PnId, pump);
            config.MakeSaveCopy();

            tab.GroupsOrder.Reverse();
            Assert.True(config.HasChanges());

            // A new save copy is taken so that the second check sees only the tab reorder.
            config.MakeSaveCopy();
            pump.TabsOrder.Reverse();
            Assert.True(config.HasChanges());
        }
    }
}

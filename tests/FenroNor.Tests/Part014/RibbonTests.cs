/*
 * Checks how plug-ins build their panels on a shared ribbon tab through AcadRibbon. PluginRibbon
 * describes one tab with one panel of menu macros; Init passes that tree and the PlantTools
 * resources to RibbonInit, and Enable and Disable switch the panel's items. The test registers two
 * plug-ins for the same tab id and checks that one tab holds both panels. It then checks the text,
 * size, command and toggle state of the built items and switches items off and on. Finally it
 * removes the tab and raises the WSCURRENT change, expecting the tab to be rebuilt with both
 * panels.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Windows;
using FenroNor.AcPlant.AcadRibbon;
using FenroNor.PlantToolResources.Resources;
using Xunit;
using RibbonButtonStyle = FenroNor.AcPlant.AcadRibbon.RibbonButtonStyle;
using RibbonRowPanelResizeStyle = FenroNor.AcPlant.AcadRibbon.RibbonRowPanelResizeStyle;

namespace FenroNor.Tests.Part014
{
    public class RibbonTests
    {
        /// <summary>A plug-in's ribbon as the plug-ins write theirs: one panel on the shared PlantTools tab.</summary>
        private class PluginRibbon : AcadRibbon
        {
            /// <summary>
            /// The root of the macro tree that RibbonInit turns into ribbon items.
            /// </summary>
            private readonly MenuMacroRibbonTab _tab;
            /// <summary>
            /// The panels this plug-in owns. Enable and Disable touch only these, so the other
            /// plug-in's panel stays as it is.
            /// </summary>
            private readonly List<string> _panelIds;

            public PluginRibbon(string panelId, string buttonKey, string buttonText)
            {
                _panelIds = new List<string> { panelId };
                // Both plug-ins use this tab id and title, so their panels share one tab.
                _tab = new MenuMacroRibbonTab("ID_TAB_TestTools", "PlantTools", "PTTab", "PT", true)
                {
                    Items = new List<MenuMacro>
                    {
                        new MenuMacroRibbonPanel(panelId, panelId, panelId + "Menu", null, true)
                        {
                            Items = new List<MenuMacro>
                            {
                                new MenuMacroRibbonRow(panelId + "Row0", null, null, true)
                                {
                                    // The main button's key is looked up in the resources. When
                                    // the key is missing, the given text is used, as the sync
                                    // panel's "Synchronize" shows.
                                    Items = new List<MenuMacro>
                                    {
                                        new MenuMacroRibbonButton(panelId + "Main", buttonText, "RUNMAIN", null, buttonKey, "M", RibbonButtonStyle.LargeWithText, true),
                                        new MenuMacroRibbonRowPanel(panelId + "RowPanel", null, null, RibbonRowPanelResizeStyle.AllowCollapse, 100, true, true)
                                        {
                                            Items = new List<MenuMacro>
                                            {
                                                new MenuMacroRibbonRow(panelId + "Inner", null, null, true)
                                                {
                                                    // The toggle's key is missing from the resources, so
                                                    // its text stays "Palette".
                                                    Items = new List<MenuMacro>
                                                    {
                                                        new MenuMacroRibbonToggleButton(panelId + "Palette", "Palette", "RUNPALETTE", null, "NoSuchKey", "P", RibbonButtonStyle.SmallWithoutText, true, null, true)
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
            }

            public void Init(RibbonControl ribbon) => RibbonInit(ribbon, _tab, PlantToolsResources.ResourceManager, PlantToolsResources.Culture);

            /// <summary>
            /// The null first argument leaves the panels' items enabled and only the panel ids are
            /// passed.
            /// </summary>
            public void Enable() => RibbonEnable(null, _panelIds);

            /// <summary>
            /// The keys listed in keep stay enabled while the rest of this plug-in's items are
            /// disabled.
            /// </summary>
            public void Disable(params string[] keep) => RibbonDisable(keep.ToList(), _panelIds);
        }

        /// <summary>
        /// The tab is looked up by id on each use because the test removes it and expects it to be
        /// built anew.
        /// </summary>
        private static RibbonTab TestTab => ComponentManager.Ribbon.FindTab("ID_TAB_TestTools");

        /// <summary>
        /// Yields the panel's direct items plus the items of any row panel directly in it, where
        /// the toggle sits.
        /// </summary>
        private static IEnumerable<RibbonItem> Items(RibbonPanel panel) =>
            panel.Source.Items.Concat(panel.Source.Items.OfType<RibbonRowPanel>().SelectMany(p => p.Items));

        [Fact]
        public void PluginsPutTheirPanelsOnTheSharedTabAndSwitchThemOnAndOff()
        {
            // A tab left over from an earlier run in the same process would break the single-tab
            // check below.
            ComponentManager.Ribbon.Tabs.RemoveAll(t => t.Id == "ID_TAB_TestTools");
            var link = new PluginRibbon("ID_MENU_Link", "PLLinkExternal", "Link with external data");
            var sync = new PluginRibbon("ID_MENU_Sync", "NoSuchKey", "Synchronize");
            RibbonHelper.OnRibbonFound(link.Init, "TESTLINK", "ID_TAB_TestTools");
            RibbonHelper.OnRibbonFound(sync.Init, "TESTSYNC", "ID_TAB_TestTools");
            // The link plug-in is also initialised directly, after being registered. One tab with
            // two panels is still expected, with no duplicate tab or panel.
            link.Init(ComponentManager.Ribbon);

            Assert.Single(ComponentManager.Ribbon.Tabs, t => t.Id == "ID_TAB_TestTools");
            Assert.Equal("PlantTools", TestTab.Title);
            Assert.Equal(new[] { "ID_MENU_Link", "ID_MENU_Sync" }, TestTab.Panels.Select(p => p.Source.Id));

            RibbonPanel linkPanel = TestTab.FindPanel("ID_MENU_Link");
            var main = (RibbonButton)linkPanel.Source.Items[0];
            Assert.Equal(PlantToolsResources.ResourceManager.GetString("PLLinkExternal_Name"), main.Text);
            Assert.Equal(RibbonItemSize.Large, main.Size);
            // The command parameter is the macro with a trailing space.
            Assert.Equal("RUNMAIN ", main.CommandParameter);
            // A row break is expected as the last item of the panel source.
            Assert.IsType<RibbonRowBreak>(linkPanel.Source.Items.Last());
            var palette = Items(linkPanel).OfType<RibbonToggleButton>().Single();
            Assert.Equal("Palette", palette.Text);
            Assert.False(palette.ShowText);
            Assert.True(palette.IsChecked);
            Assert.Equal("Synchronize", ((RibbonButton)TestTab.FindPanel("ID_MENU_Sync").Source.Items[0]).Text);

            // Only PLLinkExternal is kept, so the main button stays enabled and the palette toggle
            // is disabled. The sync panel is untouched.
            link.Disable("PLLinkExternal");
            Assert.True(main.IsEnabled);
            Assert.False(palette.IsEnabled);
            Assert.All(Items(TestTab.FindPanel("ID_MENU_Sync")), i => Assert.True(i.IsEnabled));
            link.Enable();
            Assert.True(palette.IsEnabled);

            ComponentManager.Ribbon.Tabs.Remove(TestTab);
            SwitchWorkspace();
            // After the workspace change the registered callbacks rebuild the removed tab with
            // both panels.
            Assert.Equal(2, TestTab.Panels.Count);
        }

        /// <summary>What the host does when the user switches workspace: it tells that WSCURRENT changed.</summary>
        private static void SwitchWorkspace()
        {
            // The host's SystemVariableChanged event is read from its private static backing
            // field. The field is null when no handler is attached, hence the null-conditional
            // invoke.
            var changed = (SystemVariableChangedEventHandler)typeof(Autodesk.AutoCAD.ApplicationServices.Core.Application)
                .GetField("SystemVariableChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            changed?.Invoke(null, new SystemVariableChangedEventArgs("WSCURRENT", true));
        }
    }
}

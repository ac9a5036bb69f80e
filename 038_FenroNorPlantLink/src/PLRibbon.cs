/*
 * Builds the PlantLink panel of the PlantTools ribbon tab from a static tree of menu macro
 * definitions and switches its controls on and off. PLRibbonInit stores the ribbon control and
 * makes sure the Manager singleton has loaded its settings. It then hands the tree, with the
 * PlantTools resources, to the base AcadRibbon.RibbonInit. PLRibbonEnable and PLRibbonDisable act
 * on the panels whose ids are listed in MenuMacroRibbonPanelIds, and the link-external button is
 * kept out of the disabling.
 */
using System.Collections.Generic;
using log4net;
using FenroNor.AcPlant.AcadRibbon;
using Autodesk.Windows;
using RibbonButtonStyle = FenroNor.AcPlant.AcadRibbon.RibbonButtonStyle;
using RibbonRowPanelResizeStyle = FenroNor.AcPlant.AcadRibbon.RibbonRowPanelResizeStyle;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantLink
{
    public class PLRibbon : AcadRibbon
    {
        #region Ribbon
        public static string MenuName = "AQAPLANTLINK";

        /// <summary>
        /// Uid of the tab that the panel tree is placed on; it is passed as the first argument of
        /// the tab definition below.
        /// </summary>
        public static string RibbonTabUid = "ID_TAB_PlantTools";

        /// <summary>
        /// The link-external button definition and the disable exclusion list both use this key, so
        /// the two stay in step when it changes.
        /// </summary>
        private const string PLLinkExternalKey = "PLLinkExternal";
        private const string ID_MENU_PlantLink = "ID_MENU_PlantLink";

        /// <summary>
        /// PLRibbonInit sets this, and as a static it keeps that control for the lifetime of the
        /// type.
        /// </summary>
        private static RibbonControl _ribbonControl = null;
        /// <summary>
        /// Static tree built once when the type initialises. It holds the tab and one panel, then
        /// one plain row with the small link-external button, then two fixed-width row panels, each
        /// holding two rows of one large button.
        /// </summary>
        private static readonly MenuMacroRibbonTab _menuMacroRibbonTab = new MenuMacroRibbonTab(RibbonTabUid, "PlantTools", "PTTab", "PT", true)
        {
            Items = new List<MenuMacro>
            {
                new MenuMacroRibbonPanel(ID_MENU_PlantLink, "PlantLink", "PLMenuPlantLink", null, true)
                {
                    // Items appear in list order: the plain row first, then the project-links row
                    // panel, then the drawing-property row panel.
                    Items = new List<MenuMacro>
                    {
                        new MenuMacroRibbonRow("ID_PL_MenuBaseRow0", "PLMenuBaseRow0", null, true)
                        {
                            Items = new List<MenuMacro>
                            {
                                new MenuMacroRibbonButton("ID_PL_LinkExternal",  "Link with external data",  "PelberaPl", null, PLLinkExternalKey,  "PLW", RibbonButtonStyle.SmallWithText, true)
                            }
                        },
                        new MenuMacroRibbonRowPanel("ID_PL_MenuRowPanel00", "PLMenuRowPanel00", null, RibbonRowPanelResizeStyle.NoResize, 100, true, true)
                        {
                            Items = new List<MenuMacro>
                            {
                                new MenuMacroRibbonRow("ID_PL_MenuRowPanel00Row0", "PLMenuRowPanel00Row0", null, true)
                                {
                                    // The update buttons use literal keys, so none of them is in
                                    // the disable exclusion list and all of them are disabled with
                                    // the panel.
                                    Items = new List<MenuMacro>
                                    {
                                        new MenuMacroRibbonButton("ID_PL_UpdLnkInPrj",           "Update links in project",           "PelberaPlUpdateLinks",            null, "PLUpdLnkInPrj",  "LUP", RibbonButtonStyle.LargeWithText, true)
                                    }
                                },
                                new MenuMacroRibbonRow("ID_PL_MenuRowPanel00Row2", "PLMenuRowPanel00Row2", null, true)
                                {
                                    Items = new List<MenuMacro>
                                    {
                                        new MenuMacroRibbonButton("ID_PL_UpdLnkInDwg",           "Update links in current drawing",   "PelberaPlUpdateLinksInCurrentDrawing",            null, "PLUpdLnkInDwg",  "LUD", RibbonButtonStyle.LargeWithText, true)
                                    }
                                }
                            }
                        },
                        new MenuMacroRibbonRowPanel("ID_PL_MenuRowPanel01", "PLMenuRowPanel01", null, RibbonRowPanelResizeStyle.NoResize, 100, true, true)
                        {
                            Items = new List<MenuMacro>
                            {
                                new MenuMacroRibbonRow("ID_PL_MenuRowPanel01Row0", "PLMenuRowPanel01Row0", null, true)
                                {
                                    // This row panel mirrors the previous one: a NoResize row
                                    // panel of width 100 with two rows of a single large button
                                    // each.
                                    Items = new List<MenuMacro>
                                    {
                                        new MenuMacroRibbonButton("ID_PL_UpdDwgPropLnkInPrj",    "Update drawing links in project",   "PelberaPlUpdateDwgPropertiesLinks",            null, "PLUpdDwgPropLnkInPrj",  "LDP", RibbonButtonStyle.LargeWithText, true)
                                    }
                                },
                                new MenuMacroRibbonRow("ID_PLMenuRowPanel01Row2", "PLMMenuRowPanel01Row2", null, true)
                                {
                                    Items = new List<MenuMacro>
                                    {
                                        new MenuMacroRibbonButton("ID_PL_UpdDwgPropLnkInDwg",    "Properties Palette",                "PelberaPlUpdateDwgPropertiesLinksInCurrentDrawing",            null, "PLUpdDwgPropLnkInDwg",  "LDD", RibbonButtonStyle.LargeWithText, true)
                                    }
                                }
                            }
                        }
                    }
                }
            }
        };

        /// <summary>
        /// Panel ids that the enable and disable calls act on. It holds only the one panel defined
        /// above, so a new panel needs its id added here too.
        /// </summary>
        public static List<string> MenuMacroRibbonPanelIds = new List<string>
        {
            ID_MENU_PlantLink
        };

        #endregion

        /// <summary>
        /// Fetched through LogHelper on each access rather than cached in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        public static void PLRibbonInit(RibbonControl ribbonControl)
        {
            _ribbonControl = ribbonControl;

            // Settings are loaded here only while still null, so a repeated init does not reload
            // them.
            if (Manager.Instance.Settings == null)
            {
                Manager.Instance.LoadSettings();
            }

            // Passes the static tree, together with the PlantTools resource manager and culture,
            // to the base class.
            RibbonInit(_ribbonControl, _menuMacroRibbonTab, PlantToolsResources.ResourceManager, PlantToolsResources.Culture);
        }

        public static void PLRibbonEnable(bool enable)
        {
            if (enable)
            {
                // Both branches delegate to the parameterless overloads below, which callers may
                // also use directly.
                PLRibbonEnable();
            }
            else
            {
                PLRibbonDisable();
            }
        }

        public static void PLRibbonEnable()
        {
            // Passes null for the exclusion list, whereas PLRibbonDisable passes its own list.
            RibbonEnable(null, MenuMacroRibbonPanelIds);
        }

        public static void PLRibbonDisable()
        {
            // Only the link-external button is kept out of the disabling of the rest of the panel.
            var excludedControlsFromDisabling = new List<string>
            {
                PLLinkExternalKey
            };

            RibbonDisable(excludedControlsFromDisabling, MenuMacroRibbonPanelIds);
        }
    }
}

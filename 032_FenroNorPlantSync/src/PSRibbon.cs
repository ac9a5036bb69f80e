/*
 * Builds the PlantTools ribbon tab with one PlantSync panel that holds a single large button
 * running the PelberaPS command, and switches that panel on or off. PSRibbonInit must run first:
 * it stores the ribbon control, makes sure the shared Manager has settings loaded, and then passes
 * the static menu tree and resource manager to the base class. Enabling and disabling both act on
 * the panel ids in MenuMacroRibbonPanelIds, and disabling also names the sync button by its key.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using System.Collections.Generic;
using FenroNor.AcPlant.AcadRibbon;
using RibbonButtonStyle = FenroNor.AcPlant.AcadRibbon.RibbonButtonStyle;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync
{
    public class PSRibbon : FenroNor.AcPlant.AcadRibbon.AcadRibbon
    {
        public static string MenuName = "AQAPLANTSYNC";
        public static string RibbonTabUid = "ID_TAB_PlantTools";
        private const string PSSyncProjectKey = "PSSyncProject";

        /// <summary>
        /// Set by PSRibbonInit and stays null until that call.
        /// </summary>
        private static RibbonControl _ribbonControl = null;

        private const string ID_MENU_PlantSync = "ID_MENU_PlantSync";

        /// <summary>
        /// The button runs the PelberaPS command, and PSSyncProjectKey is the id used to disable
        /// it later, so the key, the macro and the command names must stay in step.
        /// </summary>
        static readonly MenuMacroRibbonTab _menuMacroRibbonTab =
            new MenuMacroRibbonTab(RibbonTabUid, "PlantTools", "PTTab", "PT", true)
            {
                Items = new List<MenuMacro>()
                {
                    new MenuMacroRibbonPanel(ID_MENU_PlantSync, "PlantSync", "PSMenuPlantSync", null, true)
                    {
                        Items = new List<MenuMacro>()
                        {
                            new MenuMacroRibbonRow ("ID_PS_MenuBaseRow0", "PSMenuBaseRow0", null, true)
                            {
                                Items = new List<MenuMacro>()
                                {
                                   new MenuMacroRibbonButton ("ID_PS_SyncProject", "Synchronize projects", "PelberaPS", null, PSSyncProjectKey, "PS0", RibbonButtonStyle.LargeWithText, true),
                                }
                            },
                        }
                    },
                }
            };

        /// <summary>
        /// Panel ids passed to the base enable and disable calls; it holds only the PlantSync
        /// panel.
        /// </summary>
        public static List<string> MenuMacroRibbonPanelIds = new List<string>() { ID_MENU_PlantSync };

        private static log4net.ILog Log => LogHelper.Log();

        public static void PSRibbonInit(RibbonControl ribbonControl)
        {
            _ribbonControl = ribbonControl;
            // Settings are loaded only when none exist yet, so calling init again does not reload
            // them.
            if (Manager.Instance.Settings == null)
            {
                Manager.Instance.LoadSettings();
            }
            RibbonInit(_ribbonControl, _menuMacroRibbonTab, PlantToolsResources.ResourceManager, PlantToolsResources.Culture);
        }

        public static void PSRibbonEnable(bool enable)
        {
            if (enable)
            {
                PSRibbonEnable();
            }
            else
            {
                PSRibbonDisable();
            }
        }

        public static void PSRibbonEnable()
        {
            // No button ids are passed, so the panel list alone decides what is enabled.
            RibbonEnable(null, MenuMacroRibbonPanelIds);
        }

        public static void PSRibbonDisable()
        {
            // Built on each call from the same key that the menu tree gives the sync button.
            var buttonIds = new List<string>() { PSSyncProjectKey };
            RibbonDisable(buttonIds, MenuMacroRibbonPanelIds);
        }
    }
}

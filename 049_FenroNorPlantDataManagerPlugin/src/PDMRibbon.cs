/*
 * Builds and switches the plant tools ribbon tab holding the data manager panel. The static
 * constructor defines a tree running from tab to panel to row to a single Import data button. That
 * button's macro runs the PelberaImportData command. PDMRibbonInit stores the ribbon control,
 * loads settings if none are present yet, and hands the tree to the base class. The enable and
 * disable calls pass the panel id list, which holds only this one panel. Disable also names the
 * import button's key, while enable passes null.
 */
using FenroNor.AcPlant;
using FenroNor.AcPlant.AcadRibbon;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using FenroNor.PlantToolResources.Resources;
using Autodesk.Windows;
using RibbonButtonStyle = FenroNor.AcPlant.AcadRibbon.RibbonButtonStyle;
using log4net;
using System.Collections.Generic;

namespace FenroNor.PlantDataManagerPlugin
{
  public class PDMRibbon : AcadRibbon
  {
    public static string MenuName = "AQAPLANTDATAMANAGER";

    public static string RibbonTabUid = "ID_TAB_PlantTools";
    private const string PDMImportDataKey = "PDMImportData";

    // Menu ribbon panels including ribbon items
    private const string ID_MENU_PlantDataManager = "ID_MENU_PlantDataManager";

    private static RibbonControl _ribbonControl = null;
    private static readonly MenuMacroRibbonTab _menuMacroRibbonTab;

    public static List<string> MenuMacroRibbonPanelIds;

    private static ILog Log
    {
      get { return PlantToolLogger.LogHelper.Log(); }
    }
    public static void PDMRibbonInit(RibbonControl ribbonControl)
    {
      _ribbonControl = ribbonControl;
      // Settings are loaded before RibbonInit, so the ribbon is always built with settings
      // available.
      if (Manager.Instance.Settings == null)
      {
        Manager.Instance.LoadSettings();
      }

      RibbonInit(_ribbonControl, _menuMacroRibbonTab, PlantToolsResources.ResourceManager, PlantToolsResources.Culture);
    }

    public static void PDMRibbonEnable(bool enable)
    {
      if (enable)
      {
        PDMRibbonEnable();
      }
      else
      {
        PDMRibbonDisable();
      }
    }

    public static void PDMRibbonEnable()
    {
      RibbonEnable(null, MenuMacroRibbonPanelIds);
    }

    public static void PDMRibbonDisable()
    {
      RibbonDisable(new List<string>() { PDMImportDataKey }, MenuMacroRibbonPanelIds);
    }


    static PDMRibbon()
    {
      MenuName = "AQAPLANTDATAMANAGER";
      RibbonTabUid = "ID_TAB_PlantTools";
      _ribbonControl = null;
      _menuMacroRibbonTab = new MenuMacroRibbonTab(RibbonTabUid, "PlantTools", "PTTab", "PT", true)
      {
        Items = new List<MenuMacro>
{
  new MenuMacroRibbonPanel(ID_MENU_PlantDataManager, "PlantDataManager", "PDMMenuPlantDataManager", null, true)
  {
    Items = new List<MenuMacro>
    {
      new MenuMacroRibbonRow("ID_PDM_MenuBaseRow0", "PDMMenuBaseRow0", null, true)
      {
        Items = new List<MenuMacro>()
        {
            new MenuMacroRibbonButton("ID_PDM_ImportData", "Import data", "PelberaImportData", "Imports data from the transfer file and Not-Placed Objects (NPOs) which have been edited/created by PlantDataManager", PDMImportDataKey, "PDM", RibbonButtonStyle.Default, true),
        }
      },
    }
  }
}
      };
      // This list feeds both PDMRibbonEnable and PDMRibbonDisable. It holds only the data manager
      // panel id.
      MenuMacroRibbonPanelIds = new List<string>() {ID_MENU_PlantDataManager};
    }
  }
}

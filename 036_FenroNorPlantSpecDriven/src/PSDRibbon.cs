/*
 * Builds the PlantSpecDriven panel of the PlantTools ribbon tab as a static tree of menu macros
 * and keeps its controls in step with palette and project state. PSDRibbonInit must run first: it
 * stores the ribbon control that every later state update writes to, hands the tree to the base
 * RibbonInit, and subscribes to the Manager palette events. Those events then set the toggled and
 * enabled state of the palette button. PSDRibbonEnable and PSDRibbonDisable switch the
 * project-dependent controls through the panel uids in MenuMacroRibbonPanelIds.
 */
using System.Collections.Generic;

using FenroNor.AcPlant.AcadRibbon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

using Autodesk.Windows;
using RibbonButtonStyle = FenroNor.AcPlant.AcadRibbon.RibbonButtonStyle;
using RibbonRowPanelResizeStyle = FenroNor.AcPlant.AcadRibbon.RibbonRowPanelResizeStyle;

namespace FenroNor.PlantSpecDriven
{
   /// <summary>
   /// This class contains the definition and handling of the PlantSpecDriven ribbon
   /// </summary>
   public class PSDRibbon : AcadRibbon
   {
      #region Settings

      /// <summary>
      /// Name of PlantSpecDriven menu
      /// </summary>
      public static string MenuName = "AQAPLANTSPECDRIVEN";

      /// <summary>
      /// Uid Of PlantTools ribbon tab
      /// </summary>
      public static string RibbonTabUid = "ID_TAB_PlantTools";

      /// <summary>
      /// Uid of the palette toggle button; the tree entry and both event handlers use this constant
      /// to find the same button.
      /// </summary>
      private const string ID_PSD_Palette = "ID_PSD_Palette";

      /// <summary>
      /// Key given to the Link with Specs button and again to RibbonDisable, so both uses must stay
      /// equal.
      /// </summary>
      private const string PSDLinkWithSpecsKey = "PSDLinkWithSpecs";

      const string ID_MENU_PlantSpecDriven = "ID_MENU_PlantSpecDriven";
      #endregion

      #region Private fields

      /// <summary>
      /// Null until PSDRibbonInit runs; the event handlers pass it to the base class setters.
      /// </summary>
      static RibbonControl _ribbonControl = null;
      /// <summary>
      /// Static field initializers run in textual order, so RibbonTabUid must stay declared above
      /// this field, or the tab would be built with a null uid. The tree nests tab, panel and row,
      /// then a large Link with Specs button beside a collapsible row panel that holds the small
      /// palette toggle.
      /// </summary>
      private static readonly MenuMacroRibbonTab _menuMacroRibbonTab =
         new MenuMacroRibbonTab(
             RibbonTabUid,
             "PlantTools",
             "PTTab",
             "PT",
             true)
         {
            Items = new List<MenuMacro>
             {
                  new MenuMacroRibbonPanel(
                  ID_MENU_PlantSpecDriven,
                  "PlantSpecDriven",
                  "PSDMenuPlantSpecDriven",
                  null,
                  true)
                  {
                     Items = new List<MenuMacro>
                     {
                        new MenuMacroRibbonRow ("ID_PSD_MenuBaseRow0", "PSDMenuBaseRow0", null, true)
                        {
                           Items = new List<MenuMacro>
                           {
                              new MenuMacroRibbonButton ("ID_PSD_LinkWithSpecs", "Link with Specs", "PelberaPSD", null, PSDLinkWithSpecsKey, "PSD", RibbonButtonStyle.LargeWithText, true),
                              new MenuMacroRibbonRowPanel("ID_PSD_MenuRowPanel00", "PSDMenuRowPanel00", null, RibbonRowPanelResizeStyle.AllowCollapse, 100, true, true)
                              {
                                 Items = new List<MenuMacro>
                                 {
                                    new MenuMacroRibbonRow ("ID_PSD_MenuRowPanel00Row0", "PSDMenuRowPanel00Row0", null, true)
                                    {
                                       // PSDPalette_IsChecked and PSDPalette_IsEnabled are bool
                                       // properties, so their values are read once while this
                                       // static tree is built; later changes reach the button only
                                       // through the event handlers.
                                       Items = new List<MenuMacro>
                                       {
                                          new MenuMacroRibbonToggleButton(ID_PSD_Palette, "PlantSpecDriven palette", "PelberaPSDPalette", null, "PSDPalette", "SDP", RibbonButtonStyle.SmallWithoutText , PSDPalette_IsChecked, null, PSDPalette_IsEnabled),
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

      /// <summary>
      /// Fetches the logger from LogHelper on every access instead of caching it.
      /// </summary>
      private static log4net.ILog Log
      {
         get { return LogHelper.Log(); }
      }

      /// <summary>
      /// Panel uids passed to both RibbonEnable and RibbonDisable; it holds only the
      /// PlantSpecDriven panel.
      /// </summary>
      public static List<string> MenuMacroRibbonPanelIds = new List<string> { ID_MENU_PlantSpecDriven };
      #endregion

      #region Ribbon Init, Enable, Disable

      /// <summary>
      /// Initializes ribbon controls
      /// </summary>
      /// <param name="ribbonControl"></param>
      public static void PSDRibbonInit(RibbonControl ribbonControl)
      {
         // Stored before RibbonInit and the subscriptions because the event handlers read this
         // field.
         _ribbonControl = ribbonControl;

         // Settings are loaded only when absent, so a repeated init keeps the settings that are
         // already loaded.
         if (Manager.Instance.Settings == null)
         {
            Manager.Instance.LoadSettings();
         }

         RibbonInit(_ribbonControl, _menuMacroRibbonTab, PlantToolsResources.ResourceManager, PlantToolsResources.Culture);

         // Removing a handler before adding it keeps exactly one subscription per handler, even
         // when PSDRibbonInit runs more than once.
         Manager.PsdPaletteVisibilityStateChanged -= PSDPalette_VisibilityStateChanged;
         Manager.PsdPaletteVisibilityStateChanged += PSDPalette_VisibilityStateChanged;

         Manager.PsdPaletteEnabledStateChanged -= PSDPalette_EnabledStateChanged;
         Manager.PsdPaletteEnabledStateChanged += PSDPalette_EnabledStateChanged;
      }

      public static void PSDPalette_VisibilityStateChanged(object sender, PaletteSetVisibilityStateEventArgs e)
      {
         SetToggledState(_ribbonControl, _menuMacroRibbonTab, ID_PSD_Palette, e.IsVisible);
      }

      static bool PSDPalette_IsChecked
      {
         get
         {
            return Manager.IsPSDPaletteVisible();
         }
      }

      public static void PSDPalette_EnabledStateChanged(object sender, PaletteSetEnabledStateEventArgs e)
      {
         SetEnabledState(_ribbonControl, _menuMacroRibbonTab, ID_PSD_Palette, e.IsEnabled);
      }

      private static bool PSDPalette_IsEnabled
      {
         get
         {
            // Each link of the chain is checked for null, so the button is reported disabled
            // instead of throwing when no manager, project or config manager exists yet.
            return Manager.Instance != null &&
                   Manager.Instance.CurrentProjectManager != null &&
                   Manager.Instance.CurrentProjectManager.ConfigsMng != null &&
                   Manager.Instance.CurrentProjectManager.ConfigsMng.HasActiveConfigs;
         }
      }

      /// <summary>
      /// Enables or disables all controls that depend on an active PlantSpecDriven Project
      /// </summary>
      public static void PSDRibbonEnable(bool enable)
      {
         if (enable)
         {
            PSDRibbonEnable();
         }
         else
         {
            PSDRibbonDisable();
         }
      }

      /// <summary>
      /// Enable all controls that depend on an active Project
      /// </summary>
      public static void PSDRibbonEnable()
      {
         // Takes the same panel uids as PSDRibbonDisable, but passes null where the disable call
         // passes the Link with Specs key.
         RibbonEnable(null, MenuMacroRibbonPanelIds);
      }

      /// <summary>
      /// Disable all controls that depend on an active PlantSpecDriven Project
      /// </summary>
      public static void PSDRibbonDisable()
      {
         RibbonDisable(new List<string>
            {
               PSDLinkWithSpecsKey
            }
            , MenuMacroRibbonPanelIds);
      }
      #endregion
   }
}

/*
 * Adds a "PlantSpecDriven" submenu to the AutoCAD right-click menu for Asset, LineSegment and Part
 * objects, and runs project actions on the object the user clicked. The constructor registers one
 * ContextMenuExtension per class and stores itself in the static Instance, so the static
 * EnableContextMenu and DisableContextMenu can reach its nine leaf items. Those two methods set
 * each item's Enabled flag and attach or detach its Click handler. Every time a menu pops up, its
 * texts are reloaded and its items are re-enabled from the license state. Each click handler reads
 * the first object of the implied selection and passes it to the project manager, the tree
 * controller or the active SpecDrivenClassLink. Failures are logged and shown in an error dialog
 * instead of being thrown back to AutoCAD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PnIDObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using log4net;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Exception = System.Exception;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
    internal class AcadContextMenuHandler
    {
        #region Private Fields

        /// <summary>
        /// Points to the most recently constructed handler; the static enable and disable methods
        /// act only on that instance's menu items and do nothing while it is null.
        /// </summary>
        private static AcadContextMenuHandler Instance;
        /// <summary>
        /// The nine leaf items of the three submenus, kept so Localize and the static enable and
        /// disable methods can reach them. Asset items: show in tree, assign catalog data, zoom
        /// onto 3D object. Line-segment items: show in tree, AutoPipe, zoom onto 3D object. Part
        /// items: show in tree, zoom onto PID symbol, update PID matching.
        /// </summary>
        private readonly MenuItem _assetShowInTreeMenuItem;
        private readonly MenuItem _assignCatalogDataMenuItem;
        private readonly MenuItem _plsShowInTreeMenuItem;
        private readonly MenuItem _autopipeMenuItem;
        private readonly MenuItem _assetZoomCorrespondingP3DObjectMenuItem;
        private readonly MenuItem _plsZoomCorrespondingP3DObjectMenuItem;
        private readonly MenuItem _partShowInTreeMenuItem;
        private readonly MenuItem _zoomCorrespondingPIDObjectMenuItem;
        private readonly MenuItem _updatePartPIDMatchingMenuItem;

        #endregion

        #region Properties

        /// <summary>
        /// Asks LogHelper for the logger on every access instead of caching it.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Registers the three object context menus with AutoCAD as soon as it runs, then sets
        /// their initial enabled state from the license check. Each construction registers another
        /// three extensions and repoints Instance.
        /// </summary>
        public AcadContextMenuHandler()
        {
            // Must come first: the EnableContextMenu call at the end of the constructor works
            // through Instance, and with a null Instance it would return without wiring any click
            // handler.
            Instance = this;

#region Item Asset menu

            // One extension per object class, so AutoCAD shows these items only when the
            // selection's class matches the class passed to AddObjectContextMenuExtension.
            var contextMenuExtensionForAssets = new ContextMenuExtension();
            Autodesk.AutoCAD.ApplicationServices.Application.AddObjectContextMenuExtension(RXObject.GetClass(typeof(Asset)), contextMenuExtensionForAssets);
            // All three extensions share one Popup handler; it finds out which menu opened from
            // the sender.
            contextMenuExtensionForAssets.Popup += OnContextMenu_Popup;

            // The submenu is the first and only item added to the extension, and
            // OnContextMenu_Popup depends on that when it reads MenuItems[0].
            var plantSpecDrivenMenuItemForAssets = new MenuItem("PlantSpecDriven");
            contextMenuExtensionForAssets.MenuItems.Add(plantSpecDrivenMenuItemForAssets);

            // The constructor string is replaced right away by the resource text; Localize sets
            // the same texts again on every popup.
            _assetShowInTreeMenuItem = new MenuItem("Show in tree");
            plantSpecDrivenMenuItemForAssets.MenuItems.Add(_assetShowInTreeMenuItem);
            _assetShowInTreeMenuItem.Text = PlantToolsResources.ShowInTreeMenu;

            _assignCatalogDataMenuItem = new MenuItem("Assign catalog data");
            plantSpecDrivenMenuItemForAssets.MenuItems.Add(_assignCatalogDataMenuItem);
            _assignCatalogDataMenuItem.Text = PlantToolsResources.AssignCatalogDataEnabledWizard;

            _assetZoomCorrespondingP3DObjectMenuItem = new MenuItem("Zoom onto 3D object");
            plantSpecDrivenMenuItemForAssets.MenuItems.Add(_assetZoomCorrespondingP3DObjectMenuItem);
            _assetZoomCorrespondingP3DObjectMenuItem.Text = PlantToolsResources.Menu_ZoomOntoP3DObject;

#endregion

#region LineSegments menu

            var contextMenuExtensionForLineSegments = new ContextMenuExtension();
            Autodesk.AutoCAD.ApplicationServices.Application.AddObjectContextMenuExtension(RXObject.GetClass(typeof(LineSegment)), contextMenuExtensionForLineSegments);
            contextMenuExtensionForLineSegments.Popup += OnContextMenu_Popup;

            var plantSpecDrivenMenuItemForLineSegments = new MenuItem("PlantSpecDriven");
            contextMenuExtensionForLineSegments.MenuItems.Add(plantSpecDrivenMenuItemForLineSegments);

            _plsShowInTreeMenuItem = new MenuItem("Show in tree");
            plantSpecDrivenMenuItemForLineSegments.MenuItems.Add(_plsShowInTreeMenuItem);
            _plsShowInTreeMenuItem.Text = PlantToolsResources.ShowInTreeMenu;

            _autopipeMenuItem = new MenuItem("AutoPipe");
            plantSpecDrivenMenuItemForLineSegments.MenuItems.Add(_autopipeMenuItem);
            _autopipeMenuItem.Text = PlantToolsResources.AutoPipeMenu;

            _plsZoomCorrespondingP3DObjectMenuItem = new MenuItem("Zoom onto 3D object");
            plantSpecDrivenMenuItemForLineSegments.MenuItems.Add(_plsZoomCorrespondingP3DObjectMenuItem);
            _plsZoomCorrespondingP3DObjectMenuItem.Text = PlantToolsResources.Menu_ZoomOntoP3DObject;

#endregion

#region Part menu

            var contextMenuExtensionForPart = new ContextMenuExtension();
            Autodesk.AutoCAD.ApplicationServices.Application.AddObjectContextMenuExtension(RXObject.GetClass(typeof(Part)), contextMenuExtensionForPart);
            contextMenuExtensionForPart.Popup += OnContextMenu_Popup;

            var plantSpecDrivenMenuItemForPart = new MenuItem("PlantSpecDriven");
            contextMenuExtensionForPart.MenuItems.Add(plantSpecDrivenMenuItemForPart);

            _partShowInTreeMenuItem = new MenuItem("Show in tree");
            plantSpecDrivenMenuItemForPart.MenuItems.Add(_partShowInTreeMenuItem);
            _partShowInTreeMenuItem.Text = PlantToolsResources.ShowInTreeMenu;

            _zoomCorrespondingPIDObjectMenuItem = new MenuItem("Zoom onto PID symbol");
            plantSpecDrivenMenuItemForPart.MenuItems.Add(_zoomCorrespondingPIDObjectMenuItem);
            _zoomCorrespondingPIDObjectMenuItem.Text = PlantToolsResources.Menu_ZoomOntoPIDSymbol;

            _updatePartPIDMatchingMenuItem = new MenuItem("Update PID matching");
            plantSpecDrivenMenuItemForPart.MenuItems.Add(_updatePartPIDMatchingMenuItem);
            _updatePartPIDMatchingMenuItem.Text = PlantToolsResources.Menu_UpdatePIDMatching;
#endregion

            // Enabled items with attached click handlers if the license check passes; otherwise
            // every item is greyed out and has no handler.
            EnableContextMenu(Manager.Instance.IsValidLicense(true));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sends true to the enabling method and false to the disabling one, so callers can pass a
        /// license result straight in.
        /// </summary>
        public static void EnableContextMenu(bool enable)
        {
            if (enable)
            {
                EnableContextMenu();
                return;
            }
            
            DisableContextMenu();
        }

        public static void EnableContextMenu()
        {
            // Returns silently when called before any handler has been constructed, so it can be
            // called at any time during startup.
            if (Instance == null)
            {
                return;
            }

            try
            {
                // Every item gets the same two steps: set Enabled, then make sure its Click
                // handler is attached exactly once.
                if (Instance._assetShowInTreeMenuItem != null)
                {
                    Instance._assetShowInTreeMenuItem.Enabled = true;
                    // Removing a handler that is not attached does nothing, so remove-then-add
                    // leaves exactly one subscription. If enable runs twice in a row, one click
                    // still runs the action once, not twice.
                    Instance._assetShowInTreeMenuItem.Click -= Instance.OnPIDShowInTreeMenuItem_Click;
                    Instance._assetShowInTreeMenuItem.Click += Instance.OnPIDShowInTreeMenuItem_Click;
                }
                
                if (Instance._assignCatalogDataMenuItem != null)
                {
                    Instance._assignCatalogDataMenuItem.Enabled = true;
                    // Some handlers are static and are named without Instance; for the others,
                    // removal matches only a delegate bound to the same Instance, so both forms
                    // must stay the same in the enable and disable methods.
                    Instance._assignCatalogDataMenuItem.Click -= OnAssignCatalogDataMenuItem_Click;
                    Instance._assignCatalogDataMenuItem.Click += OnAssignCatalogDataMenuItem_Click;
                }

                if (Instance._plsShowInTreeMenuItem != null)
                {
                    Instance._plsShowInTreeMenuItem.Enabled = true;
                    Instance._plsShowInTreeMenuItem.Click -= Instance.OnPIDShowInTreeMenuItem_Click;
                    Instance._plsShowInTreeMenuItem.Click += Instance.OnPIDShowInTreeMenuItem_Click;
                }

                if (Instance._autopipeMenuItem != null)
                {
                    Instance._autopipeMenuItem.Enabled = true;
                    Instance._autopipeMenuItem.Click -= OnAutoPipeMenuItem_Click;
                    Instance._autopipeMenuItem.Click += OnAutoPipeMenuItem_Click;
                }

                if (Instance._assetZoomCorrespondingP3DObjectMenuItem != null)
                {
                    Instance._assetZoomCorrespondingP3DObjectMenuItem.Enabled = true;
                    Instance._assetZoomCorrespondingP3DObjectMenuItem.Click -= Instance.OnAssetZoomCorrespondingP3DObjectMenuItem_Click;
                    Instance._assetZoomCorrespondingP3DObjectMenuItem.Click += Instance.OnAssetZoomCorrespondingP3DObjectMenuItem_Click;
                }
                
                if (Instance._plsZoomCorrespondingP3DObjectMenuItem != null)
                {
                    Instance._plsZoomCorrespondingP3DObjectMenuItem.Enabled = true;
                    Instance._plsZoomCorrespondingP3DObjectMenuItem.Click -= Instance.OnPLSZoomCorrespondingP3DObjectMenuItemClick;
                    Instance._plsZoomCorrespondingP3DObjectMenuItem.Click += Instance.OnPLSZoomCorrespondingP3DObjectMenuItemClick;
                }

                if (Instance._partShowInTreeMenuItem != null)
                {
                    Instance._partShowInTreeMenuItem.Enabled = true;
                    Instance._partShowInTreeMenuItem.Click -= OnPartShowInTreeMenuItem_Click;
                    Instance._partShowInTreeMenuItem.Click += OnPartShowInTreeMenuItem_Click;
                }

                if (Instance._zoomCorrespondingPIDObjectMenuItem != null)
                {
                    Instance._zoomCorrespondingPIDObjectMenuItem.Enabled = true;
                    Instance._zoomCorrespondingPIDObjectMenuItem.Click -= Instance.OnZoomCorrespondingPIDObjectMenuItem_Click;
                    Instance._zoomCorrespondingPIDObjectMenuItem.Click += Instance.OnZoomCorrespondingPIDObjectMenuItem_Click;
                }
                
                if (Instance._updatePartPIDMatchingMenuItem != null)
                {
                    Instance._updatePartPIDMatchingMenuItem.Enabled = true;
                    Instance._updatePartPIDMatchingMenuItem.Click -= OnUpdatePartPIDMatchingMenuItem_Click;
                    Instance._updatePartPIDMatchingMenuItem.Click += OnUpdatePartPIDMatchingMenuItem_Click;
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged. Items handled before the failing one keep their
                // new state, and the ones after it keep their old state.
                Log.Error("[EnableContextMenu] - caught away ex", ex);
            }
        }

        /// <summary>
        /// Mirrors EnableContextMenu: greys out each item and detaches its Click handler, so a
        /// click does nothing even if something turns Enabled back on.
        /// </summary>
        public static void DisableContextMenu()
        {
            if (Instance == null)
            {
                return;
            }

            try
            {
                if (Instance._assetShowInTreeMenuItem != null)
                {
                    Instance._assetShowInTreeMenuItem.Enabled = false;
                    Instance._assetShowInTreeMenuItem.Click -= Instance.OnPIDShowInTreeMenuItem_Click;
                }

                if (Instance._assignCatalogDataMenuItem != null)
                {
                    Instance._assignCatalogDataMenuItem.Enabled = false;
                    Instance._assignCatalogDataMenuItem.Click -= OnAssignCatalogDataMenuItem_Click;
                }

                if (Instance._plsShowInTreeMenuItem != null)
                {
                    Instance._plsShowInTreeMenuItem.Enabled = false;
                    Instance._plsShowInTreeMenuItem.Click -= Instance.OnPIDShowInTreeMenuItem_Click;
                }

                if (Instance._autopipeMenuItem != null)
                {
                    Instance._autopipeMenuItem.Enabled = false;
                    Instance._autopipeMenuItem.Click -= OnAutoPipeMenuItem_Click;
                }

                if (Instance._assetZoomCorrespondingP3DObjectMenuItem != null)
                {
                    Instance._assetZoomCorrespondingP3DObjectMenuItem.Enabled = false;
                    Instance._assetZoomCorrespondingP3DObjectMenuItem.Click -= Instance.OnAssetZoomCorrespondingP3DObjectMenuItem_Click;
                }

                if (Instance._plsZoomCorrespondingP3DObjectMenuItem != null)
                {
                    Instance._plsZoomCorrespondingP3DObjectMenuItem.Enabled = false;
                    Instance._plsZoomCorrespondingP3DObjectMenuItem.Click -= Instance.OnPLSZoomCorrespondingP3DObjectMenuItemClick;
                }

                if (Instance._partShowInTreeMenuItem != null)
                {
                    Instance._partShowInTreeMenuItem.Enabled = false;
                    Instance._partShowInTreeMenuItem.Click -= OnPartShowInTreeMenuItem_Click;
                }

                if (Instance._zoomCorrespondingPIDObjectMenuItem != null)
                {
                    Instance._zoomCorrespondingPIDObjectMenuItem.Enabled = false;
                    Instance._zoomCorrespondingPIDObjectMenuItem.Click -= Instance.OnZoomCorrespondingPIDObjectMenuItem_Click;
                }
                
                if (Instance._updatePartPIDMatchingMenuItem != null)
                {
                    Instance._updatePartPIDMatchingMenuItem.Enabled = false;
                    Instance._updatePartPIDMatchingMenuItem.Click -= OnUpdatePartPIDMatchingMenuItem_Click;
                }
            }
            catch (Exception ex)
            {
                Log.Error("[EnableContextMenu] - caught away ex", ex);
            }
        }

        /// <summary>
        /// Reloads all nine item texts from PlantToolsResources, so a language change appears the
        /// next time a menu opens. It has no null checks and relies on the constructor having
        /// created every item.
        /// </summary>
        public void Localize()
        {
            _partShowInTreeMenuItem.Text = PlantToolsResources.ShowInTreeMenu;
            _zoomCorrespondingPIDObjectMenuItem.Text = PlantToolsResources.Menu_ZoomOntoPIDSymbol;
            _updatePartPIDMatchingMenuItem.Text = PlantToolsResources.Menu_UpdatePIDMatching;
            _autopipeMenuItem.Text = PlantToolsResources.AutoPipeMenu;
            _plsShowInTreeMenuItem.Text = PlantToolsResources.ShowInTreeMenu;
            _assignCatalogDataMenuItem.Text = PlantToolsResources.AssignCatalogDataEnabledWizard;
            _assetShowInTreeMenuItem.Text = PlantToolsResources.ShowInTreeMenu;
            _assetZoomCorrespondingP3DObjectMenuItem.Text = PlantToolsResources.Menu_ZoomOntoP3DObject;
            _plsZoomCorrespondingP3DObjectMenuItem.Text = PlantToolsResources.Menu_ZoomOntoP3DObject;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shared by the Asset and LineSegment zoom items. It maps the clicked P&amp;ID object to
        /// its project row id and asks the configs manager to zoom to the matching 3D object.
        /// </summary>
        private static void HandleZoomCorrespondingP3DObject()
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }
                
                // SelectImplied returns the pick-first selection, meaning what was selected when
                // the user right-clicked. The null-conditional turns a missing result into a
                // silent return.
                var selectedSelection = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied()?.Value;

                if (selectedSelection == null)
                {
                    return;
                }

                var selectedObjects = selectedSelection.GetObjectIds();

                if (selectedObjects.Length == 0)
                {
                    return;
                }

                // Only the first id is used. If the user right-clicked with three objects
                // selected, only the one at index 0 is zoomed to.
                var selectedObject = selectedObjects[0];
                var currentProjectManager = Manager.Instance.CurrentProjectManager;
                // Uses the P&ID part's data links, because the selected object belongs to the P&ID
                // drawing.
                var dataLinksManager = currentProjectManager.PidProjectPartManager.DataLinksManager;
                var configsMng = currentProjectManager.ConfigsMng;
                var acPpRowId = dataLinksManager.FindAcPpRowId(selectedObject);
                // Wraps the row id as a placed object id; the false argument is passed through
                // unchanged.
                configsMng.ZoomCorrespondingP3DObject(new PlantObjectId(acPpRowId, PlantObjectType.Placed), false);
            }
            catch (Exception ex)
            {
                Log.Error("[HandleZoomCorrespondingP3DObject] - ex", ex);
                // A failure anywhere above, such as a row id that cannot be found, is logged and
                // shown to the user, not rethrown.
                GenericDialog.ShowError(829, PlantToolsResources.ErrorText, ex.Message);
            }
        }
        
        /// <summary>
        /// Zoom in the other direction: from a 3D Part to its P&amp;ID symbol. It uses the piping
        /// part's data links, because the selected object belongs to the 3D model.
        /// </summary>
        private static void HandleZoomCorrespondingPIDObject()
        {
            try
            {
                // Unlike the 3D-zoom variant, this also returns silently when there is no piping
                // project part, because its DataLinksManager is used below.
                if (Manager.Instance.CurrentProjectManager == null || Manager.Instance.CurrentProjectManager.PipingProjectPartManager == null)
                {
                    return;
                }
                
                var selectedSelection = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied()?.Value;

                if (selectedSelection == null)
                {
                    return;
                }

                var selectedObjects = selectedSelection.GetObjectIds();

                if (selectedObjects.Length == 0)
                {
                    return;
                }

                var selectedObject = selectedObjects[0];
                var currentProjectManager = Manager.Instance.CurrentProjectManager;
                var dataLinksManager = currentProjectManager.PipingProjectPartManager.DataLinksManager;
                var configsMng = currentProjectManager.ConfigsMng;
                var acPpRowId = dataLinksManager.FindAcPpRowId(selectedObject);
                configsMng.ZoomCorrespondingPIDObject(new PlantObjectId(acPpRowId, PlantObjectType.Placed));
            }
            catch (Exception ex)
            {
                Log.Error("[HandleZoomCorrespondingPIDObject] - ex", ex);
                GenericDialog.ShowError(830, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        #endregion
        
        #region EventHandler

        /// <summary>
        /// Runs each time one of the three context menus opens, so that item texts and enabled
        /// state match the current language and license.
        /// </summary>
        private void OnContextMenu_Popup(object sender, EventArgs e)
        {
            try
            {
                // Called before any early return, so the texts are refreshed even when the checks
                // below stop the method.
                Localize();
                
                var activeDoc = Application.DocumentManager.MdiActiveDocument;
                
                if (activeDoc == null)
                {
                    return;
                }
                
                // The sender is whichever of the three extensions fired, because they all share
                // this handler.
                var cm = sender as ContextMenuExtension;
                
                if (cm == null || cm.MenuItems == null || cm.MenuItems.Count == 0)
                {
                    return;
                }
                
                // Index 0 is the "PlantSpecDriven" submenu, because the constructor adds only that
                // item to each extension.
                var amyPlantSpecDrivenMenu = cm.MenuItems[0];
                var editor = activeDoc.Editor;
                
                if (editor == null || amyPlantSpecDrivenMenu?.MenuItems == null)
                {
                    return;
                }
                
                // With no implied selection the method returns here, and the items keep whatever
                // Enabled state they had before.
                if (editor.SelectImplied()?.Value == null)
                {
                    return;
                }

                foreach (var menu in amyPlantSpecDrivenMenu.MenuItems)
                {
                    if (menu == null)
                    {
                        continue;
                    }
                    
                    // Sets Enabled only and leaves Click subscriptions as the enable and disable
                    // methods left them. A missing LicenseManager counts as unlicensed.
                    menu.Enabled = Manager.Instance.LicenseManager != null && Manager.Instance.LicenseManager.IsLicenseValid;
                }
            }
            catch(Exception ex)
            {
                Log.Error("[OnContextMenu_Popup] - caught away ex", ex);
            }
        }

        /// <summary>
        /// Opens the palette and highlights the selected 3D Part in the tree. An object the tree
        /// does not contain gets an information message, not an error.
        /// </summary>
        private static void OnPartShowInTreeMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                // The palette is shown before the selection checks, so it opens even when the
                // method then returns because nothing is selected.
                Manager.ShowPalette();

                var selectedSelection = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied()?.Value;

                if (selectedSelection == null)
                {
                    return;
                }

                var selectedObjects = selectedSelection.GetObjectIds();

                if (selectedObjects.Length == 0)
                {
                    return;
                }

                var selectedObject = selectedObjects[0];

                // The 3D lookup; the P&ID handler below calls ShowPIDObjectInTree instead.
                Manager.Instance.TreeController.ShowP3DObjectInTree(selectedObject);
            }
            catch(Exception ex)
            {
                // ObjectNotContainedInTree is treated as an expected case and is not logged. Every
                // other exception, including other PSDException types, goes to the log and an
                // error dialog.
                var psdException = ex as PSDException;
                if(psdException != null && psdException.ErrorType == PSDErrorType.ObjectNotContainedInTree)
                {
                    var mainInstruction = PlantToolsResources.Msg_ObjectNotVisibleInTree_MainInstruction;
                    var content0Line0 = PlantToolsResources.Msg_ObjectNotVisibleInTree_Content0_Line0;
                    var content0Line1 = PlantToolsResources.Msg_ObjectNotVisibleInTree_Content0_Line1;

                    // The two resource lines become one block separated by a newline.
                    var content0 = string.Join(Environment.NewLine, new List<string> { content0Line0, content0Line1 });
                    // Joining a single-element list returns that element unchanged, so content
                    // equals content0 and no "|" appears in it.
                    var content = string.Join("|", new List<string> { content0 });
                    
                    GenericDialog.ShowInfo(831, mainInstruction, content);
                }
                else
                {
                    Log.Error("[OnPartShowInTreeMenuItem_Click] - ex", ex);
                    GenericDialog.ShowError(832, PlantToolsResources.ErrorText, ex.Message);   
                }
            }
        }

        /// <summary>
        /// Attached to both the Asset and the LineSegment "Show in tree" items. It does the same as
        /// the Part handler, but looks the object up as a P&amp;ID object.
        /// </summary>
        private void OnPIDShowInTreeMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                Manager.ShowPalette();

                var selectedSelection = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied()?.Value;

                if (selectedSelection == null)
                {
                    return;
                }

                var selectedObjects = selectedSelection.GetObjectIds();

                if (selectedObjects.Length == 0)
                {
                    return;
                }

                var selectedObject = selectedObjects[0];

                Manager.Instance.TreeController.ShowPIDObjectInTree(selectedObject);
            }
            catch(Exception ex)
            {
                var psdException = ex as PSDException;
                if(psdException != null && psdException.ErrorType == PSDErrorType.ObjectNotContainedInTree)
                {
                    var mainInstruction = PlantToolsResources.Msg_ObjectNotVisibleInTree_MainInstruction;
                    var content0Line0 = PlantToolsResources.Msg_ObjectNotVisibleInTree_Content0_Line0;
                    var content0Line1 = PlantToolsResources.Msg_ObjectNotVisibleInTree_Content0_Line1;

                    var content0 = string.Join(Environment.NewLine, new List<string> { content0Line0, content0Line1 });
                    var content = string.Join("|", new List<string> { content0 });
                    
                    GenericDialog.ShowInfo(833, mainInstruction, content);
                }
                else
                {
                    Log.Error("[OnPIDShowInTreeMenuItem_Click] - ex", ex);
                    GenericDialog.ShowError(834, PlantToolsResources.ErrorText, ex.Message);   
                }
            }
        }

        private static void OnTraceLineObjectsMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                var currentDocument = Application.DocumentManager.MdiActiveDocument;
                var selectedSelection = currentDocument.Editor.SelectImplied()?.Value;

                if (selectedSelection == null)
                {
                    return;
                }

                var selectedObjects = selectedSelection.GetObjectIds();

                if (selectedObjects.Length == 0)
                {
                    return;
                }

                var selectedObject = selectedObjects[0];

                SpecDrivenClassLink.TraceLineObjects(currentDocument, selectedObject);
            }
            catch (Exception ex)
            {
                Log.Error("[OnTraceLineObjectsMenuItem_Click] - ex", ex);
                GenericDialog.ShowError(835, PlantToolsResources.ErrorText, ex.Message);
            }
        }
        
        private static void OnTracePipeObjectsMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                var currentDocument = Application.DocumentManager.MdiActiveDocument;
                var selectedSelection = currentDocument.Editor.SelectImplied()?.Value;

                if (selectedSelection == null)
                {
                    return;
                }

                var selectedObjects = selectedSelection.GetObjectIds();

                if (selectedObjects.Length == 0)
                {
                    return;
                }

                var selectedObject = selectedObjects[0];

                var currentConfigHandler = Manager.Instance.CurrentProjectManager.ConfigsMng.ActiveSpecConfigHandler;

                if (currentConfigHandler == null)
                {
                    return;
                }

                var si = currentConfigHandler.BaseLink as SpecDrivenClassLink;

                if (si != null)
                {
                    si.TracePipeObjects(currentDocument, selectedObject);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnAutoPipeMenuItem_Click] - ex", ex);
                GenericDialog.ShowError(836, PlantToolsResources.ErrorText, ex.Message);
            }
        }
        
        /// <summary>
        /// Takes the first selected line segment and passes it to the active spec link's
        /// AutopipeGroup, with the current document. It does nothing if there is no active spec
        /// config handler.
        /// </summary>
        private static void OnAutoPipeMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                var currentDocument = Application.DocumentManager.MdiActiveDocument;
                var selectedSelection = currentDocument.Editor.SelectImplied()?.Value;

                if (selectedSelection == null)
                {
                    return;
                }

                var selectedObjects = selectedSelection.GetObjectIds();

                if (selectedObjects.Length == 0)
                {
                    return;
                }

                var selectedObject = selectedObjects[0];

                // With no active spec config handler there is nothing to run, so the click ends
                // quietly with no message.
                var currentConfigHandler = Manager.Instance.CurrentProjectManager.ConfigsMng.ActiveSpecConfigHandler;

                if (currentConfigHandler == null)
                {
                    return;
                }

                // If BaseLink is missing or is not a SpecDrivenClassLink, the cast gives null and
                // the click does nothing.
                var si = currentConfigHandler.BaseLink as SpecDrivenClassLink;

                if (si != null)
                {
                    si.AutopipeGroup(currentDocument, selectedObject, true);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnAutoPipeMenuItem_Click] - ex", ex);
                GenericDialog.ShowError(837, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// Runs the active spec link's AssignCatalogData on the first selected asset, then restores
        /// the document view. It returns quietly at each missing prerequisite.
        /// </summary>
        private static void OnAssignCatalogDataMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                var currentDocument = Application.DocumentManager.MdiActiveDocument;
                var selectedSelection = currentDocument.Editor.SelectImplied()?.Value;

                if (selectedSelection == null)
                {
                    return;
                }

                var selectedObjects = selectedSelection.GetObjectIds();

                if (selectedObjects.Length == 0)
                {
                    return;
                }

                var selectedObject = selectedObjects[0];

                var currentConfigHandler = Manager.Instance.CurrentProjectManager.ConfigsMng.ActiveSpecConfigHandler;

                if (currentConfigHandler == null)
                {
                    return;
                }

                var si = currentConfigHandler.BaseLink as SpecDrivenClassLink;

                if (si != null)
                {
                    // The three boolean flags are passed through to SpecDrivenClassLink unchanged.
                    si.AssignCatalogData(selectedObject, false, true, true);

                    //force view to be set properly
                    ProjectUtils.RestoreView(currentDocument);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnAssignCatalogDataMenuItem_Click] - ex", ex);
                GenericDialog.ShowError(838, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// The two 3D-zoom handlers are thin instance wrappers over the same static helper, so
        /// asset and line-segment zooms behave the same way.
        /// </summary>
        private void OnPLSZoomCorrespondingP3DObjectMenuItemClick(object sender, EventArgs e)
        {
            HandleZoomCorrespondingP3DObject();
        }
        
        private void OnAssetZoomCorrespondingP3DObjectMenuItem_Click(object sender, EventArgs e)
        {
            HandleZoomCorrespondingP3DObject();
        }
        
        /// <summary>
        /// Instance wrapper for the Part zoom; the static helper holds all the logic and error
        /// handling.
        /// </summary>
        private void OnZoomCorrespondingPIDObjectMenuItem_Click(object sender, EventArgs e)
        {
            HandleZoomCorrespondingPIDObject();
        }
        
        /// <summary>
        /// Sends the first selected Part to the active spec link's UpdatePIDMatching. It has the
        /// same quiet returns as the other spec-link actions, and reports errors with its own
        /// dialog id.
        /// </summary>
        private static void OnUpdatePartPIDMatchingMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                var currentDocument = Application.DocumentManager.MdiActiveDocument;
                var selectedSelection = currentDocument.Editor.SelectImplied()?.Value;

                if (selectedSelection == null)
                {
                    return;
                }

                var selectedObjects = selectedSelection.GetObjectIds();

                if (selectedObjects.Length == 0)
                {
                    return;
                }

                var selectedObject = selectedObjects[0];

                var currentConfigHandler = Manager.Instance.CurrentProjectManager.ConfigsMng.ActiveSpecConfigHandler;

                if (currentConfigHandler == null)
                {
                    return;
                }

                var si = currentConfigHandler.BaseLink as SpecDrivenClassLink;

                if (si != null)
                {
                    si.UpdatePIDMatching(selectedObject);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnUpdatePartPIDMatchingMenuItem_Click] - ex", ex);
                GenericDialog.ShowError(839, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        #endregion
    }
}

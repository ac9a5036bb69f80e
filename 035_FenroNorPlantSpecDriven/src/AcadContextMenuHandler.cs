/*
 * Adds a "PlantSpecDriven" submenu to the AutoCAD right-click menu for three object classes: P&ID
 * Asset, LineSegment and 3D Part objects. The constructor builds the menus and stores itself in a
 * static Instance. The static EnableContextMenu and DisableContextMenu methods use Instance to
 * toggle every item and to attach or detach its click handler. Each time a menu opens, the popup
 * handler refreshes the item texts and sets Enabled from the license state. Each click handler
 * reads the editor's implied selection, takes the first object id and hands it to the current
 * project manager, the tree controller or the active spec's SpecDrivenClassLink; exceptions are
 * logged and shown in a dialog.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PnIDObjects;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Menu handler for context menus.
    /// </summary>
    internal class AcadContextMenuHandler
    {
        #region Constructors
        /// <summary>
        /// Builds one context menu extension per object class, each with a single submenu of
        /// actions, and then applies the license state to them. Creating a second handler replaces
        /// Instance, so the static enable and disable methods only reach the items of the latest
        /// one.
        /// </summary>
        public AcadContextMenuHandler()
        {
            // This must run before the EnableContextMenu call at the end, because that method
            // returns at once while Instance is null and would leave every click handler detached.
            AcadContextMenuHandler.Instance = this;

            ContextMenuExtension assetMenuEx = new ContextMenuExtension();
            // Registering against the RX class of Asset makes this extension appear when the user
            // right-clicks objects of that class.
            Application.AddObjectContextMenuExtension(RXObject.GetClass(typeof(Asset)), assetMenuEx);
            // All three extensions share OnContextMenu_Popup, which tells them apart only through
            // the sender.
            assetMenuEx.Popup += OnContextMenu_Popup;

            // The actions go under one parent item rather than directly on the extension.
            // OnContextMenu_Popup relies on this layout, because it reads MenuItems[0] as the root
            // whose children it enables.
            var mnuAgtHaddlerAssetMenu = new MenuItem("PlantSpecDriven");
            assetMenuEx.MenuItems.Add(mnuAgtHaddlerAssetMenu);

            _assetShowInTreeMenuItem = new MenuItem("Show in tree");
            mnuAgtHaddlerAssetMenu.MenuItems.Add(_assetShowInTreeMenuItem);
            // The constructor text is replaced at once by the resource string, and Localize sets
            // it again each time the menu opens.
            _assetShowInTreeMenuItem.Text = PlantToolsResources.ShowInTreeMenu;

            _assignCatalogDataMenuItem = new MenuItem("Assign catalog data");
            mnuAgtHaddlerAssetMenu.MenuItems.Add(_assignCatalogDataMenuItem);
            _assignCatalogDataMenuItem.Text = PlantToolsResources.AssignCatalogDataEnabledWizard;

            _assetZoomCorrespondingP3DObjectMenuItem = new MenuItem("Zoom onto 3D object");
            mnuAgtHaddlerAssetMenu.MenuItems.Add(_assetZoomCorrespondingP3DObjectMenuItem);
            _assetZoomCorrespondingP3DObjectMenuItem.Text = PlantToolsResources.Menu_ZoomOntoP3DObject;

            ContextMenuExtension plsMenuEx = new ContextMenuExtension();
            // Same layout as the Asset menu: a PlantSpecDriven parent with Show in tree, AutoPipe
            // and Zoom onto 3D object children.
            Application.AddObjectContextMenuExtension(RXObject.GetClass(typeof(LineSegment)), plsMenuEx);
            plsMenuEx.Popup += OnContextMenu_Popup;

            var mnuAgtHaddlerPlsMenu = new MenuItem("PlantSpecDriven");
            plsMenuEx.MenuItems.Add(mnuAgtHaddlerPlsMenu);

            _plsShowInTreeMenuItem = new MenuItem("Show in tree");
            mnuAgtHaddlerPlsMenu.MenuItems.Add(_plsShowInTreeMenuItem);
            _plsShowInTreeMenuItem.Text = PlantToolsResources.ShowInTreeMenu;

            _autopipeMenuItem = new MenuItem("AutoPipe");
            mnuAgtHaddlerPlsMenu.MenuItems.Add(_autopipeMenuItem);
            _autopipeMenuItem.Text = PlantToolsResources.AutoPipeMenu;

            _plsZoomCorrespondingP3DObjectMenuItem = new MenuItem("Zoom onto 3D object");
            mnuAgtHaddlerPlsMenu.MenuItems.Add(_plsZoomCorrespondingP3DObjectMenuItem);
            _plsZoomCorrespondingP3DObjectMenuItem.Text = PlantToolsResources.Menu_ZoomOntoP3DObject;

            ContextMenuExtension partMenuEx = new ContextMenuExtension();
            // The fully qualified Part type registers the menu for 3D plant parts, which get tree,
            // zoom-to-P&ID-symbol and PID matching actions.
            Application.AddObjectContextMenuExtension(RXObject.GetClass(typeof(Autodesk.ProcessPower.PnP3dObjects.Part)), partMenuEx);
            partMenuEx.Popup += OnContextMenu_Popup;

            var mnuAgtHaddlerPartMenu = new MenuItem("PlantSpecDriven");
            partMenuEx.MenuItems.Add(mnuAgtHaddlerPartMenu);

            _partShowInTreeMenuItem = new MenuItem("Show in tree");
            mnuAgtHaddlerPartMenu.MenuItems.Add(_partShowInTreeMenuItem);
            _partShowInTreeMenuItem.Text = PlantToolsResources.ShowInTreeMenu;


            _zoomCorrespondingPIDObjectMenuItem = new MenuItem("Zoom onto PID symbol");
            mnuAgtHaddlerPartMenu.MenuItems.Add(_zoomCorrespondingPIDObjectMenuItem);
            _zoomCorrespondingPIDObjectMenuItem.Text = PlantToolsResources.Menu_ZoomOntoPIDSymbol;

            _updatePartPIDMatchingMenuItem = new MenuItem("Update PID matching");
            mnuAgtHaddlerPartMenu.MenuItems.Add(_updatePartPIDMatchingMenuItem);
            _updatePartPIDMatchingMenuItem.Text = PlantToolsResources.Menu_UpdatePIDMatching;

            // The initial Enabled state and click wiring come from the license check. Without a
            // valid license the items exist but have no click handlers attached.
            EnableContextMenu(Manager.Instance.IsValidLicense(true));
        }
        #endregion Constructors

        #region Fields
        /// <summary>
        /// The item fields are kept so that the static enable and disable methods and Localize can
        /// reach the items after construction. Each one is assigned exactly once, in the
        /// constructor.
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
        /// <summary>
        /// Holds the most recently constructed handler and stays null until the constructor runs.
        /// The static methods read it as their only route to the menu items.
        /// </summary>
        private static AcadContextMenuHandler Instance;
        #endregion Fields

        #region Properties
        /// <summary>
        /// A logger is requested from the helper on every access rather than being cached in a
        /// field.
        /// </summary>
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();
        #endregion Properties

        #region Methods
        /// <summary>
        /// Enables or disables the enhanced pid context menu.
        /// </summary>
        /// <param name="enable">true to enable the context menu</param>
        public static void EnableContextMenu(bool enable)
        {
            // Delegates to one of the two overloads below, so callers can pass a license result
            // straight through.
            if (enable)
            {
                EnableContextMenu();
            }
            else
            {
                DisableContextMenu();
            }
        }

        /// <summary>
        /// Enables the enhanced pid context menu.
        /// </summary>
        public static void EnableContextMenu()
        {
            // Calls made before any handler is constructed do nothing.
            if (Instance == null)
            {
                return;
            }

            try
            {
                if (Instance._assetShowInTreeMenuItem != null)
                {
                    Instance._assetShowInTreeMenuItem.Enabled = true;
                    // The handler is removed before it is added, so repeated enable calls leave
                    // exactly one subscription and a click never runs the action twice. Removing a
                    // delegate that is not subscribed is a no-op for .NET events.
                    Instance._assetShowInTreeMenuItem.Click -= Instance.OnPIDShowInTreeMenuItem_Click;
                    Instance._assetShowInTreeMenuItem.Click += Instance.OnPIDShowInTreeMenuItem_Click;
                }

                if (Instance._assignCatalogDataMenuItem != null)
                {
                    Instance._assignCatalogDataMenuItem.Enabled = true;
                    // Static handlers can be attached without going through Instance. Instance
                    // methods such as OnPIDShowInTreeMenuItem_Click must be bound through Instance
                    // so that the same delegate can be removed later.
                    Instance._assignCatalogDataMenuItem.Click -= OnAssignCatalogDataMenuItem_Click;
                    Instance._assignCatalogDataMenuItem.Click += OnAssignCatalogDataMenuItem_Click;
                }

                if (Instance._plsShowInTreeMenuItem != null)
                {
                    Instance._plsShowInTreeMenuItem.Enabled = true;
                    // The LineSegment menu reuses the Asset handler, because both Show in tree
                    // actions look up P&ID objects.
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
            catch (System.Exception ex)
            {
                // Failures are logged and swallowed. Items processed before the failing one keep
                // their new state, and the rest keep their old state.
                Log.Error("[EnableContextMenu] - caught away ex", ex);
            }
        }

        /// <summary>
        /// Disable the enhanced pid context menu.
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
                    // Detaching the handler means a click does nothing even if the item is enabled
                    // again. OnContextMenu_Popup later sets Enabled from the license but never
                    // touches handlers, so click wiring changes only here and in
                    // EnableContextMenu.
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
            catch (System.Exception ex)
            {
                // As in EnableContextMenu, an exception stops the loop partway, and the log entry
                // is the only trace of it.
                Log.Error("[EnableContextMenu] - caught away ex", ex);
            }
        }

        /// <summary>
        /// Localizes the contextmenu entries.
        /// </summary>
        public void Localize()
        {
            // Unlike the enable and disable methods, this method does no null checks, because the
            // constructor assigns every field before the menu can pop up.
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

        /// <summary>
        /// Maps the selected P&amp;ID object to its data-link row id and asks the config manager to
        /// zoom to the matching 3D object. Both the Asset and the LineSegment zoom items end up
        /// here.
        /// </summary>
        private static void HandleZoomCorrespondingP3DObject()
        {
            try
            {
                // Without an open project there are no data links or config manager, so the click
                // is ignored silently.
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                // SelectImplied returns the pickfirst selection, which is the object the user
                // right-clicked. Its Value is null when nothing is selected.
                Autodesk.AutoCAD.EditorInput.SelectionSetResult selectionSetResult = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied();
                Autodesk.AutoCAD.EditorInput.SelectionSet selectionSet = selectionSetResult?.Value;
                if (selectionSet == null)
                {
                    return;
                }

                ObjectId[] objectIds = selectionSet.GetObjectIds();
                if (objectIds.Length == 0)
                {
                    return;
                }

                // Only the first selected object is used, even if several are selected.
                ObjectId objectId = objectIds[0];
                var projectManager = Manager.Instance.CurrentProjectManager;
                var dataLinks = projectManager.PidProjectPartManager.DataLinksManager;
                var configMng = projectManager.ConfigsMng;
                // The row id comes from the P&ID part's data links, which matches the P&ID objects
                // these menus are attached to.
                int plsRowId = dataLinks.FindAcPpRowId(objectId);
                // The row id is wrapped with PlantObjectType.Part before it is passed on, and
                // false is passed as the second argument to the zoom call.
                PlantObjectId plsId = new PlantObjectId(plsRowId, PlantObjectType.Part);
                configMng.ZoomCorrespondingP3DObject(plsId, false);
            }
            catch (System.Exception ex)
            {
                Log.Error("[HandleZoomCorrespondingP3DObject] - ex", ex);
                // Shows the exception message in an error dialog, after logging, so that the user
                // sees the failure.
                GenericDialog.ShowError(829, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// The reverse lookup of the method above: it takes a selected 3D part and zooms to its
        /// P&amp;ID symbol.
        /// </summary>
        private static void HandleZoomCorrespondingPIDObject()
        {
            try
            {
                // The piping part manager is also checked here, because its data links are
                // dereferenced below to resolve the 3D object's row id.
                if (Manager.Instance.CurrentProjectManager == null || Manager.Instance.CurrentProjectManager.PipingProjectPartManager == null)
                {
                    return;
                }

                Autodesk.AutoCAD.EditorInput.SelectionSetResult selectionSetResult = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied();
                Autodesk.AutoCAD.EditorInput.SelectionSet selectionSet = selectionSetResult?.Value;
                if (selectionSet == null)
                {
                    return;
                }

                ObjectId[] objectIds = selectionSet.GetObjectIds();
                if (objectIds.Length == 0)
                {
                    return;
                }

                ObjectId objectId = objectIds[0];
                var projectManager = Manager.Instance.CurrentProjectManager;
                var dataLinks = projectManager.PipingProjectPartManager.DataLinksManager;
                var configMng = projectManager.ConfigsMng;
                // The row id comes from the piping data links because the selected object is a 3D
                // part, not a P&ID object.
                int partRowId = dataLinks.FindAcPpRowId(objectId);
                PlantObjectId partId = new PlantObjectId(partRowId, PlantObjectType.Part);
                configMng.ZoomCorrespondingPIDObject(partId);
            }
            catch (System.Exception ex)
            {
                Log.Error("[HandleZoomCorrespondingPIDObject] - ex", ex);
                GenericDialog.ShowError(830, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// Runs each time any of the three menus opens, before the items are shown, so the texts
        /// and Enabled states reflect the moment of the right-click.
        /// </summary>
        private void OnContextMenu_Popup(object sender, EventArgs e)
        {
            try
            {
                // Localize runs first, so the texts are refreshed even when one of the checks
                // below returns early.
                Localize();

                Document activeDoc = Application.DocumentManager.MdiActiveDocument;
                if (activeDoc == null)
                {
                    return;
                }

                // The sender is the extension that raised the event. An unexpected sender or an
                // empty menu leaves the items unchanged.
                var contextMenu = sender as ContextMenuExtension;
                if (contextMenu?.MenuItems == null || contextMenu.MenuItems.Count == 0)
                {
                    return;
                }

                // Index 0 is the PlantSpecDriven parent added in the constructor, and its children
                // are the actions.
                IMenuItem root = contextMenu.MenuItems[0];
                Autodesk.AutoCAD.EditorInput.Editor editor = activeDoc.Editor;
                if (editor == null || (root?.Items == null))
                {
                    return;
                }

                // With no implied selection, the items keep whatever Enabled state they had
                // before.
                if (editor.SelectImplied()?.Value == null)
                { // Nothing selected, nothing to do
                    return;
                }

                //enable context menu items only with a valid license
                foreach (IMenuItem item in root.Items)
                {
                    if (item == null)
                    {
                        continue;
                    }

                    // Checked separately for each item. A missing license manager counts as
                    // invalid, so every item is disabled. This only sets Enabled; whether clicks
                    // do anything still depends on the handlers attached by EnableContextMenu.
                    if (Manager.Instance.LicenseManager != null && Manager.Instance.LicenseManager.IsLicenseValid)
                    {
                        item.Enabled = true;
                    }
                    else
                    {
                        item.Enabled = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure during popup is logged only, so the menu still opens with its
                // previous state.
                Log.Error("[OnContextMenu_Popup] - caught away ex", ex);
            }
        }

        /// <summary>
        /// Reveals the first selected 3D part in the tree on the palette. An object that the tree
        /// cannot show produces an information dialog instead of an error.
        /// </summary>
        private static void OnPartShowInTreeMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                // The palette is shown before the selection is read, so it opens even when nothing
                // is selected.
                Manager.ShowPalette();

                Autodesk.AutoCAD.EditorInput.SelectionSetResult selectionSetResult = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied();
                Autodesk.AutoCAD.EditorInput.SelectionSet selectionSet = selectionSetResult?.Value;
                if (selectionSet == null)
                { // Nothing selected, nothing to do
                    return;
                }

                ObjectId[] objectIds = selectionSet.GetObjectIds();
                if (objectIds.Length == 0)
                {
                    return;
                }

                ObjectId objectId = objectIds[0];
                // Show in tree
                Manager.Instance.TreeController.ShowP3DObjectInTree(objectId);

            }
            catch (System.Exception ex)
            {
                // This one error type is treated as information rather than as a failure and is
                // not logged. Every other exception is logged and shown as an error.
                var psdEx = ex as PSDException;
                if (psdEx != null && psdEx.ErrorType == PSDErrorType.InfoObjectNotVisibleInTree)
                {
                    string mainInstruction = PlantToolsResources.Msg_ObjectNotVisibleInTree_MainInstruction;
                    string content0Line0 = PlantToolsResources.Msg_ObjectNotVisibleInTree_Content0_Line0;
                    string content0Line1 = PlantToolsResources.Msg_ObjectNotVisibleInTree_Content0_Line1;
                    // The two resource lines are joined with the platform newline to form one
                    // paragraph.
                    string content0 = string.Join(Environment.NewLine, new List<string> { content0Line0, content0Line1 });
                    // With a single element, the join returns content0 unchanged, so no "|"
                    // appears in the content.
                    string content = string.Join("|", new List<string> { content0 });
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
        /// The P&amp;ID counterpart of the part handler, used by both the Asset and LineSegment
        /// menus. It is an instance method, so it is attached through Instance.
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

                Autodesk.AutoCAD.EditorInput.SelectionSetResult selectionSetResult = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied();
                Autodesk.AutoCAD.EditorInput.SelectionSet selectionSet = selectionSetResult?.Value;
                if (selectionSet == null)
                { // Nothing selected, nothing to do
                    return;
                }

                ObjectId[] objectIds = selectionSet.GetObjectIds();
                if (objectIds.Length == 0)
                {
                    return;
                }

                ObjectId objectId = objectIds[0];
                // Show in tree
                Manager.Instance.TreeController.ShowPIDObjectInTree(objectId);
            }
            catch (System.Exception ex)
            {
                var psdEx = ex as PSDException;
                if (psdEx != null && psdEx.ErrorType == PSDErrorType.InfoObjectNotVisibleInTree)
                {
                    string mainInstruction = PlantToolsResources.Msg_ObjectNotVisibleInTree_MainInstruction;
                    string content0Line0 = PlantToolsResources.Msg_ObjectNotVisibleInTree_Content0_Line0;
                    string content0Line1 = PlantToolsResources.Msg_ObjectNotVisibleInTree_Content0_Line1;
                    string content0 = string.Join(Environment.NewLine, new List<string> { content0Line0, content0Line1 });
                    string content = string.Join("|", new List<string> { content0 });
                    GenericDialog.ShowInfo(833, mainInstruction, content);
                }
                else
                {
                    Log.Error("[OnPIDShowInTreeMenuItem_Click] - ex", ex);
                    GenericDialog.ShowError(834, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Passes the active document and the first selected object to the static TraceLineObjects
        /// on SpecDrivenClassLink. Unlike the pipe variant, it does not go through the active spec
        /// config handler.
        /// </summary>
        private static void OnTraceLineObjectsMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                Document doc = Application.DocumentManager.MdiActiveDocument;
                Autodesk.AutoCAD.EditorInput.SelectionSetResult selectionSetResult = doc.Editor.SelectImplied();
                Autodesk.AutoCAD.EditorInput.SelectionSet selectionSet = selectionSetResult?.Value;
                if (selectionSet == null)
                { // Nothing selected, nothing to do
                    return;
                }

                ObjectId[] objectIds = selectionSet.GetObjectIds();
                if (objectIds.Length == 0)
                {
                    return;
                }

                ObjectId objectId = objectIds[0];
                // The document is passed along with the object id, so the trace works on the
                // drawing the selection came from.
                SpecDrivenClassLink.TraceLineObjects(doc, objectId);

            }
            catch (System.Exception ex)
            {
                Log.Error("[OnTraceLineObjectsMenuItem_Click] - ex", ex);
                GenericDialog.ShowError(835, PlantToolsResources.ErrorText, ex.Message);
            }

        }


        /// <summary>
        /// Traces pipe objects from the first selected object through the active spec's class link.
        /// </summary>
        private static void OnTracePipeObjectsMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                Document doc = Application.DocumentManager.MdiActiveDocument;
                Autodesk.AutoCAD.EditorInput.SelectionSetResult selectionSetResult = doc.Editor.SelectImplied();
                Autodesk.AutoCAD.EditorInput.SelectionSet selectionSet = selectionSetResult?.Value;
                if (selectionSet == null)
                { // Nothing selected, nothing to do
                    return;
                }

                ObjectId[] objectIds = selectionSet.GetObjectIds();
                if (objectIds.Length == 0)
                {
                    return;
                }

                ObjectId objectId = objectIds[0];
                // With no active spec config handler, the click ends here without a message.
                IConfigHandler configHandler = Manager.Instance.CurrentProjectManager.ConfigsMng.ActiveSpecConfigHandler;
                if (configHandler == null)
                {
                    return;
                }

                // The pattern match makes the action a silent no-op when the active spec's
                // BaseLink is some other link type.
                if (configHandler.BaseLink is SpecDrivenClassLink specDrivenClassLink)
                {
                    specDrivenClassLink.TracePipeObjects(doc, objectId);
                }

            }
            catch (System.Exception ex)
            {
                Log.Error("[OnAutoPipeMenuItem_Click] - ex", ex);
                GenericDialog.ShowError(836, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// Runs AutopipeGroup on the first selected object through the active spec's
        /// SpecDrivenClassLink, passing the document and true as the third argument.
        /// </summary>
        private static void OnAutoPipeMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                Document doc = Application.DocumentManager.MdiActiveDocument;
                Autodesk.AutoCAD.EditorInput.SelectionSetResult selectionSetResult = doc.Editor.SelectImplied();
                Autodesk.AutoCAD.EditorInput.SelectionSet selectionSet = selectionSetResult?.Value;
                if (selectionSet == null)
                { // Nothing selected, nothing to do
                    return;
                }

                ObjectId[] objectIds = selectionSet.GetObjectIds();
                if (objectIds.Length == 0)
                {
                    return;
                }

                ObjectId objectId = objectIds[0];
                // As in the other spec actions, a missing handler or a BaseLink that is not a
                // SpecDrivenClassLink ends the click without feedback.
                IConfigHandler configHandler = Manager.Instance.CurrentProjectManager.ConfigsMng.ActiveSpecConfigHandler;
                if (configHandler == null)
                {
                    return;
                }

                if (configHandler.BaseLink is SpecDrivenClassLink specDrivenClassLink)
                {
                    specDrivenClassLink.AutopipeGroup(doc, objectId, true);
                }

            }
            catch (System.Exception ex)
            {
                Log.Error("[OnAutoPipeMenuItem_Click] - ex", ex);
                GenericDialog.ShowError(837, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// Assigns catalog data to the first selected object through the active spec's class link,
        /// and then restores the document view.
        /// </summary>
        private static void OnAssignCatalogDataMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                Document doc = Application.DocumentManager.MdiActiveDocument;
                Autodesk.AutoCAD.EditorInput.SelectionSetResult selectionSetResult = doc.Editor.SelectImplied();
                Autodesk.AutoCAD.EditorInput.SelectionSet selectionSet = selectionSetResult?.Value;
                if (selectionSet == null)
                { // Nothing selected, nothing to do
                    return;
                }

                ObjectId[] objectIds = selectionSet.GetObjectIds();
                if (objectIds.Length == 0)
                {
                    return;
                }

                ObjectId objectId = objectIds[0];
                IConfigHandler configHandler = Manager.Instance.CurrentProjectManager.ConfigsMng.ActiveSpecConfigHandler;
                if (configHandler == null)
                {
                    return;
                }

                if (configHandler.BaseLink is SpecDrivenClassLink specDrivenClassLink)
                {
                    // The flags are passed as false, true, true. RestoreView runs only if
                    // AssignCatalogData returns without throwing; on an exception, the catch block
                    // reports the error and the view is not restored.
                    specDrivenClassLink.AssignCatalogData(objectId, false, true, true);
                    ProjectUtils.RestoreView(doc);
                }

            }
            catch (System.Exception ex)
            {
                Log.Error("[OnAssignCatalogDataMenuItem_Click] - ex", ex);
                GenericDialog.ShowError(838, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// The LineSegment and Asset zoom items are wired to separate handlers that share one
        /// implementation. Detaching one of them in DisableContextMenu does not affect the other.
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
        /// Instance wrapper so that the same delegate can be attached and removed through Instance.
        /// </summary>
        private void OnZoomCorrespondingPIDObjectMenuItem_Click(object sender, EventArgs e)
        {
            HandleZoomCorrespondingPIDObject();
        }

        /// <summary>
        /// Updates the P&amp;ID matching of the first selected 3D part through the active spec's
        /// SpecDrivenClassLink.
        /// </summary>
        private static void OnUpdatePartPIDMatchingMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Manager.Instance.CurrentProjectManager == null)
                {
                    return;
                }

                Autodesk.AutoCAD.EditorInput.SelectionSetResult selectionSetResult = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied();
                Autodesk.AutoCAD.EditorInput.SelectionSet selectionSet = selectionSetResult?.Value;
                if (selectionSet == null)
                { // Nothing selected, nothing to do
                    return;
                }

                ObjectId[] objectIds = selectionSet.GetObjectIds();
                if (objectIds.Length == 0)
                {
                    return;
                }

                ObjectId objectId = objectIds[0];

                // The spec handler is read only after a selection is confirmed, so an empty
                // selection returns before ConfigsMng is touched.
                IConfigHandler configHandler = Manager.Instance.CurrentProjectManager.ConfigsMng.ActiveSpecConfigHandler;
                if (configHandler == null)
                {
                    return;
                }

                if (configHandler.BaseLink is SpecDrivenClassLink specDrivenClassLink)
                {
                    specDrivenClassLink.UpdatePIDMatching(objectId);
                }

            }
            catch (System.Exception ex)
            {
                Log.Error("[OnUpdatePartPIDMatchingMenuItem_Click] - ex", ex);
                // As with the other actions, any exception from the matching update is logged and
                // then shown in an error dialog.
                GenericDialog.ShowError(839, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        #endregion Methods
    }
}

/*
 * Connects a tree palette's view to a data model that is built and torn down in step with the
 * host's current project and the palette's visibility. Menu and mouse actions from the view arrive
 * as internal methods, which check for a missing model, save display options to the local settings
 * and pass the work on to the model. The constructor subscribes to three Manager events: showing
 * the palette or changing the project creates a model through InitCurrentProjectModel, and hiding
 * the palette or starting a project change disposes it through CleanupModel. While a model exists,
 * each of its node events becomes one view update, and a refresh saves the expanded and selected
 * nodes before the rebuild and restores them after it.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Resources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDriven.Tree
{
    /// <summary>
    ///     The UserControl has the View, the TreeController has the Control, and the TreeDataModel has the Model.
    ///     The TreeUserControl has a controller property, the TreeController has a TreeUserControl displayed in Manager.
    ///     The TreeController has a TreeDataModel, the TreeDataModel sends events to the TreeController to modify the TreeUserControl.
    /// </summary>
    internal sealed class TreeController
    {
        /// <summary>
        /// Expanded and selected node paths captured in OnModel_ModelRefreshing, then applied and
        /// cleared in OnModel_ModelRefreshed. It is null outside a refresh, so a refreshed event
        /// with no refreshing event before it only updates the tree.
        /// </summary>
        private TreeNodesState _treeNodesState;

        /// <summary>
        ///     Returns the logger instance for the current class.
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();

        public TreeController()
        {
            // The view gets this controller so its UI actions can call the methods below. The view
            // lives as long as the controller, while the model comes and goes.
            View = new TreeUserControl(this);

            // No model is created here; Model stays null until one of these handlers reaches
            // InitCurrentProjectModel. Nothing in this class removes these subscriptions.
            Manager.Instance.CurrentProjectChanged += OnInstance_CurrentProjectChanged;
            Manager.Instance.CurrentProjectChanging += OnInstance_CurrentProjectChanging;
            Manager.Instance.PSDPaletteVisibilityChanged += OnInstance_PSDPaletteVisibilityChanged;
        }


        internal TreeUserControl View { get; }

        /// <summary>
        /// Null while the palette is hidden, while no project is loaded, or when the project has no
        /// active configs. Nearly every forwarding method below uses ?. or an early return, so with
        /// no model the call does nothing; DeleteOrphanNPOsClicked throws instead.
        /// </summary>
        internal TreeDataModel Model { get; private set; }


        #region Events got from the TreeUserControl

        /// <summary>
        /// Opens only drawing nodes that have a non-empty path, and passes forReadOnly through
        /// unchanged. Other node types are ignored without a message, and a drawing node with an
        /// empty path is logged as a warning.
        /// </summary>
        internal void NodeOpenDrawingMenuClicked(DataNode dataNode, bool forReadOnly)
        {
            if (Model == null)
            {
                return;
            }

            // NodeType is checked before the cast, so a node that reports Drawing but is not a
            // DrawingDataNode also ends without action.
            if (dataNode.NodeType != DataNodeType.Drawing)
            {
                return;
            }

            var drawingDataNode = dataNode as DrawingDataNode;
            if (drawingDataNode != null)
            {
                if (!string.IsNullOrEmpty(drawingDataNode.DwgFilePath))
                {
                    Model.OpenDrawing(drawingDataNode, forReadOnly);
                }
                else
                {
                    Log.Warn($"Dwg file path is empty: {dataNode.Identifier} {dataNode.Name}");
                }
            }
        }

        /// <summary>
        /// Double-click dispatch: drawing nodes open their drawing with a third argument of true,
        /// which the menu path does not pass. Equipment and nozzle nodes zoom with the second flag
        /// set, like GotoP3DObjectClicked, and every other node zooms like GotoPIDObjectClicked.
        /// </summary>
        internal void NodeDoubleClicked(DataNode dataNode)
        {
            if (Model == null)
            {
                return;
            }

            if (dataNode.NodeType == DataNodeType.Drawing)
            {
                var drawingDataNode = dataNode as DrawingDataNode;
                if (drawingDataNode != null)
                {
                    if (!string.IsNullOrEmpty(drawingDataNode.DwgFilePath))
                    {
                        Model.OpenDrawing(drawingDataNode, false, true);
                    }
                    else
                    {
                        Log.Warn($"Dwg file path is empty: {dataNode.Identifier} {dataNode.Name}");
                    }
                }
            }
            else if (dataNode.NodeType == DataNodeType.P3DEquipment || dataNode.NodeType == DataNodeType.P3DNozzle)
            {
                Model.ZoomNode(dataNode, true);
            }
            else
            {
                Model.ZoomNode(dataNode);
            }
        }

        /// <summary>
        /// Unlike the other Show setters, this returns before saving when there is no model, so the
        /// choice is not stored while the tree has no model.
        /// </summary>
        internal void ShowDrawingsInTree(bool value)
        {
            if (Model == null)
            {
                return;
            }

            // If the option really changed, save it in the user settings file
            if (Manager.Instance.SettingsLocal.TreeSettings.ShowDrawingsInTree != value)
            {
                // A failed save is only logged, and the model is still updated below, so the tree
                // follows the choice even when the setting is not stored.
                try
                {
                    Manager.Instance.SettingsLocal.TreeSettings.ShowDrawingsInTree = value;
                    Manager.Instance.SettingsLocal.Save();
                }
                catch (Exception x)
                {
                    Log.Error("[ShowDrawingsInTree]", x);
                }
            }

            Model.IncludeDrawingsInModel = value;
        }

        /// <summary>
        /// The setting is saved even when there is no model; InitCurrentProjectModel reads it back
        /// into the next model it creates.
        /// </summary>
        internal void ShowPLS(bool value)
        {
            if (Manager.Instance.SettingsLocal.TreeSettings.ShowPLSInTree != value)
            {
                try
                {
                    Manager.Instance.SettingsLocal.TreeSettings.ShowPLSInTree = value;
                    Manager.Instance.SettingsLocal.Save();
                }
                catch (Exception x)
                {
                    Log.Error("[ShowPLS]", x);
                }
            }

            if (Model != null)
            {
                Model.ShowPLSInTree = value;
            }
        }

        /// <summary>
        /// Same save-then-apply order as ShowPLS: the setting is kept without a model and the model
        /// gets the value only if it exists.
        /// </summary>
        internal void ShowFilteredOutObjects(bool value)
        {
            // If the option really changed, save it in the user settings file
            if (Manager.Instance.SettingsLocal.TreeSettings.ShowFilteredOutObjects != value)
            {
                try
                {
                    Manager.Instance.SettingsLocal.TreeSettings.ShowFilteredOutObjects = value;
                    Manager.Instance.SettingsLocal.Save();
                }
                catch (Exception x)
                {
                    Log.Error("[ShowFilteredOutObjects]", x);
                }
            }

            if (Model != null)
            {
                Model.ShowFilteredOutObjects = value;
            }
        }

        /// <summary>
        /// This flag affects only the view and is saved without checking for a model;
        /// InitCurrentProjectModel applies it again from the settings.
        /// </summary>
        internal void ShowViewer(bool value)
        {
            // If the option really changed, save it in the user settings file
            if (Manager.Instance.SettingsLocal.TreeSettings.ShowViewer != value)
            {
                try
                {
                    Manager.Instance.SettingsLocal.TreeSettings.ShowViewer = value;
                    Manager.Instance.SettingsLocal.Save();
                }
                catch (Exception x)
                {
                    Log.Error("[ShowViewer]", x);
                }
            }

            View.SetShowViewerFlag(value);
        }

        internal void Refresh()
        {
            Model?.Refresh();
        }

        /// <summary>
        /// Both FindTreeNode overloads return null when there is no model, so callers must handle a
        /// null result.
        /// </summary>
        internal DataNode FindTreeNode(List<string> path)
        {
            return Model?.FindNode(path);
        }

        internal DataNode FindTreeNode(string identifier)
        {
            return Model?.FindNode(identifier);
        }

        /// <summary>
        /// The three Show...InTree methods share one sequence: show the palette, ask the model for
        /// the node that matches the object, then select it in the view. If showing the palette
        /// fails, the error is logged and shown in a dialog, but the lookup still runs.
        /// </summary>
        internal void ShowPIDObjectInTree(ObjectId objId)
        {
            if (Model == null)
            {
                return;
            }

            try
            {
                Manager.ShowPalette();
            }
            catch (Exception x)
            {
                Log.Error("[ShowInTree] - ex", x);
                GenericDialog.ShowError(954, Resources.PlantToolsResources.ErrorText, x.Message, x);
            }

            var dataNode = Model.ShowPIDObjectInTree(objId);
            if (dataNode != null)
            {
                // Selection happens only when the model finds a node; otherwise the user sees
                // nothing and only a debug line is logged.
                View.SelectNode(dataNode);
            }
            else
            {
                Log.Debug("[ShowInTree] - node not found");
            }
        }

        /// <summary>
        /// Same sequence as ShowPIDObjectInTree, but the object is given by its PlantObjectId
        /// instead of a drawing ObjectId.
        /// </summary>
        internal void ShowPIDNotPlacedObjectInTree(PlantObjectId pidObjId)
        {
            if (Model == null)
            {
                return;
            }

            try
            {
                Manager.ShowPalette();
            }
            catch (Exception x)
            {
                Log.Error("[ShowInTree] - ex", x);
                GenericDialog.ShowError(1306, Resources.PlantToolsResources.ErrorText, x.Message, x);
            }

            var dataNode = Model.ShowPIDNotPlacedObjectInTree(pidObjId);
            if (dataNode != null)
            {
                View.SelectNode(dataNode);
            }
            else
            {
                Log.Debug("[ShowInTree] - node not found");
            }
        }

        /// <summary>
        /// Same sequence for 3D objects, using the model's P3D lookup.
        /// </summary>
        internal void ShowP3DObjectInTree(ObjectId objId)
        {
            if (Model == null)
            {
                return;
            }

            try
            {
                Manager.ShowPalette();
            }
            catch (Exception x)
            {
                Log.Error("[ShowInTree] - ex", x);
                GenericDialog.ShowError(955, Resources.PlantToolsResources.ErrorText, x.Message, x);
            }

            var dataNode = Model.ShowP3DObjectInTree(objId);
            if (dataNode != null)
            {
                View.SelectNode(dataNode);
            }
            else
            {
                Log.Debug("[ShowInTree] - node not found");
            }
        }

        /// <summary>
        /// Shows the properties of the node's object (P&amp;ID or 3D) in the properties form, with
        /// the tag and acquisition managers of its project part.
        /// </summary>
        internal void PropertiesMenuClicked(DataNode dataNode)
        {
            // Only object nodes have properties; any other node returns without feedback. This
            // method does not use the tree model at all.
            if (!(dataNode is ObjectDataNode objectNode))
            {
                return;
            }

            var projectManager = Manager.Instance.CurrentProjectManager;
            // The node chooses the project part: the piping part for 3D objects and the P&ID part
            // for all others. The cast gives both branches the ProjectPartManager type, and if no
            // project is loaded or the part has no database the method returns.
            ProjectPartManager part = objectNode.IsP3DObject
                ? (ProjectPartManager)projectManager?.PipingProjectPartManager
                : projectManager?.PidProjectPartManager;
            if (part?.Database == null)
            {
                return;
            }

            // The object's class name is read from its id first and then turned into the class
            // definition that SetCurrentObject needs.
            var classDefinition = part.Database.GetClassDefinition(part.Database.GetObjectClassName(objectNode.PlantObjectId));
            // The part is passed both as the first manager argument and as the last; the using
            // block disposes the form after the modal ShowDialog returns.
            using (var form = new FenroNor.PlantCommonUI.PlantObjectPropertiesForm(Resources.PlantToolsResources.ApplicationPSD_Name, part, part.TagManager, part.AcquisitionManager, part))
            {
                form.SetCurrentObject(objectNode.PlantObjectId, classDefinition);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// This method and the similar ones below pass the node straight to the model and do
        /// nothing when there is no model.
        /// </summary>
        internal void AssignCatalogDataClicked(DataNode dataNode)
        {
            Model?.AssignCatalogData(dataNode);
        }

        internal void PlaceObjectClicked(DataNode dataNode, bool isCtrlActivation = false)
        {
            Model?.PlaceObject(dataNode, isCtrlActivation);
        }

        internal void RunAutoPipeForPLGClicked(PipeLineGroupDataNode dataNode)
        {
            Model?.RunAutoPipeForPLG(dataNode);
        }

        internal void RunAutoPipeForAllPLGsClicked(DrawingDataNode dataNode)
        {
            Model?.RunAutoPipeForAllPLGs(dataNode);
        }

        internal void LinkWith3DObjectClicked(DataNode dataNode)
        {
            Model?.LinkWithP3dObject(dataNode);
        }

        internal void UnlinkFrom3DObjectClicked(DataNode dataNode)
        {
            Model?.UnLinkFromP3dObject(dataNode);
        }

        /// <summary>
        /// Inconsistencies apply only to objects found in both P&amp;ID and P3D; every other node
        /// returns without showing anything.
        /// </summary>
        internal void ShowInconsistenciesMenuClicked(DataNode dataNode)
        {
            if (Model == null)
            {
                return;
            }

            var objDataNode = dataNode as ObjectDataNode;

            if (objDataNode == null)
            {
                return;
            }

            if (objDataNode.ObjectLocation != ObjectLocation.ObjectInPIDAndP3D)
            {
                return;
            }

            // The palette is shown before its user control is asked to filter, so the results show
            // up in a visible palette.
            Manager.ShowInconsistenciesPalette();

            // The node's id goes in the slot for its side, with PlantObjectId.Null in the other. A
            // node that is neither a PID nor a P3D object opens the palette without applying a
            // filter.
            if (objDataNode.IsPidObject)
            {
                Manager.InconsistenciesUserControl.ShowInconsistenciesForObjects(
                    objDataNode.PlantObjectId, PlantObjectId.Null);
            }
            else if (objDataNode.IsP3DObject)
            {
                Manager.InconsistenciesUserControl.ShowInconsistenciesForObjects(
                    PlantObjectId.Null, objDataNode.PlantObjectId);
            }
        }

        /// <summary>
        /// Works without a tree model, because it uses only the Manager's inconsistencies palette.
        /// </summary>
        internal void ShowAllInconsistenciesClicked()
        {
            Manager.ShowInconsistenciesPalette();
            Manager.InconsistenciesUserControl.ShowAllInconsistencies();
        }

        /// <summary>
        /// Only object nodes whose plant object is not placed are deleted here; placed objects and
        /// non-object nodes return without action. The parent node is passed to the model together
        /// with the node.
        /// </summary>
        internal void DeleteMenuClicked(DataNode dataNode)
        {
            if (Model == null)
            {
                return;
            }

            var objDataNode = dataNode as ObjectDataNode;

            if (objDataNode == null)
            {
                return;
            }

            if (objDataNode.PlantObjectId.IsPlaced)
            {
                return;
            }

            Model.DeleteObject(dataNode, dataNode.ParentNode);
        }

        internal void AttribFlowTaskListClicked()
        {
            // Needs no tree model. It does nothing when there is no project, no active spec
            // handler, or when the handler's link is not an ISpecLink.
            var specHandler = Manager.Instance.CurrentProjectManager?.ConfigsMng.ActiveSpecConfigHandler;
            (specHandler?.BaseLink as ISpecLink)?.ShowAttributeFlowTaskList();
        }

        /// <summary>
        /// Unlike the other handlers, this throws InvalidOperationException when there is no model,
        /// so callers must check or catch. Otherwise it returns the model's integer result
        /// unchanged.
        /// </summary>
        internal int DeleteOrphanNPOsClicked()
        {
            if (Model == null)
            {
                throw new InvalidOperationException();
            }

            return Model.DeleteOrphanNPOs();
        }

        internal void EditACPRelationshipTypesClicked()
        {
            Model?.EditACPRelationshipTypes();
        }

        internal void GotoPIDObjectClicked(DataNode dataNode)
        {
            Model?.ZoomNode(dataNode);
        }

        /// <summary>
        /// Passes true as the second ZoomNode argument, the same call NodeDoubleClicked makes for
        /// equipment and nozzle nodes.
        /// </summary>
        internal void GotoP3DObjectClicked(DataNode dataNode)
        {
            Model?.ZoomNode(dataNode, true);
        }

        /// <summary>
        /// Order matters: the model switches first, then the view's source selector, and then the
        /// buttons, which read Model.ModelDataSource. With no model the buttons stay as they were,
        /// but the setting is still saved so the next model starts with this source.
        /// </summary>
        internal void SetModelDataSource(TreeDataModelSource modelSource)
        {
            Model?.SetModelDataSource(modelSource);
            View.SetModelDataSourceType(modelSource);

            UpdateTreeButtonsEnableState();

            // Save the tree data source to settings
            Manager.Instance.SettingsLocal.TreeSettings.TreeDataSource = modelSource;
            // Only Save is inside the try block; the in-memory setting is already assigned even if
            // the save fails.
            try
            {
                Manager.Instance.SettingsLocal.Save();
            }
            catch (Exception x)
            {
                Log.Error($"Failed to save tree data source to settings: ", x);
            }
        }

        /// <summary>
        ///     Sets the tree object location filter (AND gate with other filter)
        /// </summary>
        internal void SetObjectLocationFilter(TreeObjectLocationFilter filter)
        {
            // The filter is kept only in the model. Without a model the view shows the choice, but
            // InitCurrentProjectModel later replaces the view's filter with the new model's value.
            if (Model != null)
            {
                Model.TreeObjectLocationFilter = filter;
            }

            View.SetObjectLocationFilter(filter);
        }

        /// <summary>
        ///     Sets the tree object catalog status filter (AND gate with other filter)
        /// </summary>
        internal void SetObjectCatalogStatusFilter(CatalogDataStatusFilter filter)
        {
            // Same as the location filter: without a model only the view holds the value until the
            // next model is created.
            if (Model != null)
            {
                Model.CatalogDataStatusFilter = filter;
            }

            View.SetCatalogDataStatusFilter(filter);
        }

        /// <summary>
        /// Returns null when there is no model, which callers must tell apart from a list returned
        /// by the model.
        /// </summary>
        internal List<int> GetCorrespondingP3DObjects(ObjectDataNode dataNode)
        {
            return Model?.GetCorrespondingP3DObjects(dataNode);
        }

        /// <summary>
        /// Unlike the other handlers, exceptions from the model are logged and then rethrown with
        /// throw, which keeps the original stack trace. The default scale factor of 1.25 is passed
        /// to the model unchanged.
        /// </summary>
        internal void ZoomOntoP3DObjectClicked(PlantObjectId p3dObjId, Autodesk.AutoCAD.ApplicationServices.Document currentDocument, BlockTableRecord blockTableRecord,  double zoomScaleFact = 1.25)
        {
            try
            {
                Model?.ZoomOntoP3DObject(p3dObjId, currentDocument, blockTableRecord, zoomScaleFact);
            }
            catch (Exception x)
            {
                Log.Error(x.Message, x);
                throw;
            }
        }

        internal void ZoomOntoP3DObjectClicked(ObjectDataNode dataNode)
        {
            Model?.ZoomOntoP3DObject(dataNode);
        }

        internal void ZoomOntoPIDObjectClicked(ObjectDataNode dataNode)
        {
            Model?.ZoomOntoPIDObject(dataNode);
        }

        /// <summary>
        /// The nullable result is null both when there is no model and when the model returns null.
        /// </summary>
        internal PpObjectId? GetPpObjectIdForViewer(ObjectDataNode dataNode)
        {
            return Model?.GetPpObjectIdForViewer(dataNode);
        }

        internal void TreeSettingsClicked()
        {
            Model?.ShowTreeSettings();
        }

        /// <summary>
        /// Read again spec data and re-project all dependent SPs
        /// </summary>
        internal void UpdateSpecDataInActiveDwgClicked()
        {
            Model?.UpdateSpecDataInActiveDrawing();
        }

        internal void UpdateSpecDataInProjectClicked()
        {
            Model?.UpdateSpecDataProject();
        }

        #endregion


        #region Events from the Manager

        /// <summary>
        ///     The PSD palette was shown or hidden.
        ///     Shown: Create a new model if not already created (no matter if there is a project loaded or not).
        ///     Hidden: Cleanup model if there is one
        /// </summary>
        private void OnInstance_PSDPaletteVisibilityChanged(object sender, EventArgs e)
        {
            // Runs on both show and hide. Showing keeps an existing model instead of rebuilding
            // it, and hiding disposes the model, so a hidden palette holds no model.
            if (Manager.IsPSDPaletteVisible())
            {
                if (Model == null)
                {
                    InitCurrentProjectModel();
                }
            }
            else if (Model != null)
            {
                CleanupModel();
            }
        }

        /// <summary>
        /// The model is cleaned up before the switch so it lets go of the outgoing project.
        /// Exceptions are logged so they do not reach the Manager's event raise.
        /// </summary>
        private void OnInstance_CurrentProjectChanging(object sender, EventArgs e)
        {
            try
            {
                CleanupModel();
            }
            catch (Exception x)
            {
                Log.Error("[OnInstance_CurrentProjectChanging]", x);
            }
        }

        /// <summary>
        /// After the switch a model is built only if the palette is visible.
        /// InitCurrentProjectModel also runs CleanupModel first, so any leftover model is disposed
        /// on both branches.
        /// </summary>
        private void OnInstance_CurrentProjectChanged(object sender, EventArgs e)
        {
            try
            {
                if (Manager.IsPSDPaletteVisible())
                {
                    InitCurrentProjectModel();
                }
                else
                {
                    CleanupModel();
                }
            }
            catch (Exception x)
            {
                Log.Error("[OnInstance_CurrentProjectChanged]", x);
            }
        }

        #endregion

        #region Model events

        /// <summary>
        /// Stores the view's expanded nodes and selected path as string lists before the model
        /// rebuilds, so OnModel_ModelRefreshed can apply them to the rebuilt nodes.
        /// </summary>
        private void OnModel_ModelRefreshing(object sender, EventArgs e)
        {
            _treeNodesState = new TreeNodesState();

            View.GetTreeExpandedAndSelectedNodes(out var expandedNodes, out var selectedNodePath);

            _treeNodesState.ExpandedNodes = expandedNodes;
            _treeNodesState.SelectedNodePath = selectedNodePath;
        }

        private void OnModel_ModelRefreshed(object sender, EventArgs e)
        {
            // UpdateTree runs first so the view holds the rebuilt nodes before expansion and
            // selection are applied. The state is then cleared so a later refresh cannot reuse old
            // paths.
            UpdateTree();

            if (_treeNodesState == null)
            {
                return;
            }

            View.SetTreeExpandedAndSelectedNodes(_treeNodesState.ExpandedNodes, _treeNodesState.SelectedNodePath);
            _treeNodesState = null;
        }

        private void OnModel_PaletteSettingsChanged(object sender, EventArgs e)
        {
            View.UpdateObjectLocationBitmaps();
        }

        /// <summary>
        /// Maps each model node action to exactly one view update. Any action not listed throws
        /// ArgumentOutOfRangeException, so a new DataNodeAction value needs its own case here.
        /// </summary>
        private void OnModel_DataNodeEvent(object sender, DataNodeEventArgs e)
        {
            switch (e.Action)
            {
                case DataNodeAction.Added:
                {
                    View.AddDataNode(e.Node);
                    break;
                }
                case DataNodeAction.Deleted:
                {
                    View.RemoveDataNode(e.Node);
                    break;
                }
                case DataNodeAction.NameChanged:
                {
                    View.UpdateDataNodeName(e.Node);
                    break;
                }
                case DataNodeAction.Explored:
                {
                    View.DataNodeExplored(e.Node);
                    break;
                }
                case DataNodeAction.CatalogDataStatusChanged:
                {
                    View.UpdateDataNodeCatalogDataStatus(e.Node);
                    break;
                }
                case DataNodeAction.ObjectLocationChanged:
                {
                    View.UpdateDataNodeObjectLocation(e.Node);
                    break;
                }
                case DataNodeAction.FilteredStatusChanged:
                {
                    View.UpdateDataNodeFilteredStatus(e.Node);
                    break;
                }
                case DataNodeAction.ReSorted:
                {
                    View.ReSortedDataNode(e.Node);
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion


        #region Public and private methods
        /// <summary>
        /// Holds the two lists from GetTreeExpandedAndSelectedNodes between the refreshing and
        /// refreshed events.
        /// </summary>
        private class TreeNodesState
        {
            public List<string> ExpandedNodes { get; set; }
            public List<string> SelectedNodePath { get; set; }
        }

        /// <summary>
        /// Runs after cleanup, after initialization and after every refresh, so the view and its
        /// button states stay in step with the model.
        /// </summary>
        private void UpdateTree()
        {
            View.UpdateTree();
            UpdateTreeButtonsEnableState();
        }

        /// <summary>
        /// With no model, the buttons keep their last state. Example: with the CurrentDrawing
        /// source and a P&amp;ID active drawing, the drawings button is disabled and the PLS button
        /// enabled; with a 3D drawing both are disabled. Any other source value throws.
        /// </summary>
        private void UpdateTreeButtonsEnableState()
        {
            if (Model == null)
            {
                return;
            }

            switch (Model.ModelDataSource)
            {
                // P&ID mode (active dwg is always PID dwg)
                case TreeDataModelSource.Pid:
                {
                    View.EnableShowDrawingsInTreeFlag(true);
                    View.EnableShowPLSInTreeFlag(true);
                    break;
                }
                // P3D mode (active dwg is always P3D dwg)
                case TreeDataModelSource.P3d:
                {
                    View.EnableShowDrawingsInTreeFlag(true);
                    View.EnableShowPLSInTreeFlag(false);
                    break;
                }
                // P&ID mode with project active dwg
                case TreeDataModelSource.Project:
                {
                    View.EnableShowDrawingsInTreeFlag(false);
                    View.EnableShowPLSInTreeFlag(false);
                    break;
                }
                // P3D mode with project active dwg
                case TreeDataModelSource.CurrentDrawing:
                {
                    View.EnableShowDrawingsInTreeFlag(false);
                    View.EnableShowPLSInTreeFlag(Model.IsCurrentDrawingPID);
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        // This is not a Dispose() because it is not complete: we can re-initialize!
        private void CleanupModel()
        {
            if (Model != null)
            {
                Log.Debug($"[CleanupModel]");
                try
                {
                    // Handlers are removed before Dispose so the model no longer drives the view.
                    // This list must match the subscriptions in InitCurrentProjectModel.
                    Model.DataNodeEvent -= OnModel_DataNodeEvent;
                    Model.ModelRefreshing -= OnModel_ModelRefreshing;
                    Model.ModelRefreshed -= OnModel_ModelRefreshed;
                    Model.PaletteSettingsChanged -= OnModel_PaletteSettingsChanged;
                    Model.Dispose();
                    // If any earlier step throws, this line is skipped and the exception is only
                    // logged, so Model keeps its old reference.
                    Model = null;
                }
                catch (Exception x)
                {
                    Log.Error("[CleanupModel]", x);
                }
            }

            // Runs even when there was no model, so the view is redrawn to match the current
            // state.
            UpdateTree();
        }

        /// <summary>
        /// Always starts from a clean state, so calling it while a model exists replaces that
        /// model. A model is created only when the project has a config manager with active
        /// configs; otherwise Model stays null and only the tree is updated.
        /// </summary>
        private void InitCurrentProjectModel()
        {
            CleanupModel();

            var currentProjectManager = Manager.Instance.CurrentProjectManager;

            if (currentProjectManager?.ConfigsMng != null && currentProjectManager.ConfigsMng.HasActiveConfigs)
            {
                Model = new TreeDataModel(Manager.Instance.CurrentProjectManager,
                    Manager.Instance.SettingsLocal.TreeSettings.TreeDataSource, View);

                // Display options from the local settings go into the new model, and the same
                // values are later pushed to the view so the check boxes match the model.
                var showDrawingsInTree = Manager.Instance.SettingsLocal.TreeSettings.ShowDrawingsInTree;
                Model.IncludeDrawingsInModel = showDrawingsInTree;

                var showPLS = Manager.Instance.SettingsLocal.TreeSettings.ShowPLSInTree;
                Model.ShowPLSInTree = showPLS;

                var showFilteredOutObjects = Manager.Instance.SettingsLocal.TreeSettings.ShowFilteredOutObjects;
                Model.ShowFilteredOutObjects = showFilteredOutObjects;

                var showViewer = Manager.Instance.SettingsLocal.TreeSettings.ShowViewer;

                // Each subscription here has a matching removal in CleanupModel; adding an event
                // means updating both.
                Model.DataNodeEvent += OnModel_DataNodeEvent;
                Model.ModelRefreshing += OnModel_ModelRefreshing;
                Model.ModelRefreshed += OnModel_ModelRefreshed;
                Model.PaletteSettingsChanged += OnModel_PaletteSettingsChanged;

                // When this runs from the visibility handler the palette is already visible; from
                // a project change it makes the palette appear.
                Manager.ShowPalette();

                // The view is brought in line with the model and the settings: source type, four
                // flags, splitter distance, both filters and location bitmaps, then buttons are
                // enabled for the source.
                View.SetModelDataSourceType(Model.ModelDataSource);
                View.SetShowDrawingsInTreeFlag(showDrawingsInTree);
                View.SetShowPLSInTreeFlag(showPLS);
                View.SetShowFilteredOutObjectsFlag(showFilteredOutObjects);
                View.SetShowViewerFlag(showViewer);
                View.RestoreTreeSplitterDistanceFromRegistry();
                View.SetObjectLocationFilter(Model.TreeObjectLocationFilter);
                View.SetCatalogDataStatusFilter(Model.CatalogDataStatusFilter);
                View.UpdateObjectLocationBitmaps();

                UpdateTreeButtonsEnableState();
            }

            // Runs whether or not a model was created, so the view also updates when the project
            // has no active configs.
            UpdateTree();
        }

        #endregion
    }
}

/*
 * Draws status icons in front of each tree node's text and builds the node context menu from the
 * focused node's type, placement and link state. It also drives the find filter by expanding every
 * node on the path to a match behind a wait screen, creates child nodes just before a node
 * expands, and passes double-clicks to the controller. OnTreeList_MouseUp sets
 * _showContextMenuInEmptySpace before it shows the menu, and the Opening handler reads that flag.
 * OnTreeList_CustomRowFilterEventHandler stores _lastActiveFilter and creates filteringWait
 * through StartWaitScreen; FilterNodes then reads both, so it must only run after StartWaitScreen.
 */
using Autodesk.ProcessPower.DataLinks;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PSDSettings;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantSpecDrivenCommon;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using FenroNor.DevExpressUtils;
using FenroNor.PlantSpecDriven.FormLibrary;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSpecDriven.Controls;
using static FenroNor.PlantSpecDriven.PSDDrawingTools;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;



namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeUserControl : XtraUserControlWithHelp
    {
        /// <summary>
        /// Returns the icons to draw before a node's text, in left-to-right order, each paired with
        /// optional ImageAttributes (null means draw unchanged). Drawings and folders get one fixed
        /// icon. Equipment, nozzle, pipeline and P3D object nodes get up to two icons (PID/P3D
        /// status, then object class). Inline assets and instruments get up to three, with
        /// catalog-data status first. Any other node type gets an empty list.
        /// OnTreeList_CustomDrawNodeCell uses the list's count to shift the text.
        /// </summary>
        private List<Tuple<Image, ImageAttributes>> GetNodeImages(TreeListNode node)
        {
            List<Tuple<Image, ImageAttributes>> imagesAndAttributesList = new List<Tuple<Image, ImageAttributes>>();
            // An untagged node yields no icons, so the draw handler shifts its text by zero.
            if (node.Tag == null)
            {
                return imagesAndAttributesList;
            }
            // Direct cast, so a Tag of any other type throws here; in the draw handler that
            // exception is caught and logged.
            DataNode dataNode = (DataNode)node.Tag;
            Image statusImage;
            switch (dataNode.NodeType)
            {
                case DataNodeType.Drawing:
                    imagesAndAttributesList.Add(new Tuple<Image, ImageAttributes>(PlantToolsResources.Tree_DrawingImage, null));
                    break;
                case DataNodeType.Folder:
                    imagesAndAttributesList.Add(new Tuple<Image, ImageAttributes>(PlantToolsResources.Tree_FolderImage, null));
                    break;
                case DataNodeType.Equipment:
                case DataNodeType.Nozzle:
                case DataNodeType.PipeLineGroup:
                case DataNodeType.PipeLineSegment:
                case DataNodeType.P3DEquipment:
                case DataNodeType.P3DNozzle:
                case DataNodeType.P3DPipeLineGroup:
                case DataNodeType.P3DPart:
                    {
                        // Status lookups may return null, and only non-null images are added, so
                        // the list count always equals the number of icons actually drawn.
                        statusImage = GetPIDP3DStatusImage(dataNode);
                        if (statusImage != null)
                        {
                            imagesAndAttributesList.Add(new Tuple<Image, ImageAttributes>(statusImage, null));
                        }
                        statusImage = GetObjectClassImage(dataNode);
                        if (statusImage != null)
                        {
                            ImageAttributes imageAttributes = null;
                            // In dark and high-contrast schemes, black pixels of the class icon
                            // are remapped to white when it is drawn as a bitmap. Only the class
                            // icon gets attributes; status icons are always drawn unchanged.
                            if (_colorScheme == ColorScheme.Dark || _colorScheme == ColorScheme.HighContrast)
                            {
                                ColorMap colorMap = new ColorMap
                                {
                                    OldColor = Color.Black,
                                    NewColor = Color.White
                                };
                                ColorMap[] map = new ColorMap[1] { colorMap };
                                imageAttributes = new ImageAttributes();
                                imageAttributes.SetRemapTable(map, ColorAdjustType.Bitmap);
                            }
                            imagesAndAttributesList.Add(new Tuple<Image, ImageAttributes>(statusImage, imageAttributes));
                        }
                        break;
                    }
                case DataNodeType.InlineAsset:
                case DataNodeType.InlineInstrument:
                    {
                        // Catalog-data status is added first, so for inline items it is the
                        // leftmost icon.
                        statusImage = GetNodeCatalogDataStatusImage(dataNode);
                        if (statusImage != null)
                        {
                            imagesAndAttributesList.Add(new Tuple<Image, ImageAttributes>(statusImage, null));
                        }
                        statusImage = GetPIDP3DStatusImage(dataNode);
                        if (statusImage != null)
                        {
                            imagesAndAttributesList.Add(new Tuple<Image, ImageAttributes>(statusImage, null));
                        }
                        statusImage = GetObjectClassImage(dataNode);
                        if (statusImage != null)
                        {
                            ImageAttributes imageAttributes2 = null;
                            if (_colorScheme == ColorScheme.Dark || _colorScheme == ColorScheme.HighContrast)
                            {
                                ColorMap colorMap = new ColorMap
                                {
                                    OldColor = Color.Black,
                                    NewColor = Color.White
                                };
                                ColorMap[] map = new ColorMap[1] { colorMap };
                                imageAttributes2 = new ImageAttributes();
                                imageAttributes2.SetRemapTable(map, ColorAdjustType.Bitmap);
                            }
                            imagesAndAttributesList.Add(new Tuple<Image, ImageAttributes>(statusImage, imageAttributes2));
                        }
                        break;
                    }
                default:
                    break;
            }
            return imagesAndAttributesList;
        }

        /// <summary>
        /// Returns the DataNode behind the focused row, or null when no row is focused or its Tag
        /// is not a DataNode.
        /// </summary>
        private DataNode GetSelectedDataNode()
        {
            if (_treeList.FocusedNode != null)
            {
                return _treeList.FocusedNode.Tag as DataNode;
            }
            return null;
        }

        /// <summary>
        /// Owner-draws a cell: the default painter draws the text moved right by 17 px per icon,
        /// then the icons are painted into the freed space. Example with two icons: the text starts
        /// 34 px to the right, and the icons go at x+0 and x+17, each 16 px wide with a 1 px gap,
        /// spanning the full row height.
        /// </summary>
        private void OnTreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            try
            {
                // Returning before Handled is set lets the default painter draw untagged nodes
                // normally.
                if (e.Node.Tag == null)
                {
                    return;
                }
                List<Tuple<Image, ImageAttributes>> nodeImages = GetNodeImages(e.Node);
                // The original bounds are saved so they can be restored after the shifted text is
                // painted; icon rectangles are then measured from the unshifted cell origin.
                Rectangle bounds = e.EditViewInfo.Bounds;
                Rectangle bounds2 = e.EditViewInfo.Bounds;
                bounds2.Location = new Point(bounds2.Location.X + nodeImages.Count * 17, bounds2.Location.Y);
                e.EditViewInfo.Bounds = bounds2;
                // CalcViewInfo is rerun after every change to Bounds so that the text layout
                // follows the current rectangle, both before default painting and again after
                // restoring.
                e.EditViewInfo.CalcViewInfo(e.Graphics);
                _treeList.Painter.DefaultPaintHelper.DrawNodeCell(e);
                e.EditViewInfo.Bounds = bounds;
                e.EditViewInfo.CalcViewInfo(e.Graphics);
                for (int i = 0; i < nodeImages.Count; i++)
                {
                    Tuple<Image, ImageAttributes> tuple = nodeImages[i];
                    Image item = tuple.Item1;
                    ImageAttributes item2 = tuple.Item2;
                    Rectangle bounds5 = new Rectangle(bounds.Location.X + i * 17, bounds.Location.Y, 16, bounds.Height);
                    if (item2 != null)
                    {
                        // This overload draws the whole source image into the 16 px slot and
                        // applies the colour remap from the attributes.
                        e.Graphics.DrawImage(item, bounds5, 0, 0, item.Width, item.Height, GraphicsUnit.Pixel, item2);
                    }
                    else
                    {
                        e.Graphics.DrawImage(item, bounds5);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            // Handled is set even after a caught exception, so the default drawing is suppressed
            // and the cell may stay partly drawn.
            e.Handled = true;
        }

        /// <summary>
        /// Recomputes every item's visibility and enabled state each time the menu opens. Flags
        /// start permissive and are narrowed by the placement, location and link checks. The
        /// per-type switch then overrides them, so later blocks win over earlier ones. Zoom and
        /// expand/collapse options are computed separately, grouped to decide the separators, and
        /// the menu is cancelled if showMenu stays false.
        /// </summary>
        private void OnTreeNodeContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool showMenu = false;
            // With no focused row this returns without cancelling, so the menu opens with the item
            // states left from its previous opening.
            if (_treeList.FocusedNode == null)
            {
                return;
            }
            DataNode dataNode = _treeList.FocusedNode.Tag as DataNode;
            // A focused row without a DataNode suppresses the menu entirely.
            if (dataNode == null)
            {
                e.Cancel = true;
                return;
            }
            ObjectDataNode objectDataNode = dataNode as ObjectDataNode;
            bool showRunAutoPipeForGroup = true;
            bool showRunAutoPipeOnAll = true;
            bool showOpenReadOnly = true;
            bool showOpen = true;
            bool showUnlink = true;
            bool showLink = true;
            bool showInconsistencies = true;
            bool showPlace = true;
            bool showDelete = true;
            bool showProperties = true;
            bool showAssignCatalogData = true;
            bool showGotoP3DObject = false;
            bool showGotoPIDObject = false;
            // The Place item reads Route for pipeline segments and groups and Insert for other
            // object nodes; for non-object nodes the caption keeps its previous text.
            if (objectDataNode != null)
            {
                if (objectDataNode.NodeType == DataNodeType.PipeLineSegment || objectDataNode.NodeType == DataNodeType.PipeLineGroup)
                {
                    _placeToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.Route_Menu;
                }
                else
                {
                    _placeToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.Insert_Menu;
                }
            }
            // Assign catalog data is offered only for inline assets and instruments.
            if (dataNode.NodeType == DataNodeType.InlineAsset || dataNode.NodeType == DataNodeType.InlineInstrument)
            {
                showAssignCatalogData = true;
                showMenu = true;
            }
            else
            {
                showAssignCatalogData = false;
            }
            if (objectDataNode != null)
            {
                // Properties and Delete are kept only for object nodes that are not yet placed.
                if (objectDataNode.PlantObjectId.IsNotPlaced)
                {
                    showProperties = true;
                    showDelete = true;
                    showMenu = true;
                }
                else
                {
                    showDelete = false;
                    showProperties = false;
                }
            }
            if (objectDataNode != null)
            {
                bool isInlineOrSegment = dataNode.NodeType == DataNodeType.InlineAsset || dataNode.NodeType == DataNodeType.InlineInstrument || dataNode.NodeType == DataNodeType.PipeLineSegment;
                bool isNotOnlyIn3D = objectDataNode.ObjectLocation != ObjectLocation.P3D;
                // Place is shown for placed inline items and pipeline segments whose location is
                // not P3D-only. Inline assets that are auto-pipe flanges get a disabled item with
                // the flange tooltip. Enabled reducer or branch-symbol assets get their own
                // tooltip, and the branch-symbol check runs last, so it wins when both apply.
                if (objectDataNode.PlantObjectId.IsPlaced && isInlineOrSegment && isNotOnlyIn3D)
                {
                    showPlace = true;
                    bool enabled = true;
                    string toolTipText = null;
                    // When SpecDrivenClassLink.Instance is null, the object is treated as not
                    // being an auto-pipe flange.
                    bool isAutopipeFlange = SpecDrivenClassLink.Instance?.IsAutopipeFlange(objectDataNode.PlantObjectId) ?? false;
                    enabled = dataNode.NodeType != DataNodeType.InlineAsset || !isAutopipeFlange;
                    if (dataNode.NodeType == DataNodeType.InlineAsset)
                    {
                        if (isAutopipeFlange)
                        {
                            toolTipText = PlantToolsResources.Insert_Menu_AutoFlange_Tooltip;
                        }
                        if (enabled && dataNode.IsReducer)
                        {
                            toolTipText = PlantToolsResources.Insert_Menu_Reducer_Enabled_Tooltip;
                        }
                        if (enabled && dataNode.IsBranchSymbol)
                        {
                            toolTipText = PlantToolsResources.Insert_Menu_Tee_Enabled_Tooltip;
                        }
                    }
                    if (!objectDataNode.NodeType.Equals(DataNodeType.P3DPipeLineGroup))
                    {
                        // Inline items already present in the Common location keep Place visible
                        // but disabled, and unlinking is enabled instead.
                        if (!objectDataNode.NodeType.Equals(DataNodeType.PipeLineSegment) && objectDataNode.ObjectLocation.Equals(ObjectLocation.Common))
                        {
                            showPlace = true;
                            enabled = false;
                            _unlinkFrom3DObjectToolStripMenuItem.Enabled = true;
                        }
                    }
                    // Enabled and ToolTipText are written straight to the item, so they keep these
                    // values on later openings that skip this block.
                    _placeToolStripMenuItem.Enabled = enabled;
                    _placeToolStripMenuItem.ToolTipText = toolTipText;
                    showMenu = true;
                }
                else
                {
                    showPlace = false;
                }
            }
            // Show inconsistencies is offered only for objects whose location is DIT.
            if (objectDataNode != null && objectDataNode.ObjectLocation == ObjectLocation.DIT)
            {
                showInconsistencies = true;
                showMenu = true;
            }
            else
            {
                showInconsistencies = false;
            }
            if (objectDataNode != null)
            {
                // Pipeline groups, segments and inline items get Unlink; all of these except
                // groups also get Link. With an Undefined location only Link is enabled. Otherwise
                // Unlink is enabled, and Link stays enabled only for segments.
                if (objectDataNode.NodeType == DataNodeType.PipeLineGroup || objectDataNode.NodeType == DataNodeType.PipeLineSegment || objectDataNode.NodeType == DataNodeType.InlineInstrument || objectDataNode.NodeType == DataNodeType.InlineAsset)
                {
                    showLink = objectDataNode.NodeType != DataNodeType.PipeLineGroup;
                    showUnlink = true;
                    showMenu = true;
                    if (objectDataNode.ObjectLocation == ObjectLocation.Undefined)
                    {
                        _linkWith3DObjectToolStripMenuItem.Enabled = true;
                        _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                    }
                    else
                    {
                        _linkWith3DObjectToolStripMenuItem.Enabled = objectDataNode.NodeType == DataNodeType.PipeLineSegment;
                        _unlinkFrom3DObjectToolStripMenuItem.Enabled = true;
                    }
                }
                else
                {
                    showLink = false;
                    showUnlink = false;
                }
            }
            else
            {
                showLink = false;
                showUnlink = false;
            }
            // Per-type overrides run last and take precedence over every flag set above.
            switch (dataNode.NodeType)
            {
                case DataNodeType.Drawing:
                    showLink = false;
                    showUnlink = false;
                    showInconsistencies = false;
                    showPlace = false;
                    showDelete = false;
                    showProperties = false;
                    showAssignCatalogData = false;
                    showOpen = true;
                    showOpenReadOnly = true;
                    // Drawing nodes are cast to DrawingDataNode; Run AutoPipe on all groups is
                    // shown only for PID drawings.
                    showRunAutoPipeOnAll = ((DrawingDataNode)dataNode).DwgType == DrawingDataNode.DrawingType.Pid;
                    showRunAutoPipeForGroup = false;
                    showMenu = true;
                    break;
                case DataNodeType.PIDFolder:
                    showRunAutoPipeOnAll = false;
                    showRunAutoPipeForGroup = false;
                    showOpen = false;
                    showOpenReadOnly = false;
                    showProperties = false;
                    showDelete = false;
                    showPlace = false;
                    showMenu = true;
                    break;
                case DataNodeType.PipeLineGroup:
                    // A pipeline group under a P3D folder sets showMenu to false, but if the group
                    // is an ObjectDataNode and a model is loaded, the zoom block below sets
                    // showMenu back to true.
                    if (!dataNode.ParentNode.NodeType.Equals(DataNodeType.P3DFolder))
                    {
                        showRunAutoPipeOnAll = false;
                        showRunAutoPipeForGroup = true;
                        showOpen = false;
                        showOpenReadOnly = false;
                        showProperties = false;
                        showDelete = false;
                        showMenu = true;
                    }
                    else
                    {
                        showMenu = false;
                    }
                    break;
                case DataNodeType.Equipment:
                    showRunAutoPipeOnAll = false;
                    showRunAutoPipeForGroup = false;
                    showOpen = false;
                    showOpenReadOnly = false;
                    showProperties = false;
                    showDelete = false;
                    showPlace = false;
                    showLink = true;
                    // Equipment always shows Link. In the Common or DIT location, Link is disabled
                    // and Unlink is shown enabled; otherwise Link is enabled and Unlink is hidden.
                    if (objectDataNode.ObjectLocation == ObjectLocation.Common || objectDataNode.ObjectLocation == ObjectLocation.DIT)
                    {
                        _linkWith3DObjectToolStripMenuItem.Enabled = false;
                        showUnlink = true;
                        _unlinkFrom3DObjectToolStripMenuItem.Enabled = true;
                    }
                    else
                    {
                        _linkWith3DObjectToolStripMenuItem.Enabled = true;
                        showUnlink = false;
                        _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                    }
                    showMenu = true;
                    break;
                case DataNodeType.P3DEquipment:
                    showRunAutoPipeOnAll = false;
                    showRunAutoPipeForGroup = false;
                    showOpen = false;
                    showOpenReadOnly = false;
                    showProperties = false;
                    showDelete = false;
                    showPlace = false;
                    showLink = false;
                    showUnlink = false;
                    showMenu = true;
                    break;
                case DataNodeType.Nozzle:
                    {
                        ObjectDataNode parentObjectDataNode = dataNode.ParentNode as ObjectDataNode;
                        showRunAutoPipeOnAll = false;
                        showRunAutoPipeForGroup = false;
                        showOpen = false;
                        showOpenReadOnly = false;
                        showProperties = false;
                        showDelete = false;
                        showPlace = false;
                        // The parent's location sets a first Link state, but the nozzle's own
                        // location check below overwrites Link's enabled state and both Unlink
                        // settings in either branch. As a result, the nozzle's own location
                        // decides the final state.
                        if (parentObjectDataNode.ObjectLocation != ObjectLocation.Common)
                        {
                            showLink = true;
                            _linkWith3DObjectToolStripMenuItem.Enabled = false;
                        }
                        else
                        {
                            showLink = true;
                            _linkWith3DObjectToolStripMenuItem.Enabled = true;
                            showUnlink = false;
                            _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                        }
                        if (objectDataNode.ObjectLocation == ObjectLocation.Common || objectDataNode.ObjectLocation == ObjectLocation.DIT)
                        {
                            _linkWith3DObjectToolStripMenuItem.Enabled = false;
                            showUnlink = true;
                            _unlinkFrom3DObjectToolStripMenuItem.Enabled = true;
                        }
                        else
                        {
                            _linkWith3DObjectToolStripMenuItem.Enabled = true;
                            showUnlink = false;
                            _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                        }
                        showMenu = true;
                        break;
                    }
                case DataNodeType.P3DNozzle:
                    {
                        ObjectDataNode parentObjectDataNode = dataNode.ParentNode as ObjectDataNode;
                        showRunAutoPipeOnAll = false;
                        showRunAutoPipeForGroup = false;
                        showOpen = false;
                        showOpenReadOnly = false;
                        showProperties = false;
                        showDelete = false;
                        showPlace = false;
                        // P3D nozzles hide Link and Unlink whatever the parent's location.
                        if (parentObjectDataNode.ObjectLocation != ObjectLocation.Common)
                        {
                            showLink = false;
                            showUnlink = false;
                            _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                        }
                        else
                        {
                            showLink = false;
                            showUnlink = false;
                            _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                        }
                        showMenu = true;
                        break;
                    }
                case DataNodeType.P3DFolder:
                    showRunAutoPipeOnAll = false;
                    showRunAutoPipeForGroup = false;
                    showOpen = false;
                    showOpenReadOnly = false;
                    showProperties = false;
                    showDelete = false;
                    showPlace = false;
                    showMenu = true;
                    break;
                default:
                    // Remaining types, such as segments, inline items and P3D parts, lose the open
                    // and AutoPipe items; Link survives only for segments and inline items.
                    showOpen = false;
                    showOpenReadOnly = false;
                    showRunAutoPipeOnAll = false;
                    showRunAutoPipeForGroup = false;
                    if (dataNode.NodeType != DataNodeType.PipeLineSegment && dataNode.NodeType != DataNodeType.InlineInstrument && dataNode.NodeType != DataNodeType.InlineAsset)
                    {
                        showLink = false;
                    }
                    showMenu = true;
                    break;
            }
            bool showZoomOntoP3DObject = false;
            bool showZoomOntoP3DObjectCurrentDrawing = false;
            bool showZoomOntoPIDObject = false;
            // Zoom commands need an object node and a loaded model. A PID-sourced tree offers zoom
            // to 3D, a P3D-sourced tree offers zoom to PID, a Mixed tree follows the current
            // drawing's type, and a Drawing tree offers both. Zoom inside the current drawing also
            // requires the current drawing to be P3D and excludes pipeline segments.
            if (objectDataNode != null && _controller.Model != null)
            {
                showMenu = true;
                bool isPIDObject = dataNode.NodeType == DataNodeType.Equipment || dataNode.NodeType == DataNodeType.InlineAsset || objectDataNode.NodeType == DataNodeType.InlineInstrument || dataNode.NodeType == DataNodeType.Nozzle || dataNode.NodeType == DataNodeType.PipeLineSegment;
                bool isP3DObject = dataNode.NodeType == DataNodeType.P3DEquipment || dataNode.NodeType == DataNodeType.P3DPart || dataNode.NodeType == DataNodeType.P3DNozzle;
                bool canZoomInCurrentDrawing = (isP3DObject || isPIDObject) && dataNode.NodeType != DataNodeType.PipeLineSegment && _controller.Model.IsCurrentDrawingP3D;
                if (_controller.Model.ModelDataSource == TreeDataModelSource.PID)
                {
                    showZoomOntoP3DObject = isPIDObject;
                    showZoomOntoPIDObject = false;
                    showZoomOntoP3DObjectCurrentDrawing = canZoomInCurrentDrawing;
                }
                else if (_controller.Model.ModelDataSource == TreeDataModelSource.P3D)
                {
                    showZoomOntoPIDObject = isP3DObject;
                    showZoomOntoP3DObject = false;
                    showZoomOntoP3DObjectCurrentDrawing = canZoomInCurrentDrawing;
                }
                else if (_controller.Model.ModelDataSource == TreeDataModelSource.Mixed)
                {
                    if (_controller.Model.IsCurrentDrawingPID)
                    {
                        showZoomOntoP3DObject = isPIDObject;
                        showZoomOntoPIDObject = false;
                    }
                    else if (_controller.Model.IsCurrentDrawingP3D)
                    {
                        showZoomOntoPIDObject = isP3DObject;
                        showZoomOntoP3DObject = false;
                    }
                    showZoomOntoP3DObjectCurrentDrawing = canZoomInCurrentDrawing;
                }
                else if (_controller.Model.ModelDataSource == TreeDataModelSource.Drawing)
                {
                    showZoomOntoP3DObject = isPIDObject || isP3DObject;
                    showZoomOntoPIDObject = isPIDObject || isP3DObject;
                    showZoomOntoP3DObjectCurrentDrawing = canZoomInCurrentDrawing;
                }
                // Zoom items are enabled only for linked objects (Common or DIT). The
                // current-drawing zoom is further checked by
                // CanP3dZoomPidObjectInsideCurrentDrawingBeEnabled, whose out values are
                // discarded.
                if (objectDataNode.ObjectLocation == ObjectLocation.Common || objectDataNode.ObjectLocation == ObjectLocation.DIT)
                {
                    _zoomOntoP3DObject.Enabled = true;
                    _zoomOntoPIDObject.Enabled = true;
                    _zoomOntoP3DObjectCurrentDrawing.Enabled = CanP3dZoomPidObjectInsideCurrentDrawingBeEnabled(canZoomInCurrentDrawing, objectDataNode, out _, out _);
                }
                else
                {
                    _zoomOntoP3DObject.Enabled = false;
                    _zoomOntoPIDObject.Enabled = false;
                    _zoomOntoP3DObjectCurrentDrawing.Enabled = false;
                }
            }
            bool canExpand = false;
            bool canCollapse = false;
            bool canExpandAll = false;
            bool canCollapseAll = false;
            // For a click in empty space, the expand/collapse flags are OR-ed over every root that
            // has children. Otherwise they come from the focused node alone. Example: a collapsed
            // root with one expanded descendant gives canExpand, canExpandAll and canCollapseAll
            // as true.
            if (_showContextMenuInEmptySpace)
            {
                foreach (TreeListNode rootNode in _treeList.Nodes)
                {
                    if (rootNode.HasChildren)
                    {
                        canExpand = canExpand || !rootNode.Expanded;
                        canCollapse = canCollapse || rootNode.Expanded;
                        canExpandAll = canExpandAll || !rootNode.Expanded;
                        canCollapseAll = canCollapseAll || rootNode.Expanded;
                        bool hasExpandedNodes = false;
                        bool hasCollapsedNodes = false;
                        HasExpandedCollapsedNodes(rootNode, ref hasExpandedNodes, ref hasCollapsedNodes);
                        canCollapseAll |= hasExpandedNodes;
                        canExpandAll |= hasCollapsedNodes;
                    }
                }
            }
            else if (_treeList.FocusedNode.HasChildren)
            {
                canCollapse = _treeList.FocusedNode.Expanded;
                canExpand = !canCollapse;
                bool hasExpandedNodes2 = false;
                bool hasCollapsedNodes2 = false;
                HasExpandedCollapsedNodes(_treeList.FocusedNode, ref hasExpandedNodes2, ref hasCollapsedNodes2);
                canCollapseAll = hasExpandedNodes2;
                canExpandAll = hasCollapsedNodes2;
            }
            // The "all" items become visible when either the single-level or the all variant
            // applies, but they are enabled only by the all variant. For example, an expanded node
            // whose descendants are all collapsed shows Collapse all, disabled.
            bool showCollapse = canCollapse;
            _nodeCollapseToolStripMenuItem.Enabled = canCollapse;
            bool showCollapseAll = canCollapse || canCollapseAll;
            _nodeCollapseAllToolStripMenuItem.Enabled = canCollapseAll;
            bool showExpand = canExpand;
            _nodeExpandToolStripMenuItem.Enabled = canExpand;
            bool showExpandAll = canExpand || canExpandAll;
            _nodeExpandAllToolStripMenuItem.Enabled = canExpandAll;
            // Items fall into five groups (expand/collapse, object, link, open, zoom), and each
            // separator's visibility is derived from which groups are non-empty. The zoom
            // separator is also hidden for P3D-sourced trees.
            bool expandCollapseGroup = showExpand || showExpandAll || showCollapse || showCollapseAll;
            bool objectGroup = showGotoPIDObject || showGotoP3DObject || showAssignCatalogData || showProperties || showDelete || showPlace || showInconsistencies;
            bool linkGroup = showLink || showUnlink;
            bool openGroup = showOpen || showOpenReadOnly || showRunAutoPipeOnAll || showRunAutoPipeForGroup;
            bool zoomGroup = showZoomOntoPIDObject || showZoomOntoP3DObject || showZoomOntoP3DObjectCurrentDrawing;
            bool showCollapseExpandSeparator = expandCollapseGroup && (objectGroup || linkGroup || openGroup || zoomGroup);
            bool showLinkSeparator = (expandCollapseGroup && objectGroup && linkGroup) && (openGroup || zoomGroup);
            bool showOpenSeparator = (expandCollapseGroup || objectGroup || linkGroup) && openGroup && zoomGroup;
            bool showZoomSeparator = ((expandCollapseGroup || objectGroup || linkGroup || openGroup) && zoomGroup) && !(_controller.Model.ModelDataSource == TreeDataModelSource.P3D);
            _nodeExpandToolStripMenuItem.Visible = showExpand;
            _nodeExpandAllToolStripMenuItem.Visible = showExpandAll;
            _nodeCollapseToolStripMenuItem.Visible = showCollapse;
            _nodeCollapseAllToolStripMenuItem.Visible = showCollapseAll;
            // In empty-space mode every node-specific item and separator is hidden, so only
            // expand/collapse items can appear.
            _collapseExpandToolStripSeparator.Visible = showCollapseExpandSeparator && !_showContextMenuInEmptySpace;
            _gotoPIDObjectToolStripMenuItem.Visible = showGotoPIDObject && !_showContextMenuInEmptySpace;
            _gotoP3DObjectToolStripMenuItem.Visible = showGotoP3DObject && !_showContextMenuInEmptySpace;
            _assignCatalogDataToolStripMenuItem.Visible = showAssignCatalogData && !_showContextMenuInEmptySpace;
            _propertiesToolStripMenuItem.Visible = showProperties && !_showContextMenuInEmptySpace;
            _deleteToolStripMenuItem.Visible = showDelete && !_showContextMenuInEmptySpace;
            _placeToolStripMenuItem.Visible = showPlace && !_showContextMenuInEmptySpace;
            _showInconsistenciesToolStripMenuItem.Visible = showInconsistencies && !_showContextMenuInEmptySpace;
            _linkToolStripSeparator.Visible = showLinkSeparator && !_showContextMenuInEmptySpace;
            _linkWith3DObjectToolStripMenuItem.Visible = showLink && !_showContextMenuInEmptySpace;
            _unlinkFrom3DObjectToolStripMenuItem.Visible = showUnlink && !_showContextMenuInEmptySpace;
            _openToolStripSeparator.Visible = showOpenSeparator && !_showContextMenuInEmptySpace;
            _openToolStripMenuItem.Visible = showOpen && !_showContextMenuInEmptySpace;
            _openReadOnlyToolStripMenuItem.Visible = showOpenReadOnly && !_showContextMenuInEmptySpace;
            _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem.Visible = showRunAutoPipeOnAll && !_showContextMenuInEmptySpace;
            _runAutoPipeForPipeLineGroupToolStripMenuItem.Visible = showRunAutoPipeForGroup && !_showContextMenuInEmptySpace;
            _zoomToolStripSeparator.Visible = showZoomSeparator && !_showContextMenuInEmptySpace;
            _zoomOntoPIDObject.Visible = showZoomOntoPIDObject && !_showContextMenuInEmptySpace;
            _zoomOntoP3DObject.Visible = showZoomOntoP3DObject && !_showContextMenuInEmptySpace;
            _zoomOntoP3DObjectCurrentDrawing.Visible = showZoomOntoP3DObjectCurrentDrawing && !_showContextMenuInEmptySpace;
            // The menu opens only if some block above set showMenu.
            if (!showMenu)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reports whether any descendant of the node, not the node itself, is expanded or
        /// collapsed. A node without children leaves the caller's values untouched. Otherwise the
        /// flags are reset, with hasCollapsedNodes starting at true, so that result is true
        /// whenever the node has children. Descendants under collapsed nodes are scanned too.
        /// </summary>
        private void HasExpandedCollapsedNodes(TreeListNode node, ref bool hasExpandedNodes, ref bool hasCollapsedNodes)
        {
            if (node == null || !node.HasChildren)
            {
                return;
            }
            hasExpandedNodes = false;
            hasCollapsedNodes = true;
            foreach (TreeListNode childNode in node.Nodes)
            {
                HasExpandedCollapsedNodesSub(childNode, ref hasExpandedNodes, ref hasCollapsedNodes);
            }
        }

        /// <summary>
        /// Walks the tree depth-first by recursion. The flags only ever change from false to true,
        /// so the order of children does not affect the result.
        /// </summary>
        private void HasExpandedCollapsedNodesSub(TreeListNode node, ref bool hasExpandedNodes, ref bool hasCollapsedNodes)
        {
            if (node == null)
            {
                return;
            }
            hasExpandedNodes = hasExpandedNodes || node.Expanded;
            hasCollapsedNodes = hasCollapsedNodes || !node.Expanded;
            if (node.HasChildren)
            {
                foreach (TreeListNode childNode in node.Nodes)
                {
                    HasExpandedCollapsedNodesSub(childNode, ref hasExpandedNodes, ref hasCollapsedNodes);
                }
            }
        }

        /// <summary>
        /// Creates a new SplashScreenManager on each call and stores it in filteringWait, replacing
        /// the previous one. FilterNodes and the row-filter handler use this field to update the
        /// description and close the form. The form is shown only if it is not already visible,
        /// then positioned and captioned.
        /// </summary>
        private void StartWaitScreen(string caption)
        {
            filteringWait = new SplashScreenManager(null, typeof(DevExpressUtils.WaitFormDlg),true,true,false);
            if (filteringWait != null)
            {
                if (!filteringWait.IsSplashFormVisible)
                {
                    filteringWait.ShowWaitForm();
                }
                filteringWait.SetWaitFormLocation();
                filteringWait.SetWaitFormCaption(caption);
            }
        }

        /// <summary>
        /// Does nothing until StartWaitScreen has created a manager.
        /// </summary>
        private void UpdateWaitScreenDescription(string description)
        {
            if (filteringWait != null)
            {
                filteringWait.SetWaitFormDescription(description);
            }
        }

        /// <summary>
        /// The tree list raises this once per row while filtering. The first row seen with a new
        /// non-empty find text triggers a single pass instead: it stores the text, shows the wait
        /// screen, expands the paths to matches and closes the screen. That row returns without
        /// setting Handled, so default filtering decides its visibility. Later rows with the same
        /// text take the default filter result explicitly. Example: typing "P-1" and then "P-12"
        /// runs two passes.
        /// </summary>
        private void OnTreeList_CustomRowFilterEventHandler(object sender, CustomRowFilterEventArgs e)
        {
            if (!e.Node.TreeList.FindFilterText.Equals(string.Empty))
            {
                if (!e.Node.TreeList.FindFilterText.Equals(_lastActiveFilter))
                {
                    _lastActiveFilter = e.Node.TreeList.FindFilterText;
                    StartWaitScreen(PlantToolResources.Resources.PlantToolsResources.PSD_TreeProgressPanel_FilteringHeader);
                    FilterNodes(_controller.Model.GetRootNode());
                    filteringWait.CloseWaitForm();
                    return;
                }
                e.Visible = e.IsFitDefaultFilter;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks the data model depth-first, not the tree list's rows. Each child whose Name
        /// contains the filter text, ignoring case, has every node from GetNodesPath expanded one
        /// level via _idToTreeNodeDict. Recursion continues below a match, so nested matches are
        /// expanded too. It needs filteringWait, so StartWaitScreen must run first.
        /// </summary>
        private void FilterNodes(DataNode currNode)
        {
            if (currNode.NodeType == DataNodeType.PipeLineGroup)
            {
                // Only pipeline groups update the description, which limits how often the wait
                // form is refreshed during the pass.
                filteringWait.SetWaitFormDescription(currNode.Name);
            }
            foreach (DataNode childNode in currNode.GetChildren())
            {
                if (childNode.Name.Contains(_lastActiveFilter, StringComparison.OrdinalIgnoreCase))
                {
                    List<DataNode> nodesPath = childNode.GetNodesPath();
                    foreach (DataNode item in nodesPath)
                    {
                        _idToTreeNodeDict[item.Identifier].Expand(false);
                    }
                }
                FilterNodes(childNode);
            }
        }

        /// <summary>
        /// Child nodes are created lazily just before a node expands. This happens inside
        /// BeginUnboundLoad/EndUnboundLoad, so the tree applies the additions as one batch.
        /// EndUnboundLoad sits in finally, so the batch is closed even on error. Because the error
        /// is caught, the cursor reset after it also runs.
        /// </summary>
        private void OnTreeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                _treeList.BeginUnboundLoad();
                CheckCreateChildNodes(e.Node);
            }
            catch (Exception ex)
            {
                Log.Error("[OnTreeView_BeforeExpand]", ex);
                GenericDialog.ShowError(962, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, ex.Message, ex);
            }
            finally
            {
                _treeList.EndUnboundLoad();
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        private void OnTreeList_DoubleClick(object sender, EventArgs e)
        {
            // The hit test uses the current mouse position rather than the focused row, so
            // double-clicking blank space or a row without a DataNode does nothing.
            TreeListHitInfo treeListHitInfo = _treeList.CalcHitInfo(_treeList.PointToClient(System.Windows.Forms.Control.MousePosition));
            DataNode dataNode = treeListHitInfo.Node?.Tag as DataNode;
            if (dataNode == null)
            {
                return;
            }
            try
            {
                if (dataNode.NodeType == DataNodeType.Drawing)
                {
                    // Drawing nodes are collapsed before the double-click is handed to the
                    // controller.
                    treeListHitInfo.Node.Collapse(false);
                }
                _controller.NodeDoubleClicked(dataNode);
            }
            catch (DrawingClosedException ex)
            {
                GenericDialog.ShowInfo(963, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (DLException ex2)
            {
                string text;
                // An invalid-object code gets a fixed message pointing to an audit; any other code
                // is shown by its enum name.
                if (ex2.ErrorCode == DLStatus.eInvalidObject)
                {
                    text = "Object does not exist in the drawing. Audit project.";
                }
                else
                {
                    DLStatus errorCode = ex2.ErrorCode;
                    text = errorCode.ToString();
                }
                Log.Error("[OnTreeView_NodeMouseDoubleClick] - dl error", ex2);
                GenericDialog.ShowError(964, PlantToolResources.Resources.PlantToolsResources.ErrorText, text, ex2);
            }
            catch (Exception ex3)
            {
                Log.Error("[OnTreeView_NodeMouseDoubleClick] - error", ex3);
                GenericDialog.ShowError(965, PlantToolResources.Resources.PlantToolsResources.ErrorText, "[OnTreeView_NodeMouseDoubleClick] - " + ex3.Message, ex3);
            }
        }

        /// <summary>
        /// On a right-click, the flag read by the Opening handler is set to true when the click
        /// hits no row. The menu is then shown at the cursor. This handler does not move focus, so
        /// node commands act on the focused row.
        /// </summary>
        private void OnTreeList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _showContextMenuInEmptySpace = true;
                if (_treeList.CalcHitInfo(e.Location).Node != null)
                {
                    _showContextMenuInEmptySpace = false;
                }
                _treeNodeContextMenuStrip.Show(_treeList.PointToScreen(e.Location));
            }
        }
    }
}

/*
 * Draws each tree cell with up to three icons to the left of its text, builds the right-click menu
 * from the focused node's type, placement and plant location, and expands the tree along paths to
 * nodes whose names match the find-panel text. The draw handler gets its icons from GetNodeImages,
 * which chooses them by node type and applies a colour remap depending on _colorScheme. The menu
 * handler first narrows a set of local flags and then turns them into item visibility, while some
 * Enabled states, plus the Place text and tooltip, are written directly on the items as branches
 * run. Filtering runs from the tree's custom row filter event and shares _lastActiveFilter and the
 * filteringWait splash manager with the wait-screen helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeUserControl : XtraUserControlWithHelp
    {
        /// <summary>
        /// Each call reads the current palette settings and replaces all six cached location
        /// bitmaps with ones built from them, so calling it again after a palette change refreshes
        /// the icons.
        /// </summary>
        private void CreateObjectLocationBitmaps()
        {
            FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PaletteSettings paletteSettings = SettingsManager.Instance.PaletteSettingsConfiguration;

            _objectLocationAllBmp = ObjectLocationBitmapCreator.CreateObjectLocationAllBitmap(paletteSettings);
            _objectLocationPIDBmp = ObjectLocationBitmapCreator.CreateObjectLocationPIDBitmap(paletteSettings);
            _objectLocationP3DBmp = ObjectLocationBitmapCreator.CreateObjectLocationP3DBitmap(paletteSettings);
            _objectLocationPIDP3DBmp = ObjectLocationBitmapCreator.CreateObjectLocationPIDP3DBitmap(paletteSettings);
            _objectLocationInconsistentBmp = ObjectLocationBitmapCreator.CreateObjectLocationInconsistentBitmap(paletteSettings);
            _inconsistentiesBmp = ObjectLocationBitmapCreator.CreateObjectLocationInconsistenciesBitmap(paletteSettings);
        }

        /// <summary>
        /// Builds the icons for a node in left-to-right draw order, each paired with optional
        /// drawing attributes. A node with no Tag, or of a type not handled below (for example
        /// PIDFolder), yields an empty list, so its text is drawn without a shift.
        /// </summary>
        private List<Tuple<Image, ImageAttributes>> GetNodeImages(TreeListNode node)
        {
            var nodeImageList = new List<Tuple<Image, ImageAttributes>>();
            if (node.Tag != null)
            {
                // A non-null Tag is required to be a DataNode; the direct cast throws for any
                // other object, and the draw handler catches and logs that.
                DataNode currentDataNode = (DataNode)node.Tag;
                Image objImage;
                switch (currentDataNode.NodeType)
                {
                    case DataNodeType.Drawing:
                        nodeImageList.Add(new Tuple<Image, ImageAttributes>(PlantToolsResources.Tree_DrawingImage, null));
                        break;

                    case DataNodeType.Folder:
                        nodeImageList.Add(new Tuple<Image, ImageAttributes>(PlantToolsResources.Tree_FolderImage, null));
                        break;

                    // Object nodes get the PID/P3D status icon first and the class icon second.
                    // Either icon is skipped when its getter returns null, so the list holds zero,
                    // one or two entries.
                    case DataNodeType.PipeLineGroup:
                    case DataNodeType.PipeLineSegment:
                    case DataNodeType.P3DPipeLineGroup:
                    case DataNodeType.P3DPart:
                    case DataNodeType.Equipment:
                    case DataNodeType.Nozzle:
                    case DataNodeType.P3DEquipment:
                    case DataNodeType.P3DNozzle:
                        {
                            objImage = GetPIDP3DStatusImage(currentDataNode);
                            if (objImage != null)
                            {
                                nodeImageList.Add(new Tuple<Image, ImageAttributes>(objImage, null));
                            }
                            objImage = GetObjectClassImage(currentDataNode);
                            if (objImage != null)
                            {
                                ImageAttributes iap = null;
                                // In the Mid and Light colour schemes, pure black pixels of the
                                // class icon are drawn as white through a one-entry remap table.
                                // In any other scheme the attributes stay null and the icon keeps
                                // its own colours. Only exact Color.Black is remapped, not dark
                                // greys.
                                if (_colorScheme == ColorScheme.Mid || _colorScheme == ColorScheme.Light)
                                {
                                    var map = new ColorMap { OldColor = Color.Black, NewColor = Color.White };
                                    ColorMap[] remapTable = { map };

                                    iap = new ImageAttributes();
                                    iap.SetRemapTable(remapTable, ColorAdjustType.Bitmap);
                                }
                                nodeImageList.Add(new Tuple<Image, ImageAttributes>(objImage, iap));
                            }

                            break;
                        }

                    // Inline objects put a catalog-data status icon in front, which gives up to
                    // three icons: catalog status, PID/P3D status, then the class icon with the
                    // same colour-scheme remap as above.
                    case DataNodeType.InlineAsset:
                    case DataNodeType.InlineInstrument:
                        {
                            objImage = GetNodeCatalogDataStatusImage(currentDataNode);
                            if (objImage != null)
                            {
                                nodeImageList.Add(new Tuple<Image, ImageAttributes>(objImage, null));
                            }
                            objImage = GetPIDP3DStatusImage(currentDataNode);
                            if (objImage != null)
                            {
                                nodeImageList.Add(new Tuple<Image, ImageAttributes>(objImage, null));
                            }
                            objImage = GetObjectClassImage(currentDataNode);
                            if (objImage != null)
                            {
                                ImageAttributes iap = null;
                                if (_colorScheme == ColorScheme.Mid || _colorScheme == ColorScheme.Light)
                                {
                                    var map = new ColorMap { OldColor = Color.Black, NewColor = Color.White };
                                    ColorMap[] remapTable = { map };

                                    iap = new ImageAttributes();
                                    iap.SetRemapTable(remapTable, ColorAdjustType.Bitmap);
                                }
                                nodeImageList.Add(new Tuple<Image, ImageAttributes>(objImage, iap));
                            }

                            break;
                        }
                }
            }
            return nodeImageList;
        }

        /// <summary>
        /// Returns the DataNode behind the focused row, or null when nothing is focused or when the
        /// focused row's Tag is not a DataNode.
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
        /// Custom draws the Tree view item to add the status and class icons of the node
        /// </summary>
        private void OnTreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Rows without a Tag return before e.Handled is set, so DevExpress paints them with
            // its default drawing.
            try
            {
                if (e.Node.Tag == null)
                    return;

                List<Tuple<Image, ImageAttributes>> nodeImages = GetNodeImages(e.Node);
                Rectangle boundsOld = e.EditViewInfo.Bounds;
                Rectangle boundsNew = e.EditViewInfo.Bounds;
                // The cell text is shifted right by 17 pixels per icon. With three icons and a
                // cell starting at x = 40, the text is laid out from x = 91, and the icons occupy
                // x = 40, 57 and 74.
                boundsNew.Location = new Point(boundsNew.Location.X + (nodeImages.Count * 17), boundsNew.Location.Y);
                e.EditViewInfo.Bounds = boundsNew;

                // View info has to be recalculated after the bounds change so the default painter
                // lays out the text in the shifted rectangle. The bounds are then restored and
                // recalculated again, so the editor view info is left describing the original
                // cell.
                e.EditViewInfo.CalcViewInfo(e.Graphics);
                _treeList.Painter.DefaultPaintHelper.DrawNodeCell(e);

                e.EditViewInfo.Bounds = boundsOld;
                e.EditViewInfo.CalcViewInfo(e.Graphics);

                for (int i = 0; i < nodeImages.Count; i++)
                {
                    Tuple<Image, ImageAttributes> nodeImageAndImageAttribute = nodeImages[i];
                    Image nodeImage = nodeImageAndImageAttribute.Item1;
                    ImageAttributes nodeImageAttribute = nodeImageAndImageAttribute.Item2;
                    // Each icon goes into a 16-pixel-wide slot on the same 17-pixel step used for
                    // the text shift, which leaves a one-pixel gap. The icon is stretched to the
                    // full row height.
                    var rect = new Rectangle(boundsOld.Location.X + (i * 17), boundsOld.Location.Y, 16, boundsOld.Height);
                    // The overload that takes attributes is needed for the colour remap. It draws
                    // the whole source image, from 0,0 to its width and height, into the slot.
                    if (nodeImageAttribute != null)
                    {
                        e.Graphics.DrawImage(nodeImage, rect, 0, 0, nodeImage.Width, nodeImage.Height, GraphicsUnit.Pixel,
                            nodeImageAttribute);
                    }
                    else
                    {
                        e.Graphics.DrawImage(nodeImage, rect);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. e.Handled is still set afterwards, so the
                // default painter does not draw that cell a second time.
                Log.Error(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Shows the context menu for a tree node
        /// </summary>
        private void OnTreeNodeContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Works in two phases. Local flags start permissive and are narrowed by node kind,
            // place state, location and model data source; at the end they set the items' Visible
            // values. The menu is cancelled when showAnything stays false.
            bool showAnything = false;
            // If Tree is not filled.
            if (_treeList.FocusedNode == null)
            {
                // With no focused node the method returns without cancelling, so the strip opens
                // with whatever item visibility it had from the previous opening.
                return;
            }
            var node = _treeList.FocusedNode.Tag as DataNode;
            if (node == null)
            {
                // For the empty space.
                e.Cancel = true;
                return;
            }

            // Null when the node is not an ObjectDataNode; most blocks below check it before
            // reading PlantObjectId or ObjectLocation.
            ObjectDataNode objectDataNode = node as ObjectDataNode;

            // set context menu enablings
            bool menuOpenVisible = true;
            bool menuOpenReadOnlyVisible = true;
            bool menuRunAutoPipeOneVisible = true;
            bool menuRunAutoPipeAllVisible = true;
            bool menuAssignCatalogDataEnabled = true;
            bool menuPropertiesEnabled = true;
            bool menuDeleteEnabled = true;
            bool menuPlaceEnabled = true;
            bool menuShowInconsistenciesEnabled = true;
            bool menuLinkWith3DObjectEnabled = true;
            bool menuUnlinkFrom3DObjectEnabled = true;
            bool menuGotoPID = false;
            bool menuGotoP3D = false;
            var menuNodeExpandEnabledTemp = false;
            bool zoomOntoPidObjectEnabled = false;
            bool zoomOntoP3dObjectEnabled = false;
            bool zoomOntoP3dObjectCurrentDrawingEnabled = false;

            //just a short Label
            if (objectDataNode != null)
            {
                // The same Place item reads Route for pipe line segments and groups and Insert for
                // other object nodes. For non-object nodes the text from the last opening is kept.
                if (objectDataNode.NodeType == DataNodeType.PipeLineSegment ||
                    objectDataNode.NodeType == DataNodeType.PipeLineGroup)
                {
                    _placeToolStripMenuItem.Text = PlantToolsResources.Route_Menu;
                }
                else
                {
                    _placeToolStripMenuItem.Text = PlantToolsResources.Insert_Menu;
                }
            }

            // Assign catalog data applies only to inline assets and inline instruments; for those
            // nodes it also sets showAnything.
            if (node.NodeType == DataNodeType.InlineAsset || node.NodeType == DataNodeType.InlineInstrument)
            {
                menuAssignCatalogDataEnabled = true;
                showAnything = true;
            }
            else
            {
                menuAssignCatalogDataEnabled = false;
            }

            // Set Property enableing.
            if (objectDataNode != null)
            {
                // Properties and Delete are offered only while the object is not placed; once the
                // object is placed, both are switched off.
                if (objectDataNode.PlantObjectId.IsNotPlaced)
                {
                    menuPropertiesEnabled = true;
                    menuDeleteEnabled = true;
                    showAnything = true;
                }
                else
                {
                    menuDeleteEnabled = false;
                    menuPropertiesEnabled = false;
                }
            }

            // Set Place enablings
            if (objectDataNode != null)
            {
                // Place is considered only for placed inline assets, inline instruments and pipe
                // line segments whose location is anything other than ObjectInP3D alone.
                // Otherwise, for object nodes, the flag is cleared and the item is hidden.
                bool isInlinePipe = node.NodeType == DataNodeType.InlineAsset
                                    || node.NodeType == DataNodeType.InlineInstrument
                                    || node.NodeType == DataNodeType.PipeLineSegment;

                bool isInRealWorld = !(objectDataNode.ObjectLocation == ObjectLocation.ObjectInP3D);
                if (objectDataNode.PlantObjectId.IsPlaced && isInlinePipe && isInRealWorld)
                {
                    menuPlaceEnabled = true;
                    bool placeEnabled = true;
                    string placeEnabledTooltip = null;
                    // With no SpecDrivenClassLink instance, the node is treated as not being an
                    // Autopipe flange.
                    bool isAutopipeFlange = SpecDrivenClassLink.Instance?.IsAutopipeFlange(objectDataNode.PlantObjectId) ??
                                            false;

                    // placeEnabled is false only for an inline asset that is an Autopipe flange.
                    // In that case the item stays visible but disabled, carrying the flange
                    // tooltip.
                    placeEnabled = !(node.NodeType == DataNodeType.InlineAsset) || !isAutopipeFlange;
                    if (node.NodeType == DataNodeType.InlineAsset)
                    {
                        if (isAutopipeFlange)
                        {
                            placeEnabledTooltip = PlantToolsResources.Insert_Menu_AutoFlange_Tooltip;
                        }

                        // The reducer and tee tooltips apply only when placing is allowed. A node
                        // that is both a reducer and a branch symbol ends up with the tee tooltip,
                        // because that one is set last.
                        if (placeEnabled)
                        {
                            if (node.IsReducer)
                            {
                                placeEnabledTooltip = PlantToolsResources.Insert_Menu_Reducer_Enabled_Tooltip;
                            }
                        }

                        if (placeEnabled)
                        {
                            if (node.IsBranchSymbol)
                            {
                                placeEnabledTooltip = PlantToolsResources.Insert_Menu_Tee_Enabled_Tooltip;
                            }
                        }
                    }

                    // Objects other than P3D pipe line groups and pipe line segments that already
                    // exist in both PID and P3D keep a visible but disabled Place item and get
                    // Unlink enabled. Example: a placed inline instrument located
                    // ObjectInPIDAndP3D passes the checks above and ends here with placeEnabled
                    // false.
                    if (!objectDataNode.NodeType.Equals(DataNodeType.P3DPipeLineGroup) &&
                        !objectDataNode.NodeType.Equals(DataNodeType.PipeLineSegment))
                    {
                        if (objectDataNode.ObjectLocation.Equals(ObjectLocation.ObjectInPIDAndP3D))
                        {
                            menuPlaceEnabled = true;
                            placeEnabled = false;
                            _unlinkFrom3DObjectToolStripMenuItem.Enabled = true;
                        }
                    }

                    // Enabled and the tooltip are written on the item only in this branch. In the
                    // else branch the item is hidden, so its earlier Enabled value has no visible
                    // effect.
                    _placeToolStripMenuItem.Enabled = placeEnabled;
                    _placeToolStripMenuItem.ToolTipText = placeEnabledTooltip;
                    showAnything = true;
                }
                else
                {
                    menuPlaceEnabled = false;
                }
            }

            //set Show inconsistenies
            if (objectDataNode != null && objectDataNode.ObjectLocation == ObjectLocation.Inconsistent)
            {
                // Show inconsistencies is offered only for object nodes whose location is
                // Inconsistent.
                menuShowInconsistenciesEnabled = true;
                showAnything = true;
            }
            else
            {
                menuShowInconsistenciesEnabled = false;
            }

            //set Link enablings
            if (objectDataNode != null)
            {
                // Link and Unlink apply to pipe line groups, segments, inline instruments and
                // inline assets: Link is hidden for groups, and Unlink is visible for all four.
                // For objects only in PID, Link is enabled and Unlink disabled. Otherwise Unlink
                // is enabled and Link is enabled only for segments.
                if (objectDataNode.NodeType == DataNodeType.PipeLineGroup ||
                    objectDataNode.NodeType == DataNodeType.PipeLineSegment ||
                    objectDataNode.NodeType == DataNodeType.InlineInstrument ||
                    objectDataNode.NodeType == DataNodeType.InlineAsset)
                {

                    menuLinkWith3DObjectEnabled = objectDataNode.NodeType != DataNodeType.PipeLineGroup;
                    menuUnlinkFrom3DObjectEnabled = true;
                    showAnything = true;

                    if (objectDataNode.ObjectLocation == ObjectLocation.ObjectInPID)
                    {
                        _linkWith3DObjectToolStripMenuItem.Enabled = true;
                        _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                    }
                    else
                    {
                        _linkWith3DObjectToolStripMenuItem.Enabled =
                            objectDataNode.NodeType == DataNodeType.PipeLineSegment;
                        _unlinkFrom3DObjectToolStripMenuItem.Enabled = true;
                    }
                }
                else
                {
                    menuLinkWith3DObjectEnabled = false;
                    menuUnlinkFrom3DObjectEnabled = false;
                }
            }
            else
            {
                menuLinkWith3DObjectEnabled = false;
                menuUnlinkFrom3DObjectEnabled = false;
            }

            // The node-type chain below overrides the earlier flags for each kind of node.
            // Drawings allow only Open and Open read-only, plus Run AutoPipe on all groups when
            // DwgType is Pid. The cast requires Drawing nodes to be DrawingDataNode.
            if (node.NodeType == DataNodeType.Drawing)
            {
                menuUnlinkFrom3DObjectEnabled = false;
                menuLinkWith3DObjectEnabled = false;
                menuShowInconsistenciesEnabled = false;
                menuPlaceEnabled = false;
                menuDeleteEnabled = false;
                menuPropertiesEnabled = false;
                menuAssignCatalogDataEnabled = false;
                menuOpenVisible = true;
                menuOpenReadOnlyVisible = true;
                menuRunAutoPipeAllVisible = ((DrawingDataNode)node).DwgType == DrawingDataNode.DrawingType.Pid;
                menuRunAutoPipeOneVisible = false;
                showAnything = true;
            }
            else if (node.NodeType == DataNodeType.PIDFolder)
            {
                // PID folders hide the open and AutoPipe items along with Delete, Properties and
                // Place. The menu still opens, so the expand and collapse items can be used.
                menuRunAutoPipeOneVisible = false;
                menuRunAutoPipeAllVisible = false;
                menuOpenVisible = false;
                menuOpenReadOnlyVisible = false;
                menuDeleteEnabled = false;
                menuPropertiesEnabled = false;
                menuPlaceEnabled = false;
                showAnything = true;
            }
            else if (node.NodeType == DataNodeType.PipeLineGroup)
            {
                // Pipe line groups outside a P3D folder get Run AutoPipe for that group. Under a
                // P3D folder showAnything is cleared here, but the zoom section below sets it
                // again when the node is an ObjectDataNode and a model is loaded.
                if (!node.ParentNode.NodeType.Equals(DataNodeType.P3DFolder))
                {
                    menuRunAutoPipeOneVisible = true;
                    menuRunAutoPipeAllVisible = false;
                    menuOpenVisible = false;
                    menuOpenReadOnlyVisible = false;
                    menuDeleteEnabled = false;
                    menuPropertiesEnabled = false;
                    showAnything = true;
                }
                else
                {
                    showAnything = false;
                }
            }
            else if (node.NodeType == DataNodeType.Equipment)
            {
                menuRunAutoPipeOneVisible = false;
                menuRunAutoPipeAllVisible = false;
                menuOpenVisible = false;
                menuOpenReadOnlyVisible = false;
                menuDeleteEnabled = false;
                menuPropertiesEnabled = false;
                menuPlaceEnabled = false;
                menuLinkWith3DObjectEnabled = true;
                // Equipment that is linked (ObjectInPIDAndP3D) or Inconsistent shows Link disabled
                // next to an enabled Unlink. Otherwise Link is enabled and Unlink is hidden.
                if (objectDataNode.ObjectLocation == ObjectLocation.Inconsistent ||
                    objectDataNode.ObjectLocation == ObjectLocation.ObjectInPIDAndP3D)
                {
                    _linkWith3DObjectToolStripMenuItem.Enabled = false;
                    menuUnlinkFrom3DObjectEnabled = true;
                    _unlinkFrom3DObjectToolStripMenuItem.Enabled = true;
                }
                else
                {
                    _linkWith3DObjectToolStripMenuItem.Enabled = true;
                    menuUnlinkFrom3DObjectEnabled = false;
                    _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                }

                showAnything = true;
            }
            else if (node.NodeType == DataNodeType.P3DEquipment)
            {
                menuRunAutoPipeOneVisible = false;
                menuRunAutoPipeAllVisible = false;
                menuOpenVisible = false;
                menuOpenReadOnlyVisible = false;
                menuDeleteEnabled = false;
                menuPropertiesEnabled = false;
                menuPlaceEnabled = false;
                menuLinkWith3DObjectEnabled = false;
                menuUnlinkFrom3DObjectEnabled = false;
                showAnything = true;
            }
            else if (node.NodeType == DataNodeType.Nozzle)
            {
                var objectDataNode1 = node.ParentNode as ObjectDataNode;
                menuRunAutoPipeOneVisible = false;
                menuRunAutoPipeAllVisible = false;
                menuOpenVisible = false;
                menuOpenReadOnlyVisible = false;
                menuDeleteEnabled = false;
                menuPropertiesEnabled = false;
                menuPlaceEnabled = false;

                if (objectDataNode1.ObjectLocation != ObjectLocation.ObjectInPIDAndP3D)
                {
                    menuLinkWith3DObjectEnabled = true;
                    _linkWith3DObjectToolStripMenuItem.Enabled = false;
                }
                else
                {
                    menuLinkWith3DObjectEnabled = true;
                    _linkWith3DObjectToolStripMenuItem.Enabled = true;
                    menuUnlinkFrom3DObjectEnabled = false;
                    _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                }

                // The nozzle's own location, checked after the parent equipment's, sets the final
                // Enabled states of Link and Unlink, using the same rule as for equipment.
                if (objectDataNode.ObjectLocation == ObjectLocation.Inconsistent ||
                    objectDataNode.ObjectLocation == ObjectLocation.ObjectInPIDAndP3D)
                {
                    _linkWith3DObjectToolStripMenuItem.Enabled = false;
                    menuUnlinkFrom3DObjectEnabled = true;
                    _unlinkFrom3DObjectToolStripMenuItem.Enabled = true;
                }
                else
                {
                    _linkWith3DObjectToolStripMenuItem.Enabled = true;
                    menuUnlinkFrom3DObjectEnabled = false;
                    _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                }

                showAnything = true;
            }
            else if (node.NodeType == DataNodeType.P3DNozzle)
            {
                var objectDataNode1 = node.ParentNode as ObjectDataNode;
                // P3D nozzles show no Link, Unlink, open, AutoPipe or object actions.
                menuRunAutoPipeOneVisible = false;
                menuRunAutoPipeAllVisible = false;
                menuOpenVisible = false;
                menuOpenReadOnlyVisible = false;
                menuDeleteEnabled = false;
                menuPropertiesEnabled = false;
                menuPlaceEnabled = false;

                if (objectDataNode1.ObjectLocation != ObjectLocation.ObjectInPIDAndP3D)
                {
                    menuLinkWith3DObjectEnabled = false;
                    menuUnlinkFrom3DObjectEnabled = false;
                    _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                }
                else
                {
                    menuLinkWith3DObjectEnabled = false;
                    menuUnlinkFrom3DObjectEnabled = false;
                    _unlinkFrom3DObjectToolStripMenuItem.Enabled = false;
                }

                showAnything = true;
            }
            else if (node.NodeType == DataNodeType.P3DFolder)
            {
                menuRunAutoPipeOneVisible = false;
                menuRunAutoPipeAllVisible = false;
                menuOpenVisible = false;
                menuOpenReadOnlyVisible = false;
                menuDeleteEnabled = false;
                menuPropertiesEnabled = false;
                menuPlaceEnabled = false;
                showAnything = true;
            }
            else
            {
                // Remaining node types, such as P3D pipe line groups, P3D parts and plain folders,
                // lose the open and AutoPipe items. Link stays possible only for segments, inline
                // instruments and inline assets.
                menuOpenVisible = false;
                menuOpenReadOnlyVisible = false;
                menuRunAutoPipeOneVisible = false;
                menuRunAutoPipeAllVisible = false;
                if (node.NodeType != DataNodeType.PipeLineSegment &&
                    node.NodeType != DataNodeType.InlineInstrument &&
                    node.NodeType != DataNodeType.InlineAsset)
                {
                    menuLinkWith3DObjectEnabled = false;
                }
                showAnything = true;
            }


            // Enabling for zoomPID, zoomP3D and zoomP3D in current Drawing
            zoomOntoPidObjectEnabled = false;
            // Zoom flags are recomputed from scratch. Without an ObjectDataNode or a loaded model
            // they stay false, and every zoom item is hidden.
            zoomOntoP3dObjectEnabled = false;
            zoomOntoP3dObjectCurrentDrawingEnabled = false;
            //Set the default for while no drawings are opened
            if (objectDataNode != null && _controller.Model != null)
            {
                showAnything = true;
                // zoomBasedOnNode covers the PID-side object kinds and zoomBasedOnNodeP3D covers
                // the P3D-side kinds.
                bool zoomBasedOnNode = node.NodeType == DataNodeType.Equipment
                                       || node.NodeType == DataNodeType.InlineAsset
                                       || objectDataNode.NodeType == DataNodeType.InlineInstrument
                                       || node.NodeType == DataNodeType.Nozzle
                                       || node.NodeType == DataNodeType.PipeLineSegment;

                bool zoomBasedOnNodeP3D = node.NodeType == DataNodeType.P3DEquipment
                                          || node.NodeType == DataNodeType.P3DPart
                                          || node.NodeType == DataNodeType.P3DNozzle;

                // The current-drawing zoom needs a zoomable kind, excludes pipe line segments and
                // requires the current drawing to be P3D. Example: an Equipment node with a P3D
                // drawing current gives true; the same node with a PID drawing current gives
                // false.
                bool zoomToInP3dObjectCurrentDrawingEnabledBasedOnNodeType = (zoomBasedOnNodeP3D || zoomBasedOnNode) && (node.NodeType != DataNodeType.PipeLineSegment && _controller.Model.IsCurrentDrawingP3D);

                // The data source decides which zoom flags can be set. Pid offers PID zoom, P3d
                // offers P3D zoom, Project follows the type of the current drawing, and
                // CurrentDrawing offers both for any zoomable kind. Example: source Project,
                // current drawing PID and an Equipment node give PID zoom only.
                if (_controller.Model.ModelDataSource == TreeDataModelSource.Pid)
                {
                    zoomOntoPidObjectEnabled = zoomBasedOnNode;
                    zoomOntoP3dObjectEnabled = false;
                    zoomOntoP3dObjectCurrentDrawingEnabled = zoomToInP3dObjectCurrentDrawingEnabledBasedOnNodeType;
                }
                else if (_controller.Model.ModelDataSource == TreeDataModelSource.P3d)
                {
                    zoomOntoP3dObjectEnabled = zoomBasedOnNodeP3D;
                    zoomOntoPidObjectEnabled = false;
                    zoomOntoP3dObjectCurrentDrawingEnabled = zoomToInP3dObjectCurrentDrawingEnabledBasedOnNodeType;

                }
                else if (_controller.Model.ModelDataSource == TreeDataModelSource.Project)
                {
                    if (_controller.Model.IsCurrentDrawingPID)
                    {
                        zoomOntoPidObjectEnabled = zoomBasedOnNode;
                        zoomOntoP3dObjectEnabled = false;
                    }
                    else if (_controller.Model.IsCurrentDrawingP3D)
                    {
                        zoomOntoP3dObjectEnabled = zoomBasedOnNodeP3D;
                        zoomOntoPidObjectEnabled = false;
                    }

                    zoomOntoP3dObjectCurrentDrawingEnabled = zoomToInP3dObjectCurrentDrawingEnabledBasedOnNodeType;
                }
                else if (_controller.Model.ModelDataSource == TreeDataModelSource.CurrentDrawing)
                {
                    zoomOntoP3dObjectEnabled = zoomBasedOnNode || zoomBasedOnNodeP3D;
                    zoomOntoPidObjectEnabled = zoomBasedOnNode || zoomBasedOnNodeP3D;
                    zoomOntoP3dObjectCurrentDrawingEnabled = zoomToInP3dObjectCurrentDrawingEnabledBasedOnNodeType;
                }

                // it is disabled if the object is not shown in 3D IProject3D
                if (objectDataNode.ObjectLocation == ObjectLocation.ObjectInPIDAndP3D ||
                    objectDataNode.ObjectLocation == ObjectLocation.Inconsistent)
                {
                    // Visibility comes from the flags above, but the zoom items are enabled only
                    // for objects present in both PID and P3D or marked Inconsistent. The
                    // current-drawing item is additionally gated by
                    // CanP3dZoomPidObjectInsideCurrentDrawingBeEnabled.
                    _zoomOntoP3DObject.Enabled = true;
                    _zoomOntoPIDObject.Enabled = true;
                    _zoomOntoP3DObjectCurrentDrawing.Enabled = CanP3dZoomPidObjectInsideCurrentDrawingBeEnabled(
                        zoomToInP3dObjectCurrentDrawingEnabledBasedOnNodeType,
                        objectDataNode,
                        out string tooltip,
                        out int errorCode);
                }
                else
                {
                    _zoomOntoP3DObject.Enabled = false;
                    _zoomOntoPIDObject.Enabled = false;
                    _zoomOntoP3DObjectCurrentDrawing.Enabled = false;
                }
            }
            // Set Expand/collapse
            bool menuNodeExpandAllEnabled = false,
                menuNodeCollapseAllEnabled = false,
                menuNodeCollapseEnabled = false;
            // In empty-space mode the state is gathered over all top-level nodes, combined with
            // OR. Otherwise only the focused node's subtree is inspected.
            if (_showContextMenuInEmptySpace)
            {
                foreach (TreeListNode node1 in _treeList.Nodes)
                {
                    if (node1.HasChildren)
                    {
                        menuNodeExpandEnabledTemp = menuNodeExpandEnabledTemp || !node1.Expanded;
                        menuNodeCollapseEnabled = menuNodeCollapseEnabled || node1.Expanded;
                        menuNodeExpandAllEnabled = menuNodeExpandAllEnabled || !node1.Expanded;
                        menuNodeCollapseAllEnabled = menuNodeCollapseAllEnabled || node1.Expanded;
                        // Step deeper into the child nodes
                        var expandNodesSame = false;
                        var collapseNodesSame = false;
                        // Descendant states widen the All items. Any expanded descendant enables
                        // Collapse all, and for a node with children the helper always reports
                        // collapsed nodes, so Expand all is enabled.
                        HasExpandedCollapsedNodes(node1, ref expandNodesSame, ref collapseNodesSame);
                        menuNodeCollapseAllEnabled |= expandNodesSame;
                        menuNodeExpandAllEnabled |= collapseNodesSame;
                    }
                }
            }
            else
            {
                if (_treeList.FocusedNode.HasChildren)
                {
                    // Expand and Collapse for the focused node are mutually exclusive and follow
                    // its own Expanded state. A node without children leaves all four
                    // expand/collapse flags false.
                    menuNodeCollapseEnabled = _treeList.FocusedNode.Expanded;
                    menuNodeExpandEnabledTemp = !menuNodeCollapseEnabled;

                    //Step deeper into the child nodes
                    bool expandNodesSame = false;
                    bool collapseNodesSame = false;
                    HasExpandedCollapsedNodes(_treeList.FocusedNode, ref expandNodesSame, ref collapseNodesSame);
                    menuNodeCollapseAllEnabled = expandNodesSame;
                    menuNodeExpandAllEnabled = collapseNodesSame;
                }
            }

            //for any node if the sum of child nodes have the same nodes state 
            bool menuNodeExpandCollapseSubEnabled = menuNodeExpandEnabledTemp || menuNodeExpandAllEnabled ||
                                                    menuNodeCollapseEnabled || menuNodeCollapseAllEnabled;

            // The Sub flags merge each single-level flag with its All counterpart. They drive the
            // Visible state of the All items, while Enabled above uses the plain flags.
            var menuNodeExpandSubEnabled = menuNodeExpandEnabledTemp || menuNodeExpandAllEnabled;
            var menuNodeCollapseSubEnabled = menuNodeCollapseEnabled || menuNodeCollapseAllEnabled;
            _nodeCollapseToolStripMenuItem.Enabled = menuNodeCollapseEnabled;
            _nodeCollapseAllToolStripMenuItem.Enabled = menuNodeCollapseAllEnabled;
            _nodeExpandToolStripMenuItem.Enabled = menuNodeExpandEnabledTemp;
            _nodeExpandAllToolStripMenuItem.Enabled = menuNodeExpandAllEnabled;

            // Is any node able to be expanded or collapsed based on 
            // all child notes are collapsed or expanded
            var isSubNodeExpandable = menuNodeExpandCollapseSubEnabled
                                      //Or if the subnode  has sub nodes that can be expanded 
                                      || (menuNodeExpandSubEnabled && menuNodeExpandSubEnabled)
                                      || (menuNodeCollapseSubEnabled && menuNodeCollapseSubEnabled);

            // Each group flag below is true when any item of its menu section is on; the separator
            // rules combine these group flags.
            bool cutOrLinkIsEnabled = menuLinkWith3DObjectEnabled || menuUnlinkFrom3DObjectEnabled;

            bool openIsEnabled = menuOpenVisible || menuOpenReadOnlyVisible || menuRunAutoPipeAllVisible ||
                                 menuRunAutoPipeOneVisible;

            bool zoomOntoIsEnabled = zoomOntoP3dObjectEnabled || zoomOntoPidObjectEnabled ||
                                     zoomOntoP3dObjectCurrentDrawingEnabled;

            bool cutOpenLinkControlIsEnabled = menuGotoPID || menuGotoP3D ||
                                               menuAssignCatalogDataEnabled || menuPropertiesEnabled ||
                                               menuDeleteEnabled || menuPlaceEnabled || menuShowInconsistenciesEnabled;

            // The expand/collapse separator needs expand/collapse items together with at least one
            // other section.
            var collapseExpandSepEnabled = isSubNodeExpandable &&
                                           (cutOpenLinkControlIsEnabled || cutOrLinkIsEnabled || openIsEnabled ||
                                            zoomOntoIsEnabled);

            // The link separator needs all of the following: expand/collapse items, an object
            // action, a link item, and an open or zoom item.
            bool cutOpenIsEnabled = isSubNodeExpandable &&
                                    cutOpenLinkControlIsEnabled &&
                                    cutOrLinkIsEnabled &&
                                    (openIsEnabled || zoomOntoIsEnabled);
            // The open separator needs both open and zoom items, plus at least one of the sections
            // before them.
            bool linkControlIsEnabled = (isSubNodeExpandable || cutOpenLinkControlIsEnabled || cutOrLinkIsEnabled) &&
                                        openIsEnabled && zoomOntoIsEnabled;
            // The zoom separator needs zoom items and one earlier section, and it is never shown
            // while the model's data source is P3d.
            bool zoomControlIsEnabled = (isSubNodeExpandable || cutOpenLinkControlIsEnabled || cutOrLinkIsEnabled ||
                                         openIsEnabled) && zoomOntoIsEnabled &&
                                        !(_controller.Model.ModelDataSource == TreeDataModelSource.P3d);
            // Every object-related item and separator is hidden in empty-space mode; only the four
            // expand/collapse items ignore that flag.
            _nodeExpandToolStripMenuItem.Visible = menuNodeExpandEnabledTemp;
            _nodeExpandAllToolStripMenuItem.Visible = menuNodeExpandSubEnabled;
            _nodeCollapseToolStripMenuItem.Visible = menuNodeCollapseEnabled;
            _nodeCollapseAllToolStripMenuItem.Visible = menuNodeCollapseSubEnabled;
            _collapseExpandToolStripSeparator.Visible = collapseExpandSepEnabled && !_showContextMenuInEmptySpace;

            _gotoPIDObjectToolStripMenuItem.Visible = menuGotoPID && !_showContextMenuInEmptySpace;
            _gotoP3DObjectToolStripMenuItem.Visible = menuGotoP3D && !_showContextMenuInEmptySpace;
            _assignCatalogDataToolStripMenuItem.Visible = menuAssignCatalogDataEnabled && !_showContextMenuInEmptySpace;
            _propertiesToolStripMenuItem.Visible = menuPropertiesEnabled && !_showContextMenuInEmptySpace;
            _deleteToolStripMenuItem.Visible = menuDeleteEnabled && !_showContextMenuInEmptySpace;
            _placeToolStripMenuItem.Visible = menuPlaceEnabled && !_showContextMenuInEmptySpace;
            _showInconsistenciesToolStripMenuItem.Visible = menuShowInconsistenciesEnabled && !_showContextMenuInEmptySpace;
            _linkToolStripSeparator.Visible = cutOpenIsEnabled && !_showContextMenuInEmptySpace;
            _linkWith3DObjectToolStripMenuItem.Visible = menuLinkWith3DObjectEnabled && !_showContextMenuInEmptySpace;
            _unlinkFrom3DObjectToolStripMenuItem.Visible = menuUnlinkFrom3DObjectEnabled && !_showContextMenuInEmptySpace;
            _openToolStripSeparator.Visible = linkControlIsEnabled && !_showContextMenuInEmptySpace;
            _openToolStripMenuItem.Visible = menuOpenVisible && !_showContextMenuInEmptySpace;
            _openReadOnlyToolStripMenuItem.Visible = menuOpenReadOnlyVisible && !_showContextMenuInEmptySpace;
            _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem.Visible = menuRunAutoPipeAllVisible && !_showContextMenuInEmptySpace;
            _runAutoPipeForPipeLineGroupToolStripMenuItem.Visible = menuRunAutoPipeOneVisible && !_showContextMenuInEmptySpace;
            _zoomToolStripSeparator.Visible = zoomControlIsEnabled && !_showContextMenuInEmptySpace;
            _zoomOntoPIDObject.Visible = zoomOntoP3dObjectEnabled && !_showContextMenuInEmptySpace;
            _zoomOntoP3DObject.Visible = zoomOntoPidObjectEnabled && !_showContextMenuInEmptySpace;
            _zoomOntoP3DObjectCurrentDrawing.Visible = zoomOntoP3dObjectCurrentDrawingEnabled && !_showContextMenuInEmptySpace;

            // When nothing applied to the node, the opening is cancelled, so no empty menu
            // appears.
            if (!showAnything)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// For a node with children, resets both outputs and then walks every descendant.
        /// hasExpandedNodes ends true if any descendant is expanded, and hasCollapsedNodes starts
        /// at true, so it always comes back true. A null node or a node without children leaves the
        /// caller's values unchanged.
        /// </summary>
        private void HasExpandedCollapsedNodes(TreeListNode node, ref bool hasExpandedNodes, ref bool hasCollapsedNodes)
        {
            if (node != null && node.HasChildren)
            {
                hasExpandedNodes = false;
                hasCollapsedNodes = true;
                foreach (TreeListNode childNode in node.Nodes)
                {
                    HasExpandedCollapsedNodesSub(childNode, ref hasExpandedNodes, ref hasCollapsedNodes);
                }
            }
        }

        /// <summary>
        /// Depth-first OR of the Expanded state over a node and all its descendants; leaves count
        /// as well.
        /// </summary>
        private void HasExpandedCollapsedNodesSub(TreeListNode node, ref bool hasExpandedNodes,
            ref bool hasCollapsedNodes)
        {
            if (node != null)
            {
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
        }

        /// <summary>
        /// Creates a new SplashScreenManager on every call and stores it in filteringWait,
        /// replacing the previous reference. The caller closes the form through
        /// filteringWait.CloseWaitForm.
        /// </summary>
        private void StartWaitScreen(string caption)
        {
            filteringWait = new SplashScreenManager((Form)null, typeof(WaitFormDlg), true, true, false);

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
        /// Does nothing before StartWaitScreen has created a manager.
        /// </summary>
        private void UpdateWaitScreenDescription(string description)
        {
            if (filteringWait == null)
                return;
            filteringWait.SetWaitFormDescription(description);
        }

        /// <summary>
        /// Raised for each row while the find filter is active. The first row seen after the text
        /// changes triggers a full walk, behind a wait form, that expands paths to matches; that
        /// row is left unhandled, so the default filter applies to it. Later rows with the same
        /// text use the default match result.
        /// </summary>
        private void OnTreeList_CustomRowFilterEventHandler(object sender, CustomRowFilterEventArgs e)
        {
            // An empty find text leaves every row to the default filter and does not reset
            // _lastActiveFilter, so entering the same text again later skips the expanding walk.
            if (!e.Node.TreeList.FindFilterText.Equals(string.Empty))
            {
                if (!e.Node.TreeList.FindFilterText.Equals(_lastActiveFilter))
                {
                    _lastActiveFilter = e.Node.TreeList.FindFilterText;
                    StartWaitScreen(PlantToolsResources.PSD_TreeProgressPanel_FilteringHeader);
                    // The walk covers the data model from its root, whichever tree rows are
                    // expanded at the time.
                    FilterNodes(_controller.Model.GetRootNode());
                    filteringWait.CloseWaitForm();
                }
                else
                {
                    e.Visible = e.IsFitDefaultFilter;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Recursive depth-first walk over the data model. Each child whose Name contains the
        /// filter text, ignoring case, has every node of its GetNodesPath expanded through
        /// _idToTreeNodeDict; for example, the filter "pump" matches "Feed PUMP 2". The node passed
        /// in is never tested itself, only its children.
        /// </summary>
        private void FilterNodes(DataNode currNode)
        {
            if (currNode.NodeType == DataNodeType.PipeLineGroup)
            {
                // The wait form description shows the pipe line group currently being searched.
                filteringWait.SetWaitFormDescription(currNode.Name);
            }
            foreach (DataNode child in currNode.GetChildren())
            {
                if (child.Name.Contains(_lastActiveFilter, StringComparison.OrdinalIgnoreCase))
                {
                    foreach (DataNode node in child.GetNodesPath())
                    {
                        // Expand(false) opens only that node, not its subtree. Expanding each node
                        // on the path one by one reveals the match without opening the descendants
                        // of its siblings.
                        _idToTreeNodeDict[node.Identifier].Expand(false);
                    }
                }

                FilterNodes(child);
            }
        }
    }
}

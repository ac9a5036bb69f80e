/*
 * Two view handlers turn a data view into the tree list's top nodes: one is driven by a custom
 * view definition and the other is fixed to drawing area data. Each builds its data view lazily on
 * the first CreateRootTreeNode call after the base class has cleared it. When the settings hide
 * unchanged objects and the change manager reports changed ids, the view is limited to those ids;
 * otherwise it shows all objects. The root NodeView is then attached as a NodeViewTag, its
 * children are added through the base ExploreNode, and the base's active node tag is set if none
 * is held yet.
 */
using System;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using log4net;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Specialized;
using FenroNor.AcPlant.DataViews;
using System.Collections.Generic;
using FenroNor.PlantDataManagerCommon;

namespace FenroNor.PlantDataManagerPlugin
{
    internal class CustomViewHandler : ViewHandler
    {
        /// <summary>
        /// Definition that supplies the name, scope and content of the view; it is set once in the
        /// constructor and is never null.
        /// </summary>
        readonly private FenroNor.AcPlant.DataViews.CustomDataView.CustomViewInfo _customViewDefinition;

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        internal CustomViewHandler(IProjectPart_ prjPart, IProjectPartChangesManager partChangesMng, DataViewObjectType viewObjectTypes, CustomDataView.CustomViewInfo customView) :
            base(prjPart, partChangesMng,  DataViewType.CustomView, viewObjectTypes)
        {
            // A null definition is rejected here because Name, DisplayName and IsProjectScope read
            // it without any check.
            if (customView == null)
                throw new ArgumentNullException(nameof(customView));

            _customViewDefinition = customView;
        }

        internal override string Name
        {
            get
            {
                return _customViewDefinition.Name;
            }
        }

        internal override string DisplayName
        {
            get
            {
                return _customViewDefinition.Name;
            }
        }

        internal override bool IsProjectScope
        {
            get
            {
                // Only Project scope counts as project-wide; any other scope makes the base
                // IsDrawingScope true, so a new drawing selection refreshes this view.
                return (_customViewDefinition.ViewScope == DataViewScope.Project);
            }
        }

        internal override TreeListNode CreateRootTreeNode(TreeList treeList)
        {
            TreeListNode treeRootNode = null;

            // Without a project database no data view can be built, so the tree stays empty.
            if (_prjPart.Database == null)
                return treeRootNode;

            TreeListNode tableNode;
            if (_dataView == null)
            {
                StringCollection drawings = _selectedDwgGuids;
                // A drawing-scope view has nothing to show until at least one drawing is selected,
                // so null is returned before any data view is made.
                if (_customViewDefinition.IsDrawingScope)
                {
                    // No drawings are selected.
                    if (drawings == null || drawings.Count == 0)
                        return null;
                }

                bool usePartChanges = false;
                // Only the changed objects are shown unless all objects are shown.
                if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                {
                    List<PlantObjectId> changedIds = null;
                    if (_changesMng != null)
                        changedIds = _changesMng.GetChangedObjectIds();


                    // An empty change list falls through to the full view: with ShowAllObjects off
                    // and zero changed ids, usePartChanges stays false and all objects are shown.
                    if (changedIds != null && changedIds.Count > 0)
                    {
                        _dataView = new CustomDataView(_prjPart.Database, false, _customViewDefinition, drawings, 
                            Manager.Instance.Is2009, changedIds, _viewObjectTypes, NPOxUtils);
                        usePartChanges = true;
                    }
                }

                if (!usePartChanges)
                {
                    _dataView = new CustomDataView(_prjPart.Database, false, _customViewDefinition, drawings, Manager.Instance.Is2009, 
                        _viewObjectTypes, NPOxUtils);
                }

            }

            if (_dataView != null)
            {
                NodeView rootNode = _dataView.GetRootNode();
                if (rootNode != null)
                {
                    // An empty top node is added first, and the view's own root goes beneath it as
                    // the table node; UIUtils.FindTreeNode skips this top node when it follows a
                    // node path.
                    treeRootNode = treeList.AppendNode(null, null);
                    tableNode = treeList.AppendNode(null, treeRootNode);
                    tableNode[0] = rootNode.DisplayName;
                    tableNode.Tag = new NodeViewTag(rootNode);
                    ExploreNode(tableNode);
                    tableNode.Expand(false);

                    // The table node becomes the active node only when none is active yet; CleanUp
                    // does not clear the active tag, so an existing one is kept across refreshes.
                    if (_activeNodeTag == null)
                    {
                        _activeNodeTag = tableNode.Tag as NodeViewTag;
                    }

                    return treeRootNode;
                }
            }

            return treeRootNode;
        }
    }

    internal class DrawingAreaViewHandler : ViewHandler
    {
        /// <summary>
        /// Fixed internal name of the view; the displayed name comes from the resources instead.
        /// </summary>
        const string DrawingDataAreaView = "Drawing Data - Area View";

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        public DrawingAreaViewHandler(IProjectPart_ prjPart, IProjectPartChangesManager partChangesMng, DataViewObjectType viewObjectTypes) : 
            base(prjPart, partChangesMng, DataViewType.DrawingAreaData, viewObjectTypes)
        {
        }

        internal override string Name
        {
            get { return DrawingDataAreaView; }
        }

        internal override string DisplayName
        {
            get { return PlantToolResources.Resources.PlantToolsResources.DrawingDataAreaView; }
        }

        internal override bool IsProjectScope
        {
            // This view is always drawing scope, so each new drawing selection refreshes it
            // through the base setter.
            get { return false; }
        }

        internal override TreeListNode CreateRootTreeNode(TreeList treeList)
        {
            TreeListNode treeRootNode = null;

            if (_prjPart.Database == null)
                return null;

            // The data view is only built when drawings are selected; with none and no earlier
            // view, null is returned.
            if (_dataView == null && _selectedDwgGuids != null && _selectedDwgGuids.Count > 0)
            {
                bool usePartChanges = false;
                if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                {
                    List<PlantObjectId> changedIds = null;
                    if (_changesMng != null)
                        changedIds = _changesMng.GetChangedObjectIds();


                    if (changedIds != null && changedIds.Count > 0)
                    {
                        _dataView = new FenroNor.AcPlant.DataViews.AreaDataView(_selectedDwgGuids, _prjPart.Database, false, changedIds, 
                           _viewObjectTypes, NPOxUtils);
                        usePartChanges = true;
                    }
                }

                if (!usePartChanges)
                {
                    _dataView = new FenroNor.AcPlant.DataViews.AreaDataView(_selectedDwgGuids, _prjPart.Database, false, 
                        _viewObjectTypes, NPOxUtils);
                }
            }

            if (_dataView != null)
            {
                NodeView rootNode = _dataView.GetRootNode();
                // Unlike the custom view, the view's root goes straight into the top tree node,
                // with no empty node above it.
                treeRootNode = treeList.AppendNode(null, null);
                treeRootNode[0] = rootNode.DisplayName;
                treeRootNode.Tag = new NodeViewTag(rootNode);
                ExploreNode(treeRootNode);

                // The first child of the root becomes the active node when none is set and
                // exploring gave the root at least one child.
                if (_activeNodeTag == null && treeRootNode.Nodes.Count > 0)
                {
                    _activeNodeTag = treeRootNode.Nodes[0].Tag as NodeViewTag;
                }
            }

            return treeRootNode;
        }
    }
}

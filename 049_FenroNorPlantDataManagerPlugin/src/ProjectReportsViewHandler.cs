/*
 * Builds the tree for the project reports view from the report files given to the constructor,
 * each turned into a ReportInfo of name and path. On the first call it creates a
 * ProjectReportsDataView over them, filtered to changed objects or not depending on the settings.
 * It keeps that view in _dataView for later calls. The tree gets an empty top node with the view's
 * root as its single child, and that child, not one of its children, becomes the default active
 * node.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantDataManagerPlugin
{
   internal class ProjectReportsViewHandler : ViewHandler
   {
      private static ILog Log => LogHelper.Log();

      internal ProjectReportsViewHandler( IProjectPart_ prjPart, PlantDataManagerCommon.IProjectPartChangesManager partChangesMng, FenroNor.ElriTor.Enums.DataViewObjectType viewObjectTypes,
                                          Collection<ReportFileProjectItem> reports ) : base( prjPart, partChangesMng, DataViewType.ProjectReports, viewObjectTypes )
      {
         // A null report collection leaves _reportInfoCol empty, which makes CreateRootTreeNode
         // return null.
         if (reports != null)
         {
            foreach (ReportFileProjectItem report in reports)
            {
               // The report file path comes from ResolvedFileName.
               var ri = new ProjectReportsDataView.ReportInfo( report.Name, report.ResolvedFileName );
               _reportInfoCol.Add( ri );
            }
         }
      }

      internal override string Name => "Project Reports";
      internal override string DisplayName => PlantToolsResources.ProjectReports;
      internal override bool IsProjectScope => true;

      private readonly Collection<ProjectReportsDataView.ReportInfo> _reportInfoCol = new Collection<ProjectReportsDataView.ReportInfo>();

      internal override DevExpress.XtraTreeList.Nodes.TreeListNode CreateRootTreeNode( DevExpress.XtraTreeList.TreeList treeList )
      {
         DevExpress.XtraTreeList.Nodes.TreeListNode treeNode = null;

         // An empty report list returns before any view is built, so _dataView is set by the time
         // its root node is read below.
         if (_prjPart.Database == null || _reportInfoCol.Count == 0)
            return treeNode;

         if (_dataView == null)
         {
            bool dataViewCreated = false;

            if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
            {
               List<PlantObjectId> idChangedPlantObjects = null;
               if (_changesMng != null)
                  idChangedPlantObjects = _changesMng.GetChangedObjectIds();

               if (idChangedPlantObjects != null && idChangedPlantObjects.Count > 0)
               {
                  _dataView = new ProjectReportsDataView( _prjPart.Database, false, _reportInfoCol, idChangedPlantObjects, _viewObjectTypes, NPOxUtils );
                  dataViewCreated = true;
               }
            }

            if (!dataViewCreated)
            {
               _dataView = new ProjectReportsDataView( _prjPart.Database, false, _reportInfoCol, _viewObjectTypes, NPOxUtils );
            }
         }

         NodeView rootNView = _dataView.GetRootNode();

         treeNode = treeList.AppendNode( null, null );
         DevExpress.XtraTreeList.Nodes.TreeListNode childNode = treeList.AppendNode( null, treeNode );
         childNode[0] = rootNView.DisplayName;
         childNode.Tag = new NodeViewTag( rootNView, null );

         ExploreNode( childNode );
         childNode.Expand( false );

         // Unlike the other handlers, the default active tag is the root view's own node. It is
         // set even when that node has no children.
         if (_activeNodeTag == null)
         {
            _activeNodeTag = childNode.Tag as NodeViewTag;
         }

         return treeNode;
      }
   }
}

/*
 * Builds the tree root for the whole-project data view, which needs no drawing selection, unlike
 * the drawing and area handlers. On the first call it creates a ProjectDataView from the database,
 * filtered to changed object IDs or not according to the settings. The view also takes the
 * grouping flags, both delimiters and, when UseNpoXmlData is set, the NPO utility object. The view
 * is cached in _dataView, appended as the single root node and explored through the base class.
 */
using System.Collections.Generic;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantDataManagerPlugin
{
   internal class ProjectViewHandler : ViewHandler
   {
      private static ILog Log => LogHelper.Log();

      internal ProjectViewHandler( IProjectPart_ prjPart, PlantDataManagerCommon.IProjectPartChangesManager partChangesMng, FenroNor.ElriTor.Enums.DataViewObjectType viewObjectTypes )
         : base( prjPart, partChangesMng, DataViewType.ProjectData, viewObjectTypes )
      {
      }

      internal override string Name => "Project Data";
      internal override string DisplayName => PlantToolsResources.ProjectData;
      internal override bool IsProjectScope => true;

      /// <summary>
      /// Returns null only when the part has no database. Otherwise a view is built or reused, so
      /// _dataView is set when the root node is read.
      /// </summary>
      internal override DevExpress.XtraTreeList.Nodes.TreeListNode CreateRootTreeNode( DevExpress.XtraTreeList.TreeList treeList )
      {
         DevExpress.XtraTreeList.Nodes.TreeListNode treeNode = null;

         if (_prjPart.Database == null)
            return null;

         if (_dataView == null)
         {
            bool dataViewCreated = false;

            // The filter here depends on ShowAllObjects, as in the other handlers.
            if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
            {
               List<PlantObjectId> idChangedPlantObjects = null;
               if (_changesMng != null)
                  idChangedPlantObjects = _changesMng.GetChangedObjectIds();

               if (idChangedPlantObjects != null && idChangedPlantObjects.Count > 0)
               {
                  // Passes true as the second argument, where the drawing, area and reports
                  // handlers pass false.
                  _dataView = new ProjectDataView( _prjPart.Database, true, idChangedPlantObjects, _viewObjectTypes, Manager.Instance.Settings.OthersSettings.GroupPLG,
                                                   Manager.Instance.Settings.OthersSettings.DrawingNumberDelimiter, Manager.Instance.Settings.OthersSettings.GroupSymbols,
                                                   Manager.Instance.Settings.OthersSettings.SymbolDrawingNumberDelimiter,
                                                   UseNpoXmlData ? NPOxUtils : null );
                  dataViewCreated = true;
               }
            }

            if (!dataViewCreated)
            {
               _dataView = new ProjectDataView( _prjPart.Database, true, _viewObjectTypes, Manager.Instance.Settings.OthersSettings.GroupPLG,
                                                Manager.Instance.Settings.OthersSettings.DrawingNumberDelimiter, Manager.Instance.Settings.OthersSettings.GroupSymbols,
                                                Manager.Instance.Settings.OthersSettings.SymbolDrawingNumberDelimiter,
                                                UseNpoXmlData ? NPOxUtils : null );
            }
         }

         NodeView rootNView = _dataView.GetRootNode();

         treeNode = treeList.AppendNode( null, null );
         treeNode[0] = rootNView.DisplayName;
         treeNode.Tag = new NodeViewTag( rootNView, null );

         ExploreNode( treeNode );

         // The first child becomes active only if nothing is active yet. A root with no children
         // leaves the active tag null.
         if (_activeNodeTag == null && treeNode.Nodes.Count > 0)
         {
            _activeNodeTag = treeNode.Nodes[0].Tag as NodeViewTag;
         }


         return treeNode;
      }
   }
}

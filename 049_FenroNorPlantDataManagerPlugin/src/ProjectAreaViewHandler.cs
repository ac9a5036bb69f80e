/*
 * Builds the tree root for the project-wide area view. On the first call it collects the ID of
 * every drawing the project part returns and creates an AreaDataView over them. The
 * changed-objects overload or the full one is chosen depending on the settings. The root NodeView
 * is added to the tree list and explored through the base class, and its first child becomes the
 * active node if none is set. The view is kept in _dataView, so the drawing list is captured once
 * and reused while that field stays set.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantDataManagerPlugin
{
   internal class ProjectAreaViewHandler : ViewHandler
   {
      private static ILog Log => LogHelper.Log();

      public ProjectAreaViewHandler( IProjectPart_ prjPart, PlantDataManagerCommon.IProjectPartChangesManager partChangesMng, FenroNor.ElriTor.Enums.DataViewObjectType viewObjectTypes )
         : base( prjPart, partChangesMng, DataViewType.ProjectAreaData, viewObjectTypes )
      {
      }

      private const string ProjectDataAreaView = "Project Data - Area View";
      internal override string Name => ProjectDataAreaView;
      internal override string DisplayName => PlantToolsResources.ProjectDataAreaView;
      internal override bool IsProjectScope => true;



      /// <summary>
      /// Returns null when there is no database. It also returns null when no view exists yet and
      /// the project's drawing list is null or empty.
      /// </summary>
      internal override DevExpress.XtraTreeList.Nodes.TreeListNode CreateRootTreeNode( DevExpress.XtraTreeList.TreeList treeList )
      {
         DevExpress.XtraTreeList.Nodes.TreeListNode treeNode = null;

         if (_prjPart.Database == null)
            return treeNode;

         if (_dataView == null)
         {
            StringCollection selectedDwgGuids = null;

            //Get drawings from Project Explorer
            var projectDrawings = _prjPart.GetDrawings();
            if (projectDrawings != null)
            {
               selectedDwgGuids = new StringCollection();
               foreach (DrawingFileProjectItem drawing in projectDrawings)
               {
                  selectedDwgGuids.Add( drawing.Id );
               }
            }

            if (selectedDwgGuids != null && selectedDwgGuids.Count > 0)
            {
               bool dataViewCreated = false;

               // As in the drawing view, the changed-objects filter is tried only while
               // ShowAllObjects is off.
               if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
               {
                  List<PlantObjectId> idChangedPlantObjects = null;
                  if (_changesMng != null)
                     idChangedPlantObjects = _changesMng.GetChangedObjectIds();

                  if (idChangedPlantObjects != null && idChangedPlantObjects.Count > 0)
                  {
                     // Unlike the drawing and project handlers, NPOxUtils is passed here without
                     // checking UseNpoXmlData, and no grouping or delimiter settings are used.
                     _dataView = new AreaDataView( selectedDwgGuids, _prjPart.Database, false, idChangedPlantObjects, _viewObjectTypes, NPOxUtils );
                     dataViewCreated = true;
                  }
               }

               if (!dataViewCreated)
               {
                  _dataView = new AreaDataView( selectedDwgGuids, _prjPart.Database, false, _viewObjectTypes, NPOxUtils );
               }
            }
         }

         if (_dataView != null)
         {
            NodeView rootNView = _dataView.GetRootNode();

            treeNode = treeList.AppendNode( null, null );
            treeNode[0] = rootNView.DisplayName;
            treeNode.Tag = new NodeViewTag( rootNView, null );

            ExploreNode( treeNode );

            if (_activeNodeTag == null && treeNode.Nodes.Count > 0)
            {
               _activeNodeTag = treeNode.Nodes[0].Tag as NodeViewTag;
            }
         }

         return treeNode;
      }
   }
}

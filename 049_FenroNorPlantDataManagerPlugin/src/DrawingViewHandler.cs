/*
 * Builds the tree root for the per-drawing data view. On the first call it creates a
 * DrawingDataView over the selected drawing GUIDs. It then appends the view's root node to the
 * tree list and passes that node to the base class's ExploreNode. The created view is kept in the
 * base field _dataView and reused on every later call while that field stays set, so the settings
 * read here take effect only when a new view is built. When no drawings are selected, nothing is
 * built and null is returned.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using FenroNor.AcPlant.DataViews;
using FenroNor.PlantToolLogger;
using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantDataManagerPlugin
{
   internal class DrawingViewHandler : ViewHandler
   {
      private static ILog Log => LogHelper.Log();

      internal DrawingViewHandler( IProjectPart_ prjPart, PlantDataManagerCommon.IProjectPartChangesManager partChangesMng, FenroNor.ElriTor.Enums.DataViewObjectType viewObjectTypes )
         : base( prjPart, partChangesMng, DataViewType.DrawingData, viewObjectTypes )
      {
      }

      internal override string Name => "Drawing Data";
      internal override string DisplayName => (PlantToolsResources.DrawingData);
      /// <summary>
      /// Scoped to the drawing selection rather than the whole project, unlike the project, area
      /// and reports handlers.
      /// </summary>
      internal override bool IsProjectScope => false;

      /// <summary>
      /// Returns null when the part has no database. It also returns null when no view exists yet
      /// and the selected GUID collection is null or empty.
      /// </summary>
      internal override DevExpress.XtraTreeList.Nodes.TreeListNode CreateRootTreeNode( DevExpress.XtraTreeList.TreeList treeList )
      {
         DevExpress.XtraTreeList.Nodes.TreeListNode treeNode = null;

         if (_prjPart.Database == null)
            return null;

         if (_dataView == null)
         {
            if (_selectedDwgGuids != null)
            {
               StringCollection guids = _selectedDwgGuids;
               if (guids.Count > 0)
               {
                  bool dataViewCreated = false;

                  // The changed-objects overload is tried only while ShowAllObjects is off;
                  // otherwise, or when no changed IDs come back, the full view is built.
                  if (!Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                  {
                     List<PlantObjectId> idChangedPlantObjects = null;
                     if (_changesMng != null)
                        idChangedPlantObjects = _changesMng.GetChangedObjectIds();

                     if (idChangedPlantObjects != null && idChangedPlantObjects.Count > 0)
                     {
                        // The NPO utility object is passed only when UseNpoXmlData is set;
                        // otherwise the view receives null. The grouping flags and both delimiters
                        // are read from the current settings at construction, so later changes to
                        // them do not reach a cached view.
                        _dataView = new DrawingDataView( _prjPart.Database, false, guids, idChangedPlantObjects, _viewObjectTypes, Manager.Instance.Settings.OthersSettings.GroupPLG,
                                                         Manager.Instance.Settings.OthersSettings.DrawingNumberDelimiter, Manager.Instance.Settings.OthersSettings.GroupSymbols,
                                                         Manager.Instance.Settings.OthersSettings.SymbolDrawingNumberDelimiter,
                                                         UseNpoXmlData ? NPOxUtils : null );
                        dataViewCreated = true;
                     }
                  }

                  if (!dataViewCreated)
                  {
                     _dataView = new DrawingDataView( _prjPart.Database, false, guids, _viewObjectTypes, Manager.Instance.Settings.OthersSettings.GroupPLG,
                                                      Manager.Instance.Settings.OthersSettings.DrawingNumberDelimiter, Manager.Instance.Settings.OthersSettings.GroupSymbols,
                                                      Manager.Instance.Settings.OthersSettings.SymbolDrawingNumberDelimiter,
                                                      UseNpoXmlData ? NPOxUtils : null );
                  }
               }
            }
         }

         if (_dataView != null)
         {
            NodeView rootNView = _dataView.GetRootNode();

            treeNode = treeList.AppendNode( null, null );
            // Column 0 shows the root's display name. The tag links the tree node back to its
            // NodeView, with no data view attached.
            treeNode[0] = rootNView.DisplayName;
            treeNode.Tag = new NodeViewTag( rootNView, null );

            ExploreNode( treeNode );

            // The first child of the freshly explored root becomes active only when nothing is
            // active yet, so an existing active tag is kept across rebuilds. A root with no
            // children leaves it null.
            if (_activeNodeTag == null && treeNode.Nodes.Count > 0)
            {
               _activeNodeTag = treeNode.Nodes[0].Tag as NodeViewTag;
            }

            return treeNode;
         }   
         else
         {
            return treeNode;
         }
      }
   }
}

/*
 * Base node of a lazily built tree; each node holds its model, parent, type, identifier, display
 * name and a list of children. Children are filled on demand by passing the node to
 * TreeDataModel.ExploreNode, and IsExplored keeps that request to once per node. Child lookup and
 * deletion match by Identifier, and the path helpers walk ParentNode links up to the root to build
 * root-first paths.
 */
using FenroNor.ElriTor;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.DatabaseServices;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using log4net;

namespace FenroNor.PlantSpecDriven.Tree
{
   internal abstract class DataNode
   {
      #region Private Fields

      protected readonly TreeDataModel _dataModel;

      #endregion Private Fields

      #region Private Properties

      private static ILog Log
      {
         get { return LogHelper.Log(); }
      }

      #endregion Private Properties

      #region Public Properties

      public PlantObjectId PlantObjId { get; set; } = PlantObjectId.Null;

      #endregion Public Properties

      #region Internal Properties

      internal List<DataNode> ChildNodes { get; } = new List<DataNode>();

      #endregion Internal Properties

      #region Public Constructors

      public DataNode(TreeDataModel dataModel, DataNode parentNode, DataNodeType nodeType, string identifier, string name)
      {
         this.Name = name;
         _dataModel = dataModel;
         NodeType = nodeType;
         ParentNode = parentNode;
         Identifier = identifier;
      }

      #endregion Public Constructors

      #region Public Properties

      public DataNodeType NodeType { get; }

      public string Name { get; set; }

      public bool IsExplored { get; private set; }

      public string Identifier { get; }

      public DataNode ParentNode { get; }

      public int ChildCount
      {
         get
         {
            if (this.ChildNodes != null)
            {
               return this.ChildNodes.Count;
            }
            else
            {
               return 0;
            }
         }
      }

      public DataNode FirstChild
      {
         get
         {
            if (this.ChildNodes != null && ChildNodes.Count > 0)
            {
               return this.ChildNodes[0];
            }
            else
            {
               return null;
            }
         }
      }

      public bool HasChildren { get { return ChildCount > 0; } }

      public double SortIndex { get; set; }

      public string ClassName { get; set; }

      public bool IsFlange { get; set; }

      public bool IsReducer { get; set; }

      public bool IsReducerFlipped { get; set; }

      public bool IsBranchSymbol { get; set; }

      #endregion Public Properties

      #region Internal Methods

      /// <summary>
      /// The first call explores through the model, and every call returns the same list instance.
      /// Later AddNode or DeleteNode changes therefore show through to callers.
      /// </summary>
      internal List<DataNode> GetChildren()
      {
         if (!this.IsExplored)
         {
            Explore();
         }

         return ChildNodes;
      }

      internal void Explore()
      {
         if (IsExplored) return;

         // IsExplored is set only after ExploreNode returns, so if it throws, the next call asks
         // the model again.
         _dataModel.ExploreNode(this);

         IsExplored = true;
      }

      /// <summary>
      /// Depth-first over the whole subtree; the recursion depth equals the subtree's height.
      /// </summary>
      internal void ExploreAll()
      {
         if (!IsExplored) Explore();

         foreach (var child in ChildNodes)
         {
            child.ExploreAll();
         }
      }

      internal void AddNode(DataNode node)
      {
         ChildNodes.Add(node);

         // Adding a child counts as exploring, so the model is never asked to populate this node
         // afterwards.
         IsExplored = true;
      }

      internal void DeleteNode(DataNode node)
      {
         if (ChildNodes == null)
         {
            return;
         }

         for (int index = 0; index < ChildNodes.Count; index++)
         {
            DataNode childNode = ChildNodes[index];
            // Matches by Identifier, not by reference, and removes only the first match; an
            // unknown identifier changes nothing.
            if (childNode.Identifier == node.Identifier)
            {
               ChildNodes.RemoveAt(index);
               return;
            }
         }
      }

      internal bool HasChild(string identif)
      {
         return GetChildNode(identif) != null;
      }

      internal DataNode GetChildNode(string identif)
      {
         if (ChildNodes == null)
         {
            return null;
         }

         foreach (var childNode in ChildNodes)
         {
            if (childNode.Identifier == identif)
            {
               return childNode;
            }
         }

         return null;
      }

      internal List<string> GetIdentifierPath()
      {
         var path = new List<string>();

         DataNode currentNode = this;
         // Stops at the parentless root, which is left out. For Root > PIDFolder > drawing "D1"
         // the result is ["PIDFolder", "D1"], and the root itself gives an empty list.
         while (currentNode.ParentNode != null)
         {
            path.Insert(0, currentNode.Identifier);
            currentNode = currentNode.ParentNode;
         }

         return path;
      }

      internal List<DataNode> GetNodesPath()
      {
         var path = new List<DataNode>();

         DataNode currentNode = this;
         while (currentNode.ParentNode != null)
         {
            path.Insert(0, currentNode);
            currentNode = currentNode.ParentNode;
         }

         return path;
      }

      #endregion Internal Methods
   }
}

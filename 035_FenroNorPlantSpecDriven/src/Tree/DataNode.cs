/*
 * Base of a lazily built object tree in which each node keeps its parent, its own child list and a
 * TreeDataModel that fills children on demand. Children are loaded through the model's ExploreNode
 * once, guarded by IsExplored, so GetChildren, Explore and ExploreAll can be called repeatedly
 * without reloading. Children are added, found and removed by their Identifier string. The path
 * methods walk ParentNode links up to the root to rebuild a node's position. Subclasses fix the
 * node type and add object data.
 */
using System.Collections.Generic;
using System.Linq;
using FenroNor.ElriTor;
using log4net;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal abstract class DataNode
    {
        #region Logger

        private static ILog Log => PlantToolLogger.LogHelper.Log();

        #endregion Logger

        #region Private Fields

        /// <summary>
        /// Model this node calls to load its children; subclasses also use it for their object
        /// data.
        /// </summary>
        protected readonly TreeDataModel _dataModel;

        #endregion Private Fields

        #region P&ID related Properties

        /// <summary>
        /// Starts as PlantObjectId.Null; the constructor never sets it, so it keeps that value
        /// until assigned from outside.
        /// </summary>
        public PlantObjectId PlantObjId { get; set; } = PlantObjectId.Null;
        internal List<DataNode> ChildNodes { get; } = new List<DataNode>();

        #endregion P&ID related Properties

        #region Constructor

        public DataNode(TreeDataModel dataModel, DataNode parentNode, DataNodeType nodeType, string identifier, string name)
        {
            Name = name;
            _dataModel = dataModel;
            NodeType = nodeType;
            ParentNode = parentNode;
            Identifier = identifier;
        }

        #endregion Constructor

        #region General Public Properties

        public DataNodeType NodeType { get; }

        public string Name { get; set; }

        public bool IsExplored { get; private set; }

        public string Identifier { get; }

        public DataNode ParentNode { get; }

        /// <summary>
        /// ChildCount, FirstChild and HasChildren read ChildNodes directly without exploring, so an
        /// unexplored node reports zero children until Explore or GetChildren runs.
        /// </summary>
        public int ChildCount => ChildNodes?.Count ?? 0;

        public DataNode FirstChild => ChildNodes != null && ChildNodes.Count > 0 ? ChildNodes[0] : null;

        public bool HasChildren => ChildCount > 0;

        public double SortIndex { get; set; }

        public string ClassName { get; set; }

        public bool IsFlange { get; set; }
        public bool IsReducer { get; set; }
        public bool IsReducerFlipped { get; set; }

        public bool IsBranchSymbol { get; set; }

        #endregion General Public Properties

        #region Child Handling Methods

        /// <summary>
        /// returns list of child nodes and explores them if necessary
        /// </summary>
        internal List<DataNode> GetChildren()
        {
            if (!IsExplored)
                Explore();

            return ChildNodes;
        }

        /// <summary>
        /// explores child nodes if there are any
        /// </summary>
        internal void Explore()
        {
            if (IsExplored)
                return;

            // IsExplored is set only after ExploreNode returns, so if the model throws, the node
            // stays unexplored and the next call tries again.
            _dataModel.ExploreNode(this);
            IsExplored = true;
        }

        /// <summary>
        /// explores all child nodes recirsively
        /// </summary>
        internal void ExploreAll()
        {
            if (!IsExplored)
                Explore();

            // Walks depth-first over the whole subtree, so every node below this one gets its own
            // model load.
            foreach (DataNode childNode in ChildNodes)
                childNode.ExploreAll();
        }

        /// <summary>
        /// adds a node to the list of child nodes
        /// </summary>
        internal void AddNode(DataNode node)
        {
            ChildNodes.Add(node);
            // Adding a child marks this node explored, so a later GetChildren returns the list as
            // it stands and never asks the model to load children.
            IsExplored = true;
        }

        /// <summary>
        /// deletes a node from the list of child nodes
        /// </summary>
        internal void DeleteNode(DataNode node)
        {
            if (ChildNodes == null)
                return;

            for (int i = 0; i < ChildNodes.Count; i++)
            {
                // Matches by Identifier, not by reference, and removes only the first match; an
                // identifier that is not present leaves the list unchanged.
                if (ChildNodes[i].Identifier != node.Identifier)
                    continue;
                
                ChildNodes.RemoveAt(i);
                return;
            }
        }

        internal bool HasChild(string identif)
        {
            return GetChildNode(identif) != null;
        }

        internal DataNode GetChildNode(string identif)
        {
            if (ChildNodes == null)
                return null;

            // Linear search that returns the first child with an equal Identifier (ordinal string
            // equality), or null if none matches.
            foreach (DataNode node in ChildNodes)
            {
                if (node.Identifier == identif)
                    return node;
            }

            return null;
        }

        #endregion Child Handling Methods

        #region Parent Handling Methods

        /// <summary>
        /// gets the hierarchy path with identifiers
        /// </summary>
        internal List<string> GetIdentifierPath()
        {
            List<string> idPath = new List<string>();
            DataNode pathNode = this;

            // Stops at the node that has no parent, so the root's own identifier is never included
            // and a call on the root returns an empty list; for example, Root > PIDFolder >
            // drawing "D7" gives ["PIDFolder", "D7"].
            while (pathNode.ParentNode != null)
            {
                idPath.Insert(0, pathNode.Identifier);
                pathNode = pathNode.ParentNode;
            }

            return idPath;
        }

        /// <summary>
        /// gets the hierarchy path with nodes
        /// </summary>
        internal List<DataNode> GetNodesPath()
        {
            List<DataNode> nodePath = new List<DataNode>();
            DataNode pathNode = this;

            // Same walk as GetIdentifierPath, so the list runs from the topmost non-root ancestor
            // down to this node itself.
            while (pathNode.ParentNode != null)
            {
                nodePath.Insert(0, pathNode);
                pathNode = pathNode.ParentNode;
            }

            return nodePath;
        } 

        #endregion Parent Handling Methods
    }
}

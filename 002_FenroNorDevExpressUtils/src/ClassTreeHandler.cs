/*
 * Fills a DevExpress TreeList with a plant project's class hierarchy and answers queries over the
 * filled tree. The two populate methods clear the list and take the root class of the
 * PnIdProjectPart or PipingProjectPart database. They add each class derived from it as a
 * top-level node, then recurse through ExploreNode, so every node carries its IClassDefinition in
 * Tag and shows its localized display name. The query helpers read those tags back: depth-first
 * collection of a subtree, breadth-first search by class name, name-keyed lookup and the Lines
 * subset. CopyTreeStructure rebuilds another TreeList from an existing one's tags.
 */
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
namespace FenroNor.DevExpressUtils;

public class ClassTreeHandler
{
    // [region]==[ClassTreeDefinition]
    private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

    /// <summary>
    /// The list is cleared before the project check, so a null project or a missing part or
    /// database leaves it empty; the root class itself gets no node.
    /// </summary>
    public static void PopulateTreeWithPnIdClasses(TreeList treeList, IPlantProject_ project, bool includeLineGroups)
    {
        if (treeList is null) return;
        treeList.Nodes.Clear();
        if (project is null) return;

        IClassDefinition? rootClass = null;

        if (project.PnIdProjectPart != null)
        {
            if (project.PnIdProjectPart.Database != null)
            {
                rootClass = project.PnIdProjectPart.Database.GetRootClassDefinition();
            }
        }

        if (rootClass is not null)
        {
            foreach (var clsDef in rootClass.GetDerivedClasses())
            {
                // Skipping here drops PipeLineGroup and SignalLineGroup together with every class
                // below them, since their subtrees are never explored.
                if (!includeLineGroups && (clsDef.Name.Equals("PipeLineGroup") || clsDef.Name.Equals("SignalLineGroup"))) continue;
                ExploreNode(CreateClassTreeNode(clsDef, treeList, null));
            }

            treeList.ExpandToLevel(0);
        }
    }

    /// <summary>
    /// Works like the PnId variant but reads PipingProjectPart and applies no class filter.
    /// </summary>
    public static void PopulateTreeWithP3dClasses(TreeList treeList, IPlantProject_ project)
    {
        if (treeList is null) return;
        treeList.Nodes.Clear();
        if (project is null) return;

        IClassDefinition? rootClass = null;

        if (project.PipingProjectPart != null)
        {
            if (project.PipingProjectPart.Database != null)
            {
                rootClass = project.PipingProjectPart.Database.GetRootClassDefinition();
            }
        }

        if (rootClass is not null)
        {
            foreach (var propDef in rootClass.GetDerivedClasses())
            {
                ExploreNode(CreateClassTreeNode(propDef, treeList, null));
            }

            treeList.ExpandToLevel(0);
        }
    }
    // [endregion]
    public static List<IClassDefinition> GetDerivedClasses1(TreeListNode? node, bool includeCurrentClass)
    {
        // Returns the node's own class first when asked, then every tagged descendant in
        // depth-first pre-order; a null node gives an empty list.
        List<IClassDefinition> classList = new();
        if (node is null)
            return classList;

        if (includeCurrentClass)
        {
            var nodeClass = node.Tag as IClassDefinition;
            if (nodeClass != null)
                classList.Add(nodeClass);
        }

        GetDerivedClasses3(node, classList);

        return classList;
    }

    /// <summary>
    /// Takes each root with includeCurrentClass true, so every tagged node is included; duplicates
    /// are not removed here, unlike in GetTreeClasses.
    /// </summary>
    public static List<IClassDefinition> GetAllClasses(TreeList classesTree)
    {
        var lst = new List<IClassDefinition>();

        if(classesTree is null) return lst;

        foreach(var n in classesTree.Nodes)
        {
            lst.AddRange(GetDerivedClasses1(n, true));
        }

        return lst;
    }

    public static List<IClassDefinition> GetDerivedClasses2(TreeList? tree, string className, bool includeCurrentClass)
    {
        // Uses the node found by FindNodeWithClass; an unknown name gives null and therefore an
        // empty list.
        var node = FindNodeWithClass(tree, className);
        return GetDerivedClasses1(node, includeCurrentClass);
    }

    /// <summary>
    /// The search is breadth-first, so the match closest to the roots wins; the comparison is an
    /// exact, case-sensitive match on Name, not on the displayed localized name.
    /// </summary>
    public static TreeListNode? FindNodeWithClass(TreeList? tree, string className)
    {
        if(tree is null) return null;
        
        // Start searching tree, for this class.
        Queue<TreeListNode> searchTreeForClassQueue = new();
        foreach (var rootNode in tree!.Nodes)
        {
            searchTreeForClassQueue.Enqueue(rootNode);
        }
        while (searchTreeForClassQueue.Count > 0)
        {
            var searchTreeNode = searchTreeForClassQueue.Dequeue();
            var clsDef = searchTreeNode.Tag as IClassDefinition;
            if (clsDef is not null)
            {
                if (string.Equals(clsDef.Name, className))
                {
                    // Found it.
                    return searchTreeNode;
                }
            }
            if (searchTreeNode.Nodes is not null)
            {
                foreach (var n in searchTreeNode.Nodes)
                {
                    searchTreeForClassQueue.Enqueue(n);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Keyed by Name; when two tagged nodes share a name, the one reached first in depth-first
    /// order, starting from the first root, is kept.
    /// </summary>
    public static Dictionary<string, IClassDefinition> GetTreeClasses(TreeList? tree)
    {
        var dictionary = new Dictionary<string, IClassDefinition>();
        
        if(tree is null) return dictionary;
        
        var classList   = new List<IClassDefinition>();
        
        foreach (var node in tree.Nodes)
        {
            classList.AddRange(GetDerivedClasses1(node, true));
        }

        // Remove duplicates.
        foreach (var cd in classList)
        {
            var name = cd.Name;
            if (!dictionary.ContainsKey(name))
            {
                dictionary.Add(name, cd);
            }
        }

        return dictionary;
    }
    
    /// <summary>
    /// Starts from the node whose class is named "Lines"; if none exists, the result is empty.
    /// </summary>
    public static List<IClassDefinition> GetAllLines(TreeList classesTree, bool removeNonLeaves)
    {
        var lst = new List<IClassDefinition>();

        var linesNode = FindNodeWithClass(classesTree, "Lines");
        if(linesNode != null)
        {
            lst = GetDerivedClasses1(linesNode, true);
        }
        
        if(removeNonLeaves)
        {
            var parentClasses = new List<string>();
            parentClasses.Add("Lines");
            parentClasses.Add("PipeLines");
            parentClasses.Add("SignalLines");

            // Walks backwards so RemoveAt does not shift entries not yet checked. Example: [Lines,
            // PipeLines, P1, SignalLines, S1] becomes [P1, S1]. Only these three names are
            // removed, whether or not other entries have children.
            for (int i=lst.Count-1; i>=0; i--)
            {
                if(parentClasses.Contains(lst[i].Name))
                {
                    lst.RemoveAt(i);
                }
            }
        }

        return lst;
    }

    private static TreeListNode? CreateClassTreeNode(IClassDefinition clsDef, TreeList treeList, TreeListNode? parentNode)
    {
        // A null parentNode appends at root level; the single cell holds the localized display
        // name, while Tag keeps the class for every lookup.
        var z = treeList.AppendNode(new object[] { clsDef.LocalizedDisplayName }, parentNode);
        z.Tag = clsDef;
        return z;
    }
    
    /// <summary>
    /// Recursion depth follows the class hierarchy depth, and a node without a class tag stops the
    /// descent there.
    /// </summary>
    private static void ExploreNode(TreeListNode? parentNode)
    {
        IClassDefinition? classDef = parentNode?.Tag as IClassDefinition;
        if (classDef is not null)
        {
            var childClasses = classDef.GetDerivedClasses();
            foreach (var childClassDef in childClasses)
            {
                ExploreNode(CreateClassTreeNode(childClassDef, parentNode.TreeList, parentNode));
            }
        }
    }
    
    private static void GetDerivedClasses3(TreeListNode? node, List<IClassDefinition> classList)
    {
        // Tagged children are added before their own descendants, giving pre-order; untagged
        // children are skipped, but their subtrees are still walked.
        foreach (TreeListNode childNode in node!.Nodes!)
        {
            var childNodeClass = childNode.Tag as IClassDefinition;
            if (childNodeClass != null)
                classList.Add(childNodeClass);
            
            GetDerivedClasses3(childNode, classList);
        }
    }

    public static void CopyTreeStructure(TreeList? sourceTree, TreeList? destTree)
    {
        // If either tree is null, nothing is changed.
        if (sourceTree == null || destTree == null)
        {
            return;
        }

        // The destination's existing nodes are dropped first, so the copy replaces rather than
        // merges.
        destTree.Nodes.Clear();

        foreach (TreeListNode rootNode in sourceTree.Nodes)
        {
            // CopyNode already appends the node to destTree through AppendNode.
            TreeListNode? newRootNode = CopyNode(rootNode, destTree);
            CopyChildNodes(rootNode, newRootNode);
        }
    }
    
    /// <summary>
    /// Mirrors the source node's children under destNode, recursing so the whole subtree is copied.
    /// </summary>
    private static void CopyChildNodes(TreeListNode sourceNode, TreeListNode? destNode)
    {
        foreach (TreeListNode childNode in sourceNode.Nodes)
        {
            TreeListNode? newChildNode = CopyNode(childNode, destNode.TreeList, destNode);
            CopyChildNodes(childNode, newChildNode);
        }
    }
    
    // Helper method to copy a single TreeListNode
    private static TreeListNode? CopyNode(TreeListNode? sourceNode, TreeList destTree, TreeListNode? destNode = null)
    {
        if (sourceNode == null)
        {
            return null;
        }        

        // The copy's text comes from the class's localized display name, not from the source
        // node's cell, and its Tag is the same IClassDefinition instance as the source's.
        return CreateClassTreeNode(sourceNode.Tag as IClassDefinition, destTree, destNode);
    }
}

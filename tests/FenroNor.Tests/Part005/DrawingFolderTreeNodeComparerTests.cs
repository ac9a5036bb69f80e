/*
 * Checks that DrawingFolderTreeNodeComparer, used as a TreeView's node sorter, puts nodes tagged
 * with folder items before nodes tagged with drawing items and orders each group by name.
 */
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantCommonUI;
using Xunit;

namespace FenroNor.Tests.Part005
{
    public class DrawingFolderTreeNodeComparerTests
    {
        [Fact]
        public void ATreeOfTheProjectDrawingsListsFoldersBeforeDrawingsEachByName()
        {
            TreeNode Drawing(string name) => new TreeNode(name) { Tag = new DrawingFileProjectItem(null, name + ".dwg", name + ".dwg", null, null, name, name, name) };
            TreeNode Folder(string name) => new TreeNode(name) { Tag = new FolderProjectItem(null, name, name, name, null) };

            using (var tree = new TreeView())
            {
                // The nodes go in mixed and out of order, so only the comparer can produce Unit A,
                // Unit B, PID-001, PID-002.
                tree.Nodes.AddRange(new[] { Drawing("PID-002"), Folder("Unit B"), Drawing("PID-001"), Folder("Unit A") });
                tree.TreeViewNodeSorter = new DrawingFolderTreeNodeComparer();
                tree.Sort();

                Assert.Equal(new[] { "Unit A", "Unit B", "PID-001", "PID-002" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }
    }
}

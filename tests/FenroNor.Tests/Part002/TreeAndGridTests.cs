/*
 * Exercises the FenroNor tree and grid helpers on real forms and checks what each leaves behind.
 * These are the searchable class tree's save, restore and search, the copy of a class tree, a
 * column header check box, grid sizing and the progress dialog. The tree tests share one fixed
 * class tree built by ClassTree. Each test owns its form or dialog in a using block, so its
 * controls are disposed when it ends.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.DevExpressUtils;
using FenroNor.ElriTor;
using Moq;
using Xunit;

namespace FenroNor.Tests.Part002
{
    /// <summary>The searchable class tree and the grid helpers (under Xvfb).</summary>
    public class TreeAndGridTests
    {
        /// <summary>
        /// Stores the node's text under TreeNodeIdentifierKey in a dictionary Tag, so
        /// GetTreeNodeIdentifier returns the displayed name and the assertions can compare plain
        /// names.
        /// </summary>
        private static TreeListNode Add(TreeListFindControl tree, TreeListNode parent, string text)
        {
            var node = tree.AppendNode(new object[] { text }, parent);
            node.Tag = new Dictionary<string, object> { [TreeListFindControl.TreeNodeIdentifierKey] = text };
            return node;
        }

        /// <summary>
        /// Builds two roots: Equipment (Pumps with Centrifugal Pump, Tanks with Vertical Tank) and
        /// Lines (Pipe Line). It then shows the form and handles pending messages before any test
        /// queries the tree.
        /// </summary>
        private static TreeListFindControl ClassTree(Form form)
        {
            var tree = new TreeListFindControl { Dock = DockStyle.Fill };
            tree.Columns.Add(new TreeListColumn { FieldName = "Name", Caption = "Class", Visible = true });
            form.Controls.Add(tree);
            var equipment = Add(tree, null, "Equipment");
            var pumps = Add(tree, equipment, "Pumps");
            Add(tree, pumps, "Centrifugal Pump");
            Add(tree, Add(tree, equipment, "Tanks"), "Vertical Tank");
            var lines = Add(tree, null, "Lines");
            Add(tree, lines, "Pipe Line");
            form.Show();
            Application.DoEvents();
            return tree;
        }

        [Fact]
        public void TheTreeRestoresItsExpandedAndSelectedNodes()
        {
            using (var form = new Form())
            {
                var tree = ClassTree(form);
                var pumps = tree.FindNodeByFieldValue("Name", "Pumps");
                pumps.ParentNode.Expand();
                pumps.Expand();
                // Focus goes to a grandchild, so the saved expanded list must hold both ancestors.
                tree.FocusedNode = pumps.Nodes[0];

                tree.GetTreeExpandedAndSelectedNodes(out List<string> expanded, out string selected);
                // The expanded names come back parent first: Equipment, then Pumps.
                Assert.Equal(new[] { "Equipment", "Pumps" }, expanded);
                Assert.Equal("Centrifugal Pump", selected);

                tree.CollapseAll();
                // Focus moves to Lines, so the last assertion shows the restore itself put focus
                // back on Centrifugal Pump.
                tree.FocusedNode = tree.Nodes[1];
                tree.SetTreeExpandedAndSelectedNodes(expanded, selected, 0);

                Assert.True(pumps.Expanded);
                // Tanks was never listed, so the restore expands only the named nodes.
                Assert.False(tree.FindNodeByFieldValue("Name", "Tanks").Expanded);
                Assert.Equal("Centrifugal Pump", TreeListFindControl.GetTreeNodeIdentifier(tree.FocusedNode));
            }
        }

        [Fact]
        public void TheTreeRestoresItsExpandedAndSelectedNodesWithoutALevel()
        {
            using (var form = new Form())
            {
                var tree = ClassTree(form);
                var pumps = tree.FindNodeByFieldValue("Name", "Pumps");

                // The same restore without its third argument, on a tree that starts fully
                // collapsed.
                tree.SetTreeExpandedAndSelectedNodes(new List<string> { "Equipment", "Pumps" }, "Centrifugal Pump");

                Assert.True(pumps.Expanded);
                // Lines is a root left out of the list and stays collapsed.
                Assert.False(tree.FindNodeByFieldValue("Name", "Lines").Expanded);
                Assert.Equal("Centrifugal Pump", TreeListFindControl.GetTreeNodeIdentifier(tree.FocusedNode));
            }
        }

        [Fact]
        public void SearchingFocusesTheFirstMatchAndClearingEndsTheSearch()
        {
            using (var form = new Form())
            {
                var tree = ClassTree(form);
                var events = new List<string>();
                tree.SearchStarting += (s, e) => events.Add("start");
                tree.SearchFinished += (s, e) => events.Add("finish");
                tree.SearchCleared += (s, e) => events.Add("clear");

                // The lower-case "pipe" finds "Pipe Line", so the search ignores case, and the
                // first match gets the focus.
                tree.FindNow("pipe");
                Assert.Equal("Pipe Line", TreeListFindControl.GetTreeNodeIdentifier(tree.FocusedNode));
                Assert.Equal("pipe", tree.SearchText);

                tree.ClearFilter();
                Assert.Equal("", tree.SearchText);
                // The three events fire once each, in this order, over one search and its
                // clearing.
                Assert.Equal(new[] { "start", "finish", "clear" }, events);
            }
        }

        [Fact]
        public void TheClassTreeIsCopiedWithEachRootNodeOnce()
        {
            using (var form = new Form())
            {
                TreeList source = new TreeList(), copy = new TreeList();
                foreach (TreeList tree in new[] { source, copy })
                {
                    tree.Columns.Add(new TreeListColumn { FieldName = "Name", Caption = "Class", Visible = true });
                    form.Controls.Add(tree);
                }
                // Moq builds class definitions whose Name and LocalizedDisplayName both return the
                // given name; no other member is set up.
                IClassDefinition Class(string name) => Mock.Of<IClassDefinition>(c => c.Name == name && c.LocalizedDisplayName == name);
                TreeListNode equipment = source.AppendNode(new object[] { "Equipment" }, null);
                equipment.Tag = Class("Equipment");
                source.AppendNode(new object[] { "Pumps" }, equipment).Tag = Class("Pumps");
                source.AppendNode(new object[] { "Lines" }, null).Tag = Class("Lines");

                ClassTreeHandler.CopyTreeStructure(source, copy);

                // Pumps is a child, so the copy's top level holds only the two roots, each once.
                Assert.Equal(new[] { "Equipment", "Lines" }, copy.Nodes.Select(n => ((IClassDefinition)n.Tag).Name));
                // GetAllClasses walks the copy depth first, parent before children: Equipment,
                // Pumps, Lines.
                Assert.Equal(new[] { "Equipment", "Pumps", "Lines" }, ClassTreeHandler.GetAllClasses(copy).Select(c => c.Name));
            }
        }

        [Fact]
        public void TheHeaderCheckBoxOfAColumnRaisesItsChangeAndKeepsItsState()
        {
            using (var form = new Form())
            {
                var grid = new GridControl { Dock = DockStyle.Fill };
                var view = new GridView();
                grid.MainView = view;
                var linked = new GridColumn { FieldName = "Linked", Caption = "Spec link", Visible = true };
                view.Columns.Add(new GridColumn { FieldName = "Name", Visible = true });
                view.Columns.Add(linked);
                var extender = new GridViewColumnHeaderCheckBoxExtender { _DrawCheckBoxByDefault = true, View = view };
                var seen = new List<bool>();
                // The handler records each raised value and, on the second call, overrides the
                // outcome by setting e.Checked back to true.
                extender.ColumnCheckedChanged += (s, e) => { seen.Add(e.Checked); if (seen.Count == 2) e.Checked = true; };
                extender.AddColumnWithCheckBox(linked);
                form.Controls.Add(grid);
                form.Show();

                // With false as the last argument no event is raised, which is why seen starts
                // empty.
                extender.SetChecked(linked, true, false);
                Assert.True(extender.IsChecked(linked));
                extender.SetChecked(linked, false, true);
                // Trace: the first call raises false and leaves the box unchecked. The second
                // raises false again although nothing changes, and the handler turns it back to
                // checked.
                extender.SetChecked(linked, false, true);

                Assert.Equal(new[] { false, false }, seen);
                Assert.True(extender.IsChecked(linked));
            }
        }

        [Fact]
        public void TheGridIsSizedToItsColumnsAndRowsWithinTheRoomLeft()
        {
            using (var form = new Form { ClientSize = new Size(800, 600) })
            {
                var table = new DataTable();
                table.Columns.Add("Tag");
                table.Columns.Add("Description");
                for (int i = 0; i < 3; i++) table.Rows.Add("P-" + i, "Pump " + i);
                var grid = new GridControl { Location = new Point(20, 10), Size = new Size(700, 500) };
                var view = new GridView();
                grid.MainView = view;
                grid.DataSource = table;
                form.Controls.Add(grid);
                form.Show();
                Application.DoEvents();

                // The room is measured from the form's origin, so the grid at (20, 10) may use at
                // most 400 - 20 = 380 by 120 - 10 = 110 pixels, down from its 700 by 500.
                GridUtils.UpdateGridSize(new Size(400, 120), grid);

                // Both data table columns become grid columns when the data source is set.
                Assert.Equal(2, view.VisibleColumns.Count);
                Assert.True(grid.Width <= 380 && grid.Width > 0, "width " + grid.Width);
                Assert.True(grid.Height <= 110 && grid.Height > 0, "height " + grid.Height);
            }
        }

        [Fact]
        public void TheProgressDialogStepsAndReportsTheCancelRequest()
        {
            using (var dialog = new ProgressDialog("Importing", "Rows of the project", maximum: 4))
            {
                int requests = 0;
                dialog.CancelRequested += (s, e) => requests++;
                dialog.Show();
                // Cancelling is allowed only after the dialog is shown.
                dialog.AllowCancel = true;

                dialog.PerformStep();
                dialog.UpdateProgress("second row");
                // One PerformStep and one UpdateProgress together bring the value to 2, so the
                // message update also advances the bar.
                Assert.Equal(2, dialog.Value);
                Assert.Equal("second row", dialog.Message);

                // The cancel button is found by its control name, searching child controls
                // recursively.
                var cancel = dialog.Controls.Find("_cancelButton", true).OfType<DevExpress.XtraEditors.SimpleButton>().Single();
                cancel.PerformClick();
                Assert.True(dialog.PumpEventsAndCheckCancel());
                Assert.Equal(1, requests);
                // After one request the button is disabled, so a second click cannot raise
                // CancelRequested again.
                Assert.False(cancel.Enabled);
            }
        }
    }
}

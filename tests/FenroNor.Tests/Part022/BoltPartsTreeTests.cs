/*
 * Checks that, in the bolt calculation parts tree, hiding removed specs moves the focus from a
 * removed spec to the next shown one. Two more specs are committed to the catalog's Specs table.
 * Then the Project Setup dialog is driven through BoltCalculationPagesTests.Run and cancelled, and
 * the focused node text is checked once the dialog is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using Xunit;

namespace FenroNor.Tests.Part022
{
    /// <summary>
    /// The parts tree of the bolt calculation pages, on the bolt catalog of
    /// <see cref="BoltCalculationPagesTests"/> with three specs.
    /// </summary>
    [Collection("PlantApplication")]
    public class BoltPartsTreeTests
    {
        [Fact]
        public void HidingRemovedSpecsMovesTheSelectionToTheNextShownSpec()
        {
            BoltCalculationPagesTests.OpenProjectWithBoltCatalog();
            try
            {
                var dataHandler = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.DataHandler;
                foreach (string spec in new[] { "A100", "CS600" })
                {
                    BoltCalculationPagesTests.Insert(dataHandler, "Specs", "Guid", Guid.NewGuid(), "Spec", spec);
                }
                // The new rows must be committed before the dialog opens so the parts tree lists
                // them.
                Assert.True(dataHandler.Commit());
                string selected = null;

                BoltCalculationPagesTests.Run(dialog =>
                {
                    Assert.True(dialog.SelectNode("BoltCalculationParts"));
                    TreeList tree = ProjectSetupDialogTests.All(dialog).OfType<TreeList>().Single(t => t.Name == "_tlPartsTree");
                    CategoryPropertySetupColumnToolbar toolbar = ProjectSetupDialogTests.All(dialog).OfType<CategoryPropertySetupColumnToolbar>().Single(t => t.Name == "_tbPartsTree");
                    // Finds the single top-level node whose text starts with the spec name; Single
                    // fails on none or several.
                    Func<string, TreeListNode> spec = name => tree.Nodes.Cast<TreeListNode>().Single(n => n.Text.StartsWith(name));
                    // CS300 removed, shown again and selected, then the removed specs hidden
                    tree.FocusedNode = spec("CS300");
                    toolbar.DeleteBtn.PerformClick();
                    toolbar.ShowDeletedBtn.PerformClick();
                    // The removed CS300 is focused while removed specs are shown, so hiding them
                    // again must move the focus.
                    tree.FocusedNode = spec("CS300");
                    toolbar.ShowDeletedBtn.PerformClick();
                    // Read before Cancel closes the dialog.
                    selected = tree.FocusedNode?.Text;
                    ProjectSetupDialogTests.Click(dialog, "_btnCancel");
                }, new List<string>());

                Assert.StartsWith("CS600", selected);
            }
            finally
            {
                BoltCalculationPagesTests.CloseProject();
            }
        }
    }
}

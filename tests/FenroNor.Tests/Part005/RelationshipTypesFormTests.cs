/*
 * Opens the relationship types form and its owner/owned selection form over a small class tree
 * built in memory, and drives them from the callback WinFormsThread.Run gives each top form. Rows
 * reads the listed pairs, Node finds a class in a tree list, and the types collection shows what
 * the forms stored. The first test adds Pump > Nozzle through the New button; the second checks
 * that OK tracks whether the chosen owner already owns the focused owned class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ProcessPower.DataObjects;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.AcPlant.ACP;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.PlantCommonUI;
using FenroNor.Tests.Part017;
using Xunit;

namespace FenroNor.Tests.Part005
{
    /// <summary>
    /// The relationship types dialog (under Xvfb) over the class tree of a P&amp;ID database and the
    /// part's relationship types, as the data manager opens it.
    /// </summary>
    public class RelationshipTypesFormTests
    {
        /// <summary>
        /// Class tree: the base, then EngineeringItems with Equipment (Pump, Tank) and Nozzle, and
        /// NonEngineeringItems; the returned definition wraps the base table.
        /// </summary>
        private static IClassDefinition RootClass()
        {
            var db = new PnPDatabase();
            // Each table is put in db.Tables as it is made, so later calls can take it as their
            // base.
            PnPTable Add(string name, PnPTable baseTable)
            {
                var table = new PnPTable(name, baseTable, false);
                db.Tables.Add(table);
                return table;
            }
            PnPTable items = Add("EngineeringItems", db.Tables[PnPDatabase.PnPBase]);
            PnPTable equipment = Add("Equipment", items);
            Add("Pump", equipment);
            Add("Tank", equipment);
            Add("Nozzle", items);
            Add("NonEngineeringItems", db.Tables[PnPDatabase.PnPBase]);
            return new ClassDefinition(db.Tables[PnPDatabase.PnPBase]);
        }

        private static List<string> Rows(TreeList tree) =>
            tree.Nodes.Cast<TreeListNode>().Select(n => n.GetDisplayText("Owner") + " > " + n.GetDisplayText("Owned")).ToList();

        private static TreeListNode Node(TreeList tree, string name)
        {
            TreeListNode found = null;
            // Walks every node and keeps the first whose class name matches; null when none does.
            tree.NodesIterator.DoOperation(n => found = found ?? (((IClassDefinition)n.Tag).Name == name ? n : null));
            return found;
        }

        [Fact]
        public void ListsTheTypesAndAddsTheOwnerOwnedPairSelectedInTheSelectionForm()
        {
            var types = new ACPRelationshipTypes();
            types.AddRelationshipType("Tank", "Nozzle", true);
            // Accepting the starting pair means the HasChanges check at the end passes only if the
            // form's OK accepts the new pair too.
            types.AcceptChanges();
            List<string> listed = null, after = null;
            bool refusedTakenPair = false, saved = false, okBeforeOwned = true;

            WinFormsThread.Run(() =>
            {
                using (var form = new RelationshipTypesForm(types, RootClass(), "Tests"))
                {
                    form.ShowDialog();
                    saved = form.IsSaved;
                }
            }, top =>
            {
                TreeList[] trees = WinFormsThread.Find<TreeList>(top).ToArray();
                // The main form is handed over twice: first when shown, then again after the
                // selection form closes.
                if (top is RelationshipTypesForm)
                {
                    if (listed == null)
                    {
                        listed = Rows(trees[0]);
                        GroupControl group = WinFormsThread.Find<GroupControl>(top).Single();
                        // Queued so the New button runs after this callback returns and the
                        // selection form opens as a new top form.
                        top.BeginInvoke(new Action(() => group.PerformHeaderButtonClick(group.CustomHeaderButtons[0])));   // New
                    }
                    else
                    {
                        after = Rows(trees[0]);
                        WinFormsThread.Find<SimpleButton>(top).Single(b => b.Name == "_btnOk").PerformClick();
                    }
                    return;
                }

                // The owner/owned selection: Tank owns Nozzle already, so that pair can't be chosen.
                TreeList owner = trees[0], owned = trees[1];
                owner.FocusedNode = Node(owner, "Tank");
                // Read with an owner but no owned class focused; OK must be disabled.
                okBeforeOwned = WinFormsThread.Find<SimpleButton>(top).Single(b => b.Name == "_btnOk").Enabled;
                owned.FocusedNode = Node(owned, "Nozzle");
                // Focusing Nozzle under Tank must be refused, leaving no focused owned node.
                refusedTakenPair = owned.FocusedNode == null;
                owner.FocusedNode = Node(owner, "Pump");
                owned.FocusedNode = Node(owned, "Nozzle");
                // Pump > Nozzle is a free pair, so OK adds it and returns to the main form.
                WinFormsThread.Find<SimpleButton>(top).Single(b => b.Name == "_btnOk").PerformClick();
            });

            Assert.Equal(new[] { "Tank > Nozzle" }, listed);
            Assert.False(okBeforeOwned);
            Assert.True(refusedTakenPair);
            Assert.Equal(new[] { "Tank > Nozzle", "Pump > Nozzle" }, after);
            Assert.True(saved);
            Assert.True(types.IsRelationshipTypeDefined("Pump", "Nozzle"));
            Assert.False(types.HasChanges());
        }

        [Fact]
        public void TheSelectionFormRefusesOKWhenTheNewOwnerAlreadyOwnsTheFocusedOwnedClass()
        {
            var types = new ACPRelationshipTypes();
            types.AddRelationshipType("Tank", "Nozzle", true);
            bool okForFreePair = false, okForTakenPair = true;

            WinFormsThread.Run(() =>
            {
                // Opened directly with the types still holding Tank > Nozzle.
                using (var form = new RelationshipTypeOwnerOwnedSelectionForm(RootClass(), null, null, "Tests", types))
                    form.ShowDialog();
            }, top =>
            {
                TreeList[] trees = WinFormsThread.Find<TreeList>(top).ToArray();
                SimpleButton ok = WinFormsThread.Find<SimpleButton>(top).Single(b => b.Name == "_btnOk");
                trees[0].FocusedNode = Node(trees[0], "Pump");
                trees[1].FocusedNode = Node(trees[1], "Nozzle");
                okForFreePair = ok.Enabled;
                // Changing the owner after the owned class is chosen re-checks the pair, so Tank >
                // Nozzle disables OK.
                trees[0].FocusedNode = Node(trees[0], "Tank");   // Tank owns Nozzle already
                okForTakenPair = ok.Enabled;
                top.Close();
            });

            Assert.True(okForFreePair);
            Assert.False(okForTakenPair);
        }
    }
}

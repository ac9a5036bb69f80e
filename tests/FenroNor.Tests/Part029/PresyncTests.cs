/*
 * Checks the presync stage. Three test categories derived from SyncCategoryBase each do something
 * different in PreSyncInternal: one records a changed field and a backup file, one records a
 * warning-only field, and one throws. Their PresyncResultItems are arranged under two headings
 * inside a ProjectPresyncResult. Assertions then follow how changes, warnings and errors roll up
 * from children to headings and to the whole result, check that presync ran once per category, and
 * check what Synchronize returns for failed, unchanged and changed categories. Last, a
 * ProjectPresyncResult built from an error message is checked.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantSyncCommon;
using Xunit;

namespace FenroNor.Tests.Part029
{
    /// <summary>Presync: each category compares source and target once, and the results group per category under their headings.</summary>
    public class PresyncTests
    {
        /// <summary>
        /// PresyncRuns lets the test see whether presync was repeated. SynchronizeInternal does
        /// nothing, so the Success result further down comes from the base class alone.
        /// </summary>
        private abstract class Category : SyncCategoryBase
        {
            public int PresyncRuns;
            protected Category(ISyncInfo info) : base(info) { }
            public override bool IsHierarchical => false;
            protected override void SynchronizeInternal() { }
        }

        private sealed class ReportsCategory : Category
        {
            public ReportsCategory(ISyncInfo info) : base(info) { }
            public override string DisplayName => "Reports";
            protected override void PreSyncInternal()
            {
                PresyncRuns++;
                var report = new SyncItem("Pipe list");
                // The old and new values differ, which is what makes this item count as a change.
                report.AddField("Template", "old.dwt", "new.dwt");
                _items.Add(report);
                // The recorded path is read back later through GetFilesToBackup.
                AddFileToBackup("Reports/PipeList.xml");
            }
        }

        private sealed class ViewsCategory : Category
        {
            public ViewsCategory(ISyncInfo info) : base(info) { }
            public override string DisplayName => "Views";
            protected override void PreSyncInternal()
            {
                PresyncRuns++;
                var view = new SyncItem("Lines");
                // The new value is null and a warning text is given; the test expects this item to
                // count as a warning and not as a change.
                view.AddNotModifiedWarningField("Filter", "Size > 4", null, "Filter uses a removed property");
                _items.Add(view);
            }
        }

        private sealed class LayersCategory : Category
        {
            public LayersCategory(ISyncInfo info) : base(info) { }
            public override string DisplayName => "Layers";
            protected override void PreSyncInternal()
            {
                PresyncRuns++;
                // The counter rises before the throw. The exception's message later appears as the
                // result item's ErrorDescription.
                throw new InvalidOperationException("Target project is checked out");
            }
        }

        [Fact]
        public void ResultsGroupPerCategory()
        {
            var categories = new CategoriesCollection
            {
                new ReportsCategory(new OptionsSyncInfo { AddMissingItems = true }),
                new ViewsCategory(new OptionsSyncInfo()),
                new LayersCategory(new SimpleSyncInfo { Synchronize = true }),
            };
            // A second category of a type already present is rejected with ArgumentException,
            // which matches the collection being indexed by type below.
            Assert.Throws<ArgumentException>(() => categories.Add(new ViewsCategory(new OptionsSyncInfo())));
            foreach (SyncCategoryBase category in categories)
                category.Presync();

            // Headings pass a null category, so their state comes only from their children.
            var general = new PresyncResultItem("General settings", null);
            general.AddChild(new PresyncResultItem("Reports", categories[typeof(ReportsCategory)]));
            general.AddChild(new PresyncResultItem("Views", categories[typeof(ViewsCategory)]));
            var drawing = new PresyncResultItem("Drawing settings", null);
            var layers = new PresyncResultItem("Layers", categories[typeof(LayersCategory)]);
            drawing.AddChild(layers);
            var result = new ProjectPresyncResult("/src/Project.xml", "/plants/P1/Project.xml", new List<PresyncResultItem> { general, drawing });

            Assert.True(general.Children[0].HasChanges);
            Assert.False(general.Children[1].HasChanges);
            Assert.True(general.Children[1].HasWarnings);
            // General reports a change because its Reports child does, and a warning because its
            // Views child does.
            Assert.True(general.HasChanges);
            Assert.True(general.HasWarnings);
            Assert.False(drawing.HasChanges);
            // Drawing holds an item in error but is not in error itself, and the whole result is
            // not either; error state does not roll up the way changes and warnings do.
            Assert.False(drawing.IsErrorState);
            Assert.True(layers.IsErrorState);
            Assert.Equal("Target project is checked out", layers.ErrorDescription);
            Assert.True(result.HasChanges);
            Assert.True(result.HasWarnings);
            Assert.False(result.IsErrorState);
            Assert.Equal("/plants/P1", result.TargetProjectPath.Replace('\\', '/'));
            Assert.Equal(new[] { "Reports/PipeList.xml" }, categories[typeof(ReportsCategory)].GetFilesToBackup());

            // presync runs once; a failed category is not synchronized, one without changes has nothing to sync
            Assert.Single(categories[typeof(ReportsCategory)].SyncItems);
            // After the loop and all the later queries, the single item and the count of 1 show
            // that each category presynced exactly once.
            Assert.Equal(1, ((Category)categories[typeof(ReportsCategory)]).PresyncRuns);
            // A category whose presync threw returns null. One with only warnings returns
            // NothingToSync, and one with a real change returns Success.
            Assert.Null(categories[typeof(LayersCategory)].Synchronize());
            Assert.Equal(SyncResultType.NothingToSync, categories[typeof(ViewsCategory)].Synchronize().ResultType);
            Assert.Equal(SyncResultType.Success, categories[typeof(ReportsCategory)].Synchronize().ResultType);

            // This two-argument constructor takes the target path and an error message and yields
            // no items.
            var failed = new ProjectPresyncResult("/plants/P2/Project.xml", "Project is locked");
            Assert.True(failed.IsErrorState);
            Assert.False(failed.HasChanges);
            Assert.Empty(failed.PresyncResultItems);
        }
    }
}

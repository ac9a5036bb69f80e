/*
 * Tests the cache of pending P&ID edits against a mocked project whose PnId database holds only
 * object 42 and whose piping database is empty. ChangeOfTag builds caches in memory. Save writes
 * each one through a handler over its owner's file, and fresh handlers over one or more users'
 * files read them back. Other tests call the lock-file and orphan helpers, or a cache's change
 * list, directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using FenroNor.DataCacheLibrary;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Moq;
using Xunit;

namespace FenroNor.Tests.Part030
{
    /// <summary>
    /// Pending edits of the P&amp;ID part, kept in one cache file per user as the data manager opens
    /// them: object 42 ("g-42") on one drawing, its Tag changed from P-1.
    /// </summary>
    public class DataCacheTests
    {
        private const string Drawing = "0f8fad5b-d9cb-469f-a165-70867728950e";
        private static readonly string Me = LockingInfo.Current.User;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty project
        /// folder and cache files.
        /// </summary>
        private readonly string _dir = TestPaths.NewTempDir("dc_");
        private readonly IPlantProject_ _project;
        /// <summary>
        /// Reports a non-collaboration project, which the handlers are given with the project.
        /// </summary>
        private readonly ICollaborationUtils _local = Mock.Of<ICollaborationUtils>(c => !c.IsCollaborationProject());

        public DataCacheTests()
        {
            var objects = new List<PlantObjectId> { new PlantObjectId(42, "g-42", PlantObjectType.Placed) };
            // DefaultValue.Mock makes chained members such as PnIdProjectPart.Database return
            // mocks, so only the values these tests need are set up.
            var project = new Mock<IPlantProject_> { DefaultValue = DefaultValue.Mock };
            project.Setup(p => p.ProjectFolder).Returns(_dir);
            // Guids follow the id: 42 gives "g-42", the guid of the one object listed for the PnId
            // part.
            project.Setup(p => p.GetObjectGuid(It.IsAny<int>())).Returns((int id) => "g-" + id);
            project.Setup(p => p.GetDataType(It.IsAny<int>(), It.IsAny<string>(), It.IsAny<bool>())).Returns(typeof(string));
            project.Setup(p => p.PnIdProjectPart.Database.GetObjectsOfClassType("PnPBase")).Returns(objects);
            project.Setup(p => p.PipingProjectPart.Database.GetObjectsOfClassType("PnPBase")).Returns(new List<PlantObjectId>());
            _project = project.Object;
        }

        /// <summary>
        /// One cache file per user in the project folder: alice gives PDMDataCache_alice.dcf.
        /// </summary>
        private string CacheFile(string user) => Path.Combine(_dir, $"PDMDataCache_{user}.dcf");

        private MultipleDataCacheHandler Handler(params string[] users)
        {
            // One processor per named user's file, in the given order, so tests can choose which
            // files a handler covers and in what order.
            var processors = new List<IADBProcessor>();
            foreach (string user in users)
                processors.Add(ADBProcessor.GetProcessor(CacheFile(user), null, null));
            return new MultipleDataCacheHandler(processors, _project, _local, null);
        }

        private static DataCache ChangeOfTag(string user, string newTag, DateTime? at)
        {
            var cache = new DataCache { User = LockingInfo.WithUser(user) };
            // A single Tag edit of object 42 from P-1 to newTag on the one drawing, made by the
            // same user who owns the cache.
            cache.PIDPartChanges.AddChange(42, new StringCollection { Drawing }, "Tag", "P-1", newTag,
                ChangeSource.User, at, LockingInfo.WithUser(user));
            return cache;
        }

        private void Save(DataCache cache)
        {
            var handler = Handler(cache.User.User);
            handler.Save(cache, false);
            // Closing ends this handler's use of the file before the test opens another handler on
            // it.
            handler.Close();
        }

        [Fact]
        public void ARecordedChangeIsSavedToTheCacheFileAndLoadedByAnotherHandler()
        {
            DataCache cache = ChangeOfTag(Me, "P-2", null);
            Assert.True(cache.HasUnsavedChanges);

            Save(cache);
            DataCache loaded = Handler(Me).Load(Me);

            PropertyDataChange change = loaded.PIDPartChanges.GetChange(42, "Tag");
            Assert.Equal("P-2", change.PDMNewValue);
            Assert.Equal("P-1", change.PDMOldValue);
            Assert.Equal(Me, change.User.User);
            Assert.Equal(Drawing, Assert.Single(loaded.PIDPartChanges.GetChange(42).Drawings));
            Assert.False(loaded.P3DPartChanges.HasChanges);
        }

        [Fact]
        public void ChangesOfSeveralUsersMergeInTimestampOrder()
        {
            Save(ChangeOfTag("alice", "P-alice", new DateTime(2026, 1, 5, 10, 0, 0)));
            Save(ChangeOfTag("bob", "P-bob", new DateTime(2026, 1, 5, 11, 0, 0)));

            // Both processor orders must agree: bob's 11:00 edit is later than alice's 10:00 one,
            // so it is current and alice's is its single earlier entry.
            foreach (var order in new[] { new[] { "alice", "bob" }, new[] { "bob", "alice" } })
            {
                PropertyDataChange change = Handler(order).Load().PIDPartChanges.GetChange(42, "Tag");

                Assert.Equal("P-bob", change.PDMNewValue);
                Assert.Equal("bob", change.User.User);
                Assert.Equal("P-alice", Assert.Single(change.PrevData).PDMNewValue);
            }
        }

        [Fact]
        public void AQueuedDeletionReachesTheCacheOfAUserWithAnApostrophe()
        {
            Save(ChangeOfTag("o'neill", "P-2", null));
            var handler = Handler("o'neill");

            // The name is given as O'Neill while the file uses o'neill, so the deletion must reach
            // the file despite the apostrophe and the different case.
            handler.MarkForDeletion(DataCacheHandlerBase.ProjectPart.PnId, 42, "Tag", "O'Neill");
            handler.CommitDeletions();
            handler.Close();

            Assert.False(Handler("o'neill").Load().PIDPartChanges.IsChanged(42));
        }

        [Fact]
        public void SavingForAUserWithoutACacheFileFails()
        {
            var handler = Handler("alice");

            // The handler covers only alice's file, so bob's cache has no file to go to.
            Assert.Throws<DataCacheException>(() => handler.Save(ChangeOfTag("bob", "P-2", null), false));
        }

        [Fact]
        public void AnotherUsersLockIsDetectedAndOwnStaleLockIsFreed()
        {
            string cacheFile = CacheFile(Me);
            File.WriteAllText(cacheFile, "");
            string lockFile = DataCacheLock.GetLockFilePath(cacheFile);

            DataCacheLock.CreateLockFile(cacheFile);
            // A lock made by the current user does not count as in use for that user.
            Assert.False(DataCacheLock.IsDataCacheInUse(lockFile, false));
            Assert.Equal(Me, DataCacheLock.GetLockFileOwner(lockFile));

            // Lock files hold owner|application|number, and a lock owned by another user marks the
            // cache as in use.
            File.WriteAllText(lockFile, "colleague|acad|999999");
            Assert.True(DataCacheLock.IsDataCacheInUse(lockFile, false));
            Assert.Equal("colleague", DataCacheLock.GetLockFileOwner(lockFile));

            // The same content under the current user's name is taken as that user's own stale
            // lock: reported free, and its file removed.
            File.WriteAllText(lockFile, Me + "|acad|999999");
            Assert.False(DataCacheLock.IsDataCacheInUse(lockFile, false));
            Assert.False(File.Exists(lockFile));
            Assert.True(DataCacheLock.IsDataCacheInUse(lockFile, true));
        }

        [Fact]
        public void CachesOfUsersNoLongerInTheProjectAreOrphans()
        {
            foreach (string user in new[] { Me, "alice", "gone" })
                File.WriteAllText(CacheFile(user), "");
            var misc = Mock.Of<IMiscUtils>(m => m.ExistsInMisc(CacheFile("alice")));

            // The current user's cache is read although Misc does not list it; gone's, neither
            // listed nor the current user's, is an orphan.
            string[] toRead = OrphanDataCaches.Split(_dir, misc, out string[] orphans);

            var expected = new[] { CacheFile("alice"), CacheFile(Me) };
            Array.Sort(expected);
            Array.Sort(toRead);
            Assert.Equal(expected, toRead);
            Assert.Equal(new[] { CacheFile("gone") }, orphans);
            // With no Misc utilities all three files are read and none is an orphan.
            Assert.Equal(3, OrphanDataCaches.Split(_dir, null, out orphans).Length);
            Assert.Empty(orphans);
        }

        [Fact]
        public void StatusTellsWhetherTheDatabaseHoldsTheEdit()
        {
            var changes = ChangeOfTag(Me, "P-2", null).PIDPartChanges;
            Assert.Equal(ChangeStatus.Yellow, changes.GetPropertyChangeStatus(42, "Tag"));

            changes.GetChange(42).SetPropertyCurrentDbValue("Tag", "P-2", AcquisitionMode.Unknown);
            // The database now holds the edited value, P-2, so the status is Green; before any
            // database value was set it was Yellow.
            Assert.Equal(ChangeStatus.Green, changes.GetPropertyChangeStatus(42, "Tag"));

            changes.GetChange(42).SetPropertyCurrentDbValue("Tag", "P-9", AcquisitionMode.Unknown);
            // A database value matching neither side, P-9, gives Red.
            Assert.Equal(ChangeStatus.Red, changes.GetPropertyChangeStatus(42, "Tag"));

            // An edit made by another user is reported as Other.
            Assert.Equal(ChangeStatus.Other, ChangeOfTag("colleague", "P-3", null).PIDPartChanges.GetPropertyChangeStatus(42, "Tag"));
        }

        [Fact]
        public void AnEditBackToTheDatabaseValueDropsTheChange()
        {
            var changes = ChangeOfTag(Me, "P-2", null).PIDPartChanges;

            // Setting the Tag back to its old value P-1 removes the change, and the removal itself
            // still counts as unsaved.
            changes.AddChange(42, new StringCollection { Drawing }, "Tag", "P-1", "P-1", ChangeSource.User, null);

            Assert.False(changes.IsChanged(42));
            Assert.True(changes.HasUnsavedChanges);
        }

        [Fact]
        public void AnEditBackToTheDatabaseValueBringsBackAColleaguesChange()
        {
            var changes = ChangeOfTag("colleague", "P-3", null).PIDPartChanges;
            changes.AddChange(42, new StringCollection { Drawing }, "Tag", "P-1", "P-2", ChangeSource.User, null);

            // Going back to P-1 drops the current user's P-2 edit, and the colleague's P-3 edit
            // becomes current again.
            changes.AddChange(42, new StringCollection { Drawing }, "Tag", "P-1", "P-1", ChangeSource.User, null);

            PropertyDataChange change = changes.GetChange(42, "Tag");
            Assert.Equal("colleague", change.User.User);
            Assert.Equal("P-3", change.PDMNewValue);
        }
    }
}

/*
 * Tests build TagManager with a TagPartValueProvider on a mocked database that gives every object
 * one Pump format and a registry holding only Pump1 as A1-101. Pump values are seeded in the
 * shared double. Each test edits a property through SetNewData, lets the raised event reach the
 * tag manager, then checks the Tag value, its recorded source and the tag registry.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FenroNor.DataCacheLibrary;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantDataManagerCommon;
using Moq;
using Xunit;

namespace FenroNor.Tests.Part051
{
    /// <summary>
    /// The tag manager with the changes manager and the tag part values as the data manager joins
    /// them: pumps tagged "#(TargetObject.Area)-#(TargetObject.Number)", pump 1 saved as A1-101.
    /// </summary>
    public class TagManagerTests
    {
        private static readonly PlantObjectId Pump1 = new PlantObjectId(1, "g-1", PlantObjectType.Placed, "Pump");
        private static readonly PlantObjectId Pump2 = new PlantObjectId(2, "g-2", PlantObjectType.Placed, "Pump");

        private readonly ChangesManagerDouble _changes = new ChangesManagerDouble();
        private readonly TagManager _tagManager;

        public TagManagerTests()
        {
            // Only Area and Number appear in the format. For example, Area A1 with Number 103
            // gives A1-103.
            var format = new TagFormat("Pump", "#(TargetObject.Area)-#(TargetObject.Number)");
            var db = new Mock<IDatabase_>();
            db.Setup(d => d.GetAllTagFormatsInUse()).Returns(new List<TagFormat> { format });
            db.Setup(d => d.GetObjectTagFormat(It.IsAny<PlantObjectId>())).Returns(format);
            // Pump2's A1-102 is not in this registry, even though it is stored in the double.
            db.Setup(d => d.GetPlacedObjectsRegistryTags()).Returns(new Dictionary<string, PlantObjectId> { { "A1-101", Pump1 } });
            db.Setup(d => d.GetObjectClassName(It.IsAny<PlantObjectId>())).Returns("Pump");
            db.Setup(d => d.IsClassTagColumnEnlisted("Pump")).Returns(true);
            // No object has relationships, so tag parts come only from each pump's own values.
            db.Setup(d => d.GetRelationships(It.IsAny<PlantObjectId>(), It.IsAny<RelationshipRole>(), false))
                .Returns(new ReadOnlyCollection<Relationship>(new List<Relationship>()));
            var part = new Mock<IProjectPart_>();
            part.Setup(p => p.Database).Returns(db.Object);

            _changes.Store(Pump1, "Area", "A1");
            _changes.Store(Pump1, "Number", "101");
            _changes.Store(Pump1, "Tag", "A1-101");
            _changes.Store(Pump2, "Area", "A1");
            _changes.Store(Pump2, "Number", "102");
            _changes.Store(Pump2, "Tag", "A1-102");
            // The provider shares the changes manager with the tag manager, so it reads the values
            // the tests edit.
            _tagManager = new TagManager(part.Object, _changes.Object, new TagPartValueProvider(part.Object, _changes.Object));
        }

        [Fact]
        public void EditOfATagPropertyRebuildsTheTagAndRegistersIt()
        {
            // Number goes from 102 to 103, so the rebuilt tag is A1-103 with source Tag and
            // Pump2's Number among its source pairs.
            _changes.Object.SetNewData(Pump2, "Number", "103", ChangeSource.User, null);

            Assert.Equal("A1-103", _changes.Get(Pump2, "Tag"));
            var (source, from) = _changes.Sources[(2, "Tag")];
            Assert.Equal(ChangeSource.Tag, source);
            Assert.Contains(from, p => p.ObjectId == Pump2 && p.PropertyName == "Number");
            Assert.Equal("A1-103", _tagManager.ObjectsTagRegistry.GetTagByObjId(Pump2));
            // A1-103 is not unique for Pump1 because Pump2 now holds it, but it is unique for
            // Pump2 itself.
            Assert.False(_tagManager.IsTagUnique(Pump1, "A1-103"));
            Assert.True(_tagManager.IsTagUnique(Pump2, "A1-103"));
        }

        [Fact]
        public void ATagThatAnotherObjectHoldsIsMadeIncomplete()
        {
            // Number 101 would make A1-101, which Pump1 already holds, so the tests expect a
            // trailing "?" and no registry conflict.
            _changes.Object.SetNewData(Pump2, "Number", "101", ChangeSource.User, null);

            Assert.Equal("A1-101?", _changes.Get(Pump2, "Tag"));
            Assert.False(_tagManager.ObjectsTagRegistry.HasTagConflicts());
        }

        [Fact]
        public void AnEditOfAPropertyOutsideTheFormatLeavesTheTag()
        {
            // Description is not in the format, so there is no Tag write and no Sources entry for
            // (2, "Tag").
            _changes.Object.SetNewData(Pump2, "Description", "spare", ChangeSource.User, null);

            Assert.Equal("A1-102", _changes.Get(Pump2, "Tag"));
            Assert.False(_changes.Sources.ContainsKey((2, "Tag")));
        }
    }
}

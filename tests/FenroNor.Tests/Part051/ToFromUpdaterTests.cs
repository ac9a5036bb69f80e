/*
 * Checks that the updater fills a line's From and To with the Tag values of the assets its
 * relationships name, and that a later tag change on the start asset reaches each line starting
 * there. The constructor builds a mocked database that reads class names back from the ids, treats
 * SLINE as a Lines class with From and To, and returns the line's two end relationships and the
 * pump's two line relationships. Tags P-1 and T-1 are stored in the change double before the
 * updater is built over the database and the double.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FenroNor.DataCacheLibrary;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerCommon;
using Moq;
using Xunit;

namespace FenroNor.Tests.Part051
{
    /// <summary>A line segment runs from pump P-1 to tank T-1; a second line starts at the pump too.</summary>
    public class ToFromUpdaterTests
    {
        /// <summary>
        /// The last argument of each id is its class name, and the GetObjectClassName mock returns
        /// it, so both Line and Line2 count as SLINE.
        /// </summary>
        private static readonly PlantObjectId Line = new PlantObjectId(20, "g-20", PlantObjectType.Placed, "SLINE");
        private static readonly PlantObjectId Pump = new PlantObjectId(21, "g-21", PlantObjectType.Placed, "Pump");
        private static readonly PlantObjectId Tank = new PlantObjectId(22, "g-22", PlantObjectType.Placed, "Tank");
        private static readonly PlantObjectId Line2 = new PlantObjectId(23, "g-23", PlantObjectType.Placed, "SLINE");

        private readonly ChangesManagerDouble _changes = new ChangesManagerDouble();
        private readonly ToFromUpdater _updater;

        public ToFromUpdaterTests()
        {
            var start = new Relationship(Line, Pump, "LineStartAsset", "Line", "Asset", false);
            var end = new Relationship(Line, Tank, "LineEndAsset", "Line", "Asset", false);
            var db = new Mock<IDatabase_>();
            db.Setup(d => d.GetObjectClassName(It.IsAny<PlantObjectId>())).Returns((PlantObjectId id) => id.ClassName);
            db.Setup(d => d.AreClassesRelated("Lines", "SLINE")).Returns(true);
            // It.IsIn limits the property check to From and To on SLINE; any other class and
            // property pair gets Moq's default of false.
            db.Setup(d => d.IsClassPropertyDefined("SLINE", It.IsIn("From", "To"))).Returns(true);
            db.Setup(d => d.IsClassPropertyDefined(It.IsIn("Pump", "Tank"), "Tag")).Returns(true);
            // The line's relationships come back for any role, but the pump's only for
            // RelationshipRole.Any.
            db.Setup(d => d.GetRelationships(Line, It.IsAny<RelationshipRole>(), false))
                .Returns(new ReadOnlyCollection<Relationship>(new List<Relationship> { start, end }));
            db.Setup(d => d.GetRelationships(Pump, RelationshipRole.Any, false))
                .Returns(new ReadOnlyCollection<Relationship>(new List<Relationship> { new Relationship(Pump, Line, "LineStartAsset", "Asset", "Line", false), new Relationship(Pump, Line2, "LineStartAsset", "Asset", "Line", false) }));

            _changes.Store(Pump, "Tag", "P-1");
            _changes.Store(Tank, "Tag", "T-1");
            _updater = new ToFromUpdater(db.Object, _changes.Object);
        }

        [Fact]
        public void FromAndToOfALineAreTheTagsOfItsEndAssets()
        {
            _updater.UpdateObjectToFromProperties(Line);

            Assert.Equal("P-1", _changes.Get(Line, "From"));
            Assert.Equal("T-1", _changes.Get(Line, "To"));
            // The source recorded under object id 20 and From must hold exactly one object, the
            // pump whose tag supplied the value.
            Assert.Equal(Pump, Assert.Single(_changes.Sources[(20, "From")].Item2).ObjectId);
        }

        [Fact]
        public void ANewTagOfTheStartAssetFollowsIntoFrom()
        {
            // Only the pump's tag changes, as a user change; the updater must carry it into From
            // of both lines the pump starts.
            _changes.Object.SetNewData(Pump, "Tag", "P-2", ChangeSource.User, null);

            Assert.Equal("P-2", _changes.Get(Line, "From"));
            Assert.Equal("P-2", _changes.Get(Line2, "From"));
            // xUnit builds a fresh instance for each test and this one never calls
            // UpdateObjectToFromProperties, so To stays unset: a start-asset change must not write
            // it.
            Assert.Null(_changes.Get(Line, "To"));
        }
    }
}

/*
 * Tests drive AcquisitionManager against a mocked database and a ChangesManagerDouble. The
 * constructor builds one rule and one trigger, relates Valve to Pipe1 and seeds Pipe1's Size as
 * 4". Each test then either calls the manager directly or edits through the double's SetNewData,
 * whose raised DataChangesEvent is what lets the manager react. Relationships live in a list that
 * the GetRelationships setup filters on each call, so a test can relate more pipes after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FenroNor.DataCacheLibrary;
using FenroNor.ElriTor;
using FenroNor.ElriTor.RuleOperator;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolsCommon;
using Moq;
using Xunit;

namespace FenroNor.Tests.Part051
{
    /// <summary>
    /// A valve acquires its Size from any related pipe (rule "ValveSize"), and a trigger on the
    /// pipes' Size updates the related valves.
    /// </summary>
    public class AcquisitionManagerTests
    {
        /// <summary>
        /// The row ids 10, 11 and 12 are the keys the double stores values under, which is why
        /// assertions read entries such as Sources[(10, "Size")] for the valve.
        /// </summary>
        private static readonly PlantObjectId Valve = new PlantObjectId(10, "g-10", PlantObjectType.Placed, "Valve");
        private static readonly PlantObjectId Pipe1 = new PlantObjectId(11, "g-11", PlantObjectType.Placed, "Pipe");
        private static readonly PlantObjectId Pipe2 = new PlantObjectId(12, "g-12", PlantObjectType.Placed, "Pipe");

        private readonly ChangesManagerDouble _changes = new ChangesManagerDouble();
        private readonly List<Relationship> _relationships = new List<Relationship>();
        private readonly AcquisitionManager _manager;

        public AcquisitionManagerTests()
        {
            var rule = new Mock<IAcquisitionRule>();
            rule.Setup(r => r.Name).Returns("ValveSize");
            rule.Setup(r => r.ClassName).Returns("Valve");
            rule.Setup(r => r.ColumnName).Returns("Size");
            // The rule's operator names the Pipe table and its Size column. The tests expect one
            // agreed value to be copied and disagreeing values to give DBNull.
            rule.Setup(r => r.Operator).Returns(new AnyRelatedTableColumnOperator("Pipe", "Size"));
            var trigger = new Mock<ITrigger>();
            trigger.Setup(t => t.RuleName).Returns("ValveSize");
            trigger.Setup(t => t.TableName).Returns("Pipe");
            trigger.Setup(t => t.Action).Returns(TriggerAction.Update);
            trigger.Setup(t => t.Target).Returns(TriggerTarget.Related);

            var db = new Mock<IDatabase_>();
            db.Setup(d => d.ProjectRules).Returns(new ProjectPartRules(new List<IAcquisitionRule> { rule.Object }, new List<ITrigger> { trigger.Object }));
            // Class questions are answered from the ClassName carried inside each id, so no class
            // table is needed.
            db.Setup(d => d.GetObjectClassName(It.IsAny<PlantObjectId>())).Returns((PlantObjectId id) => id.ClassName);
            db.Setup(d => d.IsObjectOfClassType(It.IsAny<PlantObjectId>(), It.IsAny<string>()))
                .Returns((PlantObjectId id, string cls) => id.ClassName == cls);
            // Classes count as related only when their names are equal, so a Pipe object matches
            // only the class name "Pipe".
            db.Setup(d => d.AreClassesRelated(It.IsAny<string>(), It.IsAny<string>())).Returns((string b, string c) => b == c);
            IAcquisitionRule acqRule = rule.Object;
            // Moq hands back the local acqRule through the out parameter. This setup matches only
            // the exact pair "Valve" and "Size".
            db.Setup(d => d.IsAcquisitionProperty("Valve", "Size", out acqRule)).Returns(true);
            // The setup matches only role Any with sorting off. The lambda reads _relationships at
            // call time, so relationships added later by a test are seen.
            db.Setup(d => d.GetRelationships(It.IsAny<PlantObjectId>(), RelationshipRole.Any, false))
                .Returns((PlantObjectId id, RelationshipRole role, bool sort) => new ReadOnlyCollection<Relationship>(
                    _relationships.FindAll(r => r.MainPlantObjectId == id)));
            var part = new Mock<IProjectPart_>();
            part.Setup(p => p.Database).Returns(db.Object);

            Relate(Valve, Pipe1);
            _changes.Store(Pipe1, "Size", "4\"");
            // The manager is created only after the relationship and Pipe1's value exist, so the
            // first lookup already finds 4".
            _manager = new AcquisitionManager(part.Object, _changes.Object);
        }

        private void Relate(PlantObjectId a, PlantObjectId b)
        {
            // Each link is stored once per direction, so a lookup from either object as main
            // object finds the other.
            _relationships.Add(new Relationship(a, b, "PipeInlineAsset", "Asset", "Pipe", false));
            _relationships.Add(new Relationship(b, a, "PipeInlineAsset", "Pipe", "Asset", false));
        }

        [Fact]
        public void ValueIsAcquiredFromTheRelatedObjectByTheRule()
        {
            // The valve has no mode set, so the double reports Acquire and the value is taken from
            // Pipe1.
            _manager.UpdateAcquisitionProperty(Valve, "Size", false);

            Assert.Equal("4\"", _changes.Get(Valve, "Size"));
            // Sources keeps only the last write, and "from" holds the object-property pairs the
            // value was derived from; here that is Pipe1 alone.
            var (source, from) = _changes.Sources[(10, "Size")];
            Assert.Equal(ChangeSource.AcquisitionRule, source);
            Assert.Equal(Pipe1, Assert.Single(from).ObjectId);
        }

        [Fact]
        public void AnEditOfTheSourceTriggersTheAcquiringObject()
        {
            // The user edit changes Pipe1 from 4" to 6", so the double raises an edit proposal.
            // The valve follows only if the manager handles that event and writes back.
            _changes.Object.SetNewData(Pipe1, "Size", "6\"", ChangeSource.User, null);

            Assert.Equal("6\"", _changes.Get(Valve, "Size"));
        }

        [Fact]
        public void RelatedObjectsThatDisagreeGiveNoValue()
        {
            // Pipe2 is now related with 2" against Pipe1's 4", so the two sources disagree.
            Relate(Valve, Pipe2);
            _changes.Store(Pipe2, "Size", "2\"");

            object value = _manager.GetAcquisitionValue(Valve, "Size", out var sources);

            // Disagreement yields DBNull rather than either value, yet both pipes are still
            // reported as sources.
            Assert.Equal(DBNull.Value, value);
            Assert.Equal(2, sources.Count);
        }

        [Fact]
        public void AnOverriddenValueIsKeptUnlessTheModeIsIgnored()
        {
            // The stored 8" under Override mode is kept when the ignore flag is false. With true
            // the rule recomputes 4" from Pipe1.
            _changes.Store(Valve, "Size", "8\"");
            _changes.SetMode(Valve, "Size", AcquisitionMode.Override);

            _manager.UpdateAcquisitionProperty(Valve, "Size", false);
            Assert.Equal("8\"", _changes.Get(Valve, "Size"));

            _manager.UpdateAcquisitionProperty(Valve, "Size", true);
            Assert.Equal("4\"", _changes.Get(Valve, "Size"));
        }
    }
}

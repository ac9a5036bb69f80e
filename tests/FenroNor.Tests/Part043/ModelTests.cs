/*
 * Checks the shared model helpers, each test on inputs it builds in memory: patterns, object ids,
 * value lists, acquisition rules, and a CategorizedProperties subclass that keeps its values in a
 * dictionary. Database and accessor inputs come from Fake<T>, whose On calls answer a named method
 * from a lambda over that call's argument array. Expected results are worked by hand in the
 * asserts, and the tests share no state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.RuleOperator;
using Xunit;

namespace FenroNor.Tests.Part043
{
    /// <summary>The common model's helpers: wildcards, object names, picklist order, acquisition rules, categorized properties.</summary>
    public class ModelTests
    {
        [Fact]
        public void WildcardMatchesAsItsPatternSays()
        {
            // A trailing * matches any run of characters, and the match starts at the beginning of
            // the text, so "P-101" matches while "XP-101", with its leading X, does not.
            var pumps = new Wildcard("P-1*");
            Assert.Matches(pumps, "P-101");
            Assert.DoesNotMatch(pumps, "XP-101");
            // ? matches exactly one character, so "abbc.d", with two between a and c, fails; the
            // dot is literal, so "abcxd" fails where a regex dot would have matched.
            var single = new Wildcard("a?c.d");
            Assert.Matches(single, "abc.d");
            Assert.DoesNotMatch(single, "abbc.d");
            Assert.DoesNotMatch(single, "abcxd");
        }

        [Fact]
        public void ObjectNamesComeFromTagClassAndRowId()
        {
            var id = new PlantObjectId(42, PlantObjectType.Placed);
            // Every id gets the class name CentrifugalPump, and only that class has a localized
            // display name, "Pump"; other names give null.
            var db = new Fake<IDatabase_>()
                .On("GetObjectClassName", a => "CentrifugalPump")
                .On("GetLocalizedClassDisplayName", a => (string)a[0] == "CentrifugalPump" ? "Pump" : null).Object;

            // With no database, the name is the tag and the row id in brackets.
            Assert.Equal("P-101 [42]", PlantObjectNameGenerator.GenerateName(id, null, "P-101"));
            Assert.Equal("Pump [42]", PlantObjectNameGenerator.GenerateName(id, db, (string)null));
            // The extra true argument puts the class display name before the tag: "Pump P-101
            // [42]".
            Assert.Equal("Pump P-101 [42]", PlantObjectNameGenerator.GenerateName(id, db, "P-101", true));
            // The accessor answers only for the property named "Tag", its second argument, so this
            // overload takes the tag from the object's data.
            var tagOnly = new Fake<IObjectDataAccessor>().On("GetObjectProperty", a => (string)a[1] == "Tag" ? "V-7" : null).Object;
            Assert.Equal("V-7 [42]", PlantObjectNameGenerator.GenerateName(id, db, tagOnly));
            // With a database that has no handlers and an empty tag, only the bracketed row id is
            // left.
            Assert.Equal("[42]", PlantObjectNameGenerator.GenerateName(id, new Fake<IDatabase_>().Object, ""));
            // A null id gives a null name, even with a database and a tag at hand.
            Assert.Null(PlantObjectNameGenerator.GenerateName(PlantObjectId.Null, db, "P-101"));
        }

        [Fact]
        public void IdsThatCompareEqualAreOneKeyInASet()
        {
            var bare = new PlantObjectId(42, PlantObjectType.Placed);
            // Same row id and object type as bare, plus a global id and a class name; Compare, the
            // HashSet lookup and Distinct all treat the two as one key, so both must also get the
            // same hash code.
            var full = new PlantObjectId(42, "6F9619FF-8B86-D011-B42D-00C04FC964FF", PlantObjectType.Placed, "CentrifugalPump");

            Assert.True(full.Compare(bare));
            Assert.True(new HashSet<PlantObjectId> { full }.Contains(bare));
            Assert.Single(new[] { full, bare }.Distinct());
        }

        [Fact]
        public void PicklistValuesSortBySizeThenText()
        {
            // The expected order works like this: empty first, then by size, with fractions
            // counted as numbers (1/2" is 0.5, 1 1/2" is 1.5); "2" and "2.0" are equal in size, so
            // the text decides between them; "10" comes last, though as text it would sort before
            // "2".
            var values = new List<string> { "10", "2.0", "1 1/2\"", "", "2", "1/2\"" };
            values.Sort(new PicklistValueComparer());
            Assert.Equal(new[] { "", "1/2\"", "1 1/2\"", "2", "2.0", "10" }, values);
            // Text that isn't a number sorts as text, so "Steel" comes after "Copper".
            Assert.True(new PicklistValueComparer().Compare("Steel", "Copper") > 0);
        }

        /// <summary>
        /// A minimal rule with a fixed class and column: only its name and operator vary.
        /// </summary>
        private sealed class Rule : IAcquisitionRule
        {
            public Rule(string name, Operator op) { Name = name; Operator = op; }
            public string Name { get; }
            public string ClassName => "Pump";
            public string ColumnName => "Area";
            public bool InitializeOnly => false;
            public bool NotOverridable => false;
            public Operator Operator { get; }
        }

        [Fact]
        public void ProjectPartRulesFindTheFirstRuleOfAName()
        {
            var fromLine = new Rule("AreaFromLine", new RelatedTableColumnOperator("LineGroupLineRelationship", "Line", "LineGroup", "PipeLineGroup", "Area"));
            var duplicate = new Rule("AreaFromLine", new ProjectPropertyOperator("General", "Area"));
            var fromDrawing = new Rule("AreaFromDrawing", new DrawingPropertyOperator("General", "Area"));
            // Two rules share the name AreaFromLine: the lookup returns the first in list order,
            // while AcquisitionRules keeps all three, the duplicate included.
            var rules = new ProjectPartRules(new List<IAcquisitionRule> { fromLine, duplicate, fromDrawing }, new List<ITrigger>());

            Assert.Same(fromLine, rules.GetAcquisitionRule("AreaFromLine"));
            Assert.Null(rules.GetAcquisitionRule("Unknown"));
            Assert.Equal(3, rules.AcquisitionRules.Count());
            var op = Assert.IsType<RelatedTableColumnOperator>(rules.GetAcquisitionRule("AreaFromLine").Operator);
            // TableName comes from the fourth constructor argument, "PipeLineGroup".
            Assert.Equal("PipeLineGroup", op.TableName);
            Assert.Equal("Area", Assert.IsType<DrawingPropertyOperator>(rules.GetAcquisitionRule("AreaFromDrawing").Operator).PropertyName);
        }

        [Fact]
        public void RuleOperatorsRejectMissingNames()
        {
            // An empty string counts as missing just as null does, and both throw
            // ArgumentNullException; here the third argument is the empty one.
            Assert.Throws<ArgumentNullException>(() => new RelatedTableColumnOperator("Rel", "Src", "", "Table", "Col"));
            Assert.Throws<ArgumentNullException>(() => new AnyRelatedTableColumnOperator("Table", null));
            Assert.Throws<ArgumentNullException>(() => new ProjectPropertyOperator("", "Area"));
            Assert.Throws<ArgumentNullException>(() => new DrawingPropertyOperator("General", ""));
        }

        /// <summary>The properties of one drawing, held in memory as the host part's table would hold them.</summary>
        private sealed class DrawingProperties : CategorizedProperties
        {
            /// <summary>
            /// Values are keyed by the property instances themselves; GetPropertyValue(property)
            /// throws KeyNotFoundException for a property that was never added, while the
            /// column-name overload gives null, since FirstOrDefault yields a default pair whose
            /// Value is null.
            /// </summary>
            private readonly Dictionary<CategorizedProperty, string> _values = new Dictionary<CategorizedProperty, string>();
            public DrawingProperties(params (CategorizedProperty, string)[] values) { foreach (var v in values) _values.Add(v.Item1, v.Item2); }
            public override void Dispose() { }
            /// <summary>
            /// There are only two categories, General and Process, so the Internal property has no
            /// category and is left out of the paired list.
            /// </summary>
            public override Collection<Category> GetCategories() => new Collection<Category> { new Category("General", "Allgemein"), new Category("Process", null) };
            public override Collection<CategorizedProperty> GetProperties() => new Collection<CategorizedProperty>(_values.Keys.ToList());
            public override string GetPropertyValue(CategorizedProperty property) => _values[property];
            public override string GetPropertyValue(string columnName) => _values.FirstOrDefault(v => v.Key.ColumnName == columnName).Value;
            public override void SetPropertyValue(CategorizedProperty property, string newValue) => _values[property] = newValue;
        }

        [Fact]
        public void CategorizedPropertiesGroupByTheirDeclaredCategory()
        {
            var title = new CategorizedProperty("Title", "Title", "General", "Title", false);
            var fluid = new CategorizedProperty("Fluid", "Fluid", "Process", "Process_Fluid", false);
            var orphan = new CategorizedProperty("Code", "Code", "Internal", "Internal_Code", true);
            var props = new DrawingProperties((title, "Main P&ID"), (fluid, "Water"), (orphan, "X"));

            var pairs = props.GetPairedProperties();
            Assert.Equal(new[] { "General:Title", "Process:Fluid" }, pairs.Select(p => p.Key.Name + ":" + p.Value.Name));
            Assert.Equal("Allgemein", pairs[0].Key.DisplayName);
            // The Process category has a null display name, so it falls back to its name.
            Assert.Equal("Process", pairs[1].Key.DisplayName);
            Assert.Equal("Main P&ID", props.GetPropertyValue("General", "DWG_Title"));
            // Process holds no property named Title, so this lookup gives null and does not throw.
            Assert.Null(props.GetPropertyValue("Process", "Title"));
            Assert.Equal("Process_Fluid", fluid.QualifiedName);
        }
    }
}

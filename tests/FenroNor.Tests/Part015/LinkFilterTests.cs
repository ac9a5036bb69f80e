/*
 * Drives ComplexDataFilter over a three-row in-memory catalogue. The ?size and ?rating parameters
 * are supplied through an IPropertyAccessor backed by a dictionary. Select builds a new filter and
 * a new catalogue on every call, so the cases share no state. It renders each selected row as
 * "Size/Rating", in the order SelectRows returns them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.PluginUtils.PlantLink.DataFilters;
using Xunit;

namespace FenroNor.Tests.Part015
{
    /// <summary>
    /// The advanced filter of an external data link: its ?parameters are taken from the object's
    /// properties; conditions on an empty parameter are pruned.
    /// </summary>
    public class LinkFilterTests
    {
        /// <summary>The object's properties, as the link plug-in hands them to the filter.</summary>
        private sealed class ObjectProperties : IPropertyAccessor
        {
            private readonly Dictionary<string, object> _values;

            public ObjectProperties(Dictionary<string, object> values) { _values = values; }

            /// <summary>
            /// Required by IPropertyAccessor; the indexer below never reads it.
            /// </summary>
            public bool NullConvert { get; set; }

            /// <summary>
            /// An unknown name gives null, the same as a property set to null.
            /// </summary>
            public object this[string propertyName] => _values.TryGetValue(propertyName, out object v) ? v : null;
        }

        private static DataTable Catalog()
        {
            var table = new DataTable();
            table.Columns.Add("Size", typeof(string));
            table.Columns.Add("Rating", typeof(string));
            table.Rows.Add("DN50", "PN16");
            table.Rows.Add("DN50", "PN40");
            table.Rows.Add("DN80", "PN16");
            return table;
        }

        /// <summary>
        /// The dictionary keys are lower-case to match the ?size and ?rating names used in the
        /// expressions.
        /// </summary>
        private static string[] Select(string expression, string size, string rating) =>
            new ComplexDataFilter(expression)
                .SelectRows(Catalog(), new ObjectProperties(new Dictionary<string, object> { { "size", size }, { "rating", rating } }))
                .Select(r => r["Size"] + "/" + r["Rating"]).ToArray();

        [Fact]
        public void SelectsTheRowsMatchingTheObjectsValues()
        {
            Assert.Equal(new[] { "DN50/PN40" }, Select("[Size] = ?size And [Rating] = ?rating", "DN50", "PN40"));
            // With Or, DN50 matches the first two rows and PN16 matches the first and third, so
            // all three rows come back.
            Assert.Equal(new[] { "DN50/PN16", "DN50/PN40", "DN80/PN16" }, Select("[Size] = ?size Or [Rating] = ?rating", "DN50", "PN16"));
        }

        [Fact]
        public void AConditionOnAnEmptyValueIsDroppedNotMatched()
        {
            // The empty rating's condition is removed, leaving only [Size] = DN50. That keeps the
            // two DN50 rows, rather than matching rows whose rating is an empty string.
            Assert.Equal(new[] { "DN50/PN16", "DN50/PN40" }, Select("[Size] = ?size Or [Rating] = ?rating", "DN50", ""));
            // A null rating under And yields no rows, unlike the empty-string Or case above. The
            // size condition is not kept on its own here.
            Assert.Empty(Select("[Size] = ?size And [Rating] = ?rating", "DN50", null));
        }

        [Fact]
        public void AnExpressionThatDoesNotParseIsRefusedWhenTheFilterIsMade()
        {
            // Parsing happens in the constructor. The failure is a plain Exception whose message
            // begins with a resource key.
            var e = Assert.Throws<Exception>(() => new ComplexDataFilter("[Size] = = ?size"));
            Assert.StartsWith("Msg_AdvancedLinkExpressionInvalid", e.Message);
        }
    }
}

/*
 * Tests tag formats. A format string is parsed into TagParts with their type, class or category,
 * property, formatting and separator. A tag value is built by TagValueBuilder from faked project
 * and object data. Malformed format strings must throw.
 */
using System;
using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using Xunit;

namespace FenroNor.Tests.Part043
{
    /// <summary>Tag formats: the format string parses into parts, and a tag value is built from an object's properties.</summary>
    public class TagFormatTests
    {
        [Fact]
        public void FormatStringParsesIntoItsParts()
        {
            // Four #(...) parts: a project property, a target-object type with ^AA, a number with
            // ^NNN and a $Project counter, and a Pipe property; the text between two parts becomes
            // the separator of the part before it.
            var format = new TagFormat("Pump", "#(Project.General.Area)-#(TargetObject.Type^AA)-#(TargetObject.Number^NNN$Project.PumpCounter)/#(Pipe.Size)");

            Assert.Equal(4, format.Parts.Count);
            TagPart area = format.Parts[0], type = format.Parts[1], number = format.Parts[2], size = format.Parts[3];
            Assert.Equal(TagPartType.Project, area.TagPartType);
            Assert.Equal("General", area.ClassOrCategory);
            Assert.Equal("Area", area.Property);
            Assert.Equal("-", area.Separator);
            Assert.Equal(TagPartType.TargetObject, type.TagPartType);
            // ^AA makes the part text only, while ^NNN on the next part makes it numeric only.
            Assert.Equal(TagPartFormattingType.TextOnly, type.Formatting.FormattingType);
            Assert.Equal(TagPartFormattingType.NumericOnly, number.Formatting.FormattingType);
            Assert.Equal(AutoGenPropertyType.Project, number.AutoGenPropertyType);
            Assert.Equal("PumpCounter", number.AutoGenProperty);
            Assert.Equal("/", number.Separator);
            // A class other than Project or TargetObject gives an OtherObject part; as the last
            // part it has an empty separator.
            Assert.Equal(TagPartType.OtherObject, size.TagPartType);
            Assert.Equal("Pipe", size.ClassOrCategory);
            Assert.Equal(string.Empty, size.Separator);
        }

        [Fact]
        public void TagValueIsBuiltFromTheObjectsProperties()
        {
            var objId = new PlantObjectId(42, PlantObjectType.Placed, "Pump");
            var values = new Dictionary<string, object> { { "Type", "pu" }, { "Number", 7 } };
            // The fake answers GetObjectProperty by its second argument, the property name, and
            // returns null for names it does not have.
            var accessor = new Fake<IObjectDataAccessor>().On("GetObjectProperty", a => values.TryGetValue((string)a[1], out var v) ? v : null).Object;
            var part = new Fake<IProjectPart_>().On("GetProjectProperty", a => (string)a[0] == "General" && (string)a[1] == "Area" ? "A1" : null).Object;
            var format = new TagFormat("Pump", "#(Project.General.Area)-#(TargetObject.Type^AA)-#(TargetObject.Number^NNN)");

            var builder = new TagValueBuilder(objId, format, null, new TagPartValueProvider(part, accessor), part, accessor, null);
            string tag = builder.GetTagValue(out List<ObjectPropertyPair> sources);

            // "pu" under ^AA becomes "PU" and 7 under ^NNN becomes "007", joined with the area
            // "A1" by the "-" separators.
            Assert.Equal("A1-PU-007", tag);
            Assert.True(TagUtils.IsComplete(tag));
            // Only the target-object properties are reported as sources; the project's Area is not
            // among them.
            Assert.Equal(new[] { "Type", "Number" }, sources.ConvertAll(s => s.PropertyName));

            values.Remove("Number");
            string incomplete = new TagValueBuilder(objId, format, null, new TagPartValueProvider(part, accessor), part, accessor, null).GetTagValue();
            // A missing property value shows as "?", and IsComplete then reports the tag as
            // incomplete.
            Assert.Equal("A1-PU-?", incomplete);
            Assert.False(TagUtils.IsComplete(incomplete));
        }

        /// <summary>
        /// The cases include an empty string, text before the first part, a trailing separator, and
        /// an unclosed part; any exception type will do.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("P-#(TargetObject.Number)")]
        [InlineData("#(TargetObject.Number)-")]
        [InlineData("#(TargetObject.Number")]
        [InlineData("#(Drawing.General)")]
        [InlineData("#(TargetObject.Number^NNN$Area.Counter)")]
        public void MalformedFormatIsRejected(string formatString)
        {
            Assert.ThrowsAny<Exception>(() => new TagFormat("Bad", formatString));
        }
    }
}

/*
 * Tests revision numbering and revision print settings. The next-free-number logic is checked for
 * numeric, upper-case and lower-case schemes, including the roll-over from single to double
 * letters. Print settings are saved to and loaded from XML.
 */
using System.Collections.Generic;
using System.IO;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using FenroNor.PlantReporterCommon.Revisions;
using Xunit;

namespace FenroNor.Tests.Part041
{
    public class RevisionNumberingTests
    {
        [Fact]
        public void TheNextFreeNumberFollowsTheNumberingType()
        {
            // With "01" used and 2 as the third argument, the expected next value is "02", two
            // digits wide like the used one.
            Assert.Equal("02", RevisionsFirstVersion.GetNextNumberingValue(RevNumberingType.Numerical1, new List<string> { "01" }, 2));
            // A null list of used numbers gives the first value of the scheme.
            Assert.Equal("0", RevisionsFirstVersion.GetNextNumberingValue(RevNumberingType.Numerical0, null));
            Assert.Equal("0", RevisionsFirstVersion.GetNextNumberingValue(RevNumberingType.AlphaUpperCase0, new List<string>()));
            // AlphaUpperCase0 starts at "0" and continues with letters once "0" is taken.
            Assert.Equal("A", RevisionsFirstVersion.GetNextNumberingValue(RevNumberingType.AlphaUpperCase0, new List<string> { "0" }));
            // The accessor takes the scheme as an int and gives the same sequence: "0", then "a",
            // then "b".
            Assert.Equal("b", new VersionRevisionPropertyValueAccessor().GetNextNumberingValue((int)RevNumberingType.AlphaLowerCase0, new List<string> { "0", "a" }));
            var used = new List<string>();
            for (char c = 'a'; c <= 'z'; c++)
            {
                used.Add(c.ToString());
            }

            // With all 26 single letters used, numbering rolls over to two letters, starting at
            // "aa".
            Assert.Equal("aa", RevisionsFirstVersion.GetNextNumberingValue(RevNumberingType.AlphaLowerCase, used));
            for (char c = 'a'; c <= 'z'; c++)
            {
                used.Add("a" + c);
            }

            // With aa through az also used, the next free value is "ba".
            Assert.Equal("ba", RevisionsFirstVersion.GetNextNumberingValue(RevNumberingType.AlphaLowerCase, used));
            Assert.Equal("0(a)", new RevisionsFirstVersion(RevNumberingType.AlphaLowerCase0).ToString());
        }

        [Fact]
        public void PrintSettingsAreSavedAndAMissingFileGivesNull()
        {
            string dir = TestPaths.NewTempDir();
            string file = Path.Combine(dir, "RevisionSettings.xml");
            // Changes and Additions are combined as flags; the read-back value must keep both.
            var settings = new PrePrintSettings { CompareMode = CompareMode.Changes | CompareMode.Additions, ValuesLineBreak = false, ValuesDelimiter = ";" };

            Assert.True(PrePrintSettings.SaveToXml(file, settings));
            PrePrintSettings read = PrePrintSettings.LoadFromXml(file);

            Assert.Equal(CompareMode.Changes | CompareMode.Additions, read.CompareMode);
            Assert.Equal(";", read.GetShowValueParameters().Delimiter);
            // Loading a file that does not exist gives null rather than throwing.
            Assert.Null(PrePrintSettings.LoadFromXml(Path.Combine(dir, "missing.xml")));
            // Saving into a folder that does not exist returns false.
            Assert.False(PrePrintSettings.SaveToXml(Path.Combine(dir, "no", "such", "dir.xml"), settings));
        }
    }
}

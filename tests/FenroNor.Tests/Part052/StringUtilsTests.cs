/*
 * Checks three string helpers: a natural comparison that orders runs of digits by their number,
 * the stripping of a table prefix from column names in dotted and bracketed forms, and
 * folder-prefix tests on paths.
 */
using System.Collections.Generic;
using System.Linq;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part052
{
    /// <summary>Natural sort order and the column name rules that the data caches key their changes by.</summary>
    public class StringUtilsTests
    {
        [Fact]
        public void NaturalCompareOrdersNumbersByValue()
        {
            Assert.True(StringUtils.NaturalCompare("A2", "A10") < 0);
            Assert.True(StringUtils.NaturalCompare("A10", "A2") > 0);
            Assert.Equal(0, StringUtils.NaturalCompare("P-101", "P-101"));

            var sortDict = new Dictionary<string, string[]>();
            // The names are upper-cased first, so 'pump-9' becomes PUMP-9, and every comparison in
            // the sort shares one sortDict.
            var names = new List<string> { "PUMP-10", "pump-9", "PUMP-100", "VALVE-2", "PUMP-009" }.Select(n => n.ToUpper()).ToList();
            names.Sort((x, y) => StringUtils.NaturalCompare(x, y, sortDict));
            // PUMP-9 must come before PUMP-009 although both hold nine; List.Sort is not stable,
            // so the comparer itself has to set this order.
            Assert.Equal(new[] { "PUMP-9", "PUMP-009", "PUMP-10", "PUMP-100", "VALVE-2" }, names);
        }

        [Fact]
        public void DecoratedColumnNamesMapToTheirPlainName()
        {
            Assert.True(StringUtils.IsColumnNameDecorated("Pump.Tag"));
            Assert.False(StringUtils.IsColumnNameDecorated("Tag"));
            Assert.Equal("Tag", StringUtils.GetUndecoratedColumnName("Pump.Tag"));
            Assert.Equal("Tag", "[Pump].[Tag]".GetUndecoratedColumnName());
            Assert.Equal("Tag", StringUtils.GetUndecoratedColumnName("Tag"));
        }

        [Fact]
        public void FolderPrefixMatchesWholeFolderNamesOnly()
        {
            // The folder comparison ignores case.
            Assert.True(StringUtils.StartsWithFolder(@"C:\Proj\PID DWG\A.dwg", @"c:\proj\PID DWG"));
            // 'PID DWG2' starts with the same text but is a different folder, so a match must end
            // at a path separator.
            Assert.False(StringUtils.StartsWithFolder(@"C:\Proj\PID DWG2\A.dwg", @"C:\Proj\PID DWG"));
            // A trailing backslash makes no difference to folder equality.
            Assert.True(StringUtils.EqualWithFolder(@"C:\Proj\Misc\", @"C:\Proj\Misc"));
        }
    }
}

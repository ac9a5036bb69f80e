/*
 * Checks that the rules repository reports pending changes by comparing itself with its file. A
 * newly created repository with a set property has changes, saving clears them, and a file that
 * cannot be parsed counts as differing.
 */
using System.IO;
using FenroNor.PlantExpressTools.InsertByRules;
using Xunit;

namespace FenroNor.Tests.Part022
{
    /// <summary>The rules file of the symbol insertion rules page, as its repository keeps it.</summary>
    public class SymbolInsertionRulesTests
    {
        [Fact]
        public void EditsArePendingWhileTheFileDiffersOrCannotBeRead()
        {
            string folder = TestPaths.NewTempDir("rules_");
            RuleBasedBlocksRepository repository = RuleBasedBlocksRepository.LoadOrCreate(folder);
            repository.DrawingProperty = "Drawing Title";
            Assert.True(repository.HasChanges());

            repository.Save();
            Assert.False(repository.HasChanges());
            File.WriteAllText(Path.Combine(folder, RulesFile.FileName), "not xml");
            Assert.True(repository.HasChanges());
        }
    }
}

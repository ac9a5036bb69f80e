using System.Collections.Generic;

namespace FenroNor.PlantExpressTools.InsertByRules
{
    /// <summary>
    /// Provides the configurations of a preset rule
    /// </summary>
    public interface IRuleConfigurations
    {
        /// <summary>
        /// Filter out the RuleBasedBlocks according to the rule
        /// </summary>
        /// <param name="blocks">The blocks to be filtered</param>
        /// <returns>The filtered RuleBasedBlcoks</returns>
        List<RuleBasedBlock> Filter(IList<RuleBasedBlock> blocks);

        /// <summary>
        /// Return the fields the RuleBasedBlocks should have
        /// </summary>
        /// <returns>Property Name List</returns>
        List<string> GetFields();
    }

    /// <summary>
    /// Node kind names compared as plain strings, so the exact spelling matters.
    /// </summary>
    internal static class NodeType
    {
        public const string Drawing = "Drawing";
        public const string Folder = "Folder";
    }
}

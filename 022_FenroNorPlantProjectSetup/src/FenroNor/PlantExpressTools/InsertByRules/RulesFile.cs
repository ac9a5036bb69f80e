/*
 * Defines the data kept in Rules.xml: folder and template paths, field and value column names,
 * page and drawing property names, and the list of rule blocks. The public properties with initial
 * values are what the XML serializer reads and writes, and a new instance holds the defaults
 * written for a fresh file. Value equality over these settings lets the repository tell whether
 * memory differs from disk.
 */
#region

using System.Collections.Generic;
using System.Linq;

#endregion

namespace FenroNor.PlantExpressTools.InsertByRules
{
    public sealed class RulesFile
    {
        /// <summary>
        /// Fixed file name that the repository joins to a folder and requires at the end of any
        /// loaded path.
        /// </summary>
        public const string FileName = "Rules.xml";
        public string DWGPath { get; set; } = "";
        public string TemplateFileName { get; set; } = "";
        public string ProjectCreationFile { get; set; } = "";
        public string FieldColumn { get; set; } = "";
        public string ValueColumn { get; set; } = "";
        public string PageProperty { get; set; } = "";
        /// <summary>
        /// The only setting with a non-empty default.
        /// </summary>
        public string DrawingProperty { get; set; } = "DWG Number";
        public string Email { get; set; } = "";
        public List<RuleBasedBlock> RuleBasedBlocks { get; set; } = new List<RuleBasedBlock>();

        public override bool Equals(object obj)
        {
            return obj is RulesFile other && Equals(other);
        }

        /// <summary>
        /// Email is not compared; DrawingProperty is, and reordering rules counts as a change.
        /// </summary>
        private bool Equals(RulesFile other)
        {
            return DWGPath == other.DWGPath && TemplateFileName == other.TemplateFileName
                && ProjectCreationFile == other.ProjectCreationFile && FieldColumn == other.FieldColumn
                && ValueColumn == other.ValueColumn && PageProperty == other.PageProperty
                && DrawingProperty == other.DrawingProperty && RuleBasedBlocks.SequenceEqual(other.RuleBasedBlocks);
        }

        /// <summary>
        /// Covers the same strings as Equals except DrawingProperty, which still keeps equal files
        /// hashing equally; a null list hashes as 0.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = DWGPath != null ? DWGPath.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (TemplateFileName != null ? TemplateFileName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ProjectCreationFile != null ? ProjectCreationFile.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FieldColumn != null ? FieldColumn.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ValueColumn != null ? ValueColumn.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PageProperty != null ? PageProperty.GetHashCode() : 0);
                // Hashes the list by its elements in order, matching the sequence comparison in Equals.
                hashCode = (hashCode * 397) ^ (RuleBasedBlocks != null
                    ? RuleBasedBlocks.Aggregate(0, (h, b) => unchecked((h * 397) ^ (b != null ? b.GetHashCode() : 0)))
                    : 0);
                return hashCode;
            }
        }
    }
}

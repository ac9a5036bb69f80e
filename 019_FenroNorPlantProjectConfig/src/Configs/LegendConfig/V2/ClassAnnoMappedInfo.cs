/*
 * Holds one class-to-annotation mapping in the V2 legend layout, where both ordering levels are
 * stored as flat strings. It follows the same snapshot pattern as the other legend settings:
 * MakeSaveCopy stores a Clone, and HasChanges compares against it through the overloaded
 * operators. CloneAs and AssignAs convert it to the LegendConfig.ClassAnnoMappedInfo type of the
 * same name, turning each order-by name and reverse text into a Level1 or Level2 entry with a
 * SortOrder.
 */
using System.Xml.Serialization;
using log4net;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using System.Windows.Forms;
using System;

namespace FenroNor.PlantProjectConfig.Configs.LegendConfig.V2
{
    /// <summary>
    /// The public properties carry no XML attributes, so XmlSerializer writes each one except
    /// SaveCopy as a child element of this root.
    /// </summary>
    [XmlRoot(ElementName = "ClassAnnoMappedInfo")]
    public class ClassAnnoMappedInfo
    {
        private static ILog Log => LogHelper.Log();

        public string ClassColumn { get; set; }

        public string AnnotationStyleName { get; set; }

        public string Group { get; set; }
        
        public string SymbolName { get; set; }
        public double Offset { get; set; }

        public double Gap { get; set; }
        public string OrderbyLevel1 { get; set; }

        public string OrderbyLevel2 { get; set; }

        /// <summary>
        /// Free text; AssignAs reads only whether it is blank and whether it starts with "Z-A".
        /// </summary>
        public string ReverseLevel1 { get; set; }

        public string ReverseLevel2 { get; set; }

        #region ISettings<ClassAnnoMappedInfo>

        [XmlIgnore]
        public ClassAnnoMappedInfo SaveCopy { get; set; }

        public bool HasChanges()
        {
            // The overloaded != makes a null SaveCopy count as a change; when the objects are
            // equal, AreTablesMissing decides, and it returns false.
            var hasChanges = this != SaveCopy;
            return hasChanges == false ? AreTablesMissing() : hasChanges;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public ClassAnnoMappedInfo Clone(bool makeSaveCopy = false)
        {
            var clone = new ClassAnnoMappedInfo();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Copies every property, strings through StringCopy; src must not be null.
        /// </summary>
        public void AssignFrom(ClassAnnoMappedInfo src, bool makeSaveCopy = false)
        {
            ClassColumn = src.ClassColumn.StringCopy();
            AnnotationStyleName = src.AnnotationStyleName.StringCopy();

            Offset = src.Offset;
            Gap = src.Gap;

            OrderbyLevel1 = src.OrderbyLevel1.StringCopy();
            OrderbyLevel2 = src.OrderbyLevel2.StringCopy();

            ReverseLevel1 = src.ReverseLevel1.StringCopy();
            ReverseLevel2 = src.ReverseLevel2.StringCopy();

            Group = src.Group.StringCopy();

            SymbolName = src.SymbolName.StringCopy();
        }

        /// <summary>
        /// The fully qualified names select the LegendConfig type, not this V2 type of the same
        /// name.
        /// </summary>
        public FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo CloneAs(bool makeSaveCopy = false)
        {
            var clone = new PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Writes into clone.Level1 and clone.Level2, so both must already exist on the target.
        /// </summary>
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo clone, bool makeSaveCopy = false)
        {
            clone.ClassColumn = ClassColumn.StringCopy();
            clone.AnnotationStyleName = AnnotationStyleName.StringCopy();
            
            clone.Offset = Offset;
            clone.Gap = Gap;

            clone.Level1.OrderBy = OrderbyLevel1.StringCopy();
            // Blank text gives None, text starting with "Z-A" in any case gives Descending, and
            // any other text gives Ascending: "z-a" becomes Descending, "A-Z" Ascending and ""
            // None.
            clone.Level1.SortOrder = (string.IsNullOrWhiteSpace(ReverseLevel1)) ? SortOrder.None :
                ReverseLevel1.StartsWith("Z-A", StringComparison.CurrentCultureIgnoreCase) ? SortOrder.Descending : SortOrder.Ascending;

            clone.Level2.OrderBy = OrderbyLevel2.StringCopy();
            clone.Level2.SortOrder = (string.IsNullOrWhiteSpace(ReverseLevel2)) ? SortOrder.None :
                ReverseLevel2.StartsWith("Z-A", StringComparison.CurrentCultureIgnoreCase) ? SortOrder.Descending : SortOrder.Ascending;

            clone.Group = Group.StringCopy();

            clone.SymbolName = SymbolName.StringCopy();
        }

        public bool Compare(ClassAnnoMappedInfo second)
        {
            if (second is null)
                return false;

            // Offset and Gap are compared exactly, without a tolerance, and every string is
            // compared case-sensitively.
            if (
                ClassColumn != second.ClassColumn ||
                AnnotationStyleName != second.AnnotationStyleName ||
                
                Offset != second.Offset ||
                Gap != second.Gap ||
                
                OrderbyLevel1 != second.OrderbyLevel1 ||
                OrderbyLevel2 != second.OrderbyLevel2 ||
                ReverseLevel1 != second.ReverseLevel1 ||
                ReverseLevel2 != second.ReverseLevel2 ||
                
                Group != second.Group ||
                SymbolName != second.SymbolName
            )
                return false;

            return true;
        }

        public static bool Equals(object first, object second)
        {
            // Uses 'is null' so the overloaded operators, which call this method, are not
            // re-entered; non-null arguments must be ClassAnnoMappedInfo because of the casts.
            if (first is null && second is null)
                return true;
            if (first is null)
                return false;
            if (second is null)
                return false;

            return ((ClassAnnoMappedInfo)first).Compare((ClassAnnoMappedInfo)second);
        }

        public override bool Equals(object second)
        {
            if (second is null)
                return false;

            return second is ClassAnnoMappedInfo && Compare((ClassAnnoMappedInfo)second);
        }

        public static bool operator ==(ClassAnnoMappedInfo first, ClassAnnoMappedInfo second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ClassAnnoMappedInfo first, ClassAnnoMappedInfo second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Overflow is fine, just wrap
            unchecked
            {
                // Folds members in a fixed order as (hash * 3) XOR member hash, and a null string
                // contributes 0.
                var hash = 7;

                hash = hash * 3 ^ (ClassColumn is not null ? ClassColumn.GetHashCode() : 0);
                hash = hash * 3 ^ (AnnotationStyleName is not null ? AnnotationStyleName.GetHashCode() : 0);

                hash = hash * 3 ^ Offset.GetHashCode();
                hash = hash * 3 ^ Gap.GetHashCode();

                hash = hash * 3 ^ (OrderbyLevel1 is not null ? OrderbyLevel1.GetHashCode() : 0);
                hash = hash * 3 ^ (OrderbyLevel2 is not null ? OrderbyLevel2.GetHashCode() : 0);

                hash = hash * 3 ^ (ReverseLevel1 is not null ? ReverseLevel1.GetHashCode() : 0);
                hash = hash * 3 ^ (ReverseLevel2 is not null ? ReverseLevel2.GetHashCode() : 0);

                hash = hash * 3 ^ (Group is not null ? Group.GetHashCode() : 0);

                hash = hash * 3 ^ (SymbolName is not null ? SymbolName.GetHashCode() : 0);

                return hash;
            }
        }

        #endregion ISettings<ClassAnnoMappedInfo>
    }
}

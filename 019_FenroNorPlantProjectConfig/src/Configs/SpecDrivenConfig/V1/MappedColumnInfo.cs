using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using System;
using System.Collections.Generic;

using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// A V1 mapping from a class column to an external column. A non-null ClassNewColumnInfo marks
    /// the entry as a new class property rather than an existing column.
    /// </summary>
    public class MappedColumnInfo
    {
        public MappedColumnInfo()
        {
            Visible = false;
            IsKey = false;
        }
        public string ClassColumn { get; set; }
        public string ExternalColumn { get; set; }
        /// <summary>
        /// Indicates if the column should be shown in the Class Explorer grid view.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// New for V2 - Indicates if the column is the key column in the External Database. Should be the only key within a class mapping definition and not in the known properties - manually specified or not - as these will then be treated as new columns instead of existing columns.
        /// </summary>
        public bool IsKey { get; set; }

        /// <summary>
        /// New for V2 - Specification for a class property or in other words property on catalog parts that are not retrieved from data sources outside the Catalog DB. Can also include mapping to the External Database which defines the data source.
        /// </summary>
        public ClassNewColumnInfo ClassNewColumnInfo { get; set; }

        /// <summary>
        /// Null means the entry maps an existing column. Any non-null ClassNewColumnInfo makes it a
        /// new property.
        /// </summary>
        public bool IsNewClassProperty => ClassNewColumnInfo is not null;



        [System.Xml.Serialization.XmlIgnore]
        public Guid MappedColumnInfoGuid { get => _mappedColumnInfoGuid; set => _mappedColumnInfoGuid = value; }

        [System.Xml.Serialization.XmlIgnore]
        private Guid _mappedColumnInfoGuid = Guid.NewGuid();



        [System.Xml.Serialization.XmlIgnore]
        public bool HasErrors => false;

        [System.Xml.Serialization.XmlIgnore]
        public MappedColumnInfo SaveCopy { get => _saveCopy; set => _saveCopy = value; }
        private MappedColumnInfo _saveCopy;

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(makeSaveCopy: true);
        }

        public MappedColumnInfo Clone(bool makeSaveCopy = false)
        {
            var clone = new MappedColumnInfo();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// If src.ClassNewColumnInfo is null, the current ClassNewColumnInfo is cleared as well.
        /// </summary>
        public void AssignFrom(MappedColumnInfo src, bool makeSaveCopy = false)



        {
            IsKey = src.IsKey;
            Visible = src.Visible;
            ClassColumn = src.ClassColumn.StringCopy();
            ExternalColumn = src.ExternalColumn.StringCopy();
            ClassNewColumnInfo = src.ClassNewColumnInfo?.Clone();
            MappedColumnInfoGuid = src.MappedColumnInfoGuid;
        }


        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.MappedColumnInfo CloneAs(bool makeSaveCopy = false)
        {
            var clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.MappedColumnInfo();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// ClassNewColumnInfo is copied with Clone, not CloneAs, so the newer record receives the
        /// object type returned by Clone.
        /// </summary>
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.MappedColumnInfo clone, bool makeSaveCopy = false)



        {
            clone.IsKey = IsKey;
            clone.Visible = Visible;
            clone.ClassColumn = ClassColumn.StringCopy();
            clone.ExternalColumn = ExternalColumn.StringCopy();
            if (ClassNewColumnInfo is not null)
            {
                clone.ClassNewColumnInfo = ClassNewColumnInfo?.Clone();
            }
            clone.MappedColumnInfoGuid = MappedColumnInfoGuid;
        }

        public override string ToString()
        {
            return $"{base.ToString()} " +
                $"<{MappedColumnInfoGuid}> (V1), " +
                $"<{ClassColumn}>, " +
                $"<{ExternalColumn}>, " +
                $"<{IsKey}>, " +
                $"<{Visible}>"
                ;
        }

        /// <summary>
        /// ClassNewColumnInfo is compared with ==, so its own operator decides equality, and the
        /// Guid must also match.
        /// </summary>
        public bool Compare(MappedColumnInfo second)
        {
            if (second is null)
            {
                return false;
            }
            return
                IsKey == second.IsKey &&
                Visible == second.Visible &&
                ClassColumn == second.ClassColumn &&
                ExternalColumn == second.ExternalColumn &&
                ClassNewColumnInfo == second.ClassNewColumnInfo &&
                MappedColumnInfoGuid == second.MappedColumnInfoGuid
                ;
        }

        /// <summary>
        /// Static method to compare the content of two instances (copy instead of reference).
        /// Find more at: https://learn.microsoft.com/en-us/dotnet/csharp/programming-guide/statements-expressions-operators/how-to-define-value-equality-for-a-type
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool Equals(object first, object second)
        {
            if (first is null && second is null)
            {
                return true; // treated as a single null object - 2 error list objects with null
            }
            if (first is null)
            {
                return false;
            }
            if (second is null)
            {
                return false;
            }
            return ((MappedColumnInfo)first).Compare((MappedColumnInfo)second);
        }
        public override bool Equals(object second)
        {
            if (second is null)
            {
                return false;
            }
            return (second is MappedColumnInfo) && Compare((MappedColumnInfo)second);
        }

        public static bool operator ==(MappedColumnInfo first, MappedColumnInfo second)
        {
            // Check if the references are the same - also covers null
            // This should do the thing to compare also null objects - use Equals() on individual properties to compare value in the object
            return Equals(first, second);
        }
        public static bool operator !=(MappedColumnInfo first, MappedColumnInfo second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Long explanation to why it's important also to use it with constructors carrying no values - especially for the later usage in Dictionary<K, V>.
        /// Find more at: https://learn.microsoft.com/en-us/dotnet/api/system.object.gethashcode?view=net-7.0#remarks
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the same six fields that Compare checks, with a null ClassNewColumnInfo
            // adding 0.
            int hashCode = 7;
            hashCode = hashCode * 3 ^ IsKey.GetHashCode();
            hashCode = hashCode * 3 ^ Visible.GetHashCode();
            hashCode = hashCode * 3 ^ (ClassColumn is not null ? ClassColumn.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (ExternalColumn is not null ? ExternalColumn.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (ClassNewColumnInfo is not null ? ClassNewColumnInfo.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ MappedColumnInfoGuid.GetHashCode();
            return hashCode;
        }
    }
}

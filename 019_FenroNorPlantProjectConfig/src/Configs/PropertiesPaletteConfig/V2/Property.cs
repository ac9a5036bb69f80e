/*
 * Abstract base for one property row of the palette. It declares the change-tracking, validation
 * and cloning members that each concrete row type implements, and it supplies the shared equality.
 * Of this class's own properties, only Name is written to XML; DisplayName, IsInherited, Visible
 * and SaveCopy are ignored, and XmlInclude lets the serializer store and restore the four derived
 * row types. Equality, the operators, IsMatch and the hash depend only on the runtime type, Name
 * and, for RelatedClassProperty, RelatedClassName.
 */
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2
{
    [XmlInclude(typeof(ClassProperty))]
    [XmlInclude(typeof(AcadProperty))]
    [XmlInclude(typeof(RelatedClassProperty))]
    [XmlInclude(typeof(SpecialClassProperty))]
    [XmlRoot("Property")]
    public abstract class Property
    {
        private Property _saveCopy;
        public abstract bool HasChanges();
        public abstract bool AreTablesMissing();
        public abstract bool HasErrors();

        public abstract void MakeSaveCopy();

        public abstract bool IsValid();

        public abstract Property Clone(bool makeSaveCopy = false);
        public abstract void AssignFrom(Property src, bool makeSaveCopy = false);
        public abstract PlantProjectConfig.Configs.PropertiesPaletteConfig.Property CloneAs(bool makeSaveCopy = false);

        public abstract void AssignAs(PlantProjectConfig.Configs.PropertiesPaletteConfig.Property cloneSource,
            bool makeSaveCopy = false);

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Visible is not serialized, so every row read from XML starts out visible.
        /// </summary>
        public Property()
        {
            Visible = true;
        }

        public string Name { get; set; }

        [XmlIgnore]
        public string DisplayName { get; set; }

        [XmlIgnore]
        public bool IsInherited { get; set; }

        [XmlIgnore]
        public bool Visible { get; set; }

        [XmlIgnore]
        public Property SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// The runtime type check runs first, so when this is a RelatedClassProperty, rcp2 is one
        /// as well and can be read without a null check.
        /// </summary>
        public bool Compare(Property second)
        {
            if (second is null)
                return false;
            if (GetType() != second.GetType())
                return false;
            if (Name != second.Name)
                return false;
            var rcp = this as RelatedClassProperty;
            var rcp2 = second as RelatedClassProperty;
            if (rcp != null && rcp.RelatedClassName != rcp2.RelatedClassName)
                return false;
            return true;
        }

        /// <summary>
        /// Checks runtime types before the cast, so two different row types compare unequal instead
        /// of throwing.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            if (first.GetType() != second.GetType())
                return false;
            return ((Property)first).Compare((Property)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            if (GetType() != second.GetType())
                return false;
            return second is Property && Compare((Property)second);
        }

        public static bool operator ==(Property first, Property second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(Property first, Property second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// The type is not folded in, so rows of different types with the same Name share a hash. A
        /// null Name gives 7 * 3 ^ 0 = 21.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 7;
                hash = hash * 3 ^ (Name != null ? Name.GetHashCode() : 0);
                var rcp = this as RelatedClassProperty;
                if (rcp != null)
                {
                    hash = hash * 3 ^ (rcp.RelatedClassName != null ? rcp.RelatedClassName.GetHashCode() : 0);
                }

                return hash;
            }
        }

        /// <summary>
        /// Used by GroupDefinition.FindProperty. It delegates to the instance Equals, so a null
        /// other gives false.
        /// </summary>
        public bool IsMatch(Property other)
        {
            return Equals(other);
        }
    }
}

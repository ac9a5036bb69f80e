using System;
using System.Xml.Serialization;
using System.Linq;
using log4net;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using Utilities = FenroNor.PlantProjectConfig.Utilities;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig
{
    /// <summary>
    /// Abstract base class for a Property that is composed of
    /// Name and PropertyGuid
    /// </summary>
    [XmlInclude(typeof(ClassProperty))]
    [XmlInclude(typeof(AcadProperty))]
    [XmlInclude(typeof(RelatedClassProperty))]
    [XmlInclude(typeof(SpecialClassProperty))]
    [XmlRoot("Property")]
    public abstract class Property
    {
        private Property _saveCopy;

        /// <summary>
        /// Not serialized and created lazily on first read. A property read from XML therefore gets
        /// a new GUID on every load, and two loads of the same file differ under Compare unless
        /// ignoreGuid is true. Any read, including GetHashCode, fixes the value.
        /// </summary>
        private Guid _propertyGuid;
        [XmlIgnore]
        public Guid PropertyGuid
        {
            get
            {
                if (this._propertyGuid == Guid.Empty)
                {
                    this._propertyGuid = Guid.NewGuid();
                }
                return this._propertyGuid;
            }
            set { this._propertyGuid = value; }
        }

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Property()
        {
            // Visible, DisplayName and IsInherited are XmlIgnore; only Name is written, as an
            // attribute.
            Visible = true;
        }

        #region Virtual members that derived classes should implement

        /// <summary>
        /// Returns whether or not this property or any of its composed properties are different or dirty.
        /// </summary>
        /// <returns></returns>
        public abstract bool HasChanges();

        /// <summary>
        /// Returns whether or not a composed table is missing.
        /// </summary>
        /// <returns></returns>
        public abstract bool AreTablesMissing();

        /// <summary>
        /// Returns true if the property has errors.
        /// </summary>
        /// <returns></returns>
        public abstract bool HasErrors();

        /// <summary>
        /// Copies all the data from this instance to the_saveCopy.
        /// </summary>
        public abstract void MakeSaveCopy();

        /// <summary>
        /// Returns true if the instance is in a valid state.
        /// </summary>
        /// <returns></returns>
        public abstract bool IsValid();

        /// <summary>
        /// Returns a deep copy of this instance.
        /// </summary>
        /// <returns></returns>
        public abstract Property Clone(bool makeSaveCopy = false);

        /// <summary>
        /// utility method for Clone.
        /// Should assign values from src to this.
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public abstract void AssignFrom(Property src, bool makeSaveCopy = false);
        #endregion

        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Returns the Display name.
        /// </summary>
        [XmlIgnore]
        public string DisplayName { get; set; }

        [XmlIgnore]
        public bool IsInherited { get; set; }

        [XmlIgnore]
        public bool Visible { get; set; }

        /// <summary>
        /// The identical stored config within Project
        /// </summary>
        [XmlIgnore]
        public Property SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Compares two Property instances for equality by type, Name, PropertyGuid and related class name.
        /// </summary>
        /// <param name="second">second entity to compare</param>
        /// <param name="ignoreGuid">to skip the PropertyGuid check</param>
        /// <returns>true if equal</returns>
        public bool Compare(Property second, bool ignoreGuid = false)
        {
            // If second is null, return false.
            if (second == null)
                return false;

            // If not of same type return false.
            if (GetType() != second.GetType())
                return false;

            // Types must match exactly. A derived type never equals its base type.
            if (Name != second.Name)
                return false;

            if (!ignoreGuid && PropertyGuid != second.PropertyGuid)
                return false;

            // relClsSecond cannot be null here, because the exact type check above guarantees both
            // are RelatedClassProperty whenever relClsThis is.
            var relClsThis = this as RelatedClassProperty;
            var relClsSecond = second as RelatedClassProperty;
            if (relClsThis != null && relClsThis.RelatedClassName != relClsSecond.RelatedClassName)
                return false;
            return true;
        }

        /// <summary>
        /// Same as Equals but ignores PropertyGuid. Use it to find the same property across
        /// separately loaded configurations.
        /// </summary>
        public bool Match(Object second)
        {
            // If second is null, return false.
            if (second == null)
                return false;

            // If not of same type return false.
            if (GetType() != second.GetType())
                return false;

            // If not of same type so dynamically casting second to Property would raise an exception, return false.
            if (!(second is Property))
                return false;
            // user defined comparison method.
            return Compare((Property)second, true);
        }

        /// <summary>
        /// Compares two Property for equality. It is symmetric. Works with null.
        /// </summary>
        /// <param name="first">a Property</param>
        /// <param name="second">another Property</param>
        /// <returns>true if equal.</returns>
        public static bool Equals(Object first, Object second)
        {
            // If both are null, or both are same instance, return true.
            if (first == null && second == null)
                return true;

            // If one is null, but not both, return false.
            if (first == null)
                return false;
            if (second == null)
                return false;

            // If not of same type so dynamically casting second to Property would raise an exception, return false.
            if (first.GetType() != second.GetType())
                return false;

            // user defined comparison method of Property.
            return ((Property)first).Compare((Property)second);
        }

        /// <summary>
        /// An object comparison method for Property.
        /// Two Property instances are equal only if they have the same type, Name and PropertyGuid values.
        /// </summary>
        /// <param name="second">a Property instance</param>
        /// <returns>true if this and second are equal</returns>
        public override bool Equals(Object second)
        {
            // If second is null, return false.
            if (second == null)
                return false;

            // If not of same type return false.
            if (GetType() != second.GetType())
                return false;

            // If not of the same type so dynamically casting second to a Property would raise an exception, return false.
            if (!(second is Property))
                return false;

            // user defined comparison method.
            return Compare((Property)second);
        }

        /// <summary>
        /// Equals here resolves to the static Equals(Object, Object) above, which checks null
        /// before it calls Compare. The null checks inside Compare use this operator without
        /// recursing.
        /// </summary>
        public static bool operator ==(Property first, Property second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(Property first, Property second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Overrides the GetHashCode method.
        /// </summary>
        /// <returns>the hashcode</returns>
        public override int GetHashCode()
        {
            // In order for this to work properly need to override for all properties and all the underlying classes used as properties.
            int result = 7;

            // Hashes the same fields Compare checks. Reading PropertyGuid may generate a GUID, so
            // hashing a new property fixes its identity.
            result = result * 3 ^ (this.Name != null ? this.Name.GetHashCode() : 0);
            result = result * 3 ^ this.PropertyGuid.GetHashCode();
            var relCls = this as RelatedClassProperty;
            if (relCls != null)
            {
                result = result * 3 ^ (relCls.RelatedClassName != null ? relCls.RelatedClassName.GetHashCode() : 0);
            }
            return result;
        }
    }
}

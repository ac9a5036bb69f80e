/*
 * Describes one column of bolt calculation data: its name, the property it maps to, display text,
 * value type, maximum size and the IsAcad, port and fastener flags. Every instance member is
 * marked XmlIgnore, so the data exists only in memory. The defaults pair a string field type with
 * a size of 255, the same values BaseFieldType and BaseMaxSize report. Equality goes from the ==
 * and != operators through the static Equals to Compare.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig
{
    #region Class BoltCalculationSettingsColumnInfo
    public class BoltCalculationSettingsColumnInfo
    {
        public BoltCalculationSettingsColumnInfo()
        {
        }

        // Unique Guid used for identifying column info uniquely
        [XmlIgnore]
        public Guid BoltCalculationSettingsColumnInfoGuid = Guid.NewGuid();

        private string _name;

        [XmlIgnore]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _propertyName;

        [XmlIgnore]
        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }
        /// <summary>
        /// Set from outside when PropertyName fails validation; nothing in this class checks the
        /// name itself.
        /// </summary>
        private bool _propertyNameHasError = false;
        
        [XmlIgnore]
        public bool PropertyNameHasError
        {
            get { return _propertyNameHasError; }
            set { _propertyNameHasError = value; }
        }

        private string _displayName = null;

        [XmlIgnore]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Starts as string to match BaseFieldType; GetHashCode calls FieldType.GetHashCode, so a
        /// non-null value is needed there.
        /// </summary>
        private Type _fieldType = typeof(string);

        [XmlIgnore]
        public Type FieldType
        {
            get { return _fieldType; }
            set { _fieldType = value; }
        }

        [XmlIgnore]
        public static Type BaseFieldType => typeof(string);

        /// <summary>
        /// Starts at 255, the value BaseMaxSize gives for string; the setter stores any int without
        /// range checks.
        /// </summary>
        private int _maxSize = 255;

        [XmlIgnore]
        public int MaxSize
        {
            get
            {
                return _maxSize;
            }
            set
            {
                _maxSize = value;
            }
        }

        /// <summary>
        /// Gives the default size for a field type: typeof(string) yields 255, and any other type,
        /// for example typeof(int), yields -1.
        /// </summary>
        public static int BaseMaxSize(Type fieldType)
        {
            if (fieldType == typeof(string))
            {
                return 255;
            }
            return -1;
        }

        private bool _isAcad = false;

        [XmlIgnore]
        public bool IsAcad
        {
            get { return _isAcad; }
            set { _isAcad = value; }
        }

        private bool _isPortProperty = false;

        [XmlIgnore]
        public bool IsPortProperty
        {
            get { return _isPortProperty; }
            set { _isPortProperty = value; }
        }

        private bool _isFastenerProperty = false;

        [XmlIgnore]
        public bool IsFastenerProperty
        {
            get { return _isFastenerProperty; }
            set { _isFastenerProperty = value; }
        }

        #region Compare()
        /// <summary>
        /// Compares the names, field type, size and the port and fastener flags; the Guid and
        /// IsAcad take no part. The cast to object avoids re-entering the overloaded ==.
        /// </summary>
        public bool Compare(BoltCalculationSettingsColumnInfo second)
        {
            if ((object)second == null)
            {
                return false;
            }
            return (
                Name == second.Name &&
                    PropertyName == second.PropertyName &&
                    DisplayName == second.DisplayName &&
                    FieldType == second.FieldType &&
                    MaxSize == second.MaxSize &&
                    IsPortProperty == second.IsPortProperty &&
                    IsFastenerProperty == second.IsFastenerProperty);
        }

        #endregion

        #region Equal()


        /// <summary>
        /// Two nulls are equal and one null is not; otherwise both arguments are cast to this class
        /// without a check before Compare runs.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null)
            {
                return false;
            }
            if (second == null)
            {
                return false;
            }

            return ((BoltCalculationSettingsColumnInfo)first).Compare((BoltCalculationSettingsColumnInfo)second);
        }

        /// <summary>
        /// The is test makes an object of any other type compare unequal instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            return (second is BoltCalculationSettingsColumnInfo && Compare((BoltCalculationSettingsColumnInfo)second));
        }

        #endregion

        #region Equal Operators
        public static bool operator ==(BoltCalculationSettingsColumnInfo first, BoltCalculationSettingsColumnInfo second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(BoltCalculationSettingsColumnInfo first, BoltCalculationSettingsColumnInfo second)
        {
            return !Equals(first, second);
        }
        #endregion

        #region GetHashCode()
        /// <summary>
        /// Uses the part type's scheme: start at 21, then for each member multiply by 3 and XOR its
        /// hash, with null or empty strings adding 0.
        /// </summary>
        public override int GetHashCode()
        {
            // Just some random prime numbers
            return (((((((unchecked(7 * 3) ^
                (string.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode())) * 3 ^
                (string.IsNullOrEmpty(PropertyName) ? 0 : PropertyName.GetHashCode())) * 3 ^
                (string.IsNullOrEmpty(DisplayName) ? 0 : DisplayName.GetHashCode())) * 3 ^
                FieldType.GetHashCode()) * 3 ^
                MaxSize.GetHashCode()) * 3 ^
                IsAcad.GetHashCode()) * 3 ^
                IsPortProperty.GetHashCode()) * 3 ^
                IsFastenerProperty.GetHashCode();
        }
        #endregion
    }
    #endregion
}

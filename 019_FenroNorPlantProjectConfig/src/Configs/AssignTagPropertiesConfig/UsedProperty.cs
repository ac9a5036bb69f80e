/*
 * Describes one property entry of a used class: its name, a selection state, and an optional
 * additional tag format and related class, all stored as XML attributes. Reading State folds older
 * state values into Inherited, Selected or NotSelected, and the ShouldSerialize methods keep
 * defaults and empty strings out of the file. Compare checks all four fields and backs Equals and
 * the == and != operators. HasChanges uses those operators against the snapshot made by
 * MakeSaveCopy.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig
{
    [Serializable]
    [XmlRoot("UsedProperty")]
    public class UsedProperty
    {
        private UsedProperty _saveCopy;

        private static ILog _log => LogHelper.Log();
        /// <summary>
        /// A default entry has no name and is Selected, the value that ShouldSerializeState leaves
        /// out of the file.
        /// </summary>
        public UsedProperty()
        {
            Name = null;
            State = PropertyStates.Selected;
        }

        public UsedProperty(String name, PropertyStates state)
        {
            Name = name;
            State = state;
        }

        public UsedProperty(String name, PropertyStates state, String additionalTagFormat)
        {
            Name = name;
            State = state;
            AdditionalTagFormat = additionalTagFormat;
        }

        public UsedProperty(String name, PropertyStates state, String additionalTagFormat, String relatedClass)
        {
            Name = name;
            State = state;
            AdditionalTagFormat = additionalTagFormat;
            RelatedClass = relatedClass;
        }

        [XmlAttribute]
        public String Name { get; set; }

        private PropertyStates _state = PropertyStates.Selected;

        [XmlAttribute]
        public PropertyStates State
        {
            // Older values are mapped and stored back on read: CheckedInParent and
            // UncheckedInParent become Inherited, CheckedInCurrent becomes Selected, and
            // UncheckedInCurrent becomes NotSelected. A file entry with State="CheckedInCurrent"
            // therefore reads back as Selected and is not written again.
            get
            {
                if (_state == PropertyStates.CheckedInParent || _state == PropertyStates.UncheckedInParent)
                {
                    _state = PropertyStates.Inherited;
                }
                else if (_state == PropertyStates.CheckedInCurrent)
                {
                    _state = PropertyStates.Selected;
                }
                else if (_state == PropertyStates.UncheckedInCurrent)
                {
                    _state = PropertyStates.NotSelected;
                }

                return _state;
            }

            set => _state = value;
        }

        /// <summary>
        /// Selected is the default and is never written. NotSelected is always written, so that it
        /// is not read back as Selected.
        /// </summary>
        public Boolean ShouldSerializeState()
        {
            return State != PropertyStates.Selected;
        }

        [XmlAttribute]
        public String AdditionalTagFormat { get; set; }

        public Boolean ShouldSerializeAdditionalTagFormat()
        {
            return !String.IsNullOrEmpty(AdditionalTagFormat);
        }

        [XmlAttribute]
        public String RelatedClass { get; set; }

        public Boolean ShouldSerializeRelatedClass()
        {
            return !String.IsNullOrEmpty(RelatedClass);
        }

        public Boolean ShouldSerializeUsedProperty()
        {
            // An entry is kept unless it is NotSelected with neither a format nor a related class;
            // for example, Name="Size" State="NotSelected" alone returns false.
            return State != PropertyStates.NotSelected || !String.IsNullOrEmpty(AdditionalTagFormat) || !String.IsNullOrEmpty(RelatedClass);
        }

        [XmlIgnore]
        public UsedProperty SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public Boolean HasChanges()
        {
            // Uses the overloaded != operator against SaveCopy, so with no snapshot the result is
            // true. AreTablesMissing is consulted only when nothing differs.
            Boolean retval = this != SaveCopy;
            if (!retval)
            {
                retval = AreTablesMissing();
            }
            return retval;
        }

        public Boolean AreTablesMissing()
        {
            return false;
        }

        public Boolean HasErrors()
        {
            return false;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public Boolean IsValid()
        {
            return true;
        }

        public UsedProperty Clone(Boolean makeSaveCopy = false)
        {
            UsedProperty retval = new();
            retval.AssignFrom(this, makeSaveCopy);
            return retval;
        }

        public void AssignFrom(UsedProperty src, Boolean makeSaveCopy = false)
        {
            Name = src.Name.StringCopy();
            // State is read through its getter, so the copy holds the already mapped state.
            State = src.State;
            AdditionalTagFormat = src.AdditionalTagFormat.StringCopy();
            RelatedClass = src.RelatedClass.StringCopy();
        }

        public Boolean Compare(UsedProperty second)
        {
            if (second == null)
            {
                return false;
            }

            // Strings are compared ordinally and case-sensitively. RelatedClass treats null and
            // empty as equal, but AdditionalTagFormat does not, so null against "" there counts as
            // a difference.
            if (Name != second.Name ||
                State != second.State ||
                AdditionalTagFormat != second.AdditionalTagFormat ||
                (RelatedClass ?? String.Empty) != (second.RelatedClass ?? String.Empty))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Backs the == and != operators: two nulls are equal and one null is not. Otherwise both
        /// arguments are cast to UsedProperty, so other types throw InvalidCastException.
        /// </summary>
        public static Boolean Equals(object first, object second)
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
            UsedProperty a = (UsedProperty)first;
            if (!a.Compare((UsedProperty)second))
            {
                return false;
            }
            return true;
        }

        public override Boolean Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (second is not UsedProperty)
            {
                return false;
            }
            UsedProperty b = (UsedProperty)second;
            if (!Compare(b))
            {
                return false;
            }
            return true;
        }

        public static Boolean operator ==(UsedProperty first, UsedProperty second)
        {
            return Equals(first, second);
        }

        public static Boolean operator !=(UsedProperty first, UsedProperty second)
        {
            return !Equals(first, second);
        }

        public override Int32 GetHashCode()
        {
            // Starts at 7; for Name, State, AdditionalTagFormat and RelatedClass in turn, it
            // multiplies by 3 and XORs the field's hash, using 0 for a null string.
            return ((((((7 * 3) ^ ((Name != null) ? Name.GetHashCode() : 0)) * 3) ^ State.GetHashCode()) * 3) ^ ((AdditionalTagFormat != null) ? AdditionalTagFormat.GetHashCode() : 0)) * 3 ^ ((RelatedClass != null) ? RelatedClass.GetHashCode() : 0);
        }
    }
}

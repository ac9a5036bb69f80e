/*
 * Pairs a property Name with a PropertyStates value and tracks edits against a snapshot.
 * MakeSaveCopy stores a clone as SaveCopy, and HasChanges compares the live object to it through
 * the overloaded != operator. CloneAs and AssignAs copy the same two fields into the UsedProperty
 * type of the parent namespace.
 */
using System;
using log4net;

using System.Xml.Serialization;

using FenroNor.PlantToolLogger; 
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;


namespace FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.V1
{
    [Serializable]
    [XmlRoot("UsedProperty")]
    public class UsedProperty
    {
        static ILog Log { get { return LogHelper.Log(); } }


        private UsedProperty _saveCopy;
        public UsedProperty()
        {
            // XmlSerializer uses this constructor, so a deserialized entry has Name null and State
            // UncheckedInParent until the XML fills them in.
            Name = null;
            State = PropertyStates.UncheckedInParent;
        }
        public UsedProperty(string name, PropertyStates state)
        {
            Name = name;
            State = state;
        }
        public string Name { get; set; }
        public PropertyStates State { get; set; }

        [XmlIgnore]
        public UsedProperty SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }
        /// <summary>
        /// True when there is no snapshot (this != null) or when Name or State differ from it.
        /// AreTablesMissing always returns false, so it never adds a change.
        /// </summary>
        public bool HasChanges()
        {
            bool retVal = this != SaveCopy;
            return retVal ? retVal : AreTablesMissing();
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

        public UsedProperty Clone(bool makeSaveCopy = false)
        {
            UsedProperty clone = new UsedProperty();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Copies only Name and State. The makeSaveCopy argument is not read, so the copy carries
        /// no SaveCopy of its own.
        /// </summary>
        public void AssignFrom(UsedProperty src, bool makeSaveCopy = false)
        {
            Name = src.Name.StringCopy();
            State = src.State;
        }

        public FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedProperty CloneAs(bool makeSaveCopy = false)
        {
            FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedProperty clone = new FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedProperty();
            AssignAs(clone, makeSaveCopy);
            return clone;

        }
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedProperty clone, bool makeSaveCopy = false)
        {
            clone.Name = Name.StringCopy();
            clone.State = State;
        }


        /// <summary>
        /// Name uses ordinal string ==, so names that differ only in case differ.
        /// </summary>
        public bool Compare(UsedProperty second)
        {
            if (second == null)
            {
                return false;
            }
            if (Name != second.Name ||
                State != second.State)
                return false;
            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) and is what == and != call; a non-null argument of
        /// another type throws at the cast.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((UsedProperty)first).Compare((UsedProperty)second);

        }
        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return second is UsedProperty && Compare((UsedProperty)second);
        }
        public static bool operator ==(UsedProperty first, UsedProperty second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(UsedProperty first, UsedProperty second)
        {
            return !Equals(first, second);
        }
        /// <summary>
        /// Because * binds tighter than ^, this computes ((21 ^ nameHash) * 3) ^ stateHash; a null
        /// Name gives 63 ^ stateHash.
        /// </summary>
        public override int GetHashCode()
        {
            return (((((7 * 3 ^
              (Name != null ? Name.GetHashCode() : 0))) * 3) ^ State.GetHashCode()));
        }
    }
}

using System;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.V2
{
    /// <summary>
    /// Objekt-Eigenschaft
    /// </summary>
    [Serializable, XmlRoot(ElementName = "UsedProperty")]
    public class UsedProperty
    {
        /// <summary>
        /// Snapshot taken by MakeSaveCopy and compared by HasChanges.
        /// </summary>
        UsedProperty _saveCopy;

#region Properties

        static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UsedProperty"/> Klasse.
        /// </summary>
        public UsedProperty()
        {
            Name = null;
            // The default state applies to instances the serializer creates before it reads the
            // attributes.
            State = PropertyStates.UncheckedInParent;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UsedProperty"/> Klasse.
        /// </summary>
        public UsedProperty(string name, PropertyStates state)
        {
            Name = name;
            State = state;
        }

        /// <summary>
        /// Name der Eigenschaft
        /// </summary>
        [XmlAttribute] public string Name { get; set; }
        
        /// <summary>
        /// Status der Eigenschaft
        /// </summary>
        [XmlAttribute] public PropertyStates State { get; set; }

#endregion


#region IPersistable

        /// <summary>
        /// Speicherkopie
        /// </summary>
        [XmlIgnore]
        public UsedProperty SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// Änderungen vorhanden
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            // Without a snapshot this is true, since a non-null instance never equals null.
            var hasChanges = this != SaveCopy;
            if (hasChanges) return true;
            return AreTablesMissing();
        }
        
        /// <summary>
        /// Fehler vorhanden
        /// </summary>
        /// <returns></returns>
        public bool AreTablesMissing()
        {
            return false;
        }

        /// <summary>
        /// Fehler vorhanden
        /// </summary>
        /// <returns></returns>
        public bool HasErrors()
        {
            return false;
        }

        /// <summary>
        /// Speicherkopie erstellen
        /// </summary>
        /// <returns></returns>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Ist gültig
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Klon erstellen
        /// </summary>
        /// <returns></returns>
        public UsedProperty Clone(bool makeSaveCopy = false)
        {
            var clone = new UsedProperty();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Zuweisen von
        /// </summary>
        public void AssignFrom(UsedProperty src, bool makeSaveCopy = false)
        {
            // Copies only Name and State; the snapshot is not carried over.
            Name = src.Name.StringCopy();
            State = src.State;
        }

        /// <summary>
        /// Converts to the unversioned UsedProperty type used outside V2.
        /// </summary>
        public FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedProperty CloneAs(bool makeSaveCopy = false)
        {
            var clone = new FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedProperty();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        public void AssignAs(FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedProperty clone, bool makeSaveCopy = false)
        {
            clone.Name = Name.StringCopy();
            clone.State = State;
        }


        /// <summary>
        /// Vergleichen
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare(UsedProperty second)
        {
            if (second == null) return false;
            // Uses ordinal string comparison, so names that differ only in case count as different
            // properties.
            if (Name != second.Name) return false;
            if (State != second.State) return false;


            return true;
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static new bool Equals(object first, object second)
        {
            // Hides object.Equals so that == and != compare values. Two nulls are equal.
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;
            // Arguments that are not UsedProperty throw on the cast.
            return ((UsedProperty)first).Compare((UsedProperty)second);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object second)
        {
            if (second == null) return false;
            return second is UsedProperty && Compare((UsedProperty)second);
        }
        /// <summary>
        /// ==
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator ==(UsedProperty first, UsedProperty second) => Equals(first, second);
        /// <summary>
        /// !=
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator !=(UsedProperty first, UsedProperty second) => !Equals(first, second);

        /// <summary>
        /// Hasg ermitteln
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Computed as ((7*3) ^ nameHash) * 3 ^ stateHash. With a null Name and a State
                // hash of 0 this gives 21*3 = 63.
                return (((7 * 3) ^ (Name != null ? Name.GetHashCode() : 0)) * 3) ^ State.GetHashCode();
            }
        }
#endregion
    }
}

/*
 * Stores one class name with its UsedProperty list as an XML settings node, writing Name as a
 * child element. Change tracking uses SaveCopy: MakeSaveCopy stores a deep clone, and HasChanges
 * compares the live object with it through the overloaded != operator. Equality runs from the
 * operators through the static Equals into Compare, which checks the name and then matches
 * properties by name, so property order does not matter. CloneAs and AssignAs turn the object into
 * the UsedClass type of the parent AssignTagPropertiesConfig namespace, converting each property
 * through its own CloneAs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.PlantToolsCommon;
using log4net;
using System.Xml.Serialization;


namespace FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.V1
{
    /// <summary>
    /// Verwendete Klasse speichern
    /// </summary>
    [Serializable, XmlRoot("UsedClass")]
    public class UsedClass
    {
        /// <summary>
        /// Snapshot returned by SaveCopy; it stays null until MakeSaveCopy or the setter fills it.
        /// </summary>
        UsedClass _saveCopy;


        /// <summary>
        /// Looks up the logger again on each access instead of keeping it in a field.
        /// </summary>
        static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UsedClass"/> Klasse.
        /// </summary>
        public UsedClass()
        {
            // Starts with no name and an empty, non-null property list, so Properties can be used
            // right after construction.
            Name = null;
            Properties = new List<UsedProperty>();
        }


        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UsedClass"/> Klasse.
        /// </summary>
        public UsedClass(string name)
        {
            // Same empty property list as the default constructor; only the name is given.
            Name = name;
            Properties = new List<UsedProperty>();
        }

        /// <summary>
        /// Id der Klasse
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Object-Eigenschaften
        /// </summary>
        [XmlArray("Properties"), XmlArrayItem("UsedProperty")]
        public List<UsedProperty> Properties { get; set; }

        #region IPersistable

        /// <summary>
        /// Speicherkopie
        /// </summary>
        [XmlIgnore]
        public UsedClass SaveCopy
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
            // With no save copy this is true, because != goes to the static Equals, which returns
            // false when only the second argument is null.
            var hasChanges = this != SaveCopy;
            if (hasChanges) return true;
            // AreTablesMissing returns false, so a match with the save copy means no changes.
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
            // Deep clone, so later edits to this object or its properties do not reach the
            // snapshot.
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
        public UsedClass Clone(bool makeSaveCopy = false)
        {
            // The clone gets a new list of cloned properties, but not this object's SaveCopy, so
            // its own SaveCopy stays null.
            var clone = new UsedClass();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Zuweisen von
        /// </summary>
        public void AssignFrom(UsedClass src, bool makeSaveCopy = false)
        {
            // Name is copied before the list check, so it is always taken over from src.
            Name = src.Name.StringCopy();

            // When src has no list, the current Properties list is left as it is rather than
            // cleared.
            if (src.Properties != null)
            {
                Properties = new List<UsedProperty>();
                foreach (var item in src.Properties)
                {
                    // Null entries stay null at the same position, so the copy keeps the list
                    // count.
                    Properties.Add(item?.Clone());
                }
            }
        }

        /// <summary>
        /// Builds the UsedClass of the parent AssignTagPropertiesConfig namespace, a different type
        /// from this one.
        /// </summary>
        public FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedClass CloneAs(bool makeSaveCopy = false)
        {
            var clone = new FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedClass();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        public void AssignAs(FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedClass clone, bool makeSaveCopy = false)
        {
            clone.Name = Name.StringCopy();

            // If Properties is null, clone.Properties is not touched and keeps whatever the target
            // already holds.
            if (Properties != null)
            {
                clone.Properties = new List<FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedProperty>();
                foreach (var item in Properties)
                {
                    // Each property is converted with its own CloneAs, so the target list holds
                    // the parent namespace's UsedProperty type.
                    clone.Properties.Add(item?.CloneAs(false));
                }
            }
        }


        /// <summary>
        /// Vergleichen
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare(UsedClass second)
        {
            // Here == goes to the static Equals, whose null checks answer before any call to
            // Compare, so there is no recursion.
            if (second == null) return false;
            // String equality is ordinal and case-sensitive; a null name equals only another null
            // name.
            if (Name != second.Name) return false;


            if (Properties != null && second.Properties != null)
            {
                // Equal counts plus a name match for every entry of this list make the lists
                // equal; the order of the entries is not checked.
                if (Properties.Count != second.Properties.Count) return false;
                foreach (var baseUsedProperty in Properties)
                {
                    // Takes the first entry of second whose Name equals this entry's Name.
                    var secondUsedProperty = second.Properties.FirstOrDefault(o => o.Name.Equals(baseUsedProperty.Name));
                    if (secondUsedProperty == null) return false;
                    // != on UsedProperty compares both Name and State.
                    if (baseUsedProperty != secondUsedProperty) return false;
                }
            }
            else if (Properties == null && second.Properties != null || Properties != null && second.Properties == null) return false;
            // Reached when both lists match or both are null.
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
            // Hides object.Equals(object, object) for calls in this class, including both
            // operators; two nulls are equal, one null is not.
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;
            // Both arguments are cast to UsedClass, so only UsedClass instances are expected here.
            return ((UsedClass)first).Compare((UsedClass)second);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object second)
        {
            if (second == null) return false;
            // The is check returns false for other types before the cast.
            return second is UsedClass && Compare((UsedClass)second);
        }
        /// <summary>
        /// ==
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator ==(UsedClass first, UsedClass second) => Equals(first, second);
        /// <summary>
        /// !=
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator !=(UsedClass first, UsedClass second) => !Equals(first, second);

        /// <summary>
        /// Hasg ermitteln
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 7;
                // Example: a null Name gives (7 * 3) ^ 0 = 21, which is also the result for an
                // empty list.
                hash = (hash * 3) ^ (Name != null ? Name.GetHashCode() : 0);

                if (Properties != null)
                {
                    // Each property is folded in as hash * 3 XOR its hash, in list order, and a
                    // null entry adds 0; unchecked lets the multiplication wrap on overflow
                    // instead of throwing.
                    foreach (var usedIgnoreDesc in Properties) hash = (hash * 3) ^ (usedIgnoreDesc != null ? usedIgnoreDesc.GetHashCode() : 0);
                }
                return hash;
            }
        }
        #endregion

    }
}

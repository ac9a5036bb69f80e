/*
 * Holds one class name and its UsedProperty list as an XML settings node, with Name written as an
 * XML attribute. A deep clone kept in SaveCopy by MakeSaveCopy is the reference HasChanges
 * compares against through the != operator. The operators call the static Equals, which hands
 * non-null pairs to Compare; Compare matches properties by name, so their order in the list is
 * irrelevant. CloneAs and AssignAs produce the parent AssignTagPropertiesConfig namespace's
 * UsedClass, converting each property with its own CloneAs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.V2
{
    /// <summary>
    /// Verwendete Klasse speichern
    /// </summary>
    [Serializable, XmlRoot(ElementName = "UsedClass")]
    public class UsedClass
    {
        /// <summary>
        /// Backing field of SaveCopy; null until MakeSaveCopy runs or a caller sets it.
        /// </summary>
        UsedClass _saveCopy;


        /// <summary>
        /// Each access fetches the logger anew from PlantToolLogger.
        /// </summary>
        static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UsedClass"/> Klasse.
        /// </summary>
        public UsedClass()
        {
            // No name yet, but a non-null empty property list, so callers can add properties at
            // once.
            Name = null;
            Properties = new List<UsedProperty>();
        }


        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UsedClass"/> Klasse.
        /// </summary>
        public UsedClass(string name)
        {
            // Takes the given name and, as in the default constructor, an empty property list.
            Name = name;
            Properties = new List<UsedProperty>();
        }

        /// <summary>
        /// Id der Klasse
        /// </summary>
        [XmlAttribute] public string Name { get; set; }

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
            // Plain snapshot storage; nothing here checks whether it matches the live data.
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// Änderungen vorhanden
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            // A missing save copy counts as a change: != calls the static Equals, which returns
            // false for one null argument.
            var hasChanges = this != SaveCopy;
            if (hasChanges) return true;
            // AreTablesMissing returns false, so an equal save copy means HasChanges is false.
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
            // The snapshot holds cloned properties, so edits to the live list do not reach it.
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
            // A fresh instance filled by AssignFrom; SaveCopy is not carried over, so the clone's
            // SaveCopy is null.
            var clone = new UsedClass();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Zuweisen von
        /// </summary>
        public void AssignFrom(UsedClass src, bool makeSaveCopy = false)
        {
            // The name is taken over whether or not src has a property list.
            Name = src.Name.StringCopy();
          
            // A null list in src leaves this object's current list untouched instead of clearing
            // it.
            if (src.Properties != null)
            {
                Properties = new List<UsedProperty>();
                foreach (var item in src.Properties)
                {
                    // Each property is cloned, and a null entry is kept as null so the counts
                    // still match.
                    Properties.Add(item?.Clone());
                }
            }
        }

        /// <summary>
        /// Produces the parent AssignTagPropertiesConfig namespace's UsedClass, a distinct type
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

            // A null Properties leaves clone.Properties as the target already had it.
            if (Properties != null)
            {
                clone.Properties = new List<FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.UsedProperty>();
                foreach (var item in Properties)
                {
                    // Every item becomes the parent namespace's UsedProperty through its CloneAs;
                    // null items stay null.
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
            // Compare's == null goes to the static Equals and never back into Compare.
            if (second == null) return false;
            // Ordinal, case-sensitive string comparison; null matches only null.
            if (Name != second.Name) return false;


            if (Properties != null && second.Properties != null)
            {
                // After equal counts, every entry here must find an equal partner by name in
                // second; list order plays no part.
                if (Properties.Count != second.Properties.Count) return false;
                foreach (var baseUsedProperty in Properties)
                {
                    // The static string.Equals treats two null names as equal and returns false
                    // for exactly one null, without calling a method on o.Name.
                    var secondUsedProperty = second.Properties.FirstOrDefault(o => string.Equals(o.Name, baseUsedProperty.Name));
                    if (secondUsedProperty == null) return false;
                    // The UsedProperty operator compares Name and State of the pair.
                    if (baseUsedProperty != secondUsedProperty) return false;
                }
            }
            else if (Properties == null && second.Properties != null || Properties != null && second.Properties == null) return false;
            // True when the lists matched or both were null.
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
            // Hides object.Equals(object, object) inside this class and backs both operators: two
            // nulls are equal, one null is not.
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;
            // Casts both arguments to UsedClass, so only UsedClass values are meant to reach here.
            return ((UsedClass)first).Compare((UsedClass)second);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object second)
        {
            // Other types fail the is check and return false without a cast.
            if (second == null) return false;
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
                // Example: with a null Name the hash becomes 21 = (7 * 3) ^ 0, and an empty list
                // leaves it at 21.
                hash = (hash * 3) ^ (Name != null ? Name.GetHashCode() : 0);
                
                if (Properties != null)
                {
                    // Each property folds in as hash * 3 XOR its hash in list order, null adding
                    // 0; unchecked wraps any overflow instead of throwing.
                    foreach (var usedIgnoreDesc in Properties) hash = (hash * 3) ^ (usedIgnoreDesc != null ? usedIgnoreDesc.GetHashCode() : 0);
                }
                return hash;
            }
        }
        #endregion
    }
}

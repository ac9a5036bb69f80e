/*
 * Keeps the visible, read-only and display-name settings of one column together with a
 * per-instance Guid that XML serialization leaves out. Clone and AssignFrom copy all four values,
 * Guid included, so a copy compares equal to its source. MakeSaveCopy stores such a copy in
 * SaveCopy as a snapshot to compare against later. Equality, both operators and the hash code all
 * rest on the same four fields.
 */
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.BlockEditor.Model
{
    public class ClassNewColumnInfo
    {
        /// <summary>
        /// Every new instance gets a fresh Guid. Because the Guid is not serialized, an instance
        /// read back from XML also gets a new one unless AssignFrom or the setter overwrites it.
        /// </summary>
        private Guid _classNewColumnInfoGuid = Guid.NewGuid();

        public bool Visible { get; set; }

        public bool ReadOnly { get; set; }

        public string DisplayName { get; set; }

        
        [XmlIgnore]
        public Guid ClassNewColumnInfoGuid
        {
            get { return this._classNewColumnInfoGuid; }
            set { this._classNewColumnInfoGuid = value; }
        }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }

        private ClassNewColumnInfo _saveCopy;
        [XmlIgnore]
        public ClassNewColumnInfo SaveCopy
        {
            get { return this._saveCopy; }
            set { this._saveCopy = value; }
        }

        public void MakeSaveCopy()
        {
            // The snapshot is a separate object, so later edits to this instance leave it
            // unchanged. Compare against SaveCopy returns false once any of the four fields
            // differs.
            this.SaveCopy = this.Clone(true);
        }
        public ClassNewColumnInfo Clone(bool makeSaveCopy = false)
        {
            ClassNewColumnInfo clone = new ClassNewColumnInfo();
            clone.AssignFrom(this, makeSaveCopy);

            return clone;
        }

        public void AssignFrom(ClassNewColumnInfo src, bool makeSaveCopy = false)
        {
            this.Visible = src.Visible;
            this.ReadOnly = src.ReadOnly;
            this.DisplayName = src.DisplayName.StringCopy();
            // Copying the Guid makes the target equal to the source under Compare, not just alike
            // in its visible settings.
            this.ClassNewColumnInfoGuid = src.ClassNewColumnInfoGuid;
  
        }

        public override string ToString()
        {
            return "ClassNewColumnInfo <'" + this.ClassNewColumnInfoGuid.ToString() +  
                "' '" + this.DisplayName + "' " + this.Visible.ToString() + ">";
        }

        public bool Compare(ClassNewColumnInfo second)
        {
            if (second == null)
                return false;

            return 
                this.Visible == second.Visible &&
                this.ReadOnly == second.ReadOnly &&
                this.DisplayName == second.DisplayName &&
                this.ClassNewColumnInfoGuid == second.ClassNewColumnInfoGuid;

        }

        /// <summary>
        /// The parameters are typed object, so the null tests are reference checks and do not
        /// re-enter the overloaded == operator. Two nulls are equal and one null is not. Otherwise
        /// both arguments are cast, so a value of another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {

            if (first == null && second == null)
                return true;

            if (first == null)
                return false;

            if (second == null)
                return false;            

            return ((ClassNewColumnInfo)first).Compare((ClassNewColumnInfo)second);
        }

        /// <summary>
        /// Override Equals method
        /// </summary>
        public override bool Equals(object second)
        {

            if (second == null)
                return false;

            if (!(second is ClassNewColumnInfo))
                return false;

            return this.Compare((ClassNewColumnInfo)second);
        }

        /// <summary>
        /// Overload operator "==" for Equal check
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator ==(ClassNewColumnInfo first, ClassNewColumnInfo second)
        {

            return Equals(first, second);
        }

        /// <summary>
        /// Overload operator "!=" for Unequal check
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator !=(ClassNewColumnInfo first, ClassNewColumnInfo second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Overridden since Equals method is overridden
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            const int prime = 3;
            // Folds in the same four fields that Compare uses, so equal objects hash alike.
            // Example: Visible true and ReadOnly false give ((21 ^ 1) * 3 ^ 0) * 3 = 180 before
            // the name and Guid are mixed in. A null DisplayName contributes 0.
            return (((((((unchecked(7 * prime) ^ this.Visible.GetHashCode()) * prime) ^ this.ReadOnly.GetHashCode()) * prime) ^ (DisplayName != null ? this.DisplayName.GetHashCode() : 0)) * prime) ^ this.ClassNewColumnInfoGuid.GetHashCode());
        }

    }
}

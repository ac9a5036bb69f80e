/*
 * Holds one link between a class column and an external column, plus a Visible flag, as an XML
 * element with value equality, cloning and a saved copy. Unlike the group classes, AssignFrom
 * copies the Guid, and the Guid is part of Compare and GetHashCode. A clone therefore equals its
 * source, while a separately created entry with the same columns does not. LinkedFieldsGroup keeps
 * a list of these entries and compares them position by position.
 */
using System;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Holds the edited linked column definition
    /// 
    /// </summary>

    public class LinkedColumnInfo
    {
        #region Private field declarations

        /// <summary>
        /// Holds a copy of the saved group
        /// </summary>
        private LinkedColumnInfo _saveCopy = null;

        #endregion

        #region Constructors

        public LinkedColumnInfo()
        {
        }

        #endregion

        #region Public Properties

        [XmlElement(ElementName="ClassColumn")]
        public string ClassColumn { get; set; }

        [XmlElement(ElementName="ExternalColumn")]
        public string ExternalColumn { get; set; }

        /// <summary>
        /// Serialized as an attribute; false unless set.
        /// </summary>
        [XmlAttribute("Visible")]
        public bool Visible { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// A new random Guid for each instance and not serialized, so entries read from XML get new
        /// Guids and do not equal entries created before.
        /// </summary>
        private System.Guid _linkedColumnInfoGuid = System.Guid.NewGuid();

        [XmlIgnore]
        public Guid LinkedColumnInfoGuid
        {
            get { return this._linkedColumnInfoGuid; }
            set { _linkedColumnInfoGuid = value; }
        }

        [XmlIgnore]
        public bool HasErrors
        {
            get { return false; }
        }

        [XmlIgnore]
        public LinkedColumnInfo SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }
        
        /// <summary>
        /// This will make a copy that can ONLY be used as the origional for comparisons after saving
        /// </summary>
        public void MakeSaveCopy()
        {
            // Stores a clone with the same Guid, so the saved copy equals this entry until one of
            // its fields is edited.
            this.SaveCopy = Clone(true);
        }

        /// <summary>
        /// The clone keeps the source's Guid because AssignFrom copies it, so the clone compares
        /// equal to the source.
        /// </summary>
        public LinkedColumnInfo Clone(bool makeSaveCopy = false)
        {
            var newdg = new LinkedColumnInfo();
            newdg.AssignFrom(this, makeSaveCopy);
            return newdg;
        }

        /// <summary>
        /// Copies all four values, including the Guid, replacing the Guid this instance was created
        /// with.
        /// </summary>
        public void AssignFrom(LinkedColumnInfo src, bool makeSaveCopy = false)
        {
            this.Visible = src.Visible;
            this.ClassColumn = src.ClassColumn.StringCopy();
            this.ExternalColumn = src.ExternalColumn.StringCopy();
            this.LinkedColumnInfoGuid = src.LinkedColumnInfoGuid;
        }

        public override string ToString()
        {
            // Includes both column names and the Visible flag next to the Guid, so entries can be
            // told apart in logs.
            return
                $"{base.ToString()} <{this.LinkedColumnInfoGuid}> (V2), <{this.ClassColumn}>, <{this.ExternalColumn}>, <{this.Visible}>";
        }
        public bool Compare(LinkedColumnInfo second)
        {
            if ((object)second == null)
                return false;
            // All four values must match; the strings use ordinal equality and the Guid must be
            // identical.
            return (this.Visible == second.Visible) && 
                   (this.ClassColumn == second.ClassColumn) && 
                   (this.ExternalColumn == second.ExternalColumn) && 
                   (this.LinkedColumnInfoGuid == second.LinkedColumnInfoGuid);
        }

        /// <summary>
        /// Hides object.Equals(object, object): two nulls are equal and one null is not; otherwise
        /// both arguments are cast, so another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null) return false;
            if (second == null)
                return false;
            return ((LinkedColumnInfo) first).Compare((LinkedColumnInfo) second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            // Returns false for null or for a non-LinkedColumnInfo instead of throwing.
            return (second is LinkedColumnInfo) && this.Compare((LinkedColumnInfo) second);
        }

        public static bool operator ==(LinkedColumnInfo first, LinkedColumnInfo second)
        {
            // Goes through the static Equals, which is what LinkedFieldsGroup.Compare relies on
            // when it uses != on entries.
            return Equals(first, second);
        }

        public static bool operator !=(LinkedColumnInfo first, LinkedColumnInfo second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Folds Visible, both columns and the Guid into the hash with multiply-by-3 then XOR,
            // starting from 21; a null column adds 0.
            return ((((((7 * 3) ^ this.Visible.GetHashCode()) * 3 ^ 
                       (this.ClassColumn != null ? this.ClassColumn.GetHashCode() : 0)) * 3) ^
                     (this.ExternalColumn != null ? this.ExternalColumn.GetHashCode() : 0)) * 3 ^ 
                     this.LinkedColumnInfoGuid.GetHashCode());
        }
        
        #endregion
    }
}

using System.Xml;
using System.Xml.Serialization;
using log4net;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.Enums;
using System.Linq;
using FenroNor.PlantToolLogger;
using Utilities = FenroNor.PlantProjectConfig.Utilities;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig
{
    /// <summary>
    /// A property taken from a related class and identified by RelatedClassName plus Name.
    /// Property.Compare includes RelatedClassName for this type.
    /// </summary>
    [XmlRoot("RelatedClassProperty")]
    public class RelatedClassProperty : Property
    {
        private RelatedClassProperty _saveCopy;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        [XmlAttribute]
        public string RelatedClassName { get; set; }

        /// <summary>
        /// Example: RelatedClassName "Pump" and Name "Tag" give "Pump.Tag". A null part is treated
        /// as empty, so a null class name gives ".Tag".
        /// </summary>
        public string GetNameIncludingClassName()
        {
            return RelatedClassName + @"." + Name;
        }

        /// <summary>
        /// The identical stored config within Project
        /// </summary>
        [XmlIgnore]
        public new RelatedClassProperty SaveCopy
        {
            // Hides Property.SaveCopy. Code holding a Property reference sees the base field,
            // which MakeSaveCopy here does not set.
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }


        #region Overridden members

        /// <summary>
        /// With no snapshot, this property counts as changed.
        /// </summary>
        public override bool HasChanges()
        {
            var change = this != SaveCopy;
            if (!change)
            {
                change = AreTablesMissing();
            }
            return change;
        }

        public override bool AreTablesMissing()
        {
            return false;
        }

        /// <summary>
        /// Returns true if the instance has error(s).
        /// </summary>
        /// <returns></returns>
        public override bool HasErrors()
        {
            return false;
        }

        /// <summary>
        /// Copies all the data from this instance to SaveCopy.
        /// </summary>
        public override void MakeSaveCopy()
        {
            SaveCopy = Clone(true) as RelatedClassProperty;
        }

        /// <summary>
        /// Returns true if the instance is in a valid state.
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Deep copy of the instance.
        /// </summary>
        /// <returns></returns>
        public override Property Clone(bool makeSaveCopy = false)
        {
            RelatedClassProperty clone = new RelatedClassProperty();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// utility method for Clone.
        /// Should assign values from source to this.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public override void AssignFrom(Property source, bool makeSaveCopy = false)
        {
            // source must be a RelatedClassProperty; any other type makes src null and the next
            // line throws.
            var src = source as RelatedClassProperty;
            this.Name = src.Name.StringCopy();
            this.DisplayName = src.DisplayName.StringCopy();
            this.IsInherited = src.IsInherited;
            this.RelatedClassName = src.RelatedClassName.StringCopy();
            this.Visible = src.Visible;
            // The GUID is copied, so a clone equals its source under Compare. Reading
            // src.PropertyGuid creates a GUID on the source first if it had none.
            this.PropertyGuid = src.PropertyGuid;
        }
        #endregion
    }
}

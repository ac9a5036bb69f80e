/*
 * Defines a property row whose Clone and AssignFrom pair copies Name, DisplayName, IsInherited and
 * Visible into a new AcadProperty, and whose CloneAs and AssignAs pair copies the same four values
 * into the AcadProperty type of the enclosing PropertiesPaletteConfig namespace. MakeSaveCopy
 * stores such a clone as SaveCopy, and HasChanges later compares the live object against it
 * through the base Property equality.
 */
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2
{
    [XmlRoot("AcadProperty")]
    public class AcadProperty : Property
    {
        private AcadProperty _saveCopy;

        private static ILog Log => LogHelper.Log();

        [XmlIgnore]
        public AcadProperty SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// Goes through Property's != operator, which looks only at the runtime type, Name and, for
        /// related-class rows, RelatedClassName. A missing SaveCopy therefore counts as a change,
        /// while edits to DisplayName or Visible alone do not.
        /// </summary>
        public override bool HasChanges()
        {
            if (this != SaveCopy)
                return true;
            return AreTablesMissing();
        }

        public override bool AreTablesMissing()
        {
            return false;
        }

        public override bool HasErrors()
        {
            return false;
        }

        public override void MakeSaveCopy()
        {
            SaveCopy = Clone(true) as AcadProperty;
        }

        public override bool IsValid()
        {
            return true;
        }

        public override Property Clone(bool makeSaveCopy = false)
        {
            var retVal = new AcadProperty();
            retVal.AssignFrom(this, makeSaveCopy);
            return retVal;
        }

        /// <summary>
        /// The source must be an AcadProperty: the as-cast yields null for any other type, and the
        /// first member access then throws.
        /// </summary>
        public override void AssignFrom(Property source, bool makeSaveCopy = false)
        {
            var src = source as AcadProperty;
            Name = src.Name.StringCopy();
            DisplayName = src.DisplayName.StringCopy();
            IsInherited = src.IsInherited;
            Visible = src.Visible;
        }

        public override PlantProjectConfig.Configs.PropertiesPaletteConfig.Property CloneAs(bool makeSaveCopy = false)
        {
            var retVal = new PlantProjectConfig.Configs.PropertiesPaletteConfig.AcadProperty();
            AssignAs(retVal, makeSaveCopy);
            return retVal;
        }

        /// <summary>
        /// cloneSource is the target that gets filled, not a source that is read. It must be the
        /// PropertiesPaletteConfig AcadProperty, which is what CloneAs supplies.
        /// </summary>
        public override void AssignAs(PlantProjectConfig.Configs.PropertiesPaletteConfig.Property cloneSource,
            bool makeSaveCopy = false)
        {
            (cloneSource as PlantProjectConfig.Configs.PropertiesPaletteConfig.AcadProperty).Name = Name.StringCopy();
            (cloneSource as PlantProjectConfig.Configs.PropertiesPaletteConfig.AcadProperty).DisplayName =
                DisplayName.StringCopy();
            (cloneSource as PlantProjectConfig.Configs.PropertiesPaletteConfig.AcadProperty).IsInherited = IsInherited;
            (cloneSource as PlantProjectConfig.Configs.PropertiesPaletteConfig.AcadProperty).Visible = Visible;
        }
    }
}

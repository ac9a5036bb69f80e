/*
 * Provides a property row type that, like AcadProperty, copies Name, DisplayName, IsInherited and
 * Visible both in Clone/AssignFrom and in CloneAs/AssignAs, the latter targeting the ClassProperty
 * type of the PropertiesPaletteConfig namespace. MakeSaveCopy keeps a clone as SaveCopy for
 * HasChanges to compare against later. AreTablesMissing and HasErrors always report false, and
 * IsValid always reports true.
 */
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2
{
    [XmlRoot("ClassProperty")]
    public class ClassProperty : Property
    {
        private ClassProperty _saveCopy;

        private static ILog Log => LogHelper.Log();

        [XmlIgnore]
        public ClassProperty SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// The comparison runs through Property's operator, so only the runtime type, Name and, for
        /// related-class rows, RelatedClassName decide whether a change is seen. Having no SaveCopy
        /// at all also counts as a change.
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
            SaveCopy = Clone(true) as ClassProperty;
        }

        public override bool IsValid()
        {
            return true;
        }

        public override Property Clone(bool makeSaveCopy = false)
        {
            var retVal = new ClassProperty();
            retVal.AssignFrom(this, makeSaveCopy);
            return retVal;
        }

        /// <summary>
        /// A source that is not a ClassProperty becomes null in the as-cast, and the copy then
        /// throws NullReferenceException.
        /// </summary>
        public override void AssignFrom(Property source, bool makeSaveCopy = false)
        {
            var src = source as ClassProperty;
            Name = src.Name.StringCopy();
            DisplayName = src.DisplayName.StringCopy();
            IsInherited = src.IsInherited;
            Visible = src.Visible;
        }

        public override PlantProjectConfig.Configs.PropertiesPaletteConfig.Property CloneAs(bool makeSaveCopy = false)
        {
            var retVal = new PlantProjectConfig.Configs.PropertiesPaletteConfig.ClassProperty();
            AssignAs(retVal, makeSaveCopy);
            return retVal;
        }

        /// <summary>
        /// The argument is the object that gets written to. It must be the PropertiesPaletteConfig
        /// ClassProperty that CloneAs supplies.
        /// </summary>
        public override void AssignAs(PlantProjectConfig.Configs.PropertiesPaletteConfig.Property cloneSource,
            bool makeSaveCopy = false)
        {
            (cloneSource as PlantProjectConfig.Configs.PropertiesPaletteConfig.ClassProperty).Name =
                Name.StringCopy();
            (cloneSource as PlantProjectConfig.Configs.PropertiesPaletteConfig.ClassProperty).DisplayName =
                DisplayName.StringCopy();
            (cloneSource as PlantProjectConfig.Configs.PropertiesPaletteConfig.ClassProperty).IsInherited =
                IsInherited;
            (cloneSource as PlantProjectConfig.Configs.PropertiesPaletteConfig.ClassProperty).Visible = Visible;
        }
    }
}

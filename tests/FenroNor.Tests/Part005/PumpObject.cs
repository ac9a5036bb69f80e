/*
 * Fake services for one pump, each answering from fields of this instance, so tests can change the
 * pump's state and see what a form wrote. The data accessor reads and writes Values and the
 * Material acquisition mode; the database gives the class, its tag table, tag format and Material
 * pick list; the tag manager reports OtherTags as the existing tags and rejects those as not
 * unique. The class definition lists Tag, Type, Number and Material in that order, which fixes the
 * grid rows the form tests use.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolsCommon;
using Moq;

namespace FenroNor.Tests.Part005
{
    /// <summary>
    /// One pump of a project part, as the host plug-ins hand it to the forms: its properties in
    /// memory (Tag, Type, Number, and Material, an acquisition pick list), the tag format
    /// "Type^AA-Number^NNN", and the tags of the other objects of its class.
    /// </summary>
    internal sealed class PumpObject
    {
        /// <summary>
        /// Row 7, which differs from the row ids 20 and up given to the other tags.
        /// </summary>
        public readonly PlantObjectId Id = new PlantObjectId(7, PlantObjectType.Placed, "Pump");
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>
        {
            { "Tag", "PU-101" }, { "Type", "PU" }, { "Number", "101" }, { "Material", "CS" }
        };
        /// <summary>
        /// A plain field the mock reads at call time, so setting it in an object initializer, which
        /// runs after the constructor, still takes effect.
        /// </summary>
        public AcquisitionMode MaterialMode = AcquisitionMode.Acquire;
        public readonly List<string> OtherTags = new List<string> { "PU-102" };

        public readonly IProjectPart_ Part;
        public readonly IObjectDataAccessor Data;
        public readonly ITagManager Tags;
        public readonly IAcquisitionManager Acquisition = new Mock<IAcquisitionManager>().Object;
        public readonly IClassDefinition Class;

        public PumpObject()
        {
            var data = new Mock<IObjectDataAccessor>();
            // A name missing from Values returns null.
            data.Setup(d => d.GetObjectProperty(It.IsAny<PlantObjectId>(), It.IsAny<string>()))
                .Returns((PlantObjectId id, string name) => Values.TryGetValue(name, out object v) ? v : null);
            // Writes go straight into Values, so tests assert on it to see what the form stored.
            data.Setup(d => d.SetObjectProperty(It.IsAny<PlantObjectId>(), It.IsAny<string>(), It.IsAny<object>()))
                .Callback((PlantObjectId id, string name, object value) => Values[name] = value);
            // Only Material has mode setups; other names get the loose mock's default
            // AcquisitionMode, and writes for them do nothing.
            data.Setup(d => d.GetAcquisitionMode(It.IsAny<PlantObjectId>(), "Material")).Returns(() => MaterialMode);
            data.Setup(d => d.SetAcquisitionMode(It.IsAny<PlantObjectId>(), "Material", It.IsAny<AcquisitionMode>()))
                .Callback((PlantObjectId id, string name, AcquisitionMode mode) => MaterialMode = mode);
            Data = data.Object;

            var materials = new PicklistItemCollection { new PicklistItem("CS", "Carbon steel"), new PicklistItem("SS", "Stainless steel") };
            var db = new Mock<IDatabase_>();
            db.Setup(d => d.ProjectLocalizationManager).Returns(new Mock<IProjectLocalizationManager>().Object);
            db.Setup(d => d.GetObjectClassName(It.IsAny<PlantObjectId>())).Returns("Pump");
            db.Setup(d => d.GetTagTableName("Pump")).Returns("Equipment");
            db.Setup(d => d.GetLocalizedClassDisplayName("Equipment")).Returns("Equipment");
            // Type fills its part with AA and Number with NNN; the form tests expect Number 7 to
            // come out as 007.
            db.Setup(d => d.GetObjectTagFormat(It.IsAny<PlantObjectId>()))
                .Returns(new TagFormat("Pump", "#(TargetObject.Type^AA)-#(TargetObject.Number^NNN)"));
            db.Setup(d => d.IsAcquisitionProperty("Pump", "Material")).Returns(true);
            db.Setup(d => d.GetPickListValues("Pump", "Material")).Returns(materials);
            db.Setup(d => d.GetObjectDrawingGuids(It.IsAny<PlantObjectId>())).Returns(new StringCollection());
            var part = new Mock<IProjectPart_>();
            part.Setup(p => p.Database).Returns(db.Object);
            Part = part.Object;

            var tags = new Mock<ITagManager>();
            tags.Setup(t => t.TagPartValueProvider).Returns(new TagPartValueProvider(Part, Data));
            tags.Setup(t => t.GetExistingTags("Equipment", It.IsAny<PlantObjectId>()))
                .Returns(() => OtherTags.Select((t, i) => new ObjectTagInfo(new PlantObjectId(20 + i, PlantObjectType.Placed, "Pump"), t, "Pump", "PID-001")).ToList());
            tags.Setup(t => t.IsTagUnique(It.IsAny<PlantObjectId>(), It.IsAny<string>()))
                .Returns((PlantObjectId id, string tag) => !OtherTags.Contains(tag));
            Tags = tags.Object;

            // Only Material is a pick list column.
            var props = new[] { Property("Tag", false), Property("Type", false), Property("Number", false), Property("Material", true) };
            var cls = new Mock<IClassDefinition>();
            cls.Setup(c => c.Name).Returns("Pump");
            cls.Setup(c => c.AllProperties).Returns(new ReadOnlyCollection<IClassPropertyDefinition>(props));
            Class = cls.Object;
        }

        /// <summary>
        /// A visible string property mock whose display name is its name.
        /// </summary>
        private static IClassPropertyDefinition Property(string name, bool pickList)
        {
            var prop = new Mock<IClassPropertyDefinition>();
            prop.Setup(p => p.Name).Returns(name);
            prop.Setup(p => p.LocalizedDisplayName).Returns(name);
            prop.Setup(p => p.IsUserVisible).Returns(true);
            prop.Setup(p => p.IsRegularPickListColumn).Returns(pickList);
            prop.Setup(p => p.DataType).Returns(typeof(string));
            return prop.Object;
        }
    }
}

/*
 * Holds the renumbering options for one of the two detail blocks that ObjectRenumberSettings owns:
 * continue mode, fill mode, property name and a number range. Edits are tracked against a save
 * copy. A back-reference to the owner is kept and passed on to the Numbers object whenever it is
 * set. The ShouldSerialize methods keep default values out of the XML, and the combined
 * ShouldSerialize tells the owner whether the element is worth writing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.ObjectRenumberSettings.Enum;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.ObjectRenumberSettings.BaseData
{
    [XmlRoot("ObjectRenumberDetail")]
    public class ObjectRenumberSettingsDetail
    {
        #region Internal

        public static readonly int _settingsVersion = 1;
        public static readonly Guid SettingsId = new Guid("d5101bac-8b70-432b-bb76-240ec40b9b35");

        private ObjectRenumberSettingsDetail _saveCopy;
        private ObjectRenumberSettings _objectRenumberSettings;

        #endregion

        #region Members

        private static log4net.ILog Log => LogHelper.Log();

        #endregion

        #region Constructors

        /// <summary>
        /// ObjectRenumberSettings is still null at this point, so Numbers starts without an owner.
        /// The chained constructor below sets the owner through the property, which also updates
        /// Numbers.
        /// </summary>
        public ObjectRenumberSettingsDetail()
        {
            Numbers = new ObjectRenumberSettingsDetailNumbers(ObjectRenumberSettings);
        }

        public ObjectRenumberSettingsDetail(ObjectRenumberSettings objectRenumberSettings) : this()
        {
            ObjectRenumberSettings = objectRenumberSettings;
        }

        #endregion

        #region Properties

        [XmlIgnore]
        public ObjectRenumberSettings ObjectRenumberSettings
        {
            get => _objectRenumberSettings;
            // The setter dereferences Numbers, so Numbers must be non-null whenever the owner is
            // set.
            set
            {
                _objectRenumberSettings = value;
                Numbers.ObjectRenumberSettings = _objectRenumberSettings;
            }
        }

        [XmlAttribute("continueMode")]
        public ContinueMode ContinueMode { get; set; }
        /// <summary>
        /// XmlSerializer calls these ShouldSerialize methods to decide whether to write each
        /// attribute or element. Default enum values, blank property names and default numbers are
        /// left out.
        /// </summary>
        public bool ShouldSerializeContinueMode() => ContinueMode != default;
        [XmlAttribute("fillMode")]
        public FillMode FillMode { get; set; }
        public bool ShouldSerializeFillMode() => FillMode != default;
        [XmlAttribute("propertyName")]
        public string PropertyName { get; set; }
        public bool ShouldSerializePropertyName() => !string.IsNullOrWhiteSpace(PropertyName);
        [XmlElement(ElementName = "Numbers")]
        public ObjectRenumberSettingsDetailNumbers Numbers { get; set; }
        public bool ShouldSerializeNumbers() => Numbers?.ShouldSerialize == true;
        [XmlIgnore]
        public bool ShouldSerialize => ShouldSerializeContinueMode() || ShouldSerializeFillMode() || ShouldSerializePropertyName() || ShouldSerializeNumbers();
        [XmlIgnore]
        public ObjectRenumberSettingsDetail SaveCopy { get => _saveCopy; set => _saveCopy = value; }

        #endregion

        #region Methods

        /// <summary>
        /// Compares with the save copy through the overloaded operator, and with no save copy
        /// returns true. AreTablesMissing is consulted only when nothing changed.
        /// </summary>
        public bool HasChanges()
        {
            var hasChanges = this != SaveCopy;
            if (!hasChanges)
                return AreTablesMissing();

            return hasChanges;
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

        /// <summary>
        /// The clone is built with the parameterless constructor and AssignFrom. It therefore has
        /// no owner, and neither do its Numbers, which are cloned from this object's.
        /// </summary>
        public ObjectRenumberSettingsDetail Clone(bool makeSaveCopy = false)
        {
            var result = new ObjectRenumberSettingsDetail();
            result.AssignFrom(this, makeSaveCopy);
            return result;
        }

        /// <summary>
        /// Exceptions are logged and swallowed. Values assigned before the failure stay, so the
        /// target can end up partly copied. A null source Numbers leaves Numbers null.
        /// </summary>
        public void AssignFrom(ObjectRenumberSettingsDetail src, bool makeSaveCopy = false)
        {
            try
            {
                ContinueMode = src.ContinueMode;
                FillMode = src.FillMode;
                PropertyName = src.PropertyName.StringCopy();
                Numbers = src.Numbers?.Clone(makeSaveCopy);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Reports HasChanges. prjDbChanges keeps its incoming value because the local flag is
        /// always false.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var hasChanges = HasChanges();
            var prjDbChangesLocal = false;

            prjDbChanges = prjDbChanges || prjDbChangesLocal;

            return hasChanges;
        }

        public bool Compare(ObjectRenumberSettingsDetail second)
        {
            if (second == null)
                return false;

            // Numbers are compared with their overloaded operator, so by value, and two null
            // Numbers count as equal.
            if (ContinueMode != second.ContinueMode
                || FillMode != second.FillMode
                || PropertyName != second.PropertyName
                || Numbers != second.Numbers
                )
                return false;

            return true;
        }
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((ObjectRenumberSettingsDetail)first).Compare((ObjectRenumberSettingsDetail)second);
        }
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return second is ObjectRenumberSettingsDetail objectRenumberSettingsDetail && Compare(objectRenumberSettingsDetail);
        }
        public static bool operator ==(ObjectRenumberSettingsDetail first, ObjectRenumberSettingsDetail second) => Equals(first, second);
        public static bool operator !=(ObjectRenumberSettingsDetail first, ObjectRenumberSettingsDetail second) => !Equals(first, second);
        public override int GetHashCode()
        {
            var hc = unchecked(7 * 3);
            hc = (hc ^ ContinueMode.GetHashCode()) * 3;
            hc = (hc ^ FillMode.GetHashCode()) * 3;
            // Nullable arithmetic: a null PropertyName makes the XOR null, and the ?? resets hc to
            // 0 before the multiply. A null Numbers makes the final result 0.
            hc = ((hc ^ PropertyName?.GetHashCode()) ?? 0) * 3;
            hc = (hc ^ Numbers?.GetHashCode()) ?? 0;

            return hc;
        }

        #endregion

        #region Public methods
        #endregion

        #region Private methods
        #endregion
    }
}

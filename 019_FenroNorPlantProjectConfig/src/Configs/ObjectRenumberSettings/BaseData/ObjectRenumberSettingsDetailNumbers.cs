/*
 * Holds the start value and increment used for renumbering, both 1 by default, and tracks edits
 * against a save copy the same way its owning detail does. Only these two values are serialized,
 * copied and compared. The owner reference and BaseStartValue are left out of all three.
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
    [XmlRoot("ObjectRenumberNumbers")]
    public class ObjectRenumberSettingsDetailNumbers
    {
        #region Internal

        public static readonly int _settingsVersion = 1;
        public static readonly Guid SettingsId = new Guid("3dc6a48a-a501-471c-8a02-a0e32109c8b2");

        private ObjectRenumberSettingsDetailNumbers _saveCopy;

        #endregion

        #region Members

        private static log4net.ILog Log => LogHelper.Log();

        #endregion

        #region Constructors

        public ObjectRenumberSettingsDetailNumbers() : base() { }

        public ObjectRenumberSettingsDetailNumbers(ObjectRenumberSettings objectRenumberSettings) : this()
        {
            ObjectRenumberSettings = objectRenumberSettings;
        }

        #endregion

        #region Properties

        [XmlIgnore]
        public ObjectRenumberSettings ObjectRenumberSettings { get; set; }

        /// <summary>
        /// Written only when the value differs from 1, so numbers left at their defaults produce no
        /// attributes and ShouldSerialize stays false.
        /// </summary>
        [XmlAttribute("incrementValue")]
        public int IncrementValue { get; set; } = 1;
        public bool ShouldSerializeIncrementValue() => IncrementValue != 1;
        [XmlAttribute("startValue")]
        public int StartValue { get; set; } = 1;
        public bool ShouldSerializeStartValue() => StartValue != 1;
        [XmlIgnore]
        public bool ShouldSerialize => ShouldSerializeIncrementValue() || ShouldSerializeStartValue();
        /// <summary>
        /// Not serialized, copied or compared, so it does not affect HasChanges, and a clone starts
        /// with 1.
        /// </summary>
        [XmlIgnore]
        public int BaseStartValue { get; set; } = 1;
        [XmlIgnore]
        public ObjectRenumberSettingsDetailNumbers SaveCopy { get => _saveCopy; set => _saveCopy = value; }

        #endregion

        #region Methods

        /// <summary>
        /// A missing save copy counts as a change, because Equals with one null argument returns
        /// false.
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
        /// The clone gets only the two numbers; its owner reference is null and its BaseStartValue
        /// is 1.
        /// </summary>
        public ObjectRenumberSettingsDetailNumbers Clone(bool makeSaveCopy = false)
        {
            var result = new ObjectRenumberSettingsDetailNumbers();
            result.AssignFrom(this, makeSaveCopy);
            return result;
        }

        /// <summary>
        /// Errors are logged and swallowed rather than rethrown.
        /// </summary>
        public void AssignFrom(ObjectRenumberSettingsDetailNumbers src, bool makeSaveCopy = false)
        {
            try
            {
                IncrementValue = src.IncrementValue;
                StartValue = src.StartValue;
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

        public bool Compare(ObjectRenumberSettingsDetailNumbers second)
        {
            if (second == null)
                return false;

            if (IncrementValue != second.IncrementValue
                || StartValue != second.StartValue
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

            return ((ObjectRenumberSettingsDetailNumbers)first).Compare((ObjectRenumberSettingsDetailNumbers)second);
        }
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return second is ObjectRenumberSettingsDetailNumbers objectRenumberSettingsDetail && Compare(objectRenumberSettingsDetail);
        }
        public static bool operator ==(ObjectRenumberSettingsDetailNumbers first, ObjectRenumberSettingsDetailNumbers second) => Equals(first, second);
        public static bool operator !=(ObjectRenumberSettingsDetailNumbers first, ObjectRenumberSettingsDetailNumbers second) => !Equals(first, second);
        /// <summary>
        /// Example: IncrementValue 1 and StartValue 1 give ((21 ^ 1) * 3) ^ 1 = (20 * 3) ^ 1 = 60 ^
        /// 1 = 61.
        /// </summary>
        public override int GetHashCode()
        {
            var hc = unchecked(7 * 3);
            hc = (hc ^ IncrementValue.GetHashCode()) * 3;
            hc = hc ^ StartValue.GetHashCode();

            return (int)hc;
        }

        #endregion

        #region Public methods
        #endregion

        #region Private methods
        #endregion
    }
}

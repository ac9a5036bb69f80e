/*
 * Holds the palette settings of the spec-driven tools, read from PaletteSettings.xml under the
 * current project's folder. These are four link-status colors stored as ARGB integers, a flow-sort
 * flag, and optional PIDClassesV2 and P3DClassesV2 lists of class entries. A static instance is
 * created on first access and replaced by Load, which deserializes the file when it exists and
 * otherwise falls back to a default configuration. The nested ClassInfoV2 describes one class
 * entry and writes only the optional elements that carry data. Both classes define value equality
 * through Compare, with the static Equals, the instance Equals and the operators routed to it, and
 * offer Clone, AssignFrom and MakeSaveCopy for keeping a snapshot.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using System.Drawing;
using log4net;
using System;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.PlantInstance;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    [XmlRoot(ElementName = "PaletteSettings")]
    public class PaletteSettingsV2 : ConfigsBase
    {
        #region Members

        /// <summary>
        /// Backing field for Instance. Load overwrites it with whatever it ends up returning,
        /// including null.
        /// </summary>
        private static PaletteSettingsV2 _instance = null;
        public static readonly Guid _settingsId = new("c5c8d9df-c73e-47d6-aadd-c4ca9d05c4a5");
        public const string PlantSpecDrivenPaletteSettingsConfigurationFile = "PaletteSettings.xml";
        public const int ActualSettingsVersion = 2;
        /// <summary>
        /// These are the defaults ClearSettings applies. ToArgb packs alpha, red, green and blue
        /// into one int, so opaque red is 0xFFFF0000, which is negative as an int. The fields are
        /// static but not readonly, so changing one affects every later ClearSettings call.
        /// </summary>
        public static int DefaultLinkStatusPIDColor = Color.Red.ToArgb();
        public static int DefaultLinkStatusP3DColor = Color.Yellow.ToArgb();
        /// <summary>
        /// FromArgb with three components gives a fully opaque color.
        /// </summary>
        public static int DefaultLinkStatusPIDP3DColor = Color.FromArgb(49, 205, 21).ToArgb();
        public static int DefaultLinkStatusInconsistentColor = Color.Cyan.ToArgb();
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Stays null until assigned or filled by deserialization. Compare treats null as different
        /// from an empty list, and ClearSettings empties a list without replacing a null one.
        /// </summary>
        [XmlArray("PIDClasses")]
        [XmlArrayItem(ElementName = "ClassInfo", Type = typeof(ClassInfoV2))]
        public List<ClassInfoV2> PIDClassesV2 { get; set; } = null;

        [XmlArray("P3DClasses")]
        [XmlArrayItem(ElementName = "ClassInfo", Type = typeof(ClassInfoV2))]
        public List<ClassInfoV2> P3DClassesV2 { get; set; } = null;

        /// <summary>
        /// One class entry: a name plus an optional exclusion flag, expression and filter. Its
        /// ShouldSerialize methods follow the XmlSerializer naming pattern, so the serializer
        /// consults them before writing each optional element.
        /// </summary>
        [XmlRoot("ClassInfo")]
        public class ClassInfoV2
        {
            [XmlElement("ClassName")]
            public string ClassName { get; set; }

            [XmlElement("IsExcluded",IsNullable = true)]
            public bool? IsExcluded { get; set; }

            public bool ShouldSerializeIsExcluded()
            {
                // IsExcluded is written only when it is true; false and null are both left out.
                // After a save and reload either one therefore becomes null, which Compare treats
                // as different from false.
                if (IsExcluded.HasValue)
                {
                    return IsExcluded.Value;
                }
                else
                {
                    return false;
                }
            }

            [XmlElement("Expression")]
            public string Expression { get; set; }

            public bool ShouldSerializeExpression()
            {
                // Null and empty expressions are both omitted, so an empty string comes back as
                // null after a reload.
                return !string.IsNullOrEmpty(Expression);
            }

            [XmlElement("Filter")]
            public string Filter { get; set; }

            public bool ShouldSerializeFilter()
            {
                return !string.IsNullOrEmpty(Filter);
            }

            public bool IsSerializationNeeded
            {
                // True when at least one optional element would be written; a ClassName on its own
                // does not count.
                get { return ShouldSerializeIsExcluded() || ShouldSerializeExpression() || ShouldSerializeFilter(); }
            }

            [XmlIgnore]
            public ClassInfoV2 SaveCopy { get; set; }

            public void MakeSaveCopy()
            {
                SaveCopy = Clone(true);
            }

            public ClassInfoV2 Clone(bool makeSaveCopy = false)
            {
                ClassInfoV2 cloned = new ClassInfoV2();
                cloned.AssignFrom(this, makeSaveCopy);
                return cloned;
            }

            public void AssignFrom(ClassInfoV2 src, bool makeSaveCopy = false)
            {
                // Copies all four members. IsExcluded is a nullable value type, so a plain
                // assignment copies it. src must not be null.
                this.ClassName = src.ClassName.StringCopy();
                this.IsExcluded = src.IsExcluded;
                this.Expression = src.Expression.StringCopy();
                this.Filter = src.Filter.StringCopy();
            }

            public override string ToString()
            {
                return "ClassInfoV2 <'" + ClassName + "' " + IsExcluded.ToString() + ">";
            }


            public bool Compare(ClassInfoV2 second)
            {
                if (second == null)
                {
                    return false;
                }
                // Strings compare ordinally, and IsExcluded uses lifted equality, so null equals
                // only null.
                return ((this.ClassName == second.ClassName) &&
                        (this.IsExcluded == second.IsExcluded) &&
                        (this.Expression == second.Expression) &&
                        (this.Filter == second.Filter));
            }

            // I know that this isn't how C# comparisons are usually done, but it's the only way to get
            // myself to understand what is going on.
            // First implement an Equals static method that  checks for equality of its arguments.
            // Then implement  the instance function, and finally implement the == and != operators
            // and the equals and gethashcode _instance functions.
            public static bool Equals(object first, object second)
            {
                // Two nulls are equal and one null is unequal. Any other type than ClassInfoV2
                // throws InvalidCastException at the cast. Because == routes here, these object
                // comparisons do not recurse into the operators.
                if (first == null && second == null)
                {
                    return true;
                }
                if (first == null)
                {
                    return false;
                }
                if (second == null)
                {
                    return false;
                }
                return ((ClassInfoV2)first).Compare((ClassInfoV2)second);
            }
            public override bool Equals(object? second)
            {
                if (second == null)
                {
                    return false;
                }
                return (second is ClassInfoV2) && Compare((ClassInfoV2)second);
            }
            public static bool operator ==(ClassInfoV2 first, ClassInfoV2 second)
            {
                return Equals(first, second);
            }
            public static bool operator !=(ClassInfoV2 first, ClassInfoV2 second)
            {
                return !Equals(first, second);
            }
            public override int GetHashCode()
            {
                // Uses the same multiply-by-3 and XOR chain as the outer class in one expression.
                // Since * binds tighter than ^, it reads as (((21 ^ name) * 3 ^ excluded) * 3 ^
                // expression) * 3 ^ filter, and a null IsExcluded contributes 0.
                return (((((7 * 3) ^ (ClassName != null ? ClassName.GetHashCode() : 0)) * 3 ^ IsExcluded.GetHashCode()) * 3 ^
                         (Expression != null ? Expression.GetHashCode() : 0)) * 3 ^ (Filter != null ? Filter.GetHashCode() : 0));
            }
        }

        /// <summary>
        /// Each color is serialized as its ARGB int, and the constructor seeds them from the static
        /// defaults.
        /// </summary>
        [XmlElement("LinkStatusPIDColor")]
        public int LinkStatusPIDColor { get; set; }

        [XmlElement("LinkStatusP3DColor")]
        public int LinkStatusP3DColor { get; set; }

        [XmlElement("LinkStatusPIDP3DColor")]
        public int LinkStatusPIDP3DColor { get; set; }

        [XmlElement("LinkStatusInconsistentColor")]
        public int LinkStatusInconsistentColor { get; set; }

        [XmlElement("UseFlowSortOrder")]
        public bool UseFlowSortOrder { get; set; } = true;
        #endregion

        #region Constructors
        /// <summary>
        /// FileName is evaluated when the base constructor runs, so it depends on the project open
        /// at that moment and is null when there is none. ClearSettings then applies the default
        /// colors; the class lists are still null at this point and stay null.
        /// </summary>
        public PaletteSettingsV2() : base(_settingsId, FileName, ActualSettingsVersion)
        {
            ClearSettings();
        }
        #endregion

        public static PaletteSettingsV2 Instance
        {
            // Creates an instance on first read only when none is set; Load can replace it later.
            get { return _instance ??= new PaletteSettingsV2(); }
            internal set { _instance = value; }
        }

        public static PaletteSettingsV2 CreateDefaultConfiguration(string fullFileName = null)
        {
            // The object initializer runs after the constructor, so the defaults are already in
            // place before SettingsFullFileName takes the given name.
            return new PaletteSettingsV2 { SettingsFullFileName = fullFileName };
        }

        public void ClearSettings()
        {
            LinkStatusPIDColor = DefaultLinkStatusPIDColor;
            LinkStatusP3DColor = DefaultLinkStatusP3DColor;
            LinkStatusPIDP3DColor = DefaultLinkStatusPIDP3DColor;
            LinkStatusInconsistentColor = DefaultLinkStatusInconsistentColor;
            UseFlowSortOrder = true;
            PIDClassesV2?.Clear();
            P3DClassesV2?.Clear();
        }
        #region Compare Functions

        public bool Compare(PaletteSettingsV2 second)
        {
            if (second == null)
            {
                return false;
            }
            // Compares the four colors and the flag first. Then, for each class list, counts must
            // match and every entry here needs an entry in second with the same ClassName that is
            // equal by value, so order does not matter. With duplicate names, each entry is
            // checked against the first match only. ClassName is dereferenced on second's entries,
            // so those must not be null.
            if ((this.LinkStatusPIDColor != second.LinkStatusPIDColor) ||
                (this.LinkStatusP3DColor != second.LinkStatusP3DColor) ||
                (this.LinkStatusPIDP3DColor != second.LinkStatusPIDP3DColor) ||
                (this.LinkStatusInconsistentColor != second.LinkStatusInconsistentColor) ||
                (this.UseFlowSortOrder != second.UseFlowSortOrder))
            {
                return false;
            }

            if (this.PIDClassesV2 != null && second.PIDClassesV2 != null)
            {
                if (this.PIDClassesV2.Count != second.PIDClassesV2.Count)
                {
                    return false;
                }

                foreach (ClassInfoV2 pidClassInfo in this.PIDClassesV2)
                {
                    var found = second.PIDClassesV2.FirstOrDefault((o) => o.ClassName.Equals(pidClassInfo.ClassName));
                    if (found == null)
                    {
                        return false;
                    }
                    // This uses ClassInfoV2's operator, which compares all four members rather
                    // than references.
                    if (pidClassInfo != found)
                    {
                        return false;
                    }
                }
            }
            else if (PIDClassesV2 == null && second.PIDClassesV2 != null)
            {
                return false;
            }
            else if (PIDClassesV2 != null && second.PIDClassesV2 == null)
            {
                return false;
            }

            if (this.P3DClassesV2 != null && second.P3DClassesV2 != null)
            {
                if (this.P3DClassesV2.Count != second.P3DClassesV2.Count)
                {
                    return false;
                }

                foreach (ClassInfoV2 p3dClassInfo in this.P3DClassesV2)
                {
                    var found = second.P3DClassesV2.FirstOrDefault((o) => o.ClassName.Equals(p3dClassInfo.ClassName));
                    if (found == null)
                    {
                        return false;
                    }
                    if (p3dClassInfo != found)
                    {
                        return false;
                    }
                }
            }
            else if (P3DClassesV2 == null && second.P3DClassesV2 != null)
            {
                return false;
            }
            else if (P3DClassesV2 != null && second.P3DClassesV2 == null)
            {
                return false;
            }

            return true;
        }

        // I know that this isn't how C# comparisons are usually done, but it's the only way to get
        // myself to understand what is going on.
        // First implement an Equals static method that  checks for equality of its arguments.
        // Then implement  the instance function, and finally implement the == and != operators
        // and the equals and gethashcode _instance functions.
        public static bool Equals(object first, object second)
        {
            // Same null handling as the nested class. Non-PaletteSettingsV2 arguments fail at the
            // cast with InvalidCastException.
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null)
            {
                return false;
            }
            if (second == null)
            {
                return false;
            }
            return ((PaletteSettingsV2)first).Compare((PaletteSettingsV2)second);
        }
        public override bool Equals(object? second)
        {
            if (second == null)
            {
                return false;
            }
            return (second is PaletteSettingsV2) && Compare((PaletteSettingsV2)second);
        }
        public static bool operator ==(PaletteSettingsV2 first, PaletteSettingsV2 second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(PaletteSettingsV2 first, PaletteSettingsV2 second)
        {
            return !Equals(first, second);
        }
        // I went with the Effective Java implementation
        public override int GetHashCode()
        {
            // Folds the colors and the flag, then, for each non-null list, its count and each
            // entry in list order. A null list adds nothing, while an empty one still multiplies
            // by 3 and XORs in a count of 0, so the two hash differently.
            int result = 7;

            // Implement this for all relevant fields
            result = (result * 3) ^ LinkStatusPIDColor.GetHashCode();
            result = (result * 3) ^ LinkStatusP3DColor.GetHashCode();
            result = (result * 3) ^ LinkStatusPIDP3DColor.GetHashCode();
            result = (result * 3) ^ LinkStatusInconsistentColor.GetHashCode();
            result = (result * 3) ^ UseFlowSortOrder.GetHashCode();

            if (PIDClassesV2 != null)
            {
                result = (result * 3) ^ PIDClassesV2.Count.GetHashCode();
                foreach (ClassInfoV2 o in PIDClassesV2)
                {
                    result = (result * 3) ^ o.GetHashCode();
                }
            }
            if (P3DClassesV2 != null)
            {
                result = (result * 3) ^ P3DClassesV2.Count.GetHashCode();
                foreach (ClassInfoV2 o in P3DClassesV2)
                {
                    result = (result * 3) ^ o.GetHashCode();
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// /// SaveCopy : if set by DetectChanges then this is the copy of __this__ to ve compared in Save
        /// </summary>
        [XmlIgnore]
        public PaletteSettingsV2 SaveCopy { get; set; }

        /// <summary>
        /// FileName : Full path oath and filename of configuration file
        /// </summary>
        [XmlIgnore]
        public static string FileName
        {
            get
            {
                // With no current project the result is null. Otherwise the folder, the
                // ACPlantTools\PlantSpecDriven subfolder and the file name are combined, so folder
                // X gives X\ACPlantTools\PlantSpecDriven\PaletteSettings.xml.
                string projectFolder = PlantApplication.CurrentProject?.ProjectFolderPath;
                // somehow the projects folder path is invalid first time in.
                return string.IsNullOrEmpty(projectFolder) ? null : Path.Combine(projectFolder,
                    "ACPlantTools\\PlantSpecDriven", PlantSpecDrivenPaletteSettingsConfigurationFile);
            }
        }

        /// <summary>
        /// GetAdditionalSettingFiles :  Note :: Virtual function overriden to allow Generics to work for all config classes
        /// </summary>

        [SuppressMessage("ReSharper", "EmptyNamespace")]
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles,
            bool forDownload = false)
        {
            // Adds nothing to the list and returns false.
            return false;
        }

        /// <summary>
        /// Load : Load from __this__.FileName
        /// </summary>
        /// <returns>true on success</returns>
        public PaletteSettingsV2 Load()
        {
            // FileName is read once into a local so the existence check, the read and the default
            // all use the same path. A missing file or a null result from FromXmlFile falls back
            // to a default configuration tied to that path. An exception is logged, not rethrown.
            // If it occurs before loaded is set, null is returned and stored as the instance, so
            // the next Instance read builds a new default.
            PaletteSettingsV2 loaded = null;
            try
            {
                string localFileName = FileName;
                if (FileExists(localFileName))
                {
                    loaded = this.FromXmlFile<PaletteSettingsV2>(localFileName, false);
                }
                if (loaded == null)
                {
                    loaded = CreateDefaultConfiguration(localFileName);
                }
                _instance = loaded;
            }
            catch (Exception ex)
            {
                Log.Error("[Load] - ex", ex);
            }
            if (loaded != null)
            {
                // The version is set to 2 after loading, so a file stored with another version
                // number is marked as current.
                loaded.SettingsVersion = ActualSettingsVersion;
            }
            // Assigning again after the try block means the failure path also updates the
            // singleton.
            _instance = loaded;
            return loaded;
        }
    }
}

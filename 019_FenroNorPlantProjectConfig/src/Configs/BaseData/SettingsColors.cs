/*
 * Holds the color for each status as packed ARGB integers, stored as attributes of an XML "Color"
 * element. Each instance is linked to at most one related settings object per constructor. That
 * link decides which colors are written by the XmlSerializer ShouldSerialize methods, and which
 * objects hear about a change through RaiseSettingsChanged. Only colors that differ from their
 * defaults are written, and only when the module that uses them is linked. Change tracking works
 * by keeping a SaveCopy snapshot and comparing it by value through the overloaded operators, which
 * look only at the fifteen colors.
 */
#pragma warning disable IDE1006 // Naming Styles

namespace FenroNor.PlantProjectConfig.Configs.BaseData
{
    using FenroNor.ElriTor.Enums;
    using FenroNor.PlantProjectConfig.Configs.PRSettings;
    using FenroNor.PlantToolLogger;
    using Autodesk.ProcessPower.ProjectManager;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Xml.Serialization;

    /// <summary>
    /// When serialized as a root, the element is named "Color", and each color below becomes one
    /// "statusN" attribute on it.
    /// </summary>
    [XmlRoot("Color")]
    public class SettingsColors
    {
        
        public static readonly int _settingsVersion = 1;
        /// <summary>
        /// Fixed identifier for these settings, the same for every instance.
        /// </summary>
        public static readonly Guid SettingsId = new Guid("b69a6faa-f609-4264-b6c5-decbb5a31295");

        /// <summary>
        /// Defaults are stored as ToArgb integers with alpha in the top byte, so opaque colors come
        /// out negative. For example Lime is 0xFF00FF00, which is -16711936. These statics are not
        /// readonly: assigning them changes the starting value of later instances and the baseline
        /// that ShouldSerialize compares against.
        /// </summary>
        public static int DefaultStatus001Color = Color.Lime.ToArgb();
        public static int DefaultStatus002Color = Color.Yellow.ToArgb();
        public static int DefaultStatus003Color = Color.Red.ToArgb();
        public static int DefaultStatus004Color = Color.Aqua.ToArgb();
        public static int DefaultStatus005Color = Color.Green.ToArgb();
        /// <summary>
        /// Built with an explicit alpha of 255 and RGB 0,128,255.
        /// </summary>
        public static int DefaultStatus006Color = Color.FromArgb(255, 0, 128, 255).ToArgb();
        public static int DefaultStatus007Color = Color.Magenta.ToArgb();
        public static int DefaultStatus008Color = Color.FromArgb(255, 255, 0, 128).ToArgb();
        public static int DefaultStatus011Color = Color.Lime.ToArgb();
        public static int DefaultStatus012Color = Color.Red.ToArgb();
        public static int DefaultStatus013Color = Color.Yellow.ToArgb();
        public static int DefaultStatus014Color = Color.Lime.ToArgb();
        public static int DefaultStatus015Color = Color.Red.ToArgb();
        /// <summary>
        /// The three-argument FromArgb sets alpha to 255, so this is
        /// (255&lt;&lt;24)|(75&lt;&lt;16)|(200&lt;&lt;8)|125 once packed.
        /// </summary>
        public static int DefaultStatus016Color = Color.FromArgb(75, 200, 125).ToArgb();
        public static int DefaultStatus017Color = Color.FromArgb(75, 180, 255).ToArgb();

        /// <summary>
        /// Fetched from LogHelper on every access rather than cached in a field.
        /// </summary>
        private static log4net.ILog Log { get => LogHelper.Log(); }

        #region members
    
        // Status001 default color -> Brightgreen
        int _status001Color = DefaultStatus001Color;

        // Status002 default color -> Yellow
        int _status002Color = DefaultStatus002Color;

        // Status003 default color -> Red
        int _status003Color = DefaultStatus003Color;

        // Status004 default color -> Cyan
        int _status004Color = DefaultStatus004Color;

        // Status005 default color -> Green
        int _status005Color = DefaultStatus005Color;

        /// <summary>
        /// Status006 starts as RGB 0,128,255 with full alpha. Field initializers copy the static
        /// value once at construction, so later edits to the statics don't reach existing
        /// instances.
        /// </summary>
        int _status006Color = DefaultStatus006Color;

        // Status007 default color -> Magenta
        int _status007Color = DefaultStatus007Color;

        /// <summary>
        /// Status008 starts as RGB 255,0,128 with full alpha.
        /// </summary>
        int _status008Color = DefaultStatus008Color;

        // Status011 default color -> Lime
        int _status011Color = DefaultStatus011Color;

        // Status012 default color -> Red
        int _status012Color = DefaultStatus012Color;

        // Status013 default color -> Yellow
        int _status013Color = DefaultStatus013Color;

        // Status014 default color -> Lime
        int _status014Color = DefaultStatus014Color;

        // Status015 default color -> Red
        int _status015Color = DefaultStatus015Color;

        /// <summary>
        /// Status016 starts as RGB 75,200,125.
        /// </summary>
        int _status016Color = DefaultStatus016Color;

        /// <summary>
        /// Status017 starts as RGB 75,180,255.
        /// </summary>
        int _status017Color = DefaultStatus017Color;

        #endregion
    
        /// <summary>
        /// Used by the XmlSerializer and by Clone. With no related settings linked, every module
        /// relation below is false, so nothing would be serialized until AssignFrom or a property
        /// links one.
        /// </summary>
        public SettingsColors()
        {
        }
        /// <summary>Constructor</summary>
        /// <param name="pdmSettingsAPI">API PDM settings</param>
        public SettingsColors(PDMSettings.PDMSettingsAPI pdmSettingsAPI) : this()
        {
            // Linking the PDM API object enables statuses 1–5, 7 and 8 for serialization and makes
            // their setters notify it.
            PDMSettingsAPI = pdmSettingsAPI;
        }
        /// <summary>Constructor</summary>
        /// <param name="pdmSettingsEXE">EXE PDM settings</param>
        public SettingsColors(PDMSettings.PDMSettingsEXE pdmSettingsEXE) : this()
        {
            // The PDM EXE object takes part in every setter notification except statuses 11–15.
            PDMSettingsEXE = pdmSettingsEXE;
        }
        /// <summary>Constructor</summary>
        /// <param name="prSettings">PR settings</param>
        public SettingsColors(PRSettings prSettings): this()
        {
            // PRSettings only widens ModuleRelationPdmaPdmePr and ModuleRelationPdmePr. No setter
            // notifies it.
            PRSettings = prSettings;
        }
        /// <summary>Constructor</summary>
        /// <param name="prSharedSettings">PR Shared settings</param>
        public SettingsColors(PRSharedSettings prSharedSettings) : this()
        {
            // The PR shared object is notified by the setters for statuses 5, 6, 16 and 17.
            PRSharedSettings = prSharedSettings;
        }
        /// <summary>Constructor</summary>
        /// <param name="prSettings">Revisionsettings</param>
        public SettingsColors(RevisionSettings.RevisionsSettings prSettings) : this()
        {
            // Linking revision settings enables serialization of statuses 11–15.
            RevisionsSettings = prSettings;
        }
        /// <summary>Constructor</summary>
        /// <param name="vrSettings">Version and Revision settings</param>
        public SettingsColors(VersionsRevisionsConfig.VersionsRevisionsSettings vrSettings) : this()
        {
            // These version/revision settings also enable statuses 11–15. Those setters notify
            // nobody.
            VersionsRevisionsSettings = vrSettings;
        }
        /// <summary>
        /// Related PDM settings (API)
        /// </summary>
        [XmlIgnore]
        public PDMSettings.PDMSettingsAPI PDMSettingsAPI { get; set; }
        /// <summary>
        /// Related PDM settings (EXE)
        /// </summary>
        [XmlIgnore]
        public PDMSettings.PDMSettingsEXE PDMSettingsEXE { get; set; }
        /// <summary>
        /// Related PR settings
        /// </summary>
        [XmlIgnore]
        public PRSettings PRSettings { get; set; }
        /// <summary>
        /// Related PR shared settings
        /// </summary>
        [XmlIgnore]
        public PRSharedSettings PRSharedSettings { get; set; }
        /// <summary>
        /// Related Revision settings
        /// </summary>
        [XmlIgnore]
        public RevisionSettings.RevisionsSettings RevisionsSettings { get; set; }
        /// <summary>
        /// Related Version and Revision settings
        /// </summary>
        [XmlIgnore]
        public VersionsRevisionsConfig.VersionsRevisionsSettings VersionsRevisionsSettings { get; set; }

        /// <summary>
        /// Gates statuses 1–4, 7 and 8, which are written only when either PDM object is linked.
        /// </summary>
        bool ModuleRelationPdmaPdme
        {
            get
            {
                return PDMSettingsAPI is not null || PDMSettingsEXE is not null;
            }
        }
        /// <summary>
        /// If one of the three modules PDMaPDMEaPR is loaded the Color element needs to be shown
        /// </summary>
        bool ModuleRelationPdmaPdmePr
        {
            get
            {
                // Gates status 5 only.
                return PDMSettingsAPI is not null || PDMSettingsEXE is not null || PRSettings is not null || PRSharedSettings is not null;
            }
        }
        /// <summary>
        /// Gates statuses 6, 16 and 17. Unlike the relation above, it ignores the PDM API object.
        /// </summary>
        bool ModuleRelationPdmePr
        {
            get
            {
                return PDMSettingsEXE is not null || PRSettings is not null || PRSharedSettings is not null;
            }
        }
        bool ModuleRelationPdme
        {
            get
            {
                return PDMSettingsEXE is not null;
            }
        }
        /// <summary>
        /// If Revision or Version and Revision tools are active render the nodes
        /// </summary>
        bool ModuleRelationRevVerRev
        {
            // Gates statuses 11–15.
            get
            {
                return RevisionsSettings is not null || VersionsRevisionsSettings is not null;
            }
        }
        bool ModuleRelationPr
        {
            get
            {
                return RevisionsSettings is not null;
            }
        }

        #region boilerplate

        /// <summary>
        /// Each setter does nothing unless the value really changes. Assigning the same value
        /// raises no event, which keeps AssignFrom quiet for colors that already match. The
        /// null-conditional calls skip any related object that isn't linked.
        /// </summary>
        [XmlAttribute("status1")]
        public int Status001Color
        {
            get => _status001Color;
            set
            {
                if (value != _status001Color)
                {
                    _status001Color = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                }
            }
        }
        public bool ShouldSerializeStatus001Color()
        {
            // Example: with only PDMSettingsEXE linked and the color still Lime, this returns
            // false and the attribute is left out. After a change to Red it returns true.
            return ShouldSerialize(ModuleRelationPdmaPdme, Status001Color, DefaultStatus001Color, 1);
        }

        [XmlAttribute("status2")]
        public int Status002Color
        {
            get => _status002Color;
            set
            {
                if (value != _status002Color)
                {
                    _status002Color = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                }
            }
        }
        public bool ShouldSerializeStatus002Color()
        {
            return ShouldSerialize(ModuleRelationPdmaPdme, Status002Color, DefaultStatus002Color, 2);
        }

        [XmlAttribute("status3")]
        public int Status003Color
        {
            get => _status003Color;
            set
            {
                if (value != _status003Color)
                {
                    _status003Color = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                }
            }
        }
        public bool ShouldSerializeStatus003Color()
        {
            return ShouldSerialize(ModuleRelationPdmaPdme, Status003Color, DefaultStatus003Color, 3);
        }

        [XmlAttribute("status4")]
        public int Status004Color
        {
            get => _status004Color;
            set
            {
                if (value != _status004Color)
                {
                    _status004Color = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                }
            }
        }
        public bool ShouldSerializeStatus004Color()
        {
            return ShouldSerialize(ModuleRelationPdmaPdme, Status004Color, DefaultStatus004Color, 4);
        }

        [XmlAttribute("status5")]
        public int Status005Color
        {
            get => _status005Color;
            set
            {
                if (value != _status005Color)
                {
                    _status005Color = value;
                    // Status 5 asks the PDM API object for a full reload but the other two only
                    // for a low load. PRSettings is not notified even though
                    // ModuleRelationPdmaPdmePr counts it.
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.FullReload);
                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                    PRSharedSettings?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                }
            }
        }
        public bool ShouldSerializeStatus005Color()
        {
            return ShouldSerialize(ModuleRelationPdmaPdmePr, Status005Color, DefaultStatus005Color, 5);
        }

        [XmlAttribute("status6")]
        public int Status006Color
        {
            get => _status006Color;
            set
            {
                if (value != _status006Color)
                {
                    _status006Color = value;
                    // Status 6 notifies the PDM EXE and PR shared objects but not the PDM API
                    // object.
                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                    PRSharedSettings?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                }
            }
        }
        public bool ShouldSerializeStatus006Color()
        {
            return ShouldSerialize(ModuleRelationPdmePr, Status006Color, DefaultStatus006Color, 6);
        }

        [XmlAttribute("status7")]
        public int Status007Color
        {
            get => _status007Color;
            set
            {
                if (value != _status007Color)
                {
                    _status007Color = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                }
            }
        }
        public bool ShouldSerializeStatus007Color()
        {
            return ShouldSerialize(ModuleRelationPdmaPdme, Status007Color, DefaultStatus007Color, 7);
        }

        [XmlAttribute("status8")]
        public int Status008Color
        {
            get => _status008Color;
            set
            {
                if (value != _status008Color)
                {
                    _status008Color = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                }
            }
        }
        public bool ShouldSerializeStatus008Color()
        {
            return ShouldSerialize(ModuleRelationPdmaPdme, Status008Color, DefaultStatus008Color, 8);
        }

        [XmlAttribute("status11")]
        public int Status011Color
        {
            get => _status011Color;
            set
            {
                if (value != _status011Color)
                {
                    // Statuses 11–15 only store the value and raise no change notification.
                    _status011Color = value;
                }
            }
        }
        public bool ShouldSerializeStatus011Color()
        {
            return ShouldSerialize(ModuleRelationRevVerRev, Status011Color, DefaultStatus011Color, 11);
        }

        [XmlAttribute("status12")]
        public int Status012Color
        {
            get => _status012Color;
            set
            {
                if (value != _status012Color)
                {
                    _status012Color = value;
                }
            }
        }
        public bool ShouldSerializeStatus012Color()
        {
            return ShouldSerialize(ModuleRelationRevVerRev, Status012Color, DefaultStatus012Color, 12);
        }

        [XmlAttribute("status13")]
        public int Status013Color
        {
            get => _status013Color;
            set
            {
                if (value != _status013Color)
                {
                    _status013Color = value;
                }
            }
        }
        public bool ShouldSerializeStatus013Color()
        {
            return ShouldSerialize(ModuleRelationRevVerRev, Status013Color, DefaultStatus013Color, 13);
        }

        [XmlAttribute("status14")]
        public int Status014Color
        {
            get => _status014Color;
            set
            {
                if (value != _status014Color)
                {
                    _status014Color = value;
                }
            }
        }
        public bool ShouldSerializeStatus014Color()
        {
            return ShouldSerialize(ModuleRelationRevVerRev, Status014Color, DefaultStatus014Color, 14);
        }

        [XmlAttribute("status15")]
        public int Status015Color
        {
            get => _status015Color;
            set
            {
                if (value != _status015Color)
                {
                    _status015Color = value;
                }
            }
        }
        public bool ShouldSerializeStatus015Color()
        {
            return ShouldSerialize(ModuleRelationRevVerRev, Status015Color, DefaultStatus015Color, 15);
        }

        [XmlAttribute("status16")]
        public int Status016Color
        {
            get => _status016Color;
            set
            {
                if (value != _status016Color)
                {
                    _status016Color = value;
                    // Same notification targets as status 6.
                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                    PRSharedSettings?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                }
            }
        }
        public bool ShouldSerializeStatus016Color()
        {
            return ShouldSerialize(ModuleRelationPdmePr, Status016Color, DefaultStatus016Color, 16);
        }
        [XmlAttribute("status17")]
        public int Status017Color
        {
            get => _status017Color;
            set
            {
                if (value != _status017Color)
                {
                    _status017Color = value;
                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                    PRSharedSettings?.RaiseSettingsChanged(SettingsChangeType.LowLoad);
                }
            }
        }
        public bool ShouldSerializeStatus017Color()
        {
            return ShouldSerialize(ModuleRelationPdmePr, Status017Color, DefaultStatus017Color, 17);
        }

        public bool ShouldSerializeColors()
        {
            // Short-circuits at the first status that would be written. It is false for any
            // instance without linked settings, or whose colors all equal the defaults.
            return ShouldSerializeStatus001Color()
                || ShouldSerializeStatus002Color()
                || ShouldSerializeStatus003Color()
                || ShouldSerializeStatus004Color()
                || ShouldSerializeStatus005Color()
                || ShouldSerializeStatus006Color()
                || ShouldSerializeStatus007Color()
                || ShouldSerializeStatus008Color()
                || ShouldSerializeStatus011Color()
                || ShouldSerializeStatus012Color()
                || ShouldSerializeStatus013Color()
                || ShouldSerializeStatus014Color()
                || ShouldSerializeStatus015Color()
                || ShouldSerializeStatus016Color()
                || ShouldSerializeStatus017Color()
                ;
        }
        /// <summary>
        /// Returns isModuleRelated &amp;&amp; currentColor != defaultColor. returnValue is set to
        /// isModuleRelated first, so the catch path falls back to that value alone.
        /// </summary>
        private bool ShouldSerialize(bool isModuleRelated, int currentColor, int defaultColor, int moduleNo)
        {
            var returnValue = isModuleRelated;
            try
            {
                returnValue = isModuleRelated && !(currentColor == defaultColor);
                return returnValue;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                return returnValue;
            }
        }
        public bool HasChanges()
        {
            // The overloaded != compares only the colors. When SaveCopy is null, the static Equals
            // sees a non-null first and a null second and returns false, so HasChanges reports
            // true.
            var result = this != SaveCopy;

            // This is not iterative. Currently using "makeSaveCopy"
            // in different places with different intentions.
            if (!result)
            {
                // Only reached when the colors match the snapshot. It then defers to
                // AreTablesMissing, which always returns false.
                return AreTablesMissing();
            }

            return result;
        }
        public bool AreTablesMissing()
        {
            return false;
        }
        public bool HasErrors()
        {
            return false;
        }
        [XmlIgnore]
        public SettingsColors SaveCopy
        {
            get;
            set;
        }
        public void MakeSaveCopy()
        {
            // The snapshot points at the same related settings objects as this instance and has no
            // SaveCopy of its own.
            SaveCopy = Clone(true);
        }
        public bool IsValid()
        {
            return true;
        }
        /// <summary>
        /// Clone settings
        /// </summary>
        /// <param name="makeSaveCopy">make "save" copy</param>
        /// <returns>cloned settings</returns>
        public SettingsColors Clone(bool makeSaveCopy = false)
        {
            // Starts from the parameterless constructor, so every color begins at its default
            // before AssignFrom overwrites it.
            SettingsColors result = new();
            // Any source color that differs from its default goes through a setter. That raises
            // RaiseSettingsChanged on the source's related objects, because AssignFrom links them
            // first.
            result.AssignFrom(this, makeSaveCopy);
            return result;
        }
        public void AssignFrom(SettingsColors src, bool makeSaveCopy = false)
        {
            try
            {
                // related PDM/PR settings
                PDMSettingsAPI = src.PDMSettingsAPI;
                // Related settings are assigned before the colors so that setter notifications go
                // to the newly linked objects rather than to the old ones. The clone shares these
                // objects with the source instead of getting copies.
                PDMSettingsEXE = src.PDMSettingsEXE;
                PRSettings = src.PRSettings;
                PRSharedSettings = src.PRSharedSettings;
                RevisionsSettings = src.RevisionsSettings;
                VersionsRevisionsSettings = src.VersionsRevisionsSettings;
                // settings
                Status001Color = src.Status001Color;
                // The colors are copied through the public setters, not the fields, so the change
                // checks and notifications apply.
                Status002Color = src.Status002Color;
                Status003Color = src.Status003Color;
                Status004Color = src.Status004Color;
                Status005Color = src.Status005Color;
                Status006Color = src.Status006Color;
                Status007Color = src.Status007Color;
                Status008Color = src.Status008Color;
                Status011Color = src.Status011Color;
                Status012Color = src.Status012Color;
                Status013Color = src.Status013Color;
                Status014Color = src.Status014Color;
                Status015Color = src.Status015Color;
                Status016Color = src.Status016Color;
                Status017Color = src.Status017Color;
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, leaving the properties that were copied
                // before it in place.
                Log.Error(ex.Message, ex);
            }
        }
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string
            , object> valueSave)
        {
            // The result is just HasChanges. prjDbChanges is OR-ed with false below, so it keeps
            // whatever value the caller passed in.
            var result = HasChanges();
            var changed = false;

            // Nothing to save in the db yet

            prjDbChanges |= changed;
            return result;
        }
        public bool Compare(SettingsColors second)
        {
            // A null argument never compares equal here. The operators handle the case where both
            // are null separately.
            if (second is null)
            {
                return false;
            }

            // Only the fifteen colors count. Linked settings and SaveCopy are ignored, so two
            // instances tied to different modules but with the same colors compare equal.
            if (Status001Color != second.Status001Color ||
                Status002Color != second.Status002Color ||
                Status003Color != second.Status003Color ||
                Status004Color != second.Status004Color ||
                Status005Color != second.Status005Color ||
                Status006Color != second.Status006Color ||
                Status007Color != second.Status007Color ||
                Status008Color != second.Status008Color ||
                Status011Color != second.Status011Color ||
                Status012Color != second.Status012Color ||
                Status013Color != second.Status013Color ||
                Status014Color != second.Status014Color ||
                Status015Color != second.Status015Color ||
                Status016Color != second.Status016Color ||
                Status017Color != second.Status017Color)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// This hides the inherited static object.Equals. The null checks use "is null", so the
        /// overloaded == is not re-entered. The casts require both arguments to be SettingsColors,
        /// or an InvalidCastException is thrown.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first is null && second is null)
            {
                return true;
            }

            if (first is null)
            {
                return false;
            }

            if (second is null)
            {
                return false;
            }

            // Both are non-null here, so the result comes from the value comparison of the colors.
            return ((SettingsColors)first).Compare((SettingsColors)second);
        }
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            // "as" yields null for any other type, which falls through to false.
            var field = second as SettingsColors;

            if (field is not null)
            {
                return Compare(field);
            }

            return false;
        }
        public static bool operator ==(SettingsColors first, SettingsColors second)
        {
            // Routing through the static Equals makes "x == null" true only when x itself is null,
            // and avoids recursing back into this operator.
            return Equals(first, second);
        }
        public static bool operator !=(SettingsColors first, SettingsColors second)
        {
            // Exact negation of ==, which HasChanges relies on to detect edits against SaveCopy.
            return !Equals(first, second);
        }
        public override int GetHashCode()
        {
            // Since * binds tighter than ^, each step is (previous * 3) ^ next color, starting
            // from 21 ^ Status001Color. An int's GetHashCode is the int itself, and overflow wraps
            // in the default unchecked context. Hashing the same fifteen colors that Compare
            // checks keeps equal instances at equal hashes.
            return ((((((((((((((7 * 3 ^ Status001Color.GetHashCode()) * 3 ^ Status002Color.GetHashCode())
                * 3 ^ Status003Color.GetHashCode()) * 3 ^ Status004Color.GetHashCode()) * 3 ^ Status005Color.GetHashCode())
                * 3 ^ Status006Color.GetHashCode()) * 3 ^ Status007Color.GetHashCode()) * 3 ^ Status008Color.GetHashCode())
                * 3 ^ Status011Color.GetHashCode()) * 3 ^ Status012Color.GetHashCode()) * 3 ^ Status013Color.GetHashCode())
                * 3 ^ Status014Color.GetHashCode()) * 3 ^ Status015Color.GetHashCode()) * 3 ^ Status016Color.GetHashCode())
                * 3 ^ Status017Color.GetHashCode();
        }
        #endregion
    }
}

/*
 * Models the revision-tracking settings in two shapes: a nested form (RevisionsSettings with
 * Version, Revision and Colors parts) and a flat legacy form (RevisionsSettingsV1) from which the
 * nested form can be built. Every class follows one pattern: XmlSerializer attributes choose what
 * is stored, Clone creates a fresh object and fills it through AssignFrom, and MakeSaveCopy keeps
 * such a clone as a snapshot. HasChanges compares the live object with that snapshot through the
 * overloaded == and != operators, so MakeSaveCopy must run after loading before HasChanges can
 * report false. The version and revision parts hold an XmlIgnore'd back-link to their owning
 * RevisionsSettings.
 */
using FenroNor.PlantProjectConfig.Configs.BaseData;
using FenroNor.PlantProjectConfig.Configs.PRSettings;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.RevisionSettings
{
	[XmlRoot("VersionRevision")]
	public class RevisionsSettings
	{
		/// <summary>
		/// Layout number of this nested form. The flat RevisionsSettingsV1 carries 1.
		/// </summary>
		public static readonly int _settingsVersion = 2;
		public static readonly Guid SettingsId = new Guid("1a44cc45-6ddb-4203-89a3-4892b6a35bef");


		/// <summary>
		/// Snapshot made by MakeSaveCopy. While it is null, HasChanges reports true.
		/// </summary>
		private RevisionsSettings _saveCopy;
		private bool _isBim360Project;
		private bool _isVaultProject;
		/// <summary>
		/// Starts true, while the Bim360 and Vault flags start false. None of the three is
		/// serialized.
		/// </summary>
		private bool _isNoCollaborationProject = true;
		private PRSettings.PRSettings _prSettings;

        #region | Methods |
        /// <summary>
        /// Fetched from LogHelper again on every access.
        /// </summary>
        private static ILog Log
        {
            get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
        }
		
		#endregion | Methods |


		/// <summary>
		/// XmlSerializer needs this parameterless constructor. It creates all three parts with this
		/// object as owner, so the PRSettings setter, which writes to SettingsColors, can run
		/// afterwards.
		/// </summary>
		public RevisionsSettings()
		{
			Activated = false;

			VersionData = new RevisionsVersionSettings(this);
			RevisionData = new RevisionsRevisionSettings(this);
			SettingsColors = new SettingsColors(this);
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so SettingsColors already exists when the
		/// PRSettings setter dereferences it.
		/// </summary>
		public RevisionsSettings(PRSettings.PRSettings prSettings) : this()
		{
			PRSettings = prSettings;
		}

		public RevisionsSettings(PRSharedSettings prSharedSettings) : this()
		{
			PRSharedSettings = prSharedSettings;
		}

		/// <summary>
		/// Upgrades a flat V1 object. The parameterless constructor builds default parts, and
		/// AssignFrom then replaces them with parts filled from the V1 fields.
		/// </summary>
		public RevisionsSettings(RevisionsSettingsV1 src) : this()
		{
			AssignFrom(src);
		}

		/// <summary>
		/// Does not chain to this(), so every part is created here; PRSettings stays null and
		/// Activated keeps its default false. The version and revision parts are filled from the
		/// declarations in versionsRevisions.RevisionDefinition. The colors object is taken over
		/// rather than created: its link to the old owner is cleared and pointed at this object.
		/// Nothing here catches, so a null versionsRevisions or RevisionDefinition throws to the
		/// caller.
		/// </summary>
		public RevisionsSettings(PRSharedSettings prSharedSettings, VersionsRevisions versionsRevisions)
		{
			PRSharedSettings = prSharedSettings;

			VersionData = new RevisionsVersionSettings(this);
			VersionData.AssignFrom(versionsRevisions.RevisionDefinition.Version);
			VersionData.RevisionsSettings = this;
			
			RevisionData = new RevisionsRevisionSettings(this);
			RevisionData.AssignFrom(versionsRevisions.RevisionDefinition.Revision);
			RevisionData.RevisionsSettings = this;

			SettingsColors = versionsRevisions.SettingsColors;
			SettingsColors.VersionsRevisionsSettings = null;
			SettingsColors.RevisionsSettings = this;
		}
		
		[XmlIgnore]
		public PRSettings.PRSettings PRSettings
		{
			get { return _prSettings; }
			// Setting PRSettings also points the colors part back at this object. SettingsColors
			// must not be null here, or the setter throws NullReferenceException.
			set 
			{
				_prSettings = value;
				SettingsColors.RevisionsSettings = this;
			}
		}

        [XmlIgnore]
        public PRSharedSettings PRSharedSettings { get; set; }

        [XmlAttribute("activated")]
        public bool Activated { get; set; }

        /// <summary>
        /// Unlike RevisionsSettingsV1, ignores the collaboration flags and returns Activated alone.
        /// </summary>
        [XmlIgnore]
        public bool CurrentActivated
        {
            get { return Activated; }
        }

        [XmlIgnore]
        public bool IsBim360Project
        {
            get { return _isBim360Project; }
            set 
			{
                _isBim360Project = value;
			}
        }

        [XmlIgnore]
        public bool IsVaultProject
        {
            get { return _isVaultProject; }
            set 
			{
                _isVaultProject = value;
			}
        }

        [XmlIgnore]
        public bool IsNoCollaborationProject
        {
            get { return _isNoCollaborationProject; }
            set 
			{
                _isNoCollaborationProject = value;
			}
        }

        [XmlElement(ElementName = "Version")]
		public RevisionsVersionSettings VersionData { get; set; }

        [XmlElement(ElementName = "Revision")]
		public RevisionsRevisionSettings RevisionData { get; set; }

        [XmlElement(ElementName = "Colors")]
		public SettingsColors SettingsColors { get; set; }

        [XmlIgnore]
        public RevisionsSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }


        /// <summary>
        /// Any difference from SaveCopy counts as a change, including a SaveCopy that is still
        /// null. Otherwise the answer falls back to AreTablesMissing, which reports false, so an
        /// unedited object after MakeSaveCopy yields false.
        /// </summary>
        public bool HasChanges()
        {
            bool hasChanges = (this != SaveCopy);
            if (!hasChanges)
            {
                return (AreTablesMissing());
            }
            return (hasChanges);
        }

        public bool AreTablesMissing()
        {
            bool tablesMissing = false;
            return (tablesMissing);
        }

        public bool HasErrors()
        {
            bool hasErrors = false;
            return (hasErrors);
        }
		
        /// <summary>
        /// Call after loading or saving so that later edits can be detected. The version and
        /// revision parts of the snapshot are separate objects, so editing the live parts leaves it
        /// unchanged.
        /// </summary>
        public void MakeSaveCopy()
        {
			SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            bool isValid = true;
			return (isValid);
        }

        /// <summary>
        /// Builds default parts through the parameterless constructor, then overwrites them from
        /// this object. The makeSaveCopy flag is forwarded to each part's Clone.
        /// </summary>
        public RevisionsSettings Clone(bool makeSaveCopy = false)
        {
            RevisionsSettings dst = new RevisionsSettings();
            dst.AssignFrom(this, makeSaveCopy);
            return dst;
        }

        /// <summary>
        /// Order matters: PRSettings is assigned first, while the current SettingsColors still
        /// exists, because its setter writes to SettingsColors. Each part is then replaced by a
        /// clone of the source's part, or by null where the source part is null. Cloned version and
        /// revision parts copy the source part's back-link, so they still point at the source's
        /// owner rather than at this object. Any exception is logged and stops the copy, leaving
        /// the remaining fields as they were.
        /// </summary>
        public void AssignFrom(RevisionsSettings src, bool makeSaveCopy = false)
        {
            try
            {
				PRSettings = src.PRSettings;

                Activated = src.Activated;

				VersionData = src.VersionData?.Clone(makeSaveCopy);
				RevisionData = src.RevisionData?.Clone(makeSaveCopy);
				SettingsColors = src.SettingsColors?.Clone(makeSaveCopy);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Maps the flat V1 fields into freshly created parts owned by this object, one group per
        /// part. PRSettings and the collaboration flags are not touched. A null src throws on the
        /// first read; the exception is caught and logged, and nothing is changed.
        /// </summary>
        public void AssignFrom(RevisionsSettingsV1 src, bool makeSaveCopy = false)
        {
            try
            {

                Activated = src.Activated;

				VersionData = new RevisionsVersionSettings(this);
				VersionData.VersionsAutomatic = src.VersionsAutomatic;
				VersionData.VersionsNumerical = src.VersionsNumerical;
				VersionData.VersionsLength = src.VersionsLength;
				VersionData.VersionsNumberingMode = src.VersionsNumberingMode;

				RevisionData = new RevisionsRevisionSettings(this);
				RevisionData.RevisionsAutomatic = src.RevisionsAutomatic;
				RevisionData.RevisionsNumerical = src.RevisionsNumerical;
				RevisionData.RevisionsLength = src.RevisionsLength;
				RevisionData.RevisionsNumberingMode = src.RevisionsNumberingMode;

				SettingsColors = new SettingsColors(this);
				SettingsColors.Status011Color = src.Status011Color;
				SettingsColors.Status012Color = src.Status012Color;
				SettingsColors.Status013Color = src.Status013Color;
				SettingsColors.Status014Color = src.Status014Color;
				SettingsColors.Status015Color = src.Status015Color;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

		/// <summary>
		/// Reports HasChanges. prjDbChanges is OR-ed with false, so it keeps whatever value the
		/// caller passed in.
		/// </summary>
		public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges();
            bool partDbChanges = false;
            prjDbChanges |= partDbChanges;

            return (hasChanges);
        }

        #region object functions

        /// <summary>
        /// Compares Activated and the three parts through the parts' own == operators, which treat
        /// two null parts as equal. PRSettings, the project-type flags and SaveCopy play no part in
        /// equality.
        /// </summary>
        public bool Compare(RevisionsSettings second)
        {
            if (second == null)
            {
                return (false);
            }

            if (Activated != second.Activated ||

				VersionData != second.VersionData ||
				RevisionData != second.RevisionData ||
				SettingsColors != second.SettingsColors
			)
            {
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Object-typed parameters keep the null tests as reference checks. Non-null arguments must
        /// both be RevisionsSettings, or the cast throws.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if ((first == null) && (second == null))
            {
                return (true);
            }
            if (first == null)
            {
                return (false);
            }
            if (second == null)
            {
                return (false);
            }

            return (((RevisionsSettings)first).Compare((RevisionsSettings)second));
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return (false);
            }
            // The as operator binds tighter than ==, so this tests the cast result with the
            // overloaded operator. An argument of another type casts to null, Equals(null, null)
            // is true, and the method returns false.
            if (second as RevisionsSettings == null)
            {
                return (false);
            }
            return (Compare((RevisionsSettings)second));
        }

        public static bool operator ==(RevisionsSettings first, RevisionsSettings second)
        {
            return (Equals(first, second));
        }

        public static bool operator !=(RevisionsSettings first, RevisionsSettings second)
        {
            return (!Equals(first, second));
        }

        /// <summary>
        /// When a part is null, the lifted ^ produces null and ?? resets the running hash to 0
        /// before the next step. Example: with VersionData null the hash becomes 0, and the
        /// revision step then starts from 0*3.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;
                int factor = 3;
                hash = (hash * factor) ^ Activated.GetHashCode();
                hash = ((hash * factor) ^ VersionData?.GetHashCode()) ?? 0;
                hash = ((hash * factor) ^ RevisionData?.GetHashCode()) ?? 0;
				hash = ((hash * factor) ^ SettingsColors?.GetHashCode()) ?? 0;
				return (hash);
            }
        }

        #endregion object functions
    }

	/// <summary>
	/// Revision-numbering part of RevisionsSettings, written as the attributes automatic,
	/// numerical, length and numberingMode.
	/// </summary>
	[XmlRoot("Revision")]
	public class RevisionsRevisionSettings
	{
		public static readonly int _settingsVersion = 1;
		public static readonly Guid SettingsId = new Guid("a4235c69-3ff9-409e-849a-b7f5028de55d");

		private RevisionsRevisionSettings _saveCopy;
		private RevisionsSettings _prSettings;

        #region | Methods |
        private static ILog Log
        {
            get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
        }
		
		#endregion | Methods |


		/// <summary>
		/// Defaults match RevisionsSettingsV1: automatic, numerical, length 1, mode Numerical0.
		/// XmlSerializer uses this constructor, so a deserialized part has no owner link.
		/// </summary>
		public RevisionsRevisionSettings()
		{
			RevisionsAutomatic = true;
			RevisionsNumerical = true;
			RevisionsLength = 1;
			RevisionsNumberingMode = RevNumberingType.Numerical0;
		}

		public RevisionsRevisionSettings(RevisionsSettings prSettings) : this()
		{
			RevisionsSettings = prSettings;
		}
		
		/// <summary>
		/// XmlIgnore keeps the back-link to the owner out of the XML, where it would form a cycle.
		/// </summary>
		[XmlIgnore]
		public RevisionsSettings RevisionsSettings
		{
			get { return _prSettings; }
			set 
			{
				_prSettings = value;
			}
		}

        [XmlAttribute("automatic")]
        public bool RevisionsAutomatic { get; set; }

        [XmlAttribute("numerical")]
        public bool RevisionsNumerical { get; set; }

        [XmlAttribute("length")]
        public int RevisionsLength { get; set; }

        [XmlAttribute("numberingMode")]
        public RevNumberingType RevisionsNumberingMode { get; set; }

        [XmlIgnore]
        public RevisionsRevisionSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }


        /// <summary>
        /// Same snapshot rule as RevisionsSettings.HasChanges: a null SaveCopy counts as changed.
        /// </summary>
        public bool HasChanges()
        {
            bool hasChanges = (this != SaveCopy);
            if (!hasChanges)
            {
                return (AreTablesMissing());
            }
            return (hasChanges);
        }

        public bool AreTablesMissing()
        {
            bool tablesMissing = false;
            return (tablesMissing);
        }

        public bool HasErrors()
        {
            bool hasErrors = false;
            return (hasErrors);
        }
		
        public void MakeSaveCopy()
        {
			SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            bool isValid = true;
			return (isValid);
        }

        public RevisionsRevisionSettings Clone(bool makeSaveCopy = false)
        {
            RevisionsRevisionSettings dst = new RevisionsRevisionSettings();
            dst.AssignFrom(this, makeSaveCopy);
            return dst;
        }

        /// <summary>
        /// Also copies the owner link from src, so a clone belongs to the same owner as its source
        /// until the link is reassigned.
        /// </summary>
        public void AssignFrom(RevisionsRevisionSettings src, bool makeSaveCopy = false)
        {
            try
            {
				RevisionsSettings = src.RevisionsSettings;

                RevisionsAutomatic = src.RevisionsAutomatic;
                RevisionsNumerical = src.RevisionsNumerical;
                RevisionsLength = src.RevisionsLength;
                RevisionsNumberingMode = src.RevisionsNumberingMode;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Takes the four numbering values from a declaration; its Guid, AutomaticOverrideAllow and
        /// Parent are not carried over. A null src throws on the first read, which is logged and
        /// leaves this object unchanged.
        /// </summary>
        public void AssignFrom(RevDeclaration src, bool makeSaveCopy = false)
        {
            try
            {
                RevisionsAutomatic = src.Automatic;
                RevisionsNumerical = src.Numerical;
                RevisionsLength = src.Length;
                RevisionsNumberingMode = src.NumberingMode;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

		/// <summary>
		/// Reports HasChanges and leaves prjDbChanges at the caller's value.
		/// </summary>
		public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges();
            bool partDbChanges = false;
            prjDbChanges |= partDbChanges;

            return (hasChanges);
        }

        #region object functions

        /// <summary>
        /// Only the four numbering values count. The owner link and SaveCopy do not, so a clone
        /// compares equal to its source.
        /// </summary>
        public bool Compare(RevisionsRevisionSettings second)
        {
            if (second == null)
            {
                return (false);
            }

            if (RevisionsAutomatic != second.RevisionsAutomatic ||
                RevisionsNumerical != second.RevisionsNumerical ||
                RevisionsLength != second.RevisionsLength ||
                RevisionsNumberingMode != second.RevisionsNumberingMode)
            {
                return (false);
            }

            return (true);
        }

        public static bool Equals(object first, object second)
        {
            if ((first == null) && (second == null))
            {
                return (true);
            }
            if (first == null)
            {
                return (false);
            }
            if (second == null)
            {
                return (false);
            }

            return (((RevisionsRevisionSettings)first).Compare((RevisionsRevisionSettings)second));
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return (false);
            }
            if (second as RevisionsRevisionSettings == null)
            {
                return (false);
            }
            return (Compare((RevisionsRevisionSettings)second));
        }

        public static bool operator ==(RevisionsRevisionSettings first, RevisionsRevisionSettings second)
        {
            return (Equals(first, second));
        }

        public static bool operator !=(RevisionsRevisionSettings first, RevisionsRevisionSettings second)
        {
            return (!Equals(first, second));
        }

        /// <summary>
        /// Hashes the same four values that Compare uses, so equal parts hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;
                int factor = 3;
                hash = (hash * factor) ^ RevisionsAutomatic.GetHashCode();
                hash = (hash * factor) ^ RevisionsNumerical.GetHashCode();
                hash = (hash * factor) ^ RevisionsLength.GetHashCode();
                hash = (hash * factor) ^ RevisionsNumberingMode.GetHashCode();
                return (hash);
            }
        }

        #endregion object functions

	}

	/// <summary>
	/// Version-numbering counterpart of RevisionsRevisionSettings, with identical defaults, members
	/// and attribute names. It is filled from the Version declaration.
	/// </summary>
	[XmlRoot("Version")]
	public class RevisionsVersionSettings
	{
		public static readonly int _settingsVersion = 1;
		public static readonly Guid SettingsId = new Guid("a4235c69-3ff9-409e-849a-b7f5028de55d");

		private RevisionsVersionSettings _saveCopy;
		private RevisionsSettings _prSettings;

        #region | Methods |
        private static ILog Log
        {
            get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
        }
		
		#endregion | Methods |


		public RevisionsVersionSettings()
		{
			VersionsAutomatic = true;
			VersionsNumerical = true;
			VersionsLength = 1;
			VersionsNumberingMode = RevNumberingType.Numerical0;
		}

		/// <summary>
		/// Sets the owner link after the defaults from the parameterless constructor.
		/// </summary>
		public RevisionsVersionSettings(RevisionsSettings prSettings) : this()
		{
			RevisionsSettings = prSettings;
		}
		
		[XmlIgnore]
		public RevisionsSettings RevisionsSettings
		{
			get { return _prSettings; }
			set 
			{
				_prSettings = value;
			}
		}

        [XmlAttribute("automatic")]
        public bool VersionsAutomatic { get; set; }

        [XmlAttribute("numerical")]
        public bool VersionsNumerical { get; set; }

        [XmlAttribute("length")]
        public int VersionsLength { get; set; }

        [XmlAttribute("numberingMode")]
        public RevNumberingType VersionsNumberingMode { get; set; }

        [XmlIgnore]
        public RevisionsVersionSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }


        public bool HasChanges()
        {
            bool hasChanges = (this != SaveCopy);
            if (!hasChanges)
            {
                return (AreTablesMissing());
            }
            return (hasChanges);
        }

        public bool AreTablesMissing()
        {
            bool tablesMissing = false;
            return (tablesMissing);
        }

        public bool HasErrors()
        {
            bool hasErrors = false;
            return (hasErrors);
        }
		
        public void MakeSaveCopy()
        {
			SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            bool isValid = true;
			return (isValid);
        }

        public RevisionsVersionSettings Clone(bool makeSaveCopy = false)
        {
            RevisionsVersionSettings dst = new RevisionsVersionSettings();
            dst.AssignFrom(this, makeSaveCopy);
            return dst;
        }

        /// <summary>
        /// Copies the owner link along with the four values, so a clone points at the source's
        /// owner.
        /// </summary>
        public void AssignFrom(RevisionsVersionSettings src, bool makeSaveCopy = false)
        {
            try
            {
				RevisionsSettings = src.RevisionsSettings;

                VersionsAutomatic = src.VersionsAutomatic;
                VersionsNumerical = src.VersionsNumerical;
                VersionsLength = src.VersionsLength;
                VersionsNumberingMode = src.VersionsNumberingMode;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Copies only the four numbering values. A null src is caught and logged with nothing
        /// changed.
        /// </summary>
        public void AssignFrom(RevDeclaration src, bool makeSaveCopy = false)
        {
            try
            {
                VersionsAutomatic = src.Automatic;
                VersionsNumerical = src.Numerical;
                VersionsLength = src.Length;
                VersionsNumberingMode = src.NumberingMode;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

		public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges();
            bool partDbChanges = false;
            prjDbChanges |= partDbChanges;

            return (hasChanges);
        }

        #region object functions

        /// <summary>
        /// Equality rests on the four numbering values alone.
        /// </summary>
        public bool Compare(RevisionsVersionSettings second)
        {
            if (second == null)
            {
                return (false);
            }

            if (VersionsAutomatic != second.VersionsAutomatic ||
                VersionsNumerical != second.VersionsNumerical ||
                VersionsLength != second.VersionsLength ||
                VersionsNumberingMode != second.VersionsNumberingMode)
            {
                return (false);
            }

            return (true);
        }

        public static bool Equals(object first, object second)
        {
            if ((first == null) && (second == null))
            {
                return (true);
            }
            if (first == null)
            {
                return (false);
            }
            if (second == null)
            {
                return (false);
            }

            return (((RevisionsVersionSettings)first).Compare((RevisionsVersionSettings)second));
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return (false);
            }
            if (second as RevisionsVersionSettings == null)
            {
                return (false);
            }
            return (Compare((RevisionsVersionSettings)second));
        }

        public static bool operator ==(RevisionsVersionSettings first, RevisionsVersionSettings second)
        {
            return (Equals(first, second));
        }

        public static bool operator !=(RevisionsVersionSettings first, RevisionsVersionSettings second)
        {
            return (!Equals(first, second));
        }

        /// <summary>
        /// Uses the same four values as Compare, so equal parts hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;
                int factor = 3;
                hash = (hash * factor) ^ VersionsAutomatic.GetHashCode();
                hash = (hash * factor) ^ VersionsNumerical.GetHashCode();
                hash = (hash * factor) ^ VersionsLength.GetHashCode();
                hash = (hash * factor) ^ VersionsNumberingMode.GetHashCode();
                return (hash);
            }
        }

        #endregion object functions

	}


	/// <summary>
	/// Flat legacy layout that keeps the version, revision and colour settings side by side under a
	/// RevisionsSettings root. RevisionsSettings(RevisionsSettingsV1) converts it to the nested
	/// form.
	/// </summary>
	[Serializable]
	[XmlRoot("RevisionsSettings")]
	public class RevisionsSettingsV1
	{
		public static readonly int _settingsVersion = 1;
		public static readonly Guid SettingsId = new Guid("6f2e2d85-9bc5-49c1-8345-83b408d1e159");


		private RevisionsSettingsV1 _saveCopy;
		private bool _isBim360Project;
		private bool _isVaultProject;
		private bool _isNoCollaborationProject = true;

        #region | Methods |
        private static ILog Log
        {
            get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
        }
		
		#endregion | Methods |


		/// <summary>
		/// The colour defaults are packed ARGB ints: Status011 and Status014 are opaque green built
		/// from RGB 0,255,0, Status012 and Status015 are red, and Status013 is yellow.
		/// </summary>
		public RevisionsSettingsV1()
		{
			Activated = false;

			// Settings-Version
			VersionsAutomatic = true;
			VersionsNumerical = true;
			VersionsLength = 1;
			VersionsNumberingMode = RevNumberingType.Numerical0;

			// Settings-Revisions
			RevisionsAutomatic = true;
			RevisionsNumerical = true;
			RevisionsLength = 1;
			RevisionsNumberingMode = RevNumberingType.Numerical0;

			// Settings-Colors
            Status011Color = Color.FromArgb(0, 255, 0).ToArgb();
            Status012Color = Color.Red.ToArgb();
            Status013Color = Color.Yellow.ToArgb();
            Status014Color = Color.FromArgb(0, 255, 0).ToArgb();
            Status015Color = Color.Red.ToArgb();
		}

        public bool Activated { get; set; }

        /// <summary>
        /// True only when the project has no collaboration and Activated is set. With
        /// IsNoCollaborationProject false it stays false, whatever Activated says.
        /// </summary>
        [XmlIgnore]
        public bool CurrentActivated
        {
            get { return IsNoCollaborationProject && Activated; }
        }

        [XmlIgnore]
        public bool IsBim360Project
        {
            get { return _isBim360Project; }
            set 
			{
                _isBim360Project = value;
			}
        }

        [XmlIgnore]
        public bool IsVaultProject
        {
            get { return _isVaultProject; }
            set 
			{
                _isVaultProject = value;
			}
        }

        [XmlIgnore]
        public bool IsNoCollaborationProject
        {
            get { return _isNoCollaborationProject; }
            set 
			{
                _isNoCollaborationProject = value;
			}
        }
		
        public bool VersionsAutomatic { get; set; }

        public bool VersionsNumerical { get; set; }

        public int VersionsLength { get; set; }

        public RevNumberingType VersionsNumberingMode { get; set; }


        public bool RevisionsAutomatic { get; set; }

        public bool RevisionsNumerical { get; set; }

        public int RevisionsLength { get; set; }

        public RevNumberingType RevisionsNumberingMode { get; set; }


        /// <summary>
        /// The XML uses these element names rather than the property names. The properties can be
        /// renamed, but these strings must stay as they are for existing files to read back.
        /// </summary>
        [XmlElement(ElementName = "AddedObjectsColor")]
        public int Status011Color { get; set; }

        [XmlElement(ElementName = "DeletedObjectsColor")]
        public int Status012Color { get; set; }

        [XmlElement(ElementName = "ChangedDataColor")]
        public int Status013Color { get; set; }

        [XmlElement(ElementName = "IncreaseColor")]
        public int Status014Color { get; set; }

        [XmlElement(ElementName = "DecreaseColor")]
        public int Status015Color { get; set; }

        [XmlIgnore]
        public RevisionsSettingsV1 SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }


        public bool HasChanges()
        {
            bool hasChanges = (this != SaveCopy);
            if (!hasChanges)
            {
                return (AreTablesMissing());
            }
            return (hasChanges);
        }

        public bool AreTablesMissing()
        {
            bool tablesMissing = false;
            return (tablesMissing);
        }

        public bool HasErrors()
        {
            bool hasErrors = false;
            return (hasErrors);
        }
		
        public void MakeSaveCopy()
        {
			SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            bool isValid = true;
			return (isValid);
        }

        public RevisionsSettingsV1 Clone(bool makeSaveCopy = false)
        {
            RevisionsSettingsV1 dst = new RevisionsSettingsV1();
            dst.AssignFrom(this, makeSaveCopy);
            return dst;
        }

        /// <summary>
        /// Copies every serialized field. The collaboration flags and SaveCopy keep their current
        /// values.
        /// </summary>
        public void AssignFrom(RevisionsSettingsV1 src, bool makeSaveCopy = false)
        {
            try
            {
                Activated = src.Activated;

                VersionsAutomatic = src.VersionsAutomatic;
                VersionsNumerical = src.VersionsNumerical;
                VersionsLength = src.VersionsLength;
                VersionsNumberingMode = src.VersionsNumberingMode;

                RevisionsAutomatic = src.RevisionsAutomatic;
                RevisionsNumerical = src.RevisionsNumerical;
                RevisionsLength = src.RevisionsLength;
                RevisionsNumberingMode = src.RevisionsNumberingMode;

				Status011Color = src.Status011Color;
				Status012Color = src.Status012Color;
				Status013Color = src.Status013Color;
				Status014Color = src.Status014Color;
				Status015Color = src.Status015Color;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

		public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges();
            bool partDbChanges = false;
            prjDbChanges |= partDbChanges;

            return (hasChanges);
        }

        #region object functions

        /// <summary>
        /// Equality covers Activated plus the thirteen version, revision and colour values. The
        /// collaboration flags are excluded.
        /// </summary>
        public bool Compare(RevisionsSettingsV1 second)
        {
            if (second == null)
            {
                return (false);
            }

            if (Activated != second.Activated ||

                VersionsAutomatic != second.VersionsAutomatic ||
                VersionsNumerical != second.VersionsNumerical ||
                VersionsLength != second.VersionsLength ||
                VersionsNumberingMode != second.VersionsNumberingMode ||

                RevisionsAutomatic != second.RevisionsAutomatic ||
                RevisionsNumerical != second.RevisionsNumerical ||
                RevisionsLength != second.RevisionsLength ||
                RevisionsNumberingMode != second.RevisionsNumberingMode ||

                Status011Color != second.Status011Color ||
                Status012Color != second.Status012Color ||
                Status013Color != second.Status013Color ||
                Status014Color != second.Status014Color ||
                Status015Color != second.Status015Color)
            {
                return (false);
            }

            return (true);
        }

        public static bool Equals(object first, object second)
        {
            if ((first == null) && (second == null))
            {
                return (true);
            }
            if (first == null)
            {
                return (false);
            }
            if (second == null)
            {
                return (false);
            }

            return (((RevisionsSettingsV1)first).Compare((RevisionsSettingsV1)second));
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return (false);
            }
            if (second as RevisionsSettingsV1 == null)
            {
                return (false);
            }
            return (Compare((RevisionsSettingsV1)second));
        }

        public static bool operator ==(RevisionsSettingsV1 first, RevisionsSettingsV1 second)
        {
            return (Equals(first, second));
        }

        public static bool operator !=(RevisionsSettingsV1 first, RevisionsSettingsV1 second)
        {
            return (!Equals(first, second));
        }

        /// <summary>
        /// Mixes the same fourteen values as Compare, in the same order. Unchecked lets the chain
        /// wrap on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;
                int factor = 3;
                hash = (hash * factor) ^ Activated.GetHashCode();

                hash = (hash * factor) ^ VersionsAutomatic.GetHashCode();
                hash = (hash * factor) ^ VersionsNumerical.GetHashCode();
                hash = (hash * factor) ^ VersionsLength.GetHashCode();
                hash = (hash * factor) ^ VersionsNumberingMode.GetHashCode();

                hash = (hash * factor) ^ RevisionsAutomatic.GetHashCode();
                hash = (hash * factor) ^ RevisionsNumerical.GetHashCode();
                hash = (hash * factor) ^ RevisionsLength.GetHashCode();
                hash = (hash * factor) ^ RevisionsNumberingMode.GetHashCode();
                hash = (hash * factor) ^ Status011Color.GetHashCode();

				hash = (hash * factor) ^ Status012Color.GetHashCode();
				hash = (hash * factor) ^ Status013Color.GetHashCode();
				hash = (hash * factor) ^ Status014Color.GetHashCode();
				hash = (hash * factor) ^ Status015Color.GetHashCode();
				return (hash);
            }
        }

        #endregion object functions
    }
}

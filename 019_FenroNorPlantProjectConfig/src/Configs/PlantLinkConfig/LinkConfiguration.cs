/*
 * Holds one link configuration (class, link type, data source, linked, mapped, extension and Acad
 * property column lists) and stores it as an XML .lcf file in the project's link configuration
 * folder. Load finds the file from Name and converts files below the current version through
 * V13.LinkConfiguration, then writes them back. It then takes a save copy. Save writes the XML,
 * registers the extra files reported by the data source and column entries, and takes a new save
 * copy. HasChanges compares the object with that copy through Compare, which the overloaded == and
 * != also use, so change detection compares content. Every constructor call replaces the static
 * Instance, and one static flag keeps the ClassName, ClassType and LinkType setters from clearing
 * the lists while values are loaded or copied.
 */
#nullable disable
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CheckState = System.Windows.Forms.CheckState;
using LinkConfigType = FenroNor.PlantProjectConfig.Configs.Enums.LinkConfigType;

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig
{
	/// <summary>
	/// Serialized under the LinkConfiguration root element; properties marked XmlIgnore (session
	/// state, file names, save copy, flags) are not written to the .lcf file.
	/// </summary>
	[XmlRoot(ElementName = "LinkConfiguration")]
	public class LinkConfiguration : ConfigsBase
	{

		#region constants

		/// <summary>
		/// Relative folder for .lcf files; ProjectLinkConfigurationFolder and
		/// ValidateLinkConfigName append it to a project folder.
		/// </summary>
		public const string LinkConfigurationFolder = @"ACPlantTools\PlantLink\LinkConfigurations";

		/// <summary>
		/// Version stamped on every load and save; Load treats a file reporting a lower version as
		/// the V13 layout, converts it and writes it back.
		/// </summary>
		public const int ActualSettingsVersion = 14;

		#endregion

		#region fields

		/// <summary>
		/// Last non-empty project folder seen by ProjectLinkConfigurationFolder.
		/// </summary>
		private static string _projectFolderPath;
		/// <summary>
		/// Static, so one flag serves all instances; IsLoading and IsCloning both read and write
		/// it, and while it is true the ClassName, ClassType and LinkType setters store values
		/// without clearing lists.
		/// </summary>
		private static bool _isLoading;
		/// <summary>
		/// Backing field of Instance; reassigned by every constructor call and restored by
		/// MakeSaveCopy.
		/// </summary>
		private static LinkConfiguration _instance;

		private string _className;
		private ClassType _classType;
		private FenroNor.PlantProjectConfig.Configs.Enums.LinkConfigType _linkType;
		private DataSource _dataSource;
		private List<MappedAcadPropertyInfo> _mappedAcadProperties;
		private string _fileName;

		/// <summary>
		/// Fixed id handed to the base constructor, the same for every instance, unlike the
		/// per-configuration Id attribute.
		/// </summary>
		public static readonly Guid _settingsId = new Guid("c8fc28cb-e35e-4384-94b0-3181fcdff079");

		#endregion

		#region properties

		private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();


		/// <summary>
		/// Static event, so it is shared by all instances; RaiseLinkConfigurationChanged fires it
		/// with a null sender.
		/// </summary>
		public static event EventHandler LinkConfigurationChanged;

		/// <summary>
		/// the singleton instance of link config
		/// </summary>
		public static LinkConfiguration Instance
		{
			get
			{
				// Creates a default configuration on first access; because the constructor assigns
				// _instance itself, any later construction takes over Instance.
				if (_instance == null)
				{
					_instance = new LinkConfiguration();
				}
				return _instance;
			}
		}

		// will be navigated to PCF
		public bool UseInPDM { get; set; } = true;

		public bool ShowOnlySuitableDataSets { get; set; } = true;

		/// <summary>
		/// Session-only tri-state of the data set filter; it is not written to the file and is read
		/// through ShowOnlySuitableDataSetsForSession.
		/// </summary>
		[XmlIgnore]
		public CheckState ShowOnlySuitableDataSetsStateForSession { get; set; } = CheckState.Checked;

		#endregion

		#region c'tor

		/// <summary>
		/// Starts with empty lists, a fresh Guid as Id, ClassType None and simple linking mode;
		/// Load and AssignFrom overwrite Id and the lists afterwards.
		/// </summary>
		public LinkConfiguration() : base(_settingsId, null, ActualSettingsVersion)
		{
			Id = Guid.NewGuid().ToString();
			LinkedColumns = new List<LinkedColumnInfo>();
			MappedColumns = new List<MappedColumnInfo>();
			ExtensionColumns = new List<ExtensionColumnInfo>();
			MappedAcadProperties = new List<MappedAcadPropertyInfo>();
			MultiplyClassTypes = new List<ClassType>();
			ClassType = ClassType.None;
			AcadPropertyDefaultValue = AcadPropertyDefaultValue.None;
			LayerIsFormatted = false;
			LinkDisabled = false;
			MessageNoDatasets = false;
			LinkingMode = LinkingMode.Simple;
			LastOwner = this;

			// Every constructed instance replaces the singleton, including clones and the temporary
			// object built by RevertChanges. MakeSaveCopy restores the previous singleton after
			// building its save copy.
			_instance = this;
		}

		/// <summary>
		/// Takes Name from the path without extension; Load passes a directory here and sets Name
		/// again right after.
		/// </summary>
		private LinkConfiguration(string fullFileName) : this()
		{
			if (!string.IsNullOrEmpty(fullFileName))
			{
				Name = Path.GetFileNameWithoutExtension(fullFileName);
			}
		}

		/// <summary>
		/// Conversion constructor: copies a V13 configuration and stamps the current version.
		/// </summary>
		private LinkConfiguration(V13.LinkConfiguration src) : this()
		{
			AssignFrom(src);
			SettingsVersion = ActualSettingsVersion;
		}

		#endregion

		#region props

		/// <summary>
		/// Points to the most recently constructed instance, since each constructor call assigns
		/// it.
		/// </summary>
		[XmlIgnore]
		public static LinkConfiguration LastOwner { get; set; }




		[XmlIgnore]
		// ReSharper disable once UnusedAutoPropertyAccessor.Global
		public string Name { get; set; }

		/// <summary>
		/// True only when a save copy exists and its Name differs, e.g. loaded as "A" and renamed
		/// to "B".
		/// </summary>
		[XmlIgnore]
		public bool IsRenamed => SaveCopy != null && SaveCopy.Name != Name;

		/// <summary>
		/// Gets or Sets the Id. It is saved as an attribute instead of as element.
		/// This is needed for deserialization when the config still has an old version
		/// (which does not have an Id) and we need to load the copy. Otherwise a duplicate
		/// config with the same Id would exist again.
		/// </summary>
		[XmlAttribute]
		public string Id { get; set; }

		public bool LinkDisabled { get; set; }

		/// <summary>
		/// Outside loading or cloning, changing the class name empties all four column lists;
		/// assigning the same value changes nothing.
		/// </summary>
		public string ClassName
		{
			get => _className;
			set
			{
				if (_isLoading)
				{
					_className = value;
					return;
				}
				if (_className == value)
				{
					return;
				}

				_className = value;
				ClearLists();
			}
		}

		/// <summary>
		/// A changed ClassType sets ClassName to null, which in turn clears the lists if a class
		/// name was set; e.g. switching type while ClassName is "Pump" leaves ClassName null and
		/// all four lists empty.
		/// </summary>
		public ClassType ClassType
		{
			get => _classType;
			set
			{
				if (_isLoading)
				{
					_classType = value;
					return;
				}
				if (_classType == value)
				{
					return;
				}
				_classType = value;
				ClassName = null;
			}
		}

		/// <summary>
		/// Changing the link type outside loading or cloning empties the column lists, as ClassName
		/// does.
		/// </summary>
		public FenroNor.PlantProjectConfig.Configs.Enums.LinkConfigType LinkType
		{
			get => _linkType;
			set
			{
				if (_isLoading)
				{
					_linkType = value;
					return;
				}
				if (_linkType == value)
				{
					return;
				}
				_linkType = value;
				ClearLists();
			}
		}

		public LinkingMode LinkingMode { get; set; }



		/// <summary>
		/// Never returns null: the getter creates an empty DataSource on first use, and both getter
		/// and setter set Parent to this configuration.
		/// </summary>
		public DataSource DataSource
		{
			get
			{
				if (_dataSource != null)
				{
					return _dataSource;
				}
				_dataSource = new DataSource { Parent = this };
				return _dataSource;
			}
			set
			{
				_dataSource = value;
				if (value != null)
				{
					_dataSource.Parent = this;
				}
			}
		}

		/// <summary>
		/// Goes through the ClassType setter, so outside loading it also nulls ClassName and clears
		/// the lists when the value changes.
		/// </summary>
		public void OverRideClassTypeOnly(ClassType value)
		{
			ClassType = value;
		}

		public List<ClassType> MultiplyClassTypes { get; set; }

		public List<LinkedColumnInfo> LinkedColumns { get; set; }
		public List<MappedColumnInfo> MappedColumns { get; set; }
		public List<ExtensionColumnInfo> ExtensionColumns { get; set; }

		/// <summary>
		/// The getter sorts the list by AcProperty on every read, null entries last, so callers,
		/// Compare and the serializer all see that order; a null field is replaced by an empty
		/// list.
		/// </summary>
		public List<MappedAcadPropertyInfo> MappedAcadProperties
		{
			get
			{
				if (_mappedAcadProperties == null)
				{
					_mappedAcadProperties = new List<MappedAcadPropertyInfo>();
				}
				else
				{
					_mappedAcadProperties.Sort(new MappedAcadPropertyInfoComparer());
				}

				return _mappedAcadProperties;
			}
			set => _mappedAcadProperties = value;
		}

		/// <summary>
		/// Since Props are not serializable
		/// </summary>
		[XmlElement(ElementName = "AcadPropDefaultValue")]
		public AcadPropertyDefaultValue AcadPropertyDefaultValue { get; set; }

		public bool LayerIsFormatted { get; set; }
		public bool MessageNoDatasets { get; set; }

		/// <summary>
		/// Checked gives true, Unchecked false; Indeterminate falls back to the persisted
		/// ShowOnlySuitableDataSets.
		/// </summary>
		[XmlIgnore]
		public bool ShowOnlySuitableDataSetsForSession
		{
			get
			{
				switch (ShowOnlySuitableDataSetsStateForSession)
				{
					case CheckState.Unchecked:
						return false;
					case CheckState.Checked:
						return true;
				}

				return ShowOnlySuitableDataSets;
			}
		}


		public MutipleRecordBehaviorConfigType MutipleRecordBehaviorType { get; set; }


		public ComplexLinkingData ComplexLinkingData { get; set; }


		/// <summary>
		/// Complex mode always gives false; in simple mode the result is true only if every linked
		/// column uses Equal, so an empty LinkedColumns list gives true.
		/// </summary>
		[XmlIgnore]
		public bool IsUsingOnlySimpleEqualOperator
		{
			get
			{
				if (LinkingMode == LinkingMode.Complex)
				{
					return false;
				}
				foreach (LinkedColumnInfo columnInfo in LinkedColumns)
				{
					if (columnInfo.Condition != Enums.Operator.Equal)
					{
						return false;
					}
				}
				return true;
			}
		}

		public int Version { get; set; }

		#endregion

		#region methods

		public override string ToString()
		{
			return $"{base.ToString()} V14: <{Name}>, <{Id}>";
		}

		public static void RaiseLinkConfigurationChanged()
		{
			LinkConfigurationChanged?.Invoke(null, EventArgs.Empty);
		}

		#endregion

		#region IAcPlantTools

		[XmlIgnore]
		public bool IsLoaded { get; set; }

		[XmlIgnore] public bool HasErrors => false;

		/// <summary>
		/// The != operator compares content through Compare, not references. With no save copy the
		/// comparison is against null, which counts as a change, so a configuration without a save
		/// copy reports changes.
		/// </summary>
		public bool HasChanges()
		{
			return this != this.SaveCopy;
		}

		/// <summary>
		/// Clone(true) forwards the save-copy flag to the nested DataSource, ComplexLinkingData and
		/// column clones.
		/// </summary>
		public void MakeSaveCopy()
		{
			var current = _instance;
			SaveCopy = Clone(true);
			_instance = current;
		}

		public bool IsValid()
		{
			return true;
		}

		/// <summary>
		/// Unlike MakeSaveCopy, leaves Instance pointing at the new clone. The clone takes the
		/// source's Id, and its SettingsVersion is reset to the current version after AssignFrom
		/// copied the source's.
		/// </summary>
		public LinkConfiguration Clone(bool makeSaveCopy = false)
		{
			var clone = new LinkConfiguration();
			clone.AssignFrom(this, makeSaveCopy);
			clone.SettingsVersion = ActualSettingsVersion;
			return clone;
		}

		/// <summary>
		/// Copies every persisted and session value from src. Lists are rebuilt entry by entry with
		/// each entry's own Clone; a null list stays null and null entries stay null.
		/// </summary>
		public void AssignFrom(LinkConfiguration src, bool makeSaveCopy = false)
		{
			try
			{
				// Both assignments write the same static flag, so the ClassName, ClassType and
				// LinkType setters below store values without clearing lists; finally sets it back
				// to false whatever it was before.
				src.IsCloning = IsCloning = true;

				Name = src.Name.StringCopy();
				UseInPDM = src.UseInPDM;
				Version = src.Version;
				Id = src.Id.StringCopy();
				LinkType = src.LinkType;
				// Nested objects are cloned, not shared, and the makeSaveCopy flag travels with
				// them.
				DataSource = src.DataSource?.Clone(makeSaveCopy);
				ClassName = src.ClassName.StringCopy();
				ClassType = src.ClassType;
				AcadPropertyDefaultValue = src.AcadPropertyDefaultValue;
				LayerIsFormatted = src.LayerIsFormatted;
				LinkDisabled = src.LinkDisabled;
				MessageNoDatasets = src.MessageNoDatasets;
				ShowOnlySuitableDataSets = src.ShowOnlySuitableDataSets;
				MutipleRecordBehaviorType = src.MutipleRecordBehaviorType;
				LinkingMode = src.LinkingMode;
				ComplexLinkingData = src.ComplexLinkingData?.Clone(makeSaveCopy);
				ShowOnlySuitableDataSetsStateForSession = src.ShowOnlySuitableDataSetsStateForSession;


				MultiplyClassTypes = null;
				if (src.MultiplyClassTypes != null)
				{
					MultiplyClassTypes = new List<ClassType>();
					foreach (var t in src.MultiplyClassTypes)
					{
						MultiplyClassTypes.Add(t);
					}
				}

				LinkedColumns = null;
				if (src.LinkedColumns != null)
				{
					LinkedColumns = new List<LinkedColumnInfo>();
					foreach (var lci in src.LinkedColumns)
					{
						LinkedColumns.Add(lci?.Clone(makeSaveCopy));
					}
				}

				MappedColumns = null;
				if (src.MappedColumns != null)
				{
					MappedColumns = new List<MappedColumnInfo>();
					foreach (var mci in src.MappedColumns)
					{
						MappedColumns.Add(mci?.Clone(makeSaveCopy));
					}
				}

				ExtensionColumns = null;
				if (src.ExtensionColumns != null)
				{
					ExtensionColumns = new List<ExtensionColumnInfo>();
					foreach (var eci in src.ExtensionColumns)
					{
						ExtensionColumns.Add(eci?.Clone(makeSaveCopy));
					}
				}

				MappedAcadProperties = null;
				if (src.MappedAcadProperties != null)
				{
					MappedAcadProperties = new List<MappedAcadPropertyInfo>();
					foreach (var mapInfo in src.MappedAcadProperties)
					{
						MappedAcadProperties.Add(mapInfo?.Clone(makeSaveCopy));
					}
				}
				SettingsVersion = src.SettingsVersion;
			}
			finally
			{
				src.IsCloning = IsCloning = false;
			}
		}

		/// <summary>
		/// Conversion copy from the V13 layout. LinkType, ClassName and ClassType are assigned
		/// before the lists are replaced, so any clearing their setters cause happens before the
		/// copied lists arrive.
		/// </summary>
		public void AssignFrom(V13.LinkConfiguration src, bool makeSaveCopy = false)
		{

			Name = src.Name.StringCopy();
			UseInPDM = src.UseInPDM;
			Version = src.Version;
			Id = src.Id.StringCopy();
			LinkType = src.LinkType;
			// The data source is rebuilt from the whole V13 configuration, not from a nested data
			// source object.
			DataSource = DataSource.CloneFrom(src, makeSaveCopy);
			ClassName = src.ClassName.StringCopy();
			ClassType = src.ClassType;
			AcadPropertyDefaultValue = src.AcadPropertyDefaultValue;
			LayerIsFormatted = src.LayerIsFormatted;
			LinkDisabled = src.LinkDisabled;
			MessageNoDatasets = src.MessageNoDatasets;
			ShowOnlySuitableDataSets = src.ShowOnlySuitableDataSets;
			MutipleRecordBehaviorType = src.MutipleRecordBehaviorType;
			LinkingMode = src.LinkingMode;
			ComplexLinkingData = src.ComplexLinkingData?.CloneAs(false);
			ShowOnlySuitableDataSetsStateForSession = src.ShowOnlySuitableDataSetsStateForSession;


			MultiplyClassTypes = null;
			if (src.MultiplyClassTypes != null)
			{
				MultiplyClassTypes = new List<ClassType>();
				foreach (var t in src.MultiplyClassTypes)
				{
					MultiplyClassTypes.Add(t);
				}
			}

			LinkedColumns = null;
			if (src.LinkedColumns != null)
			{
				LinkedColumns = new List<LinkedColumnInfo>();
				foreach (var lci in src.LinkedColumns)
				{
					LinkedColumns.Add(lci?.CloneAs(false));
				}
			}

			MappedColumns = null;
			if (src.MappedColumns != null)
			{
				MappedColumns = new List<MappedColumnInfo>();
				foreach (var mci in src.MappedColumns)
				{
					MappedColumns.Add(mci?.CloneAs(false));
				}
			}

			ExtensionColumns = null;
			if (src.ExtensionColumns != null)
			{
				ExtensionColumns = new List<ExtensionColumnInfo>();
				foreach (var eci in src.ExtensionColumns)
				{
					ExtensionColumns.Add(eci?.CloneAs(false));
				}
			}

			MappedAcadProperties = null;
			if (src.MappedAcadProperties != null)
			{
				MappedAcadProperties = new List<MappedAcadPropertyInfo>();
				foreach (var mapInfo in src.MappedAcadProperties)
				{
					MappedAcadProperties.Add(mapInfo?.CloneAs(false));
				}
			}
			// The result is marked as current version whatever the source reported.
			this.SettingsVersion = ActualSettingsVersion;
		}



		/// <summary>
		/// Saves only when HasChanges reports a difference from the save copy and returns whether
		/// it did; Save then takes a fresh save copy.
		/// </summary>
		public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
		{
			var changes = HasChanges();
			var isUpdatePending = false;
			if (changes)
			{
				Save();
			}
			prjDbChanges |= isUpdatePending;
			return changes;
		}



		/// <summary>
		/// Copies the save copy back into this object; without one it copies a freshly constructed
		/// default, including that object's new Id.
		/// </summary>
		public void RevertChanges()
		{
			AssignFrom(SaveCopy ?? new LinkConfiguration());
		}

		/// <summary>
		/// Each child adds its files to the shared list and reports whether it had any; the results
		/// are OR-ed without short-circuit, so every non-null child is visited even after one
		/// returned true.
		/// </summary>
		public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
		{
			bool hasFiles = false;

			hasFiles |= (DataSource != null && DataSource.GetAdditionalSettingFiles(ref additionalSettingFiles));

			if (LinkedColumns != null)
			{
				foreach (var mapInfo in LinkedColumns)
				{
					hasFiles |= (mapInfo != null && mapInfo.GetAdditionalSettingFiles(ref additionalSettingFiles));
				}
			}

			if (MappedColumns != null)
			{
				foreach (var mapInfo in MappedColumns)
				{
					hasFiles |= (mapInfo != null && mapInfo.GetAdditionalSettingFiles(ref additionalSettingFiles));
				}
			}
			if (ExtensionColumns != null)
			{
				foreach (var mapInfo in ExtensionColumns)
				{
					hasFiles |= (mapInfo != null && mapInfo.GetAdditionalSettingFiles(ref additionalSettingFiles));
				}
			}
			if (MappedAcadProperties != null)
			{
				foreach (var mapInfo in MappedAcadProperties)
				{
					hasFiles |= (mapInfo != null && mapInfo.GetAdditionalSettingFiles(ref additionalSettingFiles));
				}
			}
			return hasFiles;
		}



		/// <summary>
		/// Compares scalar properties first, then each list. For lists, both null counts as equal,
		/// one null as unequal, and counts must match; each entry here is matched in second by its
		/// key fields and then compared with that entry type's != operator, so order does not
		/// matter, e.g. [A, B] equals [B, A].
		/// </summary>
		public bool Compare(LinkConfiguration second)
		{
			if (second is null)
				return false;

			// DataSource and ComplexLinkingData are compared with their own operators; the session
			// check state takes part as well.
			if (Name != second.Name || UseInPDM != second.UseInPDM || Id != second.Id ||
				ClassType != second.ClassType || LinkType != second.LinkType ||
				DataSource != second.DataSource ||
				ClassName != second.ClassName || ClassType != second.ClassType ||
				AcadPropertyDefaultValue != second.AcadPropertyDefaultValue ||
				LayerIsFormatted != second.LayerIsFormatted ||
				LinkDisabled != second.LinkDisabled || MessageNoDatasets != second.MessageNoDatasets ||
				ShowOnlySuitableDataSets != second.ShowOnlySuitableDataSets ||
				MutipleRecordBehaviorType != second.MutipleRecordBehaviorType ||
				LinkingMode != second.LinkingMode ||
				ComplexLinkingData != second.ComplexLinkingData ||
				ShowOnlySuitableDataSetsStateForSession != second.ShowOnlySuitableDataSetsStateForSession)
			{
				return false;
			}

			#region check multiply class types

			// Checked by count, then by Contains for each member, so order is ignored.
			if (MultiplyClassTypes != null && second.MultiplyClassTypes != null)
			{
				if (MultiplyClassTypes.Count != second.MultiplyClassTypes.Count)
				{
					return false;
				}
				foreach (var mct in MultiplyClassTypes)
				{
					if (!second.MultiplyClassTypes.Contains(mct))
					{
						return false;
					}
				}
			}
			else if ((MultiplyClassTypes == null && second.MultiplyClassTypes != null) ||
					 (MultiplyClassTypes != null && second.MultiplyClassTypes == null))
			{
				return false;
			}

			#endregion

			#region check Linked Columns

			if (LinkedColumns != null && second.LinkedColumns != null)
			{
				if (LinkedColumns.Count != second.LinkedColumns.Count)
				{
					return false;
				}

				foreach (var baseLinkedColumnInfo in LinkedColumns)
				{
					// Linked columns are matched by class column, external column and condition.
					var column = second.LinkedColumns.FirstOrDefault(o => o.ClassColumn.Equals(baseLinkedColumnInfo.ClassColumn) && o.ExternalColumn.Equals(baseLinkedColumnInfo.ExternalColumn) && o.Condition == baseLinkedColumnInfo.Condition);
					if (column == null || baseLinkedColumnInfo != column)
					{
						return false;
					}
				}
			}
			else if (LinkedColumns == null && second.LinkedColumns != null ||
					 LinkedColumns != null && second.LinkedColumns == null)
			{
				return false;
			}

			#endregion

			#region check Mapped Columns

			if (MappedColumns != null && second.MappedColumns != null)
			{
				if (MappedColumns.Count != second.MappedColumns.Count)
				{
					return false;
				}

				foreach (var baseMappedColumnInfo in MappedColumns)
				{
					// Mapped columns are matched by class column, external column and new-column
					// info.
					var column = second.MappedColumns.FirstOrDefault(o => o.ClassColumn.Equals(baseMappedColumnInfo.ClassColumn) && o.ExternalColumn.Equals(baseMappedColumnInfo.ExternalColumn) && o.ClassNewColumnInfo == baseMappedColumnInfo.ClassNewColumnInfo);
					if (column == null || baseMappedColumnInfo != column)
					{
						return false;
					}
				}
			}
			else if (MappedColumns == null && second.MappedColumns != null ||
					 MappedColumns != null && second.MappedColumns == null)
			{
				return false;
			}

			#endregion

			#region check Extension Columns

			if (ExtensionColumns != null && second.ExtensionColumns != null)
			{
				if (ExtensionColumns.Count != second.ExtensionColumns.Count)
				{
					return false;
				}

				foreach (var baseExtensionColumnInfo in ExtensionColumns)
				{
					// Extension columns are matched by external column, alias, write-back and sync
					// mode.
					var column = second.ExtensionColumns.FirstOrDefault(o => o.ExternalColumn.Equals(baseExtensionColumnInfo.ExternalColumn) && o.Alias.Equals(baseExtensionColumnInfo.Alias) && o.WriteBack == baseExtensionColumnInfo.WriteBack && o.SyncMode == baseExtensionColumnInfo.SyncMode);
					if (column == null || baseExtensionColumnInfo != column)
					{
						return false;
					}
				}
			}
			else if (ExtensionColumns == null && second.ExtensionColumns != null ||
					 ExtensionColumns != null && second.ExtensionColumns == null)
			{
				return false;
			}

			#endregion

			#region check Mapped Acad Properties

			if (MappedAcadProperties != null && second.MappedAcadProperties != null)
			{
				if (MappedAcadProperties.Count != second.MappedAcadProperties.Count)
				{
					return false;
				}

				foreach (var baseMappedAcadPropertyInfo in MappedAcadProperties)
				{
					// Reading MappedAcadProperties sorts both lists first; entries are matched by
					// external column, sync mode and AcProperty.
					var acadProperty = second.MappedAcadProperties.FirstOrDefault(o => o.ExternalColumn.Equals(baseMappedAcadPropertyInfo.ExternalColumn) && o.SyncMode == baseMappedAcadPropertyInfo.SyncMode && o.AcProperty == baseMappedAcadPropertyInfo.AcProperty);
					if (acadProperty == null || baseMappedAcadPropertyInfo != acadProperty)
					{
						return false;
					}
				}
			}
			else if (MappedAcadProperties == null && second.MappedAcadProperties != null ||
					 MappedAcadProperties != null && second.MappedAcadProperties == null)
			{
				return false;
			}

			#endregion

			return true;
		}

		/// <summary>
		/// Backs == and !=: two nulls are equal, one null is not, otherwise Compare decides; both
		/// arguments are cast to LinkConfiguration, so other types throw InvalidCastException.
		/// </summary>
		public static bool Equals(object first, object second)
		{
			if (first == null && second == null)
				return true;
			if (first == null)
				return false;
			if (second == null)
				return false;

			return ((LinkConfiguration)first).Compare((LinkConfiguration)second);
		}

		/// <summary>
		/// Content equality through Compare; a null or non-LinkConfiguration argument gives false.
		/// </summary>
		public override bool Equals(object second)
		{
			if (second == null)
				return false;
			return (second is LinkConfiguration && Compare((LinkConfiguration)second));
		}

		public static bool operator ==(LinkConfiguration first, LinkConfiguration second)
		{
			return Equals(first, second);
		}
		public static bool operator !=(LinkConfiguration first, LinkConfiguration second)
		{
			return !Equals(first, second);
		}

		/// <summary>
		/// Folds each value as hash = (hash * 3) ^ valueHash, starting from 7; e.g. a first value
		/// hashing to 5 gives 21 ^ 5 = 16. List entries are folded in list order, null entries
		/// adding 0.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 7;
			hash = hash * 3 ^ (Name != null ? Name.GetHashCode() : 0);
			hash = hash * 3 ^ UseInPDM.GetHashCode();
			hash = hash * 3 ^ (Id != null ? Id.GetHashCode() : 0);
			hash = hash * 3 ^ LinkType.GetHashCode();
			hash = hash * 3 ^ (DataSource != null ? DataSource.GetHashCode() : 0);
			hash = hash * 3 ^ (ClassName != null ? ClassName.GetHashCode() : 0);
			hash = hash * 3 ^ ClassType.GetHashCode();
			hash = hash * 3 ^ LayerIsFormatted.GetHashCode();
			hash = hash * 3 ^ LinkDisabled.GetHashCode();
			hash = hash * 3 ^ MessageNoDatasets.GetHashCode();
			hash = hash * 3 ^ ShowOnlySuitableDataSets.GetHashCode();
			hash = hash * 3 ^ MutipleRecordBehaviorType.GetHashCode();
			hash = hash * 3 ^ LinkingMode.GetHashCode();
			hash = hash * 3 ^ (ComplexLinkingData != null ? ComplexLinkingData.GetHashCode() : 0);
			hash = hash * 3 ^ ShowOnlySuitableDataSetsStateForSession.GetHashCode();
			hash = hash * 3 ^ AcadPropertyDefaultValue.GetHashCode();

			if (MultiplyClassTypes != null)
			{
				foreach (var t in MultiplyClassTypes)
				{
					hash = hash * 3 ^ t.GetHashCode();
				}
			}

			if (LinkedColumns != null)
			{
				foreach (var lci in LinkedColumns)
				{
					hash = hash * 3 ^ (lci != null ? lci.GetHashCode() : 0);
				}
			}

			if (MappedColumns != null)
			{
				foreach (var mci in MappedColumns)
				{
					hash = hash * 3 ^ (mci != null ? mci.GetHashCode() : 0);
				}
			}
			if (ExtensionColumns != null)
			{
				foreach (var eci in ExtensionColumns)
				{
					hash = hash * 3 ^ (eci != null ? eci.GetHashCode() : 0);
				}
			}
			if (MappedAcadProperties != null)
			{
				foreach (var mapInfo in MappedAcadProperties)
				{
					hash = hash * 3 ^ (mapInfo != null ? mapInfo.GetHashCode() : 0);
				}
			}
			return hash;
		}

		// ReSharper disable once UnusedAutoPropertyAccessor.Global
		[XmlIgnore]
		public LinkConfiguration SaveCopy { get; set; }

		/// <summary>
		/// Returns the current project config folder. Path can change if decided by user (settings) even if project path stays the same
		/// </summary>
		[XmlIgnore]
		public static string ProjectLinkConfigurationFolder
		{
			// Without a project folder the relative LinkConfigurationFolder is returned; otherwise
			// it is appended, e.g. project folder P gives
			// P\ACPlantTools\PlantLink\LinkConfigurations.
			get
			{
				var pp = LinkConfigurationCollection.ProjectFolderPath;
				if (!string.IsNullOrEmpty(pp) && pp != _projectFolderPath)
				{
					_projectFolderPath = pp;
				}
				if (string.IsNullOrEmpty(pp))
				{
					return LinkConfigurationFolder;
				}
				return Path.Combine(pp, LinkConfigurationFolder);
			}
		}


		/// <summary>
		/// Gets the current file name by calculating a save FullFileName including directory
		/// </summary>
		[XmlIgnore]
		public string FileName
		{
			// Recomputed from Name on every read and stored in _fileName; if CalcFileName throws,
			// null is returned and _fileName keeps its earlier value.
			get
			{
				try
				{
					_fileName = CalcFileName(Name);
				}

				catch (Exception)
				{
					return null;
				}
				return _fileName;
			}
		}

		[XmlIgnore]
		public string InternalFileName
		{
			// Reading goes through FileName, so a value stored by the setter is replaced on the
			// next read.
			get { return FileName; }
			set => _fileName = value;
		}

		/// <summary>
		/// Appends .lcf to the name inside the project folder, e.g. "Pumps" gives Pumps.lcf there;
		/// a null name gives a file named only ".lcf".
		/// </summary>
		public string CalcFileName(string name)
		{
			return Path.Combine(ProjectLinkConfigurationFolder, name + ".lcf");
		}

		#endregion

		#region isLoading

		[XmlIgnore]
		public bool IsLoading { get { return _isLoading; } set { _isLoading = value; } }
		/// <summary>
		/// Same static field as IsLoading, so setting either changes both names for all instances.
		/// </summary>
		[XmlIgnore]
		internal bool IsCloning { get { return _isLoading; } set { _isLoading = value; } }


		#endregion

		#region static methods

		/// <summary>
		/// Returns ProjectLinkConfigurationFolder when that folder exists on disk, without using
		/// projectPath; otherwise asks V13 for the old folder under projectPath.
		/// </summary>
		public static string GetCurrentLinkConfigPath(string projectPath)
		{
			var linkConfigPath = ProjectLinkConfigurationFolder;
			if (Directory.Exists(linkConfigPath))
			{
				return linkConfigPath;
			}

			// try again with old version:
			return V13.LinkConfiguration.AssembleLinkConfigurationsOldFolderPath(projectPath);
		}

		public static string GetCurrentProjectUserSettingsPath()
		{
			// Per-user settings folder under the roaming application data folder.
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"FenroNor\PlantTools\PlantLink\Settings");
		}

		/// <summary>
		/// Throws ValidationException first for characters not allowed in file names, then for an
		/// existing .lcf of that name in projectPath's link configuration folder; returns normally
		/// when both checks pass.
		/// </summary>
		public static void ValidateLinkConfigName(string projectPath, string configName)
		{
			if (configName.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
			{
				throw new ValidationException(FenroNor.PlantToolResources.Resources.PlantToolsResources.InvalidCharactersForLinkConfigurationName);
			}

			string fullFileName = Path.Combine(Path.Combine(projectPath, LinkConfigurationFolder), configName + ".lcf");
			if (FileExists(fullFileName))
			{
				throw new ValidationException(FenroNor.PlantToolResources.Resources.PlantToolsResources.LinkConfigNameAlreadyUsed);
			}
		}

		/// <summary>
		/// With isNameOnly the argument is a bare name resolved inside
		/// ProjectLinkConfigurationFolder; an empty path returns null. Constructing the locator
		/// object makes it Instance.
		/// </summary>
		public static LinkConfiguration Load(string fullFileName, bool isNameOnly = false)
		{
			if (isNameOnly)
			{
				fullFileName = Path.Combine(ProjectLinkConfigurationFolder, fullFileName + ".lcf");

			}

			if (string.IsNullOrEmpty(fullFileName))
			{
				return null;
			}
			var lc = new LinkConfiguration(Path.GetDirectoryName(fullFileName));
			string name = Path.GetFileNameWithoutExtension(fullFileName);
			// A full path loses its extension once, "a.b.lcf" becomes "a.b"; a collection entry
			// ("a.b.lcf", isNameOnly) got ".lcf" appended above and loses both.
			lc.Name = isNameOnly ? Path.GetFileNameWithoutExtension(name) : name;
			return lc.Load();
		}

		/// <summary>
		/// Reads the file named by Name and returns a new object rather than filling this one;
		/// returns null when the file is missing or reading fails, with the error logged.
		/// </summary>
		public LinkConfiguration Load()
		{
			LinkConfiguration settings = null;
			var save = false;

			try
			{
				// Keeps the property setters from clearing lists while the reader and conversion
				// fill in values.
				IsLoading = true;
				var fullFilePath = FileName;
				try
				{
					if (FileExists(fullFilePath))
					{
						// A version below ActualSettingsVersion selects the V13 reader and marks
						// the file to be written back.
						var v = GetVersion(fullFilePath, ActualSettingsVersion, 1);
						if (v < ActualSettingsVersion)
						{
							var old = V13.LinkConfiguration.FromXml(fullFilePath);
							if (old != null)
							{
								settings = new LinkConfiguration(old);
								save = true;
							}
						}
						else
						{
							// new file with actual version and refactored settings:
							settings = this.FromXmlFile<LinkConfiguration>(fullFilePath, false);
							settings.IsLoaded = true;
						}
					}
				}
				catch (Exception ex)
				{
					Log.Error("[Load] - ex", ex);
				}

				if (settings == null)
				{
					return null;
				}

				// Important: Build up hirarchical bond
				settings.DataSource.Parent = settings;

				// if file paths changed (because project wa renamed) ---> save
				save = save || settings.DataSource != null && settings.DataSource.HasFilePathChanges;

				// Stamps version, name from the file path and full path before a possible save, so
				// a converted file is written back as the current version under the same name.
				settings.Version = settings.SettingsVersion = ActualSettingsVersion;
				settings.Name = Path.GetFileNameWithoutExtension(fullFilePath);
				settings.SettingsFullFileName = fullFilePath;
				// Save runs for converted files and when the data source reports changed file
				// paths; it writes because the new object has no save copy yet, so HasChanges is
				// true.
				if (save)
				{
					settings.Save();
				}
				// The save copy taken last makes HasChanges false for the freshly loaded object.
				settings?.MakeSaveCopy();
				return settings;
			}
			finally
			{
				IsLoading = false;
			}
		}


		// handles all files: xml-Config and files for LcFiles collection
		public string Save(bool forceSave = false)
		{
			SettingsBase.EnsureExternalFilesRegisteredInMisc(this, "LinkConfiguration");

			// Without changes and without forceSave nothing is written, and the current full path
			// is returned.
			if (!forceSave && !HasChanges())
				return this.SettingsFullFileName;

			try
			{
				// always save as latest version regardless of loaded version! Update might just sit in SaveCopy
				SettingsFullFileName = FileName;
				Version = SettingsVersion = ActualSettingsVersion;
				this.ToXmlFile<LinkConfiguration>(this, FileName);

				// Starts as null and is passed by ref for the children to fill; the collected
				// paths are then registered.
				List<string> additionalSettingFiles = null;
				this.GetAdditionalSettingFiles(ref additionalSettingFiles);

				SettingsBase.RegisterExternalFilesInMisc(additionalSettingFiles, "LinkConfiguration");
			}

			catch (Exception ex)
			{
				// Errors are logged and rethrown; the save copy is then not refreshed, so
				// HasChanges still reports the unsaved state.
				Log.Error("[Save] - ex", ex);
				throw;
			}

			// Refreshing the save copy after a successful write makes HasChanges false until the
			// next edit.
			MakeSaveCopy();
			return SettingsFullFileName;
		}

		public static LinkConfiguration CreateNew()
		{
			return new LinkConfiguration();
		}

		/// <summary>
		/// LinkedColumns, MappedColumns and ExtensionColumns must be non-null here;
		/// MappedAcadProperties supplies an empty list through its getter when its field is null.
		/// </summary>
		public void ClearLists()
		{
			LinkedColumns.Clear();
			MappedColumns.Clear();
			ExtensionColumns.Clear();
			MappedAcadProperties.Clear();
		}

		#endregion

		#region Comparer

		/// <summary>
		/// Orders by AcProperty with nulls last: null against an entry gives 1, an entry against
		/// null gives -1, two nulls give 0.
		/// </summary>
		private class MappedAcadPropertyInfoComparer : IComparer<MappedAcadPropertyInfo>
		{
			public int Compare(MappedAcadPropertyInfo first, MappedAcadPropertyInfo second)
			{
				if (first == null && second == null)
				{
					return 0;
				}
				if (first == null || second == null)
				{
					return first == null ? 1 : -1;
				}

				return first.AcProperty.CompareTo(second.AcProperty);
			}
		}

		#endregion
	}
}

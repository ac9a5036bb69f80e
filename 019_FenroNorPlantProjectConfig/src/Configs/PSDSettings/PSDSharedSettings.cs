/*
 * Holds the PSD shared settings (notifications, autopipe, preferences, copy/paste, palette
 * visibility and synchronization sections) and persists them as one XML file under the project's
 * PlantSpecDriven folder. Load and FromXmlFile read that file, upgrading a version 1 file or
 * seeding from SettingsManager's PSD settings when no file exists, and make the result the static
 * Instance. A save copy cloned after loading or saving is the baseline: HasChanges, Save and
 * ApplyChanges compare against it through the overloaded equality operators, which route to
 * Compare. UpdatePSDSharedSettings fills in missing sections and points each section back at its
 * owner.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.BaseData;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PSDSettings
{
   [XmlRoot("Settings")]
   public class PSDSharedSettings : ConfigsBase
   {
      /// <summary>
      /// Written into every saved file; FromXmlFile treats a file reporting version 1 as the older
      /// flat layout and rewrites it in this layout.
      /// </summary>
      public static readonly int _settingsVersion = 2;
      public static readonly Guid _settingsId = new Guid("6781460c-66b8-4156-a6dd-29b81d1e95d0");
      public static string        PlantSpecDrivenConfigurationFolderBase = Path.Combine("ACPlantTools", "PlantSpecDriven");
      private const  string       SetupFileName                          = "PlantSpecDriven.xml";
      /// <summary>
      /// Snapshot taken after load or save; the object is considered unchanged while it compares
      /// equal to this snapshot.
      /// </summary>
      private        PSDSharedSettings _saveCopy;

      private static PSDSharedSettings _instance;
      private static string            _fileName;
      private static ILog              Log => PlantToolLogger.LogHelper.Log();

      public event EventHandler ShowPSDPaletteSettingChanged;

      [XmlElement(ElementName = "Notifications")]
      public bool Notifications { get; set; } = true;

      /// <summary>
      /// FileName is evaluated here, so the base receives the path for whatever project folder is
      /// current at construction time.
      /// </summary>
      public PSDSharedSettings() : base(_settingsId, FileName, _settingsVersion)
      {
         UpdatePSDSharedSettings();
      }

      public PSDSharedSettings(PSDSharedSettingsV1 src) : this()
      {
         AssignFrom(src);
      }

      public PSDSharedSettings(PSDSettings psdSettings) : this()
      {
         AssignFrom(psdSettings);
      }

      /// <summary>
      /// Lazily builds a default-valued object rather than reading the file; Load and FromXmlFile
      /// replace it with the loaded object.
      /// </summary>
      public static PSDSharedSettings Instance
      {
         get
         {
            if (_instance == null)
               _instance = new PSDSharedSettings();

            return _instance;
         }
         internal set => _instance = value;
      }

      /// <summary>
      /// XmlSerializer calls this to decide whether to write the element, so only the non-default
      /// false value is stored; a missing element leaves the initializer's true.
      /// </summary>
      public bool ShouldSerializeNotifications()
      {
         return Notifications == false;
      }

      [XmlElement(ElementName = "Autopipe")]
      public PSDSettingsAutopipe Autopipe { get; set; }

      public bool ShouldSerializeAutopipe()
      {
         // A section is written only when it exists and reports its own content as worth writing.
         return Autopipe != null && Autopipe.ShouldSerialize() == true;
      }

      [XmlElement(ElementName = "Preferences")]
      public PSDSettingsPreferences Preferences { get; set; }

      public bool ShouldSerializePreferences()
      {
         return Preferences != null && Preferences.ShouldSerialize() == true;
      }

      #region *** Palette ***

      [XmlElement(ElementName = "CopyPaste")]
      public PSDSettingsCopyPaste CopyPaste { get; set; }

      public bool ShouldSerializeCopyPaste()
      {
         return CopyPaste != null && CopyPaste.ShouldSerialize() == true;
      }

      private bool _showPSDPalette = true;

      [XmlElement(ElementName = "ShowPSDPalette")]
      public bool ShowPSDPalette
      {
         get => _showPSDPalette;
         set
         {
            // Raising only on a real change keeps repeated assignments, such as those from
            // AssignFrom, from firing the event when the value is unchanged.
            if (value == _showPSDPalette)
               return;
            _showPSDPalette = value;
            ShowPSDPaletteSettingChanged?.Invoke(this, EventArgs.Empty);
         }
      }

      /// <summary>
      /// As with Notifications, only false is written because true is the field's default.
      /// </summary>
      public bool ShouldSerializeShowPSDPalette()
      {
         return ShowPSDPalette == false;
      }

      #endregion

      #region *** Synchronize ***

      [XmlElement(ElementName = "Synchronize")]
      public PSDSettingsSynchronize Synchronize { get; set; }

      public bool ShouldSerializeSynchronize()
      {
         return Synchronize != null && Synchronize.ShouldSerialize() == true;
      }

      #endregion

      [XmlIgnore]
      public PSDSharedSettings SaveCopy { get => _saveCopy; set => _saveCopy = value; }

      [XmlIgnore]
      public bool IsLoaded { get; set; }

      [XmlIgnore]
      public bool HasErrors => false;

      public bool HasChanges()
      {
         // Uses the overloaded operator, so with no save copy yet Equals(this, null) is false and
         // this reports true.
         return this != SaveCopy;
      }

      public void MakeSaveCopy()
      {
         SaveCopy = Clone(true);
      }

      public bool IsValid()
      {
         return true;
      }

      public PSDSharedSettings Clone(bool makeSaveCopy = false)
      {
         // The chained assignment sets IsCloning on this object first and then copies that true
         // onto the new object, so IsBaseAction is true on both while the copy is filled in.
         PSDSharedSettings clonedPSDSharedSettings = new PSDSharedSettings() { IsCloning = IsCloning = true };
         clonedPSDSharedSettings.AssignFrom(this, makeSaveCopy);
         clonedPSDSharedSettings.IsCloning = IsCloning = false;
         return clonedPSDSharedSettings;
      }

      public void AssignFrom(PSDSharedSettings src, bool makeSaveCopy = false)
      {
         Notifications = src.Notifications;
         
         // Each section is copied through its own Clone; a null section on the source stays null
         // here.
         Autopipe = src.Autopipe?.Clone(makeSaveCopy);
         Preferences = src.Preferences?.Clone(makeSaveCopy);
         CopyPaste = src.CopyPaste?.Clone(makeSaveCopy);
         ShowPSDPalette = src.ShowPSDPalette;
         Synchronize = src.Synchronize?.Clone(makeSaveCopy);

         // The source's file path is carried over, unlike the other AssignFrom overloads, which
         // use the current FileName.
         SettingsFullFileName = src.SettingsFullFileName.StringCopy();
         SettingsVersion = _settingsVersion;
      }

      public void AssignFrom(PSDSharedSettingsV1 src, bool makeSaveCopy = false)
      {
         try
         {
            // Maps the flat version 1 properties onto the nested sections, building new sections
            // with this object as their owner.
            Notifications = src.Notifications;
            
            Autopipe = new(this)
            {
               AutoSaveCloseDwgsAcceptAll = src.AutoSaveCloseDwgsAcceptAll,
               Zoom2ExtentsAcceptAll                 = src.Zoom2ExtentsAcceptAll,
               RunAutopipeFlangeOnDwgSave            = src.RunAutopipeFlangeOnDwgSave,
               RunAutopipeBranchOnDwgSave            = src.RunAutopipeBranchOnDwgSave,
            };
            Preferences = new(this)
            {
               DoNotShow = new PSDSettingsPreferencesDoNotShow(this)
               {
                  DoNotShowSpecMissingBoxWhileAutopipe = src.DoNotShowSpecMissingBoxWhileAutopipe,
                  DoNotShowPartSelectionDialog         = src.DoNotShowPartSelectionDialog,
                  DoNotShowAutoPipeDialogForDefaultFlanges = src.DoNotShowAutoPipeDialogForDefaultFlanges,
                  DoNotShowAutoPipeDialogForFlanges        = src.DoNotShowAutoPipeDialogForFlanges,
                  DoNotShowNoCatalogDataFoundDialog        = src.DoNotShowNoCatalogDataFoundDialog,
               },
               AttributeFlowDialog = new PSDSettingsPreferencesAttributeFlowDialog(this)
               {
                  NoDialogWhenPropagatingAttributeFlow = src.NoDialogWhenPropagatingAttributeFlow,
                  AttributeFlowDialogResult            = src.AttributeFlowDialogResult,
               },
               StoredTasksExecution = new PSDSettingsPreferencesStoredTasksExecution(this)
               {
                  NoDialogWhenExecutingStoredTasks = src.NoDialogWhenExecutingStoredTasks,
                  StoredTasksExecutionDialogResult = src.StoredTasksExecutionDialogResult,
               },
            };
            CopyPaste = new PSDSettingsCopyPaste(this)
            {
               DeactivatePSDWhenCopyingDrawingToProject = src.DeactivatePSDWhenCopyingDrawingToProject,
               DeactivatePSDWhenPasting                 = src.DeactivatePSDWhenPasting,
            };
            ShowPSDPalette = src.ShowPSDPalette;
            Synchronize = new PSDSettingsSynchronize(this)
            {
               SyncSpec    = src.SyncSpec,
               SyncCatalog = src.SyncCatalog,
            };

            SettingsFullFileName = FileName.StringCopy();
            SettingsVersion = _settingsVersion;
         }
         catch (Exception ex)
         {
            Log.Error(ex.Message, ex);
         }
      }

      public void AssignFrom(PSDSettings src, bool makeSaveCopy = false)
      {
         Notifications = src.Notifications;
         
         Autopipe    = src.Autopipe?.Clone(makeSaveCopy);
         Preferences = src.Preferences?.Clone(makeSaveCopy);
         CopyPaste   = src.CopyPaste?.Clone(makeSaveCopy);
         ShowPSDPalette = src.ShowPSDPalette;
         Synchronize = src.Synchronize?.Clone(makeSaveCopy);
         
         SettingsFullFileName = FileName.StringCopy();
         SettingsVersion = _settingsVersion;
      }
      
      public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
      {
         // HasChanges compares against the save copy; Save itself skips the write if nothing
         // differs, and refreshes the save copy afterwards.
         bool valueChanged = HasChanges();
         bool prjValueChanged = false;

         if (valueChanged == true)
            Save();

         // The local is only ever false here, so the caller's project database flag keeps its
         // incoming value.
         prjDbChanges |= prjValueChanged;
         return valueChanged;
      }

      public void RevertChanges()
      {
         // Without a save copy the object is reset to a freshly constructed default.
         AssignFrom(SaveCopy != null ? SaveCopy : new PSDSharedSettings());
      }

      public bool Compare(PSDSharedSettings second)
      {
         // Sets IsComparing for the duration so IsBaseAction reports true; the finally block
         // clears it even on the early null return.
         IsComparing = true;
         try
         {
            if (second is null)
               return false;

            // Sections are compared with their own types' != operators.
            if (
               Notifications != second.Notifications ||
               Autopipe != second.Autopipe ||
               Preferences != second.Preferences ||
               CopyPaste != second.CopyPaste ||
               ShowPSDPalette != second.ShowPSDPalette ||
               Synchronize != second.Synchronize
               )
               return false;

            return true;
         }
         finally
         {
            IsComparing = false;
         }
      }

      /// <summary>
      /// Backs both == and !=: two nulls are equal, one null is not, and otherwise both arguments
      /// are cast, so a non-PSDSharedSettings object throws InvalidCastException instead of
      /// returning false.
      /// </summary>
      public static bool Equals(object first, object second)
      {
         if (first == null && second == null)
            return true;
         if (first == null)
            return false;
         if (second == null)
            return false;

         return ((PSDSharedSettings)first).Compare((PSDSharedSettings)second);
      }

      public override bool Equals(object second)
      {
         if (second == null)
            return false;

         // The type test comes first, so unlike the static Equals a foreign object yields false
         // without throwing.
         return (second is PSDSharedSettings) && Compare((PSDSharedSettings)second);
      }

      public static bool operator ==(PSDSharedSettings first, PSDSharedSettings second)
      {
         return Equals(first, second);
      }

      public static bool operator !=(PSDSharedSettings first, PSDSharedSettings second)
      {
         return !Equals(first, second);
      }

      public override int GetHashCode()
      {
         // Starts at 21 and for each field XORs in its hash then multiplies by 3, letting int
         // overflow wrap. XOR with a null section's hash gives a null int?, which
         // GetValueOrDefault turns into 0, so a null section resets the running value to 0 and
         // only the fields after it contribute.
         int hash = 7 * 3;
         hash = (hash ^ Notifications.GetHashCode()) * 3;
         hash = (hash ^ Autopipe?.GetHashCode()).GetValueOrDefault() * 3;
         hash = (hash ^ Preferences?.GetHashCode()).GetValueOrDefault() * 3;
         hash = (hash ^ CopyPaste?.GetHashCode()).GetValueOrDefault() * 3;
         hash = (hash ^ ShowPSDPalette.GetHashCode()) * 3;
         return (hash ^ Synchronize?.GetHashCode()).GetValueOrDefault();
      }

      [XmlIgnore]
      public static string PlantSpecDrivenConfigurationFolder
      {
         get
         {
            // Without a project folder the relative base path is returned, which resolves against
            // the process's current directory.
            String folder = PlantProject_.ProjectFolderPath;
            if (String.IsNullOrEmpty(folder) == false)
               return System.IO.Path.Combine(folder, PlantSpecDrivenConfigurationFolderBase);

            return PlantSpecDrivenConfigurationFolderBase;
         }
      }

      [XmlIgnore]
      public static string FileName
      {
         get
         {
            // Recomputed on every read, so a value stored through the setter or InternalFileName
            // is overwritten by the next read; if Path.Combine throws, null is returned and the
            // cached value is left as it was.
            try
            {
               _fileName = System.IO.Path.Combine(PlantSpecDrivenConfigurationFolder, SetupFileName);
            }
            catch (Exception)
            {
               return null;
            }

            return _fileName;
         }
         internal set => _fileName = value;
      }

      [XmlIgnore]
      public string InternalFileName
      {
         get => SettingsFullFileName;
         // Sets both this object's full file name and the static cached name used by FileName.
         set => SettingsFullFileName = _fileName = value;
      }

      [XmlIgnore]
      public bool IsBaseAction { get => IsComparing || IsLoading || IsCloning; }

      [XmlIgnore]
      public bool IsComparing { get; set; } = false;

      /// <summary>
      /// Static, so a load in progress marks every instance as being in a base action.
      /// </summary>
      [XmlIgnore]
      public static bool IsLoading { get; set; } = false;

      [XmlIgnore]
      internal bool IsCloning { get; set; } = false;

      public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
      {
         return false;
      }

      public PSDSharedSettings Load()
      {
         PSDSharedSettings config = null;
         string settingsFileName = FileName;

         // Either branch produces an object that has been written to disk: an existing file is
         // read, upgraded and saved if needed by FromXmlFile, otherwise one is seeded from
         // SettingsManager's PSD settings and saved to create the file.
         if (FileExists(settingsFileName) == true)
         {
            config = FromXmlFile(settingsFileName, true);
         }
         else
         {
            config = new PSDSharedSettings(SettingsManager.Instance.PSDSettings);
            config.SettingsFullFileName = settingsFileName;
            config.Save();
         }

         // Refreshes the save copy so that the freshly loaded or seeded values count as unchanged.
         if (config != null)
         {
            config.SettingsVersion = _settingsVersion;
            config?.MakeSaveCopy();
         }
         
         // Replaces the singleton with the loaded object rather than modifying the instance this
         // was called on.
         _instance = config;
         return config;
      }

      public PSDSharedSettings FromXmlFile(string fileName, bool calledFromLoad = false)
      {
         PSDSharedSettings config = null;

         // If the file is missing the current version is assumed, so only an existing file can
         // take the version 1 upgrade path.
         int localVersion = _settingsVersion;
         if(FileExists(fileName))
            localVersion = GetVersion(fileName, _settingsVersion);
         
         bool save = false;
         if (localVersion == 1)
         {
            if (FileExists(fileName))
               config = new PSDSharedSettings(PSDSharedSettingsV1.Instance.FromXmlFile(fileName, true));
            else
               config = new PSDSharedSettings(SettingsManager.Instance.PSDSettings) { SettingsFullFileName = FileName };
            
            // An upgraded version 1 file is rewritten straight away in the current layout.
            save = true;
         }
         else
            config = FromXmlFile<PSDSharedSettings>(fileName);

         // Deserialized sections are pointed back at config and any section absent from the file
         // is created.
         config.UpdatePSDSharedSettings();
         // The stored path becomes the current FileName regardless of which file name was passed
         // in.
         config.SettingsFullFileName = fileName = FileName;

         if (save)
            config.Save();
                     
         config.IsLoaded = true;
         // Taken last, after the upgrade save, so the returned object starts with no pending
         // changes.
         config.MakeSaveCopy();

         _instance = config;

         return config;
      }

      private void UpdatePSDSharedSettings()
      {
         // Each section is created with this object as owner when missing, otherwise re-pointed at
         // this object, so no section is left null after construction or loading.
         if (Autopipe == null)
            Autopipe = new(this);
         else
            Autopipe.PSDSharedSettings = this;
         if (Preferences == null)
            Preferences = new(this);
         else
            Preferences.PSDSharedSettings = this;
         if (CopyPaste == null)
            CopyPaste = new(this);
         else
            CopyPaste.PSDSharedSettings = this;
         if (Synchronize == null)
            Synchronize = new(this);
         else
            Synchronize.PSDSharedSettings = this;
         
         SettingsVersion = _settingsVersion;
      }

      public void Save(bool setAccessToAll = true)
      {
         // Nothing is written or announced when the object still equals its save copy.
         if (this == SaveCopy)
            return;

         try
         {
            // Always writes to the current FileName, not to SettingsFullFileName.
            ToXmlFileInternal(FileName, true);
         
            // notify of any changes
            PSDModule.RaiseSettingsSaved();
         }
         catch (Exception ex)
         {
            // The error is logged and rethrown; the save copy is then left as it was, so
            // HasChanges still reports the unsaved values.
            Log.Error("[Save] - ex", ex);
            throw;
         }
         
         // Refreshes the baseline so the next HasChanges and Save calls compare against what was
         // just written.
         SaveCopy = Clone();
      }

      private void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
      {
         // The version is stamped before the comparison and the write so the file always carries
         // the current version.
         SettingsVersion = _settingsVersion;

         // forceSave bypasses the comparison with the save copy; otherwise an unchanged object is
         // not rewritten.
         if (!forceSave && this == _saveCopy)
            return;

         try
         {
            ToXmlFile(this, fileName);
            // Taken after a successful write, so a failing write leaves the old baseline in place.
            MakeSaveCopy();
         }
         catch (Exception ex)
         {
            Log.Error("[Save] - ex", ex);
            throw;
         }
      }

      public static void SaveAssemblies(PSDSharedSettings config)
      {
         config.Save(true);
      }
   }
}

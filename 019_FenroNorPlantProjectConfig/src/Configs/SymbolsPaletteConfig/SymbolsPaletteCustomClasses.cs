/*
 * Holds a project's symbols palette customizations as one XML-serialized settings object: custom
 * classes, custom folders and custom symbol properties. The object is shared through a lazily
 * created static Instance. Load and FromXmlFile read the file at the path from CalcFileName, or
 * create and save a new object when the file is missing. They then stamp the current settings
 * version, run the image-path migration and take a deep-copy snapshot with MakeSaveCopy. Change
 * detection compares the live object with that snapshot through the overloaded == and !=, which
 * lead to Compare, and saving writes only when the two differ or a save is forced. Helpers build
 * unique default names for new classes, objects and commands, and collect the symbol image files
 * that go with the configuration.
 */
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Utilities;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;


namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    /// <summary>
    /// Derives from ConfigsBase, whose constructor receives the fixed settings id, the computed
    /// file name and the version. XmlSerializer needs the public parameterless constructor and the
    /// public get/set lists below to rebuild the object from the file.
    /// </summary>
    [Serializable]
    public class SymbolsPaletteCustomClasses : ConfigsBase
    {
        #region Version
        /// <summary>
        /// Clone, Load, FromXmlFile and ToXmlFileInternal all write this value into
        /// SettingsVersion, so every loaded, cloned or saved object carries this number.
        /// </summary>
        public const int _settingsVersion = 1;       // 21.10.2021 - first version

        #endregion Version

        #region Variablen

        /// <summary>
        /// Snapshot taken after each load or successful write. HasChanges and ToXmlFileInternal
        /// compare the live object against it with the overloaded !=. While it is null, any
        /// non-null instance counts as changed, because Equals returns false when only one side is
        /// null.
        /// </summary>
        private SymbolsPaletteCustomClasses _saveCopy = null;
        /// <summary>
        /// Backing field of Instance. Load and FromXmlFile overwrite it with the object they
        /// return.
        /// </summary>
        private static SymbolsPaletteCustomClasses _instance;
        /// <summary>
        /// Fixed identifier handed to the base constructor as the settings id.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("ddc4235d-bcfe-45e4-b184-77a6cdd51297");
        /// <summary>
        /// Joined with the palette settings folder in CalcFileName to form the full path.
        /// </summary>
        public const string SymbolsPaletteStateConfigurationFile = "SymbolsPaletteCustomClasses.xml";

        /// <summary>
        /// Static, so all instances share it. It is rewritten on every read of CalcFileName and by
        /// the InternalFileName setter.
        /// </summary>
        private static string _fileName;
        private bool _isLoaded = false;
        /// <summary>
        /// Set by CalcFileName to whether the project folder path is non-empty. ToXmlFileInternal
        /// writes nothing while it is false. Because it is static and only refreshed when
        /// CalcFileName is read, it reflects the most recent read by any instance.
        /// </summary>
        private static bool _isValidFileName = false;


        /// <summary>
        /// Default names in both languages are read once, when the type is first used. The name
        /// generators test candidates against both, so a name already used in the other language
        /// also blocks a suffix.
        /// </summary>
        private static string _newCustomClassNameDe = GenericDialogForm.GetString("NewCustomClassName", PlantToolResources.Resources.PlantToolsResources.ResourceManager, PlantToolResources.PlantToolResources.GetLanguageCulture(Language.German));     
        private static string _newCustomClassNameEn = GenericDialogForm.GetString("NewCustomClassName", PlantToolResources.Resources.PlantToolsResources.ResourceManager, PlantToolResources.PlantToolResources.GetLanguageCulture(Language.English));

        /// <summary>
        /// Same pattern for the default custom object names, used by GetNextNewCustomObjectName.
        /// </summary>
        private static string _newCustomObjectNameDe = GenericDialogForm.GetString("NewCustomObjectName", PlantToolResources.Resources.PlantToolsResources.ResourceManager, PlantToolResources.PlantToolResources.GetLanguageCulture(Language.German));
        private static string _newCustomObjectNameEn = GenericDialogForm.GetString("NewCustomObjectName", PlantToolResources.Resources.PlantToolsResources.ResourceManager, PlantToolResources.PlantToolResources.GetLanguageCulture(Language.English));

        /// <summary>
        /// Same pattern for the default command names, used by GetNextNewCustomCommandName.
        /// </summary>
        private static string _newCustomCommandNameDe = GenericDialogForm.GetString("NewCustomCommandName", PlantToolResources.Resources.PlantToolsResources.ResourceManager, PlantToolResources.PlantToolResources.GetLanguageCulture(Language.German));
        private static string _newCustomCommandNameEn = GenericDialogForm.GetString("NewCustomCommandName", PlantToolResources.Resources.PlantToolsResources.ResourceManager, PlantToolResources.PlantToolResources.GetLanguageCulture(Language.English));

        #endregion Variablen

        #region Logging
        /// <summary>
        /// Log-Klasse
        /// </summary>
        private static ILog Log
        {
            // Resolved through the shared logger helper on every access. Here it is used only by
            // ToXmlFileInternal to record a failed write.
            get { return PlantToolLogger.LogHelper.Log(); }
        }
        #endregion Logging


        #region Constructor
        /// <summary>
        /// Konstruktor
        /// </summary>
        public SymbolsPaletteCustomClasses() : base(_settingsId, CalcFileName, _settingsVersion)
        {
            // Supplies built-in class names when the resource lookup returned nothing, so
            // GetNextNewCustomClassName does not start from an empty base. These are static
            // fields, so the fallback stays in place for all later instances.
            if (String.IsNullOrEmpty(_newCustomClassNameDe))
            {
                _newCustomClassNameDe = "Neue Eigene Klasse";
            }

            if (String.IsNullOrEmpty(_newCustomClassNameEn))
            {
                _newCustomClassNameEn = "New Custom Class";
            }
            // CustomClasses starts as an empty list. CustomFolders and CustomSymbolProperties stay
            // null until an Add method or deserialization creates them.
            CustomClasses = new List<SymbolsPaletteCustomClass>();
        }

        /// <summary>
        /// Creates an unloaded, empty instance on first read. That instance stays empty until Load
        /// or FromXmlFile replaces it with the loaded object.
        /// </summary>
        public static SymbolsPaletteCustomClasses Instance
        {
            get
            {
                if (_instance is null)
                {
                    _instance = new SymbolsPaletteCustomClasses();
                }
                return _instance;
            }

            // Lets callers replace the shared instance directly.
            set => _instance = value;
        }

        #endregion Constructor

        #region Custom Classes

        /// <summary>
        /// List of CustomClasses
        /// </summary>
        [XmlArray("CustomClassDefinitions")]
        [XmlArrayItem(typeof(SymbolsPaletteCustomClass), ElementName = "CustomClass")]
        public List<SymbolsPaletteCustomClass> CustomClasses { get; set; }


        /// <summary>
        /// Follows XmlSerializer's ShouldSerialize naming convention. The CustomClassDefinitions
        /// element is written only when at least one class exists, so an empty list is left out of
        /// the file.
        /// </summary>
        public bool ShouldSerializeCustomClasses()
        {
            return HasCustomClasses;
        }

        /// <summary>
        /// Creates the list on demand. Contains uses the element type's Equals, so a class equal to
        /// one already present is not added a second time.
        /// </summary>
        public void AddCustomClass(SymbolsPaletteCustomClass customClass)
        {
            if (CustomClasses == null)
            {
                CustomClasses = new List<SymbolsPaletteCustomClass>();
            }

            if (!CustomClasses.Contains(customClass))
            {
                CustomClasses.Add(customClass);
            }

        }

        /// <summary>
        /// Delegates to the Guid overload, so removal goes by Identifier rather than by reference.
        /// A null argument does nothing.
        /// </summary>
        public void RemoveCustomClass(SymbolsPaletteCustomClass customClass)
        {
            if (customClass != null)
            {
                RemoveCustomClass(customClass.Identifier);
            }
        }

        /// <summary>
        /// Guid.Empty counts as no identifier and removes nothing. Matches are first copied to a
        /// separate list, because removing from CustomClasses while enumerating it would throw.
        /// Every entry with that identifier is removed, not only the first.
        /// </summary>
        public void RemoveCustomClass(Guid customClassIdentifier)
        {
            if (CustomClasses is null || customClassIdentifier.Equals(Guid.Empty))
            {
                return;
            }

            List<SymbolsPaletteCustomClass> symbolsPaletteCustomClassesToRemove = CustomClasses.Where(o => o.Identifier.Equals(customClassIdentifier)).ToList();

            if (symbolsPaletteCustomClassesToRemove.Count == 0)
            {
                return;
            }

            foreach (SymbolsPaletteCustomClass customClassesToRemove in symbolsPaletteCustomClassesToRemove)
            {
                CustomClasses.Remove(customClassesToRemove);
            }
        }

        /// <summary>
        /// Returns the first default class name not yet in use, comparing case-insensitively. At
        /// each suffix, the current-language and other-language variants must both be free. Example
        /// in English: if 'New Custom Class' and 'New Custom Class (1)' exist, the loop rejects the
        /// plain name and then (1), and returns 'New Custom Class (2)'.
        /// </summary>
        public string GetNextNewCustomClassName()
        {
            bool curLangIsDe = PlantToolResources.PlantToolResources.CurrentLanguage == Language.German;
            List<string> customClassNames = null;
            string newSymbolsPaletteCustomClassName = curLangIsDe ? _newCustomClassNameDe : _newCustomClassNameEn;
            string newSymbolsPaletteCustomClassNameCurLang = newSymbolsPaletteCustomClassName;
            string newSymbolsPaletteCustomClassNameOtherLang = curLangIsDe ? _newCustomClassNameEn : _newCustomClassNameDe;
            string newSymbolsPaletteCustomClassNameOtherLangLocal = newSymbolsPaletteCustomClassNameOtherLang;

            if (CustomClasses != null)
            {
                customClassNames = CustomClasses.Select(o => o.Name).ToList();
            }

            // With no existing classes, the plain base name is returned without a suffix.
            if (customClassNames is null || customClassNames.Count == 0)
            {
                return newSymbolsPaletteCustomClassNameCurLang;
            }
            else
            {
                // Suche einen Name der noch nicht vorhanden ist -> entweder mit Suffix (1) - (n) oder ohne Suffix
                int suffix = 1;

                // If only the other-language name carries suffix n, that n is skipped too, so the
                // two language variants never end up on different numbers.
                while (customClassNames.Contains(newSymbolsPaletteCustomClassNameCurLang, StringComparer.OrdinalIgnoreCase) || customClassNames.Contains(newSymbolsPaletteCustomClassNameOtherLangLocal, StringComparer.OrdinalIgnoreCase))
                {
                    newSymbolsPaletteCustomClassNameCurLang = String.Format("{0} ({1})", newSymbolsPaletteCustomClassName, suffix);
                    newSymbolsPaletteCustomClassNameOtherLangLocal = String.Format("{0} ({1})", newSymbolsPaletteCustomClassNameOtherLang, suffix);
                    suffix++;
                }

                return newSymbolsPaletteCustomClassNameCurLang;
            }     
        }

        /// <summary>
        /// Same scheme as GetNextNewCustomClassName. The names to avoid are those of all custom
        /// objects in every class, so the suffix is chosen against the whole configuration rather
        /// than a single class.
        /// </summary>
        public string GetNextNewCustomObjectName()
        {
            bool curLangIsDe = PlantToolResources.PlantToolResources.CurrentLanguage == Language.German;
            List<string> customObjectNames = null;
            string newSymbolsPaletteCustomObjectName = curLangIsDe ? _newCustomObjectNameDe : _newCustomObjectNameEn;
            string newSymbolsPaletteCustomObjectNameCurLang = newSymbolsPaletteCustomObjectName;
            string newSymbolsPaletteCustomObjectNameOtherLang = curLangIsDe ? _newCustomObjectNameEn : _newCustomObjectNameDe;
            string newSymbolsPaletteCustomObjectNameOtherLangLocal = newSymbolsPaletteCustomObjectNameOtherLang;

            if (CustomClasses != null)
            {
                foreach (SymbolsPaletteCustomClass customClass in CustomClasses)
                {
                    // Only classes whose HasCustomObjects is true contribute names. The list of
                    // names to avoid is created lazily, so it stays null when no class has
                    // objects.
                    if (customClass.HasCustomObjects)
                    {
                        List<string> tempCustomObjectNames = customClass.CustomObjects.Select(o => o.Name).ToList();

                        if (tempCustomObjectNames.Count > 0)
                        {
                            if (customObjectNames is null)
                            {
                                customObjectNames = new List<string>();
                            }

                            customObjectNames.AddRange(tempCustomObjectNames);
                        }
                    }
                }
            }

            if (customObjectNames is null || customObjectNames.Count <= 0)
            {
                return newSymbolsPaletteCustomObjectNameCurLang;
            }
            else
            {
                //Suche einen Name der noch nicht vorhanden ist -> entweder mit Suffix(1) - (n) oder ohne Suffix
                int suffix = 1;

                while (customObjectNames.Contains(newSymbolsPaletteCustomObjectNameCurLang, StringComparer.OrdinalIgnoreCase) || customObjectNames.Contains(newSymbolsPaletteCustomObjectNameOtherLangLocal, StringComparer.OrdinalIgnoreCase))
                {
                    newSymbolsPaletteCustomObjectNameCurLang = String.Format("{0} ({1})", newSymbolsPaletteCustomObjectName, suffix);
                    newSymbolsPaletteCustomObjectNameOtherLangLocal = String.Format("{0} ({1})", newSymbolsPaletteCustomObjectNameOtherLang, suffix);
                    suffix++;
                }

                return newSymbolsPaletteCustomObjectNameCurLang;
            }
        }

        /// <summary>
        /// Same scheme again. Only objects whose CustomObjectType is Command are counted, so a
        /// command name may match the name of a non-command object.
        /// </summary>
        public string GetNextNewCustomCommandName()
        {
            bool curLangIsDe = PlantToolResources.PlantToolResources.CurrentLanguage == Language.German;
            List<string> customCommandNames = null;
            string newSymbolsPaletteCustomCommandName = curLangIsDe ? _newCustomCommandNameDe : _newCustomCommandNameEn;
            string newSymbolsPaletteCustomCommandNameCurLang = newSymbolsPaletteCustomCommandName;
            string newSymbolsPaletteCustomCommandNameOtherLang = curLangIsDe ? _newCustomCommandNameEn : _newCustomCommandNameDe;
            string newSymbolsPaletteCustomCommandNameOtherLangLocal = newSymbolsPaletteCustomCommandNameOtherLang;

            if (CustomClasses != null)
            {
                foreach (SymbolsPaletteCustomClass customClass in CustomClasses)
                {
                    if (customClass.HasCustomObjects)
                    {
                        // The Where filter runs before Select, so objects of other types add no
                        // names to the list.
                        List<string> tempCustomCommandNames = customClass.CustomObjects.Where(o => o.CustomObjectType == CustomObjectType.Command).Select(o => o.Name).ToList();

                        if (tempCustomCommandNames.Count > 0)
                        {
                            if (customCommandNames is null)
                            {
                                customCommandNames = new List<string>();
                            }

                            customCommandNames.AddRange(tempCustomCommandNames);
                        }
                    }
                }
            }

            if (customCommandNames is null || customCommandNames.Count == 0)
            {
                return newSymbolsPaletteCustomCommandNameCurLang;
            }
            else
            {
                //Suche einen Name der noch nicht vorhanden ist -> entweder mit Suffix(1) - (n) oder ohne Suffix
                int suffix = 1;

                while (customCommandNames.Contains(newSymbolsPaletteCustomCommandNameCurLang, StringComparer.OrdinalIgnoreCase) || customCommandNames.Contains(newSymbolsPaletteCustomCommandNameOtherLangLocal, StringComparer.OrdinalIgnoreCase))
                {
                    newSymbolsPaletteCustomCommandNameCurLang = String.Format("{0} ({1})", newSymbolsPaletteCustomCommandName, suffix);
                    newSymbolsPaletteCustomCommandNameOtherLangLocal = String.Format("{0} ({1})", newSymbolsPaletteCustomCommandNameOtherLang, suffix);
                    suffix++;
                }

                return newSymbolsPaletteCustomCommandNameCurLang;
            }
        }

        /// <summary>
        /// Gibt true zurück wenn CustomClasses nicht null und mind. eine Eintrag vorhanden ist
        /// </summary>
        [XmlIgnore]
        public bool HasCustomClasses
        {
            get
            {
                return (this.CustomClasses != null && this.CustomClasses.Count > 0);
            }
        }

        /// <summary>
        /// Dictionary der SymbolsPaletteCustomClass es GetSymbolsPaletteCustomClassByParentType um sie mit den SymbolsPaletteCustomObjects zu verknüpfen
        /// </summary>
        /// <returns></returns>
        public Dictionary<ClassDefinitionType, List<SymbolsPaletteCustomClass>> GetSymbolsPaletteCustomClassByParentType()
        {
            // Builds one entry for each ClassDefinitionType value that has at least one matching
            // class. Types without classes get no key, because the single-type overload returns
            // null for them. Callers must therefore use TryGetValue or ContainsKey rather than the
            // indexer.
            Dictionary<ClassDefinitionType, List<SymbolsPaletteCustomClass>> customClassesByParentType = new Dictionary<ClassDefinitionType, List<SymbolsPaletteCustomClass>>();

            foreach (ClassDefinitionType classDefinitionType in Enum.GetValues(typeof(ClassDefinitionType)))
            {
                List<SymbolsPaletteCustomClass> symbolsPaletteCustomClassesByParentType = GetSymbolsPaletteCustomClassByParentType(classDefinitionType);

                if (symbolsPaletteCustomClassesByParentType != null)
                {
                    customClassesByParentType[classDefinitionType] = symbolsPaletteCustomClassesByParentType;
                }
            }

            return customClassesByParentType;
        }

        /// <summary>
        /// Gibt die benutzerdefinierten Klassen unter Berücksichtigung des ParentType zurück
        /// </summary>
        /// <param name="classDefinitionType"></param>
        /// <returns></returns>
        public List<SymbolsPaletteCustomClass> GetSymbolsPaletteCustomClassByParentType(ClassDefinitionType classDefinitionType)
        {
            List<SymbolsPaletteCustomClass> symbolsPaletteCustomClassesByParentType = null;

            // Filters CustomClasses by ParentType. An empty result is turned into null, so callers
            // test for null rather than for an empty list.
            symbolsPaletteCustomClassesByParentType = CustomClasses.Where(o => o.ParentType == classDefinitionType).ToList();

            if (symbolsPaletteCustomClassesByParentType is null || symbolsPaletteCustomClassesByParentType.Count <= 0)
            {
                return null;
            }

            return symbolsPaletteCustomClassesByParentType;
        }

        #endregion Custom Classes

        #region Custom Folders

        /// <summary>
        /// List of CustomFolders
        /// </summary>
        [XmlArray("CustomFolderDefinitions")]
        [XmlArrayItem(typeof(SymbolsPaletteCustomFolder), ElementName = "CustomFolder")]
        public List<SymbolsPaletteCustomFolder> CustomFolders { get; set; }
        

        /// <summary>
        /// Works like AddCustomClass: creates the list on demand and skips a folder that Contains
        /// already finds.
        /// </summary>
        public void AddCustomFolder(SymbolsPaletteCustomFolder customFolder)
        {
            if (CustomFolders == null)
            {
                CustomFolders = new List<SymbolsPaletteCustomFolder>();
            }

            if (!CustomFolders.Contains(customFolder))
            {
                CustomFolders.Add(customFolder);
            }

        }

        /// <summary>
        /// Delegates to the Guid overload, so removal goes by Identifier. A null argument does
        /// nothing.
        /// </summary>
        public void RemoveCustomFolder(SymbolsPaletteCustomFolder customFolder)
        {
            if (customFolder != null)
            {
                RemoveCustomFolder(customFolder.Identifier);
            }
        }

        /// <summary>
        /// Guid.Empty and a null list remove nothing. Matches are copied out first so the list is
        /// not changed while it is enumerated, and every folder with that identifier is removed.
        /// </summary>
        public void RemoveCustomFolder(Guid customFolderIdentifier)
        {
            if (CustomFolders is null || customFolderIdentifier.Equals(Guid.Empty))
            {
                return;
            }

            List<SymbolsPaletteCustomFolder> symbolsPaletteCustomFoldersToRemove = CustomFolders.Where(o => o.Identifier.Equals(customFolderIdentifier)).ToList();

            if (symbolsPaletteCustomFoldersToRemove.Count == 0)
            {
                return;
            }

            foreach (SymbolsPaletteCustomFolder customFoldersToRemove in symbolsPaletteCustomFoldersToRemove)
            {
                CustomFolders.Remove(customFoldersToRemove);
            }
        }

        /// <summary>
        /// Gibt true zurück wenn CustomFolders nicht null und mind. eine Eintrag vorhanden ist
        /// </summary>
        [XmlIgnore]
        public bool HasCustomFolders
        {
            get
            {
                return (this.CustomFolders != null && this.CustomFolders.Count > 0);
            }
        }

        /// <summary>
        /// Dictionary der SymbolsPaletteCustomFolder als GetSymbolsPaletteCustomFoldersByParentType um sie mit den SymbolsPaletteCustomObjects zu verknüpfen
        /// </summary>
        /// <returns></returns>
        public Dictionary<ClassDefinitionType, List<SymbolsPaletteCustomFolder>> GetSymbolsPaletteCustomFoldersByParentType()
        {
            // Same construction as the class dictionary: a key exists only for parent types that
            // have at least one folder.
            Dictionary<ClassDefinitionType, List<SymbolsPaletteCustomFolder>> customFoldersByParentType = new Dictionary<ClassDefinitionType, List<SymbolsPaletteCustomFolder>>();

            foreach (ClassDefinitionType classDefinitionType in Enum.GetValues(typeof(ClassDefinitionType)))
            {
                List<SymbolsPaletteCustomFolder> symbolsPaletteCustomFoldersByParentType = GetSymbolsPaletteCustomFolderByParentType(classDefinitionType);

                if (symbolsPaletteCustomFoldersByParentType != null)
                {
                    customFoldersByParentType[classDefinitionType] = symbolsPaletteCustomFoldersByParentType;
                }
            }

            return customFoldersByParentType;
        }

        /// <summary>
        /// Gibt die benutzerdefinierten Ordner unter Berücksichtigung des ParentType zurück
        /// </summary>
        /// <param name="classDefinitionType"></param>
        /// <returns></returns>
        public List<SymbolsPaletteCustomFolder> GetSymbolsPaletteCustomFolderByParentType(ClassDefinitionType classDefinitionType)
        {
            List<SymbolsPaletteCustomFolder> symbolsPaletteCustomFoldersByParentType = null;

            // Without folders the result stays null, and the check below returns null for it as
            // well.
            if (HasCustomFolders)
            {
                symbolsPaletteCustomFoldersByParentType = CustomFolders.Where(o => o.ParentType == classDefinitionType).ToList();
            }

            if (symbolsPaletteCustomFoldersByParentType is null || symbolsPaletteCustomFoldersByParentType.Count <= 0)
            {
                return null;
            }

            return symbolsPaletteCustomFoldersByParentType;
        }

        #endregion Custom Folders


        #region CustomSymbolProperties

        /// <summary>
        /// List of CustomSymbolProperties
        /// </summary>
        [XmlArray("CustomSymbolProperties")]
        [XmlArrayItem(typeof(SymbolsPaletteCustomSymbolProperty), ElementName = "CustomSymbol")]
        public List<SymbolsPaletteCustomSymbolProperty> CustomSymbolProperties { get; set; }


        /// <summary>
        /// Returns the argument itself whether or not it was added. So when an equal entry was
        /// already in the list, the caller gets back its own object, not the stored one.
        /// </summary>
        public SymbolsPaletteCustomSymbolProperty AddCustomSymbolProperty(SymbolsPaletteCustomSymbolProperty customSymbolProperty)
        {
            if (CustomSymbolProperties == null)
            {
                CustomSymbolProperties = new List<SymbolsPaletteCustomSymbolProperty>();
            }

            if (!CustomSymbolProperties.Contains(customSymbolProperty))
            {
                CustomSymbolProperties.Add(customSymbolProperty);
            }

            return customSymbolProperty;
        }

        /// <summary>
        /// Delegates to the string overload with the property's Identifier. A null argument does
        /// nothing.
        /// </summary>
        public void RemoveCustomSymbolProperty(SymbolsPaletteCustomSymbolProperty customSymbolProperty)
        {
            if (customSymbolProperty != null)
            {
                RemoveCustomSymbolProperty(customSymbolProperty.Identifier);
            }
        }


        /// <summary>
        /// Null or empty identifiers and an absent or empty list remove nothing. Matching uses
        /// Equals on the Identifier, and all matches are collected before removal so the list is
        /// not changed during enumeration.
        /// </summary>
        public void RemoveCustomSymbolProperty(string customClassIdentifier)
        {
            if (string.IsNullOrEmpty(customClassIdentifier) || !HasCustomSymbolProperties)
            {
                return;
            }

            List<SymbolsPaletteCustomSymbolProperty> symbolsPaletteCustomSymbolPropertiesToRemove = CustomSymbolProperties.Where(o => o.Identifier.Equals(customClassIdentifier)).ToList();

            if (symbolsPaletteCustomSymbolPropertiesToRemove.Count == 0)
            {
                return;
            }

            foreach (SymbolsPaletteCustomSymbolProperty symbolsPaletteCustomSymbolPropertyToRemove in symbolsPaletteCustomSymbolPropertiesToRemove)
            {
                CustomSymbolProperties.Remove(symbolsPaletteCustomSymbolPropertyToRemove);
            }
        }
        

        /// <summary>
        /// Looks up the stored entry by the argument's Identifier and may return a different object
        /// than the one passed in. A null argument gives null.
        /// </summary>
        public SymbolsPaletteCustomSymbolProperty GetCustomSymbolProperty(SymbolsPaletteCustomSymbolProperty customSymbolProperty)
        {
            SymbolsPaletteCustomSymbolProperty symbolsPaletteCustomSymbolProperty = null;

            if (customSymbolProperty != null)
            {
                symbolsPaletteCustomSymbolProperty = GetCustomSymbolProperty(customSymbolProperty.Identifier);
            }

            return symbolsPaletteCustomSymbolProperty;
        }

        /// <summary>
        /// Returns the first entry whose Identifier equals the given one. The loop returns on its
        /// first pass, so later entries with the same identifier are never reached. Null or empty
        /// identifiers and an empty list give null.
        /// </summary>
        public SymbolsPaletteCustomSymbolProperty GetCustomSymbolProperty(string customSymbolPropertyIdentifier)
        {
            if (String.IsNullOrEmpty(customSymbolPropertyIdentifier) || !HasCustomSymbolProperties)
            {
                return null;
            }

            List<SymbolsPaletteCustomSymbolProperty> customSymboleliderSymbolsPaletteProperties = CustomSymbolProperties.Where(o => o.Identifier.Equals(customSymbolPropertyIdentifier)).ToList();

            if (customSymboleliderSymbolsPaletteProperties.Count == 0)
            {
                return null;
            }

            foreach (SymbolsPaletteCustomSymbolProperty customSymbolelidersSymbolsPaletteProperty in customSymboleliderSymbolsPaletteProperties)
            {
                return customSymbolelidersSymbolsPaletteProperty;
            }

            return null;
        }

        /// <summary>
        /// Gibt true zurück wenn CustomSymbolProperties nicht null und mind. eine Eintrag vorhanden ist
        /// </summary>
        [XmlIgnore]
        public bool HasCustomSymbolProperties
        {
            get
            {
                return (this.CustomSymbolProperties != null && this.CustomSymbolProperties.Count > 0);
            }
        }
        #endregion CustomSymbolProperties


        #region Allgemeine Funktionen der Serializierungsklasse

        /// <summary>
        /// Gibt an ob das Objekt geladen wurde
        /// </summary>
        [XmlIgnore]
        public bool IsLoaded
        {
            // FromXmlFile sets this to true after reading or creating the settings.
            get { return _isLoaded; }
            set { _isLoaded = value; }
        }

        /// <summary>
        /// Wird true gesetzt wenn ein interner Fehler einen Save dieser Klasse auslöst
        /// Ausgewertet wird dieses Flag in der Funktion HasChanges
        /// </summary>
        [XmlIgnore]
        public bool ForceSave { get; set; }

        /// <summary>
        /// Abfrage ob dieses Wurzelobjekt Änderungen enthält
        /// </summary>
        public bool HasChanges()
        {
            // A change is reported when ForceSave is set or the overloaded != finds a difference
            // from the snapshot. Otherwise the result comes from AreTablesMissing, which always
            // returns false here.
            bool hasChanges = ForceSave || (this != _saveCopy);
            if (!hasChanges)
            {
                return AreTablesMissing();
            }

            return hasChanges;
        }

        /// <summary>
        /// gibt true wenn die Datenbanktabelle(n) fehlen; diese Konfiguration hat keine Datenbanktabellen
        /// </summary>
        /// <returns></returns>
        public bool AreTablesMissing()
        {
            return false;
        }

        /// <summary>
        /// gibt true wenn die Konfiguration Fehler enthält
        /// </summary>
        /// <returns></returns>
        public bool HasErrors()
        {
            return false;
        }

        /// <summary>
        /// Die Funktion wird in der Application bei diesem Objektypaufgerufen 
        /// bei erfolgreichen Laden der Datei
        /// </summary>
        public void MakeSaveCopy()
        {
            // Clone builds new lists and clones each item. The snapshot therefore shares no list
            // with the live object, and later edits to the live lists do not alter it.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Erstellt eine tiefe Kopie
        /// wobei die Versionsnummer nachgezogen wird
        /// </summary>
        /// <param name="makeSaveCopy">
        /// falls true, Savecopy wird neu erstellt; false, keine Änderung am Savecopy
        /// </param>
        /// <returns></returns>
        public SymbolsPaletteCustomClasses Clone(bool makeSaveCopy = false)
        {
            // A new instance is filled through AssignFrom, which copies the source's version. That
            // version is then replaced with the current one, so a clone of an older object carries
            // the present version.
            SymbolsPaletteCustomClasses clone = new SymbolsPaletteCustomClasses();
            clone.AssignFrom(this, makeSaveCopy);
            // Setzt die Versionsnummer
            clone.SettingsVersion = _settingsVersion;
            return clone;
        }
        /// <summary>
        /// Überträgt die Werte von src mit deren Children in dieses Objekt
        /// </summary>
        /// <param name="src"></param>
        /// <param name="makeSaveCopy"></param>
        public void AssignFrom(SymbolsPaletteCustomClasses src, bool makeSaveCopy = false)
        {
            // Saves the current LoadingFromXmlFile value, raises the flag for the duration of the
            // copy, and restores the saved value at the end rather than resetting it to false.
            bool save = LoadingFromXmlFile;
            LoadingFromXmlFile = true;
            // Kundendefinierte Einträge
            if (src.CustomClasses != null)
            {
                // Each item is copied with its own Clone(false) and keeps its Identifier. A null
                // list in the source stays null in the copy instead of becoming empty, so the
                // Has... properties give the same result on source and clone.
                CustomClasses = new List<SymbolsPaletteCustomClass>();
                foreach (SymbolsPaletteCustomClass item in src.CustomClasses)
                {
                    // Hier wird die Identifier übernommen damit in der Palette beim Öffnen es zugeordnet werden kann
                    CustomClasses.Add(item.Clone(false));
                }
            }
            else
            {
                CustomClasses = null;
            }

            if (src.CustomFolders != null)
            {
                CustomFolders = new List<SymbolsPaletteCustomFolder>();
                foreach (SymbolsPaletteCustomFolder item in src.CustomFolders)
                {
                    // Hier wird die Identifier übernommen damit in der Palette beim Öffnen es zugeordnet werden kann
                    CustomFolders.Add(item.Clone(false));
                }
            }
            else
            {
                CustomFolders = null;
            }


            if (src.CustomSymbolProperties != null)
            {
                CustomSymbolProperties = new List<SymbolsPaletteCustomSymbolProperty>();
                foreach (SymbolsPaletteCustomSymbolProperty item in src.CustomSymbolProperties)
                {
                    // Hier wird die Identifier übernommen damit in der Palette beim Öffnen es zugeordnet werden kann
                    CustomSymbolProperties.Add(item.Clone(false));
                }
            }
            else
            {
                CustomSymbolProperties = null;
            }


            // Damit beim Klonen die gleiche Version hinterlegt ist
            SettingsVersion = src.SettingsVersion;
            LoadingFromXmlFile = save;
        }

        /// <summary>
        /// Speichert die Konfiguration wenn Änderungen vorhanden sind
        /// </summary>
        /// <param name="prj"></param>
        /// <param name="isLastPrj"></param>
        /// <param name="prjDbChanges"></param>
        /// <param name="valueSave"></param>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // Saves only when HasChanges reports a difference, and returns whether a save was
            // attempted. prjDbChanges is OR-ed with a local that stays false, so this
            // configuration never marks project database changes.
            bool hasChanges = HasChanges();
            bool changes = false;
            if (hasChanges)
            {          
                Save();
            }

            prjDbChanges |= changes;

            return hasChanges;
        }

        /// <summary>
        /// Objektwerte mit einander abgleichen
        /// bei Gleichheit - true
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare(SymbolsPaletteCustomClasses second)
        {
            // The cast to object avoids the overloaded ==, which would call Compare again through
            // Equals.
            if ((object)second == null)
                return false;

            // For each list, emptiness is compared first, so a null list and an empty list count
            // as equal. When both lists are non-null, the counts must match. Each class in second
            // is then looked up here by Identifier and compared with the item type's !=; if no
            // class here has that identifier, the lookup yields null for the comparison.
            if (HasCustomClasses != second.HasCustomClasses) return false;
            if (CustomClasses is object && second.CustomClasses is object)
            {
                if (CustomClasses.Count != second.CustomClasses.Count) return false;
                foreach (SymbolsPaletteCustomClass secondSymbolsPaletteCustomClass in second.CustomClasses)
                {
                    SymbolsPaletteCustomClass customClass = CustomClasses.FirstOrDefault(o => o.Identifier == secondSymbolsPaletteCustomClass.Identifier);

                    if (secondSymbolsPaletteCustomClass != customClass) return false;
                }
            }

            // Folders follow the same steps as classes: emptiness first, then counts, then a
            // lookup by Identifier for each folder.
            if (HasCustomFolders != second.HasCustomFolders) return false;
            if (CustomFolders is object && second.CustomFolders is object)
            {
                if (CustomFolders.Count != second.CustomFolders.Count) return false;
                foreach (SymbolsPaletteCustomFolder secondSymbolsPaletteCustomFolder in second.CustomFolders)
                {
                    SymbolsPaletteCustomFolder customFolder = CustomFolders.FirstOrDefault(o => o.Identifier == secondSymbolsPaletteCustomFolder.Identifier);

                    if (secondSymbolsPaletteCustomFolder != customFolder) return false;
                }
            }


            // Symbol properties follow the same emptiness and count checks as the other lists.
            if (HasCustomSymbolProperties != second.HasCustomSymbolProperties) return false;
            if (CustomSymbolProperties is object && second.CustomSymbolProperties is object)
            {
                if (CustomSymbolProperties.Count != second.CustomSymbolProperties.Count) return false;
                foreach (SymbolsPaletteCustomSymbolProperty secondCustomSymbol in second.CustomSymbolProperties)
                {
                    // Symbol properties are matched with Contains, which relies on the element
                    // type's Equals rather than on an identifier lookup.
                    if (!CustomSymbolProperties.Contains(secondCustomSymbol)) return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Statische Funktion, Objektwerte auf Gleichheit prüfen, true wird zurück gegeben wenn First gleich Second ist
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool Equals(object first, object second)
        {
            // Backs == and !=. Two nulls are equal and exactly one null is unequal. Otherwise both
            // arguments are cast to this type and compared with Compare, so passing an object of
            // another type throws InvalidCastException.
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

            return ((SymbolsPaletteCustomClasses)first).Compare(((SymbolsPaletteCustomClasses)second));
        }

        /// <summary>
        /// Bei Gleichheit wird true zurück gegeben
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object second)
        {
            // Null and objects of other types give false. Anything else goes to Compare.
            if (second is null)
            {
                return false;
            }

            return (second is SymbolsPaletteCustomClasses) ? Compare((SymbolsPaletteCustomClasses)second) == true : false == true;
        }

        /// <summary>
        /// Prüfen auf Gleichheit
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator ==(SymbolsPaletteCustomClasses first, SymbolsPaletteCustomClasses second)
        {
            // Routes to the static Equals, so == compares content, not references.
            return Equals(first, second);
        }

        /// <summary>
        /// Prüfen auf Ungleichheit
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator !=(SymbolsPaletteCustomClasses first, SymbolsPaletteCustomClasses second)
        {
            // Negates the static Equals. HasChanges and ToXmlFileInternal use it against the
            // snapshot.
            return !Equals(first, second);
        }

        /// <summary>
        /// HashCode für das Objekt geben
        /// bei Gleichheit - gleicher Hashcode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-XOR wrap on overflow instead of throwing.
            // Multiplication binds tighter than ^, so each step is (hash*3) ^ itemHash. Example:
            // starting from 7, a single class with hash 5 gives 21 ^ 5 = 16. Null entries
            // contribute 0.
            unchecked
            {
                int hash = 7;
                if (CustomClasses != null)
                {
                    foreach (SymbolsPaletteCustomClass customClass in CustomClasses)
                    {
                        hash = hash * 3 ^ (customClass != null ? customClass.GetHashCode() : 0);
                    }
                }
                if (CustomSymbolProperties != null)
                {
                    foreach (SymbolsPaletteCustomSymbolProperty customSymbolProperty in CustomSymbolProperties)
                    {
                        hash = hash * 3 ^ (customSymbolProperty != null ? customSymbolProperty.GetHashCode() : 0);
                    }
                }
                return hash;
            }
        }

        #endregion    Allgemeine Funktionen der Serializierungsklasse


        #region Static

        /// <summary>
        /// SaveCopy Objekt
        /// </summary>
        [XmlIgnore]
        public SymbolsPaletteCustomClasses SaveCopy { get => _saveCopy; set => _saveCopy = value; }


        /// <summary>
        /// Berechne den Dateinamen der bei dieser Klasse angesprochen wird
        /// </summary>
        [XmlIgnore]
        public static string CalcFileName
        {
            get
            {
                // Recomputed on every read. It joins the palette settings folder with the fixed
                // file name and, as a side effect, refreshes the shared _fileName and
                // _isValidFileName. Validity depends only on the project folder path being
                // non-empty, not on the combined path.
                _fileName = Path.Combine(SymbolsPaletteIO.ProjectSymbolsPaletteSettingsFolder, SymbolsPaletteStateConfigurationFile);           
                _isValidFileName = !String.IsNullOrEmpty(PlantProject_.ProjectFolderPath);
                return _fileName;
            }
        }

        /// <summary>
        /// falls dieser Code aus der abgeleiteten Klasse übernommen wird
        /// </summary>
        [XmlIgnore]
        public string InternalFileName
        {
            // The getter always recomputes through CalcFileName, so a value assigned by the setter
            // is replaced on the next read.
            get { return SymbolsPaletteCustomClasses.CalcFileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Einlesen aus einer XML Datei.
        /// </summary>
        public SymbolsPaletteCustomClasses Load()
        {
            // If the file exists, it is read through FromXmlFile, which also migrates the image
            // paths, takes the snapshot and sets the instance. Otherwise a new empty object is
            // pointed at the file and saved. Its null snapshot makes it differ, so the file is
            // written whenever the project folder path is known.
            SymbolsPaletteCustomClasses load = null;
            string fileName = SymbolsPaletteCustomClasses.CalcFileName;
            if (FileExists(fileName))
            {
                load = FromXmlFile(fileName, true);
            }
            else
            {
                load = new SymbolsPaletteCustomClasses();
                load.SettingsFullFileName = fileName;
                load.Save();
            }

            // Stamps the version and retakes the snapshot so the returned object starts with no
            // pending changes. For a file that existed, this repeats what FromXmlFile already did.
            if (load is object)
            {
                load.SettingsVersion = _settingsVersion;
                load?.MakeSaveCopy();
            }

            // The loaded object becomes the shared Instance, replacing any earlier one.
            _instance = load;
            return load;
        }

        /// <summary>
        /// Lesen aus einer Datei im Dateisystem
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="calledFromLoad">
        /// Alternative Lösung einen eigenen Status reinzubringen
        /// </param>
        /// <returns></returns>
        public SymbolsPaletteCustomClasses FromXmlFile(string fileName, bool calledFromLoad = false)
        {
            SymbolsPaletteCustomClasses newsettings = null;
            bool hasChanges = false;

            // Reads the existing file through the base class. A missing file yields a new empty
            // object flagged as changed, so it is written below.
            if (FileExists(fileName))
            {
                int version = GetVersion(fileName, _settingsVersion, 1);
                newsettings = FromXmlFile<SymbolsPaletteCustomClasses>(fileName);
            }
            else
            {
                newsettings = new SymbolsPaletteCustomClasses();
                newsettings.SettingsFullFileName = SymbolsPaletteCustomClasses.CalcFileName;
                hasChanges = true;
            }

            // The stored file name is always reset to the computed project path, whatever fileName
            // was passed in. The chained assignment also overwrites the local parameter.
            newsettings.SettingsFullFileName = fileName = SymbolsPaletteCustomClasses.CalcFileName;
            newsettings.SettingsVersion = _settingsVersion;
            newsettings.IsLoaded = true;

            // A newly created object, or a migration that changed image paths, is written back at
            // once with forceSave, but only when ProjectZipIsReadable returns true.
            if (MigrateSymbolsPath(newsettings))
                hasChanges = true;

            if (hasChanges && ProjectZipIsReadable())
                newsettings.Save(true);

            // The snapshot is taken after the migration and any write, so migrated paths do not
            // appear as pending changes.
            newsettings.MakeSaveCopy();
            _instance = newsettings;
            return newsettings;
        }

        /// <summary>
        /// Turns empty CustomObjects lists into null. It then deletes image files that the
        /// snapshot's symbol properties referenced but no current symbol property still references.
        /// </summary>
        private void CleanCustomClasses()
        {
            #region CleanCustomClasses

            if (CustomClasses != null && CustomClasses.Count > 0)
            {
                // Kundendefinierte Klassen die keine Objekte enthalten werden auch nicht angelegt
                foreach (SymbolsPaletteCustomClass customClass in CustomClasses)
                {
                    // Null and empty lists both end up as null, so an empty list is not kept on
                    // any class.
                    if (customClass.CustomObjects == null || customClass.CustomObjects.Count <= 0)
                    {
                        customClass.CustomObjects = null;
                    }
                }

            }

            #endregion CleanCustomClasses

            #region CleanCustomSymbolProperties

            // Lösche nicht mehr benötigte Imagedateien aus dem bereich Sonstiges
            if (SaveCopy != null && SaveCopy.HasCustomSymbolProperties)
            {
                // Collects the dark and light image paths the snapshot knew about. Blank paths are
                // skipped so nothing empty is passed on for deletion.
                List<string> savedFiles = new List<string>();
                foreach (SymbolsPaletteCustomSymbolProperty customSymbolProperty in SaveCopy.CustomSymbolProperties)
                {
                    if (!string.IsNullOrWhiteSpace(customSymbolProperty.DarkPathSymbolInternal))
                    {
                        savedFiles.Add(customSymbolProperty.DarkPathSymbolInternal);
                    }
                    if (!string.IsNullOrWhiteSpace(customSymbolProperty.LightPathSymbolInternal))
                    {
                        savedFiles.Add(customSymbolProperty.LightPathSymbolInternal);
                    }
                };

                if (savedFiles.Count > 0)
                {
                    List<string> currentFiles = new List<string>();
                    // With no current symbol properties this list stays empty, and every saved
                    // file is then deleted.
                    if (HasCustomSymbolProperties)
                    {
                        foreach (SymbolsPaletteCustomSymbolProperty customSymbolProperty in CustomSymbolProperties)
                        {
                            if (!string.IsNullOrWhiteSpace(customSymbolProperty.DarkPathSymbolInternal))
                            {
                                currentFiles.Add(customSymbolProperty.DarkPathSymbolInternal);
                            }
                            if (!string.IsNullOrWhiteSpace(customSymbolProperty.LightPathSymbolInternal))
                            {
                                currentFiles.Add(customSymbolProperty.LightPathSymbolInternal);
                            }
                        };
                    }

                    foreach (string savedFile in savedFiles)
                    {
                        // Paths are matched case-insensitively under the current culture. Example:
                        // if the snapshot referenced a.png and b.png and only A.PNG is still
                        // referenced, only b.png goes to DeleteCustomImage.
                        if (!currentFiles.Contains(savedFile, StringComparer.CurrentCultureIgnoreCase))
                        {
                            SymbolsPaletteIO.DeleteCustomImage(savedFile);
                        }
                    }

                }

            }

            #endregion CleanCustomSymbolProperties
        }

        public void Save(bool forceSave = false)
        {
            // Reading InternalFileName also refreshes _isValidFileName, which ToXmlFileInternal
            // checks next. An empty name skips the write.
            if (!string.IsNullOrEmpty(InternalFileName))
            {
                this.ToXmlFileInternal(InternalFileName, false, forceSave, null);
            }
        }

        public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false, string checkinDescription = null)
        {
            // Writes only when the project folder is valid and the save is forced or the object
            // differs from the snapshot. After a successful write the snapshot is retaken, so
            // HasChanges returns false again. A failure is logged and rethrown, and the snapshot
            // is left as it was.
            SettingsVersion = _settingsVersion;
            if (_isValidFileName && (forceSave || this != _saveCopy))
            {
                try
                {
                    ToXmlFile(this, fileName);
                    MakeSaveCopy();
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
            }
        }
        #endregion Static

        #region SymbolsPaletteCustomSymbolProperty Image Konvertierung

        /// <summary>
        /// Runs only while the global palette setting CopySymbolsImagesAlwaysToProject is on. Each
        /// symbol property, then each custom object of every class, is passed to UpdateSymbolsPath,
        /// and its HasChanges is OR-ed into the result. copyInfoShown is carried from one call to
        /// the next so each call receives the value left by the previous one.
        /// </summary>
        private bool MigrateSymbolsPath(SymbolsPaletteCustomClasses settings)
        {
            bool hasChanges = false;       
            if (settings != null)
            {
                if (SettingsManager.Instance.PETSettings.SymbolsPaletteSettings.CopySymbolsImagesAlwaysToProject)
                {
                    bool copyInfoShown = false;

                    // CustomerSymbolProperties
                    if (settings.HasCustomSymbolProperties)
                    {
                        foreach (SymbolsPaletteCustomSymbolProperty customSymbolProperty in settings.CustomSymbolProperties)
                        {
                            UpdateSymbolsPath updateSymbolsPath = new UpdateSymbolsPath(customSymbolProperty, copyInfoShown);
                            hasChanges |= updateSymbolsPath.HasChanges;
                            copyInfoShown = updateSymbolsPath.CopyInfoShown;
                        }
                    }

                    // SymbolsPaletteCustomClasses
                    if (settings.HasCustomClasses)
                    {
                        foreach (SymbolsPaletteCustomClass customClass in settings.CustomClasses)
                        {
                            if (customClass.HasCustomObjects)
                            {
                                foreach (SymbolsPaletteCustomObject customObject in customClass.CustomObjects)
                                {
                                    UpdateSymbolsPath updateSymbolsPath = new UpdateSymbolsPath(customObject, copyInfoShown);
                                    hasChanges |= updateSymbolsPath.HasChanges;
                                    copyInfoShown = updateSymbolsPath.CopyInfoShown;
                                }
                            }
                        }
                    }

                }
            }

            return hasChanges;
        }

        #endregion SymbolsPaletteCustomSymbolProperty  Image Konvertierung

        #region KEP-2588
        /// <summary>
        /// Liste der zusätzlichen Dateien (Symbolbilder) dieser Konfiguration
        /// </summary>
        /// <param name="additionalSettingFiles">
        /// Liste, in die die Dateien eingetragen werden
        /// </param>
        /// <param name="forDownload"></param>
        /// <returns>
        /// true, wenn mindestens eine Datei hinzugefügt wurde
        /// </returns>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            // Gathers the dark and light image paths of the symbol properties and then of every
            // custom object. The call sits left of ||, so AdditionalSettingFile runs for every
            // path even after has is already true; the reverse order would short-circuit and skip
            // later files.
            bool has = false;
            if (HasCustomSymbolProperties)
            {
                foreach (SymbolsPaletteCustomSymbolProperty customSymbolProperty in CustomSymbolProperties)
                {
                    has = AdditionalSettingFile(customSymbolProperty.DarkPathSymbolInternal, ref additionalSettingFiles) || has;
                    has = AdditionalSettingFile(customSymbolProperty.LightPathSymbolInternal, ref additionalSettingFiles) || has;
                }
            }

            if (HasCustomClasses)
            {
                foreach (SymbolsPaletteCustomClass customClass in CustomClasses)
                {
                    if (customClass.HasCustomObjects)
                    {
                        foreach (SymbolsPaletteCustomObject customObject in customClass.CustomObjects)
                        {
                            has = AdditionalSettingFile(customObject.DarkPathSymbolInternal, ref additionalSettingFiles) || has;
                            has = AdditionalSettingFile(customObject.LightPathSymbolInternal, ref additionalSettingFiles) || has;
                        }
                    }
                }
            }

            return has;
        }

        /// <summary>
        /// Blank paths are ignored. The list is created when null, which is why it is passed by
        /// ref. A path already present under a case-insensitive current-culture comparison is not
        /// added again and returns false; for example, with A.png in the list, adding a.png returns
        /// false.
        /// </summary>
        public bool AdditionalSettingFile(string filePath, ref List<string> additionalSettingFiles)
        {
            bool has = false;
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                if (additionalSettingFiles == null)
                {
                    additionalSettingFiles = new List<string>();
                }
                if (!additionalSettingFiles.Contains(filePath, StringComparer.CurrentCultureIgnoreCase))
                {
                    additionalSettingFiles.Add(filePath);
                    has = true;
                }
            }

            return has;
        }
        #endregion KEP-2588
    }
}

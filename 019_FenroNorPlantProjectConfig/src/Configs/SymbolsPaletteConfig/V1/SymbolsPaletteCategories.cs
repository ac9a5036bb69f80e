/*
 * Loads, keeps and saves the project's list of symbols palette categories as an XML settings file,
 * building on ConfigsBase. Load first makes sure the file exists: if it does not, it copies a
 * language-specific default into the project settings folder and adds it to the project zip. It
 * then reads the file with FromXmlFile, sets the settings version, stores a save copy and makes
 * the result the shared Instance. Save writes only when the list differs from that save copy,
 * comparing categories in order by Guid and value, and refreshes the copy after a successful
 * write.
 */
using FenroNor.AcPlant;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;


namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig.V1
{
  /// <summary>
  /// Symbols Palette User Categories...
  /// </summary>
  [Serializable]
  [XmlRoot("Categories")]
  public class SymbolsPaletteCategories : ConfigsBase
  {
    #region Private Support


    private static ILog Log
    {
      get { return LogHelper.Log(); }
    }

    /// <summary>
    /// The default category files are installed under the common application data folder, one for
    /// English and one for German.
    /// </summary>
    private readonly string DefaultCategoriesPathEn = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"FenroNor\PlantTools\PlantExpressTools\DefaultSymbolsPaletteCategoriesEN.xml");
    private readonly string DefaultCategoriesPathDe = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"FenroNor\PlantTools\PlantExpressTools\DefaultSymbolsPaletteCategoriesDE.xml");

    /// <summary>
    /// Creates the folder of FileName when it does not exist before copying into it.
    /// </summary>
    private void CategoriesFileFromDefault()
    {
      string directoryPath = Path.GetDirectoryName(FileName);

      if (!Directory.Exists(directoryPath))
      {
        Directory.CreateDirectory(directoryPath);
      }

      // English selects the EN file, and any other current language selects the DE file.
      File.Copy(AcPlant.LanguageManager.Instance.CurrentLanguage == PlantToolResources.Language.English ? DefaultCategoriesPathEn : DefaultCategoriesPathDe, FileName);
      // The copied file is added to the zip managed by PTZipFileManager for the project folder,
      // and then the loose copy is deleted.
      PTZipFileManager ptZipFileManager = new(AcPlant.Project.PlantProject_.ProjectFolderPath);
      ptZipFileManager.AddFileToZip(FileName);
      File.Delete(FileName);
    }

    #endregion Private Support


    #region Construction


    /// <summary>
    /// FileName is evaluated here for the base constructor, so building an instance already
    /// resolves the project's settings folder.
    /// </summary>
    public SymbolsPaletteCategories() : base(_settingsId, FileName, ActualSettingsVersion)
    {
      SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();
    }

    private static SymbolsPaletteCategories _instance;
    /// <summary>
    /// Created lazily on first read. Load replaces it with the loaded object, or with null when
    /// loading failed, in which case the next read creates a new empty instance.
    /// </summary>
    public static SymbolsPaletteCategories Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new SymbolsPaletteCategories();
        }

        return _instance;
      }
    }

    [XmlArray("CategoryList")]  // Acts as parent
    [XmlArrayItem("SymbolsPaletteCategory")]  // Acts as child
    public List<SymbolsPaletteCategory> SymbolsPaletteCategoryList { get; set; }

    /// <summary>
    /// A null category is ignored. Otherwise the category's Parent is set to this container, a
    /// missing list is created, and a category that has no SaveCopy is given one before it is
    /// appended.
    /// </summary>
    public void AddCategory(SymbolsPaletteCategory category)
    {
      if (category != null)
      {
        category.Parent = this;
      }
      else
      {
        return;
      }

      if (SymbolsPaletteCategoryList == null)
      {
        SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();
      }

      if (category.SaveCopy == null)
      {
        category?.MakeSaveCopy();
      }

      SymbolsPaletteCategoryList.Add(category);
    }


    #endregion Construction


    #region ISaveCopy


    public bool HasChanges()
    {
      var returnValue = (this != SaveCopy);

      if (returnValue == false)
      {
        returnValue = AreTablesMissing();
      }
      return returnValue;
    }

    public bool AreTablesMissing()
    {
      bool returnValue = false;
      // for future additions
      return returnValue;
    }

    /// <summary>
    /// Every SymbolsPaletteCategory reports HasErrors as false, so this returns false for any list.
    /// </summary>
    public bool HasErrors()
    {
      bool returnValue = false;

      foreach (SymbolsPaletteCategory item in SymbolsPaletteCategoryList)
      {
        if (item.HasErrors)
        {
          return true;
        }
      }

      return returnValue;
    }

    /// <summary>
    /// Clone(true) also calls MakeSaveCopy on every category in the list.
    /// </summary>
    public void MakeSaveCopy()
    {
      SaveCopy = Clone(true);
    }

    public bool IsValid()
    {
      return true;
    }

    #endregion ISaveCopy


    #region ICopying


    public SymbolsPaletteCategories Clone(bool makeSaveCopy = false)
    {
      var result = new SymbolsPaletteCategories();
      result.AssignFrom(this, makeSaveCopy);
      return result;
    }
    /// <summary>
    /// The list is replaced, and each category is re-parented to this container through
    /// AddCategory. In save-copy mode each source category's SaveCopy is refreshed and that object
    /// is added; otherwise a clone is added.
    /// </summary>
    public void AssignFrom(SymbolsPaletteCategories src, bool makeSaveCopy = false)
    {
      SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();

      foreach (SymbolsPaletteCategory item in src.SymbolsPaletteCategoryList)
      {
        if (makeSaveCopy)
        {
          item?.MakeSaveCopy();
          AddCategory(item.SaveCopy);
        }
        else
        {
          AddCategory(item?.Clone(false));
        }
      }
    }


    #endregion Copying

      #region IComparably...
      /// <summary>
      /// Order matters here: categories are compared index by index, first by Guid and then by
      /// value. Example: [A, B] against [B, A] fails at index 0 on the Guid.
      /// </summary>
      public bool Compare(SymbolsPaletteCategories second)
      {
          if (second == null) return false;

          if (SymbolsPaletteCategoryList.Count != second.SymbolsPaletteCategoryList.Count)
          {
              return false;
          }

          for (int i = 0; i < SymbolsPaletteCategoryList.Count; i++)
          {
              SymbolsPaletteCategory first = SymbolsPaletteCategoryList[i];
              SymbolsPaletteCategory secondItem = second.SymbolsPaletteCategoryList[i];

              if (first.CategoryGuid != secondItem.CategoryGuid)
              {
                  return false;
              }
              if (secondItem == null || first != secondItem)
              {
                  return false;
              }
          }

      return true;
      }
      /// <summary>
      /// Arguments are cast directly, so a non-null argument of another type throws
      /// InvalidCastException.
      /// </summary>
      public static bool Equals(object first, object second)
      {
          // If both are null, or both are same instance, return true.
          if (first == null && second == null) return true;
          if (first == null) return false;
          if (second == null) return false;

          return ((SymbolsPaletteCategories)first).Compare((SymbolsPaletteCategories)second);
      }

      public override bool Equals(object second)
      {
          //Cast to compare object and check for type mismatch as well
          if (second == null) return false;

          // Is not compatible so return early!...
          if (second is not SymbolsPaletteCategories) return false;

          //Since we know its the same type, directly cast to compare object
          return Compare((SymbolsPaletteCategories)second);
      }
      /// <summary>
      /// These operators make == and != value comparisons through Compare, which HasChanges and
      /// Save rely on.
      /// </summary>
      public static bool operator ==(SymbolsPaletteCategories first, SymbolsPaletteCategories second)
      {
          return Equals(first, second);
      }
      public static bool operator !=(SymbolsPaletteCategories first, SymbolsPaletteCategories second)
      {
          return !Equals(first, second);
      }

    /// <summary>
    /// Serves as a hash function for this table.
    /// </summary>
    /// <returns>A hash code for the current <see cref="Object" />.</returns>
    public override int GetHashCode()
    {
      // Starts at 7, then multiplies by 3 and XORs in each category's hash in list order. An empty
      // list hashes to 7.
      int result = 7;

      foreach(SymbolsPaletteCategory item in this.SymbolsPaletteCategoryList)
      {
       result = (result * 3) ^ item.GetHashCode();
      }

      return result;
    }
      #endregion IComparably...


      /// <summary>
      /// Identifies these settings to the ConfigsBase constructor.
      /// </summary>
      public static readonly Guid _settingsId = new("d8bc3279-5473-4cef-ba5e-82f2f674b6c3");

    private SymbolsPaletteCategories _saveCopy;
    [XmlIgnore]
    public SymbolsPaletteCategories SaveCopy
    {
      get { return _saveCopy; }
      set { _saveCopy = value; }
    }


    public const string SymbolsPaletteCategoriesConfigurationFile = "SymbolsPaletteCategories.xml";

    public const int ActualSettingsVersion = 1;

    /// <summary>
    /// Holds the last path computed by FileName.
    /// </summary>
    private static string _fileName;

    [XmlIgnore]
    public static string FileName
    {
      // Recomputed from the project's symbols palette settings folder on every read, which
      // overwrites _fileName.
      get
      {
        _fileName = Path.Combine(SymbolsPaletteIO.ProjectSymbolsPaletteSettingsFolder, SymbolsPaletteCategoriesConfigurationFile);
        return _fileName;
      }
    }
    /// <summary>
    /// A value assigned here goes to _fileName, but the getter returns FileName, which recomputes
    /// the path and replaces it.
    /// </summary>
    [XmlIgnore]
    public string InternalFileName
    {
      get
      {
        return FileName;
      }
      set
      {
        _fileName = value;
      }
    }


    /// <summary>
    /// Any exception while checking, copying or reading is logged and leaves result null. The
    /// method then returns null and sets Instance's backing field to null.
    /// </summary>
    public SymbolsPaletteCategories Load()
    {
      SymbolsPaletteCategories result = null;

      // filename fixed, independendt from config
      try
      {
        string os_fileName = FileName;

        if (!FileExists(os_fileName))
        {
          CategoriesFileFromDefault();
        }

        if (FileExists(os_fileName))
        {
          result = this.FromXmlFile<SymbolsPaletteCategories>(os_fileName, false);
        }
        else
        {
          result = new SymbolsPaletteCategories();
        }

        _instance = result;
      }
      catch (Exception ex)
      {
        Log.Error("[Load] - ex", ex);
      }

      if (result != null)
      {
        // The version is reset to the current one and a save copy is taken, so HasChanges starts
        // from the state just loaded.
        result.SettingsVersion = ActualSettingsVersion;

        result?.MakeSaveCopy();
      }

      _instance = result;
      
      return result;
    }
    /// <summary>
    /// Nothing is written while the list equals the copy held in _saveCopy. With no copy yet, the
    /// comparison is against null, which counts as different, so the file is written.
    /// </summary>
    public void Save()
    {
      if (this != _saveCopy)
      {
        try
        {
          // filename fixed, independendt from config
          string os_fileName = FileName;

          SettingsVersion = ActualSettingsVersion;

          this.ToXmlFile<SymbolsPaletteCategories>(this, os_fileName);
        }
        catch (System.Exception ex)
        {
          // On failure an error dialog is shown and the error is logged, and _saveCopy is left
          // unchanged.
          GenericDialog.ShowError(569, PlantToolsResources.ErrorText, PlantToolsResources.Msg_FailedToSaveCategories, ex);
          Log.Error(PlantToolsResources.Msg_FailedToSaveCategories, ex);
          return;
        }
        // Reached only when writing succeeded, so a failed save is retried by the next Save.
        _saveCopy = Clone(false);
      }
    }

    /// <summary>
    /// These settings have no additional files: the list is left unchanged and false is returned.
    /// </summary>
    public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
    {
      bool result = false;

      return result;
    }


  }


}

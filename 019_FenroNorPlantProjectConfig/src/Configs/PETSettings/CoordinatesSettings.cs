/*
 * Holds the project's coordinate settings as one shared instance that is serialized to an XML file
 * in the project folder: drawing category, property names, base point, grid cell, axis tag format
 * and excluded axis letters. Load reads that file, or else takes a supplied or default instance
 * and writes it out. It then installs the result as the shared instance and records a snapshot in
 * SaveCopy. Save and HasChanges compare the live values with that snapshot through the overloaded
 * equality members. Validate runs the static parsers for base, grid and axis strings and throws
 * one ValidationException holding every problem found. Other static helpers convert between column
 * letters and numbers, skip excluded letters, and format AutoCAD points and vectors as
 * comma-separated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using FenroNor.AcPlant.Project;

using FenroNor.PlantProjectConfig.Configs.PETSettings;
using FenroNor.PlantProjectConfig.Configs.PETSettings.Enums;

using FenroNor.PlantToolResources.Resources;

using FenroNor.PlantToolLogger;

using FenroNor.PlantToolsCommon;




namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
  /// <summary>
  /// Every constructor call replaces the static shared instance, including calls made by the XML
  /// serializer and by Clone, so code that creates temporary copies must restore it afterward, as
  /// Clone does.
  /// </summary>
  public class CoordinatesSettings : ConfigsBase
  {

    /// <summary>
    /// Identifier handed to the base class together with the file name and version 1.
    /// </summary>
    private static readonly Guid _settingsId = new ("2C384F53-847F-4FB0-9D78-3817C9B6B5A4");
    /// <summary>
    /// Accepts only letters, spaces and commas, case-insensitively, and the \A and \z anchors make
    /// it cover the whole string. "E, ab" matches; "E1" and "E;F" do not.
    /// IsValidAxisExcludeTagsValue handles the empty string before this is consulted.
    /// </summary>
    private static readonly Regex ValidateAxisExcludeTagsValue = new Regex(@"\A^[ ,a-z]*$\z", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
    /// <summary>
    /// Cache of the last combined path; it is rewritten on every read of FileName.
    /// </summary>
    private static string _fileName;
    public const string FilePath = "CoordinatesSettings.xml";
    public const string RelativeFolderPath = "ACPlantTools\\PlantExpressTools\\Coordinates";

    /// <summary>
    /// The CoordinatesDefault constants carry the same literals as the initializers of the matching
    /// instance properties below.
    /// </summary>
    public const string CoordinatesDefaultDrawingCategoryName = "Coordinates";
    public const string CoordinatesDefaultEngItemsPropertyName = "Coordinates";
    public const string CoordinatesDefaultEngItemsPropertyDisplayName = "Coordinates";
    public const string CoordinatesDefaultBaseProperty = "CoordBase";
    public const string CoordinatesDefaultBaseValue = "0, 0, 0";
    public const string CoordinatesDefaultGridProperty = "CoordGrid";
    public const string CoordinatesDefaultGridValue = "100, 100, 100";
    public const string CoordinatesDefaultAxisProperty = "CoordAxis";
    public const string CoordinatesDefaultAxisValue = "12, AB, 12";
    public const string CoordinatesDefaultAxisExcludeTagsProperty = "CoordExclude";
    public const string CoordinatesDefaulAxisExcludeTagsValue = "";


    #region local Variables
    // singleton instance
    private static CoordinatesSettings _instance;
    /// <summary>
    /// Snapshot of the values as last loaded or saved, backing SaveCopy; it is compared with the
    /// live values to decide whether a write is needed.
    /// </summary>
    private CoordinatesSettings _saveCopy;
    #endregion

    #region Logger


    // Current LG4Net Logger
    private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

    #endregion

    #region Class Properties

    /// <summary>
    /// Gets the value indicating whether the settings are being loaded
    /// </summary>
    [XmlIgnore]
    public static bool IsLoading { get; set; } = false;
    /// <summary>
    /// Uses the relative folder under the current project folder. When no project folder is known,
    /// it returns the bare relative folder instead.
    /// </summary>
    private static string FolderPath
    {
      get
      {
        var relativeFolderPath = RelativeFolderPath;
        var projectFolder = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;
        if (string.IsNullOrEmpty(projectFolder))
        {
          return relativeFolderPath;
        }
        return System.IO.Path.Combine(projectFolder, relativeFolderPath);
      }
    }


    #endregion

    #region Coordinates
    /// <summary>
    /// A fresh instance starts with these initial values. A file that omits an element also leaves
    /// them in place, because the XML serializer only overwrites properties whose elements are
    /// present.
    /// </summary>
    public string DrawingCategoryName { get; set; } = "Coordinates";

    public string CoordBasePropertyName { get; set; } = "CoordBase";

    public string CoordBaseDefaultValue { get; set; } = "0, 0, 0";

    public string CoordGridPropertyName { get; set; } = "CoordGrid";

    public string CoordGridDefaultValue { get; set; } = "100, 100, 100";

    public string CoordAxisPropertyName { get; set; } = "CoordAxis";

    public string CoordAxisDefaultValue { get; set; } = "12, AB, 12";

    public string CoordAxisExcludeTagsPropertyName { get; set; } = "CoordExclude";

    public string CoordAxisExcludeTagsValue { get; set; } = "";

    public string EngItemsPropertyName { get; set; } = "Coordinates";

    public string EngItemsPropertyDisplayName { get; set; } = "Coordinates";

    /// <summary>
    /// Default Number of Axis
    /// </summary>
    [XmlIgnore]
    public int NumberOfAxis { get; set; } = 3;

    public bool StoreCoordinatesSeparately { get; set; } = false;

    #endregion

    #region Constructor

    /// <summary>
    ///  Contructor 
    /// </summary>
    public CoordinatesSettings() 
      : base(
          CoordinatesSettings._settingsId
        , CoordinatesSettings.FileName
        , 1)
    {
      // Registers this object as the shared instance; Load, Clone and the Instance setter later
      // overwrite or restore it. The base constructor received FileName as it was evaluated at
      // this moment, so the path reflects the project folder current at construction time.
      CoordinatesSettings._instance = this;
      SettingsVersion = 1;
    }
    #endregion


    #region static Accessor

    /// <summary>
    /// Lazily creates a default instance on first access, or after Load stored null. The internal
    /// setter lets other code in the assembly replace it.
    /// </summary>
    public static CoordinatesSettings Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new CoordinatesSettings();
        }
        return _instance;
      }
      internal set
      {
        _instance = value;
      }
    }

    [XmlIgnore]
    public static string FileName
    {
      get
      {
        try
        {
          // Returns null instead of throwing when Path.Combine rejects the folder or file name, so
          // callers must expect a null path.
          _fileName = System.IO.Path.Combine(CoordinatesSettings.FolderPath, CoordinatesSettings.FilePath);
        }
        catch (Exception)
        {
          return null;
        }
        return _fileName;
      }
    }
    #endregion

    #region public methods
    /// <summary>
    /// Get a list of all files used for project setting
    /// additional setting file can be activated
    /// additional setting files must be saved with pathnames
    /// of the files relative to the folder of this settings file
    /// </summary>
    /// <param name="additionalSettingFiles"></param>
    /// <returns></returns>
    public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
    {
      // Reports no additional setting files and leaves the list untouched.
      return false;
    }

    /// <summary>
    /// Load CoordinatesSettings from project folder  
    /// if settings does not exists or isn't valid then static instance will be used
    /// </summary>
    /// <returns></returns>
    public CoordinatesSettings Load(CoordinatesSettings localSettings)
    {
      // Stays null if reading the file throws, because that exception is only logged. The method
      // then returns null and stores null as the shared instance, and the next Instance read
      // creates defaults.
      CoordinatesSettings loadedSettings = null;

      try
      {
        // Raised for the whole load and cleared in finally, so it is reset even when an exception
        // escapes.
        CoordinatesSettings.IsLoading = true;

        try
        {
          var settingsFile = CoordinatesSettings.FileName;

          if (ConfigsBase.FileExists(settingsFile))
          {
            // The file wins whenever it exists; localSettings is then ignored.
            loadedSettings = this.FromXmlFile<CoordinatesSettings>(settingsFile, false);
          }
          else
          {
            // With no file, the caller's instance or a fresh default one is used. If
            // ProjectZipIsReadable allows it, that instance is written with a forced save so the
            // file exists on the next load.
            if (localSettings != null)
            {
              loadedSettings = localSettings;
            }
            else
            {
              loadedSettings = new CoordinatesSettings();
            }

            if (ProjectZipIsReadable())
            {
              loadedSettings.Save(true);
            }
          }
        }
        catch (Exception ex)
        {
          // Failures while reading or during the forced save are only logged. If the failure
          // happened while reading, loadedSettings is still null at this point.
          Log.Error("[Load] - ex", ex);
        }

        if (loadedSettings != null)
        {
            // The version is set to 1 whatever the file held.
            loadedSettings.SettingsVersion = 1;
          CoordinatesSettings result = loadedSettings;
          if (result != null)
          {
            // Takes the snapshot used by Save and HasChanges. Right after loading, values equal
            // the snapshot, so only AreTablesMissing can make HasChanges report true.
            result.MakeSaveCopy();
          }
        }
        // Replaces the shared instance set by the constructors that ran during deserialization or
        // default creation.
        CoordinatesSettings._instance = loadedSettings;
      }
      finally
      {
        CoordinatesSettings.IsLoading = false;
      }

      return loadedSettings;
    }

    /// <summary>
    /// Saves the instance to the xml file on the path
    /// </summary>
    /// <param name="forceSave">If set to true, the file is saved event if no modifications were applied.</param>
    public void Save(bool forceSave = false)
    {
      // A missing file always forces a write, so the first save happens even when the values equal
      // the snapshot.
      if (!FileExists(CoordinatesSettings.FileName))
      {
        forceSave = true;
      }

      // The overloaded == compares values with the snapshot. A null SaveCopy never compares equal,
      // so it never skips the write.
      if (!forceSave && this == SaveCopy)
      {
        return;
      }

      try
      {
          // The version is pinned to 1 before every write.
          SettingsVersion = 1;
        this.ToXmlFile<CoordinatesSettings>(this, CoordinatesSettings.FileName);
      }
      catch (Exception ex)
      {
        Log.Error("[Save] - ex", ex);
        // Rethrown after logging, so the snapshot below keeps its old state when writing fails.
        throw;
      }

      // The new snapshot is a plain copy without its own SaveCopy.
      SaveCopy = Clone(false);
    }



    #endregion
    /// <summary>
    /// Create Nice Serialize 
    /// if empty then not serialized
    /// </summary>
    /// <returns>Boolean</returns>
    public bool ShouldSerializeCoordAxisExcludeTagsPropertyName()
    {
      // Follows the XmlSerializer ShouldSerialize naming convention: a blank name is omitted from
      // the file. On the next load the property keeps its initial value "CoordExclude".
      return !string.IsNullOrWhiteSpace(CoordAxisExcludeTagsPropertyName);
    }

    /// <summary>
    /// Create Nice Serialize 
    /// if empty then not serialized
    /// </summary>
    /// <returns>Boolean</returns>
    public bool ShouldSerializeCoordAxisExcludeTagsValue()
    {
      // Same convention: a blank exclude list is omitted from the file and loads back as the empty
      // string.
      return !string.IsNullOrWhiteSpace(CoordAxisExcludeTagsValue);
    }





    /// <summary>
    /// Validate CoordinatesSettings
    /// </summary>
    public void Validate()
    {
      // Collects one entry per problem instead of stopping at the first, then throws once at the
      // end, so callers receive all messages together.
      var validationException = new ValidationException();

      var drawingCategory = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordSet_DwgCategory;
      // Each field follows the same pattern: an empty check first, and only for non-empty text the
      // length or format check, so one field adds at most one entry here.
      if (string.IsNullOrEmpty(DrawingCategoryName))
      {
        var info = new ValidationExceptionInfo(drawingCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
        validationException.AddValidationExceptionInfo(info);
      }
      else if (!FenroNor.AcPlant.Project.ProjectUtils.IsValidCategoryNameLength(DrawingCategoryName))
      {
        var info = new ValidationExceptionInfo(drawingCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NameTooLong);
        validationException.AddValidationExceptionInfo(info);
      }

      // The length check for each coordinate property name is given DrawingCategoryName as well as
      // the property name itself.
      var coordBasePropertyNameCategory = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordSet_CoordBase;
      if (string.IsNullOrEmpty(CoordBasePropertyName))
      {
        var info = new ValidationExceptionInfo(coordBasePropertyNameCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
        validationException.AddValidationExceptionInfo(info);
      }
      else if (!FenroNor.AcPlant.Project.ProjectUtils.IsValidCatPropertyNameLength(DrawingCategoryName, CoordBasePropertyName))
      {
        var info = new ValidationExceptionInfo(coordBasePropertyNameCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NameTooLong);
        validationException.AddValidationExceptionInfo(info);
      }

      var coordGridPropertyNameCategory = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordSet_CoordGrid;
      if (string.IsNullOrEmpty(CoordGridPropertyName))
      {
        var info = new ValidationExceptionInfo(coordGridPropertyNameCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
        validationException.AddValidationExceptionInfo(info);
      }
      else if (!FenroNor.AcPlant.Project.ProjectUtils.IsValidCatPropertyNameLength(DrawingCategoryName, CoordGridPropertyName))
      {
        var info = new ValidationExceptionInfo(coordGridPropertyNameCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NameTooLong);
        validationException.AddValidationExceptionInfo(info);
      }
      var coordAxisPropertyNameCategory = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordSet_CoordAxis;
      if (string.IsNullOrEmpty(CoordAxisPropertyName))
      {
        var info = new ValidationExceptionInfo(coordAxisPropertyNameCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
        validationException.AddValidationExceptionInfo(info);
      }
      else if (!FenroNor.AcPlant.Project.ProjectUtils.IsValidCatPropertyNameLength(DrawingCategoryName, CoordAxisPropertyName))
      {
        var info = new ValidationExceptionInfo(coordAxisPropertyNameCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NameTooLong);
        validationException.AddValidationExceptionInfo(info);
      }

      var coordBaseValueCategory = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordSet_CoordBaseValue;
      if (string.IsNullOrEmpty(CoordBaseDefaultValue))
      {
        var info = new ValidationExceptionInfo(coordBaseValueCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
        validationException.AddValidationExceptionInfo(info);
      }
      else
      {

        // Uses the three-argument overload, which parses Z when present; only success matters, and
        // the parsed definition is discarded. For example, "0, 0" passes while "0, x, 0" fails.
        if (!IsValidBaseValue(CoordBaseDefaultValue, out _, out _))
        {
          var info = new ValidationExceptionInfo(coordBaseValueCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidValue);
          validationException.AddValidationExceptionInfo(info);
        }
      }

      var coordGridValueCategory = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordSet_CoordGridValue;
      if (string.IsNullOrEmpty(CoordGridDefaultValue))
      {
        var info = new ValidationExceptionInfo(coordGridValueCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
        validationException.AddValidationExceptionInfo(info);
      }
      else
      {
        // Grid text follows the same rules as the base point, for example "100, 100, 100".
        if (!IsValidGridValue(CoordGridDefaultValue, out _, out _))
        {
          var info = new ValidationExceptionInfo(coordGridValueCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidValue);
          validationException.AddValidationExceptionInfo(info);
        }
      }

      var coordAxisValueCategory = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordSet_CoordAxisValue;
      if (string.IsNullOrEmpty(CoordAxisDefaultValue))
      {
        var info = new ValidationExceptionInfo(coordAxisValueCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
        validationException.AddValidationExceptionInfo(info);
      }
      else
      {
        // Axis text needs two or three parts, each made only of letters or only of digits, for
        // example "12, AB, 12" or "A, 1".
        if (!IsValidAxisValue(CoordAxisDefaultValue, out _, out _))
        {
          var info = new ValidationExceptionInfo(coordAxisValueCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidValue);
          validationException.AddValidationExceptionInfo(info);
        }
      }

      var nonEngItemsPropertyNameCategory = FenroNor.PlantToolResources.Resources.PlantToolsResources.EngNonEngItemsProperty_PropName;
      // Unlike the coordinate property names, this name is length-checked on its own, without the
      // category.
      if (string.IsNullOrEmpty(EngItemsPropertyName))
      {
        var info = new ValidationExceptionInfo(nonEngItemsPropertyNameCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
        validationException.AddValidationExceptionInfo(info);
      }
      else
      {
        if (!FenroNor.AcPlant.Project.ProjectUtils.IsValidPropertyNameLength(EngItemsPropertyName))
        {
          var info = new ValidationExceptionInfo(nonEngItemsPropertyNameCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NameTooLong);
          validationException.AddValidationExceptionInfo(info);
        }

        // The checks on EngItemsPropertyName are independent, so one name can add several entries.
        // "1a-b" fails \w+ because of the hyphen and also starts with a digit. \w allows letters,
        // digits and underscore.
        if (!(Regex.IsMatch(EngItemsPropertyName, @"^\w+$")))
        {
          var info = new ValidationExceptionInfo(nonEngItemsPropertyNameCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_PropName_InvalidChars);
          validationException.AddValidationExceptionInfo(info);
        }

        // Indexing [0] cannot go out of range here because the empty case was handled by the outer
        // branch.
        if (char.IsNumber(EngItemsPropertyName[0]))
        {
          var info = new ValidationExceptionInfo(nonEngItemsPropertyNameCategory, FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_PropName_NumberAtStart);
          validationException.AddValidationExceptionInfo(info);
        }
      }

      // An empty collection means every check passed, and the method returns normally.
      if (validationException.ValidationExceptionInfos.Count > 0)
      {
        throw validationException;
      }
    }
    /// <summary>
    /// Coordinates value ignore TAG exclude.
    /// For example:
    /// The coordinates ignoring get the letters: E, AB, DCC, DCD
    /// </summary>
    /// <param name="coordAxisExcludeTagsValue"></param>
    /// <returns>List<string></returns>
    public static List<string> CoordAxisExcludeTagsToList(string coordAxisExcludeTagsValue)
    {
      var result = new List<string>();
      if (!string.IsNullOrWhiteSpace(coordAxisExcludeTagsValue))
      {
        // Splits on commas, trims and upper-cases each piece, drops duplicates and sorts, so " e,
        // ab ,E" gives ["AB", "E"]. An empty piece, as in "E,,F", stays in the list as one empty
        // string. Null or whitespace input gives an empty list.
        result = coordAxisExcludeTagsValue.Split(',').Select(o => o.Trim().ToUpper()).Distinct().ToList();

      }
      // Sorting uses the default string comparer, not length, so "AB" precedes "E".
      result.Sort();
      return result;
    }
    /// <summary>
    /// Coordinates settings ignore TAG exclude.
    /// For example:
    /// The coordinates ignoring get the letters: E, AB, DCC, DCD
    /// </summary>
    /// <param name="coordAxisExcludeTags"></param>
    /// <returns>string</returns>
    public static string CoordAxisExcludeTagsToString(List<string> coordAxisExcludeTags)
    {
      // A null list gives null and an empty list gives the empty string; items are joined with ",
      // " in list order.
      string result = null;
      if (coordAxisExcludeTags != null)
      {
        result = string.Join(", ", coordAxisExcludeTags);
      }

      return result;
    }

    /// <summary>
    /// Coordinates settings ignore TAG exclude.
    /// For example:
    /// The coordinates ignoring get the letters: E, AB, DCC, DCD
    /// </summary>
    /// <param name="coordAxisExcludeTagsBase"></param>
    /// <returns>string</returns>
    public static string CoordAxisExcludeTagsToString(string coordAxisExcludeTagsBase)
    {
      string result = null;
      // The list from CoordAxisExcludeTagsToList is never null, so this always returns joined text
      // and normalizes "e,ab, e" to "AB, E".
      var cordAxisExcludeTagsList = CoordAxisExcludeTagsToList(coordAxisExcludeTagsBase);
      if (cordAxisExcludeTagsList != null)
      {
        result = CoordAxisExcludeTagsToString(cordAxisExcludeTagsList);
      }

      return result;
    }




    /// <summary>
    /// Base value for world uscs
    /// 
    /// Base[x, y, z]
    /// for example: 0,0,0 (expected corrdinates split char ",")
    /// 
    /// </summary>
    /// <param name="baseValue"></param>
    /// <param name="xValue"></param>
    /// <param name="yValue"></param>
    /// <param name="zValue"></param>
    /// <param name="errMsg"></param>
    /// <param name="baseDefinition"></param>
    /// <param name="ignoreZAxis"></param>
    /// <returns></returns>
    public static bool IsValidBaseValue(string baseValue, out double xValue, out double yValue, out double zValue, out string errMsg, out string baseDefinition, bool ignoreZAxis = false)
    {
      // Outputs start at zero or empty so they are defined on every early return. Structural
      // errors return at once with one message: empty text, no comma, fewer than two parts or more
      // than three. After that, X, Y and Z are each checked, and every failure is appended on its
      // own line. "a, , 3" therefore yields the wrong-X and empty-Y messages together.
      baseDefinition = null;
      errMsg = string.Empty;
      xValue = 0d;
      yValue = 0d;
      zValue = 0d;

      var result = false;
      if (string.IsNullOrEmpty(baseValue))
      {
        errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_BasePoint_Empty;
        return result;
      }

      if (!baseValue.Contains(","))
      {
        errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_BasePoint_DelimiterMistake;
        return result;
      }

      var parts = baseValue.Split(',');
      if (parts.Length < 2)
      {
        errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_BasePoint_NotEnough;
        return result;
      }

      // "1,2,3,4" has four parts and is rejected as too many before any number is read.
      if (parts.Length > 3)
      {
        errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_BasePoint_TooMany;
        return result;
      }

      result = true;
      var val = parts[0].Trim();
      if (string.IsNullOrEmpty(val))
      {
        // The newline separator is added only once errMsg already has text, so the first message
        // has no leading break.
        errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
        errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_BasePoint_EmptyX;
        result = false;
      }
      else if (!GetDoubleValue(val, out xValue))
      {
        errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
        errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_BasePoint_WrongX;
        result = false;
      }

      val = parts[1].Trim();
      if (string.IsNullOrEmpty(val))
      {
        errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
        errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_BasePoint_EmptyY;
        result = false;
      }
      else if (!GetDoubleValue(val, out yValue))
      {
        errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
        errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_BasePoint_WrongY;
        result = false;
      }

      // With ignoreZAxis, a third part is neither parsed nor checked and zValue stays 0; a
      // two-part value also leaves zValue at 0.
      if (!ignoreZAxis && parts.Length == 3)
      {
        val = parts[2].Trim();
        if (string.IsNullOrEmpty(val))
        {
          errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
          errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_BasePoint_EmptyZ;
          result = false;
        }
        else if (!GetDoubleValue(val, out zValue))
        {
          errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
          errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_BasePoint_WrongZ;
          result = false;
        }
      }

      if (result)
      {
        errMsg = null;
        // On success errMsg becomes null and the definition is normalized text. In a culture with
        // two currency decimals and "." as separator, "1.2345,2" yields "1.23, 2, 0", or "1.23, 2"
        // when Z is ignored.
        baseDefinition = ignoreZAxis ? FromPoint2d(new Autodesk.AutoCAD.Geometry.Point2d(xValue, yValue)) : FromPoint3d(new Autodesk.AutoCAD.Geometry.Point3d(xValue, yValue, zValue));
      }

      return result;
    }
    /// <summary>
    /// Base value for world uscs
    /// 
    /// Base[x, y, z]
    /// for example: 0,0,0 (expected corrdinates split char ",")
    /// 
    /// </summary>
    /// <param name="baseValue"></param>
    /// <param name="baseDefinition"></param>
    /// <returns></returns>
    public static bool IsValidBaseValue(string baseValue, out string errMsg, out string baseDefinition)
    {
      // Always parses Z when a third part is present and discards the parsed numbers.
      return IsValidBaseValue(baseValue, out _, out _, out _, out errMsg, out baseDefinition);
    }
    /// <summary>
    /// Parses with the current culture's number format. Format and overflow exceptions turn into
    /// false with a value of 0; any other exception propagates to the caller.
    /// </summary>
    private static bool GetDoubleValue(string stringValue, out double doubleValue)
    {
      var result = true;
      doubleValue = 0d;
      try
      {
        doubleValue = Convert.ToDouble(stringValue);
      }
      catch (FormatException)
      {
        result = false;
      }
      catch (OverflowException)
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Strips surrounding parentheses and splits on commas, so "(1, 2, 3)" gives (1, 2, 3) and "5"
    /// gives (5, 0, 0). Blank or missing parts become 0, and parts beyond the third are ignored.
    /// Unlike the validators it uses double.Parse, which throws on non-numeric text. A null
    /// argument throws because Trim is called on it first.
    /// </summary>
    public static Autodesk.AutoCAD.Geometry.Point3d ToPoint3d(string stringVal)
    {
      double x = 0;
      double y = 0;
      double z = 0;
      if (!string.IsNullOrWhiteSpace(stringVal.Trim()))
      {

        var tmp = stringVal.Trim(new char[] { '(', ')' }).Split(',');

        if (!string.IsNullOrWhiteSpace(tmp[0]))
        {
          x = double.Parse(tmp[0]);
        }

        if (tmp.Length > 1)
        {
          if ((!string.IsNullOrWhiteSpace(tmp[1])))
          {
            y = double.Parse(tmp[1]);
          }
        }

        if (tmp.Length > 2)
        {
          if ((!string.IsNullOrWhiteSpace(tmp[2])))
          {
            z = double.Parse(tmp[2]);
          }
        }
      }

      return new Autodesk.AutoCAD.Geometry.Point3d(x, y, z);
    }


    /// <summary>
    /// Get Point3d then will be written default value base or grid
    /// </summary>
    /// <param name="ptStart"></param>
    /// <returns></returns>
    public static string FromPoint2d(Autodesk.AutoCAD.Geometry.Point2d ptStart, bool addSpace = true)
    {
      // Rounds to the current culture's currency decimal digits and formats with the current
      // culture. With two digits and "." as separator, (12.3456, 7) gives "12.35, 7", or "12.35,7"
      // when addSpace is false.
      var digits = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
      var spaceStr = addSpace ? " " : string.Empty;
      return $"{Math.Round(ptStart.X, digits)},{spaceStr}{Math.Round(ptStart.Y, digits)}";
    }
    /// <summary>
    /// Get Point3d then will be written default value base or grid
    /// </summary>
    /// <param name="ptStart"></param>
    /// <returns></returns>
    public static string FromPoint3d(Autodesk.AutoCAD.Geometry.Point3d ptStart, bool addSpace = true)
    {
      var digits = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
      var spaceStr = addSpace ? " " : string.Empty;
      // Same rounding as the 2D form with a third component. The defaults (0, 0, 0) produce "0, 0,
      // 0", matching CoordinatesDefaultBaseValue.
      return $"{Math.Round(ptStart.X, digits)},{spaceStr}{Math.Round(ptStart.Y, digits)},{spaceStr}{Math.Round(ptStart.Z, digits)}";
    }

    /// <summary>
    /// Get Vector form 2 pts  for default value base or grid
    /// </summary>
    /// <param name="ptStart"></param>
    /// <returns></returns>
    public static string FromVector2d(Autodesk.AutoCAD.Geometry.Vector2d ptStart)
    {
      try
      {
        // Vector formatting always puts a space after each comma, so a cell of (100, 100, 100)
        // gives "100, 100, 100".
        var digits = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
        return $"{Math.Round(ptStart.X, digits)}, {Math.Round(ptStart.Y, digits)}";
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }

    }

    /// <summary>
    /// Get Vector form 2 pts  for default value base or grid
    /// </summary>
    /// <param name="ptStart"></param>
    /// <returns></returns>
    public static string FromVector3d(Autodesk.AutoCAD.Geometry.Vector3d ptStart)
    {
      try
      {
        var digits = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
        return $"{Math.Round(ptStart.X, digits)}, {Math.Round(ptStart.Y, digits)}, {Math.Round(ptStart.Z, digits)}";
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }


    }


    /// <summary>
    /// Grid cell value
    /// 
    /// cell[x, y, z]
    /// for example: 100, 200, 300
    /// </summary>
    /// <param name="baseValue"></param>
    /// <param name="xValue"></param>
    /// <param name="yValue"></param>
    /// <param name="zValue"></param>
    /// <param name="errMsg"></param>
    /// <param name="gridCellDefinition"></param>
    /// <param name="ignoreZAxis"></param>
    /// <returns></returns>
    public static bool IsValidGridValue(string baseValue, out double xValue, out double yValue, out double zValue, out string errMsg, out string gridCellDefinition, bool ignoreZAxis = false)
    {
      // Uses the same staged checks and message stacking as IsValidBaseValue, with grid-cell
      // messages. The normalized definition is built from a vector instead of a point, and any
      // unexpected exception is logged and rethrown.
      gridCellDefinition = null;
      errMsg = string.Empty;
      xValue = 0d;
      yValue = 0d;
      zValue = 0d;

      var result = false;
      try
      {
        if (string.IsNullOrEmpty(baseValue))
        {
          errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_GridCell_Empty;
          return result;
        }

        if (!baseValue.Contains(","))
        {
          errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_GridCell_DelimiterMistake;
          return result;
        }

        var parts = baseValue.Split(',');
        if (parts.Length < 2)
        {
          errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_GridCell_NotEnough;
          return result;
        }

        if (parts.Length > 3)
        {
          errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_GridCell_TooMany;
          return result;
        }

        result = true;
        var val = parts[0].Trim();
        if (string.IsNullOrEmpty(val))
        {
          errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
          errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_GridCell_EmptyX;
          result = false;
        }
        else if (!GetDoubleValue(val, out xValue))
        {
          errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
          errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_GridCell_WrongX;
          result = false;
        }

        val = parts[1].Trim();
        if (string.IsNullOrEmpty(val))
        {
          errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
          errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_GridCell_EmptyY;
          result = false;
        }
        else if (!GetDoubleValue(val, out yValue))
        {
          errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
          errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_GridCell_WrongY;
          result = false;
        }

        // As for the base point, ignoreZAxis or a two-part value leaves zValue at 0 and the
        // definition two-dimensional.
        if (!ignoreZAxis && parts.Length == 3)
        {
          val = parts[2].Trim();
          if (string.IsNullOrEmpty(val))
          {
            errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
            errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_GridCell_EmptyZ;
            result = false;
          }
          else if (!GetDoubleValue(val, out zValue))
          {
            errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
            errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_GridCell_WrongZ;
            result = false;
          }
        }

        if (result)
        {
          errMsg = null;
          gridCellDefinition = ignoreZAxis ? FromVector2d(new Autodesk.AutoCAD.Geometry.Vector2d(xValue, yValue)) : FromVector3d(new Autodesk.AutoCAD.Geometry.Vector3d(xValue, yValue, zValue));
        }

        return result;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }
    /// <summary>
    /// Grid cell value
    /// 
    /// cell[x, y]
    /// for example: 100, 200
    /// </summary>
    /// <param name="baseValue"></param>
    /// <param name="gridCellDefinition"></param>
    /// <returns></returns>
    public static bool IsValidGridValue(string baseValue, out string errMsg, out string gridCellDefinition)
    {
      // Like the base overload, this includes Z whenever three parts are present.
      return IsValidGridValue(baseValue, out _, out _, out _, out errMsg, out gridCellDefinition);
    }

    /// <summary>
    /// Requires at least one digit from 0 to 9 and nothing else, so "-1" and "1.5" fail. A new
    /// Regex is built on each call.
    /// </summary>
    public static bool IsNumeric(string str)
    {
      Regex regex = new Regex("^[0-9]+$");
      return regex.IsMatch(str);
    }

    /// <summary>
    /// Accepts ASCII letters of either case. The character class also contains a comma, which never
    /// occurs in the comma-split parts passed by IsValidAxisValue.
    /// </summary>
    public static bool IsLiteral(string str)
    {
      Regex regex = new Regex("^[a-z,A-Z]+$");
      return regex.IsMatch(str);
    }

    /// <summary>
    /// Letters are tested first, then digits. Mixed text such as "A1", or empty text, gives None.
    /// </summary>
    public static AxisType GetAxisValue(string axisValue)
    {
      AxisType result = AxisType.None;
      if (IsLiteral(axisValue))
      {
        result = AxisType.Literal;
      }
      else if (IsNumeric(axisValue))
      {
        result = AxisType.Numerical;
      }

      return result;
    }

    /// <summary>
    /// Maps a type back to its sample tag, "AB" for letters and "12" for numbers. Normalized axis
    /// strings therefore show the kind of tag, not the user's own letters or digits.
    /// </summary>
    public static string GetAxisDefinition(AxisType axisValue)
    {
      var result = string.Empty;
      if (axisValue == AxisType.Literal)
      {
        result = "AB";
      }
      else if (axisValue == AxisType.Numerical)
      {
        result = "12";
      }
      else if (axisValue == AxisType.None)
      {
        result = string.Empty;
      }

      return result;
    }

    /// <summary>
    /// Follows the same staged structure as the base and grid parsers, but classifies each part
    /// instead of parsing a number. "ab, 7, q" gives Literal, Numerical and Literal with the
    /// definition "AB, 12, AB", while "A1, 2" fails with the wrong-X message.
    /// </summary>
    public static bool IsValidAxisValue(string axisValue, out AxisType xAxis, out AxisType yAxis, out AxisType zAxis, out string errMsg, out string axisDefinition)
    {
      axisDefinition = null;
      errMsg = string.Empty;
      xAxis = AxisType.None;
      yAxis = AxisType.None;
      zAxis = AxisType.None;

      var result = false;
      if (string.IsNullOrEmpty(axisValue))
      {
        errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_TagFormat_Empty;
        return result;
      }

      if (!axisValue.Contains(","))
      {
        errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_TagFormat_DelimiterMistake;
        return result;
      }

      var parts = axisValue.Split(',');
      if (parts.Length < 2)
      {
        errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_TagFormat_NotEnough;
        return result;
      }

      if (parts.Length > 3)
      {
        errMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_TagFormat_TooMany;
        return result;
      }

      result = true;
      var val = parts[0].Trim();
      if (string.IsNullOrEmpty(val))
      {
        errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
        errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_TagFormat_EmptyX;

        result = false;
      }
      else
      {
        xAxis = GetAxisValue(val);
        if (xAxis == AxisType.None)
        {
          errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
          errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_TagFormat_WrongX;
          result = false;
        }
      }

      val = parts[1].Trim();
      if (string.IsNullOrEmpty(val))
      {
        errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
        errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_TagFormat_EmptyY;
        result = false;
      }
      else
      {
        yAxis = GetAxisValue(val);
        if (yAxis == AxisType.None)
        {
          errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
          errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_TagFormat_WrongY;
          result = false;
        }
      }

      // There is no option to ignore Z here; a third part is always checked.
      if (parts.Length == 3)
      {
        val = parts[2].Trim();
        if (string.IsNullOrEmpty(val))
        {
          errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
          errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_TagFormat_EmptyZ;
          result = false;
        }
        else
        {
          zAxis = GetAxisValue(val);
          if (zAxis == AxisType.None)
          {
            errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
            errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_TagFormat_WrongZ;
            result = false;
          }
        }
      }

      if (result)
      {
        errMsg = null;
        // A two-part value produces a two-part definition because Z is passed as None.
        axisDefinition = CreateValidAxisValue(xAxis, yAxis, parts.Length == 3 ? zAxis : AxisType.None);
      }

      return result;
    }

    public static bool IsValidAxisValue(string axisValue, out string errMsg, out string axisDefinition)
    {
      return IsValidAxisValue(axisValue, out _, out _, out _, out errMsg, out axisDefinition);
    }

    /// <summary>
    /// Z is appended only when it is not None, so (Literal, Numerical) returns "AB, 12".
    /// </summary>
    public static string CreateValidAxisValue(AxisType xAxis, AxisType yAxis, AxisType zAxis = AxisType.None)
    {
      string result = null;
      result = GetAxisDefinition(xAxis) + ", " + GetAxisDefinition(yAxis);
      if (zAxis != AxisType.None)
      {
        result = result + ", " + GetAxisDefinition(zAxis);
      }

      return result;
    }

    public static bool IsValidAxisExcludeTagsValue(string axisExcludeTagsValue, out List<int> singleExcludeIntList, out string errMsg, out string axisExcludeTagsDefinition)
    {
      // Empty or null input is valid and returns an empty list with a null definition. Accepted
      // text yields the sorted zero-based column numbers: "E, ab" gives [4, 27], since E is 5 and
      // AB is 28 before the shift.
      axisExcludeTagsDefinition = null;
      errMsg = string.Empty;
      singleExcludeIntList = new List<int>();

      var result = false;
      if (string.IsNullOrEmpty(axisExcludeTagsValue))
      {
        result = true;
      }
      else if (ValidateAxisExcludeTagsValue.IsMatch(axisExcludeTagsValue))
      {
        result = true;
        singleExcludeIntList = CoordAxisExcludeTagsToIntList(axisExcludeTagsValue, true);
        // The definition keeps the text as typed; CoordAxisExcludeTagsToString(string) is the
        // normalizing form.
        axisExcludeTagsDefinition = axisExcludeTagsValue.StringCopy();
      }
      else
      {
        errMsg += string.IsNullOrWhiteSpace(errMsg) ? string.Empty : Environment.NewLine;
        errMsg += FenroNor.PlantToolResources.Resources.PlantToolsResources.CoordinatesSettings_Validate_ExcludeDefinition_WrongCharsIncluded;

        result = false;
      }

      return result;
    }

    /// <summary>
    /// Returns the same validity, message and definition but drops the numeric exclude list.
    /// </summary>
    public static bool IsValidAxisExcludeTagsValue(string axisValue, out string errMsg, out string axisExcludeTagsDefinition)
    {
      return IsValidAxisExcludeTagsValue(axisValue, out _, out errMsg, out axisExcludeTagsDefinition);
    }

    /// <summary>
    /// Turns a zero-based index into a one-based tag and keeps the sign: 0 gives "1", 4 gives "5",
    /// -2 gives "-3". For int.MinValue, Math.Abs throws OverflowException, which is logged and
    /// rethrown.
    /// </summary>
    public static string ConvertToNumericalAxis(int val)
    {
      string result = string.Empty;
      try
      {
        result = (Math.Abs(val) + 1).ToString();
        if (val < 0)
        {
          result = "-" + result;
        }

        return result;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// With startWithZero the index is raised by one before lettering, so 0 gives "A" and 27 gives
    /// "AB".
    /// </summary>
    public static string ConvertToLiteralAxis(int columnNumber, bool startWithZero)
    {
      string result = string.Empty;
      try
      {
        return ConvertToLiteralAxis(columnNumber + (startWithZero ? 1 : 0));
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Converts the tag to its number in the same zero- or one-based scheme as the exclude list,
    /// then moves it past excluded numbers and letters it again. With excludes [4, 6] and
    /// startWithZero, "E" (4) becomes 5, which is "F", and that 5 is returned in
    /// excludeAdjustedNumber.
    /// </summary>
    public static string ConvertToLiteralAxis(string columnTag, List<int> singleExcludeIntList, bool startWithZero, out int excludeAdjustedNumber)
    {
      excludeAdjustedNumber = -1;
      string result = string.Empty;
      try
      {
        var columnNumber = ConvertFromLiteralAxis(columnTag, startWithZero);
        excludeAdjustedNumber = ConvertToLiteralAxisExecludeAdjusted(columnNumber, singleExcludeIntList);
        return ConvertToLiteralAxis(excludeAdjustedNumber, startWithZero);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Same as the tag overload but starts from a number, which must use the same base as the
    /// exclude list.
    /// </summary>
    public static string ConvertToLiteralAxis(int columnNumber, List<int> singleExcludeIntList, bool startWithZero, out int excludeAdjustedNumber)
    {
      excludeAdjustedNumber = -1;
      string result = string.Empty;
      try
      {
        excludeAdjustedNumber = ConvertToLiteralAxisExecludeAdjusted(columnNumber, singleExcludeIntList);
        return ConvertToLiteralAxis(excludeAdjustedNumber, startWithZero);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Walks the ascending exclude list and bumps the number once for each excluded value at or
    /// below the running result, stopping at the first larger value. With [4, 6], 3 stays 3 and 4
    /// becomes 5, while 5 becomes 6 and then 7, skipping both. The list must be sorted and free of
    /// duplicates. A null list returns the number unchanged.
    /// </summary>
    private static int ConvertToLiteralAxisExecludeAdjusted(int columnNumber, List<int> singleExcludeIntList)
    {
      var result = columnNumber;
      if (singleExcludeIntList != null)
      {
        foreach (var item in singleExcludeIntList)
        {
          if (result < item)
          {
            break;
          }

          result++;
        }
      }

      return result;
    }

    /// <summary>
    /// Uses one-based bijective base 26: numbers 1 to 26 map to A to Z through character code 64
    /// plus the number, and larger numbers recurse on quotient and remainder.
    /// </summary>
    public static string ConvertToLiteralAxis(int columnNumber)
    {
      string result = string.Empty;
      try
      {
        if (columnNumber <= 26)
        {
          result = Convert.ToChar(columnNumber + 64).ToString();
        }
        else
        {
          var quotient = columnNumber / 26;
          var remainder = columnNumber % 26;



          // A zero remainder stands for Z, so one is borrowed from the quotient. 52 gives 2 and 0,
          // corrected to 1 and 26, which is "AZ"; 27 gives "AA" and 28 gives "AB".
          if (remainder == 0)
          {
            remainder = 26;
            quotient -= 1;
          }

          result = ConvertToLiteralAxis(quotient) + ConvertToLiteralAxis(remainder);
        }

        return result;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Only positive results are lowered, so "A" becomes 0 and "AB" becomes 27, while an empty name
    /// stays 0.
    /// </summary>
    public static int ConvertFromLiteralAxis(string columnName, bool startWithZero)
    {
      int result = 0;
      try
      {
        result = ConvertFromLiteralAxis(columnName);

        if (startWithZero && result > 0)//avoid false negative results
        {
          result--;
        }

        return result;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Each character counts as its code minus 64, so upper-case letters are expected.
    /// CoordAxisExcludeTagsToList upper-cases the tags before they are converted here.
    /// </summary>
    public static int ConvertFromLiteralAxis(string columnName)
    {
      int result = 0;
      try
      {
        int[] ac = new int[columnName.Length];

        for (int i = 0; i < columnName.Length; i++)
        {
          ac[i] = Convert.ToInt32(columnName[i]) - 64;
        }

        int j = 1;

        // Reads digits from the right with weights 1, 26, 676 and so on. "AB" is 1*26 + 2 = 28,
        // "Z" is 26, and the empty string gives 0.
        for (int k = ac.Length - 1; k >= 0; k--)
        {
          result += ac[k] * j;
          j *= 26;
        }

        return result;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// The string is first normalized by CoordAxisExcludeTagsToList, so case, spacing and
    /// duplicates do not affect the numbers.
    /// </summary>
    public static List<int> CoordAxisExcludeTagsToIntList(string coordAxisExcludeTagsValue, bool startWithZero)
    {
      var result = new List<int>();
      var tmp = CoordAxisExcludeTagsToList(coordAxisExcludeTagsValue);

      return CoordAxisExcludeTagsToIntList(tmp, startWithZero);
    }

    /// <summary>
    /// Produces the sorted, duplicate-free list that ConvertToLiteralAxisExecludeAdjusted relies
    /// on.
    /// </summary>
    public static List<int> CoordAxisExcludeTagsToIntList(List<string> coordAxisExcludeTagsValueStringList, bool startWithZero)
    {
      var result = new List<int>();
      if (coordAxisExcludeTagsValueStringList != null)
      {
        foreach (var item in coordAxisExcludeTagsValueStringList)
        {
          // Empty entries, which convert to 0, are skipped, and numbers already present are not
          // added twice.
          var tmp = ConvertFromLiteralAxis(item, startWithZero);
          if (!string.IsNullOrEmpty(item) && !result.Contains(tmp))
          {
            result.Add(tmp);
          }
        }
      }

      result.Sort();

      return result;
    }


    #region ISetting implementation

    /// <summary>
    /// Indicates whether there are any changes in the project file not saved yet.
    /// </summary>
    /// <returns>A boolean value indicating whether there are any changes in the settings file.</returns>
    public bool HasChanges()
    {
      // We can ssave if there are changes in this or if the tables are missing from the database
      // The tables may be missing in case we install the config on a clean database
      // and open a project for the first time
      var result = this != SaveCopy;
      // Compares values against the snapshot. With no snapshot yet, this != null is true, so an
      // instance that was never loaded or saved reports changes. Only when the values match does
      // AreTablesMissing decide.
      return result ? result : AreTablesMissing();
    }

    /// <summary>
    /// Checks if the needed tables are missing in the database
    /// </summary>
    /// <returns>A boolean value indicating whether the tables are missing.</returns>
    public bool AreTablesMissing()
    {
      var result = false;

      return result;
    }

    /// <summary>
    /// Indicates whether there are any errors in the configuration.
    /// </summary>
    /// <returns>A boolean value indicating whether there are any errors.</returns>
    public bool HasErrors()
    {
      return false;
    }

    /// <summary>
    /// Saves a copy of the <see cref="CoordinatesSettings"/> to see if anything was changed and the save is needed.
    /// </summary>
    public void MakeSaveCopy()
    {
      // The snapshot is made with makeSaveCopy true, so it carries its own SaveCopy as well.
      SaveCopy = Clone(true);
    }
    /// <summary>
    /// Validate CoordinatesSettings
    /// </summary>
    public bool IsValid()
    {
      return true;
    }

    /// <summary>
    /// Creates a deep copy of this CoordinatesSettings.
    /// </summary>
    /// <param name="makeSaveCopy"><c>true</c> if the <see cref="CoordinatesSettings.SaveCopy"/> should be filled,
    /// <c>false</c> otherwise. Default value is <c>false</c></param>
    /// <returns>An object CoordinatesSettings.</returns>
    public CoordinatesSettings Clone(bool makeSaveCopy = false)
    {
      // The constructors below each register themselves as the shared instance. The current one is
      // kept here and restored in finally, even when copying throws.
      var instance = CoordinatesSettings._instance;
      var result = new CoordinatesSettings();
      try
      {
        result.AssignFrom(this, makeSaveCopy);
        if (makeSaveCopy)
        {
          // The clone gets a second copy of the same values as its snapshot, so comparing the
          // clone with its SaveCopy finds them equal.
          result.SaveCopy = new CoordinatesSettings();
          result.SaveCopy.AssignFrom(this);
        }

        return result;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
      finally
      {
        CoordinatesSettings._instance = instance;
      }
    }

    /// <summary>
    /// Assigns the values from the given project settings src.
    /// </summary>
    /// <param name="src">The src.</param>
    /// <param name="makeSaveCopy">if set to <c>true</c> creates a save copy of the src.</param>
    public void AssignFrom(CoordinatesSettings src, bool makeSaveCopy = false)
    {
      try
      {
        // Copies every value that Compare checks, including NumberOfAxis, which is not serialized;
        // SaveCopy is not touched. A null src throws, and the exception is logged and rethrown.
        NumberOfAxis = src.NumberOfAxis;
        DrawingCategoryName = src.DrawingCategoryName.StringCopy();
        CoordBasePropertyName = src.CoordBasePropertyName.StringCopy();
        CoordBaseDefaultValue = src.CoordBaseDefaultValue.StringCopy();
        CoordGridPropertyName = src.CoordGridPropertyName.StringCopy();
        CoordGridDefaultValue = src.CoordGridDefaultValue.StringCopy();
        CoordAxisPropertyName = src.CoordAxisPropertyName.StringCopy();
        CoordAxisDefaultValue = src.CoordAxisDefaultValue.StringCopy();
        CoordAxisExcludeTagsPropertyName = src.CoordAxisExcludeTagsPropertyName.StringCopy();
        CoordAxisExcludeTagsValue = src.CoordAxisExcludeTagsValue.StringCopy();
        EngItemsPropertyName = src.EngItemsPropertyName.StringCopy();
        EngItemsPropertyDisplayName = src.EngItemsPropertyDisplayName.StringCopy();
        StoreCoordinatesSeparately = src.StoreCoordinatesSeparately;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Applies the modifed database table settings.
    /// </summary>
    /// <param name="prj">The project.</param>
    /// <param name="isLastPrj">if set to <c>true</c> the given project is last project.</param>
    /// <param name="prjDbChanges">Reference boolean value indicating whether there were any changes to the database.</param>
    /// <param name="valueSave"> A dictionary containing any UI text fields that require saving before the settings are applied.</param>
    /// <returns></returns>
    public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
    {
      // The result is simply HasChanges. Because addTablesResult is false, prjDbChanges keeps the
      // value the caller passed in.
      var result = this.HasChanges();
      var addTablesResult = false;

      prjDbChanges = prjDbChanges | addTablesResult;

      return result;
    }

    /// <summary>
    /// Returns true if these settings are equal to other settings instance.
    /// </summary>
    /// <param name="second">The second object.</param>
    /// <returns></returns>
    public bool Compare(CoordinatesSettings second)
    {
      // This null test goes through the overloaded operator, which answers true for a null
      // argument without recursing. The fields below are the same ones GetHashCode uses, strings
      // compare ordinally and case-sensitively, and SaveCopy is not part of equality.
      if (second == null)
      {
        return false;
      }

      // Equals always called for both
      return this.NumberOfAxis == second.NumberOfAxis
                  && this.DrawingCategoryName == second.DrawingCategoryName
                  && this.CoordBasePropertyName == second.CoordBasePropertyName
                  && this.CoordBaseDefaultValue == second.CoordBaseDefaultValue
                  && this.CoordGridPropertyName == second.CoordGridPropertyName
                  && this.CoordGridDefaultValue == second.CoordGridDefaultValue
                  && this.CoordAxisPropertyName == second.CoordAxisPropertyName
                  && this.CoordAxisDefaultValue == second.CoordAxisDefaultValue
                  && this.CoordAxisExcludeTagsPropertyName == second.CoordAxisExcludeTagsPropertyName
                  && this.CoordAxisExcludeTagsValue == second.CoordAxisExcludeTagsValue
                  && this.EngItemsPropertyName == second.EngItemsPropertyName
                  && this.EngItemsPropertyDisplayName == second.EngItemsPropertyDisplayName
                  && this.StoreCoordinatesSeparately == second.StoreCoordinatesSeparately;
    }

    /// <summary>
    /// Determines whether the specified objects instances are  equal.
    /// </summary>
    /// <param name="first">The first.</param>
    /// <param name="second">The second.</param>
    /// <returns><c>true</c> if specified objects  instances are considered equal; otherwise, <c>false</c>.</returns>
    public static bool Equals(object first, object second)
    {
      // Parameters are typed object, so these null tests compare references and do not re-enter
      // the overloaded operators. A non-null argument of another type causes an
      // InvalidCastException at the cast below.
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

      // Equals always called for both
      return ((CoordinatesSettings)first).Compare((CoordinatesSettings)second);
    }

    /// <summary>
    /// Returns a value that indicates whether the values of two <see cref="CoordinatesSettings"/> objects are equal.
    /// </summary>
    /// <param name="second">An object of type <see cref="CoordinatesSettings"/>.</param>
    /// <returns>A boolean value indicating whether the compared objects are equal.</returns>
    public override bool Equals(object second)
    {
      if (second == null)
      {
        return false;
      }

      // An object of any other type is simply unequal.
      return second is CoordinatesSettings && this.Compare((CoordinatesSettings)second);
    }

    /// <summary>
    /// Returns a value that indicates whether the values of two <see cref="CoordinatesSettings"/> objects are equal.
    /// </summary>
    /// <param name="first">First object of type <see cref="CoordinatesSettings"/>.</param>
    /// <param name="second">Second object of type <see cref="CoordinatesSettings"/>.</param>
    /// <returns>A boolean value indicating whether the two objects are equal.</returns>
    public static bool operator ==(CoordinatesSettings first, CoordinatesSettings second)
    {
      // Equals always called for both
      return CoordinatesSettings.Equals(first, second);
    }

    /// <summary>
    /// Returns a value that indicates whether the values of two <see cref="CoordinatesSettings"/> objects are not equal.
    /// </summary>
    /// <param name="first">First object of type <see cref="CoordinatesSettings"/>.</param>
    /// <param name="second">Second object of type <see cref="CoordinatesSettings"/>.</param>
    /// <returns>A boolean value indicating whether the two objects are not equal.</returns>
    public static bool operator !=(CoordinatesSettings first, CoordinatesSettings second)
    {
      // Equals always called for both
      return !CoordinatesSettings.Equals(first, second);
    }

    /// <summary>
    /// <see cref="object.GetHashCode"/>
    /// </summary>
    public override int GetHashCode()
    {
      // Multiplication binds tighter than XOR, so the expression folds as h = h * 3 ^ fieldHash,
      // starting from 21 XOR the NumberOfAxis hash. It covers exactly the fields Compare checks,
      // so equal settings hash equally, and null strings contribute 0.
      return ((((((((((((7 * 3 ^ this.NumberOfAxis.GetHashCode()) * 3
        ^ (this.DrawingCategoryName != null ? this.DrawingCategoryName.GetHashCode() : 0)) * 3
        ^ (this.CoordBasePropertyName != null ? this.CoordBasePropertyName.GetHashCode() : 0)) * 3
        ^ (this.CoordBaseDefaultValue != null ? this.CoordBaseDefaultValue.GetHashCode() : 0)) * 3
        ^ (this.CoordGridPropertyName != null ? this.CoordGridPropertyName.GetHashCode() : 0)) * 3
        ^ (this.CoordGridDefaultValue != null ? this.CoordGridDefaultValue.GetHashCode() : 0)) * 3
        ^ (this.CoordAxisPropertyName != null ? this.CoordAxisPropertyName.GetHashCode() : 0)) * 3
        ^ (this.CoordAxisDefaultValue != null ? this.CoordAxisDefaultValue.GetHashCode() : 0)) * 3
        ^ (this.CoordAxisExcludeTagsPropertyName != null ? this.CoordAxisExcludeTagsPropertyName.GetHashCode() : 0)) * 3
        ^ (this.CoordAxisExcludeTagsValue != null ? this.CoordAxisExcludeTagsValue.GetHashCode() : 0)) * 3
        ^ (this.EngItemsPropertyName != null ? this.EngItemsPropertyName.GetHashCode() : 0)) * 3
        ^ (this.EngItemsPropertyDisplayName != null ? this.EngItemsPropertyDisplayName.GetHashCode() : 0)) * 3
        ^ this.StoreCoordinatesSeparately.GetHashCode();
    }

    /// <summary>
    /// Gets the <see cref="CoordinatesSettings"/> that contains the last saved values of the current <see cref="CoordinatesSettings"/> object.
    /// </summary>
    [XmlIgnore]
    public CoordinatesSettings SaveCopy
    {
      // XmlIgnore keeps the snapshot out of the file; Save, MakeSaveCopy and Clone are what set
      // it.
      get { return this._saveCopy; }
      set { this._saveCopy = value; }
    }
    #endregion
  }

}

/*
 * Keeps process-wide state for path handling of the current plant project and converts paths
 * between their full form and a formula form that uses bracketed keys such as [PP] and %name%
 * environment keys. Initialize sets the AutoCAD version, plant type and language, pushing each
 * into RegUtils, and clears the cached variable set so the next PathVariables read rebuilds it
 * from the project folder, its ProjectDefinition and the plant content folder.
 * GetProjectDirectoryWithFormula and GetProjectDirectoryFromFormula go in opposite directions over
 * that set, and SetFileNameFormats and GetFileNameFormats build on both. A second, per-category
 * cache of project directories backs the GetProjectDirectories family and shares the cached
 * ProjectDefinition with PathVariables.
 */
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.AutoCADVersions;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;



namespace FenroNor.PlantProjectConfig.Utilities
{
    public static class PathVariablesUtilities
    {
        /// <summary>
        /// Backing fields for the properties below; the setters also copy each value into RegUtils,
        /// so the two stay in step only when assignments go through the properties.
        /// </summary>
        private static PlantToolsCommon.AutoCADVersion _autoCADVersion = AutoCADVersion.Undefined;
        private static PlantType _plantType = PlantType.Undefined;
        private static Language _autoCADLanguage = Language.None;

        /// <summary>
        /// Filled lazily by AutocadPlantVersions and AutocadDefinition while still null.
        /// </summary>
        private static InstalledAutocadPlantVersions _autocadPlantVersions = null;
        private static AutocadDefinition _autocadDefinition = null;
        /// <summary>
        /// Parsed Project.xml shared by PathVariables and GetProjectDirectories; setting it to null
        /// forces a re-read, which the PathVariables setter and a change of project folder both do.
        /// </summary>
        private static ProjectDefinition _currentProjectDefinition = null;
        private static PathVariables _pathVariables = null;

        /// <summary>
        /// Per-category cache of directory maps built by GetProjectDirectories, valid only for the
        /// folder held in _currentProjectFolderPath.
        /// </summary>
        private static Dictionary<CategoryType, Dictionary<string, string>> _pathDefinitions = new Dictionary<CategoryType, Dictionary<string, string>>();
        /// <summary>
        /// Project folder the category cache was built for; a different folder, compared ignoring
        /// case, clears the cache.
        /// </summary>
        private static string _currentProjectFolderPath = null;

        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Setting PathVariables to null first makes the next read rebuild the set so SC reflects
        /// the new version; plant type is always P_Plant here.
        /// </summary>
        public static void Initialize(AutoCADVersion autoCADVersion, Language autoCADLanguage)
        {
            PathVariables = null;

            AutoCADVersion = autoCADVersion;
            PlantType = PlantType.P_Plant;
            AutoCADLanguage = autoCADLanguage;
        }

        /// <summary>
        /// Same reset as the other overload, but takes a ready AutocadDefinition and version list
        /// instead of a language, leaving AutoCADLanguage as it was.
        /// </summary>
        public static void Initialize(AutoCADVersion autoCADVersion, AutocadDefinition autocadDefinition, InstalledAutocadPlantVersions autocadPlantVersions)
        {
            PathVariables = null;

            AutoCADVersion = autoCADVersion;
            PlantType = PlantType.P_Plant;
            AutocadDefinition = autocadDefinition;
            AutocadPlantVersions = autocadPlantVersions;
        }

        /// <summary>
        /// Extension that hands the path to SolvePath of the given set and returns its result;
        /// calling it with null variables throws.
        /// </summary>
        public static string ConvertToProjectPath(this string path, PathVariables variables)
        {
            path = variables.SolvePath(path, true, String.Empty);
            return path;
        }

        /// <summary>
        /// Each setter here and below also writes the value to the matching RegUtils property.
        /// </summary>
        public static AutoCADVersion AutoCADVersion
        {
            get { return _autoCADVersion; }
            set
            {
                _autoCADVersion = value;
                PlantToolsCommon.RegUtils.AutoCADVersion = value;
            }
        }

        public static PlantType PlantType
        {
            get { return _plantType; }
            set
            {
                _plantType = value;
                PlantToolsCommon.RegUtils.PlantType = value;
            }
        }

        public static Language AutoCADLanguage
        {
            get { return _autoCADLanguage; }
            set
            {
                _autoCADLanguage = value;
                PlantToolsCommon.RegUtils.Language = value;
            }
        }

        public static InstalledAutocadPlantVersions AutocadPlantVersions
        {
            // Created on first read when nothing was assigned, so this getter never returns null.
            get { return _autocadPlantVersions ?? (_autocadPlantVersions = new InstalledAutocadPlantVersions()); }
            set { _autocadPlantVersions = value; }

        }

        public static AutocadDefinition AutocadDefinition
        {

            get
            {
                // Looked up once for the current version with Language.None; while the version is
                // Undefined nothing is cached and null comes back. Once cached, a later version
                // change does not alter it unless AutocadDefinition is assigned.
                if (_autocadDefinition == null && AutoCADVersion != AutoCADVersion.Undefined)
                {
                    _autocadDefinition = AutocadPlantVersions[AutoCADVersion, Language.None];
                }

                return _autocadDefinition;
            }
            set { _autocadDefinition = value; }

        }

        public static PathVariables PathVariables
        {
            get
            {
                // The cached set is reused only when it holds at least one variable; a null or
                // empty set is rebuilt on every read.
                if (_pathVariables != null && _pathVariables.Count != 0)
                {
                    return _pathVariables;
                }

                string projectFolderPath = PlantProject_.ProjectFolderPath;
                // Without an open project folder there is nothing to build, so null is returned
                // and the cache is left as it was.
                if (string.IsNullOrEmpty(projectFolderPath))
                {
                    return null;
                }

                string projectName = PlantProject_.ProjectName;
                string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // AD points at a fixed subfolder of the machine-wide application data folder.
                string pathAutodesk = Path.Combine(commonAppData, "FenroNor", "PlantTools");

                string pathAutocadFolder = null;

                // SC comes from the AutoCAD definition when there is one, otherwise from the
                // registry for a known version with the trailing separator removed, and stays null
                // when the version is Undefined or the lookup yields null.
                if (AutocadDefinition != null)
                {
                    pathAutocadFolder = AutocadDefinition.PlantContentFolder;
                }
                else
                {
                    pathAutocadFolder = AutoCADVersion != AutoCADVersion.Undefined ? AutoCADRegistryUtil.GetPlantContentFolder(AutoCADVersion, PlantType.P_Plant)?.TrimEnd(Path.DirectorySeparatorChar) : null;
                }

                _pathVariables = new PathVariables();

                // Reuses the definition shared with GetProjectDirectories; Project.xml is read
                // here only when none is cached.
                if (_currentProjectDefinition == null)
                {
                    _currentProjectDefinition = new ProjectDefinition(projectFolderPath);
                }

                // Only the PnId and Piping parts add variables, each mapped to its data cache
                // file; other parts are ignored.
                foreach (var projectPartsKVP in _currentProjectDefinition.ProjectParts)
                {
                    ProjectPartDefinition part = projectPartsKVP.Value;
                    if (part.PartName.Equals("PnId"))
                    {
                        _pathVariables.DefinePathVariable("SQLPID");
                        _pathVariables.SetVariableValue("SQLPID", part.DataCacheFile);
                    }

                    if (part.PartName.Equals("Piping"))
                    {
                        _pathVariables.DefinePathVariable("SQLP3D");
                        _pathVariables.SetVariableValue("SQLP3D", part.DataCacheFile);
                    }
                }

                // PP, AD and SC are defined as path variables, while PN, the project name, goes
                // through DefineVariable.
                _pathVariables.DefinePathVariable("PP");
                _pathVariables.SetVariableValue("PP", projectFolderPath);

                _pathVariables.DefinePathVariable("AD");
                _pathVariables.SetVariableValue("AD", pathAutodesk);

                _pathVariables.DefinePathVariable("SC");
                _pathVariables.SetVariableValue("SC", pathAutocadFolder);

                _pathVariables.DefineVariable("PN");
                _pathVariables.SetVariableValue("PN", projectName);

                return _pathVariables;
            }
            set
            {
                // Clearing the project definition as well makes the next rebuild re-read
                // Project.xml.
                _pathVariables = value;
                _currentProjectDefinition = null;
            }
        }

        /// <summary>
        /// Turns a full path into formula form: the first variable whose value occurs in the path,
        /// ignoring case, is replaced by its bracketed key, then the first environment key found in
        /// that result is replaced by %name%. Example: with PP = C:\Proj\ the path
        /// C:\Proj\Iso\a.dwg becomes [PP]\Iso\a.dwg, since the value is trimmed of trailing
        /// backslashes before replacing.
        /// </summary>
        public static string GetProjectDirectoryWithFormula(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            // Starts out equal to path, so a path with no match is returned as given.
            string formulaPath = "@#+_^".Replace("@#+_^", path);

            var variables = PathVariables?.GetVariables();
            if (variables != null)
            {
                foreach (var variable in variables)
                {
                    // Only the first hit is used, so when one variable value lies inside another,
                    // the enumeration order of the set decides which key appears.
                    if (!string.IsNullOrEmpty(variable.Value) && path.Contains(variable.Value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        String value = variable.Value.TrimEnd('\\');

                        // Regex.Escape lets backslashes and dots in the value match literally;
                        // every occurrence in the path is replaced, not just the first.
                        formulaPath = Regex.Replace(path, Regex.Escape(value), "[" + variable.Key + "]", RegexOptions.IgnoreCase);
                        break;
                    }
                }
            }

            // The environment pass works on the result of the variable pass and likewise stops
            // after the first key found; the out list is not used here.
            var environmentPathVariables = PathVariables?.GetEnvironmentPathVariables(out var environmentList);
            if (environmentPathVariables != null)
            {
                foreach (var environment in environmentPathVariables)
                {
                    if (!string.IsNullOrEmpty(environment.Key) && formulaPath.Contains(environment.Key, StringComparison.CurrentCultureIgnoreCase))
                    {
                        formulaPath = Regex.Replace(formulaPath, Regex.Escape(environment.Key), "%" + environment.Value + "%", RegexOptions.IgnoreCase);
                        break;
                    }
                }
            }

            return formulaPath;
        }

        /// <summary>
        /// Reverse of GetProjectDirectoryWithFormula: bracketed keys are expanded first and %name%
        /// keys after, so an environment key brought in by a variable value is expanded too.
        /// Example: [PP]\Iso with PP = C:\Proj\ gives C:\Proj\Iso.
        /// </summary>
        public static string GetProjectDirectoryFromFormula(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            string modifiedPath = "@#+_^".Replace("@#+_^", path);

            modifiedPath = ChangeVariableWithPath(modifiedPath, false);
            modifiedPath = ChangeVariableWithPath(modifiedPath, true);

            return modifiedPath;
        }

        /// <summary>
        /// Capture the text between [ and ], and between a pair of % signs, as the group named key.
        /// </summary>
        static Regex _abbreviationKeyCheck = new Regex(@"\[(?<key>[^]]*)\]");
        static Regex _environmentCheck = new Regex("%(?<key>[^%]*)%");

        /// <summary>
        /// Replaces each known key of one kind with its value trimmed of trailing backslashes;
        /// unknown and blank keys stay as they are. The variable set is fetched only once the first
        /// non-blank key is seen.
        /// </summary>
        private static string ChangeVariableWithPath(string formulaPath, bool useEnvironment)
        {

            Dictionary<string, string> variables = null;

            Match match;
            if (useEnvironment)
            {
                match = _environmentCheck.Match(formulaPath);
            }
            else
            {
                match = _abbreviationKeyCheck.Match(formulaPath);
            }

            // NextMatch walks the matches of the text as it was before any replacement, so
            // replacements do not shift the scan; a key seen a second time finds nothing left to
            // replace.
            while (match.Success)
            {
                string key = match.Groups["key"].Value;
                if (!string.IsNullOrWhiteSpace(key))
                {
                    if (variables == null)
                    {
                        if (useEnvironment)
                        {
                            variables = PathVariables?.GetEnvironmentVariables();
                        }
                        else
                        {
                            variables = PathVariables?.GetVariables();
                        }
                    }

                    bool isFindKey = false;

                    if (variables != null)
                    {
                        string value = null;
                        foreach (var variable in variables)
                        {
                            // Keys compare ignoring case, so [pp] finds PP; the first equal key is
                            // used.
                            if (variable.Key.Equals(key, StringComparison.CurrentCultureIgnoreCase))
                            {
                                value = variable.Value.TrimEnd('\\');
                                isFindKey = true;
                                break;
                            }
                        }

                        if (isFindKey)
                        {
                            string path = string.Empty;
                            if (useEnvironment)
                            {
                                path = "%" + key + "%";
                            }
                            else
                            {
                                path = "[" + key + "]";
                            }
                            // The whole bracketed or %-wrapped token is escaped to match
                            // literally, and every occurrence of it is replaced.
                            formulaPath = Regex.Replace(formulaPath, Regex.Escape(path), value, RegexOptions.IgnoreCase);
                        }
                    }
                }

                match = match.NextMatch();
            }

            return formulaPath;
        }

        /// <summary>
        /// Matches a drive letter with colon or a \\server\share prefix as group drive, then a
        /// backslash, any number of folders and a last name; the pattern is not anchored, so it may
        /// be found anywhere in the text.
        /// </summary>
        private static Regex _isValidLocalOrUNCPath = new Regex(@"(?<drive>\b[a-z]:|\\\\[a-z0-9 %._-]+\\[a-z0-9 $%._-]+)\\     # Drive
                                                                 (?<folder>(?:[^\\/:*?""<>|\r\n]+\\)*)                                    # Folder
                                                                 (?<file>[^\\/:*?""<>|\r\n]*)                                             # File or last Folder
                                                                 ", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Valid means the text matches the drive pattern, or is rooted at / on such a system, and
        /// after the drive part holds no invalid path character nor : / ? * or a double quote.
        /// Example: C:\Data\a.txt passes, C:\Data\a:b fails on its second colon and data\a.txt
        /// fails the pattern.
        /// </summary>
        public static bool IsValidPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            // On a system whose paths start at "/" (Mono on Linux), a path rooted there stands for
            // the drive; "/" is then its separator, not an invalid character.
            bool isUnixRooted = Path.DirectorySeparatorChar == '/' && path.StartsWith("/");
            if (!isUnixRooted && !_isValidLocalOrUNCPath.IsMatch(path))
            {
                return false;
            }

            // The drive part is skipped so its own colon, as in C:, is not counted; for a UNC path
            // the \\server\share prefix is skipped the same way.
            int driveLength = isUnixRooted ? 0 : _isValidLocalOrUNCPath.Match(path).Groups["drive"].Value.Length;
            string tmpChars = new string(Path.GetInvalidPathChars());
            tmpChars = tmpChars + (isUnixRooted ? ":?*" : ":/?*") + "\"";
            Regex regex = new Regex("[" + Regex.Escape(tmpChars) + "]");
            if (regex.IsMatch(path.Substring(driveLength, path.Length - driveLength)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the directory map for a category, built once per category and project folder and
        /// then served from cache. Keys are [Set by Iso-Styles] for the Isometric folder, [PP] for
        /// the project folder, [PN] for the project name and doc for the category's own folder.
        /// Returns null when no project is open or when building fails, the failure being logged.
        /// </summary>
        public static Dictionary<string, string> GetProjectDirectories(CategoryType categoryType)
        {
            Dictionary<string, string> pathDefinition = null;
            try
            {
                string projectFolderPath = PlantProject_.ProjectFolderPath;

                if (!string.IsNullOrEmpty(projectFolderPath))
                {
                    // Opening another project clears every cached map and the shared definition so
                    // nothing from the previous project is reused.
                    if (!projectFolderPath.Equals(_currentProjectFolderPath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Start fresh
                        _currentProjectFolderPath = projectFolderPath;
                        _pathDefinitions.Clear();
                        _currentProjectDefinition = null;
                    }

                    if (_currentProjectDefinition == null)
                    {                        
                        _currentProjectDefinition = new ProjectDefinition(projectFolderPath);
                    }

                    // Check for this PathDefinitions
                    if (_pathDefinitions.ContainsKey(categoryType))
                    {
                        pathDefinition = _pathDefinitions[categoryType];
                    }
                    else
                    {
                        if (_currentProjectDefinition == null)
                        {
                            _currentProjectDefinition = new ProjectDefinition(projectFolderPath);
                        }

                        String projectName = _currentProjectDefinition.ProjectName;

                        string pathIsometrics = Path.Combine(projectFolderPath, "Isometric");

                        String pathSpecSheets = _currentProjectDefinition.SpecSheets;

                        string dwgsFolder = null;
                        // Pid, P3d, Ortho and RelatedFiles read the drawing folder of the matching
                        // part; a part name absent from ProjectParts throws and ends in the catch
                        // below, giving null.
                        switch (categoryType)
                        {
                            case CategoryType.Pid:
                                {
                                    ProjectPartDefinition projectPart = _currentProjectDefinition.ProjectParts["PnId"];
                                    dwgsFolder = projectPart.ProjectDwgDirectory;
                                    break;
                                }

                            case CategoryType.P3d:
                                {
                                    ProjectPartDefinition projectPart = _currentProjectDefinition.ProjectParts["Piping"];
                                    dwgsFolder = projectPart.ProjectDwgDirectory;
                                    break;
                                }
                            case CategoryType.Ortho:
                                {
                                    ProjectPartDefinition projectPart = _currentProjectDefinition.ProjectParts["Ortho"];
                                    dwgsFolder = projectPart.ProjectDwgDirectory;
                                    break;
                                }
                            case CategoryType.RelatedFiles:
                                {
                                    ProjectPartDefinition projectPart = _currentProjectDefinition.ProjectParts["Misc"];
                                    dwgsFolder = projectPart.ProjectDwgDirectory;
                                    break;
                                }
                        }
                        // doc takes the spec sheet folder for Spec, the Isometric folder for Iso,
                        // the part drawing folder for the four cases above and null for any other
                        // category such as None.
                        pathDefinition = new Dictionary<string, string>
                        {
                            { "[Set by Iso-Styles]", pathIsometrics},
                            { "[PP]", projectFolderPath},
                            { "[PN]", projectName },
                            { "doc", (categoryType == CategoryType.Spec ? pathSpecSheets : (categoryType == CategoryType.Iso ? pathIsometrics : dwgsFolder)) }
                        };

                        _pathDefinitions[categoryType] = pathDefinition;
                    }
                }

                return pathDefinition;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex as Exception);
            }

            return null;
        }

        /// <summary>
        /// Expands the first bracketed key of the category map found in the formula, matched
        /// case-sensitively, and returns at once, so at most one key is expanded; doc is never used
        /// because its key has no bracket.
        /// </summary>
        public static string GetProjectDirectoriesFromFormula(string formulaPath, CategoryType categoryType = CategoryType.None)
        {
            var projectDirectories = GetProjectDirectories(categoryType);
            if (projectDirectories != null)
            {
                foreach (var projectDirectory in projectDirectories)
                {
                    if (projectDirectory.Key.StartsWith("[") && formulaPath.Contains(projectDirectory.Key))
                    {
                        string pp = projectDirectory.Key;

                        // When the formula holds [PP], the greedy group takes everything up to and
                        // including its last [PP], and that whole prefix is replaced by the
                        // matched key's value. Example: x\[PP]\Iso with key [PP] and folder
                        // C:\Proj gives C:\Proj\Iso. Without [PP] only the key itself is replaced.
                        var match = _directoriesFromFormula_PP.Match(formulaPath);
                        pp = match.Groups["PP"].Value;

                        return formulaPath.Replace(string.IsNullOrEmpty(pp) ? projectDirectory.Key : pp, projectDirectory.Value);
                    }
                }
            }

            return formulaPath;
        }

        static Regex _directoriesFromFormula_PP = new Regex(@"(?<PP>.*\[PP\]).*");

        /// <summary>
        /// Reverse of the above: the first bracketed entry whose full value occurs in the path,
        /// compared case-sensitively, is replaced by its key, so map order decides when several
        /// values occur. A null path or map returns the path unchanged.
        /// </summary>
        public static string GetProjectDirectoriesWithFormula(string fullPath, CategoryType categoryType = CategoryType.None)
        {
            var projectDirectories = GetProjectDirectories(categoryType);
            if (projectDirectories != null && fullPath != null)
            {
                foreach (var projectDirectory in projectDirectories)
                {
                    if (projectDirectory.Key.StartsWith("[") && fullPath.Contains(projectDirectory.Value))
                    {
                        return fullPath.Replace(projectDirectory.Value, projectDirectory.Key);
                    }
                }
            }

            return fullPath;
        }

        /// <summary>
        /// Expands the category's own path and collects the expanded paths of configured categories
        /// that are the same object as category and expand to the same text, ignoring case; the
        /// list is empty when category is not among them.
        /// </summary>
        public static List<string> GetCategoryDefinedPathes(FenroNor.PlantProjectConfig.Configs.CategoryConfig.Category category)
        {
            List<string> categoryArray = new List<string>();
            string subfolderPath = PathVariablesUtilities.GetProjectDirectoriesFromFormula(category.Path, category.CategoryType);

            foreach (var cat in SettingsManager.Instance.CategorySettings.Categories)
            {
                string templatePath = GetProjectDirectoriesFromFormula(cat.Path, cat.CategoryType);

                if (cat == category && cat.CategoryType == category.CategoryType &&
                    templatePath.Equals(subfolderPath, StringComparison.CurrentCultureIgnoreCase))
                {
                    categoryArray.Add(templatePath);
                }
            }

            return categoryArray;
        }

        /// <summary>
        /// When categoryPath equals defaultPath exactly, the source is valid with no sub-category
        /// paths or when it starts with any of them; otherwise it must start with categoryPath,
        /// e.g. C:\Proj\Dwg\a.dwg under C:\Proj\Dwg. Prefix tests ignore case, and any exception is
        /// logged and rethrown rather than turned into false.
        /// </summary>
        public static bool IsValidCategoryPath(string sourcePath, string categoryPath, string defaultPath, List<string> subCatPath = null)
        {
            bool validPath = false;
            try
            {
                if (categoryPath == defaultPath)
                {
                    if (subCatPath == null || subCatPath.Count == 0)
                    {
                        validPath = true;
                    }
                    else if (subCatPath.Count > 0)
                    {
                        foreach (string path in subCatPath)
                        {
                            if (sourcePath.StartsWith(path, StringComparison.CurrentCultureIgnoreCase))
                            {
                                validPath = true;
                                break;
                            }
                        }
                    }
                }
                else if (sourcePath.StartsWith(categoryPath, StringComparison.CurrentCultureIgnoreCase))
                {
                    validPath = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex as Exception);
                throw;
            }
            return validPath;
        }

        /// <summary>
        /// Computes both forms of value: fileNameInternal with keys expanded and fileName with keys
        /// put in. A change is reported when the form chosen by fromInternal differs from value,
        /// ignoring case, and is ORed into hasFilePathChanges so one flag can gather many calls. A
        /// null value gives two nulls and no change.
        /// </summary>
        public static bool SetFileNameFormats(this string value, bool fromInternal, out string fileName, out string fileNameInternal, ref bool hasFilePathChanges)
        {
            fileName = null;
            fileNameInternal = null;
            bool isChanged = false;
            if (value != null)
            {
                fileNameInternal = GetProjectDirectoryFromFormula(value);
                fileName = GetProjectDirectoryWithFormula(value);

                if (fromInternal)
                {
                    if (!fileNameInternal.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        isChanged = true;
                    }
                }
                else
                {
                    if (!fileName.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        isChanged = true;
                    }
                }
            }
            hasFilePathChanges |= isChanged;
            return isChanged;
        }

        /// <summary>
        /// Returns the expanded form when fromInternal is set, else the formula form, updating
        /// hasFilePathChanges the same way; null stays null.
        /// </summary>
        public static string GetFileNameFormats(this string value, bool fromInternal, ref bool hasFilePathChanges)
        {
            string formats = null;
            if (value != null)
            {
                SetFileNameFormats(value, fromInternal, out string fileName, out string fileNameInternal, ref hasFilePathChanges);

                if (fromInternal)
                {
                    formats = fileNameInternal;
                }
                else
                {
                    formats = fileName;
                }
            }
            return formats;
        }
    }
}

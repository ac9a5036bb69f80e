/*
 * Turns report output templates such as "[PP]\Reports\[PN]_[D:YYYY-MM]" into a concrete folder and
 * file name, and expands the same bracketed variables for UI display. Callers first store values
 * with SetVariable. The public ResolvePath then expands %NAME% tokens, strips empty optional
 * variables together with their delimiters, and splits the template into a folder part and a file
 * name. ResolveFolderPath and ResolveFileName resolve these one bracket at a time through
 * GetVariableValue, which draws on the dictionary, the clock, the registry or the project path
 * formulas. A [C] counter is raised until the folder or file it names does not exist on disk, and
 * ToFormulaPath converts an absolute path back into formula form.
 */
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils
{
    /// <summary>
    /// Class for resolving path strings with variables.
    /// </summary>
    public class PathVariables
    {
        /// <summary>
        /// Taken from the shared project utilities in the constructor. It is only tested for null:
        /// when null, GetVariableValue skips the project-formula lookup for names missing from the
        /// dictionary and throws instead.
        /// </summary>
        private FenroNor.PlantToolsCommon.PathVariables _pathVariables;

        /// <summary>
        /// Used only by GetDownloadsFolder. A zero return means success, and the string it returns
        /// is owned by the caller, who must release it with CoTaskMemFree.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr ppszPath);

        /// <summary>
        /// Initializes a new instance of the <see cref="PathVariables"/> class.
        /// </summary>
        public PathVariables()
        {
            // Each instance starts with an empty variable dictionary; only this reference is
            // shared with other code.
            _pathVariables = FenroNor.PlantProjectConfig.Utilities.PathVariablesUtilities.PathVariables;
        }

        /// <summary>
        /// Values set by callers, keyed by variable kind. A null value is meaningful: for REV1 and
        /// REV2 it makes ProcessNullRevisionVariables remove the variable and its delimiter from
        /// the template.
        /// </summary>
        private readonly Dictionary<Variables, string> _variables = new Dictionary<Variables, string>();

        /// <summary>
        /// Inserts or overwrites, so setting the same variable twice keeps the last value; null is
        /// stored as given.
        /// </summary>
        public void SetVariable(Variables variable, string value)
        {
            if (_variables.ContainsKey(variable))
            {
                _variables[variable] = value;
            }
            else
            {
                _variables.Add(variable, value);
            }
        }

        /// <summary>
        /// Replaces resolvable report variables with their current values for UI display.
        /// Example: "[PN]-[D].xls" -> "Demo_Project-20240101.xls".
        /// </summary>
        /// <param name="path">The path or title template to resolve for display.</param>
        /// <returns>The display value with resolvable report variables expanded.</returns>
        public string ResolveKnownVariablesForDisplay(string path)
        {
            // A null or empty template comes back unchanged rather than as an empty string.
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            // Expansion runs before the scan, so any bracket text that comes from an environment
            // value is scanned as well.
            path = ExpandWindowsPathVariables(path);

            StringBuilder resolved = new StringBuilder();

            int index = 0;
            // Copies plain characters one by one and handles each "[...]" group as a unit. For
            // example, "[PN]-[X].xls" becomes "<project name>-[X].xls", because X is not a known
            // name and is kept literally.
            while (index < path.Length)
            {
                if (path[index] != '[')
                {
                    resolved.Append(path[index]);
                    index++;
                    continue;
                }

                // Searching from index + 1 gives either -1 or a position after the '['. The check
                // therefore catches only a missing ']', and in that case the lone '[' and
                // everything after it are copied unchanged.
                int closingBracket = path.IndexOf(']', index + 1);
                if (closingBracket <= index)
                {
                    resolved.Append(path[index]);
                    index++;
                    continue;
                }

                // An empty pair "[]" yields an empty token, which no variable name matches, so it
                // is kept literally.
                string token = path.Substring(index + 1, closingBracket - index - 1);
                // Only the date, time, project name, project path, Desktop Connector folder and
                // report configuration name can resolve here. Counters, drawing and revision
                // variables are left in brackets for display.
                if (TryResolveKnownVariable(token, out string value))
                {
                    resolved.Append(value);
                }
                else
                {
                    // Copies the whole group, brackets included, so the display string shows
                    // exactly what the user typed.
                    resolved.Append(path.Substring(index, closingBracket - index + 1));
                }

                // Scanning continues after the ']'. A '[' inside the group, as in "[A[PN]", is
                // treated as part of the token "A[PN", which does not resolve.
                index = closingBracket + 1;
            }

            return resolved.ToString();
        }

        /// <summary>
        /// Returns false instead of throwing, so the display path never fails. SyntaxException from
        /// an unknown name or a bad date or time format is caught, and unhandled variable kinds
        /// fall through to false.
        /// </summary>
        private bool TryResolveKnownVariable(string token, out string value)
        {
            value = null;

            try
            {
                Variables variable = GetVariableFromUserName(token);
                switch (variable)
                {
                    case Variables.Date:
                        // Tokens such as "D:YY-MM" keep their format because the full token is
                        // passed on.
                        value = GetDate(token);
                        return true;
                    case Variables.Time:
                        value = GetTime(token);
                        return true;
                    case Variables.ProjectName:
                        // The project name always comes from the project formula here, not from
                        // the dictionary that GetVariableValue consults.
                        value = FenroNor.PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryFromFormula("[PN]");
                        // If the formula helper returns its input "[PN]" unchanged or returns
                        // empty, the name counts as unresolved, and the literal bracket text stays
                        // in the display string.
                        return !string.IsNullOrEmpty(value) && !value.Equals("[PN]");
                    case Variables.ProjectPath:
                        value = FenroNor.PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryFromFormula("[PP]");
                        return !string.IsNullOrEmpty(value) && !value.Equals("[PP]");
                    case Variables.DesktopConnector:
                        value = GetDesktopConnectorFolder();
                        return !string.IsNullOrEmpty(value);
                    case Variables.ReportConfigurationName:
                        // The report configuration name has no other source, so it shows only
                        // after SetVariable has stored a non-empty value.
                        if (_variables.ContainsKey(Variables.ReportConfigurationName))
                        {
                            value = _variables[Variables.ReportConfigurationName];
                            return !string.IsNullOrEmpty(value);
                        }
                        return false;
                }
            }
            catch (SyntaxException)
            {
                return false;
            }

            // Reached for recognised variables that have no display value, such as [C], [DWG] or
            // [REV1].
            return false;
        }

        /// <summary>
        /// Constructs a file system object path for a file whose name contains variables.
        /// </summary>
        /// <param name="path">a string containing a path and a file name with variables</param>
        /// <example>
        /// In the following example path is a variable called "Path".
        /// Path == @"C:\myproject\drawings\Cutting_sheet_R[REV1]_[REV2].pdf"
        /// The method is invoked as:
        /// string[] filePath = ResolveFileNameVariable(path);
        /// The returned string array will contain two elements:
        /// 0 = @"C:\myproject\drawings
        /// 1 = Cutting_sheet_r1_c.pdf
        /// See additional syntax in the external specification.
        /// </example>
        /// <returns>a string array with two elements containing the path and the file name.</returns>
        public string[] ResolvePath(string path, string extension)
        {
            // no file paths with slash anymore -> replace "/" with "\" 
            path = path.Replace('/', '\\');

            // Expansion happens before the split, so a backslash inside an expanded folder such as
            // %DESKTOP% becomes part of the folder portion.
            path = ExpandWindowsPathVariables(path);
            // Removal must run on the raw template, while the delimiter next to the variable is
            // still present. It also runs before the split, so a removed [FOLDER] or [DWG] never
            // reaches the resolvers.
            path = ProcessNullRevisionVariables(path);

            string fileNamePath = null;
            string filePath = null;

            string[] paths;
            // The last backslash-separated segment is the file name, and everything before it,
            // trailing backslash included, is the folder. For example, "[PP]\Reports\[PN].pdf"
            // gives the folder "[PP]\Reports\" and the name "[PN].pdf".
            if (path.Contains("\\"))
            {
                string[] tokens = path.Split('\\');

                if (tokens != null && tokens.Length > 1)
                {
                    // A template that ends in a backslash has an empty last segment and is
                    // rejected as having no file name.
                    fileNamePath = tokens[tokens.Length - 1];

                    if (!string.IsNullOrEmpty(fileNamePath))
                    {
                        filePath = path.Substring(0, path.Length - fileNamePath.Length);
                    }
                    else
                    {
                        throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax6);
                    }
                }
            }
            else if (path.StartsWith("[PP]") || path.StartsWith("[DP]") || path.StartsWith("[DC]"))
            {
                filePath = path.Substring(0, 4);
                fileNamePath = path.Substring(4);

                if (string.IsNullOrEmpty(fileNamePath))
                {
                    throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax6);
                }
            }

            // A bare name such as "report.pdf" has no folder and lands here, because it has
            // neither a separator nor a leading path variable.
            if (string.IsNullOrEmpty(fileNamePath) || string.IsNullOrEmpty(filePath))
            {
                throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax1);
            }

            paths = ResolvePath(filePath, fileNamePath, extension);

            // The file name can resolve to empty when every component is blank or "-", and the
            // cleanup then clears the list.
            if (string.IsNullOrEmpty(paths[0]) || string.IsNullOrEmpty(paths[1]))
            {
                throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax1);
            }

            return paths;
        }

        /// <summary>
        /// Resolves the folderPath's folders and fileNames variables.
        /// </summary>
        /// <param name="folderPath">The folderPath may contain the following variables:
        ///  @"[pp]\demo_project_a\drawings\dg_[PN]"  (resolves to @"[pp]\demo_project_a\drawings\dg_15"
        /// </param>
        /// <returns>
        /// An array of with two elements.
        /// The first element contains the folder path (i.e. @"[pp]\demo_project_a\drawings\dg_15").
        /// The second element contains the file name (i.e. Cutting_sheet_R0_B).
        /// </returns>
        private string[] ResolvePath(string folderPath, string fileName, string extension)
        {
            // Element 0 receives the resolved folder and element 1 the resolved file name.
            string[] paths = new string[2];

            if (string.IsNullOrEmpty(folderPath))
            {
                throw new System.ArgumentException(PlantToolsResources.Msg_InvalidArgument, "folderPath");
            }
            if (string.IsNullOrEmpty(fileName))
            {
                throw new System.ArgumentException(PlantToolsResources.Msg_InvalidArgument, "fileName");
            }

            // first resolve the folder path
            paths[0] = ResolveFolderPath(folderPath);

            // the path may not contain unsupported characters
            foreach (char c in new char[] { '*', '?', '\"', '<', '>', '|' })
            {
                // A single-character string is built because the check uses substring search.
                string tmp = "";
                tmp += c;
                if (paths[0].Contains(tmp))
                {
                    throw new SyntaxException(String.Format(PlantToolsResources.Msg_InvalidCharacters, c));
                }
            }

            // then resolve the file name
            paths[1] = ResolveFileName(fileName, paths[0], extension);

            // the filename may not contain unsupported characters
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                string tmp = "";
                tmp += c;
                if (paths[1].Contains(tmp))
                {
                    throw new SyntaxException(String.Format(PlantToolsResources.Msg_InvalidCharacters, c));
                }
            }

            return paths;
        }

        /// <summary>
        /// Resolves file name inclusive path variables.
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="filePath">file path</param>
        /// <param name="extension">file extension (with its leading .) like ".pdf" or ".xml"</param>
        /// <returns></returns>
        private string ResolveFileName(string fileName, string filePath, string extension)
        {
            // The name is cut into literal pieces and variable values, which are joined again at
            // the end. The outer loop repeats the whole pass with a higher counter while the
            // resulting file already exists.
            char[] startChar = { '[' };
            char[] endChar = { ']' };

            // The resolved file name
            List<String> resolvedFilename = new List<string>();

            string remainingFileName = fileName;
            bool counters = false;
            // The counter starts at 1 and is shared by every [C] in the name, so all of them take
            // the same value in one pass.
            int currentCounter = 1;

            while (true)
            {
                if (remainingFileName.Contains("["))
                {
                    bool tokensConsumed = false;

                    do
                    {
                        // SplitString drops empty pieces. A name that begins with '[' therefore
                        // yields one piece, the text after the '['. A name like "x[PN]" yields "x"
                        // and "PN]", and the literal "x" is kept.
                        string[] tokens = SplitString(remainingFileName, startChar, 2);

                        if (tokens == null || tokens.Length == 0)
                        {
                            // no more tokens, we're done
                            tokensConsumed = true;
                            break;
                        }

                        remainingFileName = tokens[0];

                        if (tokens.Length == 2)
                        {
                            resolvedFilename.Add(tokens[0]);
                            remainingFileName = tokens[1];
                        }

                        // check for syntax error is a variable is immediately
                        // preceded by the end character (e.g. ]variable[directory1]
                        if (remainingFileName[0] == ']')
                        {
                            throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax1);
                        }

                        // The text before the first ']' is the variable name. If no ']' follows,
                        // the rest of the name is taken as the variable name, and the pass ends
                        // after it.
                        tokens = SplitString(remainingFileName, endChar, 2);

                        if (tokens == null)
                        {
                            throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax1);
                        }

                        // get variable name
                        string variableName = tokens[0];

                        // variable name is not allowed to be a path variables
                        if (IsPathVariable(variableName))
                        {
                            throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax1);
                        }

                        string variableValue = GetVariableValue(variableName, currentCounter);

                        // Revision is omitted if not available
                        if (GetVariableFromUserName(variableName) == Variables.RevisionType1 || GetVariableFromUserName(variableName) == Variables.RevisionType2)
                        {
                            if (!string.IsNullOrEmpty(variableValue))
                            {
                                resolvedFilename.Add(variableValue);
                            }
                        }
                        else
                        {
                            resolvedFilename.Add(variableValue);
                        }

                        if (IsCounterVariable(variableName))
                        {
                            counters = true;
                        }

                        // A single piece means nothing follows the ']', so no literal tail is left
                        // to add.
                        if (tokens.Length != 2)
                        {
                            tokensConsumed = true;
                            break;
                        }

                        // The text after ']' becomes the new input, and the loop goes on while it
                        // still holds a '['.
                        remainingFileName = tokens[1];
                    } while (remainingFileName.Contains("["));

                    // no more variables just add the remaining portion of the path
                    if (!tokensConsumed)
                    {
                        resolvedFilename.Add(remainingFileName);
                    }
                }
                else
                {
                    resolvedFilename.Add(remainingFileName);
                }

                // cleanup ending 
                resolvedFilename = CleanupFileNameComponents(resolvedFilename);
                string fullPath = ConcatenateStrings(resolvedFilename);

                // The extension is used only for this check and is not part of the returned name.
                // For example, with "Sheet_[C]" and the files Sheet_1.pdf and Sheet_2.pdf present,
                // the name resolves to "Sheet_3".
                if (counters &&
                    File.Exists(filePath + "\\" + fullPath + extension))
                {
                    resolvedFilename.Clear();
                    // A retry rebuilds the name from the original template, because the earlier
                    // pass consumed remainingFileName.
                    remainingFileName = fileName;
                    currentCounter++;
                }
                else
                {
                    break;
                }
            }

            return ConcatenateStrings(resolvedFilename);
        }

        /// <summary>
        /// Removes trailing separator at the end of the file name start from the end.
        /// </summary>
        /// <remarks>As it is not allowed to place both variables in the same folder an
        /// empty entry at the end indicating that the last variable has been removed. This 
        /// can only happen at the last field since path variables are placed before the file name.</remarks>
        private static List<string> CleanupFileNameComponents(List<string> components)
        {
            // Works back from the end and stops at the first piece that, once trimmed, is neither
            // empty nor "-". For example, ["Sheet", "-", ""] becomes ["Sheet"], while "-" or "_"
            // in the middle are kept.
            for (int i = components.Count - 1; i >= 0; i--)
            {
                string component = components[i].Trim();
                if (!string.IsNullOrEmpty(component) && component != "-")
                {
                    components.RemoveRange(i + 1, components.Count - (i + 1));
                    break;
                }

                // When every piece is blank or "-", the list is emptied and the name resolves to
                // an empty string.
                if (i == 0)
                {
                    components.Clear();
                }
            }

            return components;
        }

        /// <summary>
        /// Resolves the folder path.
        /// </summary>
        /// <param name="folderPath">can be relative to path variables (e.g. [PN]/drawings) or absolute
        /// (e.g. C:/drawings))</param>
        /// <returns></returns>
        private string ResolveFolderPath(string folderPath)
        {
            // Set across all folder components, so the template may contain at most one path
            // variable in total.
            bool pathVariableFound = false;
            int currentCounter = 1;

            // Relative paths, and rooted paths that begin with a separator (including UNC paths
            // such as "\\server"), must start with [PP], [DP] or [DC]. Drive paths like "C:\out"
            // may omit them.
            if (!Path.IsPathRooted(folderPath) ||
                folderPath.StartsWith("\\") ||
                folderPath.StartsWith("/"))
            {
                // if path does not start with path variable
                // throw syntax error
                if (!StartsWithPathVariable(folderPath))
                {
                    throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax2);
                }
            }

            // normalize the separators to '/'
            folderPath = folderPath.Replace('\\', '/');

            // Empty entries are removed, so doubled or trailing separators have no effect.
            // "C:\out\" splits into "C:" and "out".
            string[] pathStrings = folderPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            char[] startChar = { '[' };
            char[] endChar = { ']' };

            // The resolved path
            List<string> resolvedpath = new List<string>();

            foreach (string aPath in pathStrings)
            {
                bool pathVariableFoundInner = false;
                if (string.IsNullOrEmpty(aPath))
                {
                    continue;
                }

                // The counter restarts at 1 in each folder component, so [C] in different folders
                // counts on its own.
                currentCounter = 1;
                if (aPath.Contains("["))
                {
                    // remove variable name syntax ("[" and "]") from folder name
                    List<String> resolvedFoldername = new List<string>();

                    // A path component that contains at least one variable
                    string remainingFolderName = aPath;
                    string foldername = "";

                    // If a path is resolved that contains counters (i.e. [C0000] variables)
                    // the resolve process must be repeated until a folder does not exist.
                    while (true)
                    {
                        bool countersUsed = false;
                        bool tokensConsumed = false;

                        do
                        {
                            // This follows the same splitting pattern as ResolveFileName, except
                            // that a '[' without a following ']' is rejected here with its own
                            // syntax error.
                            string[] tokens = SplitString(remainingFolderName, startChar, 2);

                            if (tokens == null || tokens.Length == 0)
                            {
                                // no more tokens, we're done
                                tokensConsumed = true;
                                break;
                            }

                            string resolvedComponent = tokens[0];

                            if (tokens.Length == 2)
                            {
                                resolvedFoldername.Add(tokens[0]);
                                resolvedComponent = tokens[1];
                            }

                            if (!resolvedComponent.Contains("]"))
                            {
                                throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax3);
                            }

                            tokens = SplitString(resolvedComponent, endChar, 2);

                            if (tokens == null || tokens.Length == 0)
                            {
                                throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax1);
                            }

                            // get variable name
                            string variableName = tokens[0];

                            // first path variables
                            if (IsPathVariable(variableName))
                            {
                                if (pathVariableFound)
                                {
                                    throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax7);
                                }

                                // path variable must be at the beginning
                                pathVariableFound = true;
                                pathVariableFoundInner = true;

                                // The path variable must open the whole folder path, for example
                                // "[PP]/Reports". "Reports/[PP]" fails even though [PP] opens its
                                // own component.
                                if (!folderPath.StartsWith("[" + variableName + "]"))
                                {
                                    throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax8);
                                }
                            }

                            // Path variables such as [PP] usually resolve through the project
                            // formula fallback in GetVariableValue, unless the dictionary holds a
                            // value for them.
                            string variableValue = GetVariableValue(variableName, currentCounter);

                            // Counters variables are resolved multiple times if necessary and required
                            // to increment the counters
                            if (IsCounterVariable(variableName))
                            {
                                countersUsed = true;
                            }

                            resolvedFoldername.Add(variableValue);

                            // One piece means the component ends with this ']'.
                            if (tokens.Length == 1)
                            {
                                tokensConsumed = true;
                                break;
                            }

                            remainingFolderName = tokens[1];
                        } while (remainingFolderName.Contains("["));

                        // Remaining text without variables
                        if (!tokensConsumed)
                        {
                            resolvedFoldername.Add(remainingFolderName);
                        }

                        // Text glued directly to a path variable is treated as a subfolder. For
                        // example, the component "[PP]Reports" gives ["C:\Proj", "Reports"], which
                        // is combined to "C:\Proj\Reports" instead of "C:\ProjReports".
                        if (pathVariableFoundInner && resolvedFoldername.Count > 1)
                        {
                            string combinedPath = Path.Combine(resolvedFoldername[0], resolvedFoldername[1]);
                            resolvedFoldername.RemoveAt(0);
                            resolvedFoldername.RemoveAt(0);

                            resolvedFoldername.Add(combinedPath);
                        }

                        // concatenate resolved strings
                        foldername = ConcatenateStrings(resolvedFoldername);

                        // The component is tested under the parent folders resolved so far. For
                        // example, with "Run_[C]" and Run_1 already present, the next pass tries
                        // Run_2.
                        if (countersUsed &&
                            Directory.Exists(Path.Combine(AssemblePathFromComponents(resolvedpath), foldername)))
                        {
                            resolvedFoldername.Clear();
                            // The retry starts again from the original component text, because
                            // remainingFolderName was consumed.
                            remainingFolderName = aPath;
                            currentCounter++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    resolvedpath.Add(foldername);
                }
                else
                {
                    resolvedpath.Add(aPath);
                }
            }

            // The components are joined with separators into the final folder path.
            return AssemblePathFromComponents(resolvedpath);
        }

        /// <summary>
        /// Throws SyntaxException for unknown names, just as GetVariableFromUserName does.
        /// </summary>
        private static bool IsCounterVariable(string variableName)
        {
            return GetVariableFromUserName(variableName) == Variables.Counter;
        }

        /// <summary>
        /// These three kinds are path variables. They are allowed only at the start of the folder
        /// part and are rejected in the file name.
        /// </summary>
        private static bool IsPathVariable(string variableName)
        {
            return GetVariableFromUserName(variableName) == Variables.DrawingPath
                || GetVariableFromUserName(variableName) == Variables.ProjectPath
                || GetVariableFromUserName(variableName) == Variables.DesktopConnector;
        }

        /// <summary>
        /// Reads the local clock on each call. Month and day are padded to two digits, so they
        /// match "MM" and "dd".
        /// </summary>
        private static string GetDate(string variableName)
        {
            DateTime currentTime = DateTime.Now;

            string month = currentTime.Month.ToString();
            if (month.Length == 1)
            {
                month = "0" + month;
            }
            string day = currentTime.Day.ToString();
            if (day.Length == 1)
            {
                day = "0" + day;
            }
            string year = currentTime.Year.ToString();

            // without ":" the default format "yyyyMMdd" is used
            if (variableName.Contains(":"))
            {
                string[] tokens = variableName.Split(':');
                if (tokens == null || tokens.Length != 2 || tokens[1].Length == 0)
                {
                    throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax9);
                }
                string format = tokens[1];
                string dateString = "";
                int yearStringLength = 0;

                // replace "YYYY" or "YY" with year; "MM" with month, "DD" with day
                for (int i = 0; i < format.Length; i++)
                {
                    // Only the upper-case letters M, D and Y are codes, and any other character,
                    // lower-case letters included, is copied unchanged. A lone "M" or "D" throws,
                    // and so does any run of "Y" other than 2 or 4. "D:YY-MM" gives the last two
                    // year digits, a dash and the padded month.
                    char formatCharacter = format[i];
                    switch (formatCharacter)
                    {
                        case 'M':
                            if (i == format.Length - 1 || format[i + 1] != 'M')
                            {
                                throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax9);
                            }
                            else
                            {
                                dateString += month;
                                i++;
                            }
                            break;
                        case 'D':
                            if (i == format.Length - 1 || format[i + 1] != 'D')
                            {
                                throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax9);
                            }
                            else
                            {
                                dateString += day;
                                i++;
                            }
                            break;
                        case 'Y':
                            yearStringLength = 1;
                            for (int j = i + 1; j < format.Length; j++)
                            {
                                if (format[j] == 'Y')
                                {
                                    yearStringLength++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            if (yearStringLength == 4)
                            {
                                dateString += year;
                            }
                            else if (yearStringLength == 2)
                            {
                                // Two Y characters keep the last two digits of the four-digit year
                                // string.
                                dateString += year.Substring(2, 2);
                            }
                            else
                            {
                                throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax9);
                            }

                            // increment flow control
                            i += yearStringLength - 1;
                            break;

                        default: dateString += format[i];
                            break;
                    }
                }
                return dateString;
            }

            // default is yyyyMMdd
            return currentTime.Year.ToString() + month + day;
        }

        /// <summary>
        /// Works like GetDate with H, M and S codes. Here MM means minutes, not months, and the
        /// hour is on the 24-hour clock (0 to 23), padded to two digits.
        /// </summary>
        private static string GetTime(string variableName)
        {
            DateTime currentTime = DateTime.Now;

            string hour = currentTime.Hour.ToString();
            if (hour.Length == 1)
            {
                hour = "0" + hour;
            }
            string minute = currentTime.Minute.ToString();
            if (minute.Length == 1)
            {
                minute = "0" + minute;
            }
            string second = currentTime.Second.ToString();
            if (second.Length == 1)
            {
                second = "0" + second;
            }

            // without ":" the default format "HHmmss" is used
            if (variableName.Contains(":"))
            {
                // An empty format after "T:", or a second colon, raises the time-format syntax
                // error.
                string[] tokens = variableName.Split(':');
                if (tokens == null || tokens.Length != 2 || tokens[1].Length == 0)
                {
                    throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax10);
                }
                string format = tokens[1];
                string dateString = "";

                // replace "HH" with hour; "MM" with minute, "SS" with second
                for (int i = 0; i < format.Length; i++)
                {
                    char formatCharacter = format[i];
                    switch (formatCharacter)
                    {
                        case 'H':
                            if (i == format.Length - 1 || format[i + 1] != 'H')
                            {
                                throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax10);
                            }
                            else
                            {
                                dateString += hour;
                                i++;
                            }
                            break;
                        case 'M':
                            if (i == format.Length - 1 || format[i + 1] != 'M')
                            {
                                throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax10);
                            }
                            else
                            {
                                dateString += minute;
                                i++;
                            }
                            break;
                        case 'S':
                            if (i == format.Length - 1 || format[i + 1] != 'S')
                            {
                                throw new SyntaxException(PlantToolsResources.Msg_InvalidSyntax10);
                            }
                            else
                            {
                                dateString += second;
                                i++;
                            }
                            break;
                        default: dateString += format[i];
                            break;
                    }
                }
                return dateString;
            }

            // default is HHmmss
            return hour + minute + second;
        }

        /// <summary>
        /// Gets the value for the variable.
        /// </summary>
        /// <param name="variableName">name of the variable</param>
        /// <param name="currentCounter">Value of the counter. This value is only used if variableName is "C"</param> 
        /// <returns>the variable value with the specified name</returns>
        private string GetVariableValue(string variableName, int currentCounter)
        {
            // Date, time, counter, Desktop Connector and folder values are computed directly. All
            // other names are read from the dictionary or, if missing there, from the project path
            // formulas. Unknown names have already thrown in GetVariableFromUserName.
            Variables variable = GetVariableFromUserName(variableName);

            switch (variable)
            {
                case Variables.Date:
                    return GetDate(variableName);

                case Variables.Time:
                    return GetTime(variableName);

                case Variables.Counter:
                    return currentCounter.ToString();

                case Variables.DesktopConnector:
                    return GetDesktopConnectorFolder();

                case Variables.Folder:
                    // A missing or null folder value resolves to an empty string instead of an
                    // error.
                    return _variables.ContainsKey(Variables.Folder) ? (_variables[Variables.Folder] ?? string.Empty) : string.Empty;
            }

            bool variablesKnown = true;

            if (!_variables.ContainsKey(variable))
            {
                // direct callers like ResolveFolderPath may provide unwrapped path-variable names.
                variablesKnown = false;

                if (_pathVariables != null)
                {
                    string pathVariable = null;
                    // The brackets are added only when the name neither starts with '[' nor ends
                    // with ']', so "PP" is looked up as "[PP]".
                    if (!variableName.StartsWith("[") && !variableName.EndsWith("]"))
                    {
                        pathVariable = FenroNor.PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryFromFormula("["+variableName+"]");
                    }
                    else
                    {
                        pathVariable = FenroNor.PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryFromFormula(variableName);
                    }
                        

                    // A lookup counts only when the helper returns something that is not blank and
                    // differs from both the bare and the bracketed name. For example, "C:\Proj"
                    // for "PP" is accepted, while an echoed "[PP]" is not.
                    variablesKnown = !string.IsNullOrWhiteSpace(pathVariable) && !variableName.Equals(pathVariable) && !("[" + variableName + "]").Equals(pathVariable);

                    if (variablesKnown)
                    {
                        return pathVariable;
                    }
                }
            }

            if (!variablesKnown)
            {
                // error
                throw new SyntaxException(String.Format(PlantToolsResources.Msg_InvalidSyntax4, variableName));
            }

            // A dictionary value is returned as stored, and that includes null.
            return _variables[variable];
        }

        /// <summary>
        /// The count of 2 splits only at the first separator. Because empty pieces are dropped,
        /// "[ab" and "ab[" both give {"ab"}, and callers tell the cases apart only by the number of
        /// pieces.
        /// </summary>
        private static string[] SplitString(string originalString, char[] separator, int count)
        {
            // originalString "emptystart[PN][PDATE:MM-yyyy]empty[PP]end"
            //
            // PN and PDATE:MM-yyyy are requested. split resulting in:
            // string[0] = "emptystart"
            //           = "" (consumed token)
            // string[1] = "[PN]"
            //           = "" (consumed token)
            // string[2] = "[PDATE:MM-yyyy]empty[PP]end"

            string[] tokens = originalString.Split(separator, count);

            if (tokens == null || tokens.Length == 0)
            {
                return null;
            }

            int emptyCounter = 0;

            foreach (string token in tokens)
            {
                if (string.IsNullOrEmpty(token))
                {
                    emptyCounter++;
                }
            }

            // return null if only empty elements are available
            if (emptyCounter == tokens.Length)
            {
                // Input that holds only separators, such as "[", yields null, which callers treat
                // either as done or as a syntax error.
                return null;
            }

            if (emptyCounter == 0)
            {
                return tokens;
            }

            string[] result = new string[tokens.Length - emptyCounter];

            int ix = 0;

            foreach (string token in tokens)
            {
                if (!string.IsNullOrEmpty(token))
                {
                    result[ix] = token;
                    ix++;
                }
            }
            return result;
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive, so "[pp]" is not recognised.
        /// </summary>
        private static bool StartsWithPathVariable(string value)
        {
            return value.StartsWith("[PP]") || value.StartsWith("[DP]") || value.StartsWith("[DC]");
        }

        /// <summary>
        /// Names must match exactly and in upper case. "T" and "D" may carry a format after a
        /// colon. "D:" maps to the date but then fails in GetDate, and any other name throws a
        /// syntax error that includes the name.
        /// </summary>
        private static Variables GetVariableFromUserName(string variableUserName)
        {
            if (variableUserName == ("PN"))
            {
                return Variables.ProjectName;
            }
            if (variableUserName == ("PNO"))
            {
                return Variables.ProjectNumber;
            }
            if (variableUserName == ("DWG"))
            {
                return Variables.DrawingName;
            }
            if (variableUserName == ("DT"))
            {
                return Variables.DrawingTitle;
            }
            if (variableUserName == ("C"))
            {
                return Variables.Counter;
            }
            if (variableUserName == ("RCF"))
            {
                return Variables.ReportConfigurationName;
            }
            if (variableUserName == ("PID"))
            {
                return Variables.ObjectPID;
            }
            if (variableUserName == ("FOLDER"))
            {
                return Variables.Folder;
            }
            if (variableUserName == ("REV1"))
            {
                return Variables.RevisionNumber1;
            }
            if (variableUserName == ("REV2"))
            {
                return Variables.RevisionNumber2;
            }
            if (variableUserName == ("REVTYPE1"))
            {
                return Variables.RevisionType1;
            }
            if (variableUserName == ("REVTYPE2"))
            {
                return Variables.RevisionType2;
            }
            if (variableUserName == ("DP"))
            {
                return Variables.DrawingPath;
            }
            if (variableUserName == ("PP"))
            {
                return Variables.ProjectPath;
            }
            if (variableUserName == ("DC"))
            {
                return Variables.DesktopConnector;
            }
            if (variableUserName == ("T"))
            {
                return Variables.Time;
            }
            if (variableUserName.StartsWith("T:"))
            {
                return Variables.Time;
            }
            if (variableUserName == ("D"))
            {
                return Variables.Date;
            }
            if (variableUserName.StartsWith("D:"))
            {
                return Variables.Date;
            }

            throw new SyntaxException(String.Format(PlantToolsResources.Msg_InvalidSyntax5, variableUserName));
        }

        /// <summary>
        /// A separator is added after the first component because Path.Combine("C:", "out") would
        /// produce the drive-relative "C:out". The list must hold at least one component.
        /// </summary>
        private static string AssemblePathFromComponents(List<string> components)
        {
            string fullPath = components[0];
            fullPath += "\\";
            for (int i = 1; i < components.Count; i++)
            {
                fullPath = Path.Combine(fullPath, components[i]);
            }
            return fullPath;
        }

        /// <summary>
        /// The pieces are joined with no separator. A null piece adds nothing, since appending null
        /// to a string appends nothing.
        /// </summary>
        private static string ConcatenateStrings(List<String> strings)
        {
            string resolvedString = string.Empty;
            foreach (string aPath in strings)
            {
                resolvedString += aPath;
            }
            return resolvedString;
        }

        /// <summary>
        /// Removes REV1, REV2, FOLDER, DWG, DT if the corresponding variables are null.
        /// </summary>
        /// <remarks>
        /// When resolving REV1, REV2, FOLDER, DWG, DT both the variable and the previous or next delimiter must be removed, 
        /// e.g. F1.2-B.pdf:
        /// - becomes F1.2-.pdf if REV2 is null and REV1 is not
        /// - becomes F1.2.pdf if REV1 and REV2 are null 
        /// </remarks>
        /// <param name="path">The partially resolved path of a DWG or PDF report file.</param>
        /// <returns>The path with REV1, REV2, FOLDER, DWG and/or DT removed if the corresponding variable is null.</returns>
        private string ProcessNullRevisionVariables(string path)
        {
            if (path == null)
            {
                return null;
            }

            // REV1 and REV2 are removed only when present with a null value. FOLDER, DWG and DT
            // are removed when absent or empty. An absent revision therefore stays in the template
            // and must resolve later.
            Variables variable = Variables.RevisionNumber1;
            if (_variables.ContainsKey(variable) && _variables[variable] == null)
            {
                path = RemoveVariableAndDelimiter(path, "[REV1]");
            }
            variable = Variables.RevisionNumber2;
            if (_variables.ContainsKey(variable) && _variables[variable] == null)
            {
                path = RemoveVariableAndDelimiter(path, "[REV2]");
            }
            if (!_variables.ContainsKey(Variables.Folder) || string.IsNullOrEmpty(_variables[Variables.Folder]))
            {
                path = RemoveVariableAndDelimiter(path, "[FOLDER]");
            }
            if (!_variables.ContainsKey(Variables.DrawingName) || string.IsNullOrEmpty(_variables[Variables.DrawingName]))
            {
                path = RemoveVariableAndDelimiter(path, "[DWG]");
            }
            if (!_variables.ContainsKey(Variables.DrawingTitle) || string.IsNullOrEmpty(_variables[Variables.DrawingTitle]))
            {
                path = RemoveVariableAndDelimiter(path, "[DT]");
            }

            return path;
        }

        /// <summary>
        /// Removes every occurrence together with the text back to the nearest ']' or '\' before
        /// it. For example, "[DWG]-[REV1].pdf" becomes "[DWG].pdf", and "Sheet_R[REV1].pdf" becomes
        /// ".pdf" because nothing stops the backward scan.
        /// </summary>
        private static string RemoveVariableAndDelimiter(string path, string variable)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(variable))
            {
                return path;
            }

            while (true)
            {
                int ixRemoveStart = path.IndexOf(variable);
                if (ixRemoveStart < 0)
                {
                    break;
                }

                ixRemoveStart = ixRemoveStart - 1;
                // This is the index of the variable's closing ']', counted from the character just
                // before the variable.
                int ixRemoveEnd = ixRemoveStart + variable.Length;

                for (; ixRemoveStart >= 0; ixRemoveStart--)
                {
                    if (path[ixRemoveStart] == ']' || path[ixRemoveStart] == '\\')
                    {
                        break;
                    }
                }

                // The range covers everything after the stop character up to and including the
                // ']'. If no stop character was found the start index is -1, and removal begins at
                // 0.
                path = path.Remove(ixRemoveStart + 1, ixRemoveEnd - ixRemoveStart);
            }

            return path;
        }

        private static string ExpandWindowsPathVariables(string path)
        {
            // Without a '%', no expansion is needed and the input is returned as is.
            if (string.IsNullOrEmpty(path) || path.IndexOf('%') < 0)
            {
                return path;
            }

            // These names are replaced case-insensitively before general expansion, so they win
            // over any environment variables with the same names.
            path = ReplaceTokenIgnoreCase(path, "%DESKTOP%", Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            path = ReplaceTokenIgnoreCase(path, "%DOCUMENTS%", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            path = ReplaceTokenIgnoreCase(path, "%MYDOCUMENTS%", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            path = ReplaceTokenIgnoreCase(path, "%DOWNLOADS%", GetDownloadsFolder());

            // Any remaining %NAME% is expanded from the environment. Undefined names are left as
            // written.
            return Environment.ExpandEnvironmentVariables(path);
        }

        private static string ReplaceTokenIgnoreCase(string input, string token, string value)
        {
            // An empty replacement leaves the token in place, for example when a special folder is
            // unavailable.
            if (string.IsNullOrEmpty(input) || string.IsNullOrEmpty(value))
            {
                return input;
            }

            int ix = input.IndexOf(token, StringComparison.OrdinalIgnoreCase);
            while (ix >= 0)
            {
                input = input.Substring(0, ix) + value + input.Substring(ix + token.Length);
                // The search resumes after the inserted value, so a value that contains the token
                // is not replaced again.
                ix = input.IndexOf(token, ix + value.Length, StringComparison.OrdinalIgnoreCase);
            }

            return input;
        }

        /// <summary>
        /// Any failure in the native call, such as the function being unavailable, falls through to
        /// the profile-based path.
        /// </summary>
        private static string GetDownloadsFolder()
        {
            try
            {
                // The buffer is read only after a zero (success) result, and the finally block
                // releases it even if reading it fails.
                if (SHGetKnownFolderPath(new Guid("374DE290-123F-4565-9164-39C4925E467B"), 0, IntPtr.Zero, out IntPtr pathPtr) == 0)
                {
                    try
                    {
                        return Marshal.PtrToStringUni(pathPtr);
                    }
                    finally
                    {
                        Marshal.FreeCoTaskMem(pathPtr);
                    }
                }
            }
            catch
            {
            }

            // This fallback path is not checked for existence.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        }

        private static string GetDesktopConnectorFolder()
        {
            // The registry keys under the current user are tried in the order listed, and the
            // first match wins.
            foreach (string keyPath in new[]
            {
                @"SOFTWARE\Autodesk\Comet",
                @"SOFTWARE\Autodesk\Autodesk Drive"
            })
            {
                try
                {
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyPath))
                    {
                        // A missing key or a value that is not a multi-string gives null, and the
                        // loop moves on to the next key.
                        string[] workspaces = key?.GetValue("Workspaces") as string[];
                        if (workspaces == null)
                        {
                            continue;
                        }

                        foreach (string workspace in workspaces)
                        {
                            if (string.IsNullOrEmpty(workspace))
                            {
                                continue;
                            }

                            // Trailing separators are trimmed so that "...\ACCDocs\" also yields
                            // the last folder name. The workspace itself is returned untrimmed.
                            string folderName = Path.GetFileName(workspace.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                            if (string.Equals(folderName, "ACCDocs", StringComparison.OrdinalIgnoreCase))
                            {
                                return workspace;
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            // This profile-based fallback is also returned when no key matches, and it is not
            // checked on disk.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "DC", "ACCDocs");
        }

        /// <summary>
        /// Convert an absolute path into the formula format the widgets expect:
        /// a Desktop Connector path becomes "[DC]\...", any other path is
        /// converted by the project path formula.
        /// </summary>
        /// <param name="absolutePath">The canonicalized absolute path.</param>
        /// <returns>The formula-prefixed path (or the input unchanged).</returns>
        public static string ToFormulaPath(string absolutePath)
        {
            // This method is static, so it uses no dictionary values. It reads the registry on
            // every call.
            if (string.IsNullOrEmpty(absolutePath))
            {
                return absolutePath;
            }

            // Paths under the Desktop Connector folder are checked before the project formula is
            // tried.
            string dcFolder = GetDesktopConnectorFolder();
            if (StartsWithFolder(absolutePath, dcFolder))
            {
                // For example, with the folder "D:\Work\ACCDocs", the path
                // "D:\Work\ACCDocs\P1\out" becomes "[DC]\P1\out", and the folder itself becomes
                // "[DC]".
                string dcRoot = dcFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                // keep the leading separator of the remainder to record "[DC]\relative\path".
                return "[DC]" + absolutePath.Substring(dcRoot.Length);
            }

            // All other paths are converted by the shared formula helper.
            return FenroNor.PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryWithFormula(absolutePath);
        }

        /// <summary>
        /// This is a case-insensitive prefix test that also checks folder boundaries. The root
        /// "D:\Docs" does not match "D:\Docs2", but it does match "D:\Docs\x".
        /// </summary>
        private static bool StartsWithFolder(string path, string root)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(root))
            {
                return false;
            }

            // Trailing separators are trimmed so that a drive root "C:\" becomes "C:" and still
            // matches "C:\x" through the separator check.
            root = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            if (path.Length < root.Length || !path.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return path.Length == root.Length
                || path[root.Length] == Path.DirectorySeparatorChar
                || path[root.Length] == Path.AltDirectorySeparatorChar;
        }
    }
}

/*
 * Creates one fixed set of path variables and resolves a path template against it with SolvePath,
 * passing "zip" as its third argument. ValidatePathVariables fills in fixed values and ignores the
 * result, while ComputeBackupPath fills in a target project's values and returns the resolved
 * path.
 */
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSyncCommon
{
    public static class Helpers
    {
        public static PathVariables CreatePathVariablesForPS()
        {
            PathVariables vars = new PathVariables();
            vars.DefinePathVariable("PP");
            vars.DefineVariable("PN");
            vars.DefineVariable("SCF");
            vars.DefineVariable("FN");

            return vars;
        }

        public static void ValidatePathVariables(string path, bool isFile)
        {
            // Fixed values are set and the resolved path is thrown away, so the call's only effect
            // is whatever SolvePath does with the given template.
            PathVariables pathVariables = Helpers.CreatePathVariablesForPS();
            pathVariables.SetVariableValue("PP", @"C:\PP");
            pathVariables.SetVariableValue("PN", "PN");
            pathVariables.SetVariableValue("SCF", "SCF");
            pathVariables.SetVariableValue("FN", "BackupFiles");

            pathVariables.SolvePath(path, isFile, "zip");
        }

        public static string ComputeBackupPath(string variablePath, string targetProjectPath, string targetProjectName, string configFileName, bool isFile)
        {
            PathVariables pathVariables = Helpers.CreatePathVariablesForPS();
            pathVariables.SetVariableValue("PP", targetProjectPath);
            pathVariables.SetVariableValue("PN", targetProjectName);
            pathVariables.SetVariableValue("SCF", configFileName);
            // FN is always BackupFiles in both methods; only PP, PN and SCF come from the caller.
            pathVariables.SetVariableValue("FN", "BackupFiles");

            return pathVariables.SolvePath(variablePath, isFile, "zip");
        }
    }
}

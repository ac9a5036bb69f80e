/*
 * Determines which database files of a plant project are SQLite databases. The constructor keeps
 * the project file path and a fixed table of files relative to the project's folder, each paired
 * with a comma-separated list of tool names. GetSqliteDatabases keeps the entries whose file opens
 * as SQLite, and IsProjectSQLite tests ProcessPower.dcf beside the project file.
 */
namespace FenroNor.MigrationTool
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.IO;

    public class SettingsLoader
    {
        private Dictionary<string, string> filesForConvert = new Dictionary<string, string>();

        private string _projectFilePath;

        public SettingsLoader(string path)
        {
            filesForConvert.Add(@"ACPlantTools\PlantDataManager\DataCache\PDMDataCache.dcf", "PlantDataManager, PlantReporter");
            filesForConvert.Add(@"ACPlantTools\ACPChangeLog.dcf", "PlantDataManager, PlantExpressTools, PlantReporter");
            filesForConvert.Add(@"ACPlantTools\ACPProcessPower.dcf", "PlantDataManager, PlantExpressTools, PlantReporter, PlantSpecDriven");
            filesForConvert.Add(@"ACPlantTools\ACProject.db", "PlantExpressTools, PlantReporter");
            _projectFilePath = path;
        }

        public bool IsProjectSQLite()
        {
            // Path.GetDirectoryName returns null for a root or null path, and Path.Combine then
            // throws, so the project path needs a folder part.
            string projectPPPath = Path.Combine(Path.GetDirectoryName(_projectFilePath), @"ProcessPower.dcf");
            return IsSQLiteFile(projectPPPath);
        }

        public Dictionary<string, string> GetSqliteDatabases()
        {
            Dictionary<string, string> resultFilesForConvert = new Dictionary<string, string>();
            foreach (var src in filesForConvert)
            {
                string filePath = Path.Combine(Path.GetDirectoryName(_projectFilePath), src.Key);
                if (IsSQLiteFile(filePath))
                {
                    // The result keeps the relative key, not the full path that was checked.
                    resultFilesForConvert.Add(src.Key, src.Value);
                }
            }
            return resultFilesForConvert;
        }

        public static bool IsSQLiteFile(string path)
        {
            try
            {
                FileInfo fi = new FileInfo(path);
                if (fi.Exists == false)
                {
                    return (false);
                }

                Version libVer = typeof(SQLiteConnection).Assembly.GetName().Version;

                SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
                builder.DataSource = path;
                builder.Version = 3;
                // For library major version 1 with build 86 or later, each pair of backslashes
                // gets a third, so \\srv\a.db becomes \\\srv\a.db.
                if (libVer.Major == 1 && libVer.Build >= 86)
                {
                    builder.DataSource = path.Replace(@"\\", @"\\\");
                }
                System.Console.WriteLine("checking " + path);
                using (SQLiteConnection conn = new SQLiteConnection() { ConnectionString = builder.ToString() })
                {
                    conn.Open();
                    // The query forces SQLite to read the file header, so a file that is not a
                    // database throws here.
                    new SQLiteCommand() { Connection = conn, CommandText = "pragma schema_version;" }.ExecuteScalar();
                    return (true);
                }
            }
            catch
            {
                // Any failure, such as a locked or unreadable file, yields false rather than an
                // exception.
                return (false);
            }
        }
    }
}

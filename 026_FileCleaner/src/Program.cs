/*
 * Deletes the files named in a list file from a target directory and appends a record of each
 * attempt to FileCleaner.log in the temp folder. Main needs exactly two arguments: the directory,
 * and the list-file path, which may hold %NAME% environment-variable references. It expands those
 * references, reads the list line by line and deletes each listed file that exists under the
 * directory. Wrong argument counts, a missing directory or a missing list file end the run
 * silently.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace FileCleaner
{
    class Program
    {
        private static string _logFile;
        private static void Main(string[] args)
        {
            _logFile = Path.Combine(Path.GetTempPath(), "FileCleaner.log");
            if (args.Length == 2)
            {
                string pathForDeletion = args[0];
                string fileDefinition = args[1];
                if (Directory.Exists(pathForDeletion))
                {
                    if (fileDefinition.Contains("%"))
                    {
                        List<string> envVarNames = new List<string>();
                        // The greedy leading .* leaves only the last %...% pair on a line to be
                        // captured. For "%A%\%B%\x.txt" the group is B, and the match then
                        // consumes the rest of that line.
                        Regex regex = new Regex(@".*%(?<envVar>.*[^%])%(?<theRest>.*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        for (Match match = regex.Match(fileDefinition); match.Success; match = match.NextMatch())
                        {
                            envVarNames.Add(match.Groups["envVar"].Value);
                        }
                        if (envVarNames.Count > 0)
                        {
                            foreach (string envVarName in envVarNames)
                            {
                                string envVarValue = Environment.GetEnvironmentVariable(envVarName);
                                // An unset variable yields null, and Replace then deletes the
                                // %NAME% text entirely.
                                fileDefinition = fileDefinition.Replace("%" + envVarName + "%", envVarValue);
                            }
                        }
                    }

                    // The header is written once, just before the first existing file is logged. A
                    // run that finds no file therefore writes nothing to the log.
                    bool logHeaderPending = true;
                    bool trailingEmptyLine = false;
                    if (File.Exists(fileDefinition))
                    {
                        using (StreamReader sr = new StreamReader(fileDefinition))
                        {
                            String line;
                            while ((line = sr.ReadLine()) != null)
                            {
                                // Each line is a name relative to the directory. A rooted line
                                // replaces the directory outright. An empty line gives the
                                // directory itself, which File.Exists rejects.
                                string fileForDeletion = Path.Combine(pathForDeletion, line);
                                if (File.Exists(fileForDeletion))
                                {
                                    if (logHeaderPending)
                                    {
                                        LogToFile(string.Empty);
                                        LogToFile("--------------------------------------------------------------------------------");
                                        LogToFile(string.Empty);
                                        LogToFile("args: <" + args[0] + ">, <" + args[1] + ">");
                                        LogToFile(string.Empty);
                                        LogToFile("pathForDeletion: <" + pathForDeletion + ">");
                                        LogToFile("fileDefinition: <" + fileDefinition + ">");
                                        LogToFile(string.Empty);
                                        LogToFile(string.Empty);
                                        logHeaderPending = false;
                                    }
                                    LogToFile(fileForDeletion);
                                    trailingEmptyLine = true;

                                    // A failed delete is logged as "problem" and the loop
                                    // continues with the next line.
                                    try
                                    {
                                        File.Delete(fileForDeletion);
                                        LogToFile("   deleted");
                                    }
                                    catch (Exception)
                                    {
                                        LogToFile("   problem");
                                    }
                                }
                            }
                        }
                    }

                    // Closes the block only when a header was written.
                    if (trailingEmptyLine)
                    {
                        LogToFile(string.Empty);
                        LogToFile("--------------------------------------------------------------------------------");
                        LogToFile(string.Empty);
                    }
                }
            }
        }

        private static void LogToFile(string toFile)
        {
            // The log is reopened in append mode for every line, and the file is created if
            // absent.
            using (var sw = File.AppendText(_logFile))
            {
                sw.WriteLine(toFile);
            }
        }
    }
}

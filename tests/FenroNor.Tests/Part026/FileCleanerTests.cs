/*
 * Tests the cleaner program by calling its non-public static Main through reflection with a target
 * folder and a list file, as the installer passes them. Each test lays out temp files, runs Main,
 * then checks which files remain. One test also reads a log in the temp directory. The three cases
 * are: deleting the listed names, a list file that does not exist, and a list path holding an
 * environment variable.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace FenroNor.Tests.Part026
{
    /// <summary>Runs FileCleaner's Main as the installer does: a folder and the file that lists what to delete in it.</summary>
    public class FileCleanerTests
    {
        /// <summary>
        /// Passing true to Type.GetType fails the test at once if the assembly cannot be resolved.
        /// The argument array is wrapped as the single element of the object array, because Invoke
        /// otherwise spreads an object array across Main's parameters.
        /// </summary>
        private static void RunMain(params string[] args) =>
            Type.GetType("FileCleaner.Program, FileCleaner", true).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { args });

        private static string NewFolder(params string[] files)
        {
            string dir = TestPaths.NewTempDir("fc_");
            foreach (string f in files) File.WriteAllText(Path.Combine(dir, f), "x");
            return dir;
        }

        /// <summary>
        /// The log path is fixed rather than made per test, so the checks below look for substrings
        /// in it and never compare the whole text.
        /// </summary>
        private static string LogFile => Path.Combine(Path.GetTempPath(), "FileCleaner.log");

        [Fact]
        public void DeletesExactlyTheListedFilesAndLogsThem()
        {
            string dir = NewFolder("a.dll", "b.dll", "keep.dll");
            // The list goes into a separate folder so that dir holds only the three dll files.
            string list = Path.Combine(NewFolder(), "list.txt");
            File.WriteAllLines(list, new[] { "a.dll", "b.dll", "absent.dll" });

            RunMain(dir, list);

            Assert.False(File.Exists(Path.Combine(dir, "a.dll")));
            Assert.False(File.Exists(Path.Combine(dir, "b.dll")));
            Assert.True(File.Exists(Path.Combine(dir, "keep.dll")));
            string log = File.ReadAllText(LogFile);
            // A logged entry is the full path, a newline, then the indented word deleted.
            // absent.dll is listed but was never created, and it must not appear in the log at
            // all.
            Assert.Contains(Path.Combine(dir, "a.dll") + Environment.NewLine + "   deleted", log);
            Assert.DoesNotContain(Path.Combine(dir, "absent.dll"), log);
        }

        [Fact]
        public void MissingListFileLeavesEverything()
        {
            string dir = NewFolder("a.dll");
            RunMain(dir, Path.Combine(dir, "no-such-list.txt"));
            Assert.True(File.Exists(Path.Combine(dir, "a.dll")));
        }

        [Fact]
        public void ListPathExpandsEnvironmentVariables()
        {
            string dir = NewFolder("a.dll");
            string listDir = NewFolder();
            File.WriteAllText(Path.Combine(listDir, "list.txt"), "a.dll");
            Environment.SetEnvironmentVariable("FC_TEST_LISTDIR", listDir);

            // The variable is set for the whole process and the path is passed unexpanded, so
            // a.dll is deleted only if Main expands %FC_TEST_LISTDIR% itself.
            RunMain(dir, "%FC_TEST_LISTDIR%" + Path.DirectorySeparatorChar + "list.txt");

            Assert.False(File.Exists(Path.Combine(dir, "a.dll")));
        }
    }
}

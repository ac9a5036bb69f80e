/*
 * Keeps a shared list of which running program instance has which project file open, so a second
 * instance can detect that a project is already in use. Add and Remove rewrite the list through
 * Update, which holds the file exclusively while it reads, edits and writes it back. Each Update
 * also drops entries of processes that have exited. IsActive reads the file without a lock and
 * counts only other, still-running processes with the same program name and the same full path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// The projects that running instances of the programs have open, kept in
    /// &lt;temp&gt;\FenroNor\PlantCloudCLI\ActiveProjects.txt (one "program|process id|project file"
    /// a line), so that a second instance does not open the same cloud project. Entries of
    /// processes that no longer run do not count.
    /// </summary>
    public static class ActiveProjects
    {
        #region Constants

        private const string FileName = "ActiveProjects.txt";
        private const char Separator = '|';

        #endregion

        #region Public methods

        /// <summary>Records that process <paramref name="processId"/> of <paramref name="processName"/> has the project open.</summary>
        public static void Add(string processName, int processId, string projectFilePath)
        {
            Update(entries =>
            {
                // Removing any earlier identical entry first keeps repeated Add calls from writing
                // duplicate lines.
                entries.RemoveAll(e => e.Matches(processName, processId, projectFilePath));
                entries.Add(new Entry(processName, processId, projectFilePath));
            });
        }

        /// <summary>Removes the record of <see cref="Add"/>.</summary>
        public static void Remove(string processName, int processId, string projectFilePath)
        {
            Update(entries => entries.RemoveAll(e => e.Matches(processName, processId, projectFilePath)));
        }

        /// <summary>
        /// True when another running instance of <paramref name="processName"/> has the project open.
        /// </summary>
        public static bool IsActive(string processName, string projectFilePath)
        {
            int ownId = Process.GetCurrentProcess().Id;
            // The caller's own process id is skipped, so its own entry never reports the project
            // as open elsewhere.
            return Read().Any(e => e.ProcessId != ownId
                                   && string.Equals(e.ProcessName, processName, StringComparison.OrdinalIgnoreCase)
                                   && SamePath(e.ProjectFilePath, projectFilePath)
                                   && IsRunning(e.ProcessId));
        }

        /// <summary>Tells the user that another instance of the program has the project open.</summary>
        public static void ShowWarning(IWin32Window owner, string processName)
        {
            GenericDialog.ShowWarning(1194, owner, PlantToolsResources.PlantCloud_CannotOpenSameProjectTwice_Main,
                PlantToolsResources.PlantCloud_CannotOpenSameProjectTwice_Content0 + " (" + processName + ")");
        }

        #endregion

        #region Private methods

        private static string GetFilePath()
        {
            return Path.Combine(CloudCliProcessList.GetFolder(), FileName);
        }

        private static List<Entry> Read()
        {
            string path = GetFilePath();
            if (!File.Exists(path))
            {
                return new List<Entry>();
            }
            // Lines that do not parse are skipped rather than failing the read; entries of ended
            // processes stay in this list and are filtered by the caller.
            return File.ReadAllLines(path).Select(Entry.Parse).Where(e => e != null).ToList();
        }

        private static void Update(Action<List<Entry>> change)
        {
            string path = GetFilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // IOException, for example from another process holding the file, is retried up to 50
            // times 50 ms apart, about 2.5 seconds in all; the next failure propagates.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    // FileShare.None keeps other instances out between the read and the write, so
                    // two concurrent Add calls cannot lose each other's entry.
                    using (var stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                    {
                        var entries = new List<Entry>();
                        // leaveOpen is true so that disposing the reader does not close the stream
                        // still needed for writing.
                        using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8, true, 1024, true))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                Entry entry = Entry.Parse(line);
                                // Entries whose process has exited are pruned here, on every
                                // write.
                                if (entry != null && IsRunning(entry.ProcessId))
                                {
                                    entries.Add(entry);
                                }
                            }
                        }
                        change(entries);
                        // Truncating before writing keeps no stale tail when the new list is
                        // shorter, and it moves the position back to the start of the file.
                        stream.SetLength(0);
                        using (var writer = new StreamWriter(stream))
                        {
                            entries.ForEach(e => writer.WriteLine(e));
                        }
                        return;
                    }
                }
                catch (IOException) when (attempt < 50)
                {
                    Thread.Sleep(50);
                }
            }
        }

        private static bool SamePath(string first, string second)
        {
            // Full paths are compared case-insensitively, so a relative path and its absolute
            // form, or paths differing only in case, count as the same project.
            return string.Equals(Path.GetFullPath(first ?? string.Empty), Path.GetFullPath(second ?? string.Empty), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsRunning(int processId)
        {
            try
            {
                // GetProcessById throws ArgumentException when no process has that id, which
                // counts as not running.
                return !Process.GetProcessById(processId).HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        #endregion

        #region Nested types

        private sealed class Entry
        {
            public Entry(string processName, int processId, string projectFilePath)
            {
                ProcessName = processName;
                ProcessId = processId;
                ProjectFilePath = projectFilePath;
            }

            public string ProcessName { get; }

            public int ProcessId { get; }

            public string ProjectFilePath { get; }

            public static Entry Parse(string line)
            {
                // The split is limited to three parts so a project path that itself contains the
                // separator stays whole: "App|1234|C:\a|b.xml" gives "App", "1234" and
                // "C:\a|b.xml".
                string[] parts = (line ?? string.Empty).Split(new[] { Separator }, 3);
                // Lines with fewer than three parts or a non-integer id yield null, which the
                // callers skip.
                if (parts.Length != 3 || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int id))
                {
                    return null;
                }
                return new Entry(parts[0], id, parts[2]);
            }

            public bool Matches(string processName, int processId, string projectFilePath)
            {
                // All three fields must match, so the same project opened by another process of
                // the same program is left alone.
                return ProcessId == processId && string.Equals(ProcessName, processName, StringComparison.OrdinalIgnoreCase)
                       && SamePath(ProjectFilePath, projectFilePath);
            }

            public override string ToString()
            {
                // This produces the same layout that Parse reads back.
                return string.Join(Separator.ToString(), ProcessName, ProcessId.ToString(CultureInfo.InvariantCulture), ProjectFilePath);
            }
        }

        #endregion
    }
}

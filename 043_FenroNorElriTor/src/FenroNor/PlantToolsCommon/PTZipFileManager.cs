using FenroNor.PlantToolLogger;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using log4net;
using log4net.Repository.Hierarchy;

namespace FenroNor.PlantToolsCommon
{

    /// <summary>
    /// Manages the PlantTools.zip archive inside the project's PlantTools folder.
    /// </summary>
    public sealed class PTZipFileManager
    {
        private const string         ZipFileName               = "PlantTools.zip";
        private readonly     string         _projectPath;       // Path to the project folder (e.g.PlantTools V25.82 x64)

        private const string         SymbolsPaletteImagesPath  = @"PlantExpressTools\SymbolsPalette\Images";
        /// <summary>
        /// Prefix of a relative entry name that points outside the archive root.
        /// </summary>
        private const string         EscapedEntryPrefix        = "../";

        private static ILog Log => LogHelper.Log();

        // Centralized allow‐list of file extensions
        private static readonly HashSet<string> AllowedExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".sdc", ".lcf", ".xml", ".rcf", ".sql", ".calc",".lgdcf",".slcf",".pscf"
        };

        // Catch suffixed layout files such as SymbolDisplayModels.layout.1.8(.x).xml
        // while keeping plain .layout.xml files allowed by the existing extension check.
        private static readonly Regex LayoutWithVersionRegex = new Regex(@"\.layout(\.\d+)+$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        // Catch backups such as .bak and .bak.v2.
        private static readonly Regex BakFileRegex = new Regex(@"\.bak(\.v?\d+)?$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        // Bookkeeping files that must never be treated as PlantTools content.
        private static readonly string[] LockRegistryFileNames = new[]
        {
            "PlantToolsSetup.xml",
            "AcLockInfos.xml"
        };

        public PTZipFileManager(string projectPath)
        {
            _projectPath = projectPath;
        }

        /// <summary>
        /// Collects all PlantTools files from the project folder.
        /// </summary>
        public string[] CollectPTFiles()
        {
            string toolRoot = Path.Combine(_projectPath, StringConstants.ACPlantToolsFolderName);
            if (!Directory.Exists(toolRoot))
                return Array.Empty<string>();

            // Listing has a side effect: loose lock/registry files are deleted from disk before
            // files are collected. Every caller of CollectPTFiles, including
            // IsProjectMigratedToZip, triggers it.
            DeleteLooseLockRegistryFiles();

            // Returns disk paths, including files in subfolders, filtered by IsPTFile. An empty
            // array means no folder or no matching files.
            return Directory.EnumerateFiles(toolRoot, "*", SearchOption.AllDirectories)
                            .Where(IsPTFile)
                            .ToArray();
        }

        /// <summary>
        /// Gets files from Zip archive matching folder and pattern.
        /// </summary>
        public string[] GetEntriesInPath(string folderPath, string searchPattern = "*",
                                         SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return Array.Empty<string>();

            // Normalize params
            string folderEntryPath = string.IsNullOrEmpty(folderPath)
                ? string.Empty
                : GetEntryName(folderPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar);
            // An empty folder path stays empty, so every entry matches the prefix and the archive
            // root is listed.
            if (!string.IsNullOrEmpty(folderEntryPath) && !folderEntryPath.EndsWith("/"))
                folderEntryPath += "/";

            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Read);
            // Converts the wildcard pattern to an anchored, case-insensitive regex matched against
            // the file name only. For example "*.sdc" becomes ^.*\.sdc$ and "a?.xml" becomes
            // ^a.\.xml$.
            var regex     = new Regex("^" + Regex.Escape(searchPattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$",
                                      RegexOptions.IgnoreCase);
            var resultList = new List<string>();
            string baseDir = Path.Combine(_projectPath, StringConstants.ACPlantToolsFolderName);

            foreach (var entry in archive.Entries)
            {
                // Names ending in '/' are explicit directory entries and are never returned as
                // files.
                if (entry.FullName.EndsWith("/")) continue;

                if (entry.FullName.StartsWith(folderEntryPath, StringComparison.OrdinalIgnoreCase))
                {
                    // With TopDirectoryOnly, anything with a further '/' in the remainder lies in
                    // a subfolder and is skipped.
                    string relative = entry.FullName.Substring(folderEntryPath.Length);
                    if (searchOption == SearchOption.TopDirectoryOnly && relative.Contains("/"))
                        continue;

                    string fileName = Path.GetFileName(entry.FullName);
                    if (regex.IsMatch(fileName))
                    {
                        // The returned paths are the disk paths the entries map to. They need not
                        // exist on disk; pass them back to the zip methods rather than File APIs.
                        string actualPath = Path.Combine(
                            baseDir,
                            entry.FullName.Replace('/', Path.DirectorySeparatorChar)
                        );
                        resultList.Add(actualPath);
                    }
                }
            }

            return resultList.ToArray();
        }


        /// <summary>
        /// Gets the path to the tools zip file.
        /// </summary>
        public string GetZipFilePath()
        {
            return Path.Combine(_projectPath, StringConstants.ACPlantToolsFolderName, ZipFileName);
        }

        /// <summary>
        /// Clears the read-only attribute of an existing zip file, so that existing archives become overwritable. Logs a
        /// warning and continues (best effort) if the attribute could not be changed.
        /// </summary>
        public void EnsureZipWritable()
        {
            string zipPath = GetZipFilePath();
            try
            {
                // A missing zip is not an error here; it will be created writable later.
                if (!File.Exists(zipPath)) return;

                FileAttributes attributes = File.GetAttributes(zipPath);
                if ((attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly) return;

                File.SetAttributes(zipPath, attributes & ~FileAttributes.ReadOnly);
                Log.Info($"Cleared read-only attribute on zip file ({zipPath})");
            }
            catch (Exception ex)
            {
                Log.Warn($"Could not clear read-only attribute on zip file: {ex.Message} ({zipPath})");
            }
        }

        /// <summary>
        /// Determines whether the existing zip file can be opened for editing. Returns <c>true</c> if the zip file doesn't
        /// exist (it will be created writable later) or can currently be modified. Returns <c>false</c> if the file exists
        /// but is read-only. Returns <c>true</c> if the attributes cannot be read.
        /// </summary>
        public bool IsZipWritable()
        {
            string zipPath = GetZipFilePath();
            try
            {
                if (!File.Exists(zipPath)) return true;
                return (File.GetAttributes(zipPath) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly;
            }
            catch (Exception ex)
            {
                // Unreadable attributes are treated as writable. The actual open then reports any
                // real problem.
                Log.Warn($"Could not determine whether the zip is writable; assuming it is. {ex.Message} ({zipPath})");
                return true;
            }
        }

        /// <summary>
        /// Opens the tools zip, retrying briefly if the file is still locked by a previous operation.
        /// </summary>
        private static ZipArchive OpenZipWithRetry(string zipPath, ZipArchiveMode mode)
        {
            // Waits 200, 400, 600, 800 ms and then 1000 ms per retry, about 7 s over the 10
            // attempts. The IOException from the last attempt is not caught and reaches the
            // caller. Other exception types are never retried.
            const int maxAttempts = 10;
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    return ZipFile.Open(zipPath, mode);
                }
                catch (IOException ex) when (attempt < maxAttempts)
                {
                    int delay = Math.Min(1000, 200 * attempt);
                    Log.Warn($"PlantTools.zip is locked (attempt {attempt}/{maxAttempts}); retrying in {delay} ms. {ex.Message} ({zipPath})");
                    Thread.Sleep(delay);
                }
            }
        }

        /// <summary>
        /// Checks whether a full file path refers to a file below the project's PlantTools folder.
        /// </summary>
        public bool IsPathInZip(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || string.IsNullOrEmpty(_projectPath)) return false;

            string toolRoot = Path.Combine(_projectPath, StringConstants.ACPlantToolsFolderName);
            // The separator is appended so a sibling folder whose name merely starts with the
            // PlantTools folder name is not treated as inside it.
            if (!toolRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                toolRoot += Path.DirectorySeparatorChar;

            // This is a pure string prefix test. Neither the path nor the archive content is
            // checked.
            return filePath.StartsWith(toolRoot, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Migrates all existing files in the PlantTools folder to a new Zip archive.
        /// An existing archive is deleted and created anew.
        /// </summary>
        public void CreateZipFile()
        {
            string zipPath = GetZipFilePath();

            // An existing archive must be deleted before it can be replaced
            if (File.Exists(zipPath))
                File.Delete(zipPath);

            string toolRoot = Path.Combine(_projectPath, StringConstants.ACPlantToolsFolderName);
            if (!Directory.Exists(toolRoot))
                Directory.CreateDirectory(toolRoot);

            // CollectPTFiles does not list the zip itself, because .zip is not an allowed
            // extension. The archive deleted above could not be re-added anyway.
            string[] files = CollectPTFiles();
            if (files.Length == 0)
            {
                // An empty archive is still created, so later Update-mode opens find a valid zip.
                using (var _ = ZipFile.Open(zipPath, ZipArchiveMode.Create)) { }
                return;
            }

            using var archive = ZipFile.Open(zipPath, ZipArchiveMode.Create);
            foreach (string file in files)
            {
                // Files can disappear between collection and packing; those are skipped instead of
                // failing the whole migration.
                if (File.Exists(file))
                {
                    string entryName = GetEntryName(file);
                    archive.CreateEntryFromFile(file, entryName);
                }
            }
        }

        /// <summary>
        /// Returns all PlantTools files in the project folder that are missing in the zip archive, i.e. the files whose
        /// migration failed or were never migrated.
        /// </summary>
        public string[] GetFilesMissingInZip()
        {
            string zipPath = GetZipFilePath();
            // OpenZipWithRetry below throws if the zip is missing, so callers check for the
            // archive first, as IsProjectMigratedToZip does.
            string[] files = CollectPTFiles();

            HashSet<string> entryNames;
            List<string> missing;
            using (var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Read))
            {
                // Comparison uses exact entry names, the same mapping CreateZipFile used when it
                // packed the files.
                entryNames = new HashSet<string>(archive.Entries.Select(e => e.FullName));
                missing = new List<string>();
                foreach (string file in files)
                {
                    if (!File.Exists(file)) continue;
                    string entryName = GetEntryName(file);
                    if (!entryNames.Contains(entryName))
                        missing.Add(file);
                }
            }

            return missing.ToArray();
        }

        /// <summary>
        /// Determines whether the zip archive of a project is complete, i.e. migrated: no project file is missing in it.
        /// A project is considered migrated while it doesn't contain any PlantTools files — then there's nothing to migrate.
        /// </summary>
        /// <remarks>
        /// This is a per-file check, not a check whether the zip file exists: the zip may exist but be incomplete.
        /// A true result in case of an error (e.g. the project folder is unavailable) prevents false migration prompts.
        /// </remarks>
        public static bool IsProjectMigratedToZip(string projectFolderPath)
        {
            if (string.IsNullOrEmpty(projectFolderPath)) return true; // No project context → nothing to check

            try
            {
                var ptZip = new PTZipFileManager(projectFolderPath);
                // The order matters: no content means migrated even without any zip, and content
                // without a zip means not migrated. Only when both exist are the files compared
                // one by one.
                if (ptZip.CollectPTFiles().Length == 0) return true; // No PlantTools content → nothing to migrate
                if (!File.Exists(ptZip.GetZipFilePath())) return false;
                return ptZip.GetFilesMissingInZip().Length == 0;
            }
            catch (Exception ex)
            {
                Log.Warn($"Could not determine zip-migration state; treating project as migrated. {ex.Message} " +
                         $"({projectFolderPath})");
                // Errors deliberately return true, which suppresses the migration prompt rather
                // than showing it wrongly.
                return true;
            }
        }


        /// <summary>
        /// Adds all given existing files to the zip archive.
        /// Creates the archive if it is missing.
        /// </summary>
        public void AddMissingFilesToZip(string[] filePaths)
        {
            EnsureZipExists();

            using var archive = OpenZipWithRetry(GetZipFilePath(), ZipArchiveMode.Update);
            foreach (string filePath in filePaths)
            {
                if (File.Exists(filePath))
                {
                    string entryName = GetEntryName(filePath);
                    // Unlike AddFileToZip, existing entries are neither checked nor backed up. A
                    // file already in the archive gets a second entry with the same name.
                    archive.CreateEntryFromFile(filePath, entryName);
                }
            }
        }

        /// <summary>
        /// Adds the file to the zip archive. Creates the archive if it is missing and overwrites the file entry if it
        /// already exists (after backing it up).
        /// </summary>
        public void AddFileToZip(string filePath, string? content = null)
        {
            EnsureZipExists();

            string zipPath = GetZipFilePath();
            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Update);
            string entryName = GetEntryName(filePath);

            var existing = archive.GetEntry(entryName);
            if (existing != null)
            {
                // The backup must be taken before Delete, because it copies the current entry's
                // content.
                CreateBackupInZip(archive, filePath);
                existing.Delete();
            }
            Log.Info($"{(existing != null ? "Updated" : "Added")} <{entryName}> in zip ({zipPath})");

            if (content == null && File.Exists(filePath))
            {
                // Avoid text encoding for binary formats (like PNG)
                string ext = Path.GetExtension(filePath);
                // PNG files are copied byte-for-byte. Every other file is decoded as UTF-8 text
                // below and re-encoded, so a non-UTF-8 text file would change on the way in.
                if (string.Equals(ext, ".png", StringComparison.OrdinalIgnoreCase))
                {
                    archive.CreateEntryFromFile(filePath, entryName);
                    return;
                }

                content = File.ReadAllText(filePath, Encoding.UTF8);
            }
            // A missing file with no content still produces an entry, an empty one apart from the
            // BOM.
            if (content == null) content = "";

            // A StreamWriter with the default UTF-8 encoding writes a BOM at the start of each new zip entry
            using var writer = new StreamWriter(archive.CreateEntry(entryName).Open(), Encoding.UTF8);
            writer.Write(content);
        }

        public void AddFileToZip(string filePath, byte[] content)
        {
            // A null array returns before EnsureZipExists, so it never creates an archive. An
            // empty array still writes an empty entry.
            if (content == null) return;
            EnsureZipExists();

            string zipPath = GetZipFilePath();
            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Update);
            string entryName = GetEntryName(filePath);

            var existing = archive.GetEntry(entryName);
            if (existing != null)
            {
                CreateBackupInZip(archive, filePath);
                existing.Delete();
            }
            Log.Info($"{(existing != null ? "Updated" : "Added")} <{entryName}> in zip ({zipPath})");

            using var stream = archive.CreateEntry(entryName).Open();
            stream.Write(content, 0, content.Length);
        }

        /// <summary>
        /// Stores the given XML document directly in the zip archive — the document is serialized in memory, there is no
        /// plain .xml file involved. Existing entries are backup-protected exactly like in <see cref="AddFileToZip"/>.
        /// </summary>
        public void AddXmlDocumentToZip(string filePath, XmlDocument doc)
        {
            if (doc == null) return;
            AddFileToZip(filePath, FormatXmlDocument(doc));
        }

        /// <summary>
        /// Serializes an XML document with PlantTools formatting conventions: two-space indentation.
        /// </summary>
        public static string FormatXmlDocument(XmlDocument doc)
        {
            if (doc == null) return string.Empty;

            var settings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = "  ",
                Encoding = new UTF8Encoding(false)
            };

            // XmlWriter ignores settings.Encoding when writing to a TextWriter and takes the
            // writer's Encoding for the declaration. Utf8StringWriter therefore makes the
            // declaration say utf-8 instead of StringWriter's utf-16.
            using var stringWriter = new Utf8StringWriter();
            using var writer = XmlWriter.Create(stringWriter, settings);
            doc.Save(writer);
            writer.Flush();
            return stringWriter.ToString();
        }

        /// <summary>
        /// String writer that reports UTF-8 as its encoding, so the XML declaration says UTF-8.
        /// </summary>
        private sealed class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding => Encoding.UTF8;
        }

        /// <summary>
        /// Removes a file from the zip archive, with optional backup creation.
        /// </summary>
        public void RemoveFileFromZip(string filePath, bool createBackup = true)
        {
            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return;

            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Update);
            string entryName = GetEntryName(filePath);
            var toRemove = archive.GetEntry(entryName);
            if (toRemove != null)
            {
                if (createBackup)
                    CreateBackupInZip(archive, filePath);

                toRemove.Delete();
                Log.Info($"Removed <{entryName}> from zip ({zipPath})");
            }
        }

        /// <summary>
        /// Renames/Moves a file in the zip archive.
        /// </summary>
        public void RenameFileInZip(string oldFilePath, string newFilePath)
        {
            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return;

            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Update);
            string oldEntryName = GetEntryName(oldFilePath);
            string newEntryName = GetEntryName(newFilePath);

            var entry = archive.GetEntry(oldEntryName);
            if (entry == null) return; // Source doesn't exist

            // The backup is stored under the old name, so "<old>.bak" stays in the archive after
            // the move. A target that gets overwritten is not backed up.
            CreateBackupInZip(archive, oldFilePath);

            // Read content
            byte[] content;
            // The content must be buffered before the entry is deleted, because a deleted entry
            // can no longer be opened.
            using (var stream = entry.Open())
            using (var mem = new MemoryStream())
            {
                stream.CopyTo(mem);
                content = mem.ToArray();
            }

            // Delete old, add new
            entry.Delete();

            var collision = archive.GetEntry(newEntryName);
            collision?.Delete(); // Overwrite target if exists

            using var outStream = archive.CreateEntry(newEntryName).Open();
            outStream.Write(content, 0, content.Length);
            Log.Info($"Renamed <{oldEntryName}> to <{newEntryName}> in zip ({zipPath})");
        }

        /// <summary>
        /// Moves entries stored below <c>../&lt;escapedFolderName&gt;/</c> to the same relative path below
        /// <paramref name="targetFolderEntryPath"/>. Entries whose target already exists are left untouched.
        /// </summary>
        /// <param name="escapedFolderName">The folder name that follows the escape prefix in the entry names.</param>
        /// <param name="targetFolderEntryPath">The archive path the entries are moved to, e.g. "PlantSymbols".</param>
        /// <returns>The number of moved entries.</returns>
        public int RepairEntriesOutsideArchiveRoot(string escapedFolderName, string targetFolderEntryPath)
        {
            if (string.IsNullOrWhiteSpace(escapedFolderName) || string.IsNullOrWhiteSpace(targetFolderEntryPath)) return 0;

            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return 0;

            // Example: escapedFolderName "PlantSymbols" gives the prefix "../PlantSymbols/".
            // Backslashes become '/' and surrounding slashes are trimmed so the prefix matches
            // stored entry names.
            string sourcePrefix  = EscapedEntryPrefix + escapedFolderName.Replace(Path.DirectorySeparatorChar, '/').Trim('/') + "/";
            string targetPrefix  = targetFolderEntryPath.Replace(Path.DirectorySeparatorChar, '/').Trim('/') + "/";
            int    repairedCount = 0;

            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Update);
            // ToList takes a snapshot first. Entries are created and deleted inside the loop,
            // which would break a live enumeration of archive.Entries.
            foreach (var entry in archive.Entries.Where(e => !e.FullName.EndsWith("/") &&
                                                             e.FullName.StartsWith(sourcePrefix, StringComparison.OrdinalIgnoreCase)).ToList())
            {
                string newEntryName = targetPrefix + entry.FullName.Substring(sourcePrefix.Length);
                // Existing content always wins. A conflicting escaped entry stays in place and is
                // not counted, so HasEntriesOutsideArchiveRoot stays true for it.
                if (archive.GetEntry(newEntryName) != null)
                {
                    Log.Warn($"Cannot repair <{entry.FullName}>: <{newEntryName}> already exists in the zip. " +
                             $"The entry is left untouched ({zipPath}).");
                    continue;
                }

                byte[] content;
                using (var stream = entry.Open())
                using (var mem = new MemoryStream())
                {
                    stream.CopyTo(mem);
                    content = mem.ToArray();
                }

                using (var outStream = archive.CreateEntry(newEntryName).Open())
                    outStream.Write(content, 0, content.Length);

                Log.Info($"Moved <{entry.FullName}> to <{newEntryName}> in zip ({zipPath})");
                // The entry is deleted only after the copy is written. A failure while copying
                // leaves the source entry in place.
                entry.Delete();
                repairedCount++;
            }

            return repairedCount;
        }

        /// <summary>
        /// Checks whether the zip archive contains file entries below <c>../&lt;escapedFolderName&gt;/</c>, i.e.
        /// outside its root.
        /// </summary>
        /// <param name="escapedFolderName">The folder name that follows the escape prefix in the entry names.</param>
        public bool HasEntriesOutsideArchiveRoot(string escapedFolderName)
        {
            if (string.IsNullOrWhiteSpace(escapedFolderName)) return false;

            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return false;

            string sourcePrefix = EscapedEntryPrefix + escapedFolderName.Replace(Path.DirectorySeparatorChar, '/').Trim('/') + "/";
            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Read);
            return archive.Entries.Any(e => !e.FullName.EndsWith("/") &&
                                            e.FullName.StartsWith(sourcePrefix, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Reads the content of a file from the zip archive.
        /// </summary>
        public string? ReadFileFromZip(string filePath)
        {
            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return null;

            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Read);
            string entryName = GetEntryName(filePath);
            var entry = archive.GetEntry(entryName);
            if (entry == null) return null;

            using var stream = entry.Open();
            using var reader = new StreamReader(stream, Encoding.UTF8);
            return reader.ReadToEnd();
        }

        public byte[]? ReadFileBytesFromZip(string filePath)
        {
            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return null;

            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Read);
            string entryName = GetEntryName(filePath);
            var entry = archive.GetEntry(entryName);
            if (entry == null) return null;

            using var stream = entry.Open();
            using var mem = new MemoryStream();
            stream.CopyTo(mem);
            return mem.ToArray();
        }

        /// <summary>
        /// Deserializes an XML file from the zip archive to an object of type T.
        /// </summary>
        public T? ReadXmlFromZip<T>(string filePath)
        {
            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return default;

            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Read);
            string entryName = GetEntryName(filePath);
            var entry = archive.GetEntry(entryName);
            if (entry == null) return default;

            using var stream = entry.Open();
            var serializer = new XmlSerializer(typeof(T));
            return (T?)serializer.Deserialize(stream);
        }

        /// <summary>
        /// Serializes an object to XML and writes it to the zip archive.
        /// </summary>
        public bool WriteXmlToZip<T>(string filePath, T data)
        {
            EnsureZipExists();

            string zipPath = GetZipFilePath();
            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Update);
            string entryName = GetEntryName(filePath);

            var existing = archive.GetEntry(entryName);

            // Serialize in memory first, so the result can be compared with the existing entry
            byte[] payload;
            using (var mem = new MemoryStream())
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(mem, data);
                payload = mem.ToArray();
            }

            // Unchanged content doesn't need a new zip entry: the entry bytes are compared against the freshly serialized data
            if (existing != null && EntryEquals(existing, payload))
            {
                Log.Info($"<{entryName}> in zip is unchanged, nothing written ({zipPath})");
                return false;
            }

            if (existing != null)
                CreateBackupInZip(archive, filePath);

            existing?.Delete();

            using var stream = archive.CreateEntry(entryName).Open();
            stream.Write(payload, 0, payload.Length);
            Log.Info($"{(existing != null ? "Updated" : "Added")} <{entryName}> in zip ({zipPath})");
            return true;
        }

        /// <summary>
        /// Compares the decompressed content of an existing zip entry to a byte sequence.
        /// </summary>
        private static bool EntryEquals(ZipArchiveEntry entry, byte[] payload)
        {
            try
            {
                using var stream = entry.Open();
                using var mem = new MemoryStream();
                stream.CopyTo(mem);
                // The length check short-circuits the byte-by-byte comparison for the common case
                // of a size change.
                return mem.Length == payload.Length && mem.ToArray().SequenceEqual(payload);
            }
            catch (Exception ex)
            {
                Log.Warn("Could not read <" + entry.FullName + "> for comparison; treating it as changed. " + ex.Message);
                // An unreadable entry counts as changed, so the write proceeds instead of silently
                // keeping possibly broken content.
                return false;
            }
        }

        /// <summary>
        /// Loads an XML document from the zip archive. Returns null if it is missing or not valid XML.
        /// </summary>
        public XmlDocument? LoadXmlDocument(string filePath)
        {
            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return null;

            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Read);
            string entryName = GetEntryName(filePath);
            var entry = archive.GetEntry(entryName);
            if (entry == null) return null;

            using var stream = entry.Open();

            try
            {
                var doc = new XmlDocument();
                doc.Load(stream);
                return doc;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        /// <summary>
        /// Checks if a file exists in the zip archive.
        /// </summary>
        public bool FileExists(string filePath)
        {
            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return false;

            try
            {
                using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Read);
                string entryName = GetEntryName(filePath);
                // This lookup ignores case, while the read and write methods use GetEntry with the
                // exact entry name. A name that differs only in case counts as existing here but
                // is not found by ReadFileFromZip.
                return archive.Entries.Any(e => e.FullName.Equals(entryName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception ex)
            {
                Log.Warn($"FileExists could not read the zip; treating <{filePath}> as absent. {ex.Message} ({zipPath})");
            }

            return false;
        }

        /// <summary>
        /// Checks whether the zip archive exists and can be opened for reading. An existing archive that is locked or otherwise
        /// unreadable returns <c>false</c>, so callers can tell an unavailable archive apart from a readable archive that simply
        /// doesn't contain certain files (e.g. a project that was never migrated).
        /// </summary>
        public bool IsZipReadable()
        {
            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return false;

            try
            {
                using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Read);
                return archive.Entries != null;
            }
            catch (Exception ex)
            {
                Log.Warn($"IsZipReadable could not read the zip; treating it as unavailable. {ex.Message} ({zipPath})");
                return false;
            }
        }

        /// <summary>
        /// Checks if a folder exists in the zip archive (by checking if there are any entries with prefix or if explicitly stored).
        /// </summary>
        public bool DirectoryExists(string directoryPath)
        {
            string zipPath = GetZipFilePath();
            if (!File.Exists(zipPath)) return false;

            string entryName = GetEntryName(directoryPath);
            // An empty directory path leaves the prefix empty, so any entry matches and the result
            // is true whenever the archive has entries.
            if (!string.IsNullOrEmpty(entryName) && !entryName.EndsWith("/"))
                entryName += "/";

            using var archive = OpenZipWithRetry(zipPath, ZipArchiveMode.Read);

            // If we find an entry exactly matching the directory (with slash) or starting with it
            foreach (var entry in archive.Entries)
            {
                // Check for explicit directory entry
                if (entry.FullName.Equals(entryName, StringComparison.OrdinalIgnoreCase))
                    return true;

                // Check if this entry is inside the folder
                if (entry.FullName.StartsWith(entryName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if the zip file is locked using the central lock info file.
        /// </summary>
        public bool IsZipFileLocked()
        {
            // The lock is the mere existence of "PlantTools.zip.lock" next to the archive; its
            // content is not read here.
            return File.Exists(GetLockFilePath());
        }

        /// <summary>
        /// Gets the current lock info from the central lock info file.
        /// Returns null if no lock info file exists.
        /// </summary>
        public LockingInfo? GetLockInfo(out DateTime? lockTime)
        {
            string lockPath = GetLockFilePath();
            lockTime = null;

            if (!File.Exists(lockPath))
                return null;

            try
            {
                FileInfo lckFile = new FileInfo(lockPath);
                // The lock time is the file's last write time in local time, set before parsing. A
                // parse failure still returns null for the info while lockTime is already set.
                lockTime = lckFile.LastWriteTime;
                return LockingInfo.FromXmlFile(lockPath);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to read lock file: " + lockPath, ex);
                return null;
            }
        }

        /// <summary>
        /// Creates the central lock info file with current lock info.
        /// </summary>
        public void CreateLockFile()
        {
            string lockPath = GetLockFilePath();
            try
            {
                LockingInfo.Current.ToXmlFile(lockPath);
                Log.Info("Lock file created: " + lockPath);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to create lock file: " + lockPath, ex);
                // Rethrown so callers do not continue as if they held the lock.
                throw;
            }
        }

        /// <summary>
        /// Removes the central lock info file.
        /// </summary>
        public void RemoveLockFile()
        {
            string lockPath = GetLockFilePath();
            try
            {
                if (File.Exists(lockPath))
                    File.Delete(lockPath);
            }
            catch (Exception ex)
            {
                // Removal failures are only logged, so a stale lock file can remain and
                // IsZipFileLocked keeps returning true.
                Log.Error("Failed to remove lock file: " + lockPath, ex);
            }
        }

        // HILFSMETHODEN:

        /// <summary>
        /// Filter files by pattern (e.g. *.foo or bar?baz)
        /// </summary>
        public static string[] FilterByPattern(string[] files, string searchPattern)
        {
            // "*" short-circuits, so the input array itself is returned, not a copy.
            if (searchPattern == "*") return files;
            string pattern = "^" + Regex.Escape(searchPattern).Replace(@"\*", ".*").Replace(@"\?", ".") +
                             "$";
            var regex = new Regex(pattern, RegexOptions.IgnoreCase);
            return files.Where(f => regex.IsMatch(Path.GetFileName(f))).ToArray();
        }

        /// <summary>
        /// Imports a file to the zip archive and removes the file at the destination location.
        /// Returns true if import was successful (file didn't exist yet).
        /// </summary>
        public bool ImportFile(string sourceFilePath, string destinationFilePath)
        {
            // Check if file already exists in zip
            if (FileExists(destinationFilePath))
                return false; // File already exists, don't overwrite

            // If source and destination are different, copy first
            if (sourceFilePath != destinationFilePath)
            {
                // Ensure target directory exists
                string? destDir = Path.GetDirectoryName(destinationFilePath);
                if (!string.IsNullOrEmpty(destDir) && !Directory.Exists(destDir))
                    Directory.CreateDirectory(destDir);
                
                // Copy the file to destination
                File.Copy(sourceFilePath, destinationFilePath, overwrite: true);
                // Waits until the copied file is accessible before it is read back for the zip.
                Utils.WaitForFile(destinationFilePath);
            }

            // Add to zip, reading from destinationFilePath
            AddFileToZip(destinationFilePath);

            // Remove the physical file from the destination location
            File.Delete(destinationFilePath);
            
            return true;
        }

        /// <summary>
        /// Shows OpenFileDialog for file import with PlantTools.zip support.
        /// If exactly one PlantTools.zip is selected, it is extracted to a temporary folder
        /// and a new dialog opens to select files from the extracted archive.
        /// </summary>
        /// <param name="fileExtension">File extension filter (e.g. ".sdc")</param>
        /// <param name="fileExtensionDescription">Description for the file extension</param>
        /// <param name="zipInternalPath">Path within ZIP archive (e.g. "Collections")</param>
        /// <param name="selectedFiles">Output: array of selected files (extracted from ZIP if applicable, or from filesystem)</param>
        /// <param name="tempExtractionPath">Output: path to temp folder if ZIP was extracted (caller should clean up after use)</param>
        /// <param name="allowMultiSelect">Allow multi-file selection</param>
        /// <returns>DialogResult</returns>
        public DialogResult ShowImportDialog(
            string fileExtension,
            string fileExtensionDescription,
            string zipInternalPath,
            out string[]? selectedFiles,
            out string? tempExtractionPath,
            bool allowMultiSelect = true)
        {
            selectedFiles = null;
            tempExtractionPath = null;

            // Cancelling the dialog of archive contents returns to the primary dialog instead of
            // ending the import. Only cancelling the primary dialog ends it.
            while (true)
            {
                DialogResult primaryDialogResult = ShowPrimaryImportDialog(fileExtension, fileExtensionDescription,
                                                                          allowMultiSelect, out string[]? dialogSelectedFiles, out bool zipSelected,
                                                                          out string? selectedZipPath);
                if (primaryDialogResult != DialogResult.OK)
                {
                    CleanupTempFolder(ref tempExtractionPath);
                    return DialogResult.Cancel;
                }

                if (!zipSelected)
                {
                    CleanupTempFolder(ref tempExtractionPath);
                    selectedFiles = dialogSelectedFiles;
                    return DialogResult.OK;
                }

                DialogResult zipDialogResult = HandleZipImportSelection(selectedZipPath!, fileExtension, fileExtensionDescription,
                                                                        zipInternalPath, allowMultiSelect, ref tempExtractionPath,
                                                                        out string[]? zipSelectedFiles);
                // On OK the extraction folder is kept, because the selected files live inside it.
                // The caller must delete it with CleanupTempFolder.
                if (zipDialogResult == DialogResult.OK)
                {
                    selectedFiles = zipSelectedFiles;
                    return DialogResult.OK;
                }

                // The extracted folder from a cancelled archive selection is removed before the
                // loop asks again, so each round starts without a temp folder.
                CleanupTempFolder(ref tempExtractionPath);
            }
        }

        private DialogResult ShowPrimaryImportDialog(string fileExtension, string fileExtensionDescription, bool allowMultiSelect,
                                                     out string[]? selectedFiles, out bool zipSelected, out string? selectedZipPath)
        {
            selectedFiles       = null;
            zipSelected         = false;
            selectedZipPath     = null;

            string filter = BuildPrimaryImportDialogFilter(fileExtension, fileExtensionDescription);
            using var openFileDialog = new OpenFileDialog
            {
                Multiselect      = allowMultiSelect,
                Filter           = filter,
                FilterIndex      = 1, // Default to specific file type
            };

            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return DialogResult.Cancel;

            string[]? dialogSelectedFiles = openFileDialog.FileNames;
            if (dialogSelectedFiles == null || dialogSelectedFiles.Length == 0)
                return DialogResult.Cancel;

            // Only a single selected PlantTools.zip switches to archive mode, recognised by file
            // name alone with case ignored.
            if (dialogSelectedFiles.Length == 1 && IsPlantToolsZipFile(dialogSelectedFiles[0]))
            {
                zipSelected = true;
                selectedZipPath = dialogSelectedFiles[0];
                return DialogResult.OK;
            }

            // A mix of the archive and regular files is rejected and treated as a cancel, so the
            // primary dialog reopens.
            if (dialogSelectedFiles.Any(IsPlantToolsZipFile))
            {
                Log.Warn("Cannot select both regular files and the ZIP archive. Please select one or the other.");
                return DialogResult.Cancel;
            }

            selectedFiles = dialogSelectedFiles;
            return DialogResult.OK;
        }

        private static string BuildPrimaryImportDialogFilter(string fileExtension, string fileExtensionDescription)
        {
            string primaryFilter = $"{fileExtensionDescription} (*{fileExtension})|*{fileExtension}";
            string zipFilter = "PlantTools Archive (PlantTools.zip)|PlantTools.zip";
            return primaryFilter + "|" + zipFilter;
        }

        private static bool IsPlantToolsZipFile(string? filePath)
        {
            return string.Equals(Path.GetFileName(filePath), ZipFileName, StringComparison.OrdinalIgnoreCase);
        }

        private DialogResult HandleZipImportSelection(string selectedZipPath, string fileExtension, string fileExtensionDescription,
                                                      string zipInternalPath, bool allowMultiSelect,
                                                      ref string? tempExtractionPath, out string[]? selectedFiles)
        {
            selectedFiles = null;

            if (!File.Exists(selectedZipPath))
            {
                Log.Warn($"The selected ZIP archive was not found:\n{selectedZipPath}");
                return DialogResult.Cancel;
            }

            if (!ExtractZipContentsForImport(selectedZipPath, ref tempExtractionPath))
                return DialogResult.Cancel;

            return ShowZipContentsImportDialog(fileExtension, fileExtensionDescription, zipInternalPath, allowMultiSelect,
                                               tempExtractionPath!, out selectedFiles);
        }

        private bool ExtractZipContentsForImport(string selectedZipPath, ref string? tempExtractionPath)
        {
            try
            {
                // A fresh GUID-named folder per extraction keeps repeated imports from colliding
                // with leftovers.
                tempExtractionPath = Path.Combine(Path.GetTempPath(), $"PTZipImport_{Guid.NewGuid():N}");
                Directory.CreateDirectory(tempExtractionPath);
                ZipFile.ExtractToDirectory(selectedZipPath, tempExtractionPath);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Failed to extract ZIP contents: " + ex.Message);
                // Clears the partially extracted folder and resets the path to null, so callers
                // never see a half-filled folder.
                CleanupTempFolder(ref tempExtractionPath);
                return false;
            }
        }

        private static DialogResult ShowZipContentsImportDialog(string fileExtension, string fileExtensionDescription,
                                                                string zipInternalPath, bool allowMultiSelect,
                                                                string tempExtractionPath, out string[]? selectedFiles)
        {
            selectedFiles = null;
            using var zipOpenDialog = new OpenFileDialog();

            // Navigate into the ZIP-internal path if specified
            string initialDir = tempExtractionPath;
            if (!string.IsNullOrEmpty(zipInternalPath))
            {
                string zipInnerPath = Path.Combine(tempExtractionPath, zipInternalPath);
                // An internal path missing from the selected archive silently falls back to the
                // extraction root.
                if (Directory.Exists(zipInnerPath))
                    initialDir = zipInnerPath;
            }

            zipOpenDialog.InitialDirectory = initialDir;
            zipOpenDialog.Multiselect = allowMultiSelect;
            zipOpenDialog.Filter = $"{fileExtensionDescription} (*{fileExtension})|*{fileExtension}";
            zipOpenDialog.Title = "Select files to import from PlantTools.zip";

            if (zipOpenDialog.ShowDialog() != DialogResult.OK)
                return DialogResult.Cancel;

            string[]? selected = zipOpenDialog.FileNames;
            if (selected == null || selected.Length == 0)
                return DialogResult.Cancel;

            selectedFiles = selected;
            return DialogResult.OK;
        }

        /// <summary>
        /// Cleans up the temporary extraction folder if it exists.
        /// </summary>
        public static void CleanupTempFolder(ref string? tempExtractionPath)
        {
            if (string.IsNullOrEmpty(tempExtractionPath)) return;

            try
            {
                if (Directory.Exists(tempExtractionPath))
                    Directory.Delete(tempExtractionPath, true);
            }
            catch
            {
                // Ignore cleanup errors
            }
            // The path is reset even when deletion failed, so a folder that could not be deleted
            // is no longer tracked.
            tempExtractionPath = null;
        }

        // PRIVATE HILFSMETHODEN:

        // Prüft, ob der Projektordner PTFiles enthält
        private bool IsMigrationNeeded()
        {
            string[] files = CollectPTFiles();
            return files != null && files.Length != 0;
        }


        /// <summary>
        /// Copies the current file from the zip archive to a .bak entry before it is overwritten
        /// or removed.
        /// </summary>
        private void CreateBackupInZip(ZipArchive archive, string filePath)
        {
            string entryName = GetEntryName(filePath);
            var existing = archive.GetEntry(entryName);
            // Nothing is backed up for a new entry. Callers may call this unconditionally.
            if (existing == null) return;

            byte[] content;
            using (var stream = existing.Open())
            using (var mem = new MemoryStream())
            {
                stream.CopyTo(mem);
                content = mem.ToArray();
            }

            // Only one backup level exists per entry: an earlier "<entry>.bak" is replaced, so a
            // second overwrite loses the first backup.
            string backupEntryName = entryName + ".bak";
            archive.GetEntry(backupEntryName)?.Delete();

            using var outStream = archive.CreateEntry(backupEntryName).Open();
            outStream.Write(content, 0, content.Length);
            Log.Info("Backup created: " + filePath + ".bak");
        }

        /// <summary>
        /// Ensures the zip archive exists, creating the PlantTools folder and an empty archive if needed.
        /// </summary>
        private void EnsureZipExists()
        {
            string zipPath = GetZipFilePath();
            if (File.Exists(zipPath)) return;

            string toolRoot = Path.Combine(_projectPath, StringConstants.ACPlantToolsFolderName);
            if (!Directory.Exists(toolRoot))
                Directory.CreateDirectory(toolRoot);
            
            using var _ = ZipFile.Open(zipPath, ZipArchiveMode.Create);
        }

        private string GetLockFilePath()
        {
            return GetZipFilePath() + ".lock";
        }

        /// <summary>
        /// Maps a disk path below the project's PlantTools folder to its archive entry name, e.g.
        /// ...\PlantTools\Collections\x.sdc becomes "Collections/x.sdc". Every read, write and
        /// lookup in this class goes through this mapping, so changing it changes which entries
        /// existing archives resolve to.
        /// </summary>
        private string GetEntryName(string filePath)
        {
            string baseDir = Path.Combine(_projectPath, StringConstants.ACPlantToolsFolderName);
            // Always use '/' as a path separator for zip entries
            string entryName = GetRelativePath(baseDir, filePath).Replace(Path.DirectorySeparatorChar, '/');

            // Paths outside the PlantTools folder must not produce entries outside the archive root
            if (entryName.StartsWith(EscapedEntryPrefix, StringComparison.Ordinal))
            {
                string clampedName = ClampEntryNameToArchiveRoot(entryName);
                Log.Warn($"<{filePath}> is outside the project's {StringConstants.ACPlantToolsFolderName} folder, so the zip entry " +
                         $"<{entryName}> would point outside the archive root. Using <{clampedName}> instead.");
                entryName = clampedName;
            }

            return entryName;
        }

        /// <summary>
        /// Removes all <see cref="EscapedEntryPrefix"/> markers from the beginning of an entry name.
        /// </summary>
        private static string ClampEntryNameToArchiveRoot(string entryName)
        {
            // Strips repeated prefixes, so "../../x/a.xml" becomes "x/a.xml". Only leading markers
            // are removed; a "../" later in the name stays.
            string rest = entryName;
            while (rest.StartsWith(EscapedEntryPrefix, StringComparison.Ordinal))
                rest = rest.Substring(EscapedEntryPrefix.Length);
            return rest;
        }

        private static string GetRelativePath(string basePath, string filePath)
        {
            // Without the trailing separator, Uri treats the last folder name as a file, and
            // relative paths would be computed from its parent.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;

            var baseUri = new Uri(basePath);
            var fileUri = new Uri(filePath);

            // Uri.MakeRelativeUri escapes characters such as spaces (%20), so the result is
            // unescaped again to get the literal entry name. A file outside the base folder yields
            // a "../" result, e.g. base C:\P\PlantTools\ and file C:\P\Other\a.xml give
            // "../Other/a.xml".
            return Uri.UnescapeDataString(baseUri.MakeRelativeUri(fileUri).ToString());
        }

        /// <summary>
        /// Returns true for the bookkeeping files that may exist as loose files under the
        /// ACPlantTools folder.
        /// </summary>
        private static bool IsLockRegistryFileName(string fileName)
        {
            foreach (string known in LockRegistryFileNames)
            {
                if (string.Equals(fileName, known, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Decides what counts as PlantTools content for migration. Checks run in order:
        /// bookkeeping names are excluded, then NPO files in a PlantDataManager folder, then
        /// allowed extensions, then PNGs below the symbol palette images, and finally versioned
        /// layout names.
        /// </summary>
        public static bool IsPTFile(string filePath)
        {
            string fileName = Path.GetFileName(filePath);

            // Loose lock/registry bookkeeping files must never be migrated into the zip or shown as content.
            if (IsLockRegistryFileName(fileName))
                return false;

            // Exclude NPO files directly in a "PlantDataManager" folder
            if (fileName.StartsWith("NPO", StringComparison.OrdinalIgnoreCase))
            {
                string parentDir = Path.GetDirectoryName(filePath);
                // Only the direct parent folder name is checked, with EndsWith, so any folder name
                // ending in "PlantDataManager" excludes NPO files too.
                if (parentDir != null && parentDir.EndsWith("PlantDataManager", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            // 1.1. Standard extensions in allow‐list
            string ext = Path.GetExtension(filePath);
            if (!string.IsNullOrEmpty(ext) && AllowedExtensions.Contains(ext))
                return true;

            // 1.2. SWB-PNGs allow‐list
            if (string.Equals(ext, ".png", StringComparison.OrdinalIgnoreCase))
            {
                // normalize full path to OS‐specific separator
                string normPath = filePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                string swbRoot   = SymbolsPaletteImagesPath.Replace('\\', Path.DirectorySeparatorChar);
                // Contains is case-sensitive here, unlike the other checks, so the folder names
                // must match in case.
                if (normPath.Contains(swbRoot))
                    return true;
            }

            // 2. Catch filenames ending with “.layout.<number>”, e.g. .layout.1.8, .layout.1.8.2
            return LayoutWithVersionRegex.IsMatch(fileName);
        }

        /// <summary>
        /// Checks whether the name is a backup file (.bak, .bak.1, .bak.v2, etc.).
        /// </summary>
        public static bool IsBackupFile(string name)
        {
            // Matches names ending in .bak, .bak.<digits> or .bak.v<digits>, ignoring case, e.g.
            // "a.xml.bak", "a.bak.1", "a.bak.v2". "a.bak.old" does not match.
            return !string.IsNullOrEmpty(name) && BakFileRegex.IsMatch(name);
        }

        /// <summary>
        /// Removes backup files (.bak, .bak.v1) and now empty folders from the project's PlantTools folder, except
        /// below its PlantDataManager folder. Each file and folder is passed to the registration cleanup callbacks
        /// before it is deleted.
        /// </summary>
        public void SweepLeftoverBackupsAndEmptyFolders(Action<string> removeRegisteredFile, Action<string> removeRegisteredFolder)
        {
            string toolRoot = Path.Combine(_projectPath, StringConstants.ACPlantToolsFolderName);
            if (!Directory.Exists(toolRoot))
                return;

            string pdmRoot = Path.Combine(toolRoot, StringConstants.PlantDataManagerFolderName);

            // Collect folders deepest-first; the PlantDataManager folder is skipped below
            List<string> folders;
            try
            {
                // Sorting by path length, longest first, puts every subfolder before its parent. A
                // parent emptied by removing its children is then deleted in the same pass.
                folders = Directory.EnumerateDirectories(toolRoot, "*", SearchOption.AllDirectories)
                                   .OrderByDescending(d => d.Length)
                                   .ToList();
            }
            catch (Exception ex)
            {
                Log.Warn("MigrateToZip cleanup: could not enumerate '" + toolRoot + "': " + ex.Message);
                return;
            }

            foreach (string folder in folders)
            {
                // The PlantDataManager folder and everything below it are never swept. The extra
                // separator keeps a sibling such as "PlantDataManager2" from being excluded.
                if (folder.Equals(pdmRoot, StringComparison.OrdinalIgnoreCase) ||
                    folder.StartsWith(pdmRoot + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    continue;

                // Backups go first, so a folder holding only backups becomes empty and is removed
                // right after.
                DeleteBackupFiles(folder, removeRegisteredFile);
                RemoveDirectoryIfEmpty(folder, removeRegisteredFolder);
            }

            // Backups sitting directly in the PlantTools root folder
            DeleteBackupFiles(toolRoot, removeRegisteredFile);
        }

        /// <summary>
        /// Deletes a file, clearing a read-only attribute before.
        /// Returns true if the file doesn't exist anymore afterwards. Failures are logged, never thrown.
        /// </summary>
        public static bool TryDeleteFileClearingReadOnly(string filePath, string context = null)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;

            try
            {
                // A file that is already gone counts as success.
                if (!File.Exists(filePath))
                    return true;

                FileAttributes attributes = File.GetAttributes(filePath);
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    File.SetAttributes(filePath, attributes & ~FileAttributes.ReadOnly);

                File.Delete(filePath);
                return true;
            }
            catch (Exception ex)
            {
                Log.Warn($"Could not delete {context ?? "file"}: {ex.Message} ({filePath})");
                return false;
            }
        }

        private static void DeleteBackupFiles(string directory, Action<string> removeRegisteredFile)
        {
            List<string> backups;
            try
            {
                backups = Directory.EnumerateFiles(directory, "*", SearchOption.TopDirectoryOnly)
                                   .Where(IsBackupFile)
                                   .ToList();
            }
            catch (Exception ex)
            {
                Log.Warn("MigrateToZip cleanup: could not list backups in '" + directory + "': " + ex.Message);
                return;
            }

            foreach (string backup in backups)
            {
                // Registration cleanup runs before deletion, and its failure is only logged, so
                // the file is still deleted.
                TryInvoke(removeRegisteredFile, backup);

                try
                {
                    FileAttributes attributes = File.GetAttributes(backup);
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        File.SetAttributes(backup, attributes & ~FileAttributes.ReadOnly);

                    File.Delete(backup);
                }
                catch (Exception ex)
                {
                    Log.Warn("MigrateToZip cleanup: could not delete backup '" + backup + "': " + ex.Message);
                }
            }
        }

        private static void RemoveDirectoryIfEmpty(string directory, Action<string> removeRegisteredFolder)
        {
            try
            {
                if (Directory.EnumerateFileSystemEntries(directory).Any())
                    return;
            }
            catch (Exception ex)
            {
                Log.Warn("MigrateToZip cleanup: could not check '" + directory + "': " + ex.Message);
                return;
            }

            TryInvoke(removeRegisteredFolder, directory);

            try
            {
                Directory.Delete(directory);
            }
            catch (Exception ex)
            {
                Log.Warn("MigrateToZip cleanup: could not delete empty folder '" + directory + "': " + ex.Message);
            }
        }

        private static void TryInvoke(Action<string> action, string path)
        {
            if (action == null) return;
            try
            {
                action(path);
            }
            catch (Exception ex)
            {
                Log.Warn("MigrateToZip cleanup: registration cleanup failed for '" + path + "': " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes loose lock/registry files (PlantToolsSetup.xml, AcLockInfos.xml) directly from the project's
        /// PlantTools folder, clearing a read-only attribute first.
        /// </summary>
        private void DeleteLooseLockRegistryFiles()
        {
            string toolRoot = Path.Combine(_projectPath, StringConstants.ACPlantToolsFolderName);
            foreach (string fileName in LockRegistryFileNames)
            {
                string filePath = Path.Combine(toolRoot, fileName);
                try
                {
                    if (!File.Exists(filePath))
                        continue;

                    FileAttributes attributes = File.GetAttributes(filePath);
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        File.SetAttributes(filePath, attributes & ~FileAttributes.ReadOnly);

                    File.Delete(filePath);
                    // Deletion is best effort per file. One failure is logged and the other names
                    // are still tried.
                    Log.Info("Deleted legacy lock registry file from disk (" + filePath + ")");
                }
                catch (Exception ex)
                {
                    Log.Warn($"Could not delete legacy lock registry file: {ex.Message} ({filePath})");
                }
            }
        }

    }
}

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization;
using FenroNor.PlantToolsCommon;
using Ionic.Zip;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Backup information exception objects.
    /// </summary>
    [Serializable]
    public class BackupException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public BackupException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BackupException object, <see cref="BackupException"/>, with a specified
        /// error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public BackupException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the BackupException object, <see cref="BackupException"/>, with a specified
        /// error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception, or a null reference (Nothing
        /// in Visual Basic) if no inner exception is specified.</param>
        public BackupException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the BackupException object, <see cref="BackupException"/>, with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected BackupException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Manage backup 
    /// </summary>
    public class Backup
    {
        private readonly bool _createZip;
        private readonly string _backupPath;
        StringCollection _extensionsBlackList;
        private List<BackupInfo> _files = new List<BackupInfo>();
        private List<BackupInfo> _folders = new List<BackupInfo>();

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Backup()
        {
        }

        /// <summary>
        /// Initializes new a object that represents the backup process.
        /// </summary>
        /// <param name="backupPath">Path where the backup should be stored, it is the path to the zip file or Folder.</param>
        /// <param name="createZip">Define if the backup should be zip or stored in a folder.</param>
        public Backup(string backupPath, bool createZip, StringCollection extensionsBlackList = null)
        {
            _backupPath = backupPath;
            _createZip = createZip;
            _extensionsBlackList = extensionsBlackList;
        }

        /// <summary>
        /// True if the backup should be saved in a zip, false otherwise.
        /// </summary>
        public bool CreateZip => _createZip;

        /// <summary>
        /// The path where the backup should be stored, it is the path to the zip file or Folder.
        /// </summary>
        public string BackupPath => _backupPath;

        /// <summary>
        /// Commit the backup: all the backup object should be stored in the backup path.
        /// </summary>
        public void Commit()
        {
            if (_createZip)
            {
                this.CommitBackupToZip();
            }
            else
            {
                this.CommitBackupToFolder();
            }
        }

        /// <summary>
        /// Add a file to the backup.
        /// </summary>
        public void AddFileForBackup(string filePath, string backupPath = null)
        {
            // Extensions are matched exactly as Path.GetExtension returns them, with the leading
            // dot, so the black list must hold entries like ".bak". A file with no extension is
            // checked against an empty string.
            if (_extensionsBlackList != null && _extensionsBlackList.Contains(Path.GetExtension(filePath)))
                return;

            // Duplicates are detected by source path and in-backup path, ignoring case, so adding
            // the same pair twice keeps only the first entry.
            var newBackupInfo = new BackupInfo(filePath, backupPath);
            if (!_files.Contains(newBackupInfo))
                _files.Add(newBackupInfo);
        }

        /// <summary>
        /// Adds a file whose bytes are supplied in memory; on commit these bytes are written
        /// instead of reading the source file, and the source path only supplies the entry name.
        /// </summary>
        public void AddFileForBackup(string filePath, string backupPath, byte[] content)
        {
            if (_extensionsBlackList != null && _extensionsBlackList.Contains(Path.GetExtension(filePath)))
                return;

            BackupInfo backupInfo = new BackupInfo(filePath, backupPath, content);
            // Equality ignores the content, so a second call with the same paths but different
            // bytes is dropped and the first bytes are kept.
            if (!_files.Contains(backupInfo))
                _files.Add(backupInfo);
        }

        /// <summary>
        /// Add a folder to the backup.
        /// </summary>
        public void AddFolderForBackup(string folderPath, string backupPath)
        {
            // The black list is not applied to folders here, and folder contents are copied later
            // without any extension check.
            BackupInfo backupInfo = new BackupInfo(folderPath, backupPath);
            if (!_folders.Contains(backupInfo))
                _folders.Add(backupInfo);
        }

        /// <summary>
        /// The backup is stored in a folder: the method copy all the backup files and folders from the source path to
        /// the backup path, and also copy all the content of the backup folders.
        /// </summary>
        private void CommitBackupToFolder()
        {
            try
            {
                foreach (BackupInfo backup in _files)
                {
                    // Each file starts from the root backup path; a non-empty in-backup path makes
                    // it a subfolder, for example root "D:\Bak" with "Config" gives
                    // "D:\Bak\Config".
                    string backupPath = this._backupPath;
                    string sourceFile = Path.GetFileName(backup.SourcePath);

                    if (!string.IsNullOrEmpty(backup.InBackupPath))
                        backupPath = Path.Combine(backupPath, backup.InBackupPath);

                    if (!Directory.Exists(backupPath))
                        Directory.CreateDirectory(backupPath);

                    string target = Path.Combine(backupPath, sourceFile);

                    // File.Copy without overwrite throws when the target exists, so an earlier
                    // copy is removed first; a later file with the same name in the same subfolder
                    // replaces an earlier one.
                    if (File.Exists(target))
                        File.Delete(target);

                    if (backup.Content != null)
                    {
                        File.WriteAllBytes(target, backup.Content);
                    }
                    else
                    {
                        File.Copy(backup.SourcePath, target);
                    }
                }

                // Only the top level of each folder is copied; subfolders and their files are not
                // included.
                foreach (BackupInfo backup in _folders)
                {
                    string backupPath = this._backupPath;

                    if (!string.IsNullOrEmpty(backup.InBackupPath))
                        backupPath = Path.Combine(backupPath, backup.InBackupPath);

                    if (!Directory.Exists(backupPath))
                        Directory.CreateDirectory(backupPath);

                    // The pattern variable gives a name to the array in the condition; an empty
                    // folder is skipped, but a missing source folder makes GetFiles throw.
                    if (Directory.GetFiles(backup.SourcePath, "*", SearchOption.TopDirectoryOnly) is var filesInDirectories
                        && filesInDirectories != null && filesInDirectories.Length != 0)
                    {
                        foreach (string file in filesInDirectories)
                        {
                            string sourceFile = Path.GetFileName(file);
                            string target = Path.Combine(backupPath, sourceFile);

                            if (File.Exists(target))
                                File.Delete(target);

                            File.Copy(file, target);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new BackupException(e.Message, e);
            }
        }

        /// <summary>
        /// The backup is stored in a zip: the method compress all the backup files and folders from the source path to
        /// a zip file (the backup path), and also compress all the content of the backup folders.
        /// </summary>
        private void CommitBackupToZip()
        {
            try
            {
                using (ZipFile zip = new ZipFile())
                {
                    // An existing archive is deleted before the new one is built, so a failure
                    // after this line leaves no archive at all.
                    if (File.Exists(_backupPath))
                        File.Delete(_backupPath);

                    // The parent folder of the archive path must exist before Save, which does not
                    // create it.
                    string directoryPath = PathHelper.RemoveLastComponent(_backupPath);
                    if (!Directory.Exists(directoryPath))
                        Directory.CreateDirectory(directoryPath);

                    foreach (BackupInfo backup in _files)
                    {
                        if (backup.Content != null)
                        {
                            // In-memory content becomes an entry named after the source file,
                            // placed under the in-backup path when one is given.
                            string path = string.IsNullOrEmpty(backup.InBackupPath) ? Path.GetFileName(backup.SourcePath) : Path.Combine(backup.InBackupPath, Path.GetFileName(backup.SourcePath));
                            zip.AddEntry(path, backup.Content);
                        }
                        else
                        {
                            // The in-backup path is the directory inside the archive; null or
                            // empty places the file at the root.
                            zip.AddFile(backup.SourcePath, backup.InBackupPath ?? string.Empty);
                        }
                    }

                    foreach (BackupInfo backup in _folders)
                    {
                        if (Directory.GetFiles(backup.SourcePath, "*", SearchOption.TopDirectoryOnly) is var filesInDirectories
                            && filesInDirectories != null && filesInDirectories.Length != 0)
                        {
                            foreach (string file in filesInDirectories)
                            {
                                // Two files with the same name going to the same archive directory
                                // make the library throw, which surfaces as a BackupException.
                                zip.AddFile(file, backup.InBackupPath ?? string.Empty);
                            }
                        }
                    }

                    // Nothing is written to disk until this call, so a failure while adding
                    // entries leaves no partial archive.
                    zip.Save(_backupPath);
                }
            }
            catch (Exception e)
            {
                throw new BackupException(e.Message, e);
            }
        }

        /// <summary>
        /// Information about source and target path of a file or folder.
        /// </summary>
        private class BackupInfo : IEquatable<BackupInfo>
        {
            public readonly string SourcePath;
            public readonly string InBackupPath;
            public readonly byte[] Content;

            public BackupInfo(string sourcePath, string inBackupPath)
            {
                this.SourcePath = sourcePath;
                this.InBackupPath = inBackupPath;
            }
            
            public BackupInfo(string sourcePath, string inBackupPath, byte[] content)
            {
                this.SourcePath = sourcePath;
                this.InBackupPath = inBackupPath;
                this.Content = content;
            }

            public override bool Equals(object obj)
            {
                return this.Equals(obj as BackupInfo);
            }

            public bool Equals(BackupInfo other)
            {
                if (other == null)
                    return false;

                if (ReferenceEquals(this, other))
                    return true;

                return string.Equals(this.SourcePath, other.SourcePath, StringComparison.OrdinalIgnoreCase) && string.Equals(this.InBackupPath, other.InBackupPath, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    int hash = 17;
                    // Lower-casing keeps the hash consistent with the case-insensitive Equals; a
                    // null path contributes 0, matching string.Equals treating two nulls as equal.
                    hash = hash * 23 + (SourcePath?.ToLowerInvariant().GetHashCode() ?? 0);
                    hash = hash * 23 + (InBackupPath?.ToLowerInvariant().GetHashCode() ?? 0);
                    return hash;
                }
            }
        }
    }
}

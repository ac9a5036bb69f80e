/*
 * Provides the shared presync and sync workflow for one sync category, while subclasses supply
 * PreSyncInternal and SynchronizeInternal. Presync runs at most once per instance until
 * PreSyncDone is reset. It reports the category name through StatusEvent, clears the backup list,
 * and turns any thrown exception into the category's exception state. Synchronize runs Presync
 * first if needed and returns null when the category is in exception state. It returns
 * NothingToSync when no item has changes, and otherwise calls SynchronizeInternal and catches
 * failures into an Error result. Static helpers compare files, zip entries and XML nodes so
 * subclasses can decide which items differ.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Linq;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Presync catches this like any other exception and stores it as the category's exception
    /// state.
    /// </summary>
    public class PreSyncCancelException : Exception
    {

      public PreSyncCancelException(): base() { }
      public PreSyncCancelException(string message) : base(message) { }
      public PreSyncCancelException(string message, Exception inner) : base(message, inner) { }
    }

    public abstract class SyncCategoryBase
    {
        #region -- Private Fields --

         /// <summary>
         /// Sync options from the constructor, exposed through SyncInfo.
         /// </summary>
         protected ISyncInfo _syncInfo;
        /// <summary>
        /// Set only by Presync when presync work throws. A non-null value marks the category as
        /// unable to sync.
        /// </summary>
        private Exception _exception;

        #endregion -- Private Fields --
  
        /// <summary>
        /// Not filled by this class. HasChanges and HasWarnings are computed from these items.
        /// </summary>
        protected List<SyncItem> _items = new List<SyncItem>();
        /// <summary>
        /// Relative paths collected through AddFileToBackup, without duplicates or empty entries,
        /// and cleared at the start of each presync run.
        /// </summary>
        private List<string> _filesToBackup = new List<string>();
        private static ILog Log => LogHelper.Log();

        public event EventHandler<StatusEventArgs> StatusEvent;

        #region -- Protected Constructors --

        protected SyncCategoryBase(ISyncInfo syncInfo)
        {
            _syncInfo = syncInfo;
        }

        #endregion -- Protected Constructors --

        #region -- Abstract Properties and Methods --

        public abstract string DisplayName { get; }

        /// <summary>
        /// Returns the live list rather than a copy, so callers see later additions and their own
        /// changes affect the category.
        /// </summary>
        public List<string> GetFilesToBackup() => _filesToBackup;

        public abstract bool IsHierarchical { get; }

        protected abstract void SynchronizeInternal();
        protected abstract void PreSyncInternal();

        #endregion -- Abstract Properties and Methods --

        #region -- Public Methods --

        public CategorySyncResult Synchronize()
        {
            // After a failed presync, Synchronize returns null instead of a result, so callers
            // must handle null.
            if (IsException)
            {
                return null;
            }
            var result = new CategorySyncResult
            {
                CategoryName = DisplayName
            };

            //always make sure we have performed a presync before attempting a synchronization
            if (!PreSyncDone)
            {
                // Presync may set the exception here, so it is rechecked after the presync.
                Presync();
                if (IsException)
                {
                    return null;
                }
            }

            result.ResultType = SyncResultType.Success;

            // With no items, or no item with changes, SynchronizeInternal is skipped.
            if (!HasChanges)
            {
                result.ResultType = SyncResultType.NothingToSync;
                return result;
            }

            try
            {
                SynchronizeInternal();
            }
            catch (PlantSyncException psEx)
            {
                // Both catch blocks record failures the same way, so an exception from
                // SynchronizeInternal never escapes Synchronize. It becomes an Error result
                // carrying the message and the exception.
                Log.Error("[DoSynchronize]: ", psEx);
                result.ResultType = SyncResultType.Error;
                result.ResultDescription = psEx.Message;
                result.Exception = psEx;
            }
            catch(Exception ex)
            {
                Log.Error("[DoSynchronize]: ", ex);
                result.ResultType = SyncResultType.Error;
                result.ResultDescription = ex.Message;
                result.Exception = ex;
            }

            return result;
        }

        public void Presync()
        {
            //only run presync once.
            if (PreSyncDone)
            {
                return;
            }

            // Exceptions are stored rather than rethrown, so callers learn of a failure through
            // IsException and ExceptionMessage.
            try
            {
                var message = this.DisplayName;
                RaiseStatusEvent(this, message, false);
                // Clearing before PreSyncInternal means the backup list reflects only the latest
                // presync run.
                ClearFilesToBackup();
                PreSyncInternal();
            }
            catch (PreSyncCancelException pscEx)
            {
                Log.Error("[PreSync] - exception",pscEx);
                _exception = pscEx;
            }
            catch(Exception ex)
            {
                Log.Error("[PreSync] - exception", ex);
                _exception = ex;
            }
            finally
            {
                // Set in finally so that a failed presync is not retried on the next Synchronize
                // or SyncItems access.
                PreSyncDone = true;
            }
        }

        #endregion -- Public Methods --

        #region -- Public Properties --

        public bool HasChanges
        {
            get
            {
                // Stops at the first changed item, and an empty list gives false.
                foreach (var configItem in _items)
                {
                    if (configItem.HasChanges)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool HasWarnings
        {
            get
            {
                foreach (var syncItem in _items)
                {
                    if (syncItem.HasWarnings)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public ISyncInfo SyncInfo => _syncInfo;

        //indicates that the category is unable to presync
        public bool IsException => _exception != null;

        //string describing the cause of the presync exception.
        public string ExceptionMessage => _exception != null ? _exception.Message : string.Empty;

        /// <summary>
        /// Reading the items triggers presync on first access, so the list is populated before it
        /// is returned.
        /// </summary>
        public virtual ReadOnlyCollection<SyncItem> SyncItems
        {
            get
            {
                if (!PreSyncDone)
                {
                    Presync();
                }
                return _items.AsReadOnly();
            }
        }

        /// <summary>
        /// The setter is public, and resetting the value to false lets Presync run again.
        /// </summary>
        public bool PreSyncDone { get; set; }

        //cancel the sync
        public static bool PreSyncCancel { get; set; }
        #endregion -- Public Properties --

        #region -- Protected Methods --

        protected void RaiseStatusEvent(object sender, string status, bool isDetailStatus)
        {
            // No event args are built when nobody is subscribed.
            if (StatusEvent != null)
            {
                var statusEventArgs = new StatusEventArgs(status, isDetailStatus);
                StatusEvent(sender, statusEventArgs);
            }
        }

        protected void AddFileToBackup(string relativeFilePath)
        {
            // The check uses default case-sensitive string equality, so paths differing only in
            // case are both kept.
            if (!string.IsNullOrEmpty(relativeFilePath) && !_filesToBackup.Contains(relativeFilePath))
            {
                _filesToBackup.Add(relativeFilePath);
            }
        }

        //checks if the two files passed in by the path have the same content
        protected static bool FilesHaveSameContent(string file1, string file2)
        {
            // Missing names or missing files count as equal, so such pairs are not reported as
            // differing.
            if (string.IsNullOrEmpty(file1) || string.IsNullOrEmpty(file2))
            {
                return true;
            }
            if (!File.Exists(file1) || !File.Exists(file2))
            {
                return true;
            }

            FileInfo fileInfo1 = new FileInfo(file1);
            FileInfo fileInfo2 = new FileInfo(file2);
            // A length mismatch decides the result without reading either file.
            if (fileInfo1.Length != fileInfo2.Length)
            {
                return false;
            }
            using (MD5 md5 = MD5.Create())
            {
                // FileShare.ReadWrite lets the files be read while another handle has them open
                // for writing.
                using (FileStream fileStream1 = new FileStream(file1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (FileStream fileStream2 = new FileStream(file2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // Compute the MD5 hash of both files
                    byte[] hash1 = md5.ComputeHash(fileStream1);
                    byte[] hash2 = md5.ComputeHash(fileStream2);
                    return hash1.SequenceEqual(hash2);
                }
            }
        }

        //checks if the two files passed by the path have the same content
        protected static bool FilesHaveSameContent(PTZipFileManager zip1, string path1, PTZipFileManager zip2, string path2)
        {
            // Same rule as the file overload: empty paths, missing entries or null content count
            // as equal.
            if (string.IsNullOrEmpty(path1) || string.IsNullOrEmpty(path2))
            {
                return true;
            }
            if (!zip1.FileExists(path1) || !zip2.FileExists(path2))
            {
                return true;
            }

            var content1 = zip1.ReadFileBytesFromZip(path1);
            var content2 = zip2.ReadFileBytesFromZip(path2);

            if (content1 == null || content2 == null)
            {
                return true;
            }
            // Compare the byte arrays
            if (content1.Length != content2.Length)
            {
                return false;
            }

            // Lengths match here, so a byte-by-byte comparison decides.
            return content1.SequenceEqual(content2);
        }

        protected static bool AreXmlNodesEqual(XmlNode node1, XmlNode node2)
        {
            // Two nulls are equal, and exactly one null is not.
            if (node1 == null && node2 == null)
            {
                return true;
            }
            if (node1 == null || node2 == null)
            {
                return false;
            }

            string normalizedXml1;
            string normalizedXml2;
            // XElement.Parse drops insignificant whitespace, so nodes that differ only in
            // indentation compare equal before DeepEquals checks names, attributes and content.
            try
            {
                // Convert to XDocument for robust comparison
                XElement element1 = XElement.Parse(node1.OuterXml);
                XElement element2 = XElement.Parse(node2.OuterXml);

                // Compare XML structure and content
                return XNode.DeepEquals(element1, element2);
            }
            catch
            {
                // Reached when either OuterXml does not parse as a single element. The normalized
                // strings are then compared ignoring case.
                normalizedXml1 = NormalizeXml(node1.OuterXml);
                normalizedXml2 = NormalizeXml(node2.OuterXml);

                // Fallback to manual comparison
                return string.Equals(normalizedXml1, normalizedXml2, StringComparison.OrdinalIgnoreCase);
            }

        }

        protected static string GetRelativePath(string basePath, string filePath)
        {
            // Make sure the base path ends with a directory separator
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // Without the trailing separator, MakeRelativeUri treats the last folder as a
                // file. With base C:\a\b and file C:\a\b\c.xml it would give b/c.xml instead of
                // c.xml.
                basePath += Path.DirectorySeparatorChar;
            }

            // The Uri constructor needs absolute paths. C:\proj and C:\proj\my files\x.xml give my
            // files/x.xml, with forward slashes and %20 turned back into a space.
            Uri baseUri = new Uri(basePath);
            Uri fileUri = new Uri(filePath);

            // Calculate the relative path
            return Uri.UnescapeDataString(baseUri.MakeRelativeUri(fileUri).ToString());
        }

        #endregion -- Protected Methods --

        #region -- Private Methods --

        static string NormalizeXml(string xml)
        {
            // A string that does not load falls back to stripping line breaks and tabs and halving
            // runs of spaces in a single pass, so four spaces become two rather than one.
            try
            {
                // Normalize XML by reformatting without indentation
                XmlDocument doc = new XmlDocument();
                // Reloading and writing without indentation removes formatting differences between
                // otherwise equal documents.
                doc.LoadXml(xml);

                using (StringWriter sw = new StringWriter())
                using (XmlTextWriter writer = new XmlTextWriter(sw))
                {
                    writer.Formatting = Formatting.None; // Remove indentation
                    doc.WriteContentTo(writer);
                    return sw.ToString();
                }
            }
            catch
            {
                // Fallback for malformed XML
                return xml.Trim().Replace("\r\n", "").Replace("\n", "").Replace("\t", "").Replace("  ", " ");
            }
        }

        private void ClearFilesToBackup()
        {
            _filesToBackup.Clear();
        }
        #endregion -- Private Methods --
    }
}

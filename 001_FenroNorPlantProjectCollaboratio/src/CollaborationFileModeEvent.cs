/*
 * Passes collaboration-mode changes for project files to subscribers through one static event.
 * Callers raise it with a PnPProjectFile, an array of them, or a path or guid that is looked up in
 * the current project's Misc part. Each non-null file produces one CollaborationFileModeArgs,
 * which resolves the file's path once when it is built. Handlers call IsFileModeChanged to test
 * whether a path they hold is the affected file. Because the event is static, every subscription
 * is shared across the process and remains until it is removed.
 */
using System;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using FenroNor.PlantToolLogger;
using pp = Autodesk.ProcessPower.PlantInstance;

namespace FenroNor.PlantProjectCollaboration
{
    public class CollaborationFileModeArgs : EventArgs
    {
        private static ILog Log => LogHelper.Log();

        public CollaborationFileModeArgs(PnPProjectFile projectItem, CollaborationMode collaborationMode)
        {
            ProjectFile = projectItem;
            CollaborationMode = collaborationMode;
            // The path is resolved once, when the arguments are built; a file not found has none.
            FilePath = ProjectFile != null ? CollaborationUtils.GetResolvedFilePath(ProjectFile) : null;
        }

        /// <summary>
        /// The file is looked up in the current project's Misc part. If no file is found, both
        /// ProjectFile and FilePath are null.
        /// </summary>
        public CollaborationFileModeArgs(string filePathOrGuid, CollaborationMode collaborationMode) : this(MiscUtils.GetMiscProjectFile(pp.PlantApplication.CurrentProject, filePathOrGuid), collaborationMode)
        {
        }

        public PnPProjectFile ProjectFile { get; }

        public CollaborationMode CollaborationMode { get; }

        public string FilePath { get; }

        /// <summary>
        /// True when checkName (case-insensitive) is the path of the file whose mode changed
        /// </summary>
        public bool IsFileModeChanged(string checkName)
        {
            var result = false;
            if (!string.IsNullOrWhiteSpace(checkName))
            {
                // Both sides are uppercased, so the match ignores case. A null FilePath never
                // matches, because Equals(null) returns false. A null or whitespace checkName also
                // returns false.
                var checkFile = checkName.ToUpper();
                var currentFile = FilePath?.ToUpper();
                if (checkFile.Equals(currentFile))
                {
                    result = true;
                }
            }
            return result;
        }
    }

    public class CollaborationFileModeEvent
    {
        private static ILog Log => LogHelper.Log();

        public static void RaiseCollaborationFileModeChange(PnPProjectFile pnpProjectFile, CollaborationMode collaborationMode)
        {
            // Nothing is raised for a null file or when there are no subscribers. Handlers run
            // synchronously inside this call, in the order they subscribed.
            if (pnpProjectFile != null && CollaborationFileModeEventHandler != null)
            {
                CollaborationFileModeEventHandler(new CollaborationFileModeArgs(pnpProjectFile, collaborationMode));
            }
        }

        public static void RaiseCollaborationFileModeChange(PnPProjectFile[] pnpProjectFileCollection, CollaborationMode collaborationMode)
        {
            if (pnpProjectFileCollection != null && pnpProjectFileCollection.Length > 0 && CollaborationFileModeEventHandler != null)
            {
                // Each element goes through the single-file overload, so null entries are skipped
                // and the other files still raise.
                foreach (var item in pnpProjectFileCollection)
                {
                    RaiseCollaborationFileModeChange(item, collaborationMode);
                }
            }
        }

        /// <summary>
        /// Raises the event for the file registered under the given path in the current project's misc part
        /// </summary>
        public static void RaiseCollaborationFileModeChange(string filePathOrGuid, CollaborationMode collaborationMode)
        {
            // If the lookup finds nothing it returns null, and the single-file overload then
            // raises nothing.
            RaiseCollaborationFileModeChange(MiscUtils.GetMiscProjectFile(pp.PlantApplication.CurrentProject, filePathOrGuid), collaborationMode);
        }

        public delegate void CollaborationFileModeEventHandlerDelegate(CollaborationFileModeArgs e);

        public static event CollaborationFileModeEventHandlerDelegate CollaborationFileModeEventHandler;
    }
}

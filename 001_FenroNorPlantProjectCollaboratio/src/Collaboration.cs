/*
 * Deletes the local working copy of a project file that is under document control and not checked
 * out by the current user. Any open AutoCAD document for that path is closed without saving before
 * the file is deleted. For spec items the .pspc file and the matching .pspx file are both deleted.
 * Each delete resets the file's attributes and retries while the file is still present, and any
 * exception is logged with the path rather than thrown.
 */
using System;
using System.IO;
using log4net;
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.ProjectManager;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.PlantProjectCollaboration
{
    public class Collaboration
    {
        public static ILog Log => LogHelper.Log();

        public void RemoveFileFromLocalWorkspace(PnPProjectFile pFile,
            DocumentServer documentServer)
        {
            if (null == pFile || null == documentServer)
                return;
            // Files outside document control, and files the current user has checked out, are not
            // touched.
            if (!documentServer.IsUnderDocumentControl(pFile) || documentServer.CheckedOutByMe(pFile))
                return;
            var fileToRemove = documentServer.LocalResolvedFilePath(pFile);
            if (string.IsNullOrEmpty(fileToRemove) || !File.Exists(fileToRemove)) return;

            // remove the file from ACAD drawing list (if the drawing is still opened within the project session,
            // the recycled file must be closed first)
            foreach (Document doc in Application.DocumentManager)
            {
                // The match is case-insensitive on the resolved path. Only the first matching
                // document is closed, so an open drawing cannot hold the file while it is deleted.
                if (string.Compare(doc.Name, fileToRemove, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    doc.CloseAndDiscard();
                    break;
                }
            }

            try
            {
                if (pFile is PnPProjectSpecItem)
                {
                    var pspcFile = Path.ChangeExtension(fileToRemove, ".pspc");
                    DeleteLocalReadOnlyFile(pspcFile);

                    // fileToRemove is reassigned before the second delete, so a failure there is
                    // logged under the .pspx path.
                    fileToRemove = Path.ChangeExtension(pspcFile, ".pspx");
                }

                DeleteLocalReadOnlyFile(fileToRemove);
            }
            catch (Exception e)
            {
                Log.Error($"<{fileToRemove}>: {e.Message}", e);
            }
        }

        private void DeleteLocalReadOnlyFile(string filePath)
        {
            // The loop stops once the file is gone or after at most 11 attempts: count reaches 11,
            // and 11 <= 10 is false. Setting the attributes to Normal on each pass clears
            // read-only.
            var count = 0;
            var countNumber = 10;

            do
            {
                File.SetAttributes(filePath, FileAttributes.Normal);
                File.Delete(filePath);
                count++;
            } while (File.Exists(filePath) && count <= countNumber);
        }
    }
}

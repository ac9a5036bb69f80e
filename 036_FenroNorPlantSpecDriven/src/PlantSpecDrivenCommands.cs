/*
 * Registers the AutoCAD commands for the spec-driven tools and a helper that lists command names
 * for licensing. Most commands read the current project from the Manager singleton and then show
 * or hide palettes, open the main form or run the project setup dialog. A diagnostic command opens
 * one P&ID drawing in several ways and prints the object id that the data links map a given row to
 * in each opened database. GetACPCommandsList finds the public static command methods through
 * reflection and caches their upper-cased names in the shared static list on the first call
 * without a license.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FenroNor.PlantProjectSetup.PlantProjectSetup;

using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using DocumentExtension = Autodesk.AutoCAD.ApplicationServices.DocumentExtension;
using PPApplication = Autodesk.ProcessPower.PlantInstance.PlantApplication;

namespace FenroNor.PlantSpecDriven
{
    public class PlantSpecDrivenCommands
    {
        /// <summary>
        /// Cache filled only by GetACPCommandsList. It stays null until a call without a license
        /// finds at least one qualifying command, so until then each such call runs the reflection
        /// scan again.
        /// </summary>
        public static List<string> _acpCommandsList = null;

        /// <summary>
        /// Fetched from the shared logger helper on every access rather than stored.
        /// </summary>
        private static ILog Log { get => PlantToolLogger.LogHelper.Log(); }

        [CommandMethod("AQAPTRemoveDuplicateBelvoViaToolsFolder", CommandFlags.NoActionRecording)]
        public void RemoveDuplicateBelvoViaToolsFolder()
        {
            // Does all its work in the collaboration utility; this command adds no checks or error
            // handling of its own.
            FenroNor.PlantProjectCollaboration.CollaborationUtils.RemoveDuplicateACPlantToolsFolder();
        }

        #region  Palette Support
        [CommandMethod("PelberaPSDPalette", CommandFlags.NoActionRecording)]
        public void PelberaPSDPaletteCommand()
        {
            ProjectManager projectManager = Manager.Instance.CurrentProjectManager;
            // With no open project or no config manager there is nothing to toggle, so the command
            // returns without a message.
            if (projectManager == null || projectManager.ConfigsMng == null)
            {
                return;
            }

            try
            {
                // The else-if condition is the exact negation of this one, so each call either
                // shows or hides the palette. It shows only when active configs exist and the
                // palette is hidden; in every other case it hides it.
                if (projectManager.ConfigsMng.HasActiveConfigs
                    && !Manager.IsPSDPaletteVisible())
                {
                    Manager.ShowPalette();
                }
                else if (!projectManager.ConfigsMng.HasActiveConfigs
                         || Manager.IsPSDPaletteVisible())
                {
                    Manager.HidePalette();
                }
            }
            catch (System.Exception e)
            {

                Log.Error("[PelberaPSDPaletteCommand] - ex", e);
                // Each command passes its own error code (904, 905, 906) so the dialog tells them
                // apart; the exception message becomes the dialog's second text.
                const int error = 904;
                string title = FenroNor.PlantToolResources.Resources.PlantToolsResources.ErrorText;
                string titleFTP = e.Message;
                System.Exception exc = e;
                GenericDialog.ShowError(error, title, titleFTP, exc);
            }
        }

        [CommandMethod("PelberaPSDInconsistencies", CommandFlags.NoActionRecording)]
        public void PelberaPSDInconsistenciesCommand()
        {
            ProjectManager projectManager = Manager.Instance.CurrentProjectManager;
            if (projectManager == null || projectManager.ConfigsMng == null)
            {
                return;
            }

            // The inconsistencies palette is shown only when at least one link handler is
            // configured; with none, each call hides it.
            bool detectLinkHandlers = projectManager.ConfigsMng.LinkHandlers.Count > 0;
            try
            {
                if (detectLinkHandlers)
                {
                    Manager.ShowInconsistenciesPalette();
                }
                else
                {
                    Manager.HideInconsistenciesPalette();
                }
            }
            catch (System.Exception e)
            {

                Log.Error("[PelberaPSDInconsistenciesCommand] - ex", e);
                const int error = 905;
                string title = FenroNor.PlantToolResources.Resources.PlantToolsResources.ErrorText;
                string titleFTP = e.Message;
                System.Exception exc = e;
                GenericDialog.ShowError(error, title, titleFTP, exc);
            }
        }
        #endregion

        #region Other Commands
        [CommandMethod("PelberaPSD", CommandFlags.NoActionRecording)]
        public static void PelberaPSDCommand()
        {
            try
            {
                // Static command, unlike the palette commands, so it is also included by the
                // reflection scan in GetACPCommandsList.
                Manager.Instance.ShowMainForm();
            }
            catch (System.Exception e)
            {
                Log.Error("[PelberaPSDCommand] - ex", e);
                const int error = 906;
                string title = FenroNor.PlantToolResources.Resources.PlantToolsResources.ErrorText;
                string titleFTP = e.Message;
                System.Exception exc = e;
                GenericDialog.ShowError(error, title, titleFTP, exc);
            }
        }

        /// <summary>
        /// Session flag runs the command in the application context rather than a single document.
        /// The using block disposes the setup object once the modal dialog closes.
        /// </summary>
        [CommandMethod("PelberaPSDPlantProjectSetup", CommandFlags.Session | CommandFlags.NoHistory | CommandFlags.NoUndoMarker)]
        public static void PDSPlantProjectSetup()
        {
            using (FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup plantProjectSetup = new FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup(ModuleKey.PlantSpecDrivenAPI, 
                                                                               FenroNor.PlantToolResources.Resources.PlantToolsResources.ApplicationIconPSD))
            {
                plantProjectSetup.ShowDialog();
            }
        }

        /// <summary>
        /// Diagnostic command: it reads the same drawing six ways with ReadDwgFile and once as an
        /// opened document, looks up the same row in each, and prints all results together.
        /// </summary>
        [CommandMethod("PelberaGetObjectIdTest", CommandFlags.Session | CommandFlags.NoHistory | CommandFlags.NoUndoMarker)]
        public static void GetObjectId()
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            // Prompt for the P&ID PnPID
            PromptIntegerOptions options = new PromptIntegerOptions("\nEnter the P&Id drawing PnPID: ");
            options.AllowZero = false;
            options.AllowNegative = false;
            options.DefaultValue = 501; // Sample PnP P&Id drawing
            int dwgId = ed.GetInteger(options).Value;

            // Prompt for the sample EI PnPID
            options = new PromptIntegerOptions("\nEnter the P&Id EngineeringItems PnPID: ");
            options.AllowZero = false;
            options.AllowNegative = false;
            options.DefaultValue = 132449;
            int rowId = ed.GetInteger(options).Value;

            // Drawing path and data links come from the "PnId" project part; the cast to
            // PnPProjectFile gives the resolved path on disk.
            Project pms = PPApplication.CurrentProject.ProjectParts["PnId"];
            DataLinksManager dlm = pms.DataLinksManager;
            string dwgPath = ((PnPProjectFile)pms.GetDwgFile(dwgId)).ResolvedFilePath;

            // Class name and Description are read only for the report; the cast assumes
            // Description holds a string.
            PnPRow pnpRow = dlm.GetPnPDatabase().GetRow(rowId);
            string className = pnpRow.ClassName;
            string pnpDescription = (string)pnpRow["Description"];

            // Test for the empty/not empty database handling in the MakeAcDbObjectId method
            // In these cases the ppObjectId and associated acDbObjectId are always null

            #region Test placed here to not bother with in other code

            // FileOpenMode.OpenForReadAndReadShare
            ObjectId acDbObjectId1 = ObjectId.Null;
            PpObjectId ppObjectId1 = PpObjectId.Null;
            
            // Database(false, true) builds no default drawing and attaches no document.
            // CloseInput(true) loads the whole file into memory, so the lookup runs on an
            // in-memory copy that is disposed when the block ends.
            using (Database acDb1 = new Database(false, true))
            {
                acDb1.ReadDwgFile(dwgPath, FileOpenMode.OpenForReadAndReadShare, true, null);
                acDb1.CloseInput(true);
                acDbObjectId1 = GetObjectId(dlm, rowId, acDb1, out ppObjectId1);
            }

            // FileOpenMode.OpenForReadAndAllShare
            ObjectId acDbObjectId2 = ObjectId.Null;
            PpObjectId ppObjectId2 = PpObjectId.Null;
            
            using (Database acDb2 = new Database(false, true))
            {
                acDb2.ReadDwgFile(dwgPath, FileOpenMode.OpenForReadAndAllShare, true, null);
                acDb2.CloseInput(true);
                acDbObjectId2 = GetObjectId(dlm, rowId, acDb2, out ppObjectId2);
            }

            // FileOpenMode.OpenForReadAndWriteNoShare
            ObjectId acDbObjectId3 = ObjectId.Null;
            PpObjectId ppObjectId3 = PpObjectId.Null;
            using (Database acDb3 = new Database(false, true))
            {
                acDb3.ReadDwgFile(dwgPath, FileOpenMode.OpenForReadAndWriteNoShare, true, null);
                acDb3.CloseInput(true);
                acDbObjectId3 = GetObjectId(dlm, rowId, acDb3, out ppObjectId3);
            }

            // FileOpenMode.OpenTryForReadShare
            ObjectId acDbObjectId4 = ObjectId.Null;
            PpObjectId ppObjectId4 = PpObjectId.Null;
            using (Database acDb4 = new Database(false, true))
            {
                acDb4.ReadDwgFile(dwgPath, FileOpenMode.OpenTryForReadShare, true, null);
                acDb4.CloseInput(true);
                acDbObjectId4 = GetObjectId(dlm, rowId, acDb4, out ppObjectId4);
            }

            // FileShare.Read
            ObjectId acDbObjectId5 = ObjectId.Null;
            PpObjectId ppObjectId5 = PpObjectId.Null;
            
            using (Database acDb5 = new Database(false, true))
            {
                // These two blocks use the FileShare overload of ReadDwgFile instead of
                // FileOpenMode; otherwise they match the blocks above.
                acDb5.ReadDwgFile(dwgPath, FileShare.Read, true, null);
                acDb5.CloseInput(true);
                acDbObjectId5 = GetObjectId(dlm, rowId, acDb5, out ppObjectId5);
            }

            // FileShare.ReadWrite
            ObjectId acDbObjectId6 = ObjectId.Null;
            PpObjectId ppObjectId6 = PpObjectId.Null;
            using (Database acDb6 = new Database(false, true))
            {
                acDb6.ReadDwgFile(dwgPath, FileShare.ReadWrite, true, null);
                acDb6.CloseInput(true);
                acDbObjectId6 = GetObjectId(dlm, rowId, acDb6, out ppObjectId6);
            }

            // OpenDwg
            ObjectId acDbObjectId7 = ObjectId.Null;
            PpObjectId ppObjectId7 = PpObjectId.Null;
            // The drawing is opened read-only as a real document so the data links can supply its
            // database through GetDrawing.
            Document acADoc = DocumentCollectionExtension.Open(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager,
                                                                dwgPath,
                                                                true);

            // Opening a document makes it active, so the original document is made active again
            // before the lookup.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = doc;
            Database acDb7 = dlm.GetDrawing(dwgId);
            acDbObjectId7 = GetObjectId(dlm, rowId, acDb7, out ppObjectId7);

            // The temporary document is closed with changes discarded once its object id has been
            // read.
            DocumentExtension.CloseAndDiscard(acADoc);
            #endregion

            // One line per open mode; each shows the AutoCAD ObjectId and the dbHandle from the
            // data-links PpObjectId, so the results can be compared side by side.
            string info = "\n\n---------------------------------------------------------------------------------";
            info += $"\ndwgId: <{dwgId}> (<{dwgPath}>)";
            info += $"\nrowId: <{rowId}> (<{className}>, <{pnpDescription}>)";
            info += "\n- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -";
            info += $"\nobjId from ReadDwgFile (FileOpenMode.OpenForReadAndReadShare): <{acDbObjectId1}> (PpObjectId.dbHandle: <{ppObjectId1.dbHandle}>";
            info += $"\nobjId from ReadDwgFile (FileOpenMode.OpenForReadAndAllShare): <{acDbObjectId2}> (PpObjectId.dbHandle: <{ppObjectId2.dbHandle}>";
            info += $"\nobjId from ReadDwgFile (FileOpenMode.OpenForReadAndWriteNoShare): <{acDbObjectId3}> (PpObjectId.dbHandle: <{ppObjectId3.dbHandle}>";
            info += $"\nobjId from ReadDwgFile (FileOpenMode.OpenTryForReadShare): <{acDbObjectId4}> (PpObjectId.dbHandle: <{ppObjectId4.dbHandle}>\n";
            info += $"\nobjId from ReadDwgFile (FileShare.Read): <{acDbObjectId5}> (PpObjectId.dbHandle: <{ppObjectId5.dbHandle}>";
            info += $"\nobjId from ReadDwgFile (FileShare.ReadWrite): <{acDbObjectId6}> (PpObjectId.dbHandle: <{ppObjectId6.dbHandle}>\n";
            info += $"\nobjId from OpenDwgFile: <{acDbObjectId7}> (PpObjectId.dbHandle: <{ppObjectId7.dbHandle}>)";
            info += "\n---------------------------------------------------------------------------------\n";

            ed.WriteMessage(info);
        }

        /// <summary>
        /// Returns ObjectId.Null, with ppObjectId also Null, unless the manager and database are
        /// non-null and rowId is zero or more. When the row links to several objects, only the
        /// first PpObjectId is used; MakeAcDbObjectId then maps it into the given database.
        /// </summary>
        private static ObjectId GetObjectId(DataLinksManager dataLinksManager, int rowId, Database database, out PpObjectId ppObjectId)
        {
            ObjectId objId = ObjectId.Null;
            ppObjectId = PpObjectId.Null;
            if (dataLinksManager != null && rowId > -1 && database != null)
            {
                PpObjectIdArray ppObjectIdArray = dataLinksManager.FindAcPpObjectIds(rowId);
                if (ppObjectIdArray != null && ppObjectIdArray.Count > 0)
                {
                    ppObjectId = ppObjectIdArray.First.Value;   // Count check before is done
                }

                // Also covers the case where the row has no linked objects: ppObjectId keeps its
                // Null value and no mapping is tried.
                if (!ppObjectId.IsNull)
                {
                    objId = dataLinksManager.MakeAcDbObjectId(ppObjectId, database);
                }
            }

            return objId;
        }

        /// <summary>
        /// A valid license returns null, meaning no commands are restricted. Otherwise the cached
        /// list is returned once built, so commandsAlwaysAvailable only matters on the call that
        /// builds it.
        /// </summary>
        public static List<string> GetACPCommandsList(List<string> commandsAlwaysAvailable, bool isValidLicense)
        {
            if (isValidLicense)
            {
                return null;
            }

            if (_acpCommandsList == null)
            {
                Type type = typeof(PlantSpecDrivenCommands);

                // Only public static methods are scanned, so the instance commands in this class
                // never enter the list.
                System.Reflection.MethodInfo[] methods = type.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                foreach (System.Reflection.MethodInfo methodInfo in methods)
                {
                    foreach (System.Reflection.CustomAttributeData attrib in methodInfo.CustomAttributes)
                    {
                        // The attribute is matched by type name, and its first constructor
                        // argument is the global command name.
                        if (attrib.AttributeType.Name.Equals("CommandMethodAttribute"))
                        {
                            System.Collections.Generic.IList<System.Reflection.CustomAttributeTypedArgument> arguments = attrib.ConstructorArguments;
                            if (arguments.Count > 0)
                            {
                                string commandName = arguments[0].Value.ToString();
                                // The exclusion check uses the name as written, but the stored
                                // entry is upper-cased. With an empty exclusion list the result is
                                // PELBERAPSD, PELBERAPSDPLANTPROJECTSETUP and
                                // PELBERAGETOBJECTIDTEST.
                                if (!string.IsNullOrEmpty(commandName)
                                    && !commandsAlwaysAvailable.Contains(commandName))
                                {
                                    string commandNameUpper = commandName.ToUpper();
                                    if (_acpCommandsList == null)
                                    {
                                        _acpCommandsList = new List<string>();
                                    }

                                    // Blocks duplicates when several methods register the same
                                    // name in different casing.
                                    if (!_acpCommandsList.Contains(commandNameUpper))
                                    {
                                        _acpCommandsList.Add(commandNameUpper);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return _acpCommandsList;
        }
        #endregion
    }
}

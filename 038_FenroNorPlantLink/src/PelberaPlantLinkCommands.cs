/*
 * Registers the link module's AutoCAD commands and reports which of them to block when the license
 * is not valid. Each command hands its work to the shared Manager instance or a helper. Most of
 * them catch their own exceptions: they log the exception and echo its message to the command
 * line, and the update commands also show an error dialog. GetACPCommandsList scans this class by
 * reflection for CommandMethod attributes and caches the upper-cased names in a static list.
 */
using FenroNor.AcPlant;
using FenroNor.AcPlant.Database;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.ProcessPower.ProjectManagerUI;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Exception = System.Exception;

namespace FenroNor.PlantLink
{

    public class PelberaPlantLinkCommands
    {
        #region Properties

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Cache filled by GetACPCommandsList; null means not yet built. Since it is public and
        /// static, setting it back to null from anywhere forces a rebuild on the next call.
        /// </summary>
        public static List<string> _acpCommandsList;
        #endregion
        #region Commands

        [CommandMethod("PelberaPl")]
        public static void PelberaPlCommand()
        {
            try
            {
                Manager.Instance.ShowMainForm();

            }
            catch (Exception ex)
            {
                Log.Error("[PelberaPlCommand] - ex", ex);

                EditorHelper.WriteMessage(ex.Message);
                return;
            }
        }

        [CommandMethod("AQAPTRemoveDuplicateACPlantToolsFolder", CommandFlags.Session)]
        public static void RemoveDuplicateACPlantToolsFolder()
        {
                    CollaborationUtils.RemoveDuplicateACPlantToolsFolder();
        }

        /// <summary>
        /// Runs in application context because of the Session flag. The only difference from the
        /// DwgProperties variant is the false passed to UpdateLinks here versus true there.
        /// </summary>
        [CommandMethod("PelberaPlUpdateLinks", CommandFlags.Session)]
        public static void PelberaPlUpdateLinksCommand()
        {
            try
            {
                Manager.Instance.UpdateLinks(false);
            }
            catch (Exception ex)
            {
                Log.Error("[PelberaPlUpdateLinksCommand] - ex", ex);

                EditorHelper.WriteMessage(ex.Message);
                // The dialog repeats the message already written to the command line and also
                // receives the exception object.
                GenericDialog.ShowError((int)DialogID.ErrorUpdateLinks, PlantToolsResources.ErrorText, ex.Message, ex);
                return;
            }
        }

        [CommandMethod("PelberaPlUpdateLinksInCurrentDrawing")]
        public static void PelberaPlUpdateLinksInCurrentDrawingCommand()
        {
            try
            {
                Document doc = Application.DocumentManager.MdiActiveDocument;
                // With no active drawing the command does nothing and reports nothing.
                if (doc == null)
                    return;

                Manager.Instance.UpdateLinksInDrawing(doc, false);
            }
            catch (Exception ex)
            {
                Log.Error("[PelberaPlUpdateLinksInCurrentDrawingCommand] - ex", ex);

                EditorHelper.WriteMessage(ex.Message);
                GenericDialog.ShowError((int)DialogID.ErrorUpdateLinksInCurrentDrawing, PlantToolsResources.ErrorText, ex.Message, ex);
                return;
            }
        }

        [CommandMethod("PelberaPlUpdateDwgPropertiesLinks", CommandFlags.Session)]
        public static void PelberaPlUpdateDwgPropertiesLinksCommand()
        {
            try
            {
                Manager.Instance.UpdateLinks(true);
            }
            catch (Exception ex)
            {
                Log.Error("[PelberaPlUpdateDwgPropertiesLinksCommand] - ex", ex);

                EditorHelper.WriteMessage(ex.Message);
                GenericDialog.ShowError((int)DialogID.ErrorUpdateDwgPropertiesLinks, PlantToolsResources.ErrorText, ex.Message, ex);
                return;
            }
        }

        [CommandMethod("PelberaPlUpdateDwgPropertiesLinksInCurrentDrawing")]
        public static void PelberaPlUpdateDwgPropertiesLinksInCurrentDrawingCommand()
        {
            try
            {
                Document doc = Application.DocumentManager.MdiActiveDocument;
                // Same guard as the ordinary current-drawing command: no active drawing means a
                // silent return.
                if (doc == null)
                    return;

                Manager.Instance.UpdateLinksInDrawing(doc, true);
            }
            catch (Exception ex)
            {
                Log.Error("[PelberaPlUpdateDwgPropertiesLinksInCurrentDrawingCommand] - ex", ex);

                EditorHelper.WriteMessage(ex.Message);
                GenericDialog.ShowError((int)DialogID.ErrorUpdateDwgPropertiesLinksInCurrentDrawing, PlantToolsResources.ErrorText, ex.Message, ex);
                return;
            }
        }

        [CommandMethod("PelberaPlRefreshLinks")]
        public static void PelberaPlRefeshLinksCommand()
        {
            try
            {
                Manager.Instance.RefreshLinks();
            }
            catch (Exception ex)
            {
                // Unlike the update commands, a refresh failure is only logged and echoed; no
                // dialog is shown.
                Log.Error("[PelberaPlRefreshLinks] - ex", ex);
                EditorHelper.WriteMessage(ex.Message);
                return;
            }
        }

        [CommandMethod("PelberaPLPlantProjectSetup", CommandFlags.Session | CommandFlags.NoHistory | CommandFlags.NoUndoMarker)]
        public static void PLPlantProjectSetup()
        {
            // The setup dialog is disposed when the using block ends, even if ShowDialog throws.
            // Exceptions here are not caught and go to the host.
            using (PlantProjectSetup.PlantProjectSetup.PlantProjectSetup projectSetup = new PlantProjectSetup.PlantProjectSetup.PlantProjectSetup(ModuleKey.PlantLinkAPI,
                PlantToolsResources.ApplicationIconPL))
            {
                projectSetup.ShowDialog();
            }
        }

        /// <summary>
        /// The Transparent flag lets this command run while another command is active. The value
        /// GetSLines returns is not used.
        /// </summary>
        [CommandMethod("PelberaPLSlineNames", CommandFlags.Transparent | CommandFlags.Session | CommandFlags.NoUndoMarker | CommandFlags.NoBlockEditor | CommandFlags.NoActionRecording)]
        public static void PLSlineNames()
        {
            DatabaseUtils.GetSLines(true);
        }

        /// <summary>
        /// Returns null when the license is valid. Otherwise it returns the upper-cased names of
        /// this class's command methods, excluding the ones always available.
        /// </summary>
        public static List<string> GetACPCommandsList(List<string> commandsAlwaysAvailable, bool isValidLicense)
        {
            // A valid license returns null at once, without touching the cache, even if a list was
            // built earlier.
            if (isValidLicense)
            {
                return null;
            }

            // The scan runs only while the cache is null. If every command is in
            // commandsAlwaysAvailable, no list is ever created. The scan then repeats on each call
            // and returns null, the same value as for a valid license.
            if (_acpCommandsList == null)
            {
                // Get all static methods of this commands class
                MethodInfo[] infos = typeof(PelberaPlantLinkCommands).GetMethods(BindingFlags.Public | BindingFlags.Static);
                foreach (MethodInfo m in infos)
                {
                    foreach (CustomAttributeData attr in m.CustomAttributes)
                    {
                        // Matched by simple type name only, so any attribute type named
                        // CommandMethodAttribute counts.
                        if (attr.AttributeType.Name.Equals(nameof(CommandMethodAttribute)))
                        {
                            // Get only the first custom attribute
                            IList<CustomAttributeTypedArgument> argvs = attr.ConstructorArguments;
                            if (argvs.Count > 0)
                            {
                                // The first constructor argument is the command's global name as
                                // written, e.g. PelberaPlUpdateLinks.
                                string command = argvs[0].Value.ToString();
                                if (!string.IsNullOrEmpty(command))
                                {
                                    // The exclusion test is a case-sensitive List.Contains on the
                                    // name as written. An entry PELBERAPL would not exclude
                                    // PelberaPl, even though the stored form is upper-cased.
                                    if (!commandsAlwaysAvailable.Contains(command))
                                    {
                                        // Note: Always toUpper...
                                        string commandUpper = command.ToUpper();
                                        if (_acpCommandsList == null)
                                        {
                                            _acpCommandsList = new List<string>();
                                        }

                                        // Duplicates are dropped, so two methods naming the same
                                        // command give one entry.
                                        if (!_acpCommandsList.Contains(commandUpper))
                                        {
                                            _acpCommandsList.Add(commandUpper);
                                        }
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

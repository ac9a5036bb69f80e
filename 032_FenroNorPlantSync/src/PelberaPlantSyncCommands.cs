/*
 * Defines the PlantSync AutoCAD commands and, by reflection over them, the list of command names
 * that is returned only when the licence is not valid. PelberaPS shows the shared Manager's main
 * form modally and reports any exception through the log and an error dialog.
 * PelberaPSPlantProjectSetup opens a project setup form for the PlantSyncAPI module.
 * GetACPCommandsList scans this class's public static methods and caches the names it collects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;
using AcDb = Autodesk.AutoCAD.DatabaseServices;
using AcEd = Autodesk.AutoCAD.EditorInput;
using AcGe = Autodesk.AutoCAD.Geometry;
using AcGi = Autodesk.AutoCAD.GraphicsInterface;
using AcWi = Autodesk.AutoCAD.Windows;
using System.Reflection;
using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;

using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;

using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantSync;

namespace FenroNor.PlantSync
{
    public class PelberaPlantSyncCommands
    {
        /// <summary>
        /// Filled on the first call made without a valid licence; if no command qualifies it stays
        /// null, so later calls scan again.
        /// </summary>
        public static List<string> _acpCommandsList = null;
        private static ILog Log => LogHelper.Log();

        [CommandMethod("PelberaPS")]
        static public void PelberaPlantSyncMethod()
        {
            try
            {
                // ShowDialog blocks until the form is closed.
                Manager.Instance.GetMainForm().ShowDialog();
            }
            catch (System.Exception ex)
            {
                Log.Error("[PelberaPlantSyncMethod] - caught away exception", ex);
                GenericDialog.ShowError(771, PlantToolsResources.ErrorText, ex.Message, ex);
            }
        }


        /// <summary>
        /// Session runs the command in application context rather than a document; NoHistory and
        /// NoUndoMarker keep it out of the command history and the undo stack.
        /// </summary>
        [CommandMethod("PelberaPSPlantProjectSetup", CommandFlags.Session | CommandFlags.NoHistory | CommandFlags.NoUndoMarker)]
        static public void PSPlantProjectSetup()
        {
            using (var form = new FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup(ModuleKey.PlantSyncAPI, PlantToolsResources.ApplicationIconPS))
            {
                form.ShowDialog();
            }
        }

        public static List<string> GetACPCommandsList(List<string> commandsAlwaysAvailable, bool isValidLicense)
        {
            // With a valid licence the method returns null and neither reads nor fills the cache.
            if (isValidLicense) return null;
            if (_acpCommandsList == null)
            {
                foreach (var mi in typeof(PelberaPlantSyncCommands).GetMethods(BindingFlags.Static | BindingFlags.Public))
                {
                    foreach (var data in mi.CustomAttributes)
                    {
                        // Matched by type name rather than by type, so any attribute class named
                        // CommandMethodAttribute counts.
                        if (data.AttributeType.Name.Equals("CommandMethodAttribute"))
                        {
                            IList<CustomAttributeTypedArgument> args = data.ConstructorArguments;
                            if (args.Count > 0)
                            {
                                // For [CommandMethod("PelberaPS")] this yields "PelberaPS"; the
                                // check against commandsAlwaysAvailable is case-sensitive because
                                // it runs before upper-casing.
                                var cName = args[0].Value.ToString();   // først en streng kun læse første
                                if (!string.IsNullOrEmpty(cName) && !commandsAlwaysAvailable.Contains(cName))
                                {
                                    // Names are stored upper-case without duplicates, so unless
                                    // excluded the result is PELBERAPS and
                                    // PELBERAPSPLANTPROJECTSETUP.
                                    var upperCName = cName.ToUpper();
                                    if (_acpCommandsList == null)
                                    {
                                        _acpCommandsList = new List<string>();
                                    }
                                    if (!_acpCommandsList.Contains(upperCName))
                                    {
                                        _acpCommandsList.Add(upperCName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return _acpCommandsList;
        }
    }
}

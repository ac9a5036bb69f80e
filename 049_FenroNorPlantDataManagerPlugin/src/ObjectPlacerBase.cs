/*
 * Provides the shared base for placers that put a plant item into a drawing. The constructor
 * stores the project, the data layer, the document and the drawing guid, and it rejects a document
 * outside the project's P&ID part. Subclasses build a tool-palette Tool from a style name with
 * CreateToolData and run it. When a new row appears, they copy the old object's values onto it
 * with TransferProperties, which reads them through CollectObjectProperties. Listeners learn the
 * outcome through the three Insert events, and subclasses implement Place, Eval and Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.ToolPalette;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

using Application = System.Windows.Forms.Application;
using AcqMode = Autodesk.ProcessPower.ProjectManager.AcquisitionStatus;
using FenroNor.PlantDataManagerCommon;
using Autodesk.ProcessPower.DataLinks;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// Class for placing an item to the active DWG.
    /// </summary>
    internal abstract class ObjectPlacerBase : IObjectPlacer
    {

        #region Fields

        /// <summary>
        /// These four are shared with subclasses and are readonly, so they stay fixed after
        /// construction. TransferProperties and CollectObjectProperties are static and take the
        /// project and database as parameters instead of reading these fields.
        /// </summary>
        protected readonly Project _project;
        protected readonly IDatabase_ _database;
        protected readonly Document _doc;
        protected readonly string _dwgGuid;

        #endregion


        #region Constructors

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="database"></param>
        /// <param name="doc">The document in which to place the object.</param>
        /// <param name="dwgGuid">The guid of the document.</param>
        /// <exception cref="PDMException">Thrown when active document does not belong to the project.</exception>
        protected ObjectPlacerBase(Project project, IDatabase_ database, Document doc, string dwgGuid)
        {
            // Any failure, including the project check below, is logged and rethrown unchanged, so
            // the caller still receives the original exception type.
            try
            {
                _project = project;
                _database = database;
                _doc = doc;
                _dwgGuid = dwgGuid;

                // The check is made on the document passed in, not on whatever document is active,
                // against the current project's P&ID part.
                if (!AcPlant.Project.ProjectUtils.DoesDocumentBelongToCurrentProjectPnIdPart(doc))
                {
                    throw new PDMException(PlantToolsResources.Msg_ActiveDocNotBelongToProject);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// The logger is fetched from LogHelper on each access rather than stored in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Places the item.
        /// </summary>
        public abstract void Place();

        /// <summary>
        /// Ensures that the item is placed.
        /// Unlike <see cref="Place"/> does nothing when the item is already placed.
        /// </summary>
        public abstract void Eval();

        #endregion


        #region Protected Methods

        /// <summary>
        /// Transfer the properties from one object into another.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="table">The table.</param>
        /// <param name="oldObjId">The source object.</param>
        /// <param name="insertedRowId">The row id of the inserted new object.</param>
        /// <param name="excludedProps"></param>
        protected static void TransferProperties(Project project, IDatabase_ database, PnPTable table, 
                                                 PlantObjectId oldObjId, int insertedRowId, StringCollection excludedProps)
        {
            // The method makes two passes over the same collected list. The first pass sets the
            // acquisition status for properties that carry an acquisition flag. The second pass
            // writes values, skipping excluded names and properties whose flag is false.
            // Per-property failures are collected instead of thrown, so one bad column does not
            // stop the others, and they are reported together in one warning at the end. Only an
            // exception outside the per-property try blocks aborts the method, and it is logged
            // and rethrown.
            try
            {
                // The old object's values are read before anything is changed on either row. PnPID
                // is already left out by the collector, and an empty list transfers nothing.
                List<PropertyValue> props = CollectObjectProperties(database, oldObjId);
                StringCollection failedMsgList = new StringCollection();

                if (props != null)
                {
                    // The old row's tag registry entry is removed before any value, including Tag,
                    // is written to the new row. This removal happens even if every later write
                    // fails.
                    database.ACPDatabase.RemoveTagRegistryEntryNow(oldObjId.RowId);

                    foreach (PropertyValue prop in props)
                    {
                        // Set acquisition mode.
                        if (prop.AcqOverride.HasValue)
                        {
                            // Only properties with an acquisition flag reach this point. A missing
                            // column or a non-acquisition column is only echoed to the command
                            // line and is not added to failedMsgList, so it does not appear in the
                            // final warning.
                            if (!table.AllColumns.Contains(prop.Name))
                            {
                                AcPlant.EditorHelper.WriteMessage(string.Format("Warn: Table '{0}' has no property named '{1}'", table.Name, prop.Name));
                            }
                            else if (!project.IsAcquisitionProperty(table.Name, prop.Name))
                            {
                                AcPlant.EditorHelper.WriteMessage(string.Format("Warn: '{0}' is not an acquisition property", prop.Name));
                            }
                            else
                            {
                                string action = string.Empty;
                                try
                                {
                                    // A flag of true (the source was in Override mode) maps to
                                    // ClassBeforeOverride, and false maps to ClassAfterOverride.
                                    // The action is recorded first so that a failure message names
                                    // which of the two was attempted.
                                    if (prop.AcqOverride.Value)
                                    {
                                        action = "Override";
                                        project.SetAcquisitionStatus(insertedRowId, prop.Name, AcqMode.ClassBeforeOverride);
                                    }
                                    else
                                    {
                                        action = "Acquire";
                                        project.SetAcquisitionStatus(insertedRowId, prop.Name, AcqMode.ClassAfterOverride);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An exception with an empty message gets the shorter resource
                                    // text, which has no error part.
                                    if (!string.IsNullOrEmpty(ex.Message))
                                    {
                                        string msg = string.Format(
                                            PlantToolsResources.FailedToSetAcquisitionModeWithError,
                                            prop.Name, action, ex.Message);
                                        failedMsgList.Add(msg);
                                    }
                                    else
                                    {
                                        string msg = string.Format(PlantToolsResources.FailedToSetAcquisitionMode,
                                                                  prop.Name, action);
                                        failedMsgList.Add(msg);
                                    }
                                }
                            }
                        }
                    }

                    //----------------------Set Properties---------------------------------------

                    foreach (PropertyValue prop in props)
                    {
                        // Skip the properties that need to be excluded.
                        if ((excludedProps != null) && excludedProps.Contains(prop.Name))
                        {
                            continue;
                        }

                        // Acquisition properties that were not overridden on the source were set
                        // to ClassAfterOverride in the first pass and are given no explicit value
                        // here. For example, a null flag is written, true is written, and false is
                        // skipped.
                        if (prop.AcqOverride.HasValue && !prop.AcqOverride.Value)
                        {
                            continue;
                        }

                        string propValue;
                        // A null source value becomes an empty string, so it is written as an
                        // empty value rather than skipped.
                        if (prop.Value != null)
                        {
                            propValue = prop.Value.ToString();
                        }
                        else
                        {
                            propValue = string.Empty;
                        }

                        // Unlike the first pass, a missing column here counts as a failure and is
                        // listed in the warning.
                        if (!table.AllColumns.Contains(prop.Name))
                        {
                            string msg = string.Format(PlantToolsResources.FailedToSetValueWithError, prop.Name, propValue, "Property does not exist in the table");
                            failedMsgList.Add(msg);
                            continue;
                        }

                        // Each property is written in its own call with single-element
                        // collections, so a failure affects only that property.
                        StringCollection columns = new StringCollection();
                        StringCollection values = new StringCollection();
                        columns.Add(prop.Name);
                        values.Add(propValue);

                        try
                        {
                            // The name is matched by exact, case-sensitive comparison.
                            if (prop.Name == "Tag")
                            {
                                //Note: if set with DataLinksManager, Tag is not set correctly, now use FormatToolsUtil method to set Tag
                                new FormatToolsUtil().AssignProperty(propValue, "TargetObject.Tag", insertedRowId, project.DataLinksManager);
                            }
                            else
                            {
                                project.DataLinksManager.SetProperties(insertedRowId, columns, values);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (!string.IsNullOrEmpty(ex.Message))
                            {
                                string msg = string.Format(PlantToolsResources.FailedToSetValueWithError,
                                                           prop.Name, propValue, ex.Message);
                                failedMsgList.Add(msg);
                            }
                            else
                            {
                                string msg = string.Format(PlantToolsResources.FailedToSetValue, prop.Name, propValue);
                                failedMsgList.Add(msg);
                            }
                        }
                    }
                }

                // The warning is shown once, after both passes, when at least one failure was
                // recorded. It contains the header resource followed by one message per line.
                if (failedMsgList.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(PlantToolsResources.Msg_FailedToTransferPropertiesToPlacedObj);
                    foreach (string msg in failedMsgList)
                    {
                        sb.Append("\n");
                        sb.Append(msg);
                    }

                    // The same code goes to the dialog and, in brackets, at the start of the log
                    // entry, which reads like "[1072] <warning text>" followed by the messages.
                    int code = 1072;
                    string title = PlantToolsResources.WarningText;
                    string message = sb.ToString();

                    GenericDialog.ShowWarning(code, title, message);
                    Log.Warn(String.Format("[{0}] {1}\n{2}", code,  PlantToolsResources.WarningText, sb));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Obtains all the properties of a given object.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="objId">The object id.</param>
        /// <returns></returns>
        protected static List<PropertyValue> CollectObjectProperties(IDatabase_ database, PlantObjectId objId)
        {
            // The method walks every property in the class definition of the object's class and
            // reads each current value. It also records whether the property is an acquisition
            // property and, if so, whether the source is in Override mode. The result keeps
            // class-definition order and is consumed by TransferProperties.
            List<PropertyValue> result = new List<PropertyValue>();

            try
            {
                string className = database.GetObjectClassName(objId);
                foreach (IClassPropertyDefinition prop in database.GetClassDefinition(className).Properties)
                {
                    // PnPID is left out, so TransferProperties never tries to write the source
                    // row's id onto the new row.
                    if (prop.Name == "PnPID")
                    {
                        continue;
                    }

                    object value = database.GetObjectProperty(objId, prop.Name);

                    bool? acqOverride = null;

                    // The flag has three states: null for a non-acquisition property, true when
                    // the mode is Override, and false for any other acquisition mode.
                    if (database.IsAcquisitionProperty(className, prop.Name))
                    {
                        if (database.GetAcquisitionMode(objId, prop.Name) == AcquisitionMode.Override)
                        {
                            acqOverride = true;
                        }
                        else
                        {
                            acqOverride = false;
                        }
                    }

                    PropertyValue entry = new PropertyValue(prop.Name, value, acqOverride);

                    result.Add(entry);
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// This struct is an immutable carrier for one collected property: its name, its raw value
        /// (which may be null) and the three-state acquisition flag.
        /// </summary>
        protected struct PropertyValue
        {
            public readonly string Name;
            public readonly Object Value;
            public readonly bool? AcqOverride;

            public PropertyValue(string name, object value, bool? acqOverride)
            {
                Name = name;
                Value = value;
                AcqOverride = acqOverride;
            }
        }

        /// <summary>
        /// Builds a data structure necessary for the AutoCAD tool used for placing an item
        /// to the active DWG.
        /// </summary>
        /// <param name="styleName">The name of the style used for placing the item.</param>
        /// <param name="isLine">Indicates if the item is a line.</param>
        /// <returns></returns>
        protected static Tool CreateToolData(string styleName, bool isLine)
        {
            // The method fills a resource XML template, writes it to a temporary file and loads
            // that file as a tool-palette catalog item. The temp file is deleted in the finally
            // block whether loading succeeds or not. Deletion errors are swallowed so they cannot
            // replace the real result or exception.
            Tool result = null;

            try
            {
                string filePath = null;
                try
                {
                    // HTML encoding stops characters such as <, & or quotes in the style name from
                    // breaking the XML; for example, "A&B" becomes "A&amp;B".
                    string styleNameEncoded = HttpUtility.HtmlEncode(styleName);

                    string xml;
                    // isLine chooses between the line template and the asset template. Both
                    // receive the same two arguments: a fresh GUID formatted with braces ("B"),
                    // then the encoded style name.
                    if (isLine)
                    {
                        xml = string.Format(PlantToolsResources.LineToolXml,
                            Guid.NewGuid().ToString("B"), styleNameEncoded);
                    }
                    else
                    {
                        xml = string.Format(PlantToolsResources.AssetToolXml,
                            Guid.NewGuid().ToString("B"), styleNameEncoded);
                    }

                    // GetTempFileName already creates the file, so filePath is set before writing
                    // and the finally block can remove the file even if the write throws.
                    filePath = Path.GetTempFileName();
                    File.WriteAllText(filePath, xml, Encoding.Default);

                    // The cast yields null when the loaded catalog item is not a Tool, so callers
                    // must check the result for null.
                    result = CatalogItem.FromFile(filePath, true) as Tool;
                }
                finally
                {
                    try
                    {
                        if (filePath != null && File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                    }
                    catch (Exception) { }
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion


        #region Events

        /// <summary>
        /// Listeners learn how a placement ended only through these three events. Each one passes
        /// this placer as the sender and EventArgs.Empty.
        /// </summary>
        public event EventHandler InsertFailed;
        public event EventHandler InsertSucceeded;
        public event EventHandler InsertCancelled;

        protected void RaiseInsertCancelled()
        {
            try
            {
                // With no subscribers, raising the event does nothing. An exception thrown by a
                // subscriber is logged and rethrown to whoever called the Raise method.
                if (InsertCancelled != null)
                {
                    InsertCancelled(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// This method follows the same pattern as RaiseInsertCancelled.
        /// </summary>
        protected void RaiseInsertFailed()
        {
            try
            {
                if (InsertFailed != null)
                {
                    InsertFailed(this, EventArgs.Empty);
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// This method follows the same pattern as RaiseInsertCancelled.
        /// </summary>
        protected void RaiseInsertSucceeded()
        {
            try
            {
                if (InsertSucceeded != null)
                {
                    InsertSucceeded(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion


        /// <summary>
        /// The base class disposes nothing itself, and each subclass decides what to release.
        /// </summary>
        public abstract void Dispose();
    }
}

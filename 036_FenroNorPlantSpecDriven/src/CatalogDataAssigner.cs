/*
 * Assigns catalog part data to a queue of plant objects one at a time, and swaps an object's
 * symbol when the chosen catalog row names a different one. Start takes the first entry, and
 * ProcessNextObject keeps taking entries from the head of the list until the list is empty or one
 * needs a symbol swap. A swap runs asynchronously: ReplaceAssetSymbol stores the replacement state
 * in _currentObjectData and starts an ObjectEraser. The eraser's completion starts an
 * ObjectPlacer, and the placer's completion restores the old block transform, assigns the part row
 * and resumes the queue. When the queue empties, Completed is raised with the map of replaced row
 * ids, except when that happens synchronously inside Start, which reports through its out flag
 * instead.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PnIDObjects;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using log4net;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Instances are single-use: the queue is consumed as it is processed, and _isComplete is never
    /// reset to false.
    /// </summary>
    internal class CatalogDataAssigner
    {
        private readonly DataLinksManager _dlm;
        private readonly Document _doc;
        private readonly SpecDrivenClassLink _specLink;
        /// <summary>
        /// When true, every object with catalog data goes through the part selection form and
        /// do-not-show preferences are ignored. The automatic rules that keep an existing
        /// assignment or pick a row by part number are also skipped.
        /// </summary>
        private readonly bool _isUserInitiated;
        /// <summary>
        /// Always the inverse of _isUserInitiated. It decides whether dialogs offer a
        /// do-not-show-again checkbox and whether a changed choice is saved to the preferences.
        /// </summary>
        private readonly bool _useVerificationFlag;
        /// <summary>
        /// Work queue of (object, isNewObject) pairs. Entries are removed from the front as they
        /// are processed, so with the list constructor the caller's own list is emptied.
        /// </summary>
        private readonly List<KeyValuePair<PlantObjectId, bool>> _objectsToProcess;
        /// <summary>
        /// Placer of the swap in progress. It is set by HandleObjectEraserCompleted and cleared by
        /// CleanUpCurrentData, so at most one swap is active at a time.
        /// </summary>
        private ObjectPlacer _currentObjPlacer;
        /// <summary>
        /// While not null it owns the catalog DataView of the object being replaced, which is why
        /// CheckAssignCatalogData then skips disposing that view.
        /// </summary>
        private ObjectData _currentObjectData;
        /// <summary>
        /// Set once the queue is found empty; Start reads it to tell whether asynchronous work is
        /// still pending.
        /// </summary>
        private bool _isComplete;
        /// <summary>
        /// True only while Start runs, so a queue that finishes synchronously does not raise
        /// Completed from inside Start.
        /// </summary>
        private bool _insideStartMethod;
        /// <summary>
        /// Cleared by CleanUpCurrentObjEraser as soon as the eraser reports completion.
        /// </summary>
        private ObjectEraser _currentObjEraser;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Maps the row id of each erased object to the row id of the object placed in its stead.
        /// It is handed by reference to the Completed event args.
        /// </summary>
        private readonly Dictionary<int, int> _replacedObjects = new Dictionary<int, int>();

        /// <summary>
        /// Rejects a null or empty list. The list is stored as given, so processing removes entries
        /// from the caller's instance.
        /// </summary>
        public CatalogDataAssigner(Document doc, DataLinksManager dlm, SpecDrivenClassLink specLink, bool isUserInitiated, List<KeyValuePair<PlantObjectId, bool>> objects)
        {
            if (objects == null)
            {
                throw new ArgumentNullException("objects");
            }
            if (objects.Count == 0)
            {
                throw new ArgumentException("Empty list not accepted", "objects");
            }
            _dlm = dlm;
            _doc = doc;
            _specLink = specLink;
            _isUserInitiated = isUserInitiated;
            _useVerificationFlag = !_isUserInitiated;
            _objectsToProcess = objects;
        }

        /// <summary>
        /// Single-object form. Unlike the list constructor it performs no argument checks.
        /// </summary>
        public CatalogDataAssigner(Document doc, DataLinksManager dlm, SpecDrivenClassLink specLink, bool isUserInitiated, PlantObjectId plantObjId, bool isNewObject)
        {
            _dlm = dlm;
            _doc = doc;
            _specLink = specLink;
            _isUserInitiated = isUserInitiated;
            _useVerificationFlag = !_isUserInitiated;
            _objectsToProcess = new List<KeyValuePair<PlantObjectId, bool>>
            {
                new KeyValuePair<PlantObjectId, bool>(plantObjId, isNewObject)
            };
        }

        /// <summary>
        /// Raised when the queue empties during an eraser or placer callback, or when
        /// RaiseCompleted is called directly.
        /// </summary>
        public event EventHandler<CatalogDataAssignerCompletedEventArgs> Completed;

        /// <summary>
        /// Processes objects synchronously until the queue is empty or a symbol swap has started.
        /// willTriggerCompleteEvent is true only when work is still pending and
        /// notSpecRelatesSymbol is false; Completed then follows later from the placer handler.
        /// Example: with two queued objects, where the first is assigned directly and the second
        /// needs a swap, the method returns true while the eraser runs. notSpecRelatesSymbol is the
        /// value left by the last ProcessNextObject call in the chain.
        /// </summary>
        public void Start(out bool willTriggerCompleteEvent, out bool notSpecRelatesSymbol)
        {
            notSpecRelatesSymbol = false;
            try
            {
                _insideStartMethod = true;
                willTriggerCompleteEvent = false;
                ProcessNextObject(out notSpecRelatesSymbol);
                if (!_isComplete && !notSpecRelatesSymbol)
                {
                    willTriggerCompleteEvent = true;
                }
            }
            finally
            {
                // Reset in finally so that completions from the eraser or placer handlers later
                // raise Completed.
                _insideStartMethod = false;
            }
        }

        /// <summary>
        /// Handler exceptions are logged and swallowed so they cannot break the processing chain.
        /// The args carry the live _replacedObjects dictionary.
        /// </summary>
        public void RaiseCompleted()
        {
            if (Completed != null)
            {
                try
                {
                    Completed(this, new CatalogDataAssignerCompletedEventArgs(_replacedObjects));
                }
                catch (System.Exception ex)
                {
                    Log.Error("[RaiseCompleted] - ex", ex);
                }
            }
        }

        /// <summary>
        /// Takes the head of the queue and handles it. When the object finishes synchronously,
        /// whether it succeeds or fails, the method cleans up and recurses for the next one, so a
        /// run of synchronous objects nests one call per object. It returns without recursing only
        /// when the queue is empty or a swap has started, leaving the handlers to resume the chain.
        /// </summary>
        private void ProcessNextObject(out bool notSpecRelatesSymbol)
        {
            notSpecRelatesSymbol = false;
            // An empty queue ends processing. Completed is raised here only when the call comes
            // from an asynchronous handler rather than from Start.
            if (_objectsToProcess.Count == 0)
            {
                _isComplete = true;
                if (!_insideStartMethod)
                {
                    RaiseCompleted();
                }
                return;
            }

            KeyValuePair<PlantObjectId, bool> entry = _objectsToProcess[0];
            _objectsToProcess.RemoveAt(0);
            PlantObjectId plantObjectId = entry.Key;
            bool isNewObject = entry.Value;

            try
            {
                bool willTriggerCompleteEvent;
                CheckAssignCatalogData(plantObjectId, isNewObject, out willTriggerCompleteEvent, out notSpecRelatesSymbol);
                // A swap is in flight and its handlers will call ProcessNextObject when done, so
                // the stored swap state must not be cleaned up here.
                if (willTriggerCompleteEvent)
                {
                    return;
                }
                CleanUpCurrentData();
                ProcessNextObject(out notSpecRelatesSymbol);
            }
            catch (PSDException psdEx)
            {
                if (!notSpecRelatesSymbol && !psdEx.IsMarkedAsSilent)
                {
                    Log.Error("[ProcessNextObject]", psdEx);
                    GenericDialog.ShowError(1151, PlantToolsResources.ErrorText, "[ProcessNextObject] - " + psdEx.Message, psdEx);
                }
                CleanUpCurrentData();
                ProcessNextObject(out notSpecRelatesSymbol);
            }
            catch (System.Exception ex)
            {
                if (!notSpecRelatesSymbol)
                {
                    Log.Error("[ProcessNextObject]", ex);
                    GenericDialog.ShowError(868, PlantToolsResources.ErrorText, "[ProcessNextObject] - " + ex.Message, ex);
                }
                CleanUpCurrentData();
                ProcessNextObject(out notSpecRelatesSymbol);
            }
        }

        /// <summary>
        /// Chooses the catalog row for one object and applies it, either through AssignPartRow or
        /// by starting a symbol swap. The checks run in this order: branch-class opt-out, catalog
        /// lookup, empty-result handling, keeping an existing assignment on automatic runs,
        /// automatic pick by single row or part number, and finally the part selection form.
        /// willTriggerCompleteEvent is true only when ReplaceAssetSymbol has started an eraser.
        /// </summary>
        private void CheckAssignCatalogData(PlantObjectId plantObjectId, bool isNewObject, out bool willTriggerCompleteEvent, out bool notSpecRelatesSymbol)
        {
            willTriggerCompleteEvent = false;
            DataView catalogView = null;
            string query = null;
            notSpecRelatesSymbol = false;
            try
            {
                string displayName = _specLink.PidProjectPartMng.GetObjectDisplayName(plantObjectId);

                // An object whose class is listed in BranchSymbolClasses with AssignCatalogData
                // off is stripped of catalog data and flagged as non-spec, which silences later
                // errors for it. The first class-name match, ignoring case, wins.
                if (_specLink.LinkConfig != null)
                {
                    List<BranchClass> branchClasses = _specLink.LinkConfig.MiscellaneousSettings.BranchSymbolClasses;
                    if (branchClasses != null && branchClasses.Count > 0)
                    {
                        string objectClass = _specLink.PidProjectPartMng.GetObjectClassname(plantObjectId);
                        BranchClass branchClass = null;
                        List<BranchClass> matchingClasses = branchClasses
                            .Where(o => o.ClassName.Equals(objectClass, StringComparison.InvariantCultureIgnoreCase))
                            .ToList();
                        if (matchingClasses != null && matchingClasses.Count > 0)
                        {
                            branchClass = matchingClasses[0];
                        }
                        if (branchClass != null && !branchClass.AssignCatalogData)
                        {
                            _specLink.RemoveObjectCatalogData(plantObjectId, false);
                            notSpecRelatesSymbol = true;
                            return;
                        }
                    }
                }

                try
                {
                    catalogView = _specLink.GenerateCatalogData(plantObjectId, out query, out notSpecRelatesSymbol);
                }
                catch (System.Exception ex)
                {
                    Log.Error("[CheckAssignCatalogData] - GenerateCatalogData " + query, ex);
                    _specLink.RemoveObjectCatalogData(plantObjectId, false);
                    throw;
                }

                bool hasCatalogData = catalogView != null && catalogView.Count > 0;
                // No matching catalog rows. The object loses its catalog data unless the Size
                // exception below applies, and the method then ends with an exception that
                // ProcessNextObject catches.
                if (catalogView == null || catalogView.Count == 0)
                {
                    // Automatic runs keep the existing data when three things hold: Size is one of
                    // the mapped class columns (compared ignoring case), the object's Size value
                    // is blank, and the object already has catalog data. In that case the method
                    // returns without clearing anything.
                    if (!_isUserInitiated && !notSpecRelatesSymbol && _specLink.LinkConfig != null)
                    {
                        if (_specLink.LinkConfig.LinkedFieldsSettings.ClassSpecColumns.Any(o => o.ClassColumn.ToUpper().Equals("Size".ToUpper()))
                            && string.IsNullOrWhiteSpace(_specLink.PidProjectPartMng.GetObjectPropertyAsString(plantObjectId, "Size"))
                            && _specLink.HasAssignedCatalogData(plantObjectId))
                        {
                            Log.Info("[CheckAssignCatalogData] - No catalog data found for object '" + displayName + "' and its Size is empty/unresolved. Keeping the previously assigned catalog data instead of clearing the mapped fields.");
                            return;
                        }
                    }

                    // Zooms so the user can see which object lost its data; user-initiated runs
                    // skip this.
                    if (!_isUserInitiated && plantObjectId.IsPlaced && !notSpecRelatesSymbol)
                    {
                        ProjectUtils.ZoomToObject(Application.DocumentManager.MdiActiveDocument, _dlm.RowIdToObjectId((int)plantObjectId.RowId), true, true, -1, true);
                    }

                    _specLink.RemoveObjectCatalogData(plantObjectId, hasCatalogData);
                    // Non-spec objects end here, with no dialog and no exception.
                    if (notSpecRelatesSymbol)
                    {
                        return;
                    }

                    string logMessage;
                    string title = PlantToolsResources.Msg_NoCatalogData;
                    string content;
                    int dialogId;
                    // Joining a single line with '|' yields that line unchanged. The dialog id and
                    // messages differ only in whether a query text is known.
                    bool showDoNotShowAgain = _useVerificationFlag;
                    if (!string.IsNullOrWhiteSpace(query))
                    {
                        string contentLine = string.Format(PlantToolsResources.Msg_NoCatalogDataWithQuery_MappedFieldsCleared_Content0, displayName, query);
                        content = string.Join("|", new List<string> { contentLine });
                        dialogId = 1152;
                        logMessage = string.Format(PlantToolsResources.Msg_NoCatalogDataWithQuery_MappedFieldsCleared, displayName, query);
                    }
                    else
                    {
                        string contentLine = string.Format(PlantToolsResources.Msg_NoCatalogData_MappedFieldsCleared_Content0, displayName);
                        content = string.Join("|", new List<string> { contentLine });
                        dialogId = 1153;
                        logMessage = string.Format(PlantToolsResources.Msg_NoCatalogData_MappedFieldsCleared, displayName);
                    }

                    // The dialog always shows for user-initiated runs. Automatic runs honour the
                    // saved do-not-show preference and save the checkbox value back when it
                    // changed.
                    if (_isUserInitiated || !Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowNoCatalogDataFoundDialog)
                    {
                        DoNotShowAgainFlagDialogResult dialogResult = GenericDialog.ShowInfo(dialogId, title, content, showDoNotShowAgain);
                        if (_useVerificationFlag && dialogResult.DoNotShowAgainFlag != Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowNoCatalogDataFoundDialog)
                        {
                            Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowNoCatalogDataFoundDialog = dialogResult.DoNotShowAgainFlag;
                            Manager.Instance.Settings.Save(true);
                        }
                    }
                    Log.Info(logMessage);
                    // Thrown so ProcessNextObject skips this object; the same text was logged just
                    // above.
                    throw new PSDException(logMessage, true);
                }

                // Index of the row matching the object's current assignment, or -1 when there is
                // none.
                int assignedRowIndex = _specLink.GetObjectAssignedPartRowIndex(catalogView, plantObjectId);
                // Automatic runs keep an existing assignment and only check whether its symbol
                // must change, returning without reassigning. A new object with no matching row
                // has its catalog data removed first and then goes on to row selection.
                if (!_isUserInitiated)
                {
                    if (isNewObject && assignedRowIndex == -1)
                    {
                        _specLink.RemoveObjectCatalogData(plantObjectId, hasCatalogData);
                    }
                    if (assignedRowIndex != -1)
                    {
                        DataRowView assignedRow = catalogView[assignedRowIndex];
                        string assignedSymbolName;
                        if (assignedRow != null && plantObjectId.IsPlaced && MustReplaceObject(assignedRow, plantObjectId, out assignedSymbolName))
                        {
                            ReplaceAssetSymbol((int)plantObjectId.RowId, assignedSymbolName, catalogView, assignedRow, out willTriggerCompleteEvent);
                        }
                        return;
                    }
                }

                DataRowView selectedRow = null;
                // A single candidate is taken directly. With several candidates, automatic runs
                // try to match the object's part number.
                if (catalogView.Count == 1)
                {
                    selectedRow = catalogView[0];
                }
                if (!_isUserInitiated && selectedRow == null)
                {
                    int partNumberRowIndex = _specLink.FindCatalogRecordForPartNumber(catalogView, plantObjectId);
                    if (partNumberRowIndex != -1)
                    {
                        selectedRow = catalogView[partNumberRowIndex];
                    }
                }

                // Reached when no row was picked automatically, and always on user-initiated runs,
                // even with one candidate. The view is regenerated for the form, so catalogView
                // and the row chosen there come from the same view. Example: an automatic run with
                // three rows and no part-number match shows the form unless it is suppressed; when
                // suppressed, nothing is assigned.
                if (selectedRow == null || _isUserInitiated)
                {
                    bool hasAssignedData = _specLink.HasAssignedCatalogData(plantObjectId);
                    catalogView = _specLink.GenerateCatalogData(plantObjectId, out query, out notSpecRelatesSymbol);
                    if (_isUserInitiated || !Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowPartSelectionDialog)
                    {
                        bool showDoNotShowAgain = _useVerificationFlag;
                        PartSelectionForm partSelectionForm = new PartSelectionForm(catalogView, assignedRowIndex, hasAssignedData, _specLink.PidProjectPartMng, _specLink.LinkHandler, plantObjectId, showDoNotShowAgain);
                        if (plantObjectId.IsPlaced)
                        {
                            ProjectUtils.ZoomToObject(Application.DocumentManager.MdiActiveDocument, _dlm.RowIdToObjectId((int)plantObjectId.RowId), true, true, -1, true);
                        }
                        partSelectionForm.ShowDialog();
                        // Assign takes the form's row, Remove clears the object's catalog data,
                        // and Cancel leaves the object unchanged.
                        if (partSelectionForm.Result == PartSelectionForm.PartSelectionResult.Assign)
                        {
                            selectedRow = partSelectionForm.SelectedRow;
                        }
                        else if (partSelectionForm.Result == PartSelectionForm.PartSelectionResult.Remove)
                        {
                            _specLink.RemoveObjectCatalogData(plantObjectId, hasCatalogData);
                            selectedRow = null;
                        }
                        else if (partSelectionForm.Result == PartSelectionForm.PartSelectionResult.Cancel)
                        {
                            selectedRow = null;
                        }
                        // The checkbox value is stored only on automatic runs, and only when it
                        // differs from the saved preference.
                        if (_useVerificationFlag && partSelectionForm.DoNotShowAgainFlag != Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowPartSelectionDialog)
                        {
                            Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowPartSelectionDialog = partSelectionForm.DoNotShowAgainFlag;
                            Manager.Instance.Settings.Save(true);
                        }
                    }
                }

                // A changed symbol on a placed object is applied by replacement, whose placer
                // handler later assigns the row to the new object. Otherwise the row is assigned
                // to the existing object.
                if (selectedRow != null)
                {
                    string newSymbolName;
                    if (plantObjectId.IsPlaced && MustReplaceObject(selectedRow, plantObjectId, out newSymbolName))
                    {
                        ReplaceAssetSymbol((int)plantObjectId.RowId, newSymbolName, catalogView, selectedRow, out willTriggerCompleteEvent);
                    }
                    else
                    {
                        _specLink.AssignPartRow(plantObjectId, selectedRow);
                    }
                }
            }
            catch (PSDException psdEx)
            {
                // Silent exceptions are passed up without logging; ProcessNextObject decides what
                // the user sees.
                if (!psdEx.IsMarkedAsSilent)
                {
                    Log.Error($"CheckAssignCatalogData.PSDException(catalogRow: <{plantObjectId}>, plantObjectId: <{isNewObject}>): <{willTriggerCompleteEvent}>, <{notSpecRelatesSymbol}>\n<{query}>", psdEx);
                }
                throw;
            }
            catch (System.Exception ex)
            {
                Log.Error($"CheckAssignCatalogData.Exception1(catalogRow: <{plantObjectId}>, plantObjectId: <{isNewObject}>): <{willTriggerCompleteEvent}>, <{notSpecRelatesSymbol}>\n<{query}>", ex);
                throw;
            }
            finally
            {
                // When ReplaceAssetSymbol has stored the view in _currentObjectData, ownership
                // passes there and CleanUpCurrentData disposes it after the swap. Disposal errors
                // here are ignored.
                if (_currentObjectData == null)
                {
                    try
                    {
                        if (catalogView != null)
                        {
                            catalogView.Dispose();
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns true, with the symbol to insert, when the catalog row's column named by
        /// PidSymbolExternalProperty differs from the placed object's current symbol, compared
        /// ignoring case. An unplaced or erased object, a missing column or a blank value all mean
        /// no replacement.
        /// </summary>
        private bool MustReplaceObject(DataRowView catalogRow, PlantObjectId plantObjectId, out string newSymbolName)
        {
            newSymbolName = null;
            if (plantObjectId.IsNotPlaced)
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(_specLink.PidSymbolExternalProperty))
            {
                return false;
            }
            if (!catalogRow.Row.Table.Columns.Contains(_specLink.PidSymbolExternalProperty))
            {
                return false;
            }
            object symbolValue = catalogRow[_specLink.PidSymbolExternalProperty];
            if (symbolValue == null)
            {
                return false;
            }
            string catalogSymbolName = symbolValue.ToString();
            if (string.IsNullOrWhiteSpace(catalogSymbolName))
            {
                return false;
            }

            int rowId = (int)plantObjectId.RowId;
            ObjectId objectId = _dlm.RowIdToObjectId(rowId);
            if (!objectId.IsValid || objectId.IsErased)
            {
                return false;
            }

            // Flanges are matched through OppositeFlanges instead: the catalog value is compared
            // with AutopipeSymbolName, and the replacement is that entry's SymbolName. A flange
            // whose current symbol IsAutopipeFlange accepts is never replaced.
            bool isFlange = _dlm.IsObjectOfType(rowId, _specLink.FlangesClassName);
            string currentSymbolName = ProjectUtils.GetAssetSymbolName(_doc, objectId);
            if (isFlange)
            {
                if (!_specLink.IsAutopipeFlange(currentSymbolName))
                {
                    string baseSymbolName = currentSymbolName;
                    // Strips an L_ or R_ prefix before matching; for example, L_F1 is compared as
                    // F1.
                    if (currentSymbolName.StartsWith("L_") || currentSymbolName.StartsWith("R_"))
                    {
                        baseSymbolName = currentSymbolName.Substring(2);
                    }

                    // If any entry for the current base symbol has an empty AutopipeSymbolName, or
                    // exactly 'None' (case-sensitive), the flange is left alone.
                    foreach (OppositeFlangeInfo flangeInfo in _specLink.LinkConfig.OpposingFlangesSettings.OppositeFlanges)
                    {
                        if (!string.IsNullOrEmpty(baseSymbolName) && !string.IsNullOrEmpty(flangeInfo.SymbolName) && baseSymbolName.ToUpper().Equals(flangeInfo.SymbolName.ToUpper()))
                        {
                            if (string.IsNullOrEmpty(flangeInfo.AutopipeSymbolName))
                            {
                                return false;
                            }
                            if (flangeInfo.AutopipeSymbolName.Equals("None"))
                            {
                                return false;
                            }
                        }
                    }

                    // The first entry whose AutopipeSymbolName equals the catalog symbol and whose
                    // SymbolName differs from the current base symbol gives the replacement.
                    // Example: current R_F1, catalog value AP2 and entry {F2, AP2} give F2, with
                    // no prefix. An entry with SymbolName F1 would be skipped, since nothing would
                    // change.
                    foreach (OppositeFlangeInfo flangeInfo in _specLink.LinkConfig.OpposingFlangesSettings.OppositeFlanges)
                    {
                        if (!string.IsNullOrEmpty(flangeInfo.AutopipeSymbolName) && !string.IsNullOrEmpty(catalogSymbolName) && flangeInfo.AutopipeSymbolName.ToUpper().Equals(catalogSymbolName.ToUpper())
                            && !string.IsNullOrEmpty(flangeInfo.SymbolName) && !string.IsNullOrEmpty(baseSymbolName) && !flangeInfo.SymbolName.ToUpper().Equals(baseSymbolName.ToUpper()))
                        {
                            newSymbolName = flangeInfo.SymbolName;
                            return true;
                        }
                    }
                }
            }
            else if (!string.IsNullOrEmpty(currentSymbolName) && !string.IsNullOrEmpty(catalogSymbolName) && !currentSymbolName.ToUpper().Equals(catalogSymbolName.ToUpper()))
            {
                newSymbolName = catalogSymbolName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the asynchronous swap. It checks that the new symbol exists, reads the old
        /// asset's position and transform, stores what the later steps need in _currentObjectData,
        /// and starts an ObjectEraser. A missing symbol or an unreadable position throws before any
        /// state is stored.
        /// </summary>
        private void ReplaceAssetSymbol(int rowId, string newSymbolName, DataView dv, DataRowView catalogRow, out bool willTriggerCompleteEvent)
        {
            willTriggerCompleteEvent = false;
            ObjectId objectId = _dlm.RowIdToObjectId(rowId);
            // An invalid or erased object is left as it is: no swap starts and the row is not
            // assigned.
            if (!objectId.IsValid || objectId.IsErased)
            {
                return;
            }

            bool scaleOnInsert;
            string className;
            if (!ProjectUtils.GetSymbolInfo(_doc, newSymbolName, out scaleOnInsert, out className))
            {
                throw new PSDException(string.Format(PlantToolsResources.Msg_ReplaceFailed_SymbolNotExist, newSymbolName), false);
            }

            Point3d position = default(Point3d);
            Matrix3d blockTransform = default(Matrix3d);
            if (!ProjectUtils.GetAssetInfo(_doc, objectId, ref position, ref blockTransform))
            {
                throw new PSDException(PlantToolsResources.Msg_ReplaceFailed_Position, false);
            }

            // Storing the view here moves its disposal to CleanUpCurrentData. The later steps run
            // after the old object is erased, so everything they need is captured now.
            _currentObjectData = new ObjectData
            {
                PreviousRowId = rowId,
                PreviousObjId = objectId,
                DataView = dv,
                SelectedCatalogRow = catalogRow,
                BlockTransform = blockTransform,
                ClassName = className,
                SymbolName = newSymbolName,
                Position = position,
                ScaleOnInsert = scaleOnInsert
            };

            ProjectUtils.ZoomToObject(_doc, objectId, false, false, -1, true);
            _currentObjEraser = new ObjectEraser(_doc, objectId);
            _currentObjEraser.Completed += OnObjEraser_Completed;
            // From here the eraser and placer handlers own the rest of this object's processing
            // and call ProcessNextObject themselves.
            willTriggerCompleteEvent = true;
            _currentObjEraser.Start();
        }

        private void OnObjEraser_Completed(object sender, EventArgs e)
        {
            HandleObjectEraserCompleted();
        }

        /// <summary>
        /// Second step of a swap. After detaching the eraser, it checks that the old row is really
        /// deleted, then inserts the new symbol at the saved position with an ObjectPlacer. If
        /// Insert returns false or anything throws, the swap state is dropped and the queue moves
        /// on; otherwise the placer's Completed continues the chain.
        /// </summary>
        private void HandleObjectEraserCompleted()
        {
            bool notSpecRelatesSymbol = false;
            // Detached first so the eraser cannot call back again, whatever happens below.
            CleanUpCurrentObjEraser();
            try
            {
                if (!_dlm.IsDeleted(_currentObjectData.PreviousRowId))
                {
                    throw new PSDException(PlantToolsResources.Msg_FailedToDeleteObj, false);
                }
                _currentObjPlacer = new ObjectPlacer(_doc, _dlm, _currentObjectData.ClassName, _currentObjectData.SymbolName, _currentObjectData.Position, _currentObjectData.ScaleOnInsert, true);
                _currentObjPlacer.Completed += OnCurrentObjPlacer_Completed;
                if (!_currentObjPlacer.Insert())
                {
                    CleanUpCurrentData();
                    ProcessNextObject(out notSpecRelatesSymbol);
                }
            }
            catch (System.Exception ex)
            {
                if (ex is PSDException)
                {
                    GenericDialog.ShowError(869, PlantToolsResources.ErrorText, "[HandleObjectEraserCompleted] (1) - " + ex.Message, ex);
                    Log.Error("[HandleObjectEraserCompleted] (1) - " + ex.Message, ex);
                }
                else
                {
                    GenericDialog.ShowError(870, PlantToolsResources.ErrorText, "[HandleObjectEraserCompleted] (2) - " + ex.Message, ex);
                    Log.Error("[HandleObjectEraserCompleted] (2) - " + ex.Message, ex);
                }
                CleanUpCurrentData();
                ProcessNextObject(out notSpecRelatesSymbol);
            }
        }

        /// <summary>
        /// Detaches and disposes the placer, disposes the stored DataView, and clears both fields,
        /// so a later stale placer event finds _currentObjPlacer null. Nothing happens when neither
        /// is set, and errors are logged rather than thrown.
        /// </summary>
        private void CleanUpCurrentData()
        {
            try
            {
                if (_currentObjPlacer != null)
                {
                    _currentObjPlacer.Completed -= OnCurrentObjPlacer_Completed;
                    _currentObjPlacer.Dispose();
                    _currentObjPlacer = null;
                }
                if (_currentObjectData != null)
                {
                    if (_currentObjectData.DataView != null)
                    {
                        try
                        {
                            _currentObjectData.DataView.Dispose();
                        }
                        catch (System.Exception ex)
                        {
                            Log.Error("[CleanUpCurrentPlacer] - error", ex);
                        }
                    }
                    _currentObjectData = null;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[CleanUpCurrentPlacer] - caught ex", ex);
            }
        }

        /// <summary>
        /// Errors are logged rather than thrown, so the eraser handler can continue.
        /// </summary>
        private void CleanUpCurrentObjEraser()
        {
            try
            {
                if (_currentObjEraser != null)
                {
                    _currentObjEraser.Completed -= OnObjEraser_Completed;
                    _currentObjEraser.Dispose();
                    _currentObjEraser = null;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[CleanUpCurrentObjEraser] - caught ex", ex);
            }
        }

        /// <summary>
        /// Final step of a swap. On success it gives the new asset the old block transform, updates
        /// size, spec and port data, assigns the saved catalog row to the new object and records
        /// old and new row ids. Errors in the transform and update steps are logged without
        /// stopping the later steps. Whatever the placing status, state is cleaned up and the queue
        /// resumes.
        /// </summary>
        private void HandleCurrentPlacerCompleted(PlacingCompletedEventArgs e)
        {
            bool notSpecRelatesSymbol;
            try
            {
                // A null placer means the state was already cleaned up, so only the queue is
                // resumed.
                if (_currentObjPlacer != null)
                {
                    if (e.Status == PlacingStatus.Success)
                    {
                        ObjectId newObjectId = _dlm.RowIdToObjectId(e.RowId);
                        using (Transaction transaction = _doc.TransactionManager.StartTransaction())
                        {
                            try
                            {
                                Asset asset = transaction.GetObject(newObjectId, OpenMode.ForRead) as Asset;
                                if (asset != null)
                                {
                                    // The correction is saved × inverse(current); applying it
                                    // leaves BlockTransform equal to the saved matrix. Example: if
                                    // the old asset was rotated 90° at point P and the new one is
                                    // placed unrotated at P, the product is a 90° rotation about
                                    // P.
                                    if (!asset.BlockTransform.IsEqualTo(_currentObjectData.BlockTransform))
                                    {
                                        asset.UpgradeOpen();
                                        Matrix3d transform = asset.BlockTransform;
                                        transform = transform.Inverse();
                                        transform = transform.PreMultiplyBy(_currentObjectData.BlockTransform);
                                        asset.TransformBy(transform);
                                    }
                                }
                                transaction.Commit();
                            }
                            catch (System.Exception ex)
                            {
                                Log.Error("[HandleCurrentPlacerCompleted] - caught ex when setting block transform", ex);
                                EditorHelper.WriteMessage("Error when setting transformation matrix for replaced symbol: " + ex.Message);
                            }
                        }

                        try
                        {
                            _specLink.UpdateSize2AndSize3AndSpec(_doc, newObjectId, true, true);
                            _specLink.UpdatePortProperties(_doc, newObjectId);
                        }
                        catch (System.Exception ex)
                        {
                            Log.Error("[HandleCurrentPlacerCompleted] - caught ex updating size2/size3", ex);
                            EditorHelper.WriteMessage("Error when updating size2/size3 for replaced symbol: " + ex.Message);
                        }

                        // The row is tied to the new row id, because the old object no longer
                        // exists.
                        if (_currentObjectData.SelectedCatalogRow != null)
                        {
                            PlantObjectId newPlantObjectId = new PlantObjectId(e.RowId, PlantObjectType.Placed);
                            _specLink.AssignPartRow(newPlantObjectId, _currentObjectData.SelectedCatalogRow);
                        }
                        // Dictionary.Add throws on a repeated old row id. The outer catch then
                        // logs the error and the finally block cleans up.
                        _replacedObjects.Add(_currentObjectData.PreviousRowId, e.RowId);
                    }
                    CleanUpCurrentData();
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[HandleCurrentPlacerCompleted] - caught ex", ex);
            }
            finally
            {
                // Runs the cleanup when the success path threw before reaching it.
                if (_currentObjPlacer != null)
                {
                    CleanUpCurrentData();
                }
            }
            // The queue always resumes here, after failed placements too.
            ProcessNextObject(out notSpecRelatesSymbol);
        }

        private void OnCurrentObjPlacer_Completed(object sender, PlacingCompletedEventArgs e)
        {
            HandleCurrentPlacerCompleted(e);
        }

        /// <summary>
        /// Snapshot of the object being replaced, read by the eraser and placer handlers after the
        /// object itself has been erased.
        /// </summary>
        private class ObjectData
        {
            public int PreviousRowId { get; set; }

            public DataView DataView { get; set; }

            public DataRowView SelectedCatalogRow { get; set; }

            public Matrix3d BlockTransform { get; set; }

            public string ClassName { get; set; }

            public string SymbolName { get; set; }

            public Point3d Position { get; set; }

            public bool ScaleOnInsert { get; set; }

            public ObjectId PreviousObjId { get; set; }
        }
    }

    /// <summary>
    /// Completion payload. Keys are the row ids of erased objects and values are the row ids of
    /// their replacements; it is empty when no swap completed.
    /// </summary>
    internal class CatalogDataAssignerCompletedEventArgs : EventArgs
    {
        private readonly Dictionary<int, int> _replacedObjects;

        public CatalogDataAssignerCompletedEventArgs(Dictionary<int, int> replacedObjects)
        {
            _replacedObjects = replacedObjects;
        }

        /// <summary>
        /// Returns the same dictionary instance the assigner fills, not a copy.
        /// </summary>
        public Dictionary<int, int> ReplacedObjects
        {
            get { return _replacedObjects; }
        }
    }
}

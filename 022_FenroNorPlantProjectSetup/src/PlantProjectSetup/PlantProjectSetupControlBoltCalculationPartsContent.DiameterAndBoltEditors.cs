/*
 * Builds the lookup lists and grid/property editors for bolt calculation parts and writes user
 * edits back into the selected tree data. Nominal diameters are offered only when no sibling under
 * the same pressure class already uses them, are checked on validation, and are generated
 * automatically when a diameter is copied. Part type, compatible standard, size and number-in-set
 * choices depend on the selected part type, with "BoltSet" looked up under the "Bolt" standards.
 * Most editors are created once, on first request, and cached in fields. Their change events
 * update SelectedTreeData or CurrentSelectedSinglePart, refresh the views and raise the
 * has-changes notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolsCommon;
using devUtils = DevExpress.Utils;
using devExpressUtils = FenroNor.DevExpressUtils;
using dxe = DevExpress.XtraEditors;
using dxData = DevExpress.XtraEditors.DXErrorProvider;
using dxcr = DevExpress.XtraEditors.Controls;
using dxl = DevExpress.XtraLayout;
using dxm = DevExpress.Utils.Menu;
using dxmvb = DevExpress.XtraBars;
using dxtl = DevExpress.XtraTreeList;
using dxtlc = DevExpress.XtraTreeList.Columns;
using dxtln = DevExpress.XtraTreeList.Nodes;
using dxtln_Operations = DevExpress.XtraTreeList.Nodes.Operations;
using dxv = DevExpress.XtraEditors.DXErrorProvider;
using dxvg = DevExpress.XtraGrid;
using dxvgc = DevExpress.XtraGrid.Columns;
using dxvgd = DevExpress.XtraGrid.Drawing;
using dxvgv = DevExpress.XtraGrid.Views.Base;
using dxvr = DevExpress.XtraEditors.Repository;
using boltParts = FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using boltLength = FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using boltData = FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData;
using utils = FenroNor.PlantProjectConfig.Utilities;
using DataHandler = FenroNor.PlantProjectConfig.DataHandler;
using PlantsResources = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {
        #region ------------ Nominal Diameter Methods ----------

        /// <summary>
        /// Get Nominal Diameters List
        /// </summary>
        /// <param name="selectedData">Currently selected data</param>
        private List<utils.NominalDiameterClass> GetNominalDiametersList(boltParts.BoltPartsBase selectedData = null)
        {
            // The result is the global nominal diameter list minus the keys already used under the
            // same pressure class, but the selected diameter keeps its own key so that its current
            // value stays selectable. Example: global keys A, B, C and a pressure class holding A
            // and B. With diameter B selected the result is B, C. With the pressure class itself
            // selected it is only C.
            List<utils.NominalDiameterClass> ret = null;
            List<string> usedNominalDiameterList = null;
            boltParts.BoltPartsDiameter usedDiameter = null;

            if (selectedData != null)
            {
                // For a diameter, the used keys come from its parent's list, which also holds the
                // selected diameter itself.
                if (selectedData.ClassType == boltParts.BoltPartsClassType.NominalDiameter)
                {
                    // usedDiameter is kept beyond this branch for the exception that lets the
                    // selected diameter keep its own key.
                    usedDiameter = selectedData as boltParts.BoltPartsDiameter;
                    if (usedDiameter.Parent.NominalDiameters != null)
                    {
                        usedNominalDiameterList = usedDiameter.Parent.NominalDiameters.Select(o => o.NominalDiameterKey).ToList();
                    }
                }
                else if (selectedData.ClassType == boltParts.BoltPartsClassType.PressureClass)
                {
                    // For a pressure class usedDiameter stays null, so every key in use is
                    // excluded from the result.
                    boltParts.BoltPartsPressure usedPressure = selectedData as boltParts.BoltPartsPressure;
                    if (usedPressure != null && usedPressure.NominalDiameters != null && usedPressure.NominalDiameters.Count > 0)
                    {
                        usedNominalDiameterList = usedPressure.NominalDiameters.Select(o => o.NominalDiameterKey).ToList();
                    }
                }
            }
            // When nothing is selected, or no key is in use, the whole list is returned instead.
            if (usedNominalDiameterList != null && usedNominalDiameterList.Count > 0)
            {
                ret = new List<utils.NominalDiameterClass>();
                foreach (var nominalClass in SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.NominalDiameterList)
                {
                    // An entry passes if its key is unused, or if it is the key of the diameter
                    // being edited.
                    if (usedNominalDiameterList.Contains(nominalClass.NominalDiameterKey) == false ||
                        (usedDiameter != null && nominalClass.NominalDiameterKey == usedDiameter.NominalDiameterKey))
                    {
                        ret.Add(nominalClass);
                    }
                }
            }
            else
            {
                // The list is copied into a new List, so callers can change the result without
                // touching the settings list.
                ret = new List<utils.NominalDiameterClass>(SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.NominalDiameterList);
            }

            return ret;
        }

        /// <summary>
        /// Validates the edited nominal diameter.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void OnNominalDiameterEdit_Validating(object sender, CancelEventArgs e)
        {
            // The trimmed edit value is taken as a nominal diameter key and is looked up through
            // the parent pressure class's indexer. Any non-empty result for that key counts as a
            // duplicate.
            dxe.TextEdit edit = sender as dxe.TextEdit;
            boltParts.BoltPartsDiameter usedSelectedData = SelectedTreeData as boltParts.BoltPartsDiameter;
            boltParts.BoltPartsPressure usedParentData = usedSelectedData.Parent;
            string editValue = edit.EditValue.ToString().Trim();
            string displayText = edit.Text.ToString().Trim();
            List<boltParts.BoltPartsDiameter> checkResults = usedParentData[editValue];

            // Set Error Text
            usedSelectedData.NominalDiameterErrorText = null;
            // The error text was cleared just above, so a corrected value removes an earlier
            // error. An empty key is rejected before the duplicate check is made.
            if (String.IsNullOrEmpty(editValue))
            {
                usedSelectedData.NominalDiameterErrorText = PlantsResources.BoltCalculationSetup_Error_EmptyPressureClassName;
            }
            else if (usedParentData.NominalDiameters != null && checkResults != null && checkResults.Count > 0)
            {
                usedSelectedData.NominalDiameterErrorText =
                    PlantsResources.BoltCalculationSetup_Error_DuplicatePressureClass;
            }

            // Unit and numeric diameter are copied from the resolved class only for an accepted
            // key, so key, unit and value stay in agreement.
            if (usedSelectedData.NominalDiameterHasError == false)
            {
                utils.NominalDiameterClass nominalDiameter = utils.PlantNominalDiameters.GetNominalDiameterClass(editValue);
                usedSelectedData.NominalUnit = nominalDiameter.NominalUnit;
                usedSelectedData.NominalDiameter = nominalDiameter.NominalDiameter;
            }

            // The refresh and the change notification run for valid and invalid input alike.
            // e.Cancel is never set, so the error is kept on the data object rather than keeping
            // focus in the editor.
            UpdateTreeData(true);
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Nominal diameter editor has been closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.ClosedEventArgs"/> instance containing the event data.</param>
        public void OnNominalDiameterEdit_Closed(object sender, dxcr.ClosedEventArgs e)
        {
            // When closing the editor leaves a different value, the validating logic is rerun with
            // a non-cancelled CancelEventArgs.
            dxe.TextEdit edit = sender as dxe.TextEdit;
            if (edit.EditValue != edit.OldEditValue)
            {
                OnNominalDiameterEdit_Validating(sender, new CancelEventArgs(false));
            }
        }

        /// <summary>
        /// Generate New NominalDiameter Definition
        /// </summary>
        private utils.NominalDiameterClass GenerateNewNominalDiameterDefinition(boltParts.BoltPartsPressure pressure)
        {
            // Passing the pressure class gives the list with every key it already uses excluded.
            // The unit is then chosen from the existing siblings, else from the reference catalog,
            // else "mm". The diameter is the first allowed one in that unit, else the first
            // allowed one of any unit, else a counted-down free number.
            List<utils.NominalDiameterClass> allowedDiameters = GetNominalDiametersList(pressure);

            string newNominalUnit = null;
            if (pressure.NominalDiameters != null && pressure.NominalDiameters.Count > 0)
            {
                // New entries take the unit of the first existing diameter, so siblings share one
                // unit.
                newNominalUnit = pressure.NominalDiameters[0].NominalUnit;
            }

            // Fallback to default NominalUnit determined from reference Database
            if (String.IsNullOrEmpty(newNominalUnit) && (String.IsNullOrEmpty(BoltParts.BoltCalculationSettings.ReferenceCatalogInternal) == false))
            {
                // Get Default NominalUnit from CommonData
                if (String.IsNullOrEmpty(_defaultNominalUnit))
                {
                    // The EngineeringItems table is read for the NominalUnit column, filtered to
                    // non-null values, and the first row is used. The value is cached in
                    // _defaultNominalUnit, so the catalog is not read again once a unit has been
                    // found.
                    var boltCalculationData = BoltParts.BoltCalculationDataManager.GetDataHandler(BoltParts.BoltCalculationSettings.ReferenceCatalogInternal, boltData.BoltCalculationData.DatabaseType.SQLite);
                    DataTable defaultSettingsDataTable = boltCalculationData.GetValues("EngineeringItems",
                        new List<string>() { "NominalUnit" },
                        String.Format("{0} IS NOT NULL", DataHandler.DataHandler.DecorateNameForSqlQuery("NominalUnit")), true);
                    if (defaultSettingsDataTable != null && defaultSettingsDataTable.Rows != null && defaultSettingsDataTable.Rows.Count > 0)
                    {
                        _defaultNominalUnit = defaultSettingsDataTable.Rows[0]["NominalUnit"].ToString();
                    }
                }

                // Fallback to mm
                if (String.IsNullOrEmpty(_defaultNominalUnit))
                {
                    // The "mm" fallback is also stored in the field, so later calls skip the query
                    // as well.
                    _defaultNominalUnit = "mm";
                }

                newNominalUnit = _defaultNominalUnit;
            }

            // -1 marks that no allowed diameter has been chosen yet. Any value of zero or less
            // falls through to the countdown below.
            double newNominalDiameter = -1;

            if (allowedDiameters != null && allowedDiameters.Count > 0)
            {
                // First, check the newNominalUnit and pick first best working (unused) Entry, if exists
                List<utils.NominalDiameterClass> filteredDiameters = allowedDiameters.Where(o => o.NominalUnit == newNominalUnit).ToList();
                if (filteredDiameters != null && filteredDiameters.Count > 0)
                {
                    // No Exception for no available Diameter. PickList is filtered out not allowed Diameters
                    newNominalDiameter = filteredDiameters[0].NominalDiameter;
                }
                else
                {
                    // No results, just take the first one allowed
                    newNominalDiameter = allowedDiameters[0].NominalDiameter;
                }
            }

            // Fallback
            if (newNominalDiameter <= 0)
            {
                // No results, just take next high number
                newNominalDiameter = 10000;
                // The countdown starts at 10000 and decrements before each check, so 9999 is the
                // first candidate. If 9999 in the chosen unit is already used, 9998 is tried, and
                // so on, until a value has no match in both number and unit.
                do
                {
                    newNominalDiameter--;
                }
                while (pressure.NominalDiameters != null &&
                    pressure.NominalDiameters.Find(o => o.NominalDiameter == newNominalDiameter && o.NominalUnit == newNominalUnit) != null);
            }

            // The class is built from the numeric value and the unit, not from a key.
            return utils.PlantNominalDiameters.GetNominalDiameterClass(newNominalDiameter, newNominalUnit);
        }

        /// <summary>
        /// Wird aufgerufen, wenn die benutzerdefinierte Schaltfläche im Schalterkomponenten geklickt wird.
        /// </summary>
        /// <param name="sender">The object that sent this notification.</param>
        /// <param name="e">Contains the information about the button and the tag for the button.</param>
        private void OnDiameterCopyAs_ButtonClick(object sender, EventArgs e)
        {
            // The focused node is expanded so that the copy, added under the same pressure class,
            // can be seen. Any pending drag state from the parts tree is cleared.
            dxtln.TreeListNode focusNode = _tlPartsTree.FocusedNode;
            if (focusNode.Expanded == false) focusNode.Expand();
            if (_draggingFromPartsTree) _draggingFromPartsTree = false;
            boltParts.BoltPartsDiameter currentSelectedData = focusNode.Tag as boltParts.BoltPartsDiameter;
            if (currentSelectedData != null)
            {
                Cursor oldCursor = _tlPartsTree.Cursor;
                _tlPartsTree.Cursor = Cursors.WaitCursor;
                try
                {
                    boltParts.BoltPartsPressure parentData = currentSelectedData.Parent;
                    utils.NominalDiameterClass newDiameter = GenerateNewNominalDiameterDefinition(parentData);

                    // The copy gets a freshly generated, unused diameter and unit in place of the
                    // source's values.
                    boltParts.BoltPartsDiameter newData = currentSelectedData.CopyAs(parentData, newDiameter.NominalDiameter, newDiameter.NominalUnit);

                    // Create a deep copy for comparison mechanisms
                    newData.SaveCopy = newData.Clone();
                    // The cloned SaveCopy gives the change comparison a baseline, and IsNew and
                    // IsFreshAdded mark the entry as not yet saved.
                    newData.IsNew = true;
                    newData.IsFreshAdded = true;
                    // _lastFreshAddedTreeNode is assigned only after ResetFreshAddedTreeNode, so
                    // the reset acts on the previously added entry and not on this one.
                    SelectedTreeData = newData;

                    // Reset Previous FreshAdded State and set current as FreshAdded
                    ResetFreshAddedTreeNode();
                    _lastFreshAddedTreeNode = newData;

                    UpdateTreeData(false);

                    RaiseNotifyHasChangesEvent();
                }
                finally
                {
                    // The wait cursor is undone in finally, so an exception during the copy does
                    // not leave the tree showing it.
                    _tlPartsTree.Cursor = oldCursor;
                }
            }
        }

        #endregion

        #region -------- Bolt Part type List Methods -------
        // partType Param Used for PropertyEditor
        public List<string> GetBoltPartTypeList(bool isInit = false, string partType = null)
        {
            // The list is built only when a diameter is selected. Otherwise, or when neither
            // isInit nor partType is given, null is returned.
            boltParts.BoltPartsDiameter usedDiameter = SelectedTreeData as boltParts.BoltPartsDiameter;
            if (usedDiameter != null)
            {
                if (isInit)
                {
                    List<string> boltPartTypeList = BoltParts.BoltCalculationSettings.BoltLengthStandards.PartTypeNamesList;
                    // "BoltSet" is appended when absent so that it can be chosen. It is added to
                    // the very list object the settings property returned.
                    if (boltPartTypeList.Contains("BoltSet") == false)
                    {
                        boltPartTypeList.Add("BoltSet");
                    }
                    return boltPartTypeList;
                }
                else if (String.IsNullOrEmpty(partType) == false)
                {
                    bool isNewClass;
                    string newPartName = null;
                    // Outside initialisation the choices come from the diameter's unused part
                    // types for the given type. The out values are discarded.
                    return usedDiameter.GetUnUsedPartTypes(out isNewClass, out newPartName, partType);
                }
            }
            return null;
        }

        /// <summary>
        /// Get the Editor
        /// </summary>
        /// <param name="selectedData"></param>
        /// <param name="fieldName"></param>
        /// <param name="isPropertyPage">Is the Editor called from Property Editor</param>
        /// <param name="partType">is from PropertyEditor</param>
        /// <returns></returns>
        public dxvr.RepositoryItem GetBoltPartTypeEditor(boltParts.BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            // Check BoltPartType Editor
            if (_leBoltPartTypeEdit == null)
            {
                // The editor is created once and reused, so its items come from the init list at
                // creation time and its handlers are attached only once. The method's parameters
                // do not influence the result.
                _leBoltPartTypeEdit = GetListEditor("_leBoltPartTypeEdit", GetBoltPartTypeList(true));
                // With this set to False, a read-only cell cannot open the drop-down list.
                _leBoltPartTypeEdit.AllowDropDownWhenReadOnly = devUtils.DefaultBoolean.False;
                _leBoltPartTypeEdit.EditValueChanged += OnBoltPartTypeEdit_EditValueChanged;
                _leBoltPartTypeEdit.Popup += OnBoltPartTypeEdit_Popup;
            }

            return _leBoltPartTypeEdit;
        }

        /// <summary>
        /// BoltPartType has been Changed
        /// </summary>
        private void OnBoltPartTypeEdit_EditValueChanged(object sender, EventArgs e)
        {
            // When the selected single part is a Part and a value was chosen, the parent replaces
            // the part through UpdatePartType and returns the new part. Selection then moves to it
            // before the grid and the top buttons are refreshed.
            string newPropertyValue = (sender as DevExpress.XtraEditors.LookUpEdit).EditValue.ToString();
            if (CurrentSelectedSinglePart != null &&
                CurrentSelectedSinglePart.ClassType == boltParts.BoltPartsClassType.Part &&
                !String.IsNullOrEmpty(newPropertyValue))
            {
                // Update the part type of the current part
                string oldPartType = CurrentSelectedSinglePart.PartType;
                boltParts.BoltPartsPart newPart = CurrentSelectedSinglePart.Parent.UpdatePartType(newPropertyValue, oldPartType);

                ResetFreshAddedPartType();
                CurrentSelectedSinglePart = newPart;

                UpdateBoltDetailGridData(false);
                UpdateBoltPartsTopButtonsState();

                RaiseNotifyHasChangesEvent();
            }
            // This notification is raised on every value change, including when no part was
            // updated.
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Set The Popup Width to Editor Width
        /// </summary>
        private void OnBoltPartTypeEdit_Popup(object sender, EventArgs e)
        {
            // The popup form is sized to the editor's own width each time it opens.
            DevExpress.XtraEditors.LookUpEdit editor = sender as DevExpress.XtraEditors.LookUpEdit;
            (((devUtils.Win.IPopupControl)editor).PopupWindow as dxe.Popup.PopupLookUpEditForm).Width = editor.Width;
        }
        #endregion

        #region -------- Bolt Compatible Standard List Method --------

        /// <summary>
        /// isInit returns every standard name, for building the editor. Otherwise names are
        /// returned only for a selected Part with a part type, and null in all other cases.
        /// </summary>
        public List<string> GetBoltCompatibleStdList(bool isInit = false)
        {
            boltLength.BoltLengthStandards boltLengthStandardsRootCollection = BoltParts.BoltCalculationSettings.BoltLengthStandards;

            if (isInit)
            {
                return boltLengthStandardsRootCollection.StandardNamesList;
            }
            else if (PropertyClassType == boltParts.BoltPartsClassType.Part &&
                    !String.IsNullOrEmpty(PropertyPartType))
            {
                string getPartType = PropertyPartType;

                // Special Case for ToolPage & Tree
                if (getPartType == "BoltSet")
                {
                    getPartType = "Bolt";
                }

                // The collection for the part type is taken from the root collection, with
                // "BoltSet" mapped to "Bolt" just above.
                boltLength.BoltLengthStandardsPartType boltLengthStandardsPartTypeCollection = boltLengthStandardsRootCollection[getPartType];

                return boltLengthStandardsPartTypeCollection.StandardNamesList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get the Editor
        /// </summary>
        /// <param name="selectedData"></param>
        /// <param name="fieldName"></param>
        /// <param name="isPropertyPage">Is the Editor called from Property Editor</param>
        /// <param name="partType">is from PropertyEditor</param>
        /// <returns></returns>
        public dxvr.RepositoryItem GetBoltCompatibleStdEditor(boltParts.BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            if (_leBoltCompatibleStdEdit == null)
            {
                // This editor uses the same create-once pattern as the part type editor, but it
                // does not set AllowDropDownWhenReadOnly.
                _leBoltCompatibleStdEdit = GetListEditor("_leBoltCompatibleStdEdit", GetBoltCompatibleStdList(true));
                _leBoltCompatibleStdEdit.EditValueChanged += OnBoltCompatibleStdEdit_EditValueChanged;
                _leBoltCompatibleStdEdit.Popup += OnBoltCompatibleStdEdit_Popup;
            }

            return _leBoltCompatibleStdEdit;
        }

        /// <summary>
        /// BoltCompatibleStd has been Changed
        /// </summary>
        private void OnBoltCompatibleStdEdit_EditValueChanged(object sender, EventArgs e)
        {
            // No value is written here; the handler only signals that there are changes.
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Set The Popup Width to Editor Width
        /// </summary>
        private void OnBoltCompatibleStdEdit_Popup(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.LookUpEdit editor = sender as DevExpress.XtraEditors.LookUpEdit;
            (((devUtils.Win.IPopupControl)editor).PopupWindow as dxe.Popup.PopupLookUpEditForm).Width = editor.Width;
        }
        #endregion

        #region -------- Bolt Size List Method --------

        public List<string> GetBoltSizeList(bool isInit = false)
        {
            boltLength.BoltLengthStandards boltLengthStandardsRootCollection = BoltParts.BoltCalculationSettings.BoltLengthStandards;

            if (isInit)
            {
                // For initialisation, the "mm" size keys come first, followed by the "in" size
                // keys, in one new list.
                return boltLengthStandardsRootCollection.GetSizeKeyList("mm").Concat(boltLengthStandardsRootCollection.GetSizeKeyList("in")).ToList();
            }
            else if (PropertyClassType == boltParts.BoltPartsClassType.Part &&
                     !String.IsNullOrEmpty(PropertyPartType))
            {
                List<string> retList = null;

                // The Partname (otherwise it's a Set
                string getPartType = PropertyPartType;

                // Special Case for ToolPage & Tree
                if (getPartType == "BoltSet")
                {
                    getPartType = "Bolt";
                }

                // Outside initialisation, the sizes belong to the standard currently entered in
                // the BoltCompatibleStd property row of the part type ("BoltSet" mapped to
                // "Bolt").
                boltLength.BoltLengthStandardsPartType boltLengthStandardsPartTypeCollection = boltLengthStandardsRootCollection[getPartType];

                // Get selected Property
                CategorizedPropertyObject compStd = PropertyData.Find(o => o.PropertyName == "BoltCompatibleStd");
                if (compStd != null)
                {
                    string boltCompStandard = compStd.ValueObject.ToString();
                    if (!String.IsNullOrEmpty(boltCompStandard))
                    {
                        boltLength.BoltLengthStandardsStandard boltLengthStandardsStandardCollection = boltLengthStandardsPartTypeCollection[boltCompStandard];
                        if (boltLengthStandardsStandardCollection != null)
                        {
                            // Sort works in place on the list returned by SizeKeys. sortDict is
                            // created fresh for each call and is shared by all comparisons of that
                            // sort.
                            retList = boltLengthStandardsStandardCollection.SizeKeys;
                            Dictionary<string, string[]> sortDict = new Dictionary<string, string[]>();
                            retList.Sort((x, y) => StringUtils.NaturalCompare(x, y, sortDict));
                        }
                    }
                }

                // null is returned when no compatible standard is set, or when the part type has
                // no standard of that name.
                return retList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get the Editor
        /// </summary>
        /// <param name="selectedData"></param>
        /// <param name="fieldName"></param>
        /// <param name="isPropertyPage">Is the Editor called from Property Editor</param>
        /// <param name="partType">is from PropertyEditor</param>
        /// <returns></returns>
        public dxvr.RepositoryItem GetBoltSizeEditor(boltParts.BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            // Check BoltSize Editor
            if (_leBoltSizeEdit == null)
            {
                _leBoltSizeEdit = GetListEditor("_leBoltSizeEdit", GetBoltSizeList(true));
                _leBoltSizeEdit.EditValueChanged += OnBoltSizeEdit_EditValueChanged;
                _leBoltSizeEdit.Popup += OnBoltSizeEdit_Popup;
            }

            return _leBoltSizeEdit;
        }

        /// <summary>
        /// BoltSize has been Changed
        /// </summary>
        private void OnBoltSizeEdit_EditValueChanged(object sender, EventArgs e)
        {
            // The size is written only for part types whose standards collection is a bolt class,
            // and it goes to the selected diameter rather than to the part row. The change
            // notification is raised in every case.
            DevExpress.XtraEditors.LookUpEdit editor = sender as DevExpress.XtraEditors.LookUpEdit;

            // Update..
            if (PropertyClassType == boltParts.BoltPartsClassType.Part &&
                    !String.IsNullOrEmpty(PropertyPartType))
            {
                boltLength.BoltLengthStandardsPartType boltLengthStandardsPartTypeCollection =
                    BoltParts.BoltCalculationSettings.BoltLengthStandards[PropertyPartType == "BoltSet" ? "Bolt" : PropertyPartType];

                if (boltLengthStandardsPartTypeCollection != null && boltLengthStandardsPartTypeCollection.IsBoltClass)
                {
                    boltParts.BoltPartsDiameter selectedDiameterData = SelectedTreeData as boltParts.BoltPartsDiameter;
                    if (selectedDiameterData != null)
                    {
                        selectedDiameterData.UpdateBoltSize(editor.EditValue.ToString());
                    }
                }
            }

            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Set The Popup Width to Editor Width
        /// </summary>
        private void OnBoltSizeEdit_Popup(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.LookUpEdit editor = sender as DevExpress.XtraEditors.LookUpEdit;
            (((devUtils.Win.IPopupControl)editor).PopupWindow as dxe.Popup.PopupLookUpEditForm).Width = editor.Width;
        }

        #endregion

        #region -------- Bolt NumberInSet Edits ------------------

        /// <summary>
        /// The spin editor accepts whole numbers from 1 to 100000, steps by 4 and validates on
        /// Enter. It is created once and cached like the list editors.
        /// </summary>
        public dxvr.RepositoryItem GetNumberInSetEditor(boltParts.BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            if (_seNumberInSetEdit == null)
            {
                // Create NumberInSet Editor
                _seNumberInSetEdit = new dxvr.RepositoryItemSpinEdit
                {
                    AutoHeight = false,
                    Increment = 4,
                    Name = "_seNumberInSetEdit",
                    IsFloatValue = false,
                    ValidateOnEnterKey = true,
                    MinValue = 1,
                    MaxValue = 100000
                };
                _seNumberInSetEdit.Validating += OnNumberInSetEdit_Validating;
            }

            return _seNumberInSetEdit;
        }

        /// <summary>
        /// Benutzer hat Kontrollveränderung veranlasst
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void OnNumberInSetEdit_Validating(object sender, CancelEventArgs e)
        {
            // The new and the old value are both passed as integers, so UpdateNumbersInSet
            // receives the value before and after the edit. The update is made only for bolt-class
            // part types on a selected diameter.
            dxe.SpinEdit edit = sender as dxe.SpinEdit;

            // Update..
            if (PropertyClassType == boltParts.BoltPartsClassType.Part &&
                    !String.IsNullOrEmpty(PropertyPartType))
            {
                boltLength.BoltLengthStandardsPartType boltLengthStandardsPartTypeCollection =
                    BoltParts.BoltCalculationSettings.BoltLengthStandards[PropertyPartType == "BoltSet" ? "Bolt" : PropertyPartType];

                if (boltLengthStandardsPartTypeCollection != null && boltLengthStandardsPartTypeCollection.IsBoltClass)
                {
                    boltParts.BoltPartsDiameter selectedDiameterData = SelectedTreeData as boltParts.BoltPartsDiameter;
                    if (selectedDiameterData != null)
                    {
                        selectedDiameterData.UpdateNumbersInSet(Convert.ToInt32(edit.EditValue), Convert.ToInt32(edit.OldEditValue));
                    }
                }
            }

            RaiseNotifyHasChangesEvent();
        }

        #endregion

        #region ------- Pipe Part LongDescription Methods -------
        /// <summary>
        /// Unlike the other editors, this one is built anew on every call and is not cached. Its
        /// name and button handler depend on whether the family or the size long description is
        /// requested.
        /// </summary>
        public devExpressUtils.RepositoryItemLookUpEditHints GetLongDescriptionEditor(bool isFamilyLongDesc, string partType)
        {
            string editorName = isFamilyLongDesc ? "_lePartFamilyLongDescEdit" : "_lePartSizeLongDescEdit";

            // BestFitRowCount below takes every row of this table into account when sizing the
            // popup columns.
            DataTable dataTable = GetPartLongDescFormulaLDataTable(isFamilyLongDesc, baseInit: true, partType);

            // Repository
            devExpressUtils.RepositoryItemLookUpEditHints lookUpEdit = new devExpressUtils.RepositoryItemLookUpEditHints
            {
                AcceptEditorTextAsNewValue = devUtils.DefaultBoolean.False,
                AutoHeight = false,
                BestFitMode = dxcr.BestFitMode.BestFit,
                BestFitRowCount = dataTable.Rows.Count,
                PopupWidthMode = dxe.PopupWidthMode.ContentWidth,
                Name = editorName,
                ShowFooter = false,
                ShowHeader = false,
                DataSource = dataTable,
                ValueMember = ValueKey,
                DisplayMember = DisplayKey,
                DescriptionField = TooltipKey
            };

            dxcr.LookUpColumnInfoCollection columns = lookUpEdit.Columns;
            // Three columns are added: value, display and tooltip. Only the display column stays
            // visible, and the tooltip column also feeds DescriptionField.
            columns.Add(new dxcr.LookUpColumnInfo(ValueKey));
            columns.Add(new dxcr.LookUpColumnInfo(DisplayKey));
            // New: Add Explanation column
            columns.Add(new dxcr.LookUpColumnInfo(TooltipKey));

            // Hide pointless column, but ValueColumn is mandatory
            lookUpEdit.Columns[ValueKey].Visible = false;
            lookUpEdit.Columns[TooltipKey].Visible = false;

            // Create Edit
            dxe.Controls.EditorButton configBtn = new dxe.Controls.EditorButton();
            // The config button is inserted at index 0, which moves the existing drop-down button
            // to index 1. ActionButtonIndex 1 keeps that drop-down button as the action button.
            lookUpEdit.Buttons.Insert(0, configBtn);
            lookUpEdit.ActionButtonIndex = 1;
            // Registrate
            if (isFamilyLongDesc)
            {
                // Family and size descriptions get their own tooltip and click handler on the
                // config button.
                configBtn.ToolTip = PlantsResources.BoltCalculationSetup_PartFamilyLongDescription_EditButton_Tooltip;
                configBtn.Click += OnPartFamilyLongDescEdit_Click;
            }
            else
            {
                configBtn.ToolTip = PlantsResources.BoltCalculationSetup_PartSizeLongDescription_EditButton_Tooltip;
                configBtn.Click += OnPartSizeLongDescEdit_Click;
            }

            return lookUpEdit;
        }
        #endregion
    }
}

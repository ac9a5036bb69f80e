/*
 * Drives the bolt-calculation setup page: path editors for the bolt catalog and the reference
 * catalog, a bolt-language lookup, a collapsible advanced-settings group and a flange-standard
 * property lookup. Paths chosen by browsing, drag-and-drop, reset or copy are converted to formula
 * form (bracketed path variables such as [AD]) and written into the text boxes. The TextChanged
 * handlers then push that text into Settings, refresh the tooltip, show Settings' error state as
 * the editor's ErrorText, and toggle the extra editor buttons. Each edit ends with
 * RaiseNotifyHasChangesEvent so the host sees unsaved changes. An empty catalog path is kept in
 * Settings as the marker "***null***" rather than as an empty string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup.ImportExport;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.VisualBasic.FileIO;
using FileSystem = Microsoft.VisualBasic.FileIO.FileSystem;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationSetupContent : XtraFormWithHelpButton
    {
        /// <summary>
        /// Fills a lookup with the rows of definitionTable whose DataType column equals typeFilter,
        /// using ColumnName as both display and stored value. It then sizes the editor and its
        /// popup from the measured column widths and selects value or a fallback. CopyToDataTable
        /// throws InvalidOperationException when no row matches typeFilter, so the filter must
        /// leave at least one row.
        /// </summary>
        private static void FillLookup(LookUpEdit lookUpEditCtrl, DataTable definitionTable, Type typeFilter, List<string> columnNamesList,
            string value, string defaultValue)
        {
            // The filtered copy becomes the data source, so rows with other data types never
            // appear in the dropdown.
            var tmpSortedTable = definitionTable
                .AsEnumerable()
                .Where(o => o.Field<Type>("DataType") == typeFilter)
                .CopyToDataTable();
            
            lookUpEditCtrl.Properties.DataSource = tmpSortedTable;
            lookUpEditCtrl.Properties.DisplayMember = "ColumnName";
            lookUpEditCtrl.Properties.ValueMember = "ColumnName";

            // Typed text that matches no row is not accepted as a new value, so the edit value
            // stays one of the listed column names.
            lookUpEditCtrl.Properties.AcceptEditorTextAsNewValue = DevExpress.Utils.DefaultBoolean.False;

            // ForceInitialize and PopulateColumns build one LookUpColumnInfo per column of the
            // filtered table, and BestFit then measures them. This has to happen before the width
            // loop below, which reads those column widths.
            lookUpEditCtrl.Properties.ForceInitialize();
            lookUpEditCtrl.Properties.PopulateColumns();

            // Gap in pixels added after each button and each column when the widths are summed.
            var tmpPaddingX = 4;

            lookUpEditCtrl.Properties.BestFit();
            var tmpWidth = 0;

            // Sums every column width plus padding for the popup. The ColumnName column also sets
            // the editor width: buttons plus that column. Example: two 16px buttons and a 100px
            // ColumnName column give (16+4)+(16+4)+100+4 = 144.
            foreach (LookUpColumnInfo tmpCol in lookUpEditCtrl.Properties.Columns)
            {
                if (tmpCol.FieldName == lookUpEditCtrl.Properties.ValueMember)
                {
                    var intValueButtonsWidth = 0;
                    foreach (EditorButton intValueButton in lookUpEditCtrl.Properties.Buttons)
                    {
                        intValueButtonsWidth += intValueButton.Width + tmpPaddingX;
                    }

                    lookUpEditCtrl.Width = intValueButtonsWidth + tmpCol.Width + tmpPaddingX;
                }

                tmpWidth += tmpCol.Width + tmpPaddingX;
            }

            // Popup minimum width is the summed column widths plus one more gap, e.g. columns of
            // 100 and 60 give 104+64+4 = 172; the existing minimum height is kept.
            lookUpEditCtrl.Properties.PopupFormMinSize = new Size(
                tmpWidth + tmpPaddingX,
                lookUpEditCtrl.Properties.PopupFormMinSize.Height);

            // value is assigned first, so if neither value nor defaultValue is in columnNamesList
            // the editor still shows value. The branches below only matter when value is missing
            // from the list and defaultValue is present.
            lookUpEditCtrl.EditValue = value;

            // columnNamesList is checked here, not the filtered table, so a name can pass this
            // test even if its data type kept it out of the dropdown.
            if (columnNamesList.Contains(value))
            {
                lookUpEditCtrl.EditValue = value;
            }
            else if (columnNamesList.Contains(defaultValue))
            {
                lookUpEditCtrl.EditValue = defaultValue;
            }
        }

        /// <summary>
        /// Returns true and does no other work.
        /// </summary>
        public bool StoreLastSelections()
        {
            return true;
        }

        /// <summary>
        /// Returns true and does no other work.
        /// </summary>
        public bool UpdateData()
        {
            return true;
        }


        /// <summary>
        /// Resizes the base layout panel to fit its children, then updates the scroll area for the
        /// advanced group's change in height. It is called after the advanced group expands or
        /// collapses.
        /// </summary>
        private void UpdateSize()
        {
            SuspendLayout();
            
            // Adds each child's height plus its top and bottom margin. Example: children 100 and
            // 50 high with margins 3/3, plus panel padding 5/5, give 106 + 56 + 10 = 172.
            var tmpContentHeight = 0;
            foreach (Control tmpCtrl in _tlBase.Controls)
            {
                tmpContentHeight += tmpCtrl.Bounds.Height + tmpCtrl.Margin.Top + tmpCtrl.Margin.Bottom;
            }
            _tlBase.Height = tmpContentHeight + _tlBase.Padding.Top + _tlBase.Padding.Bottom;

            // Passes the advanced group's previous and current heights so the auto-scroll minimum
            // size follows the expand or collapse.
            UpdateAutoScrollMinSize(_gcAdvancedSettings.OldHeight, _gcAdvancedSettings.NewHeight);
            
            // Layout was suspended while heights changed; ResumeLayout(true) runs a single layout
            // pass with the final sizes.
            ResumeLayout(true);
        }
    
        #region OnActivatBoltCalc
        
        /// <summary>
        /// Copies the activation checkbox into Settings.Enabled and reports a pending change.
        /// </summary>
        private void OnActivateBoltCalc_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Enabled = _ceActivateBoltCalc.Checked;
            RaiseNotifyHasChangesEvent();
        }

        #endregion

        #region BoltCatalog

        /// <summary>
        /// Routes each embedded button of the bolt catalog editor by its kind. Button kinds not
        /// listed here do nothing.
        /// </summary>
        private void OnBoltCatalog_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            switch (e.Button.Kind)
            {
                case ButtonPredefines.Ellipsis:
                    OnBoltCatalog_Browse();
                    break;
                case ButtonPredefines.PlusFull: 
                    OnBoltCatalog_CopyToProject();
                    break;
                case ButtonPredefines.Up:
                    OnBoltCatalog_Reset();
                    break;
                case ButtonPredefines.CircleArrowRight:
                    OnBoltCatalog_EditUDL();
                    break;
            }
        }
        
        private void OnBoltCatalog_Browser_Click(object sender, EventArgs e)
        {
            OnBoltCatalog_Browse();
        }


        /// <summary>
        /// Opens a file dialog for a SQLite database or a UDL file. If the editor already has a
        /// path, the dialog starts at that resolved file, with the matching filter preselected. A
        /// confirmed choice is written back in formula form.
        /// </summary>
        private void OnBoltCatalog_Browse()
        {
            var tmpFilter = string.Empty;
            // The filter holds two entries, SQLite first and UDL second, which is what the 1-based
            // FilterIndex values below refer to.
            tmpFilter += string.Format(PlantToolsResources.FileDialog_SQLiteFile_Filter, "*.db;*.db3;*.sqlite");
            tmpFilter += "|";
            tmpFilter += PlantToolsResources.FileDialog_Udl_Filter;

            var tmpOpenFileDialog = new OpenFileDialog() { Filter = tmpFilter, Multiselect = false };
            
            if (!string.IsNullOrEmpty(_beBoltCatalog.Text))
            {
                // The editor holds a formula path, so it is resolved to a real path before the
                // dialog can use it as file name and folder.
                var tmpExistingFile = PathVariablesUtilities.GetProjectDirectoryFromFormula(_beBoltCatalog.Text);
                tmpOpenFileDialog.FileName = tmpExistingFile;
                tmpOpenFileDialog.InitialDirectory = Path.GetDirectoryName(tmpExistingFile);

                if (Path.GetExtension(tmpExistingFile).ToLower() == ".udl")
                {
                    // FilterIndex is 1-based: 2 selects the UDL entry and 1 the SQLite entry.
                    tmpOpenFileDialog.FilterIndex = 2;
                }
                else
                {
                    tmpOpenFileDialog.FilterIndex = 1;
                }
            }

            if (tmpOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                UpdateBoltCatalog_TextEditWithFormula(tmpOpenFileDialog.FileName);
            }
        }

        /// <summary>
        /// Copies the currently resolved bolt catalog to the project catalog location. The Visual
        /// Basic copy shows the Windows progress and overwrite dialogs, and with
        /// UICancelOption.DoNothing a user cancel does not throw.
        /// </summary>
        private void OnBoltCatalog_CopyToProject()
        {
            FileSystem.CopyFile(Settings.BoltCatalogInternal, Settings.ProjectBoltCatalog, UIOption.AllDialogs, UICancelOption.DoNothing);
            // The editor is switched to the project copy whenever that file exists after the call.
            // This also happens when the user cancelled but an earlier copy was already there.
            if (File.Exists(Settings.ProjectBoltCatalog))
            {
                _beBoltCatalog.Text = PathVariablesUtilities.GetProjectDirectoryWithFormula(Settings.ProjectBoltCatalog);
            }
        }

        /// <summary>
        /// Restores the bolt catalog path from the saved settings copy. With no saved copy, it uses
        /// the fixed [AD] default path.
        /// </summary>
        private void OnBoltCatalog_Reset()
        {
            _beBoltCatalog.Text = (Settings.SaveCopy != null)
                ? Settings.SaveCopy.BoltCatalog
                : "[AD]\\PlantExpressTools\\BoltCalculation\\BoltCatalog.db";
        }

        /// <summary>
        /// Opens the UDL properties for the resolved catalog path, then tries a connection through
        /// the data handler for that path and database type. A missing handler or a failed
        /// connection sets the connection error text. Success leaves the current ErrorText
        /// untouched.
        /// </summary>
        private void OnBoltCatalog_EditUDL()
        {
             InvokeUdlProperties.Instance.Fire(Settings.BoltCatalogInternal);
            
             bool tmpIsValid = false;
             DataHandler tmpDataHandler = SettingsManager.Instance.BoltCalculationData.GetDataHandler(Settings.BoltCatalogInternal, Settings.BoltCatalogDbType);
             if (tmpDataHandler != null)
             {
                 tmpIsValid = tmpDataHandler.TryConnect();
             }

             if (!tmpIsValid)
             {
                 _beBoltCatalog.ErrorText = PlantToolsResources.LookupSettings_DataSource_Select_OleDb_ErrorText_Connection;
             }
        }

        /// <summary>
        /// Shows or hides the bolt catalog's extra buttons from the current settings.
        /// Copy-to-project is shown only when the catalog has no error and is not already the
        /// project catalog. Reset is shown only when a saved copy exists with a different path. The
        /// UDL edit button is shown only for a .udl file. All path comparisons ignore case.
        /// </summary>
        private void EnableBoltCatalogEditButtons()
        {
            foreach (EditorButton tmpButton in _beBoltCatalog.Properties.Buttons)
            {
                switch (tmpButton.Kind)
                {
                    case ButtonPredefines.PlusFull:
                        var tmpPlusFullIsVisible = !(Settings.BoltCatalogHasError || Settings.ProjectBoltCatalog.Equals(Settings.BoltCatalogInternal, StringComparison.CurrentCultureIgnoreCase));
                        tmpButton.Visible = tmpPlusFullIsVisible;
                        break;
                    case ButtonPredefines.Up:
                        var tmpUpIsVisible = Settings.SaveCopy != null && (!Settings.SaveCopy.BoltCatalogInternal.Equals(Settings.BoltCatalogInternal, StringComparison.CurrentCultureIgnoreCase));
                        tmpButton.Visible = tmpUpIsVisible;
                        break;
                    case ButtonPredefines.CircleArrowRight:
                        var tmpCircleArrowIsVisible = Path.GetExtension(Settings.BoltCatalogInternal).Equals(".udl", StringComparison.CurrentCultureIgnoreCase);
                        tmpButton.Visible = tmpCircleArrowIsVisible;
                        break;
                }
            }
        }

        /// <summary>
        /// Accepts a dropped file only when the first dropped file has an allowed extension; any
        /// other files are ignored. The extension is lower-cased, so ".DB" and ".db" are treated
        /// the same.
        /// </summary>
        private void OnBoltCatalog_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] tmpFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
                var tmpExtension = Path.GetExtension(tmpFiles[0]).ToLower();
                if (_allowedBoltCatalogExtensions.Contains(tmpExtension))
                {
                    UpdateBoltCatalog_TextEditWithFormula(tmpFiles[0]);
                }
            }
        }

        /// <summary>
        /// Offers a copy effect for an allowed first file. For a file drop with any other
        /// extension, the effect is left as the event supplied it; only non-file data is set to
        /// None explicitly.
        /// </summary>
        private void OnBoltCatalog_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] tmpFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
                var tmpExtension = Path.GetExtension(tmpFiles[0]).ToLower();
                if (_allowedBoltCatalogExtensions.Contains(tmpExtension))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Single place where the bolt catalog text reaches Settings. Empty text is stored as the
        /// marker "***null***" and the box is set back to null. After that, the tooltip, the error
        /// text and the button visibility are refreshed from the new settings.
        /// </summary>
        private void OnBoltCatalog_TextChanged(object sender, EventArgs e)
        {
            Settings.BoltCatalog = string.IsNullOrEmpty(_beBoltCatalog.Text) ? "***null***" : _beBoltCatalog.Text;
            if (Settings.BoltCatalog == "***null***")
            {
                _beBoltCatalog.Text = null;
            }
            
            UpdateBoltCatalog_TextEditTooltip();
            ValidateBsoltCatalog();
            
            EnableBoltCatalogEditButtons();
            RaiseNotifyHasChangesEvent();
        }

        private void OnBoltCatalog_Validating(object sender, CancelEventArgs e)
        {
            ValidateBsoltCatalog();
        }

        /// <summary>
        /// Turns the settings' error flag into a message, checking in order: empty or marker path,
        /// invalid or missing file, connection failure. With no error flag, or a flag that fits
        /// none of these cases, the error text is cleared to null.
        /// </summary>
        private void ValidateBsoltCatalog()
        {
            string tmpErrorText = null;
            if (Settings.BoltCatalogHasError)
            {
                if (string.IsNullOrEmpty(Settings.BoltCatalogInternal) || Settings.BoltCatalogInternal.Equals("***null***"))
                {
                    tmpErrorText = PlantToolsResources.BoltCalculationSetup_BoltCatalog_Empty;
                }
                else if (!PathVariablesUtilities.IsValidPath(Settings.BoltCatalogInternal) || !File.Exists(Settings.BoltCatalogInternal))
                {
                    tmpErrorText = String.Format(PlantToolsResources.BoltCalculationSetup_BoltCatalog_DoesntExist, Settings.BoltCatalogInternal);
                }
                else if (Settings.BoltCatalogHasConnectionError)
                {
                    tmpErrorText = PlantToolsResources.LookupSettings_DataSource_Select_OleDb_ErrorText_Connection;
                }
            }
            
            _beBoltCatalog.ErrorText = tmpErrorText;
        }

        /// <summary>
        /// Stores a file path in formula form, so paths under known folders are kept as variables
        /// rather than absolute paths.
        /// </summary>
        private void UpdateBoltCatalog_TextEditWithFormula(string file)
        {
            _beBoltCatalog.Text = PathVariablesUtilities.GetProjectDirectoryWithFormula(file);
            UpdateBoltCatalog_TextEditTooltip();
        }

        /// <summary>
        /// Builds the tooltip: the list of path variables, a separator, and then either the
        /// resolved path (when the text contains a "[" variable) or an example formula path.
        /// </summary>
        private void UpdateBoltCatalog_TextEditTooltip()
        {
            var titleItem1 = new ToolTipTitleItem
            {
                Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Variables
            };

            var item1 = new ToolTipItem
            {
                LeftIndent = 6,
                Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Path + Environment.NewLine +
                       PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Name + Environment.NewLine +
                       PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_AppData + Environment.NewLine +
                       PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_SharedCatalogFolder + Environment.NewLine
            };
            var separator1 = new ToolTipSeparatorItem();
            var titleItem2 = new ToolTipTitleItem()
            {
                LeftIndent = 6,
                Text = _beBoltCatalog.Text.Contains("[")
                    ? PathVariablesUtilities.GetProjectDirectoryFromFormula(_beBoltCatalog.Text)
                    : PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Example +
                      ": [AD]\\ACPlantTools\\PlantExpressTools\\BoltCalculation\\BoltCatalog.db"
            };

            var superTip = new SuperToolTip();
            superTip.Items.Add(titleItem1);
            superTip.Items.Add(item1);
            superTip.Items.Add(separator1);
            superTip.Items.Add(titleItem2);

            _beBoltCatalog.SuperTip = superTip;
        }

        #endregion BoltCatalog

        #region Reference

        /// <summary>
        /// Routes the reference catalog editor's buttons. PlusFull here takes the catalog from the
        /// current spec instead of copying a file.
        /// </summary>
        private void OnReferenceCatalog_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            switch (e.Button.Kind)
            {
                case ButtonPredefines.Ellipsis:
                    OnReferenceCatalog_Browse();
                    break;
                case ButtonPredefines.Up:
                    OnReferenceCatalog_Reset();
                    break;
                case ButtonPredefines.PlusFull:
                    OnReferenceCatalog_FromCurrentSpec();
                    break;
            }
        }

        private void OnReferenceCatalog_Browser_Click(object sender, EventArgs e)
        {
            OnReferenceCatalog_Browse();
        }

        /// <summary>
        /// Opens a pipe-catalog file dialog with the resolved [SC] folder added as a custom place.
        /// It starts at the current file when one is set, otherwise in the [SC] folder. A confirmed
        /// choice is written back in formula form.
        /// </summary>
        private void OnReferenceCatalog_Browse()
        {
            var tmpSCPath = PathVariablesUtilities.GetProjectDirectoryFromFormula(string.Format("[{0}]", "SC"));
            
            var tmpOpenFileDialog = new OpenFileDialog() { Filter = PlantToolsResources.FileDialog_PipeCatalog_Filter, Multiselect = false };
            tmpOpenFileDialog.CustomPlaces.Add(tmpSCPath);
            
            if (!string.IsNullOrEmpty(_beReferencePlant3DCatalog.Text))
            {
                var tmpExistingFile = PathVariablesUtilities.GetProjectDirectoryFromFormula(_beReferencePlant3DCatalog.Text);
                tmpOpenFileDialog.FileName = tmpExistingFile;
                tmpOpenFileDialog.InitialDirectory = Path.GetDirectoryName(tmpExistingFile);
            }
            else
            {
                tmpOpenFileDialog.InitialDirectory = PathVariablesUtilities.GetProjectDirectoryFromFormula(tmpSCPath);
            }

            if (tmpOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                UpdateReferenceCatalog_TextEditWithFormula(tmpOpenFileDialog.FileName);
            }
        }

        /// <summary>
        /// Restores the reference catalog from the saved settings copy, or from
        /// BoltCalculationSettings.BaseReferenceCatalogInternal when there is none.
        /// </summary>
        private void OnReferenceCatalog_Reset()
        {
            _beReferencePlant3DCatalog.Text = Settings.SaveCopy != null
                ? Settings.SaveCopy.ReferenceCatalog
                : BoltCalculationSettings.BaseReferenceCatalogInternal;
        }

        /// <summary>
        /// Only the Up (reset) button is toggled here. It is visible when a saved copy exists whose
        /// resolved reference catalog differs, ignoring case. The other buttons keep the visibility
        /// set elsewhere.
        /// </summary>
        private void EnableReferenceCatalogEditButtons()
        {
            foreach (EditorButton tmpButton in _beReferencePlant3DCatalog.Properties.Buttons)
            {
                switch (tmpButton.Kind)
                {
                    case ButtonPredefines.Up:
                        var tmpUpIsVisible = Settings.SaveCopy != null && !Settings.SaveCopy.ReferenceCatalogInternal.Equals(Settings.ReferenceCatalogInternal, StringComparison.CurrentCultureIgnoreCase);
                        tmpButton.Visible = tmpUpIsVisible;
                        break;
                }
            }
        }

        /// <summary>
        /// Takes the reference catalog from BoltCalculationSettings.BaseReferenceCatalogInternal.
        /// When that is blank or whitespace, an info dialog is shown and the editor stays
        /// unchanged.
        /// </summary>
        private void OnReferenceCatalog_FromCurrentSpec()
        {
            var tmpReferenceCatalog = BoltCalculationSettings.BaseReferenceCatalogInternal;
            if (string.IsNullOrWhiteSpace(tmpReferenceCatalog))
            {
                // show message
                var tmpMainMessage = PlantToolsResources.BoltCalculationSetup_RefCatFromSpecNotFound_Main;
                var tmpDetailMessage = PlantToolsResources.BoltCalculationSetup_RefCatFromSpecNotFound_Content;

                // Joining a one-item list with "|" yields the detail message unchanged.
                var content = string.Join("|", new List<string>() { tmpDetailMessage });
                GenericDialog.ShowInfo(
                    1195, 
                    null,
                    tmpMainMessage,
                    content);
            }
            else
            {
                UpdateReferenceCatalog_TextEditWithFormula(tmpReferenceCatalog);
            }
        }

        /// <summary>
        /// Same drop handling as the bolt catalog, checked against the reference extensions and
        /// using only the first dropped file.
        /// </summary>
        private void OnReferenceCatalog_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] tmpFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
                var tmpExtension = Path.GetExtension(tmpFiles[0]).ToLower();
                if (_allowedReferenceExtensions.Contains(tmpExtension))
                {
                    UpdateReferenceCatalog_TextEditWithFormula(tmpFiles[0]);
                }
            }
        }

        /// <summary>
        /// As for the bolt catalog, an unlisted extension leaves Effect unchanged; only non-file
        /// data gets None.
        /// </summary>
        private void OnReferenceCatalog_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] tmpFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
                var tmpExtension = Path.GetExtension(tmpFiles[0]).ToLower();
                if (_allowedReferenceExtensions.Contains(tmpExtension))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Writes the reference catalog text into Settings, using the "***null***" marker for empty
        /// text. It then refreshes the tooltip, the error text and the reset button, and reports a
        /// change.
        /// </summary>
        private void OnReferenceCatalog_TextChanged(object sender, EventArgs e)
        {
            Settings.ReferenceCatalog = string.IsNullOrEmpty(_beReferencePlant3DCatalog.Text) ? "***null***" : _beReferencePlant3DCatalog.Text;
            if (Settings.ReferenceCatalog == "***null***")
            {
                _beReferencePlant3DCatalog.Text = null;
            }

            UpdateReferenceCatalog_TextEditTooltip();
            ValidateReferencePlant3DCatalog();

            EnableReferenceCatalogEditButtons();
            RaiseNotifyHasChangesEvent();
        }

        private void OnReferencePlant3DCatalog_Validating(object sender, CancelEventArgs e)
        {
            ValidateReferencePlant3DCatalog();
        }

        /// <summary>
        /// With the error flag set, the marker value gives the empty message. Any other value gives
        /// the does-not-exist message with the resolved path, because the inner check repeats the
        /// outer flag.
        /// </summary>
        private void ValidateReferencePlant3DCatalog()
        {
            string tmpErrorText = null;
            if (Settings.ReferenceCatalogHasError)
            {
                if (Settings.ReferenceCatalog == "***null***")
                {
                    tmpErrorText = PlantToolsResources.BoltCalculationSetup_ReferenceCatalog_Empty;
                }
                else if (Settings.ReferenceCatalogHasError)
                {
                    tmpErrorText = String.Format(PlantToolsResources.BoltCalculationSetup_ReferenceCatalog_DoesntExist, Settings.ReferenceCatalogInternal);
                }
            }
            
            _beReferencePlant3DCatalog.ErrorText = tmpErrorText;
        }

        /// <summary>
        /// Stores the chosen file in formula form and refreshes the tooltip to match.
        /// </summary>
        private void UpdateReferenceCatalog_TextEditWithFormula(string file)
        {
            _beReferencePlant3DCatalog.Text = PathVariablesUtilities.GetProjectDirectoryWithFormula(file);
            UpdateReferenceCatalog_TextEditTooltip();
        }

        /// <summary>
        /// Same tooltip layout as the bolt catalog, with an [SC] example path when the text holds
        /// no variable.
        /// </summary>
        private void UpdateReferenceCatalog_TextEditTooltip()
        {
            var titleItem1 = new ToolTipTitleItem
            {
                Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Variables
            };

            var item1 = new ToolTipItem
            {
                LeftIndent = 6,
                Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Path + Environment.NewLine +
                       PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Name + Environment.NewLine +
                       PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_AppData + Environment.NewLine +
                       PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_SharedCatalogFolder + Environment.NewLine
            };
            var separator1 = new ToolTipSeparatorItem();
            var titleItem2 = new ToolTipTitleItem
            {
                LeftIndent = 6,
                Text = _beReferencePlant3DCatalog.Text.Contains("[")
                    ? PathVariablesUtilities.GetProjectDirectoryFromFormula(_beReferencePlant3DCatalog.Text)
                    : PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Example +
                      ": [SC]\\CPak DIN\\DIN Pipes and Fittings Catalog.pcat"
            };

            var superTip = new SuperToolTip();
            superTip.Items.Add(titleItem1);
            superTip.Items.Add(item1);
            superTip.Items.Add(separator1);
            superTip.Items.Add(titleItem2);

            _beReferencePlant3DCatalog.SuperTip = superTip;
        }

        #endregion Reference

        #region BoltLanguage

        /// <summary>
        /// Sets up the bolt language lookup with language, language code and region code columns,
        /// the language column sorted ascending. It binds the culture list and selects the stored
        /// language. Each call appends three more columns to the lookup.
        /// </summary>
        private void UpdateBoltLanguage()
        {
            var tmpColumnLanguage = new LookUpColumnInfo(BoltLanguageClass.DisplayMember,
                PlantToolsResources.BoltCalculationSetup_BoltLanguage_Column_Language_Text,
                width: 20, sortOrder: DevExpress.Data.ColumnSortOrder.Ascending);

            var tmpColumnLanguageCode = new LookUpColumnInfo(BoltLanguageClass.LanguageCode,
                PlantToolsResources.BoltCalculationSetup_BoltLanguage_Column_LanguageCode_Text);

            var tmpColumnRegionCode = new LookUpColumnInfo(BoltLanguageClass.ValueMember,
                PlantToolsResources.BoltCalculationSetup_BoltLanguage_Column_RegionCode_Text);

            _beBoltLanguage.Properties.Columns.AddRange(
                new[] { tmpColumnLanguage, tmpColumnLanguageCode, tmpColumnRegionCode });

            _beBoltLanguage.Properties.DisplayMember = BoltLanguageClass.DisplayMember;
            _beBoltLanguage.Properties.ValueMember = BoltLanguageClass.ValueMember;
            _beBoltLanguage.Properties.DataSource = BoltLanguageClass.GetCultures(false);
            _beBoltLanguage.EditValue = Settings.BoltLanguageClass.Language;
            _beBoltLanguage.Properties.BestFit();

            // The region checkbox is loaded here, and its setting changes how the selected culture
            // is displayed.
            _cbBoltLanguage.Checked = Settings.BoltLanguageClass.RegionPrefered;
        }
        
        private void OnBoltLanguage_EditValueChanged(object sender, EventArgs e)
        {
            // Stores the selected value as the language, as its string form.
            Settings.BoltLanguageClass.Language = _beBoltLanguage.EditValue.ToString();
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Refresh makes the editor redraw its text, so the display handler below runs again with
        /// the new region setting.
        /// </summary>
        private void OnBoltLanguage_CheckedChanged(object sender, EventArgs e)
        {
            Settings.BoltLanguageClass.RegionPrefered = _cbBoltLanguage.Checked;
            _beBoltLanguage.Refresh();
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Shows the culture's display name followed by a bracketed upper-case code. For a culture
        /// named de-DE, the code is [DE-DE] when the region is preferred and [DE] otherwise. A null
        /// value keeps the default text.
        /// </summary>
        private void OnBoltLanguage_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (e.Value != null)
            {
                var tmpCultureInfo = BoltLanguageClass.GetCulture(e.Value.ToString());

                e.DisplayText = tmpCultureInfo.DisplayName + " [" + (Settings.BoltLanguageClass.RegionPrefered
                                    ? tmpCultureInfo.Name.ToUpper()
                                    : tmpCultureInfo.TwoLetterISOLanguageName.ToUpper()) + "]";
            }
        }
        
        #endregion BoltLanguage
        
        #region AdvancedSettings

        /// <summary>
        /// Applies the stored expanded state of the advanced group.
        /// </summary>
        private void OnBoltCalculationSetupAdvancedExpandedChanged(object sender, EventArgs e)
        {
            SetAdvancedSettingsExpanded(PlantProjectSetupRegValues.BoltCalculationSetupIsAdvancedExpanded);
        }
        
        /// <summary>
        /// Records a user expand or collapse and resizes the page, but only when the state actually
        /// differs from the stored one.
        /// </summary>
        private void OnAdvancedSettings_GroupExpanded(object sender, ExpandGroupControlEventArgs e)
        {
            if (PlantProjectSetupRegValues.BoltCalculationSetupIsAdvancedExpanded != e.ExpandState)
            {
                PlantProjectSetupRegValues.BoltCalculationSetupIsAdvancedExpanded = e.ExpandState;
                UpdateSize();
            }
        }

        /// <summary>
        /// Changes the group and resizes only on a real change, so calling it with the current
        /// state does no layout work.
        /// </summary>
        private void SetAdvancedSettingsExpanded(bool isExpanded)
        {
            if (_gcAdvancedSettings.Expanded != isExpanded)
            {
                _gcAdvancedSettings.Expanded = isExpanded;
                UpdateSize();
            }
        }

        #endregion AdvancedSettings

        #region FlangeStandardInfo
        
        /// <summary>
        /// A cleared lookup stores null through the null-conditional operator. The tooltip and the
        /// error text are refreshed after the setting changes, so they reflect the new value.
        /// </summary>
        private void OnFlangeStdPropName_EditValueChanged(object sender, EventArgs e)
        {
            Settings.FlangeStandardProperty = _leFlangeStdPropName.EditValue?.ToString();
            UpdateFlangeStandardProperty_Tooltip();
            ValidateFlangeStandard();
            RaiseNotifyHasChangesEvent();
        }
        
        /// <summary>
        /// Re-fits the columns each time the popup opens, so the widths match the current data
        /// source.
        /// </summary>
        private void OnFlangeStdPropName_Properties_QueryPopUp(object sender, CancelEventArgs e)
        {
            _leFlangeStdPropName.Properties.BestFit();
        }

        private void OnFlangeStdPropName_Properties_Validating(object sender, CancelEventArgs e)
        {
            ValidateFlangeStandard();
        }

        /// <summary>
        /// With the error flag set, an empty property gives the empty message and any other name
        /// gives the does-not-exist message containing that name. Without the flag, the error is
        /// cleared.
        /// </summary>
        private void ValidateFlangeStandard()
        {
            string tmpErrortext = null;
            if (Settings.FlangeStandardPropertyHasError)
            {
                if (string.IsNullOrEmpty(Settings.FlangeStandardProperty))
                {
                    tmpErrortext = PlantToolsResources.BoltCalculationSetup_FlangeStandardProperty_Empty;
                }
                else
                {
                    tmpErrortext = String.Format(PlantToolsResources.BoltCalculationSetup_FlangeStandardProperty_DoesntExist, Settings.FlangeStandardProperty);
                }
            }
            
            _leFlangeStdPropName.ErrorText = tmpErrortext;
        }
        
        #endregion FlangeStandardInfo
    }
}

/*
 * A DevExpress user control that shows five check boxes inside a group box, each tied to one
 * boolean flag of a P3DPathsSyncInfo object, with an optional bold caption label above them.
 * SetSyncInfo copies the object's flags into the boxes, and each box's CheckedChanged handler
 * writes its new state back into that same object. A guard flag keeps those handlers from writing
 * back while SetSyncInfo is setting the boxes itself. Captions are loaded from resource strings at
 * construction and again whenever the shared language-changed event fires; Dispose removes that
 * subscription.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolResources;
using DevExpress.XtraEditors;
using log4net;

namespace FenroNor.PlantSyncCommon
{
    public class P3DPathsEditor : XtraUserControl
    {
        #region Class Variables
        private P3DPathsSyncInfo _syncInfo;
        /// <summary>
        /// True only while SetSyncInfo assigns Checked values, because each assignment that changes
        /// a box raises CheckedChanged; the handlers test it so that loading values does not write
        /// them straight back.
        /// </summary>
        private bool _settingSyncInfo;
        private IContainer components;
        private CheckEdit _p3DexportImportPathChkBox;
        private GroupControl _mainGroupBox;
        private CheckEdit _p3DSpecSheetDirectoryChkBox;
        private CheckEdit _equipmentTemplateDirChkBox;
        private CheckEdit _P3D_DWTPathChkBox;
        private CheckEdit _P3D_DWGDirChkBox;
        private LabelControl _configFilesLabel;
        #endregion

        #region Constructors
        public P3DPathsEditor(string labelText = null)
        {
            // Removing the handler before adding it means this instance is registered at most
            // once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            // Must follow InitializeComponent, since Localize writes into the controls created
            // there.
            Localize();
            _configFilesLabel.Text = labelText;
            // A null or empty caption hides the label so the group box shows no empty bold row.
            if (string.IsNullOrEmpty(labelText))
            {
                _configFilesLabel.Visible = false;
            }
        }
        #endregion

        #region Interfaces

        /// <summary>
        /// Null clears and disables all five boxes so nothing can be edited; any other object
        /// enables them and loads its five flags in the same order as the boxes.
        /// </summary>
        public void SetSyncInfo(P3DPathsSyncInfo syncInfo)
        {
            _settingSyncInfo = true;
            _syncInfo        = syncInfo;
            if (_syncInfo == null)
            {
                // Enabled is set to false first, and that false value is then assigned to Checked.
                _p3DexportImportPathChkBox.Checked = _p3DexportImportPathChkBox.Enabled = false;
                _p3DSpecSheetDirectoryChkBox.Checked = _p3DSpecSheetDirectoryChkBox.Enabled = false;
                _equipmentTemplateDirChkBox.Checked = _equipmentTemplateDirChkBox.Enabled = false;
                _P3D_DWGDirChkBox.Checked = _P3D_DWGDirChkBox.Enabled = false;
                _P3D_DWTPathChkBox.Checked = _P3D_DWTPathChkBox.Enabled = false;
            }
            else
            {
                _p3DexportImportPathChkBox.Enabled = true;
                _p3DexportImportPathChkBox.Checked = syncInfo.P3DImportExportPath;
                _p3DSpecSheetDirectoryChkBox.Enabled = true;
                _p3DSpecSheetDirectoryChkBox.Checked = syncInfo.P3DSpecSheetDirectory;
                _equipmentTemplateDirChkBox.Enabled = true;
                _equipmentTemplateDirChkBox.Checked = syncInfo.P3DEquipmentTemplateDirectory;
                _P3D_DWGDirChkBox.Enabled = true;
                _P3D_DWGDirChkBox.Checked = syncInfo.P3DDwgDirectory;
                _P3D_DWTPathChkBox.Enabled = true;
                _P3D_DWTPathChkBox.Checked = syncInfo.P3DDwtPath;
            }
            _settingSyncInfo = false;
        }

        // Used to localize the GUI when the language is changed.
        public void Localize()
        {
            _mainGroupBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_MainGroupBox_Text;
            _p3DexportImportPathChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncExportImportSettingsPathText;
            _p3DSpecSheetDirectoryChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncSpecSheetDirText;
            _equipmentTemplateDirChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncEquipmentTempDirText;
            _P3D_DWGDirChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncP3DDWGDirectoryText;
            _P3D_DWTPathChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncProjectDWTPath;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Each of the five handlers copies its box's state into the matching flag, but skips this
        /// while SetSyncInfo is loading values or when no object is set.
        /// </summary>
        private void OnP3DexportImportPathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_settingSyncInfo && _syncInfo != null)
            {
                _syncInfo.P3DImportExportPath = _p3DexportImportPathChkBox.Checked;
            }
        }

        private void OnP3DSpecSheetDirectoryChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_settingSyncInfo && _syncInfo != null)
            {
                _syncInfo.P3DSpecSheetDirectory = _p3DSpecSheetDirectoryChkBox.Checked;
            }
        }

        private void OnEquipmentTemplateDirChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_settingSyncInfo && _syncInfo != null)
            {
                _syncInfo.P3DEquipmentTemplateDirectory = _equipmentTemplateDirChkBox.Checked;
            }
        }

        private void OnP3D_DWGDirChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_settingSyncInfo && _syncInfo != null)
            {
                _syncInfo.P3DDwgDirectory = _P3D_DWGDirChkBox.Checked;
            }
        }

        private void OnP3D_DWTPathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_settingSyncInfo && _syncInfo != null)
            {
                _syncInfo.P3DDwtPath = _P3D_DWTPathChkBox.Checked;
            }
        }

        #endregion

        #region Variables
        private static ILog Log => PlantToolLogger.LogHelper.Log();
        #endregion

        #region Designer
        /// <summary>
        /// The language event is reached through the type rather than through an instance, so
        /// without this unsubscribe its handler list would keep a reference to this control after
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The boxes are stacked 20 pixels apart at x=20, from y=56 down to y=136, with the label
        /// at y=36 above them. Tab indexes 2 to 6 follow that top-to-bottom order, and the captions
        /// set here are overwritten by Localize.
        /// </summary>
        private void InitializeComponent()
        {
            _p3DexportImportPathChkBox = new CheckEdit();
            _mainGroupBox = new GroupControl();
            _P3D_DWTPathChkBox = new CheckEdit();
            _P3D_DWGDirChkBox = new CheckEdit();
            _equipmentTemplateDirChkBox = new CheckEdit();
            _p3DSpecSheetDirectoryChkBox = new CheckEdit();
            _configFilesLabel = new LabelControl();
            ((ISupportInitialize)(_p3DexportImportPathChkBox.Properties)).BeginInit();
            ((ISupportInitialize)(_mainGroupBox)).BeginInit();
            _mainGroupBox.SuspendLayout();
            ((ISupportInitialize)(_P3D_DWTPathChkBox.Properties)).BeginInit();
            ((ISupportInitialize)(_P3D_DWGDirChkBox.Properties)).BeginInit();
            ((ISupportInitialize)(_equipmentTemplateDirChkBox.Properties)).BeginInit();
            ((ISupportInitialize)(_p3DSpecSheetDirectoryChkBox.Properties)).BeginInit();
            SuspendLayout();
            // 
            // _p3DexportImportPathChkBox
            // 
            _p3DexportImportPathChkBox.Location = new Point(20, 56);
            _p3DexportImportPathChkBox.Name = "_p3DexportImportPathChkBox";
            _p3DexportImportPathChkBox.Properties.AutoWidth = true;
            _p3DexportImportPathChkBox.Properties.Caption = "Import Export Path";
            _p3DexportImportPathChkBox.Size = new Size(115, 20);
            _p3DexportImportPathChkBox.TabIndex = 2;
            _p3DexportImportPathChkBox.CheckedChanged += OnP3DexportImportPathChkBox_CheckedChanged;
            // 
            // _mainGroupBox
            // 
            _mainGroupBox.Controls.Add(_configFilesLabel);
            _mainGroupBox.Controls.Add(_P3D_DWTPathChkBox);
            _mainGroupBox.Controls.Add(_P3D_DWGDirChkBox);
            _mainGroupBox.Controls.Add(_equipmentTemplateDirChkBox);
            _mainGroupBox.Controls.Add(_p3DSpecSheetDirectoryChkBox);
            _mainGroupBox.Controls.Add(_p3DexportImportPathChkBox);
            _mainGroupBox.Dock = DockStyle.Fill;
            _mainGroupBox.Location = new Point(0, 0);
            _mainGroupBox.Name = "_mainGroupBox";
            _mainGroupBox.Size = new Size(331, 225);
            _mainGroupBox.TabIndex = 3;
            _mainGroupBox.Text = "Paths";
            // 
            // _P3D_DWTPathChkBox
            // 
            _P3D_DWTPathChkBox.Location = new Point(20, 136);
            _P3D_DWTPathChkBox.Name = "_P3D_DWTPathChkBox";
            _P3D_DWTPathChkBox.Properties.AutoWidth = true;
            _P3D_DWTPathChkBox.Properties.Caption = "P3D DWT Path";
            _P3D_DWTPathChkBox.Size = new Size(93, 20);
            _P3D_DWTPathChkBox.TabIndex = 6;
            _P3D_DWTPathChkBox.CheckedChanged += OnP3D_DWTPathChkBox_CheckedChanged;
            // 
            // _P3D_DWGDirChkBox
            // 
            _P3D_DWGDirChkBox.Location = new Point(20, 116);
            _P3D_DWGDirChkBox.Name = "_P3D_DWGDirChkBox";
            _P3D_DWGDirChkBox.Properties.AutoWidth = true;
            _P3D_DWGDirChkBox.Properties.Caption = "P3D DWG Directory";
            _P3D_DWGDirChkBox.Size = new Size(116, 20);
            _P3D_DWGDirChkBox.TabIndex = 5;
            _P3D_DWGDirChkBox.CheckedChanged += OnP3D_DWGDirChkBox_CheckedChanged;
            // 
            // _equipmentTemplateDirChkBox
            // 
            _equipmentTemplateDirChkBox.Location = new Point(20, 96);
            _equipmentTemplateDirChkBox.Name = "_equipmentTemplateDirChkBox";
            _equipmentTemplateDirChkBox.Properties.AutoWidth = true;
            _equipmentTemplateDirChkBox.Properties.Caption = "Equipment Template";
            _equipmentTemplateDirChkBox.Size = new Size(120, 20);
            _equipmentTemplateDirChkBox.TabIndex = 4;
            _equipmentTemplateDirChkBox.CheckedChanged += OnEquipmentTemplateDirChkBox_CheckedChanged;
            // 
            // _p3DSpecSheetDirectoryChkBox
            // 
            _p3DSpecSheetDirectoryChkBox.Location = new Point(20, 76);
            _p3DSpecSheetDirectoryChkBox.Name = "_p3DSpecSheetDirectoryChkBox";
            _p3DSpecSheetDirectoryChkBox.Properties.AutoWidth = true;
            _p3DSpecSheetDirectoryChkBox.Properties.Caption = "Spec Sheet Directory";
            _p3DSpecSheetDirectoryChkBox.Size = new Size(124, 20);
            _p3DSpecSheetDirectoryChkBox.TabIndex = 3;
            _p3DSpecSheetDirectoryChkBox.CheckedChanged += OnP3DSpecSheetDirectoryChkBox_CheckedChanged;
            // 
            // _configFilesLabel
            // 
            _configFilesLabel.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            _configFilesLabel.Appearance.Options.UseFont = true;
            _configFilesLabel.Location = new Point(9, 36);
            _configFilesLabel.Name = "_configFilesLabel";
            _configFilesLabel.Size = new Size(0, 13);
            _configFilesLabel.TabIndex = 7;
            // 
            // P3DPathsEditor
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_mainGroupBox);
            DoubleBuffered = true;
            Name = "P3DPathsEditor";
            Size = new Size(331, 225);
            ((ISupportInitialize)(_p3DexportImportPathChkBox.Properties)).EndInit();
            ((ISupportInitialize)(_mainGroupBox)).EndInit();
            _mainGroupBox.ResumeLayout(false);
            _mainGroupBox.PerformLayout();
            ((ISupportInitialize)(_P3D_DWTPathChkBox.Properties)).EndInit();
            ((ISupportInitialize)(_P3D_DWGDirChkBox.Properties)).EndInit();
            ((ISupportInitialize)(_equipmentTemplateDirChkBox.Properties)).EndInit();
            ((ISupportInitialize)(_p3DSpecSheetDirectoryChkBox.Properties)).EndInit();
            ResumeLayout(false);
        }
        #endregion

    }
}

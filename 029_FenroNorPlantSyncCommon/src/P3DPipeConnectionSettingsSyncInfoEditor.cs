/*
 * A DevExpress user control that edits a P3dPipingConnectionSettingsSyncInfo through seven check
 * boxes: three joint options (add missing, remove not in source, overwrite) and a Synchronize flag
 * each for pipe segments, weld gaps, weld dots and wafer bolts. SetSyncInfo copies the object's
 * values into the boxes, and each CheckedChanged handler writes the box state back into that same
 * object, so edits land in the caller's object with no separate apply step. Captions come from
 * resources through Localize, which runs once after construction and again whenever the static
 * language-changed event fires. The control subscribes to that event in its constructor and
 * unsubscribes in Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors;
using log4net;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// This class implements a user control for editing a P3dPipingConnectionSettingsSyncInfo object.
    /// </summary>
    public class P3DPipeConnectionSettingsSyncInfoEditor : XtraUserControl
    {
        /// <summary>
        /// The object being edited, shared by SetSyncInfo and every handler; while it is null,
        /// handlers ignore check changes.
        /// </summary>
        private P3dPipingConnectionSettingsSyncInfo _syncInfo;

        private IContainer components;
        private GroupControl _mainGroupBox;
        private CheckEdit _SyncPipeSegMinLengthCheckBox;
        private CheckEdit _removeJointChkBox;
        private LabelControl _JointGeneralLbl;
        private CheckEdit _overwriteJointChkBox;
        private CheckEdit _SyncUsedWeldGapsChkBox;
        private LabelControl _PipeSegmentsLbl;
        private CheckEdit _addMissingJointChkBox;
        private LabelControl _WaferBoltsLbl;
        private CheckEdit _SyncWaferBoltsChkBox;
        private LabelControl _WeldDotsLbl;
        private CheckEdit _SyncWeldDotsDiaChkBox;
        private LabelControl _WeldGapsLbl;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Default constructor for the control.
        /// </summary>
        public P3DPipeConnectionSettingsSyncInfoEditor()
        {
            // The event is static, so its subscription keeps this control reachable until Dispose
            // removes it.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            // Must run after InitializeComponent, because it writes to the controls created there
            // and replaces the designer's English texts.
            Localize();
        }

        /// <summary>
        /// Set the sync info object.
        /// </summary>
        /// <param name="syncInfo">P3dPipingConnectionSettingsSyncInfo object to be set in the control.</param>
        public void SetSyncInfo(P3dPipingConnectionSettingsSyncInfo syncInfo)
        {
            // Assigned before any box is touched: setting Checked below raises CheckedChanged, and
            // the handlers must see the new object (or null), not the previous one, or the old
            // object would be overwritten with loaded values.
            _syncInfo = syncInfo;

            if (_syncInfo == null)
            {
                // Clears and disables all seven boxes; the resulting CheckedChanged events reach
                // handlers that find _syncInfo null and write nothing.
                _addMissingJointChkBox.Checked = _addMissingJointChkBox.Enabled = false;
                _removeJointChkBox.Checked = _removeJointChkBox.Enabled = false;
                _overwriteJointChkBox.Checked = _overwriteJointChkBox.Enabled = false;
                _SyncPipeSegMinLengthCheckBox.Checked = _SyncPipeSegMinLengthCheckBox.Enabled = false;
                _SyncUsedWeldGapsChkBox.Checked = _SyncUsedWeldGapsChkBox.Enabled = false;
                _SyncWeldDotsDiaChkBox.Checked = _SyncWeldDotsDiaChkBox.Enabled = false;
                _SyncWaferBoltsChkBox.Checked = _SyncWaferBoltsChkBox.Enabled = false;
                
            }
            else
            {
                // Each box is enabled and then loaded from the object; the CheckedChanged this
                // raises writes the same value straight back, so loading leaves the object
                // unchanged.
                _addMissingJointChkBox.Enabled = true;
                _addMissingJointChkBox.Checked = _syncInfo.Joints.AddMissingItems;

                _removeJointChkBox.Enabled = true;
                _removeJointChkBox.Checked = _syncInfo.Joints.RemoveItemsNotInSource;

                _overwriteJointChkBox.Enabled = true;
                _overwriteJointChkBox.Checked = _syncInfo.Joints.OverwriteExistingItems;

                _SyncPipeSegMinLengthCheckBox.Enabled = true;
                _SyncPipeSegMinLengthCheckBox.Checked = _syncInfo.PipeSegments.Synchronize;

                
                _SyncUsedWeldGapsChkBox.Enabled = true;
                _SyncUsedWeldGapsChkBox.Checked = _syncInfo.WeldGaps.Synchronize;

                _SyncWeldDotsDiaChkBox.Enabled = true;
                _SyncWeldDotsDiaChkBox.Checked = _syncInfo.WeldDots.Synchronize;

                _SyncWaferBoltsChkBox.Enabled = true;
                _SyncWaferBoltsChkBox.Checked = _syncInfo.WaferBolts.Synchronize;
            }
        }

        /// <summary>
        /// Only texts change here; check and enabled states are kept, so it is safe to call while
        /// an object is loaded.
        /// </summary>
        public void Localize()
        {
            _mainGroupBox.Text = PlantToolsResources.SyncOptions_MainGroupBox_Text;
            _JointGeneralLbl.Text = PlantToolsResources.JointSettingsText;
            
            _addMissingJointChkBox.Text = PlantToolsResources.AddMissingJointSettingsText;
            
            _removeJointChkBox.Text = PlantToolsResources.RemoveJointSettingsText;
            
            _overwriteJointChkBox.Text = PlantToolsResources.OverwriteJointSetting;
            
            _PipeSegmentsLbl.Text = PlantToolsResources.PipeSegmentsText;
            _SyncPipeSegMinLengthCheckBox.Text = PlantToolsResources.SyncPipeSegments;
            
            _WeldGapsLbl.Text = PlantToolsResources.WeldGapsText;
            _SyncUsedWeldGapsChkBox.Text = PlantToolsResources.SyncWeldGapsText;
            
            _WeldDotsLbl.Text = PlantToolsResources.WeldDotsText;
           
            _SyncWeldDotsDiaChkBox.Text = PlantToolsResources.SyncWeldDotsText;

            _WaferBoltsLbl.Text = PlantToolsResources.WaferBoltsText;
            _SyncWaferBoltsChkBox.Text = PlantToolsResources.SyncWaferBoltsText;
        }
        /// <summary>
        /// Raised by the static language event, possibly long after construction, to refresh every
        /// caption in place.
        /// </summary>
        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Each of the seven handlers copies one box's Checked state into the matching flag of
        /// _syncInfo, and does nothing while no object is set.
        /// </summary>
        private void OnSyncPipeSegmentCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.PipeSegments.Synchronize = _SyncPipeSegMinLengthCheckBox.Checked;
            }
        }

        private void OnSyncWeldGapsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.WeldGaps.Synchronize = _SyncUsedWeldGapsChkBox.Checked;
            }
        }

        private void OnSyncWeldDotsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.WeldDots.Synchronize = _SyncWeldDotsDiaChkBox.Checked;
            }
        }
               
        private void OnSyncWaferBoltsDotsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.WaferBolts.Synchronize = _SyncWaferBoltsChkBox.Checked;
            }
        }
       
        /// <summary>
        /// The three joint handlers act on independent flags of _syncInfo.Joints; checking one
        /// never changes another box.
        /// </summary>
        private void OnaddMissingjointSettingsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.Joints.AddMissingItems = _addMissingJointChkBox.Checked;
            }
        }

        private void OnRemoveJointSettingsNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.Joints.RemoveItemsNotInSource = _removeJointChkBox.Checked;
            }
        }

        private void OnOverwriteJointsSettingsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.Joints.OverwriteExistingItems = _overwriteJointChkBox.Checked;
            }
        }

        /// <summary>
        /// Unsubscribing from the static event here stops later language changes from calling
        /// Localize on a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the group box that fills the control, with each bold section label placed above
        /// its check boxes, and wires every CheckedChanged handler; Checked is never set here, so
        /// no handler runs during construction.
        /// </summary>
        private void InitializeComponent()
        {
            _mainGroupBox = new GroupControl();
            _WaferBoltsLbl = new LabelControl();
            _SyncWaferBoltsChkBox = new CheckEdit();
            _WeldDotsLbl = new LabelControl();
            _SyncWeldDotsDiaChkBox = new CheckEdit();
            _WeldGapsLbl = new LabelControl();
            _removeJointChkBox = new CheckEdit();
            _JointGeneralLbl = new LabelControl();
            _overwriteJointChkBox = new CheckEdit();
            _SyncUsedWeldGapsChkBox = new CheckEdit();
            _PipeSegmentsLbl = new LabelControl();
            _addMissingJointChkBox = new CheckEdit();
            _SyncPipeSegMinLengthCheckBox = new CheckEdit();
            ((ISupportInitialize)_mainGroupBox).BeginInit();
            _mainGroupBox.SuspendLayout();
            ((ISupportInitialize)_SyncWaferBoltsChkBox.Properties).BeginInit();
            ((ISupportInitialize)_SyncWeldDotsDiaChkBox.Properties).BeginInit();
            ((ISupportInitialize)_removeJointChkBox.Properties).BeginInit();
            ((ISupportInitialize)_overwriteJointChkBox.Properties).BeginInit();
            ((ISupportInitialize)_SyncUsedWeldGapsChkBox.Properties).BeginInit();
            ((ISupportInitialize)_addMissingJointChkBox.Properties).BeginInit();
            ((ISupportInitialize)_SyncPipeSegMinLengthCheckBox.Properties).BeginInit();
            SuspendLayout();
            // 
            // _mainGroupBox
            // 
            _mainGroupBox.Controls.Add(_WaferBoltsLbl);
            _mainGroupBox.Controls.Add(_SyncWaferBoltsChkBox);
            _mainGroupBox.Controls.Add(_WeldDotsLbl);
            _mainGroupBox.Controls.Add(_SyncWeldDotsDiaChkBox);
            _mainGroupBox.Controls.Add(_WeldGapsLbl);
            _mainGroupBox.Controls.Add(_removeJointChkBox);
            _mainGroupBox.Controls.Add(_JointGeneralLbl);
            _mainGroupBox.Controls.Add(_overwriteJointChkBox);
            _mainGroupBox.Controls.Add(_SyncUsedWeldGapsChkBox);
            _mainGroupBox.Controls.Add(_PipeSegmentsLbl);
            _mainGroupBox.Controls.Add(_addMissingJointChkBox);
            _mainGroupBox.Controls.Add(_SyncPipeSegMinLengthCheckBox);
            _mainGroupBox.Dock = DockStyle.Fill;
            _mainGroupBox.Location = new Point(0, 0);
            _mainGroupBox.MinimumSize = new Size(450, 450);
            _mainGroupBox.Name = "_mainGroupBox";
            _mainGroupBox.Size = new Size(484, 450);
            _mainGroupBox.TabIndex = 2;
            _mainGroupBox.Text = "Piping Connection Settings";
            // 
            // _WaferBoltsLbl
            // 
            _WaferBoltsLbl.Appearance.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _WaferBoltsLbl.Appearance.Options.UseFont = true;
            _WaferBoltsLbl.Location = new Point(9, 276);
            _WaferBoltsLbl.Name = "_WaferBoltsLbl";
            _WaferBoltsLbl.Size = new Size(66, 13);
            _WaferBoltsLbl.TabIndex = 62;
            _WaferBoltsLbl.Text = "Wafer Bolts";
            // 
            // _SyncWaferBoltsChkBox
            // 
            _SyncWaferBoltsChkBox.Location = new Point(20, 296);
            _SyncWaferBoltsChkBox.Name = "_SyncWaferBoltsChkBox";
            _SyncWaferBoltsChkBox.Properties.Appearance.BackColor = Color.Transparent;
            _SyncWaferBoltsChkBox.Properties.Appearance.Options.UseBackColor = true;
            _SyncWaferBoltsChkBox.Properties.Caption = "Synchronize \"Round up the nearest\"";
            _SyncWaferBoltsChkBox.Size = new Size(427, 20);
            _SyncWaferBoltsChkBox.TabIndex = 61;
            _SyncWaferBoltsChkBox.CheckedChanged += OnSyncWaferBoltsDotsChkBox_CheckedChanged;
            // 
            // _WeldDotsLbl
            // 
            _WeldDotsLbl.Appearance.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _WeldDotsLbl.Appearance.Options.UseFont = true;
            _WeldDotsLbl.Location = new Point(9, 226);
            _WeldDotsLbl.Name = "_WeldDotsLbl";
            _WeldDotsLbl.Size = new Size(59, 13);
            _WeldDotsLbl.TabIndex = 60;
            _WeldDotsLbl.Text = "Weld Dots";
            // 
            // _SyncWeldDotsDiaChkBox
            // 
            _SyncWeldDotsDiaChkBox.Location = new Point(20, 246);
            _SyncWeldDotsDiaChkBox.Name = "_SyncWeldDotsDiaChkBox";
            _SyncWeldDotsDiaChkBox.Properties.Appearance.BackColor = Color.Transparent;
            _SyncWeldDotsDiaChkBox.Properties.Appearance.Options.UseBackColor = true;
            _SyncWeldDotsDiaChkBox.Properties.Caption = "Synchronize \"Diameter\"";
            _SyncWeldDotsDiaChkBox.Size = new Size(427, 20);
            _SyncWeldDotsDiaChkBox.TabIndex = 59;
            _SyncWeldDotsDiaChkBox.CheckedChanged += OnSyncWeldDotsChkBox_CheckedChanged;
            // 
            // _WeldGapsLbl
            // 
            _WeldGapsLbl.Appearance.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _WeldGapsLbl.Appearance.Options.UseFont = true;
            _WeldGapsLbl.Location = new Point(9, 176);
            _WeldGapsLbl.Name = "_WeldGapsLbl";
            _WeldGapsLbl.Size = new Size(62, 13);
            _WeldGapsLbl.TabIndex = 58;
            _WeldGapsLbl.Text = "Weld Gaps";
            // 
            // _removeJointChkBox
            // 
            _removeJointChkBox.Location = new Point(20, 76);
            _removeJointChkBox.Name = "_removeJointChkBox";
            _removeJointChkBox.Properties.Caption = "Remove Joint Settings not in source";
            _removeJointChkBox.Size = new Size(427, 20);
            _removeJointChkBox.TabIndex = 57;
            _removeJointChkBox.CheckedChanged += OnRemoveJointSettingsNotInSourceChkBox_CheckedChanged;
            // 
            // _JointGeneralLbl
            // 
            _JointGeneralLbl.Appearance.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _JointGeneralLbl.Appearance.Options.UseFont = true;
            _JointGeneralLbl.Location = new Point(9, 36);
            _JointGeneralLbl.Name = "_JointGeneralLbl";
            _JointGeneralLbl.Size = new Size(77, 13);
            _JointGeneralLbl.TabIndex = 56;
            _JointGeneralLbl.Text = "Joint Settings";
            // 
            // _overwriteJointChkBox
            // 
            _overwriteJointChkBox.Location = new Point(20, 96);
            _overwriteJointChkBox.Name = "_overwriteJointChkBox";
            _overwriteJointChkBox.Properties.Caption = "Overwrite Joint Settings";
            _overwriteJointChkBox.Size = new Size(427, 20);
            _overwriteJointChkBox.TabIndex = 52;
            _overwriteJointChkBox.CheckedChanged += OnOverwriteJointsSettingsChkBox_CheckedChanged;
            // 
            // _SyncUsedWeldGapsChkBox
            // 
            _SyncUsedWeldGapsChkBox.Location = new Point(20, 196);
            _SyncUsedWeldGapsChkBox.Name = "_SyncUsedWeldGapsChkBox";
            _SyncUsedWeldGapsChkBox.Properties.Appearance.BackColor = Color.Transparent;
            _SyncUsedWeldGapsChkBox.Properties.Appearance.Options.UseBackColor = true;
            _SyncUsedWeldGapsChkBox.Properties.Caption = "Synchronize \"Used weld gaps\"";
            _SyncUsedWeldGapsChkBox.Size = new Size(427, 20);
            _SyncUsedWeldGapsChkBox.TabIndex = 51;
            _SyncUsedWeldGapsChkBox.CheckedChanged += OnSyncWeldGapsChkBox_CheckedChanged;
            // 
            // _PipeSegmentsLbl
            // 
            _PipeSegmentsLbl.Appearance.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _PipeSegmentsLbl.Appearance.Options.UseFont = true;
            _PipeSegmentsLbl.Location = new Point(9, 126);
            _PipeSegmentsLbl.Name = "_PipeSegmentsLbl";
            _PipeSegmentsLbl.Size = new Size(84, 13);
            _PipeSegmentsLbl.TabIndex = 47;
            _PipeSegmentsLbl.Text = "Pipe Segments";
            // 
            // _addMissingJointChkBox
            // 
            _addMissingJointChkBox.Location = new Point(20, 56);
            _addMissingJointChkBox.Name = "_addMissingJointChkBox";
            _addMissingJointChkBox.Properties.Appearance.BackColor = Color.Transparent;
            _addMissingJointChkBox.Properties.Appearance.Options.UseBackColor = true;
            _addMissingJointChkBox.Properties.Caption = "Add missing Joint Settings";
            _addMissingJointChkBox.Size = new Size(427, 20);
            _addMissingJointChkBox.TabIndex = 41;
            _addMissingJointChkBox.CheckedChanged += OnaddMissingjointSettingsChkBox_CheckedChanged;
            // 
            // _SyncPipeSegMinLengthCheckBox
            // 
            _SyncPipeSegMinLengthCheckBox.Location = new Point(20, 146);
            _SyncPipeSegMinLengthCheckBox.Name = "_SyncPipeSegMinLengthCheckBox";
            _SyncPipeSegMinLengthCheckBox.Properties.Caption = "Synchronize \"Minimum Length\"";
            _SyncPipeSegMinLengthCheckBox.Size = new Size(427, 20);
            _SyncPipeSegMinLengthCheckBox.TabIndex = 0;
            _SyncPipeSegMinLengthCheckBox.CheckedChanged += OnSyncPipeSegmentCheckBox_CheckedChanged;
            // 
            // P3DPipeConnectionSettingsSyncInfoEditor
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_mainGroupBox);
            DoubleBuffered = true;
            MinimumSize = new Size(484, 450);
            Name = "P3DPipeConnectionSettingsSyncInfoEditor";
            Size = new Size(484, 450);
            ((ISupportInitialize)_mainGroupBox).EndInit();
            _mainGroupBox.ResumeLayout(false);
            _mainGroupBox.PerformLayout();
            ((ISupportInitialize)_SyncWaferBoltsChkBox.Properties).EndInit();
            ((ISupportInitialize)_SyncWeldDotsDiaChkBox.Properties).EndInit();
            ((ISupportInitialize)_removeJointChkBox.Properties).EndInit();
            ((ISupportInitialize)_overwriteJointChkBox.Properties).EndInit();
            ((ISupportInitialize)_SyncUsedWeldGapsChkBox.Properties).EndInit();
            ((ISupportInitialize)_addMissingJointChkBox.Properties).EndInit();
            ((ISupportInitialize)_SyncPipeSegMinLengthCheckBox.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}

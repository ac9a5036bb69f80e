using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors;

namespace FenroNor.PlantSyncCommon
{
    partial class OptionsSyncInfoEditor
    {
        private System.ComponentModel.IContainer components;

        private GroupControl _mainGroupBox;

        private LabelControl _configFilesLabel;
        private CheckEdit _removeChkBox;
        private CheckEdit _addChkBox;
        private CheckEdit _overwriteChkBox;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _mainGroupBox = new DevExpress.XtraEditors.GroupControl();
            _configFilesLabel = new DevExpress.XtraEditors.LabelControl();
            _overwriteChkBox = new DevExpress.XtraEditors.CheckEdit();
            _removeChkBox = new DevExpress.XtraEditors.CheckEdit();
            _addChkBox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(_mainGroupBox)).BeginInit();
            _mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_overwriteChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_removeChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_addChkBox.Properties)).BeginInit();
            SuspendLayout();
            // 
            // _mainGroupBox
            // 
            _mainGroupBox.Controls.Add(_configFilesLabel);
            _mainGroupBox.Controls.Add(_overwriteChkBox);
            _mainGroupBox.Controls.Add(_removeChkBox);
            _mainGroupBox.Controls.Add(_addChkBox);
            _mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainGroupBox.Location = new System.Drawing.Point(0, 0);
            _mainGroupBox.Name = "_mainGroupBox";
            _mainGroupBox.Size = new System.Drawing.Size(460, 219);
            _mainGroupBox.TabIndex = 2;
            // 
            // _configFilesLabel
            // 
            _configFilesLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            _configFilesLabel.Appearance.Options.UseFont = true;
            _configFilesLabel.Location = new System.Drawing.Point(9, 36);
            _configFilesLabel.Name = "_configFilesLabel";
            _configFilesLabel.Size = new System.Drawing.Size(0, 13);
            _configFilesLabel.TabIndex = 0;
            // 
            // _overwriteChkBox
            // 
            _overwriteChkBox.Location = new System.Drawing.Point(20, 96);
            _overwriteChkBox.Name = "_overwriteChkBox";
            _overwriteChkBox.Properties.Caption = "Overwrite existing items";
            _overwriteChkBox.Size = new System.Drawing.Size(435, 20);
            _overwriteChkBox.TabIndex = 3;
            _overwriteChkBox.CheckedChanged += OnOverwriteChkBox_CheckedChanged;
            // 
            // _removeChkBox
            // 
            _removeChkBox.Location = new System.Drawing.Point(20, 76);
            _removeChkBox.Name = "_removeChkBox";
            _removeChkBox.Properties.Caption = "Remove items not in the source project";
            _removeChkBox.Size = new System.Drawing.Size(435, 20);
            _removeChkBox.TabIndex = 2;
            _removeChkBox.CheckedChanged += OnRemoveChkBox_CheckedChanged;
            // 
            // _addChkBox
            // 
            _addChkBox.Location = new System.Drawing.Point(20, 56);
            _addChkBox.Name = "_addChkBox";
            _addChkBox.Properties.Caption = "Add missing items";
            _addChkBox.Size = new System.Drawing.Size(435, 20);
            _addChkBox.TabIndex = 1;
            _addChkBox.CheckedChanged += OnAddChkBox_CheckedChanged;
            // 
            // OptionsSyncInfoEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_mainGroupBox);
            DoubleBuffered = true;
            Name = "OptionsSyncInfoEditor";
            Size = new System.Drawing.Size(460, 219);
            ((System.ComponentModel.ISupportInitialize)(_mainGroupBox)).EndInit();
            _mainGroupBox.ResumeLayout(false);
            _mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_overwriteChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_removeChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_addChkBox.Properties)).EndInit();
            ResumeLayout(false);
        }
    }
}

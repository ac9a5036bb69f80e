using System.Windows.Forms;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    partial class WizardPage07_SizeMappedFields
    {         
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _linkedFieldsLbl = new System.Windows.Forms.Label();
            _tableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _linkedFieldsLbl
            // 
            _linkedFieldsLbl.AutoSize = true;
            _linkedFieldsLbl.Dock = System.Windows.Forms.DockStyle.Bottom;
            _linkedFieldsLbl.Location = new System.Drawing.Point(16, 284);
            _linkedFieldsLbl.Name = "_linkedFieldsLbl";
            _linkedFieldsLbl.Size = new System.Drawing.Size(363, 13);
            _linkedFieldsLbl.TabIndex = 5;
            _linkedFieldsLbl.Text = "Linked fields:";
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.AutoScroll = true;
            _tableLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.InsetDouble;
            _tableLayoutPanel.ColumnCount = 1;
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tableLayoutPanel.Controls.Add(_linkedFieldsLbl, 0, 0);
            _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            _tableLayoutPanel.RowCount = 1;
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.Size = new System.Drawing.Size(395, 310);
            _tableLayoutPanel.TabIndex = 8;
            // 
            // SizeMappedFieldsWizardPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "SizeMappedFieldsWizardPage";
            Size = new System.Drawing.Size(395, 310);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label _linkedFieldsLbl;
        private PlantToolsCommon.DBufferedTableLayoutPanel _tableLayoutPanel;
    }
}

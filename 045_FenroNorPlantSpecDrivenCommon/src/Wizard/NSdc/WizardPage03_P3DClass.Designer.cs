using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.NSdc
{
   internal partial class WizardPage03_P3DClass
   {
      private System.ComponentModel.IContainer components = null;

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
         _classTreeView = new TreeView();
         _selectedClassNameLbl = new Label();
         _selectedClassLbl = new Label();
         _classTypeTableLayoutPanel = new DBufferedTableLayoutPanel();
         _label = new Label();
         _tableLayoutPanel = new DBufferedTableLayoutPanel();
         _classTypeTableLayoutPanel.SuspendLayout();
         _tableLayoutPanel.SuspendLayout();
         SuspendLayout();
         // 
         // _classTreeView
         // 
         _tableLayoutPanel.SetColumnSpan(_classTreeView, 2);
         _classTreeView.Dock = DockStyle.Fill;
         _classTreeView.Enabled = false;
         _classTreeView.HideSelection = false;
         _classTreeView.Location = new Point(13, 35);
         _classTreeView.Name = "_classTreeView";
         _classTreeView.Size = new Size(342, 324);
         _classTreeView.TabIndex = 0;
         _classTreeView.AfterSelect += OnClassTreeView_AfterSelect;
         // 
         // _selectedClassNameLbl
         // 
         _selectedClassNameLbl.AutoSize = true;
         _selectedClassNameLbl.Location = new Point(98, 365);
         _selectedClassNameLbl.Margin = new Padding(3, 3, 3, 0);
         _selectedClassNameLbl.Name = "_selectedClassNameLbl";
         _selectedClassNameLbl.Size = new Size(0, 13);
         _selectedClassNameLbl.TabIndex = 3;
         // 
         // _selectedClassLbl
         // 
         _selectedClassLbl.AutoSize = true;
         _selectedClassLbl.Location = new Point(13, 365);
         _selectedClassLbl.Margin = new Padding(3, 3, 3, 0);
         _selectedClassLbl.Name = "_selectedClassLbl";
         _selectedClassLbl.Size = new Size(79, 13);
         _selectedClassLbl.TabIndex = 2;
         _selectedClassLbl.Text = "Selected class:";
         // 
         // _classTypeTableLayoutPanel
         // 
         _classTypeTableLayoutPanel.AutoSize = true;
         _classTypeTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         _classTypeTableLayoutPanel.ColumnCount = 3;
         _tableLayoutPanel.SetColumnSpan(_classTypeTableLayoutPanel, 2);
         _classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
         _classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
         _classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 228F));
         _classTypeTableLayoutPanel.Controls.Add(_label, 1, 0);
         _classTypeTableLayoutPanel.Dock = DockStyle.Fill;
         _classTypeTableLayoutPanel.Location = new Point(13, 13);
         _classTypeTableLayoutPanel.Name = "_classTypeTableLayoutPanel";
         _classTypeTableLayoutPanel.RowCount = 1;
         _classTypeTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
         _classTypeTableLayoutPanel.Size = new Size(342, 16);
         _classTypeTableLayoutPanel.TabIndex = 4;
         // 
         // _label
         // 
         _label.AutoSize = true;
         _label.Dock = DockStyle.Fill;
         _label.Location = new Point(3, 0);
         _label.Margin = new Padding(3, 0, 3, 3);
         _label.Name = "_label";
         _label.Size = new Size(108, 13);
         _label.TabIndex = 2;
         _label.Text = "3D Classes:";
         // 
         // _tableLayoutPanel
         // 
         _tableLayoutPanel.ColumnCount = 2;
         _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
         _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
         _tableLayoutPanel.Controls.Add(_classTreeView, 0, 1);
         _tableLayoutPanel.Controls.Add(_selectedClassNameLbl, 1, 2);
         _tableLayoutPanel.Controls.Add(_selectedClassLbl, 0, 2);
         _tableLayoutPanel.Controls.Add(_classTypeTableLayoutPanel, 0, 0);
         _tableLayoutPanel.Dock = DockStyle.Fill;
         _tableLayoutPanel.Location = new Point(0, 0);
         _tableLayoutPanel.Name = "_tableLayoutPanel";
         _tableLayoutPanel.Padding = new Padding(10);
         _tableLayoutPanel.RowCount = 3;
         _tableLayoutPanel.RowStyles.Add(new RowStyle());
         _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
         _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
         _tableLayoutPanel.Size = new Size(368, 402);
         _tableLayoutPanel.TabIndex = 5;
         // 
         // WizardPage03_P3DClass
         // 
         AutoScaleDimensions = new SizeF(6F, 13F);
         AutoScaleMode = AutoScaleMode.Font;
         Controls.Add(_tableLayoutPanel);
         Name = "WizardPage03_P3DClass";
         Size = new Size(368, 402);
         _classTypeTableLayoutPanel.ResumeLayout(false);
         _classTypeTableLayoutPanel.PerformLayout();
         _tableLayoutPanel.ResumeLayout(false);
         _tableLayoutPanel.PerformLayout();
         ResumeLayout(false);
      }

      private TreeView _classTreeView;
      private DBufferedTableLayoutPanel _tableLayoutPanel;
      private Label _selectedClassNameLbl;
      private Label _selectedClassLbl;
      private DBufferedTableLayoutPanel _classTypeTableLayoutPanel;
      private Label _label;
   }
}

using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.LookupSettings
{
    partial class ExcelDataControl
    {
        private System.ComponentModel.IContainer components;
        private ListBox _lbSheets;
        private CheckBox _isHeaderRow;
        private TableLayoutPanel _lpDataColumns;
        private ComboBox _cbDescriptionColumn;
        private Label _lbValue;
        private Label _lbDescription;
        private ComboBox _cbValuesColumn;
        private TableLayoutPanel tableLayoutPanel1;

        private void InitializeComponent()
        {
            _lbSheets = new ListBox();
            _isHeaderRow = new CheckBox();
            _lpDataColumns = new TableLayoutPanel();
            _cbDescriptionColumn = new ComboBox();
            _lbValue = new Label();
            _lbDescription = new Label();
            _cbValuesColumn = new ComboBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            _lpDataColumns.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();

            // _lbSheets
            _lbSheets.Dock = DockStyle.Fill;
            _lbSheets.FormattingEnabled = true;
            _lbSheets.Location = new Point(3, 20);
            _lbSheets.Name = "_lbSheets";
            _lbSheets.Size = new Size(494, 267);
            _lbSheets.TabIndex = 0;
            _lbSheets.SelectedIndexChanged += OnSheets_SelectedIndexChanged;

            // _isHeaderRow
            _isHeaderRow.AutoSize = true;
            _isHeaderRow.Dock = DockStyle.Fill;
            _isHeaderRow.Location = new Point(0, 0);
            _isHeaderRow.Margin = new Padding(0);
            _isHeaderRow.Name = "_isHeaderRow";
            _isHeaderRow.Size = new Size(500, 17);
            _isHeaderRow.TabIndex = 2;
            _isHeaderRow.Text = "ResXX:Has header row";
            _isHeaderRow.UseVisualStyleBackColor = true;
            _isHeaderRow.CheckedChanged += OnSheets_SelectedIndexChanged;

            // _lpDataColumns
            _lpDataColumns.AutoSize = true;
            _lpDataColumns.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _lpDataColumns.ColumnCount = 2;
            _lpDataColumns.ColumnStyles.Add(new ColumnStyle());
            _lpDataColumns.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _lpDataColumns.Controls.Add(_cbDescriptionColumn, 1, 1);
            _lpDataColumns.Controls.Add(_lbValue, 0, 0);
            _lpDataColumns.Controls.Add(_lbDescription, 0, 1);
            _lpDataColumns.Controls.Add(_cbValuesColumn, 1, 0);
            _lpDataColumns.Dock = DockStyle.Fill;
            _lpDataColumns.Location = new Point(3, 293);
            _lpDataColumns.Name = "_lpDataColumns";
            _lpDataColumns.RowCount = 2;
            _lpDataColumns.RowStyles.Add(new RowStyle());
            _lpDataColumns.RowStyles.Add(new RowStyle());
            _lpDataColumns.Size = new Size(494, 54);
            _lpDataColumns.TabIndex = 5;

            // _cbDescriptionColumn
            _cbDescriptionColumn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _cbDescriptionColumn.FormattingEnabled = true;
            _cbDescriptionColumn.Location = new Point(150, 30);
            _cbDescriptionColumn.Name = "_cbDescriptionColumn";
            _cbDescriptionColumn.Size = new Size(341, 21);
            _cbDescriptionColumn.TabIndex = 3;
            _cbDescriptionColumn.SelectedIndexChanged += OnColumn_SelectedIndexChanged;

            // _lbValue
            _lbValue.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _lbValue.AutoSize = true;
            _lbValue.Location = new Point(3, 5);
            _lbValue.Margin = new Padding(3, 5, 0, 0);
            _lbValue.Name = "_lbValue";
            _lbValue.Size = new Size(144, 22);
            _lbValue.TabIndex = 0;
            _lbValue.Text = "ResXX:Value Column";
            _lbValue.TextAlign = ContentAlignment.MiddleLeft;

            // _lbDescription
            _lbDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _lbDescription.AutoSize = true;
            _lbDescription.Location = new Point(3, 27);
            _lbDescription.Margin = new Padding(3, 0, 10, 0);
            _lbDescription.Name = "_lbDescription";
            _lbDescription.Size = new Size(134, 27);
            _lbDescription.TabIndex = 2;
            _lbDescription.Text = "ResXX:Description Column";
            _lbDescription.TextAlign = ContentAlignment.MiddleLeft;

            // _cbValuesColumn
            _cbValuesColumn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _cbValuesColumn.FormattingEnabled = true;
            _cbValuesColumn.Location = new Point(150, 3);
            _cbValuesColumn.Name = "_cbValuesColumn";
            _cbValuesColumn.Size = new Size(341, 21);
            _cbValuesColumn.TabIndex = 1;
            _cbValuesColumn.SelectedIndexChanged += OnColumn_SelectedIndexChanged;

            // tableLayoutPanel1
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(_isHeaderRow, 0, 0);
            tableLayoutPanel1.Controls.Add(_lpDataColumns, 0, 2);
            tableLayoutPanel1.Controls.Add(_lbSheets, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(500, 350);
            tableLayoutPanel1.TabIndex = 6;

            // ExcelDataControl
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "ExcelDataControl";
            Size = new Size(500, 350);
            _lpDataColumns.ResumeLayout(false);
            _lpDataColumns.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}

/*
 * Builds the Assign Tag dialog's control tree and declares the private helper types that the
 * dialog's other code uses to track editors, grid cells and per-format state. InitializeComponent
 * suspends layout on the main containers and builds a two-by-two table. Tag properties span the
 * top row, and annotation and additional properties share the bottom row. A button panel is docked
 * below the table, and layout resumes at the end. The nested classes are plain property bags,
 * except OverlayWheelFilter, which routes mouse-wheel messages to the form's HandleOverlayWheel.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantCommonUI.AssignTag
{
    /// <summary>
    /// Assign Tag dialog.
    /// </summary>
    public partial class PTAssignTagForm : XtraFormWithHelpButton
    {
        private static readonly Padding _paddingPanel1 = new Padding(5, 5, 5, 50);

        /// <summary>
        /// Each BeginInit and SuspendLayout here pairs with an EndInit and ResumeLayout at the end,
        /// so the controls lay out once after every property is set. The bottom panel's MaximumSize
        /// width of 0 leaves its width unbounded while pinning its height.
        /// </summary>
        private void InitializeComponent()
        {
            _mainTableLayout = new TableLayoutPanel();
            _grpTagProperties = new GroupControl();
            _tagPropertiesLayout = new TableLayoutPanel();
            _grpAnnotation = new GroupControl();
            _annotationLayout = new TableLayoutPanel();
            _chkInsertAnnotation = new CheckEdit();
            _lstAnnotationStyles = new ListBoxControl();
            _grpAdditionalProperties = new GroupControl();
            _additionalPropertiesLayout = new TableLayoutPanel();
            _bottomPanel = new PanelControl();
            _btnAssign = new SimpleButton();
            _btnCancel = new SimpleButton();
            _mainTableLayout.SuspendLayout();
            ((ISupportInitialize)_grpTagProperties).BeginInit();
            _grpTagProperties.SuspendLayout();
            ((ISupportInitialize)_grpAnnotation).BeginInit();
            _grpAnnotation.SuspendLayout();
            ((ISupportInitialize)_chkInsertAnnotation.Properties).BeginInit();
            ((ISupportInitialize)_lstAnnotationStyles).BeginInit();
            ((ISupportInitialize)_grpAdditionalProperties).BeginInit();
            _grpAdditionalProperties.SuspendLayout();
            ((ISupportInitialize)_bottomPanel).BeginInit();
            _bottomPanel.SuspendLayout();
            SuspendLayout();

            // _mainTableLayout
            _mainTableLayout.ColumnCount = 2;
            _mainTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            _mainTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            _mainTableLayout.RowCount = 2;
            _mainTableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 60f));
            _mainTableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 40f));
            _mainTableLayout.Controls.Add(_grpTagProperties, 0, 0);
            _mainTableLayout.Controls.Add(_grpAnnotation, 0, 1);
            _mainTableLayout.Controls.Add(_grpAdditionalProperties, 1, 1);
            _mainTableLayout.SetColumnSpan(_grpTagProperties, 2);
            _mainTableLayout.Dock = DockStyle.Fill;
            _mainTableLayout.Location = new Point(0, 0);
            _mainTableLayout.Name = "_mainTableLayout";
            _mainTableLayout.Padding = new Padding(0);
            _mainTableLayout.Size = new Size(650, 410);
            _mainTableLayout.TabIndex = 0;

            // _grpTagProperties
            _grpTagProperties.Controls.Add(_tagPropertiesLayout);
            _grpTagProperties.Margin = new Padding(0, 0, 0, 5);
            _grpTagProperties.Dock = DockStyle.Fill;
            _grpTagProperties.Location = new Point(7, 7);
            _grpTagProperties.Name = "_grpTagProperties";
            _grpTagProperties.Padding = new Padding(5);
            _grpTagProperties.Size = new Size(636, 238);
            _grpTagProperties.TabIndex = 0;
            _grpTagProperties.Text = "Tag Properties";

            // _tagPropertiesLayout
            _tagPropertiesLayout.AutoScroll = true;
            _tagPropertiesLayout.ColumnCount = 2;
            _tagPropertiesLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100f));
            _tagPropertiesLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _tagPropertiesLayout.Dock = DockStyle.Fill;
            _tagPropertiesLayout.Location = new Point(7, 25);
            _tagPropertiesLayout.Name = "_tagPropertiesLayout";
            _tagPropertiesLayout.RowCount = 1;
            _tagPropertiesLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            _tagPropertiesLayout.Size = new Size(622, 206);
            _tagPropertiesLayout.TabIndex = 0;

            // _grpAnnotation
            _grpAnnotation.Controls.Add(_annotationLayout);
            _grpAnnotation.Margin = new Padding(0, 0, 5, 0);
            _grpAnnotation.Dock = DockStyle.Fill;
            _grpAnnotation.Location = new Point(7, 251);
            _grpAnnotation.Name = "_grpAnnotation";
            _grpAnnotation.Padding = new Padding(5);
            _grpAnnotation.Size = new Size(315, 156);
            _grpAnnotation.TabIndex = 1;
            _grpAnnotation.Text = "Annotation";

            // _annotationLayout
            _annotationLayout.ColumnCount = 2;
            _annotationLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            _annotationLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            _annotationLayout.RowCount = 2;
            _annotationLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _annotationLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            _annotationLayout.Controls.Add(_chkInsertAnnotation, 0, 0);
            _annotationLayout.SetColumnSpan(_chkInsertAnnotation, 2);
            _annotationLayout.Controls.Add(_lstAnnotationStyles, 0, 1);
            _annotationLayout.Dock = DockStyle.Fill;
            _annotationLayout.Location = new Point(7, 25);
            _annotationLayout.Name = "_annotationLayout";
            _annotationLayout.Size = new Size(301, AnnotationContentHeight);
            _annotationLayout.TabIndex = 0;

            // _chkInsertAnnotation
            _chkInsertAnnotation.Location = new Point(0, 0);
            _chkInsertAnnotation.Margin = new Padding(0, 0, 0, 3);
            _chkInsertAnnotation.Name = "_chkInsertAnnotation";
            _chkInsertAnnotation.Properties.Caption = "Insert";
            _chkInsertAnnotation.Size = new Size(55, 19);
            _chkInsertAnnotation.TabIndex = 0;

            // _lstAnnotationStyles
            _lstAnnotationStyles.Dock = DockStyle.Fill;
            _lstAnnotationStyles.Location = new Point(0, 22);
            _lstAnnotationStyles.Margin = new Padding(0);
            _lstAnnotationStyles.Name = "_lstAnnotationStyles";
            _lstAnnotationStyles.Size = new Size(301, 102);
            _lstAnnotationStyles.TabIndex = 1;

            // _grpAdditionalProperties
            _grpAdditionalProperties.Controls.Add(_additionalPropertiesLayout);
            _grpAdditionalProperties.Margin = new Padding(0);
            _grpAdditionalProperties.Dock = DockStyle.Fill;
            _grpAdditionalProperties.Location = new Point(328, 251);
            _grpAdditionalProperties.Name = "_grpAdditionalProperties";
            _grpAdditionalProperties.Padding = new Padding(5);
            _grpAdditionalProperties.Size = new Size(315, 156);
            _grpAdditionalProperties.TabIndex = 2;
            _grpAdditionalProperties.Text = "Additional Properties";

            // _additionalPropertiesLayout
            _additionalPropertiesLayout.AutoScroll = true;
            _additionalPropertiesLayout.ColumnCount = 2;
            _additionalPropertiesLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100f));
            _additionalPropertiesLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _additionalPropertiesLayout.Dock = DockStyle.Fill;
            _additionalPropertiesLayout.Location = new Point(7, 25);
            _additionalPropertiesLayout.Name = "_additionalPropertiesLayout";
            _additionalPropertiesLayout.RowCount = 1;
            _additionalPropertiesLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            _additionalPropertiesLayout.Size = new Size(301, AnnotationContentHeight);
            _additionalPropertiesLayout.TabIndex = 0;

            // _bottomPanel
            _bottomPanel.BorderStyle = BorderStyles.NoBorder;
            _bottomPanel.Controls.Add(_btnCancel);
            _bottomPanel.Controls.Add(_btnAssign);
            _bottomPanel.Dock = DockStyle.Bottom;
            _bottomPanel.Location = new Point(0, 410);
            _bottomPanel.Name = "_bottomPanel";
            _bottomPanel.Size = new Size(650, _minUsefulPanel2Width);
            _bottomPanel.MaximumSize = new Size(0, _minUsefulPanel2Width);
            _bottomPanel.TabIndex = 1;

            // _btnAssign
            _btnAssign.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _btnAssign.Location = new Point(478, 8);
            _btnAssign.Name = "_btnAssign";
            _btnAssign.Size = new Size(80, 23);
            _btnAssign.TabIndex = 0;
            _btnAssign.Text = "Assign";
            _btnAssign.Click += OnBtnAssign_Click;

            // _btnCancel
            _btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _btnCancel.DialogResult = DialogResult.Cancel;
            _btnCancel.Location = new Point(564, 8);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Size = new Size(80, 23);
            _btnCancel.TabIndex = 1;
            _btnCancel.Text = "Cancel";
            _btnCancel.Click += OnBtnCancel_Click;

            // PTAssignTagForm
            AcceptButton = _btnAssign;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _btnCancel;
            ClientSize = new Size(650, 450);
            Controls.Add(_mainTableLayout);
            Controls.Add(_bottomPanel);
            KeyPreview = true;
            MinimumSize = new Size(300, _panel1ConfiguredMinSize);
            Name = "PTAssignTagForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Assign Tag";
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            HelpRequested += OnPTAssignTagForm_HelpRequested;
            HelpButtonClicked += OnPTAssignTagForm_HelpButtonClicked;

            _mainTableLayout.ResumeLayout(false);
            ((ISupportInitialize)_grpTagProperties).EndInit();
            _grpTagProperties.ResumeLayout(false);
            ((ISupportInitialize)_grpAnnotation).EndInit();
            _grpAnnotation.ResumeLayout(false);
            ((ISupportInitialize)_chkInsertAnnotation.Properties).EndInit();
            ((ISupportInitialize)_lstAnnotationStyles).EndInit();
            ((ISupportInitialize)_grpAdditionalProperties).EndInit();
            _grpAdditionalProperties.ResumeLayout(false);
            ((ISupportInitialize)_bottomPanel).EndInit();
            _bottomPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// As an IMessageFilter it sees messages before they are dispatched, and returning true
        /// consumes the message.
        /// </summary>
        private sealed class OverlayWheelFilter : IMessageFilter
        {
            /// <summary>
            /// Win32 WM_MOUSEWHEEL, 0x020A.
            /// </summary>
            private const int WM_MOUSEWHEEL = 522;
            private readonly PTAssignTagForm _owner;

            public OverlayWheelFilter(PTAssignTagForm owner)
            {
                _owner = owner;
            }

            public bool PreFilterMessage(ref Message m)
            {
                // Every other message passes through untouched.
                if (m.Msg != WM_MOUSEWHEEL)
                    return false;
                try
                {
                    // The owner decides whether the wheel message is consumed.
                    return _owner.HandleOverlayWheel(ref m);
                }
                catch
                {
                    // Any exception from the handler is swallowed and the message is let through,
                    // so a wheel-handling failure cannot escape the message loop.
                    return false;
                }
            }
        }

        private class EditModeRow
        {
            public PopupContainerEdit PopupEdit { get; set; }
            public AssignTagPropertiesPicker Picker { get; set; }
        }

        private class AcquisitionCellInfo
        {
            public string PropertyName { get; set; }
            public AcquisitionMode CurrentMode { get; set; }
            public bool IsReadOnly { get; set; }
            public EditorButton AcqButton { get; set; }
        }

        private class TagFormatGroup
        {
            public TagFormat TagFormat { get; set; }
            public string TargetPropertyName { get; set; }
            public TextEdit TagPreview { get; set; }
            public EditorButton TagWarningButton { get; set; }
            public GridView HorizontalGridView { get; set; }
            public DataTable HorizontalDataTable { get; set; }
            public Dictionary<string, AcquisitionCellInfo> AcqCells { get; set; }
            public Rectangle TagWarningIconBounds { get; set; }
            public List<TagPropertyEditor> PropertyEditors { get; } = new List<TagPropertyEditor>();
            /// <summary>
            /// Defaults to true, so a group counts as unique until code marks it otherwise.
            /// </summary>
            public bool IsTagUnique { get; set; } = true;
        }

        private class TagPropertyEditor
        {
            public string PropertyName { get; set; }
            /// <summary>
            /// Derived from ClassOrCategory: it is false for the default empty string and true for
            /// any non-empty value such as "Pump".
            /// </summary>
            public bool IsRelatedClassProperty => !string.IsNullOrEmpty(ClassOrCategory);
            public TagPart TagPart { get; set; }
            public Control Editor { get; set; }
            public EditorButton AcqButton { get; set; }
            public GridView GridView { get; set; }
            public string GridColumnFieldName { get; set; }
            public bool IsUnresolvedRelatedClass { get; set; }
            public string AutogenIssuedValue { get; set; }
            public AcquisitionMode OriginalAcquisitionMode { get; set; }
            public AcquisitionMode CurrentAcquisitionMode { get; set; }
            public string ClassOrCategory { get; set; } = string.Empty;
        }

        public class PickListRow
        {
            public string Key { get; set; }
            public string Description { get; set; }
        }

        private class AdditionalPropertyEditor
        {
            public string PropertyName { get; set; }
            public Control Editor { get; set; }
            public AcquisitionMode OriginalAcquisitionMode { get; set; }
            public AcquisitionMode CurrentAcquisitionMode { get; set; }
            public string RelatedClassName { get; set; } = string.Empty;
        }

        private enum EffectiveGroupState
        {
            Shown = 0,
            Collapsed = 1,
            Gone = 2,
        }

        private enum NumberPickMode
        {
            LowestFree = 0,
            MaxPlusOne = 1,
            AutogenCounter = 2,
        }
    }
}

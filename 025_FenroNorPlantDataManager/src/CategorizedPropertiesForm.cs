/*
 * Shows the properties of an item in a three-column table, grouped by category: a bold group
 * header spans the row, followed by one row per property with its name and a value editor.
 * Assigning Groups rebuilds the whole table, and PropertyEditor and ReadOnly are only read during
 * that rebuild, so they must be set before Groups. Edits and reverts go through PropertyEditor,
 * which holds the pending change state. After each one the form re-reads the change status to
 * recolor the editor and rebuild its tooltip, then raises PendingChangesChanged. The form also
 * follows language changes and opens help.
 */
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManager.DrawingProperties;
using FenroNor.PlantProjectSetup.LookupSettings.Controls;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.XtraEditors;
using log4net;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PlantDataManager {
    /// <summary>
    /// This class is used for the user form that shows the properties
    /// of an item, grouped by category
    /// </summary>
    public class CategorizedPropertiesForm : XtraFormWithHelpButton {
        #region Private Members
        /// <summary>
        /// Groups last assigned through the Groups property; null produces an empty table.
        /// </summary>
        private Collection<GroupItem> _groups;
        private IContainer components;
        private DBufferedTableLayoutPanel m_tableLayoutPanel;
        private SimpleButton m_closeBtn;
        private ToolTip m_toolTip;
        private XtraScrollableControl m_scrollPanel;
        #endregion

        #region Private Properties
        /// <summary>
        /// Fetches the logger on every access rather than caching it.
        /// </summary>
        private static ILog Log {
            get { return LogHelper.Log(); }
        }
        #endregion

        #region Constructor
        public CategorizedPropertiesForm() {
            // The event is static, so it holds a reference to this form; removing before adding
            // keeps a single subscription, and Dispose detaches it again.
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);

            // Runs after InitializeComponent so the localized texts replace the fixed designer
            // texts "Properties" and "Close".
            Localize();

            // Delays are in milliseconds: the tip appears after 1 s, switches between controls
            // after 0.5 s and stays for 5 s; ShowAlways shows tips even when the form is inactive.
            m_toolTip.InitialDelay = 1000;
            m_toolTip.ReshowDelay = 500;
            m_toolTip.AutoPopDelay = 5000;
            m_toolTip.ShowAlways = true;
        }
        #endregion

        #region Public Properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Collection<GroupItem> Groups {
            get => _groups;
            // Rebuilds immediately; later changes to PropertyEditor or ReadOnly do not affect
            // editors that were already created.
            set {
                _groups = value;
                DisplayGroups();
            }
        }

        /// <summary>
        /// When set and ReadOnly is false, value cells render as editable
        /// controls (TextEdit or LookUpEdit pick list). Null keeps the form
        /// read-only.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DrawingPropertyEditor PropertyEditor { get; set; }

        /// <summary>
        /// Forces every editor to render read-only, regardless of PropertyEditor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Raised after any value editor commits a change to the editor's
        /// pending state, and after a Revert action.
        /// </summary>
        public event EventHandler PendingChangesChanged;
        #endregion

        #region Private Methods
        private void Localize() {
            Text = PlantToolsResources.PropertiesFormTitle;
            m_closeBtn.Text = PlantToolsResources.Close;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e) {
            Localize();
        }

        /// <summary>
        /// Rebuilds the table from _groups. The row counter starts at -1 and is incremented before
        /// each row, so the first row is 0. For two groups with 3 and 1 items, the rows are: header
        /// 0, properties 1-3, header 4, property 5, giving RowCount 6. The panel's GrowStyle is
        /// FixedSize, so RowCount and a RowStyle are added before each row is filled.
        /// </summary>
        private void DisplayGroups() {
            m_tableLayoutPanel.SuspendLayout();
            m_tableLayoutPanel.Controls.Clear();
            m_tableLayoutPanel.RowStyles.Clear();

            int row = -1;

            if(_groups != null) {
                foreach(GroupItem group in _groups) {
                    row++;
                    m_tableLayoutPanel.RowCount = row + 1;
                    m_tableLayoutPanel.RowStyles.Add(new RowStyle());

                    Label groupLabel = new Label {
                        Dock = DockStyle.Fill,
                        BackColor = Color.Transparent,
                        Text = group.DisplayName,
                        AutoSize = true
                    };
                    // Builds a bold copy of the label's inherited font.
                    groupLabel.Font = new Font(groupLabel.Font, FontStyle.Bold);
                    groupLabel.Margin = new Padding(3, 15, 3, 0);
                    // Headers start in column 0 and span all three columns, while property rows
                    // leave the 20-pixel column 0 empty as an indent.
                    m_tableLayoutPanel.Controls.Add(groupLabel, 0, row);
                    m_tableLayoutPanel.SetColumnSpan(groupLabel, 3);

                    foreach(PropertyItem propertyItem in group.Items) {
                        row++;
                        m_tableLayoutPanel.RowCount = row + 1;
                        m_tableLayoutPanel.RowStyles.Add(new RowStyle());

                        Label propertyLabel = new Label {
                            Text = propertyItem.Name,
                            Dock = DockStyle.Fill,
                            AutoSize = true,
                            Tag = propertyItem,
                            BackColor = Color.Transparent,
                            TextAlign = ContentAlignment.TopLeft,
                            Margin = new Padding(3, 3, 3, 0)
                        };
                        m_tableLayoutPanel.Controls.Add(propertyLabel, 1, row);

                        BaseEdit valueEditor = CreateValueEditor(propertyItem);
                        m_tableLayoutPanel.Controls.Add(valueEditor, 2, row);

                        // The editor uses its own ToolTip property, but the plain Label needs the
                        // shared ToolTip component; empty text leaves both without a tip.
                        string toolTipText = BuildToolTipText(propertyItem);
                        if(!string.IsNullOrEmpty(toolTipText)) {
                            valueEditor.ToolTip = toolTipText;
                            m_toolTip.SetToolTip(propertyLabel, toolTipText);
                        }
                    }
                }
            }

            // Passing true performs the pending layout at once; skin colors are reapplied so the
            // newly created controls pick them up.
            m_tableLayoutPanel.ResumeLayout(true);
            SkinColorHelper.ApplySkinColors(this);
        }

        /// <summary>
        /// Creates the value editor for 'item': a pick list or text editor when
        /// the value may be edited, otherwise a read-only text editor.
        /// </summary>
        private BaseEdit CreateValueEditor(PropertyItem item) {
            // A value is editable only when an editor exists, the whole form is not read-only and
            // the property itself is not read-only.
            bool editable = PropertyEditor != null && !ReadOnly && !item.ReadOnly;

            BaseEdit editor = null;
            // A pick list is tried only for editable items; a null result falls through to a
            // TextEdit.
            if(editable && item.IsPickList) {
                editor = TryCreatePickListEditor(item);
            }

            if(editor == null) {
                editor = new TextEdit();
                // Only the TextEdit needs the ReadOnly flag, because a LookUpEdit is created only
                // for editable items.
                editor.Properties.ReadOnly = !editable;
            }

            editor.Text = item.Value;
            // The Tag links the editor back to its item for OnValueEditor_Validated.
            editor.Tag = item;
            editor.Dock = DockStyle.Fill;
            editor.Margin = new Padding(3, 3, 3, 0);
            ApplyPendingChangeHighlight(editor, item);

            // Read-only editors get neither a Validated handler nor a context menu, so the commit
            // and revert paths run only when PropertyEditor is non-null.
            if(!editable) {
                return editor;
            }

            editor.Validated += OnValueEditor_Validated;
            editor.ContextMenuStrip = CreateValueContextMenu(item, editor);
            return editor;
        }

        /// <summary>
        /// Builds a LookUpEdit for 'item' with the project's picklist values.
        /// Returns null if the values cannot be resolved, so the caller can
        /// fall back to a plain text editor.
        /// </summary>
        private BaseEdit TryCreatePickListEditor(PropertyItem item) {
            // Without a pick list name there is nothing to look up, so the caller uses a text
            // editor.
            if(string.IsNullOrWhiteSpace(item.PickListName)) {
                return null;
            }

            try {
                // The temporary repository item resolves the pick list values from ProjectType and
                // FieldName; its settings are then copied into a real LookUpEdit through Assign.
                PlantTools_RepositoryItemLookUpEdit temp = new PlantTools_RepositoryItemLookUpEdit {
                    ProjectType = item.ProjectType,
                    FieldName = item.PickListName
                };

                // A null or empty value table falls back to a text editor rather than showing an
                // empty drop-down.
                if(temp.ValuesAsDataTable == null || temp.ValuesAsDataTable.Rows.Count == 0) {
                    return null;
                }

                LookUpEdit lookup = new LookUpEdit();
                lookup.Properties.Assign(temp);
                return lookup;
            } catch (Exception ex) {
                Log.Error(ex.Message, ex);
                return null;
            }
        }

        private ContextMenuStrip CreateValueContextMenu(PropertyItem item, BaseEdit editor) {
            ContextMenuStrip menu = new ContextMenuStrip();

            ToolStripMenuItem revertMenuItem = new ToolStripMenuItem(PlantToolsResources.PDMDrawingProperty_RevertMenuItem);
            // The lambda captures this row's item and editor, so each menu reverts only its own
            // row.
            revertMenuItem.Click += (sender, args) => RevertValue(item, editor);
            menu.Items.Add(revertMenuItem);

            // If the row has no pending change, the revert item is disabled.
            menu.Opening += (sender, args) => revertMenuItem.Enabled = HasPendingChange(item);

            return menu;
        }

        /// <summary>
        /// Commits an edit when the editor loses focus. Null text counts as empty, and the
        /// comparison is ordinal, so changing "A" to "a" is still committed.
        /// </summary>
        private void OnValueEditor_Validated(object sender, EventArgs e) {
            if(!(sender is BaseEdit editor) || !(editor.Tag is PropertyItem item)) {
                return;
            }

            string newValue = editor.Text ?? string.Empty;
            if(string.Equals(newValue, item.Value, StringComparison.Ordinal)) {
                return;
            }

            try {
                // item.Value is updated only after SetValue succeeds; on failure the editor text
                // is put back to the last committed value.
                PropertyEditor.SetValue(item.ColumnName, newValue);
                item.Value = newValue;
                // Runs after item.Value is updated so the color and tooltip reflect the new change
                // status.
                ApplyPendingChangeHighlight(editor, item);
                editor.ToolTip = BuildToolTipText(item);
                PendingChangesChanged?.Invoke(this, EventArgs.Empty);
            } catch (Exception ex) {
                Log.Error(ex.Message, ex);
                editor.Text = item.Value;
            }
        }

        /// <summary>
        /// After Revert, the value shown is whatever PropertyEditor still holds as pending for the
        /// column; if it holds none, the project value is shown.
        /// </summary>
        private void RevertValue(PropertyItem item, BaseEdit editor) {
            try {
                PropertyEditor.Revert(item.ColumnName);

                string value = PropertyEditor.TryGetPendingValue(item.ColumnName, out string pendingValue)
                    ? pendingValue
                    : item.ProjectValue;

                item.Value = value;
                editor.Text = value;
                ApplyPendingChangeHighlight(editor, item);
                editor.ToolTip = BuildToolTipText(item);
                PendingChangesChanged?.Invoke(this, EventArgs.Empty);
            } catch (Exception ex) {
                // On failure the error is only logged, and the editor and item keep their current
                // values.
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Decides whether the Revert menu item is enabled; it is false when no PropertyEditor is
        /// set.
        /// </summary>
        private bool HasPendingChange(PropertyItem item) {
            return PropertyEditor != null && PropertyEditor.GetChangeStatus(item.ColumnName) != ChangeStatus.None;
        }

        /// <summary>
        /// Paints the editor with the color associated with its change status.
        /// </summary>
        private void ApplyPendingChangeHighlight(BaseEdit editor, PropertyItem item) {
            // Without an editor there is no change status, so the colors are left alone.
            if(PropertyEditor == null) {
                return;
            }

            ChangeStatus status = PropertyEditor.GetChangeStatus(item.ColumnName);
            if(status == ChangeStatus.None) {
                // Color.Empty clears a highlight left over from an earlier status.
                editor.BackColor = Color.Empty;
                editor.ForeColor = Color.Empty;
                return;
            }

            Color color = PropertyEditor.GetStatusColor(status);
            // A status without a color leaves the current colors unchanged, including any earlier
            // highlight.
            if(color == Color.Empty) {
                return;
            }

            editor.BackColor = color;
            // Picks a foreground that contrasts with the highlight so the text stays readable.
            editor.ForeColor = PlantDataManagerCommon.Utils.ContrastColor(color);
        }

        /// <summary>
        /// Combines the change text, the description and the read-only reason. The reason is left
        /// out when the whole form is ReadOnly. For change "C", description "D" and reason "R", the
        /// result is "C", a blank line, "D", then "R" on the next line.
        /// </summary>
        private string BuildToolTipText(PropertyItem item) {
            string readOnlyReason = ReadOnly ? null : GetReadOnlyReasonText(item);
            string text = item.Description;

            if(!string.IsNullOrEmpty(readOnlyReason)) {
                text = string.IsNullOrEmpty(text) ? readOnlyReason : text + Environment.NewLine + readOnlyReason;
            }

            string changeText = GetChangeToolTipText(item);
            if(!string.IsNullOrEmpty(changeText)) {
                text = string.IsNullOrEmpty(text) ? changeText : changeText + Environment.NewLine + Environment.NewLine + text;
            }

            return text;
        }

        private string GetChangeToolTipText(PropertyItem item) {
            // The change text appears only for columns whose status is not None.
            if(PropertyEditor == null || PropertyEditor.GetChangeStatus(item.ColumnName) == ChangeStatus.None) {
                return null;
            }

            return PropertyEditor.GetTooltipText(item.ColumnName);
        }

        private static string GetReadOnlyReasonText(PropertyItem item) {
            if(!item.ReadOnly) {
                return null;
            }

            // Any reason not listed here gets the generic "other" text.
            switch(item.ReadOnlyReason) {
                case ReadOnlyReason.SystemProperty:
                    return PlantToolsResources.PDMDrawingProperty_ReadOnly_SystemProperty;
                case ReadOnlyReason.FileNameExpression:
                    return PlantToolsResources.PDMDrawingProperty_ReadOnly_FileNameExpression;
                case ReadOnlyReason.ManagedByProjectManager:
                    return PlantToolsResources.PDMDrawingProperty_ReadOnly_ManagedByProjectManager;
                case ReadOnlyReason.DrawingTitle:
                    return PlantToolsResources.PDMDrawingProperty_ReadOnly_DrawingTitle;
                default:
                    return PlantToolsResources.PDMDrawingProperty_ReadOnly_Other;
            }
        }
        #endregion

        #region Control Events
        /// <summary>
        /// Repaints the table while it scrolls.
        /// </summary>
        private void OnTableLayoutPanel_Scroll(object sender, ScrollEventArgs e) {
            m_tableLayoutPanel.Refresh();
        }

        private void OnCloseBtn_Click(object sender, EventArgs e) {
            // m_closeBtn is also the CancelButton, so Esc reaches this path as well.
            Close();
        }

        private void OnCategorizedPropertiesForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
            ShowHelp();
        }

        private void OnCategorizedPropertiesForm_HelpButtonClicked(object sender, CancelEventArgs e) {
            ShowHelp();
        }

        /// <summary>
        /// Tries the built-in help viewer first, then asks the shell to open the URL; if both fail,
        /// the error is ignored and nothing is shown.
        /// </summary>
        private void ShowHelp() {
            string url = PlantToolsResources.PDMCategorizedPropertiesForm_HelpSource;

            try {
                HelpViewer.ShowHelp(url);
            } catch (Exception) {
                try {
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                } catch (Exception) {
                }
            }
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing) {
            if(disposing) {
                // Detaches the static language event, which would otherwise keep this form
                // reachable.
                FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table auto-sizes and is docked to the top inside the scrollable panel, so it grows
        /// with its rows and the panel scrolls. Its columns are 20 and 150 pixels wide, with the
        /// third taking the rest. The Close button is anchored to the bottom-right corner.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            m_closeBtn = new SimpleButton();
            m_toolTip = new ToolTip(components);
            m_scrollPanel = new XtraScrollableControl();
            m_tableLayoutPanel = new DBufferedTableLayoutPanel();
            m_scrollPanel.SuspendLayout();
            SuspendLayout();
            // 
            // m_closeBtn
            // 
            m_closeBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_closeBtn.DialogResult = DialogResult.Cancel;
            m_closeBtn.ImeMode = ImeMode.NoControl;
            m_closeBtn.Location = new Point(362, 268);
            m_closeBtn.Name = "m_closeBtn";
            m_closeBtn.Size = new Size(75, 23);
            m_closeBtn.TabIndex = 1;
            m_closeBtn.Text = "Close";
            m_closeBtn.Click += OnCloseBtn_Click;
            // 
            // m_scrollPanel
            // 
            m_scrollPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_scrollPanel.Controls.Add(m_tableLayoutPanel);
            m_scrollPanel.Location = new Point(0, 0);
            m_scrollPanel.Name = "m_scrollPanel";
            m_scrollPanel.Size = new Size(448, 251);
            m_scrollPanel.TabIndex = 0;
            // 
            // m_tableLayoutPanel
            // 
            m_tableLayoutPanel.AutoSize = true;
            m_tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_tableLayoutPanel.BackColor = Color.Transparent;
            m_tableLayoutPanel.BackgroundImageLayout = ImageLayout.Stretch;
            m_tableLayoutPanel.ColumnCount = 3;
            m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            m_tableLayoutPanel.Dock = DockStyle.Top;
            m_tableLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            m_tableLayoutPanel.Location = new Point(0, 0);
            m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            m_tableLayoutPanel.Padding = new Padding(0, 0, 10, 0);
            m_tableLayoutPanel.RowCount = 1;
            m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            m_tableLayoutPanel.Size = new Size(448, 251);
            m_tableLayoutPanel.TabIndex = 0;
            // 
            // CategorizedPropertiesForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = m_closeBtn;
            ClientSize = new Size(449, 300);
            Controls.Add(m_closeBtn);
            Controls.Add(m_scrollPanel);
            DoubleBuffered = true;
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            HelpButton = true;
            MinimumSize = new Size(300, 300);
            Name = "CategorizedPropertiesForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Properties";
            HelpRequested += OnCategorizedPropertiesForm_HelpRequested;
            HelpButtonClicked += OnCategorizedPropertiesForm_HelpButtonClicked;
            m_scrollPanel.ResumeLayout(false);
            m_scrollPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Nested Types
        /// <summary>
        /// DisplayName is shown as the header text, and Items are rendered in collection order
        /// below it.
        /// </summary>
        public class GroupItem {
            public string Name { get; set; }

            public string DisplayName { get; set; }

            public object Tag { get; set; }

            public Collection<PropertyItem> Items { get; } = new Collection<PropertyItem>();
        }

        /// <summary>
        /// Value is what the editor shows and is updated after each commit or revert. ProjectValue
        /// is used after a revert when no pending value remains. ColumnName is the key for every
        /// PropertyEditor call.
        /// </summary>
        public class PropertyItem {
            public string Value { get; set; }

            public string ColumnName { get; set; }

            public string ProjectValue { get; set; }

            public ReadOnlyReason ReadOnlyReason { get; set; }

            public bool IsPickList { get; set; }

            public string PickListName { get; set; }

            public string ProjectType { get; set; }

            public string Name { get; set; }

            public bool ReadOnly { get; set; }

            public object Tag { get; set; }

            public string Description { get; set; }
        }
        #endregion
    }
}

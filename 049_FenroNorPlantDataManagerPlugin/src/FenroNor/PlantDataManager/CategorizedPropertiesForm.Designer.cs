#region Using directives

using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Security;
using System.Windows.Forms;

using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
#endregion

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Form that dynamically builds the layout of the controls
    /// depending on the grouped properties it is given.
    /// </summary>
    public partial class CategorizedPropertiesForm : XtraFormWithHelpButton
    {
        private Collection<GroupItem> _groups = null;

        public CategorizedPropertiesForm()
        {
            // remove and add in one go, to ensure this is only added once
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // This call is required by the Windows Form Designer.
            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);

            Localize();

            // setting tool tips initial delay
            m_toolTip.InitialDelay = 1000;
            m_toolTip.ReshowDelay = 500;
            m_toolTip.AutoPopDelay = 5000;
            m_toolTip.ShowAlways = true;
        }

        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Collection<GroupItem> Groups
        {
            get { return _groups; }
            set { _groups = value; DisplayGroups(); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FenroNor.PlantDataManager.DrawingProperties.DrawingPropertyEditor PropertyEditor { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly { get; set; }

        public event EventHandler PendingChangesChanged;

        private void Localize()
        {
            this.Text = PlantToolsResources.PropertiesFormTitle;
            m_closeBtn.Text = PlantToolsResources.Close;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void DisplayGroups()
        {
            m_tableLayoutPanel.SuspendLayout();
            m_tableLayoutPanel.Controls.Clear();

            // Before the RowCount assignments, because RowStyles are overwritten (!?) on RowCount change
            m_tableLayoutPanel.RowStyles.Clear();

            int rowCtr = -1;
            if (_groups != null)
            {
                foreach (GroupItem groupItem in _groups)
                {
                    rowCtr += 1;
                    m_tableLayoutPanel.RowCount = rowCtr + 1;
                    // add an empty row description
                    m_tableLayoutPanel.RowStyles.Add(new RowStyle());

                    Label groupLabel = new Label
                    {
                        Dock = DockStyle.Fill,
                        BackColor = System.Drawing.Color.Transparent,
                        Text = groupItem.DisplayName,
                        AutoSize = true
                    };
                    groupLabel.Font = new System.Drawing.Font(groupLabel.Font, FontStyle.Bold);
                    groupLabel.Margin = new Padding(3, 15, 3, 0);

                    m_tableLayoutPanel.Controls.Add(groupLabel, 0, rowCtr);
                    m_tableLayoutPanel.SetColumnSpan(groupLabel, 3);

                    foreach (PropertyItem propItem in groupItem.Items)
                    {
                        rowCtr += 1;
                        m_tableLayoutPanel.RowCount = rowCtr + 1;
                        // add an empty row description
                        m_tableLayoutPanel.RowStyles.Add(new RowStyle());

                        var label = new Label
                        {
                            Text = propItem.Name,
                            Dock = DockStyle.Fill,
                            AutoSize = true,
                            Tag = propItem,
                            BackColor = Color.Transparent,
                            TextAlign = ContentAlignment.TopLeft,
                            Margin = new Padding(3, 3, 3, 0)
                        };
                        m_tableLayoutPanel.Controls.Add(label, 1, rowCtr);

                        var valueEditor = CreateValueEditor(propItem);
                        m_tableLayoutPanel.Controls.Add(valueEditor, 2, rowCtr);

                        // Tool-tip with the property's description, read-only reason and change status
                        string toolTip = BuildToolTipText(propItem);
                        if (!string.IsNullOrEmpty(toolTip))
                        {
                            valueEditor.ToolTip = toolTip;
                            m_toolTip.SetToolTip(label, toolTip);
                        }
                    }
                }
            }

            m_tableLayoutPanel.ResumeLayout(true);

            SkinColorHelper.ApplySkinColors(this);
        }

        private BaseEdit CreateValueEditor(PropertyItem item)
        {
            // Editable only when a property editor exists and neither the form nor the
            // property is read-only.
            bool editable = PropertyEditor != null && !ReadOnly && !item.ReadOnly;

            // An editable pick-list property gets a dropdown of allowed values instead of
            // a free-text box.
            BaseEdit valueField = null;
            if (editable && item.IsPickList)
                valueField = TryCreatePickListEditor(item);

            if (valueField == null)
            {
                var textEdit = new TextEdit();
                textEdit.Properties.ReadOnly = !editable;
                valueField = textEdit;
            }

            valueField.Text = item.Value;
            valueField.Tag = item;
            valueField.Dock = DockStyle.Fill;
            valueField.Margin = new Padding(3, 3, 3, 0);

            ApplyPendingChangeHighlight(valueField, item);

            if (!editable)
                return valueField;

            valueField.Validated += OnValueEditor_Validated;

            // Per-property context menu with a Revert action (greyed out when the editor
            // holds no pending change for this property)
            valueField.ContextMenuStrip = CreateValueContextMenu(item, valueField);

            return valueField;
        }

        private ContextMenuStrip CreateValueContextMenu(PropertyItem item, BaseEdit editor)
        {
            var menu = new ContextMenuStrip();

            var revertItem = new ToolStripMenuItem(PlantToolsResources.PDMDrawingProperty_RevertMenuItem);
            revertItem.Click += (sender, args) => RevertValue(item, editor);

            menu.Items.Add(revertItem);

            // Evaluated when the menu opens
            menu.Opening += delegate (object sender, System.ComponentModel.CancelEventArgs args)
            {
                revertItem.Enabled = HasPendingChange(item);
            };

            return menu;
        }

        private void OnValueEditor_Validated(object sender, EventArgs e)
        {
            var editor = sender as BaseEdit;
            var item = editor?.Tag as PropertyItem;
            if (item == null)
                return;

            string newValue = editor.Text ?? string.Empty;

            if (string.Equals(newValue, item.Value, StringComparison.Ordinal))
                return;

            try
            {
                PropertyEditor.SetValue(item.ColumnName, newValue);
                item.Value = newValue;

                ApplyPendingChangeHighlight(editor, item);
                editor.ToolTip = BuildToolTipText(item);

                PendingChangesChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception x)
            {
                Log.Error(x.Message, x);
                editor.Text = item.Value;
            }
        }

        private void RevertValue(PropertyItem item, BaseEdit editor)
        {
            try
            {
                PropertyEditor.Revert(item.ColumnName);

                // Reload the displayed value (the pending value, or the project value when
                // there is no pending change any longer)
                string pending;
                string displayValue = PropertyEditor.TryGetPendingValue(item.ColumnName, out pending)
                    ? pending
                    : item.ProjectValue;

                item.Value = displayValue;
                editor.Text = displayValue;

                ApplyPendingChangeHighlight(editor, item);
                editor.ToolTip = BuildToolTipText(item);

                PendingChangesChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception x)
            {
                Log.Error(x.Message, x);
            }
        }

        private bool HasPendingChange(PropertyItem item)
        {
            return PropertyEditor != null
                   && PropertyEditor.GetChangeStatus(item.ColumnName) != ChangeStatus.None;
        }

        /// <summary>
        /// Shades the value editor background according to the outstanding change
        /// status of the property.
        /// </summary>
        private void ApplyPendingChangeHighlight(BaseEdit editor, PropertyItem item)
        {
            if (PropertyEditor == null)
                return;

            ChangeStatus status = PropertyEditor.GetChangeStatus(item.ColumnName);

            if (status == ChangeStatus.None)
            {
                editor.BackColor = Color.Empty;
                editor.ForeColor = Color.Empty;
                return;
            }

            Color color = PropertyEditor.GetStatusColor(status);
            if (color == Color.Empty)
                return;

            editor.BackColor = color;
            editor.ForeColor = FenroNor.PlantDataManagerCommon.Utils.ContrastColor(color);
        }

        private string BuildToolTipText(PropertyItem item)
        {
            string detail = ReadOnly ? null : GetReadOnlyReasonText(item);

            // The property's description
            string result = item.Description;

            if (!string.IsNullOrEmpty(detail))
                result = string.IsNullOrEmpty(result) ? detail : result + Environment.NewLine + detail;

            // Outstanding change status (if any)
            string changeText = GetChangeToolTipText(item);

            if (!string.IsNullOrEmpty(changeText))
                result = string.IsNullOrEmpty(result) ? changeText : changeText + Environment.NewLine + Environment.NewLine + result;

            return result;
        }

        private string GetChangeToolTipText(PropertyItem item)
        {
            if (PropertyEditor == null)
                return null;

            if (PropertyEditor.GetChangeStatus(item.ColumnName) == ChangeStatus.None)
                return null;

            return PropertyEditor.GetTooltipText(item.ColumnName);
        }

        /// <summary>
        /// Short explanation of why a property is read-only.
        /// </summary>
        private static string GetReadOnlyReasonText(PropertyItem item)
        {
            if (!item.ReadOnly) return null;

            switch (item.ReadOnlyReason)
            {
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

        #region Event and message handles
        private void OnTableLayoutPanel_Scroll(object sender, ScrollEventArgs e)
		{
			m_tableLayoutPanel.Refresh();
		}

        private void OnCloseBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnCategorizedPropertiesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnCategorizedPropertiesForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        #endregion

        #region Class helper functions

        private void ShowHelp()
        {
            string source = PlantToolsResources.PDMCategorizedPropertiesForm_HelpSource;

            try
            {
                HelpViewer.ShowHelp(source);
            }
            catch (Exception)
            {
                try
                {
                    // Fallback for url links.
                    Process.Start(source);
                }
                catch (Exception)
                {
                    // Ignore any errors...
                }
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DBufferedTableLayoutPanel m_tableLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton m_closeBtn;
        private System.Windows.Forms.ToolTip m_toolTip;
        private XtraScrollableControl m_scrollPanel;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_closeBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_scrollPanel = new DevExpress.XtraEditors.XtraScrollableControl();
            this.m_tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_scrollPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_closeBtn
            // 
            this.m_closeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_closeBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_closeBtn.Location = new System.Drawing.Point(362, 268);
            this.m_closeBtn.Name = "m_closeBtn";
            this.m_closeBtn.Size = new System.Drawing.Size(75, 23);
            this.m_closeBtn.TabIndex = 1;
            this.m_closeBtn.Text = "Close";
            this.m_closeBtn.Click += new System.EventHandler(this.OnCloseBtn_Click);
            // 
            // m_scrollPanel
            // 
            this.m_scrollPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_scrollPanel.Controls.Add(this.m_tableLayoutPanel);
            this.m_scrollPanel.Location = new System.Drawing.Point(0, 0);
            this.m_scrollPanel.Name = "m_scrollPanel";
            this.m_scrollPanel.Size = new System.Drawing.Size(448, 251);
            this.m_scrollPanel.TabIndex = 0;
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.AutoSize = true;
            this.m_tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_tableLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_tableLayoutPanel.ColumnCount = 3;
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_tableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.m_tableLayoutPanel.RowCount = 1;
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(448, 251);
            this.m_tableLayoutPanel.TabIndex = 0;
            // 
            // CategorizedPropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_closeBtn;
            this.ClientSize = new System.Drawing.Size(449, 300);
            this.Controls.Add(this.m_closeBtn);
            this.Controls.Add(this.m_scrollPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "CategorizedPropertiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Properties";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnCategorizedPropertiesForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnCategorizedPropertiesForm_HelpButtonClicked);
            this.m_scrollPanel.ResumeLayout(false);
            this.m_scrollPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region GUI components
        public class GroupItem
        {
            private readonly Collection<PropertyItem> _items = new Collection<PropertyItem>();
            private string _name;
            private string _displayName;
            private object _tag;

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public string DisplayName
            {
                get { return _displayName; }
                set { _displayName = value; }
            }

            public object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }

            public Collection<PropertyItem> Items
            {
                get { return _items; }
            }
        }

        public class PropertyItem
        {
            private bool _readOnly;
            private string _name;
            private string _value;
            private object _tag;
            private string _description;

            public string Value
            {
                get { return _value; }
                set { _value = value; }
            }

            public string ColumnName { get; set; }

            /// <summary>Project value of the property (the value without any pending
            /// change). Used by the Revert action to reload the control.</summary>
            public string ProjectValue { get; set; }

            public ReadOnlyReason ReadOnlyReason { get; set; }

            /// <summary>True when the property's values come from a pick list.</summary>
            public bool IsPickList { get; set; }

            /// <summary>Name of the property's pick list.</summary>
            public string PickListName { get; set; }

            public string ProjectType { get; set; }

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public bool ReadOnly
            {
                get { return _readOnly; }
                set { _readOnly = value; }
            }

            public object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }

            public string Description
            {
                get { return _description; }
                set { _description = value; }
            }
        }
        #endregion
    }
}

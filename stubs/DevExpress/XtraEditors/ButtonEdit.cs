// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A text editor with buttons on its right: WinForms buttons beside the inner control.</summary>
    public class ButtonEdit : TextEdit
    {
        /// <summary>
        /// The buttons here are WinForms buttons fixed at 20 pixels high, whatever the editor's
        /// height; DevExpress draws its editor buttons itself, across the editor's height.
        /// </summary>
        private readonly FlowLayoutPanel _buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };

        public ButtonEdit()
        {
            Controls.Add(_buttonsPanel);
            InnerControl?.BringToFront();
            BuildButtons();
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        /// <summary>
        /// A new view info object is built on each call and holds only the properties, bounds and
        /// value; DevExpress returns the editor's own view info object.
        /// </summary>
        public DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo GetViewInfo() => new DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo(Properties) { OwnerEdit = this, Bounds = ClientRectangle, EditValue = EditValue };

        /// <summary>Buttons that the inner control draws itself (a combo box draws its own drop-down button).</summary>
        protected virtual bool IsDrawnByInner(EditorButton button) => false;

        protected override void ApplyProperties() { base.ApplyProperties(); BuildButtons(); }

        private void BuildButtons()
        {
            if (_buttonsPanel == null) return;
            _buttonsPanel.SuspendLayout();
            foreach (Control c in _buttonsPanel.Controls.Cast<Control>().ToList()) c.Dispose();
            _buttonsPanel.Controls.Clear();
            foreach (var b in Properties.Buttons)
            {
                if (!b.Visible || IsDrawnByInner(b)) continue;
                var btn = new Button { Text = b.DisplayText, Image = b.Image, Enabled = b.Enabled && Enabled, Tag = b, Margin = Padding.Empty, Height = 20, TabStop = false, FlatStyle = FlatStyle.System };
                btn.Width = b.Width > 0 ? b.Width : Math.Max(20, TextRenderer.MeasureText(btn.Text, btn.Font).Width + 8);
                btn.MouseDown += (s, e) => { if (e.Button == MouseButtons.Left) OnButtonPressed(b); };
                btn.Click += (s, e) => PerformClick(b);
                _buttonsPanel.Controls.Add(btn);
            }
            _buttonsPanel.ResumeLayout();
        }

        protected virtual void OnButtonPressed(EditorButton button)
        {
            var e = new ButtonPressedEventArgs(button);
            ButtonPressed?.Invoke(this, e);
            Properties.RaiseButtonPressed(e);
        }

        /// <summary>Clicks an editor button, as the user does.</summary>
        public virtual void PerformClick(EditorButton button)
        {
            if (button == null || Properties.ReadOnly && !(this is PopupBaseEdit)) { }
            var e = new ButtonPressedEventArgs(button);
            button?.RaiseClick(this);
            ButtonClick?.Invoke(this, e);
            Properties.RaiseButtonClick(e);
        }
    }
}

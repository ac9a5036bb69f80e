// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Editor settings that keep a button list, starting with one default button, and call
    /// OnPropertiesChanged when the list or TextEditStyle changes; Assign takes over the source's
    /// button objects themselves and forwards its click events instead of copying handlers.
    /// </summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _style;
        public RepositoryItemButtonEdit() { Buttons = new EditorButtonCollection(); Buttons.Add(new EditorButton()); Buttons.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        public EditorButtonCollection Buttons { get; }
        public TextEditStyles TextEditStyle { get => _style; set { _style = value; OnPropertiesChanged(); } }
        public int ActionButtonIndex { get; set; }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        public void RaiseButtonClick(ButtonPressedEventArgs e) => ButtonClick?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseButtonPressed(ButtonPressedEventArgs e) => ButtonPressed?.Invoke(OwnerEdit ?? (object)this, e);
        public override BaseEdit CreateEditor() { var e = new ButtonEdit(); e.Properties.Assign(this); return e; }
        public DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo CreateViewInfo() => new DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo(this);
        public DevExpress.XtraEditors.Drawing.ButtonEditPainter CreatePainter() => new DevExpress.XtraEditors.Drawing.ButtonEditPainter();
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemButtonEdit b)
            {
                _style = b._style; Buttons.Clear(); foreach (var x in b.Buttons) Buttons.Add(x);
                ButtonClick += (s, e) => b.ButtonClick?.Invoke(s, e); ButtonPressed += (s, e) => b.ButtonPressed?.Invoke(s, e);
            }
        }
    }
}

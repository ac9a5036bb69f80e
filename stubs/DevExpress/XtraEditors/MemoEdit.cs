// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A multi-line text editor over a WinForms text box.</summary>
    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Size = new Size(100, 96); }
        protected override Control CreateInnerControl() => new TextBox { Multiline = true, AutoSize = false, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true, WordWrap = true, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
        public string[] Lines { get => ((TextBox)InnerControl).Lines; set => ((TextBox)InnerControl).Lines = value; }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            var tb = (TextBox)InnerControl;
            tb.ScrollBars = Properties.ScrollBars; tb.WordWrap = Properties.WordWrap; tb.AcceptsReturn = Properties.AcceptsReturn; tb.AcceptsTab = Properties.AcceptsTab;
        }
    }
}

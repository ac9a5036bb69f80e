// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraSplashScreen
{
    /// <summary>The default wait form: a caption and a description label.</summary>
    public class DemoWaitForm : WaitForm
    {
        private readonly Label _caption = new Label { Dock = DockStyle.Top, Height = 24, Font = new Font(Control.DefaultFont, FontStyle.Bold), Text = "Please Wait" };
        private readonly Label _description = new Label { Dock = DockStyle.Fill, Text = "Loading ..." };
        public DemoWaitForm() { Size = new Size(246, 73); Padding = new Padding(8); Controls.Add(_description); Controls.Add(_caption); }
        public override void SetCaption(string caption) { _caption.Text = caption; }
        public override void SetDescription(string description) { _description.Text = description; }
        public string Caption => _caption.Text;
        public string Description => _description.Text;
    }
}

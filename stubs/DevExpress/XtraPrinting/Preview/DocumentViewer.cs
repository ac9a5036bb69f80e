// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Preview
{
    /// <summary>Shows a report's created document: its text rows in a read-only text box.</summary>
    public class DocumentViewer : UserControl
    {
        private readonly TextBox _text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9f) };
        private object _source;
        public DocumentViewer() { Controls.Add(_text); }
        public bool IsMetric { get; set; }
        public object DocumentSource { get => _source; set { _source = value; ShowDocument(); } }
        public void ShowDocument()
        {
            if (!(_source is DevExpress.XtraReports.UI.XtraReport report)) { _text.Text = ""; return; }
            if (report.Pages.Count == 0) report.CreateDocument();
            _text.Text = string.Join(Environment.NewLine, report.Pages.SelectMany(p => p.Rows).Select(r => string.Join("\t", r)));
        }
    }
}

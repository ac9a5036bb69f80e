// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    /// <summary>The document of a report: its pages once created.</summary>
    public class PrintingSystem : Component
    {
        public bool ContinuousPageNumbering { get; set; }
        public object ProgressReflector { get; set; }
        public PageList Pages { get; } = new PageList();
        public ExportOptions ExportOptions { get; } = new ExportOptions();
        public int PageCount => Pages.Count;
        public void ClearContent() => Pages.Clear();
    }
}

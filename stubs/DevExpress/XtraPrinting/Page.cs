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
    /// <summary>One page of a created report document: its lines of text, one row of cells each.</summary>
    public class Page
    {
        public List<string[]> Rows { get; } = new List<string[]>();
        public int Index { get; set; }
    }
}

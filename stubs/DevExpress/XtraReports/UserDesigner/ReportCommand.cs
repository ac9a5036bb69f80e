// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UserDesigner
{
    /// <summary>The commands of the report designer.</summary>
    public enum ReportCommand { None, NewReport, NewReportWizard, OpenFile, SaveFile, SaveFileAs, SaveAll, CloseReport, Closing, Exit, ShowPreviewTab, ShowDesignerTab, Undo, Redo, Cut, Copy, Paste, Delete }
}

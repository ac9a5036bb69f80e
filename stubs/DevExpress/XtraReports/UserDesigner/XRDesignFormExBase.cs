// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UserDesigner
{
    /// <summary>The report designer window: a design panel filling the form. Closing the window runs the CloseReport command through the panel's handlers.</summary>
    public class XRDesignFormExBase : DevExpress.XtraEditors.XtraForm
    {
        public XRDesignFormExBase()
        {
            Text = "Report Designer";
            Size = new Size(900, 650);
            StartPosition = FormStartPosition.CenterParent;
            DesignPanel = new XRDesignPanel { Dock = DockStyle.Fill, Name = "xrDesignPanel" };
            Controls.Add(DesignPanel);
        }
        public XRDesignPanel DesignPanel { get; }
        public void OpenReport(XtraReport report) { DesignPanel.OpenReport(report); Text = "Report Designer - " + (report?.DisplayName ?? report?.Name ?? ""); }
        public void OpenReport(XtraReport report, DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel) => OpenReport(report);
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!DesignPanel.ClosingFromCommand && DesignPanel.Report != null) DesignPanel.RunCloseFromForm();
            base.OnFormClosing(e);
        }
    }
}

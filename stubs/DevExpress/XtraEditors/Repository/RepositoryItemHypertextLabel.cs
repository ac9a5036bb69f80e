// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Shows a cell's text as a label that may hold simple HTML-like markup; the markup is shown as plain text.</summary>
    public class RepositoryItemHypertextLabel : RepositoryItem
    {
        public event DevExpress.Utils.HyperlinkClickEventHandler HyperlinkClick;
        internal void RaiseHyperlinkClick(DevExpress.Utils.HyperlinkClickEventArgs e) => HyperlinkClick?.Invoke(OwnerEdit ?? (object)this, e);
    }
}

// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>Designer link records; each one added becomes a link of the owner.</summary>
    public class LinksInfo : System.Collections.ObjectModel.Collection<LinkPersistInfo>
    {
        private readonly BarItemLinkCollection _links;
        public LinksInfo(BarItemLinkCollection links) { _links = links; }
        public void AddRange(LinkPersistInfo[] infos) { foreach (var i in infos) Add(i); }
        protected override void InsertItem(int index, LinkPersistInfo item) { base.InsertItem(index, item); if (item.Item != null) { var l = _links.Add(item.Item, item.BeginGroup); l.PaintStyle = item.PaintStyle; } }
    }
}

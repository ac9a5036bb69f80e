// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UI
{
    public class DetailBand : Band
    {
        public override BandKind BandKind => BandKind.Detail;
        public DevExpress.XtraReports.UI.XRColumnSortOrder SortOrder { get; set; }
        public GroupFieldCollection SortFields { get; } = new GroupFieldCollection();
    }
}

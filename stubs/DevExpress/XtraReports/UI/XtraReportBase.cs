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
    public abstract class XtraReportBase : Band
    {
        public BandCollection Bands => _bands ?? (_bands = new BandCollection(this));
        private BandCollection _bands;
        public object DataSource { get; set; }
        public string DataMember { get; set; } = "";
        public string FilterString { get; set; } = "";
        public CalculatedFieldCollection CalculatedFields { get; } = new CalculatedFieldCollection();
    }
}

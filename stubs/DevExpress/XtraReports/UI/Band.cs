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
    /// <summary>A horizontal section of a report (header, detail, footer …) holding controls.</summary>
    public abstract class Band : XRControl
    {
        public abstract BandKind BandKind { get; }
        public override int Height { get => (int)HeightF; set => HeightF = value; }
        public BandCollection SubBands => _subBands ?? (_subBands = new BandCollection(this));
        private BandCollection _subBands;
    }
}

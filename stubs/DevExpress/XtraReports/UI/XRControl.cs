// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    /// <summary>A control of a report: its text, its place in the band and the expressions that fill it when it prints.</summary>
    public class XRControl : Component
    {
        private string _name;
        public XRControl() { Controls = new XRControlCollection(this); }
        public string Name { get => _name ?? Site?.Name; set => _name = value; }
        public virtual string Text { get; set; } = "";
        public object Tag { get; set; }
        public XRControlCollection Controls { get; }
        public XRControl Parent { get; internal set; }
        public Band Band => this as Band ?? Parent?.Band;
        public XtraReport RootReport { get { XRControl c = this; while (c.Parent != null) c = c.Parent; return c as XtraReport; } }
        /// <summary>
        /// In this stub Report is the same as RootReport, so it gives the top XtraReport. In
        /// DevExpress, Report gives the nearest enclosing report, which for a control inside a
        /// DetailReportBand is that band.
        /// </summary>
        public XtraReport Report => RootReport;
        public bool Visible { get; set; } = true;
        public PointF LocationF { get; set; }
        public DevExpress.Utils.PointFloat LocationFloat { get => new DevExpress.Utils.PointFloat(LocationF.X, LocationF.Y); set => LocationF = value; }
        public SizeF SizeF { get; set; } = new SizeF(100, 23);
        public RectangleF BoundsF { get => new RectangleF(LocationF, SizeF); set { LocationF = value.Location; SizeF = value.Size; } }
        public float WidthF { get => SizeF.Width; set => SizeF = new SizeF(value, SizeF.Height); }
        public float HeightF { get => SizeF.Height; set => SizeF = new SizeF(SizeF.Width, value); }
        public int Width { get => (int)SizeF.Width; set => WidthF = value; }
        public virtual int Height { get => (int)SizeF.Height; set => HeightF = value; }
        public Point Location { get => Point.Round(LocationF); set => LocationF = value; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;
        public string TextFormatString { get; set; }
        public bool CanGrow { get; set; } = true;
        public bool CanShrink { get; set; }
        public bool WordWrap { get; set; } = true;
        public bool KeepTogether { get; set; }
        public VerticalAnchorStyles AnchorVertical { get; set; }
        public HorizontalAnchorStyles AnchorHorizontal { get; set; }
        public float Dpi { get; set; } = 100f;
        public XRControlStylePriority StylePriority { get; } = new XRControlStylePriority();
        public ExpressionBindingCollection ExpressionBindings { get; } = new ExpressionBindingCollection();
        public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
        public event BeforePrintEventHandler BeforePrint;
        public event EventHandler AfterPrint;
        public event PrintOnPageEventHandler PrintOnPage;
        /// <summary>Raised when the printed control is double-clicked in a document preview.</summary>
        public event EventHandler PreviewDoubleClick;

        /// <summary>This control and all controls inside it.</summary>
        public IEnumerable<T> AllControls<T>() where T : XRControl
        {
            foreach (var c in Controls)
            {
                if (c is T t) yield return t;
                foreach (var d in c.AllControls<T>()) yield return d;
            }
        }
        /// <summary>The first control of the name inside this one; a report looks through its bands and their controls.</summary>
        public XRControl FindControl(string name, bool ignoreCase) => (this is XtraReportBase report ? report.Bands.SelectMany(b => new XRControl[] { b }.Concat(b.AllControls<XRControl>())) : AllControls<XRControl>())
            .FirstOrDefault(c => string.Equals(c.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));

        /// <summary>Raises BeforePrint; false when a handler cancels printing the control.</summary>
        internal bool RaiseBeforePrint() { var e = new CancelEventArgs(); BeforePrint?.Invoke(this, e); return !e.Cancel; }
        internal void RaiseAfterPrint() => AfterPrint?.Invoke(this, EventArgs.Empty);
        internal void RaisePrintOnPage(int page, int count) => PrintOnPage?.Invoke(this, new PrintOnPageEventArgs(page, count));
        /// <summary>
        /// Handlers get EventArgs.Empty in this stub. DevExpress raises PreviewDoubleClick with
        /// PreviewMouseEventArgs, which carry the clicked brick and the preview control.
        /// </summary>
        internal void RaisePreviewDoubleClick() => PreviewDoubleClick?.Invoke(this, EventArgs.Empty);
    }
}

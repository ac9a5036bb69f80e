// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Xml.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// A report: bands of controls over a data source, with parameters. The renderer is not rebuilt:
    /// CreateDocument fills the expressions and bindings of the controls row by row into pages of text
    /// rows, and the exports write that text (CSV, tab separated text, or an HTML table).
    /// The layout is saved and loaded as XML of the bands, controls, bindings and parameters.
    /// </summary>
    public class XtraReport : XtraReportBase, ISupportInitialize
    {
        private object _currentRow;
        public XtraReport() { PrintingSystem = new PrintingSystem(); }
        public override BandKind BandKind => BandKind.None;
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        public string Version { get; set; }
        public string DisplayName { get; set; }
        public string ReportUnit { get; set; }
        public bool Landscape { get; set; }
        public System.Drawing.Printing.PaperKind PaperKind { get; set; }
        public System.Drawing.Printing.Margins Margins { get; set; } = new System.Drawing.Printing.Margins(100, 100, 100, 100);
        public int PageWidth { get; set; } = 850;
        public int PageHeight { get; set; } = 1100;
        public bool RequestParameters { get; set; } = true;
        public PrintingSystem PrintingSystem { get; }
        public ExportOptions ExportOptions => PrintingSystem.ExportOptions;
        public PageList Pages => PrintingSystem.Pages;
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The data row being printed.</summary>
        public object GetCurrentRow() => _currentRow;
        public object GetCurrentColumnValue(string columnName) => FieldValue(_currentRow, columnName);

        // ----- data -----
        private IList Rows()
        {
            object ds = DataSource;
            if (ds is DataSet set) ds = !string.IsNullOrEmpty(DataMember) && set.Tables.Contains(DataMember) ? set.Tables[DataMember] : set.Tables.Count > 0 ? set.Tables[0] : null;
            if (ds is IListSource ls) ds = ls.GetList();
            var rows = ds as IList ?? (ds is IEnumerable en && !(ds is string) ? en.Cast<object>().ToList() : new List<object>());
            IEnumerable<object> result = rows.Cast<object>();
            if (!string.IsNullOrWhiteSpace(FilterString)) { var ev = new ExpressionEvaluator(new RowDescriptor(this), CriteriaOperator.Parse(FilterString), false); result = result.Where(ev.Fit); }
            var group = Bands.OfType<GroupHeaderBand>().OrderBy(g => g.Level).SelectMany(g => g.GroupFields).Concat(Bands.OfType<DetailBand>().SelectMany(d => d.SortFields)).Where(f => f.SortOrder != XRColumnSortOrder.None).ToList();
            IOrderedEnumerable<object> sorted = null;
            foreach (var f in group)
            {
                Func<object, object> key = r => FieldValue(r, f.FieldName);
                sorted = sorted == null ? (f.SortOrder == XRColumnSortOrder.Descending ? result.OrderByDescending(key, Comparer<object>.Default) : result.OrderBy(key, Comparer<object>.Default))
                                        : (f.SortOrder == XRColumnSortOrder.Descending ? sorted.ThenByDescending(key, Comparer<object>.Default) : sorted.ThenBy(key, Comparer<object>.Default));
            }
            return (sorted ?? result).ToList();
        }

        internal object FieldValue(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) return null;
            string field = member.Contains('.') && !(row is DataRowView v0 && v0.Row.Table.Columns.Contains(member)) ? member.Substring(member.LastIndexOf('.') + 1) : member;
            var calc = CalculatedFields[field];
            if (calc != null && !string.IsNullOrEmpty(calc.Expression)) return new ExpressionEvaluator(new RowDescriptor(this), CriteriaOperator.Parse(calc.Expression), false).Evaluate(row);
            object v;
            if (row is DataRowView drv) v = drv.Row.Table.Columns.Contains(field) ? drv[field] : null;
            else if (row is DataRow dr) v = dr.Table.Columns.Contains(field) ? dr[field] : null;
            else v = TypeDescriptor.GetProperties(row).Find(field, true)?.GetValue(row);
            return v == DBNull.Value ? null : v;
        }

        /// <summary>Fields of the current row, calculated fields and ?Parameters for the expressions.</summary>
        private sealed class RowDescriptor : EvaluatorContextDescriptor
        {
            private readonly XtraReport _report;
            public RowDescriptor(XtraReport report) { _report = report; }
            public override object GetPropertyValue(object source, EvaluatorProperty propertyPath)
            {
                string p = propertyPath.PropertyPath;
                if (p.StartsWith("?")) return _report.Parameters[p.Substring(1)]?.Value;
                if (p.StartsWith("Parameters.")) return _report.Parameters[p.Substring(11)]?.Value;
                return _report.FieldValue(source, p);
            }
            public override EvaluatorContext GetNestedContext(object source, string propertyPath) => null;
            public override IEnumerable GetCollectionContexts(object source, string collectionName) => null;
        }

        // ----- document -----
        /// <summary>The text a control prints for a row: its Text expression, else its Text binding, else its own text.</summary>
        private string PrintedText(XRControl c, object row)
        {
            _currentRow = row;
            if (!c.RaiseBeforePrint() || !c.Visible) return null;
            string text = c.Text;
            var exp = c.ExpressionBindings["Text"];
            if (exp != null && !string.IsNullOrEmpty(exp.Expression))
            {
                object v = new ExpressionEvaluator(new RowDescriptor(this), CriteriaOperator.Parse(exp.Expression), false).Evaluate(row);
                text = Format(v, c.TextFormatString);
            }
            else if (c.DataBindings["Text"] is XRBinding b) text = Format(FieldValue(row, b.DataMember), b.FormatString ?? c.TextFormatString);
            if (c is XRLabel label && label.Summary != null && label.Summary.Running != SummaryRunning.None) text = SummaryText(label, row, exp?.Expression);
            c.RaiseAfterPrint();
            return text;
        }

        private IList _printedRows;
        /// <summary>A label's summary over the report's rows (Running Report or Page), or over the rows of the current row's group (Group).</summary>
        private string SummaryText(XRLabel label, object row, string expression)
        {
            // The stub builds a single page, so a Page summary here covers every printed row, just
            // as a Report summary does. In DevExpress a Page summary resets on each page.
            IEnumerable<object> scope = (_printedRows ?? new List<object>()).Cast<object>();
            if (label.Summary.Running == SummaryRunning.Group && row != null)
            {
                var fields = Bands.OfType<GroupHeaderBand>().SelectMany(g => g.GroupFields).Select(f => f.FieldName).ToList();
                var keys = fields.Select(f => FieldValue(row, f)).ToList();
                scope = scope.Where(r => fields.Select(f => FieldValue(r, f)).SequenceEqual(keys));
            }
            Func<object, object> valueOf = r => !string.IsNullOrEmpty(expression)
                ? new ExpressionEvaluator(new RowDescriptor(this), CriteriaOperator.Parse(expression), false).Evaluate(r)
                : label.DataBindings["Text"] is XRBinding bb ? FieldValue(r, bb.DataMember) : null;
            var values = scope.Select(valueOf).Where(v => v != null).ToList();
            var numbers = values.Select(v => { try { return (double?)Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture); } catch (Exception) { return null; } }).Where(d => d.HasValue).Select(d => d.Value).ToList();
            object result;
            switch (label.Summary.Func)
            {
                case SummaryFunc.Count: result = values.Count; break;
                case SummaryFunc.Avg: result = numbers.Count > 0 ? numbers.Average() : (object)null; break;
                case SummaryFunc.Min: result = numbers.Count > 0 ? numbers.Min() : (object)null; break;
                case SummaryFunc.Max: result = numbers.Count > 0 ? numbers.Max() : (object)null; break;
                default: result = numbers.Sum(); break;
            }
            string format = label.DataBindings["Text"]?.FormatString ?? label.TextFormatString;
            var e = new TextFormatEventArgs(format, result);
            label.RaiseSummaryCalculated(e);
            return e.Text;
        }

        private static string Format(object v, string format)
        {
            if (v == null) return "";
            if (string.IsNullOrEmpty(format)) return Convert.ToString(v, System.Globalization.CultureInfo.CurrentCulture);
            try { return string.Format(format, v); } catch (FormatException) { return Convert.ToString(v); }
        }

        /// <summary>The printable leaf controls of a band, left to right (table cells in place of their table).</summary>
        private static List<XRControl> Cells(Band band) => Leaves(band.Controls).OrderBy(c => c.Parent is XRTableRow r ? r.LocationF.Y + (r.Parent?.LocationF.Y ?? 0) : c.LocationF.Y).ThenBy(c => AbsoluteX(c)).ToList();
        private static IEnumerable<XRControl> Leaves(IEnumerable<XRControl> controls) { foreach (var c in controls) { if (c is XRTable || c is XRTableRow) foreach (var l in Leaves(c.Controls)) yield return l; else yield return c; } }
        private static float AbsoluteX(XRControl c) { float x = 0; for (var p = c; p != null && !(p is Band); p = p.Parent) x += p.LocationF.X; return x; }

        /// <summary>Prints the report into pages: report header, page header, a row of the detail band per data row, report and page footers.</summary>
        /// <summary>Prints the report into pages; the stand-in always builds the whole document at once.</summary>
        public void CreateDocument(bool buildPagesInBackground) => CreateDocument();

        /// <summary>
        /// Builds one page of text rows, one row per printed band, instead of the laid-out bricks
        /// and paging of DevExpress. The page header and page footer each print once, at the start
        /// and the end, rather than on every page.
        /// </summary>
        public void CreateDocument()
        {
            Pages.Clear();
            var page = new Page { Index = 0 };
            void Emit(Band band, object row) { if (band == null || !band.Visible || !band.RaiseBeforePrint()) return; var cells = Cells(band).Select(c => PrintedText(c, row)).Where(t => t != null).ToArray(); if (cells.Length > 0) page.Rows.Add(cells); band.RaiseAfterPrint(); }
            var rows = Rows();
            _printedRows = rows;
            Emit(Bands[BandKind.ReportHeader], rows.Count > 0 ? rows[0] : null);
            Emit(Bands[BandKind.PageHeader], rows.Count > 0 ? rows[0] : null);
            var detail = Bands[BandKind.Detail];
            var groups = Bands.OfType<GroupHeaderBand>().OrderBy(g => g.Level).ToList();
            object[] lastKeys = null;
            foreach (var row in rows)
            {
                var keys = groups.SelectMany(g => g.GroupFields).Select(f => FieldValue(row, f.FieldName)).ToArray();
                // Every group header level reprints when any group key changes, and group footer
                // bands are never printed. DevExpress reprints only the headers from the changed
                // level inward, and it prints group footers.
                if (groups.Count > 0 && (lastKeys == null || !keys.SequenceEqual(lastKeys))) foreach (var g in groups) Emit(g, row);
                lastKeys = keys;
                Emit(detail, row);
            }
            Emit(Bands[BandKind.ReportFooter], rows.Count > 0 ? rows[rows.Count - 1] : null);
            Emit(Bands[BandKind.PageFooter], rows.Count > 0 ? rows[rows.Count - 1] : null);
            Pages.Add(page);
            // PrintOnPage is raised once per band, with page 0 of 1, after the whole document is
            // built. DevExpress raises it for each control on each page where that control prints.
            foreach (var b in Bands) b.RaisePrintOnPage(0, 1);
            _currentRow = null;
        }

        private IEnumerable<string[]> DocumentRows() { if (Pages.Count == 0) CreateDocument(); return Pages.SelectMany(p => p.Rows); }
        private static string Csv(string s) => s == null ? "" : s.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
        private void WriteText(System.IO.Stream stream, string separator, bool csv)
        {
            var w = new System.IO.StreamWriter(stream, ExportOptions.Text.Encoding);
            foreach (var r in DocumentRows()) w.WriteLine(string.Join(separator, csv ? r.Select(Csv) : r));
            w.Flush();
        }
        private void ToFile(string path, Action<System.IO.Stream> write) { using (var s = System.IO.File.Create(path)) write(s); }

        public void ExportToCsv(System.IO.Stream stream) => WriteText(stream, ExportOptions.Csv.Separator, true);
        public void ExportToCsv(string path) => ToFile(path, ExportToCsv);
        public void ExportToCsv(string path, CsvExportOptions options) => ToFile(path, s => WriteText(s, options?.Separator ?? ",", true));
        public void ExportToText(System.IO.Stream stream) => WriteText(stream, ExportOptions.Text.Separator, false);
        public void ExportToText(string path) => ToFile(path, ExportToText);
        public void ExportToText(string path, TextExportOptions options) => ToFile(path, s => WriteText(s, options?.Separator ?? "\t", false));
        public void ExportToHtml(System.IO.Stream stream)
        {
            var w = new System.IO.StreamWriter(stream);
            w.WriteLine("<html><head><title>" + System.Net.WebUtility.HtmlEncode(DisplayName ?? Name ?? "") + "</title></head><body><table>");
            foreach (var r in DocumentRows()) w.WriteLine("<tr>" + string.Concat(r.Select(c => "<td>" + System.Net.WebUtility.HtmlEncode(c) + "</td>")) + "</tr>");
            w.WriteLine("</table></body></html>");
            w.Flush();
        }
        public void ExportToHtml(string path) => ToFile(path, ExportToHtml);
        /// <summary>
        /// The HtmlExportOptions are ignored. DevExpress writes a laid-out HTML page, not this
        /// plain table of texts.
        /// </summary>
        public void ExportToHtml(string path, HtmlExportOptions options) => ExportToHtml(path);
        /// <summary>
        /// Writes the same plain HTML as ExportToHtml, not an MHT archive.
        /// </summary>
        public void ExportToMht(string path) => ExportToHtml(path);
        public void ExportToMht(string path, MhtExportOptions options) => ExportToHtml(path);
        /// <summary>
        /// The Xls and Xlsx exports write CSV text, not Excel workbooks, whatever the file
        /// extension.
        /// </summary>
        public void ExportToXlsx(string path) => ExportToCsv(path);
        public void ExportToXlsx(string path, XlsxExportOptions options) => ExportToCsv(path);
        public void ExportToXlsx(System.IO.Stream stream) => ExportToCsv(stream);
        public void ExportToXls(string path) => ExportToCsv(path);
        public void ExportToXls(string path, XlsExportOptions options) => ExportToCsv(path);
        /// <summary>
        /// The Pdf, Rtf, Docx and Image exports write the plain text rows joined by the text
        /// separator, not documents or images in those formats.
        /// </summary>
        public void ExportToPdf(string path) => ExportToText(path);
        public void ExportToPdf(string path, PdfExportOptions options) => ExportToText(path);
        public void ExportToPdf(System.IO.Stream stream) => ExportToText(stream);
        public void ExportToRtf(string path) => ExportToText(path);
        public void ExportToRtf(string path, RtfExportOptions options) => ExportToText(path);
        public void ExportToDocx(string path) => ExportToText(path);
        public void ExportToDocx(string path, DocxExportOptions options) => ExportToText(path);
        public void ExportToImage(string path) => ExportToText(path);
        public void ExportToImage(string path, ImageExportOptions options) => ExportToText(path);
        /// <summary>
        /// Neither preview opens a window in this stub; each one only builds the document.
        /// </summary>
        public void ShowPreviewDialog() => CreateDocument();
        public void ShowPreview() => CreateDocument();
        /// <summary>
        /// Builds the document and sends nothing to a printer, unlike DevExpress, which prints on
        /// the default printer.
        /// </summary>
        public void Print() => CreateDocument();
        /// <summary>Prints on the named printer (the default one when empty); the stand-in prints into the pages of text.</summary>
        public void Print(string printerName) => CreateDocument();
        /// <summary>
        /// No dialog is shown; the stub builds the document and always returns false.
        /// </summary>
        public bool? PrintDialog() { CreateDocument(); return false; }

        // ----- layout -----
        public void SaveLayoutToXml(string path) { using (var s = System.IO.File.Create(path)) SaveLayoutToXml(s); }
        public void SaveLayoutToXml(System.IO.Stream stream) => LayoutElement().Save(stream);
        /// <summary>
        /// Writes the same XML as SaveLayoutToXml. In DevExpress, SaveLayout writes the older
        /// CodeDOM layout format.
        /// </summary>
        public void SaveLayout(string path) => SaveLayoutToXml(path);
        public void SaveLayout(System.IO.Stream stream) => SaveLayoutToXml(stream);
        public void LoadLayout(string path) { using (var s = System.IO.File.OpenRead(path)) LoadLayout(s); }
        public void LoadLayoutFromXml(string path) => LoadLayout(path);
        public void LoadLayoutFromXml(System.IO.Stream stream) => LoadLayout(stream);
        /// <summary>
        /// loadState is ignored here.
        /// </summary>
        public static XtraReport FromFile(string path, bool loadState) { var r = new XtraReport(); r.LoadLayout(path); return r; }

        /// <summary>
        /// Saves only the name, version, data member, filter, display name, parameters and
        /// calculated fields, plus each control's type, name, text, bounds, format string,
        /// visibility, group fields and bindings. Page settings, fonts, colors and data sources are
        /// not kept, unlike in a DevExpress layout.
        /// </summary>
        private XElement LayoutElement() => new XElement("XtraReportsLayoutSerializer",
            new XAttribute("Name", Name ?? ""), new XAttribute("Version", Version ?? ""), new XAttribute("DataMember", DataMember ?? ""), new XAttribute("FilterString", FilterString ?? ""), new XAttribute("DisplayName", DisplayName ?? ""),
            new XElement("Parameters", Parameters.Select(p => new XElement("Parameter", new XAttribute("Name", p.Name ?? ""), new XAttribute("Type", p.ParameterType), new XAttribute("Description", p.Description ?? ""), new XAttribute("Visible", p.Visible), new XAttribute("Value", Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture) ?? "")))),
            new XElement("CalculatedFields", CalculatedFields.Select(f => new XElement("Field", new XAttribute("Name", f.Name ?? ""), new XAttribute("Expression", f.Expression ?? ""), new XAttribute("DataMember", f.DataMember ?? "")))),
            new XElement("Bands", Bands.Select(ControlElement)));

        private static XElement ControlElement(XRControl c)
        {
            var e = new XElement("Item", new XAttribute("ControlType", c.GetType().AssemblyQualifiedName), new XAttribute("Name", c.Name ?? ""), new XAttribute("Text", c.Text ?? ""),
                new XAttribute("Bounds", string.Join(";", new[] { c.LocationF.X, c.LocationF.Y, c.SizeF.Width, c.SizeF.Height }.Select(f => f.ToString(System.Globalization.CultureInfo.InvariantCulture)))),
                new XAttribute("TextFormatString", c.TextFormatString ?? ""), new XAttribute("Visible", c.Visible));
            if (c is GroupHeaderBand g) e.Add(new XElement("GroupFields", g.GroupFields.Select(f => new XElement("GroupField", new XAttribute("FieldName", f.FieldName ?? ""), new XAttribute("SortOrder", f.SortOrder)))));
            e.Add(new XElement("ExpressionBindings", c.ExpressionBindings.Select(b => new XElement("ExpressionBinding", new XAttribute("EventName", b.EventName ?? ""), new XAttribute("PropertyName", b.PropertyName ?? ""), new XAttribute("Expression", b.Expression ?? "")))));
            e.Add(new XElement("DataBindings", c.DataBindings.Select(b => new XElement("Binding", new XAttribute("PropertyName", b.PropertyName ?? ""), new XAttribute("DataMember", b.DataMember ?? ""), new XAttribute("FormatString", b.FormatString ?? "")))));
            e.Add(new XElement("Controls", c.Controls.Select(ControlElement)));
            return e;
        }

        /// <summary>Replaces the bands, parameters and calculated fields with those of the layout (a seekable stream is read from its start); types outside DevExpress and the trusted assemblies are refused.</summary>
        public void LoadLayout(System.IO.Stream stream)
        {
            if (stream.CanSeek) stream.Position = 0;
            var root = XElement.Load(stream);
            if (root.Name != "XtraReportsLayoutSerializer") throw new InvalidOperationException("The stream holds no report layout.");
            Version = (string)root.Attribute("Version");
            DataMember = (string)root.Attribute("DataMember") ?? "";
            FilterString = (string)root.Attribute("FilterString") ?? "";
            DisplayName = (string)root.Attribute("DisplayName");
            foreach (var x in root.Element("Parameters")?.Elements() ?? Enumerable.Empty<XElement>())
            {
                string name = (string)x.Attribute("Name");
                var p = Parameters[name];
                if (p == null) { p = new Parameter { Name = name }; Parameters.Add(p); }
                p.ParameterType = (ParameterType)Enum.Parse(typeof(ParameterType), (string)x.Attribute("Type"));
                p.Description = (string)x.Attribute("Description");
                p.Visible = (bool)x.Attribute("Visible");
                string value = (string)x.Attribute("Value");
                p.Value = p.ParameterType == ParameterType.String ? value : string.IsNullOrEmpty(value) ? null : Convert.ChangeType(value, p.Type, System.Globalization.CultureInfo.InvariantCulture);
            }
            CalculatedFields.Clear();
            foreach (var x in root.Element("CalculatedFields")?.Elements() ?? Enumerable.Empty<XElement>())
                CalculatedFields.Add(new CalculatedField { Name = (string)x.Attribute("Name"), Expression = (string)x.Attribute("Expression"), DataMember = (string)x.Attribute("DataMember") });
            Bands.Clear();
            foreach (var x in root.Element("Bands")?.Elements() ?? Enumerable.Empty<XElement>()) if (ReadControl(x) is Band b) Bands.Add(b);
        }

        private static XRControl ReadControl(XElement x)
        {
            var type = Type.GetType((string)x.Attribute("ControlType"), false);
            if (type == null || !typeof(XRControl).IsAssignableFrom(type)) throw new InvalidOperationException("Unknown report control type " + (string)x.Attribute("ControlType"));
            if (!DevExpress.Utils.DeserializationSettings.IsTrusted(type.Assembly)) throw new System.Security.SecurityException("The type " + type.FullName + " is not trusted.");
            var c = (XRControl)Activator.CreateInstance(type);
            c.Name = (string)x.Attribute("Name");
            c.Text = (string)x.Attribute("Text");
            c.TextFormatString = (string)x.Attribute("TextFormatString");
            c.Visible = (bool?)x.Attribute("Visible") ?? true;
            var b = ((string)x.Attribute("Bounds") ?? "0;0;0;0").Split(';').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            c.BoundsF = new RectangleF(b[0], b[1], b[2], b[3]);
            if (c is GroupHeaderBand g) foreach (var f in x.Element("GroupFields")?.Elements() ?? Enumerable.Empty<XElement>()) g.GroupFields.Add(new GroupField((string)f.Attribute("FieldName"), (XRColumnSortOrder)Enum.Parse(typeof(XRColumnSortOrder), (string)f.Attribute("SortOrder"))));
            foreach (var e in x.Element("ExpressionBindings")?.Elements() ?? Enumerable.Empty<XElement>()) c.ExpressionBindings.Add(new ExpressionBinding((string)e.Attribute("EventName"), (string)e.Attribute("PropertyName"), (string)e.Attribute("Expression")));
            foreach (var e in x.Element("DataBindings")?.Elements() ?? Enumerable.Empty<XElement>()) c.DataBindings.Add((string)e.Attribute("PropertyName"), null, (string)e.Attribute("DataMember"), NullIfEmpty((string)e.Attribute("FormatString")));
            foreach (var e in x.Element("Controls")?.Elements() ?? Enumerable.Empty<XElement>()) c.Controls.Add(ReadControl(e));
            return c;
        }
        private static string NullIfEmpty(string s) => string.IsNullOrEmpty(s) ? null : s;
    }
}

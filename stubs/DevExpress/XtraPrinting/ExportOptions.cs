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
    /// <summary>The settings of every export format of a report.</summary>
    public class ExportOptions
    {
        public PdfExportOptions Pdf { get; } = new PdfExportOptions();
        public HtmlExportOptions Html { get; } = new HtmlExportOptions();
        public MhtExportOptions Mht { get; } = new MhtExportOptions();
        public TextExportOptions Text { get; } = new TextExportOptions();
        public CsvExportOptions Csv { get; } = new CsvExportOptions();
        public XlsExportOptions Xls { get; } = new XlsExportOptions();
        public XlsxExportOptions Xlsx { get; } = new XlsxExportOptions();
        public RtfExportOptions Rtf { get; } = new RtfExportOptions();
        public DocxExportOptions Docx { get; } = new DocxExportOptions();
        public ImageExportOptions Image { get; } = new ImageExportOptions();
        public void Assign(ExportOptions source)
        {
            if (source == null) return;
            Pdf.Assign(source.Pdf); Html.Assign(source.Html); Mht.Assign(source.Mht); Text.Assign(source.Text); Csv.Assign(source.Csv);
            Xls.Assign(source.Xls); Xlsx.Assign(source.Xlsx); Rtf.Assign(source.Rtf); Docx.Assign(source.Docx); Image.Assign(source.Image);
        }
    }
}

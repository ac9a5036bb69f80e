// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Localization
{
    public enum PreviewStringId { ExportOption_PdfCaption, ExportOption_HtmlCaption, ExportOption_MhtCaption, ExportOption_RtfCaption, ExportOption_DocxCaption, ExportOption_XlsCaption, ExportOption_XlsxCaption, ExportOption_TextCaption, ExportOption_CsvCaption, ExportOption_ImageCaption, Button_Ok, Button_Cancel }
}

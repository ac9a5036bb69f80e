/*
 * Six controllers each add a ShowOptionsDialog overload that edits one DevExpress export options
 * object (PDF, HTML, MHT, text, CSV or XLS) in the library's line-based options form. Every
 * overload follows the same path. It clones the options and lets the base controller collect line
 * controllers for the clone. It then appends a separator, builds the lines into a LinesForm titled
 * with the localized caption and shows that form modally. The clone is copied back into the
 * caller's options only when the user confirms with OK, so cancelling leaves the passed options as
 * they were.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DevExpress.XtraPrinting.Native.ExportOptionsControllers;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraPrinting.Native.Lines;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Localization;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Handles PDF options and is the only controller whose dialog is centered on its parent
    /// window.
    /// </summary>
    internal class PdfExportOptionsControllerEx : PdfExportOptionsController
    {
        public DialogResult ShowOptionsDialog(PdfExportOptions options)
        {
            PrintingSystem printingSystem =  new PrintingSystem();
            // The form edits this clone, so the caller's options change only through the Assign
            // after OK.
            ExportOptionsBase exportOptionsBase = ExportOptionsHelper.CloneOptions(options);
            List<BaseLineController> containers = new List<BaseLineController>();
            // The base controller fills containers with the line controllers for the clone's
            // settings.
            CollectLineControllers(exportOptionsBase, null, containers);
            AddSeparatorToList(containers);
            // GetLines turns the controllers into ILine objects through a LineFactory. Each one is
            // cast to BaseLine because LinesForm takes BaseLine instances, so a line of any other
            // type would throw InvalidCastException here. The title is the localized text for the
            // base CaptionStringId.
            DialogResult dialogResult = DialogRunner.ShowDialog(new LinesForm(Array.ConvertAll(BaseLineController.GetLines(containers.ToArray(), new LineFactory()), (ILine line) => (BaseLine)line), null, PreviewLocalizer.GetString(base.CaptionStringId))
            {
                StartPosition = FormStartPosition.CenterParent
            });
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // Only OK copies the clone back; Cancel or any other result returns without
                // changing options.
                options.Assign(exportOptionsBase);
            }
            return dialogResult;
        }
    }

    /// <summary>
    /// Same clone, edit and assign-on-OK flow as the PDF controller, for HTML options, with the
    /// form left at its default start position.
    /// </summary>
    internal class HtmlExportOptionsControllerEx : HtmlExportOptionsController
    {
        
        public DialogResult ShowOptionsDialog(HtmlExportOptions options)
        {
            ExportOptionsBase exportOptionsBase = ExportOptionsHelper.CloneOptions(options);
            List<BaseLineController> containers = new List<BaseLineController>();
            CollectLineControllers(exportOptionsBase, null, containers);
            AddSeparatorToList(containers);
            DialogResult dialogResult = DialogRunner.ShowDialog(new LinesForm(Array.ConvertAll(BaseLineController.GetLines(containers.ToArray(), new LineFactory()), (ILine line) => (BaseLine)line), null, PreviewLocalizer.GetString(base.CaptionStringId)));

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                options.Assign(exportOptionsBase);
            }
            // The returned DialogResult lets the caller tell a confirmed edit from a cancellation.
            return dialogResult;
        }
    }

    /// <summary>
    /// MHT variant of the same flow.
    /// </summary>
    internal class MhtExportOptionsControllerEx : MhtExportOptionsController
    {
        public DialogResult ShowOptionsDialog(MhtExportOptions options)
        {
            ExportOptionsBase exportOptionsBase = ExportOptionsHelper.CloneOptions(options);
            List<BaseLineController> containers = new List<BaseLineController>();
            CollectLineControllers(exportOptionsBase, null, containers);
            AddSeparatorToList(containers);
            DialogResult dialogResult = DialogRunner.ShowDialog(new LinesForm(Array.ConvertAll(BaseLineController.GetLines(containers.ToArray(), new LineFactory()), (ILine line) => (BaseLine)line), null, PreviewLocalizer.GetString(base.CaptionStringId)));
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                options.Assign(exportOptionsBase);
            }
            return dialogResult;
        }

    }

    /// <summary>
    /// Text variant; the generic ConvertAll type arguments are written out, but the conversion
    /// matches the others.
    /// </summary>
    internal class TextExportOptionsControllerEx : TextExportOptionsController
    {
        public DialogResult ShowOptionsDialog(TextExportOptions options)
        {
            ExportOptionsBase exportOptionsBase = ExportOptionsHelper.CloneOptions(options);
            List<BaseLineController> containers = new List<BaseLineController>();
            CollectLineControllers(exportOptionsBase, null, containers);
            AddSeparatorToList(containers);
            DialogResult dialogResult = DialogRunner.ShowDialog(new LinesForm(Array.ConvertAll<ILine, BaseLine>(BaseLineController.GetLines(containers.ToArray(), new LineFactory()), (ILine line) => (BaseLine)line), null, PreviewLocalizer.GetString(base.CaptionStringId)));
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                options.Assign(exportOptionsBase);
            }
            return dialogResult;
        }


    }

    /// <summary>
    /// CSV variant; the form's result is passed through unchanged, so callers can check for OK
    /// themselves.
    /// </summary>
    internal class CsvExportOptionsControllerEx : CsvExportOptionsController
    {
        public DialogResult ShowOptionsDialog(CsvExportOptions options)
        {
            ExportOptionsBase exportOptionsBase = ExportOptionsHelper.CloneOptions(options);
            List<BaseLineController> containers = new List<BaseLineController>();
            CollectLineControllers(exportOptionsBase, null, containers);
            AddSeparatorToList(containers);
            DialogResult result = DialogRunner.ShowDialog(new LinesForm(Array.ConvertAll(BaseLineController.GetLines(containers.ToArray(), new LineFactory()), (ILine line) => (BaseLine)line), null, PreviewLocalizer.GetString(base.CaptionStringId)));
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                options.Assign(exportOptionsBase);
            }
            return result;
        }
    }

    /// <summary>
    /// XLS variant of the same flow.
    /// </summary>
    internal class XlsExportOptionsControllerEx : XlsExportOptionsController
    {
        public DialogResult ShowOptionsDialog(XlsExportOptions options)
        {
            PrintingSystem printingSystem = new PrintingSystem();
            ExportOptionsBase exportOptionsBase = ExportOptionsHelper.CloneOptions(options);
            List<BaseLineController> containers = new List<BaseLineController>();
            CollectLineControllers(exportOptionsBase, null, containers);
            AddSeparatorToList(containers);
            DialogResult dialogResult = DialogRunner.ShowDialog(new LinesForm(Array.ConvertAll(BaseLineController.GetLines(containers.ToArray(), new LineFactory()), (ILine line) => (BaseLine)line), null, PreviewLocalizer.GetString(base.CaptionStringId)));
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                options.Assign(exportOptionsBase);
            }
            return dialogResult;
        }
    }
}

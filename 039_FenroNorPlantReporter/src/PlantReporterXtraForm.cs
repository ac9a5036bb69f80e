/*
 * Provides options dialogs for RTF, image, XLSX and DOCX export, each as a subclass of the
 * matching DevExpress export options controller. Every ShowOptionsDialog follows the same path:
 * clone the caller's options, collect line controllers from the clone, append a separator, build
 * the lines, show them in a LinesForm, and copy the clone back only when the user confirms.
 * Cancelling leaves the caller's options untouched. Only the image dialog sets an explicit start
 * position. The classes share no state.
 */
using System;
using System.Windows.Forms;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraSplashScreen;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.PlantToolLogger;
using DevExpress.XtraPrinting;
using DevExpress.LookAndFeel;
using System.Linq;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Lets the RTF export options be edited in a modal dialog and returns the DialogResult the
    /// user chose.
    /// </summary>
    internal class RtfExportOptionsControllerEx : DevExpress.XtraPrinting.Native.ExportOptionsControllers.RtfExportOptionsController
    {
        public DialogResult ShowOptionsDialog(RtfExportOptions options)
        {
            PrintingSystem printingSystem1 = new PrintingSystem();
            // Edits go to the clone, so the caller's options keep their values until OK.
            ExportOptionsBase optionsCopy = DevExpress.XtraPrinting.Native.ExportOptionsHelper.CloneOptions((ExportOptionsBase)options);
            List<DevExpress.XtraPrinting.Native.Lines.BaseLineController> lineControllers = new List<DevExpress.XtraPrinting.Native.Lines.BaseLineController>();
            // The inherited collector walks the clone's properties and adds one line controller
            // per editable setting. Null is passed as the second argument.
            CollectLineControllers(optionsCopy, null, lineControllers);
            AddSeparatorToList(lineControllers);
            // The factory turns each controller into a line that the dialog can render.
            DevExpress.XtraPrinting.Native.Lines.ILine[] lines1 = DevExpress.XtraPrinting.Native.Lines.BaseLineController.GetLines(lineControllers.ToArray(), new DevExpress.XtraPrinting.Native.Lines.LineFactory());
            // The cast throws InvalidCastException if any line is not a BaseLine, because
            // LinesForm takes BaseLine items.
            DevExpress.XtraPrinting.Native.Lines.BaseLine[] lines2 = Array.ConvertAll<DevExpress.XtraPrinting.Native.Lines.ILine, DevExpress.XtraPrinting.Native.Lines.BaseLine>(lines1, (DevExpress.XtraPrinting.Native.Lines.ILine line) =>
            {
                return (DevExpress.XtraPrinting.Native.Lines.BaseLine)line;
            });
            // The dialog caption comes from the preview localizer through the base controller's
            // CaptionStringId, so it follows the DevExpress UI language.
            DialogResult dlgResult1 = DevExpress.XtraPrinting.Native.DialogRunner.ShowDialog(new DevExpress.XtraPrinting.Native.Lines.LinesForm(lines2, null, DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(this.CaptionStringId)));
            // Assign copies the edited values back onto the caller's object, so the caller's
            // reference stays the same.
            if (dlgResult1 == DialogResult.OK)
                options.Assign(optionsCopy);
            return dlgResult1;
        }
    }

    /// <summary>
    /// This is the image export version of the same clone, edit and assign flow.
    /// </summary>
    internal class ImageExportOptionsControllerEx : DevExpress.XtraPrinting.Native.ExportOptionsControllers.ImageExportOptionsController
    {
        public DialogResult ShowOptionsDialog(ImageExportOptions options)
        {
            PrintingSystem printingSystem1 = new PrintingSystem();
            ExportOptionsBase optionsCopy = DevExpress.XtraPrinting.Native.ExportOptionsHelper.CloneOptions((ExportOptionsBase)options);
            List<DevExpress.XtraPrinting.Native.Lines.BaseLineController> lineControllers = new List<DevExpress.XtraPrinting.Native.Lines.BaseLineController>();
            CollectLineControllers(optionsCopy, null, lineControllers);
            AddSeparatorToList(lineControllers);
            DevExpress.XtraPrinting.Native.Lines.ILine[] lines1 = DevExpress.XtraPrinting.Native.Lines.BaseLineController.GetLines(lineControllers.ToArray(), new DevExpress.XtraPrinting.Native.Lines.LineFactory());
            DevExpress.XtraPrinting.Native.Lines.BaseLine[] lines2 = Array.ConvertAll<DevExpress.XtraPrinting.Native.Lines.ILine, DevExpress.XtraPrinting.Native.Lines.BaseLine>(lines1, (DevExpress.XtraPrinting.Native.Lines.ILine line) =>
            {
                return (DevExpress.XtraPrinting.Native.Lines.BaseLine)line;
            });
            // Centring on the parent places the image options dialog over the form that opened it.
            DialogResult dlgResult1 = DevExpress.XtraPrinting.Native.DialogRunner.ShowDialog(
                new DevExpress.XtraPrinting.Native.Lines.LinesForm(lines2, null, DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(this.CaptionStringId)) { StartPosition = FormStartPosition.CenterParent }
                );
            if (dlgResult1 == DialogResult.OK)
                options.Assign(optionsCopy);
            return dlgResult1;
        }
    }

    /// <summary>
    /// This is the XLSX export version. The lambda below is the same cast written as an expression.
    /// </summary>
    internal class XlsxExportOptionsControllerEx : DevExpress.XtraPrinting.Native.ExportOptionsControllers.XlsxExportOptionsController
    {
        public DialogResult ShowOptionsDialog(XlsxExportOptions options)
        {
            PrintingSystem printingSystem1 = new PrintingSystem();
            ExportOptionsBase optionsCopy = DevExpress.XtraPrinting.Native.ExportOptionsHelper.CloneOptions((ExportOptionsBase)options);
            List<DevExpress.XtraPrinting.Native.Lines.BaseLineController> lineControllers = new List<DevExpress.XtraPrinting.Native.Lines.BaseLineController>();
            CollectLineControllers(optionsCopy, null, lineControllers);
            AddSeparatorToList(lineControllers);
            DevExpress.XtraPrinting.Native.Lines.ILine[] lines1 = DevExpress.XtraPrinting.Native.Lines.BaseLineController.GetLines(lineControllers.ToArray(), new DevExpress.XtraPrinting.Native.Lines.LineFactory());
            DevExpress.XtraPrinting.Native.Lines.BaseLine[] lines2 = Array.ConvertAll<DevExpress.XtraPrinting.Native.Lines.ILine, DevExpress.XtraPrinting.Native.Lines.BaseLine>(lines1, (DevExpress.XtraPrinting.Native.Lines.ILine line) => (DevExpress.XtraPrinting.Native.Lines.BaseLine)line);
            DialogResult dlgResult1 = DevExpress.XtraPrinting.Native.DialogRunner.ShowDialog(new DevExpress.XtraPrinting.Native.Lines.LinesForm(lines2, null, DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(this.CaptionStringId)));
            if (dlgResult1 == DialogResult.OK)
                options.Assign(optionsCopy);
            return dlgResult1;
        }
    }

    /// <summary>
    /// This is the DOCX export version.
    /// </summary>
    internal class DocxExportOptionsControllerEx : DevExpress.XtraPrinting.Native.ExportOptionsControllers.DocxExportOptionsController
    {
        public DialogResult ShowOptionsDialog(DocxExportOptions options)
        {
            PrintingSystem printingSystem1 = new PrintingSystem();
            ExportOptionsBase optionsCopy = DevExpress.XtraPrinting.Native.ExportOptionsHelper.CloneOptions((ExportOptionsBase)options);
            List<DevExpress.XtraPrinting.Native.Lines.BaseLineController> lineControllers = new List<DevExpress.XtraPrinting.Native.Lines.BaseLineController>();
            CollectLineControllers(optionsCopy, null, lineControllers);
            AddSeparatorToList(lineControllers);
            DevExpress.XtraPrinting.Native.Lines.ILine[] lines1 = DevExpress.XtraPrinting.Native.Lines.BaseLineController.GetLines(lineControllers.ToArray(), new DevExpress.XtraPrinting.Native.Lines.LineFactory());
            DevExpress.XtraPrinting.Native.Lines.BaseLine[] lines2 = Array.ConvertAll<DevExpress.XtraPrinting.Native.Lines.ILine, DevExpress.XtraPrinting.Native.Lines.BaseLine>(lines1, (DevExpress.XtraPrinting.Native.Lines.ILine line) =>
            {
                return (DevExpress.XtraPrinting.Native.Lines.BaseLine)line;
            });
            // The empty initializer changes nothing, so the form keeps its default start position.
            DialogResult dlgResult1 = DevExpress.XtraPrinting.Native.DialogRunner.ShowDialog(
                new DevExpress.XtraPrinting.Native.Lines.LinesForm(lines2, null, DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(this.CaptionStringId)) { });
            // Any result other than OK, including closing the window, discards the clone.
            if (dlgResult1 == DialogResult.OK)
                options.Assign(optionsCopy);
            return dlgResult1;
        }
    }
}

/*
 * Four subclasses of the DevExpress export-option controllers for RTF, image, XLSX and DOCX, each
 * adding a ShowOptionsDialog. Every method runs the same sequence: construct a PrintingSystem,
 * clone the given options, collect line controllers bound to the clone, append a separator, build
 * a LinesForm from the resulting lines, and show it with a localized caption. Only an OK result
 * copies the clone back into the caller's options. Cancel or closing leaves them as they were.
 * Only the image variant sets the form to center on its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace FenroNor.PlantReporter
{
    internal class RtfExportOptionsControllerEx : DevExpress.XtraPrinting.Native.ExportOptionsControllers.RtfExportOptionsController
    {
        #region Public Methods and Operators

        /// <summary>
        /// Returns the dialog result so the caller can tell whether the options were changed.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowOptionsDialog(DevExpress.XtraPrinting.RtfExportOptions options)
        {
            // The PrintingSystem is constructed, but its reference is dropped at once.
            new DevExpress.XtraPrinting.PrintingSystem();
            // Editors are bound to this clone rather than to options, so edits made before a
            // cancel never reach the caller's object.
            DevExpress.XtraPrinting.ExportOptionsBase cloneOptions =
                DevExpress.XtraPrinting.Native.ExportOptionsHelper.CloneOptions(options);
            List<DevExpress.XtraPrinting.Native.Lines.BaseLineController> list =
                new List<DevExpress.XtraPrinting.Native.Lines.BaseLineController>();
            // CollectLineControllers is inherited from the base controller and fills the list with
            // one controller per editable option of the clone.
            CollectLineControllers(cloneOptions, null, list);
            // The separator is added after all collected controllers, so it is the last entry
            // passed to GetLines.
            DevExpress.XtraPrinting.Native.ExportOptionsControllers.
                ExportOptionsControllerBase.AddSeparatorToList(list);

            // GetLines turns each controller into line objects through the LineFactory.
            // Array.ConvertAll casts them to BaseLine because LinesForm takes that type. The
            // caption comes from the base controller's CaptionStringId, and no owner window is
            // passed.
            System.Windows.Forms.DialogResult result = DevExpress.XtraPrinting.Native.DialogRunner.ShowDialog(
                new DevExpress.XtraPrinting.Native.Lines.LinesForm(Array.ConvertAll(
                    DevExpress.XtraPrinting.Native.Lines.BaseLineController.GetLines(
                        list.ToArray(), new DevExpress.XtraPrinting.Native.Lines.LineFactory()), 
                    line => (DevExpress.XtraPrinting.Native.Lines.BaseLine)line)),
                null, DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(CaptionStringId));


            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Assign copies the edited values from the clone back into the caller's options
                // instance.
                options.Assign(cloneOptions);
            }
            return result;
        }

        #endregion
    }
    /// <summary>
    /// Differs from the RTF variant only in its option type and in centering the dialog on its
    /// parent.
    /// </summary>
    internal class ImageExportOptionsControllerEx : DevExpress.XtraPrinting.Native.ExportOptionsControllers.ImageExportOptionsController
    {
        #region Public Methods and Operators

        public System.Windows.Forms.DialogResult ShowOptionsDialog(DevExpress.XtraPrinting.ImageExportOptions options)
        {
            new DevExpress.XtraPrinting.PrintingSystem();
            DevExpress.XtraPrinting.ExportOptionsBase cloneOptions =
                DevExpress.XtraPrinting.Native.ExportOptionsHelper.CloneOptions(options);
            List<DevExpress.XtraPrinting.Native.Lines.BaseLineController> list =
                new List<DevExpress.XtraPrinting.Native.Lines.BaseLineController>();
            CollectLineControllers(cloneOptions, null, list);
            DevExpress.XtraPrinting.Native.ExportOptionsControllers.
                ExportOptionsControllerBase.AddSeparatorToList(list);

            DevExpress.XtraPrinting.Native.Lines.LinesForm form =
                new DevExpress.XtraPrinting.Native.Lines.LinesForm(Array.ConvertAll(
                    DevExpress.XtraPrinting.Native.Lines.BaseLineController.GetLines(
                        list.ToArray(), new DevExpress.XtraPrinting.Native.Lines.LineFactory()), 
                    line => (DevExpress.XtraPrinting.Native.Lines.BaseLine)line))
                {
                    // Centering is set in the initializer before DialogRunner shows the form,
                    // because the start position has no effect once the form is visible.
                    StartPosition = System.Windows.Forms.FormStartPosition.CenterParent
                };
            System.Windows.Forms.DialogResult result = DevExpress.XtraPrinting.Native.DialogRunner.ShowDialog(
                form, null, DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(CaptionStringId));


            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Options change only on OK, as in the other three controllers.
                options.Assign(cloneOptions);
            }
            return result;
        }

        #endregion
    }
    /// <summary>
    /// Same sequence as the RTF variant, applied to XLSX options; the caption comes from this
    /// controller's own CaptionStringId.
    /// </summary>
    internal class XlsxExportOptionsControllerEx : DevExpress.XtraPrinting.Native.ExportOptionsControllers.XlsxExportOptionsController
    {
        #region Public Methods and Operators

        public System.Windows.Forms.DialogResult ShowOptionsDialog(DevExpress.XtraPrinting.XlsxExportOptions options)
        {
            new DevExpress.XtraPrinting.PrintingSystem();
            DevExpress.XtraPrinting.ExportOptionsBase cloneOptions =
                DevExpress.XtraPrinting.Native.ExportOptionsHelper.CloneOptions(options);
            List<DevExpress.XtraPrinting.Native.Lines.BaseLineController> list =
                new List<DevExpress.XtraPrinting.Native.Lines.BaseLineController>();
            CollectLineControllers(cloneOptions, null, list);
            DevExpress.XtraPrinting.Native.ExportOptionsControllers.
                ExportOptionsControllerBase.AddSeparatorToList(list);

            System.Windows.Forms.DialogResult result = DevExpress.XtraPrinting.Native.DialogRunner.ShowDialog(
                new DevExpress.XtraPrinting.Native.Lines.LinesForm(Array.ConvertAll(
                    DevExpress.XtraPrinting.Native.Lines.BaseLineController.GetLines(
                        list.ToArray(), new DevExpress.XtraPrinting.Native.Lines.LineFactory()), 
                    line => (DevExpress.XtraPrinting.Native.Lines.BaseLine)line)),
                null, DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(CaptionStringId));


            // Any result other than OK, including Cancel or closing the form, returns without
            // touching options.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                options.Assign(cloneOptions);
            }
            return result;
        }

        #endregion
    }
    /// <summary>
    /// Same sequence as the RTF variant, applied to DOCX options.
    /// </summary>
    internal class DocxExportOptionsControllerEx : DevExpress.XtraPrinting.Native.ExportOptionsControllers.DocxExportOptionsController
    {
        #region Public Methods and Operators

        public System.Windows.Forms.DialogResult ShowOptionsDialog(DevExpress.XtraPrinting.DocxExportOptions options)
        {
            new DevExpress.XtraPrinting.PrintingSystem();
            DevExpress.XtraPrinting.ExportOptionsBase cloneOptions =
                DevExpress.XtraPrinting.Native.ExportOptionsHelper.CloneOptions(options);
            List<DevExpress.XtraPrinting.Native.Lines.BaseLineController> list =
                new List<DevExpress.XtraPrinting.Native.Lines.BaseLineController>();
            // Controllers are collected from the clone, so the DOCX-specific editors change only
            // the copy until OK.
            CollectLineControllers(cloneOptions, null, list);
            DevExpress.XtraPrinting.Native.ExportOptionsControllers.
                ExportOptionsControllerBase.AddSeparatorToList(list);

            System.Windows.Forms.DialogResult result = DevExpress.XtraPrinting.Native.DialogRunner.ShowDialog(
                new DevExpress.XtraPrinting.Native.Lines.LinesForm(Array.ConvertAll(
                    DevExpress.XtraPrinting.Native.Lines.BaseLineController.GetLines(
                        list.ToArray(), new DevExpress.XtraPrinting.Native.Lines.LineFactory()), 
                    line => (DevExpress.XtraPrinting.Native.Lines.BaseLine)line)),
                null, DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(CaptionStringId));


            // Only OK writes the clone back; the result is returned either way.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                options.Assign(cloneOptions);
            }
            return result;
        }

        #endregion
    }
}

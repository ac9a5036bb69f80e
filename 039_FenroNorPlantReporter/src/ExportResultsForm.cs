/*
 * Shows a dialog listing exported file paths, widens it so the longest path fits, and opens a
 * double-clicked file with its associated program. The caller fills the list through SetFiles
 * after construction. The constructor subscribes to the language-change event, and every raise of
 * it reruns Localize for the title, label and button. F1 and the title-bar help button both go to
 * ShowHelp. A file that fails to open is logged, and the user sees nothing.
 */
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using log4net;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Provides the GUI for displaying export results.
    /// </summary>
    public partial class ExportResultsForm : XtraFormWithHelpButton
    {
        #region Public Interface

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportResultsForm"/> class.
        /// </summary>
        public ExportResultsForm()
        {
            // Removing the handler before adding it leaves exactly one subscription for this form.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // This must run before Localize, because Localize writes to the label and button that
            // InitializeComponent creates.
            InitializeComponent();

            Localize();
        }

        /// <summary>
        /// Items are appended, not replaced, so a second call adds to the list. OfType drops null
        /// entries, and a null array throws inside OfType.
        /// </summary>
        internal void SetFiles(string[] files)
        {
            this.m_exportsListBox.Items.AddRange(files.OfType<object>().ToArray());

            AdjustWidthToContents(files);
        }

        /// <summary>
        /// Example: the longest path measures 500 px and the scrollbar is 17 px, so 500 + 17 + 16 =
        /// 533. Form width 451 minus list width 415 leaves 36, so the form wants 569. That is under
        /// 1000 and over 451, so the form becomes 569 px wide.
        /// </summary>
        private void AdjustWidthToContents(string[] files)
        {
            // 1) Ensure horizontal scrollbar can show (for very long items)
            m_exportsListBox.HorizontalScrollbar = true;

            if (files is null || files.Length == 0)
                return; // nothing to do

            // 2) Determine maximum pixel width of any single item
            var font = m_exportsListBox.Font;
            // This is the widest single path, because the list shows one path per row.
            int maxPx = 0;
            foreach (var item in files)
            {
                // A null path is measured as empty, so it adds nothing to the width.
                int w = TextRenderer.MeasureText((item ?? string.Empty), font).Width;
                if (w > maxPx) maxPx = w;
            }

            // 3) Add padding: scrollbar + small inner margins
            int desiredListWidth = maxPx + SystemInformation.VerticalScrollBarWidth + 16;

            // 4) Compute “other” width = form width minus list width
            int otherPanelsWidth = this.Width - m_exportsListBox.Width;

            // 5) Compute the new total width
            int minFormW = this.Width;   // current Width as minimum
            int maxFormW = 1000;           // choose a ceiling (or use Screen.PrimaryScreen.WorkingArea.Width)
            // The outer Max means the form never shrinks. The inner Min stops growth at 1000 px,
            // unless the form is already wider than that.
            int newFormW = Math.Max(minFormW, Math.Min(desiredListWidth + otherPanelsWidth, maxFormW));

            // 6) Apply
            this.Width = newFormW;
        }

        #endregion Public Interface

        #region Private Interface

        private void Localize()
        {
            this.Text = PlantToolsResources.ExportResultsFormTitle;

            this.m_descriptionLbl.Text = PlantToolsResources.ExportResults;

            this.m_okBtn.Text = PlantToolsResources.OKBtn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            this.Localize();
        }

        private void OnOKBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private static ILog Log
        {
            get
            {
                return PlantToolLogger.LogHelper.Log();
            }
        }

        /// <summary>
        /// Only a double-click that lands on an item opens anything.
        /// </summary>
        private void OnExportsListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int index = this.m_exportsListBox.IndexFromPoint(e.Location);
            // IndexFromPoint returns -1 when the click falls below the last item or on empty
            // space.
            if (index == -1)
                return;

            string filepath = this.m_exportsListBox.Items[index] as string;

            if (string.IsNullOrEmpty(filepath))
                return;

            // A path that no longer exists is ignored silently, with no message.
            if (!File.Exists(filepath))
                return;

            try
            {
                // With the shell, a document opens in the program registered for its extension
                // instead of being run as an executable.
                var psi = new ProcessStartInfo
                {
                    FileName = filepath,
                    UseShellExecute = true  // make sure we use the shell rather than trying to run it directly
                };

                Process.Start(psi);
            }
            catch (Exception opEx)
            {
                // Failures are only logged, so the dialog stays open and shows no error.
                Log.Error(opEx.Message, opEx);

            }
        }

        private void OnExportResultsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnExportResultsForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// The help source string goes first to the help viewer. If the viewer throws, the same
        /// string is passed to Process.Start, and any failure there is swallowed, so help never
        /// raises an error from this form.
        /// </summary>
        private void ShowHelp()
        {
            string opHtmlPath = PlantToolsResources.PRExportResultsForm_HelpSource;
            try
            {
                HelpViewer.ShowHelp(opHtmlPath);
            }
            catch (Exception)
            {
                // Open page in default browser
                try
                {
                    System.Diagnostics.Process.Start(opHtmlPath);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion Private Interface
    }
}

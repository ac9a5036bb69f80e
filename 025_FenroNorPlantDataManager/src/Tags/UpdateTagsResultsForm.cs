/*
 * Shows the outcome of a tag update in a dialog. The constructor builds the designer controls and
 * then swaps their placeholder captions for localized resource strings. ShowResults puts the
 * result's message in the status label and binds its rows to the grid. The help button and F1 both
 * lead to one help routine, and the Close button ends the dialog with OK.
 */
namespace FenroNor.PlantDataManager.Tags
{
    using System;
    using System.Windows.Forms;

    using DevExpress.LookAndFeel;
    using DevExpress.Skins.XtraForm;

    using FenroNor.PlantToolsCommon;
    using FenroNor.PlantToolsCommon.HelpViewer;
    using FenroNor.PlantToolResources.Resources;

    /// <summary> Result window for the Update Tags dialog. </summary>
    public partial class UpdateTagsResultsForm : XtraFormWithHelpButton
    {
        #region - Constructors -

        /// <summary> Constructor </summary>
        public UpdateTagsResultsForm()
        {
            // This must run first, because Localize overwrites the captions of controls that
            // InitializeComponent creates.
            InitializeComponent();

            Localize();
        }
        #endregion

        #region - Protected methods -

        protected override FormPainter CreateFormBorderPainter()
        {
            return new CustomFormPainter(this, UserLookAndFeel.Default.ActiveLookAndFeel);
        }
        #endregion

        #region - Public methods -

        /// <summary> Populates the result grid with the supplied update result. </summary>
        public void ShowResults(UpdateTagsResult result)
        {
            // A null result clears the label and the grid binding instead of throwing.
            _lblStatus.Text = result?.Message ?? string.Empty;
            _gcc.DataSource = result?.Results;
            // Fitting runs after binding so that the widths match the loaded rows; ColumnAutoWidth
            // is off, so the columns keep these widths.
            _gcv.BestFitColumns();
        }
        #endregion

        #region - Private methods -

        /// <summary> Localizes </summary>
        private void Localize()
        {
            Text = PlantToolsResources.Results;
            _btnClose.Text = PlantToolsResources.Close;

            _colPnPID.Caption     = PlantToolsResources.Tags_PnPID;
            _colDrawing.Caption   = PlantToolsResources.Tags_Drawing;
            _colClass.Caption     = PlantToolsResources.Calculations_ClassName;
            _colTagFormat.Caption = PlantToolsResources.Tags_TagFormat;
            _colOldTag.Caption    = PlantToolsResources.Tags_OldTag;
            _colNewTag.Caption    = PlantToolsResources.Tags_NewTag;
            _colStatus.Caption    = PlantToolsResources.Status;
        }

        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnHelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            string helpSource = PlantToolsResources.PDMUpdateTags_HelpSource;
            try
            {
                HelpViewer.ShowHelp(helpSource);
            }
            catch (Exception)
            {
                // If the help viewer throws, the same help source is passed to the shell, and a
                // second failure is ignored so the dialog stays open.
                try
                {
                    System.Diagnostics.Process.Start(helpSource);
                }
                catch (Exception)
                {
                }
            }
        }

        private void OnCloseBtn_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close makes a ShowDialog caller receive OK.
            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion
    }
}

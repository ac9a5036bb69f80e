/*
 * Runs an IWizard in a dialog, one page at a time. The constructor shows the wizard's startup
 * page, and Back and Next ask the wizard for the previous or next page. ShowPage swaps the page
 * control in the page panel, moves the page event subscriptions to the new page, calls
 * OnEnterWizardPage, then refreshes the buttons and header. Next is enabled only while both the
 * page's IsCompleted and the wizard's last EnableNextButtonEvent allow it. When the wizard has no
 * next page, Next reads Finish and closes with OK. The wizard events are unsubscribed when the
 * form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantToolsCommon.Wizard
{
    /// <summary>
    /// The window that runs an <see cref="IWizard"/>: a header with the page's name, number and
    /// description, the page, and Back / Next (Finish on the last page) / Cancel. Finishing
    /// closes it with DialogResult.OK; F1 and the help button open the wizard's help page.
    /// </summary>
    public class WizardForm : XtraFormWithHelpButton
    {
        #region Constants

        private const string BackText = "< Back";
        private const string NextText = "Next >";
        private const string FinishText = "Finish";

        #endregion

        #region Fields

        /// <summary>
        /// Resolved on each access, so the logger comes from the module's current repository.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        private readonly IWizard _wizard;
        private readonly string _helpSource;
        private readonly Label _pageNameLabel = new Label { AutoSize = true, Name = "PageName" };
        private readonly Label _pageNumberLabel = new Label { AutoSize = true, Name = "PageNumber", Anchor = AnchorStyles.Right | AnchorStyles.Top };
        private readonly Label _pageDescriptionLabel = new Label { AutoSize = true, Name = "PageDescription", MaximumSize = new Size(700, 0) };
        private readonly Panel _pagePanel = new Panel { Dock = DockStyle.Fill, Name = "PagePanel" };
        private readonly Button _backButton = new Button { Text = BackText, AutoSize = true, Name = "BackButton" };
        private readonly Button _nextButton = new Button { Text = NextText, AutoSize = true, Name = "NextButton" };
        /// <summary>
        /// With CancelButton set, Esc or this button closes the dialog with Cancel without calling
        /// OnLeaveWizardPage.
        /// </summary>
        private readonly Button _cancelButton = new Button { Text = PlantToolsResources.CancelBtn, AutoSize = true, Name = "CancelButton", DialogResult = DialogResult.Cancel };
        private IWizardPage _currentPage;
        private bool _isLastPage;
        /// <summary>
        /// Set by the wizard's EnableNextButtonEvent and ANDed with the page's completion in
        /// UpdateButtons; ShowPage resets it to true, so a disabling on one page does not carry
        /// over to the next.
        /// </summary>
        private bool _nextEnabledByWizard = true;

        #endregion

        #region Constructors

        public WizardForm(IWizard wizard, string skin, string helpSource)
        {
            _wizard = wizard ?? throw new ArgumentNullException(nameof(wizard));
            _helpSource = helpSource;
            Text = wizard.WizardName;
            if (!string.IsNullOrEmpty(skin))
            {
                LookAndFeel.SkinName = skin;
            }
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(760, 560);
            CancelButton = _cancelButton;
            // The layout must exist before the first ShowPage, which adds the page control to
            // _pagePanel.
            BuildLayout();

            _backButton.Click += (s, e) => GoBack();
            _nextButton.Click += (s, e) => GoNext();
            // Subscribed before the startup page is shown, so events raised during its
            // OnEnterWizardPage already update the buttons.
            _wizard.PageCompletedStatusChanged += OnPageCompletedStatusChanged;
            _wizard.RequestNextPage += OnRequestNextPage;
            _wizard.EnableNextButtonEvent += OnEnableNextButton;
            // Cancelling stops the base form's F1 handling from also raising HelpRequested, so
            // help opens once per key press.
            HelpButtonClicked += (s, e) => { e.Cancel = true; ShowHelp(); };
            HelpRequested += (s, e) => { e.Handled = true; ShowHelp(); };
            FormClosed += (s, e) => Unsubscribe();

            // A null startup page is ignored, which leaves the dialog with no page.
            ShowPage(_wizard.GetStartupPage());
        }

        #endregion

        #region Properties

        /// <summary>The page shown.</summary>
        public IWizardPage CurrentPage => _currentPage;

        #endregion

        #region Private methods

        private void BuildLayout()
        {
            var header = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };
            // The first column takes the remaining width, and the autosized second column keeps
            // the page number at the right.
            header.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            header.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _pageNameLabel.Font = new Font(Font, FontStyle.Bold);
            header.Controls.Add(_pageNameLabel, 0, 0);
            header.Controls.Add(_pageNumberLabel, 1, 0);
            header.Controls.Add(_pageDescriptionLabel, 0, 1);
            header.SetColumnSpan(_pageDescriptionLabel, 2);

            // Right-to-left flow places the first added control rightmost, so the buttons read
            // Back, Next, Cancel from left to right.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            buttons.Controls.Add(_cancelButton);
            buttons.Controls.Add(_nextButton);
            buttons.Controls.Add(_backButton);

            // Docking goes in reverse order of adding, so the Fill panel added first is laid out
            // last and takes the space between the header and the buttons.
            Controls.Add(_pagePanel);
            Controls.Add(header);
            Controls.Add(buttons);
        }

        private void ShowPage(IWizardPage page)
        {
            if (page == null)
            {
                return;
            }
            if (_currentPage != null)
            {
                // The old page is detached and removed so its events no longer update the form;
                // Remove does not dispose its control.
                _currentPage.CompletedStatusChanged -= OnPageCompletedStatusChanged;
                _currentPage.PageNumberChanged -= OnPageNumberChanged;
                _pagePanel.Controls.Remove(_currentPage.Control);
            }
            _currentPage = page;
            _nextEnabledByWizard = true;
            Control control = page.Control;
            control.Dock = DockStyle.Fill;
            _pagePanel.Controls.Add(control);
            page.CompletedStatusChanged += OnPageCompletedStatusChanged;
            page.PageNumberChanged += OnPageNumberChanged;
            // Runs before UpdateButtons, so a completion state set on entering the page shows at
            // once.
            page.OnEnterWizardPage();
            UpdateButtons();
            UpdateHeader();
        }

        private void GoNext()
        {
            // The page may refuse to be left, and this also applies before Finish.
            if (_currentPage == null || !_currentPage.OnLeaveWizardPage())
            {
                return;
            }
            IWizardPage next = _wizard.GetNextPage(_currentPage);
            if (next == null)
            {
                // Finish is Next on a page with no successor, and it ends the dialog with OK.
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            ShowPage(next);
        }

        private void GoBack()
        {
            // Going back does not call OnLeaveWizardPage, so the page's input stays as it is.
            IWizardPage previous = _currentPage == null ? null : _wizard.GetPreviousPage(_currentPage);
            if (previous != null)
            {
                ShowPage(previous);
            }
        }

        private void UpdateHeader()
        {
            _pageNameLabel.Text = _currentPage.PageName;
            _pageNumberLabel.Text = _currentPage.PageNumber;
            _pageDescriptionLabel.Text = _currentPage.PageDescription;
        }

        /// <summary>
        /// Back is there from the second page on; Next turns Finish on the last page and is
        /// enabled while the page is complete and the wizard allows it.
        /// </summary>
        private void UpdateButtons()
        {
            if (_currentPage == null)
            {
                return;
            }
            _isLastPage = IsLastPage();
            _nextButton.Text = _isLastPage ? FinishText : NextText;
            _nextButton.Enabled = _currentPage.IsCompleted && _nextEnabledByWizard;
            // Back depends on the page's own number rather than on GetPreviousPage, so a page must
            // be numbered for Back to work.
            _backButton.Enabled = _currentPage.CurrentPageNumber > 1;
            // Enter presses Finish only on the last page; on other pages Enter does not move on.
            AcceptButton = _isLastPage ? _nextButton : null;
        }

        /// <summary>
        /// True when the wizard has no page after the current one; asking also makes the wizard
        /// number the current page.
        /// </summary>
        private bool IsLastPage()
        {
            // GetNextPage is called each time the buttons update, not only on navigation, so the
            // wizard must allow asking without moving on.
            return _wizard.GetNextPage(_currentPage) == null;
        }

        private void OnPageCompletedStatusChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void OnPageNumberChanged(object sender, EventArgs e)
        {
            // This only refreshes the number label, not the name or description.
            _pageNumberLabel.Text = _currentPage?.PageNumber;
        }

        private void OnRequestNextPage(object sender, EventArgs e)
        {
            // This path does not check whether the Next button is enabled, but OnLeaveWizardPage
            // can still refuse.
            GoNext();
        }

        private void OnEnableNextButton(EnableNextButtonArgs args)
        {
            _nextEnabledByWizard = args.IsEnabled;
            UpdateButtons();
        }

        private void ShowHelp()
        {
            try
            {
                HelpViewer.HelpViewer.ShowHelp(_helpSource);
            }
            catch (Exception ex)
            {
                // A help failure is only logged, and the dialog stays open.
                Log.Error($"Help <{_helpSource}> not shown", ex);
            }
        }

        private void Unsubscribe()
        {
            // Detaching lets a wizard that outlives the form stop calling into the closed form.
            _wizard.PageCompletedStatusChanged -= OnPageCompletedStatusChanged;
            _wizard.RequestNextPage -= OnRequestNextPage;
            _wizard.EnableNextButtonEvent -= OnEnableNextButton;
        }

        #endregion
    }
}

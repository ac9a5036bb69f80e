/*
 * Shows a modal dialog with one catalog-data panel per PortFlangeData entry, stacked in
 * equal-height rows, plus an optional description of a plant object above them. The Assign and
 * Cancel buttons return OK or Cancel through DialogResult. The caller constructs the form, calls
 * SetData before showing it, then reads DialogResult and DoNotShowAgainFlag after it closes.
 * Window settings are loaded from the registry in the constructor and saved again on closing.
 * Texts follow the static language-changed event, which is unsubscribed on closing and
 * resubscribed whenever the form becomes visible.
 */
namespace FenroNor.PlantSpecDriven
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
   
    using log4net;

    using FenroNor.AcPlant;
    using FenroNor.ElriTor;
    using FenroNor.PlantSpecDrivenCommon;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using FenroNor.PlantToolsCommon.HelpViewer;
    using FenroNor.PlantToolsAllModule;
   
    using DevExpress.XtraEditors;
    using DevExpress.LookAndFeel;

    /// <summary>
    /// MultiPartSelectionForm
    /// </summary>
    internal partial class MultiPartSelectionForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Registry alias for this form.
        /// </summary>
        private const string MultiPartSelectionFormRegAlias = "MultiPartSelectionForm";
        /// <summary>
        /// Mirrors the checkbox through its CheckedChanged handler. It stays false unless the user
        /// ticks the box, and the box is hidden when the constructor argument is false.
        /// </summary>
        public bool DoNotShowAgainFlag;

        /// <summary>
        /// Logger
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MultiPartSelectionForm(bool definitelyUseDoNotShowAgainFlag)
        {
            // Removing before adding keeps the handler attached at most once. Removing a handler
            // that was never attached does nothing.
            PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;

            this.InitializeComponent();

            this.SetCurrentSkin();
            SkinColorHelper.ApplySkinColors(this);
      
            // Manual must be set before loading so that a restored location is honoured. If
            // nothing is stored, CenterScreen replaces the designer's CenterParent.
            this.StartPosition = FormStartPosition.Manual;
            if (RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPSD_Name, MultiPartSelectionFormRegAlias, this, "Software\\FenroNor\\PlantTools\\"))
            {
                // the values from the registry are used.
            }
            else
            {
                // there are no values in the registry so the dialog gets centered on the screen
                this.StartPosition = FormStartPosition.CenterScreen;
            }

            // Replaces the icon loaded from the designer resources.
            this.Icon = PlantToolsResources.ApplicationIconPSD;

            // show/hide the DoNotShowAgain checkbox
            this._doNotShowAgain_CheckEdit.Visible = definitelyUseDoNotShowAgainFlag;
          
            // Overwrites the designer's "ResXX:" placeholder texts with the resource strings for
            // the current language.
            this.Localize();
        }

        /// <summary>
        /// Peform all Localizations
        /// </summary>
        private void Localize()
        {
            this._assignBtn.Text = PlantToolsResources.AssignBtn;
            this._cancelBtn.Text = PlantToolsResources.CancelBtn;
            this._doNotShowAgain_CheckEdit.Text = PlantToolsResources.VerificationText;
        }

        /// <summary>
        /// OnCurrentLanguageChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            this.Localize();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// SetData
        /// </summary>
        /// <param name="objPropertyProvider"></param>
        /// <param name="configHandler"></param>
        /// <param name="plantObjectId"></param>
        /// <param name="list"></param>
        /// <exception cref="ArgumentException"></exception>
        public void SetData(IObjectDataAccessor objPropertyProvider, IConfigHandler configHandler, PlantObjectId plantObjectId, List<PortFlangeData> list)
        {
            // Rejects an empty list, so amount below is always at least 1. For example, 4 entries
            // give each row 25 percent of the parts area.
            if (list.Count == 0)
            {
                throw new ArgumentException("List empty");
            }

            // The designer creates one row style. Index 0 therefore reuses that style, and every
            // later index appends a new one.
            this._lpPartSelection.RowCount = list.Count;

            var amount = list.Count;
            var heightPercentage = 100.0;
            if (amount > 0)
            {
                heightPercentage = 100.0 / amount;
            }

            for (var index = 0; index < list.Count; index++)
            {
                var portFlangeData = list[index];

                var cataloguedUserControl = new CatalogDataUserControl
                {
                    Dock = DockStyle.Fill
                };
                cataloguedUserControl.SetData(portFlangeData);
                this._lpPartSelection.Controls.Add(cataloguedUserControl, 0, index);

                if (this._lpPartSelection.RowStyles.Count < index + 1)
                {
                    this._lpPartSelection.RowStyles.Add(new RowStyle(SizeType.Percent, (float)heightPercentage));
                }
                else
                {
                    this._lpPartSelection.RowStyles[index].SizeType = SizeType.Percent;
                    this._lpPartSelection.RowStyles[index].Height = (float)heightPercentage;
                }
            }

            // The Assign button is disabled only when every entry is in error state. A single
            // usable entry leaves it enabled, and nothing here enables it again.
            var allInErrorState = true;
            foreach (var item in list)
            {
                if (!item.IsInErrorState)
                {
                    allInErrorState = false;
                }
            }

            if (allInErrorState)
            {
                this._assignBtn.Enabled = false;
            }

            // The description appears only with a non-null provider and a valid id. Otherwise it
            // is hidden, and its auto-sized row in the outer layout holds no visible content.
            if (objPropertyProvider != null && plantObjectId.IsValid)
            {
                this._objectDescriptionUserControl.SetData(objPropertyProvider, configHandler, plantObjectId);
            }
            else
            {
                this._objectDescriptionUserControl.Visible =false;
            }
        }
        #endregion

        #region Ok and Cancel button handling
        /// <summary>
        /// Cancel button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so that the caller of ShowDialog receives Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// OK Button clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAssignBtn_Click(object sender, EventArgs e)
        {
            // Setting OK before closing is what tells the caller that the user chose to assign.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

        /// <summary>
        /// Method call on closing specdriven form.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnMultiPartSelectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Uses the same alias and registry key as the constructor, so the next instance
            // restores this size and position. Unsubscribing stops the static event from keeping a
            // closed form alive.
            RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPSD_Name, MultiPartSelectionFormRegAlias, this, "Software\\FenroNor\\PlantTools\\");
            PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
        }

        /// <summary>
        /// Subscribes to language changes again whenever the form is shown.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Each time the form is shown it resubscribes, removing first to avoid duplicates. It
            // also re-localizes to pick up any language change made while it was unsubscribed.
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
                PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;
                this.Localize();
            }
        }

        private void OnDoNotShowAgain_CheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Runs for both checking and unchecking, so the flag always matches the box.
            this.DoNotShowAgainFlag = this._doNotShowAgain_CheckEdit.Checked;
        }

        #region help and skin handling
        /// <summary>
        ///   Sets the current skin
        /// </summary>
        private void SetCurrentSkin()
        {
            try
            {
                // Outside the executable the skin comes from the AutoCAD colour scheme; inside it
                // the DevExpress skin is used. The skin is applied to the shared default look and
                // feel. Any failure is only logged, so the form still opens with its current skin.
                if (this.LookAndFeel != null)
                {
                    string skin;
                    if (AllModuleSettings.IsInsideExe == false)
                    {
                        skin = AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
                    }
                    else
                    {
                        skin = SkinStyle.DevExpress;
                    }
                    UserLookAndFeel.Default.SetSkinStyle(skin);
                    this.Refresh();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Help button clicked, show help - page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMultiPartSelectionForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Help errors are logged and never leave the event handler.
            try
            {
                this.ShowHelp();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Help requested, show help - page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMultiPartSelectionForm_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                this.ShowHelp();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Show context sensitive help.
        /// </summary>
        internal void ShowHelp()
        {
            try
            {
                // Uses the help source resource for this form.
                this.ShowHelp(PlantToolsResources.PSDMultiPartSelectionForm_HelpSource);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Perform page help
        /// </summary>
        /// <param name="url">
        /// Pointer to help page.
        /// </param>
        internal void ShowHelp(string url)
        {
            try
            {
                // If the help viewer throws, the URL is handed to Process.Start so the operating
                // system can open it. A failure of that fallback is silently ignored.
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion
    }
}

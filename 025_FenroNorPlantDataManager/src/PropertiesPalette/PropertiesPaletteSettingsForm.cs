/*
 * Hosts the properties palette settings control inside the designer's layout and closes with OK or
 * Cancel. The constructor builds the settings control and places it in the top cell of the layout
 * table, above the button row. It then hands the control the current project and the manager's
 * palette manager, so a current project must exist when the form is built. OK asks the control to
 * save before closing. Both help events lead to one routine that tries the help viewer and then
 * the system's default handler.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.PluginUtils.PropertiesPalette;
using log4net;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Resources = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace FenroNor.PlantDataManager.PropertiesPalette
{
    /// <summary>
    /// Properties palette settings form.
    /// </summary>
    public partial class PropertiesPaletteSettingsForm : PlantToolsCommon.XtraFormWithHelpButton
    {
        private readonly PluginUtils.PropertiesPalette.PropertiesPaletteSettingsControl _propertiesPaletteUserControl;

        /// <summary>Logging helper</summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Initializes a new instance of the PropertiesPaletteSettingsForm class.
        /// </summary>
        public PropertiesPaletteSettingsForm()
        {
            InitializeComponent();
            _propertiesPaletteUserControl = new PluginUtils.PropertiesPalette.PropertiesPaletteSettingsControl {Dock = DockStyle.Fill};
            // Cell (0,0) is the row sized at 100 percent, so the settings control takes all height
            // not used by the auto-sized button table in row 1.
            _tlpPropertiesPalette.Controls.Add(_propertiesPaletteUserControl, 0, 0);

            // Reads CurrentProject directly, so constructing the form with no open project throws
            // before the form is shown.
            _propertiesPaletteUserControl.Initialize(Manager.Instance.CurrentProject.PlantProject, Manager.Instance.PropertiesPaletteManager);

            SkinColorHelper.ApplySkinColors(this);        //  Keep as last statement in constructor
        }

        /// <summary>
        /// OK button event handler.
        /// </summary>
        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            // If SavePropertiesSetup throws, DialogResult is not set and Close is skipped, so the
            // form stays open for the user to correct the setup.
            try
            {
                if ( _propertiesPaletteUserControl != null )
                    _propertiesPaletteUserControl.SavePropertiesSetup();

                DialogResult = DialogResult.OK;
                Close();
            }
            catch ( Exception ex )
            {
                // The error dialog uses this form as its owner and shows only the exception
                // message; the full exception then goes to the log.
                GenericDialog.ShowError(209, this, Resources.ErrorText, ex.Message, ex );
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Cancel button event handler.
        /// </summary>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// F1 and the title-bar help button both route to the same ShowHelp.
        /// </summary>
        private void OnPropertiesPaletteSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnPropertiesPaletteSettingsForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            string helpSource = Resources.PDMPropertiesPaletteSettingsForm_HelpSource;

            // attempt to find and show the online help viewer
            try
            {
                HelpViewer.ShowHelp(helpSource);
            }
            catch ( Exception )
            {
                // Second attempt passes the same help source to the system's default handler; any
                // failure here is swallowed, so a help request never raises an exception out of
                // the event handler.
                try
                {
                    // open the file with default program
                    Process.Start(helpSource);
                }
                catch ( Exception )
                {
                    //ignore
                }
            }
        }
    }
}

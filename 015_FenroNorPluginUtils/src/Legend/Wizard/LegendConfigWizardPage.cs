/*
 * Base control for the legend wizard pages. It keeps the owning wizard and gives subclasses that
 * wizard's LegendConfiguration. It holds page position values that the wizard overwrites during
 * navigation, and offers ShowError, which shows a dialog titled with the wizard's name and logs
 * the same error.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Wizard;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using log4net;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    internal class LegendConfigWizardPage : BaseWizardPage
    {
        private static ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Both start at 1 and are overwritten by the wizard each time it navigates from or to this
        /// page.
        /// </summary>
        public override int CurrentPageNumber { get; set; } = 1;
        public override int MaxPageNumbers { get; set; } = 1;

        #region Constructors
        /// <summary>
        /// This constructor sets no wizard, so LegendConfig and ShowError need the other
        /// constructor; only this one turns on double buffering.
        /// </summary>
        public LegendConfigWizardPage()
        {
            InitializeComponent();
            DoubleBuffered = true;
        }

        public LegendConfigWizardPage(LegendConfigWizard wizard)
        {
            InitializeComponent();
            Wizard = wizard;
        }
        #endregion

        #region Public Methods
        protected LegendConfiguration LegendConfig { get { return Wizard.LegendConfig; } }
        protected LegendConfigWizard Wizard { get; }

        protected void ShowError(Exception ex)
        {
            GenericDialog.ShowError(311, ParentForm, Wizard.WizardName, ex);
            Log.Error(ex.Message, ex);
        }

        protected void ShowError(string message)
        {
            GenericDialog.ShowError(312, ParentForm, Wizard.WizardName, message);
            Log.Error(message);
        }
        #endregion
        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Private Methods

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }


        #endregion

        private IContainer components;
    }
}

/*
 * Base control for the legend wizard pages. It keeps the wizard passed to it, exposes that
 * wizard's LegendConfiguration to subclasses, and holds the page number and total that the wizard
 * writes while navigating. It reports errors both in a dialog titled with the wizard name and in
 * the log.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Wizard;
using log4net;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    internal class LegendConfigWizardPage : BaseWizardPage
    {
        private IContainer components;

        static private ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        /// <summary>
        /// Both default to 1 of 1 until a navigation call on the wizard overwrites them.
        /// </summary>
        public override int CurrentPageNumber { get; set; } = 1;
        public override int MaxPageNumbers { get; set; } = 1;

        /// <summary>
        /// This constructor leaves Wizard null, so LegendConfig and ShowError would throw a
        /// NullReferenceException. It also turns on DoubleBuffered, which the other constructor
        /// does not.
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

        /// <summary>
        /// Gets the legend configuration interface
        /// </summary>
        protected LegendConfiguration LegendConfig { get { return Wizard.LegendConfig; } }

        /// <summary>
        /// Gets the wizard
        /// </summary>
        protected LegendConfigWizard Wizard { get; }

        /// <summary>
        /// Both overloads show the dialog first and then log. This one passes the exception itself
        /// to both calls.
        /// </summary>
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}

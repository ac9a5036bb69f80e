/*
 * Lets the user pick one external table name from the wizard's external data source and stores it,
 * with the entity type, in the spec-driven config's external table settings. On entering the page,
 * UpdateControls rebuilds the radio buttons and the list from the config and clears a stored name
 * the list no longer holds. A user selection goes back through UpdateLinkConfig, which writes the
 * config and raises the completed-status event. The page counts as completed once a non-empty
 * table name is stored.
 */
using System;
using System.Collections;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    internal partial class WizardPage04_ExternalTable : LinkConfigWizardPage
    {
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// True only while UpdateControls reloads the controls from the config, so the handlers
        /// don't write those same values back.
        /// </summary>
        private bool _updatingControls;
        /// <summary>
        /// True only while the list's DataSource is assigned, since binding can raise
        /// SelectedIndexChanged and would otherwise store a name the user never chose.
        /// </summary>
        private bool _filling;

        public WizardPage04_ExternalTable(LinkConfigWizard wizard) : base(wizard)
        {
            // Removing before adding leaves at most one subscription of this handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();

            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
        }

        public override bool IsCompleted => !string.IsNullOrEmpty(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);

        public override string PageName => PlantToolsResources.ExternalTablePage_Title;

        public override string PageDescription => PlantToolsResources.ExternalTablePage_Description;

        public override string PageTitle => Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")";

        public override void OnEnterWizardPage()
        {
            UpdateControls();
        }

        public override bool OnLeaveWizardPage()
        {
            return true;
        }

        private void Localize()
        {
            _selectedTableLbl.Text = PlantToolsResources.ExternalTablePage_SelectedTable;
            _tablesRadioBtn.Text = PlantToolsResources.ExternalTablePage_Tables;
            _viewsRadioBtn.Text = PlantToolsResources.ExternalTablePage_Views;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void UpdateLabels()
        {
            if (_tablesRadioBtn.Checked)
            {
                _selectedTableLbl.Text = PlantToolsResources.ExternalTablePage_SelectedTable;
            }
        }

        private void FillExternalEntityListBox()
        {
            // With no external data source the list keeps whatever it showed before.
            if (Wizard.ExternalDataSource != null)
            {
                var tableNameList = ArrayList.Adapter(Wizard.ExternalDataSource.TableNames);
                // Sorted with the default comparer so the names appear in order.
                tableNameList.Sort();
                _filling = true;
                _externalTablesListBox.DataSource = tableNameList;
                _filling = false;
            }
        }

        private void UpdateControls()
        {
            try
            {
                _updatingControls = true;

                _tablesRadioBtn.Checked =
                    SpecDrivenConfig.ExternalTableSettings.ExternalDbEntityType == DataSourceEntityType.Table;
                _viewsRadioBtn.Checked =
                    SpecDrivenConfig.ExternalTableSettings.ExternalDbEntityType == DataSourceEntityType.View;

                FillExternalEntityListBox();
                // Clearing first means no old selection stays when the stored name isn't found
                // below.
                _externalTablesListBox.SelectedItem = null;

                if (!string.IsNullOrEmpty(SpecDrivenConfig.ExternalTableSettings.ExternalTableName))
                {
                    if (_externalTablesListBox.Items.Contains(SpecDrivenConfig.ExternalTableSettings.ExternalTableName))
                    {
                        _externalTablesListBox.SelectedItem = SpecDrivenConfig.ExternalTableSettings.ExternalTableName;
                        _selectedTableNameLbl.Text = SpecDrivenConfig.ExternalTableSettings.ExternalTableName;
                    }
                    else
                    {
                        // A stored name missing from the current source is discarded, which makes
                        // IsCompleted false.
                        SpecDrivenConfig.ExternalTableSettings.ExternalTableName = null;
                    }
                }

                UpdateLabels();
            }
            finally
            {
                _updatingControls = false;
            }
        }

        private void UpdateLinkConfig()
        {
            // Anything other than Tables checked is saved as View.
            SpecDrivenConfig.ExternalTableSettings.ExternalDbEntityType = _tablesRadioBtn.Checked ? DataSourceEntityType.Table : DataSourceEntityType.View;

            var newValue = _externalTablesListBox.SelectedItem as string;
            // The comparison ignores case, so picking "Pipes" when "PIPES" is stored keeps the old
            // name and raises no event.
            if (!string.Equals(newValue?.ToUpper(), SpecDrivenConfig.ExternalTableSettings.ExternalTableName?.ToUpper()))
            {
                SpecDrivenConfig.ExternalTableSettings.ExternalTableName = newValue;
                UpdateLabels();
                RaiseCompletedStatusChangedEvent();
            }
        }

        private void OnExternalTablesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection returns early, so clearing the list never erases the stored name.
            if (_updatingControls || _filling || _externalTablesListBox.SelectedItem == null)
            {
                return;
            }

            UpdateLinkConfig();
            _selectedTableNameLbl.Text = _externalTablesListBox.SelectedItem as string;
        }

        private void OnTablesRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // This handler runs on both checking and unchecking the Tables button.
            if (_updatingControls)
            {
                return;
            }

            // The list is reloaded and its selection cleared, but the stored name stays until the
            // user picks again.
            FillExternalEntityListBox();
            _externalTablesListBox.SelectedItem = null;
            UpdateLabels();
            // SelectedItem is null here, so this empties the shown name.
            _selectedTableNameLbl.Text = _externalTablesListBox.SelectedItem as string;
        }
    }
}

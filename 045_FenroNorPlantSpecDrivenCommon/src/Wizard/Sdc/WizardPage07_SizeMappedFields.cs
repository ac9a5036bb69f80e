/*
 * Lets the user map columns of the external "Port" table to class properties, with one
 * SizeMappingUserControl row per PortName value except the enum's default. The rows are built on
 * the first entry into the page only, from the wizard's class definition and external data source.
 * UpdateLinkConfig writes a port's mappings into Wizard.SpecDrivenConfig.MappedPortColumns, keyed
 * by port name. On leaving the page, the plain column mappings and every port mapping are checked
 * together for a class column used twice. A duplicate shows an error and keeps the user on this
 * page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    internal class WizardPage07_SizeMappedFields : LinkConfigWizardPage
    {
        #region Private Static Fields

        private static ILog Log => LogHelper.Log();

        #endregion

        private IContainer components;
        private Label _linkedFieldsLbl;
        private DBufferedTableLayoutPanel _tableLayoutPanel;

        /// <summary>
        /// Starts true and is cleared after the first OnEnterWizardPage, so later entries do not
        /// add a second set of port rows. It is cleared even when UpdateControls returned early
        /// without building anything.
        /// </summary>
        private bool _updatingDataGrid = true;

        public WizardPage07_SizeMappedFields(LinkConfigWizard wizard) : base(wizard)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -=
                OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged +=
                OnCurrentLanguageChanged;

            InitializeComponent();

            Localize();

            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the page is complete whenever catalog data is off.
        /// Otherwise ClassSpecColumns must be non-null and hold at least one entry.
        /// </summary>
        public override bool IsCompleted =>
            !SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled ||
            SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns != null &&
            SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count > 0;

        public override string PageName =>
            PlantToolResources.Resources.PlantToolsResources.SizeMappedFields_PageName;

        public override string PageDescription =>
            PlantToolResources.Resources.PlantToolsResources.SizaeMappedFields_Description;

        public override string PageTitle => Wizard.WizardName + " (" + 
                                            PlantToolResources.Resources.PlantToolsResources.SpecDriven + ")";

        public override void OnEnterWizardPage()
        {
            if (_updatingDataGrid)
            {
                UpdateControls();
            }

            _updatingDataGrid = false;
        }

        /// <summary>
        /// Returning false keeps the wizard on this page once the duplicate-column message has been
        /// shown.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            try
            {
                ValidateLinkFields();
            }
            catch (ValidationException e)
            {
                ShowError(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks up the existing entry by PortName. A match gets its MappedColumns replaced in
        /// place; with no match, a new PortColumnInfo for that port is appended.
        /// </summary>
        public void UpdateLinkConfig(PortColumnInfo portColumnInfo)
        {
            PortColumnInfo info = Wizard.SpecDrivenConfig.MappedPortColumns.Find(bk => bk.PortName == portColumnInfo.PortName);
            if (info == null)
            {
                info = new PortColumnInfo(portColumnInfo.PortName);
                info.MappedColumns = portColumnInfo.MappedColumns;
                Wizard.SpecDrivenConfig.MappedPortColumns.Add(info);
            }
            else
            {
                info.MappedColumns = portColumnInfo.MappedColumns;
            }

            RaiseCompletedStatusChangedEvent();
        }

        private void Localize()
        {
            _linkedFieldsLbl.Text = PlantToolResources.Resources.PlantToolsResources.ClassProperty;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Flattens the plain mappings and every port's mappings into one list, then compares each
        /// pair once (j starts after i). For example, a plain mapping and a port mapping that both
        /// target class column "X" make this throw. The message is formatted with "X", and checking
        /// stops at the first duplicate found.
        /// </summary>
        private void ValidateLinkFields()
        {
            List<LinkedPortColumnInfo> list = new List<LinkedPortColumnInfo>();

            // mor normal column mapping
            foreach (MappedColumnInfo bk in SpecDrivenConfig.MappedColumns)
            {
                LinkedPortColumnInfo item = new LinkedPortColumnInfo
                {
                    ClassColumn = bk.ClassColumn,
                    ExternalColumn = bk.ExternalColumn
                };
                list.Add(item);
            }

            // port normal column mapping
            foreach (PortColumnInfo bk in SpecDrivenConfig.MappedPortColumns)
            {
                // Port mappings are added without their port name, so the same class column mapped
                // under two different ports also counts as a duplicate.
                list.AddRange(bk.MappedColumns);
            }

            // check duplicate class column
            for (int i = 0; i < list.Count; i++)
            {
                LinkedPortColumnInfo currentColumnInfo = list[i];
                for (int j = i + 1; j < list.Count; j++)
                {
                    LinkedPortColumnInfo otherColumnInfo = list[j];
                    if (currentColumnInfo.ClassColumn == otherColumnInfo.ClassColumn)
                    {
                        throw new ValidationException(
                            string.Format(
                                PlantToolResources.Resources.PlantToolsResources.DuplicateClassColumn,
                                currentColumnInfo.ClassColumn));
                    }
                }
            }
        }

        /// <summary>
        /// Returns without adding rows if the wizard has no class definition or no external data
        /// source.
        /// </summary>
        private void UpdateControls()
        {
            IClassDefinition linkClassDefinition = Wizard.LinkConfigClassDefinition;
            if (linkClassDefinition == null)
            {
                return;
            }

            if (Wizard.ExternalDataSource == null)
            {
                return;
            }

            Dictionary<string, string> allProperties = SpecDrivenLinkConfiguration.GetAllProperties(
                linkClassDefinition,
                out Dictionary<string, IClassPropertyDefinition> dictionary,
                true);
            // The column names are sorted so that every port row offers them in alphabetical
            // order.
            List<string> tableColumnNames = Wizard.ExternalDataSource.GetTableColumnNames("Port");
            tableColumnNames.Sort();

            // Row 0 of the table already holds the label from InitializeComponent, so port rows
            // start at row 1.
            int row = 1; 
            var portNames = Enum.GetNames(typeof(PortName));
            foreach (var portName in portNames)
            {
                // Skips the enum member whose value is default(PortName), that is 0, so it never
                // gets a row.
                if (portName == default(PortName).ToString())
                {
                    continue;
                }
                PortColumnInfo portColumnInfo = Wizard.SpecDrivenConfig
                                                      .MappedPortColumns
                                                      .Find(bk => bk.PortName == portName);
                // A port without saved mappings gets a fresh PortColumnInfo. It is not added to
                // MappedPortColumns here.
                if (portColumnInfo == null)
                {
                    portColumnInfo = new PortColumnInfo(portName);
                }

                SizeMappingUserControl sizeMappingUserControl = new SizeMappingUserControl(
                    Wizard,
                    portColumnInfo,
                    tableColumnNames,
                    allProperties )
                {
                    Dock = DockStyle.Fill
                };
                ControlUtils.SetControlDoubleBuffer(sizeMappingUserControl);

                // The row count grows by one for each port before the control is placed in that
                // new row.
                _tableLayoutPanel.RowCount++;
                _tableLayoutPanel.Controls.Add(sizeMappingUserControl, 0, row);
                row++;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// components is never assigned here, so the null check in Dispose skips it.
        /// </summary>
        private void InitializeComponent()
        {
            _linkedFieldsLbl = new Label();
            _tableLayoutPanel = new DBufferedTableLayoutPanel();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();

            _linkedFieldsLbl.AutoSize = true;
            _linkedFieldsLbl.Dock = DockStyle.Bottom;
            _linkedFieldsLbl.Location = new Point(16, 284);
            _linkedFieldsLbl.Name = "_linkedFieldsLbl";
            _linkedFieldsLbl.Size = new Size(363, 13);
            _linkedFieldsLbl.TabIndex = 5;
            _linkedFieldsLbl.Text = "Linked fields:";

            _tableLayoutPanel.AutoScroll = true;
            _tableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.InsetDouble;
            _tableLayoutPanel.ColumnCount = 1;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.Controls.Add(_linkedFieldsLbl, 0, 0);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(10);
            _tableLayoutPanel.RowCount = 1;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new Size(395, 310);
            _tableLayoutPanel.TabIndex = 8;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "SizeMappedFieldsWizardPage";
            Size = new Size(395, 310);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}

/*
 * Builds a wizard page that shows one size-mapping control per port name and checks that no class
 * column is linked twice. On the first entry it reads the class definition's properties and the
 * sorted column names of the external "Port" table, then adds a SizeMappingUserControl for each
 * PortName value except PRIVATE. Each control is bound to the saved PortColumnInfo for its port,
 * or to a new one. UpdateLinkConfig writes a port's mapping back into
 * Wizard.SpecDrivenConfig.MappedPortColumns. Leaving the page runs the duplicate check and keeps
 * the user on the page if it fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    internal partial class WizardPage07_SizeMappedFields : LinkConfigWizardPage
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Starts true so the rows of port controls are built on the first entry only.
        /// OnEnterWizardPage clears it afterwards, so a later entry does not add a second set of
        /// rows.
        /// </summary>
        private bool _updatingDataGrid = true;

        public WizardPage07_SizeMappedFields(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Removing the handler before adding it keeps it from being registered twice. The
            // Disposed handler detaches it so the static event stops calling a disposed page.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            Localize();

            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
        }
               
        public override bool IsCompleted
        {
            get
            {
                // The page is complete when catalog data is disabled, or when at least one class
                // spec column is configured. A null list counts as none.
                return (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled == false) ||
                       (SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns != null &&
                        SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count > 0);
            }
        }

        public override string PageName
        {
            get
            {
                return PlantToolsResources.SizeMappedFields_PageName;
            }
        }

        public override string PageDescription
        {
            get
            {
                return PlantToolsResources.SizaeMappedFields_Description;
            }
        }

        public override string PageTitle
        {
            get
            {
                return Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")";
            }
        }


        public override void OnEnterWizardPage()
        {
            if (_updatingDataGrid)
            {
                UpdateControls();
            }

            _updatingDataGrid = false;
        }

        public override bool OnLeaveWizardPage()
        {
            try
            {
                ValidateLinkFields();
            }
            catch (ValidationException e)
            {
                ShowError(e.Message);
                // Returning false keeps the wizard on this page after the error is shown.
                return false;
            }

            return true;
        }
                
        public void UpdateLinkConfig(PortColumnInfo portColumnInfo)
        {
            // Looks the port up by name. An unknown port gets a new entry appended, and a known
            // port has its mapped columns replaced, so this path never adds a port name twice. The
            // event afterwards lets the wizard check IsCompleted again.
            var pci = Wizard.SpecDrivenConfig.MappedPortColumns.Find(bk => (bk.PortName == portColumnInfo.PortName));
            if (pci == null)
            {
                pci = new PortColumnInfo(portColumnInfo.PortName) { MappedColumns = portColumnInfo.MappedColumns };
                Wizard.SpecDrivenConfig.MappedPortColumns.Add(pci);
            }
            else
            {
                pci.MappedColumns = portColumnInfo.MappedColumns;
            }

            RaiseCompletedStatusChangedEvent();
        }

        private void Localize()
        {
            _linkedFieldsLbl.Text = PlantToolsResources.ClassProperty;
        }

        private void OnCurrentLanguageChanged(object sender, System.EventArgs e)
        {
            Localize();
        }
        
        private void ValidateLinkFields()
        {
            // Puts the plain mapped columns and every port's mappings into one list. This catches
            // a class column that is used both in a plain mapping and in a port mapping, or in two
            // ports.
            List<LinkedPortColumnInfo> linkColumns = new List<LinkedPortColumnInfo>();
            foreach (MappedColumnInfo mci in SpecDrivenConfig.MappedColumns)
            {
                LinkedPortColumnInfo lci = new LinkedPortColumnInfo()
                                               {
                                                   ClassColumn = mci.ClassColumn,
                                                   ExternalColumn = mci.ExternalColumn
                                               };
                linkColumns.Add(lci);
            }

            foreach (PortColumnInfo pci in SpecDrivenConfig.MappedPortColumns)
            {
                linkColumns.AddRange(pci.MappedColumns);
            }

            // Compares each entry with every later entry and throws on the first repeated
            // ClassColumn, naming it in the message. For example, with A, B, A the match is found
            // at i=0 and j=2, and the error names A.
            for (int i = 0; i < linkColumns.Count; i++)
            {
                var lci1 = linkColumns[i];
                for (int j = i + 1; j < linkColumns.Count; j++)
                {
                    var lci2 = linkColumns[j];
                    if (lci1.ClassColumn == lci2.ClassColumn)
                    {
                        throw new ValidationException(string.Format(PlantToolsResources.DuplicateClassColumn, lci1.ClassColumn));                            
                    }
                }
            }
        }
        
        private void UpdateControls()
        {
            // Without a class definition or an external data source, the method returns before
            // adding any rows.
            IClassDefinition classDefinition = Wizard.LinkConfigClassDefinition;
            if (classDefinition == null)
            {
                return;
            }

            if (Wizard.ExternalDataSource == null)
            {
                return;
            }

            // The same class property map and the same sorted external column names are passed to
            // every port control.
            Dictionary<string, string> classProperties = SpecDrivenLinkConfiguration.GetAllProperties(classDefinition, out Dictionary<string, IClassPropertyDefinition> propertyMap, true);
            List<string> externalColumns = Wizard.ExternalDataSource.GetTableColumnNames("Port");
            externalColumns.Sort();

            string[] names = Enum.GetNames(typeof(PortName));
            // Rows start at 1 because row 0 holds the linked-fields label. Each port grows
            // RowCount by one and fills the new row.
            int row = 1;
            foreach (string portName in names)
            {              
                if (portName == PortName.PRIVATE.ToString())
                    continue;

                // Uses the saved entry so the control shows existing mappings. Otherwise it uses a
                // new PortColumnInfo that is not in the config yet; UpdateLinkConfig adds it
                // later.
                var pci = Wizard.SpecDrivenConfig.MappedPortColumns.Find(bk => (bk.PortName == portName));
                if (pci == null)
                {
                    pci = new PortColumnInfo(portName);
                }

                var ctrl = new SizeMappingUserControl(Wizard, pci, externalColumns, classProperties)
                {
                    Dock = DockStyle.Fill
                };
                ControlUtils.SetControlDoubleBuffer(ctrl);

                _tableLayoutPanel.RowCount++;
                _tableLayoutPanel.Controls.Add(ctrl, 0, row);
                row++;                
            }
        }
    }
}

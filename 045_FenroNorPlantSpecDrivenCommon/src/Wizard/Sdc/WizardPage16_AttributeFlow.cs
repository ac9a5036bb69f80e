/*
 * Edits the attribute-flow section of the spec-driven configuration. The main control is a grid
 * with one row per pipe-line property, with columns for check points and for user rules; there are
 * also checkboxes and four pairs of port prefix and suffix boxes. On entering the page,
 * UpdateControls copies SpecDrivenConfig.AttributeFlowSettings into the controls while
 * _updatingControls is set, building the grid columns before the rows. After that, each checkbox
 * and text box writes its own setting straight back. Grid edits, row removals and leaving the page
 * rebuild the whole AttributeFlowProperties list through UpdateConfiguration, matching old entries
 * by name so that their GUIDs carry over. Adding or removing a user rule changes the rule
 * definitions and then rebuilds every control from the configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc {
    /// <summary>
    /// Wizard page whose controls read from and write to the wizard's SpecDrivenConfig directly, so
    /// the configuration already holds every edit before the page is left.
    /// </summary>
    public class WizardPage16_AttributeFlow : LinkConfigWizardPage
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Column names of the DataTable behind the property combo box: Name holds the key stored
        /// in the configuration, and DisplayName holds the text the user sees.
        /// </summary>
        private const string NameColumn = "Name";
        private const string DisplayNameColumn = "DisplayName";
        /// <summary>
        /// Name of the grid's first column, which UpdateConfiguration uses to read each row's
        /// chosen property.
        /// </summary>
        private const string PropertyNameColumnName = "PropertyName";

        /// <summary>
        /// Set while UpdateControls loads the configuration into the controls. Every change handler
        /// returns early while it is true, so events raised by that loading never write back into
        /// the configuration.
        /// </summary>
        private bool _updatingControls = false;
        /// <summary>
        /// One shared context menu for removing a user rule; its Tag holds the rule definition of
        /// the column header that was right-clicked.
        /// </summary>
        private ContextMenuStrip _removeUserRuleContextMenu;

        public WizardPage16_AttributeFlow(LinkConfigWizard wizard) : base(wizard) {
            // Removing the handler before adding it means a handler is never attached twice to the
            // static language event; Dispose detaches it again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);

            Localize();
            _chkBoxImageLbl.Image = PlantToolsResources.CheckedBoxImage;

            _removeUserRuleContextMenu = new ContextMenuStrip();
            // The menu's only item removes the rule whose definition
            // OnDataGridView_ColumnHeaderMouseClick stored in the menu's Tag.
            _removeUserRuleContextMenu.Items.Add(PlantToolsResources.AttributeFlowWizardPage_RemoveRule).Click += OnRemoveUserRule_Click;
        }

        /// <summary>
        /// The page never blocks navigation, because every input is optional.
        /// </summary>
        public override bool IsCompleted => true;

        public override string PageName => PlantToolsResources.AttributeFlowWizardPage_Name;

        public override string PageDescription => PlantToolsResources.AttributeFlowWizardPage_Description;

        public override string PageTitle => Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")";

        /// <summary>
        /// Reloads the controls from the configuration each time the page is shown, so changes made
        /// on other pages appear here.
        /// </summary>
        public override void OnEnterWizardPage() {
            UpdateControls();

            Localize();

            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Writes the grid into the configuration once more before the page is left. Exceptions are
        /// swallowed, so the method always returns true and the wizard can move on.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            try
            {
                UpdateConfiguration();
            }
            catch (Exception)
            {
                // ignored
            }

            return true;
        }

        /// <summary>
        /// Sets every user-visible text from the resources. It runs at construction, on each page
        /// entry and whenever the language changes.
        /// </summary>
        private void Localize() {
            _enableAttributeFlowChkBox.Text = PlantToolsResources.AttributeFlowWizardPage_EnableAttributeFlow;
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Text = PlantToolsResources.AttributeFlowWizardPage_TriggerAttributeFlowForSegmentBreakers;
            _infoLbl.Text = PlantToolsResources.AttributeFlowWizardPage_Info;
            _checkedBoxDescriptionLbl.Text = PlantToolsResources.AttributeFlowWizardPage_CheckBoxDescription;
            _plgInfoLbl.Text = PlantToolsResources.AttributeFlowWizardPage_PLGInfo;
            _addRuleBtn.Text = PlantToolsResources.AttributeFlowWizardPage_AddRule;
            _storePLSPropertiesInSymbolChkBox.Text = PlantToolsResources.AttributeFlowWizardPage_StorePLSValuesInSymbol;
            _storeValuesOnlyForSegmentBreakersChkBox.Text = PlantToolsResources.AttributeFlowWizardPage_StoreValuesOnlyForSegmentBreakers;
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Text = PlantToolsResources.AttributeFlowWizardPage_StoreValuesOnlyForPropertiesWithNoAttributeFlow;

            // The four port labels differ only by the number appended to the localized word, for
            // example "Port 3".
            _port1Lbl.Text = PlantToolsResources.Port + " 1";
            _port2Lbl.Text = PlantToolsResources.Port + " 2";
            _port3Lbl.Text = PlantToolsResources.Port + " 3";
            _port4Lbl.Text = PlantToolsResources.Port + " 4";

            _suffix1Lbl.Text = PlantToolsResources.Suffix + ":";
            _suffix2Lbl.Text = PlantToolsResources.Suffix + ":";
            _suffix3Lbl.Text = PlantToolsResources.Suffix + ":";
            _suffix4Lbl.Text = PlantToolsResources.Suffix + ":";
            _prefix1Lbl.Text = PlantToolsResources.Prefix + ":";
            _prefix2Lbl.Text = PlantToolsResources.Prefix + ":";
            _prefix3Lbl.Text = PlantToolsResources.Prefix + ":";
            _prefix4Lbl.Text = PlantToolsResources.Prefix + ":";
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e) {
            Localize();
        }

        /// <summary>
        /// Loads all settings into the controls. The try/finally clears _updatingControls even if
        /// loading throws, so the handlers do not stay disabled.
        /// </summary>
        private void UpdateControls() {
            try {
                _updatingControls = true;

                _enableAttributeFlowChkBox.Checked = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowEnabled;

                _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Checked =
                    SpecDrivenConfig.AttributeFlowSettings.TriggerAttributeFlowWhenDeletingSegmentBreakers;

                _storePLSPropertiesInSymbolChkBox.Checked =
                    SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Enabled;

                _storeValuesOnlyForSegmentBreakersChkBox.Checked =
                    SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.StoreValuesOnlyForSegmentBreakers;
                _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Checked =
                    SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.StoreValuesOnlyForPropertiesWithNoAttributeFlow;

                _prefix1TxtBox.Text = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port1Prefix;
                _prefix2TxtBox.Text = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port2Prefix;
                _prefix3TxtBox.Text = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port3Prefix;
                _prefix4TxtBox.Text = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port4Prefix;

                _suffix1TxtBox.Text = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port1Suffix;
                _suffix2TxtBox.Text = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port2Suffix;
                _suffix3TxtBox.Text = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port3Suffix;
                _suffix4TxtBox.Text = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port4Suffix;

                // The port prefix and suffix panel is usable only while storing values in the
                // symbol is checked; the checkbox handler keeps this in step afterwards.
                _portsTableLayoutPanel.Enabled = _storePLSPropertiesInSymbolChkBox.Checked;

                // The columns must exist before the rows are filled, because UpdateGridViewData
                // addresses cells by column name.
                CreateGridColumns();
                UpdateGridViewData();
            }
            finally {
                _updatingControls = false;
            }
        }

        /// <summary>
        /// Builds three kinds of columns: a combo column of pipe-line properties, one checkbox
        /// column per AttributeFlowCheckPoint value named by ToString(), and one checkbox column
        /// per user-rule definition named by its class name. These names are what
        /// UpdateGridViewData and UpdateConfiguration use to find cells.
        /// </summary>
        private void CreateGridColumns() {
            _dataGridView.Columns.Clear();
            // Header visual styles must be off, or the gray header fore color set below would not
            // show.
            _dataGridView.EnableHeadersVisualStyles = false;

            // -----------------------------------------
            // First column
            // -----------------------------------------

            DataGridViewComboBoxColumn pipeLinesPropertiesColumn = new DataGridViewComboBoxColumn {
                Name = PropertyNameColumnName,
                HeaderText = PlantToolsResources.AttributeFlowWizardPage_PropertyName,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                MinimumWidth = 120,
            };
            _dataGridView.Columns.Add(pipeLinesPropertiesColumn);

            // If the wizard has no pipe-line class definition, this returns null and the combo
            // column is left without a data source.
            DataTable pipeLinePropertiesDt = GenerateDataTableWithPipeLinesProperties();
            if (pipeLinePropertiesDt != null) {
                pipeLinesPropertiesColumn.DataSource = pipeLinePropertiesDt;
                pipeLinesPropertiesColumn.ValueMember = NameColumn;
                pipeLinesPropertiesColumn.DisplayMember = DisplayNameColumn;
                pipeLinesPropertiesColumn.DropDownWidth = EstablishDropDownWidth(pipeLinePropertiesDt);
            }

            // -----------------------------------------
            // Attribute flow location columns
            // -----------------------------------------

            ICollection<AttributeFlowCheckPoint> attributeFlowLocations = Enum.GetValues(typeof(AttributeFlowCheckPoint)) as ICollection<AttributeFlowCheckPoint>;
            // Enum.GetValues returns a typed array of the enum, so the cast to ICollection gives
            // every check-point value in declaration order; the null check only guards the cast.
            if (attributeFlowLocations != null)
                foreach (AttributeFlowCheckPoint attributeFlowLocation in attributeFlowLocations) {
                    DataGridViewCheckBoxColumn attributeFlowLocationColumn = new DataGridViewCheckBoxColumn {Name = attributeFlowLocation.ToString()};

                    // Header text is broken across lines to keep the columns narrow. A display
                    // name such as "A-B C" becomes three lines: "A-", "B" and "C".
                    string headerText = attributeFlowLocation.DisplayName();
                    headerText = headerText.Replace("-", "-" + Environment.NewLine);
                    headerText = headerText.Replace(" ", Environment.NewLine);
                    attributeFlowLocationColumn.HeaderText = headerText;
                    // The enum value is stored in the Tag. A right-click on this header then finds
                    // no AttributeFlowUserRuleDefinition, so no remove menu appears for
                    // check-point columns.
                    attributeFlowLocationColumn.Tag = attributeFlowLocation;
                    // Check-point columns are drawn in gray, while user-rule columns keep the
                    // default color, so the two kinds can be told apart in the grid.
                    attributeFlowLocationColumn.DefaultCellStyle.ForeColor = Color.Gray;
                    attributeFlowLocationColumn.HeaderCell.Style.ForeColor = Color.Gray;

                    _dataGridView.Columns.Add(attributeFlowLocationColumn);
                }

            // -----------------------------------------
            // User class columns
            // -----------------------------------------

            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions != null) {
                foreach (AttributeFlowUserRuleDefinition attributeFlowUserRuleDef in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions) {
                    DataGridViewCheckBoxColumn attributeFlowUserRuleColumn = new DataGridViewCheckBoxColumn {Name = attributeFlowUserRuleDef.ClassName};

                    // The header shows the class's localized display name, but the column name
                    // stays the raw class name, which is the key used in the configuration.
                    string headerText = Wizard.Project.PnIdProjectPart.Database.GetLocalizedClassDisplayName(
                        attributeFlowUserRuleDef.ClassName);
                    headerText = headerText.Replace("-", "-" + Environment.NewLine);
                    headerText = headerText.Replace(" ", Environment.NewLine);
                    attributeFlowUserRuleColumn.HeaderText = headerText;
                    // The definition stored in the Tag is what the header right-click hands to the
                    // remove menu.
                    attributeFlowUserRuleColumn.Tag = attributeFlowUserRuleDef;

                    _dataGridView.Columns.Add(attributeFlowUserRuleColumn);
                }
            }
        }

        /// <summary>
        /// Measures each display name in the grid's font and takes the widest one, then adds room
        /// for a vertical scroll bar. For example, a widest text of 180 pixels and a 17-pixel
        /// scroll bar give a drop-down 197 pixels wide.
        /// </summary>
        private int EstablishDropDownWidth(DataTable pipeLinePropertiesDt) {
            int dropDownWidth = 0;
            foreach (DataRow row in pipeLinePropertiesDt.Rows) {
                if (row[DisplayNameColumn] != null) {
                    int propertyWidth = TextRenderer.MeasureText(row[DisplayNameColumn].ToString(), _dataGridView.Font).Width;
                    if (propertyWidth > dropDownWidth) {
                        dropDownWidth = propertyWidth;
                    }
                }
            }
            return dropDownWidth + SystemInformation.VerticalScrollBarWidth;
        }

        private void UpdateGridViewData() {
            // Clearing the rows raises RowsRemoved. Only the _updatingControls flag stops that
            // handler from rebuilding the configuration from an empty grid, which would wipe
            // AttributeFlowProperties before the rows are refilled.
            _dataGridView.Rows.Clear();

            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties != null) {
                // -----------------------------------------
                // Fill data from configuration
                // -----------------------------------------

                foreach (AttributeFlowProperty attributeFlowProperty in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties) {
                    // Adding a row with a single value fills only the property combo cell. If the
                    // stored name is missing from the combo's values, the grid raises DataError,
                    // which the empty handler absorbs.
                    int newIndex = _dataGridView.Rows.Add(attributeFlowProperty.PropertyName);
                    DataGridViewRow newRow = _dataGridView.Rows[newIndex];

                    if (attributeFlowProperty.PassCheckPoints != null) {
                        foreach (AttributeFlowCheckPoint attributeFlowLocation in attributeFlowProperty.PassCheckPoints) {
                            // Only listed check points are set to true. The other checkbox cells
                            // stay null, and UpdateConfiguration reads null as unchecked.
                            newRow.Cells[attributeFlowLocation.ToString()].Value = true;
                        }
                    }

                    if (attributeFlowProperty.UserRules != null) {
                        foreach (AttributeFlowUserRule attributeFlowUserPoint in attributeFlowProperty.UserRules) {
                            // The stored IsSet value is copied for each rule. This relies on a
                            // column existing for each rule's class, which RemoveUserRule keeps
                            // true by removing a definition and its rules together.
                            newRow.Cells[attributeFlowUserPoint.ClassName].Value = attributeFlowUserPoint.IsSet;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds AttributeFlowProperties entirely from the grid rows. Rows with no property
        /// chosen are dropped; each remaining row yields its checked check points and one rule per
        /// current user-rule definition. GUIDs are copied from the old entries that match by name.
        /// </summary>
        private void UpdateConfiguration() {
            // The previous list is kept so that GUIDs can be looked up after the new list replaces
            // it.
            List<AttributeFlowProperty> attributeFlowProperaties = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties;

            List<AttributeFlowProperty> newConfigProperties = new List<AttributeFlowProperty>();
            foreach (DataGridViewRow row in _dataGridView.Rows) {
                AttributeFlowProperty oldAttributeFlowProperty = null;
                string propertyName = null;
                if (row.Cells[PropertyNameColumnName].Value != null) {
                    propertyName = row.Cells[PropertyNameColumnName].Value.ToString();
                }

                // A row whose combo is empty or null, such as a blank row, contributes nothing to
                // the configuration.
                if (!string.IsNullOrEmpty(propertyName)) {
                    AttributeFlowProperty newAttributeFlowProperty = new AttributeFlowProperty {
                        PropertyName = propertyName,
                        PassCheckPoints = new List<AttributeFlowCheckPoint>()
                    };

                    if (attributeFlowProperaties != null && attributeFlowProperaties.Count > 0) {
                        // The match is by exact, case-sensitive property name, and the first match
                        // wins. If two rows pick the same property, both get that entry's GUID.
                        oldAttributeFlowProperty = attributeFlowProperaties.FirstOrDefault(o => o.PropertyName.Equals(propertyName));
                        if (oldAttributeFlowProperty != null) {
                            newAttributeFlowProperty.AttributeFlowPropertyGuid = oldAttributeFlowProperty.AttributeFlowPropertyGuid;
                        }
                    }

                    newConfigProperties.Add(newAttributeFlowProperty);


                    var attributeFlowLocations = Enum.GetValues(typeof(AttributeFlowCheckPoint)) as ICollection<AttributeFlowCheckPoint>;
                    if (attributeFlowLocations != null)
                        foreach (AttributeFlowCheckPoint attributeFlowLocation in attributeFlowLocations) {
                            // A null cell means the box was never ticked and counts as false; any
                            // other value is cast to bool.
                            if (row.Cells[attributeFlowLocation.ToString()].Value != null && (bool)row.Cells[attributeFlowLocation.ToString()].Value) {
                                newAttributeFlowProperty.PassCheckPoints.Add(attributeFlowLocation);
                            }
                        }

                    List<AttributeFlowUserRule> oldUserRules = null;
                    if (oldAttributeFlowProperty != null) {
                        oldUserRules = oldAttributeFlowProperty.UserRules;
                    }

                    // The rule list is rebuilt with exactly one entry per current definition.
                    // Stored rules for classes no longer defined are not carried over, and a newly
                    // added class gets IsSet false until it is ticked.
                    newAttributeFlowProperty.UserRules = new List<AttributeFlowUserRule>();

                    if (SpecDrivenConfig != null &&
                        SpecDrivenConfig.AttributeFlowSettings != null && SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions != null) {
                        foreach (AttributeFlowUserRuleDefinition attributeFlowUserRuleDef in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions) {
                            bool isSet = false;
                            if (row.Cells[attributeFlowUserRuleDef.ClassName].Value != null) {
                                isSet = (bool)row.Cells[attributeFlowUserRuleDef.ClassName].Value;
                            }

                            AttributeFlowUserRule newAttributeFlowUserRule = new AttributeFlowUserRule {
                                ClassName = attributeFlowUserRuleDef.ClassName,
                                IsSet = isSet
                            };

                            if (oldUserRules != null) {
                                AttributeFlowUserRule oldAttributeFlowUserRule =
                                    oldUserRules.FirstOrDefault(o => o.ClassName.Equals(attributeFlowUserRuleDef.ClassName));
                                if (oldAttributeFlowUserRule != null) {
                                    // A rule whose class was already stored on the old property
                                    // keeps that rule's GUID; a new class keeps whatever GUID its
                                    // constructor gives it.
                                    newAttributeFlowUserRule.AttributeFlowUserRuleGuid = oldAttributeFlowUserRule.AttributeFlowUserRuleGuid;
                                }
                            }

                            newAttributeFlowProperty.UserRules.Add(newAttributeFlowUserRule);
                        }
                    }
                }
            }

            // Replacing the whole list means any property no longer shown in the grid leaves the
            // configuration.
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties = newConfigProperties;
        }

        private DataTable GenerateDataTableWithPipeLinesProperties() {
            IClassDefinition pipeLinesClassDef = Wizard.PipeLinesClassDefinition;
            if (pipeLinesClassDef == null) {
                return null;
            }

            Dictionary<string, IClassPropertyDefinition> propertyDefs;
            var allProperties = SpecDrivenLinkConfiguration.GetAllProperties(pipeLinesClassDef, out propertyDefs, false);

            DataTable dt = new DataTable();
            DataColumn nameCol = new DataColumn(NameColumn);
            DataColumn displayNameCol = new DataColumn(DisplayNameColumn);

            dt.Columns.Add(nameCol);
            dt.Columns.Add(displayNameCol);

            foreach (KeyValuePair<string, string> entry in allProperties.OrderBy(entry => entry.Value)) {
                DataRow dr = dt.NewRow();
                dr[NameColumn] = entry.Key;
                dr[DisplayNameColumn] = entry.Value;
                dt.Rows.Add(dr);

            }

            return dt;
        }

        /// <summary>
        /// Adds a user-rule definition for the chosen class and rebuilds the controls so the new
        /// column appears. Existing rows show that column empty until it is ticked.
        /// </summary>
        private void AddNewRule(string className) {
            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions != null) {
                foreach (AttributeFlowUserRuleDefinition curentDef in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions) {
                    // Class names are compared exactly; a class already in use is rejected with an
                    // error, and nothing changes.
                    if (curentDef.ClassName == className) {
                        ShowError(PlantToolsResources.AttributeFlowWizardPage_AddRule_ClassAlreadyUsed);
                        return;
                    }
                }
            }

            // The definitions list is created on first use, because the configuration may not have
            // one yet.
            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions == null) {
                SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions = new List<AttributeFlowUserRuleDefinition>();
            }

            AttributeFlowUserRuleDefinition newDef = new AttributeFlowUserRuleDefinition {
                ClassName = className
            };

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions.Add(newDef);

            // Rebuilding the controls adds the new column. Grid edits are already in the
            // configuration because cell changes call UpdateConfiguration, so those edits survive
            // the rebuild.
            UpdateControls();
        }

        /// <summary>
        /// Removes the definition and the matching rule from every property, then rebuilds the
        /// controls. This keeps the stored rules and the grid columns in step. A null argument does
        /// nothing.
        /// </summary>
        private void RemoveUserRule(AttributeFlowUserRuleDefinition ruleDef) {
            if (ruleDef == null) {
                return;
            }

            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions != null) {
                foreach (AttributeFlowUserRuleDefinition curentDef in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions) {
                    if (curentDef.ClassName == ruleDef.ClassName) {
                        // The loop must break right after Remove, because continuing a foreach
                        // over a List that has just changed throws InvalidOperationException.
                        SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions.Remove(curentDef);
                        break;
                    }
                }
            }

            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties != null) {
                foreach (AttributeFlowProperty attributeFlowProperty in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties) {
                    if (attributeFlowProperty.UserRules != null) {
                        foreach (AttributeFlowUserRule curentRule in attributeFlowProperty.UserRules) {
                            if (curentRule.ClassName == ruleDef.ClassName) {
                                // Only the first rule with this class is removed from each
                                // property, and the break again avoids enumerating a modified
                                // list.
                                attributeFlowProperty.UserRules.Remove(curentRule);
                                break;
                            }
                        }
                    }
                }
            }

            UpdateControls();
        }

        /// <summary>
        /// Copies all eight prefix and suffix boxes into the configuration whenever any one of them
        /// changes. During UpdateControls the guard matters: setting the first box would otherwise
        /// write the other seven boxes' old text over the values still waiting to be loaded.
        /// </summary>
        private void HandlePrefixSuffixChanged() {
            if (_updatingControls) {
                return;
            }

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port1Prefix = _prefix1TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port2Prefix = _prefix2TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port3Prefix = _prefix3TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port4Prefix = _prefix4TxtBox.Text;

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port1Suffix = _suffix1TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port2Suffix = _suffix2TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port3Suffix = _suffix3TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port4Suffix = _suffix4TxtBox.Text;
        }

        #region Events

        /// <summary>
        /// Handling DataError with an empty body stops the grid from showing its default error
        /// dialog. That dialog would appear, for example, when a stored property name is not among
        /// the combo's values.
        /// </summary>
        private void OnDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            // intentionally left blank
        }

        /// <summary>
        /// Rebuilds the configuration after each committed cell change. Exceptions are swallowed,
        /// so a failed rebuild leaves the previous configuration in place.
        /// </summary>
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            if (_updatingControls)
                return;

            try {
                // An index of -1 refers to a header cell, which holds no data.
                if (e.RowIndex != -1 && e.ColumnIndex != -1) {
                    UpdateConfiguration();
                }
            }
            catch (Exception) {
                // ignored
            }
        }

        private void OnEnableAttributeFlowChkBox_CheckedChanged(object sender, EventArgs e) {
            if (_updatingControls)
                return;

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowEnabled = _enableAttributeFlowChkBox.Checked;
        }

        private void OnTriggerAttributeFlowWhenDeletingSegmentBreakersCheckBox_CheckedChanged(object sender, EventArgs e) {
            if (_updatingControls)
                return;

            SpecDrivenConfig.AttributeFlowSettings.TriggerAttributeFlowWhenDeletingSegmentBreakers = _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Checked;
        }

        /// <summary>
        /// When the user deletes rows, the configuration is rebuilt without them. Rows.Clear inside
        /// UpdateControls is skipped by the flag.
        /// </summary>
        private void OnDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e) {
            if (_updatingControls)
                return;

            try {
                UpdateConfiguration();
            }
            catch (Exception) {
                // ignored
            }
        }

        private void OnAddRuleBtn_Click(object sender, EventArgs e) {
            // The class picker is disposed by using whatever the dialog result is; a rule is added
            // only on OK.
            using (ClassSelectionForm classSelectionForm = new ClassSelectionForm(Wizard.Project)) {
                if (classSelectionForm.ShowDialog() == DialogResult.OK) {
                    string className = classSelectionForm.SelectedClassName;
                    AddNewRule(className);
                }
            }
        }

        /// <summary>
        /// The definition in Tag was stored by the header right-click handler. The user must
        /// confirm with Yes before the rule is removed.
        /// </summary>
        private void OnRemoveUserRule_Click(object sender, EventArgs e) {
            if (_removeUserRuleContextMenu.Tag != null) {
                AttributeFlowUserRuleDefinition attributeFlowUserRuleDef = _removeUserRuleContextMenu.Tag as AttributeFlowUserRuleDefinition;

                if (attributeFlowUserRuleDef != null) {
                    if (ShowYesNoQuestion(PlantToolsResources.AttributeFlowWizardPage_RemoveRule_Confirmation) == DialogResult.Yes) {
                        RemoveUserRule(attributeFlowUserRuleDef);
                    }
                }
            }
        }

        /// <summary>
        /// Only a right-click on a user-rule column header opens the remove menu, because
        /// check-point columns carry an enum Tag that the cast turns into null. The menu opens at
        /// the cursor.
        /// </summary>
        private void OnDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            if (e.Button == MouseButtons.Right && e.ColumnIndex >= 0 && e.ColumnIndex < _dataGridView.Columns.Count) {
                AttributeFlowUserRuleDefinition attributeFlowUserRuleDef = _dataGridView.Columns[e.ColumnIndex].Tag as AttributeFlowUserRuleDefinition;

                if (attributeFlowUserRuleDef != null) {
                    _removeUserRuleContextMenu.Tag = attributeFlowUserRuleDef;
                    _removeUserRuleContextMenu.Show(Cursor.Position);
                }
            }
        }

        /// <summary>
        /// The panel follows the checkbox before the guard, so it stays in step even while
        /// UpdateControls is loading; only the configuration write is suppressed then.
        /// </summary>
        private void OnStorePLSPropertiesInSymbolChkBox_CheckedChanged(object sender, EventArgs e) {
            _portsTableLayoutPanel.Enabled = _storePLSPropertiesInSymbolChkBox.Checked;

            if (_updatingControls)
                return;

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Enabled = _storePLSPropertiesInSymbolChkBox.Checked;
        }

        private void OnStoreValuesOnlyForSegmentBreakersChkBox_CheckedChanged(object sender, EventArgs e) {
            if (_updatingControls)
                return;

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.StoreValuesOnlyForSegmentBreakers = _storeValuesOnlyForSegmentBreakersChkBox.Checked;
        }

        private void OnStoreValuesOnlyForPropsWithNoAttributeFlowChkBox_CheckedChanged(object sender, EventArgs e) {
            if (_updatingControls)
                return;

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.StoreValuesOnlyForPropertiesWithNoAttributeFlow = _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Checked;
        }

        /// <summary>
        /// All eight prefix and suffix text boxes use the same shared handler, which writes every
        /// port value together.
        /// </summary>
        private void OnPrefix1TxtBox_TextChanged(object sender, EventArgs e) {
            HandlePrefixSuffixChanged();
        }

        private void OnSuffix1TxtBox_TextChanged(object sender, EventArgs e) {
            HandlePrefixSuffixChanged();
        }

        private void OnPrefix2TxtBox_TextChanged(object sender, EventArgs e) {
            HandlePrefixSuffixChanged();
        }

        private void OnSuffix2TxtBox_TextChanged(object sender, EventArgs e) {
            HandlePrefixSuffixChanged();
        }

        private void OnPrefix3TxtBox_TextChanged(object sender, EventArgs e) {
            HandlePrefixSuffixChanged();
        }

        private void OnSuffix3TxtBox_TextChanged(object sender, EventArgs e) {
            HandlePrefixSuffixChanged();
        }

        private void OnPrefix4TxtBox_TextChanged(object sender, EventArgs e) {
            HandlePrefixSuffixChanged();
        }

        private void OnSuffix4TxtBox_TextChanged(object sender, EventArgs e) {
            HandlePrefixSuffixChanged();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The designer never creates components, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private CheckBox _enableAttributeFlowChkBox;
        private DataGridView _dataGridView;
        private Label _infoLbl;
        private Label _plgInfoLbl;
        private Label _chkBoxImageLbl;
        private Label _checkedBoxDescriptionLbl;
        private DevExpress.XtraEditors.SimpleButton _addRuleBtn;
        internal CheckBox _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox;
        private CheckBox _storePLSPropertiesInSymbolChkBox;
        private TableLayoutPanel _portsTableLayoutPanel;
        private Label _port1Lbl;
        private Label _port2Lbl;
        private Label _port3Lbl;
        private Label _port4Lbl;
        private Label _prefix1Lbl;
        private Label _suffix1Lbl;
        private Label _prefix2Lbl;
        private Label _prefix3Lbl;
        private Label _prefix4Lbl;
        private Label _suffix2Lbl;
        private Label _suffix3Lbl;
        private Label _suffix4Lbl;
        private TextBox _prefix1TxtBox;
        private TextBox _prefix2TxtBox;
        private TextBox _prefix3TxtBox;
        private TextBox _prefix4TxtBox;
        private TextBox _suffix1TxtBox;
        private TextBox _suffix2TxtBox;
        private TextBox _suffix3TxtBox;
        private TextBox _suffix4TxtBox;
        private CheckBox _storeValuesOnlyForSegmentBreakersChkBox;
        private CheckBox _storeValuesOnlyForPropsWithNoAttributeFlowChkBox;

        /// <summary>
        /// Detaching from the static language event stops it from keeping this page alive, and from
        /// calling Localize on a disposed page.
        /// </summary>
        protected override void Dispose(bool disposing) {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out an 11-row table. Row 0 holds the enable checkbox and the Add rule button, row 1
        /// the grid, which takes the spare height, row 3 the trigger checkbox and row 5 the
        /// store-values checkbox. Row 6 holds the 110-pixel ports panel, and rows 8 to 10 hold the
        /// info lines. The control events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent() {
            _tableLayoutPanel = new TableLayoutPanel();
            _enableAttributeFlowChkBox = new CheckBox();
            _dataGridView = new DataGridView();
            _infoLbl = new Label();
            _plgInfoLbl = new Label();
            _chkBoxImageLbl = new Label();
            _checkedBoxDescriptionLbl = new Label();
            _addRuleBtn = new DevExpress.XtraEditors.SimpleButton();
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox = new CheckBox();
            _storePLSPropertiesInSymbolChkBox = new CheckBox();
            _portsTableLayoutPanel = new TableLayoutPanel();
            _port1Lbl = new Label();
            _port2Lbl = new Label();
            _port3Lbl = new Label();
            _port4Lbl = new Label();
            _prefix1Lbl = new Label();
            _suffix1Lbl = new Label();
            _prefix2Lbl = new Label();
            _prefix3Lbl = new Label();
            _prefix4Lbl = new Label();
            _suffix2Lbl = new Label();
            _suffix3Lbl = new Label();
            _suffix4Lbl = new Label();
            _prefix1TxtBox = new TextBox();
            _prefix2TxtBox = new TextBox();
            _prefix3TxtBox = new TextBox();
            _prefix4TxtBox = new TextBox();
            _suffix1TxtBox = new TextBox();
            _suffix2TxtBox = new TextBox();
            _suffix3TxtBox = new TextBox();
            _suffix4TxtBox = new TextBox();
            _storeValuesOnlyForSegmentBreakersChkBox = new CheckBox();
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox = new CheckBox();
            _tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)_dataGridView).BeginInit();
            _portsTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 3;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.Controls.Add(_enableAttributeFlowChkBox, 0, 0);
            _tableLayoutPanel.Controls.Add(_dataGridView, 0, 1);
            _tableLayoutPanel.Controls.Add(_infoLbl, 0, 8);
            _tableLayoutPanel.Controls.Add(_plgInfoLbl, 0, 10);
            _tableLayoutPanel.Controls.Add(_chkBoxImageLbl, 0, 9);
            _tableLayoutPanel.Controls.Add(_checkedBoxDescriptionLbl, 1, 9);
            _tableLayoutPanel.Controls.Add(_addRuleBtn, 2, 0);
            _tableLayoutPanel.Controls.Add(_triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox, 0, 3);
            _tableLayoutPanel.Controls.Add(_storePLSPropertiesInSymbolChkBox, 0, 5);
            _tableLayoutPanel.Controls.Add(_portsTableLayoutPanel, 1, 6);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(10);
            _tableLayoutPanel.RowCount = 11;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 110F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new Size(679, 460);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _enableAttributeFlowChkBox
            // 
            _enableAttributeFlowChkBox.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_enableAttributeFlowChkBox, 2);
            _enableAttributeFlowChkBox.Dock = DockStyle.Fill;
            _enableAttributeFlowChkBox.Location = new Point(13, 13);
            _enableAttributeFlowChkBox.Name = "_enableAttributeFlowChkBox";
            _enableAttributeFlowChkBox.Size = new Size(567, 23);
            _enableAttributeFlowChkBox.TabIndex = 0;
            _enableAttributeFlowChkBox.Text = "Enable AttributeFlow";
            _enableAttributeFlowChkBox.UseVisualStyleBackColor = true;
            _enableAttributeFlowChkBox.CheckedChanged += OnEnableAttributeFlowChkBox_CheckedChanged;
            // 
            // _dataGridView
            // 
            _dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _tableLayoutPanel.SetColumnSpan(_dataGridView, 3);
            _dataGridView.Dock = DockStyle.Fill;
            _dataGridView.Location = new Point(13, 42);
            _dataGridView.Name = "_dataGridView";
            _dataGridView.Size = new Size(653, 203);
            _dataGridView.TabIndex = 1;
            _dataGridView.CellValueChanged += OnDataGridView_CellValueChanged;
            _dataGridView.ColumnHeaderMouseClick += OnDataGridView_ColumnHeaderMouseClick;
            _dataGridView.DataError += OnDataGridView_DataError;
            _dataGridView.RowsRemoved += OnDataGridView_RowsRemoved;
            // 
            // _infoLbl
            // 
            _infoLbl.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_infoLbl, 3);
            _infoLbl.Dock = DockStyle.Fill;
            _infoLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _infoLbl.Location = new Point(13, 411);
            _infoLbl.Name = "_infoLbl";
            _infoLbl.Size = new Size(653, 13);
            _infoLbl.TabIndex = 2;
            _infoLbl.Text = "Info:";
            // 
            // _plgInfoLbl
            // 
            _plgInfoLbl.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_plgInfoLbl, 3);
            _plgInfoLbl.Dock = DockStyle.Fill;
            _plgInfoLbl.Location = new Point(13, 437);
            _plgInfoLbl.Name = "_plgInfoLbl";
            _plgInfoLbl.Size = new Size(653, 13);
            _plgInfoLbl.TabIndex = 4;
            _plgInfoLbl.Text = "AttributeFlow propagates only within a pipe line group.";
            // 
            // _chkBoxImageLbl
            // 
            _chkBoxImageLbl.Dock = DockStyle.Fill;
            _chkBoxImageLbl.Location = new Point(16, 424);
            _chkBoxImageLbl.Margin = new Padding(6, 0, 3, 0);
            _chkBoxImageLbl.Name = "_chkBoxImageLbl";
            _chkBoxImageLbl.Size = new Size(13, 13);
            _chkBoxImageLbl.TabIndex = 5;
            // 
            // _checkedBoxDescriptionLbl
            // 
            _checkedBoxDescriptionLbl.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_checkedBoxDescriptionLbl, 2);
            _checkedBoxDescriptionLbl.Dock = DockStyle.Fill;
            _checkedBoxDescriptionLbl.Location = new Point(35, 424);
            _checkedBoxDescriptionLbl.Name = "_checkedBoxDescriptionLbl";
            _checkedBoxDescriptionLbl.Size = new Size(631, 13);
            _checkedBoxDescriptionLbl.TabIndex = 6;
            _checkedBoxDescriptionLbl.Text = "AttributeFlow continues";
            // 
            // _addRuleBtn
            // 
            _addRuleBtn.AutoSize = false;
            _addRuleBtn.Dock = DockStyle.Fill;
            _addRuleBtn.Location = new Point(586, 13);
            _addRuleBtn.MinimumSize = new Size(80, 0);
            _addRuleBtn.Name = "_addRuleBtn";
            _addRuleBtn.Size = new Size(80, 23);
            _addRuleBtn.TabIndex = 7;
            _addRuleBtn.Text = "Add rule";
            _addRuleBtn.Click += OnAddRuleBtn_Click;
            // 
            // _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox
            // 
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox, 4);
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Dock = DockStyle.Fill;
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Location = new Point(13, 254);
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Margin = new Padding(3, 1, 3, 1);
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Name = "_triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox";
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Size = new Size(653, 17);
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.TabIndex = 8;
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Text = "Trigger AttributeFlow when deleting segment breakers";
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.UseVisualStyleBackColor = true;
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.CheckedChanged += OnTriggerAttributeFlowWhenDeletingSegmentBreakersCheckBox_CheckedChanged;
            // 
            // _storePLSPropertiesInSymbolChkBox
            // 
            _storePLSPropertiesInSymbolChkBox.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_storePLSPropertiesInSymbolChkBox, 3);
            _storePLSPropertiesInSymbolChkBox.Dock = DockStyle.Fill;
            _storePLSPropertiesInSymbolChkBox.Location = new Point(13, 278);
            _storePLSPropertiesInSymbolChkBox.Margin = new Padding(3, 1, 3, 1);
            _storePLSPropertiesInSymbolChkBox.Name = "_storePLSPropertiesInSymbolChkBox";
            _storePLSPropertiesInSymbolChkBox.Size = new Size(653, 17);
            _storePLSPropertiesInSymbolChkBox.TabIndex = 9;
            _storePLSPropertiesInSymbolChkBox.Text = "Enable storing Pipe Line Segment values  in symbol";
            _storePLSPropertiesInSymbolChkBox.UseVisualStyleBackColor = true;
            _storePLSPropertiesInSymbolChkBox.CheckedChanged += OnStorePLSPropertiesInSymbolChkBox_CheckedChanged;
            // 
            // _portsTableLayoutPanel
            // 
            _portsTableLayoutPanel.ColumnCount = 12;
            _tableLayoutPanel.SetColumnSpan(_portsTableLayoutPanel, 2);
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _portsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            _portsTableLayoutPanel.Controls.Add(_port1Lbl, 0, 2);
            _portsTableLayoutPanel.Controls.Add(_port2Lbl, 3, 2);
            _portsTableLayoutPanel.Controls.Add(_port3Lbl, 6, 2);
            _portsTableLayoutPanel.Controls.Add(_port4Lbl, 9, 2);
            _portsTableLayoutPanel.Controls.Add(_prefix1Lbl, 1, 3);
            _portsTableLayoutPanel.Controls.Add(_suffix1Lbl, 1, 4);
            _portsTableLayoutPanel.Controls.Add(_prefix2Lbl, 4, 3);
            _portsTableLayoutPanel.Controls.Add(_prefix3Lbl, 7, 3);
            _portsTableLayoutPanel.Controls.Add(_prefix4Lbl, 10, 3);
            _portsTableLayoutPanel.Controls.Add(_suffix2Lbl, 4, 4);
            _portsTableLayoutPanel.Controls.Add(_suffix3Lbl, 7, 4);
            _portsTableLayoutPanel.Controls.Add(_suffix4Lbl, 10, 4);
            _portsTableLayoutPanel.Controls.Add(_prefix1TxtBox, 2, 3);
            _portsTableLayoutPanel.Controls.Add(_prefix2TxtBox, 5, 3);
            _portsTableLayoutPanel.Controls.Add(_prefix3TxtBox, 8, 3);
            _portsTableLayoutPanel.Controls.Add(_prefix4TxtBox, 11, 3);
            _portsTableLayoutPanel.Controls.Add(_suffix1TxtBox, 2, 4);
            _portsTableLayoutPanel.Controls.Add(_suffix2TxtBox, 5, 4);
            _portsTableLayoutPanel.Controls.Add(_suffix3TxtBox, 8, 4);
            _portsTableLayoutPanel.Controls.Add(_suffix4TxtBox, 11, 4);
            _portsTableLayoutPanel.Controls.Add(_storeValuesOnlyForSegmentBreakersChkBox, 0, 0);
            _portsTableLayoutPanel.Controls.Add(_storeValuesOnlyForPropsWithNoAttributeFlowChkBox, 0, 1);
            _portsTableLayoutPanel.Dock = DockStyle.Fill;
            _portsTableLayoutPanel.Location = new Point(32, 296);
            _portsTableLayoutPanel.Margin = new Padding(0);
            _portsTableLayoutPanel.Name = "_portsTableLayoutPanel";
            _portsTableLayoutPanel.RowCount = 5;
            _portsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _portsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _portsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _portsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _portsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _portsTableLayoutPanel.Size = new Size(637, 110);
            _portsTableLayoutPanel.TabIndex = 10;
            // 
            // _port1Lbl
            // 
            _port1Lbl.AutoSize = true;
            _portsTableLayoutPanel.SetColumnSpan(_port1Lbl, 3);
            _port1Lbl.Dock = DockStyle.Fill;
            _port1Lbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _port1Lbl.Location = new Point(3, 36);
            _port1Lbl.Name = "_port1Lbl";
            _port1Lbl.Size = new Size(153, 13);
            _port1Lbl.TabIndex = 0;
            _port1Lbl.Text = "Port 1";
            // 
            // _port2Lbl
            // 
            _port2Lbl.AutoSize = true;
            _portsTableLayoutPanel.SetColumnSpan(_port2Lbl, 3);
            _port2Lbl.Dock = DockStyle.Fill;
            _port2Lbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _port2Lbl.Location = new Point(162, 36);
            _port2Lbl.Name = "_port2Lbl";
            _port2Lbl.Size = new Size(153, 13);
            _port2Lbl.TabIndex = 1;
            _port2Lbl.Text = "Port 2";
            // 
            // _port3Lbl
            // 
            _port3Lbl.AutoSize = true;
            _portsTableLayoutPanel.SetColumnSpan(_port3Lbl, 3);
            _port3Lbl.Dock = DockStyle.Fill;
            _port3Lbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _port3Lbl.Location = new Point(321, 36);
            _port3Lbl.Name = "_port3Lbl";
            _port3Lbl.Size = new Size(153, 13);
            _port3Lbl.TabIndex = 2;
            _port3Lbl.Text = "Port 3";
            // 
            // _port4Lbl
            // 
            _port4Lbl.AutoSize = true;
            _portsTableLayoutPanel.SetColumnSpan(_port4Lbl, 3);
            _port4Lbl.Dock = DockStyle.Fill;
            _port4Lbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _port4Lbl.Location = new Point(480, 36);
            _port4Lbl.Name = "_port4Lbl";
            _port4Lbl.Size = new Size(154, 13);
            _port4Lbl.TabIndex = 3;
            _port4Lbl.Text = "Port 4";
            // 
            // _prefix1Lbl
            // 
            _prefix1Lbl.AutoSize = true;
            _prefix1Lbl.Dock = DockStyle.Fill;
            _prefix1Lbl.Location = new Point(13, 49);
            _prefix1Lbl.Name = "_prefix1Lbl";
            _prefix1Lbl.Size = new Size(36, 26);
            _prefix1Lbl.TabIndex = 4;
            _prefix1Lbl.Text = "Prefix:";
            _prefix1Lbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _suffix1Lbl
            // 
            _suffix1Lbl.AutoSize = true;
            _suffix1Lbl.Dock = DockStyle.Fill;
            _suffix1Lbl.Location = new Point(13, 75);
            _suffix1Lbl.Name = "_suffix1Lbl";
            _suffix1Lbl.Size = new Size(36, 35);
            _suffix1Lbl.TabIndex = 5;
            _suffix1Lbl.Text = "Suffix:";
            _suffix1Lbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _prefix2Lbl
            // 
            _prefix2Lbl.AutoSize = true;
            _prefix2Lbl.Dock = DockStyle.Fill;
            _prefix2Lbl.Location = new Point(172, 49);
            _prefix2Lbl.Name = "_prefix2Lbl";
            _prefix2Lbl.Size = new Size(36, 26);
            _prefix2Lbl.TabIndex = 6;
            _prefix2Lbl.Text = "Prefix:";
            _prefix2Lbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _prefix3Lbl
            // 
            _prefix3Lbl.AutoSize = true;
            _prefix3Lbl.Dock = DockStyle.Fill;
            _prefix3Lbl.Location = new Point(331, 49);
            _prefix3Lbl.Name = "_prefix3Lbl";
            _prefix3Lbl.Size = new Size(36, 26);
            _prefix3Lbl.TabIndex = 7;
            _prefix3Lbl.Text = "Prefix:";
            _prefix3Lbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _prefix4Lbl
            // 
            _prefix4Lbl.AutoSize = true;
            _prefix4Lbl.Dock = DockStyle.Fill;
            _prefix4Lbl.Location = new Point(490, 49);
            _prefix4Lbl.Name = "_prefix4Lbl";
            _prefix4Lbl.Size = new Size(36, 26);
            _prefix4Lbl.TabIndex = 8;
            _prefix4Lbl.Text = "Prefix:";
            _prefix4Lbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _suffix2Lbl
            // 
            _suffix2Lbl.AutoSize = true;
            _suffix2Lbl.Dock = DockStyle.Fill;
            _suffix2Lbl.Location = new Point(172, 75);
            _suffix2Lbl.Name = "_suffix2Lbl";
            _suffix2Lbl.Size = new Size(36, 35);
            _suffix2Lbl.TabIndex = 9;
            _suffix2Lbl.Text = "Suffix:";
            _suffix2Lbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _suffix3Lbl
            // 
            _suffix3Lbl.AutoSize = true;
            _suffix3Lbl.Dock = DockStyle.Fill;
            _suffix3Lbl.Location = new Point(331, 75);
            _suffix3Lbl.Name = "_suffix3Lbl";
            _suffix3Lbl.Size = new Size(36, 35);
            _suffix3Lbl.TabIndex = 10;
            _suffix3Lbl.Text = "Suffix:";
            _suffix3Lbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _suffix4Lbl
            // 
            _suffix4Lbl.AutoSize = true;
            _suffix4Lbl.Dock = DockStyle.Fill;
            _suffix4Lbl.Location = new Point(490, 75);
            _suffix4Lbl.Name = "_suffix4Lbl";
            _suffix4Lbl.Size = new Size(36, 35);
            _suffix4Lbl.TabIndex = 11;
            _suffix4Lbl.Text = "Suffix:";
            _suffix4Lbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _prefix1TxtBox
            // 
            _prefix1TxtBox.Dock = DockStyle.Fill;
            _prefix1TxtBox.Location = new Point(55, 52);
            _prefix1TxtBox.Name = "_prefix1TxtBox";
            _prefix1TxtBox.Size = new Size(101, 20);
            _prefix1TxtBox.TabIndex = 12;
            _prefix1TxtBox.TextChanged += OnPrefix1TxtBox_TextChanged;
            // 
            // _prefix2TxtBox
            // 
            _prefix2TxtBox.Dock = DockStyle.Fill;
            _prefix2TxtBox.Location = new Point(214, 52);
            _prefix2TxtBox.Name = "_prefix2TxtBox";
            _prefix2TxtBox.Size = new Size(101, 20);
            _prefix2TxtBox.TabIndex = 13;
            _prefix2TxtBox.TextChanged += OnPrefix2TxtBox_TextChanged;
            // 
            // _prefix3TxtBox
            // 
            _prefix3TxtBox.Dock = DockStyle.Fill;
            _prefix3TxtBox.Location = new Point(373, 52);
            _prefix3TxtBox.Name = "_prefix3TxtBox";
            _prefix3TxtBox.Size = new Size(101, 20);
            _prefix3TxtBox.TabIndex = 14;
            _prefix3TxtBox.TextChanged += OnPrefix3TxtBox_TextChanged;
            // 
            // _prefix4TxtBox
            // 
            _prefix4TxtBox.Dock = DockStyle.Fill;
            _prefix4TxtBox.Location = new Point(532, 52);
            _prefix4TxtBox.Name = "_prefix4TxtBox";
            _prefix4TxtBox.Size = new Size(102, 20);
            _prefix4TxtBox.TabIndex = 15;
            _prefix4TxtBox.TextChanged += OnPrefix4TxtBox_TextChanged;
            // 
            // _suffix1TxtBox
            // 
            _suffix1TxtBox.Dock = DockStyle.Fill;
            _suffix1TxtBox.Location = new Point(55, 78);
            _suffix1TxtBox.Margin = new Padding(3, 3, 3, 0);
            _suffix1TxtBox.Name = "_suffix1TxtBox";
            _suffix1TxtBox.Size = new Size(101, 20);
            _suffix1TxtBox.TabIndex = 16;
            _suffix1TxtBox.TextChanged += OnSuffix1TxtBox_TextChanged;
            // 
            // _suffix2TxtBox
            // 
            _suffix2TxtBox.Dock = DockStyle.Fill;
            _suffix2TxtBox.Location = new Point(214, 78);
            _suffix2TxtBox.Margin = new Padding(3, 3, 3, 0);
            _suffix2TxtBox.Name = "_suffix2TxtBox";
            _suffix2TxtBox.Size = new Size(101, 20);
            _suffix2TxtBox.TabIndex = 17;
            _suffix2TxtBox.TextChanged += OnSuffix2TxtBox_TextChanged;
            // 
            // _suffix3TxtBox
            // 
            _suffix3TxtBox.Dock = DockStyle.Fill;
            _suffix3TxtBox.Location = new Point(373, 78);
            _suffix3TxtBox.Margin = new Padding(3, 3, 3, 0);
            _suffix3TxtBox.Name = "_suffix3TxtBox";
            _suffix3TxtBox.Size = new Size(101, 20);
            _suffix3TxtBox.TabIndex = 18;
            _suffix3TxtBox.TextChanged += OnSuffix3TxtBox_TextChanged;
            // 
            // _suffix4TxtBox
            // 
            _suffix4TxtBox.Dock = DockStyle.Fill;
            _suffix4TxtBox.Location = new Point(532, 78);
            _suffix4TxtBox.Margin = new Padding(3, 3, 3, 0);
            _suffix4TxtBox.Name = "_suffix4TxtBox";
            _suffix4TxtBox.Size = new Size(102, 20);
            _suffix4TxtBox.TabIndex = 19;
            _suffix4TxtBox.TextChanged += OnSuffix4TxtBox_TextChanged;
            // 
            // _storeValuesOnlyForSegmentBreakersChkBox
            // 
            _storeValuesOnlyForSegmentBreakersChkBox.AutoSize = true;
            _portsTableLayoutPanel.SetColumnSpan(_storeValuesOnlyForSegmentBreakersChkBox, 12);
            _storeValuesOnlyForSegmentBreakersChkBox.Dock = DockStyle.Fill;
            _storeValuesOnlyForSegmentBreakersChkBox.Location = new Point(3, 0);
            _storeValuesOnlyForSegmentBreakersChkBox.Margin = new Padding(3, 0, 3, 1);
            _storeValuesOnlyForSegmentBreakersChkBox.Name = "_storeValuesOnlyForSegmentBreakersChkBox";
            _storeValuesOnlyForSegmentBreakersChkBox.Size = new Size(631, 17);
            _storeValuesOnlyForSegmentBreakersChkBox.TabIndex = 20;
            _storeValuesOnlyForSegmentBreakersChkBox.Text = "Store values only for segment breaking symbols";
            _storeValuesOnlyForSegmentBreakersChkBox.UseVisualStyleBackColor = true;
            _storeValuesOnlyForSegmentBreakersChkBox.CheckedChanged += OnStoreValuesOnlyForSegmentBreakersChkBox_CheckedChanged;
            // 
            // _storeValuesOnlyForPropsWithNoAttributeFlowChkBox
            // 
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.AutoSize = true;
            _portsTableLayoutPanel.SetColumnSpan(_storeValuesOnlyForPropsWithNoAttributeFlowChkBox, 12);
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Dock = DockStyle.Fill;
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Location = new Point(3, 18);
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Margin = new Padding(3, 0, 3, 1);
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Name = "_storeValuesOnlyForPropsWithNoAttributeFlowChkBox";
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Size = new Size(631, 17);
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.TabIndex = 21;
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Text = "Store values only for properties with no AttributeFlow";
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.UseVisualStyleBackColor = true;
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.CheckedChanged += OnStoreValuesOnlyForPropsWithNoAttributeFlowChkBox_CheckedChanged;
            // 
            // WizardPage16_AttributeFlow
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "WizardPage16_AttributeFlow";
            Size = new Size(679, 460);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ((ISupportInitialize)_dataGridView).EndInit();
            _portsTableLayoutPanel.ResumeLayout(false);
            _portsTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

    }
}

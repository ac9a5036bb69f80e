/*
 * Edits the attribute flow part of SpecDrivenConfig through check boxes, eight prefix/suffix text
 * boxes and a grid. UpdateControls copies the settings into the controls and rebuilds the grid.
 * The grid has a property-name combo column, one gray check box column per AttributeFlowCheckPoint
 * value, and one column per user rule definition. Check boxes and text boxes write back to the
 * config at once. Grid edits, row deletions and leaving the page call UpdateConfiguration, which
 * rebuilds the property list from the grid rows. The _updatingControls flag stops this write-back
 * while UpdateControls is filling the controls. Adding or removing a rule definition changes the
 * config first and then rebuilds the whole page through UpdateControls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Schema;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantSpecDrivenCommon.Wizard.Sdc;
using System.Diagnostics.CodeAnalysis;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using System.Drawing;
using Resources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    /// <summary>
    /// Class represents the Attribute Flow wizard page.
    /// </summary>
    public partial class WizardPage16_AttributeFlow : LinkConfigWizardPage
    {
        /// <summary>
        /// NameColumn and DisplayNameColumn are the columns of the property DataTable, used as the
        /// combo's value and display members; PropertyNameColumnName names the grid column that
        /// UpdateConfiguration reads by name.
        /// </summary>
        private const string NameColumn = "Name";
        private const string DisplayNameColumn = "DisplayName";
        private const string PropertyNameColumnName = "PropertyName";
        
        /// <summary>
        /// Controls whether the user selection changed is being sent.
        /// </summary>
        private bool _updatingControls;

        /// <summary>
        /// Holds a reference to the column remove user rule context menu.
        /// </summary>
        private ContextMenuStrip _removeUserRuleContextMenu;

        /// <summary>
        /// Gets the logger.
        /// </summary>
        private static log4net.ILog Log
        {
            // The logger is fetched from LogHelper on each access rather than cached in a field.
            get { return LogHelper.Log(); }
        }

        #region Constructors

        /// <summary>
        /// The default constructor.
        /// </summary>
        public WizardPage16_AttributeFlow(LinkConfigWizard wizard)
            :base(wizard)
        {
            // Removing the handler before adding it keeps exactly one subscription; the Disposed
            // lambda detaches it so the event accessed through the type stops calling into a
            // disposed page.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // Must run before Localize and the image assignment below, because both use controls
            // created here.
            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);
            
            // Replaces the designer's fixed texts with resource strings in the current language.
            Localize();

            _chkBoxImageLbl.Image = Resources.PlantToolsResources.CheckedBoxImage;

            // The menu is built once and reused; its single item calls OnRemoveUserRule_Click,
            // which reads the rule definition that the header right-click handler stored in the
            // menu's Tag.
            _removeUserRuleContextMenu = new ContextMenuStrip();
            _removeUserRuleContextMenu.Items.Add(Resources.PlantToolsResources.AttributeFlowWizardPage_RemoveRule).Click += OnRemoveUserRule_Click;
        }

        #endregion

        #region LinkConfigWizardPage

        #region Methods

        /// <summary>
        /// Called when the page enters.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            // Reloads every control from the config each time the page is shown, so changes made
            // since the last visit appear; then tells the wizard the completion state, which is
            // always true here.
            UpdateControls();

            Localize();

            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Called when the page leaves.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            // Any exception from UpdateConfiguration is swallowed and the page always lets the
            // wizard move on; in that case AttributeFlowProperties keeps its previous list, since
            // it is only replaced at the end of UpdateConfiguration.
            try
            {
                UpdateConfiguration();
            }
            catch (Exception) { }

            return true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the complete status.
        /// </summary>
        public override bool IsCompleted
        {
            // The page never blocks navigation; every setting here is optional.
            get { return true; }
        }

        /// <summary>
        /// Gets the page name.
        /// </summary>
        public override string PageName
        {
            get { return Resources.PlantToolsResources.AttributeFlowWizardPage_Name; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public override string PageDescription
        {
            get
            {
                return Resources.PlantToolsResources.AttributeFlowWizardPage_Description;
            }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public override string PageTitle
        {
            // Appends the localized SpecDriven text in parentheses to the wizard's name, e.g. a
            // wizard named "X" gives "X (" + SpecDriven text + ")".
            get { return Wizard.WizardName + " (" + Resources.PlantToolsResources.SpecDriven + ")"; }
        }

        #endregion

        #endregion

        /// <summary>
        /// Sets every user-visible text from resources; port labels get a number appended, e.g.
        /// Port resource "Port" becomes "Port 1", and the prefix and suffix labels get a trailing
        /// colon.
        /// </summary>
        private void Localize()
        {
            _enableAttributeFlowChkBox.Text = Resources.PlantToolsResources.AttributeFlowWizardPage_EnableAttributeFlow;
            _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Text =
                Resources.PlantToolsResources.AttributeFlowWizardPage_TriggerAttributeFlowForSegmentBreakers;

            _infoLbl.Text = Resources.PlantToolsResources.AttributeFlowWizardPage_Info;
            _checkedBoxDescriptionLbl.Text = Resources.PlantToolsResources.AttributeFlowWizardPage_CheckBoxDescription; 
            _plgInfoLbl.Text = Resources.PlantToolsResources.AttributeFlowWizardPage_PLGInfo;
            _addRuleBtn.Text = Resources.PlantToolsResources.AttributeFlowWizardPage_AddRule;
            _storePLSPropertiesInSymbolChkBox.Text = Resources.PlantToolsResources.AttributeFlowWizardPage_StorePLSValuesInSymbol;
            _storeValuesOnlyForSegmentBreakersChkBox.Text = Resources.PlantToolsResources.AttributeFlowWizardPage_StoreValuesOnlyForSegmentBreakers;
            _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Text = Resources.PlantToolsResources.AttributeFlowWizardPage_StoreValuesOnlyForPropertiesWithNoAttributeFlow;
            _port1Lbl.Text = Resources.PlantToolsResources.Port + " 1";
            _port2Lbl.Text = Resources.PlantToolsResources.Port + " 2";
            _port3Lbl.Text = Resources.PlantToolsResources.Port + " 3";
            _port4Lbl.Text = Resources.PlantToolsResources.Port + " 4";
            _suffix1Lbl.Text = Resources.PlantToolsResources.Suffix + ":";
            _suffix2Lbl.Text = Resources.PlantToolsResources.Suffix + ":";
            _suffix3Lbl.Text = Resources.PlantToolsResources.Suffix + ":";
            _suffix4Lbl.Text = Resources.PlantToolsResources.Suffix + ":";
            _prefix1Lbl.Text = Resources.PlantToolsResources.Prefix + ":";
            _prefix2Lbl.Text = Resources.PlantToolsResources.Prefix + ":";
            _prefix3Lbl.Text = Resources.PlantToolsResources.Prefix + ":";
            _prefix4Lbl.Text = Resources.PlantToolsResources.Prefix + ":";
        }

        /// <summary>
        /// Re-applies the texts when the tool language changes while the page is alive.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Updates the controls.
        /// </summary>
        private void UpdateControls()
        {
            // The flag is set inside try and cleared in finally, so write-back resumes even if
            // loading throws. Setting Checked or Text below raises the change handlers, which
            // return early while the flag is true instead of writing half-loaded values back.
            try
            {
                _updatingControls = true;
                _enableAttributeFlowChkBox.Checked = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowEnabled;
                _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Checked = SpecDrivenConfig.AttributeFlowSettings.TriggerAttributeFlowWhenDeletingSegmentBreakers;
                _storePLSPropertiesInSymbolChkBox.Checked = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Enabled;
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
                // Set explicitly because CheckedChanged only fires when the value actually
                // changes, so the handler would not update the panel if the box already had the
                // loaded value.
                _portsTableLayoutPanel.Enabled = _storePLSPropertiesInSymbolChkBox.Checked;            
                // Columns must exist before rows are filled, because UpdateGridViewData addresses
                // cells by column name.
                CreateGridColumns();
                UpdateGridViewData();
            }
            finally
            {
                _updatingControls = false;
            }
        }

        private void CreateGridColumns()
        {
            _dataGridView.Columns.Clear();
            // Header visual styles are turned off so that the gray header ForeColor set on check
            // point columns takes effect.
            _dataGridView.EnableHeadersVisualStyles = false;
            var propertyNameColumn = new DataGridViewComboBoxColumn()
            {
                Name = PropertyNameColumnName,
                HeaderText = Resources.PlantToolsResources.AttributeFlowWizardPage_PropertyName,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                MinimumWidth = 120
            };

            _dataGridView.Columns.Add(propertyNameColumn);

            //Add pipeline properties data source.
            var pipeLinePropertiesDt = GenerateDataTableWithPipeLinesProperties();
            // Without a pipe line class definition the combo column gets no list of properties to
            // choose from.
            if (pipeLinePropertiesDt != null)
            {
                propertyNameColumn.DataSource = pipeLinePropertiesDt;
                propertyNameColumn.ValueMember = NameColumn;
                propertyNameColumn.DisplayMember = DisplayNameColumn;
                propertyNameColumn.DropDownWidth = EstablishDropDownWidth(pipeLinePropertiesDt);
            }

            //Add columns for all posible check points.
            foreach (var checkPoint in Enum.GetValues(typeof(AttributeFlowCheckPoint)))
            {
                // Each column is named after the enum value's ToString, the same key
                // UpdateGridViewData and UpdateConfiguration use to read and write its cells.
                var col = new DataGridViewCheckBoxColumn
                {
                    Name = checkPoint.ToString()
                };

                var headerName = ((AttributeFlowCheckPoint)checkPoint).DisplayName();
                // Wraps the header onto several lines: hyphens keep the hyphen and break after it,
                // then spaces become breaks. For example "Pre-Check Point" becomes "Pre-",
                // "Check", "Point" on three lines.
                headerName = headerName.Replace("-", "-" + Environment.NewLine);
                headerName = headerName.Replace(" ", Environment.NewLine);
                col.HeaderText = headerName;

                // The Tag holds the enum value, not a rule definition, so a right-click on this
                // header shows no remove menu; gray text sets these built-in columns apart from
                // user rule columns.
                col.Tag = checkPoint;

                col.DefaultCellStyle.ForeColor = Color.Gray;
                col.HeaderCell.Style.ForeColor = Color.Gray;

                _dataGridView.Columns.Add(col);
            }

            //Add columns for user rule (class) definitions.
            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions != null)
            {
                foreach (var ruleDef in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions)
                {
                    var col = new DataGridViewCheckBoxColumn
                    {
                        Name = ruleDef.ClassName
                    };

                    // User rule columns are named by class name and titled with the database's
                    // localized display name, wrapped the same way; the Tag keeps the definition
                    // for the remove-rule context menu.
                    var className = Wizard.Project.PnIdProjectPart.Database.GetLocalizedClassDisplayName(ruleDef.ClassName);
                    className = className.Replace("-", "-" + Environment.NewLine);
                    className = className.Replace(" ", Environment.NewLine);
                    col.HeaderText = className;

                    col.Tag = ruleDef;

                    _dataGridView.Columns.Add(col);
                }
            }
        }

        /// <summary>
        /// Returns the pixel width of the widest display name in the grid's font plus the vertical
        /// scroll bar width. For example, widest text 150 px and scroll bar 17 px gives 167; an
        /// empty table gives just the scroll bar width.
        /// </summary>
        private int EstablishDropDownWidth(DataTable pipeLinePropertiesDt)
        {
            int maxWidth = 0;
            foreach (DataRow row in pipeLinePropertiesDt.Rows)
            {
                if (row[DisplayNameColumn] != null)
                {
                    int currentMaxWidth = TextRenderer.MeasureText(row[DisplayNameColumn].ToString(), _dataGridView.Font).Width;
                    if (currentMaxWidth > maxWidth)
                    {
                        maxWidth = currentMaxWidth;
                    }
                }
            }

            return maxWidth + SystemInformation.VerticalScrollBarWidth;
        }

        /// <summary>
        /// Adds one row per configured property, with the name in the first cell. A check point
        /// cell is set true when the property lists that check point, and a user rule cell gets the
        /// rule's IsSet. Cells that are not set stay null, which UpdateConfiguration reads as
        /// unchecked.
        /// </summary>
        private void UpdateGridViewData()
        {
            _dataGridView.Rows.Clear();

            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties != null)
            {
                foreach (var propInfo in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties)
                {
                    // Rows.Add returns the new row's index, which is used to reach the row's cells
                    // by column name.
                    var rowIndex = _dataGridView.Rows.Add(new object[] { propInfo.PropertyName });
                    var row = _dataGridView.Rows[rowIndex];

                    if (propInfo.PassCheckPoints != null)
                    {
                        foreach (var passCheckPoint in propInfo.PassCheckPoints)
                        {
                            row.Cells[passCheckPoint.ToString()].Value = true;
                        }
                    }

                    if (propInfo.UserRules != null)
                    {
                        foreach (var userRule in propInfo.UserRules)
                        {
                            row.Cells[userRule.ClassName].Value = userRule.IsSet;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole property list from the grid rather than patching it. Existing GUIDs
        /// are carried over by matching the property name, and rule GUIDs by matching the class
        /// name, so saved identities survive edits. For example, a row "Size" with one check point
        /// ticked, matched to an existing "Size", keeps that entry's GUID and gets a one-item
        /// PassCheckPoints list.
        /// </summary>
        private void UpdateConfiguration()
        {
            var currentProperties = SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties;
            var newProperties = new List<AttributeFlowProperty>();
            foreach (DataGridViewRow row in _dataGridView.Rows)
            {
                AttributeFlowProperty foundProperty = null;

                //Find the property name
                string propertyName = null;
                if (row.Cells[PropertyNameColumnName].Value != null)
                {
                    propertyName = row.Cells[PropertyNameColumnName].Value.ToString();
                }
               
                // Rows without a property name are dropped, including the grid's empty new-row
                // line at the bottom.
                if (string.IsNullOrEmpty(propertyName))
                {
                    continue;
                }

                var newPropertyInfo = new AttributeFlowProperty
                {
                    PropertyName = propertyName,
                    PassCheckPoints = new List<AttributeFlowCheckPoint>()
                };
                
                // Matching uses string.Equals and takes the first entry with that name, so the
                // comparison is case-sensitive.
                if (currentProperties != null && currentProperties.Count > 0)
                {
                    foundProperty =
                        currentProperties.FirstOrDefault(o => o.PropertyName.Equals(propertyName));

                    if (foundProperty != null)
                    {
                        newPropertyInfo.AttributeFlowPropertyGuid = foundProperty.AttributeFlowPropertyGuid;
                    }
                }

                newProperties.Add(newPropertyInfo);

                foreach (var checkPoint in Enum.GetValues(typeof(AttributeFlowCheckPoint)))
                {
                    // A null cell means the box was never set and counts as unchecked; otherwise
                    // the cell value is cast to bool.
                    if (row.Cells[checkPoint.ToString()].Value != null && (bool) row.Cells[checkPoint.ToString()].Value)
                    {
                        newPropertyInfo.PassCheckPoints.Add((AttributeFlowCheckPoint) checkPoint);
                    }
                }

                //Setup user rules
                List<AttributeFlowUserRule> lastUserRules = null;
                // Previous rules come only from the matched property; a new property name starts
                // with no GUIDs to carry over.
                if (foundProperty != null)
                {
                    lastUserRules = foundProperty.UserRules;
                }

                newPropertyInfo.UserRules = new List<AttributeFlowUserRule>();

                if (SpecDrivenConfig != null && 
                    SpecDrivenConfig.AttributeFlowSettings != null && 
                    SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions != null)
                {
                    // One rule is written per current definition, whatever the row held before, so
                    // rules for removed definitions disappear and new definitions get a rule with
                    // IsSet false.
                    foreach (var ruleDef in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions)
                    {
                        var currentIsSet = false;
                        if (row.Cells[ruleDef.ClassName].Value != null)
                        {
                            currentIsSet = (bool) row.Cells[ruleDef.ClassName].Value;
                        }

                        var newUserRule = new AttributeFlowUserRule
                        {
                            ClassName = ruleDef.ClassName,
                            IsSet = currentIsSet
                        };

                        if (lastUserRules != null)
                        {
                            var foundLastRule = lastUserRules.FirstOrDefault(o => o.ClassName.Equals(ruleDef.ClassName));
                            if (foundLastRule != null)
                            {
                                newUserRule.AttributeFlowUserRuleGuid = foundLastRule.AttributeFlowUserRuleGuid;
                            }
                        }
                        
                        newPropertyInfo.UserRules.Add(newUserRule);
                    }
                }
            }

            // The list is assigned only after every row is processed, so an exception partway
            // leaves the previous list untouched.
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties = newProperties;
        }

        /// <summary>
        /// Returns null when the wizard has no pipe line class definition. Otherwise it builds a
        /// two-column table of property key (Name) and display text (DisplayName) from
        /// GetAllProperties, sorted by display text. For example, entries {"B":"Alpha","A":"Beta"}
        /// give rows B/Alpha then A/Beta.
        /// </summary>
        private DataTable GenerateDataTableWithPipeLinesProperties()
        {
            var entity = Wizard.PipeLinesClassDefinition;

            if (entity == null)
            {
                return null;
            }

            var entityPropertiesDataTable = new DataTable();
            var propertyNameColumn = new DataColumn(NameColumn);
            var propertyDescriptionColumn = new DataColumn(DisplayNameColumn);
            entityPropertiesDataTable.Columns.Add(propertyNameColumn);
            entityPropertiesDataTable.Columns.Add(propertyDescriptionColumn);

            Dictionary<string, IClassPropertyDefinition> foundLinkProps;
            var properties = PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.GetAllProperties(entity, out foundLinkProps, false);
            var orderedProperties = properties.OrderBy(entry => entry.Value);
            foreach (KeyValuePair<string, string> pair in orderedProperties)
            {
                var dataRow = entityPropertiesDataTable.NewRow();

                dataRow[NameColumn] = pair.Key;
                dataRow[DisplayNameColumn] = pair.Value;

                entityPropertiesDataTable.Rows.Add(dataRow);
            }

            return entityPropertiesDataTable;
        }

        #region Actions

        /// <summary>
        /// Rejects a class name already used by a definition (exact == match) with an error.
        /// Otherwise it creates the definition list if missing, appends the new definition and
        /// rebuilds the page, which adds a column with empty cells. The properties' UserRules gain
        /// the entry only when UpdateConfiguration next runs.
        /// </summary>
        private void AddNewRule(string className)
        {
            //Test if the class is already being used.
            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions != null)
            {
                foreach (var ruleDef in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions)
                {
                    if (ruleDef.ClassName == className)
                    {
                        ShowError(Resources.PlantToolsResources.AttributeFlowWizardPage_AddRule_ClassAlreadyUsed);
                        return;
                    }
                }
            }

            //Add the new rule definition
            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions == null)
            {
                SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions = new List<AttributeFlowUserRuleDefinition>();
            }

            var newRule = new AttributeFlowUserRuleDefinition()
            {
                ClassName = className
            };

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions.Add(newRule);

            UpdateControls();
        }

        /// <summary>
        /// A null definition does nothing. The first definition with the same class name is
        /// removed, then from each property the first user rule with that class name, and the grid
        /// is rebuilt without the column. Each loop stops with break right after Remove, so the
        /// enumerator is never advanced over a changed list.
        /// </summary>
        private void RemoveUserRule(AttributeFlowUserRuleDefinition ruleDef)
        {
            if (ruleDef == null)
            {
                return;
            }

            //First remove the user rule definition.
            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions != null)
            {
                foreach (var definition in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions)
                {
                    if (definition.ClassName == ruleDef.ClassName)
                    {
                        SpecDrivenConfig.AttributeFlowSettings.AttributeFlowUserRuleDefinitions.Remove(definition);
                        break;
                    }
                }
            }

            //Second remove all user rules with this class name.
            if (SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties != null)
            {
                foreach (var propertyInfo in SpecDrivenConfig.AttributeFlowSettings.AttributeFlowProperties)
                {
                    if (propertyInfo.UserRules != null)
                    {
                        foreach (var userRule in propertyInfo.UserRules)
                        {
                            if (userRule.ClassName == ruleDef.ClassName)
                            {
                                propertyInfo.UserRules.Remove(userRule);
                                break;
                            }
                        }
                    }
                }
            }

            UpdateControls();
        }

        /// <summary>
        /// Any of the eight boxes changing copies all eight texts into the config. The guard
        /// matters: during UpdateControls, loading the first box raises TextChanged. Without the
        /// guard, that would copy the other boxes' stale texts into the config before they are
        /// loaded.
        /// </summary>
        private void HandlePrefixSuffixChanged()
        {
            if (this._updatingControls)
            {
                return;
            }

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port1Prefix = this._prefix1TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port2Prefix = this._prefix2TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port3Prefix = this._prefix3TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port4Prefix = this._prefix4TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port1Suffix = this._suffix1TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port2Suffix = this._suffix2TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port3Suffix = this._suffix3TxtBox.Text;
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port4Suffix = this._suffix4TxtBox.Text;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Having a handler keeps the grid from showing its default error dialog; errors from cell
        /// values are ignored.
        /// </summary>
        private void OnDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Ignores header cells (index -1). Any real cell change rebuilds the whole property list
        /// from the grid, and exceptions are swallowed so an edit never breaks the page.
        /// </summary>
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            try
            {
                if (e.RowIndex != -1 && e.ColumnIndex != -1)
                {
                    UpdateConfiguration();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Written straight to the config; the guard keeps UpdateControls' own assignment from
        /// echoing back.
        /// </summary>
        private void OnEnableAttributeFlowChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowEnabled = _enableAttributeFlowChkBox.Checked;
        }

        private void OnTriggerAttributeFlowWhenDeletingSegmentBreakersCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }
            SpecDrivenConfig.AttributeFlowSettings.TriggerAttributeFlowWhenDeletingSegmentBreakers = _triggerAttributeFlowWhenDeletingSegmentBreakersCheckBox.Checked;
        }

        /// <summary>
        /// Deleting a row rebuilds the config without it; the guard skips the RowsRemoved raised by
        /// Rows.Clear during UpdateGridViewData.
        /// </summary>
        private void OnDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            try
            {
                UpdateConfiguration();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The selection dialog is disposed by using; only OK adds a rule for the chosen class.
        /// </summary>
        private void OnAddRuleBtn_Click(object sender, EventArgs e)
        {
            using (ClassSelectionForm classSelFrm = new ClassSelectionForm(Wizard.Project))
            {
                if (DialogResult.OK == classSelFrm.ShowDialog())
                {
                    var selectedClassName = classSelFrm.SelectedClassName;
                    AddNewRule(selectedClassName);
                }
            }
        }

        /// <summary>
        /// The Tag was set by the header right-click; the rule is removed only after the user
        /// answers Yes.
        /// </summary>
        private void OnRemoveUserRule_Click(object sender, EventArgs e)
        {
            if (_removeUserRuleContextMenu.Tag != null)
            {
                var ruleDef = _removeUserRuleContextMenu.Tag as AttributeFlowUserRuleDefinition;

                if (ruleDef != null)
                {
                    if (DialogResult.Yes == ShowYesNoQuestion(Resources.PlantToolsResources.AttributeFlowWizardPage_RemoveRule_Confirmation))
                    {
                        RemoveUserRule(ruleDef);
                    }
                }
            }
        }
        
        /// <summary>
        /// Only right clicks on a valid column index are handled, and only columns whose Tag is a
        /// rule definition open the menu, at the mouse cursor's screen position.
        /// </summary>
        private void OnDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                //Contextual menu just for the rule columns.
                if (e.ColumnIndex >= 0 && e.ColumnIndex < _dataGridView.Columns.Count)
                {
                    var ruleDef = _dataGridView.Columns[e.ColumnIndex].Tag as AttributeFlowUserRuleDefinition;

                    if (ruleDef != null)
                    {
                        _removeUserRuleContextMenu.Tag = ruleDef;
                        _removeUserRuleContextMenu.Show(Cursor.Position);
                    }
                }
            }
        }

        /// <summary>
        /// The panel state is updated before the guard, so it follows the box during loading as
        /// well as during user edits; only the config write is skipped while loading.
        /// </summary>
        private void OnStorePLSPropertiesInSymbolChkBox_CheckedChanged(object sender, EventArgs e)
        {
            _portsTableLayoutPanel.Enabled = _storePLSPropertiesInSymbolChkBox.Checked;
            if (_updatingControls)
            {
                return;
            }
            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Enabled = _storePLSPropertiesInSymbolChkBox.Checked;
        }

        /// <summary>
        /// Stored at once; skipped while UpdateControls loads the value.
        /// </summary>
        private void OnStoreValuesOnlyForSegmentBreakersChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.StoreValuesOnlyForSegmentBreakers = _storeValuesOnlyForSegmentBreakersChkBox.Checked;
        }

        /// <summary>
        /// Stored at once; skipped while UpdateControls loads the value.
        /// </summary>
        private void OnStoreValuesOnlyForPropsWithNoAttributeFlowChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            SpecDrivenConfig.AttributeFlowSettings.AttributeFlowPortsInfo.StoreValuesOnlyForPropertiesWithNoAttributeFlow =
                _storeValuesOnlyForPropsWithNoAttributeFlowChkBox.Checked;
        }

        /// <summary>
        /// Each of the eight text box handlers delegates to HandlePrefixSuffixChanged, which stores
        /// all eight values together.
        /// </summary>
        private void OnPrefix1TxtBox_TextChanged(object sender, EventArgs e)
        {
            HandlePrefixSuffixChanged();
        }

        private void OnSuffix1TxtBox_TextChanged(object sender, EventArgs e)
        {
            HandlePrefixSuffixChanged();
        }

        private void OnPrefix2TxtBox_TextChanged(object sender, EventArgs e)
        {
            HandlePrefixSuffixChanged();
        }

        private void OnSuffix2TxtBox_TextChanged(object sender, EventArgs e)
        {
            HandlePrefixSuffixChanged();
        }

        private void OnPrefix3TxtBox_TextChanged(object sender, EventArgs e)
        {
            HandlePrefixSuffixChanged();
        }

        private void OnSuffix3TxtBox_TextChanged(object sender, EventArgs e)
        {
            HandlePrefixSuffixChanged();
        }

        private void OnPrefix4TxtBox_TextChanged(object sender, EventArgs e)
        {
            HandlePrefixSuffixChanged();
        }

        private void OnSuffix4TxtBox_TextChanged(object sender, EventArgs e)
        {
            HandlePrefixSuffixChanged();
        }

        #endregion
    }
}

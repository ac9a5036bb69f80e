/*
 * Edits how a link configuration matches a class definition's properties to an external table's
 * columns, in one of two modes. Simple mode is a grid of external-column, operator and
 * class-property rows. Complex mode is an expression built in a DevExpress filter editor. Each
 * time the page is entered, UpdateControls rebuilds both editors from the wizard's class
 * definition and external data source and loads LinkConfig into them. The grid, radio-button and
 * filter handlers write user edits back to LinkConfig and raise completed-status changes.
 * Expressions are shown with "?DisplayName" parameters and stored with "?Name" parameters,
 * converted on the way in and on the way out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraFilterEditor;
using DevExpress.XtraReports.Parameters;
using Parameter = DevExpress.XtraReports.Parameters.Parameter;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
	internal class LinkedFieldsWizardPage : LinkConfigWizardPage
	{
		/// <summary>
		/// True while UpdateControls fills the controls; the grid, radio-button and filter handlers
		/// return early while it is set, so programmatic filling is not written back into
		/// LinkConfig.
		/// </summary>
		private bool _updatingControls;

		private IContainer components = null;
		private DataGridView _dataGridView;
		private Label _linkedFieldsLbl;
		private DBufferedTableLayoutPanel _tableLayoutPanel;
		private CheckBox _showWarningCheckBox;
		private DataGridViewComboBoxColumn _externalTablePropertyColumn;
		private DataGridViewComboBoxColumn _conditionColumn;
		private DataGridViewComboBoxColumn _classPropertyColumn;
		private TableLayoutPanel _tableLayoutPanel1;
		private RadioButton _simpleConditionsRadioBtn;
		private RadioButton _complexConditionsRadioBtn;
		private FilterEditorControl _filterEditorControl;
		private Panel _panel1;
		private CheckBox _cbShowOnlySuitableDataSets;

		private static log4net.ILog Log => LogHelper.Log();

		public LinkedFieldsWizardPage(LinkConfigWizard wizard) : base(wizard)
		{
			// Removing the handler before adding it leaves this instance's handler attached only
			// once.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

			InitializeComponent();

			// Skin colours are applied after InitializeComponent, because the controls must exist
			// first.
			SkinColorHelper.ApplySkinColors(this);

			// Replaces the "ResXX:" placeholder texts set by the designer code with the resource
			// strings for the current language.
			Localize();

			// Enable double buffering for rendering performance
			ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
			ControlUtils.SetControlDoubleBuffer(_dataGridView);
		}

		/// <summary>
		/// Simple mode is complete with at least one linked column, and Complex mode with a
		/// non-empty condition; a null list or null data counts as incomplete.
		/// </summary>
		public override bool IsCompleted
		{
			get
			{
				if (LinkConfig.LinkingMode == LinkingMode.Simple)
				{
					return LinkConfig.LinkedColumns != null && LinkConfig.LinkedColumns.Count > 0;
				}
				return LinkConfig.ComplexLinkingData != null && !string.IsNullOrEmpty(LinkConfig.ComplexLinkingData.Condition);
			}
		}

		public override string PageName => PlantToolsResources.LinkedFieldsPage_Title;

		public override string PageNumber => string.Empty;

		public override string PageDescription => PlantToolsResources.LinkedFieldsPage_Description;

		public override void OnEnterWizardPage()
		{
			// The page is rebuilt on every entry, so a table or class chosen on earlier pages is
			// picked up here.
			UpdateControls();
		}

		/// <summary>
		/// Only the data for the active mode is kept: Simple drops the advanced expression, Complex
		/// empties the column links. In Complex mode the editor's expression is parsed here. A null or
		/// invalid expression blocks leaving the page with an error.
		/// </summary>
		public override bool OnLeaveWizardPage()
		{
			if (LinkConfig.LinkingMode == LinkingMode.Simple)
			{
				LinkConfig.ComplexLinkingData = null;
			}
			else
			{
				LinkConfig.LinkedColumns = new List<LinkedColumnInfo>();
				if (LinkConfig.ComplexLinkingData == null)
				{
					ShowError(PlantToolsResources.Msg_NoAdvancedLinkExpressionDefined);
					return false;
				}

				try
				{
					// The editor's expression is parsed, so an edit that does not parse blocks leaving.
					LinkConfig.ComplexLinkingData = FilterStringToComplexLinkingData(_filterEditorControl.Enabled
						? _filterEditorControl.FilterString : LinkConfig.ComplexLinkingData.Condition);
					// Null comes back only for an empty or null string.
					if (LinkConfig.ComplexLinkingData == null)
					{
						ShowError(PlantToolsResources.Msg_NoAdvancedLinkExpressionDefined);
						return false;
					}
				}
				catch(Exception ex)
				{
					// Parse errors from CriteriaOperator.Parse reach this catch, and their message
					// is shown in the error text.
					ShowError(string.Format(PlantToolsResources.Msg_AdvancedLinkExpressionInvalid, ex.Message));
					return false;
				}

			}

			return true;
		}

		private void Localize()
		{
			_simpleConditionsRadioBtn.Text = PlantToolsResources.LinkedFieldsPage_SimpleConditions;
			_complexConditionsRadioBtn.Text = PlantToolsResources.LinkedFieldsPage_ComplexConditions;

			_linkedFieldsLbl.Text = PlantToolsResources.LinkedFieldsPage_LinkedFields;

			_classPropertyColumn.HeaderText = PlantToolsResources.ClassProperty;
			_conditionColumn.HeaderText = PlantToolsResources.LinkedFieldsPage_ConditionColumn;
			_externalTablePropertyColumn.HeaderText = PlantToolsResources.ExternalTableColumn;

			_showWarningCheckBox.Text = PlantToolsResources.LinkedFieldsPage_ShowWarningChk;
			_cbShowOnlySuitableDataSets.Text = PlantToolsResources.LinkedFieldsPage_ShowOnlySuitableDataSets;
		}

		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		#region Update UI

		private void UpdateControls()
		{
			try
			{
				_updatingControls = true;
				// Connection type
				if (LinkConfig.LinkType == LinkConfigType.DirectConnection)
				{
					// A direct connection forces Simple mode in LinkConfig itself and disables the
					// Complex radio button, so Complex can't be chosen.
					LinkConfig.LinkingMode = LinkingMode.Simple;
					_complexConditionsRadioBtn.Enabled = false;
					_showWarningCheckBox.Visible = false;
				}
				else
				{
					_complexConditionsRadioBtn.Enabled = true;
					_showWarningCheckBox.Visible = true;
				}

				// Setting Checked here does not reach UpdateLinkConfig, because _updatingControls
				// is set.
				_simpleConditionsRadioBtn.Checked = LinkConfig.LinkingMode == LinkingMode.Simple;
				_complexConditionsRadioBtn.Checked = LinkConfig.LinkingMode == LinkingMode.Complex;
				if (LinkConfig.LinkingMode == LinkingMode.Simple)
				{
					ShowSimpleConditionsControls();
				}
				else
				{
					ShowComplexConditionsControls();
				}

				IClassDefinition linkConfigClassDefinition = Wizard.LinkConfigClassDefinition;
				// Without a class definition or external source, both editors are disabled and the
				// rest is skipped. The grid rows, filter text and checkboxes then keep whatever
				// they held before.
				if (linkConfigClassDefinition == null || Wizard.ExternalDataSource == null)
				{
					_dataGridView.Enabled = false;
					_filterEditorControl.Enabled = false;
					return;
				}

				_dataGridView.Enabled = true;
				_filterEditorControl.Enabled = true;

				// UpdateFilterControl - BEGIN
				var filterEditordataSource = new ComplexConditionEditorDataSource();

				// Create unbound filter criterias from external system
				var columns = Wizard.ExternalDataSource.GetTableColumns(LinkConfig.DataSource.ExternalTableName, false);
				foreach (var column in columns)
				{
					// Each external column becomes an unbound filter column whose display name and
					// field name are both the column name.
					filterEditordataSource.AddExternalColumn(column.Name, column.Name, column.DataType);
				}

				// Create parameters from class definition
				foreach (var propertyDefinition in linkConfigClassDefinition.Properties)
				{
					// Parameters are named by display name with spaces removed, the same form
					// GenerateFilterWithClassPropertiesDisplayName writes, so a loaded expression
					// refers to these parameters.
					filterEditordataSource.AddParameter(propertyDefinition.LocalizedDisplayName.Replace(" ", ""), propertyDefinition.DataType);
				}

				_filterEditorControl.SourceControl = filterEditordataSource;

				// The class-property combo shows LocalizedDisplayName but stores Name in the cell,
				// and UpdateLinkConfig reads Name back as ClassColumn.
				var dataTable = new DataTable();
				DataColumn column1 = new DataColumn("Name");
				DataColumn column2 = new DataColumn("DisplayName");
				dataTable.Columns.Add(column1);
				dataTable.Columns.Add(column2);
				foreach (var definition in linkConfigClassDefinition.Properties)
				{
					DataRow row = dataTable.NewRow();
					row[0] = definition.Name;
					row[1] = definition.LocalizedDisplayName;
					dataTable.Rows.Add(row);
				}
				_classPropertyColumn.DataSource = dataTable;
				_classPropertyColumn.ValueMember = "Name";
				_classPropertyColumn.DisplayMember = "DisplayName";

				// UpdateGridView
				_externalTablePropertyColumn.DataSource = Wizard.ExternalDataSource.GetTableColumnNames(LinkConfig.DataSource.ExternalTableName);
				_conditionColumn.DataSource = PrepareOperatorColumnDataSource();
				_conditionColumn.ValueMember = OperatorEnumValue.ValueProperty;
				_conditionColumn.DisplayMember = OperatorEnumValue.DisplayNameProperty;

				// Rows are rebuilt from LinkConfig on every entry, so nothing from an earlier
				// visit is kept.
				_dataGridView.Rows.Clear();

				if (LinkConfig.LinkedColumns != null && LinkConfig.LinkedColumns.Count > 0)
				{
					List<LinkedColumnInfo> listOfLinkedColumnsToBeRemoved = new List<LinkedColumnInfo>();

					foreach (LinkedColumnInfo linkedColumn in LinkConfig.LinkedColumns)
					{
						// A link is reported, left out of the grid and later removed from
						// LinkConfig when columns.Contains does not find its external column or
						// the class lacks its property.
						if (!columns.Contains(linkedColumn.ExternalColumn))
						{
							ShowError(string.Format(PlantToolsResources.MissingExternalColumnToBeRemoved, linkedColumn.ExternalColumn, LinkConfig.DataSource.ExternalTableName));
							listOfLinkedColumnsToBeRemoved.Add(linkedColumn);
							continue;
						}
						string classPropertyName = linkedColumn.ClassColumn;
						if (!linkConfigClassDefinition.HasProperty(classPropertyName, false))
						{
							ShowError(string.Format(PlantToolsResources.MissingClassPropertyToBeRemoved, linkedColumn.ClassColumn, linkConfigClassDefinition.LocalizedDisplayName));
							listOfLinkedColumnsToBeRemoved.Add(linkedColumn);
							continue;
						}

						DataGridViewRow row = _dataGridView.Rows[_dataGridView.Rows.Add()];
						row.Cells[_classPropertyColumn.Name].Value = linkedColumn.ClassColumn;
						row.Cells[_conditionColumn.Name].Value = linkedColumn.Condition;
						row.Cells[_externalTablePropertyColumn.Name].Value = linkedColumn.ExternalColumn;
					}

					// Removal waits until after the loop, because changing LinkedColumns inside
					// its own foreach would throw.
					foreach (LinkedColumnInfo item in listOfLinkedColumnsToBeRemoved)
					{
						LinkConfig.LinkedColumns.Remove(item);
					}
				}
				// Populate complex link expression
				if (LinkConfig.ComplexLinkingData != null)
				{
					// The stored condition uses "?Name" parameters, and these are turned into the
					// display-name parameters the editor knows.
					_filterEditorControl.FilterString = GenerateFilterWithClassPropertiesDisplayName(LinkConfig.ComplexLinkingData.Condition);
				}
				else
				{
					_filterEditorControl.FilterString = null;
				}

				_showWarningCheckBox.Checked = LinkConfig.MessageNoDatasets;
				_cbShowOnlySuitableDataSets.Checked = LinkConfig.ShowOnlySuitableDataSets;

			}
			catch (System.Exception ex)
			{
				ShowError(ex);
			}
			finally
			{
				// The finally block also runs after the early return above, so the flag is always
				// cleared.
				_updatingControls = false;
			}
		}

		#endregion

		/// <summary>
		/// A direct connection offers only Equal; any other link type offers every value of
		/// Operator.
		/// </summary>
		private List<OperatorEnumValue> PrepareOperatorColumnDataSource()
		{
			List<OperatorEnumValue> operators = new List<OperatorEnumValue>();

			if (LinkConfig.LinkType == LinkConfigType.DirectConnection)
			{
				var operatorEnumValue = new OperatorEnumValue(Operator.Equal);
				operators.Add(operatorEnumValue);
			}
			else
			{
				foreach (Operator value in Enum.GetValues(typeof(Operator)))
				{
					OperatorEnumValue operatorEnumValue = new OperatorEnumValue(value);
					operators.Add(operatorEnumValue);
				}
			}

			return operators;
		}

		/// <summary>
		/// The grid is copied into LinkedColumns, and ComplexLinkingData is re-derived from the
		/// editor, so both modes' data exist until OnLeaveWizardPage drops one. If the expression
		/// fails to parse, the earlier ComplexLinkingData stays and the error is only logged.
		/// </summary>
		private void UpdateLinkConfig()
		{
			LinkingMode selectedLinkingMode = GetSelectedLinkingMode();
			LinkConfig.LinkingMode = selectedLinkingMode;

			LinkConfig.LinkedColumns.Clear();
			foreach (DataGridViewRow row in _dataGridView.Rows)
			{

				// Rows missing the external column, the condition or the class property are
				// skipped, which includes the empty new-row line.
				if (row.Cells[_externalTablePropertyColumn.Name].Value == null || row.Cells[_conditionColumn.Name].Value == null ||
					row.Cells[_classPropertyColumn.Name].Value == null)
				{
					continue;
				}

				// The casts rely on the ValueMember settings: the class-property cell holds Name
				// as a string, and the condition cell holds the Operator value.
				LinkedColumnInfo linkedColumn = new LinkedColumnInfo()
				{
					ClassColumn = (string)row.Cells[_classPropertyColumn.Name].Value,
					Condition = (Operator)row.Cells[_conditionColumn.Name].Value,
					ExternalColumn = (string)row.Cells[_externalTablePropertyColumn.Name].Value
				};

				LinkConfig.LinkedColumns.Add(linkedColumn);
			}

			try
			{
				LinkConfig.ComplexLinkingData = FilterStringToComplexLinkingData(_filterEditorControl.FilterString);
			}
			catch (System.Exception ex)
			{
				Log.Error($"[{nameof(UpdateLinkConfig)}] - ex", ex);
			}
		}


		private LinkingMode GetSelectedLinkingMode() => _complexConditionsRadioBtn.Checked ? LinkingMode.Complex : LinkingMode.Simple;


		private void ShowSimpleConditionsControls()
		{
			_filterEditorControl.Visible = false;
			// Only the visible editor is docked to Fill, so it takes the whole panel while the
			// hidden one is undocked.
			_filterEditorControl.Dock = DockStyle.None;
			_dataGridView.Visible = true;
			_dataGridView.Dock = DockStyle.Fill;
			_linkedFieldsLbl.Text = PlantToolsResources.LinkedFieldsPage_LinkedFields;
		}

		private void ShowComplexConditionsControls()
		{
			_dataGridView.Visible = false;
			_dataGridView.Dock = DockStyle.None;
			_filterEditorControl.Visible = true;
			_filterEditorControl.Dock = DockStyle.Fill;
			_linkedFieldsLbl.Text = PlantToolsResources.LinkedFieldsPage_LinkExpression;
		}

		/// <summary>
		/// Whole-token swap over the filter text, from "?Name" to "?DisplayName" with
		/// spaces removed. For example, a property Name "Tag" with display name "Line Number" turns
		/// "?Tag" into "?LineNumber". The spaces are stripped so the display name matches the
		/// parameter names the editor uses.
		/// </summary>
		private string GenerateFilterWithClassPropertiesDisplayName(string filterCriteria)
		{
			string returnResult = filterCriteria;
			// Replace class property names with display names
			foreach (IClassPropertyDefinition property in Wizard.LinkConfigClassDefinition.AllProperties)
			{
				var internalName = "?" + property.Name;
				var localizedDisplayName = "?" + property.LocalizedDisplayName;
				localizedDisplayName = localizedDisplayName.Replace(" ", "");
				// (?!\w) keeps "?Tag" from matching inside "?TagNo". The MatchEvaluator inserts
				// the display name literally, so a "$" in it is not read as a substitution.
				returnResult = Regex.Replace(returnResult, Regex.Escape(internalName) + @"(?!\w)", m => localizedDisplayName);
			}

			return returnResult;
		}

		/// <summary>
		/// Reverses the display-name swap before storing. For example, "?LineNumber" becomes "?Tag"
		/// for a property Name "Tag" with display name "Line Number".
		/// </summary>
		private string GenerateFilterWithClassPropertiesName(string filterCriteria)
		{
			string returnResult = filterCriteria;
			// Replace display names with class property names
			foreach (IClassPropertyDefinition property in Wizard.LinkConfigClassDefinition.AllProperties)
			{
				var internalName = "?" + property.Name;
				var localizedDisplayName = "?" + property.LocalizedDisplayName;
				localizedDisplayName = localizedDisplayName.Replace(" ", "");
				returnResult = Regex.Replace(returnResult, Regex.Escape(localizedDisplayName) + @"(?!\w)", m => internalName);
			}
			return returnResult;
		}

		/// <summary>
		/// Compares against display names with spaces removed and returns the matching Name. An
		/// unmatched name comes back unchanged, which covers a filter that already holds property
		/// names.
		/// </summary>
		private string GetClassPropertyNameFromPropertyDisplayName(string parameterName)
		{
			foreach (IClassPropertyDefinition item in Wizard.LinkConfigClassDefinition.AllProperties)
			{
				if (item.LocalizedDisplayName.Replace(" ", "") == parameterName)
				{
					return item.Name;
				}
			}

			return parameterName;
		}

		/// <summary>
		/// A null or empty string gives null. Otherwise display names are converted back to Names
		/// and the text is parsed, which throws on invalid syntax. Then each distinct parameter
		/// goes into ClassProperties and each distinct property operand into ExternalColumns. For
		/// example, "[Line] = ?Tag" gives ClassProperties ["Tag"] and ExternalColumns ["Line"].
		/// </summary>
		private ComplexLinkingData FilterStringToComplexLinkingData(string filterString)
		{
			if (string.IsNullOrEmpty(filterString))
			{
				return null;
			}

			filterString = GenerateFilterWithClassPropertiesName(filterString);

			var result = new ComplexLinkingData
			{
				Condition = filterString,
				ClassProperties = new List<string>()
			};

			var criteria = CriteriaOperator.Parse(filterString, out OperandValue[] operands);

			foreach (OperandValue operand in operands)
			{
				var parameter = operand as OperandParameter;
				if (parameter != null && !result.ClassProperties.Contains(parameter.ParameterName))
				{
					var propertyName = GetClassPropertyNameFromPropertyDisplayName(parameter.ParameterName);
					result.ClassProperties.Add(propertyName);
				}
			}

			result.ExternalColumns = new List<string>();

			ICollection usedProperties = ColumnsContainedCollector.CollectColumns(criteria);

			if (usedProperties != null)
			{
				foreach (object property in usedProperties)
				{
					var opProperty = property as OperandProperty;
					if (opProperty != null && !result.ExternalColumns.Contains(opProperty.PropertyName))
						result.ExternalColumns.Add(opProperty.PropertyName);
				}
			}

			return result;
		}

		private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (_updatingControls)
				return;

			// Index -1 is a header cell, which holds no link data.
			if (e.RowIndex == -1 || e.ColumnIndex == -1)
				return;

			UpdateLinkConfig();
			RaiseCompletedStatusChangedEvent();
		}

		/// <summary>
		/// Deleting a row does not raise CellValueChanged, so LinkConfig is re-synced here.
		/// </summary>
		private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
		{
			UpdateLinkConfig();
			RaiseCompletedStatusChangedEvent();
		}

		private void OnCheckBox_ShowWarning_CheckedChanged(object sender, EventArgs e)
		{
			LinkConfig.MessageNoDatasets = _showWarningCheckBox.Checked;
		}
		private void OnCheckBox_ShowOnlySuitableDataSets_CheckedChanged(object sender, EventArgs e)
		{
			LinkConfig.ShowOnlySuitableDataSets = _cbShowOnlySuitableDataSets.Checked;
		}

		/// <summary>
		/// Only this radio button has a handler; both share _tableLayoutPanel1, so checking Complex
		/// unchecks Simple and raises this event.
		/// </summary>
		private void OnSimpleConditionsRadioBtn_CheckedChanged(object sender, EventArgs e)
		{
			if (_updatingControls)
				return;

			if (_simpleConditionsRadioBtn.Checked)
			{
				ShowSimpleConditionsControls();
			}
			else
			{
				ShowComplexConditionsControls();
			}

			UpdateLinkConfig();
			RaiseCompletedStatusChangedEvent();
		}


		/// <summary>
		/// Any failed parse is logged, and the previous ComplexLinkingData is kept.
		/// </summary>
		private void OnFilterEditorControl_FilterChanged(object sender, FilterChangedEventArgs e)
		{
			if (_updatingControls)
				return;

			try
			{
				LinkConfig.ComplexLinkingData = FilterStringToComplexLinkingData(_filterEditorControl.FilterString);
			}
			catch (Exception ex)
			{
				Log.Error($"[{nameof(OnFilterEditorControl_FilterChanged)}] - ex", ex);
			}

			RaiseCompletedStatusChangedEvent();
		}

		/// <summary>
		/// Runs the same update as FilterChanged for edits made through the editor's text.
		/// </summary>
		private void OnFilterEditorControl_FilterTextChanged(object sender, FilterTextChangedEventArgs e)
		{
			if (_updatingControls)
				return;

			try
			{
				LinkConfig.ComplexLinkingData = FilterStringToComplexLinkingData(_filterEditorControl.FilterString);
			}
			catch (Exception ex)
			{
				Log.Error($"[{nameof(OnFilterEditorControl_FilterTextChanged)}] - ex", ex);
			}

			RaiseCompletedStatusChangedEvent();
		}
		private void OnDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// A cell value the combo columns can't show, such as one missing from their item list,
			// is ignored instead of raising an exception.
			e.ThrowException = false;
		}

		#region Designer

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
			_dataGridView = new DataGridView();
			_externalTablePropertyColumn = new DataGridViewComboBoxColumn();
			_conditionColumn = new DataGridViewComboBoxColumn();
			_classPropertyColumn = new DataGridViewComboBoxColumn();
			_linkedFieldsLbl = new Label();
			_tableLayoutPanel = new DBufferedTableLayoutPanel();
			_cbShowOnlySuitableDataSets = new CheckBox();
			_showWarningCheckBox = new CheckBox();
			_tableLayoutPanel1 = new TableLayoutPanel();
			_simpleConditionsRadioBtn = new RadioButton();
			_complexConditionsRadioBtn = new RadioButton();
			_panel1 = new Panel();
			_filterEditorControl = new FilterEditorControl();
			((ISupportInitialize)_dataGridView).BeginInit();
			_tableLayoutPanel.SuspendLayout();
			_tableLayoutPanel1.SuspendLayout();
			_panel1.SuspendLayout();
			SuspendLayout();
			// 
			// _dataGridView
			// 
			_dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			_dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			_dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			_dataGridView.Columns.AddRange(new DataGridViewColumn[] { _externalTablePropertyColumn, _conditionColumn, _classPropertyColumn });
			_dataGridView.Dock = DockStyle.Top;
			_dataGridView.EnableHeadersVisualStyles = false;
			_dataGridView.Location = new Point(0, 0);
			_dataGridView.Name = "_dataGridView";
			_dataGridView.RowHeadersWidth = 25;
			_dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			_dataGridView.Size = new Size(436, 119);
			_dataGridView.TabIndex = 4;
			_dataGridView.CellValueChanged += OnDataGridView_CellValueChanged;
			_dataGridView.DataError += OnDataGridView_DataError;
			_dataGridView.UserDeletedRow += OnDataGridView_UserDeletedRow;
			// 
			// _externalTablePropertyColumn
			// 
			_externalTablePropertyColumn.HeaderText = "ResXX:External table column";
			_externalTablePropertyColumn.Name = "_externalTablePropertyColumn";
			// 
			// _conditionColumn
			// 
			_conditionColumn.HeaderText = "ResXX:Condition";
			_conditionColumn.Name = "_conditionColumn";
			// 
			// _classPropertyColumn
			// 
			_classPropertyColumn.HeaderText = "ResXX:Class property";
			_classPropertyColumn.Name = "_classPropertyColumn";
			// 
			// _linkedFieldsLbl
			// 
			_linkedFieldsLbl.AutoSize = true;
			_linkedFieldsLbl.Dock = DockStyle.Bottom;
			_linkedFieldsLbl.Location = new Point(10, 40);
			_linkedFieldsLbl.Margin = new Padding(0, 0, 3, 0);
			_linkedFieldsLbl.Name = "_linkedFieldsLbl";
			_linkedFieldsLbl.Size = new Size(433, 13);
			_linkedFieldsLbl.TabIndex = 5;
			_linkedFieldsLbl.Text = "ResXX:Linked fields:";
			// 
			// _tableLayoutPanel
			// 
			_tableLayoutPanel.ColumnCount = 1;
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			_tableLayoutPanel.Controls.Add(_cbShowOnlySuitableDataSets, 0, 5);
			_tableLayoutPanel.Controls.Add(_showWarningCheckBox, 0, 4);
			_tableLayoutPanel.Controls.Add(_linkedFieldsLbl, 0, 1);
			_tableLayoutPanel.Controls.Add(_tableLayoutPanel1, 0, 0);
			_tableLayoutPanel.Controls.Add(_panel1, 0, 2);
			_tableLayoutPanel.Dock = DockStyle.Fill;
			_tableLayoutPanel.Location = new Point(0, 0);
			_tableLayoutPanel.Name = "_tableLayoutPanel";
			_tableLayoutPanel.Padding = new Padding(10);
			_tableLayoutPanel.RowCount = 6;
			_tableLayoutPanel.RowStyles.Add(new RowStyle());
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle());
			_tableLayoutPanel.RowStyles.Add(new RowStyle());
			_tableLayoutPanel.RowStyles.Add(new RowStyle());
			_tableLayoutPanel.Size = new Size(456, 374);
			_tableLayoutPanel.TabIndex = 8;
			// 
			// _cbShowOnlySuitableDataSets
			// 
			_cbShowOnlySuitableDataSets.AutoSize = true;
			_cbShowOnlySuitableDataSets.Dock = DockStyle.Fill;
			_cbShowOnlySuitableDataSets.Location = new Point(13, 341);
			_cbShowOnlySuitableDataSets.Name = "_cbShowOnlySuitableDataSets";
			_cbShowOnlySuitableDataSets.Padding = new Padding(0, 3, 0, 0);
			_cbShowOnlySuitableDataSets.Size = new Size(430, 20);
			_cbShowOnlySuitableDataSets.TabIndex = 17;
			_cbShowOnlySuitableDataSets.Text = "ResXX:Show only suitable datasets when using 'Assign Data'.";
			_cbShowOnlySuitableDataSets.UseVisualStyleBackColor = true;
			_cbShowOnlySuitableDataSets.CheckedChanged += OnCheckBox_ShowOnlySuitableDataSets_CheckedChanged;
			// 
			// _showWarningCheckBox
			// 
			_showWarningCheckBox.AutoSize = true;
			_showWarningCheckBox.Dock = DockStyle.Fill;
			_showWarningCheckBox.Location = new Point(13, 315);
			_showWarningCheckBox.Name = "_showWarningCheckBox";
			_showWarningCheckBox.Padding = new Padding(0, 3, 0, 0);
			_showWarningCheckBox.Size = new Size(430, 20);
			_showWarningCheckBox.TabIndex = 12;
			_showWarningCheckBox.Text = "ResXX:Show warning box if no suitable datasets can be found?";
			_showWarningCheckBox.UseVisualStyleBackColor = true;
			_showWarningCheckBox.CheckedChanged += OnCheckBox_ShowWarning_CheckedChanged;
			// 
			// _tableLayoutPanel1
			// 
			_tableLayoutPanel1.AutoSize = true;
			_tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tableLayoutPanel1.ColumnCount = 4;
			_tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			_tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			_tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tableLayoutPanel1.Controls.Add(_simpleConditionsRadioBtn, 0, 0);
			_tableLayoutPanel1.Controls.Add(_complexConditionsRadioBtn, 2, 0);
			_tableLayoutPanel1.Dock = DockStyle.Fill;
			_tableLayoutPanel1.Location = new Point(10, 10);
			_tableLayoutPanel1.Margin = new Padding(0);
			_tableLayoutPanel1.Name = "_tableLayoutPanel1";
			_tableLayoutPanel1.RowCount = 1;
			_tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			_tableLayoutPanel1.Size = new Size(436, 23);
			_tableLayoutPanel1.TabIndex = 13;
			// 
			// _simpleConditionsRadioBtn
			// 
			_simpleConditionsRadioBtn.AutoSize = true;
			_simpleConditionsRadioBtn.Dock = DockStyle.Fill;
			_simpleConditionsRadioBtn.Location = new Point(3, 3);
			_simpleConditionsRadioBtn.Name = "_simpleConditionsRadioBtn";
			_simpleConditionsRadioBtn.Size = new Size(144, 17);
			_simpleConditionsRadioBtn.TabIndex = 0;
			_simpleConditionsRadioBtn.TabStop = true;
			_simpleConditionsRadioBtn.Text = "ResXX:Simple Conditions";
			_simpleConditionsRadioBtn.UseVisualStyleBackColor = true;
			_simpleConditionsRadioBtn.CheckedChanged += OnSimpleConditionsRadioBtn_CheckedChanged;
			// 
			// _complexConditionsRadioBtn
			// 
			_complexConditionsRadioBtn.AutoSize = true;
			_complexConditionsRadioBtn.Dock = DockStyle.Fill;
			_complexConditionsRadioBtn.Location = new Point(173, 3);
			_complexConditionsRadioBtn.Name = "_complexConditionsRadioBtn";
			_complexConditionsRadioBtn.Size = new Size(162, 17);
			_complexConditionsRadioBtn.TabIndex = 1;
			_complexConditionsRadioBtn.TabStop = true;
			_complexConditionsRadioBtn.Text = "ResXX:Advanced Conditions";
			_complexConditionsRadioBtn.UseVisualStyleBackColor = true;
			// 
			// _panel1
			// 
			_panel1.Controls.Add(_filterEditorControl);
			_panel1.Controls.Add(_dataGridView);
			_panel1.Dock = DockStyle.Fill;
			_panel1.Location = new Point(10, 53);
			_panel1.Margin = new Padding(0);
			_panel1.Name = "_panel1";
			_panel1.Size = new Size(436, 259);
			_panel1.TabIndex = 16;
			// 
			// _filterEditorControl
			// 
			_filterEditorControl.AppearanceEmptyValueColor = Color.Empty;
			_filterEditorControl.AppearanceFieldNameColor = Color.Empty;
			_filterEditorControl.AppearanceGroupOperatorColor = Color.Empty;
			_filterEditorControl.AppearanceOperatorColor = Color.Empty;
			_filterEditorControl.AppearanceValueColor = Color.Empty;
			_filterEditorControl.Dock = DockStyle.Bottom;
			_filterEditorControl.Location = new Point(0, 137);
			_filterEditorControl.Name = "_filterEditorControl";
			_filterEditorControl.ShowIsNullOperatorsForStrings = true;
			_filterEditorControl.ShowOperandTypeIcon = true;
			_filterEditorControl.Size = new Size(436, 122);
			_filterEditorControl.TabIndex = 14;
			_filterEditorControl.UseMenuForOperandsAndOperators = false;
			_filterEditorControl.FilterChanged += OnFilterEditorControl_FilterChanged;
			_filterEditorControl.FilterTextChanged += OnFilterEditorControl_FilterTextChanged;
			// 
			// LinkedFieldsWizardPage
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(_tableLayoutPanel);
			Name = "LinkedFieldsWizardPage";
			Size = new Size(456, 374);
			((ISupportInitialize)_dataGridView).EndInit();
			_tableLayoutPanel.ResumeLayout(false);
			_tableLayoutPanel.PerformLayout();
			_tableLayoutPanel1.ResumeLayout(false);
			_tableLayoutPanel1.PerformLayout();
			_panel1.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		#region Nested classes

		/// <summary>
		/// A minimal IFilteredComponent for FilterEditorControl. External columns are offered as
		/// filter columns and class properties as parameters, RowCriteria ignores assignment, and
		/// the editor may not add parameters.
		/// </summary>
		private class ComplexConditionEditorDataSource : IFilteredComponent
		{
			private readonly IList<IFilterParameter> _params = new List<IFilterParameter>();
			private readonly FilterColumnCollection _columnCollection = new FilterColumnCollection();

			public event EventHandler PropertiesChanged;
			// IFilteredComponent
			public event EventHandler RowFilterChanged;

			public CriteriaOperator RowCriteria { get => null; set { } }
			public bool CanAddParameters => false;
			public IList<IFilterParameter> Parameters => _params;

			public void AddParameter(string name, Type type)
			{
				// Parameter is the DevExpress.XtraReports type named by the alias in the using
				// list.
				_params.Add(new Parameter
				{
					Name = name,
					Type = type,
				});
			}

			public IBoundPropertyCollection CreateFilterColumnCollection()
			{
				return _columnCollection;
			}

			public void AddExternalColumn(string columnName, string columnDisplayName, Type columnType)
			{
				// Every column gets a text editor and the String clause class, whatever its data
				// type.
				var column = new UnboundFilterColumn(
					columnDisplayName,
					columnName,
					columnType,
					new RepositoryItemTextEdit(),
					FilterColumnClauseClass.String
					);

				_columnCollection.Add(column);
			}
		}

		#endregion
	}
}

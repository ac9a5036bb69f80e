/*
 * A wizard page where the user defines how properties of a class link to columns of an external
 * table. There are two modes: simple, as grid rows of class property, operator and external
 * column, and advanced, as one expression in a DevExpress filter editor. UpdateControls fills both
 * editors from LinkConfig and from the wizard's class definition and external data source. The
 * grid, filter editor and radio button handlers write edits back into LinkConfig and raise the
 * completed-status event, while _updatingControls keeps them quiet during that fill.
 * OnLeaveWizardPage clears the unused mode's data and refuses to leave if the advanced expression
 * is missing or does not parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraReports.Parameters;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
	internal class LinkedFieldsWizardPage : LinkConfigWizardPage
	{
		#region hack: ComplexConditionEditorDataSource

		/// <summary>
		/// Minimal source for the filter editor: it offers the external table's columns as fields
		/// and the class properties as parameters. RowCriteria always reads null and ignores
		/// assignments.
		/// </summary>
		private class ComplexConditionEditorDataSource : IFilteredComponent, IFilterParametersOwner
		{
			/// <summary>
			/// Filled by AddParameter, one entry per class property, named by its display name with
			/// spaces removed.
			/// </summary>
			private readonly IList<IFilterParameter> _params = new List<IFilterParameter>();
			private readonly FilterColumnCollection _columnCollection = new FilterColumnCollection();

			public event EventHandler PropertiesChanged;
			public event EventHandler RowFilterChanged;

			#region Implementation of IFilteredComponentBase

			public CriteriaOperator RowCriteria
			{
				get { return null; }

				set {}
			}

			#endregion

			#region Implementation of IFilterParametersOwner

			/// <summary>
			/// Reports false, so the editor is told it may not create parameters beyond those added
			/// here.
			/// </summary>
			public bool CanAddParameters
			{
				get { return false; }
			}

			public IList<IFilterParameter> Parameters
			{
				get { return _params; }
			}

			#endregion

			public void AddParameter(string name, Type type)
			{
				_params.Add(new Parameter { Name = name, Type = type });
			}

			#region Implementation of IFilteredComponent

			/// <summary>
			/// Returns the same collection instance each time, so columns added through
			/// AddExternalColumn are all part of it.
			/// </summary>
			public IBoundPropertyCollection CreateFilterColumnCollection()
			{
				return _columnCollection;
			}

			#endregion

			/// <summary>
			/// Each column gets a plain text editor and the String clause class whatever columnType
			/// is. columnName is the field name written into the criteria, and columnDisplayName is
			/// what the editor shows.
			/// </summary>
			public void AddExternalColumn(string columnName, string columnDisplayName, Type columnType)
			{
				var col = new UnboundFilterColumn(
					columnDisplayName,
					columnName,
					columnType,
					new RepositoryItemTextEdit(),
					FilterColumnClauseClass.String);

				_columnCollection.Add(col);
			}
		}

		#endregion

		/// <summary>
		/// True while UpdateControls writes into the controls. The change handlers check it so that
		/// filling the controls does not write back into LinkConfig or re-run UpdateLinkConfig.
		/// </summary>
		private bool _updatingControls;
		/// <summary>
		/// Hides the base class's Log member.
		/// </summary>
		private new static ILog Log => LogHelper.Log();

		public LinkedFieldsWizardPage( LinkConfigWizard wizard ) : base( wizard )
		{
			// The language event is static; removing the handler before adding it keeps this
			// instance from being subscribed twice.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

			InitializeComponent();
			SkinColorHelper.ApplySkinColors( this );
			Localize();

			ControlUtils.SetControlDoubleBuffer( _tableLayoutPanel );
			ControlUtils.SetControlDoubleBuffer( _dataGridView );
		}

		/// <summary>
		/// Simple mode needs at least one linked column; advanced mode needs a non-empty condition
		/// string.
		/// </summary>
		public override bool IsCompleted => LinkConfig.LinkingMode == LinkingMode.Simple
			? LinkConfig.LinkedColumns != null && LinkConfig.LinkedColumns.Count > 0
			: LinkConfig.ComplexLinkingData != null && !string.IsNullOrEmpty( LinkConfig.ComplexLinkingData.Condition );

		public override string PageName => PlantToolsResources.LinkedFieldsPage_Title;
		public override string PageNumber => string.Empty;
		public override string PageDescription => PlantToolsResources.LinkedFieldsPage_Description;

		public override void OnEnterWizardPage()
		{
			UpdateControls();
		}


		public override bool OnLeaveWizardPage()
		{
			//save info for LinkConfig
			if( LinkConfig.LinkingMode == LinkingMode.Simple )
				LinkConfig.ComplexLinkingData = null;
			else
			{
				// In advanced mode the simple grid rows are discarded, just as simple mode
				// discards the advanced data above.
				LinkConfig.LinkedColumns = new List<LinkedColumnInfo>();

				if( LinkConfig.ComplexLinkingData == null )
				{
					ShowError( PlantToolsResources.Msg_NoAdvancedLinkExpressionDefined );
					return false;
				}

				// When the editor is disabled because there is no class definition or data source,
				// the stored condition is parsed instead of the editor's text.
				try
				{
					// The editor's expression is parsed again here so an invalid expression blocks
					// leaving the page rather than being saved.
					LinkConfig.ComplexLinkingData = FilterStringToComplexLinkingData( _filterEditorControl.Enabled
						? _filterEditorControl.FilterString
						: LinkConfig.ComplexLinkingData.Condition );
					if( LinkConfig.ComplexLinkingData == null )
					{
						ShowError( PlantToolsResources.Msg_NoAdvancedLinkExpressionDefined );
						return false;
					}
				}
				catch( Exception ex )
				{
					// Parse errors from CriteriaOperator.Parse land here, and the message is shown
					// inside the localized error text.
					ShowError( string.Format( PlantToolsResources.Msg_AdvancedLinkExpressionInvalid, ex.Message ) );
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

		private void OnCurrentLanguageChanged( object sender, EventArgs e )
		{
			Localize();
		}

		/// <summary>
		/// Rebuilds every control from LinkConfig. It runs on each entry to the page, so changes
		/// made on earlier pages, such as the table or class, show up here.
		/// </summary>
		private void UpdateControls()
		{
			try
			{
				_updatingControls = true;

				//disable options
				if( LinkConfig.LinkType == LinkConfigType.PropertiesCopy )
				{
					// Property-copy links allow only simple mode. The mode is forced in LinkConfig
					// itself, not just in the radio buttons.
					LinkConfig.LinkingMode = LinkingMode.Simple;
					_complexConditionsRadioBtn.Enabled = false;
					_showWarningCheckBox.Visible = false;
				}
				else
				{
					_complexConditionsRadioBtn.Enabled = true;
					_showWarningCheckBox.Visible = true;
				}

				//update data
				_simpleConditionsRadioBtn.Checked = LinkConfig.LinkingMode == LinkingMode.Simple;
				// Setting Checked raises CheckedChanged, but the handler returns at once because
				// _updatingControls is set.
				_complexConditionsRadioBtn.Checked = LinkConfig.LinkingMode == LinkingMode.Complex;

				if( LinkConfig.LinkingMode == LinkingMode.Simple )
					ShowSimpleConditionsControls();
				else
					ShowComplexConditionsControls();

				IClassDefinition classDef = Wizard.LinkConfigClassDefinition;
				// Without a class definition or external source both editors are disabled and
				// nothing else is loaded; the finally block still clears the flag.
				if( classDef == null || Wizard.ExternalDataSource == null )
				{
					_dataGridView.Enabled = false;
					_filterEditorControl.Enabled = false;
					return;
				}

				_dataGridView.Enabled = true;
				_filterEditorControl.Enabled = true;

				//set the ComplexConditionEditorDataSource for the filterEditorControl
				var complexCondEditorDataSource = new ComplexConditionEditorDataSource();

				// The descriptors are fetched once and used twice: as filter editor fields, and to
				// check whether stored links still point at existing columns.
				ColumnDescriptorCollection colDescriptorCollection =
					Wizard.ExternalDataSource.GetTableColumns( LinkConfig.DataSource.ExternalTableName, false );

				foreach( ColumnDescriptor colDescriptor in colDescriptorCollection )
					complexCondEditorDataSource.AddExternalColumn( colDescriptor.Name, colDescriptor.Name, colDescriptor.DataType );

				// Spaces are removed from the display name, so "Nominal Size" becomes the
				// parameter NominalSize. The two Generate helpers use the same naming.
				foreach( IClassPropertyDefinition prop in classDef.Properties )
					complexCondEditorDataSource.AddParameter( prop.LocalizedDisplayName.Replace( " ", "" ), prop.DataType );

				_filterEditorControl.SourceControl = complexCondEditorDataSource;

				//prepare table of class properties
				var dt = new DataTable();
				// The grid stores the internal Name as the cell value and shows the localized
				// DisplayName.
				var nameDataColumn = new DataColumn( "Name" );
				var displayNameDataColumn = new DataColumn( "DisplayName" );
				dt.Columns.Add( nameDataColumn );
				dt.Columns.Add( displayNameDataColumn );

				foreach( IClassPropertyDefinition classProperty in classDef.Properties )
				{
					DataRow row = dt.NewRow();
					row[0] = classProperty.Name;
					row[1] = classProperty.LocalizedDisplayName;

					dt.Rows.Add( row );
				}

				//set datasource for class properties column
				_classPropertyColumn.DataSource = dt;
				_classPropertyColumn.ValueMember = "Name";
				_classPropertyColumn.DisplayMember = "DisplayName";

				//set datasource for external columns 
				_externalTablePropertyColumn.DataSource =
					Wizard.ExternalDataSource.GetTableColumnNames( LinkConfig.DataSource.ExternalTableName );

				//set datasource for condition operator
				_conditionColumn.DataSource = PrepareOperatorColumnDataSource();
				_conditionColumn.ValueMember = OperatorEnumValue.ValueProperty;
				_conditionColumn.DisplayMember = OperatorEnumValue.DisplayNameProperty;

				//add rows
				_dataGridView.Rows.Clear();
				// Each stored link whose external column or class property no longer exists is
				// reported and dropped from LinkConfig; the others become grid rows.
				if( LinkConfig.LinkedColumns != null && LinkConfig.LinkedColumns.Count > 0 )
				{
					// Stale links are collected and removed after the loop, because removing them
					// inside the indexed loop would shift the later entries.
					List<LinkedColumnInfo> lstRemoveColumns = new List<LinkedColumnInfo>();
					for( int i = 0; i < LinkConfig.LinkedColumns.Count; i++ )
					{
						LinkedColumnInfo ci = LinkConfig.LinkedColumns[i];
						if( !colDescriptorCollection.Contains( ci.ExternalColumn ) )
						{
							ShowError( string.Format( PlantToolsResources.MissingExternalColumnToBeRemoved,
								ci.ExternalColumn, LinkConfig.DataSource.ExternalTableName ) );
							lstRemoveColumns.Add( ci );
						}
						else if( !classDef.HasProperty( ci.ClassColumn, false ) )
						{
							ShowError( string.Format( PlantToolsResources.MissingClassPropertyToBeRemoved,
								ci.ClassColumn, classDef.LocalizedDisplayName ) );
							lstRemoveColumns.Add( ci );
						}
						else
						{
							// Rows.Add() returns the index of the new empty row, and the row is
							// then fetched by that index to fill it.
							DataGridViewRow row = _dataGridView.Rows[_dataGridView.Rows.Add()];
							row.Cells[_classPropertyColumn.Name].Value = ci.ClassColumn;
							row.Cells[_conditionColumn.Name].Value = ci.Condition;
							row.Cells[_externalTablePropertyColumn.Name].Value = ci.ExternalColumn;
						}
					}

					foreach( LinkedColumnInfo ci in lstRemoveColumns )
					{
						LinkConfig.LinkedColumns.Remove( ci );
					}
				}



				// The stored condition uses internal property names. It is turned back into
				// display names so it matches the parameters the editor knows.
				if( LinkConfig.ComplexLinkingData != null )
					_filterEditorControl.FilterString =
						GenerateFilterWithClassPropertiesDisplayName( LinkConfig.ComplexLinkingData.Condition );
				else
					_filterEditorControl.FilterString = null;

				//show warning msg
				_showWarningCheckBox.Checked = LinkConfig.MessageNoDatasets;

				_cbShowOnlySuitableDataSets.Checked = LinkConfig.ShowOnlySuitableDataSets;
			}
			catch( Exception ex )
			{
				ShowError( ex );
			}
			finally
			{
				_updatingControls = false;
			}
		}

		/// <summary>
		/// Property copies allow only EqualTo; every other link type offers every value of
		/// Operator.
		/// </summary>
		private List<OperatorEnumValue> PrepareOperatorColumnDataSource()
		{
			List<OperatorEnumValue> listValues = new List<OperatorEnumValue>();

			if( LinkConfig.LinkType == LinkConfigType.PropertiesCopy )
			{
				OperatorEnumValue opEnum = new OperatorEnumValue( Operator.EqualTo );

				listValues.Add( opEnum );
			}
			else
			{
				foreach( Operator op in Enum.GetValues( typeof(Operator) ) )
				{
					OperatorEnumValue opEnum = new OperatorEnumValue( op );

					listValues.Add( opEnum );
				}
			}

			return listValues;
		}

		/// <summary>
		/// Rebuilds both modes' data from the controls, whichever mode is selected. Grid rows
		/// missing any of the three cells, such as a half-edited new row, are skipped. A parse
		/// error in the filter text is only logged and leaves ComplexLinkingData as it was.
		/// </summary>
		private void UpdateLinkConfig()
		{
			LinkingMode linkMode = GetSelectedLinkingMode();
			LinkConfig.LinkingMode = linkMode; //update LinkConfig

			//update LinkedColumns
			LinkConfig.LinkedColumns.Clear();
			foreach( DataGridViewRow row in _dataGridView.Rows )
			{
				if( row.Cells[_classPropertyColumn.Name].Value != null && row.Cells[_conditionColumn.Name].Value != null &&
					row.Cells[_externalTablePropertyColumn.Name].Value != null )
				{
					// The cell values are the combo columns' value members: property Name strings,
					// Operator values and external column names.
					var info = new LinkedColumnInfo
					{
						ClassColumn = (string)row.Cells[_classPropertyColumn.Name].Value,
						Condition = (Operator)row.Cells[_conditionColumn.Name].Value,
						ExternalColumn = (string)row.Cells[_externalTablePropertyColumn.Name].Value
					};

					LinkConfig.LinkedColumns.Add( info );
				}
			}

			//update ComplexLinkingData
			try
			{
				LinkConfig.ComplexLinkingData = FilterStringToComplexLinkingData( _filterEditorControl.FilterString );
			}
			catch( Exception ex )
			{
				Log.Error( "[UpdateLinkConfig] - ex", ex );
			}
		}

		private LinkingMode GetSelectedLinkingMode()
		{
			return _complexConditionsRadioBtn.Checked ? LinkingMode.Complex : LinkingMode.Simple;
		}

		/// <summary>
		/// The hidden control's Dock is set to None so that only the visible one fills the shared
		/// panel.
		/// </summary>
		private void ShowSimpleConditionsControls()
		{
			_filterEditorControl.Visible = false;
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
		/// Plain text replacement, one property at a time. For a property with Name "DN" and
		/// display name "Nominal Diameter", "?DN" becomes "?NominalDiameter".
		/// </summary>
		private string GenerateFilterWithClassPropertiesDisplayName( string filterCriteria )
		{
			string newFilterCriteria = filterCriteria;

			foreach( IClassPropertyDefinition prop in Wizard.LinkConfigClassDefinition.AllProperties )
			{
				string parameterName = "?" + prop.Name;
				string parameterDisplayName = "?" + prop.LocalizedDisplayName;
				parameterDisplayName = parameterDisplayName.Replace( " ", "" );

				newFilterCriteria = newFilterCriteria.Replace( parameterName, parameterDisplayName );
			}

			return newFilterCriteria;
		}

		/// <summary>
		/// Reverses GenerateFilterWithClassPropertiesDisplayName, turning "?NominalDiameter" back
		/// into "?DN", so stored conditions use internal names.
		/// </summary>
		private string GenerateFilterWithClassPropertiesName( string filterCriteria )
		{
			string newFilterCriteria = filterCriteria;

			foreach( IClassPropertyDefinition prop in Wizard.LinkConfigClassDefinition.AllProperties )
			{
				string parameterName = "?" + prop.Name;
				string parameterDisplayName = "?" + prop.LocalizedDisplayName;
				parameterDisplayName = parameterDisplayName.Replace( " ", "" );

				newFilterCriteria = newFilterCriteria.Replace( parameterDisplayName, parameterName );
			}

			return newFilterCriteria;
		}

		/// <summary>
		/// Maps a space-free display name to the property's Name. Input that matches no display
		/// name is returned unchanged, so a name that is already internal passes through.
		/// </summary>
		private string GetClassPropertyNameFromPropertyDisplayName( string parameterName )
		{
			foreach( IClassPropertyDefinition prop in Wizard.LinkConfigClassDefinition.AllProperties )
			{
				if( prop.LocalizedDisplayName.Replace( " ", "" ) == parameterName )
					return prop.Name;
			}

			return parameterName;
		}

		/// <summary>
		/// Returns null for null or empty input, which callers treat as "no expression". Otherwise
		/// it stores the normalized condition and lists the distinct parameters and column
		/// references in it. Invalid syntax throws from CriteriaOperator.Parse, and each caller
		/// handles that itself.
		/// </summary>
		private ComplexLinkingData FilterStringToComplexLinkingData( string filterString )
		{
			if( string.IsNullOrEmpty( filterString ) )
				return null;

			filterString = GenerateFilterWithClassPropertiesName( filterString );

			var cld = new ComplexLinkingData { Condition = filterString, ClassProperties = new List<string>() };

			OperandValue[] operands;
			CriteriaOperator cOperator = CriteriaOperator.Parse( filterString, out operands );

			//prepare class properties list
			foreach( OperandValue o in operands )
			{
				var op = o as OperandParameter;
				// Only parameter operands name class properties. Other operand values, such as
				// constants, are skipped, as are repeated names.
				if( op == null || cld.ClassProperties.Contains( op.ParameterName ) )
					continue;

				string parameterName = GetClassPropertyNameFromPropertyDisplayName( op.ParameterName );

				cld.ClassProperties.Add( parameterName );
			}

			//prepare external columns list
			cld.ExternalColumns = new List<string>();
			// CollectColumns returns the column operands the criteria refers to; each distinct
			// OperandProperty name becomes an external column.
			ICollection columnCollection = ColumnsContainedCollector.CollectColumns( cOperator );
			if( columnCollection != null )
				foreach( object o in columnCollection )
				{
					var op = o as OperandProperty;
					if( op != null && !cld.ExternalColumns.Contains( op.PropertyName ) )
						cld.ExternalColumns.Add( op.PropertyName );
				}

			return cld;
		}

		private void OnDataGridView_CellValueChanged( object sender, DataGridViewCellEventArgs e )
		{
			if( _updatingControls )
				return;

			// Header cells report index -1, and edits there do not change any link.
			if( e.RowIndex != -1 && e.ColumnIndex != -1 ) //!rowHeaderCell && !columnHeaderCell
			{
				UpdateLinkConfig();
				RaiseCompletedStatusChangedEvent();
			}
		}

		private void OnDataGridView_UserDeletedRow( object sender, DataGridViewRowEventArgs e )
		{
			UpdateLinkConfig();
			RaiseCompletedStatusChangedEvent();
		}

		private void OnCheckBox_ShowWarning_CheckedChanged( object sender, EventArgs e )
		{
			LinkConfig.MessageNoDatasets = _showWarningCheckBox.Checked;
		}

		private void OnCheckBox_ShowOnlySuitableDataSets_CheckedChanged( object sender, EventArgs e )
		{
			LinkConfig.ShowOnlySuitableDataSets = _cbShowOnlySuitableDataSets.Checked;
		}

		/// <summary>
		/// Only the simple radio button has this handler. The two buttons share a container and so
		/// switch together, which means any mode change passes through here.
		/// </summary>
		private void OnSimpleConditionsRadioBtn_CheckedChanged( object sender, EventArgs e )
		{
			if( _updatingControls )
				return;

			if( _simpleConditionsRadioBtn.Checked )
				ShowSimpleConditionsControls();
			else
				ShowComplexConditionsControls();

			UpdateLinkConfig();
			RaiseCompletedStatusChangedEvent();
		}

		/// <summary>
		/// FilterChanged and FilterTextChanged do the same work, so LinkConfig follows both
		/// structural edits and typed text.
		/// </summary>
		private void OnFilterEditorControl_FilterChanged( object sender, FilterChangedEventArgs e )
		{
			if( _updatingControls )
				return;

			try
			{
				LinkConfig.ComplexLinkingData = FilterStringToComplexLinkingData( _filterEditorControl.FilterString );
			}
			catch( Exception ex )
			{
				Log.Error( "[OnFilterEditorControl_FilterChanged] - ex", ex );
			}

			RaiseCompletedStatusChangedEvent();
		}

		private void OnFilterEditorControl_FilterTextChanged( object sender, FilterTextChangedEventArgs e )
		{
			if( _updatingControls )
				return;

			try
			{
				LinkConfig.ComplexLinkingData = FilterStringToComplexLinkingData( _filterEditorControl.FilterString );
			}
			catch( Exception ex )
			{
				Log.Error( "[OnFilterEditorControl_FilterTextChanged] - ex", ex );
			}

			RaiseCompletedStatusChangedEvent();
		}

		private void OnDataGridView_DataError( object sender, DataGridViewDataErrorEventArgs e )
		{
			// Keeps the grid from throwing when a cell value is not in its combo list, for example
			// while the list data sources are being replaced.
			e.ThrowException = false;
		}

		#region Designer Code

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. The "ResXX:" texts are placeholders that Localize overwrites straight
		/// after this runs. The grid and filter editor share _panel1, and the
		/// Show*ConditionsControls methods switch which one is visible.
		/// </summary>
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
			_filterEditorControl = new DevExpress.XtraFilterEditor.FilterEditorControl();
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
			_dataGridView.Columns.AddRange(_externalTablePropertyColumn, _conditionColumn, _classPropertyColumn);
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

		#region Fields

		private System.ComponentModel.IContainer components;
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
		private DevExpress.XtraFilterEditor.FilterEditorControl _filterEditorControl;
		private Panel _panel1;
		private CheckBox _cbShowOnlySuitableDataSets;

		#endregion
	}
}

/*
 * Lets the user pick which property of the piping class named by the external-table setting holds
 * the P&ID link, two PipeLineGroup properties (size and spec), and a grid that maps P&ID class
 * properties to 3D properties, all stored in SpecDrivenConfig.PID3DRelationshipsSettings. On
 * entry, OnEnterWizardPage fills each combo and the class column from class definitions, then
 * UpdateControls selects the saved values and rebuilds the grid rows from the saved map. User
 * edits are written back through the Add...ToLinkConfig methods, and leaving the page rebuilds the
 * whole map from the grid rows. The shared _updating flag tells the selection and cell handlers
 * that a change comes from code, so they skip writing back; data sources must be bound before
 * saved values are selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
	/// <summary>
	///     Wizard Page control that collects properties for P&amp;ID Class.
	/// </summary>
	internal class WizardPage15_PID3DRelationships : LinkConfigWizardPage
	{
		/// <summary>
		/// Column of the temporary DataTables that holds the internal property name; combos and
		/// cells use it as ValueMember, so it is what gets saved. It is also the display member of
		/// the update-type choices.
		/// </summary>
		private const string NameColumn = "Name";

		/// <summary>
		/// Column holding the text shown to the user; each property list is sorted on it.
		/// </summary>
		private const string DisplayNameColumn = "DisplayName";

		/// <summary>
		/// The updating flag
		/// </summary>
		private bool _updating;

		/// <summary>
		/// Owns the ErrorProvider created in InitializeComponent and is disposed in Dispose.
		/// </summary>
		private IContainer components;

		private TableLayoutPanel _tableLayoutPanel;

		private Label _pidPnPID_PropLbl;

		private Label _pipegroupsizeLbl;

		private Label _pipegroupSpecLbl;

		private Label _pid3DMapLbl;

		/// <summary>
		/// Lists the properties of the piping class named by
		/// ExternalTableSettings.ExternalTableName; whether it has a selection decides if the other
		/// controls are enabled.
		/// </summary>
		private ComboBox _pid_pnpid_propCombo;

		private ComboBox _pipeLineGroupSizeCombo;

		private ComboBox _pipeLineGroupSpecCombo;

		/// <summary>
		/// Its columns are added in the order class, P&amp;ID property, 3D property, map, use for
		/// inconsistency, update type, so cell indexes 1 and 2 used in the populate methods are the
		/// two property columns.
		/// </summary>
		private DataGridView _mapDGV;

		private DevExpress.XtraEditors.SimpleButton _deletePipeLineGrpSpecBtn;
		private DevExpress.XtraEditors.SimpleButton _deletePipeLineGrpSizeBtn;
		private DevExpress.XtraEditors.SimpleButton _deletePnPIDPropBtn;

		/// <summary>
		/// The two property columns get a separate data source per cell, because each row can use a
		/// different class.
		/// </summary>
		private DataGridViewComboBoxColumn _pidClassGridColumn;
		private DataGridViewComboBoxColumn _pidPropertyGridColumn;
		private DataGridViewComboBoxColumn _p3dPropertyGridColumn;

		private DataGridViewCheckBoxColumn _mapGridColumn;
		private DataGridViewCheckBoxColumn _useForInconsistencyGridCol;
		/// <summary>
		/// Bound to InconsistencyUpdateType choices in PopulateUpdateTypeGrid, so its cell values
		/// are enum values rather than text.
		/// </summary>
		private DataGridViewComboBoxColumn _updatetypeGridColumn;

		private ErrorProvider _errorProvider;

		/// <summary>
		///     Gets the log.
		/// </summary>
		private static log4net.ILog Log
		{
			get
			{
				return LogHelper.Log();
			}
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="WizardPage15_PID3DRelationships" /> class.
		/// </summary>
		public WizardPage15_PID3DRelationships()
		{
			// The event is reached through the type, so it is static; removing before adding keeps
			// a single subscription, and the Disposed removal stops the static event from keeping
			// this page alive or calling Localize after disposal.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
			Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

			// Must run before Localize and SetVisualStyle, which set properties on the controls it
			// creates.
			InitializeComponent();

			Localize();

			SetVisualStyle();
			SkinColorHelper.ApplySkinColors(this);
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="WizardPage15_PID3DRelationships" /> class.
		/// </summary>
		/// <param name="wizard">The wizard.</param>
		public WizardPage15_PID3DRelationships(LinkConfigWizard wizard)
			: base(wizard)
		{
			// Unlike the parameterless constructor, this one does not subscribe to the language
			// change event, so labels are localized only here at construction.
			InitializeComponent();

			Localize();

			SetVisualStyle();
			SkinColorHelper.ApplySkinColors(this);
		}

		/// <summary>
		/// Gets the name of the page.
		/// </summary>
		/// <value>The name of the page.</value>
		public override string PageName
		{
			get
			{
				return PlantToolResources.Resources.PlantToolsResources.PIDP3DRelationship_PageName;
			}
		}

		/// <summary>
		/// Gets the page description.
		/// </summary>
		/// <value>The page description.</value>
		public override string PageDescription
		{
			get
			{
				return PlantToolResources.Resources.PlantToolsResources.PIDP3DRelationship_Desc;
			}
		}

		/// <summary>
		/// Gets the page title.
		/// </summary>
		/// <value>The page title.</value>
		public override string PageTitle
		{
			get
			{
				// Joins the wizard name and the localized spec-driven text, e.g. wizard name
				// "Link" and text "Spec Driven" give "Link (Spec Driven)".
				return Wizard.WizardName + " (" + PlantToolResources.Resources.PlantToolsResources.SpecDriven + ")";
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is completed.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is completed; otherwise, <c>false</c>.
		/// </value>
		public override bool IsCompleted
		{
			get
			{
				// Always true, so this page never blocks navigation;
				// RaiseCompletedStatusChangedEvent calls here only notify listeners.
				return true;
			}
		}

		/// <summary>
		/// Called when this WizardPage is entered.
		/// </summary>
		public override void OnEnterWizardPage()
		{
			this.DoubleBuffered = true;

			// The PnPID combo itself is always usable; the dependent controls below follow its
			// current text, and UpdateControls later in this method can enable them again through
			// the selection handler.
			_pid_pnpid_propCombo.Enabled = true;

			if (!string.IsNullOrEmpty(_pid_pnpid_propCombo.SelectedText))
			{
				_mapDGV.Enabled = true;
				_pipeLineGroupSizeCombo.Enabled = true;
				_pipeLineGroupSpecCombo.Enabled = true;
				_deletePnPIDPropBtn.Enabled = true;
				_deletePipeLineGrpSizeBtn.Enabled = true;
				_deletePipeLineGrpSpecBtn.Enabled = true;
			}
			else
			{
				_mapDGV.Enabled = false;
				_pipeLineGroupSizeCombo.Enabled = false;
				_pipeLineGroupSpecCombo.Enabled = false;
				_deletePnPIDPropBtn.Enabled = false;
				_deletePipeLineGrpSizeBtn.Enabled = false;
				_deletePipeLineGrpSpecBtn.Enabled = false;
			}

			// Entered each time the page is shown, so the list is cleared first to avoid duplicate
			// entries; it also replaces the items set in InitializeComponent.
			this._pidClassGridColumn.Items.Clear();
			// InLineAssets and InlineInstruments are offered only when they were chosen in the
			// class-selection settings.
			if (SpecDrivenConfig.ClassSelectedSettings.ClassNames
				.Contains("InLineAssets"))
			{
				_pidClassGridColumn.Items.Add("InLineAssets");
			}

			if (SpecDrivenConfig.ClassSelectedSettings.ClassNames
				.Contains("InlineInstruments"))
			{
				_pidClassGridColumn.Items.Add("InlineInstruments");
			}
			
			// PipeLines and PipeLineGroup are always offered.
			this._pidClassGridColumn.Items.Add("PipeLines");
			this._pidClassGridColumn.Items.Add("PipeLineGroup");

			// The combos and the update-type column must be bound before UpdateControls, so the
			// saved names and enum values it assigns are found in their lists.
			Populate3DPnPIDProperties();

			PopulatePipeLineGroupSpecProperties();

			PopulatePipeLineGroupSizeProperties();

			PopulateDataGrid();

			UpdateControls();

			// Notifies the wizard; IsCompleted is always true.
			RaiseCompletedStatusChangedEvent();
		}

		/// <summary>
		/// Called when a WizardPage is leaving WizardPage.
		/// </summary>
		/// <returns></returns>
		public override bool OnLeaveWizardPage()
		{
			// Saves the grid into the map before clearing it; the rows are rebuilt from the map
			// the next time the page is entered.
			AddGridValuetoLinkConfig();
			_mapDGV.Rows.Clear();
			return true;
		}

		/// <summary>
		/// Sets the visual style.
		/// </summary>
		private void SetVisualStyle()
		{
			// All three delete buttons use the same delete image with white made transparent.
			_deletePipeLineGrpSpecBtn.ImageOptions.Image =
				SkinColorHelper.MakeTransparentImage(
					PlantToolResources.Resources.PlantToolsResources.DeleteImage,
					Color.White);
			_deletePipeLineGrpSizeBtn.ImageOptions.Image =
				SkinColorHelper.MakeTransparentImage(
					PlantToolResources.Resources.PlantToolsResources.DeleteImage,
					Color.White);
			_deletePnPIDPropBtn.ImageOptions.Image =
				SkinColorHelper.MakeTransparentImage(
					PlantToolResources.Resources.PlantToolsResources.DeleteImage,
					Color.White);
		}

		/// <summary>
		/// Shows the yn question.
		/// </summary>
		/// <param name="msg">The MSG.</param>
		/// <returns></returns>
		private DialogResult ShowYNQuestion(string msg)
		{
			// Forwards to GenericDialog with this page and the LinkConfigurations resource text;
			// callers compare the result with DialogResult.Yes.
			return
				GenericDialog.ShowYNQuestion(825, this, PlantToolsResources.LinkConfigurations,
					msg);
		}

		/// <summary>
		///     Localize the this wizardpage control
		/// </summary>
		public void Localize()
		{
			// Only sets texts, so it can run any number of times, including from the language
			// change handler.
			_useForInconsistencyGridCol.HeaderText =
				PlantToolsResources.PIDuseForInconsistencyGridHeader;
			_p3dPropertyGridColumn.HeaderText =
				PlantToolsResources.P3DPropertyGridHeader;
			_pidClassGridColumn.HeaderText =
				PlantToolsResources.PIDClassGridHeader;
			_pidPropertyGridColumn.HeaderText =
				PlantToolsResources.PIDPropertyGridHeader;
			_mapGridColumn.HeaderText =
				PlantToolsResources.PIDMapGridHeader;
			_updatetypeGridColumn.HeaderText =
				PlantToolsResources.PIDUpdateTypeGridHeader;
			_pipegroupsizeLbl.Text =
				PlantToolsResources.PipeLineGroup_SizeProperty;
			_pipegroupSpecLbl.Text =
				PlantToolsResources.PipeLineGroup_SpecProperty;
			_pid3DMapLbl.Text =
				PlantToolsResources.PIDP3D_MappingDGVLbl;
			_pidPnPID_PropLbl.Text =
				PlantToolsResources.PIDPnPID_Property;
		}

		/// <summary>
		/// Called when [current language changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			// Re-applies all resource texts when the tool language changes.
			Localize();
		}

		/// <summary>
		/// Populates the data grid.
		/// </summary>
		private void PopulateDataGrid()
		{
			// Leaves the grid empty and binds the update-type choices; the rows themselves are
			// added later by UpdateGrid.
			_mapDGV.Rows.Clear();

			PopulateUpdateTypeGrid();
		}

		/// <summary>
		///     Populates the update type grid.
		/// </summary>
		private void PopulateUpdateTypeGrid()
		{
			// Shows the choice names and stores their "Value" member in the cell, which
			// AddGridValuetoLinkConfig later casts to InconsistencyUpdateType.
			_updatetypeGridColumn.DataSource = InconsistencyUpdateTypeChoice.GetChoices();
			_updatetypeGridColumn.DisplayMember = NameColumn;
			_updatetypeGridColumn.ValueMember = "Value";
		}

		/// <summary>
		/// Populates the P id property grid.
		/// </summary>
		/// <param name="classname">The classname.</param>
		/// <param name="dgvRow">The DGV row.</param>
		private void PopulatePIDPropertyGrid(string classname, DataGridViewRow dgvRow)
		{
			// Looks the class up in the P&ID database; if it is not found the cell keeps whatever
			// list it had before.
			IClassDefinition classDefinition =
				Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(classname);

			if (classDefinition != null)
			{
				DataTable tbl = new DataTable();
				DataColumn Col1 = new DataColumn(NameColumn);
				DataColumn Col2 = new DataColumn(DisplayNameColumn);
				tbl.Columns.Add(Col1);
				tbl.Columns.Add(Col2);
				Dictionary<string, IClassPropertyDefinition> properties;
				// GetAllProperties yields name-to-display-name pairs; each becomes a row with the
				// name as the value and the display name as the shown text.
				var allProperties = SpecDrivenLinkConfiguration.GetAllProperties(classDefinition, out properties, true);
				var allPropertiesSorted = from entry in allProperties orderby entry.Value select entry;
				foreach (KeyValuePair<string, string> parameterItem in allPropertiesSorted)
				{
					DataRow newRow = tbl.NewRow();
					newRow[NameColumn] = parameterItem.Key;
					newRow[DisplayNameColumn] = parameterItem.Value;
					tbl.Rows.Add(newRow);
				}
				// The view is sorted on the display name again, so the list shows in display-name
				// order whatever order the rows were added in.
				DataView view = new DataView(tbl);
				view.Sort = DisplayNameColumn;
				((DataGridViewComboBoxCell)dgvRow.Cells[1]).DataSource = view;
				((DataGridViewComboBoxCell)dgvRow.Cells[1]).ValueMember = NameColumn;
				((DataGridViewComboBoxCell)dgvRow.Cells[1]).DisplayMember = DisplayNameColumn;
			}
		}

		/// <summary>
		/// Populate3s the d pn P id properties.
		/// </summary>
		private void Populate3DPnPIDProperties()
		{
			// _updating stays set while binding, because assigning DataSource raises
			// SelectedIndexChanged and the handler must not write that automatic selection into
			// the config.
			try
			{
				_updating = true;

				IClassDefinition classDefinition = null;
				// Without a piping part or database the lookup is skipped, leaving the combo
				// unbound.
				if (Wizard.Project.PipingProjectPart != null
					&& Wizard.Project.PipingProjectPart.Database != null)
				{
					classDefinition = Wizard.Project.PipingProjectPart.Database
						.GetClassDefinition(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);
				}

				if (classDefinition != null)
				{
					DataTable tbl = new DataTable();
					DataColumn Col1 = new DataColumn(NameColumn);
					DataColumn Col2 = new DataColumn(DisplayNameColumn);
					tbl.Columns.Add(Col1);
					tbl.Columns.Add(Col2);
					Dictionary<string, IClassPropertyDefinition> properties;
					var allProperties = SpecDrivenLinkConfiguration.GetAllProperties(classDefinition, out properties, true);
					var allPropertiesSorted = from entry in allProperties orderby entry.Value select entry;
					foreach (KeyValuePair<string, string> parameterItem in
						allPropertiesSorted)
					{
						DataRow newRow = tbl.NewRow();
						newRow[NameColumn] = parameterItem.Key;
						newRow[DisplayNameColumn] = parameterItem.Value;
						tbl.Rows.Add(newRow);
					}

					DataView view = new DataView(tbl);
					view.Sort = DisplayNameColumn;
					_pid_pnpid_propCombo.DataSource = view;
					_pid_pnpid_propCombo.ValueMember = NameColumn;
					_pid_pnpid_propCombo.DisplayMember = DisplayNameColumn;
				}

				try
				{
					// Binding selects the first row by itself; clearing it leaves nothing selected
					// until UpdateControls restores the saved value, and any exception from this
					// reset is ignored.
					_pid_pnpid_propCombo.SelectedItem = null;
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				// Reset in finally so a failed lookup does not leave the handlers muted.
				_updating = false;
			}
		}

		/// <summary>
		/// Populate3s the d grid properties.
		/// </summary>
		/// <param name="p3dClassname">The p3d classname.</param>
		/// <param name="dgvRow">The DGV row.</param>
		private void Populate3DGridProperties(string p3dClassname, DataGridViewRow dgvRow)
		{
			// An empty class name skips the lookup, so the 3D property cell keeps its previous
			// list.
			IClassDefinition classDefinition = null;
			if (!string.IsNullOrEmpty(p3dClassname))
			{
				classDefinition =
					Wizard.Project.PipingProjectPart.Database.GetClassDefinition(p3dClassname);
			}

			if (classDefinition != null)
			{
				DataTable tbl = new DataTable();
				DataColumn Col1 = new DataColumn(NameColumn);
				DataColumn Col2 = new DataColumn(DisplayNameColumn);
				tbl.Columns.Add(Col1);
				tbl.Columns.Add(Col2);
				Dictionary<string, IClassPropertyDefinition> properties;
				var allProperties = SpecDrivenLinkConfiguration.GetAllProperties(classDefinition, out properties, true);
				var allPropertiesSorted = from entry in allProperties orderby entry.Value select entry;
				foreach (KeyValuePair<string, string> parameterItem in allPropertiesSorted)
				{
					DataRow newRow = tbl.NewRow();
					newRow[NameColumn] = parameterItem.Key;
					newRow[DisplayNameColumn] = parameterItem.Value;
					tbl.Rows.Add(newRow);
				}
				DataView view = new DataView(tbl);
				view.Sort = DisplayNameColumn;
				((DataGridViewComboBoxCell)dgvRow.Cells[2]).DataSource = view;
				((DataGridViewComboBoxCell)dgvRow.Cells[2]).ValueMember = NameColumn;
				((DataGridViewComboBoxCell)dgvRow.Cells[2]).DisplayMember = DisplayNameColumn;
			}
		}

		/// <summary>
		/// Populate3s the d pids line group size properties.
		/// </summary>
		private void PopulatePipeLineGroupSizeProperties()
		{
			// Both PipeLineGroup combos list the same PipeLineGroup properties from the P&ID
			// database; they differ only in which setting their handler writes.
			try
			{
				_updating = true;

				IClassDefinition classDefinition =
					Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(
						"PipeLineGroup");

				if (classDefinition != null)
				{
					DataTable tbl = new DataTable();
					DataColumn Col1 = new DataColumn(NameColumn);
					DataColumn Col2 = new DataColumn(DisplayNameColumn);
					tbl.Columns.Add(Col1);
					tbl.Columns.Add(Col2);
					Dictionary<string, IClassPropertyDefinition> properties;
					var allProperties = SpecDrivenLinkConfiguration.GetAllProperties(classDefinition, out properties, true);
					var allPropertiesSorted = from entry in allProperties orderby entry.Value select entry;
					foreach (KeyValuePair<string, string> parameterItem in
						allPropertiesSorted)
					{
						DataRow newRow = tbl.NewRow();
						newRow[NameColumn] = parameterItem.Key;
						newRow[DisplayNameColumn] = parameterItem.Value;
						tbl.Rows.Add(newRow);
					}

					DataView view = new DataView(tbl);
					view.Sort = DisplayNameColumn;
					_pipeLineGroupSizeCombo.DataSource = view;
					_pipeLineGroupSizeCombo.ValueMember = NameColumn;
					_pipeLineGroupSizeCombo.DisplayMember = DisplayNameColumn;
				}

				try
				{
					// Clears the automatic first-row selection so no size property appears chosen
					// until UpdateControls applies the saved one.
					_pipeLineGroupSizeCombo.SelectedItem = null;
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				_updating = false;
			}
		}

		/// <summary>
		/// Populate3s the d pids specifications properties.
		/// </summary>
		private void PopulatePipeLineGroupSpecProperties()
		{
			try
			{
				_updating = true;

				IClassDefinition classDefinition =
					Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(
						"PipeLineGroup");

				if (classDefinition != null)
				{
					DataTable tbl = new DataTable();
					DataColumn Col1 = new DataColumn(NameColumn);
					DataColumn Col2 = new DataColumn(DisplayNameColumn);
					tbl.Columns.Add(Col1);
					tbl.Columns.Add(Col2);
					Dictionary<string, IClassPropertyDefinition> properties;
					var allProperties = SpecDrivenLinkConfiguration.GetAllProperties(classDefinition, out properties, true);
					var allPropertiesSorted = from entry in allProperties orderby entry.Value select entry;
					foreach (KeyValuePair<string, string> parameterItem in
						allPropertiesSorted)
					{
						DataRow newRow = tbl.NewRow();
						newRow[NameColumn] = parameterItem.Key;
						newRow[DisplayNameColumn] = parameterItem.Value;
						tbl.Rows.Add(newRow);
					}

					DataView view = new DataView(tbl);
					view.Sort = DisplayNameColumn;
					_pipeLineGroupSpecCombo.DataSource = view;
					_pipeLineGroupSpecCombo.ValueMember = NameColumn;
					_pipeLineGroupSpecCombo.DisplayMember = DisplayNameColumn;
				}

				try
				{
					// Same reset as for the size combo, for the spec combo.
					_pipeLineGroupSpecCombo.SelectedItem = null;
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				_updating = false;
			}
		}

		/// <summary>
		/// Adds the pipe line Size to link configuration.
		/// </summary>
		private void AddPipeLineSizetoLinkConfig()
		{
			// With no selection the setting is left unchanged, so callers that clear the combo
			// also set the setting to empty themselves.
			if (this._pipeLineGroupSizeCombo.SelectedItem != null)
			{
				SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty =
					this._pipeLineGroupSizeCombo.SelectedValue.ToString();
			}
		}

		/// <summary>
		/// Adds the pipe line spec to link configuration.
		/// </summary>
		private void AddPipeLineSpectoLinkConfig()
		{
			// SelectedValue is the Name column of the bound view, so the internal property name is
			// stored, not the display text.
			if (this._pipeLineGroupSpecCombo.SelectedItem != null)
			{
				SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty
					= this._pipeLineGroupSpecCombo.SelectedValue.ToString();
			}
		}

		/// <summary>
		/// Adds the pn P id propTo link configuration.
		/// </summary>
		private void AddPnPIDProptoLinkConfig()
		{
			// A null selection leaves P3D_PIDPnPIDProperty as it was; the delete handler sets it
			// to null afterwards.
			if (this._pid_pnpid_propCombo.SelectedItem != null)
			{
				SpecDrivenConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty =
					this._pid_pnpid_propCombo.SelectedValue.ToString();
			}
		}

		/// <summary>
		/// Adds the grid valueto link configuration.
		/// </summary>
		private void AddGridValuetoLinkConfig()
		{
			// The map is rebuilt from scratch, one ClassPropertiesMap per row, each with a single
			// PropertyPair. A row missing its class, P&ID property or 3D property is dropped. For
			// example, a saved map with two pairs becomes two rows in UpdateGrid and is saved back
			// as two maps with one pair each, both keeping the old map guid.
			SpecDrivenConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap.Clear();

			foreach (DataGridViewRow row in _mapDGV.Rows)
			{
				// UpdateGrid puts the source map in the row Tag; rows the user added have no Tag,
				// so their guid stays as the new object sets it.
				ClassPropertiesMap oldClassPropertiesMap = row.Tag as ClassPropertiesMap;

				if (row.Cells[_pidClassGridColumn.Name].Value != null &&
					row.Cells[_pidPropertyGridColumn.Name].Value != null &&
					row.Cells[_p3dPropertyGridColumn.Name].Value != null)
				{
					ClassPropertiesMap newClassPropertiesMap =
						new ClassPropertiesMap()
						{
							PIDClass = row.Cells[_pidClassGridColumn.Name].Value.ToString(),
							MappedProperties = new List<PropertyPair>()
						};

					if (oldClassPropertiesMap != null)
					{
						newClassPropertiesMap.ClassPropertiesMapGuid =
							oldClassPropertiesMap.ClassPropertiesMapGuid;
					}

					// The cells hold values from DataTable columns created without a type, which
					// are strings, so the direct cast holds.
					string pidProperty = (string)row.Cells[_pidPropertyGridColumn.Name].Value;
					string p3dProperty = (string)row.Cells[_p3dPropertyGridColumn.Name].Value;

					PropertyPair oldPropertyPair = null;
					if (oldClassPropertiesMap != null &&
						oldClassPropertiesMap.MappedProperties != null &&
						oldClassPropertiesMap.MappedProperties.Count > 0)
					{
						// A pair keeps its old guid only if both property names are unchanged;
						// changing either one yields a pair without the old guid.
						oldPropertyPair =
							oldClassPropertiesMap.MappedProperties.FirstOrDefault(o =>
								o.PIDProperty == pidProperty && o.P3DProperty == p3dProperty);
					}

					PropertyPair newPropertyPair =
						new PropertyPair()
						{
							PIDProperty = pidProperty,
							P3DProperty = p3dProperty
						};

					if (oldPropertyPair != null)
					{
						newPropertyPair.PropertyPairGuid =
							oldPropertyPair.PropertyPairGuid;
					}

					// A null check box leaves the PropertyPair default; DefaultValuesNeeded
					// normally fills these for new rows.
					if (row.Cells[_mapGridColumn.Name].Value != null)
					{
						newPropertyPair.MapProperty =
							(bool)row.Cells[_mapGridColumn.Name].Value;
					}

					if (row.Cells[_useForInconsistencyGridCol.Name].Value != null)
					{
						newPropertyPair.UseForInconsistencyCheck =
							(bool)row.Cells[_useForInconsistencyGridCol.Name].Value;
					}

					// The cast requires the cell to hold a boxed InconsistencyUpdateType, as
					// supplied by the column's choice list.
					if (row.Cells[_updatetypeGridColumn.Name].Value != null)
					{
						newPropertyPair.InconsistencyUpdateType =
							(InconsistencyUpdateType)row.Cells[_updatetypeGridColumn.Name].Value;
					}

					newClassPropertiesMap.MappedProperties.Add(newPropertyPair);
					SpecDrivenConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap.Add(
						newClassPropertiesMap);
				}
			}
		}

		/// <summary>
		/// Populate all column contains for P&amp;ID Class.
		/// </summary>
		/// <param name="row">The row.</param>
		private void PopulatePIDAndP3DPropertiesColumnsForRow(DataGridViewRow row)
		{
			// The class cell picks both lists: its P&ID properties go to cell 1, and the 3D class
			// goes to cell 2, where InLineAssets and InlineInstruments map to PipeRunComponent,
			// PipeLines to EngineeringItems and PipeLineGroup to P3dLineGroup, compared
			// case-insensitively. Any other class name fills only the P&ID property list.
			if (row.Cells[_pidClassGridColumn.Name].Value != null)
			{
				string p3dObject = row.Cells[_pidClassGridColumn.Name].Value.ToString();

				PopulatePIDPropertyGrid(p3dObject, row);

				if (p3dObject.Equals("InLineAssets", StringComparison.InvariantCultureIgnoreCase))
					Populate3DGridProperties("PipeRunComponent", row);

				else if (p3dObject.Equals("InlineInstruments", StringComparison.InvariantCultureIgnoreCase))
					Populate3DGridProperties("PipeRunComponent", row);

				else if (p3dObject.Equals("PipeLines", StringComparison.InvariantCultureIgnoreCase))
					Populate3DGridProperties("EngineeringItems", row);

				else if (p3dObject.Equals("PipeLineGroup", StringComparison.InvariantCultureIgnoreCase))
					Populate3DGridProperties("P3dLineGroup", row);
			}
		}

		/// <summary>
		///     Updates the grid.
		/// </summary>
		private void UpdateGrid()
		{
			// Adds one row per PropertyPair of every saved map, so a map with three pairs yields
			// three rows sharing one Tag.
			try
			{
				_mapDGV.SuspendLayout();

				_mapDGV.Rows.Clear();

				/* for existing classmap between pid and p3d */
				foreach (ClassPropertiesMap map in SpecDrivenConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap)
				{
					foreach (PropertyPair property in map.MappedProperties)
					{
						DataGridViewRow row = _mapDGV.Rows[_mapDGV.Rows.Add()];
						row.Tag = map;
						// This fires CellValueChanged for column 0, but UpdateControls has set
						// _updating, so the handler does not clear the property cells that are
						// filled next.
						row.Cells[_pidClassGridColumn.Name].Value =
							map.PIDClass.Trim();
						// The lists must be bound before the property names are assigned, so the
						// names can be matched in each cell's list.
						PopulatePIDAndP3DPropertiesColumnsForRow(row);
						row.Cells[_pidPropertyGridColumn.Name].Value = property.PIDProperty.Trim();
						row.Cells[_p3dPropertyGridColumn.Name].Value = property.P3DProperty.Trim();
						row.Cells[_mapGridColumn.Name].Value = property.MapProperty;
						row.Cells[_useForInconsistencyGridCol.Name].Value =
							property.UseForInconsistencyCheck;
						row.Cells[_updatetypeGridColumn.Name].Value =
							property.InconsistencyUpdateType;
						row.Tag = map;
					}
				}
			}
			finally
			{
				// In finally so layout resumes even if a row throws while being filled.
				_mapDGV.ResumeLayout();
			}
		}

		/// <summary>
		///     Updates the P&amp;ID Class Control UI.
		/// </summary>
		private void UpdateControls()
		{
			// With _updating set, assigning SelectedValue does not write back to the config, but
			// the PnPID handler still enables the dependent controls when a PnPID property is
			// saved.
			try
			{
				_updating = true;

				//Populate P&ID Class Control
				if (SpecDrivenConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty != null)
					_pid_pnpid_propCombo.SelectedValue =
						SpecDrivenConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty;
				// The size and spec values are applied only when non-empty, while the PnPID value
				// above is applied whenever it is not null.
				if (!string.IsNullOrEmpty(
					SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty))
					_pipeLineGroupSizeCombo.SelectedValue =
						SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty;
				if (!string.IsNullOrEmpty(
					SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty))
					_pipeLineGroupSpecCombo.SelectedValue =
						SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty;

				//The P&ID <--> 3D mapping grid is only filled when there is at least one mapping
				if (SpecDrivenConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap != null &&
					SpecDrivenConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap.Count > 0)
				{
					// With an empty map the grid stays as PopulateDataGrid left it, with no saved
					// rows.
					UpdateGrid();
				}
			}
			finally
			{
				_updating = false;
			}
		}

		/// <summary>
		/// Called when [map column default value needed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DataGridViewRowEventArgs"/> instance containing the event data.</param>
		private void OnMapDGV_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
		{
			// New rows take their check box and update-type values from a fresh PropertyPair, so
			// they start with the same defaults the config objects use; _updating keeps
			// CellValueChanged quiet meanwhile.
			if (e.Row != null)
			{
				try
				{
					_updating = true;
					PropertyPair defaultPropertyPairValue = new PropertyPair();
					e.Row.Cells[_mapGridColumn.Name].Value = defaultPropertyPairValue.MapProperty;
					e.Row.Cells[_useForInconsistencyGridCol.Name].Value = defaultPropertyPairValue.UseForInconsistencyCheck;
					e.Row.Cells[_updatetypeGridColumn.Name].Value = defaultPropertyPairValue.InconsistencyUpdateType;
				}
				finally
				{
					_updating = false;
				}
			}
		}

		private void OnPid_pnpid_propCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// During programmatic updates it only enables controls when a PnPID property is
			// already saved; it does not enable the size and spec delete buttons or touch the
			// config.
			if (_updating)
			{
				if (!string.IsNullOrEmpty(SpecDrivenConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty))
				{
					_pid_pnpid_propCombo.Enabled = true;
					_mapDGV.Enabled = true;
					_pipeLineGroupSizeCombo.Enabled = true;
					_pipeLineGroupSpecCombo.Enabled = true;
					_deletePnPIDPropBtn.Enabled = true;
				}
			}
			else
			{
				// A user selection enables the dependent controls, stores the chosen name and
				// notifies the wizard.
				_pid_pnpid_propCombo.Enabled = true;
				_mapDGV.Enabled = true;
				_pipeLineGroupSizeCombo.Enabled = true;
				_pipeLineGroupSpecCombo.Enabled = true;
				_deletePnPIDPropBtn.Enabled = true;

				AddPnPIDProptoLinkConfig();

				RaiseCompletedStatusChangedEvent();
			}
		}

		private void OnPipeLineGroupSizeCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Changes made by code are ignored; a user choice enables its delete button and stores
			// the property name.
			if (_updating)
				return;

			_deletePipeLineGrpSizeBtn.Enabled = true;

			AddPipeLineSizetoLinkConfig();
		}

		private void OnPipeLineGroupSpecCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Same pattern as the size handler, for the spec setting.
			if (_updating)
				return;

			_deletePipeLineGrpSpecBtn.Enabled = true;

			AddPipeLineSpectoLinkConfig();
		}

		/// <summary>
		/// Called when [map column data error].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DataGridViewDataErrorEventArgs"/> instance containing the event data.</param>
		private void OnMapDGV_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		/// <summary>
		/// Called when [map column user deleted row].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DataGridViewRowEventArgs"/> instance containing the event data.</param>
		private void OnMapDGV_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
		{
			// Rebuilds the map from the rows that remain, so a deleted row disappears from the
			// config at once.
			AddGridValuetoLinkConfig();

			RaiseCompletedStatusChangedEvent();
		}

		/// <summary>
		/// Handles the CellValueChanged event of the _mapDataGridView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DataGridViewCellEventArgs" /> instance containing the event data.</param>
		private void OnMapDGV_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Changes made by code are ignored, including those made while UpdateGrid fills rows.
			if (_updating)
				return;
			if (e.RowIndex != -1 && e.ColumnIndex != -1)
			{
				// Column 0 is the class column: a new class makes both property values invalid, so
				// they are cleared with the handler detached to avoid re-entering it, and the
				// lists are rebuilt for the new class.
				if (e.ColumnIndex == 0)
				{
					_mapDGV.CellValueChanged -= OnMapDGV_CellValueChanged;
					_mapDGV.Rows[e.RowIndex].Cells[_pidPropertyGridColumn.Name].Value = null;
					_mapDGV.Rows[e.RowIndex].Cells[_p3dPropertyGridColumn.Name].Value = null;
					_mapDGV.CellValueChanged += OnMapDGV_CellValueChanged;
					PopulatePIDAndP3DPropertiesColumnsForRow(_mapDGV.Rows[e.RowIndex]);
				}
				RaiseCompletedStatusChangedEvent();
			}
		}
		private void OnMapDGV_RowLeave(object sender, DataGridViewCellEventArgs e)
		{
			// Saves the whole grid whenever a real row loses focus, so the config follows edits
			// without waiting for the page to be left.
			if (_updating)
				return;
			if (e.RowIndex != -1 && e.ColumnIndex != -1)
				AddGridValuetoLinkConfig();
		}
		private void OnDeletePnPIDPropBtn_Click(object sender, EventArgs e)
		{
			if (_updating)
				return;

			// Only a Yes answer clears the PnPID property, both PipeLineGroup properties and the
			// whole mapping grid.
			if (ShowYNQuestion(PlantToolsResources.PnPIDComboDeleteBtnMsg) == DialogResult.Yes)
			{
				_pid_pnpid_propCombo.SelectedText = string.Empty;
				// Setting the index to -1 raises SelectedIndexChanged with _updating false, so the
				// handler enables the controls again; the Enabled assignments below run later and
				// win.
				_pid_pnpid_propCombo.SelectedIndex = -1;
				_pid_pnpid_propCombo.Enabled = true;
				// With nothing selected this writes nothing; the next line is what clears the
				// setting.
				AddPnPIDProptoLinkConfig();
				SpecDrivenConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty = null;

				_pipeLineGroupSizeCombo.Enabled = false;
				_pipeLineGroupSizeCombo.SelectedText = string.Empty;
				_pipeLineGroupSizeCombo.SelectedIndex = -1;
				AddPipeLineSizetoLinkConfig();
				SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty = string.Empty;

				_pipeLineGroupSpecCombo.Enabled = false;
				_pipeLineGroupSpecCombo.SelectedText = string.Empty;
				_pipeLineGroupSpecCombo.SelectedIndex = -1;
				AddPipeLineSpectoLinkConfig();
				SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty = string.Empty;

				// With no rows left, AddGridValuetoLinkConfig empties the saved map.
				_mapDGV.Rows.Clear();
				_mapDGV.Enabled = false;
				AddGridValuetoLinkConfig();

				_deletePnPIDPropBtn.Enabled = false;
				_deletePipeLineGrpSizeBtn.Enabled = false;
				_deletePipeLineGrpSpecBtn.Enabled = false;
			}
		}
		private void OnDeletePipeLineGrpSizeBtn_Click(object sender, EventArgs e)
		{
			// Clears both size and spec, so either delete button resets both settings; the index
			// change runs the selection handlers, which write nothing with no selection.
			this._pipeLineGroupSizeCombo.SelectedText = string.Empty;
			this._pipeLineGroupSizeCombo.SelectedIndex = -1;
			this._pipeLineGroupSpecCombo.SelectedText = string.Empty;
			this._pipeLineGroupSpecCombo.SelectedIndex = -1;
			AddPipeLineSizetoLinkConfig();
			AddPipeLineSpectoLinkConfig();
			SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty = string.Empty;
			SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty = string.Empty;
			// Disabled after the handlers above have run, since they enable the delete buttons
			// again.
			this._deletePipeLineGrpSizeBtn.Enabled = false;
			this._deletePipeLineGrpSpecBtn.Enabled = false;
		}
		private void OnDeletePipeLineGrpSpecBtn_Click(object sender, EventArgs e)
		{
			// Identical to the size delete handler: both combos and both settings are cleared
			// together.
			this._pipeLineGroupSizeCombo.SelectedText = string.Empty;
			this._pipeLineGroupSizeCombo.SelectedIndex = -1;
			this._pipeLineGroupSpecCombo.SelectedText = string.Empty;
			this._pipeLineGroupSpecCombo.SelectedIndex = -1;
			AddPipeLineSizetoLinkConfig();
			AddPipeLineSpectoLinkConfig();
			SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty = string.Empty;
			SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty = string.Empty;
			this._deletePipeLineGrpSizeBtn.Enabled = false;
			this._deletePipeLineGrpSpecBtn.Enabled = false;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the component container only on explicit disposal, then lets the base
			// control release the rest.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this._tableLayoutPanel = new TableLayoutPanel();
			this._deletePipeLineGrpSpecBtn = new DevExpress.XtraEditors.SimpleButton();
			this._deletePipeLineGrpSizeBtn = new DevExpress.XtraEditors.SimpleButton();
			this._deletePnPIDPropBtn = new DevExpress.XtraEditors.SimpleButton();
			this._pidPnPID_PropLbl = new Label();
			this._pipegroupsizeLbl = new Label();
			this._pipegroupSpecLbl = new Label();
			this._pid3DMapLbl = new Label();
			this._pid_pnpid_propCombo = new ComboBox();
			this._pipeLineGroupSizeCombo = new ComboBox();
			this._pipeLineGroupSpecCombo = new ComboBox();
			this._mapDGV = new DataGridView();
			this._pidClassGridColumn = new DataGridViewComboBoxColumn();
			this._pidPropertyGridColumn = new DataGridViewComboBoxColumn();
			this._p3dPropertyGridColumn = new DataGridViewComboBoxColumn();
			this._mapGridColumn = new DataGridViewCheckBoxColumn();
			this._useForInconsistencyGridCol = new DataGridViewCheckBoxColumn();
			this._updatetypeGridColumn = new DataGridViewComboBoxColumn();
			this._errorProvider = new ErrorProvider(this.components);
			this._tableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mapDGV)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			this.SuspendLayout();
			//
			// _tableLayoutPanel
			//
			this._tableLayoutPanel.AutoSize = true;
			this._tableLayoutPanel.AutoSizeMode =
				AutoSizeMode.GrowAndShrink;
			this._tableLayoutPanel.ColumnCount = 4;
			this._tableLayoutPanel.ColumnStyles.Add(
				new ColumnStyle(SizeType.Absolute, 168F));
			this._tableLayoutPanel.ColumnStyles.Add(
				new ColumnStyle(SizeType.Absolute, 200F));
			this._tableLayoutPanel.ColumnStyles.Add(
				new ColumnStyle(SizeType.Absolute, 40F));
			this._tableLayoutPanel.ColumnStyles.Add(
				new ColumnStyle(SizeType.Percent, 100F));
			this._tableLayoutPanel.Controls.Add(this._deletePipeLineGrpSpecBtn, 2, 2);
			this._tableLayoutPanel.Controls.Add(this._deletePipeLineGrpSizeBtn, 2, 1);
			this._tableLayoutPanel.Controls.Add(this._deletePnPIDPropBtn, 2, 0);
			this._tableLayoutPanel.Controls.Add(this._pidPnPID_PropLbl, 0, 0);
			this._tableLayoutPanel.Controls.Add(this._pipegroupsizeLbl, 0, 1);
			this._tableLayoutPanel.Controls.Add(this._pipegroupSpecLbl, 0, 2);
			this._tableLayoutPanel.Controls.Add(this._pid3DMapLbl, 0, 3);
			this._tableLayoutPanel.Controls.Add(this._pid_pnpid_propCombo, 1, 0);
			this._tableLayoutPanel.Controls.Add(this._pipeLineGroupSizeCombo, 1, 1);
			this._tableLayoutPanel.Controls.Add(this._pipeLineGroupSpecCombo, 1, 2);
			this._tableLayoutPanel.Controls.Add(this._mapDGV, 0, 4);
			this._tableLayoutPanel.Dock = DockStyle.Fill;
			this._tableLayoutPanel.Location = new Point(0, 0);
			this._tableLayoutPanel.Name = "_tableLayoutPanel";
			this._tableLayoutPanel.Padding = new Padding(3);
			this._tableLayoutPanel.RowCount = 5;
			this._tableLayoutPanel.RowStyles.Add(
				new RowStyle(SizeType.Absolute, 27F));
			this._tableLayoutPanel.RowStyles.Add(
				new RowStyle(SizeType.Absolute, 27F));
			this._tableLayoutPanel.RowStyles.Add(
				new RowStyle(SizeType.Absolute, 28F));
			this._tableLayoutPanel.RowStyles.Add(
				new RowStyle(SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(
				new RowStyle(SizeType.Percent, 100F));
			this._tableLayoutPanel.Size = new Size(453, 435);
			this._tableLayoutPanel.TabIndex = 0;
			//
			// _deletePipeLineGrpSpecBtn
			//
			this._deletePipeLineGrpSpecBtn.Dock = DockStyle.Left;
			this._deletePipeLineGrpSpecBtn.Location = new Point(374, 60);
			this._deletePipeLineGrpSpecBtn.Name = "_deletePipeLineGrpSpecBtn";
			this._deletePipeLineGrpSpecBtn.Size = new Size(33, 22);
			this._deletePipeLineGrpSpecBtn.TabIndex = 33;
			this._deletePipeLineGrpSpecBtn.Click += OnDeletePipeLineGrpSpecBtn_Click;
			//
			// _deletePipeLineGrpSizeBtn
			//
			this._deletePipeLineGrpSizeBtn.Dock = DockStyle.Left;
			this._deletePipeLineGrpSizeBtn.Location = new Point(374, 33);
			this._deletePipeLineGrpSizeBtn.Name = "_deletePipeLineGrpSizeBtn";
			this._deletePipeLineGrpSizeBtn.Size = new Size(33, 21);
			this._deletePipeLineGrpSizeBtn.TabIndex = 32;
			this._deletePipeLineGrpSizeBtn.Click += OnDeletePipeLineGrpSizeBtn_Click;
			//
			// _deletePnPIDPropBtn
			//
			this._deletePnPIDPropBtn.Dock = DockStyle.Left;
			this._deletePnPIDPropBtn.Location = new Point(374, 6);
			this._deletePnPIDPropBtn.Name = "_deletePnPIDPropBtn";
			this._deletePnPIDPropBtn.Size = new Size(33, 21);
			this._deletePnPIDPropBtn.TabIndex = 31;
			this._deletePnPIDPropBtn.Click += OnDeletePnPIDPropBtn_Click;
			//
			// _pidPnPID_PropLbl
			//
			this._pidPnPID_PropLbl.AutoSize = true;
			this._pidPnPID_PropLbl.Location = new Point(6, 10);
			this._pidPnPID_PropLbl.Margin = new Padding(3, 7, 3, 0);
			this._pidPnPID_PropLbl.Name = "_pidPnPID_PropLbl";
			this._pidPnPID_PropLbl.Size = new Size(107, 13);
			this._pidPnPID_PropLbl.TabIndex = 0;
			this._pidPnPID_PropLbl.Text = "P&&ID PnPID Property";
			//
			// _pipegroupsizeLbl
			//
			this._pipegroupsizeLbl.AutoSize = true;
			this._pipegroupsizeLbl.Location = new Point(6, 37);
			this._pipegroupsizeLbl.Margin = new Padding(3, 7, 3, 0);
			this._pipegroupsizeLbl.Name = "_pipegroupsizeLbl";
			this._pipegroupsizeLbl.Size = new Size(100, 13);
			this._pipegroupsizeLbl.TabIndex = 1;
			this._pipegroupsizeLbl.Text = "PipeLineGroup Size";
			//
			// _pipegroupSpecLbl
			//
			this._pipegroupSpecLbl.AutoSize = true;
			this._pipegroupSpecLbl.Location = new Point(6, 64);
			this._pipegroupSpecLbl.Margin = new Padding(3, 7, 3, 0);
			this._pipegroupSpecLbl.Name = "_pipegroupSpecLbl";
			this._pipegroupSpecLbl.Size = new Size(105, 13);
			this._pipegroupSpecLbl.TabIndex = 2;
			this._pipegroupSpecLbl.Text = "PipeLineGroup Spec";
			//
			// _pid3DMapLbl
			//
			this._pid3DMapLbl.AutoSize = true;
			this._pid3DMapLbl.Location = new Point(6, 90);
			this._pid3DMapLbl.Margin = new Padding(3, 5, 3, 0);
			this._pid3DMapLbl.Name = "_pid3DMapLbl";
			this._pid3DMapLbl.Size = new Size(113, 13);
			this._pid3DMapLbl.TabIndex = 3;
			this._pid3DMapLbl.Text = "P&&ID <--> 3D Mapping";
			//
			// _pid_pnpid_propCombo
			//
			this._pid_pnpid_propCombo.Dock = DockStyle.Fill;
			this._pid_pnpid_propCombo.DropDownStyle =
				ComboBoxStyle.DropDownList;
			this._pid_pnpid_propCombo.FormattingEnabled = true;
			this._pid_pnpid_propCombo.Location = new Point(174, 6);
			this._pid_pnpid_propCombo.Name = "_pid_pnpid_propCombo";
			this._pid_pnpid_propCombo.Size = new Size(194, 21);
			this._pid_pnpid_propCombo.TabIndex = 4;
			this._pid_pnpid_propCombo.SelectedIndexChanged += OnPid_pnpid_propCombo_SelectedIndexChanged;
			//
			// _pipeLineGroupSizeCombo
			//
			this._pipeLineGroupSizeCombo.Dock = DockStyle.Fill;
			this._pipeLineGroupSizeCombo.DropDownStyle =
				ComboBoxStyle.DropDownList;
			this._pipeLineGroupSizeCombo.FormattingEnabled = true;
			this._pipeLineGroupSizeCombo.Location = new Point(174, 33);
			this._pipeLineGroupSizeCombo.Name = "_pipeLineGroupSizeCombo";
			this._pipeLineGroupSizeCombo.Size = new Size(194, 21);
			this._pipeLineGroupSizeCombo.TabIndex = 5;
			this._pipeLineGroupSizeCombo.SelectedIndexChanged += OnPipeLineGroupSizeCombo_SelectedIndexChanged;
			//
			// _pipeLineGroupSpecCombo
			//
			this._pipeLineGroupSpecCombo.Dock = DockStyle.Fill;
			this._pipeLineGroupSpecCombo.DropDownStyle =
				ComboBoxStyle.DropDownList;
			this._pipeLineGroupSpecCombo.FormattingEnabled = true;
			this._pipeLineGroupSpecCombo.Location = new Point(174, 60);
			this._pipeLineGroupSpecCombo.Name = "_pipeLineGroupSpecCombo";
			this._pipeLineGroupSpecCombo.Size = new Size(194, 21);
			this._pipeLineGroupSpecCombo.TabIndex = 6;
			this._pipeLineGroupSpecCombo.SelectedIndexChanged += OnPipeLineGroupSpecCombo_SelectedIndexChanged;
			//
			// _mapDGV
			//
			this._mapDGV.AutoSizeRowsMode =
				DataGridViewAutoSizeRowsMode.AllCells;
			this._mapDGV.ColumnHeadersHeightSizeMode =
				DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._mapDGV.Columns.AddRange(new DataGridViewColumn[]{this._pidClassGridColumn,
			this._pidPropertyGridColumn,
			this._p3dPropertyGridColumn,
			this._mapGridColumn,
			this._useForInconsistencyGridCol,
			this._updatetypeGridColumn});
			this._tableLayoutPanel.SetColumnSpan(this._mapDGV, 4);
			this._mapDGV.Dock = DockStyle.Fill;
			this._mapDGV.Location = new Point(6, 112);
			this._mapDGV.Name = "_mapDGV";
			this._mapDGV.Size = new Size(441, 317);
			this._mapDGV.TabIndex = 7;
			this._mapDGV.CellValueChanged += OnMapDGV_CellValueChanged;
			this._mapDGV.DataError += OnMapDGV_DataError;
			this._mapDGV.DefaultValuesNeeded += OnMapDGV_DefaultValuesNeeded;
			this._mapDGV.RowLeave += OnMapDGV_RowLeave;
			this._mapDGV.UserDeletedRow += OnMapDGV_UserDeletedRow;
			//
			// _pidClassGridColumn
			//
			this._pidClassGridColumn.AutoSizeMode =
				DataGridViewAutoSizeColumnMode.Fill;
			this._pidClassGridColumn.FillWeight = 86.49746F;
			this._pidClassGridColumn.HeaderText = "P&ID Class";
			this._pidClassGridColumn.Items.AddRange(new object[]{"InLineAssets",
			"PipeLines",
			"PipeLineGroup"});
			this._pidClassGridColumn.MaxDropDownItems = 10;
			this._pidClassGridColumn.Name = "_pidClassGridColumn";
			//
			// _pidPropertyGridColumn
			//
			this._pidPropertyGridColumn.AutoSizeMode =
				DataGridViewAutoSizeColumnMode.Fill;
			this._pidPropertyGridColumn.FillWeight = 86.49746F;
			this._pidPropertyGridColumn.HeaderText = "P&ID Property";
			this._pidPropertyGridColumn.Name = "_pidPropertyGridColumn";
			//
			// _p3dPropertyGridColumn
			//
			this._p3dPropertyGridColumn.AutoSizeMode =
				DataGridViewAutoSizeColumnMode.Fill;
			this._p3dPropertyGridColumn.FillWeight = 86.49746F;
			this._p3dPropertyGridColumn.HeaderText = "3D Property";
			this._p3dPropertyGridColumn.Name = "_p3dPropertyGridColumn";
			//
			// _mapGridColumn
			//
			this._mapGridColumn.AutoSizeMode =
				DataGridViewAutoSizeColumnMode.AllCells;
			this._mapGridColumn.FillWeight = 167.5127F;
			this._mapGridColumn.HeaderText = "Map";
			this._mapGridColumn.Name = "_mapGridColumn";
			this._mapGridColumn.Width = 34;
			//
			// _useForInconsistencyGridCol
			//
			this._useForInconsistencyGridCol.AutoSizeMode =
				DataGridViewAutoSizeColumnMode.AllCells;
			this._useForInconsistencyGridCol.FillWeight = 86.49746F;
			this._useForInconsistencyGridCol.HeaderText =
				"Use for Inconsistency";
			this._useForInconsistencyGridCol.Name = "_useForInconsistencyGridCol";
			this._useForInconsistencyGridCol.Width = 104;
			//
			// _updatetypeGridColumn
			//
			this._updatetypeGridColumn.AutoSizeMode =
				DataGridViewAutoSizeColumnMode.Fill;
			this._updatetypeGridColumn.FillWeight = 86.49746F;
			this._updatetypeGridColumn.HeaderText = "Update Type";
			this._updatetypeGridColumn.Name = "_updatetypeGridColumn";
			//
			// _errorProvider
			//
			this._errorProvider.ContainerControl = this;
			//
			// WizardPage15_PID3DRelationships
			//
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this._tableLayoutPanel);
			this.Name = "WizardPage15_PID3DRelationships";
			this.Size = new Size(453, 435);
			this._tableLayoutPanel.ResumeLayout(false);
			this._tableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._mapDGV)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}

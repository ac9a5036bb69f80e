/*
 * Lets the user pick one table or view name from the wizard's external data source and stores it
 * in the spec-driven configuration's external table settings. On entering the page, UpdateControls
 * pushes the stored entity type and name into the radio buttons and list box, and clears a stored
 * name the source no longer lists. A user selection goes through the SelectedIndexChanged handler
 * into UpdateLinkConfig, which writes the type and name back and raises the completed-status event
 * when the name changes. Two flags mute the handlers while the page changes its own controls, and
 * the page counts as complete once a non-empty name is stored.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
	/// <summary>
	/// Wizard page to setup tables and views for data link
	/// </summary>
	internal class WizardPage04_ExternalTable : LinkConfigWizardPage
	{
	    #region FIELDS

	    /// <summary>
	    /// Set while UpdateControls copies the configuration into the controls, so the
	    /// CheckedChanged and SelectedIndexChanged handlers don't write those same changes back.
	    /// </summary>
	    private bool _updatingControls;
		/// <summary>
		/// Set only around the DataSource assignment, because binding a new list can raise
		/// SelectedIndexChanged with the first row selected; without the flag that row would
		/// overwrite the stored name.
		/// </summary>
		private bool _filling;

		#endregion

		#region PROPERTIES

		static ILog Log
		{
			get { return LogHelper.Log( ); }
		}


	    #endregion

		#region CONSTRUCTOR

	    /// <summary>
	    /// Constructor
	    /// </summary>
	    /// <param name="wizard"></param>
	    public WizardPage04_ExternalTable(LinkConfigWizard wizard)
			: base(wizard)
		{
		    // Removing before adding keeps a single subscription if this runs twice; Dispose
		    // removes it again so the static event doesn't keep the page alive.
		    PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

		    InitializeComponent();
		    SkinColorHelper.ApplySkinColors( this );

			Localize();
            ControlUtils.SetControlDoubleBuffer( _tableLayoutPanel );
		}

		#endregion

		#region OVERRIDES

        /// <seealso cref="LinkConfigWizardPage.IsCompleted"/>
		public override bool IsCompleted
		{
            // UpdateControls can reset the name to null, which turns a completed page back to
            // incomplete.
            get { return !string.IsNullOrEmpty(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);}
		}

        /// <seealso cref="IWizardPage.PageName"/>
		public override string PageName
		{
			get { return PlantToolsResources.ExternalTablePage_Title; }
		}

        /// <seealso cref="IWizardPage.PageDescription"/>
        public override string PageDescription
		{
			get { return PlantToolsResources.ExternalTablePage_Description; }
		}

        /// <seealso cref="IWizardPage.PageTitle"/>
        public override string PageTitle
		{
			get { return (Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")"); }
		}

        /// <seealso cref="LinkConfigWizardPage.OnEnterWizardPage"/>
        public override void OnEnterWizardPage()
		{
			UpdateControls();
		}

        /// <seealso cref="LinkConfigWizardPage.OnLeaveWizardPage"/>
        public override bool OnLeaveWizardPage()
		{
			return true;
		}

		#endregion

		#region PRIVATE METHODS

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

		/// <summary>
		/// Updates the labels on the necessary controls.
		/// </summary>
		private void UpdateLabels()
		{
			// Only the Tables case resets the caption; with Views checked the label keeps its
			// current text.
			if (_tablesRadioBtn.Checked)
            	_selectedTableLbl.Text = PlantToolsResources.ExternalTablePage_SelectedTable;
          }

		/// <summary>
		/// Fills the external entities listbox with the available tables or views from the external dbms
		/// </summary>
		private void FillExternalEntityListBox()
		{
		    // Without a data source the list box keeps whatever it already shows.
		    if (Wizard.ExternalDataSource != null)
		    {
		        // Adapter wraps the name list instead of copying it, so the alphabetical sort
		        // reorders that list itself.
		        var entityNames = ArrayList.Adapter(Wizard.ExternalDataSource.TableNames);
		        entityNames.Sort();
		        _filling = true;
		        _externalTablesListBox.DataSource = entityNames;
		        _filling = false;
		    }
		}

        private void UpdateControls()
        {
			try
			{
				_updatingControls = true;

				_tablesRadioBtn.Checked = SpecDrivenConfig.ExternalTableSettings.ExternalDbEntityType == DataSourceEntityType.Table;
				_viewsRadioBtn.Checked = SpecDrivenConfig.ExternalTableSettings.ExternalDbEntityType == DataSourceEntityType.View;

				FillExternalEntityListBox();
				// Drops any row the binding selected on its own, so a row only appears selected
				// when it matches the stored name below.
				_externalTablesListBox.SelectedItem = null;

				if (!string.IsNullOrEmpty( SpecDrivenConfig.ExternalTableSettings.ExternalTableName ))
				{
					// Items.Contains uses string equality, which is case-sensitive: a stored
					// "Pumps" with only "PUMPS" listed counts as missing and the stored name is
					// cleared.
					if (_externalTablesListBox.Items.Contains(SpecDrivenConfig.ExternalTableSettings.ExternalTableName))
					{
						_externalTablesListBox.SelectedItem = SpecDrivenConfig.ExternalTableSettings.ExternalTableName;
						_selectedTableNameLbl.Text = SpecDrivenConfig.ExternalTableSettings.ExternalTableName;
                    }
					else
					{
						// External table does not exist: remove from LinkConfig
						SpecDrivenConfig.ExternalTableSettings.ExternalTableName = null;
					}
				}

				UpdateLabels();
			}
			finally
			{
				// The finally block re-enables the handlers even when filling or lookup throws.
				_updatingControls = false;
			}
		}

		/// <summary>
		/// Updates the Plant Data Link with the control settings.
		/// </summary>
		private void UpdateLinkConfig()
		{
			// Anything other than Tables checked is stored as View.
			SpecDrivenConfig.ExternalTableSettings.ExternalDbEntityType = _tablesRadioBtn.Checked ? DataSourceEntityType.Table : DataSourceEntityType.View;
			string tableName = _externalTablesListBox.SelectedItem as string;

		    // Case-insensitive, so changing "pumps" to "Pumps" counts as no change and raises no
		    // event; null against null also counts as equal.
		    if (!string.Equals(tableName, SpecDrivenConfig.ExternalTableSettings.ExternalTableName, StringComparison.CurrentCultureIgnoreCase))
		    {
		        SpecDrivenConfig.ExternalTableSettings.ExternalTableName = tableName;
		        UpdateLabels();
		        // Lets the wizard re-read IsCompleted after the name has changed.
		        RaiseCompletedStatusChangedEvent();
		    }
		}

        #endregion

        #region EVENT HANDLERS

        private void OnExternalTablesListBox_SelectedIndexChanged(object sender, EventArgs e)
	    {
	        // A null selection, such as after a refill or a cleared list, returns early and leaves
	        // the stored name as it was.
	        if (_updatingControls || _filling || _externalTablesListBox.SelectedItem == null)
	            return;

	        UpdateLinkConfig();
	        // Shows the list's own spelling, which can differ in case from the stored name when
	        // the comparison above skipped the update.
	        _selectedTableNameLbl.Text = _externalTablesListBox.SelectedItem as string;
	    }
	    
		/// <summary>
		/// Only the Tables button is wired, but both radio buttons share one container and switch
		/// together, so this runs in both directions.
		/// </summary>
		private void OnTablesRadioBtn_CheckedChanged(object sender, EventArgs e)
		{
			if (_updatingControls)
				return;

			FillExternalEntityListBox();
			// Setting null raises SelectedIndexChanged, which then returns early, so the stored
			// name survives and only the label below empties.
			_externalTablesListBox.SelectedItem = null;
			UpdateLabels();
            _selectedTableNameLbl.Text = _externalTablesListBox.SelectedItem as string;
		}

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // The language event is static, so the handler is removed only on an explicit dispose.
            if( disposing )
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this._externalTablesListBox = new System.Windows.Forms.ListBox();
            this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel( );
            this._selectedTableLbl = new System.Windows.Forms.Label();
            this._selectedTableNameLbl = new System.Windows.Forms.Label();
            this._dBufferedTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._tablesRadioBtn = new System.Windows.Forms.RadioButton();
            this._viewsRadioBtn = new System.Windows.Forms.RadioButton();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._tableLayoutPanel.SuspendLayout();
            this._dBufferedTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _externalTablesListBox
            // 
            this._externalTablesListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._externalTablesListBox.Enabled = false;
            this._externalTablesListBox.FormattingEnabled = true;
            this._externalTablesListBox.Location = new System.Drawing.Point(13, 42);
            this._externalTablesListBox.Name = "_externalTablesListBox";
            this._tableLayoutPanel.SetColumnSpan(this._externalTablesListBox, 2);
            this._externalTablesListBox.Size = new System.Drawing.Size(318, 198);
            this._externalTablesListBox.TabIndex = 0;
            this._externalTablesListBox.SelectedIndexChanged += new System.EventHandler(this.OnExternalTablesListBox_SelectedIndexChanged);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._externalTablesListBox, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._selectedTableLbl, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._selectedTableNameLbl, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._dBufferedTableLayoutPanel, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(344, 283);
            this._tableLayoutPanel.TabIndex = 2;
            // 
            // _selectedTableLbl
            // 
            this._selectedTableLbl.AutoSize = true;
            this._selectedTableLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selectedTableLbl.Location = new System.Drawing.Point(13, 246);
            this._selectedTableLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._selectedTableLbl.Name = "_selectedTableLbl";
            this._selectedTableLbl.Size = new System.Drawing.Size(78, 27);
            this._selectedTableLbl.TabIndex = 2;
            this._selectedTableLbl.Text = "Selected table:";
            // 
            // _selectedTableNameLbl
            // 
            this._selectedTableNameLbl.AutoSize = true;
            this._selectedTableNameLbl.Location = new System.Drawing.Point(97, 246);
            this._selectedTableNameLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._selectedTableNameLbl.Name = "_selectedTableNameLbl";
            this._selectedTableNameLbl.Size = new System.Drawing.Size(0, 13);
            this._selectedTableNameLbl.TabIndex = 3;
            // 
            // _dBufferedTableLayoutPanel
            // 
            this._dBufferedTableLayoutPanel.AutoSize = true;
            this._dBufferedTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._dBufferedTableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.SetColumnSpan(this._dBufferedTableLayoutPanel, 2);
            this._dBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._dBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._dBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._dBufferedTableLayoutPanel.Controls.Add(this._tablesRadioBtn, 0, 0);
            this._dBufferedTableLayoutPanel.Controls.Add(this._viewsRadioBtn, 2, 0);
            this._dBufferedTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dBufferedTableLayoutPanel.Location = new System.Drawing.Point(13, 13);
            this._dBufferedTableLayoutPanel.Name = "_dBufferedTableLayoutPanel";
            this._dBufferedTableLayoutPanel.RowCount = 1;
            this._dBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._dBufferedTableLayoutPanel.Size = new System.Drawing.Size(318, 23);
            this._dBufferedTableLayoutPanel.TabIndex = 6;
            // 
            // _tablesRadioBtn
            // 
            this._tablesRadioBtn.AutoSize = true;
            this._tablesRadioBtn.Checked = true;
            this._tablesRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tablesRadioBtn.Location = new System.Drawing.Point(3, 3);
            this._tablesRadioBtn.Name = "_tablesRadioBtn";
            this._tablesRadioBtn.Size = new System.Drawing.Size(57, 17);
            this._tablesRadioBtn.TabIndex = 4;
            this._tablesRadioBtn.TabStop = true;
            this._tablesRadioBtn.Text = "Tables";
            this._tablesRadioBtn.UseVisualStyleBackColor = true;
            this._tablesRadioBtn.CheckedChanged += new System.EventHandler(this.OnTablesRadioBtn_CheckedChanged);
            // 
            // _viewsRadioBtn
            // 
            this._viewsRadioBtn.AutoSize = true;
            this._viewsRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._viewsRadioBtn.Enabled = false;
            this._viewsRadioBtn.Location = new System.Drawing.Point(86, 3);
            this._viewsRadioBtn.Name = "_viewsRadioBtn";
            this._viewsRadioBtn.Size = new System.Drawing.Size(229, 17);
            this._viewsRadioBtn.TabIndex = 5;
            this._viewsRadioBtn.Text = "Views";
            this._viewsRadioBtn.UseVisualStyleBackColor = true;
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // ExternalTableWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ExternalTableWizardPage";
            this.Size = new System.Drawing.Size(344, 283);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._dBufferedTableLayoutPanel.ResumeLayout(false);
            this._dBufferedTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
		}

		#endregion Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox _externalTablesListBox;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _selectedTableLbl;
        private System.Windows.Forms.Label _selectedTableNameLbl;
        private System.Windows.Forms.RadioButton _tablesRadioBtn;
        private System.Windows.Forms.RadioButton _viewsRadioBtn;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _dBufferedTableLayoutPanel;
        private System.Windows.Forms.ErrorProvider _errorProvider;
	}
}

/*
 * Dialog for picking, creating, editing, saving and deleting sync configurations. A combo box
 * lists a "New" entry at index 0 followed by the names reported by Manager; choosing an entry
 * creates or loads a configuration through SyncConfigFactory and hands it to the embedded editor
 * control. While a configuration is current, its Changed event keeps the Save, Delete and OK
 * buttons in step. Saving checks the name, name clashes, validation and project zip checkout
 * before writing XML and checking the zip back in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using log4net;

using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantSync
{
	public class SyncConfigurationForm : XtraFormWithHelpButton
	{
		#region Fields
		/// <summary>
		/// Configuration shown in the editor, or null when none is selected. Its Changed event is
		/// subscribed only while it is current.
		/// </summary>
		private SyncConfigurationBase _currentSyncConfig = null;
		/// <summary>
		/// Name the current configuration had when it was made current or last saved.
		/// SaveCurrentConfiguration compares it with the typed name to tell an overwrite from a
		/// rename.
		/// </summary>
		private string _currentSyncConfigName = null;
		/// <summary>
		/// Read only in the Load handler; when true the dialog opens on a fresh configuration
		/// instead of the current one.
		/// </summary>
		private bool _selectNewOnStartup = false;
		/// <summary>
		/// Editor created by the factory in the constructor; UpdateFields passes it every change of
		/// the current configuration, including null.
		/// </summary>
		private readonly SyncConfigEditorBase _editorBase;

		#region Designer
		private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton _okBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private DevExpress.XtraEditors.ComboBoxEdit _syncConfigCmbBox;
        private DevExpress.XtraEditors.LabelControl _syncConfigLbl;
        private SimpleButton _saveBtn;
        private SimpleButton _deleteBtn;
        private FenroNor.PlantToolsCommon.DBufferedPanel _topLinePanel;
		#endregion Designer
		#endregion Fields
		#region Construction
		public SyncConfigurationForm()
		{
            // Removing before adding keeps a single subscription, since removing an unattached
            // handler does nothing; Dispose removes it again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

			// Must run before Localize and SetVisualStyle, which set properties on the controls it
			// creates.
			InitializeComponent();

			// Localize texts
			Localize();
			SetVisualStyle();

			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			// Create instance of the current sync configuration editor and place it on this form
			_editorBase = SyncConfigFactory.GetSyncConfigEditor();
			// Added after the designer controls and docked to fill, so it takes the client area
			// inside the form's Padding, between the top line and the bottom buttons.
			this.Controls.Add(_editorBase);
			_editorBase.Dock = DockStyle.Fill;
			_editorBase.BackColor = Color.Transparent;
		}

		#endregion Construction

		#region Public methods
		/// <summary>
		/// Returns false after showing and logging the error when loading throws; the previous
		/// configuration then stays current, because the swap happens only after a successful load.
		/// </summary>
		public bool SetCurrentSyncConfig(string syncConfigFullPath)
		{
			try
			{
                // Set current configuration on this form.
                SetCurrentSyncConfigInternal( SyncConfigFactory.LoadSyncConfiguration( syncConfigFullPath ) );

				return true;
			}
			catch(Exception exc)
			{
                PlantToolsCommon.GenericDialog.ShowError( 795,
                    PlantToolResources.Resources.PlantToolsResources.ErrorText, exc.Message, exc );

				Log.Error(exc.Message, exc);
				return false;
			}
		}
		/// <summary>
		/// Hidden so the designer never writes this flag into InitializeComponent.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool SelectNewOnStartup
		{
			get
			{
				return _selectNewOnStartup;
			}
			set
			{
				_selectNewOnStartup = value;
			}
		}

		/// <summary>
		/// Returns the empty string when no configuration is current, for example after a delete.
		/// </summary>
		internal string LastEditedSyncConfigurationName()
		{
			return _currentSyncConfig == null ? string.Empty : _currentSyncConfig.Name;
		}
		#endregion Public methods

		#region Private methods

		/// <summary>
		/// Also runs on every language change. Save and Delete get no text here because they show
		/// only images.
		/// </summary>
		private void Localize()
		{
            this.Text = PlantToolResources.Resources.PlantToolsResources.SyncConfiguration;
            _syncConfigLbl.Text = PlantToolResources.Resources.PlantToolsResources.SyncConfiguration;
            _okBtn.Text = PlantToolResources.Resources.PlantToolsResources.OK;
            _cancelBtn.Text = PlantToolResources.Resources.PlantToolsResources.Cancel;
		}
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

		private void SetVisualStyle()
		{
            _deleteBtn.ImageOptions.Image = PlantToolResources.Resources.PlantToolsResources.DeleteImage;
            _saveBtn.ImageOptions.Image = PlantToolResources.Resources.PlantToolsResources.SaveImage;
		}

		/// <summary>
		/// Edits in the editor can change HasUnsavedChanges, so the button state is recomputed.
		/// </summary>
		private void OnCurrentSyncConfig_Changed( object sender, EventArgs e)
		{
			UpdateSaveDeleteOkButtons();
		}

		/// <summary>
		/// The old configuration is detached before the swap, so it can no longer change the
		/// buttons. Passing null clears the editor and the combo selection.
		/// </summary>
		private void SetCurrentSyncConfigInternal( SyncConfigurationBase syncConfig )
		{
			// Replace the event handler first...
			if( _currentSyncConfig != null )
			{
				_currentSyncConfig.Changed -= OnCurrentSyncConfig_Changed;
			}
			
            _currentSyncConfig = syncConfig;
            _currentSyncConfigName = syncConfig?.Name;
			
			if( _currentSyncConfig != null )
			{
				_currentSyncConfig.Changed += OnCurrentSyncConfig_Changed;
			}

			UpdateFields();
		}


		/// <summary>
		/// Save needs unsaved changes, Delete needs a configuration that is not new, and OK needs
		/// any configuration at all.
		/// </summary>
		private void UpdateSaveDeleteOkButtons()
		{
			if ( _currentSyncConfig != null )
			{
				_saveBtn.Enabled = _currentSyncConfig.HasUnsavedChanges;
				_deleteBtn.Enabled = !_currentSyncConfig.IsNew;
				_okBtn.Enabled = true;
			}
			else
			{
				_saveBtn.Enabled = false;
				_deleteBtn.Enabled = false;
				_okBtn.Enabled = false;
			}
		}

		private void SyncConfigurationForm_Load( object sender, EventArgs e)
		{
			// The list must be filled before index 0 can be selected or a name can be looked up.
			UpdateAvailableSyncConfigs();

			if( this.SelectNewOnStartup ) 
			{
				// the "New" entry is always at position 0
				_syncConfigCmbBox.SelectedIndex = 0;
				CreateNewSyncConfig();
			}
			else
			{
				// A configuration set through SetCurrentSyncConfig before the form is shown was
				// matched against an empty list, so IndexOf gave -1; now that the list is filled,
				// its entry can be selected.
				UpdateFields();
			}
		}

		private void UpdateFields()
		{
			_editorBase.SetCurrentConfiguration( _currentSyncConfig );

			if( _currentSyncConfig != null )
			{
				// The combo is re-synced when nothing is selected, or when a saved configuration's
				// name differs from the selected item. Example: the current configuration is "B"
				// while "A" is selected, so "B" is looked up and selected.
				if( (_syncConfigCmbBox.SelectedItem == null) ||
					( !_currentSyncConfig.IsNew && _currentSyncConfig.Name != null && ( ( _syncConfigCmbBox.SelectedItem as string ) != _currentSyncConfig.Name ) ) )
				{
					// Find the corresponding item in the combo box and select it...
					int selected = _syncConfigCmbBox.Properties.Items.IndexOf(_currentSyncConfig.Name);

					// Setting SelectedIndex raises SelectedIndexChanged, which is wired to
					// OnSyncConfigCmbBox_SelectionChangeCommitted. When the name is not listed,
					// the method returns here and leaves the buttons unchanged.
					_syncConfigCmbBox.SelectedIndex = selected;
					if (selected == -1)
						return;
				}

				// A new configuration's name goes into the editable text, fully selected so typing
				// replaces it.
				if(_currentSyncConfig.IsNew)
				{
					_syncConfigCmbBox.Text = _currentSyncConfig.Name;
					_syncConfigCmbBox.SelectAll();
				}
			}
			else
			{
				_syncConfigCmbBox.SelectedIndex = -1;
			}

			UpdateSaveDeleteOkButtons();
		}

		/// <summary>
		/// If creation throws, the error is shown and logged and the current configuration is
		/// unchanged.
		/// </summary>
		private void CreateNewSyncConfig()
		{
			try
			{
				SyncConfigurationBase newSyncConfig = SyncConfigFactory.CreateNewSyncConfiguration();
				SetCurrentSyncConfigInternal( newSyncConfig );
			}
			catch( Exception exc )
			{
                PlantToolsCommon.GenericDialog.ShowError( 796,
                    PlantToolResources.Resources.PlantToolsResources.ErrorText, exc.Message, exc );
                Log.Error( exc.Message, exc );
			}
		}
		
		/// <summary>
		/// Rebuilt from scratch each time. With configurations A and B the items become [New, A,
		/// B], so index 2 selects B.
		/// </summary>
		private void UpdateAvailableSyncConfigs()
		{
			System.Collections.Specialized.StringCollection availableSyncConfigs = Manager.Instance.GetAvailableSyncConfigs();

			_syncConfigCmbBox.Properties.Items.Clear();
			_syncConfigCmbBox.Properties.Items.Add( PlantToolResources.Resources.PlantToolsResources.NewText );


			foreach (string syncConfig in availableSyncConfigs)
			{
				_syncConfigCmbBox.Properties.Items.Add( syncConfig );
			}

		}

		/// <summary>
		/// Wired to SelectedIndexChanged, so it also runs when code changes the index. An index of
		/// -1 (cleared list or no configuration) is ignored.
		/// </summary>
		private void OnSyncConfigCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			int selectedIndex = _syncConfigCmbBox.SelectedIndex;

			if( selectedIndex == -1 ) return;


			if ( selectedIndex == 0 )
			{
				CreateNewSyncConfig();
			}
			else
			{
				try
				{
					string syncConfigFile = Manager.Instance.GetSyncConfigFullPath( _syncConfigCmbBox.SelectedItem as string );
					SetCurrentSyncConfigInternal( SyncConfigFactory.LoadSyncConfiguration( syncConfigFile ) );

				}
				catch( Exception exc )
				{
                    PlantToolsCommon.GenericDialog.ShowError( 797,
                        PlantToolResources.Resources.PlantToolsResources.ErrorText, exc.Message, exc );

					Log.Error( exc.Message, exc );
					// A failed load leaves no configuration current, which clears the editor and
					// disables all three buttons.
					SetCurrentSyncConfigInternal( null );
				}
			}
		}

		/// <summary>
		/// The dialog closes with OK only after a successful save; otherwise it stays open with the
		/// error shown.
		/// </summary>
		private void OnOkBtn_Click(object sender, EventArgs e)
		{
			if( SaveCurrentConfiguration() )
			{
				this.DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// Checks run in order (empty name, name clash, validation, zip checkout), and the first
		/// failure shows a dialog, logs and returns false before anything is written.
		/// </summary>
		bool SaveCurrentConfiguration()
		{
			if( String.IsNullOrEmpty( _syncConfigCmbBox.Text ) )
			{
                string str0 = PlantToolResources.Resources.PlantToolsResources.Msg_EmptyConfigName_MainInstruction;
                string str1 = PlantToolResources.Resources.PlantToolsResources.Msg_EmptyConfigName_Content0;

                // Joined with "|" like the other messages here; with one element the result is
                // just str1.
                string content = String.Join( "|", new List<string> { str1 } );

                GenericDialog.ShowError( 798, str0, content );

				Log.Error( content );

				return false;
			}

            // The typed text becomes the configuration's name before the checks below run.
            _currentSyncConfig.Name = _syncConfigCmbBox.Text;

			try
			{
				int addedItem;

				// An existing file blocks a new or renamed configuration; a loaded one that keeps
				// its name overwrites its own file.
				if( SyncConfigurationBase.ConfigFileExists( _currentSyncConfig.FullFileName ) &&
					( _currentSyncConfig.IsNew || !String.Equals( _currentSyncConfigName, _currentSyncConfig.Name, StringComparison.OrdinalIgnoreCase ) ) )
				{
                    string str0 = PlantToolResources.Resources.PlantToolsResources.Msg_ExistingConfigName_MainInstruction;
                    string str1 = PlantToolResources.Resources.PlantToolsResources.Msg_ExistingConfigName_Content0;

                    string content = String.Join( "|", new List<string> { str1 } );

                    GenericDialog.ShowError( 799, str0, content );

                    Log.Error( content );

					return false; 
				}

				if( _currentSyncConfig.ValidateData() == false )
				{
                    string str0 = PlantToolResources.Resources.PlantToolsResources.Config_NoConfigChecked_MainInstruction;
                    string str1 = PlantToolResources.Resources.PlantToolsResources.Config_NoConfigChecked_Content0;

                    string content = String.Join( "|", new List<string> { str1 } );

                    GenericDialog.ShowError( 800, str0, content );

					Log.Error( content );

					return false;
				}

				// The project zip must be checked out before writing. If ToXmlFile throws, the
				// catch below reports it and check-in is not reached.
				if ( !Manager.Instance.TryCheckOutProjectZip (_currentSyncConfig.FullFileName)) {
                    GenericDialog.ShowError( 1447, PlantToolResources.Resources.PlantToolsResources.ErrorText,
                        PlantToolResources.Resources.PlantToolsResources.Msg_SyncConfigZipNotWritable );
					Log.Error( PlantToolResources.Resources.PlantToolsResources.Msg_SyncConfigZipNotWritable );
					return false;
				}

				_currentSyncConfig.ToXmlFile();
				// Later saves under the same name are then treated as overwrites, not renames.
				_currentSyncConfigName = _currentSyncConfig.Name;

				Manager.Instance.CheckInProjectZip (_currentSyncConfig.FullFileName);

                // Items.Add returns the new entry's index, which is then selected.
                addedItem = _syncConfigCmbBox.Properties.Items.Add( _currentSyncConfig.Name );

				_syncConfigCmbBox.SelectedIndex = addedItem;
			}
			catch( Exception exc )
			{
                PlantToolsCommon.GenericDialog.ShowError( 801,
                    PlantToolResources.Resources.PlantToolsResources.ErrorText, exc.Message, exc );
				Log.Error( exc.Message, exc );
				return false;
			}

			return true;
		}

		private void OnSaveBtn_Click(object sender, EventArgs e)
		{
			// The dialog stays open, and the buttons re-read HasUnsavedChanges and IsNew after the
			// write.
			if( SaveCurrentConfiguration() )
				UpdateSaveDeleteOkButtons();
		}

		private void OnDeleteBtn_Click(object sender, EventArgs e)
		{
			if( _currentSyncConfig == null ) return;

			string str0 = PlantToolResources.Resources.PlantToolsResources.Msg_SyncConfigDeleteConfirmation_MainInstruction;
			string str1 = PlantToolResources.Resources.PlantToolsResources.Msg_SyncConfigDeleteConfirmation_Content0;
            string content = String.Join( "|", new List<string> { str1 } );

            if( GenericDialog.ShowYNQuestion( 802, str0, content ) == DialogResult.Yes ) 
			{
				// A new configuration has no file, so it is simply dropped.
				if( !_currentSyncConfig.IsNew )
				{
					try
					{
						String fullFilename = _currentSyncConfig.FullFileName;

						if( fullFilename != null )
						{
							// Deleting requires the same zip checkout as saving, and the zip is
							// checked in after the file is removed.
							if ( !Manager.Instance.TryCheckOutProjectZip (fullFilename)) {
                                GenericDialog.ShowError( 1448, PlantToolResources.Resources.PlantToolsResources.ErrorText,
                                    PlantToolResources.Resources.PlantToolsResources.Msg_SyncConfigZipNotWritable );
								Log.Error( PlantToolResources.Resources.PlantToolsResources.Msg_SyncConfigZipNotWritable );
								return;
							}
							SyncConfigurationBase.DeleteConfigFile( fullFilename );
							Manager.Instance.CheckInProjectZip (fullFilename);
							_currentSyncConfig = null;
							UpdateFields();
						}
					}
					catch ( System.IO.DirectoryNotFoundException )
					{
						_currentSyncConfig = null;
						UpdateFields();
					}
					catch ( System.IO.IOException )
					{
						str0 = PlantToolResources.Resources.PlantToolsResources.Msg_ErrorDeleteConfigFile_MainInstruction;
						str1 = PlantToolResources.Resources.PlantToolsResources.Msg_ErrorDeleteConfigFile_Content0;
                        content = String.Join( "|", new List<string> { str1 } );

                        GenericDialog.ShowError( 803, str0, content );
						Log.Error( content );
					}
					catch ( System.UnauthorizedAccessException )
					{
						str0 = PlantToolResources.Resources.PlantToolsResources.Msg_DeletePermissionRequired_MainInstruction;
						str1 = PlantToolResources.Resources.PlantToolsResources.Msg_DeletePermissionRequired_Content0;
                        content = String.Join( "|", new List<string> { str1 } );

                        GenericDialog.ShowError( 804, str0, content );
						Log.Error( content );
					}
				}
				else
				{
					_currentSyncConfig = null;
					UpdateFields();
				}
			}
		}

		/// <summary>
		/// Refreshes the list before each popup so it shows the configurations currently reported
		/// by Manager.
		/// </summary>
		private void OnSyncConfigCmbBox_DropDown(object sender, EventArgs e)
		{
			UpdateAvailableSyncConfigs();
		}

		/// <summary>
		/// Resolved through LogHelper on each access, not cached in a field.
		/// </summary>
		private static ILog Log
		{
			get
			{
				return LogHelper.Log();
			}
		}
		#endregion Private methods

		private void OnSyncConfigurationForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
		}

		private void OnSyncConfigurationForm_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			ShowHelp();
		}

		/// <summary>
		/// The help viewer is tried first, then the same string is passed to Process.Start. Both
		/// failures are swallowed, so asking for help never throws into the form.
		/// </summary>
		private void ShowHelp()
		{
			string helpUrl = PlantToolResources.Resources.PlantToolsResources.PSSyncConfigurationForm_HelpSource;
			try
			{
                PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(helpUrl);
			}
			catch (Exception)
			{
				// Catch any exceptions thrown because the HelpViewer is busted
				try
				{
                    System.Diagnostics.Process.Start( helpUrl);
				}
				catch (Exception)
				{
					// Eat it!
				}
			}
		}

		#region Designer code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// With disposing true, the form also unsubscribes from the language event it joined in
			// the constructor.
			if( disposing )
			{
				PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._okBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._syncConfigCmbBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this._syncConfigLbl = new DevExpress.XtraEditors.LabelControl();
            this._saveBtn = new DevExpress.XtraEditors.SimpleButton();
            this._deleteBtn = new DevExpress.XtraEditors.SimpleButton();
            this._topLinePanel = new FenroNor.PlantToolsCommon.DBufferedPanel();
            this.SuspendLayout();
            // 
            // _okBtn
            // 
            this._okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okBtn.Location = new System.Drawing.Point( 546, 679 );
            this._okBtn.Name = "_okBtn";
            this._okBtn.Size = new System.Drawing.Size( 98, 27 );
            this._okBtn.TabIndex = 0;
            this._okBtn.Text = "OK";
            this._okBtn.Click += new System.EventHandler( this.OnOkBtn_Click );
            // 
            // _cancelBtn
            // 
            this._cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelBtn.Location = new System.Drawing.Point( 650, 679 );
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size( 97, 26 );
            this._cancelBtn.TabIndex = 1;
            this._cancelBtn.Text = "Cancel";
            // 
            // _syncConfigCmbBox
            // 
            this._syncConfigCmbBox.Location = new System.Drawing.Point( 22, 24 );
            this._syncConfigCmbBox.Name = "_syncConfigCmbBox";
            this._syncConfigCmbBox.Size = new System.Drawing.Size( 294, 21 );
            this._syncConfigCmbBox.TabIndex = 2;
            this._syncConfigCmbBox.Properties.AutoComplete = false;
            this._syncConfigCmbBox.SelectedIndexChanged += new System.EventHandler( this.OnSyncConfigCmbBox_SelectionChangeCommitted );
            this._syncConfigCmbBox.BeforePopup += new System.EventHandler( this.OnSyncConfigCmbBox_DropDown );
            // 
            // _syncConfigLbl
            // 
            this._syncConfigLbl.AutoSize = true;
            this._syncConfigLbl.BackColor = System.Drawing.Color.Transparent;
            this._syncConfigLbl.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this._syncConfigLbl.Location = new System.Drawing.Point( 19, 6 );
            this._syncConfigLbl.Margin = new System.Windows.Forms.Padding( 3 );
            this._syncConfigLbl.Name = "_syncConfigLbl";
            this._syncConfigLbl.Size = new System.Drawing.Size( 118, 13 );
            this._syncConfigLbl.TabIndex = 3;
            this._syncConfigLbl.Text = "Sync Configuration:";
            // 
            // _saveBtn
            // 
            this._saveBtn.Location = new System.Drawing.Point( 324, 23 );
            this._saveBtn.Name = "_saveBtn";
            this._saveBtn.Size = new System.Drawing.Size( 25, 23 );
            this._saveBtn.TabIndex = 4;
            this._saveBtn.Click += new System.EventHandler( this.OnSaveBtn_Click );
            // 
            // _deleteBtn
            // 
            this._deleteBtn.Cursor = System.Windows.Forms.Cursors.Arrow;
            this._deleteBtn.Location = new System.Drawing.Point( 355, 23 );
            this._deleteBtn.MinimumSize = new System.Drawing.Size( 20, 0 );
            this._deleteBtn.Name = "_deleteBtn";
            this._deleteBtn.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._deleteBtn.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this._deleteBtn.Size = new System.Drawing.Size( 25, 23 );
            this._deleteBtn.TabIndex = 5;
            this._deleteBtn.TabStop = false;
            this._deleteBtn.Click += new System.EventHandler( this.OnDeleteBtn_Click );
            // 
            // _topLinePanel
            // 
            this._topLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._topLinePanel.BackColor = System.Drawing.Color.Transparent;
            this._topLinePanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._topLinePanel.Location = new System.Drawing.Point( 23, 53 );
            this._topLinePanel.Name = "_topLinePanel";
            this._topLinePanel.Size = new System.Drawing.Size( 737, 2 );
            this._topLinePanel.TabIndex = 38;
            // 
            // SyncConfigurationForm
            // 
            this.DoubleBuffered = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CancelButton = this._cancelBtn;
            this.ClientSize = new System.Drawing.Size( 810, 716 );
            this.Controls.Add( this._topLinePanel );
            this.Controls.Add( this._saveBtn );
            this.Controls.Add( this._deleteBtn );
            this.Controls.Add( this._syncConfigLbl );
            this.Controls.Add( this._syncConfigCmbBox );
            this.Controls.Add( this._cancelBtn );
            this.Controls.Add( this._okBtn );
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size( 810, 750 );
            this.Name = "SyncConfigurationForm";
            this.Padding = new System.Windows.Forms.Padding( 20, 70, 20, 50 );
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SyncConfigurationForm";
            this.Load += new System.EventHandler( this.SyncConfigurationForm_Load );
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnSyncConfigurationForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnSyncConfigurationForm_HelpButtonClicked);
            this.ResumeLayout( false );
            this.PerformLayout();
		}
		#endregion
		#endregion Designer code
	}
}

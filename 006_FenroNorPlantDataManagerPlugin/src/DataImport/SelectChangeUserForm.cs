/*
 * Dialog that lists the competing new values for one object's property change and lets the user
 * pick one. The constructor stores the object id and change before InitializeComponent, skinning,
 * Localize and FillUsersGrid run, because the last two read those fields. The grid shows the
 * change itself followed by each entry in its PrevData. SelectedItem turns the chosen row back
 * into a PropertyDataChange by its user name. Help requests from the F1 key and from the title-bar
 * button both go through ShowHelp.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerPlugin;
using FenroNor.PlantTools.PELBERAPlantDataManager2025;
using FenroNor.PlantTools.PELBERAPlantProjectSetup2020.DataCacheSetup;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsAllModule;
using log4net;
using DevExpress.LookAndFeel;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantDataManagerPlugin.DataImport
{
    public partial class SelectChangeUserForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// The empty initial instance is replaced by the constructor argument; Localize,
        /// FillUsersGrid and SelectedItem all read this field.
        /// </summary>
        PropertyDataChange _dataChange = new PropertyDataChange();
        private int _objectId;

        private static ILog Log {
          get { return LogHelper.Log(); }
        }

        public SelectChangeUserForm(int objectId, PropertyDataChange change)
        {
            _objectId = objectId;
            _dataChange = change;
            // Removing before adding keeps the handler from being attached twice to the static
            // language event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Localize and FillUsersGrid write to controls that InitializeComponent creates, so
            // they must run after it.
            InitializeComponent();
            SetCurrentSkin();
            SkinColorHelper.ApplySkinColors(this);
            Icon = PlantToolResources.Resources.PlantToolsResources.ApplicationIconPDM;

            Localize();
            FillUsersGrid();
        }

        /// <summary>
        /// Gets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public PropertyDataChange SelectedItem {
            // Returns an empty PropertyDataChange when no row is selected; otherwise the user name
            // text of the first selected row is passed to GetUserChange, so rows are matched by
            // user name rather than by position.
            get {
               PropertyDataChange selectedItem = new PropertyDataChange();
               var rows = _usersGrid.SelectedRows;
               if (rows.Count > 0)
               {
                  selectedItem = _dataChange.GetUserChange(rows[0].Cells[_userNameColumn.Name].Value.ToString());                  
               }
               return selectedItem;
            }
        }

        private void SetCurrentSkin() {
            try {
                // Inside the standalone executable the DevExpress skin is used; otherwise the skin
                // follows the AutoCAD color scheme.
                if (LookAndFeel != null) {
                    //set the default skin
                    UserLookAndFeel.Default.SetSkinStyle(PlantToolsAllModule.AllModuleSettings.IsInsideExe ? SkinStyle.DevExpress : AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName());
                    this.Refresh();
                }
            }
            catch (Exception ex) {
                // Skin errors are logged and swallowed, so the dialog still opens with whatever
                // look it already has.
                Log.Error(ex.Message, ex);
            }
        }

        private void Localize() {
            Text = PlantToolResources.Resources.PlantToolsResources.SelectUserForm_Title;
            // Format arguments are {0} object id, {1} old value and {2} property name; the
            // resource text decides which of them appear.
            _descriptionLbl.Text = String.Format(PlantToolResources.Resources.PlantToolsResources.SelectUserForm_Description
                                                 , _objectId
                                                 , _dataChange.PDMOldValue
                                                 , _dataChange.PropertyName);
            _oldValueColumn.HeaderText = PlantToolResources.Resources.PlantToolsResources.SelectUserForm_NewValueHeader;
            _userNameColumn.HeaderText = PlantToolResources.Resources.PlantToolsResources.SelectUserForm_UserHeader;
            _changeDateColumn.HeaderText = PlantToolResources.Resources.PlantToolsResources.SelecrUserForm_ChangeDateHeader;
            _acceptBtn.Text = PlantToolResources.Resources.PlantToolsResources.SelectUserForm_Accept;
            _cancelBtn.Text = PlantToolResources.Resources.PlantToolsResources.SelectUserForm_Cancel;
        }

        /// <summary>
        /// Re-runs Localize so an open dialog follows a language switch, including the formatted
        /// description.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Fills the users grid.
        /// </summary>
        protected void FillUsersGrid()
        {
            // The first row is the current change; each row holds new value, user name and
            // timestamp in the order of the three designer columns.
            _usersGrid.Rows.Add(new object[] { _dataChange.PDMNewValue,
                                               _dataChange.User.User,
                                               _dataChange.Timestamp});

            // Earlier changes follow in PrevData's enumeration order, one row each.
            foreach (PropertyDataChange change in _dataChange.PrevData)
            {                
                _usersGrid.Rows.Add(new object[] { change.PDMNewValue,
                                                   change.User.User,
                                                   change.Timestamp});
            }
        }

        private void OnSelectChangeUserForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
            ShowHelp();
        }

        private void OnSelectChangeUserForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e) {
            ShowHelp();
        }

        /// <summary>
        /// The embedded help viewer is tried first; on any exception the help source is started as
        /// a process, and a failure there is ignored so the dialog stays open.
        /// </summary>
        private void ShowHelp() {
            string helpSource = global::FenroNor.PlantToolResources.Resources.PlantToolsResources.PDMSelectChangeUserForm_HelpSource;

            try {
                HelpViewer.ShowHelp(helpSource);
            }
            catch (Exception) {
                try {
                    Process.Start(helpSource);
                }
                catch (Exception) {
                }
            }
        }
    }
}

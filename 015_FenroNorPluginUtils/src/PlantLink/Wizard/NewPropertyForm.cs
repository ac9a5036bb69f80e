/*
 * A modal dialog that collects a new property's name, display name and visible and read-only
 * flags, and returns them through read-only properties once OK succeeds. The display name follows
 * the name as it is typed, until the user types into the display-name box. Two flags tell those
 * programmatic copies apart from user edits. OK passes both texts to the validators supplied by
 * the caller and closes only if neither throws. Captions come from resources and are refreshed
 * whenever the plant tools language changes.
 */
using FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    public partial class NewPropertyForm : XtraFormWithHelpButton
    {
        #region Fields
        /// <summary>
        /// Both validators come from the caller and are called without a null check when OK is
        /// pressed.
        /// </summary>
        private readonly IValidator m_nameValidator;
        private readonly IValidator m_displayNameValidator;
        /// <summary>
        /// Set by the first user edit of the display-name box, including clearing it; nothing in
        /// this class resets it, so later name edits stop being copied.
        /// </summary>
        private bool m_userEditedDisplayName;
        /// <summary>
        /// True only while OnPropNameTextBox_TextChanged copies the name, so the TextChanged that
        /// the copy raises on the display-name box is not taken as a user edit.
        /// </summary>
        private bool m_programaticDisplayNameEditing;
        #endregion
        
        #region Ctor/Dtor
        public NewPropertyForm(IValidator nameValidator, IValidator displayNameValidator)
        {
            // Removing before adding leaves a single subscription; Dispose removes it again so the
            // static event stops calling into a disposed form.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            // Runs after InitializeComponent so the resource strings replace the designer's
            // default English captions.
            Localize();

            m_nameValidator = nameValidator;
            m_displayNameValidator = displayNameValidator;

            _visibleChkBox.Checked = true;
        }

        #endregion

        #region Properties
        private static ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        public string PropertyName
        {
            get { return _propNameTextBox.Text; }
        }

        public string DisplayName
        {
            get { return _displayNameTextBox.Text; }
        }

        public bool VisibleOption
        {
            get { return _visibleChkBox.Checked; }
        }

        public bool ReadOnlyOption
        {
            get { return _readOnlyChkBox.Checked; }
        }

        #endregion

        #region Private methods

        private void Localize()
        {
            Text = PlantToolsResources.NewPropertyForm_Title;
            _propNameLbl.Text = PlantToolsResources.NewPropertyForm_Name;
            _displayNameLbl.Text = PlantToolsResources.NewPropertyForm_DisplayName;
            _visibleChkBox.Text = PlantToolsResources.NewPropertyForm_VisibleAttribute;
            _readOnlyChkBox.Text = PlantToolsResources.NewPropertyForm_ReadOnlyAttribute;

            _okBtn.Text = PlantToolsResources.OK;
            _cancelBtn.Text = PlantToolsResources.Cancel;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void UpdateOkBtnState()
        {
            // Whitespace-only text counts as present here; the validators decide whether it is
            // acceptable.
            _okBtn.Enabled = !string.IsNullOrEmpty(_propNameTextBox.Text) && !string.IsNullOrEmpty(_displayNameTextBox.Text);
        }

        #endregion

        #region Event Processing

        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Validators report failure by throwing, and the name is checked first, so when
                // both texts are invalid only the name error appears.
                m_nameValidator.Validate(_propNameTextBox.Text);
                m_displayNameValidator.Validate(_displayNameTextBox.Text);

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Any exception leaves DialogResult unset and the dialog open, shows the message
                // and logs it.
                GenericDialog.ShowError(233, this, PlantToolsResources.NewPropertyForm_Title, ex.Message);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OnPropNameTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateOkBtnState();

            // Example: typing "Pump" as the name puts "Pump" in the display-name box; once the
            // user changes that to "Main pump", later name edits leave it alone.
            if (!m_userEditedDisplayName)
            {
                try
                {
                    m_programaticDisplayNameEditing = true;
                    _displayNameTextBox.Text = _propNameTextBox.Text;
                }
                finally
                {
                    m_programaticDisplayNameEditing = false;
                }
            }
        }

        private void OnDisplayNameTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateOkBtnState();
            
            if (!m_programaticDisplayNameEditing)
                m_userEditedDisplayName = true;
            
        }

        #endregion
    }
}

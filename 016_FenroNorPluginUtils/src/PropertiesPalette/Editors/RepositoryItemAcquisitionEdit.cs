/*
 * A DevExpress button editor that shows whether a property's value is acquired from another source
 * or overridden, and lets the user switch between the two from a context menu on its glyph button.
 * The repository item holds an IAcquisitionValueAccessor, and SetData reads the mode, the
 * read-only flag and the source from it to set the button image, tooltip, text-edit style and menu
 * checks. Clicking button 0 stores the clicked editor and button in the menu's Tag and opens the
 * menu. The menu handlers read that Tag back, write the new mode through the accessor, and restyle
 * both this item and the live editor. Both classes register the editor name from their static
 * constructors, so it is known before either type is first used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PluginUtils.PropertiesPalette.Editors
{
    /// <summary>
    /// Names the static method that DevExpress calls to register this repository item.
    /// </summary>
    [UserRepositoryItem("RegisterAcquisitionEdit")]
    public class RepositoryItemAcquisitionEdit : RepositoryItemButtonEdit
    {
        /// <summary>
        /// The key shared by registration and by EditorTypeName in both classes, which ties
        /// AcquisitionEdit to this repository item.
        /// </summary>
        public const string CustomEditName = "AcquisitionEdit";
        /// <summary>
        /// One menu serves every editor created from this item, and TagInfo records which editor
        /// opened it; after Assign the source's menu and items are shared.
        /// </summary>
        private ContextMenuStrip _acqContextMenu;
        private ToolStripMenuItem _acqToolStripMenuItem;
        private ToolStripMenuItem _overrideToolStripMenuItem;

        private IAcquisitionValueAccessor _acqAccessor;

        /// <summary>
        /// Static, so every instance hands out the same image and tooltip objects.
        /// </summary>
        private static Image _acquiringImage = PlantToolsResources.AcquiringMode_Icon_16x16;
        private static Image _overrideImage = PlantToolsResources.OverrideMode_Icon_16x16;
        private static string _acquiringToolTip = PlantToolsResources.PropertiesPalette_Acquisition;
        private static string _overrideToolTip = PlantToolsResources.PropertiesPalette_Override;

        /// <summary>
        /// Carries the editor and button that opened the menu, from the ButtonClick handler to the
        /// menu-item handlers.
        /// </summary>
        private class TagInfo
        {
            public TagInfo()
            {
            }

            public AcquisitionEdit ButtonEdit { get; set; }
            public EditorButton EditorButton { get; set; }
        }

        static RepositoryItemAcquisitionEdit()
        {
            RegisterAcquisitionEdit();
        }

        /// <summary>
        /// Builds the menu and wires its items to this instance's handlers; Buttons[0] becomes a
        /// glyph button so the mode image can show on it.
        /// </summary>
        public RepositoryItemAcquisitionEdit()
        {
            _acqContextMenu = new ContextMenuStrip(); ;
            _acqToolStripMenuItem = new ToolStripMenuItem(PlantToolsResources.AcquireMode) { Image = _acquiringImage };
            _overrideToolStripMenuItem = new ToolStripMenuItem(PlantToolsResources.OverrideMode) { Image = _overrideImage };

            _acqContextMenu.Items.Add(_acqToolStripMenuItem);
            _acqContextMenu.Items.Add(_overrideToolStripMenuItem);

            _acqToolStripMenuItem.Click += new EventHandler(OnAcqToolStripMenuItem_Click);
            _overrideToolStripMenuItem.Click += new EventHandler(OnOverrideToolStripMenuItem_Click);

            this.ButtonClick += new ButtonPressedEventHandler(RepositoryItemAcquisitionEdit_ButtonClick);

            this.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
        }

        #region Public Properties

        /// <summary>
        /// Set only by SetData; the menu handlers change the mode through the accessor without
        /// updating this value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AcquisitionMode CurrentAcquisitionMode { get; set; }

        public override string EditorTypeName
        {
            get { return CustomEditName; }
        }

        /// <summary>
        /// The setter goes through SetData, so assigning an accessor also restyles the item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IAcquisitionValueAccessor AcquisitionAccessor
        {
            get
            {
                return _acqAccessor;
            }
            set
            {
                SetData(value);
            }
        }

        #endregion

        #region Repository Item Registeration

        /// <summary>
        /// A null accessor is stored and nothing else changes, so the look left by an earlier
        /// accessor stays. A read-only property sets ReadOnly, clears Enabled and disables the
        /// button and both menu items. A mode other than Acquire or Override changes only those
        /// enabled states.
        /// </summary>
        public void SetData(IAcquisitionValueAccessor acquisitionAccessor)
        {
            _acqAccessor = acquisitionAccessor;
            if (_acqAccessor == null)
                return;

            AcquisitionMode acqMode = _acqAccessor.GetAcquisitionMode();
            CurrentAcquisitionMode = acqMode;

            ReadOnly = _acqAccessor.IsPropertyReadOnly;
            Enabled = !_acqAccessor.IsPropertyReadOnly;

            if (acqMode == AcquisitionMode.Acquire)
            {
                string acqSource = _acqAccessor.GetAcquisitionSource();
                // With an empty source the menu text stays as it was, which may be a source
                // formatted by an earlier call.
                if (!string.IsNullOrEmpty(acqSource))
                    _acqToolStripMenuItem.Text = string.Format(PlantToolsResources.AcquireModeFormat, acqSource);

                Buttons[0].Image = _acquiringImage;
                Buttons[0].ToolTip = _acquiringToolTip;

                // In acquire mode the text box is hidden, so the acquired value cannot be typed
                // over.
                TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

                _acqToolStripMenuItem.Checked = true;
                _overrideToolStripMenuItem.Checked = false;
            }
            else if (acqMode == AcquisitionMode.Override)
            {
                Buttons[0].Image = _overrideImage;
                Buttons[0].ToolTip = _overrideToolTip;

                // A read-only property hides the text box even in override mode.
                if (_acqAccessor.IsPropertyReadOnly)
                    TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
                else
                    TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;    // Text Edit

				_acqToolStripMenuItem.Checked = false;
                _overrideToolStripMenuItem.Checked = true;
            }

            Buttons[0].Enabled = !_acqAccessor.IsPropertyReadOnly;
            _acqToolStripMenuItem.Enabled = !_acqAccessor.IsPropertyReadOnly;
			_overrideToolStripMenuItem.Enabled = !_acqAccessor.IsPropertyReadOnly;
        }

        // Registers the custom editor 'RepositoryItemAcquisitionEdit'
        public static void RegisterAcquisitionEdit()
        {
            // A null image means the registered editor has no toolbox icon.
            Image img = null;
            // Adds a new EditorClassInfo on each call; both static constructors call this method.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName,
                typeof(AcquisitionEdit),
                typeof(RepositoryItemAcquisitionEdit),
                typeof(DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo),
                new ButtonEditPainter(), true, img));
        }
        #endregion // Repository Item Registeration

        #region Assignment Support

        public override void Assign(RepositoryItem item)
        {
            // BeginUpdate and EndUpdate batch the change notifications of all the copies, and
            // finally makes sure EndUpdate runs even if a copy throws.
            BeginUpdate();
            try
            {
                base.Assign(item);
                RepositoryItemAcquisitionEdit source = item as RepositoryItemAcquisitionEdit;
                // A source of another item type gets only the base copy.
                if (source == null) return;

                // Set RepositoryItem Assignment Mandatory fields here:
                this.AcquisitionAccessor = source.AcquisitionAccessor;
                // SetData has already run on this item's own menu items; from here on the source's
                // menu and items are used, and they keep the Click handlers wired in the source's
                // constructor.
                this._acqContextMenu = source._acqContextMenu;
                this._acqToolStripMenuItem = source._acqToolStripMenuItem;
                this._overrideToolStripMenuItem = source._overrideToolStripMenuItem;
            }

            finally
            {
                EndUpdate();
            }
        }
        #endregion Assignment Support

        #region EventHandlers

        private void RepositoryItemAcquisitionEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Only the first button opens the menu, and only when the sender is an
            // AcquisitionEdit.
            if (e.Button.Index == 0)
            {
                AcquisitionEdit editor = sender as AcquisitionEdit;
                if (editor != null)
                {
                    TagInfo tagInfo = new TagInfo() { ButtonEdit = editor, EditorButton = e.Button };
                    _acqContextMenu.Tag = tagInfo;
                    // Cursor.Position is in screen coordinates, which matches this Show overload.
                    _acqContextMenu.Show(Cursor.Position);
                }
            }
        }

        /// <summary>
        /// Works only after a button click has set the Tag. The accessor comes from the clicked
        /// editor's Properties, not from this item's field.
        /// </summary>
        private void OnOverrideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TagInfo tagInfo = _acqContextMenu.Tag as TagInfo;
            if (tagInfo != null && tagInfo.ButtonEdit.Properties.AcquisitionAccessor != null)
            {
                tagInfo.ButtonEdit.Properties.AcquisitionAccessor.SetAcquisitionMode(AcquisitionMode.Override);

                // The template item and the clicked editor's Properties and button are each
                // restyled, because they may be distinct objects.
                this.Buttons[0].Image = _overrideImage;
                this.Buttons[0].ToolTip = _overrideToolTip;
                this.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;

				// Icon and tooltip changes --> Refresh where necessary!
				tagInfo.EditorButton.Image = _overrideImage;
                tagInfo.EditorButton.ToolTip = _overrideToolTip;
                tagInfo.ButtonEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;

                // Focusing the mask box and selecting all lets the next typed text replace the
                // acquired value.
                if (tagInfo.ButtonEdit.MaskBox != null)
                    tagInfo.ButtonEdit.MaskBox.Focus();
                tagInfo.ButtonEdit.SelectAll();

                // Editor value onverride is possible now...
                _acqToolStripMenuItem.Checked = false;
                _overrideToolStripMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// Mirrors the override handler but hides the text box.
        /// </summary>
        private void OnAcqToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TagInfo tagInfo = _acqContextMenu.Tag as TagInfo;
            if (tagInfo != null && tagInfo.ButtonEdit.Properties.AcquisitionAccessor != null)
            {
                tagInfo.ButtonEdit.Properties.AcquisitionAccessor.SetAcquisitionMode(AcquisitionMode.Acquire);

                // The editor value is then reloaded from the accessor, so any typed override is
                // replaced by the acquired value.
                this.Buttons[0].Image = _acquiringImage;
                this.Buttons[0].ToolTip = _acquiringToolTip;
                this.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

                // Simply refresh button edit value
                tagInfo.ButtonEdit.EditValue = tagInfo.ButtonEdit.Properties.AcquisitionAccessor.GetValue();

				// Icon and tooltip changes --> Refresh where necessary!
				tagInfo.EditorButton.Image = _acquiringImage;
                tagInfo.EditorButton.ToolTip = _acquiringToolTip;
                tagInfo.ButtonEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

                // Editor value onverride is not possible now...
                _acqToolStripMenuItem.Checked = true;
                _overrideToolStripMenuItem.Checked = false;
            }
        }

        #endregion // EventHandlers

        #region Overrides

        /// <summary>
        /// Gives the base text, editor name, mode and accessor, for example "...:
        /// &lt;AcquisitionEdit&gt;, &lt;Override&gt;, &lt;...&gt;".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: <{1}>, <{2}>, <{3}>",
                base.ToString(), EditorTypeName, CurrentAcquisitionMode, AcquisitionAccessor);
        }
        #endregion // Overrides
    }

    /// <summary>
    /// The control side of the editor; its static constructor registers the editor so the designer
    /// and code can create it by name.
    /// </summary>
    [ToolboxItem(true)]
    public class AcquisitionEdit : ButtonEdit
    {
        static AcquisitionEdit()
        {
            RepositoryItemAcquisitionEdit.RegisterAcquisitionEdit();
        }

        public AcquisitionEdit()
        {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemAcquisitionEdit Properties
        {
            // The cast gives null if the base properties are not a RepositoryItemAcquisitionEdit.
            get { return base.Properties as RepositoryItemAcquisitionEdit; }
        }

        public override string EditorTypeName
        {
            get { return RepositoryItemAcquisitionEdit.CustomEditName; }
        }
    }
}

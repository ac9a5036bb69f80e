/*
 * Provides a button editor for the properties palette that shows a fixed multi-acquiring icon and
 * lets the user set acquire or override mode through an IAcquisitionValueAccessor. The glyph
 * button stores the clicked editor in the context menu's Tag and shows the menu. Each menu item
 * only calls SetAcquisitionMode on that editor's accessor and changes no icon, check or text
 * style. SetData takes only the read-only state from the accessor and clears both menu checks, and
 * Assign makes a copy share the source's menu objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace FenroNor.PluginUtils.PropertiesPalette.Editors
{
    [UserRepositoryItem("RegisterMultiAcquisitionModeEdit")]
    public class RepositoryItemMultiAcquisitionModeEdit : RepositoryItemButtonEdit
    {
        public const string CustomEditName = "MultiAcquisitionModeEdit";

        #region Fields
        /// <summary>
        /// Not readonly because Assign replaces the menu and both items with the source's objects.
        /// </summary>
        private ContextMenuStrip _acqContextMenu;
        private ToolStripMenuItem _acqToolStripMenuItem;
        private ToolStripMenuItem _overrideToolStripMenuItem;
        private IAcquisitionValueAccessor _acqAccessor;

        private static Image _acquiringImage;
        private static Image _overrideImage;
        private static Image _multiAcquiringImage;
        #endregion

        static RepositoryItemMultiAcquisitionModeEdit()
        {
            _acquiringImage = PlantToolsResources.AcquiringMode_Icon_16x16;
            _overrideImage = PlantToolsResources.OverrideMode_Icon_16x16;
            _multiAcquiringImage = PlantToolsResources.MultiAcquiringMode_Icon_16x16;

            RegisterMultiAcquisitionModeEdit();
        }

        /// <summary>
        /// Reuses the button edit's default button at index 0 as the glyph and disables typing, so
        /// the value can be shown but not edited.
        /// </summary>
        public RepositoryItemMultiAcquisitionModeEdit()
        {
            _acqContextMenu = new ContextMenuStrip();
            _acqToolStripMenuItem = new ToolStripMenuItem(PlantToolsResources.AcquireMode) { Image = _acquiringImage };
            _overrideToolStripMenuItem = new ToolStripMenuItem(PlantToolsResources.OverrideMode) { Image = _overrideImage };

            _acqContextMenu.Items.Add(_acqToolStripMenuItem);
            _acqContextMenu.Items.Add(_overrideToolStripMenuItem);

            _acqToolStripMenuItem.Click += OnAcqToolStripMenuItem_Click;
            _overrideToolStripMenuItem.Click += OnOverrideToolStripMenuItem_Click;
            ButtonClick += OnRepositoryItemAcquisitionEdit_ButtonClick;

            Buttons[0].Kind = ButtonPredefines.Glyph;
            Buttons[0].Image = _multiAcquiringImage;
            TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        public override string EditorTypeName => CustomEditName;


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IAcquisitionValueAccessor AcquisitionAccessor
        {
            get { return _acqAccessor; }
            set { SetData(value); }
        }

        /// <summary>
        /// A null accessor is stored and returns at once. No mode is read: both menu items are left
        /// unchecked and the icon stays the multi-acquiring one. A read-only property disables the
        /// item, the glyph button and both menu items.
        /// </summary>
        public void SetData(IAcquisitionValueAccessor acquisitionAccessor)
        {
            _acqAccessor = acquisitionAccessor;
            if (_acqAccessor == null)
            {
                return;
            }

            ReadOnly = _acqAccessor.IsPropertyReadOnly;
            Enabled = !_acqAccessor.IsPropertyReadOnly;

            _acqToolStripMenuItem.Checked = false;
            _overrideToolStripMenuItem.Checked = false;

            Buttons[0].Enabled = !_acqAccessor.IsPropertyReadOnly;
            _acqToolStripMenuItem.Enabled = !_acqAccessor.IsPropertyReadOnly;
            _overrideToolStripMenuItem.Enabled = !_acqAccessor.IsPropertyReadOnly;
        }

        /// <summary>
        /// Registers with the stock ButtonEditViewInfo and ButtonEditPainter rather than custom
        /// subclasses, and passes a null image.
        /// </summary>
        public static void RegisterMultiAcquisitionModeEdit()
        {
            Image acquireListImage = null;
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                CustomEditName,
                typeof(MultiAcquisitionModeEdit),
                typeof(RepositoryItemMultiAcquisitionModeEdit),
                typeof(DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo),
                new ButtonEditPainter(),
                true,
                acquireListImage
            ));
        }

        /// <summary>
        /// Batched in BeginUpdate/EndUpdate, with EndUpdate guaranteed by finally. The accessor is
        /// copied through the setter before the menu fields are swapped, so the Checked and Enabled
        /// values SetData writes go to this item's own menu items, which are then replaced by the
        /// source's. Clicks on the shared items run the source's handlers, attached in its
        /// constructor. Those handlers read the shared menu's Tag, which this item sets before
        /// showing the menu.
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
                var source = item as RepositoryItemMultiAcquisitionModeEdit;
                if (source == null)
                {
                    return;
                }

                AcquisitionAccessor = source.AcquisitionAccessor;
                _acqContextMenu = source._acqContextMenu;
                _acqToolStripMenuItem = source._acqToolStripMenuItem;
                _overrideToolStripMenuItem = source._overrideToolStripMenuItem;
            }
            finally
            {
                EndUpdate();
            }
        }

        #region Event Handlers
        /// <summary>
        /// Only the glyph at index 0 opens the menu. The Tag carries the clicked editor because the
        /// menu item handlers receive only the menu item as sender.
        /// </summary>
        private void OnRepositoryItemAcquisitionEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Index == 0)
            {
                var buttonEdit = sender as MultiAcquisitionModeEdit;
                if (buttonEdit != null)
                {
                    var tagInfo = new TagInfo()
                    {
                        ButtonEdit = buttonEdit,
                        EditorButton = e.Button,
                    };
                    _acqContextMenu.Tag = tagInfo;
                    _acqContextMenu.Show(Cursor.Position);
                }
            }
        }

        /// <summary>
        /// Does nothing when the menu has no tag or the clicked editor has no accessor. Otherwise
        /// only the accessor's mode changes; the editor's icon, checks and text style are not
        /// touched here.
        /// </summary>
        private void OnOverrideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var tagInfo = _acqContextMenu.Tag as TagInfo;
            if (tagInfo != null &&
                tagInfo.ButtonEdit.Properties.AcquisitionAccessor != null)
            {
                tagInfo.ButtonEdit.Properties.AcquisitionAccessor.SetAcquisitionMode(AcquisitionMode.Override);
            }
        }

        /// <summary>
        /// Same guards as the override handler; only the accessor's mode is set to acquire.
        /// </summary>
        private void OnAcqToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var tagInfo = _acqContextMenu.Tag as TagInfo;
            if (tagInfo != null &&
                tagInfo.ButtonEdit.Properties.AcquisitionAccessor != null)
            {
                tagInfo.ButtonEdit.Properties.AcquisitionAccessor.SetAcquisitionMode(AcquisitionMode.Acquire);
            }
        }
        #endregion

        /// <summary>
        /// Links the context menu to the editor instance and button that opened it.
        /// </summary>
        private class TagInfo
        {
            public MultiAcquisitionModeEdit ButtonEdit { get; set; }

            public EditorButton EditorButton { get; set; }
        }
    }

    /// <summary>
    /// Edit control paired with RepositoryItemMultiAcquisitionModeEdit, whose static constructor
    /// also runs the registration. Properties returns null when the underlying repository item is
    /// of another type.
    /// </summary>
    [ToolboxItem(true)]
    public class MultiAcquisitionModeEdit : ButtonEdit
    {
        static MultiAcquisitionModeEdit()
        {
            RepositoryItemMultiAcquisitionModeEdit.RegisterMultiAcquisitionModeEdit();
        }

        public MultiAcquisitionModeEdit()
        {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemMultiAcquisitionModeEdit Properties
        {
            get { return base.Properties as RepositoryItemMultiAcquisitionModeEdit; }
        }

        public override string EditorTypeName => RepositoryItemMultiAcquisitionModeEdit.CustomEditName;
    }
}

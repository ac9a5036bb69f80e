/*
 * Defines a DevExpress combo box editor for choosing a tag or object id. It consists of a
 * repository item, an edit control, a view info, a painter and a popup form, all registered under
 * the name "TagListEdit". The list comes from an ITagOrIdListAccessor passed to SetData. It is
 * rebuilt from the accessor each time the popup opens, and the chosen ObjectIdValuePair is written
 * back through the same accessor. An extra glyph button opens an assign-tag dialog; on success the
 * shown value and background colour are refreshed from either a property descriptor or an
 * ITagEditInfo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;


using FenroNor.PlantToolResources.Resources;



namespace FenroNor.PluginUtils.PropertiesPalette.Editors
{
    /// <summary>
    /// Names the static method DevExpress calls to register this repository item.
    /// </summary>
    [UserRepositoryItem("RegisterTagListEdit")]
    public class RepositoryItemTagListEdit : RepositoryItemComboBox
    {
        public const string CustomEditName = "TagListEdit";

        /// <summary>
        /// Set only by SetData. The popup and selection handlers use it without a null check, so
        /// SetData must run before the popup opens or a value is chosen.
        /// </summary>
        private ITagOrIdListAccessor _tagOrIdListAccessor;
        private IOpenTag _openTag;
        private PropertiesPaletteObjectPropertyDescriptor _propertyDescriptor;

        /// <summary>
        /// Set only by the ITagEditInfo overload of SetData. It is used by the button handler when
        /// no single-id property descriptor applies.
        /// </summary>
        private ITagEditInfo _tagEditInfo;

        /// <summary>
        /// Registration runs when this type is first used. TagListEdit does the same, so whichever
        /// type loads first registers the editor.
        /// </summary>
        static RepositoryItemTagListEdit() => RegisterTagListEdit();

        public RepositoryItemTagListEdit()
        {
            // The text cannot be typed; a value is chosen from the list or set through the
            // assign-tag button.
            TextEditStyle = TextEditStyles.HideTextEditor;
            this.BeforePopup += RepositoryItemTagListEdit_BeforePopup;
            this.ButtonClick += RepositoryItemTagListEdit_ButtonClick;

            // Added after the built-in combo button, so it has index 1 in the ButtonClick handler.
            var alignButton = new EditorButton
            {
                Kind = ButtonPredefines.Glyph,
                Image = PlantToolResources.Resources.PlantToolsResources.OpenTagWindow_16x16,
                ToolTip = PlantToolsResources.PropertiesPalette_AssignTag,
            };

            Buttons.Add(alignButton);
            this.SelectedValueChanged += RepositoryItemTagListEdit_SelectedValueChanged;
        }

        public override string EditorTypeName => CustomEditName;

        public static void RegisterTagListEdit()
        {
            Image img = null;

            // Links the editor name to the edit control, the repository item, the view info and a
            // painter instance, so DevExpress can create the matching parts for this repository
            // item.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                CustomEditName,
                typeof(TagListEdit),
                typeof(RepositoryItemTagListEdit),
                typeof(TagListEditViewInfo),
                new TagListEditPainter(),
              true, img));
        }

        /// <summary>
        /// Wrapping the copy in BeginUpdate/EndUpdate treats it as one update. EndUpdate runs even
        /// if base.Assign throws.
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Items is not cleared first, so each call appends the accessor's current list to the
        /// existing items.
        /// </summary>
        public void SetData(
            ITagOrIdListAccessor tagOrIdListAccessor,
            IOpenTag openTag,
            PropertiesPaletteObjectPropertyDescriptor propertyDescriptor)
        {
            _tagOrIdListAccessor = tagOrIdListAccessor;
            _openTag = openTag;
            _propertyDescriptor = propertyDescriptor;

            if (tagOrIdListAccessor.RelatedTagOrIdSelectionList != null && tagOrIdListAccessor.RelatedTagOrIdSelectionList.Count > 0)
            {
                foreach (var item in tagOrIdListAccessor.RelatedTagOrIdSelectionList)
                {
                    this.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Stores the tag edit info instead of a property descriptor. The button handler still
        /// checks the descriptor first, so this overload's info is used when no descriptor with
        /// exactly one id is set.
        /// </summary>
        public void SetData(
            ITagOrIdListAccessor tagOrIdListAccessor,
            IOpenTag openTag,
            ITagEditInfo tagEditInfo)
        {
            _tagOrIdListAccessor = tagOrIdListAccessor;
            _openTag = openTag;
            _tagEditInfo = tagEditInfo;

            if (tagOrIdListAccessor.RelatedTagOrIdSelectionList != null && tagOrIdListAccessor.RelatedTagOrIdSelectionList.Count > 0)
            {
                foreach (var item in tagOrIdListAccessor.RelatedTagOrIdSelectionList)
                {
                    this.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Rebuilds the popup list each time it opens. The item whose Value equals the editor's
        /// current value, compared as strings, is selected. If several match, the last one wins; if
        /// none match, the selection is left unchanged.
        /// </summary>
        private void RepositoryItemTagListEdit_BeforePopup(object sender, EventArgs e)
        {
            TagListEdit tagListEdit = sender as TagListEdit;

            if (tagListEdit != null && tagListEdit.GetPopupEditForm() != null)
            {
                ComboBoxItemCollection items = tagListEdit.GetPopupEditForm().Properties.Items;
                // Clearing first keeps entries from the previous opening out of the refreshed
                // list.
                items.Clear();

                // Refreshes the accessor's list before it is read, so the popup shows the current
                // tags or ids.
                _tagOrIdListAccessor.UpdateTagOrIdList();
                int selectedIndex = -1;

                if (_tagOrIdListAccessor.RelatedTagOrIdSelectionList != null && _tagOrIdListAccessor.RelatedTagOrIdSelectionList.Count > 0)
                {
                    foreach (var item in _tagOrIdListAccessor.RelatedTagOrIdSelectionList)
                    {
                        var index = items.Add(item);
                        if (tagListEdit.EditValue != null && item.Value == tagListEdit.EditValue.ToString())
                        {
                            selectedIndex = index;
                        }
                    }
                }

                if (selectedIndex != -1)
                {
                    tagListEdit.SelectedIndex = selectedIndex;
                }
            }
        }

        private void RepositoryItemTagListEdit_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboBoxEdit tagListEdit = sender as ComboBoxEdit;
            if (tagListEdit != null)
            {
                // Only ObjectIdValuePair items are passed to the accessor; other selected items
                // are ignored.
                ObjectIdValuePair val = tagListEdit.SelectedItem as ObjectIdValuePair;

                if (val != null)
                {
                    _tagOrIdListAccessor.SetGroupSelectedObject(val);
                }
            }

        }

        private void RepositoryItemTagListEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Index 1 = Open Tag button. Index 0 is reserved for combo button.
            if (e.Button.Index == 1 && _openTag != null)
            {
                // The descriptor path applies only when exactly one id is selected. For zero or
                // several ids it falls to the tag edit info branch, and does nothing if that is
                // not set either.
                if (_propertyDescriptor != null
                    && _propertyDescriptor.Ids != null
                    && _propertyDescriptor.Ids.Count == 1)
                {
                    // The value and colour are refreshed only when the dialog reports that a tag
                    // was assigned.
                    if (_openTag.OpenAssignTagDialog(_propertyDescriptor.Ids[0]))
                    {
                        // Refresh comes before GetValue so that the newly assigned tag is read.
                        _propertyDescriptor.Refresh();
                        ButtonEdit be = sender as ButtonEdit;
                        if (be != null)
                        {
                            be.EditValue = _propertyDescriptor.GetValue(null);
                            // An empty colour means no highlight, so the editor goes back to its
                            // default background instead of keeping an old colour.
                            if (!_propertyDescriptor.BackColor.IsEmpty)
                            {
                                be.BackColor = _propertyDescriptor.BackColor;
                            }
                            else
                            {
                                be.ResetBackColor();
                            }
                        }
                    }
                }
                else if (_tagEditInfo != null)
                {
                    if (_openTag.OpenAssignTagDialog(_tagEditInfo.ObjectId))
                    {
                        ButtonEdit be = sender as ButtonEdit;
                        if (be != null)
                        {
                            be.EditValue = _tagEditInfo.GetValue();
                            var bc = _tagEditInfo.BackColor;
                            if (!bc.IsEmpty)
                            {
                                be.BackColor = bc;
                            }
                            else
                            {
                                be.ResetBackColor();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Edit control for the registered editor. Properties returns the typed repository item, and
    /// the control creates its own popup form.
    /// </summary>
    [ToolboxItem(true)]
    public class TagListEdit : ComboBoxEdit
    {
        static TagListEdit() => RepositoryItemTagListEdit.RegisterTagListEdit();
        public TagListEdit()
        {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemTagListEdit Properties
        {
            // The as cast yields null if the base properties are of another repository item type.
            get { return base.Properties as RepositoryItemTagListEdit; }
        }

        public override string EditorTypeName => RepositoryItemTagListEdit.CustomEditName;

        protected override PopupBaseForm CreatePopupForm()
        {
            // Supplies the popup form type whose Properties.Items the BeforePopup handler refills.
            return new TagListEditPopupForm(this);
        }
    }

    /// <summary>
    /// Adds nothing to the combo box view info; it exists so the registration has a type specific
    /// to this editor.
    /// </summary>
    public class TagListEditViewInfo : ComboBoxViewInfo
    {
        public TagListEditViewInfo(RepositoryItem item) : base(item)
        {
        }
    }

    /// <summary>
    /// A plain button-edit painter whose instance is passed to the editor registration.
    /// </summary>
    public class TagListEditPainter : ButtonEditPainter
    {
        public TagListEditPainter() : base()
        {
        }
    }

    /// <summary>
    /// A plain list popup form created by TagListEdit.CreatePopupForm.
    /// </summary>
    public class TagListEditPopupForm : ComboBoxPopupListBoxForm
    {
        public TagListEditPopupForm(TagListEdit ownerEdit) : base(ownerEdit)
        {
        }
    }
}

/*
 * Provides a drop-down editor for the properties palette whose entries are ObjectIdValuePair
 * objects supplied by an ITagOrIdListAccessor. SetData stores the accessor and fills the items.
 * Before every popup, the list is cleared, refreshed through UpdateTagOrIdList and refilled, with
 * the entry matching the current value preselected. Choosing an entry passes it back to the
 * accessor with SetGroupSelectedObject. Typing is disabled, so values come only from the list.
 */
using System;
using System.ComponentModel;
using FenroNor.ElriTor;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace FenroNor.PluginUtils.PropertiesPalette.Editors
{
    [UserRepositoryItem("RegisterPnPidListEdit")]
    public class RepositoryItemPnPidListEdit : RepositoryItemComboBox
    {
        public const string CustomEditName = "PnPidListEdit";

        /// <summary>
        /// Set by SetData and used by both event handlers. Assign does not copy it, so a copy has
        /// no accessor until SetData runs on it.
        /// </summary>
        private ITagOrIdListAccessor _pnpidListAccessor;

        static RepositoryItemPnPidListEdit()
        {
            RegisterPnPidListEdit();
        }

        public RepositoryItemPnPidListEdit()
        {
            TextEditStyle = TextEditStyles.DisableTextEditor;
            BeforePopup += RepositoryItemTagListEdit_BeforePopup;
            SelectedValueChanged += RepositoryItemPnPidListEdit_SelectedValueChanged;
        }

        public override string EditorTypeName => CustomEditName;

        /// <summary>
        /// Registers the editor under CustomEditName with its edit, view info and painter types and
        /// no image; both static constructors call it.
        /// </summary>
        public static void RegisterPnPidListEdit()
        {
            System.Drawing.Image image = null;
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                CustomEditName,
                typeof(PnPidListEdit),
                typeof(RepositoryItemPnPidListEdit),
                typeof(PnPidListEditViewInfo),
                new PnPidListEditPainter(),
                true,
                image
            ));
        }

        /// <summary>
        /// Copies only base settings inside BeginUpdate/EndUpdate; the accessor is not transferred.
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
        /// The accessor must not be null, because it is read immediately. Items are added in the
        /// accessor's order, and a null or empty list adds nothing.
        /// </summary>
        public void SetData(ITagOrIdListAccessor accessor)
        {
            _pnpidListAccessor = accessor;
            if (accessor.RelatedTagOrIdSelectionList != null && accessor.RelatedTagOrIdSelectionList.Count > 0)
            {
                foreach (ObjectIdValuePair objectIdValuePair in accessor.RelatedTagOrIdSelectionList)
                {
                    Items.Add(objectIdValuePair);
                }
            }
        }

        /// <summary>
        /// Forwards the chosen pair to the accessor; a null selection, or one that is not a pair,
        /// is ignored.
        /// </summary>
        private void RepositoryItemPnPidListEdit_SelectedValueChanged(object sender, EventArgs e)
        {
            var edit = sender as ComboBoxEdit;
            if (edit != null)
            {
                var pnpid = edit.SelectedItem as ObjectIdValuePair;
                if (pnpid != null)
                {
                    _pnpidListAccessor.SetGroupSelectedObject(pnpid);
                }
            }
        }

        #region Event Handlers
        /// <summary>
        /// Rebuilds the popup list from fresh data each time it opens. A pair is selected when its
        /// Value equals EditValue.ToString(). If several match, the last one wins, and if none
        /// match, the selection is left alone. Example: values A, B and C with EditValue B give
        /// selectedItemIndex 1.
        /// </summary>
        private void RepositoryItemTagListEdit_BeforePopup(object sender, EventArgs e)
        {
            var editor = sender as PnPidListEdit;
            if (editor != null && editor.GetPopupEditForm() != null)
            {
                var pnpidItems = editor.GetPopupEditForm().Properties.Items;
                pnpidItems.Clear();
                // The refresh comes after Clear and before the list is read, so the popup shows
                // the accessor's current data rather than what SetData loaded.
                _pnpidListAccessor.UpdateTagOrIdList();
                int selectedItemIndex = -1;
                if (_pnpidListAccessor.RelatedTagOrIdSelectionList != null && _pnpidListAccessor.RelatedTagOrIdSelectionList.Count > 0)
                {
                    foreach (ObjectIdValuePair objectIdValuePair in _pnpidListAccessor.RelatedTagOrIdSelectionList)
                    {
                        var currentIndex = pnpidItems.Add(objectIdValuePair);
                        if (editor.EditValue != null && objectIdValuePair.Value == editor.EditValue.ToString())
                        {
                            selectedItemIndex = currentIndex;
                        }
                    }
                }

                if (selectedItemIndex != -1)
                {
                    editor.SelectedIndex = selectedItemIndex;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Edit control paired with RepositoryItemPnPidListEdit. Its static constructor also runs the
    /// registration, and CreatePopupForm supplies PnPidListEditPopupForm.
    /// </summary>
    [ToolboxItem(true)]
    public class PnPidListEdit : ComboBoxEdit
    {
        static PnPidListEdit()
        {
            RepositoryItemPnPidListEdit.RegisterPnPidListEdit();
        }

        public PnPidListEdit()
        {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemPnPidListEdit Properties
        {
            get { return base.Properties as RepositoryItemPnPidListEdit; }
        }

        public override string EditorTypeName => RepositoryItemPnPidListEdit.CustomEditName;

        protected override PopupBaseForm CreatePopupForm()
        {
            return new PnPidListEditPopupForm(this);
        }
    }

    /// <summary>
    /// The view info, painter and popup form add nothing to their DevExpress bases.
    /// </summary>
    public class PnPidListEditViewInfo : ComboBoxViewInfo
    {
        public PnPidListEditViewInfo(RepositoryItem item) : base(item)
        {
        }
    }

    public class PnPidListEditPainter : ButtonEditPainter
    {
        public PnPidListEditPainter()
        {
        }
    }

    public class PnPidListEditPopupForm : ComboBoxPopupListBoxForm
    {
        public PnPidListEditPopupForm(PnPidListEdit ownerEdit) : base(ownerEdit)
        {
        }
    }
}

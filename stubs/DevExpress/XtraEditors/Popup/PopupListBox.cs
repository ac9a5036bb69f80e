// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using DevExpress.XtraEditors;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The list inside a combo box's drop-down. The combo box here drops down its WinForms list, so no drop-down holds one.</summary>
    public class PopupListBox : ListBoxControl
    {
        /// <summary>The editor whose drop-down shows the list.</summary>
        public BaseEdit OwnerEdit { get; set; }
    }
}

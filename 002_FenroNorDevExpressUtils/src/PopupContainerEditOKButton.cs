/*
 * A PopupContainerEdit variant whose popup form is a PopupContainerFormOkButton. Its static
 * constructor calls RegisterPopupContainerEditOKButton once, before the first instance of the type
 * is created.
 */
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;

namespace FenroNor.DevExpressUtils {
    class PopupContainerEditOKButton : PopupContainerEdit {
        static PopupContainerEditOKButton() {
            RepositoryItemPopupContainerEditOKButton.RegisterPopupContainerEditOKButton();
        }

        public PopupContainerEditOKButton() {
        }
        public override string EditorTypeName { get { return "PopupContainerEditOKButton"; } }

        /// <summary>
        /// Properties casts the base repository item with 'as', so it yields null for any other
        /// item type.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemPopupContainerEditOKButton Properties { get { return base.Properties as RepositoryItemPopupContainerEditOKButton; } }
        protected override PopupBaseForm CreatePopupForm() {
            return new PopupContainerFormOkButton(this);
        }

    }
}

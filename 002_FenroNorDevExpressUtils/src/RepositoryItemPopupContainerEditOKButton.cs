using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// Repository item of PopupContainerEditOKButton: a popup container edit whose popup closes
    /// with an OK button. It registers the editor under its name, so grid and tree columns that use
    /// it get a PopupContainerEditOKButton.
    /// </summary>
    [UserRepositoryItem(nameof(RegisterPopupContainerEditOKButton))]
    public class RepositoryItemPopupContainerEditOKButton : RepositoryItemPopupContainerEdit
    {
        public const string PopupContainerEditOKButtonName = "PopupContainerEditOKButton";

        static RepositoryItemPopupContainerEditOKButton()
        {
            RegisterPopupContainerEditOKButton();
        }

        public RepositoryItemPopupContainerEditOKButton()
        {
            ShowOkButton = true;
        }

        public override string EditorTypeName => PopupContainerEditOKButtonName;

        public static void RegisterPopupContainerEditOKButton()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(PopupContainerEditOKButtonName,
                typeof(PopupContainerEditOKButton), typeof(RepositoryItemPopupContainerEditOKButton),
                typeof(ButtonEditViewInfo), new ButtonEditPainter(), true));
        }

        public override BaseEdit CreateEditor()
        {
            var edit = new PopupContainerEditOKButton();
            edit.Properties.Assign(this);
            return edit;
        }
    }
}

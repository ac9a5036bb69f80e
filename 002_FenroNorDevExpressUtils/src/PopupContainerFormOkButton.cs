/*
 * Sets up the popup form of the OK-button popup container editor from its repository item. It
 * decides whether an OK button appears, which close-button style is used and whether the popup can
 * be resized. When none of these is shown, it also hides the size bar.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using System.Windows.Forms;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// Represents the form that relates to the <see cref="T:PopupContainerEditOKButton"/> editor.
    /// </summary>
    internal class PopupContainerFormOkButton : PopupContainerForm
    {
        public PopupContainerFormOkButton(PopupContainerEditOKButton ownerEdit) : base(ownerEdit) { }
        /// <summary>
        /// Setup the buttons.
        /// </summary>
        protected override void SetupButtons()
        {
            // The base button setup is replaced entirely, so the buttons follow only the owner's
            // repository item settings.
            UpdatePopupButtons();
        }
        /// <summary>
        /// This is null when the owner edit is not a PopupContainerEditOKButton, and
        /// UpdatePopupButtons then leaves the form unchanged.
        /// </summary>
        private RepositoryItemPopupContainerEditOKButton Properties { get { return (this.OwnerEdit as PopupContainerEditOKButton)?.Properties; } }
        /// <summary>
        /// Update the popup button from the repository item properties
        /// </summary>
        internal void UpdatePopupButtons()
        {
            if (Properties == null)
                return;

            this.fShowOkButton = Properties.ShowOkButton;

            // With an OK button the close button shows a caption, and without one only a glyph.
            // For example, ShowOkButton false with ShowPopupCloseButton true gives Glyph.
            if (Properties.ShowPopupCloseButton)
                this.fCloseButtonStyle = Properties.ShowOkButton ? BlobCloseButtonStyle.Caption : BlobCloseButtonStyle.Glyph;
            else
                this.fCloseButtonStyle = BlobCloseButtonStyle.None;

            AllowSizing = Properties.PopupSizeable;
            // The size bar is hidden only when it would hold nothing: no sizing, no OK button and
            // no close button. Otherwise it is left as it was.
            if (!AllowSizing && !fShowOkButton && fCloseButtonStyle == BlobCloseButtonStyle.None)
                this.ViewInfo.ShowSizeBar = false;
        }
    }
}

using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The answer of a <see cref="GenericDialog"/> that offers "do not show again": the button
    /// pressed and whether the user ticked the box.
    /// </summary>
    public class DoNotShowAgainFlagDialogResult
    {
        public DoNotShowAgainFlagDialogResult()
        {
        }

        public DoNotShowAgainFlagDialogResult(DialogResult dlgResult, bool doNotShowAgainFlag)
        {
            DlgResult = dlgResult;
            DoNotShowAgainFlag = doNotShowAgainFlag;
        }

        /// <summary>The button pressed (or the stored one when the dialog was not shown).</summary>
        public DialogResult DlgResult { get; set; }

        /// <summary>True when the dialog is not to be shown again.</summary>
        public bool DoNotShowAgainFlag { get; set; }
    }
}

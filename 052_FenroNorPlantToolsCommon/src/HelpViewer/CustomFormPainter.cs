using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins.XtraForm;

namespace FenroNor.PlantToolsCommon.HelpViewer
{
    /// <summary>
    /// The caption painter of skinned result windows that keeps the help button in their
    /// caption (the skin's painter would drop it): the form shows its help button, without
    /// minimize and maximize buttons, which hide it.
    /// </summary>
    public class CustomFormPainter : FormPainter
    {
        public CustomFormPainter(Control owner, UserLookAndFeel provider) : base(owner, provider)
        {
            if (owner is Form form)
            {
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.HelpButton = true;
            }
        }
    }
}

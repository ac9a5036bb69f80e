using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Skins.XtraForm;

namespace FenroNor.PlantToolsCommon.HelpViewer
{
    /// <summary>
    /// Border painter of the dialogs with a help button in their caption: the skinned caption
    /// keeps the form's own help button.
    /// </summary>
    public class CustomFormPainter : FormPainter
    {
        public CustomFormPainter(Control owner, ISkinProvider provider) : base(owner, provider)
        {
        }
    }
}

/*
 * Skins form title bars through the DevExpress form painter, showing the help button only when the
 * form's HelpButton property is set.
 */
using DevExpress.Skins;
using DevExpress.Skins.XtraForm;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public class HelpButtonPainter : FormPainter
    {
        public HelpButtonPainter(Control owner, ISkinProvider provider) : base(owner, provider)
        {
        }

        protected override bool ShouldAddHelpButton(Form form)
        {
            return form.HelpButton;
        }
    }
}

using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Skins.XtraForm;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    // Inheriting from the FormPainter class to customize form appearance.
    public class HelpButtonPainter : FormPainter
    {
        // Invoking the FormPainter constructor with the skin provider used during painting.
        public HelpButtonPainter(Control owner, ISkinProvider provider)
            : base(owner, provider) { }

     
        // Overriding the ShouldAddHelpButton method to enable/disable Help button.
        protected override bool ShouldAddHelpButton(Form form)
        {
            // The Help button is drawn in the skinned title bar only while the form's own
            // HelpButton property is true, so toggling that property is enough to show or hide it.
            return form.HelpButton;
        }
    }
}

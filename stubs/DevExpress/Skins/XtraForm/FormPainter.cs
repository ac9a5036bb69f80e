// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Windows.Forms;

namespace DevExpress.Skins.XtraForm
{
    /// <summary>Paints a skinned form's border and caption; the stand-in leaves both to WinForms and only holds the form and its skin.</summary>
    public class FormPainter
    {
        public FormPainter(Control owner, ISkinProvider provider)
        {
            Owner = owner;
            Provider = provider;
        }

        public Control Owner { get; }
        public ISkinProvider Provider { get; }

        /// <summary>Whether the caption gets a help button; a painter of a derived kind decides per form.</summary>
        protected virtual bool ShouldAddHelpButton(Form form) => form.HelpButton;
    }
}

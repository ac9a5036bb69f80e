/*
 * Subclasses the DevExpress filter editor so callers can trigger its base filter-text-changed
 * raising method.
 */
using DevExpress.DataAccess.UI;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.Controls
{
    public sealed class CustomFilterEditorControl : FilterEditorControl
    {
        public void RaiseFilterChanged()
        {
            base.RaiseFilterTextChanged();
        }
    }
}

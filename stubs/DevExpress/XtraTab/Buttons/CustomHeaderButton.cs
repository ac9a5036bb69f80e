// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.XtraTab.Buttons
{
    /// <summary>A button in the header of a tab control; its index is the position among the header buttons.</summary>
    public class CustomHeaderButton
    {
        public CustomHeaderButton(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}

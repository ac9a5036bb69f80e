// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.Utils.Serializing
{
    /// <summary>A control whose [XtraSerializableProperty] properties a WorkspaceManager saves and restores; told before and after each pass.</summary>
    public interface IXtraSerializable
    {
        void OnStartSerializing();
        void OnEndSerializing();
        void OnStartDeserializing(LayoutAllowEventArgs e);
        void OnEndDeserializing(string restoredVersion);
    }
}

// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;

namespace DevExpress.Utils
{
    /// <summary>Passed to IXtraSerializable.OnStartDeserializing before a saved layout is restored.</summary>
    public class LayoutAllowEventArgs : EventArgs
    {
    }
}

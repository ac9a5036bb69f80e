// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Mouse event data that a handler can mark as handled.</summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
        /// <summary>The event data itself when it is already a DXMouseEventArgs, else a copy of it.</summary>
        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e) => e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
    }
}

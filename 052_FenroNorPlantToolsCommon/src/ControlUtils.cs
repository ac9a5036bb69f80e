using System.Reflection;
using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Helpers for WinForms controls.
    /// </summary>
    public static class ControlUtils
    {
        /// <summary>
        /// Switches double buffering on for a control whose DoubleBuffered property is protected
        /// (panels, table layouts), so that it redraws without flicker.
        /// </summary>
        public static void SetControlDoubleBuffer(this Control control)
        {
            if (control == null)
            {
                return;
            }
            PropertyInfo property = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            property?.SetValue(control, true, null);
        }
    }
}

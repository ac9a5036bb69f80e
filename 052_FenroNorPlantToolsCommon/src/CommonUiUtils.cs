using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Window placement helpers shared by the dialogs.
    /// </summary>
    public static class CommonUiUtils
    {
        /// <summary>
        /// Places the form centered on the mouse cursor, kept inside the screen's working area.
        /// </summary>
        public static void CenterToCursor(Form form)
        {
            if (form == null)
            {
                return;
            }
            Point cursor = Cursor.Position;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = FitIntoScreen(new Point(cursor.X - form.Width / 2, cursor.Y - form.Height / 2), form.Size, Screen.FromPoint(cursor));
        }

        /// <summary>
        /// The center point of a dialog at <paramref name="location"/> with <paramref name="size"/>.
        /// </summary>
        public static Point GetDialogCenterPoint(Point location, Size size)
        {
            return new Point(location.X + size.Width / 2, location.Y + size.Height / 2);
        }

        /// <summary>
        /// Places the form of <paramref name="size"/> centered on <paramref name="centerPoint"/>
        /// (as stored from <see cref="GetDialogCenterPoint"/>), kept inside
        /// <paramref name="screen"/> (null: the screen of the point).
        /// </summary>
        public static void RestoreView(Form form, Point centerPoint, Size size, Screen screen)
        {
            if (form == null)
            {
                return;
            }
            Screen target = screen ?? Screen.FromPoint(centerPoint);
            form.StartPosition = FormStartPosition.Manual;
            form.Location = FitIntoScreen(new Point(centerPoint.X - size.Width / 2, centerPoint.Y - size.Height / 2), size, target);
        }

        /// <summary>
        /// Enables or disables the window with the given handle (e.g. the main window while a popup opens).
        /// </summary>
        public static void EnableWindow(IntPtr handle, bool enable)
        {
            Control control = Control.FromHandle(handle);
            if (control != null)
            {
                control.Enabled = enable;
            }
        }

        private static Point FitIntoScreen(Point location, Size size, Screen screen)
        {
            Rectangle area = screen.WorkingArea;
            int x = Math.Max(area.Left, Math.Min(location.X, area.Right - size.Width));
            int y = Math.Max(area.Top, Math.Min(location.Y, area.Bottom - size.Height));
            return new Point(x, y);
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;

namespace FenroNor.PlantToolsCommon.Extensions
{
    /// <summary>
    /// Places wait forms in the middle of the window they wait for: the given bounds, else the
    /// bounds a module set as default (its main window), else the screen.
    /// </summary>
    public static class SplashScreenManagerExtension
    {
        /// <summary>The bounds of the window that wait forms center on when none is given.</summary>
        public static Rectangle DefaultWaitFormLocationRectangle { get; set; } = Rectangle.Empty;

        /// <summary>Centers the wait form of <paramref name="manager"/> on <paramref name="owner"/>.</summary>
        public static void SetWaitFormLocation(this SplashScreenManager manager, Control owner)
        {
            SetWaitFormLocation(manager, owner == null ? (Rectangle?)null : owner.RectangleToScreen(owner.ClientRectangle));
        }

        /// <summary>
        /// Centers the wait form of <paramref name="manager"/> on <paramref name="bounds"/> (or
        /// on <see cref="DefaultWaitFormLocationRectangle"/>).
        /// </summary>
        public static void SetWaitFormLocation(this SplashScreenManager manager, Rectangle? bounds = null)
        {
            if (manager == null)
            {
                return;
            }
            Rectangle area = bounds ?? DefaultWaitFormLocationRectangle;
            if (area.IsEmpty)
            {
                area = Screen.PrimaryScreen.WorkingArea;
            }
            Size formSize = manager.SplashForm?.Size ?? new Size(250, 70);
            manager.SplashFormStartPosition = SplashFormStartPosition.Manual;
            manager.SplashFormLocation = new Point(area.Left + (area.Width - formSize.Width) / 2, area.Top + (area.Height - formSize.Height) / 2);
            if (manager.SplashForm != null && !manager.SplashForm.IsDisposed)
            {
                manager.SplashForm.Location = manager.SplashFormLocation;
            }
        }
    }
}

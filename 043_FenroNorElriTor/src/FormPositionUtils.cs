using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.ElriTor
{
    public static class FormPositionUtils
    {
        /// <summary>
        /// Checks if the given point is visible on any of the screens.
        /// </summary>
        public static bool IsOnScreen(Point location)
        {
            // Only the working area counts, so a point on a taskbar or beyond every monitor gives
            // false.
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.Contains(location)) return true;
            }

            return false;
        }
    }
}

using System;
using System.Windows.Forms;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Monitors global user input events (keyboard and mouse) to determine idle time.
    /// Implements IMessageFilter to tap into all messages in the application.
    /// </summary>
    public class UserActivityMonitor : IMessageFilter
    {
        // Constants from Windows API for standard messages
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_MBUTTONDOWN = 0x0207;
        private const int WM_MOUSEMOVE = 0x0200;

        /// <summary>
        /// Starts at creation time, so the app counts as active for the first 2 seconds after the
        /// monitor is created.
        /// </summary>
        public DateTime LastActivityTime { get; private set; } = DateTime.Now;

        /// <summary>
        /// Any key press or release, mouse button press or mouse movement in this application
        /// resets the idle clock; input to other applications never reaches this filter.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Filter for keyboard activity
            if (m.Msg == WM_KEYDOWN || m.Msg == WM_KEYUP)
            {
                LastActivityTime = DateTime.Now;
            }
            // Filter for mouse clicks (definitely user intent)
            else if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN || m.Msg == WM_MBUTTONDOWN)
            {
                LastActivityTime = DateTime.Now;
            }
            // Filter for mouse movement (optional, aggressive tracking)
            else if (m.Msg == WM_MOUSEMOVE)
            {
                // Mouse movement alone keeps the user counted as active, so a moving pointer
                // postpones autosave.
                LastActivityTime = DateTime.Now;
            }

            // Return false to allow the message to pass through to the form
            return false;
        }

        public TimeSpan GetIdleTime()
        {
            // Uses local time, so a clock or daylight-saving change can make the idle time jump or
            // go negative; negative counts as active.
            return DateTime.Now - LastActivityTime;
        }
    }
}

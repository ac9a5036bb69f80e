// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel
{
    public static class LookAndFeelHelper
    {
        public static void ForceDefaultLookAndFeelChanged() { }
        /// <summary>The system colour as the skin shows it: WinForms' own.</summary>
        public static Color GetSystemColor(UserLookAndFeel lookAndFeel, Color color) => color;
    }
}

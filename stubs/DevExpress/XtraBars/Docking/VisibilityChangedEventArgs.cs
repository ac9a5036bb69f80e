// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    public class VisibilityChangedEventArgs : DockPanelEventArgs
    {
        public VisibilityChangedEventArgs(DockPanel panel, DockVisibility visibility, DockVisibility oldVisibility) : base(panel) { Visibility = visibility; OldVisibility = oldVisibility; }
        public DockVisibility Visibility { get; }
        public DockVisibility OldVisibility { get; }
    }
}

// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Progress bar settings that run from 0 to 100 with a step of 10 by default; setting any of
    /// those three calls OnPropertiesChanged.
    /// </summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int _min, _max = 100, _step = 10;
        public int Minimum { get => _min; set { _min = value; OnPropertiesChanged(); } }
        public int Maximum { get => _max; set { _max = value; OnPropertiesChanged(); } }
        public int Step { get => _step; set { _step = value; OnPropertiesChanged(); } }
        public bool ShowTitle { get; set; }
        public bool PercentView { get; set; } = true;
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public DevExpress.XtraEditors.Controls.ProgressViewStyle ProgressViewStyle { get; set; }
        public ProgressKind ProgressKind { get; set; }
        public bool FlowAnimationEnabled { get; set; }
    }
}

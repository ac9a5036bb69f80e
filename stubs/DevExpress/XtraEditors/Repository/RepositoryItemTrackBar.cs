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
    /// With no Assign override, assigning one track bar item to another copies only what the base
    /// item copies, not the range, ticks, changes or orientation, which DevExpress copies too.
    /// </summary>
    public class RepositoryItemTrackBar : RepositoryItem
    {
        private int _min, _max = 10, _tick = 1, _small = 1, _large = 5;
        private TickStyle _tickStyle = TickStyle.BottomRight;
        private Orientation _orientation = Orientation.Horizontal;
        public int Minimum { get => _min; set { _min = value; OnPropertiesChanged(); } }
        public int Maximum { get => _max; set { _max = value; OnPropertiesChanged(); } }
        public int TickFrequency { get => _tick; set { _tick = value; OnPropertiesChanged(); } }
        public int SmallChange { get => _small; set { _small = value; OnPropertiesChanged(); } }
        public int LargeChange { get => _large; set { _large = value; OnPropertiesChanged(); } }
        public TickStyle TickStyle { get => _tickStyle; set { _tickStyle = value; OnPropertiesChanged(); } }
        public Orientation Orientation { get => _orientation; set { _orientation = value; OnPropertiesChanged(); } }
        public bool ShowValueToolTip { get; set; }
        public bool AutoSize { get; set; } = true;
        public TrackBarAutoSizeMode AutoSizeMode { get; set; }
        public DevExpress.Utils.AppearanceObject LabelAppearance { get; } = new DevExpress.Utils.AppearanceObject();
        public bool ShowLabels { get; set; }
        public bool HighlightSelectedRange { get; set; }
        public event EventHandler ValueChanged;
        internal void RaiseValueChanged(object sender) => ValueChanged?.Invoke(sender, EventArgs.Empty);
    }
}

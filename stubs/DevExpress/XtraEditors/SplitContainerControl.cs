// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    /// <summary>Two panels with a splitter between them, over a WinForms split container.</summary>
    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        private int _position = -1;
        private SplitFixedPanel _fixed = SplitFixedPanel.Panel1;
        private SplitPanelVisibility _visibility;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel { Name = "Panel1" };
            Panel2 = new SplitGroupPanel { Name = "Panel2" };
            base.Panel1.Controls.Add(Panel1);
            base.Panel2.Controls.Add(Panel2);
            Orientation = Orientation.Vertical;
            LookAndFeel = new UserLookAndFeel(this);
            Appearance = new AppearanceObject();
        }

        public new SplitGroupPanel Panel1 { get; }
        public new SplitGroupPanel Panel2 { get; }
        public UserLookAndFeel LookAndFeel { get; }
        public AppearanceObject Appearance { get; }
        /// <summary>
        /// ShowCaption, ShowSplitGlyph and AllowCollapse are only stored in this stub; DevExpress
        /// draws panel captions, the splitter glyph and a collapse button from them.
        /// </summary>
        public bool ShowCaption { get; set; }
        public event EventHandler SplitterPositionChanged;
        public bool ShowSplitGlyph { get; set; }
        public DefaultBoolean AllowCollapse { get; set; }
        public SplitGroupPanel CollapsePanel { get; set; }

        /// <summary>True: the panels stand side by side.</summary>
        public bool Horizontal { get => Orientation == Orientation.Vertical; set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; ApplyPosition(); } }

        public new SplitFixedPanel FixedPanel
        {
            get => _fixed;
            set { _fixed = value; base.FixedPanel = value == SplitFixedPanel.Panel1 ? System.Windows.Forms.FixedPanel.Panel1 : value == SplitFixedPanel.Panel2 ? System.Windows.Forms.FixedPanel.Panel2 : System.Windows.Forms.FixedPanel.None; }
        }

        /// <summary>Size of the fixed panel (Panel2 when it is the fixed one).</summary>
        public int SplitterPosition
        {
            get { if (_position >= 0 && !IsHandleCreated) return _position; return _fixed == SplitFixedPanel.Panel2 ? Length - SplitterDistance - SplitterWidth : SplitterDistance; }
            set { _position = value; ApplyPosition(); }
        }

        public int Length => Orientation == Orientation.Vertical ? Width : Height;

        public SplitPanelVisibility PanelVisibility
        {
            get => _visibility;
            set { _visibility = value; Panel1Collapsed = value == SplitPanelVisibility.Panel2; Panel2Collapsed = value == SplitPanelVisibility.Panel1; }
        }

        public bool Collapsed
        {
            get => Panel1Collapsed || Panel2Collapsed;
            set { if (CollapsePanel == Panel2) Panel2Collapsed = value; else Panel1Collapsed = value; }
        }

        private void ApplyPosition()
        {
            if (_position < 0) return;
            int d = _fixed == SplitFixedPanel.Panel2 ? Length - _position - SplitterWidth : _position;
            try { if (d > 0 && d < Length) SplitterDistance = d; } catch (InvalidOperationException) { } catch (ArgumentException) { }
        }

        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); if (!IsHandleCreated) ApplyPosition(); }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); ApplyPosition(); }
        /// <summary>
        /// Nothing in this stub attaches this handler to an event, so dragging the splitter neither
        /// updates the stored position nor raises SplitterPositionChanged, unlike DevExpress, which
        /// raises it whenever the position changes.
        /// </summary>
        private void OnMoved(object sender, SplitterEventArgs e) { if (IsHandleCreated) _position = _fixed == SplitFixedPanel.Panel2 ? Length - SplitterDistance - SplitterWidth : SplitterDistance; SplitterPositionChanged?.Invoke(this, EventArgs.Empty); }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

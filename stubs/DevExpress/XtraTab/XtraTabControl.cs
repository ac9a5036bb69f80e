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

namespace DevExpress.XtraTab
{
    /// <summary>A tab control over a WinForms tab control; its TabPages hold hidden pages too.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        /// <summary>The space around the tab pages.</summary>
        public new System.Windows.Forms.Padding Padding { get; set; }
        private XtraTabPage _lastSelected;
        private bool _updating;

        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); LookAndFeel = new UserLookAndFeel(this); }

        public new XtraTabPageCollection TabPages { get; }
        public UserLookAndFeel LookAndFeel { get; }
        public AppearanceObject AppearancePage { get; } = new AppearanceObject();
        /// <summary>
        /// Only stored in this stub, so the headers always show; in DevExpress a value of False
        /// hides the tab headers.
        /// </summary>
        public DefaultBoolean ShowTabHeader { get; set; }
        public DefaultBoolean ShowHeaderFocus { get; set; }
        public DefaultBoolean MultiLine { get => Multiline ? DefaultBoolean.True : DefaultBoolean.False; set => Multiline = value == DefaultBoolean.True; }
        public TabHeaderLocation HeaderLocation { get => (TabHeaderLocation)(int)Alignment; set => Alignment = value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        /// <summary>
        /// Only stored: this stub draws no close buttons, while DevExpress shows them in the
        /// headers this mode names.
        /// </summary>
        public DevExpress.XtraTab.ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }

        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;
        /// <summary>
        /// Declared but never raised in this stub, so no close button click reaches handlers;
        /// DevExpress raises it when the close button of a tab header is clicked.
        /// </summary>
        public event EventHandler CloseButtonClick;
        public event HeaderButtonCustomDrawEventHandler CustomDrawHeaderButton;
        /// <summary>Raised before another page is selected; cancelling keeps the current page.</summary>
        public new event TabPageCancelEventHandler Selecting;

        public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set { if (value != null && base.TabPages.Contains(value)) SelectedTab = value; } }
        public int SelectedTabPageIndex { get => SelectedTabPage == null ? -1 : TabPages.IndexOf(SelectedTabPage); set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value]; } }

        /// <summary>Shows the visible pages of TabPages in the WinForms tab control.</summary>
        internal void UpdateVisiblePages()
        {
            var selected = SelectedTabPage;
            _updating = true;
            try
            {
                var visible = TabPages.Where(p => p.PageVisible).ToList();
                var current = base.TabPages.Cast<TabPage>().ToList();
                if (!visible.SequenceEqual(current.OfType<XtraTabPage>()) || visible.Count != current.Count)
                {
                    base.TabPages.Clear();
                    foreach (var p in visible) base.TabPages.Add(p);
                }
            }
            finally { _updating = false; }
            if (selected != null && selected.PageVisible) SelectedTab = selected;
            if (SelectedTabPage != _lastSelected) RaiseChanged();
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (_updating || e.Cancel) return;
            var args = new TabPageChangingEventArgs(_lastSelected, e.TabPage as XtraTabPage);
            SelectedPageChanging?.Invoke(this, args);
            e.Cancel = args.Cancel;
            if (!e.Cancel && Selecting != null) { var c = new TabPageCancelEventArgs(e.TabPage as XtraTabPage, e.TabPageIndex); Selecting(this, c); e.Cancel = c.Cancel; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!_updating) RaiseChanged();
        }

        private void RaiseChanged()
        {
            var prev = _lastSelected;
            _lastSelected = SelectedTabPage;
            if (prev != _lastSelected) SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, _lastSelected));
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!_updating && e.Control is XtraTabPage p && !TabPages.Contains(p)) { _updating = true; try { TabPages.Add(p); } finally { _updating = false; } }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

/*
 * Shrinks a group control to a header strip of CollapsedHeight pixels and brings it back to
 * ExpandedSize. Either setting Expanded or clicking a tagged header button, which
 * OnCustomButtonClick turns into a toggle, drives the change. Collapsing stores the current height
 * in ExpandedSize, so a later expand returns to it. The Expanded setter fills ExpandedSize,
 * OldHeight and NewHeight, which GroupExpanded handlers also receive. UseExpandButton creates the
 * header button on first use, and the button is found again through its tag each time its image
 * and caption must follow the state.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonsPanelControl;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// A group control that collapses to its caption and expands back to ExpandedSize with a button
    /// in its header; GroupExpanded tells the old and the new height.
    /// </summary>
    public class ExpandGroupControl : GroupControl
    {
        /// <summary>
        /// Marks the header button so ExpandButton and OnCustomButtonClick can tell it apart from
        /// other custom header buttons.
        /// </summary>
        public const string ExpandButtonTag = "ExpandBtn";
        private const int CollapsedHeight = 22;

        private bool _expanded = true;
        private bool _useExpandButton;

        public delegate void GroupExpandedEventHandler(object sender, ExpandGroupControlEventArgs e);

        public event GroupExpandedEventHandler GroupExpanded;

        public ExpandGroupControl()
        {
            CustomButtonClick += OnCustomButtonClick;
        }

        /// <summary>Height of the group when it is expanded.</summary>
        [DefaultValue(0)]
        public int ExpandedSize { get; set; }

        public int OldHeight { get; private set; }

        public int NewHeight { get; private set; }

        /// <summary>Shows the expand/collapse button in the header.</summary>
        [DefaultValue(false)]
        public bool UseExpandButton
        {
            get => _useExpandButton;
            set
            {
                _useExpandButton = value;
                var button = ExpandButton;
                if (value && button == null)
                {
                    // Created only once; setting the property to false later hides this button
                    // instead of removing it.
                    button = new GroupBoxButton(string.Empty, false, new ButtonImageOptions()) { Tag = ExpandButtonTag };
                    CustomHeaderButtons.Add(button);
                }

                if (button != null)
                {
                    button.Visible = value;
                    UpdateExpandButtonImage();
                }
            }
        }

        [DefaultValue(true)]
        public bool Expanded
        {
            get => _expanded;
            set
            {
                if (_expanded == value)
                    return;

                _expanded = value;
                OldHeight = Height;
                // Example: collapsing a group 150 high stores 150 in ExpandedSize and sets
                // NewHeight to 22, and expanding then restores 150. Expanding with no stored size
                // keeps the current height. A group already at or below 22 when collapsed keeps
                // its earlier ExpandedSize.
                if (value && ExpandedSize <= 0)
                    ExpandedSize = OldHeight;
                if (!value && OldHeight > CollapsedHeight)
                    ExpandedSize = OldHeight;

                NewHeight = value ? ExpandedSize : CollapsedHeight;
                // Every child except a FlowLayoutPanel gets Visible set to the new state, so those
                // children are hidden while collapsed.
                foreach (System.Windows.Forms.Control child in Controls)
                {
                    if (!(child is System.Windows.Forms.FlowLayoutPanel))
                        child.Visible = value;
                }

                // While collapsed, the minimum height is pinned to the header strip; expanding
                // lowers it to 0.
                MinimumSize = new System.Drawing.Size(MinimumSize.Width, value ? 0 : CollapsedHeight);
                Height = NewHeight;
                UpdateExpandButtonImage();
                GroupExpanded?.Invoke(this, new ExpandGroupControlEventArgs { ExpandState = value, OldHeight = OldHeight, NewHeight = NewHeight });
            }
        }

        private GroupBoxButton ExpandButton => CustomHeaderButtons.OfType<GroupBoxButton>().FirstOrDefault(b => Equals(b.Tag, ExpandButtonTag));

        private void UpdateExpandButtonImage()
        {
            var button = ExpandButton;
            if (button == null)
                return;

            button.ImageOptions.Image = _expanded ? DevExpressUtils.ButtonCollapseEnabled : DevExpressUtils.ButtonExpandnabled;
            button.Caption = _expanded ? "▴" : "▾";
        }

        private void OnCustomButtonClick(object sender, BaseButtonEventArgs e)
        {
            if (Equals(e.Button?.Properties?.Tag, ExpandButtonTag))
                Expanded = !Expanded;
        }
    }
}

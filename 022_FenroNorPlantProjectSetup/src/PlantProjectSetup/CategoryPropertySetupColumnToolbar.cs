/*
 * Builds one non-wrapping row of eight 26×26 DevExpress buttons, in this order: add, delete,
 * restore, show-deleted, then top, up, down, bottom. Each Click forwards to a settable
 * EventHandler property with the toolbar, not the button, as sender. When that property is null
 * the click does nothing. The show-deleted button flips its checked state before forwarding and
 * shows that state through FlatStyle. The host page sets tooltips through string properties backed
 * by one shared ToolTip, hides the move buttons with ShowMoveButtons, sizes its column from
 * MinimumWidth and can call LockUI.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// The button row above the lists and trees of the setup pages: add, delete, restore, a
    /// show-deleted toggle and (optionally) the four move buttons. The page hands in what each
    /// button does (OnXxxBtnClick) and sets the buttons' state and tooltips.
    /// </summary>
    public class CategoryPropertySetupColumnToolbar : XtraUserControl
    {
        private readonly FlowLayoutPanel _panel;
        private readonly ToolTip _toolTip = new ToolTip();
        private bool _showDeletedChecked;
        private bool _showMoveButtons = true;

        public CategoryPropertySetupColumnToolbar()
        {
            // With GrowAndShrink and no wrapping, the panel stays a single row whose size follows
            // its buttons.
            _panel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                WrapContents = false,
                Margin = new Padding(0),
                Name = "_panel"
            };
            // The handler property is read at click time, so the page can assign it after
            // construction or replace it later.
            AddBtn = NewButton("AddBtn", "+", null, (s, e) => OnAddBtnClick?.Invoke(this, e));
            DeleteBtn = NewButton("DeleteBtn", "\u2212", null, (s, e) => OnDeleteBtnClick?.Invoke(this, e));
            RestoreBtn = NewButton("RestoreBtn", "\u21BA", null, (s, e) => OnRestoreBtnClick?.Invoke(this, e));
            // The state is flipped first, so the page's handler already sees the new value of
            // ShowDeletedBtn_Checked.
            ShowDeletedBtn = NewButton("ShowDeletedBtn", "\u2205", null, (s, e) =>
            {
                ShowDeletedBtn_Checked = !ShowDeletedBtn_Checked;
                OnShowDeletedBtnClick?.Invoke(this, e);
            });
            // The move buttons show only an image; their text is the empty string.
            MoveToTopBtn = NewButton("MoveToTopBtn", null, PlantToolsResources.Arrow2Top_16x16, (s, e) => OnMoveTopBtnClick?.Invoke(this, e));
            MoveUpBtn = NewButton("MoveUpBtn", null, PlantToolsResources.Arrow2Up_16x16, (s, e) => OnMoveUpBtnClick?.Invoke(this, e));
            MoveDownBtn = NewButton("MoveDownBtn", null, PlantToolsResources.Arrow2Down_16x16, (s, e) => OnMoveDownBtnClick?.Invoke(this, e));
            MoveToBottomBtn = NewButton("MoveToBottomBtn", null, PlantToolsResources.Arrow2Bottom_16x16, (s, e) => OnMoveToBottomBtnClick?.Invoke(this, e));
            Controls.Add(_panel);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>
        /// Adds the button to the panel in call order, so the order of the constructor calls sets
        /// the left-to-right order. Each button takes 26 px plus a 1 px margin on each side, 28 px
        /// in all.
        /// </summary>
        private SimpleButton NewButton(string name, string text, Image image, EventHandler click)
        {
            var button = new SimpleButton
            {
                Name = name,
                Text = text ?? string.Empty,
                Image = image,
                Size = new Size(26, 26),
                Margin = new Padding(1)
            };
            button.Click += click;
            _panel.Controls.Add(button);
            return button;
        }

        public SimpleButton AddBtn { get; }
        public SimpleButton DeleteBtn { get; }
        public SimpleButton RestoreBtn { get; }
        public SimpleButton ShowDeletedBtn { get; }
        public SimpleButton MoveUpBtn { get; }
        public SimpleButton MoveDownBtn { get; }
        public SimpleButton MoveToTopBtn { get; }
        public SimpleButton MoveToBottomBtn { get; }

        public EventHandler OnAddBtnClick { get; set; }
        public EventHandler OnDeleteBtnClick { get; set; }
        public EventHandler OnRestoreBtnClick { get; set; }
        public EventHandler OnShowDeletedBtnClick { get; set; }
        public EventHandler OnMoveUpBtnClick { get; set; }
        public EventHandler OnMoveDownBtnClick { get; set; }
        public EventHandler OnMoveTopBtnClick { get; set; }
        public EventHandler OnMoveToBottomBtnClick { get; set; }

        /// <summary>The show-deleted toggle; a pressed toggle is drawn flat.</summary>
        public bool ShowDeletedBtn_Checked
        {
            get { return _showDeletedChecked; }
            set
            {
                _showDeletedChecked = value;
                // Pressed is shown as Flat and released as Standard.
                ShowDeletedBtn.FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard;
            }
        }

        public bool ShowMoveButtons
        {
            get { return _showMoveButtons; }
            set
            {
                _showMoveButtons = value;
                // Changes visibility only; the Enabled state of the move buttons stays as it was.
                MoveToTopBtn.Visible = MoveUpBtn.Visible = MoveDownBtn.Visible = MoveToBottomBtn.Visible = value;
            }
        }

        /// <summary>The width the visible buttons need.</summary>
        public int MinimumWidth
        {
            get
            {
                // Example: with zero padding and all eight buttons counted, the width is 8 × 28 =
                // 224; with the move buttons hidden it is 4 × 28 = 112.
                int width = Padding.Horizontal;
                foreach (Control c in _panel.Controls)
                {
                    // Before the handle exists, Visible can read false even for buttons that will
                    // show, so every button is counted then. The check below still leaves out the
                    // move buttons when they are hidden.
                    if (c.Visible || !IsHandleCreated)
                    {
                        if (!_showMoveButtons && (c == MoveToTopBtn || c == MoveUpBtn || c == MoveDownBtn || c == MoveToBottomBtn))
                        {
                            continue;
                        }
                        width += c.Width + c.Margin.Horizontal;
                    }
                }
                return width;
            }
        }

        /// <summary>
        /// GetToolTip gives an empty string for a button whose tooltip was never set.
        /// </summary>
        public string AddBtn_ToolTip { get { return _toolTip.GetToolTip(AddBtn); } set { _toolTip.SetToolTip(AddBtn, value); } }
        public string DeleteBtn_ToolTip { get { return _toolTip.GetToolTip(DeleteBtn); } set { _toolTip.SetToolTip(DeleteBtn, value); } }
        public string RestoreBtn_ToolTip { get { return _toolTip.GetToolTip(RestoreBtn); } set { _toolTip.SetToolTip(RestoreBtn, value); } }
        public string ShowDeletedBtn_ToolTip { get { return _toolTip.GetToolTip(ShowDeletedBtn); } set { _toolTip.SetToolTip(ShowDeletedBtn, value); } }
        public string MoveUpBtn_ToolTip { get { return _toolTip.GetToolTip(MoveUpBtn); } set { _toolTip.SetToolTip(MoveUpBtn, value); } }
        public string MoveDownBtn_ToolTip { get { return _toolTip.GetToolTip(MoveDownBtn); } set { _toolTip.SetToolTip(MoveDownBtn, value); } }
        public string MoveToTopBtn_ToolTip { get { return _toolTip.GetToolTip(MoveToTopBtn); } set { _toolTip.SetToolTip(MoveToTopBtn, value); } }
        public string MoveToBottomBtn_ToolTip { get { return _toolTip.GetToolTip(MoveToBottomBtn); } set { _toolTip.SetToolTip(MoveToBottomBtn, value); } }

        /// <summary>Locked mode: nothing can be added, deleted, restored or moved.</summary>
        public void LockUI()
        {
            // ShowDeletedBtn is left enabled, so deleted items can still be shown and hidden while
            // the page is locked.
            AddBtn.Enabled = DeleteBtn.Enabled = RestoreBtn.Enabled = false;
            MoveUpBtn.Enabled = MoveDownBtn.Enabled = MoveToTopBtn.Enabled = MoveToBottomBtn.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The ToolTip is not in Controls, so the base disposal won't reach it; it is
                // disposed here.
                _toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

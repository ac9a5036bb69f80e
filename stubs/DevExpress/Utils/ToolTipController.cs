// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Shows tooltips through a WinForms ToolTip; raises GetActiveObjectInfo while the mouse moves over its client controls.</summary>
    public class ToolTipController : Component
    {
        private static ToolTipController _default;
        private readonly ToolTip _tip = new ToolTip { ShowAlways = true };
        private readonly HashSet<Control> _clients = new HashSet<Control>();
        private readonly Dictionary<Control, SuperToolTip> _superTips = new Dictionary<Control, SuperToolTip>();
        private readonly Dictionary<Control, string> _texts = new Dictionary<Control, string>();
        private object _activeObject;

        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }

        public static ToolTipController DefaultController => _default ?? (_default = new ToolTipController());

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
        public event ToolTipControllerBeforeShowEventHandler BeforeShow;
        /// <summary>
        /// CalcSize and HyperlinkClick are never raised in this stub, whereas DevExpress raises
        /// them while sizing a tip and when a link in one is clicked.
        /// </summary>
        public event ToolTipControllerCalcSizeEventHandler CalcSize;
        public event HyperlinkClickEventHandler HyperlinkClick;

        public bool Active { get => _tip.Active; set => _tip.Active = value; }
        public bool AllowHtmlText { get; set; }
        public bool AutoPopDelayDefault { get; set; }
        public int AutoPopDelay { get => _tip.AutoPopDelay; set => _tip.AutoPopDelay = value; }
        public int InitialDelay { get => _tip.InitialDelay; set => _tip.InitialDelay = value; }
        public int ReshowDelay { get => _tip.ReshowDelay; set => _tip.ReshowDelay = value; }
        public bool KeepWhileHovered { get; set; }
        public bool CloseOnClick { get; set; }
        public bool Rounded { get; set; }
        public bool ShowBeak { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public ToolTipIconType IconType { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceTitle { get; } = new AppearanceObject();

        public void SetToolTip(Control control, string text) { if (control == null) return; _texts[control] = text; _tip.SetToolTip(control, text); }
        public string GetToolTip(Control control) => control != null && _texts.TryGetValue(control, out var t) ? t : null;
        /// <summary>
        /// The control is ignored and the title goes on the one WinForms tip shared by all
        /// controls, whereas DevExpress keeps a title per control.
        /// </summary>
        public void SetTitle(Control control, string title) { if (control != null) _tip.ToolTipTitle = title ?? ""; }
        /// <summary>
        /// The body is empty, so the icon type is dropped; DevExpress stores it per control and
        /// draws the icon.
        /// </summary>
        public void SetToolTipIconType(Control control, ToolTipIconType type) { }
        /// <summary>
        /// The body is empty, so tags always show as written; DevExpress can render HTML formatting
        /// per control.
        /// </summary>
        public void SetAllowHtmlText(Control control, DefaultBoolean value) { }
        public void SetSuperTip(Control control, SuperToolTip superTip)
        {
            if (control == null) return;
            _superTips[control] = superTip;
            _tip.SetToolTip(control, superTip?.ToString());
        }
        public SuperToolTip GetSuperTip(Control control) => control != null && _superTips.TryGetValue(control, out var s) ? s : null;

        /// <summary>Raises GetActiveObjectInfo for this control while the mouse moves over it.</summary>
        public void AddClientControl(Control control)
        {
            if (control == null || !_clients.Add(control)) return;
            control.MouseMove += OnClientMouseMove;
            control.MouseLeave += OnClientMouseLeave;
        }
        public void RemoveClientControl(Control control)
        {
            if (control == null || !_clients.Remove(control)) return;
            control.MouseMove -= OnClientMouseMove;
            control.MouseLeave -= OnClientMouseLeave;
        }

        private void OnClientMouseMove(object sender, MouseEventArgs e)
        {
            var control = (Control)sender;
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, null, null, e.Location);
            GetActiveObjectInfo?.Invoke(this, args);
            var info = args.Info;
            if (info == null) { if (_activeObject != null) { _activeObject = null; _tip.Hide(control); } return; }
            if (Equals(info.Object, _activeObject)) return;
            _activeObject = info.Object;
            var show = CreateShowArgs();
            show.SelectedControl = control; show.SelectedObject = info.Object; show.ToolTip = info.Text; show.Title = info.Title; show.SuperTip = info.SuperTip;
            ShowHint(show, control.PointToScreen(new Point(e.X + 12, e.Y + 18)));
        }

        private void OnClientMouseLeave(object sender, EventArgs e) { _activeObject = null; _tip.Hide((Control)sender); }

        public ToolTipControllerShowEventArgs CreateShowArgs() => new ToolTipControllerShowEventArgs { ToolTipType = ToolTipType, AllowHtmlText = AllowHtmlText };

        public void ShowHint(string text) => ShowHint(text, Cursor.Position);
        public void ShowHint(string text, Point screenPoint) => ShowHint(new ToolTipControllerShowEventArgs { ToolTip = text }, screenPoint);
        public void ShowHint(string text, string title) => ShowHint(new ToolTipControllerShowEventArgs { ToolTip = text, Title = title }, Cursor.Position);
        public void ShowHint(string text, string title, Point screenPoint) => ShowHint(new ToolTipControllerShowEventArgs { ToolTip = text, Title = title }, screenPoint);
        /// <summary>
        /// The location is ignored and the tip opens at the cursor, whereas DevExpress places it by
        /// the ToolTipLocation.
        /// </summary>
        public void ShowHint(string text, ToolTipLocation location) => ShowHint(text, Cursor.Position);
        public void ShowHint(string text, Control control, ToolTipLocation location) => ShowHint(new ToolTipControllerShowEventArgs { ToolTip = text, SelectedControl = control }, Cursor.Position);
        public void ShowHint(ToolTipControllerShowEventArgs args) => ShowHint(args, args.ToolTipPosition.IsEmpty ? Cursor.Position : args.ToolTipPosition);
        public void ShowHint(ToolTipControllerShowEventArgs args, Point screenPoint)
        {
            if (args == null) return;
            BeforeShow?.Invoke(this, args);
            if (!args.Show) return;
            string text = args.GetText();
            LastShownText = text;
            var owner = args.SelectedControl ?? Form.ActiveForm;
            if (owner == null || string.IsNullOrEmpty(text)) return;
            _tip.ToolTipTitle = args.Title ?? "";
            var p = owner.PointToClient(screenPoint);
            _tip.Show(text, owner, p, args.ShowTime > 0 ? args.ShowTime : 5000);
            _lastOwner = owner;
        }
        private Control _lastOwner;
        /// <summary>The text of the last tooltip shown.</summary>
        public string LastShownText { get; private set; }

        public void HideHint() { if (_lastOwner != null && !_lastOwner.IsDisposed) _tip.Hide(_lastOwner); _activeObject = null; }

        protected override void Dispose(bool disposing) { if (disposing) { foreach (var c in _clients.ToList()) RemoveClientControl(c); _tip.Dispose(); } base.Dispose(disposing); }
    }
}

// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>A button on the right of a button edit.</summary>
    public class EditorButton
    {
        private bool _visible = true, _enabled = true;
        private string _caption;

        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; ImageOptions = new EditorButtonImageOptions(); Appearance = new SerializableAppearanceObject(); }
        /// <summary>
        /// Unlike DevExpress, which keeps these arguments on the button, this stub drops the
        /// shortcut, appearance, image location and image transparency arguments, so Shortcut stays
        /// null and Appearance stays the object made by the kind-only constructor.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
            : this(kind) { _caption = caption; Width = width; _enabled = enabled; _visible = visible; IsLeft = isLeft; ImageOptions.Image = image; ToolTip = toolTip; Tag = tag; SuperTip = superTip; }
        /// <summary>
        /// As in the overload above, the stub drops the shortcut, all four appearance arguments and
        /// the tooltip anchor, which DevExpress applies to the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions, KeyShortcut shortcut, SerializableAppearanceObject appearance, SerializableAppearanceObject appearanceHovered, SerializableAppearanceObject appearancePressed, SerializableAppearanceObject appearanceDisabled, string toolTip, object tag, SuperToolTip superTip, ToolTipAnchor toolTipAnchor)
            : this(kind) { _caption = caption; Width = width; _enabled = enabled; _visible = visible; IsLeft = isLeft; if (imageOptions != null) ImageOptions = imageOptions; ToolTip = toolTip; Tag = tag; SuperTip = superTip; }
        /// <summary>
        /// This overload also drops the image location, shortcut, all four appearances and the
        /// tooltip anchor, unlike DevExpress, which stores them.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance, SerializableAppearanceObject appearanceHovered, SerializableAppearanceObject appearancePressed, SerializableAppearanceObject appearanceDisabled, string toolTip, object tag, SuperToolTip superTip, ToolTipAnchor toolTipAnchor)
            : this(kind) { _caption = caption; Width = width; _enabled = enabled; _visible = visible; IsLeft = isLeft; ImageOptions.Image = image; ToolTip = toolTip; Tag = tag; SuperTip = superTip; }
        public EditorButton(object tag, ButtonPredefines kind) : this(kind) { Tag = tag; }

        internal event EventHandler Changed;
        /// <summary>Raised when this button is clicked.</summary>
        public event EventHandler Click;
        internal void RaiseClick(object sender) => Click?.Invoke(sender, EventArgs.Empty);
        public ButtonPredefines Kind { get; set; }
        public string Caption { get => _caption; set { _caption = value; OnChanged(); } }
        public bool Visible { get => _visible; set { _visible = value; OnChanged(); } }
        public bool Enabled { get => _enabled; set { _enabled = value; OnChanged(); } }
        public int Width { get; set; } = -1;
        public bool IsLeft { get; set; }
        public bool IsDefaultButton { get; set; }
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public KeyShortcut Shortcut { get; set; }
        public EditorButtonImageOptions ImageOptions { get; private set; }
        public Image Image { get => ImageOptions.Image; set { ImageOptions.Image = value; OnChanged(); } }
        public ImageLocation ImageLocation { get; set; }
        public SerializableAppearanceObject Appearance { get; }
        public int Index => Collection?.IndexOf(this) ?? -1;
        internal EditorButtonCollection Collection { get; set; }

        /// <summary>The text a WinForms button shows for this button.</summary>
        internal string DisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(_caption)) return _caption;
                switch (Kind)
                {
                    case ButtonPredefines.Ellipsis: return "...";
                    case ButtonPredefines.Combo: case ButtonPredefines.Down: case ButtonPredefines.DropDown: return "v";
                    case ButtonPredefines.Up: return "^";
                    case ButtonPredefines.Close: case ButtonPredefines.Delete: case ButtonPredefines.Clear: return "x";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.Search: return "?";
                    case ButtonPredefines.Left: return "<";
                    case ButtonPredefines.Right: return ">";
                    case ButtonPredefines.Undo: return "<-";
                    case ButtonPredefines.Redo: return "->";
                    default: return "";
                }
            }
        }
        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }
}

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
    /// <summary>Skin choice of a control or of the whole application (Default); drawing stays WinForms' own.</summary>
    public class UserLookAndFeel : DevExpress.Skins.ISkinProvider
    {
        private static readonly UserLookAndFeel _default = new UserLookAndFeel(null) { UseDefaultLookAndFeel = false, SkinName = SkinStyle.DevExpress.Name, Style = LookAndFeelStyle.Skin };
        private string _skinName;
        private LookAndFeelStyle _style = LookAndFeelStyle.Skin;

        public UserLookAndFeel(object owner) { Owner = owner; UseDefaultLookAndFeel = true; }

        public static UserLookAndFeel Default => _default;
        public object Owner { get; }
        public bool UseDefaultLookAndFeel { get; set; }
        public bool UseWindowsXPTheme { get; set; }
        public UserLookAndFeel ParentLookAndFeel { get; set; }
        public string SkinName { get => _skinName ?? (UseDefaultLookAndFeel && this != _default ? ActiveLookAndFeel.SkinName : null); set { if (_skinName == value) return; _skinName = value; OnStyleChanged(); } }
        public LookAndFeelStyle Style { get => _style; set { _style = value; OnStyleChanged(); } }
        public string ActiveSkinName => ActiveLookAndFeel._skinName ?? _default._skinName;
        public ActiveLookAndFeelStyle ActiveStyle => (ActiveLookAndFeelStyle)Enum.Parse(typeof(ActiveLookAndFeelStyle), ActiveLookAndFeel._style.ToString());
        public UserLookAndFeel ActiveLookAndFeel => UseDefaultLookAndFeel && this != _default ? (ParentLookAndFeel ?? _default).ActiveLookAndFeel : this;

        public event EventHandler StyleChanged;

        public void SetSkinStyle(string skinName) { UseDefaultLookAndFeel = false; _style = LookAndFeelStyle.Skin; SkinName = skinName; }
        public void SetSkinStyle(SkinStyle skin) => SetSkinStyle(skin?.Name);
        /// <summary>
        /// The palette name is ignored here and in the overload below, unlike DevExpress, which
        /// applies that named palette to the chosen skin.
        /// </summary>
        public void SetSkinStyle(string skinName, string paletteName) => SetSkinStyle(skinName);
        public void SetSkinStyle(SkinStyle skin, string paletteName) => SetSkinStyle(skin?.Name);
        public void SetDefaultStyle() { UseDefaultLookAndFeel = true; _skinName = null; OnStyleChanged(); }
        public void SetFlatStyle() { UseDefaultLookAndFeel = false; Style = LookAndFeelStyle.Flat; }
        public void SetUltraFlatStyle() { UseDefaultLookAndFeel = false; Style = LookAndFeelStyle.UltraFlat; }
        public void Assign(UserLookAndFeel other) { if (other == null) return; _skinName = other._skinName; _style = other._style; UseDefaultLookAndFeel = other.UseDefaultLookAndFeel; OnStyleChanged(); }

        protected virtual void OnStyleChanged() => StyleChanged?.Invoke(this, EventArgs.Empty);
    }
}

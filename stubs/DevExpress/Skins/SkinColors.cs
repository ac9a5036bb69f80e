// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Skins
{
    /// <summary>Named colours of a skin; an unknown name answers the WinForms system colour that fits it.</summary>
    public class SkinColors
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        public Color this[string name] { get => GetColor(name); set => _colors[name] = value; }
        public Color GetColor(string name) => _colors.TryGetValue(name, out var c) ? c : name != null && name.IndexOf("Text", StringComparison.OrdinalIgnoreCase) >= 0 ? SystemColors.ControlText : SystemColors.Control;
        public Color GetColor(string name, Color defaultColor) => _colors.TryGetValue(name, out var c) ? c : defaultColor;
    }
}

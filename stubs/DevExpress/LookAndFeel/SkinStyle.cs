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
    /// <summary>A named skin.</summary>
    public class SkinStyle
    {
        public SkinStyle(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
        public static readonly SkinStyle DevExpress = new SkinStyle("DevExpress Style");
        public static readonly SkinStyle Office2019Colorful = new SkinStyle("Office 2019 Colorful");
        public static readonly SkinStyle Bezier = new SkinStyle("The Bezier");
        public static readonly SkinStyle Basic = new SkinStyle("Basic");
        public static readonly SkinStyle WXI = new SkinStyle("WXI");

        public static implicit operator string(SkinStyle skin) => skin?.Name;
}
}

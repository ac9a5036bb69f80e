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
    public class OptionsLayoutBase
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreDataSettings { get; set; } = true;
        public bool StoreVisualOptions { get; set; } = true;
        public OptionsColumnLayout Columns { get; } = new OptionsColumnLayout();
        public static OptionsLayoutBase FullLayout => new OptionsLayoutBase { StoreAllOptions = true };
    }
}

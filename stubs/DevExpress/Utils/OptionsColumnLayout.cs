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
    public class OptionsColumnLayout
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreLayout { get; set; } = true;
        public bool AddNewColumns { get; set; } = true;
        public bool RemoveOldColumns { get; set; } = true;
    }
}

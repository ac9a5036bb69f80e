// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Drawing
{
    public class EditorButtonObjectInfoArgs : ObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(EditorButton button, AppearanceObject appearance) { Button = button; Appearance = appearance; }
        public EditorButton Button { get; }
        public AppearanceObject Appearance { get; }
    }
}

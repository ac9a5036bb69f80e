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
    public enum CheckBoxStyle { Default, Radio, RadioButton, Custom, SvgCheckBox1, SvgRadio, SvgRadio1, SvgRadio2, SvgToggle1, SvgToggle3, SvgStar1, SvgHeart1, SvgThumb1, SvgLock1, SvgFlag1, SvgFlag2, SvgRadioButton2 }
}

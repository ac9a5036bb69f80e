// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>A ribbon: stands as a plain control; the project only hands it to menus.</summary>
    public class RibbonControl : Control
    {
    }
}

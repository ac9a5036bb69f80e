// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils.Behaviors
{
    /// <summary>A behaviour that a behaviour manager attaches to a control.</summary>
    public abstract class Behavior
    {
        protected internal abstract void Attach(Control control);
        protected internal virtual void Detach(Control control) { }
    }
}

// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils.Behaviors.Common
{
    /// <summary>The file's icon beside the path in a text edit: the edit keeps working as a plain text box.</summary>
    public class FileIconBehavior : Behavior
    {
        public static Behavior Create(Type sourceType, FileIconSize iconSize, Image defaultImage, Image invalidPathImage) => new FileIconBehavior();
        protected internal override void Attach(Control control) { }
    }
}

// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraReports.Security
{
    /// <summary>Whether report scripts may run: the global instance decides.</summary>
    public class ScriptPermissionManager
    {
        private static ScriptPermissionManager globalInstance = new ScriptPermissionManager(ExecutionMode.Deny);
        public ScriptPermissionManager(ExecutionMode mode) { Mode = mode; }
        public ExecutionMode Mode { get; }
        public static ScriptPermissionManager GlobalInstance { get => globalInstance; set => globalInstance = value; }
        public bool ScriptsAllowed => Mode == ExecutionMode.Unrestricted;
    }
}

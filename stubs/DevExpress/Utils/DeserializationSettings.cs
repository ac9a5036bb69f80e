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
    /// <summary>The assemblies whose types a report layout may name.</summary>
    public static class DeserializationSettings
    {
        private static readonly HashSet<string> _trusted = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public static void RegisterTrustedAssembly(string assemblyName) { if (!string.IsNullOrEmpty(assemblyName)) lock (_trusted) _trusted.Add(new System.Reflection.AssemblyName(assemblyName).Name); }
        public static void RegisterTrustedAssembly(System.Reflection.Assembly assembly) { if (assembly != null) lock (_trusted) _trusted.Add(assembly.GetName().Name); }
        public static bool IsTrusted(System.Reflection.Assembly assembly) { lock (_trusted) return assembly.GetName().Name.StartsWith("DevExpress") || _trusted.Contains(assembly.GetName().Name); }
    }
}

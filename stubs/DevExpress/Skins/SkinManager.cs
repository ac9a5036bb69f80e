// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Skins
{
    /// <summary>Registry of the skins the application may use.</summary>
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();
        private readonly List<SkinContainer> _skins = new List<SkinContainer>();
        public List<SkinContainer> Skins => _skins;
        public static void EnableFormSkins() { AllowFormSkins = true; }
        public static void EnableFormSkinsIfNotVista() { AllowFormSkins = true; }
        public static void EnableMdiFormSkins() { }
        public static void DisableFormSkins() { AllowFormSkins = false; }
        public static bool AllowFormSkins { get; private set; }
        /// <summary>Registers the skins of an assembly; true when there is an assembly to take them from.</summary>
        public bool RegisterAssembly(System.Reflection.Assembly assembly) => assembly != null;
        public SkinContainer GetSkin(string name) => _skins.FirstOrDefault(s => s.SkinName == name);
    }
}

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
    public class SkinElement
    {
        public SkinElement(Skin owner, string name) { Owner = owner; ElementName = name; Color = new SkinColor(); Properties = new Hashtable(); Image = new SkinImage(); Border = new SkinBorder(); }
        public Skin Owner { get; }
        public string ElementName { get; }
        public SkinColor Color { get; }
        public SkinImage Image { get; }
        public SkinBorder Border { get; }
        public Hashtable Properties { get; }
        public SkinSize Size { get; } = new SkinSize();
    }
}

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
    /// <summary>A set of named skin elements and colours.</summary>
    public class Skin
    {
        private readonly Dictionary<string, SkinElement> _elements = new Dictionary<string, SkinElement>();
        public Skin(string name) { Name = name; Colors = new SkinColors(); Properties = new Hashtable(); }
        public string Name { get; }
        public SkinColors Colors { get; }
        public Hashtable Properties { get; }
        public SkinElement this[string name] { get { if (!_elements.TryGetValue(name, out var e)) _elements[name] = e = new SkinElement(this, name); return e; } }
        public Color GetSystemColor(Color color) => color;
        /// <summary>The colour the skin shows for a system colour: WinForms' own.</summary>
        public Color TranslateColor(Color color) => color;
    }
}

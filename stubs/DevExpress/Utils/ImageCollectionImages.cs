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
    public class ImageCollectionImages : System.Collections.ObjectModel.Collection<Image>
    {
        private readonly List<string> _keys = new List<string>();
        private readonly ImageCollection _owner;
        internal ImageCollectionImages(ImageCollection owner) { _owner = owner; }
        public void Add(Image image, string key) { Add(image); _keys[Count - 1] = key; }
        public void AddRange(Image[] images) { foreach (var i in images) Add(i); }
        public Image this[string key] { get { int i = _keys.IndexOf(key); return i >= 0 ? this[i] : null; } }
        public int IndexOf(string key) => _keys.IndexOf(key);
        public List<string> Keys => _keys.ToList();
        public void SetKeyName(int index, string key) => _keys[index] = key;
        protected override void InsertItem(int index, Image item) { base.InsertItem(index, item); _keys.Insert(index, null); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _keys.RemoveAt(index); }
        protected override void ClearItems() { base.ClearItems(); _keys.Clear(); }
    }
}

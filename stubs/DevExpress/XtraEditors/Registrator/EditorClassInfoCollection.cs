// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Registrator
{
    public class EditorClassInfoCollection : System.Collections.ObjectModel.Collection<EditorClassInfo>
    {
        public EditorClassInfo this[string name] => this.LastOrDefault(e => e.Name == name);
        public bool Contains(string name) => this.Any(e => e.Name == name);
        /// <summary>A name registered again replaces the earlier entry.</summary>
        protected override void InsertItem(int index, EditorClassInfo item)
        {
            lock (this)
            {
                for (int i = Count - 1; i >= 0; i--) if (this[i].Name == item.Name) { base.RemoveItem(i); if (i < index) index--; }
                base.InsertItem(Math.Min(index, Count), item);
            }
        }
    }
}

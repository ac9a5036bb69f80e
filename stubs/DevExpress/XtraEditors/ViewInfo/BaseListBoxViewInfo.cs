// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>Where the items of a list box are: the item under a point.</summary>
    public class BaseListBoxViewInfo : BaseControlViewInfo
    {
        private readonly ListBox _list;
        public BaseListBoxViewInfo(ListBox list) { _list = list; OwnerControl = list; Bounds = list.ClientRectangle; }
        public virtual ItemInfo GetItemInfoByPoint(Point pt)
        {
            int i = _list.IndexFromPoint(pt);
            return i < 0 || i >= _list.Items.Count ? null : CreateItemInfo(i);
        }
        protected virtual ItemInfo CreateItemInfo(int index) => new ItemInfo(index, _list.Items[index], _list.GetItemRectangle(index));
        public class ItemInfo
        {
            public ItemInfo(int index, object item, Rectangle bounds) { Index = index; Item = item; Bounds = bounds; }
            public int Index { get; }
            public object Item { get; }
            public Rectangle Bounds { get; }
        }
    }
}

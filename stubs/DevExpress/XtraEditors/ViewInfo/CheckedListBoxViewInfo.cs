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
    public class CheckedListBoxViewInfo : BaseListBoxViewInfo
    {
        private readonly CheckedListBox _list;
        public CheckedListBoxViewInfo(CheckedListBox list) : base(list) { _list = list; }
        protected override ItemInfo CreateItemInfo(int index) => new CheckedItemInfo(index, _list.Items[index], _list.GetItemRectangle(index), _list.GetItemCheckState(index));
        public class CheckedItemInfo : ItemInfo
        {
            public CheckedItemInfo(int index, object item, Rectangle bounds, CheckState state) : base(index, item, bounds) { CheckState = state; }
            public CheckState CheckState { get; }
        }
    }
}

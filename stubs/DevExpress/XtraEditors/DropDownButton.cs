// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A button that drops down a popup menu or popup container when clicked.</summary>
    public class DropDownButton : SimpleButton
    {
        public object DropDownControl { get; set; }
        public DropDownArrowStyle DropDownArrowStyle { get; set; }
        public bool ActAsDropDown { get; set; }
        public bool ShowArrowButton { get; set; } = true;
        public event EventHandler ArrowButtonClick;
        public event EventHandler ShowDropDownControl;

        /// <summary>Shows the drop-down control under the button.</summary>
        public void ShowDropDown()
        {
            ShowDropDownControl?.Invoke(this, EventArgs.Empty);
            var p = PointToScreen(new Point(0, Height));
            if (DropDownControl is DevExpress.XtraBars.PopupMenu menu) menu.ShowPopup(p);
            else if (DropDownControl is DevExpress.XtraBars.PopupControlContainer container) container.ShowPopup(p);
        }
        public void HideDropDown() { (DropDownControl as DevExpress.XtraBars.PopupMenu)?.HidePopup(); (DropDownControl as DevExpress.XtraBars.PopupControlContainer)?.HidePopup(); }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (DropDownControl != null && (ActAsDropDown || DropDownArrowStyle == DropDownArrowStyle.Show))
            {
                ArrowButtonClick?.Invoke(this, EventArgs.Empty);
                ShowDropDown();
            }
        }

        /// <summary>The size the button needs for its text and arrow.</summary>
        public System.Drawing.Size CalcBestSize() => GetPreferredSize(System.Drawing.Size.Empty);
}
}

// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils.Layout
{
    /// <summary>Controls in a row or column: a WinForms flow layout panel.</summary>
    public class StackPanel : XtraLayoutPanelBase, ISupportInitialize
    {
        private StackPanelLayoutDirection _direction;
        public StackPanel() { WrapContents = false; }
        public StackPanelLayoutDirection LayoutDirection { get => _direction; set { _direction = value; FlowDirection = value == StackPanelLayoutDirection.RightToLeft ? FlowDirection.RightToLeft : value == StackPanelLayoutDirection.TopDown ? FlowDirection.TopDown : value == StackPanelLayoutDirection.BottomUp ? FlowDirection.BottomUp : FlowDirection.LeftToRight; } }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

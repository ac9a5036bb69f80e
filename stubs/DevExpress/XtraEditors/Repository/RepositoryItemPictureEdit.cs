// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Unlike the other settings classes here, CreateEditor returns a bare PictureEdit without
    /// assigning these settings to it.
    /// </summary>
    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private PictureSizeMode _sizeMode;
        public PictureSizeMode SizeMode { get => _sizeMode; set { _sizeMode = value; OnPropertiesChanged(); } }
        public ContentAlignment PictureAlignment { get; set; } = ContentAlignment.MiddleCenter;
        public bool ShowMenu { get; set; } = true;
        public DevExpress.XtraEditors.Controls.CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
        public DevExpress.Utils.DefaultBoolean ShowZoomSubMenu { get; set; }
        public double ZoomPercent { get; set; } = 100;
        public PictureStoreMode PictureStoreMode { get; set; }
        public override BaseEdit CreateEditor() => new PictureEdit();

        public DevExpress.Utils.DefaultBoolean AllowScrollOnMouseWheel { get; set; }

        public bool AllowScrollViaMouseDrag { get; set; }

        public DevExpress.Utils.DefaultBoolean AllowZoomOnMouseWheel { get; set; }

        public ZoomingOperationMode ZoomingOperationMode { get; set; }
}
}

// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseCheckEditViewInfo : BaseEditViewInfo
    {
        public BaseCheckEditViewInfo(RepositoryItem item) : base(item) { CheckInfo = CreateCheckInfo(); }
        public CheckObjectInfoArgs CheckInfo { get; }
        protected virtual CheckObjectInfoArgs CreateCheckInfo() => new CheckObjectInfoArgs();
    }
}

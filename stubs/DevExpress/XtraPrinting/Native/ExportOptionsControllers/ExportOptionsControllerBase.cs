// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Native.Lines;
using DevExpress.XtraPrinting.Localization;

namespace DevExpress.XtraPrinting.Native.ExportOptionsControllers
{
    /// <summary>Makes the editing lines of a format's export options (one per public read/write option).</summary>
    public abstract class ExportOptionsControllerBase
    {
        public abstract PreviewStringId CaptionStringId { get; }
        protected virtual void CollectLineControllers(ExportOptionsBase options, List<string> hiddenOptions, List<BaseLineController> list)
        {
            foreach (System.ComponentModel.PropertyDescriptor p in TypeDescriptor.GetProperties(options))
                if (!p.IsReadOnly && (hiddenOptions == null || !hiddenOptions.Contains(p.Name)) && (p.PropertyType == typeof(bool) || p.PropertyType.IsEnum || p.PropertyType == typeof(string) || p.PropertyType == typeof(int)))
                    list.Add(new BaseLineController(p, options));
        }
        protected void AddSeparatorToList(List<BaseLineController> list) => list.Add(new BaseLineController(null, null));
    }
}

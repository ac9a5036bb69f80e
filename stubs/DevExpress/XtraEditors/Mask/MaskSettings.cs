// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>Mask settings by name (the newer form of Mask): the numeric mask manager, the mask text, the culture and the value type.</summary>
    public class MaskSettings
    {
        private readonly MaskProperties _mask;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public MaskSettings(MaskProperties mask) { _mask = mask; }
        public void Set(string name, object value)
        {
            _values[name] = value;
            switch (name.ToLowerInvariant())
            {
                case "maskmanagertype": _mask.MaskType = value is Type t && t.Name.StartsWith("Numeric") ? MaskType.Numeric : value is Type r && r.Name.StartsWith("RegEx") ? MaskType.RegEx : MaskType.None; break;
                case "mask": _mask.EditMask = Convert.ToString(value); break;
                case "culture": _mask.Culture = value == null ? null : value as System.Globalization.CultureInfo ?? new System.Globalization.CultureInfo(Convert.ToString(value)); break;
                case "valuetype": _mask.ValueType = value as Type; break;
            }
        }
        public object Get(string name) => _values.TryGetValue(name, out var v) ? v : null;
        public string MaskExpression { get => _mask.EditMask; set => _mask.EditMask = value; }
    }
}

// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>Error marks beside controls, through a WinForms error provider.</summary>
    public class DXErrorProvider : Component, ISupportInitialize
    {
        private readonly ErrorProvider _provider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        private readonly Dictionary<Control, string> _errors = new Dictionary<Control, string>();
        private readonly Dictionary<Control, ErrorType> _types = new Dictionary<Control, ErrorType>();

        public DXErrorProvider() { }
        public DXErrorProvider(IContainer container) { container?.Add(this); }
        public DXErrorProvider(ContainerControl parent) { ContainerControl = parent; }

        public ContainerControl ContainerControl { get => _provider.ContainerControl; set => _provider.ContainerControl = value; }
        public bool HasErrors => _types.Any(kv => kv.Value >= ErrorType.Default && kv.Value != ErrorType.Information && kv.Value != ErrorType.Warning && !string.IsNullOrEmpty(_errors[kv.Key]));
        public bool HasErrorsOfType(ErrorType type) => _types.Any(kv => kv.Value == type && !string.IsNullOrEmpty(_errors[kv.Key]));
        /// <summary>
        /// This stub only stores the data source; the DevExpress provider reads errors from the
        /// bound data objects, such as those that implement IDataErrorInfo.
        /// </summary>
        public object DataSource { get; set; }

        public void SetError(Control control, string errorText) => SetError(control, errorText, ErrorType.Default);
        public void SetError(Control control, string errorText, ErrorType errorType)
        {
            if (control == null) return;
            if (string.IsNullOrEmpty(errorText) || errorType == ErrorType.None) { _errors.Remove(control); _types.Remove(control); _provider.SetError(control, ""); return; }
            _errors[control] = errorText; _types[control] = errorType;
            _provider.SetError(control, errorText);
        }
        public string GetError(Control control) => control != null && _errors.TryGetValue(control, out var e) ? e : "";
        public ErrorType GetErrorType(Control control) => control != null && _types.TryGetValue(control, out var t) ? t : ErrorType.None;
        public Control[] GetControlsWithError() => _errors.Keys.ToArray();
        public Control[] GetControlsWithError(ErrorType type) => _types.Where(kv => kv.Value == type).Select(kv => kv.Key).ToArray();
        public void ClearErrors() { foreach (var c in _errors.Keys.ToList()) _provider.SetError(c, ""); _errors.Clear(); _types.Clear(); }
        public void SetIconAlignment(Control control, ErrorIconAlignment alignment) => _provider.SetIconAlignment(control, alignment);
        /// <summary>
        /// Does nothing in this stub, whereas DevExpress refreshes the error marks from the bound
        /// data source.
        /// </summary>
        public void UpdateBinding() { }
        public void BeginInit() { }
        public void EndInit() { }
        private static readonly Dictionary<ErrorType, Image> _icons = new Dictionary<ErrorType, Image>();
        /// <summary>The 16x16 icon of an error type (the system's error, warning or information icon); null for None.</summary>
        public static Image GetErrorIconInternal(ErrorType errorType)
        {
            if (errorType == ErrorType.None) return null;
            lock (_icons)
            {
                if (!_icons.TryGetValue(errorType, out Image image))
                {
                    Icon icon = errorType == ErrorType.Information ? SystemIcons.Information : errorType == ErrorType.Warning ? SystemIcons.Warning : SystemIcons.Error;
                    using (Bitmap full = icon.ToBitmap()) _icons[errorType] = image = new Bitmap(full, 16, 16);
                }
                return image;
            }
        }
        protected override void Dispose(bool disposing) { if (disposing) _provider.Dispose(); base.Dispose(disposing); }
    }
}

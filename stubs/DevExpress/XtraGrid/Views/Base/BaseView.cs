// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A view of a grid control's data.</summary>
    public class BaseView : Component, ISupportInitialize
    {
        /// <summary>
        /// Counts nested BeginUpdate and BeginInit calls, running OnEndUpdate only when EndUpdate
        /// brings the count back to zero. The grid control re-raises its input events through the
        /// internal Raise methods. IsDetailView is always false and ParentView null, unlike
        /// DevExpress master-detail views.
        /// </summary>
        private int _updates;
        private GridControl _grid;
        public string Name { get; set; }
        public string ViewCaption { get; set; }
        public object Tag { get; set; }
        public virtual GridControl GridControl { get => _grid; set { _grid = value; OnGridControlChanged(); } }
        public bool IsLockUpdate => _updates > 0;
        public bool IsDetailView => false;
        public BaseView ParentView => null;
        public string LevelName { get; set; }
        public DevExpress.Utils.Drawing.BorderStyles BorderStyle { get; set; }

        public event EventHandler DataSourceChanged;
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseWheel;
        public event EventHandler MouseEnter;
        public event EventHandler MouseLeave;
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event EventHandler Layout;

        public virtual void BeginUpdate() => _updates++;
        public virtual void EndUpdate() { if (_updates > 0 && --_updates == 0) OnEndUpdate(); }
        public void CancelUpdate() { if (_updates > 0) _updates--; }
        public void BeginDataUpdate() => BeginUpdate();
        /// <summary>Ends the editing of a cell; a view without cell editors has none to end.</summary>
        public virtual void CloseEditor() { }
        public void EndDataUpdate() => EndUpdate();
        public void BeginInit() => _updates++;
        public void EndInit() => EndUpdate();
        protected virtual void OnEndUpdate() { }
        protected virtual void OnGridControlChanged() { }
        public virtual void RefreshData() { }
        public virtual void LayoutChanged() { }
        public void Invalidate() => _grid?.Invalidate();
        public void Focus() => _grid?.Focus();
        public bool IsFocusedView => _grid?.FocusedView == this;
        public virtual void PopulateColumns() { }
        /// <summary>
        /// The base stream save writes nothing, so this creates an empty file, unlike DevExpress,
        /// which writes the view's layout as XML.
        /// </summary>
        public void SaveLayoutToXml(string xmlFile) { using (var s = System.IO.File.Create(xmlFile)) SaveLayoutToStream(s); }
        public void RestoreLayoutFromXml(string xmlFile) { using (var s = System.IO.File.OpenRead(xmlFile)) RestoreLayoutFromStream(s); }
        public virtual void SaveLayoutToStream(System.IO.Stream stream) { }
        public virtual void SaveLayoutToStream(System.IO.Stream stream, DevExpress.Utils.OptionsLayoutBase options) => SaveLayoutToStream(stream);
        public virtual void RestoreLayoutFromStream(System.IO.Stream stream) { }
        public virtual void RestoreLayoutFromStream(System.IO.Stream stream, DevExpress.Utils.OptionsLayoutBase options) => RestoreLayoutFromStream(stream);
        public DevExpress.Utils.OptionsLayoutBase OptionsLayout { get; } = new DevExpress.Utils.OptionsLayoutBase();

        internal void RaiseDataSourceChanged() => DataSourceChanged?.Invoke(this, EventArgs.Empty);
        internal void RaiseClick(EventArgs e) => Click?.Invoke(this, e);
        internal void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);
        internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
        internal void RaiseKeyUp(KeyEventArgs e) => KeyUp?.Invoke(this, e);
        internal void RaiseKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);
        internal void RaiseMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        internal void RaiseMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);
        internal void RaiseMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);
        internal void RaiseMouseWheel(MouseEventArgs e) => MouseWheel?.Invoke(this, e);
        internal void RaiseMouseEnter(EventArgs e) => MouseEnter?.Invoke(this, e);
        internal void RaiseMouseLeave(EventArgs e) => MouseLeave?.Invoke(this, e);
        internal void RaiseGotFocus(EventArgs e) => GotFocus?.Invoke(this, e);
        internal void RaiseLostFocus(EventArgs e) => LostFocus?.Invoke(this, e);
        internal void RaiseLayout() => Layout?.Invoke(this, EventArgs.Empty);
    }
}

/*
 * Builds a DevExpress report preview for one report configuration and lets the user edit
 * plant-object properties straight from it. The constructor loads the layout and adds the project
 * properties as hidden parameters. For Pdf or Html targets it also keeps an XML copy of the
 * layout. Preview fetches the data, binds the first table and hooks print and double-click
 * handlers on bound controls, then builds the document while script permission follows the
 * settings. Each bound control is tinted by its property's change status before printing and
 * restored afterwards, and a double-click writes an edited value through the changes manager and
 * runs Preview again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManager;
using FenroNor.PlantDataManager.Reports;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using DevExpress.Data.Filtering;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.Security;
using DevExpress.XtraReports.UI;
using Parameter = DevExpress.XtraReports.Parameters.Parameter;
using log4net;

namespace FenroNor.PlantReporter
{
    internal partial class ReportingFacade: IDisposable
    {
        /// <summary>
        /// Data sets from the last Preview; only the first one's table is ever bound to the report.
        /// </summary>
        private Collection<ReportData> _repDataCol;
        private readonly ReportConfiguration _repConfig;
        private readonly DevExpress.XtraPrinting.Preview.DocumentViewer _docViewer;
        /// <summary>
        /// Built once in the constructor and reused by every Preview call, so layout and parameters
        /// are set up only once.
        /// </summary>
        private XtraReportTemplate _report;
        /// <summary>
        /// XML copy of the loaded layout, made only for Pdf or Html targets and null otherwise;
        /// Dispose closes it.
        /// </summary>
        private readonly MemoryStream _reportLayoutStream;
        /// <summary>
        /// Last scroll value reported by OnDocViewer_Scroll.
        /// </summary>
        private int _previousScrollPosition;

        /// <summary>
        /// Per-control state kept in the control's Tag: it holds the row last printed, which the
        /// double-click handler reads, and the back color settings that AfterPrint puts back.
        /// </summary>
        private class ControlInfo
        {
            public PelberaDataRow DataRow { get; set;}
            public Color PreviousBackColor { get; set;}
            public bool PreviousUseBackColor { get; set;}
            /// <summary>
            /// True only when BeforePrint replaced the back color, so AfterPrint restores nothing
            /// for untouched controls.
            /// </summary>
            public bool BackColorChanged { get; set;}
        }

        /// <summary>
        /// Fetched from LogHelper on each access instead of being stored in a field.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Throws for a null repConfig, while prjPartMng and docViewer are stored unchecked;
        /// RequestParameters is set false so the preview opens without a parameter prompt.
        /// </summary>
        internal ReportingFacade(ProjectPartManager prjPartMng, ReportConfiguration repConfig, DevExpress.XtraPrinting.Preview.DocumentViewer docViewer)
        {
	        if (repConfig == null) 
                throw new ArgumentNullException("repConfig");
            _prjPartMng = prjPartMng;
            _repConfig = repConfig;
            _docViewer = docViewer;

            _report = new XtraReportTemplate();
            _report.LoadLayoutFromString(repConfig.ReportLayout);
            // Runs after the layout is loaded, so the project parameters sit next to the layout's
            // own parameters.
            DefineParameters(_report);
			// Hides the project parameters that were just added.
			HideProjectParameters(_report);
			_report.RequestParameters = false;
            // With AllInOne, page numbers run on across the whole printing system rather than
            // restarting.
            _report.PrintingSystem.ContinuousPageNumbering = _repConfig.AllInOne;

            if (_repConfig.TargetType == FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums.TargetType.Pdf ||
                _repConfig.TargetType == FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums.TargetType.Html)
            {
                // Snapshot of the layout as loaded, taken after the parameters were added.
                _reportLayoutStream = new MemoryStream();
                _report.SaveLayoutToXml(_reportLayoutStream);
            }
        }

	    public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Builds an independent report the same way as the constructor, but it leaves project
        /// parameters visible, hooks no events and makes no layout copy; the caller owns the
        /// result.
        /// </summary>
        internal static XtraReport GetReportFromConfiguration(ReportConfiguration repConfig)
        {
            XtraReportTemplate xtraReport = new XtraReportTemplate();
            xtraReport.RequestParameters = false;
            xtraReport.LoadLayoutFromString(repConfig.ReportLayout);
            DefineParameters(xtraReport);
            
            xtraReport.PrintingSystem.ContinuousPageNumbering = repConfig.AllInOne;
            return xtraReport;
        }

        internal void Preview()
        {
            // Scripts run only while the document is made, as the report settings allow; then they are denied again.
            SetScriptPermission(SettingsManager.Instance.PRSettings.GeneralSettings.AllowSqlScriptsInReports
                ? new ScriptPermissionManager(ExecutionMode.Unrestricted)
                : new ScriptPermissionManager(ExecutionMode.Deny));
            try
            {
                // Data is fetched again on every call, so a Preview after an edit shows the new
                // values.
                _repDataCol = ReportDataGenerator.GetReportData(Manager.Instance.CurrentProject, _repConfig, true);
                
                if(_repDataCol.Count > 0)
                {
                    // Only the first data set is shown even when several come back.
                    _report.DataSource = _repDataCol[0].DataTable;
                    // Only these controls get the highlight and edit handlers; BeforePrint writes
                    // the current row into each control's Tag, and the double-click handler
                    // depends on it.
                    List<XRControl> boundControls = GetBoundControls(_report);
                    foreach (XRControl brick in boundControls)
                    {
                        brick.BeforePrint += OnBoundCtrl_BeforePrint;
                        brick.AfterPrint += BoundCtrl_AfterPrint;
                        brick.PreviewDoubleClick += OnBoundCtrl_PreviewDoubleClick;
                    }
                }
                else
                {
                    // With no data the report renders without a source, and this call attaches no
                    // handlers.
                    _report.DataSource = null;
                }
                // Built inside the try so the finally block denies scripts again even when
                // building throws.
                _report.CreateDocument(true);
            }
            finally
            {
                SetScriptPermission(new ScriptPermissionManager(ExecutionMode.Deny));
            }
            // The viewer receives the report only after permission is reset; an exception skips
            // this line.
            _docViewer.DocumentSource = _report;
        }


        /// <summary>
        /// Collects controls that have at least one data binding, or whose first expression binding
        /// parses to a plain field such as [Name]. An expression like [A] + [B] parses to a binary
        /// operator and is skipped. A null report yields an empty list.
        /// </summary>
        internal static List<XRControl> GetBoundControls(XtraReport report)
        {
            List<XRControl> allControls = new List<XRControl>();
            if (report != null)
            {
                List<XRControl> controls = report.AllControls<XRControl>().ToList();
                foreach (XRControl xrc in controls)
                {
                    if (xrc.DataBindings != null && xrc.DataBindings.Count > 0)
                    {
                        allControls.Add(xrc);
                    }
                    else if (xrc.ExpressionBindings != null && xrc.ExpressionBindings.Count > 0)
                    {
                        ExpressionBinding binding = xrc.ExpressionBindings[0];
                        if (binding != null)
                        {
                            try
                            {
                                // TryParse gives null for text it cannot read, so the type test
                                // fails; the catch covers anything that throws.
                                CriteriaOperator op = CriteriaOperator.TryParse(binding.Expression);
                                if (op is OperandProperty)
                                {
                                    allControls.Add(xrc);
                                }
                            }
                            catch (Exception)
                            {
                                // ignore the error if we could not parse the binding expression
                            }
                        }
                    }
                }
            }
            return allControls;
        }

        /// <summary>
        /// Writes the private static field globalInstance of ScriptPermissionManager through
        /// reflection; if the field is not found, the null-conditional call makes this a no-op.
        /// </summary>
        private static void SetScriptPermission(ScriptPermissionManager instance)
        {
			typeof (ScriptPermissionManager).GetField("globalInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)?.SetValue(null, instance);
        }


        /// <summary>
        /// Adds one parameter per project property, named Category_Name, or just Name when the
        /// category is empty: category "Site" and name "Code" give "Site_Code". Requires
        /// Manager.Instance.CurrentProject to be set.
        /// </summary>
        private static void DefineParameters(XtraReportTemplate report)
        {
            CategorizedProperties prjProps = Manager.Instance.CurrentProject.ProjectProperties;
            foreach (CategorizedProperty prop in prjProps.GetProperties())
            {
                string paramName = string.Empty;
                if (!string.IsNullOrEmpty(prop.Category))
                {
                    paramName += prop.Category + "_";
                }
                paramName += prop.Name;
                report.AddProjectParameter(paramName, prjProps.GetPropertyValue(prop), prop.Description);
            }
        }

		
		/// <summary>
		/// Compares exact types, so only parameters whose runtime type is ProjectParameter are
		/// hidden and subclasses stay visible.
		/// </summary>
		private static void HideProjectParameters(XtraReportTemplate report)
		{
			foreach (Parameter param in report.Parameters)
            {
                if (param.GetType() == typeof (ProjectParameter))
                    param.Visible = false;
            }
		}

        /// <summary>
        /// Closes the layout copy, then sets script permission to Deny through both the public
        /// property and the private field.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_reportLayoutStream != null)
                    _reportLayoutStream.Close();
                ScriptPermissionManager.GlobalInstance = new ScriptPermissionManager(ExecutionMode.Deny);
                SetScriptPermission(new ScriptPermissionManager(ExecutionMode.Deny));
            }
        }

#pragma warning disable IDE0060 // avoid unused variable
		/// <summary>
		/// Finds the column a control shows and returns its undecorated source property name plus
		/// its read-only and related flags. Data bindings are checked first. The first binding
		/// whose table has the column decides: true if that column belongs to the row's plant
		/// object, false otherwise, with no further search. Expression bindings follow, counting
		/// only plain field references. If nothing matches, it returns false and propertyName stays
		/// null.
		/// </summary>
		private bool GetControlBoundPropertyInfo(XRControl control, PelberaDataRow dataRow, out string propertyName, out bool isReadOnly, out bool isRelatedColumn)
        {
            propertyName = null;
            isReadOnly = false;
            isRelatedColumn = false;
            // 1. in case of XRBinkings
            if (control.DataBindings != null && control.DataBindings.Count > 0)
            {
                foreach (XRBinding binding in control.DataBindings)
                {
                    if (!String.IsNullOrEmpty(binding.DataMember))
                    {
                        PelberaDataTable dt = binding.DataSource as PelberaDataTable;
                        if (dt != null && dt.Columns.Contains(binding.DataMember))
                        {
                            PelberaDataColumn column = dt.Columns[binding.DataMember] as PelberaDataColumn;
                            if (column != null)
                            {
                                if (dataRow.DoesColumnBelongToPlantObject(column))
                                {
                                    isReadOnly = column.ReadOnly;
                                    isRelatedColumn = column.IsRelatedColumn;
                                    // This name is the key used with the changes manager for
                                    // status lookups and edits.
                                    propertyName = column.SourceObjectProperty.GetUndecoratedColumnName();
                                    return true;
                                }
                                return false;  // Beide binding-Klassen liefern die selbe Property
                            }
                        }
                    }
                }
            }
            // 2. in case of XRExpressionBindings
            if (control.ExpressionBindings != null && control.ExpressionBindings.Count > 0)
            {
                foreach (ExpressionBinding binding in control.ExpressionBindings)
                {
                    if (binding != null)
                    {
                        try
                        {
                            CriteriaOperator op = CriteriaOperator.TryParse(binding.Expression);
                            OperandProperty prop = op as OperandProperty;
                            if (prop != null && !string.IsNullOrEmpty(prop.PropertyName))
                            {
                                // Expression columns are looked up in the report-wide table, not
                                // in a per-control source.
                                PelberaDataTable dt = GetControlDataSource(control) as PelberaDataTable;
                                if (dt != null && dt.Columns.Contains(prop.PropertyName))
                                {
                                    PelberaDataColumn column = dt.Columns[prop.PropertyName] as PelberaDataColumn;
                                    if (column != null)
                                    {
                                        if (dataRow.DoesColumnBelongToPlantObject(column))
                                        {
                                            isReadOnly = column.ReadOnly;
                                            isRelatedColumn = column.IsRelatedColumn;
                                            propertyName = column.SourceObjectProperty.GetUndecoratedColumnName();
                                            return true;
                                        }
                                        return false;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // ignore this error and try parse next expression
                        }
                    }
                }
            }
            return false;
        }
#pragma warning restore IDE0060

        // Die control.DataSource ist in dem vorliegenden Fall immer NULL.
        private object GetControlDataSource(XRControl control)
        {
            // This is the table Preview set, taken from the first data set.
            return _report.DataSource;
        }

        /// <summary>
        /// Restores the saved color and style priority only when BeforePrint changed them, so the
        /// next row starts from the layout's own look.
        /// </summary>
        private void BoundCtrl_AfterPrint(object sender, EventArgs e)
        {
            XRControl control = sender as XRControl;
            if (control == null)
                return;

            ControlInfo controlInfo = control.Tag as ControlInfo;
            if(controlInfo != null && controlInfo.BackColorChanged)
            {
                control.StylePriority.UseBackColor = controlInfo.PreviousUseBackColor;
                control.BackColor = controlInfo.PreviousBackColor;
            }
        }

        /// <summary>
        /// Reads the row being printed, stores it in a fresh ControlInfo in Tag, and tints the
        /// control when it is bound to a non-related property of that row's plant object.
        /// </summary>
        private void OnBoundCtrl_BeforePrint(object sender, CancelEventArgs e)
        {
            XRControl control = sender as XRControl;
            if (control == null)
                return;

            DataRowView dr = _report.GetCurrentRow() as DataRowView;
            // Outside a data row (no current DataRowView) the control is left untouched and its
            // Tag is not replaced.
            if(dr == null) 
                return;
            
            PelberaDataRow dataRow = dr.Row as PelberaDataRow;
            if(dataRow == null) 
                return;

            // A new object on each print means Tag always points to the latest printed row.
            ControlInfo controlInfo = new ControlInfo(){DataRow=dataRow };
            control.Tag = controlInfo;
            string propertyName;
            bool isReadOnly;
            bool isRelatedColumn;
            if(GetControlBoundPropertyInfo(control, dataRow, out propertyName, out isReadOnly, out isRelatedColumn))
            {
                if (!String.IsNullOrEmpty(propertyName) && !isRelatedColumn)
                {
                    // Update layoutcontrols background color
                    ChangeStatus changeStatus = Manager.Instance.CurrentProject.ActivePart.ChangesManager.GetPropChangeStatus(dataRow.PlantObjectId, propertyName);
                    // An empty color means the status has no highlight, so the layout color stays.
                    Color color = Manager.Instance.GetStatusColor(changeStatus);

                    if (!color.IsEmpty)
                    {
                        controlInfo.BackColorChanged = true;
                        controlInfo.PreviousBackColor = control.BackColor;
                        controlInfo.PreviousUseBackColor = control.StylePriority.UseBackColor;

                        // Switching off the style priority lets the control's own BackColor take
                        // effect over any style.
                        control.StylePriority.UseBackColor = false;
                        control.BackColor = color;
                    }
                    else
                    {
                        controlInfo.BackColorChanged = false;
                    }
                }

            }
        }

        /// <summary>
        /// Lets the user edit the value of a bound, writable property of the row that the control
        /// last printed; the new value goes to the changes manager and the preview is built again.
        /// </summary>
        private void OnBoundCtrl_PreviewDoubleClick(object sender, EventArgs e)
        {
            XRControl control = sender as XRControl;
            ControlInfo controlInfo = control?.Tag as ControlInfo;
            PelberaDataRow dataRow = controlInfo?.DataRow;
            if (dataRow == null)
                return;

            // The same lookup as BeforePrint; read-only and related columns cannot be edited.
            if (!GetControlBoundPropertyInfo(control, dataRow, out string propertyName, out bool isReadOnly, out bool isRelatedColumn)
                || string.IsNullOrEmpty(propertyName) || isReadOnly || isRelatedColumn)
                return;

            var changesManager = Manager.Instance.CurrentProject.ActivePart.ChangesManager;
            object oldValue = changesManager.GetObjectProperty(dataRow.PlantObjectId, propertyName);
            // The editor gets the old value as text, or an empty string when it is null.
            using (var editor = new ReportDataEditor(dataRow.PlantObjectId, propertyName, propertyName, oldValue?.ToString() ?? string.Empty))
            {
                if (editor.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                // Compared as text: an unchanged value writes nothing and skips the rebuild.
                if (Equals(editor.NewValue, oldValue?.ToString() ?? string.Empty))
                    return;
                changesManager.SetNewData(dataRow.PlantObjectId, propertyName, editor.NewValue);
            }
            // Reloads the data and rebuilds the document so the new value and its status color
            // show.
            Preview();
        }

        void OnDocViewer_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Remembers the viewer's newest scroll value.
            _previousScrollPosition = e.NewValue;
        }

        /// <summary>
        /// Project part manager passed to the constructor.
        /// </summary>
        private ProjectPartManager _prjPartMng;
    }
}

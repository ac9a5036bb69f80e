using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using FenroNor.PlantReporter.Revisions;
using DevExpress.Data.Filtering;
using DevExpress.XtraReports.UI;


namespace FenroNor.PlantReporter.Revisions
{
	/// <summary>
	/// This class generates a data table from the report that contains
	/// the text of each control that is bound to a report's data source.
	/// </summary>
	public class LayoutTableGenerator
	{
		#region Member Variables

		private XtraReport _report;
		private DataTable _sourceTable;
		private readonly List<string> _sourceTablePrimaryKeyColumns;
		private LayoutTableCommon _layoutTableCommon;
		private DataTable _layoutTable;

		#endregion // Member Variables

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="report">Report to clone and then process.</param>
		/// <param name="createClone">Create a new clone report of the original.</param>
		/// <param name="sourceTable">Table that is used as the data source for the report.</param>
		/// <param name="sourceTablePrimaryKeyColumns">
		/// Names of the primary key columns of the table that is used as the data source for the report.
		/// </param>
		public LayoutTableGenerator(XtraReport report, bool createClone, DataTable sourceTable, List<string> sourceTablePrimaryKeyColumns)
		{
			// Every key column must exist in sourceTable. It is checked before cloning, so a bad
			// key list leaves the report untouched.
			if (sourceTablePrimaryKeyColumns == null || sourceTablePrimaryKeyColumns.Count == 0)
			{
				throw new Exception("No primary key columns defined.");
			}
			else
			{
				foreach(string column in sourceTablePrimaryKeyColumns)
				{
					if (!sourceTable.Columns.Contains(column))
						throw new Exception(string.Format("Column {0} not found in the source table.", column));
				}
			}

			if (createClone)
			{
				// Create a copy of the report to avoid changing the original even though
				// we put the report's content to a new layout table.
				_report = ReportHandler.CloneReport(report, false);
			}
			else
			{
				_report = report;
			}

			// Use the source table as the report's data source.
			ReportHandler.SetReportDataSource(_report, sourceTable);
			_sourceTable = sourceTable;
			_sourceTablePrimaryKeyColumns = sourceTablePrimaryKeyColumns;

			_layoutTableCommon = new LayoutTableCommon(_report);

			// Put the event handlers in place.
			IEnumerable<XRControl> boundControls = ReportHandler.GetBoundControls(_report);
			foreach (XRControl control in boundControls)
			{
				BandKind bandKind = ReportHandler.GetControlOwnerBandKind(control);

				if (bandKind == BandKind.TopMargin || bandKind == BandKind.BottomMargin ||
					bandKind == BandKind.PageHeader || bandKind == BandKind.PageFooter)
				{
					// These are bands that are printed on all pages.
					control.PrintOnPage += On_BoundControl_PrintOnPage;
					continue;
				}
				else if (control is XRLabel)
				{
					XRLabel xrLabel = control as XRLabel;
					// A running-summary label's value is only known once SummaryCalculated fires,
					// so it is captured there instead of in BeforePrint.
					if (xrLabel.Summary.Running != SummaryRunning.None)
					{
						// A label with running summary is handled differently.
						xrLabel.SummaryCalculated += On_Label_SummaryCalculated;
					}
					else
					{
						control.BeforePrint += On_BoundControl_BeforePrint;
					}
				}
				else
				{
					control.BeforePrint += new BeforePrintEventHandler(On_BoundControl_BeforePrint);
				}
			}

			// This handler is intentionally empty. Its comment notes that page header and footer
			// output may be missing without it.
			_report.AfterPrint += this.On_Report_AfterPrint;
		}

		/// <summary>
		/// Generate a new layout table that contains the texts of all the controls that shown in the report.
		/// </summary>
		public DataTable Generate()
		{
			// The table is rebuilt on each call, so handlers fill a fresh table. The columns have
			// to exist before CreateDocument raises the events.
			InitializeLayoutTable();

			// Generate the report document. The layout table is filled by
			// the event handlers generated in the constructor.
			_report.CreateDocument(false);

			return _layoutTable;
		}

		/// <summary>
		/// Create the layout table and its columns.
		/// </summary>
		private void InitializeLayoutTable()
		{
			_layoutTable = new DataTable();
			_layoutTable.Columns.Add(LayoutTableCommon.GroupLevel, typeof(string));
			_layoutTable.Columns.Add(LayoutTableCommon.GroupIndex, typeof(string));

			// These are the columns that constitute the primary key of the data source table.
			// The columns are needed to compare the rows of two layout tables.
			foreach (string primaryKeyColumn in _sourceTablePrimaryKeyColumns)
			{
				_layoutTable.Columns.Add(primaryKeyColumn, typeof(string));
			}

			// Add columns for each bound control in the report.
			IEnumerable<XRControl> boundControls = ReportHandler.GetBoundControls(_report);
			foreach (XRControl control in boundControls)
			{
				// Control names become column names. Two bound controls with the same name, or one
				// named like a key or group column, would make Columns.Add throw.
				_layoutTable.Columns.Add(control.Name, typeof(string));
			}
		}

		/// <summary>
		/// Add a cell value to the layout table. It is assumed that the control is inside a detail band and that the
		/// data source is a table whose primary keys are given.
		/// </summary>
		private void AddControlValueToLayoutTable(XRControl control, object value, EventTypes eventType, int pageIndex = 0)
		{
			string columnName = control.Name;
			BandKind bandKind = ReportHandler.GetControlOwnerBandKind(control);
			string bandDescription = LayoutTableCommon.GetBandDescription(bandKind);

			DataRow row = null;
			string groupIndex = null;
			List<Tuple<string, string>> columnValues = null;

			if (bandKind == BandKind.Detail)
			{
				// Detail rows are keyed by the source primary key, not by groupIndex. groupIndex
				// is only stored for later comparison of rows in the same group.
				groupIndex = bandDescription + _layoutTableCommon.GetGroupingFieldsCurrentValues(_report, 0);

				// We use the primary key columns from the source table as unique identifiers of a row.
				// This is used to differentiate tables in which the layout is the same but the contents differ.
				columnValues = new List<Tuple<string, string>>();
				foreach (string primaryKeyColumn in _sourceTablePrimaryKeyColumns)
				{
					string keyValue = LayoutTableCommon.ValueToString(_report.GetCurrentColumnValue(primaryKeyColumn));
					columnValues.Add(new Tuple<string, string>(primaryKeyColumn, keyValue));
				}

				// See if a suitable row exists already.
				row = LayoutTableCommon.GetRowInTable(columnValues, _layoutTable);
				if (row == null)
				{
					// Create a new row.
					row = _layoutTable.Rows.Add();

					// Set the primary key fields.
					for(int i = 0; i < columnValues.Count; i++)
					{
						row[columnValues[i].Item1] = columnValues[i].Item2;
					}

					// Set the group index column.
					row[LayoutTableCommon.GroupIndex] = groupIndex;
				}
			}
			// The GroupIndex is important because when we are calculating the Diffrence of two numbers "Size 1 and Size 2"
			// we only need between two rows with same GroupIndex.
			else if (bandKind == BandKind.GroupHeader || bandKind == BandKind.GroupFooter)
			{
				// Group levels are stored as strings, matching the string columns of the layout
				// table.
				int level = (control.Band as GroupBand).Level;
				string lvlStr = level.ToString();
				groupIndex = bandDescription + _layoutTableCommon.GetGroupingFieldsCurrentValues(_report, level);
				columnValues = new List<Tuple<string, string>>() { new Tuple<string, string>(LayoutTableCommon.GroupLevel, lvlStr), new Tuple<string, string>(LayoutTableCommon.GroupIndex, groupIndex) };

				// See if a suitable row exists already.
				row = LayoutTableCommon.GetRowInTable(columnValues, _layoutTable);
				if (row == null)
				{
					// Create a new row.
					row = _layoutTable.Rows.Add();
					row[LayoutTableCommon.GroupLevel] = lvlStr;
					row[LayoutTableCommon.GroupIndex] = groupIndex;
				}
			}
			else if (bandKind == BandKind.ReportHeader || bandKind == BandKind.ReportFooter)
			{
				// In a report header or footer we need to set the header value only once.
				groupIndex = bandDescription;

				columnValues = new List<Tuple<string, string>>() { new Tuple<string, string>(LayoutTableCommon.GroupIndex, groupIndex) };

				// See if a suitable row exists already.
				row = LayoutTableCommon.GetRowInTable(columnValues, _layoutTable);
				if (row == null)
				{
					// Create a new row.
					row = _layoutTable.Rows.Add();
					row[LayoutTableCommon.GroupIndex] = groupIndex;
				}
			}
			else if (bandKind == BandKind.TopMargin || bandKind == BandKind.BottomMargin ||
				bandKind == BandKind.PageHeader || bandKind == BandKind.PageFooter)
			{
				// These are bands that are printed on all pages.
				// In this case we simply use the page number. If this isn't sufficient 
				// then the other members should be added. For now this should be OK.

				groupIndex = string.Format("{0}_{1}", bandDescription, pageIndex);

				columnValues = new List<Tuple<string, string>>() { new Tuple<string, string>(LayoutTableCommon.GroupIndex, groupIndex) };

				// See if a suitable row exists already.
				row = LayoutTableCommon.GetRowInTable(columnValues, _layoutTable);
				if (row == null)
				{
					// Create a new row.
					row = _layoutTable.Rows.Add();
					row[LayoutTableCommon.GroupIndex] = groupIndex;
				}
			}

			// Null and DBNull values leave the cell unset. Controls in other band kinds get no
			// row, so their value is dropped.
			if (value != null && !Convert.IsDBNull(value) && row != null)
			{
				row[columnName] = value.ToString();
			}
		}

		#region Event Handlers

		private void On_BoundControl_BeforePrint(object sender, CancelEventArgs e)
		{
			XRControl control = sender as XRControl;

			// Adding a control handler here doesn't work but as is 
			// we need to extract the value differenly.
			object value = control.Text;
			string dataMember = null;

			// We can't call control.EvaluateBinding() because that calls BeginInit() and EndInit()
			// each time we print a report which isn't allowed. As a workaround, we need to extract
			// the value from the datasource ourselves.

			if (control.DataBindings != null && control.DataBindings.Count > 0)
			{
				// Only the first binding is used. Any other bindings on the control are ignored.
				dataMember = control.DataBindings[0].DataMember;
			}
			else if (control.ExpressionBindings != null && control.ExpressionBindings.Count > 0)
			{
				ExpressionBinding binding = control.ExpressionBindings[0];
				if (binding != null)
				{
					try
					{
						// Only expressions that are a bare field reference give a data member.
						// Other expressions, or parse failures, fall back to the control's Text.
						if (CriteriaOperator.TryParse((binding as DevExpress.XtraReports.Expressions.BasicExpressionBinding)?.Expression) is OperandProperty expr)
						{
							dataMember = expr.PropertyName;
						}
					}
					catch (Exception)
					{
					}
				}
			}

			if (!string.IsNullOrEmpty(dataMember))
			{
				// GetCurrentColumnValue needs the bare field name because the report's data source
				// is the table itself.
				LayoutTableCommon.RemoveTableNameFromDataMember(ref dataMember, _sourceTable.TableName);
				value = _report.GetCurrentColumnValue(dataMember);
			}

			AddControlValueToLayoutTable(control, value, EventTypes.BeforePrint, 0);
		}

		private void On_Label_SummaryCalculated(object sender, TextFormatEventArgs e)
		{
			XRControl control = sender as XRControl;

			// Handler for a label whose running summary has been calculated.
			AddControlValueToLayoutTable(control, e.Value, EventTypes.SummaryCalculated, 0);
		}

		private void On_BoundControl_PrintOnPage(object sender, PrintOnPageEventArgs e)
		{
			XRControl control = sender as XRControl;
			int pageIndex = e.PageIndex;

			object value = control.Text;
			AddControlValueToLayoutTable(control, value, EventTypes.PrintOnPage, pageIndex);
		}

		/// <summary>
		/// Currently unused.
		/// </summary>
		private void On_Report_AfterPrint(object sender, EventArgs e)
		{
			// Sometimes the doc output for the 
			// page header and footer isn't created if the handler isn't here.
		}

		#endregion // Event Handlers
	}
}

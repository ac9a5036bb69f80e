/*
 * Static helpers over DevExpress XtraReport objects, keeping no state of their own. They collect
 * the field names a report uses through data bindings, calculated fields and group headers. They
 * find controls bound either by data or by an expression that names a column, map bands to
 * BandKind, and order group header bands by level. Other helpers let a control grow or take its
 * own back color, clone a report through its XML layout, and point a report at a DataTable. Most
 * return an empty result or do nothing for a null report or control, while
 * SetComparisonDataInReport, PreviewData and SetReportDataSource dereference the report directly.
 */
using DevExpress.XtraReports.Expressions;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UserDesigner;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraPrinting.Native;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;

namespace FenroNor.PlantReporter.Revisions
{    
    public class ReportHandler
    {
        /// <summary>
        /// Gathers the DataMember of every XRBinding on every control, skipping controls whose
        /// DataBindings is null; repeated members collapse into one set entry.
        /// </summary>
        public static HashSet<String> GetFieldsUsedInReport(XtraReport report)
        {
            HashSet<String> usedFields = new HashSet<String>();

            if (report == null) return usedFields;
            List<XRControl> controls = report.AllControls<XRControl>().ToList();

            foreach (XRControl control in controls)
            {
                if (control.DataBindings == null) continue;
                foreach (XRBinding binding in control.DataBindings)
                {
                    usedFields.Add(binding.DataMember);
                }
            }

            return usedFields;
        }

        public static void SetComparisonDataInReport(XtraReport report, ComparisonData comparisonData)
        {
            // Binds to the old table and names that table as the data member; a null comparison
            // data or OldTable throws when TableName is read.
            report.DataSource = comparisonData.OldTable;
            report.DataMember = comparisonData.OldTable.TableName;
        }

        public static void PreviewData(XtraReport report, ComparisonData comparisonData)
        {
            SetComparisonDataInReport(report, comparisonData);

            // The preview shows the report with the binding set just above.
            PrintTool pt = new ReportPrintTool(report);
            pt.ShowPreview();
        }

        /// <summary>
        /// A control is returned when it has any data binding, or when its first expression binding
        /// names a field; the continue statements keep any control from being added twice.
        /// </summary>
        public static List<XRControl> GetBoundControls(XtraReport report)
        {
            List<XRControl> boundcontrols = new List<XRControl>();

            if (report != null)
            {
                List<XRControl> allcontrols = report.AllControls<XRControl>().ToList();

                if (allcontrols != null)
                {
                    foreach (XRControl control in allcontrols)
                    {
                        if (control.DataBindings != null && control.DataBindings.Count > 0)
                        {
                            boundcontrols.Add(control);
                            continue;
                        }
                        else if (control.ExpressionBindings != null && control.ExpressionBindings.Count > 0)
                        {
                            // Only the first expression binding is inspected; for example, a
                            // control whose first expression is "'Total'" and second is "[Qty]" is
                            // not returned.
                            ExpressionBinding eb = control.ExpressionBindings[0];
                            
                            if (eb != null && ExpressionContainsFields(eb.Expression))
                            {
                                boundcontrols.Add(control);
                                continue;
                            }
                        }
                    }
                }
            }

            return boundcontrols;
        }


        /// <summary>
        /// Parses the text as a criteria expression and returns true on the first collected
        /// OperandProperty with a non-empty name; for example, "[Qty] * 2" gives true and "1 + 2"
        /// gives false. Parse failures are swallowed and give false.
        /// </summary>
        public static bool ExpressionContainsFields(string expression)
        {
            CriteriaOperator criteria;

            try
            {
                criteria = CriteriaOperator.Parse(expression);
                if (criteria != null)
                {
                    ICollection collection = DevExpress.XtraEditors.Filtering.ColumnsContainedCollector.CollectColumns(criteria);

                    if (collection != null)
                    {
                        foreach (var v in collection)
                        {
                            if (v is OperandProperty)
                            {
                                OperandProperty op = v as OperandProperty;

                                if (op != null && !string.IsNullOrEmpty(op.PropertyName)) return true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }            

            return false;
        }


        /// <summary>
        /// A null report gives an empty set; otherwise the walk over data bindings matches
        /// GetFieldsUsedInReport.
        /// </summary>
        public static HashSet<String> GetBoundFields(XtraReport report)
        {
            HashSet<String> usedFields = new HashSet<String>();

            List<XRControl> controls = (report == null) ? null : report.AllControls<XRControl>().ToList();

            if (controls == null) return usedFields;

            foreach (XRControl control in controls)
            {
                if (control.DataBindings == null) continue;
                foreach (XRBinding binding in control.DataBindings)
                {
                    usedFields.Add(binding.DataMember);
                }
            }

            return usedFields;
        }

        /// <summary>
        /// Collects only the names of non-null calculated fields, not the fields their expressions
        /// refer to.
        /// </summary>
        public static HashSet<String> GetCalculatedFields(XtraReport report)
        {
            HashSet<String> usedFields = new HashSet<String>();

            if (report == null || report.CalculatedFields == null) return usedFields;
            

            foreach (CalculatedField calField in report.CalculatedFields)
            {
                if (calField != null)
                {
                    usedFields.Add(calField.Name);                   
                }
            }

            return usedFields;
        }

        /// <summary>
        /// A null band gives an empty set; GroupFields is read without a null check.
        /// </summary>
        public static HashSet<String> GetGroupingFields(GroupHeaderBand band)
        {
            HashSet<String> usedFields = new HashSet<String>();

            if (band == null) return usedFields;

            foreach (GroupField field in band.GroupFields)
            {
                usedFields.Add(field.FieldName);
            }

            return usedFields;
        }

        public static HashSet<String> GetGroupingFields(XtraReport report)
        {
            HashSet<String> usedFields = new HashSet<String>();

            if (report == null) return usedFields;            

            foreach (Band band in report.Bands)
            {
                // The exact type test skips any subclass of GroupHeaderBand, and
                // GetSortedGroupHeaderBands filters the same way.
                if (band.GetType() != typeof(GroupHeaderBand))continue;
                GroupHeaderBand groupHeaderBand = band as GroupHeaderBand;
                foreach (GroupField field in groupHeaderBand.GroupFields)
                {
                    usedFields.Add(field.FieldName);
                }
            }

            return usedFields;
        }

        /// <summary>
        /// Matches exact types only, so a null band, an unlisted band type or a subclass of a
        /// listed type all map to ControlBand.
        /// </summary>
        public static BandKind GetBandKind(Band band)
        {
            if (band == null)return BandKind.ControlBand;

            System.Type type = band.GetType();

            if (type == typeof(BottomMarginBand))return BandKind.BottomMargin;
            if (type == typeof(DetailBand))return BandKind.Detail;
            if (type == typeof(DetailReportBand))return BandKind.DetailReport;
            if (type == typeof(GroupFooterBand))return BandKind.GroupFooter;
            if (type == typeof(GroupHeaderBand))return BandKind.GroupHeader;
            if (type == typeof(PageFooterBand))return BandKind.PageFooter;
            if (type == typeof(PageHeaderBand))return BandKind.PageHeader;
            if (type == typeof(ReportFooterBand))return BandKind.ReportFooter;
            if (type == typeof(ReportHeaderBand))return BandKind.ReportHeader;
            if (type == typeof(TopMarginBand))return BandKind.TopMargin;

            return BandKind.ControlBand;
        }

        public static BandKind GetControlOwnerBandKind(XRControl control)
        {
            if (control == null)return BandKind.ControlBand;
            return GetBandKind(control.Band);
        }

        public static List<GroupHeaderBand> GetSortedGroupHeaderBands(XtraReport report)
        {
            List<GroupHeaderBand> bands = new List<GroupHeaderBand>();

            if (report == null) return bands;

            foreach (Band band in report.Bands)
            {
                if (band.GetType() != typeof(GroupHeaderBand))continue;

                GroupHeaderBand groupHeaderBand = band as GroupHeaderBand;
                int level = groupHeaderBand.Level;

                bool inserted = false;
                // Insertion in descending Level order: each band goes before the first band with a
                // smaller level, or at the end. Levels 0, 2, 1 in report order build [0], then [2,
                // 0], then [2, 1, 0]. Equal levels keep their report order.
                for (int i = 0; i < bands.Count; i++)
                {
                    if (bands[i].Level < level)
                    {
                        bands.Insert(i, groupHeaderBand);
                        inserted = true;
                        break;
                    }
                }

                if (!inserted) 
                {
                    bands.Add(groupHeaderBand);
                }                
            }  

            return bands;
        }

        /// <summary>
        /// Does nothing for null. Otherwise it clears non-Top vertical anchors on the control and,
        /// for a table cell, on its table, then sets CanGrow and, for labels, Multiline.
        /// </summary>
        public static void EnableControlGrowth(XRControl control)
        {
            if (control == null)return;

            // Any anchor except Top becomes None; for example, Bottom or Both are cleared, while
            // Top is kept.
            if (control.AnchorVertical != VerticalAnchorStyles.Top)
            {
                control.AnchorVertical = VerticalAnchorStyles.None;
            }

            if (control is XRTableCell)
            {
                // Reads Row.Table without null checks, so a cell must sit in a row that belongs to
                // a table.
                XRTable parentTable = (control as XRTableCell).Row.Table;

                if (parentTable.AnchorVertical != VerticalAnchorStyles.Top)
                {
                    parentTable.AnchorVertical = VerticalAnchorStyles.None;
                }
            }
            
            control.CanGrow = true;

            if (control is XRLabel)
            {
                (control as XRLabel).Multiline = true;
            }
        }

        public static void SetControlBackColor(XRControl control, Color color)
        {
            if (control == null) return;

            // With UseBackColor off, the control's own BackColor takes priority over the color
            // from its style.
            control.StylePriority.UseBackColor = false;            
            control.BackColor = color;
        }

        /// <summary>
        /// Clones through an XML layout round trip, then copies the export options, the continuous
        /// page numbering and RequestParameters. Parameters are rebuilt, and the data source is
        /// copied only when asked for. A null report returns null.
        /// </summary>
        public static XtraReport CloneReport(XtraReport report, bool setDataSource = false)
        {
            if (report == null)return null;

            XtraReport newRpt = new XtraReport();

            Stream layout = new MemoryStream();
            report.SaveLayoutToXml(layout);
            layout.Position = 0;
            newRpt.LoadLayout(layout);
            layout.Close();

            newRpt.ExportOptions.Assign(report.ExportOptions);

            newRpt.PrintingSystem.ContinuousPageNumbering = report.PrintingSystem.ContinuousPageNumbering;
            newRpt.PrintingSystem.ProgressReflector = null;

            newRpt.RequestParameters = report.RequestParameters;

            // Each parameter is rebuilt with only its type, name, value and description set; any
            // other property of the new parameter keeps its default.
            newRpt.Parameters.Clear();
            
            foreach (Parameter parameter in report.Parameters)
            {
                Parameter newPar = new Parameter
                {
                    ParameterType = parameter.ParameterType,
                    Name = parameter.Name,
                    Value = parameter.Value,
                    Description = parameter.Description
                };

                newRpt.Parameters.Add(newPar);
            }

            if (setDataSource)
            {
                // The clone gets the same data source object as the original, not a copy of it.
                newRpt.DataSource = report.DataSource;
                newRpt.DataMember = report.DataMember;
            }
           
            return newRpt;
        }

        public static void SetReportDataSource(XtraReport report, DataTable table)
        {
            // Clearing DataMember first means no earlier member name, such as the table name set
            // by SetComparisonDataInReport, stays in place once the table itself becomes the
            // source.
            report.DataMember = null;
            report.DataSource = table;
        }
    }
}

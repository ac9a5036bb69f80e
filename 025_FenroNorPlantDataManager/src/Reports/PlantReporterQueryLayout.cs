/*
 * Reads a report layout and returns the distinct data field names that its data bands' controls
 * are bound to, in band order and then top-to-bottom, left-to-right within each band.
 * GetOrderedColumns looks in a static cache shared by all callers, parses the layout through
 * ReadOrderedColumns on a miss and stores the result. ReadOrderedColumns loads the layout into a
 * report template and gathers the bands with CollectDataBands. It flattens each band's controls
 * with CollectControls and asks GetBoundFieldName for each control's field.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraReports.UI;

namespace FenroNor.PlantDataManager.Reports
{
    /// <summary>
    /// Extracts the data column names referenced by a report layout - the bound field names of the data bands' controls.
    /// Parsed layouts are cached per report.
    /// </summary>
    internal static class PlantReporterQueryLayout
    {
        /// <summary>
        /// Keyed by file name plus layout hash. Entries stay until ClearCache, so a changed layout
        /// adds a new key rather than replacing the old one.
        /// </summary>
        private static readonly Dictionary<string, StringCollection> _cache = new Dictionary<string, StringCollection>();
        private static readonly object _cacheLock = new object();

        private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        internal static StringCollection GetOrderedColumns(ReportConfiguration reportConfiguration)
        {
            // A null configuration or a blank layout returns a fresh empty collection and is never
            // cached.
            if (reportConfiguration == null || string.IsNullOrWhiteSpace(reportConfiguration.ReportLayout))
            {
                return new StringCollection();
            }

            // Because the key includes the layout's hash, an edited layout under the same file
            // name misses the cache and is parsed again.
            var cacheKey = $"{reportConfiguration.FileName}|{reportConfiguration.ReportLayout.GetHashCode()}";
            lock (_cacheLock)
            {
                if (_cache.TryGetValue(cacheKey, out var cachedColumns))
                {
                    return cachedColumns;
                }
            }

            // Parsing runs outside the lock, so a slow layout load does not block other callers'
            // lookups.
            var columns = ReadOrderedColumns(reportConfiguration);

            lock (_cacheLock)
            {
                _cache[cacheKey] = columns;
            }

            return columns;
        }

        internal static void ClearCache()
        {
            lock (_cacheLock)
            {
                _cache.Clear();
            }
        }

        private static StringCollection ReadOrderedColumns(ReportConfiguration reportConfiguration)
        {
            var columns = new StringCollection();
            try
            {
                using (var report = new PlantReporter.XtraReportTemplate())
                {
                    // Stops the report from asking for parameter values while the layout is
                    // loaded.
                    report.RequestParameters = false;
                    report.LoadLayoutFromString(reportConfiguration.ReportLayout);

                    // Order controls by their position in the report. 
                    foreach (var band in EnumerateDataBands(report))
                    {
                        var controls = new List<XRControl>();
                        CollectControls(band, controls);

                        // Example: controls at (Top 10, Left 50), (Top 10, Left 5) and (Top 2,
                        // Left 100) sort to (2,100), (10,5), (10,50), which sets the column order
                        // within the band.
                        controls.Sort((a, b) =>
                        {
                            var compare = a.BoundsF.Top.CompareTo(b.BoundsF.Top);
                            return compare != 0 ? compare : a.BoundsF.Left.CompareTo(b.BoundsF.Left);
                        });

                        foreach (var control in controls)
                        {
                            var controlDataMember = GetBoundFieldName(control);
                            // A field already added from an earlier band or control keeps its
                            // first position. Empty names are skipped.
                            if (!string.IsNullOrEmpty(controlDataMember) && !columns.Contains(controlDataMember))
                            {
                                columns.Add(controlDataMember);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the columns gathered so far are returned, and GetOrderedColumns
                // caches them like any other result.
                Log.Warn($"[PlantReporterQueryLayout] failed to read layout columns for report \"{reportConfiguration.Name}\"", ex);
            }

            return columns;
        }

        private static IEnumerable<Band> EnumerateDataBands(XtraReport report)
        {
            var result = new List<Band>();
            CollectDataBands(report.Bands, result);
            return result;
        }

        private static void CollectDataBands(BandCollection bands, List<Band> into)
        {
            if (bands == null)
            {
                return;
            }

            foreach (Band band in bands)
            {
                // Margin bands, page headers and footers, and report headers and footers are
                // skipped, leaving detail, group and other data bands.
                if (band is TopMarginBand || band is BottomMarginBand || band is PageHeaderBand || band is PageFooterBand || band is ReportHeaderBand || band is ReportFooterBand)
                {
                    continue;
                }

                // Bands of a detail report are flattened in place, so their data bands follow in
                // the same depth-first order.
                if (band is DetailReportBand detailReportBand)
                {
                    CollectDataBands(detailReportBand.Bands, into);
                    continue;
                }

                into.Add(band);
            }
        }

        private static void CollectControls(XRControl parent, List<XRControl> into)
        {
            // Depth-first: each control is added before its own children, so controls nested
            // inside containers are included too.
            foreach (XRControl child in parent.Controls)
            {
                into.Add(child);
                CollectControls(child, into);
            }
        }

        private static string GetBoundFieldName(XRControl control)
        {
            // Only the first data binding is used. A blank data member falls through to the
            // expression bindings.
            if (control.DataBindings != null && control.DataBindings.Count > 0)
            {
                var dataMember = control.DataBindings[0].DataMember;
                if (!string.IsNullOrEmpty(dataMember))
                {
                    return dataMember;
                }
            }

            return GetExpressionField(control);
        }

        private static string GetExpressionField(XRControl control)
        {
            if (control.ExpressionBindings != null && control.ExpressionBindings.Count > 0)
            {
                foreach (ExpressionBinding binding in control.ExpressionBindings)
                {
                    if (binding is null)
                    {
                        continue;
                    }

                    try
                    {
                        // Only a bare field reference counts: "[Tag]" yields Tag, while "[A] +
                        // [B]" parses to a different operator type and is skipped. A binding that
                        // fails to parse moves on to the next one.
                        var criteria = CriteriaOperator.TryParse(binding.Expression);
                        if (criteria is OperandProperty operandProperty && !string.IsNullOrEmpty(operandProperty.PropertyName))
                        {
                            return operandProperty.PropertyName;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return null;
        }
    }
}

using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
namespace FenroNor.PlantReporter
{
    using DevExpress.Utils;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using FenroNor.ElriTor.Enums;

    /// <summary>
    /// Subreport der Revisionstabelle. Die Spaltenbreiten ergeben sich aus relativen Weights,
    /// die Tabelle hat eine feste TableWidth von 560 und jede Zeile ist exakt gleich breit.
    /// </summary>
    public class RevisionTableSubreport : XtraReport
    {
        private const float DefaultTableWidth = 560f;
        private const float DefaultRowHeight = 22f;

        // Standard-Spaltenreihenfolge.
        public static readonly RevisionsTableColumns[] DefaultColumns = new[]
        {
            RevisionsTableColumns.VersionNumber,
            RevisionsTableColumns.DateTime,
            RevisionsTableColumns.ChangeDescription,
            RevisionsTableColumns.UserName
        };

        public RevisionTableSubreport() : this(null) { }

        // Baut den Tabellenaufbau. Ist keine Spaltenliste uebergeben, greift das
        // 4-Spalten-Standardlayout.
        public RevisionTableSubreport(IList<RevisionTableColumn> columns)
        {
            BuildLayout(columns ?? GetDefaultColumns());
        }

        /// <summary>
        /// Standard-Spaltenliste (Rev.Nr, Datum, Bezeichnung, Verfasser).
        /// </summary>
        private static IList<RevisionTableColumn> GetDefaultColumns()
        {
            var list = new List<RevisionTableColumn>();
            foreach (var c in DefaultColumns)
            {
                list.Add(CreateDefaultColumn(c, c.Name()));
            }
            return list;
        }

        /// <summary>
        /// Baut die Standard-Eintragung einer Spalte auf: den uebergebenen DataKey, die
        /// Anzeigeueberschrift des Enums als Caption (fuer Rev.Nr "#") sowie Standard-Breite
        /// und -Formatierung.
        /// </summary>
        public static RevisionTableColumn CreateDefaultColumn(RevisionsTableColumns column, string dataKey)
        {
            var caption = (column == RevisionsTableColumns.VersionNumber) ? "#" : column.DisplayName();
            return new RevisionTableColumn(dataKey, caption, DefaultWeight(column), DefaultTextFormatString(column));
        }

        // Relative Standard-Weights der Spalten; sonstige Spalten erhalten den Fallback.
        private static double DefaultWeight(RevisionsTableColumns column)
        {
            switch (column)
            {
                case RevisionsTableColumns.VersionNumber:
                    return 0.03928586687360491;
                case RevisionsTableColumns.DateTime:
                    return 0.1553567286900112;
                case RevisionsTableColumns.ChangeDescription:
                    return 0.11517892020089282;
                case RevisionsTableColumns.UserName:
                    return 0.4901784842354911;
                default:
                    return 0.1;
            }
        }

        private static string DefaultTextFormatString(RevisionsTableColumns column)
        {
            return column == RevisionsTableColumns.DateTime ? "{0:dd.MM.yyyy}" : null;
        }

        private void BuildLayout(IList<RevisionTableColumn> columns)
        {
            float availableWidth = DefaultTableWidth;
            float h = DefaultRowHeight;

            var headerBand = new ReportHeaderBand { HeightF = h };
            headerBand.Controls.Add(CreateRow(columns, availableWidth, h, isHeader: true));

            var detailBand = new DetailBand { HeightF = h };
            detailBand.Controls.Add(CreateRow(columns, availableWidth, h, isHeader: false));

            Bands.AddRange(new Band[] { headerBand, detailBand });
        }

        private static XRTable CreateRow(IList<RevisionTableColumn> columns, float tableWidth, float rowHeight, bool isHeader)
        {
            var table = new XRTable
            {
                WidthF = tableWidth,
                LocationFloat = new DevExpress.Utils.PointFloat(0, 0),
                HeightF = rowHeight,
            };
            table.BeginInit();

            var row = new XRTableRow { HeightF = rowHeight };
            foreach (var col in columns)
            {
                // Jede Zelle erhaelt einen Rahmen auf allen Seiten.
                var cell = new XRTableCell
                {
                    Weight = col.Weight > 0 ? col.Weight : 1.0,
                    Borders = DevExpress.XtraPrinting.BorderSide.Left
                                | DevExpress.XtraPrinting.BorderSide.Right
                                | DevExpress.XtraPrinting.BorderSide.Top
                                | DevExpress.XtraPrinting.BorderSide.Bottom,
                    Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 0, 0, 0, 100)
                };
                cell.StylePriority.UsePadding = false;

                if (isHeader)
                {
                    cell.Text = col.Caption;
                    cell.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold);
                }
                else
                {
                    cell.CanGrow = true;
                    if (!string.IsNullOrEmpty(col.TextFormatString))
                    {
                        cell.TextFormatString = col.TextFormatString;
                    }
                    cell.ExpressionBindings.Add(new ExpressionBinding(
                        "BeforePrint", "Text", "[" + col.DataColumn + "]"));
                }

                row.Cells.Add(cell);
            }

            table.Rows.Add(row);
            table.EndInit();
            return table;
        }

        public string SaveLayoutAsXml()
        {
            var tempFile = Path.GetTempFileName();
            try
            {
                this.SaveLayoutToXml(tempFile);
                return File.ReadAllText(tempFile);
            }
            finally
            {
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }
        }

        public void LoadLayoutFromString(string layout)
        {
            if (string.IsNullOrEmpty(layout))
            {
                return;
            }

            if (PlantProjectConfig.SettingsManager.Instance.TrustedAssemblies != null
                && PlantProjectConfig.SettingsManager.Instance.TrustedAssemblies.Count > 0)
            {
                foreach (var assembly in PlantProjectConfig.SettingsManager.Instance.TrustedAssemblies)
                {
                    DeserializationSettings.RegisterTrustedAssembly(assembly);
                }
            }

            var bytes = System.Text.Encoding.UTF8.GetBytes(layout);
            using (var stream = new MemoryStream(bytes))
            {
                this.LoadLayout(stream);
            }
        }
    }

    /// <summary>
    /// Wert einer einzelnen Spalte im Revisionssubreport.
    /// </summary>
    public struct RevisionTableColumn
    {
        public RevisionTableColumn(string dataColumn, string caption)
            : this(dataColumn, caption, 0, null)
        {
        }

        public RevisionTableColumn(string dataColumn, string caption, double weight, string textFormatString)
        {
            DataColumn = dataColumn;
            Caption = caption;
            Weight = weight;
            TextFormatString = textFormatString;
        }

        public string DataColumn { get; }
        public string Caption { get; }
        public double Weight { get; }
        public string TextFormatString { get; }
    }
}

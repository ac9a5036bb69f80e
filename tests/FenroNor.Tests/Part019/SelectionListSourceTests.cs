/*
 * Builds a two-row workbook on disk and checks that the current and the V1 Excel selection-list
 * settings read the same value and description pairs from it.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using FenroNor.PlantProjectConfig.Configs.SelectionListSettings;
using FenroNor.PlantProjectConfig.Utilities;
using Xunit;

namespace FenroNor.Tests.Part019
{
    public class SelectionListSourceTests
    {
        /// <summary>
        /// Writes a sheet named Pumps, with Tag and Text headers over two rows, into a new
        /// temporary folder and returns the workbook path. The sheet and column names must match
        /// the names the test puts into both settings objects.
        /// </summary>
        private static string PumpsWorkbook()
        {
            string file = Path.Combine(TestPaths.NewTempDir("sl_xlsx_"), "Pumps.xlsx");
            var table = new DataTable("Pumps");
            table.Columns.Add("Tag", typeof(string));
            table.Columns.Add("Text", typeof(string));
            table.Rows.Add("P-1", "Feed pump");
            table.Rows.Add("P-2", "Spare pump");
            // The same path goes to the utility's constructor and to the save call.
            new ExcelXlsxUtility(file).SaveDataTablesToExcel(new List<DataTable> { table }, file, new ExportDataSetDefinitions());
            return file;
        }

        [Fact]
        public void AnExcelSheetWithAHeaderRowGivesEveryDataRow()
        {
            string workbook = PumpsWorkbook();
            var settings = new ExcelSLSettings { FileName = workbook, SheetName = "Pumps", HasHeaderRow = true, DataColumnName = "Tag", DescriptionColumnName = "Text" };
            var oldSettings = new PlantProjectConfig.Configs.SelectionListSettings.V1.ExcelSLSettings { FileName = workbook, SheetName = "Pumps", HasHeaderRow = true, DataColumnName = "Tag", DescriptionColumnName = "Text" };

            // Each value is joined to its description, so P-1 with Feed pump becomes "P-1:Feed
            // pump". The expected list follows the sheet's row order and has no entry for the
            // header row.
            Assert.Equal(new[] { "P-1:Feed pump", "P-2:Spare pump" }, settings.GetSLValues().Select(v => v.Value + ":" + v.Description));
            Assert.Equal(new[] { "P-1:Feed pump", "P-2:Spare pump" }, oldSettings.GetSLValues().Select(v => v.Value + ":" + v.Description));
        }
    }
}

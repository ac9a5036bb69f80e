/*
 * Writes a fresh project folder: Project.xml naming a PnId part and a Piping part, and a PnId
 * database with two pumps and one pipe line. It hands back the folder and, through out parameters,
 * the row ids of the first pump and of the line. Create only writes files. Open also makes the
 * folder the current project, so its callers must close it with PlantApplication.CloseProject.
 */
using System;
using System.IO;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;

namespace FenroNor.Tests.Part014
{
    /// <summary>
    /// Lays out a Plant project folder as the host stand-in reads it: Project.xml, and a P&amp;ID part
    /// whose database has EngineeringItems &gt; Equipment and PipeLines rows.
    /// </summary>
    internal static class TestProject
    {
        public static string Create(out int pumpRowId, out int lineRowId)
        {
            // The Piping part's Plant 3D Models folder is named in Project.xml but not created.
            string folder = TestPaths.NewTempDir("plant_");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<PlantProject Name=\"Demo\" Description=\"Test plant\" Version=\"8.0\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectPart Name=\"Piping\" Folder=\"Plant 3D Models\" />" +
                "</PlantProject>");

            var db = new PnPDatabase();
            var items = new PnPTable("EngineeringItems", db.Tables[PnPDatabase.PnPBase], false);
            db.Tables.Add(items);
            // Tag and PET_GUID sit on EngineeringItems, so Equipment rows inherit them alongside
            // their own Flow column.
            items.Columns.Add(new PnPColumn("Tag", typeof(string)));
            items.Columns.Add(new PnPColumn("PET_GUID", typeof(string)));
            var equipment = new PnPTable("Equipment", items, false);
            db.Tables.Add(equipment);
            equipment.Columns.Add(new PnPColumn("Flow", typeof(double)));
            // PipeLines derives straight from PnPBase and has no Tag column. The line row gets
            // only a Size.
            var lines = new PnPTable("PipeLines", db.Tables[PnPDatabase.PnPBase], false);
            db.Tables.Add(lines);
            lines.Columns.Add(new PnPColumn("Size", typeof(string)));

            // Only P-101's id is returned; P-102 is added without keeping its id.
            pumpRowId = AddRow(equipment, "Tag", "P-101", "Flow", 12.5);
            AddRow(equipment, "Tag", "P-102", "Flow", 3.0);
            lineRowId = AddRow(lines, "Size", "DN50");
            // The database is saved before returning so that opening the project reads these rows.
            db.SaveAs(Path.Combine(folder, "ProcessPower.dcf"));
            return folder;
        }

        public static string Open(out int pumpRowId, out int lineRowId)
        {
            string folder = Create(out pumpRowId, out lineRowId);
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            return folder;
        }

        /// <summary>
        /// The values arrive as alternating column name and value. The row id is returned after the
        /// row is added.
        /// </summary>
        private static int AddRow(PnPTable table, params object[] values)
        {
            PnPRow row = table.NewRow();
            for (int i = 0; i < values.Length; i += 2)
            {
                row[(string)values[i]] = values[i + 1];
            }

            table.Rows.Add(row);
            return row.RowId;
        }
    }
}

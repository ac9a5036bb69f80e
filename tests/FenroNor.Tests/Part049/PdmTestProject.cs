using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.AcPlant.ACP;
using FenroNor.AcPlant.Database;
using FenroNor.PlantDataManagerPlugin;
using FenroNor.Tests.Part017;
using Microsoft.Win32;
using Xunit;

namespace FenroNor.Tests.Part049
{
    /// <summary>
    /// A Plant project as the host stand-in reads it, for the data manager plug-in: a P&amp;ID part
    /// (and an empty piping part) with one drawing (PID DWG/D-1.dwg) holding pump P-101 (placed, Description "old", Flow 10), and the
    /// product's ACP database with a not placed hand valve HV-1.
    /// </summary>
    internal static class PdmTestProject
    {
        public const string DrawingFile = "PID DWG/D-1.dwg";

        public static string Create(out int pumpRowId)
        {
            string folder = TestPaths.NewTempDir("plant049_");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));
            File.WriteAllText(Path.Combine(folder, DrawingFile), "");
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<PlantProject Name=\"Demo\" Description=\"Test plant\" Version=\"24.3\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectPart Name=\"Piping\" Folder=\"Plant 3D Models\" Database=\"Piping.dcf\" />" +
                "<ProjectPart Name=\"Misc\" Folder=\".\" />" +
                "</PlantProject>");

            var pid = new PnPDatabase();
            PnPTable root = pid.Tables[PnPDatabase.PnPBase];
            PnPTable drawings = AddTable(pid, "PnPDrawings", root, "PnPDrawingGuid", typeof(string), "Number", typeof(string));
            PnPTable links = AddTable(pid, "PnPDataLinks", root, "RowId", typeof(int), "DwgId", typeof(int));
            PnPTable items = AddTable(pid, "EngineeringItems", root, "Tag", typeof(string), "Description", typeof(string));
            PnPTable equipment = AddTable(pid, "Equipment", items, "Type", typeof(string), "Flow", typeof(double));
            pumpRowId = AddRow(equipment, "Tag", "P-101", "Description", "old", "Type", "P", "Flow", 10.0);
            // The drawing's id in the project is that of its row.
            AddRow(links, "RowId", pumpRowId, "DwgId", AddRow(drawings, "PnPDrawingGuid", DrawingGuid, "Number", "D-1"));
            pid.SaveAs(Path.Combine(folder, "ProcessPower.dcf"));

            Directory.CreateDirectory(Path.Combine(folder, "Plant 3D Models"));
            var piping = new PnPDatabase();
            AddTable(piping, "Pipe", piping.Tables[PnPDatabase.PnPBase], "Tag", typeof(string));
            piping.SaveAs(Path.Combine(folder, "Piping.dcf"));

            var acp = new PnPDatabase();
            PnPTable acpRoot = acp.Tables[PnPDatabase.PnPBase];
            acpRoot.Columns.Add(new PnPColumn(ACPDatabase.ObjectTypeColumn, typeof(int)));
            PnPTable valves = AddTable(acp, "HandValves", acpRoot, "Tag", typeof(string));
            // The part's classes, as the product makes its ACP database (PlantDatabase.CreateACPDatabase).
            AddTable(acp, "Equipment", AddTable(acp, "EngineeringItems", acpRoot, "Tag", typeof(string), "Description", typeof(string)), "Type", typeof(string), "Flow", typeof(double));
            // The drawings table with the columns of the part's, as the host's part schema has them.
            AddTable(acp, "PnPDrawings", acpRoot, "PnPDrawingGuid", typeof(string), "Number", typeof(string), "PnPTimestampGuid", typeof(Guid), "CloudMasterId", typeof(string),
                "CloudSequenceId", typeof(long), "CloudCheckedOut", typeof(string), "VaultFileMasterId", typeof(int), "PnPType", typeof(string), "Dwg Name", typeof(string),
                "Title", typeof(string), "Path", typeof(string), "PnPRelativePath", typeof(string), "PnPUnc", typeof(string), "PnPParentGuid", typeof(string));
            AddTable(acp, "PnPDataLinks", acpRoot, "RowId", typeof(int), "DwgId", typeof(int));
            AddTable(acp, "ACPRelationshipTypes", acpRoot, "Owner", typeof(string), "Owned", typeof(string));
            AddRow(valves, "Tag", "HV-1", ACPDatabase.ObjectTypeColumn, 3);
            Directory.CreateDirectory(Path.Combine(folder, "ACPlantTools"));
            acp.SaveAs(Path.Combine(folder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName));
            return folder;
        }

        /// <summary>The global id the host stand-in gives D-1.dwg (from its path in the project).</summary>
        public static string DrawingGuid
        {
            get
            {
                using (var md5 = System.Security.Cryptography.MD5.Create())
                {
                    return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(DrawingFile.ToUpperInvariant()))).ToString();
                }
            }
        }

        /// <summary>
        /// Runs <paramref name="action"/> on a UI thread of its own (<paramref name="onForm"/> acts on each window shown, else it
        /// is closed), then closes the current project, drops the plug-in's palette set (its window belongs to that thread,
        /// which ends: the next test's manager makes its own) and puts back the plug-in's first-start mark in the user's registry.
        /// </summary>
        public static void RunInHost(Action action, Action<Form> onForm = null)
        {
            const string firstStartKey = @"Software\FenroNor\PlantTools\PlantDataManager";
            bool hadKey, hadValue;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(firstStartKey))
            {
                hadKey = key != null;
                hadValue = key?.GetValue("FirstStartDone") != null;
            }
            try
            {
                WinFormsThread.Run(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        PlantApplication.CloseProject();
                        Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "PlantDataManager")?.Dispose();
                        typeof(Manager).GetField("_paletteSet", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Manager.Instance, null);
                    }
                }, onForm ?? (top => top.Close()));
            }
            finally
            {
                if (!hadKey)
                    Registry.CurrentUser.DeleteSubKeyTree(firstStartKey, false);
                else if (!hadValue)
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(firstStartKey, true))
                        key?.DeleteValue("FirstStartDone", false);
            }
        }

        /// <summary>Runs <paramref name="action"/> as <see cref="RunInHost"/> does and asserts that it showed no window (an error) on the way.</summary>
        public static void RunInHostShowingNoWindow(Action action)
        {
            var shown = new List<string>();
            string[] opened = null;
            RunInHost(() =>
            {
                action();
                opened = shown.ToArray();
            }, top => { shown.AddRange(WinFormsThread.Texts(top)); top.Close(); });

            Assert.True(opened.Length == 0, string.Join("\n", opened));
        }

        internal static PnPTable AddTable(PnPDatabase db, string name, PnPTable baseTable, params object[] columns)
        {
            var table = new PnPTable(name, baseTable, false);
            db.Tables.Add(table);
            for (int i = 0; i < columns.Length; i += 2)
            {
                table.Columns.Add(new PnPColumn((string)columns[i], (Type)columns[i + 1]));
            }

            return table;
        }

        internal static int AddRow(PnPTable table, params object[] values)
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

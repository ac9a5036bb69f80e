using System;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.AcPlant.Database;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantSpecDriven;

namespace FenroNor.Tests.Part036
{
    /// <summary>
    /// A project laid out with the host stand-in, with a P&amp;ID part (a pump and a line) and a
    /// Piping part (a pump), and the plug-in started on it as it goes on after a valid licence check.
    /// </summary>
    internal static class PsdTestProject
    {
        public static int PidPumpRowId;
        public static int P3dPumpRowId;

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

        public static string Create()
        {
            string folder = TestPaths.NewTempDir("plant036_");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));
            Directory.CreateDirectory(Path.Combine(folder, "Plant 3D Models"));
            File.WriteAllText(Path.Combine(folder, "PID DWG", "PID-001.dwg"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "Plant 3D Models", "Model-001.dwg"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<Project Name=\"Demo\" Description=\"Test plant\" Version=\"24.3\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectPart Name=\"Piping\" Folder=\"Plant 3D Models\" Database=\"Piping.dcf\" />" +
                "<ProjectName>Demo</ProjectName>" +
                "<ProjectParts>" +
                "<ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" />" +
                "<ProjectPart name=\"Piping\" relativeFileName=\"PipingPart.xml\" />" +
                "<ProjectPart name=\"Misc\" relativeFileName=\"MiscPart.xml\" />" +
                "</ProjectParts>" +
                "</Project>");

            var pid = new PnPDatabase();
            PnPTable pidItems = AddTable(pid, "EngineeringItems", pid.Tables[PnPDatabase.PnPBase], "Tag", typeof(string), "Description", typeof(string));
            PnPTable pidEquipment = AddTable(pid, "Equipment", pidItems);
            AddTable(pid, "PipeLines", pid.Tables[PnPDatabase.PnPBase], "Tag", typeof(string));
            PidPumpRowId = AddRow(pidEquipment, "Tag", "P-101", "Description", "Feed pump");
            pid.SaveAs(Path.Combine(folder, "ProcessPower.dcf"));

            var piping = new PnPDatabase();
            PnPTable p3dItems = AddTable(piping, "EngineeringItems", piping.Tables[PnPDatabase.PnPBase], "Tag", typeof(string), "Description", typeof(string), "PIDPnPID", typeof(string));
            PnPTable p3dEquipment = AddTable(piping, "Equipment", p3dItems);
            AddTable(piping, "Pipe", p3dItems);
            P3dPumpRowId = AddRow(p3dEquipment, "Tag", "P-101", "Description", "Old text");
            piping.SaveAs(Path.Combine(folder, "Piping.dcf"));
            return folder;
        }

        /// <summary>Adds the Misc part, which lists the project's zip of link configurations, so that they are kept for the next opening.</summary>
        public static void AddMiscPart(string folder)
        {
            string projectFile = Path.Combine(folder, "Project.xml");
            File.WriteAllText(projectFile, File.ReadAllText(projectFile).Replace("<ProjectName>", "<ProjectPart Name=\"Misc\" Folder=\"Related Files\" Database=\"Misc.dcf\" /><ProjectName>"));
        }

        /// <summary>A working copy of the project on the host stand-in's local document service, whose store is <paramref name="store"/>: only the files at the top are there, the others only on the server.</summary>
        public static string CloudWorkingCopy(string store)
        {
            string folder = TestPaths.NewTempDir("plant036w_");
            foreach (string file in Directory.GetFiles(store))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }

            File.WriteAllText(Path.Combine(folder, "DocumentServer.slnk"), $"<DocumentServerLink><CloudDocumentService Name=\"Cloud\" Folder=\"{store}\" /></DocumentServerLink>");
            return folder;
        }

        /// <summary>Saves a spec-driven link configuration (valves, no data source yet) and a non-spec-driven one (P&amp;ID equipment to 3D equipment, Tag and Description mapped) in the open project's zip and lists both.</summary>
        public static void AddLinkConfigurations()
        {
            SettingsManager.Instance.OpenZipFile();
            try
            {
                var specDriven = SpecDrivenLinkConfiguration.CreateNew();
                specDriven.Name = "Valves";
                string specDrivenFile = specDriven.Save();

                var nonSpecDriven = NonSpecDrivenLinkConfiguration.CreateNew();
                nonSpecDriven.Name = "Pumps";
                nonSpecDriven.PIDClassName = "Equipment";
                nonSpecDriven.P3DClassName = "Equipment";
                nonSpecDriven.P3D_PIDPnPIDProperty = "PIDPnPID";
                nonSpecDriven.PIDToP3DPropertiesMap.Add(new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PropertyPair { PIDProperty = "Tag", P3DProperty = "Tag", MapProperty = true, UseForInconsistencyCheck = true });
                nonSpecDriven.PIDToP3DPropertiesMap.Add(new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PropertyPair { PIDProperty = "Description", P3DProperty = "Description", MapProperty = true, UseForInconsistencyCheck = true });
                string nonSpecDrivenFile = nonSpecDriven.Save();

                // The saved paths hold the code's backslashes, at which Mono's Path does not split.
                SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.Add(specDrivenFile.Replace('\\', '/'), true);
                SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.Add(nonSpecDrivenFile.Replace('\\', '/'), true);
                SettingsManager.Instance.SpecDrivenLinkConfigurationCollection.Save(true);
            }
            finally
            {
                SettingsManager.Instance.CloseZipFile();
            }
        }

        /// <summary>Opens the model drawing and places the 3D pump in it: an entity linked to its row, whose link property is set.</summary>
        public static void PlaceP3dPump(ProjectManager projectManager, string pidPnPId)
        {
            var part = projectManager.PipingProjectPartManager;
            var drawing = part.Project.GetPnPDrawingFiles().Single();
            var document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Open(drawing.AbsoluteFileName, false);
            using (var tr = document.Database.TransactionManager.StartTransaction())
            {
                var space = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)tr.GetObject(document.Database.CurrentSpaceId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
                var pump = new Autodesk.ProcessPower.PnP3dObjects.Part();
                space.AppendEntity(pump);
                tr.AddNewlyCreatedDBObject(pump, true);
                tr.Commit();
                part.DataLinksManager.Link(pump.ObjectId, P3dPumpRowId, drawing.Id);
            }

            part.DataLinksManager.GetPnPDatabase().GetRow(P3dPumpRowId)["PIDPnPID"] = pidPnPId;
        }

        private static void Invoke(string method) =>
            typeof(Manager).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Manager.Instance, null);

        private static void SetCurrentProjectManager(ProjectManager projectManager) =>
            typeof(Manager).GetProperty(nameof(Manager.CurrentProjectManager), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(Manager.Instance, projectManager);

        /// <summary>
        /// Opens the project in the host and starts the plug-in's project manager on it, as
        /// Manager.LoadCurrentProject goes on after a valid licence check; then adds the link
        /// configurations (the project's zip exists once the project manager has opened it) and
        /// reloads them, as the main window does after adding one. <paramref name="addLinkConfigurations"/>
        /// adds others in their place.
        /// </summary>
        public static ProjectManager Open(string folder, Action addLinkConfigurations = null)
        {
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            Invoke("RaiseCurrentProjectChangingEvent");
            var projectManager = new ProjectManager(PlantApplication.CurrentProject);
            SetCurrentProjectManager(projectManager);
            Invoke("RaiseCurrentProjectChangedEvent");
            (addLinkConfigurations ?? AddLinkConfigurations)();
            projectManager.ConfigsMng.ReloadLinkHandlers(false);
            return projectManager;
        }

        /// <summary>Shows the palette as its command does (hidden first: the command toggles it) and gives its tree control.</summary>
        public static FenroNor.PlantSpecDriven.Tree.TreeUserControl ShowPalette()
        {
            Manager.HidePalette();
            new PlantSpecDrivenCommands().PelberaPSDPaletteCommand();
            return System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Visible)
                .SelectMany(Part017.WinFormsThread.Find<FenroNor.PlantSpecDriven.Tree.TreeUserControl>).Single();
        }

        /// <summary>
        /// Closes the plug-in's project as Manager.CloseProject does, then the host's project. The
        /// inconsistencies palette, which the plug-in keeps for the whole session, is forgotten as
        /// well, and the windows of this UI thread are disposed: the next test makes its windows on
        /// a UI thread of its own.
        /// </summary>
        public static void Close()
        {
            Invoke("CloseProject");
            foreach (string field in new[] { "_inconsistenciesPalette", "_inconsistenciesUserControl" })
            {
                typeof(Manager).GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            }

            // The plug-in's message window (InvokeHelper) is made on the UI thread that first posts to it; the next test's thread makes its own.
            typeof(InvokeHelper).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);

            // The palettes stay open in the program; here their windows go with the UI thread that made them.
            foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => !f.InvokeRequired).ToList())
            {
                form.Dispose();
            }

            foreach (var document in Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Cast<Autodesk.AutoCAD.ApplicationServices.Document>().ToList())
            {
                document.CloseAndDiscard();
            }

            PlantApplication.CloseProject();
            // The settings hub keeps the folder of the last project that read its link configurations.
            FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfigurationCollection.ProjectFolderPath = null;
        }
    }
}

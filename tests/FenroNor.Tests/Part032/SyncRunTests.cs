/*
 * Builds Plant projects on disk, writes sync configurations and runs the sync manager's presync
 * and synchronise against them, then reads the projects back to check the result. CreateProject
 * writes a small project file, creates the P&ID part's database and style drawing, and adds the
 * given properties and file name formats. The other helpers add database classes, selection lists,
 * relationship types, drawings and iso style files. Each test follows the same order: create
 * source and targets, save a configuration with only the categories under test switched on, build
 * the manager, call Presync, then Synchronize, which also checks in. The read-back helpers load
 * each project afresh from disk and return sorted strings, so the comparisons do not depend on
 * storage order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.ACP;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using Xunit;

namespace FenroNor.Tests.Part032
{
    /// <summary>
    /// PlantSync's job behind its licence check: the synchronisation run that its window starts
    /// (the sync manager as the plug-in's manager creates it, a saved sync configuration, a source
    /// and target projects laid out with the host stand-in), the presync preview, then the
    /// synchronisation with its backup and its results.
    /// </summary>
    [Collection("PlantApplication")]
    public class SyncRunTests
    {
        /// <summary>
        /// A project with P&amp;ID, piping and ortho parts, its database and symbol and style
        /// drawing; its P&amp;ID part holds the given project and drawing properties ("Category/Property")
        /// and drawing file name formats ("Name/Type/Length/Delimiter").
        /// </summary>
        internal static string CreateProject(string name, string[] projectProperties, string[] drawingProperties, params string[] fileNameFormats)
        {
            // Each project gets its own new temporary folder, so the part folders and databases
            // named in the XML never collide between projects.
            string file = Path.Combine(TestPaths.NewTempDir("plant032_"), "Project.xml");
            File.WriteAllText(file,
                "<PlantProject Name=\"" + name + "\" Version=\"92\" Standard=\"ISO\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectPart Name=\"Piping\" Folder=\"Plant 3D Models\" Database=\"Piping.dcf\" />" +
                "<ProjectPart Name=\"Ortho\" Folder=\"Orthos\" />" +
                "</PlantProject>");
            // Loading the project resolves the PnId part. Its DataCacheFile and
            // SymbolAndStyleCacheFile name where the empty database and the style drawing are
            // saved next.
            var pnid = (PnIdProject)PlantProject.LoadProject(file, false).ProjectParts["PnId"];
            new PnPDatabase().SaveAs(pnid.DataCacheFile);
            // The true argument builds a default drawing, which is saved at the newest DWG version
            // as the part's symbol and style drawing.
            new Database(true, true).SaveAs(pnid.SymbolAndStyleCacheFile, DwgVersion.Newest);
            foreach (string[] p in projectProperties.Select(p => p.Split('/')))
                pnid.AddProjectProperty(new ProjectProperty(p[0], p[1]));
            foreach (string[] p in drawingProperties.Select(p => p.Split('/')))
                pnid.AddDrawingProperty(new DrawingProperty(p[0], p[1]));
            foreach (string[] f in fileNameFormats.Select(f => f.Split('/')))
                pnid.AddFileFormatEntry(new FileNameFormat(f[0], f[1], int.Parse(f[2]), f[3], true));
            return file;
        }

        internal static string[] ProjectProperties(string projectFile)
        {
            Project pnid = PlantProject.LoadProject(projectFile, false).ProjectParts["PnId"];
            // Flattens every project category's properties to "Category/Property" and sorts them,
            // e.g. Site with Area and Unit gives "Site/Area", "Site/Unit".
            return pnid.GetProjectCategoryMetadata().SelectMany(c => pnid.GetProjectPropertyMetadata(c.Name).Select(p => c.Name + "/" + p.Name)).OrderBy(s => s).ToArray();
        }

        private static string[] DrawingProperties(string projectFile)
        {
            Project pnid = PlantProject.LoadProject(projectFile, false).ProjectParts["PnId"];
            // Same shape as ProjectProperties, but over the drawing categories and properties.
            return pnid.GetDrawingCategoryMetadata().SelectMany(c => pnid.GetDrawingPropertyMetadata(c.Name).Select(p => c.Name + "/" + p.Name)).OrderBy(s => s).ToArray();
        }

        private static string[] FileNameFormats(string projectFile) =>
            ((PnIdProject)PlantProject.LoadProject(projectFile, false).ProjectParts["PnId"]).GetFileFormatNames()
                .Select(f => f.Name + "/" + f.Type + "/" + f.Length + "/" + f.Delimiter).OrderBy(s => s).ToArray();

        /// <summary>A configuration that adds, removes (and overwrites) the chosen kinds of settings, with a backup, saved as its editor saves it.</summary>
        private static string SaveConfiguration(bool projectProperties, bool drawingProperties, bool fileNameFormats)
        {
            var config = SyncConfiguration.CreateNewSyncConfig(TestPaths.NewTempDir("pscf032_"));
            // The chained assignments switch both adding and removing on or off together for each
            // kind. File name formats overwrite changed entries instead of removing missing ones.
            config.ProjectCategsProps.AddMissingItems = config.ProjectCategsProps.RemoveItemsNotInSource = projectProperties;
            config.DrawingCategsProps.AddMissingItems = config.DrawingCategsProps.RemoveItemsNotInSource = drawingProperties;
            config.FileNameFormats.AddMissingItems = config.FileNameFormats.OverwriteExistingItems = fileNameFormats;
            config.Backup = true;
            // Writes the configuration into its own temporary folder. The manager later reads it
            // back from FullFileName.
            config.ToXmlFile();
            return config.FullFileName;
        }

        /// <summary>The sync manager as the plug-in's manager creates it and the main window fills it.</summary>
        internal static SyncManager CreateSyncManager(string configFile, string source, params string[] targets)
        {
            var manager = new SyncManager();
            // The configuration is read from the file, just as a saved configuration would be.
            manager.SetSyncConfiguration(configFile);
            manager.SourceProjectPath = source;
            manager.TargetProjects = new StringCollection();
            // Targets keep this order. The test with an unloadable target relies on the results
            // following it.
            manager.TargetProjects.AddRange(targets);
            return manager;
        }

        /// <summary>The changes that the presync lists for a category (unchanged fields left out), each named by <paramref name="name"/>; null when the category isn't listed.</summary>
        private static string[] Changes(ProjectPresyncResult result, string categoryText, Func<SyncItem, SyncItemField, string> name)
        {
            // Searches every level of the preview tree and takes the first entry with this display
            // name that carries a category. Returning null when none matches lets Assert.Empty
            // tell "listed with no changes" apart from "not listed at all".
            PresyncResultItem entry = Flatten(result.PresyncResultItems).FirstOrDefault(i => i.DisplayName == categoryText && i.SyncCategoryBase != null);
            // Each changed field becomes "name=Status", sorted. For example, a target-only
            // Old/Obsolete gives "Old/Obsolete=Deleted".
            return entry?.SyncCategoryBase.SyncItems.SelectMany(i => i.Fields.Where(f => f.Status != SyncStatus.NotModified).Select(f => name(i, f) + "=" + f.Status))
                .OrderBy(s => s).ToArray();
        }

        /// <summary>A property field: its category and the property's name.</summary>
        private static string Property(SyncItem item, SyncItemField field) =>
            item.Name + "/" + (field.Status == SyncStatus.New ? field.NewValue : field.ActualValue);

        private static IEnumerable<PresyncResultItem> Flatten(IEnumerable<PresyncResultItem> items) =>
            items.SelectMany(i => new[] { i }.Concat(Flatten(i.Children)));

        /// <summary>The items that the presync of a manager with one target lists under the project's folder structure.</summary>
        internal static IEnumerable<SyncItem> FolderItems(SyncManager manager) =>
            Flatten(Assert.Single(manager.GetPresyncResult()).PresyncResultItems)
                .Where(i => i.DisplayName == PlantToolsResources.ProjectFolderStructureText && i.SyncCategoryBase != null).SelectMany(i => i.SyncCategoryBase.SyncItems);

        /// <summary>Synchronizes with the plug-in's default backup settings, then checks in, as the manager does after a confirmed presync.</summary>
        internal static List<ProjectSyncResult> Synchronize(SyncManager manager)
        {
            // A fresh PSSettings supplies the default backup path and zip choice, not the shared
            // manager's settings, which another test changes.
            var settings = new PSSettings();
            List<ProjectSyncResult> results = manager.Synchronize(settings.BackupPath, settings.CreateBackupZipFile);
            manager.CheckIn();
            return results;
        }

        [Fact]
        public void PresyncListsWhatDiffersInTheChosenCategoriesAndNothingWhereTheyAgree()
        {
            // Project properties: the source adds Site/Unit and Process/Fluid, and the target's
            // Old/Obsolete has no source match. File name formats: Area is new, and Number's
            // length is 5 against 4.
            string source = CreateProject("Source", new[] { "Site/Area", "Site/Unit", "Process/Fluid" }, new[] { "Sheet/Revision", "Sheet/Title" }, "Area/Text/3/-", "Number/Seq/5/-");
            string target = CreateProject("Target", new[] { "Site/Area", "Old/Obsolete" }, new[] { "Sheet/Revision", "Sheet/Title" }, "Number/Seq/4/-");
            // All three kinds are chosen, so each category under test is listed in the preview.
            SyncManager manager = CreateSyncManager(SaveConfiguration(true, true, true), source, target);

            manager.Presync();

            ProjectPresyncResult result = Assert.Single(manager.GetPresyncResult());
            Assert.False(result.IsErrorState);
            Assert.True(result.HasChanges);
            // Site/Area is in both projects and unchanged, so it is left out of the list.
            Assert.Equal(new[] { "Old/Obsolete=Deleted", "Process/Fluid=New", "Site/Unit=New" }, Changes(result, PlantToolsResources.ProjectPropertiesText, Property));
            Assert.Equal(new[] { "Area=New", "Number=Modified" }, Changes(result, PlantToolsResources.FileNameFormat, (i, f) => f.Name));
            // The drawing properties agree: listed, with nothing to change.
            Assert.Empty(Changes(result, PlantToolsResources.DrawingPropertiesText, Property));
        }

        [Fact]
        public void SynchronizeMakesTheChosenSettingsEqualAfterABackupOfTheTarget()
        {
            string source = CreateProject("Source", new[] { "Site/Area", "Site/Unit", "Process/Fluid" }, new[] { "Sheet/Title" }, "Area/Text/3/-", "Number/Seq/5/-");
            // The drawing properties differ (Title against Revision). Only the unchosen kind
            // remains different after syncing.
            string target = CreateProject("Target", new[] { "Site/Area", "Old/Obsolete" }, new[] { "Sheet/Revision" }, "Number/Seq/4/-");
            // The target file's text before the sync. The backup copy must equal it.
            string targetFileBefore = File.ReadAllText(target);
            // Project properties and file name formats are chosen, with a backup. Drawing
            // properties are not chosen.
            SyncManager manager = CreateSyncManager(SaveConfiguration(true, false, true), source, target);
            manager.Presync();

            ProjectSyncResult result = Assert.Single(Synchronize(manager));

            Assert.Equal(SyncResultType.Success, result.ResultType);
            Assert.Equal(ProjectProperties(source), ProjectProperties(target));
            Assert.Equal(FileNameFormats(source), FileNameFormats(target));
            // Drawing properties weren't chosen: the target keeps its own.
            Assert.Equal(new[] { "Sheet/Revision" }, DrawingProperties(target));
            // The backup (default: [PP]/PlantSyncBackups/<date>-<time>/BackupFiles) holds the target as it was.
            string backup = Assert.Single(Directory.GetDirectories(Path.Combine(Path.GetDirectoryName(target), "PlantSyncBackups"), "BackupFiles", SearchOption.AllDirectories));
            Assert.Equal(targetFileBefore, File.ReadAllText(Path.Combine(backup, "Project.xml")));
            // The P&ID database is backed up beside the project file.
            Assert.True(File.Exists(Path.Combine(backup, "ProcessPower.dcf")));
            // One result a chosen category.
            Assert.Equal(new[] { PlantToolsResources.FileNameFormat, PlantToolsResources.ProjectCategAndPropText }.OrderBy(s => s),
                result.CategoriesResults.Select(c => c.CategoryName).OrderBy(s => s));
            Assert.All(result.CategoriesResults, c => Assert.Equal(SyncResultType.Success, c.ResultType));
        }

        [Fact]
        public void SynchronizeAppliesTheProjectCategoriesAfterOneThatTheUserLeftOut()
        {
            string source = CreateProject("Source", new[] { "Site/Area", "Site/Unit", "Process/Fluid" }, new string[0]);
            string target = CreateProject("Target", new[] { "Site/Area", "Old/Obsolete" }, new string[0]);
            // Only project properties are chosen, so Site, Process and Old take part.
            SyncManager manager = CreateSyncManager(SaveConfiguration(true, false, false), source, target);
            manager.Presync();
            PresyncResultItem entry = Flatten(Assert.Single(manager.GetPresyncResult()).PresyncResultItems)
                .First(i => i.DisplayName == PlantToolsResources.ProjectPropertiesText && i.SyncCategoryBase != null);
            // The user leaves out the first category (Site) in the preview.
            entry.SyncCategoryBase.SyncItems.First(i => i.Name == "Site").DisabledFromPresnc = true;

            ProjectSyncResult result = Assert.Single(Synchronize(manager));

            Assert.Equal(SyncResultType.Success, result.ResultType);
            Assert.Equal(new[] { "Process/Fluid", "Site/Area" }, ProjectProperties(target));
        }

        /// <summary>Adds a class (a table derived from <paramref name="baseClass"/>) with string columns to the P&amp;ID database of the project.</summary>
        private static void AddClass(string projectFile, string name, string baseClass, params string[] columns) =>
            AddDatabaseClass(Path.Combine(Path.GetDirectoryName(projectFile), "ProcessPower.dcf"), name, baseClass, columns);

        /// <summary>Adds a class (a table derived from <paramref name="baseClass"/>) with string columns to the database <paramref name="file"/>.</summary>
        private static void AddDatabaseClass(string file, string name, string baseClass, params string[] columns)
        {
            PnPDatabase db = PnPDatabase.Open(file);
            // The new table derives from the named base table, and the false is passed as it
            // stands. It is added to the database before its columns, and the file is saved over
            // itself.
            var table = new PnPTable(name, db.Tables[baseClass], false);
            db.Tables.Add(table);
            foreach (string column in columns)
                table.Columns.Add(new PnPColumn(column, typeof(string)));
            db.SaveAs(file);
        }

        [Fact]
        public void SynchronizeAddsTheClassesAndPropertiesThatTheTargetLacksAndRemovesTheOthers()
        {
            string source = CreateProject("Source", new string[0], new string[0]);
            string target = CreateProject("Target", new string[0], new string[0]);
            foreach (string project in new[] { source, target })
                AddClass(project, "EngineeringItems", PnPDatabase.PnPBase, "Tag");
            AddClass(source, "Equipment", "EngineeringItems", "Type");
            AddClass(target, "Obsolete", "EngineeringItems");
            var config = SyncConfiguration.CreateNewSyncConfig(TestPaths.NewTempDir("pscf032_"));
            // Adds missing classes, removes classes the source lacks, and adds missing properties.
            // Equipment with Type should appear in the target and Obsolete should go.
            config.PidClasses.Classes.AddMissingItems = config.PidClasses.Classes.RemoveItemsNotInSource = config.PidClasses.Properties.AddMissingItems = true;
            config.ToXmlFile();
            SyncManager manager = CreateSyncManager(config.FullFileName, source, target);
            manager.Presync();

            ProjectSyncResult result = Assert.Single(Synchronize(manager));

            Assert.Equal(SyncResultType.Success, result.ResultType);
            PnPDatabase classes = PnPDatabase.Open(Path.Combine(Path.GetDirectoryName(target), "ProcessPower.dcf"));
            Assert.True(classes.Tables["Equipment"].IsKindOf("EngineeringItems"));
            Assert.True(classes.Tables["Equipment"].Columns.Contains("Type"));
            Assert.False(classes.Tables.Contains("Obsolete"));
        }

        [Fact]
        public void PresyncListsAPipingClassThatTheTargetLacksWithItsProperties()
        {
            string source = CreateProject("Source", new string[0], new string[0]);
            string target = CreateProject("Target", new string[0], new string[0]);
            foreach (string project in new[] { source, target })
            {
                // CreateProject only makes the P&ID database, so each project gets an empty piping
                // database with a common PipingItems base class.
                string file = Path.Combine(Path.GetDirectoryName(project), "Piping.dcf");
                new PnPDatabase().SaveAs(file);
                AddDatabaseClass(file, "PipingItems", PnPDatabase.PnPBase, "Tag");
            }
            AddDatabaseClass(Path.Combine(Path.GetDirectoryName(source), "Piping.dcf"), "Pipe", "PipingItems", "Size");
            var config = SyncConfiguration.CreateNewSyncConfig(TestPaths.NewTempDir("pscf032_"));
            // Only adding missing piping classes is switched on.
            config.P3dClasses.Classes.AddMissingItems = true;
            config.ToXmlFile();
            SyncManager manager = CreateSyncManager(config.FullFileName, source, target);
            manager.Presync();

            PresyncResultItem entry = Flatten(Assert.Single(manager.GetPresyncResult()).PresyncResultItems)
                .First(i => i.DisplayName == PlantToolsResources.P3DClassesText && i.SyncCategoryBase != null);
            // The classes sit one level down, under each category item. Pipe must be the only new
            // one among them.
            SyncItem pipe = Assert.Single(entry.SyncCategoryBase.SyncItems.SelectMany(i => i.Items), i => i.Status == SyncStatus.New);
            // Tag is inherited from PipingItems, so only Pipe's own Size column is listed as a new
            // field.
            Assert.Equal(new[] { "Size=New" }, pipe.Fields.Select(f => f.NewValue + "=" + f.Status));
            Assert.Equal(SyncResultType.Success, Assert.Single(Synchronize(manager)).ResultType);
        }

        [Fact]
        public void SynchronizeKeepsAValveClassThatIsAControlValveBodyTypeOfTheTarget()
        {
            string source = CreateProject("Source", new string[0], new string[0]);
            string target = CreateProject("Target", new string[0], new string[0]);
            // The target is an ISO project.
            File.WriteAllText(target, File.ReadAllText(target).Replace("Standard=\"ISO\"", "Standard=\"eISO_Standard\""));
            foreach (string project in new[] { source, target })
            {
                AddClass(project, "EngineeringItems", PnPDatabase.PnPBase, "Tag");
                AddClass(project, "InLineAssets", "EngineeringItems");
                AddClass(project, "HandValves", "InLineAssets");
            }
            // Only the target has these valves: one for ISO (and ISA), a body type of the target's control valves; one for DIN only.
            AddClass(target, "GateValve", "HandValves");
            AddClass(target, "BallValve", "HandValves");
            string file = Path.Combine(Path.GetDirectoryName(target), "ProcessPower.dcf");
            PnPDatabase db = PnPDatabase.Open(file);
            // Each standard's enum value selects one bit of the SupportedStandards mask, which is
            // stored as a UInt32 written in decimal. GateValve gets the ISO and ISA bits.
            db.Tables["GateValve"].SetTableAttribute("SupportedStandards", ((1u << (int)FenroNor.ElriTor.StandardType.ISO) | (1u << (int)FenroNor.ElriTor.StandardType.ISA)).ToString(), "UInt32");
            // BallValve gets only the DIN bit, so it is not an ISO class.
            db.Tables["BallValve"].SetTableAttribute("SupportedStandards", (1u << (int)FenroNor.ElriTor.StandardType.DIN).ToString(), "UInt32");
            db.SaveAs(file);
            var config = SyncConfiguration.CreateNewSyncConfig(TestPaths.NewTempDir("pscf032_"));
            // Classes are added and removed, but properties are not. The outcome below shows
            // GateValve kept and BallValve removed.
            config.PidClasses.Classes.AddMissingItems = config.PidClasses.Classes.RemoveItemsNotInSource = true;
            config.ToXmlFile();
            SyncManager manager = CreateSyncManager(config.FullFileName, source, target);
            manager.Presync();

            ProjectSyncResult result = Assert.Single(Synchronize(manager));

            Assert.Equal(SyncResultType.Success, result.ResultType);
            PnPDatabase classes = PnPDatabase.Open(file);
            Assert.True(classes.Tables.Contains("GateValve"));
            Assert.False(classes.Tables.Contains("BallValve"));
        }

        /// <summary>
        /// A presynced sync that removes the folders that the source lacks from the target, whose P&amp;ID drawing folder gets
        /// the given drawings (paths under it, each file holding its path).
        /// </summary>
        private static SyncManager RemoveFoldersSync(string source, string target, params string[] drawings)
        {
            foreach (string drawing in drawings)
            {
                // Drawings go under the target's P&ID folder "PID DWG" named in the project file.
                // Each file's text is its relative path, so a test can tell afterwards which file
                // ended up where.
                string file = Path.Combine(Path.GetDirectoryName(target), "PID DWG", drawing);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, drawing);
            }
            var config = SyncConfiguration.CreateNewSyncConfig(TestPaths.NewTempDir("pscf032_"));
            // Only removing folders the source lacks is switched on.
            config.VirtualFolders.RemoveItemsNotInSource = true;
            config.ToXmlFile();
            SyncManager manager = CreateSyncManager(config.FullFileName, source, target);
            // Presync is already run, so callers can synchronise right away or inspect the
            // preview.
            manager.Presync();
            return manager;
        }

        [Fact]
        public void SynchronizeRemovesAFolderThatTheSourceLacksAndKeepsItsDrawing()
        {
            string source = CreateProject("Source", new string[0], new string[0]);
            string target = CreateProject("Target", new string[0], new string[0]);
            string drawingFolder = Path.Combine(Path.GetDirectoryName(target), "PID DWG");
            // Four drawings in Legacy, Legacy/Sub and Old. The source has no folders, so all three
            // folders are to be removed.
            SyncManager manager = RemoveFoldersSync(source, target, "Legacy/L-1.dwg", "Legacy/L-2.dwg", "Legacy/Sub/L-9.dwg", "Old/D-1.dwg");

            ProjectSyncResult result = Assert.Single(Synchronize(manager));

            Assert.Equal(SyncResultType.Success, result.ResultType);
            // The folders' rows are gone; the drawings, moved to the top of the part (Sub's after Legacy is removed), keep their rows and files.
            string[] kept = { "D-1.dwg", "L-1.dwg", "L-2.dwg", "L-9.dwg" };
            PnPTable drawings = PnPDatabase.Open(Path.Combine(Path.GetDirectoryName(target), "ProcessPower.dcf")).Tables["PnPDrawings"];
            // Compares the drawing table's "Dwg Name" column with the sorted kept names, one row
            // per drawing.
            Assert.Equal(kept, drawings.Select().Select(r => Convert.ToString(r["Dwg Name"])).OrderBy(n => n).ToArray());
            Assert.Equal(kept, Directory.GetFiles(drawingFolder, "*.dwg", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            // Opened again (a new session): the drawings, with their rows, at the top and no folder; a second presync offers nothing for the folders.
            Project pnid = PlantProject.LoadProject(target, false).ProjectParts["PnId"];
            Assert.Equal(kept, pnid.ProjectItems.Select(i => i.Name).OrderBy(n => n).ToArray());
            // The rows' ids match the drawings the reloaded part lists, so each drawing is still
            // tied to its database row.
            Assert.Equal(drawings.Select().Select(r => r.RowId).OrderBy(i => i), pnid.GetPnPDrawingFiles().Select(d => d.Id).OrderBy(i => i));
            // A second sync with no new drawings finds no folder items left to remove.
            Assert.Empty(FolderItems(RemoveFoldersSync(source, target)));
        }

        [Fact]
        public void SynchronizeReportsAFolderDrawingThatCannotMoveToTheTopWhereOneHasItsName()
        {
            string source = CreateProject("Source", new string[0], new string[0]);
            string target = CreateProject("Target", new string[0], new string[0]);
            // The top-level D-1.dwg blocks Old/D-1.dwg from moving up under the same name.
            string[] drawings = { "D-1.dwg", "Old/D-1.dwg" };
            SyncManager manager = RemoveFoldersSync(source, target, drawings);

            ProjectSyncResult result = Assert.Single(Synchronize(manager));

            Assert.Equal(SyncResultType.Error, result.ResultType);
            CategorySyncResult folders = Assert.Single(result.CategoriesResults, c => c.CategoryName == PlantToolsResources.ProjectFolderStructureText);
            // The category result names the clashing drawing in the resource message.
            Assert.Equal(string.Format(PlantToolsResources.SyncEx_CannotMoveDrawingToRoot, "D-1.dwg"), folders.ResultDescription);
            // Each drawing keeps its own file.
            Assert.All(drawings, d => Assert.Equal(d, File.ReadAllText(Path.Combine(Path.GetDirectoryName(target), "PID DWG", d))));
        }

        /// <summary>Adds a selection list (a regular pick list) with its values ("Value=Description") to the P&amp;ID part of the project.</summary>
        internal static void AddSelectionList(string projectFile, string name, params string[] values)
        {
            Project pnid = PlantProject.LoadProject(projectFile, false).ProjectParts["PnId"];
            PnPPicklist list = pnid.Picklists.Add(name, name, false);
            // "W=Water" becomes value W with description Water.
            foreach (string[] v in values.Select(v => v.Split('=')))
                list.Add(v[0], v[1]);
            // Saves the part so the next load, through SelectionList, sees the list.
            pnid.Save();
        }

        internal static string[] SelectionList(string projectFile, string name) =>
            PlantProject.LoadProject(projectFile, false).ProjectParts["PnId"].Picklists[name].Select(i => i.Value + "=" + i.Description).OrderBy(s => s).ToArray();

        [Fact]
        public void SynchronizeMakesASelectionListEqualAndItsBackupRestoresWhatItChanged()
        {
            string source = CreateProject("Source", new[] { "Site/Area", "Site/Unit" }, new string[0]);
            string target = CreateProject("Target", new[] { "Site/Area" }, new string[0]);
            AddSelectionList(source, "Fluids", "W=Water", "S=Steam");
            // W has a different description in the target, O exists only there, and S only in the
            // source.
            AddSelectionList(target, "Fluids", "W=Wasser", "O=Oil");
            var config = SyncConfiguration.CreateNewSyncConfig(TestPaths.NewTempDir("pscf032_"));
            // The list is added, removed and so synchronised. Project properties are only added,
            // so Site/Unit reaches the target.
            config.SelectionLists.AddMissingItems = config.SelectionLists.RemoveItemsNotInSource = true;
            config.ProjectCategsProps.AddMissingItems = true;
            config.Backup = true;
            config.ToXmlFile();
            SyncManager manager = CreateSyncManager(config.FullFileName, source, target);
            manager.Presync();

            ProjectSyncResult result = Assert.Single(Synchronize(manager));

            Assert.Equal(SyncResultType.Success, result.ResultType);
            // W takes the source's description, O is removed and S is added.
            Assert.Equal(new[] { "S=Steam", "W=Water" }, SelectionList(target, "Fluids"));
            Assert.Equal(new[] { "Site/Area", "Site/Unit" }, ProjectProperties(target));
            // The backup's files, copied back as the sync restores a target, bring back what the sync changed.
            string backup = Assert.Single(Directory.GetDirectories(Path.Combine(Path.GetDirectoryName(target), "PlantSyncBackups"), "BackupFiles", SearchOption.AllDirectories));
            // Only the files at the top of the backup folder are copied back, over the target's
            // files.
            foreach (string file in Directory.GetFiles(backup))
                File.Copy(file, Path.Combine(Path.GetDirectoryName(target), Path.GetFileName(file)), true);
            Assert.Equal(new[] { "O=Oil", "W=Wasser" }, SelectionList(target, "Fluids"));
            Assert.Equal(new[] { "Site/Area" }, ProjectProperties(target));
        }

        [Fact]
        public void ATargetThatCannotBeLoadedIsReportedAndTheOthersStillSynchronise()
        {
            string source = CreateProject("Source", new[] { "Site/Area", "Site/Unit" }, new string[0]);
            // The path is in a new empty folder, so no project file exists there to load.
            string missing = Path.Combine(TestPaths.NewTempDir("plant032_"), "Project.xml");
            string target = CreateProject("Target", new[] { "Site/Area" }, new string[0]);
            // The missing target comes first, so the good target is synchronised after the
            // failure.
            SyncManager manager = CreateSyncManager(SaveConfiguration(true, false, false), source, missing, target);
            manager.Presync();

            List<ProjectSyncResult> results = Synchronize(manager);

            Assert.Equal(2, results.Count);
            // Results follow the order of the targets. The first carries the error, its path and
            // its exception.
            Assert.Equal(SyncResultType.Error, results[0].ResultType);
            Assert.Equal(missing, results[0].TargetProjectPath);
            Assert.NotNull(results[0].Exception);
            Assert.Equal(SyncResultType.Success, results[1].ResultType);
            Assert.Equal(new[] { "Site/Area", "Site/Unit" }, ProjectProperties(target));
        }

        /// <summary>Saves the project's P&amp;ID relationship types (owner/owned pairs "Owner/Owned") as the data manager saves them.</summary>
        private static void SaveRelationshipTypes(string projectFile, params string[] pairs)
        {
            // The relationship types class takes its folder from this static path. Resetting it in
            // finally keeps later code from writing into this project's folder.
            ACPRelationshipTypes.ProjectFolderPath = Path.GetDirectoryName(projectFile);
            try
            {
                var types = new ACPRelationshipTypes(ProjectPartType.PnId);
                foreach (string[] p in pairs.Select(p => p.Split('/')))
                    types.AddRelationshipType(p[0], p[1], false);
                types.Save(true);
            }
            finally
            {
                ACPRelationshipTypes.ProjectFolderPath = null;
            }
        }

        [Fact]
        public void SynchronizeAddsTheSourcesRelationshipTypesToTargetsWithAndWithoutTheirFile()
        {
            string source = CreateProject("Source", new string[0], new string[0]);
            // Bare has no relationship types file, and Kept has its own Pump/Motor type.
            string bare = CreateProject("Bare", new string[0], new string[0]);
            string kept = CreateProject("Kept", new string[0], new string[0]);
            SaveRelationshipTypes(source, "Tank/Nozzle");
            SaveRelationshipTypes(kept, "Pump/Motor");
            var config = SyncConfiguration.CreateNewSyncConfig(TestPaths.NewTempDir("pscf032_"));
            // Only adding the source's relationship types is switched on.
            config.PDMFile.AddRelationshipTypes = true;
            config.ToXmlFile();
            SyncManager manager = CreateSyncManager(config.FullFileName, source, bare, kept);
            manager.Presync();
            // Each target lists exactly one change, the source's Tank/Nozzle. Kept's own
            // Pump/Motor is not listed as a change.
            Assert.All(manager.GetPresyncResult(), r => Assert.Single(Changes(r, PlantToolsResources.PlantDataManagerSettings, (i, f) => f.Name)));

            Assert.All(Synchronize(manager), r => Assert.Equal(SyncResultType.Success, r.ResultType));

            // A second presync reads each target's file again: the source's type is there.
            manager = CreateSyncManager(config.FullFileName, source, bare, kept);
            manager.Presync();
            Assert.All(manager.GetPresyncResult(), r => Assert.Empty(Changes(r, PlantToolsResources.PlantDataManagerSettings, (i, f) => f.Name)));
        }

        [Fact]
        public void SynchronizeOverwritesAnIsoStyleAndKeepsTheTargetsOwnPipelineSettings()
        {
            string source = CreateProject("Source", new string[0], new string[0]);
            string target = CreateProject("Target", new string[0], new string[0]);
            // Both projects get the style folder Isometric/Final. The source's config is version
            // 2, and the target adds a stray file and its own pipeline settings.
            string sourceStyle = Path.Combine(Path.GetDirectoryName(source), "Isometric", "Final");
            string targetStyle = Path.Combine(Path.GetDirectoryName(target), "Isometric", "Final");
            Directory.CreateDirectory(sourceStyle);
            Directory.CreateDirectory(targetStyle);
            File.WriteAllText(Path.Combine(sourceStyle, "IsoConfig.xml"), "<IsoConfig Version=\"2\" />");
            File.WriteAllText(Path.Combine(targetStyle, "IsoConfig.xml"), "<IsoConfig Version=\"1\" />");
            File.WriteAllText(Path.Combine(targetStyle, "Obsolete.xml"), "<Obsolete />");
            File.WriteAllText(Path.Combine(targetStyle, "PipelinesSettings.xml"), "<Pipelines />");
            var config = SyncConfiguration.CreateNewSyncConfig(TestPaths.NewTempDir("pscf032_"));
            // Only overwriting the iso style is switched on.
            config.ISOFile.OverwriteIsoStyle = true;
            config.ToXmlFile();
            SyncManager manager = CreateSyncManager(config.FullFileName, source, target);
            manager.Presync();

            Assert.Equal(SyncResultType.Success, Assert.Single(Synchronize(manager)).ResultType);

            Assert.Equal("<IsoConfig Version=\"2\" />", File.ReadAllText(Path.Combine(targetStyle, "IsoConfig.xml")));
            // The overwrite removes files in the target style that the source lacks.
            Assert.False(File.Exists(Path.Combine(targetStyle, "Obsolete.xml")));
            // The target's own pipeline settings, which the style copy skips, stay.
            Assert.Equal("<Pipelines />", File.ReadAllText(Path.Combine(targetStyle, "PipelinesSettings.xml")));
        }
    }
}

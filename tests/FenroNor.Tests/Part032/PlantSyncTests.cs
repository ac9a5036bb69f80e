/*
 * Drives the PlantSync plug-in in process and checks three parts of it. The command path is
 * started twice: a WinForms timer closes the error dialog that the licence check shows, and the
 * test reads the dialog's texts. The tag and asset style helpers are run against drawings built in
 * memory. The configuration dialog is driven through its controls. All tests here share the
 * plug-in manager's settings, so the one test that changes them puts them back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.Styles;
using Autodesk.ProcessPower.TagFormats;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;
using FenroNor.PlantSync;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part032
{
    /// <summary>
    /// PlantSync: the plug-in starts in the host and its PelberaPS command runs up to the licence
    /// check, which refuses here; the tag format synchronisation between the symbol and style
    /// drawings of a source and a target project runs behind that check.
    /// </summary>
    [Collection("PlantApplication")]
    public class PlantSyncTests
    {
        [Fact]
        public void PelberaPSInitialisesAndIsRefusedByTheLicenceEachTime()
        {
            // Initialise before each command so the command finds the plug-in's manager already
            // set up.
            new PlantSyncExtApp().Initialize();

            // Run twice in one session: the licence manager is refused once and not built again.
            for (int run = 0; run < 2; run++)
            {
                string instruction = null, dialogId = null;
                // The command blocks while its dialog is shown modally. The dialog's message loop
                // still fires this WinForms timer every 50 ms, which is how the test reaches the
                // dialog from the same thread.
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // Until the dialog is visible the handler returns and waits for the next
                        // tick.
                        GenericDialogForm form = Application.OpenForms.OfType<GenericDialogForm>().FirstOrDefault(f => f.Visible);
                        if (form == null)
                            return;
                        // Stop first so no second tick can run this handler while the dialog is
                        // closing.
                        timer.Stop();
                        instruction = form.Controls.Find("MainInstruction", true).Single().Text;
                        dialogId = form.Controls.Find("DialogId", true).Single().Text;
                        // Setting DialogResult on a modal form closes it, and the command call
                        // below then returns.
                        form.DialogResult = DialogResult.OK;
                    };
                    timer.Start();
                    PelberaPlantSyncCommands.PelberaPlantSyncMethod();
                    // Stops the timer even when no dialog appeared, so a later run starts with a
                    // fresh one.
                    timer.Stop();
                }

                // The command reports the failed start (dialog 771); the main window never opens.
                Assert.Equal("ErrorText", instruction);
                Assert.Equal("#00771", dialogId);
                Assert.Empty(Application.OpenForms.OfType<MainForm>());
            }
        }

        /// <summary>A symbol and style drawing with the Plant tag format dictionary, holding the given tags.</summary>
        private static Database StyleDrawing(params TagFormat[] tags)
        {
            // The arguments make an empty database without a default drawing and without a
            // document. The helpers below only need its named objects dictionary.
            var db = new Database(false, true);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Builds the path named objects dictionary → Autodesk_PNP → PNP_TAGFORMAT, which
                // is where the tag helpers look for formats.
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                var pnp = new DBDictionary();
                nod.SetAt("Autodesk_PNP", pnp);
                var formats = new DBDictionary();
                pnp.SetAt("PNP_TAGFORMAT", formats);
                foreach (TagFormat tag in tags)
                    formats.SetAt(tag.Name, tag);
                // Without Commit, disposing the transaction would roll back the new dictionaries
                // and the tags.
                tr.Commit();
            }
            return db;
        }

        [Fact]
        public void TagFormatsAreCopiedAndSynchronisedFromSourceToTarget()
        {
            var source = StyleDrawing(new TagFormat { Name = "PumpTag", ClassName = "Pump", FormatString = "P-[Number]", Description = "Pumps", FlagValue = 1 });
            var target = StyleDrawing();

            StyleTagUtils.CopyTag("PumpTag", source, target);
            TagFormat copied = StyleTagUtils.GetTagFormat(target, "PumpTag");
            Assert.NotNull(copied);
            Assert.Equal("P-[Number]", copied.FormatString);
            Assert.Equal("Pump", copied.ClassName);

            // A later change in the source reaches the target's existing tag on synchronising.
            StyleTagUtils.GetTagFormat(source, "PumpTag").FormatString = "PU-[Area]-[Number]";
            StyleTagUtils.SyncTag("PumpTag", source, target);
            Assert.Equal("PU-[Area]-[Number]", StyleTagUtils.GetTagFormat(target, "PumpTag").FormatString);
        }

        [Fact]
        public void SynchronisingAnAssetStyleTakesTheSourcesAutoNozzleSetting()
        {
            // Every drawing gets an Autodesk_PNP → PNP_STYLES dictionary holding one AssetStyle,
            // "PumpStyle", whose AutoNozzle is the given value.
            Database Drawing(bool autoNozzle)
            {
                Database db = StyleDrawing();
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // The named objects dictionary only needs reading. The Autodesk_PNP entry made
                    // by StyleDrawing is opened for write so the styles dictionary can be added to
                    // it.
                    var pnp = (DBDictionary)tr.GetObject(((DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead)).GetAt("Autodesk_PNP"), OpenMode.ForWrite);
                    var styles = new DBDictionary();
                    pnp.SetAt("PNP_STYLES", styles);
                    styles.SetAt("PumpStyle", new AssetStyle { Name = "PumpStyle", AutoNozzle = autoNozzle });
                    tr.Commit();
                }
                return db;
            }
            // The two drawings hold opposite values, so a false in the target after syncing can
            // only have come from the source.
            var source = Drawing(false);
            var target = Drawing(true);

            StyleTagUtils.SyncStyle("PumpStyle", StyleType.Symbol, source, target, true, false);

            Assert.False(((AssetStyle)StyleTagUtils.GetStyleDBObject(target, StyleType.Symbol, "PumpStyle")).AutoNozzle);
        }

        [Fact]
        public void UnknownTagsAndDrawingsWithoutTagFormatsAreRefused()
        {
            var source = StyleDrawing(new TagFormat { Name = "PumpTag", FormatString = "P-[Number]" });
            var target = StyleDrawing();

            Assert.Throws<ArgumentException>(() => StyleTagUtils.CopyTag("ValveTag", source, target));
            Assert.Throws<ArgumentException>(() => StyleTagUtils.SyncTag("ValveTag", source, target));
            // The refused calls wrote nothing: the target still has no tag at all.
            Assert.Null(StyleTagUtils.GetTagFormat(target, "PumpTag"));
            // A drawing that holds no Plant dictionary yields no tag rather than an exception.
            Assert.Null(StyleTagUtils.GetTagFormat(new Database(false, true), "PumpTag"));
        }

        [Fact]
        public void TheConfigurationDialogRefusesToSaveALoadedConfigurationOverAnotherOne()
        {
            new PlantSyncExtApp().Initialize();
            // These are the plug-in manager's live settings. The two values changed below are kept
            // here and restored in the finally block so that other tests see them unchanged.
            PSSettings settings = Manager.Instance.Settings;
            (SyncFilesLocationType type, string custom) = (settings.SyncFileLocationType, settings.SyncFilesCustomPath);
            string folder = TestPaths.NewTempDir("pscf032_");
            settings.SyncFileLocationType = SyncFilesLocationType.Custom;
            settings.SyncFilesCustomPath = folder;
            try
            {
                var pumps = SyncConfiguration.CreateNewSyncConfig(folder);
                pumps.Name = "Pumps";
                pumps.ProjectCategsProps.AddMissingItems = true;
                pumps.ToXmlFile();
                // Valves, saved in the shared folder by an earlier release, is not listed in the dialog.
                var valves = SyncConfiguration.CreateNewSyncConfig(folder);
                valves.Name = "Valves";
                valves.FileNameFormats.OverwriteExistingItems = true;
                valves.ToXmlFile();
                // Rewrites the saved file's configuration marker to the older one. After this,
                // Valves exists on disk with the name that will be typed in.
                File.WriteAllText(valves.FullFileName, File.ReadAllText(valves.FullFileName).Replace("SyncConfiguration2027", "SyncConfiguration2026"));
                // The file's text after the rewrite. The final assertion compares against it to
                // show OK did not write Valves.
                string valvesFile = File.ReadAllText(valves.FullFileName);

                // The user loads Pumps, types the name Valves and presses OK: the name is refused (dialog 799).
                string dialogId = null;
                using (var form = new SyncConfigurationForm())
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        GenericDialogForm dialog = Application.OpenForms.OfType<GenericDialogForm>().FirstOrDefault(f => f.Visible);
                        if (dialog == null)
                            return;
                        dialogId = dialog.Controls.Find("DialogId", true).Single().Text;
                        dialog.DialogResult = DialogResult.OK;
                    };
                    // Loads Pumps into the form. The true result shows the file was accepted.
                    Assert.True(form.SetCurrentSyncConfig(pumps.FullFileName));
                    form.Show();
                    // Processes the pending messages so the shown form has built its controls
                    // before the combo text is set.
                    Application.DoEvents();
                    form.Controls.Find("_syncConfigCmbBox", true).Single().Text = "Valves";
                    timer.Start();
                    ((Button)form.Controls.Find("_okBtn", true).Single()).PerformClick();
                    timer.Stop();
                }

                Assert.Equal("#00799", dialogId);
                Assert.Equal(valvesFile, File.ReadAllText(valves.FullFileName));
            }
            finally
            {
                settings.SyncFileLocationType = type;
                settings.SyncFilesCustomPath = custom;
            }
        }
    }
}

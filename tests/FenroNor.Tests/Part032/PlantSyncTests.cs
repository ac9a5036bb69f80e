using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.TagFormats;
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
            new PlantSyncExtApp().Initialize();

            // Run twice in one session: the licence manager is refused once and not built again.
            for (int run = 0; run < 2; run++)
            {
                string instruction = null, dialogId = null;
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        GenericDialogForm form = Application.OpenForms.OfType<GenericDialogForm>().FirstOrDefault(f => f.Visible);
                        if (form == null)
                            return;
                        timer.Stop();
                        instruction = form.Controls.Find("MainInstruction", true).Single().Text;
                        dialogId = form.Controls.Find("DialogId", true).Single().Text;
                        form.DialogResult = DialogResult.OK;
                    };
                    timer.Start();
                    PelberaPlantSyncCommands.PelberaPlantSyncMethod();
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
            var db = new Database(false, true);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                var pnp = new DBDictionary();
                nod.SetAt("Autodesk_PNP", pnp);
                var formats = new DBDictionary();
                pnp.SetAt("PNP_TAGFORMAT", formats);
                foreach (TagFormat tag in tags)
                    formats.SetAt(tag.Name, tag);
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
        public void UnknownTagsAndDrawingsWithoutTagFormatsAreRefused()
        {
            var source = StyleDrawing(new TagFormat { Name = "PumpTag", FormatString = "P-[Number]" });
            var target = StyleDrawing();

            Assert.Throws<ArgumentException>(() => StyleTagUtils.CopyTag("ValveTag", source, target));
            Assert.Throws<ArgumentException>(() => StyleTagUtils.SyncTag("ValveTag", source, target));
            Assert.Null(StyleTagUtils.GetTagFormat(target, "PumpTag"));
            // A drawing that holds no Plant dictionary yields no tag rather than an exception.
            Assert.Null(StyleTagUtils.GetTagFormat(new Database(false, true), "PumpTag"));
        }
    }
}

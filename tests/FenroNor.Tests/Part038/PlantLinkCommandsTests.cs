using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Windows;
using FenroNor.PlantLink;
using FenroNor.PlantToolsCommon;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.Tests.Part038
{
    /// <summary>
    /// PlantLink started in the host without a licence: its Initialize runs the refusal path (the
    /// licence error, the command veto, the ribbon panel switched off).
    /// </summary>
    [Collection("PlantApplication")]
    public class PlantLinkCommandsTests
    {
        private static IEnumerable<RibbonItem> AllItems(IEnumerable<RibbonItem> items) =>
            items.SelectMany(i => new[] { i }.Concat(i is RibbonRowPanel row ? AllItems(row.Items) : Enumerable.Empty<RibbonItem>()));

        [Fact]
        public void WithoutLicence_InitializeShowsTheErrorAndVetoesTheCommands()
        {
            var app = new PlantLinkExtApp();
            string content = null, dialogId = null;
            try
            {
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        GenericDialogForm form = System.Windows.Forms.Application.OpenForms.OfType<GenericDialogForm>().FirstOrDefault(f => f.Visible);
                        if (form == null)
                            return;
                        timer.Stop();
                        content = form.Controls.Find("Content", true).Single().Text;
                        dialogId = form.Controls.Find("DialogId", true).Single().Text;
                        form.DialogResult = DialogResult.OK;
                    };
                    timer.Start();
                    app.Initialize();
                    timer.Stop();
                }

                // The licence manager's refusal reaches the plug-in's own error (dialog 1114).
                Assert.Equal("Msg_AppCannotStart", content);
                Assert.Equal("#01114", dialogId);

                // The host asks before each command: all but PelberaPl are vetoed.
                DocumentCollection documents = Application.DocumentManager;
                Assert.True(documents.RaiseLockModeChanged(documents.MdiActiveDocument, "PelberaPlUpdateLinks"));
                Assert.True(documents.RaiseLockModeChanged(documents.MdiActiveDocument, "PelberaPlRefreshLinks"));
                Assert.False(documents.RaiseLockModeChanged(documents.MdiActiveDocument, "PelberaPl"));

                // The panel is off, but for the button that opens the link window.
                RibbonPanel panel = ComponentManager.Ribbon.FindTab(PLRibbon.RibbonTabUid).FindPanel("ID_MENU_PlantLink");
                List<RibbonItem> items = AllItems(panel.Source.Items).ToList();
                Assert.True(items.Single(i => i.Id == "ID_PL_LinkExternal").IsEnabled);
                Assert.Contains(items, i => i.Id != "ID_PL_LinkExternal");
                Assert.All(items.Where(i => i.Id != "ID_PL_LinkExternal"), i => Assert.False(i.IsEnabled));
            }
            finally
            {
                app.Terminate();
            }
        }
    }
}

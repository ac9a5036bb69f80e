/*
 * Two tests run the data manager plug-in's commands against a temporary project made by
 * PdmTestProject.Create. Each test opens that project and closes it again in a finally block, so a
 * failing command still leaves no project open for the next test in the shared collection. The
 * export test sends Editor.Output to a StringWriter to read the command's message, then loads the
 * XML files it wrote and checks their contents. The setup test drives the dialog on a WinForms
 * thread: it fills two pages, posts OK, and afterwards reopens the part database to read the new
 * columns.
 */
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FenroNor.ElriTor.StyleDefinition;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantDataManagerPlugin;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using FenroNor.PlantToolsAllModule;
using FenroNor.Tests.Part017;
using Xunit;
using ProjectSetupDialog = FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup;

namespace FenroNor.Tests.Part049
{
    /// <summary>The plug-in's export and project setup commands on a project the host stand-in opened.</summary>
    [Collection("PlantApplication")]
    public class ExportAndSetupTests
    {
        [Fact]
        public void ExportPIDTagFormatsWritesTagFormatsAndStyleDefinitionsAndSaysSo()
        {
            // Neither test uses the pump's row id, so it is discarded.
            string folder = PdmTestProject.Create(out _);
            // The project's symbol and style drawing, in the host stand-in's plain form: one tag format, one style.
            File.WriteAllText(Path.Combine(folder, "PnIdProjSymbolStyle.dwg"),
                "<SymbolStyleDrawing><TagFormat Name=\"Equipment\" ClassName=\"Equipment\" FormatString=\"#(TargetObject.Type)-#(TargetObject.Number)\" />" +
                "<Style Type=\"AssetStyle\" Name=\"CentrifugalPump\" ClassName=\"Equipment\" SymbolName=\"PMP\" /></SymbolStyleDrawing>");
            var output = new StringWriter();
            // The previous writer is kept so that the finally block can restore it; otherwise
            // later tests would keep writing into this test's StringWriter.
            TextWriter console = Editor.Output;
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            try
            {
                Application.DocumentManager.Add(null);
                Editor.Output = output;

                PelberaPlantDataManagerCommands.ExportPIDTagFormats();
            }
            finally
            {
                Editor.Output = console;
                PlantApplication.CloseProject();
            }

            Assert.Contains("Tag formats export succeeded", output.ToString());
            string tools = Path.Combine(folder, "ACPlantTools");
            // Assert.Single checks that exactly one tag format was exported and returns it; Load
            // takes the project folder as its second argument.
            PIDTagFormat format = Assert.Single(new PIDTagFormats().Load(Path.Combine(tools, "PIDTagFormats.xml"), folder).TagFormats);
            Assert.Equal("#(TargetObject.Type)-#(TargetObject.Number)", format.FormatString);
            PIDStyleDefinition style = Assert.Single(new PIDStyleDefinitions().Load(Path.Combine(tools, "PIDStyleDefinitions.xml"), folder).StyleDefinitions);
            // Class, style and symbol are compared as one array, so a failure shows all three
            // values together.
            Assert.Equal(new[] { "Equipment", "CentrifugalPump", "PMP" }, new[] { style.ClassName, style.StyleName, style.SymbolName });
        }

        /// <summary>
        /// The setup dialog of the data manager module on a new P&amp;ID part database (the host stand-in makes it):
        /// a project and a drawing category, each with a property, added on their pages; OK writes the
        /// properties' columns to the part's database and closes the dialog with nothing left changed.
        /// </summary>
        [Fact]
        public void PlantProjectSetupOpensTheSetupDialogOfTheDataManagerModuleAndOkAddsThePropertyColumns()
        {
            string folder = PdmTestProject.Create(out _);
            // With the part's database file deleted, the columns checked at the end can only come
            // from the dialog's OK.
            File.Delete(Path.Combine(folder, "ProcessPower.dcf"));
            ProjectSetupDialog shown = null;
            // None stays in place if the setup dialog never appears, so the module assertion then
            // fails clearly.
            ModuleKey module = ModuleKey.None;
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            try
            {
                WinFormsThread.Run(PelberaPlantDataManagerCommands.PDMPlantProjectSetup, top =>
                {
                    // Only the first setup dialog is driven; every other window, including a
                    // second dialog or a message box, is closed below.
                    if (top is ProjectSetupDialog dialog && shown == null)
                    {
                        shown = dialog;
                        module = dialog.CurrentModuleKey;
                        AddCategoryWithProperty(dialog, "PnPProject", "Site", "Area");
                        AddCategoryWithProperty(dialog, "PnPDrawings", "Sheet", "Revision");
                        // posted, so that an error message it raises is closed meanwhile; a dialog still open is cancelled
                        dialog.BeginInvoke(new System.Action(() => Part022.ProjectSetupDialogTests.Click(dialog, "_btnOk")));
                        // Returning here leaves the dialog open until the posted click reaches it.
                        return;
                    }
                    top.Close();
                }, 20000);
            }
            finally
            {
                PlantApplication.CloseProject();
            }

            Assert.NotNull(shown);
            Assert.Equal(ModuleKey.PlantDataManagerAPI, module);
            Assert.Equal(System.Windows.Forms.DialogResult.OK, shown.DialogResult);
            // Once OK has run, no node should still be marked as changed; a changed node would
            // mean the OK step did not save it.
            Assert.DoesNotContain(shown.ClassTreeNodes, n => n.IsChanged());
            PnPDatabase pid = PnPDatabase.Open(Path.Combine(folder, "ProcessPower.dcf"));
            // The column name joins category and property with an underscore, for example Site and
            // Area give Site_Area, and its display name is the property text.
            Assert.Equal("Area", pid.Tables["PnPProject"].GetColumnAttribute("Site_Area", "DISPLAYNAME"));
            Assert.Equal("Revision", pid.Tables["PnPDrawings"].GetColumnAttribute("Sheet_Revision", "DISPLAYNAME"));
        }

        private static void AddCategoryWithProperty(ProjectSetupDialog dialog, string node, string category, string property)
        {
            // SelectNode's result is asserted, so a missing node fails here instead of the
            // category being added to whatever node is already selected.
            Assert.True(dialog.SelectNode(node));
            // The category is added before its property, and the check of Site_Area relies on both
            // being in place.
            foreach (var (toolbar, editor, text) in new[] { ("_tbCategories", "_beCategories", category), ("_tbProperties", "_beProperties", property) })
            {
                Part022.ProjectSetupDialogTests.All(dialog).OfType<CategoryPropertySetupColumnToolbar>().Single(t => t.Name == toolbar).AddBtn.PerformClick();
                ButtonEdit edit = Part022.ProjectSetupDialogTests.All(dialog).OfType<ButtonEdit>().Single(b => b.Name == editor);
                edit.EditValue = text;
                // The editor's OK button is found by its kind rather than by its index, and
                // pressing it commits the typed text.
                edit.PerformClick(edit.Properties.Buttons.Cast<EditorButton>().Single(b => b.Kind == ButtonPredefines.OK));
            }
        }
    }
}

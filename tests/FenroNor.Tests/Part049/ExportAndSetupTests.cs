using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.Styles;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor.StyleDefinition;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantDataManagerPlugin;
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
            string folder = PdmTestProject.Create(out _);
            var output = new StringWriter();
            TextWriter console = Editor.Output;
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            try
            {
                // The project's symbol and style drawing, as the host reads it: one tag format, one style.
                var styles = new Database(false, true);
                using (Transaction tr = styles.TransactionManager.StartTransaction())
                {
                    var nod = (DBDictionary)tr.GetObject(styles.NamedObjectsDictionaryId, OpenMode.ForWrite);
                    var pnp = new DBDictionary();
                    nod.SetAt("Autodesk_PNP", pnp);
                    var tagFormats = new DBDictionary();
                    pnp.SetAt("PNP_TAGFORMAT", tagFormats);
                    tagFormats.SetAt("Equipment", new Autodesk.ProcessPower.TagFormats.TagFormat { Name = "Equipment", ClassName = "Equipment", FormatString = "#(TargetObject.Type)-#(TargetObject.Number)" });
                    var styleDictionary = new DBDictionary();
                    pnp.SetAt("PNP_STYLES", styleDictionary);
                    styleDictionary.SetAt("Pump", new AssetStyle { Name = "CentrifugalPump", ClassName = "Equipment", SymbolName = "PMP" });
                    tr.Commit();
                }

                ProjectUtils.GetCurrentProjectPnIdPart().SymbolAndStyleDwg = styles;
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
            PIDTagFormat format = Assert.Single(new PIDTagFormats().Load(Path.Combine(tools, "PIDTagFormats.xml"), folder).TagFormats);
            Assert.Equal("#(TargetObject.Type)-#(TargetObject.Number)", format.FormatString);
            PIDStyleDefinition style = Assert.Single(new PIDStyleDefinitions().Load(Path.Combine(tools, "PIDStyleDefinitions.xml"), folder).StyleDefinitions);
            Assert.Equal(new[] { "Equipment", "CentrifugalPump", "PMP" }, new[] { style.ClassName, style.StyleName, style.SymbolName });
        }

        [Fact]
        public void PlantProjectSetupOpensTheSetupDialogOfTheDataManagerModule()
        {
            string folder = PdmTestProject.Create(out _);
            ProjectSetupDialog shown = null;
            ModuleKey module = ModuleKey.None;
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            try
            {
                WinFormsThread.Run(PelberaPlantDataManagerCommands.PDMPlantProjectSetup, top =>
                {
                    if (top is ProjectSetupDialog dialog && shown == null)
                    {
                        shown = dialog;
                        module = dialog.CurrentModuleKey;
                    }
                    top.Close();
                });
            }
            finally
            {
                PlantApplication.CloseProject();
            }

            Assert.NotNull(shown);
            Assert.Equal(ModuleKey.PlantDataManagerAPI, module);
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.Tests.Part019;
using Xunit;
using Xunit.Abstractions;
namespace FenroNor.Tests.Part022
{
    [Collection("PlantApplication")]
    public class ScratchH22
    {
        private readonly ITestOutputHelper _out; public ScratchH22(ITestOutputHelper o) { _out = o; }
        [Fact]
        public void ScratchAllPages()
        {
            string folder = SettingsTestProject.Open();
            _out.WriteLine("vr file " + VersionsRevisionsSettings.FileName);
            new PTZipFileManager(folder).AddFileToZip(VersionsRevisionsSettings.FileName, "<Settings><Broken>");
            SettingsTestProject.Reopen(folder);
            try
            {
                var errors = new List<string>();
                ProjectSetupDialogTests.Run(dialog =>
                {
                    TreeView tree = ProjectSetupDialogTests.All(dialog).OfType<TreeView>().Single();
                    var names = new List<string>();
                    void Walk(TreeNodeCollection ns) { foreach (TreeNode n in ns) { names.Add(((FenroNor.PlantProjectSetup.PlantProjectSetup.DataNodeTree)n.Tag).Name); Walk(n.Nodes); } }
                    Walk(tree.Nodes);
                    foreach (var n in names)
                    {
                        bool ok = dialog.SelectNode(n);
                        Application.DoEvents();
                        _out.WriteLine(n + " " + ok + " open forms: " + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.TopLevel + ":" + f.Visible)));
                    }
                    ProjectSetupDialogTests.Click(dialog, "_btnCancel");
                }, errors);
                _out.WriteLine("errors: " + string.Join(" | ", errors));
            }
            finally { SettingsTestProject.Close(); }
        }
    }
}

/*
 * Drives the project properties page of the project setup dialog against a project whose PnId part
 * has property categories written into Project.xml. Each test loads that file as XML and appends a
 * Properties element under the ProjectPart named PnId. It then saves and reopens, so the dialog
 * shows the new categories. ProjectSetupDialogTests.Run takes a callback that selects the
 * PnPProject node, finds the _lbCategories list and the _tbCategories toolbar by control name, and
 * presses their buttons. The callback fills local lists that are asserted only after Run returns,
 * and a finally block closes the shared project. Tests in the same xUnit collection never run in
 * parallel.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraEditors;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using FenroNor.Tests.Part019;
using Xunit;

namespace FenroNor.Tests.Part022
{
    /// <summary>
    /// The Project Properties page of the Project Setup dialog on a part that has property
    /// categories (in its part of the project file, as the host stand-in keeps them).
    /// </summary>
    [Collection("PlantApplication")]
    public class PropertyPagesTests
    {
        /// <summary>
        /// Checks two things: the list shows categories in file order, and deleting the second one
        /// then pressing OK writes a file whose PnId part keeps only General.
        /// </summary>
        [Fact]
        public void ProjectPropertiesPageListsThePartsCategoriesAndOkSavesARemovedOne()
        {
            // The XML edit must come between Open and Reopen, so that the reopened project reads
            // the added categories.
            string folder = SettingsTestProject.Open();
            string projectFile = Path.Combine(folder, "Project.xml");
            XDocument project = XDocument.Load(projectFile);
            // Single throws if the project file has no PnId part or more than one, so a changed
            // test project fails here rather than at a later assertion.
            XElement pnid = project.Root.Elements("ProjectPart").Single(p => (string)p.Attribute("Name") == "PnId");
            // Both categories have Type Project. General's property carries a Value attribute and
            // Site's has none.
            pnid.Add(new XElement("Properties",
                new XElement("Category", new XAttribute("Type", "Project"), new XAttribute("Name", "General"), new XAttribute("DisplayName", "General"),
                    new XElement("Property", new XAttribute("Name", "Client"), new XAttribute("DisplayName", "Client"), new XAttribute("Value", "ACME"))),
                new XElement("Category", new XAttribute("Type", "Project"), new XAttribute("Name", "Site"), new XAttribute("DisplayName", "Site"),
                    new XElement("Property", new XAttribute("Name", "Area"), new XAttribute("DisplayName", "Area")))));
            project.Save(projectFile);
            SettingsTestProject.Reopen(folder);
            try
            {
                // Both lists are filled inside the callback and read only after the dialog has
                // closed.
                var listed = new List<string>();
                var errors = new List<string>();

                DialogResult result = ProjectSetupDialogTests.Run(dialog =>
                {
                    Assert.True(dialog.SelectNode("PnPProject"));
                    ListBoxControl categories = ProjectSetupDialogTests.All(dialog).OfType<ListBoxControl>().Single(l => l.Name == "_lbCategories");
                    // The names are captured before the delete, so the assertion sees the order as
                    // loaded: General, then Site.
                    listed.AddRange(categories.Items.Cast<CategoryData>().Select(c => c.DisplayName));
                    // Index 1 is Site, the second category written above.
                    categories.SelectedIndex = 1;
                    ProjectSetupDialogTests.All(dialog).OfType<CategoryPropertySetupColumnToolbar>().Single(t => t.Name == "_tbCategories").DeleteBtn.PerformClick();
                    ProjectSetupDialogTests.Click(dialog, "_btnOk");
                }, errors);

                Assert.Empty(errors);
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(new[] { "General", "Site" }, listed);
                // Reloads the file from disk, so this checks what OK saved rather than the
                // XDocument edited above.
                Assert.Equal(new[] { "General" }, XDocument.Load(projectFile).Root.Elements("ProjectPart").Single(p => (string)p.Attribute("Name") == "PnId").Element("Properties").Elements("Category").Select(c => (string)c.Attribute("Name")));
            }
            finally
            {
                // Runs even when an assertion fails, so the next test in the collection can open
                // the project.
                SettingsTestProject.Close();
            }
        }

        /// <summary>
        /// With General, Site and Area loaded and Site deleted, the list shows General, Area.
        /// Moving General down must then put it after Area, not merely after the hidden Site.
        /// </summary>
        [Fact]
        public void MovingACategoryDownPassesTheNextShownOneWhileARemovedOneIsHidden()
        {
            string folder = SettingsTestProject.Open();
            string projectFile = Path.Combine(folder, "Project.xml");
            XDocument project = XDocument.Load(projectFile);
            // Each category gets one property named after it plus Id, for example GeneralId.
            project.Root.Elements("ProjectPart").Single(p => (string)p.Attribute("Name") == "PnId").Add(new XElement("Properties",
                new[] { "General", "Site", "Area" }.Select(n => new XElement("Category", new XAttribute("Type", "Project"), new XAttribute("Name", n), new XAttribute("DisplayName", n),
                    new XElement("Property", new XAttribute("Name", n + "Id"), new XAttribute("DisplayName", n + "Id"))))));
            project.Save(projectFile);
            SettingsTestProject.Reopen(folder);
            try
            {
                var listed = new List<string>();
                var errors = new List<string>();

                ProjectSetupDialogTests.Run(dialog =>
                {
                    Assert.True(dialog.SelectNode("PnPProject"));
                    ListBoxControl categories = ProjectSetupDialogTests.All(dialog).OfType<ListBoxControl>().Single(l => l.Name == "_lbCategories");
                    CategoryPropertySetupColumnToolbar toolbar = ProjectSetupDialogTests.All(dialog).OfType<CategoryPropertySetupColumnToolbar>().Single(t => t.Name == "_tbCategories");
                    // Site removed (and hidden), then General moved down past Area
                    categories.SelectedIndex = 1;
                    toolbar.DeleteBtn.PerformClick();
                    // After the delete the visible order is General, Area, so index 0 is General.
                    categories.SelectedIndex = 0;
                    toolbar.MoveDownBtn.PerformClick();
                    // The order is read after the move and before Cancel, so this test asserts
                    // only what the list shows and not what is saved.
                    listed.AddRange(categories.Items.Cast<CategoryData>().Select(c => c.DisplayName));
                    ProjectSetupDialogTests.Click(dialog, "_btnCancel");
                }, errors);

                Assert.Empty(errors);
                Assert.Equal(new[] { "Area", "General" }, listed);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }
    }
}

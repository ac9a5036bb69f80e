/*
 * Page builds a LinkConfigWizard without running any of its constructors, writes its private
 * config, project and configuration-manager fields by reflection, then creates the named page type
 * from the wizard's assembly through a constructor that takes that wizard alone. Find looks a
 * control up by name anywhere in a page's control tree, and Click raises the protected OnClick the
 * way a user's click does. Each test builds a configuration and, where the page needs one, a
 * mocked project whose class definitions it lists, drives the page through its controls, then
 * checks the grid, tree or combo box and the configuration object the page writes to.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantSpecDrivenCommon.Wizard;
using Moq;
using Xunit;

namespace FenroNor.Tests.Part042
{
    /// <summary>
    /// Pages of the spec-driven link configuration wizard (under Xvfb), each built on its own for a
    /// wizard that holds only its project, configuration manager and configuration: the wizard
    /// builds all its pages at once, and one of them (the auto-pipe page's grid) can't be laid out
    /// under Mono.
    /// </summary>
    public class LinkWizardPagesTests
    {
        /// <summary>
        /// Private fields of the wizard and the page; Page adds Public when it looks for the
        /// constructor, so a page found through either a public or a non-public constructor can be
        /// built.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// The name must be a type in the Sdc namespace of the wizard's assembly, or GetType, with
        /// throwOnError true, throws TypeLoadException; project and configsManager stay null unless
        /// a test passes them.
        /// </summary>
        private static LinkConfigWizardPage Page(string name, SpecDrivenLinkConfiguration config, IPlantProject_ project = null, IConfigsManager configsManager = null)
        {
            // GetUninitializedObject runs no constructor, so apart from the three fields set below
            // every field of the wizard keeps its default: null, zero or false.
            var wizard = (LinkConfigWizard)FormatterServices.GetUninitializedObject(typeof(LinkConfigWizard));
            typeof(LinkConfigWizard).GetField("_config", Members).SetValue(wizard, config);
            typeof(LinkConfigWizard).GetField("_project", Members).SetValue(wizard, project);
            typeof(LinkConfigWizard).GetField("_configsMng", Members).SetValue(wizard, configsManager);
            Type type = typeof(LinkConfigWizard).Assembly.GetType("FenroNor.PlantSpecDrivenCommon.Wizard.Sdc." + name, true);
            // With a null binder and null culture, CreateInstance matches a constructor of exactly
            // one parameter the wizard fits, and throws MissingMethodException when no such
            // constructor exists.
            return (LinkConfigWizardPage)Activator.CreateInstance(type, Members | BindingFlags.Public, null, new object[] { wizard }, null);
        }

        /// <summary>
        /// searchAllChildren true also reaches controls inside nested panels; the [0] throws
        /// IndexOutOfRangeException when no control has the name, and the cast throws
        /// InvalidCastException when the control is of another type.
        /// </summary>
        private static T Find<T>(Control page, string name) where T : Control => (T)page.Controls.Find(name, true)[0];

        /// <summary>A button's click as the user gives it.</summary>
        private static void Click(Control button) =>
            typeof(Control).GetMethod("OnClick", Members).Invoke(button, new object[] { EventArgs.Empty });

        /// <summary>
        /// The down button has to leave the rows alone in two cases: when no cell is selected, and
        /// when the selected cell is in the grid's new row, which has no row after it to swap with.
        /// </summary>
        [Fact]
        public void TheDownButtonMovesNoRuleWithoutASelectionOrFromTheNewRow()
        {
            var config = SpecDrivenLinkConfiguration.CreateNew();
            using (var page = Page("WizardPage14_NPORules", config))
            {
                var grid = Find<DataGridView>(page, "_NPORuleDGV");
                grid.Rows.Add("Flanges");
                grid.Rows.Add("Gaskets");

                grid.ClearSelection();
                Click(Find<Control>(page, "_downBtn"));
                // NewRowIndex is the grid's empty new row, here index 2, after the two rows added
                // above.
                grid.Rows[grid.NewRowIndex].Cells[0].Selected = true;
                Click(Find<Control>(page, "_downBtn"));

                // Three rows: the two added rows, still in their order, and the new row.
                Assert.Equal(3, grid.Rows.Count);
                Assert.Equal("Flanges", grid.Rows[0].Cells[0].Value);
                Assert.Equal("Gaskets", grid.Rows[1].Cells[0].Value);
            }
        }
        /// <summary>
        /// GetDerivedClasses returns a read-only copy of derived, so a call with none gives an
        /// empty list and the class has no children in the hierarchy.
        /// </summary>
        private static IClassDefinition Class(string name, string graphicalStyle, params IClassDefinition[] derived)
        {
            var cls = new Mock<IClassDefinition>();
            cls.Setup(c => c.Name).Returns(name);
            cls.Setup(c => c.GraphicalStyleName).Returns(graphicalStyle);
            cls.Setup(c => c.GetDerivedClasses()).Returns(new List<IClassDefinition>(derived).AsReadOnly());
            return cls.Object;
        }

        [Fact]
        public void AnotherFlangeClassTakesNoneOfTheFormerClassesFlangePairs()
        {
            // Each flange class has two derived classes whose graphical style name equals their
            // own name.
            IClassDefinition weldNeck = Class("WeldNeckFlanges", "", Class("L_WN", "L_WN"), Class("R_WN", "R_WN"));
            IClassDefinition slipOn = Class("SlipOnFlanges", "", Class("L_SO", "L_SO"), Class("R_SO", "R_SO"));
            // DefaultValue.Mock makes every member that is not set up return a mock instead of
            // null, so the chained PnIdProjectPart.Database path in the setups below resolves.
            var project = new Mock<IPlantProject_> { DefaultValue = DefaultValue.Mock };
            // The root's derived classes are given in this order, weldNeck then slipOn; below, the
            // test selects Nodes[1] and expects SlipOnFlanges to become the configured class.
            project.Setup(p => p.PnIdProjectPart.Database.GetRootClassDefinition()).Returns(Class("PnPBase", "", weldNeck, slipOn));
            project.Setup(p => p.PnIdProjectPart.Database.GetClassDefinition("WeldNeckFlanges")).Returns(weldNeck);
            project.Setup(p => p.PnIdProjectPart.Database.GetClassDefinition("SlipOnFlanges")).Returns(slipOn);
            var configsManager = new Mock<IConfigsManager>();
            // Any data source request, whatever its arguments, gets a data source that wraps a
            // mocked implementation.
            configsManager.Setup(m => m.GetDataSourceAndRegisterUser(It.IsAny<object>(), It.IsAny<string>(), It.IsAny<DataSourceType>()))
                .Returns(new ExternalDataSource(Mock.Of<ExternalDataSourceImp>()));
            var config = SpecDrivenLinkConfiguration.CreateNew();
            config.OpposingFlangesSettings.AutoPipeEnabled = true;
            config.OpposingFlangesSettings.FlangesClassName = "WeldNeckFlanges";
            // The configuration starts on WeldNeckFlanges with a single opposite-flange pair,
            // "WN", which the grid must show once the page is entered.
            config.OpposingFlangesSettings.OppositeFlanges.Add(new OppositeFlangeInfo { SymbolName = "WN", AutopipeSymbolName = "None" });
            using (var page = Page("WizardPage13_OpposingFlanges", config, project.Object, configsManager.Object))
            {
                // the installed Plant's end codes, which the page reads from its support folder: none here
                FieldInfo endTypes = page.GetType().GetField("_sortedEndTypesForFlangesList", Members);
                // The field gets a new, empty instance of its own declared type, which needs a
                // public parameterless constructor; it is set before OnEnterWizardPage, so the
                // page is entered with it in place.
                endTypes.SetValue(page, Activator.CreateInstance(endTypes.FieldType));
                page.OnEnterWizardPage();
                var grid = Find<DataGridView>(page, "_symbolNameGridView");
                Assert.Equal("WN", grid.Rows[0].Cells[0].Value);

                var tree = Find<TreeView>(page, "_flangeClassTreeView");
                tree.SelectedNode = tree.Nodes[1];
                // Adding another class replaces the class name and drops the former class's pair
                // from the configuration, and the grid is down from its WN row to a single row.
                Click(Find<Control>(page, "_addFastenersClassBtn"));

                Assert.Equal("SlipOnFlanges", config.OpposingFlangesSettings.FlangesClassName);
                Assert.Empty(config.OpposingFlangesSettings.OppositeFlanges);
                Assert.Equal(1, grid.Rows.Count);
            }
        }
        [Fact]
        public void TheFirstFastenerClassSavesTheOwnerPortItsListShows()
        {
            var portNumber = new Mock<IClassPropertyDefinition>();
            portNumber.Setup(d => d.Name).Returns("PortNumber");
            portNumber.Setup(d => d.LocalizedDisplayName).Returns("Port number");
            // DefaultValue.Mock lets the members of this class that are not set up return mocks
            // instead of null.
            var fasteners = new Mock<IClassDefinition> { DefaultValue = DefaultValue.Mock };
            fasteners.Setup(c => c.Name).Returns("Fasteners");
            // The class has one property: the combo box shows its LocalizedDisplayName, "Port
            // number", while the configuration stores its Name, "PortNumber".
            fasteners.Setup(c => c.Properties).Returns(new List<IClassPropertyDefinition> { portNumber.Object }.AsReadOnly());
            fasteners.Setup(c => c.GetDerivedClasses()).Returns(new List<IClassDefinition>().AsReadOnly());
            var project = new Mock<IPlantProject_> { DefaultValue = DefaultValue.Mock };
            project.Setup(p => p.PnIdProjectPart.Database.GetClassDefinition("Fasteners")).Returns(fasteners.Object);
            var config = SpecDrivenLinkConfiguration.CreateNew();
            config.LinkedFieldsSettings.CatalogDataEnabled = true;
            config.OpposingFlangesSettings.AutoPipeEnabled = true;
            using (var form = new Form())
            using (var page = Page("WizardPage14_NPORules", config, project.Object))
            {
                // Unlike the first test, the page sits on a shown form, so its controls are
                // created and laid out before the click.
                form.Controls.Add(page);
                form.Show();
                var tree = Find<TreeView>(page, "_classView");
                // The node's text matches the name the project resolves through
                // GetClassDefinition("Fasteners"), and it is selected before the add button is
                // clicked.
                tree.SelectedNode = tree.Nodes.Add("Fasteners");
                Click(Find<Control>(page, "_addFastenersClassBtn"));

                var ownerPort = Find<ComboBox>(page, "_NPOOwnerPortComboBox");
                Assert.Equal("Port number", ownerPort.Text);
                Assert.Equal("Fasteners", config.NotPlacedObjectRulesSettings.FastenerClassNode);
                Assert.Equal("PortNumber", config.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty);
            }
        }
    }
}

/*
 * Opens single pages of the link wizard by number and changes the shared LinkConfiguration between
 * or during visits. It then checks the page's controls, found by name. The first case enters page
 * 2 again after the data source type changes. The second toggles the multiple-record radio buttons
 * on page 6 and checks that the configuration's property mappings are left as they were.
 */
using System.Collections.Specialized;
using System.Windows.Forms;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolsCommon.Wizard;
using FenroNor.PluginUtils.PlantLink.Wizard;
using Xunit;

namespace FenroNor.Tests.Part015
{
    /// <summary>The link configuration wizard's pages (under Xvfb), entered again after an earlier step changed.</summary>
    public class LinkWizardPagesTests
    {
        /// <summary>
        /// Searches the page's whole control tree and takes the first match. A name that is not
        /// found throws at the [0] index.
        /// </summary>
        private static T Find<T>(IWizardPage page, string name) where T : Control => (T)page.Control.Controls.Find(name, true)[0];

        [Fact]
        public void TheExtensionLinkTypeIsOfferedAgainWhenASpreadsheetSourceIsReplaced()
        {
            var config = LinkConfiguration.CreateNew();
            config.DataSource.DataSourceType = DataSourceType.Excel;
            using (var wizard = new LinkConfigWizard(null, null, config, new StringCollection(), false))
            {
                IWizardPage page = wizard.GetPage(2);
                // The radio button's Enabled state is set on entry from the current configuration.
                // Entering again after the data source type changes is what makes the page read it
                // anew.
                page.OnEnterWizardPage();
                Assert.False(Find<RadioButton>(page, "_extensionRadioBtn").Enabled);

                config.DataSource.DataSourceType = DataSourceType.Udl;
                page.OnEnterWizardPage();
                Assert.True(Find<RadioButton>(page, "_extensionRadioBtn").Enabled);
            }
        }

        [Fact]
        public void ThePropertyMappingsStayWhenTheMultipleRecordChoiceChangesOnAnEmptyPage()
        {
            var config = LinkConfiguration.CreateNew();
            config.LinkType = LinkConfigType.AcadProperties;
            config.MappedAcadProperties.Add(new MappedAcadPropertyInfo { ExternalColumn = "Layer", AcProperty = AcProperty.Layer });
            using (var wizard = new LinkConfigWizard(null, null, config, new StringCollection(), false))
            {
                IWizardPage page = wizard.GetPage(6);
                page.OnEnterWizardPage();
                // Whichever of the two buttons is unchecked gets checked, so the choice changes
                // whatever the page's default was.
                var askUser = Find<RadioButton>(page, "_AskUserRadioBtn");
                (askUser.Checked ? Find<RadioButton>(page, "_SelectFirstRadioBtn") : askUser).Checked = true;

                Assert.Single(config.MappedAcadProperties);
            }
        }
    }
}

/*
 * Walks the legend wizard from its startup page through GetNextPage until that returns null. It
 * then checks that the five pages are distinct, numbered in order, reachable backwards and by
 * index, and tied to the configuration passed in.
 */
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantToolsCommon.Wizard;
using FenroNor.PluginUtils.Legend.Wizard;
using Xunit;

namespace FenroNor.Tests.Part015
{
    /// <summary>The legend configuration wizard (under Xvfb): its pages, in order, on one shared configuration.</summary>
    public class LegendWizardTests
    {
        [Fact]
        public void TheWizardRunsItsFivePagesInOrderOnOneConfiguration()
        {
            var config = LegendConfiguration.CreateNew(TestPaths.NewTempDir());
            using (var wizard = new LegendConfigWizard(null, null, config, null, new List<string>()))
            {
                var pages = new List<IWizardPage>();
                for (IWizardPage page = wizard.GetStartupPage(); page != null; page = wizard.GetNextPage(page))
                {
                    pages.Add(page);
                }

                Assert.Equal(5, pages.Count);
                // Catches a GetNextPage that hands back an earlier page again, which would give
                // five entries but fewer distinct pages.
                Assert.Equal(5, new HashSet<IWizardPage>(pages).Count);
                for (int i = 0; i < 4; i++)
                {
                    // Only the first four pages are checked for a number prefix, such as "1 " when
                    // i is 0; the fifth page's PageNumber is not checked.
                    Assert.StartsWith((i + 1) + " ", pages[i].PageNumber);
                }
                Assert.Same(config, wizard.LegendConfig);
                // GetPage counts from 1 here: GetPage(4) is the fourth page walked, pages[3].
                Assert.Same(pages[3], wizard.GetPage(4));
                Assert.Same(pages[2], wizard.GetPreviousPage(pages[3]));
                Assert.Null(wizard.GetPreviousPage(pages[0]));
                Assert.Equal(5, wizard.GetDeveloperPageList().Count);
                // Each developer list row begins with the page number after a space, followed by a
                // tab: " 1\t" for the first.
                Assert.StartsWith(" 1\t", wizard.GetDeveloperPageList()[0]);
            }
        }
    }
}

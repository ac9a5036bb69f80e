using System.IO;
using FenroNor.PlantProjectConfig;
using Xunit;

namespace FenroNor.Tests.Part019
{
    [Collection("PlantApplication")]
    public class SettingsFamiliesTests
    {
        [Fact]
        public void EachFamilyIsSavedInTheProjectAndLoadedBackEqual()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                string drawing = Path.Combine(folder, "PID DWG", "A.dwg");
                SettingsManager settings = SettingsManager.Instance;
                settings.ClashSettings.AddIgnoredClash(drawing, 11, 12);
                settings.ClashSettings.Save();
                settings.ChangeLoggingSettings.LogWhenSavingTheDrawing = false;
                settings.ChangeLoggingSettings.ChangeLogOrder = 2;
                settings.ChangeLoggingSettings.Save();
                settings.OPCSettings.OPCLinkStatus = "LinkState";
                settings.OPCSettings.Save();

                SettingsTestProject.Reopen(folder);

                settings = SettingsManager.Instance;
                Assert.True(settings.ClashSettings.IsClashIgnored(drawing, 11, 12));
                Assert.False(settings.ChangeLoggingSettings.LogWhenSavingTheDrawing);
                Assert.Equal(2, settings.ChangeLoggingSettings.ChangeLogOrder);
                Assert.Equal("LinkState", settings.OPCSettings.OPCLinkStatus);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }
    }
}

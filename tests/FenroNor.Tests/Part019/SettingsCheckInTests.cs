/*
 * Checks that a settings object saved with check-in turned off writes its file without any
 * check-in call, even when the project reports itself as a collaboration project. The test puts a
 * Moq object into the shared SettingsManager singleton and puts the previous object back in
 * finally, so other tests in the same collection see the original.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolsCommon.Cloud;
using Moq;
using Xunit;

namespace FenroNor.Tests.Part019
{
    [Collection("PlantApplication")]
    public class SettingsCheckInTests
    {
        /// <summary>
        /// A minimal SettingsBase subclass that reports no extra setting files and no file list, so
        /// the save writes only the object itself through ToXmlFile.
        /// </summary>
        public class NoteSettings : SettingsBase
        {
            public NoteSettings() : base(Guid.NewGuid(), null, 1) { }

            public string Note { get; set; }

            public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false) => false;

            protected override List<string> GetFiles(bool includeAllFiles, bool downloadFiles = true) => null;

            /// <summary>
            /// Passes checkIn: false to ToXmlFile, which is the flag this test exercises.
            /// </summary>
            public void SaveWithoutCheckIn(string filePath) => ToXmlFile(this, filePath, checkIn: false);
        }

        [Fact]
        public void ASaveWithoutCheckInChecksNothingInInACollaborationProject()
        {
            string folder = SettingsTestProject.Open();
            var collaboration = new Mock<ICollaborationUtils>();
            // Making IsCollaborationProject return true puts the save into the collaboration case
            // that the test name describes.
            collaboration.Setup(c => c.IsCollaborationProject()).Returns(true);
            ICollaborationUtils kept = SettingsManager.Instance.CollaborationUtils;
            SettingsManager.Instance.CollaborationUtils = collaboration.Object;
            try
            {
                string file = Path.Combine(folder, "ACPlantTools", "Notes.xml");
                new NoteSettings { Note = "draft" }.SaveWithoutCheckIn(file);

                Assert.Contains("draft", File.ReadAllText(file));
                // Times.Never with It.IsAny for every argument means no AddOrCheckIn call of any
                // shape may happen during the save.
                collaboration.Verify(c => c.AddOrCheckIn(It.IsAny<string[]>(), It.IsAny<string>(), It.IsAny<bool>()), Times.Never());
            }
            finally
            {
                SettingsManager.Instance.CollaborationUtils = kept;
                SettingsTestProject.Close();
            }
        }
    }
}

/*
 * Round-trip tests for project settings. Each test changes, saves or reverts a setting, often
 * reopens the project through SettingsTestProject.Reopen, and checks what comes back. Reopen runs
 * the same close path as Close before opening Project.xml again, so the asserts after it see only
 * what survived a close and an open. Several tests cover values that need care when written: a dot
 * in a link name, a hyphen in a property name, a comma decimal culture, and the conversion of
 * older file versions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part019
{
    /// <summary>Settings that a project keeps as they are saved, reverted and loaded again.</summary>
    [Collection("PlantApplication")]
    public class SettingsRoundTripTests
    {
        /// <summary>
        /// Saves a PID source link configuration with the given name, then adds its file name to
        /// the collection and saves the collection, so both the link file and the listing are
        /// written. The returned link gives callers its FileName.
        /// </summary>
        private static LinkConfiguration SavedLink(LinkConfigurationCollection collection, string name)
        {
            var link = new LinkConfiguration { Name = name, LinkType = LinkConfigType.Source, ClassType = ClassType.PID };
            link.ClassName = "Equipment";
            link.Save(true);
            collection.Add(link.FileName);
            collection.Save(true);
            return link;
        }

        [Fact]
        public void ALinkConfigurationWhoseNameHoldsADotIsLoadedIntoTheCollection()
        {
            SettingsTestProject.Open();
            try
            {
                LinkConfigurationCollection collection = SettingsManager.Instance.LinkConfigurationCollection;
                LinkConfiguration link = SavedLink(collection, "Pumps.Vendor");

                // The ?. turns a missing entry into a mismatch against null instead of a
                // NullReferenceException.
                Assert.Equal("Pumps.Vendor", collection[link.FileName]?.Name);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void ACalculationOfAPropertyWhoseNameHoldsAHyphenIsLoadedBack()
        {
            SettingsTestProject.Open();
            try
            {
                CalculationConfigurationCollection collection = SettingsManager.Instance.CalculationConfigurationCollection;
                var calculation = new CalculationConfiguration { ClassName = "Pump", PropertyName = "Part-No" };
                calculation.Save(true);

                CalculationConfiguration loaded = CalculationConfiguration.Load(calculation.FileName, false);

                // A null from Load fails here as a mismatch rather than as an exception.
                Assert.Equal("Part-No", loaded?.PropertyName);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void ARemovedLinkConfigurationKeepsItsFileWhenTheRemovalIsReverted()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                LinkConfigurationCollection collection = SettingsManager.Instance.LinkConfigurationCollection;
                string file = SavedLink(collection, "Pumps").FileName;
                // Remove followed by RevertChanges and a reopen: the entry must be listed again,
                // and the .lcf file must still exist after the revert.
                collection.Remove(file);
                collection.RevertChanges();

                SettingsTestProject.Reopen(folder);

                // The listing holds the plain file name Pumps.lcf.
                Assert.Contains("Pumps.lcf", SettingsManager.Instance.LinkConfigurationCollection.Collection);
                Assert.True(ConfigsBase.FileExists(file));
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AReportAddedToTheCollectionIsStillListedAfterReopening()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                // The report file itself is never written and only its entry is added. No save is
                // called before Reopen, so the listing must be written by the close path.
                string file = Path.Combine(ReportConfigurationCollection.ConfigurationFolder, "Pumps.rcf");
                SettingsManager.Instance.ReportConfigurationCollection.Add(file);

                SettingsTestProject.Reopen(folder);

                Assert.Contains("Pumps.rcf", SettingsManager.Instance.ReportConfigurationCollection.Collection);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void ALinetypeScaleWrittenForAToolIsReadBackTheSameUnderACommaDecimalCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so culture-aware formatting would write
            // 1.5 as 1,5. The original culture is restored in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The scale is written to tool XML and parsed back under the same comma culture.
                string xml = PropertyLineTypeScale.AsToolsXml(new PropertyLineTypeScale(1.5));

                // Reading the tool XML back must give exactly 1.5, whatever separator the writer
                // used.
                Assert.Equal(1.5, new PropertyLineTypeScale(XElement.Parse(xml)).Scale);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ObjectRenumberSettingsResetToTheDefaultsStayResetAfterReopening()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                // The first round trip sets and saves a property name to show that saving works at
                // all.
                SettingsManager.Instance.ObjectRenumberSettings.PidDetails.PropertyName = "Tag";
                SettingsManager.Instance.ObjectRenumberSettings.Save();
                SettingsTestProject.Reopen(folder);
                Assert.Equal("Tag", SettingsManager.Instance.ObjectRenumberSettings.PidDetails.PropertyName);

                // The second round trip sets the name back to null. After reopening, null must
                // come back, not the earlier Tag.
                SettingsManager.Instance.ObjectRenumberSettings.PidDetails.PropertyName = null;
                SettingsManager.Instance.ObjectRenumberSettings.Save();
                SettingsTestProject.Reopen(folder);

                Assert.Null(SettingsManager.Instance.ObjectRenumberSettings.PidDetails.PropertyName);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void TheDataManagerKeepsTheLoggingOfAcceptedChangesOnceSwitchedOn()
        {
            // The file's content is captured before the project opens, so that finally can restore
            // it, or delete it if it did not exist.
            string file = PDMSettingsAPI.CalcFileName;
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            string folder = SettingsTestProject.Open();
            try
            {
                SettingsManager.Instance.PDMSettingsAPI.LoggingSettings.LogAcceptedChanges = true;
                SettingsManager.Instance.PDMSettingsAPI.Save();
                SettingsTestProject.Reopen(folder);

                Assert.True(SettingsManager.Instance.PDMSettingsAPI.LoggingSettings.LogAcceptedChanges);
            }
            finally
            {
                SettingsTestProject.Close();
                if (kept == null) File.Delete(file); else File.WriteAllText(file, kept);
            }
        }

        [Fact]
        public void AnOldReportOfDrawingsKeepsItsClassesWhenItIsConverted()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                // A version 2 report file of query type Drawings with one query item for class
                // Pump.
                string file = Path.Combine(folder, "ACPlantTools", "PlantReporter", "ReportFiles", "Old.rcf");
                string xml = "<ReportConfiguration><SettingsVersion>2</SettingsVersion><Query><Items><QueryDefinitionItem>" +
                    "<ClassName>Pump</ClassName></QueryDefinitionItem></Items><QueryType>Drawings</QueryType></Query></ReportConfiguration>";
                // Where the file goes depends on ReportFilesLocationType: into the project zip for
                // Project, otherwise as a plain file at the same path on disk.
                if (SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project)
                    new PTZipFileManager(folder).AddFileToZip(file, xml);
                else
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, xml);
                }

                ReportConfiguration report = ReportConfiguration.Instance.Load(file);

                Assert.Equal(QueryType.Drawings, report.Query.QueryType);
                // Assert.Single requires exactly one item and returns it, so the conversion must
                // neither drop nor duplicate the class.
                Assert.Equal("Pump", Assert.Single(report.Query.Items).ClassName);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void ASpecDrivenLinkKeepsItsImageFolderWhenItIsLoaded()
        {
            SettingsTestProject.Open();
            try
            {
                // An absolute folder under the temp path, which must come back unchanged through
                // ImageDirectoryInternal.
                string images = Path.Combine(Path.GetTempPath(), "PartImages");
                var config = SpecDrivenLinkConfiguration.CreateNew();
                config.Name = "Valves";
                config.ImageSettings.ImageDirectory = images;
                // Save returns the path that Load takes next.
                string file = config.Save();

                SpecDrivenLinkConfiguration loaded = SpecDrivenLinkConfiguration.Load(file);

                Assert.Equal(images, loaded.ImageSettings.ImageDirectoryInternal);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AnOldSpecDrivenLinkKeepsThePortsOfEveryClassWhenItIsConverted()
        {
            string project = SettingsTestProject.Open();
            try
            {
                string file = Path.Combine(SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder, "Valves.sdc");
                // Version 3 content with two classes, HandValves with port S1 and Reducers with
                // S1,S2.
                new PTZipFileManager(project).AddFileToZip(file, "<SpecDrivenLinkConfiguration><Version>3</Version><ClassesCatalogPorts>" +
                    "<ClassCatalogPorts><ClassName>HandValves</ClassName><Ports>S1</Ports></ClassCatalogPorts>" +
                    "<ClassCatalogPorts><ClassName>Reducers</ClassName><Ports>S1,S2</Ports></ClassCatalogPorts>" +
                    "</ClassesCatalogPorts></SpecDrivenLinkConfiguration>");

                SpecDrivenLinkConfiguration config = SpecDrivenLinkConfiguration.Load(file);

                // Each converted entry's Port holds the whole string, in file order. For example,
                // Reducers gives "S1,S2", not two separate ports.
                Assert.Equal(new[] { "S1", "S1,S2" }, config.ClassesCatalogPorts.Select(c => c.Port));
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void RemovingTheChangesAfterTheLastSaveKeepsTheSavedTasksOfEveryDrawing()
        {
            SettingsTestProject.Open();
            // Created outside the try so that finally can dispose it whatever happens inside.
            var npo = new NPOUtils();
            try
            {
                string first = Guid.NewGuid().ToString("B"), second = Guid.NewGuid().ToString("B");
                // The two task ids returned here, one for each drawing, make up the saved state.
                // SaveAll receives a null list by ref.
                Guid[] saved = { npo.AddTask("Equipment", first, ProjectPart.PnId), npo.AddTask("Equipment", second, ProjectPart.PnId) };
                List<string> empty = null;
                npo.SaveAll(ref empty);
                // A third task on the first drawing, added after the save.
                // RefreshStorageAfterLastSave must drop it and keep both saved tasks, including
                // the one on the same drawing.
                npo.AddTask("Equipment", first, ProjectPart.PnId);

                npo.RefreshStorageAfterLastSave();

                // Both sides are ordered because id order is not part of the check. A null from
                // GetTaskIds becomes an empty list, so the comparison fails on content rather than
                // on null.
                Assert.Equal(saved.OrderBy(id => id), (npo.GetTaskIds() ?? new List<Guid>()).OrderBy(id => id));
            }
            finally
            {
                npo.Dispose();
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AChangedReporterSharedSettingIsKeptWhenTheProjectCloses()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                // No Save is called, so the value must be written when Reopen closes the project.
                SettingsManager.Instance.PRSharedSettings.ShowRevisionDefinitionKeyChangedInfo = false;

                SettingsTestProject.Reopen(folder);

                Assert.False(SettingsManager.Instance.PRSharedSettings.ShowRevisionDefinitionKeyChangedInfo);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void TheWeldingPointClassesGivenToASpecDrivenLinkAreLoadedBack()
        {
            SettingsTestProject.Open();
            try
            {
                var config = SpecDrivenLinkConfiguration.CreateNew();
                config.Name = "Welds";
                // The classes are given in the order Weld, Flange.
                config.MiscellaneousSettings.WeldingPointClasses = new List<string> { "Weld", "Flange" };
                string file = config.Save();

                SpecDrivenLinkConfiguration loaded = SpecDrivenLinkConfiguration.Load(file);

                // The expected order is alphabetical, not the order in which the classes were
                // given.
                Assert.Equal(new[] { "Flange", "Weld" }, loaded.MiscellaneousSettings.WeldingPointClasses);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }
    }
}
